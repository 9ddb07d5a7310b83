/*
 * Wraps a PDF dictionary atom as an output intent, with string and name entries read straight
 * through and element entries cached on first access. Validate requires S and
 * OutputConditionIdentifier, allows Type to be absent but checks it when present, and requires the
 * destination profile to be indirect. Nested profile, profile-reference, mixing-hint and
 * spectral-data elements are validated recursively in key order. ClearCache discards the four
 * cached element wrappers so that they are rebuilt from the dictionary on the next access.
 */
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// Unlike the outline item, this type sets no Indirect default of its own.
  /// </summary>
  public class OutputIntentElement : Element
  {
    #region Keys

    private const string KeyType = "Type";
    private const string KeyS = "S";
    private const string KeyOutputCondition = "OutputCondition";
    private const string KeyOutputConditionIdentifier = "OutputConditionIdentifier";
    private const string KeyRegistryName = "RegistryName";
    private const string KeyInfo = "Info";
    private const string KeyDestOutputProfile = "DestOutputProfile";
    private const string KeyDestOutputProfileRef = "DestOutputProfileRef";
    private const string KeyMixingHints = "MixingHints";
    private const string KeySpectralData = "SpectralData";

    #endregion

    #region Constructors

    /// <summary>
    /// Does not set Indirect, so whatever default the base Element supplies stays in force.
    /// </summary>
    public OutputIntentElement() : base()
    {
    }
    public OutputIntentElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host)) throw new System.ArgumentException(Utility.DictionaryAtomExpected);
    }
    public OutputIntentElement(IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new System.ArgumentException(Utility.DictionaryAtomExpected);
    }
    /// <summary>
    /// Only Indirect or Direct changes the indirect setting. Default leaves it as it is, and the
    /// dictionary is created in the relation's host.
    /// </summary>
    public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone(this, this.Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries (entries);
      entries.AddRange(new string[] {
        KeyS,
        KeyOutputConditionIdentifier,
        KeyInfo,
        KeyDestOutputProfile,
        KeyMixingHints,
        KeySpectralData
      });
    }
    /// <summary>
    /// The base class answers first. Every listed key maps to PDF10 except DestOutputProfileRef,
    /// which maps to PDF20, and unknown keys give 0.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion superVer = base.GetEntryVersion(entry);
      if (superVer != 0) return superVer;
      switch (entry)
      {
      case KeyType: return PDFVersion.PDF10;
      case KeyS: return PDFVersion.PDF10;
      case KeyOutputCondition: return PDFVersion.PDF10;
      case KeyOutputConditionIdentifier: return PDFVersion.PDF10;
      case KeyRegistryName: return PDFVersion.PDF10;
      case KeyInfo: return PDFVersion.PDF10;
      case KeyDestOutputProfile: return PDFVersion.PDF10;
      case KeyDestOutputProfileRef: return PDFVersion.PDF20;
      case KeyMixingHints: return PDFVersion.PDF10;
      case KeySpectralData: return PDFVersion.PDF10;
      }
      return 0;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(KeyType);
        string type = EntryType;
        // A missing Type passes. Any other value, for example a misspelled name, is reported as
        // incorrect.
        if (type != Type.OutputIntent && type != null)
          validation.ReportIncorrectEntryValue(type);
        validation.Start(KeyS);
        // S is read as a name, so it has to be present as a name entry to count as found.
        if (EntryS == null)
          validation.ReportMissingRequiredEntry();
        validation.Start(KeyOutputCondition);
        string outputCondition = EntryOutputCondition;
        validation.Start(KeyOutputConditionIdentifier);
        string conditionId = EntryOutputConditionIdentifier;
        // Reported as missing when the entry is absent or does not read as a string.
        if (conditionId == null)
          validation.ReportMissingRequiredEntry();
        validation.Start(KeyRegistryName);
        string conditionRegistry = EntryRegistryName;
        validation.Start(KeyInfo);
        string info = EntryInfo;
        validation.Start(KeyDestOutputProfile);
        ICCProfileStreamElement profile = EntryDestOutputProfile;
        if (profile != null)
        {
          // The ICC profile must be an indirect object, so a profile element without a Ref is
          // reported before it is validated.
          if (profile.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          profile.Validate(validation);
        }
        validation.Start(KeyDestOutputProfileRef);
        // No indirect check is made for the profile reference, mixing hints or spectral data. Each
        // is only validated recursively when present.
        OutputProfilesElement profileRef = EntryDestOutputProfileRef;
        if (profileRef != null)
          profileRef.Validate(validation);
        validation.Start(KeyMixingHints);
        DeviceNMixingHintsElement mixingHints = EntryMixingHints;
        if (mixingHints != null)
          mixingHints.Validate(validation);
        validation.Start(KeySpectralData);
        Element spec = EntrySpectralData;
        if (spec != null)
          spec.Validate(validation);
      }
      catch (System.Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // Runs whether validation finished, returned early after Start or threw, so
        // ValidationContext never outlives this call and Finish always follows Start.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion

    #region Entries

    public string EntryType 
    { 
      get { return GetName(KeyType); }
      set { SetName(KeyType, value); } 
    }
    public string EntryS 
    { 
      get { return GetName(KeyS); }
      set { SetName(KeyS, value); } 
    }
    public string EntryOutputCondition 
    { 
      get { return GetString(KeyOutputCondition); }
      set { SetString(KeyOutputCondition, value); } 
    }
    public string EntryOutputConditionIdentifier 
    { 
      get { return GetString(KeyOutputConditionIdentifier); }
      set { SetString(KeyOutputConditionIdentifier, value); } 
    }
    public string EntryRegistryName 
    { 
      get { return GetString(KeyRegistryName); }
      set { SetString(KeyRegistryName, value); } 
    }
    public string EntryInfo
    { 
      get { return GetString(KeyInfo); }
      set { SetString(KeyInfo, value); } 
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ICCProfileStreamElement mEntryDestOutputProfile = null;
    /// <summary>
    /// The getter loads the profile once and reuses it, and the setter replaces both the dictionary
    /// entry and the cache with SetElement's result.
    /// </summary>
    public ICCProfileStreamElement EntryDestOutputProfile
    { 
      get
      {
        if (mEntryDestOutputProfile == null)
          mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>(KeyDestOutputProfile, true);
        return mEntryDestOutputProfile;
      }
      set
      {
        mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(KeyDestOutputProfile, true, null, value);
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected OutputProfilesElement mEntryDestOutputProfileRef = null;
    public OutputProfilesElement EntryDestOutputProfileRef 
    { 
      get
      {
        if (mEntryDestOutputProfileRef == null)
          mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>(KeyDestOutputProfileRef, false);
        return mEntryDestOutputProfileRef;
      }
      set { mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(KeyDestOutputProfileRef, false, null, value); } 
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected DeviceNMixingHintsElement mEntryMixingHints = null;
    public DeviceNMixingHintsElement EntryMixingHints 
    { 
      get
      {
        if (mEntryMixingHints == null)
          mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(KeyMixingHints, false);
        return mEntryMixingHints;
      }
      set { mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(KeyMixingHints, false, null, value); } 
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntrySpectralData = null;
    public Element EntrySpectralData 
    { 
      get
      {
        if (mEntrySpectralData == null)
          mEntrySpectralData = GetElement<Element>(KeySpectralData, false);
        return mEntrySpectralData;
      }
      set { mEntrySpectralData = SetElement<Element>(KeySpectralData, false, null, value); } 
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Clears the cache associated with all elements
    /// </summary>
    public override void ClearCache()
    {
      // Resets the four element caches, since only these are cached. The string and name entries
      // are read from the dictionary on every access.
      base.ClearCache();
      mEntryDestOutputProfile = null;
      mEntryDestOutputProfileRef = null;
      mEntryMixingHints = null;
      mEntrySpectralData = null;
    }


    #endregion

  }
}
