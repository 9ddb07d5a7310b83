using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
  /// <summary>
  /// Class supporting RequirementHandler dictionary.
  /// </summary>
  public class RequirementHandlerElement : Element {
    /// <summary>
    /// Initializes a new RequirementHandlerElement object.
    /// </summary>
    public RequirementHandlerElement() : base() { }
    /// <summary>
    /// Initializes a new RequirementHandlerElement object and assigns it to an existing atom.
    /// </summary>
    /// <param name="atom">A DictAtom.</param>
    /// <param name="host">The host object.</param>
    public RequirementHandlerElement(Atom atom, IndirectObject host) : this() {
      // Throws unless the atom is a dictionary, as enforced in Assign.
      if (!Assign(atom, host)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RequirementHandlerElement object and assigns it to an existing indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>
    public RequirementHandlerElement(IndirectObject obj) : this() {
      if (!Assign(obj)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RequirementHandlerElement object, as direct or indirect, and assigns it to a related Element.
    /// </summary>
    /// <param name="relation">An element attached to an IndirectObject.</param>
    /// <param name="options"><para>CreationOptions.Indirect.</para><para>CreationOptions.Direct.</para><para>CreationOptions.Default.</para></param>
    public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Default keeps the base class's direct or indirect choice.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <inheritdoc/>
    public override bool Assign(Atom atom, IndirectObject host) {
      // A non-dictionary atom fails Assign even if the base accepts it.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    /// <inheritdoc/>
    public override object Clone() { return Clone<RequirementHandlerElement>(this, Indirect); }

    /////

    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // Only S is required; Type and Script are optional.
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
        case kScript:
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
        // An absent Type is allowed; only a present value other than ReqHandler is reported.
        if (!(eType == kReqHandler) && eType != null) validation.ReportIncorrectEntryValue(eType);

        validation.Start(kS);
        var eS = EntryS;
        if (eS == null) validation.ReportMissingRequiredEntry();
        // S must be JS or NoOp; a missing S is reported once, above.
        if (!(eS == kJS) && !(eS == kNoOp) && eS != null) validation.ReportIncorrectEntryValue(eS);

        validation.Start(kScript);
        // Script is read but not checked, so its text is never examined here.
        var eScript = EntryScript;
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
    /// Script entry (optional)
    /// </summary>
    public string? EntryScript {
      get { return GetString(kScript); }
      set { SetString(kScript, value); }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      // There is no cached entry to clear, so only the base cache is reset.
      base.ClearCache();
    }
  }
}
