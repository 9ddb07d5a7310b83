using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An element containing a shading of type 5.
  /// 
  /// <note>Predefined indirectly.</note>
  /// </summary>
  public class Type5ShadingElement : ShadingElement
  {
    #region Entry caches.

    //
    // Entry caches.
    //

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryDecode;
    /// <summary>
    /// Decode and Function are cached after the first read. ClearCache must reset both, so that
    /// edits to the dictionary are seen.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FunctionElement> mEntryFunction;

    #endregion

    #region Construction and Destruction
    
    //
    // Construction and destruction
    //

    /// <summary>
    /// Construct an empty instance.
    /// </summary>
    public Type5ShadingElement() 
    { 
      // Lattice shading data lives in a stream, so this element defaults to an indirect object.
      Indirect = true;
    }
    
    /// <summary>
    /// Construct an element based on an <see cref="Atom"/>.
    /// </summary>
    /// <param name="atom">Atom to assign from.</param>
    /// <param name="host">Document the element belongs to.</param>
    public Type5ShadingElement(Atom atom, IndirectObject host) : this() 
    {
      if (!Assign(atom, host)) 
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidAtom);
    }
  
    /// <summary>
    /// Construct an element based on an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">Indirect object to assign from.</param>
    public Type5ShadingElement(IndirectObject obj) : this() 
    {
      if (!Assign(obj))
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidObject);
    }

    /// <summary>
    /// Construct an empty dictionary, containing the required entries.
    /// </summary>
    /// <param name="relation">
    /// An existing element. Implicitly determines the document the new element belongs to and whether the element will be direct or indirect.
    /// </param>
    /// <param name="options">Optional creation options.</param>
    public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
    {
      // The default comes from the parameterless constructor. relation.Host must be non-null for
      // Create.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Create a new dictionary with all required entries.
    /// </summary>
    /// <param name="host"></param>
    protected override void Create(IndirectObject host) 
    {
      // The vertex lattice is stream data, so the element is created as a StreamObject.
      Assign(new StreamObject(host.Soup));
    }

    #endregion

    #region Assignment

    //
    // Assignment
    //

    public override bool Assign(Atom atom, IndirectObject host) 
    {
      // A plain dictionary is rejected, so the constructors throw for one, and StreamElement is
      // non-null after a successful assignment.
      return base.Assign(atom, host) && Object is StreamObject;
    }

    #endregion

    #region Virtual interface

    //
    // Virtual interface
    // 

    /// <include file='Documentation.xml' path='//Methods[@name="Clone"]/*'/>
    public override Object Clone() 
    {
      return Clone<Type5ShadingElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) 
    {
      base.GetRequiredEntries(entries);
      // The list is the same as for type 4, except that VerticesPerRow replaces BitsPerFlag.
      // Lattice rows carry no per-vertex flags.
      entries.AddRange(new string[] { PDFHelpers.ShadingTypeKey, PDFHelpers.BitsPerCoordinateKey, PDFHelpers.BitsPerComponentKey, PDFHelpers.DecodeKey, PDFHelpers.VerticesPerRowKey });
    }

    /// <summary>
    /// Lookups go from the base to the stream to this chain. The first answer that is not Any wins.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) 
    {
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.Any) 
        return result;
      StreamElement te = StreamElement;
      if (te != null) 
      {
        result = te.GetEntryVersion(entry);
        if (result != PDFVersion.Any)
          return result;
      }
      if (entry == PDFHelpers.ShadingTypeKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.BitsPerCoordinateKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.BitsPerComponentKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.DecodeKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.FunctionKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.VerticesPerRowKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      return result;
    }

    /// <summary>
    /// Check validity of the element. This compares it with a specification of what is acceptable, flagging anything that isn't.
    /// </summary>
    /// <param name="validation">Validation context.</param>
    public override void Validate(Validation validation) 
    {
      try 
      {
        if (!validation.Start(this))
          return;
        base.Validate (validation);
        ValidationContext = validation;

        #region Entry Length

        // A missing stream is reported under the name Length, as the required entry is missing.
        StreamElement ptEntryLength = StreamElement;
        if (ptEntryLength != null)
          ptEntryLength.Validate(validation);
        if (ptEntryLength == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

        #region Entry ShadingType

        validation.Start(PDFHelpers.ShadingTypeKey);
        Int32? num430 /* ShadingType */ = EntryShadingType;
        if (num430 == null)
          validation.ReportMissingRequiredEntry();
        // Only 5 is accepted here. Any other present value is reported as it was found.
        if (num430 != null && num430.Value != 5)
          validation.ReportIncorrectEntryValue(num430.ToString());
        
        #endregion

        #region Entry BitsPerCoordinate

        validation.Start(PDFHelpers.BitsPerCoordinateKey);
        Int32? num438 /* BitsPerCoordinate */ = EntryBitsPerCoordinate;
        if (num438 == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

        #region Entry BitsPerComponent

        validation.Start(PDFHelpers.BitsPerComponentKey);
        Int32? num445 /* BitsPerComponent */ = EntryBitsPerComponent;
        if (num445 == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

        #region Entry Decode

        validation.Start(PDFHelpers.DecodeKey);
        IList<Double> listDecode367 /* Decode */ = EntryDecode;
        if (listDecode367 == null)
          validation.ReportMissingRequiredEntry();
        if (listDecode367 != null) 
        {
          int count366 = listDecode367.Count;
          try 
          {
            // The context is attached to the cached Decode array while it is read and detached in
            // finally. This relies on the getter having filled mEntryDecode.
            mEntryDecode.ValidationContext = ValidationContext;
            for (int n366 = 0; n366 < count366; n366++) 
            {
              // Elements are read only so that read errors surface. Count and ranges are not
              // checked.
              Double num366 /* element of Decode */ = listDecode367[n366];
            }
          }
          finally 
          {
            mEntryDecode.ValidationContext = null;
          }
        }
        
        #endregion

        #region Entry Function

        validation.Start(PDFHelpers.FunctionKey);
        ArrayElement<FunctionElement> listFunction369 /* Function */ = EntryFunction;
        // Function is optional, and null entries inside it are skipped.
        if (listFunction369 != null) 
        {
          int count368 = listFunction369.Count;
          try 
          {
            mEntryFunction.ValidationContext = ValidationContext;
            for (int n368 = 0; n368 < count368; n368++) 
            {
              FunctionElement ptFunction368 /* element of Function */ = listFunction369[n368];
              if (ptFunction368 != null)
                ptFunction368.Validate(validation);
            }
          }
          finally 
          {
            mEntryFunction.ValidationContext = null;
          }
        }
        
        #endregion

        #region Entry VerticesPerRow

        validation.Start(PDFHelpers.VerticesPerRowKey);
        // VerticesPerRow is checked only for presence. Its value is not range-checked here.
        Int32? num448 /* VerticesPerRow */ = EntryVerticesPerRow;
        if (num448 == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

      }
      catch (Exception ex) 
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // The context is cleared in finally, even when an exception or the early return ends
        // validation.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion

    #region Properties

    //
    // Access
    //

    /// <summary>
    /// Stream holding the shading data.
    /// </summary>
    /// <remarks><note>Predefined indirectly.</note></remarks>
    public new StreamElement StreamElement 
    {
      get { return GetStreamElement(); }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryBitsPerCoordinate"]/*'/>
    public Int32? EntryBitsPerCoordinate 
    {
      get { return GetNum(PDFHelpers.BitsPerCoordinateKey); }
      set { SetNum(PDFHelpers.BitsPerCoordinateKey, value); }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryBitsPerComponent"]/*'/>
    public Int32? EntryBitsPerComponent 
    {
      get { return GetNum(PDFHelpers.BitsPerComponentKey); }
      set { SetNum(PDFHelpers.BitsPerComponentKey, value); }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryDecode"]/*'/>
    public IList<Double> EntryDecode 
    {
      get 
      {
        if (mEntryDecode == null)
          mEntryDecode = GetAtomicArrayElement<Double>(PDFHelpers.DecodeKey, false, AtomicTypes.Numbers);
        return mEntryDecode;
      }
      set
      {
        mEntryDecode = SetAtomicArrayElement<Double>(PDFHelpers.DecodeKey, AtomicTypes.Numbers, mEntryDecode, value);
      }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryFunction"]/*'/>
    public ArrayElement<FunctionElement> EntryFunction 
    {
      get 
      {
        if (mEntryFunction == null)
          mEntryFunction = GetArrayElement<FunctionElement>(PDFHelpers.FunctionKey, false, true, false, ElementFactories.AutodetectFactory);
        return mEntryFunction;
      }
      set
      {
        mEntryFunction = SetArrayElement<FunctionElement>(PDFHelpers.FunctionKey, false, true, false, ElementFactories.AutodetectFactory, value);
      }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryVerticesPerRow"]/*'/>
    public Int32? EntryVerticesPerRow 
    {
      get { return GetNum(PDFHelpers.VerticesPerRowKey); }
      set { SetNum(PDFHelpers.VerticesPerRowKey, value); }
    }
    #endregion

    #region Cache

    /// <summary>
    /// Clear any cached data. This is normally done internally.
    /// </summary>
    public override void ClearCache() 
    {
      // The cached wrappers are dropped, and the next access rebuilds them from the dictionary.
      base.ClearCache ();
      mEntryDecode = null;
      mEntryFunction = null;
    }

    #endregion
  }
}
