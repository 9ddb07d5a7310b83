using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An element containing a halftone of type 6.
  /// 
  /// <note>Predefined indirectly in objects.</note>
  /// </summary>
  public class Type6HalftoneElement : HalftoneElement
  {
    #region Entry caches.

    //
    // Entry caches.
    //

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryTransferFunction;

    #endregion

    #region Construction and Destruction
    
    //
    // Construction and destruction
    //

    /// <summary>
    /// Construct an empty instance.
    /// </summary>
    public Type6HalftoneElement()
    { 
    }
    
    /// <summary>
    /// Construct an element based on an <see cref="Atom"/>.
    /// </summary>
    /// <param name="atom">Atom to assign from.</param>
    /// <param name="host">Document the element belongs to.</param>
    public Type6HalftoneElement(Atom atom, IndirectObject host) : this() 
    {
      // A failed assignment throws, so a constructed halftone is always bound to an object.
      if (!Assign(atom, host)) 
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidAtom);
    }
  
    /// <summary>
    /// Construct an element based on an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">Indirect object to assign from.</param>
    public Type6HalftoneElement(IndirectObject obj) : this()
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
    public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // This constructor leaves Indirect as the base sets it unless Indirect or Direct is passed
      // explicitly.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    #endregion

    #region Virtual interface

    //
    // Virtual interface
    // 

    /// <include file='Documentation.xml' path='//Methods[@name="Clone"]/*'/>
    public override Object Clone() 
    {
      return Clone<Type6HalftoneElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) 
    {
      base.GetRequiredEntries(entries);
      // TransferFunction is optional. Only the type and the threshold dimensions are required.
      entries.AddRange(new string[] { PDFHelpers.HalftoneTypeKey, PDFHelpers.WidthKey, PDFHelpers.HeightKey });
    }

    public override PDFVersion GetEntryVersion(string entry) 
    {
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.Any) 
        return result;
      if (entry == PDFHelpers.TypeKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.HalftoneTypeKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.HalftoneNameKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.WidthKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.HeightKey)
        // PDF 1.0
        result = PDFVersion.PDF10;
      else if (entry == PDFHelpers.TransferFunctionKey)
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

        #region Entry Type

        validation.Start(PDFHelpers.TypeKey);
        String sName72 /* Type */ = EntryType;
        switch (sName72) 
        {
          // A missing Type is accepted, and any other name is reported.
          case PDFHelpers.HalftoneElement: 
          case null: 
            break;
          default:
            validation.ReportIncorrectEntryValue(sName72);
            break;
        }
        
        #endregion

        #region Entry HalftoneType

        validation.Start(PDFHelpers.HalftoneTypeKey);
        Int32? num608 /* HalftoneType */ = EntryHalftoneType;
        if (num608 == null)
          validation.ReportMissingRequiredEntry();
        // A HalftoneType that is present but is not 6 is reported with the value found.
        if (num608 != null && num608.Value != 6)
          validation.ReportIncorrectEntryValue(num608.ToString());
        
        #endregion

        #region Entry HalftoneName

        validation.Start(PDFHelpers.HalftoneNameKey);
        // HalftoneName is only read, and its value is not checked.
        String sValue333 /* HalftoneName */ = EntryHalftoneName;
        
        #endregion

        #region Entry Width

        validation.Start(PDFHelpers.WidthKey);
        Int32? num609 /* Width */ = EntryWidth;
        // Width and Height are checked only for presence. Their values are not range-checked.
        if (num609 == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

        #region Entry Height

        validation.Start(PDFHelpers.HeightKey);
        Int32? num610 /* Height */ = EntryHeight;
        if (num610 == null)
          validation.ReportMissingRequiredEntry();
        
        #endregion

        #region Entry TransferFunction

        validation.Start(PDFHelpers.TransferFunctionKey);
        Element ptTransferFunction336 /* TransferFunction */ = EntryTransferFunction;
        // A name value is allowed only if it is Identity. A function value is not name-checked,
        // but both kinds are then validated as elements.
        if (ptTransferFunction336 != null && ptTransferFunction336.Atom is NameAtom) 
        {
          String sFunctionElementName836 /* TransferFunction */ = (ptTransferFunction336.Atom as NameAtom).Text;
          switch (sFunctionElementName836) 
          {
            case PDFHelpers.Identity: 
            case null: 
              break;
            default:
              validation.ReportIncorrectEntryValue(sFunctionElementName836);
              break;
          }
        }
        if (ptTransferFunction336 != null)
          ptTransferFunction336.Validate(validation);
        
        #endregion

      }
      catch (Exception ex) 
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion

    #region Properties

    //
    // Access
    //

    /// <include file='Documentation.xml' path='//Properties[@name="EntryHalftoneName"]/*'/>
    public String EntryHalftoneName 
    {
      get { return GetString(PDFHelpers.HalftoneNameKey); }
      set { SetString(PDFHelpers.HalftoneNameKey, value); }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryWidth"]/*'/>
    public Int32? EntryWidth 
    {
      get { return GetNum(PDFHelpers.WidthKey); }
      set { SetNum(PDFHelpers.WidthKey, value); }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryHeight"]/*'/>
    public Int32? EntryHeight 
    {
      get { return GetNum(PDFHelpers.HeightKey); }
      set { SetNum(PDFHelpers.HeightKey, value); }
    }
    /// <include file='Documentation.xml' path='//Properties[@name="EntryTransferFunction"]/*'/>
    /// <returns>Function or Name.</returns>
    public Element EntryTransferFunction 
    {
      get 
      {
        if (mEntryTransferFunction == null) 
        {
          // The raw atom is resolved once to decide its kind. A name keeps the unresolved atom in
          // a plain Element, while anything else is built as a FunctionElement. If the key is
          // absent, nothing is cached and null is returned.
          Atom atom = DictAtom[PDFHelpers.TransferFunctionKey];
          Atom res = Host.Resolve(atom);
          if (res != null) 
            if (res is NameAtom)
              mEntryTransferFunction = new Element(atom, Host);
            else
              mEntryTransferFunction = GetElement<FunctionElement>(PDFHelpers.TransferFunctionKey, false, ElementFactories.AutodetectFactory);
        }
        return mEntryTransferFunction;
      }
      set 
      {
        // The order of the tests matters. A name atom is tested first so that it is stored as a
        // plain Element. A FunctionElement keeps its function type. Null clears the entry, which
        // the last branch handles by passing null.
        if (value != null && value.Atom is NameAtom)
          mEntryTransferFunction = SetElement<Element>(PDFHelpers.TransferFunctionKey, false, ElementFactories.AutodetectFactory, value);
        else if (value is FunctionElement)
          mEntryTransferFunction = SetElement<FunctionElement>(PDFHelpers.TransferFunctionKey, false, ElementFactories.AutodetectFactory, value as FunctionElement);
        else if (value != null)
          mEntryTransferFunction = SetElement<Element>(PDFHelpers.TransferFunctionKey, false, ElementFactories.AutodetectFactory, value);
        else 
          mEntryTransferFunction = SetElement<Element>(PDFHelpers.TransferFunctionKey, false, null, null);
      }
    }
    #endregion

    #region Cache

    /// <summary>
    /// Clear any cached data. This is normally done internally.
    /// </summary>
    public override void ClearCache() 
    {
      // Only the transfer function cache is dropped here. The base clears its own caches.
      base.ClearCache ();
      mEntryTransferFunction = null;
    }

    #endregion
  }
}
