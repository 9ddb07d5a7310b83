using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An element containing a shading of type 4.
  /// 
  /// <note>Predefined indirectly.</note>
  /// </summary>
  public class Type4ShadingElement : ShadingElement
  {
    #region Entry caches.

    //
    // Entry caches.
    //

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryDecode;
    /// <summary>
    /// Decode and Function are cached once read. ClearCache must reset both, or stale wrappers stay
    /// in use after the underlying dictionary changes.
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
    public Type4ShadingElement() 
    { 
      // Shading data lives in a stream, so this element defaults to an indirect object.
      Indirect = true;
    }
    
    /// <summary>
    /// Construct an element based on an <see cref="Atom"/>.
    /// </summary>
    /// <param name="atom">Atom to assign from.</param>
    /// <param name="host">Document the element belongs to.</param>
    public Type4ShadingElement(Atom atom, IndirectObject host) : this() 
    {
      if (!Assign(atom, host)) 
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidAtom);
    }
  
    /// <summary>
    /// Construct an element based on an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">Indirect object to assign from.</param>
    public Type4ShadingElement(IndirectObject obj) : this() 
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
    public Type4ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
    {
      // Only Indirect and Direct change the indirect default. Create then needs relation.Host to
      // be non-null.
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
      // A type 4 shading keeps its vertex data in the stream body, so the new element is a stream
      // and not a bare dictionary.
      Assign(new StreamObject(host.Soup));
    }

    #endregion

    #region Assignment

    //
    // Assignment
    //

    public override bool Assign(Atom atom, IndirectObject host) 
    {
      // A non-stream object fails assignment, so every constructed instance has a stream behind
      // it.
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
      return Clone<Type4ShadingElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) 
    {
      base.GetRequiredEntries(entries);
      // Function is left off this list because it is optional. Validate matches this: it never
      // reports Function as missing.
      entries.AddRange(new string[] { PDFHelpers.ShadingTypeKey, PDFHelpers.BitsPerCoordinateKey, PDFHelpers.BitsPerComponentKey, PDFHelpers.DecodeKey, PDFHelpers.BitsPerFlagKey });
    }

    /// <summary>
    /// The base and the stream's entries are checked first. Only keys that both leave at Any reach
    /// the shading-specific chain below.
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
      else if (entry == PDFHelpers.BitsPerFlagKey)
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

        // A missing stream is reported as a missing required entry under the name Length.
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
        // A ShadingType other than 4 means the dictionary is not a free-form triangle mesh of this
        // kind, so the wrong value is reported.
        if (num430 != null && num430.Value != 4)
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
            // The cached array is given the context while its elements are read, so any problem
            // found while reading is reported against this element. The finally block clears it
            // again. This relies on EntryDecode having just filled mEntryDecode.
            mEntryDecode.ValidationContext = ValidationContext;
            for (int n366 = 0; n366 < count366; n366++) 
            {
              // Each element is read only so that a bad number surfaces during the read. No range
              // or count is checked here.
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
        // An absent Function is allowed, and null items in the array are skipped rather than
        // reported.
        if (listFunction369 != null) 
        {
          int count368 = listFunction369.Count;
          try 
          {
            // Like Decode, this depends on the getter having filled mEntryFunction before the
            // context is attached.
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

        #region Entry BitsPerFlag

        validation.Start(PDFHelpers.BitsPerFlagKey);
        Int32? num452 /* BitsPerFlag */ = EntryBitsPerFlag;
        if (num452 == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

      }
      catch (Exception ex) 
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // The context is cleared in finally, so that no later property access reports into a
        // finished validation.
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
        // The second and third flags passed to GetArrayElement are true and false. They are kept
        // the same in the setter so that reads and writes treat the array alike.
        if (mEntryFunction == null)
          mEntryFunction = GetArrayElement<FunctionElement>(PDFHelpers.FunctionKey, false, true, false, ElementFactories.AutodetectFactory);
        return mEntryFunction;
      }
      set
      {
        mEntryFunction = SetArrayElement<FunctionElement>(PDFHelpers.FunctionKey, false, true, false, ElementFactories.AutodetectFactory, value);
      }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryBitsPerFlag"]/*'/>
    public Int32? EntryBitsPerFlag 
    {
      get { return GetNum(PDFHelpers.BitsPerFlagKey); }
      set { SetNum(PDFHelpers.BitsPerFlagKey, value); }
    }
    #endregion

    #region Cache

    /// <summary>
    /// Clear any cached data. This is normally done internally.
    /// </summary>
    public override void ClearCache() 
    {
      // Both lazily read caches are dropped, and the next access reads them again from the
      // dictionary.
      base.ClearCache ();
      mEntryDecode = null;
      mEntryFunction = null;
    }

    #endregion
  }
}
