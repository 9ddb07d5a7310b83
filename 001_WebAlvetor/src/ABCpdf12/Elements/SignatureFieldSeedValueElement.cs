using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
  /// <summary>
  /// Additional restrictions on signature fields can be imposed by defining seed values in an associated Seed Value dictionary.
  /// The Ff entry defines the following flags controlling the interpretation of the Filter, SubFilter, DigestMethod, V and Cert entries.
  /// </summary>
  public class SignatureFieldSeedValueElement : Element {
    /// <summary>
    /// Creates an instance to wrap an existing atom.
    /// </summary>
    public SignatureFieldSeedValueElement() : base() {
      Indirect = true; // default to indirect
    }

    public SignatureFieldSeedValueElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
      if (Assign(atom, host) == false) throw new ArgumentException(kSetMismatchException);
    }

    public SignatureFieldSeedValueElement(Objects.IndirectObject obj) : this() {
      if (Assign(obj) == false) throw new ArgumentException(kSetMismatchException);
    }

    /// <summary>
    /// Creates an instance of each entry type, such as IndirectObject, InlineObject or DictAtom depending
    /// on how the element was originally parsed.
    /// </summary>
    /// <param name="relation">A related element.</param>
    public SignatureFieldSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Extends AssignAtom(Atom, IndirectObject) and additionally checks that atom is a DictAtom.
    /// </summary>
    public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is Atoms.DictAtom; }

    /// <summary>
    /// Returns a deep copy clone of this element.
    /// </summary>
    public override object Clone() { return Clone<SignatureFieldSeedValueElement>(this, Indirect); }


    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != 0) return version;
      // Entries are sorted by name length and then first letter, so only one string comparison
      // runs per lookup; a new entry must go under the case for its exact length.
      switch (entry?.Length) {
        case 4:
          switch (entry[0]) {
            case 'T':
              if (entry == kEntryType) version = PDFVersion.PDF10;
              break;
            case 'C':
              if (entry == kEntryCert) version = PDFVersion.PDF10;
              break;
          }
          break;
        case 9:
          switch (entry[0]) {
            case 'S':
              if (entry == kEntrySubFilter) version = PDFVersion.PDF10;
              break;
            case 'T':
              if (entry == kEntryTimeStamp) version = PDFVersion.PDF16;
              break;
          }
          break;
        case 12:
          switch (entry[0]) {
            case 'D':
              // Only a DigestMethod array that holds SHA1 gets the deprecated flag, so an absent
              // or SHA1-free array reports plain 1.7.
              if (entry == kEntryDigestMethod) {
                version = PDFVersion.PDF17;
                // we only want to evaluate if digest method is present
                // to avoid false positive
                if (EntryDigestMethod is
                  not null and var digestMethods) {
                  foreach (var digestMethod in digestMethods) {
                    if (digestMethod == kDigestMethodSHA1) {
                      // One SHA1 item is enough, so the loop stops at the first match.
                      version |= PDFVersion.PDF20Deprecated;
                      break;
                    }
                  }
                }
              }
              break;
            case 'L':
              if (entry == kEntryLockDocument) version = PDFVersion.PDF17Extension3;
              break;
          }
          break;
        case 16:
          switch (entry[0]) {
            case 'L':
              if (entry == kEntryLegalAttestation) version = PDFVersion.PDF16;
              break;
            case 'A':
              if (entry == kEntryAppearanceFilter) version = PDFVersion.PDF17Extension3;
              break;
          }
          break;
        case 6:
          if (entry == kEntryFilter) version = PDFVersion.PDF10;
          break;
        case 7:
          if (entry == kEntryReasons) version = PDFVersion.PDF10;
          break;
        case 3:
          if (entry == kEntryMDP) version = PDFVersion.PDF16;
          break;
        case 10:
          if (entry == kEntryAddRevInfo) version = PDFVersion.PDF17;
          break;
        case 2:
          if (entry == kEntryFf) version = PDFVersion.PDF10;
          break;
        case 1:
          if (entry == kEntryV) version = PDFVersion.PDF10;
          break;
      }
      return version;
    }

    public override void Validate(Validation validation) {
      try {
        if (validation.Start(this) == false) return;
        base.Validate(validation);
        ValidationContext = validation;

        validation.Start(kEntryType);
        if (EntryType is
          kTypeSeedValue or null
          ) {
        }
        else validation.ReportIncorrectEntryValue(EntryType);
        // Filter, AddRevInfo, AppearanceFilter, Ff and V are read so a failing read is reported as
        // an exception under that entry, but their values are not checked.
        validation.Start(kEntryFilter);
        var filter = EntryFilter;
        validation.Start(kEntrySubFilter);
        var subFilter = EntrySubFilter;
        if (subFilter != null) {
          var subFilterCount = subFilter.Count;
          try {
            mEntrySubFilter.ValidationContext = ValidationContext;
            for (var iSubFilter = 0; iSubFilter < subFilterCount; iSubFilter++) {
              var subFilterT = subFilter[iSubFilter];
            }
          } finally { mEntrySubFilter.ValidationContext = null; }
        }
        validation.Start(kEntryDigestMethod);
        var digestMethod = EntryDigestMethod;
        if (digestMethod != null) {
          var digestMethodCount = digestMethod.Count;
          try {
            mEntryDigestMethod.ValidationContext = ValidationContext;
            for (var iDigestMethod = 0; iDigestMethod < digestMethodCount; iDigestMethod++) {
              var digestMethodT = digestMethod[iDigestMethod];
              // Null items are accepted, so only a present name outside the five listed digests is
              // reported.
              if (digestMethodT is
                kDigestMethodSHA1 or
                kDigestMethodSHA256 or
                kDigestMethodSHA384 or
                kDigestMethodSHA512 or
                kDigestMethodRipeMD160 or
                null
                ) {
              }
              else validation.ReportIncorrectEntryValue(digestMethodT);
            }
          } finally { mEntryDigestMethod.ValidationContext = null; }
        }
        validation.Start(kEntryCert);
        var cert = EntryCert;
        // Nested dictionaries validate themselves into the same Validation, so their reports
        // follow this entry's Start.
        if (cert is not null) cert.Validate(validation);
        validation.Start(kEntryReasons);
        var reasons = EntryReasons;
        if (reasons != null) {
          var reasonsCount = reasons.Count;
          try {
            mEntryReasons.ValidationContext = ValidationContext;
            for (var iReasons = 0; iReasons < reasonsCount; iReasons++) {
              var reasonsT = reasons[iReasons];
            }
          } finally { mEntryReasons.ValidationContext = null; }
        }
        validation.Start(kEntryMDP);
        var mdp = EntryMDP;
        // MDP is a general Element, so only its own base checks run here.
        if (mdp is not null) mdp.Validate(validation);
        validation.Start(kEntryTimeStamp);
        var timeStamp = EntryTimeStamp;
        if (timeStamp is not null) timeStamp.Validate(validation);
        validation.Start(kEntryLegalAttestation);
        var legalAttestation = EntryLegalAttestation;
        if (legalAttestation != null) {
          var legalAttestationCount = legalAttestation.Count;
          try {
            mEntryLegalAttestation.ValidationContext = ValidationContext;
            for (var iLegalAttestation = 0; iLegalAttestation < legalAttestationCount; iLegalAttestation++) {
              var legalAttestationT = legalAttestation[iLegalAttestation];
            }
          } finally { mEntryLegalAttestation.ValidationContext = null; }
        }
        validation.Start(kEntryAddRevInfo);
        var addRevInfo = EntryAddRevInfo;
        validation.Start(kEntryLockDocument);
        var lockDocument = EntryLockDocument;
        if (lockDocument is
          kLockDocumentTrue or
          kLockDocumentFalse or
          kLockDocumentAuto or
          null
          ) {
        }
        else validation.ReportIncorrectEntryValue(lockDocument);
        validation.Start(kEntryAppearanceFilter);
        var appearanceFilter = EntryAppearanceFilter;
        validation.Start(kEntryFf);
        var ff = EntryFf;
        validation.Start(kEntryV);
        var v = EntryV;
      } catch (Exception exception) {
        validation.ReportException(this, exception);
      } finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Returns or sets the Type entry.
    /// </summary>
    public string EntryType {
      get { return GetName(kEntryType); }
      set { SetName(kEntryType, value); }
    }

    /// <summary>
    /// Returns or sets the Filter entry.
    /// </summary>
    public string EntryFilter {
      get { return GetName(kEntryFilter); }
      set { SetName(kEntryFilter, value); }
    }

    /// <summary>
    /// Returns or sets the SubFilter entry.
    /// </summary>
    public IList<string> EntrySubFilter {
      get {
        // SubFilter and DigestMethod are read as names, while Reasons and LegalAttestation are
        // read as strings; a setter must use the same atomic type as its getter.
        if (mEntrySubFilter == null) mEntrySubFilter = GetAtomicArrayElement<string>(kEntrySubFilter, false, AtomicTypes.Names);
        return mEntrySubFilter;
      }
      set { mEntrySubFilter = SetAtomicArrayElement(kEntrySubFilter, AtomicTypes.Names, mEntrySubFilter, value); }
    }

    /// <summary>
    /// Returns or sets the DigestMethod entry.
    /// </summary>
    public IList<string> EntryDigestMethod {
      get {
        if (mEntryDigestMethod == null) mEntryDigestMethod = GetAtomicArrayElement<string>(kEntryDigestMethod, false, AtomicTypes.Names);
        return mEntryDigestMethod;
      }
      set { mEntryDigestMethod = SetAtomicArrayElement(kEntryDigestMethod, AtomicTypes.Names, mEntryDigestMethod, value); }
    }

    /// <summary>
    /// Returns or sets the Cert entry.
    /// </summary>
    public CertificateSeedValueElement EntryCert {
      get {
        if (mEntryCert == null) mEntryCert = GetElement<CertificateSeedValueElement>(kEntryCert, false, null);
        return mEntryCert;
      }
      // The setter stores what SetElement returns, so the cache matches the entry actually
      // written.
      set { mEntryCert = SetElement(kEntryCert, false, null, value); }
    }

    /// <summary>
    /// Returns or sets the Reasons entry.
    /// </summary>
    public IList<string> EntryReasons {
      get {
        if (mEntryReasons == null) mEntryReasons = GetAtomicArrayElement<string>(kEntryReasons, false, AtomicTypes.Strings);
        return mEntryReasons;
      }
      set { mEntryReasons = SetAtomicArrayElement(kEntryReasons, AtomicTypes.Strings, mEntryReasons, value); }
    }

    /// <summary>
    /// Returns or sets the MDP entry.
    /// </summary>
    public Element EntryMDP {
      get {
        if (mEntryMDP == null) mEntryMDP = GetElement<Element>(kEntryMDP, false, null);
        return mEntryMDP;
      }
      set { mEntryMDP = SetElement(kEntryMDP, false, null, value); }
    }

    /// <summary>
    /// Returns or sets the TimeStamp entry.
    /// </summary>
    public SignatureFieldTimeStampElement EntryTimeStamp {
      get {
        if (mEntryTimeStamp == null) mEntryTimeStamp = GetElement<SignatureFieldTimeStampElement>(kEntryTimeStamp, false, null);
        return mEntryTimeStamp;
      }
      set { mEntryTimeStamp = SetElement(kEntryTimeStamp, false, null, value); }
    }

    /// <summary>
    /// Returns or sets the LegalAttestation entry.
    /// </summary>
    public IList<string> EntryLegalAttestation {
      get {
        if (mEntryLegalAttestation == null) mEntryLegalAttestation = GetAtomicArrayElement<string>(kEntryLegalAttestation, false, AtomicTypes.Strings);
        return mEntryLegalAttestation;
      }
      set { mEntryLegalAttestation = SetAtomicArrayElement(kEntryLegalAttestation, AtomicTypes.Strings, mEntryLegalAttestation, value); }
    }

    /// <summary>
    /// Returns or sets the AddRevInfo entry.
    /// </summary>
    public bool? EntryAddRevInfo {
      get { return GetBool(kEntryAddRevInfo); }
      set { SetBool(kEntryAddRevInfo, value); }
    }

    /// <summary>
    /// Returns or sets the LockDocument entry.
    /// </summary>
    public string EntryLockDocument {
      get { return GetName(kEntryLockDocument); }
      set { SetName(kEntryLockDocument, value); }
    }

    /// <summary>
    /// Returns or sets the AppearanceFilter entry.
    /// </summary>
    public string EntryAppearanceFilter {
      get { return GetString(kEntryAppearanceFilter); }
      set { SetString(kEntryAppearanceFilter, value); }
    }

    /// <summary>
    /// Returns or sets the Ff entry.
    /// </summary>
    public int? EntryFf {
      get { return GetNum(kEntryFf); }
      set { SetNum(kEntryFf, value); }
    }

    /// <summary>
    /// Returns or sets the V entry.
    /// </summary>
    public double? EntryV {
      get { return GetReal(kEntryV); }
      set { SetReal(kEntryV, value); }
    }

    /// <summary>
    /// Clears any cached child elements or atoms, causing them to be regenerated when next accessed. This is useful if you know any
    /// underlying atoms has been changed.
    /// </summary>
    public override void ClearCache() {
      // Every cached child field must be cleared here; a field missed would survive changes to the
      // atoms.
      base.ClearCache();
      mEntrySubFilter = null;
      mEntryDigestMethod = null;
      mEntryCert = null;
      mEntryReasons = null;
      mEntryMDP = null;
      mEntryTimeStamp = null;
      mEntryLegalAttestation = null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntrySubFilter;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryDigestMethod;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CertificateSeedValueElement mEntryCert;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryReasons;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryMDP;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SignatureFieldTimeStampElement mEntryTimeStamp;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryLegalAttestation;
  }
}
