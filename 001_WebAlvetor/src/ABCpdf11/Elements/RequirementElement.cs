using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
  /// <summary>
  /// Class supporting Requirement dictionary.
  /// </summary>
  public class RequirementElement : Element {
    /// <summary>
    /// Cached wrappers for RH, V, Encrypt and DigSig, all dropped together by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<RequirementHandlerElement>? mEntryRH;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element? mEntryV;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EncryptionElement? mEntryEncrypt;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SignatureElement? mEntryDigSig;

    /// <summary>
    /// Initializes a new RequirementElement object.
    /// </summary>
    public RequirementElement() : base() { }
    /// <summary>
    /// Initializes a new RequirementElement object and assigns it to an existing atom.
    /// </summary>
    /// <param name="atom">A DictAtom.</param>
    /// <param name="host">The host object.</param>
    public RequirementElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RequirementElement object and assigns it to an existing indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>
    public RequirementElement(IndirectObject obj) : this() {
      if (!Assign(obj)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RequirementElement object, as direct or indirect, and assigns it to a related Element.
    /// </summary>
    /// <param name="relation">An element attached to an IndirectObject.</param>
    /// <param name="options"><para>CreationOptions.Indirect.</para><para>CreationOptions.Direct.</para><para>CreationOptions.Default.</para></param>
    public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <inheritdoc/>
    public override bool Assign(Atom atom, IndirectObject host) {
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    /// <inheritdoc/>
    public override object Clone() { return Clone<RequirementElement>(this, Indirect); }

    /////

    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // Encrypt and DigSig are optional and are not in this list.
      entries.AddRange(
      new string[] {
        kS
      }
      );
    }

    /// <inheritdoc/>
    public override PDFVersion GetEntryVersion(string entry) {
      var ver = base.GetEntryVersion(entry);
      // A version the base class gives is kept; otherwise V, Penalty and DigSig are
      // raised to PDF20.
      if (ver != PDFVersion.None) return ver;
      switch (entry) {
        case kType:
        case kS:
          return PDFVersion.PDF10;
        case kV:
          return PDFVersion.PDF20;
        case kRH:
        case kEncrypt:
          return PDFVersion.PDF10;
        case kPenalty:
        case kDigSig:
          return PDFVersion.PDF20;
      }
      return ver;
    }

    /// <inheritdoc/>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        validation.Start(kType);
        var eType = EntryType;
        if (!(eType == kRequirement) && eType != null) validation.ReportIncorrectEntryValue(eType);

        validation.Start(kS);
        var eS = EntryS;
        if (eS == null) validation.ReportMissingRequiredEntry();
        // S must be EnableJavaScripts; any other present value is reported.
        if (!(eS == kEnableJavaScripts) && eS != null) validation.ReportIncorrectEntryValue(eS);

        validation.Start(kRH);
        var eRH = EntryRH;
        if (eRH != null) {
          var cnt = eRH.Count;
          try {
            // Gives the array the validation context while its handlers are checked, and the
            // finally block clears it again even if one handler throws.
            mEntryRH.ValidationContext = ValidationContext;
            for (int i = 0; i < cnt; ++i) {
              var el = eRH[i];
              // Null array slots are skipped, not reported.
              if (el != null) el.Validate(validation);
            }
          } finally {
            mEntryRH.ValidationContext = null;
          }
        }

        validation.Start(kV);
        var eV = EntryV;
        // V may be a name or an extensions dictionary, and both forms are validated the same way.
        if (eV != null) if (eV.Atom is NameAtom na) { var v = na.Text; }
        if (eV != null) eV.Validate(validation);

        validation.Start(kPenalty);
        // Penalty is read but its value is not checked.
        var ePenalty = EntryPenalty;

        validation.Start(kEncrypt);
        var eEncrypt = EntryEncrypt;
        if (eEncrypt != null) eEncrypt.Validate(validation);

        validation.Start(kDigSig);
        var eDigSig = EntryDigSig;
        if (eDigSig != null) eDigSig.Validate(validation);
      } catch (Exception exc) {
        validation.ReportException(this, exc);
      } finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Type entry (optional)
    /// </summary>
    public string? EntryType {
      get { return GetName(kType); }
      set { SetName(kType, value); }
    }

    /// <summary>
    /// S entry (required)
    /// </summary>
    public string? EntryS {
      get { return GetName(kS); }
      set { SetName(kS, value); }
    }

    /// <summary>
    /// RH entry (optional)
    /// </summary>
    public ArrayElement<RequirementHandlerElement>? EntryRH {
      get {
        // RH is read as a direct array; an absent RH gives null and leaves the cache empty.
        if (mEntryRH == null) mEntryRH = GetArrayElement<RequirementHandlerElement>(kRH, false, false, false);
        return mEntryRH;
      }
      set { mEntryRH = SetArrayElement<RequirementHandlerElement>(kRH, false, false, false, null, value); }
    }

    /// <summary>
    /// V entry (optional)
    /// </summary>
    public Element? EntryV {
      get {
        if (mEntryV == null) {
          Atom x1Atom = DictAtom[kV];
          // The raw atom is kept for the name case while the resolved atom picks the type, so a
          // reference to a name still gives a plain Element.
          Atom x2Atom = Host.Resolve(x1Atom);
          if (x2Atom != null) {
            if (x2Atom is NameAtom) {
              mEntryV = new Element(x1Atom, Host);
            } else {
              mEntryV = GetElement<ExtensionsElement>(kV);
            }
          }
        }
        return mEntryV;
      }
      set {
        // Every branch stores V directly; null removes the entry.
        if (value != null && value.Atom is NameAtom) {
          mEntryV = SetElement<Element>(kV, false, ElementFactories.AutodetectFactory, value);
        } else if (value is ExtensionsElement) {
          mEntryV = SetElement<ExtensionsElement>(kV, false, null, value as ExtensionsElement);
        } else if (value != null) {
          mEntryV = SetElement<Element>(kV, false, ElementFactories.AutodetectFactory, value);
        } else {
          mEntryV = SetElement<Element>(kV, false, null, null);
        }
      }
    }

    /// <summary>
    /// Penalty entry (optional)
    /// </summary>
    public int? EntryPenalty {
      get { return GetNum(kPenalty); }
      set { SetNum(kPenalty, value); }
    }

    /// <summary>
    /// Encrypt entry (optional)
    /// </summary>
    public EncryptionElement? EntryEncrypt {
      get {
        // The factory builds the right EncryptionElement from the atom found.
        if (mEntryEncrypt == null) mEntryEncrypt = GetElement<EncryptionElement>(kEncrypt, false, ElementFactories.EncryptionElementFromAtom);
        return mEntryEncrypt;
      }
      set { mEntryEncrypt = SetElement<EncryptionElement>(kEncrypt, false, ElementFactories.EncryptionElementFromAtom, value); }
    }

    /// <summary>
    /// DigSig entry (required)
    /// </summary>
    public SignatureElement? EntryDigSig {
      get {
        if (mEntryDigSig == null) mEntryDigSig = GetElement<SignatureElement>(kDigSig, false);
        return mEntryDigSig;
      }
      set { mEntryDigSig = SetElement<SignatureElement>(kDigSig, false, null, value); }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      base.ClearCache();
      mEntryRH = null;
      mEntryV = null;
      mEntryEncrypt = null;
      mEntryDigSig = null;
    }
  }
}
