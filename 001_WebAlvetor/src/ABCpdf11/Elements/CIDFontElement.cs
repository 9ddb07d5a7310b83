/*
 * Wraps a PDF CIDFont dictionary as a typed element whose accessors read and write its entries
 * through the base element's name, number, array and element helpers. Child wrappers are cached in
 * the protected fields on first read and dropped again by ClearCache. GetRequiredEntries and
 * GetEntryVersion describe which keys must appear and which PDF version each key belongs to.
 * Validate walks the keys in a fixed order, reports missing or wrong values to the Validation
 * object and recurses into child elements. It keeps ValidationContext set only while that walk
 * runs.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
  /*****************************************************************************/

  public class CIDFontElement : FontElement
  {
    #region · Properties ·
    /*************************************************************************/

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CIDSystemInfoElement mEntryCIDSystemInfo = null;
    /// <summary>
    /// Cached wrapper for the FontDescriptor entry, filled by the EntryFontDescriptor getter and
    /// reset by ClearCache; the other m-fields here follow the same fill-on-read, reset-on-clear
    /// pattern.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FontDescriptorElement mEntryFontDescriptor = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryW = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDW2 = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryW2 = null;
    /// <summary>
    /// Holds either a plain Element over a name or a StreamElement, depending on what the
    /// CIDToGIDMap key resolves to.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryCIDToGIDMap = null;
    #endregion

    #region · Construct ·
    /*************************************************************************/

    public CIDFontElement() : base()
    {
      // New CIDFont dictionaries default to indirect objects; the relation constructor may change
      // this afterwards.
      Indirect = true;
    }

    /*************************************************************************/

    public CIDFontElement(Atom atom, IndirectObject host) : this()
    {
      // A failed Assign would leave the element with no valid atom, so the constructor throws
      // instead of returning a half-built object.
      if (!Assign(atom, host))
      {
        throw new System.ArgumentException(Localize.Key("Element_HostProblem"));
      }
    }
    /*************************************************************************/

    public CIDFontElement(IndirectObject obj) : this()
    {
      // Same rule as above, but for a whole indirect object rather than an atom inside a host.
      if (!Assign(obj))
      {
        throw new System.ArgumentException(Localize.Key("Element_ObjectProblem"));
      }
    }
    /*************************************************************************/

    public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // CreationOptions.Default leaves the indirect setting from the parameterless constructor
      // (true); only an explicit Indirect or Direct changes it.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // The new dictionary is created in relation's host, so relation must not be null.
      Create(relation.Host);
    }

    /*************************************************************************/

    public override object Clone()
    {
      // The clone keeps this element's current Indirect flag.
      return Element.Clone<CIDFontElement>(this, Indirect);
    }
    /*************************************************************************/
    #endregion

    #region · Requirements & Validation ·
    /*************************************************************************/

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // These five keys are the ones Validate reports as missing when absent; DW, W, DW2, W2 and
      // CIDToGIDMap stay optional.
      entries.AddRange(new string[] { "Type", "Subtype", "BaseFont", "CIDSystemInfo", "FontDescriptor" });
    }
    /*************************************************************************/

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      // Keys known to the base class take precedence; this class answers only when the base
      // returns Unknown.
      if (version != PDFVersion.Unknown) return version;

      switch (entry)
      {
        // All ten CIDFont keys map to PDF 1.0; any other key stays Unknown.
        case "Type": case "Subtype": case "BaseFont": case "CIDSystemInfo": case "FontDescriptor": case "DW": case "W": case "DW2": case "W2": case "CIDToGIDMap": 
          version = PDFVersion.PDF10;
          break;
      }

      return version;
    }
    /*************************************************************************/

    public override void Validate(Validation validation)
    {
      try
      {
        // When Start declines this element the method returns early, but the finally block still
        // clears the context and calls Finish.
        if (!validation.Start(this)) return;

        base.Validate(validation);
        ValidationContext = validation;

        // Each Start(key) selects the key that the following Report calls refer to.
        validation.Start("Type");
        string EntryType = this.EntryType;
        if (EntryType == null) validation.ReportMissingRequiredEntry();
        // Type must be the name Font; a missing value is reported only as missing, not also as
        // incorrect.
        if (EntryType != "Font" && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);

        validation.Start("Subtype");
        string EntrySubtype = this.EntrySubtype;
        if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
        // Only the two CIDFont subtypes are accepted.
        if (EntrySubtype != "CIDFontType0" && EntrySubtype != "CIDFontType2" && EntrySubtype != null) validation.ReportIncorrectEntryValue(EntrySubtype);

        validation.Start("BaseFont");
        if (EntryBaseFont == null) validation.ReportMissingRequiredEntry();

        validation.Start("CIDSystemInfo");
        CIDSystemInfoElement EntryCIDSystemInfo = this.EntryCIDSystemInfo;
        if (EntryCIDSystemInfo == null) validation.ReportMissingRequiredEntry();
        if (EntryCIDSystemInfo != null) EntryCIDSystemInfo.Validate(validation);

        validation.Start("FontDescriptor");
        FontDescriptorElement EntryFontDescriptor = this.EntryFontDescriptor;
        if (EntryFontDescriptor == null) validation.ReportMissingRequiredEntry();
        if (EntryFontDescriptor != null)
        {
          // FontDescriptor is expected to be an indirect reference; a direct dictionary (Ref is
          // null) is reported but still validated.
          if (EntryFontDescriptor.Ref == null && ValidationContext != null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
          EntryFontDescriptor.Validate(validation);
        }

        validation.Start("DW");
        int? EntryDW = this.EntryDW;
        
        validation.Start("W");
        ArrayElement<Element> EntryW = this.EntryW;
        if (EntryW != null)
        {
          int count = EntryW.Count;
          try
          {
            // mEntryW is non-null here because the EntryW getter just cached it; the context is
            // set only for the loop and reset in finally even if a child throws.
            mEntryW.ValidationContext = ValidationContext;
            for (int idx = 0; idx < count; ++idx)
            {
              Element EntryWATT = EntryW[idx];
              if (EntryWATT != null) EntryWATT.Validate(validation);
            }
          }
          finally { mEntryW.ValidationContext = null; }
        }
        
        validation.Start("DW2");
        IList<double> EntryDW2 = this.EntryDW2;
        if (EntryDW2 != null)
        {
          int count = EntryDW2.Count;
          // DW2 must hold exactly two numbers; a three-element array, for example, is reported as
          // expected 2, found 3.
          if (count != 2)
          {
            validation.ReportIncorrectNumberOfEntries(2, count);
          }
          try
          {
            mEntryDW2.ValidationContext = ValidationContext;
            for (int temp = 0; temp < count; ++temp)
            {
              double EntryANON = EntryDW2[temp];
            }
          }
          finally { mEntryDW2.ValidationContext = null; }
        }
        
        validation.Start("W2");
        ArrayElement<Element> EntryW2 = this.EntryW2;
        if (EntryW2 != null)
        {
          int count = EntryW2.Count;
          try
          {
            // W2 is handled like W: each non-null child validates itself while the array carries
            // the context.
            mEntryW2.ValidationContext = ValidationContext;
            for (int idx = 0; idx < count; ++idx)
            {
              Element EntryW2ATT = EntryW2[idx];
              if (EntryW2ATT != null) EntryW2ATT.Validate(validation);
            }
          }
          finally { mEntryW2.ValidationContext = null; }
        }
        
        validation.Start("CIDToGIDMap");
        Element EntryCIDToGIDMap = this.EntryCIDToGIDMap;
        // In name form, CIDToGIDMap may only be Identity; a stream form skips this check and is
        // validated as an element below.
        if (EntryCIDToGIDMap != null && EntryCIDToGIDMap.Atom is NameAtom)
        {
          string EntryCIDToGIDMapValue = ((NameAtom)EntryCIDToGIDMap.Atom).Text;
          if (EntryCIDToGIDMapValue != "Identity" && EntryCIDToGIDMapValue != null)
          {
            validation.ReportIncorrectEntryValue(EntryCIDToGIDMapValue);
          }
        }
        if (EntryCIDToGIDMap != null && EntryCIDToGIDMap != null) EntryCIDToGIDMap.Validate(validation);
      }
      catch (System.Exception ex)
      {
        // An exception during the walk is recorded against this element instead of escaping to the
        // caller.
        validation.ReportException(this, ex);
      }
      finally
      {
        // Runs on every path, including the early return, so the context never outlives this call.
        ValidationContext = null;
        validation.Finish(this);
      }

    }
    /*************************************************************************/
    #endregion

    #region · Entries ·
    /*************************************************************************/
    
    public string EntrySubtype
    {
      // Subtype is stored as a PDF name.
      get { return GetName("Subtype"); }
      set { SetName("Subtype", value); }
    }
    
    public string EntryBaseFont
    {
      get { return GetName("BaseFont"); }
      set { SetName("BaseFont", value); }
    }
    
    public CIDSystemInfoElement EntryCIDSystemInfo
    {
      get
      {
        // The dictionary is looked up once and kept; a change to the underlying entry is not seen
        // until ClearCache.
        if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null);
        return mEntryCIDSystemInfo;
      }
      // The cache takes whatever SetElement returns, keeping the field in step with the
      // dictionary.
      set { mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null, value); }
    }
    
    public FontDescriptorElement EntryFontDescriptor
    {
      get
      {
        if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true, null);
        return mEntryFontDescriptor;
      }
      set { mEntryFontDescriptor = SetElement<FontDescriptorElement>("FontDescriptor", true, null, value); }
    }
    public int? EntryDW
    {
      get
      {
        // The nullable result lets a missing DW be told apart from a width of zero.
        return GetNum("DW");
      }

      set { SetNum("DW", value); }
    }
    
    public ArrayElement<Element> EntryW
    {
      get
      {
        // The autodetect factory gives each item a matching element type, since W mixes numbers
        // and nested arrays.
        if (mEntryW == null) mEntryW = GetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory);
        return mEntryW;
      }
      set { mEntryW = SetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory, value); }
    }
    
    public IList<double> EntryDW2
    {
      get
      {
        // DW2 is restricted to numeric atoms and exposed as a list of doubles.
        if (mEntryDW2 == null) mEntryDW2 = GetAtomicArrayElement<double>("DW2", false, AtomicTypes.Numbers);
        return mEntryDW2;
      }
      // The setter passes the cached array along with the new values, and the result becomes the
      // new cache.
      set { mEntryDW2 = SetAtomicArrayElement<double>("DW2", AtomicTypes.Numbers, mEntryDW2, value); }
    }
    
    public ArrayElement<Element> EntryW2
    {
      get
      {
        if (mEntryW2 == null) mEntryW2 = GetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory);
        return mEntryW2;
      }
      set { mEntryW2 = SetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory, value); }
    }
    
    public Element EntryCIDToGIDMap
    {
      get
      {
        if (mEntryCIDToGIDMap == null)
        {
          // The raw entry is resolved first so that a reference to a name is still recognised as a
          // name. The name case wraps the unresolved atom in a plain Element, and anything else is
          // read as a StreamElement. An absent key leaves the cache null, so the next read looks
          // again.
          Atom sfAtom = DictAtom["CIDToGIDMap"];
          Atom soAtom = Host.Resolve(sfAtom);
          if (soAtom != null)
          {
            if (soAtom is NameAtom)
            {
              mEntryCIDToGIDMap = new Element(sfAtom, Host);
            }
            else
            {
              mEntryCIDToGIDMap = GetElement<StreamElement>("CIDToGIDMap", true, null);
            }
          }
        }
        return mEntryCIDToGIDMap;
      }
      set
      {
        // The storage form follows the value. A name is written with false, a StreamElement or any
        // other element with true, and null is passed on to SetElement unchanged.
        if (value != null && value.Atom is NameAtom)
        {
          mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, ElementFactories.AutodetectFactory, value);
        }
        else if (value is StreamElement)
        {
          mEntryCIDToGIDMap = SetElement<StreamElement>("CIDToGIDMap", true, null, value as StreamElement);
        }
        else if (value != null)
        {
          mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", true, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, null, null);
        }
      }
    }
    /*************************************************************************/
    #endregion
    
    /*************************************************************************/

    public override void ClearCache()
    {
      // Drops every cached child so the next read rebuilds it from the dictionary; this list must
      // cover each m-field declared above.
      base.ClearCache();
      mEntryCIDSystemInfo = null;
      mEntryFontDescriptor = null;
      mEntryW = null;
      mEntryDW2 = null;
      mEntryW2 = null;
      mEntryCIDToGIDMap = null;
    }
    /*************************************************************************/
  }
  /*****************************************************************************/
}
