/*
 * Wraps a CMap stream, a stream object whose dictionary carries Type, CMapName, CIDSystemInfo,
 * WMode and UseCMap. Construction either creates a fresh StreamObject or requires one.
 * GetEntryVersion asks the base class and then the stream wrapper before falling back to the CMap
 * keys. Validate checks the stream first and then each CMap key in order. CIDSystemInfo and
 * UseCMap are cached as generic Elements, and UseCMap may be a name or a stream, with its getter
 * and setter choosing the wrapper by that form. ClearCache resets both caches.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
  /*****************************************************************************/

  public class CMapStreamElement : Element
  {
    #region · Properties ·
    /*************************************************************************/

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryCIDSystemInfo = null;
    /// <summary>
    /// Holds either a plain Element over a name or a StreamElement, depending on how UseCMap
    /// resolves.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryUseCMap = null;
    #endregion

    #region · Construct ·
    /*************************************************************************/

    public CMapStreamElement() : base()
    {
      // CMap streams default to indirect objects, since a PDF stream cannot be stored directly
      // inside another object.
      Indirect = true;
    }

    /*************************************************************************/

    public CMapStreamElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
      {
        // A failed Assign, including one on a non-stream object, makes the constructor throw.
        throw new System.ArgumentException(Localize.Key("Element_HostProblem"));
      }
    }
    /*************************************************************************/

    public CMapStreamElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
      {
        throw new System.ArgumentException(Localize.Key("Element_ObjectProblem"));
      }
    }
    /*************************************************************************/

    public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // This calls the Create override below, so the new element is backed by a stream in
      // relation's host.
      Create(relation.Host);
    }

    /*************************************************************************/

    protected override void Create(IndirectObject host)
    {
      // Creates a fresh stream object in the host's Soup rather than a bare dictionary, so the
      // element passes its own Assign check.
      Assign(new StreamObject(host.Soup));
    }

    /*************************************************************************/

    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Rejects anything whose object is not a StreamObject, so a plain dictionary makes the
      // constructors throw.
      return base.Assign(atom, host) && Object is StreamObject;
    }

    /*************************************************************************/

    public override object Clone()
    {
      // The clone keeps this element's current Indirect flag.
      return Element.Clone<CMapStreamElement>(this, Indirect);
    }
    /*************************************************************************/
    #endregion

    #region · Requirements & Validation ·
    /*************************************************************************/

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // WMode and UseCMap are optional; only these three keys are reported as missing.
      entries.AddRange(new string[] { "Type", "CMapName", "CIDSystemInfo" });
    }

    /*************************************************************************/

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != PDFVersion.Unknown) return version;

      // Keys of the general stream dictionary are answered by the stream wrapper before the
      // CMap-specific switch; a null wrapper skips that step.
      StreamElement stream = StreamElement;
      if (stream != null)
      {
        version = stream.GetEntryVersion(entry);
        if (version != PDFVersion.Unknown) return version;
      }

      switch (entry)
      {
        // The five CMap keys map to PDF 1.0; anything else stays Unknown.
        case "Type": case "CMapName": case "CIDSystemInfo": case "WMode": case "UseCMap": 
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
        if (!validation.Start(this)) return;

        base.Validate(validation);
        ValidationContext = validation;

        StreamElement Stream = this.StreamElement;
        // The stream itself is validated before any CMap key, and its absence is reported as a
        // missing required entry.
        if (Stream != null) Stream.Validate(validation);
        if (Stream == null)
        {
          validation.ReportMissingRequiredEntry();
        }

        validation.Start("Type");
        string EntryType = this.EntryType;
        if (EntryType == null) validation.ReportMissingRequiredEntry();
        // Type must be the name CMap; a missing value is reported only as missing.
        if (EntryType != "CMap" && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);

        validation.Start("CMapName");
        // CMapName is checked only for presence.
        if (EntryCMapName == null) validation.ReportMissingRequiredEntry();

        validation.Start("CIDSystemInfo");
        Element EntryCIDSystemInfo = this.EntryCIDSystemInfo;
        // CIDSystemInfo is read as a generic Element, and once present it validates itself.
        if (EntryCIDSystemInfo == null) validation.ReportMissingRequiredEntry();
        if (EntryCIDSystemInfo != null) EntryCIDSystemInfo.Validate(validation);

        validation.Start("WMode");
        int? EntryWMode = this.EntryWMode;
        
        validation.Start("UseCMap");
        Element EntryUseCMap = this.EntryUseCMap;
        if (EntryUseCMap != null && EntryUseCMap.Atom is NameAtom)
        {
          string EntryUseCMapValue = ((NameAtom)EntryUseCMap.Atom).Text;
        }
        // Name and stream forms of UseCMap both validate themselves through the element wrapper.
        if (EntryUseCMap != null && EntryUseCMap != null) EntryUseCMap.Validate(validation);
      }
      catch (System.Exception ex)
      {
        // Exceptions are recorded against this element instead of escaping to the caller.
        validation.ReportException(this, ex);
      }
      finally
      {
        // Runs on every path, including the early return, so the context is always cleared.
        ValidationContext = null;
        validation.Finish(this);
      }

    }
    /*************************************************************************/
    #endregion

    #region · Entries ·
    /*************************************************************************/
    
    public StreamElement StreamElement
    {
      get
      {
        // Not cached: each access asks the base class for the stream wrapper again.
        return GetStreamElement();
      }
    }
    
    public string EntryType
    {
      // Type is stored as a PDF name.
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }
    
    public string EntryCMapName
    {
      get { return GetName("CMapName"); }
      set { SetName("CMapName", value); }
    }
    
    public Element EntryCIDSystemInfo
    {
      get
      {
        // Read once and kept until ClearCache or the setter replaces it.
        if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<Element>("CIDSystemInfo", false, null);
        return mEntryCIDSystemInfo;
      }
      set { mEntryCIDSystemInfo = SetElement<Element>("CIDSystemInfo", false, null, value); }
    }
    public int? EntryWMode
    {
      get
      {
        // The nullable result separates a missing WMode from a value of 0.
        return GetNum("WMode");
      }

      set { SetNum("WMode", value); }
    }
    
    public Element EntryUseCMap
    {
      get
      {
        // The raw entry is resolved first so that a reference to a name still counts as a name.
        // The name case wraps the unresolved atom, and anything else is read as a StreamElement.
        // An absent key leaves the cache null, so the next read looks again.
        if (mEntryUseCMap == null)
        {
          Atom sfAtom = DictAtom["UseCMap"];
          Atom soAtom = Host.Resolve(sfAtom);
          if (soAtom != null)
          {
            if (soAtom is NameAtom)
            {
              mEntryUseCMap = new Element(sfAtom, Host);
            }
            else
            {
              mEntryUseCMap = GetElement<StreamElement>("UseCMap", true, null);
            }
          }
        }
        return mEntryUseCMap;
      }
      set
      {
        // A name is written with false, a StreamElement or any other element with true, and null
        // is passed on to SetElement unchanged.
        if (value != null && value.Atom is NameAtom)
        {
          mEntryUseCMap = SetElement<Element>("UseCMap", false, ElementFactories.AutodetectFactory, value);
        }
        else if (value is StreamElement)
        {
          mEntryUseCMap = SetElement<StreamElement>("UseCMap", true, null, value as StreamElement);
        }
        else if (value != null)
        {
          mEntryUseCMap = SetElement<Element>("UseCMap", true, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          mEntryUseCMap = SetElement<Element>("UseCMap", false, null, null);
        }
      }
    }
    /*************************************************************************/
    #endregion
    
    /*************************************************************************/

    public override void ClearCache()
    {
      // Resets both cached children so the next read rebuilds them from the dictionary.
      base.ClearCache();
      mEntryCIDSystemInfo = null;
      mEntryUseCMap = null;
    }
    /*************************************************************************/
  }
  /*****************************************************************************/
}
