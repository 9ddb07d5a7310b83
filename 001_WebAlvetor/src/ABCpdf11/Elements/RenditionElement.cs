using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
  /// <summary>
  /// Class supporting Rendition dictionary.
  /// </summary>
  public class RenditionElement : Element {
    /// <summary>
    /// Cached wrappers for MH and BE; ClearCache drops them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element? mEntryMH;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element? mEntryBE;

    /// <summary>
    /// Initializes a new RenditionElement object.
    /// </summary>
    public RenditionElement() : base() { }
    /// <summary>
    /// Initializes a new RenditionElement object and assigns it to an existing atom.
    /// </summary>
    /// <param name="atom">A DictAtom.</param>
    /// <param name="host">The host object.</param>
    public RenditionElement(Atom atom, IndirectObject host) : this() {
      // Throws unless the atom assigns and is a dictionary, as checked in the Assign override.
      if (!Assign(atom, host)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RenditionElement object and assigns it to an existing indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>
    public RenditionElement(IndirectObject obj) : this() {
      if (!Assign(obj)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RenditionElement object, as direct or indirect, and assigns it to a related Element.
    /// </summary>
    /// <param name="relation">An element attached to an IndirectObject.</param>
    /// <param name="options"><para>CreationOptions.Indirect.</para><para>CreationOptions.Direct.</para><para>CreationOptions.Default.</para></param>
    public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Default keeps the base class's direct or indirect choice.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <inheritdoc/>
    public override bool Assign(Atom atom, IndirectObject host) {
      // Assign fails for any non-dictionary atom even when the base assign succeeds.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    /// <inheritdoc/>
    public override object Clone() { return Clone<RenditionElement>(this, Indirect); }

    /////

    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // Only S is required here; Type, N, MH and BE are optional.
      entries.AddRange(
      new string[] {
        kS
      }
      );
    }

    /// <inheritdoc/>
    public override PDFVersion GetEntryVersion(string entry) {
      var ver = base.GetEntryVersion(entry);
      // A version the base class gives is returned unchanged.
      if (ver != PDFVersion.None) return ver;
      switch (entry) {
        case kType:
        case kS:
        case kN:
        case kMH:
        case kBE:
          return PDFVersion.PDF10;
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
        // An absent Type is allowed; only a present value other than Rendition is reported.
        if (!(eType == kRendition) && eType != null) validation.ReportIncorrectEntryValue(eType);

        validation.Start(kS);
        var eS = EntryS;
        if (eS == null) validation.ReportMissingRequiredEntry();
        // S must be MR or SR; a missing S is reported once, above, and not again as a wrong value.
        if (!(eS == kMR) && !(eS == kSR) && eS != null) validation.ReportIncorrectEntryValue(eS);

        validation.Start(kN);
        // N is read but not checked, so any string value passes.
        var eN = EntryN;

        validation.Start(kMH);
        var eMH = EntryMH;
        // MH and BE are validated only as plain Elements; no criteria checks are applied from
        // here.
        if (eMH != null) eMH.Validate(validation);

        validation.Start(kBE);
        var eBE = EntryBE;
        if (eBE != null) eBE.Validate(validation);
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
    /// N entry (optional)
    /// </summary>
    public string? EntryN {
      get { return GetString(kN); }
      set { SetString(kN, value); }
    }

    /// <summary>
    /// MH entry (optional)
    /// </summary>
    public Element? EntryMH {
      get {
        // An absent entry leaves the cache null, so later reads try again.
        if (mEntryMH == null) mEntryMH = GetElement<Element>(kMH);
        return mEntryMH;
      }
      set { mEntryMH = SetElement<Element>(kMH, false, null, value); }
    }

    /// <summary>
    /// BE entry (optional)
    /// </summary>
    public Element? EntryBE {
      get {
        if (mEntryBE == null) mEntryBE = GetElement<Element>(kBE);
        return mEntryBE;
      }
      set { mEntryBE = SetElement<Element>(kBE, false, null, value); }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      base.ClearCache();
      mEntryMH = null;
      mEntryBE = null;
    }
  }
}
