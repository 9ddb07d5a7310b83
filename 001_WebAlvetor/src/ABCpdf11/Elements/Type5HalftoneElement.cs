using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An element containing a halftone of type 5.
  /// 
  /// <note>Predefined indirectly in objects.</note>
  /// </summary>
  public class Type5HalftoneElement : HalftoneElement
  {
    #region Entry caches.

    //
    // Entry caches.
    //

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected HalftoneElement mEntryDefault;

    #endregion

    #region Construction and Destruction
    
    //
    // Construction and destruction
    //

    /// <summary>
    /// Construct an empty instance.
    /// </summary>
    public Type5HalftoneElement()
    { 
      // AnyEntryOK is set because a type 5 halftone may hold extra keys, one per colorant, beyond
      // the fixed entries. Validate checks each such key as a halftone.
      AnyEntryOK = true;
    }
    
    /// <summary>
    /// Construct an element based on an <see cref="Atom"/>.
    /// </summary>
    /// <param name="atom">Atom to assign from.</param>
    /// <param name="host">Document the element belongs to.</param>
    public Type5HalftoneElement(Atom atom, IndirectObject host) : this() 
    {
      if (!Assign(atom, host)) 
        throw new ArgumentException(PDFAmbiguousResourceMessages.InvalidAtom);
    }
  
    /// <summary>
    /// Construct an element based on an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">Indirect object to assign from.</param>
    public Type5HalftoneElement(IndirectObject obj) : this()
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
    public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // This element has no Create override here, so the base builds the dictionary. Only Indirect
      // and Direct change how it is stored.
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
      return Clone<Type5HalftoneElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) 
    {
      base.GetRequiredEntries(entries);
      // Type5HalftoneRequiredKey stands for the colorant halftones the dictionary must carry. Only
      // Default is named and checked for directly in Validate.
      entries.AddRange(new string[] { PDFHelpers.HalftoneTypeKey, PDFHelpers.Type5HalftoneRequiredKey, PDFHelpers.DefaultKey });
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
      else if (entry == PDFHelpers.DefaultKey)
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
          // A missing Type is accepted, and only a value other than HalftoneElement is flagged.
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
        // A HalftoneType that is present but is not 5 is flagged with the value found.
        if (num608 != null && num608.Value != 5)
          validation.ReportIncorrectEntryValue(num608.ToString());
        
        #endregion

        #region Entry HalftoneName

        validation.Start(PDFHelpers.HalftoneNameKey);
        // HalftoneName is read only to exercise the getter, and any string is accepted.
        String sValue333 /* HalftoneName */ = EntryHalftoneName;
        
        #endregion

        #region Entry Default

        validation.Start(PDFHelpers.DefaultKey);
        // Default is required, and when it is present it is validated recursively as a halftone of
        // its own type.
        HalftoneElement ptDefault334 /* Default */ = EntryDefault;
        if (ptDefault334 == null)
          validation.ReportMissingRequiredEntry();
        if (ptDefault334 != null)
          ptDefault334.Validate(validation);
        
        #endregion

        #region Unknown dictionary entries

        // Every key not handled above is treated as a colorant halftone. Its value is autodetected
        // as a HalftoneElement and validated. A value that cannot be built as a halftone is
        // skipped without a report.
        foreach (KeyValuePair<string, Atom> kvp in DictAtom) 
        {
          validation.Start(kvp.Key);
          switch (kvp.Key) 
          {
            case PDFHelpers.TypeKey:
            case PDFHelpers.HalftoneTypeKey:
            case PDFHelpers.HalftoneNameKey:
            case PDFHelpers.DefaultKey:
              // known entries
              break;
            default: 
              {
                // The key is passed in so that the child element is bound to this entry of this
                // dictionary.
                HalftoneElement pt = FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, kvp.Value, Host, kvp.Key);
                if (pt != null)
                  pt.Validate(validation);
              }
              break;
          }
        }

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
    /// <include file='Documentation.xml' path='//Properties[@name="EntryDefault"]/*'/>
    public HalftoneElement EntryDefault 
    {
      get 
      {
        // Default is resolved once and cached. ClearCache drops the cached element.
        if (mEntryDefault == null)
          mEntryDefault = GetElement<HalftoneElement>(PDFHelpers.DefaultKey, false, ElementFactories.AutodetectFactory);
        return mEntryDefault;
      }
      set
      {
        mEntryDefault = SetElement<HalftoneElement>(PDFHelpers.DefaultKey, false, ElementFactories.AutodetectFactory, value);
      }
    }
    #endregion

    #region Cache

    /// <summary>
    /// Clear any cached data. This is normally done internally.
    /// </summary>
    public override void ClearCache() 
    {
      base.ClearCache ();
      mEntryDefault = null;
    }

    #endregion
  }
}
