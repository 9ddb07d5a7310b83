using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
  /// <summary>
  /// Class supporting Rendition Action dictionary.
  /// </summary>
  public class RenditionActionElement : ActionElement {
    /// <summary>
    /// Cached wrapper for R, filled on first read of EntryR and dropped by ClearCache so a changed
    /// dictionary is read again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RenditionElement? mEntryR;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ScreenAnnotationElement? mEntryAN;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element? mEntryJS;

    /// <summary>
    /// Initializes a new RenditionActionElement object.
    /// </summary>
    public RenditionActionElement() : base() { }
    /// <summary>
    /// Initializes a new RenditionActionElement object and assigns it to an existing atom.
    /// </summary>
    /// <param name="atom">A DictAtom.</param>
    /// <param name="host">The host object.</param>
    public RenditionActionElement(Atom atom, IndirectObject host) : this() {
      // Throws when the atom cannot be assigned, so a built object is always bound to its atom and
      // host.
      if (!Assign(atom, host)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RenditionActionElement object and assigns it to an existing indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>
    public RenditionActionElement(IndirectObject obj) : this() {
      if (!Assign(obj)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RenditionActionElement object, as direct or indirect, and assigns it to a related Element.
    /// </summary>
    /// <param name="relation">An element attached to an IndirectObject.</param>
    /// <param name="options"><para>CreationOptions.Indirect.</para><para>CreationOptions.Direct.</para><para>CreationOptions.Default.</para></param>
    public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Default leaves Indirect untouched, so the base class's own choice of direct or indirect
      // applies.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // Create uses the relation's host, so the new dictionary lives in the same document as the
      // relation.
      Create(relation.Host);
    }

    /// <inheritdoc/>
    public override object Clone() { return Clone<RenditionActionElement>(this, Indirect); }

    /////

    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // R, AN, OP and JS are each required only with or without another entry, so only S is
      // listed.
      entries.AddRange(
      new string[] {
        kS
      }
      );
    }

    /// <inheritdoc/>
    public override PDFVersion GetEntryVersion(string entry) {
      var ver = base.GetEntryVersion(entry);
      // A version the base class knows wins; the switch below gives PDF10 to the entries
      // it lists.
      if (ver != PDFVersion.None) return ver;
      switch (entry) {
        case kS:
        case kR:
        case kAN:
        case kOP:
        case kJS:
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

        // Each Start names the entry that any report issued before the next Start is filed under.
        validation.Start(kS);
        var ekS = EntryS;
        if (ekS == null) validation.ReportMissingRequiredEntry();
        // A missing S is reported once, above; only a present S that is not Rendition counts as an
        // incorrect value.
        if (!(ekS == kRendition) && ekS != null) validation.ReportIncorrectEntryValue(ekS);

        validation.Start(kR);
        var eR = EntryR;
        if (eR != null) eR.Validate(validation);

        validation.Start(kAN);
        var eAN = EntryAN;
        if (eAN != null) {
          // AN must be an indirect reference; a direct dictionary is reported but still validated
          // below.
          if (eAN.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          eAN.Validate(validation);
        }

        validation.Start(kOP);
        var eOP = EntryOP;
        // OP is accepted only in the range 0 to 4; an absent OP is null, and both comparisons are
        // false for null, so nothing is reported.
        if (eOP < 0) validation.ReportIncorrectEntryValue(eOP.ToString());
        if (eOP > 4) validation.ReportIncorrectEntryValue(eOP.ToString());

        validation.Start(kJS);
        var eJS = EntryJS;
        if (eJS != null) if (eJS.Atom is StringAtom sa) { var s = sa.Text; }
        if (eJS != null) eJS.Validate(validation);
      } catch (Exception exc) {
        validation.ReportException(this, exc);
      } finally {
        // Cleared in finally so the context never outlives this call, even after an early return
        // or an exception.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// R entry (required when OP is 0 or 4)
    /// </summary>
    public RenditionElement? EntryR {
      get {
        // An absent R leaves the cache null, so each read retries the lookup until the entry
        // exists.
        if (mEntryR == null) mEntryR = GetElement<RenditionElement>(kR, false, ElementFactories.AutodetectFactory);
        return mEntryR;
      }
      set { mEntryR = SetElement<RenditionElement>(kR, false, ElementFactories.AutodetectFactory, value); }
    }

    /// <summary>
    /// AN entry (optional)
    /// </summary>
    public ScreenAnnotationElement? EntryAN {
      get {
        // AN is looked up as indirect, matching the indirect-object check made in Validate.
        if (mEntryAN == null) mEntryAN = GetElement<ScreenAnnotationElement>(kAN, true);
        return mEntryAN;
      }
      set { mEntryAN = SetElement<ScreenAnnotationElement>(kAN, true, null, value); }
    }

    /// <summary>
    /// OP entry (optional)
    /// </summary>
    public int? EntryOP {
      get { return GetNum(kOP); }
      set { SetNum(kOP, value); }
    }

    /// <summary>
    /// JS entry (optional)   
    /// A text string or stream containing JavaScript source code.
    /// </summary>
    public Element? EntryJS {
      get {
        if (mEntryJS == null) {
          Atom x1Atom = DictAtom[kJS];
          // The raw atom is kept for the string case while the resolved atom decides the kind, so
          // a reference to a string still becomes a plain Element.
          Atom x2Atom = Host.Resolve(x1Atom);
          if (x2Atom != null) {
            if (x2Atom is StringAtom) {
              mEntryJS = new Element(x1Atom, Host);
            } else {
              // Any resolved value that is not a string is read as a stream; an unexpected type
              // may leave the cache null.
              mEntryJS = GetElement<StreamElement>(kJS, true);
            }
          }
        }
        return mEntryJS;
      }
      set {
        // A string goes in directly; a stream is stored indirectly; null removes the entry.
        if (value != null && value.Atom is StringAtom) {
          mEntryJS = SetElement<Element>(kJS, false, ElementFactories.AutodetectFactory, value);
        } else if (value is StreamElement) {
          mEntryJS = SetElement<StreamElement>(kJS, true, null, value as StreamElement);
        } else if (value != null) {
          mEntryJS = SetElement<Element>(kJS, true, ElementFactories.AutodetectFactory, value);
        } else {
          mEntryJS = SetElement<Element>(kJS, false, null, null);
        }
      }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      // Clears each cached wrapper so the next read rebuilds it from the current dictionary.
      base.ClearCache();
      mEntryR = null;
      mEntryAN = null;
      mEntryJS = null;
    }
  }
}
