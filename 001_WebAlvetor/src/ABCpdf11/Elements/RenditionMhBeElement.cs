using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
  /// <summary>
  /// Class supporting Rendition MH and BE dictionary.
  /// </summary>
  public class RenditionMhBeElement : Element {
    /// <summary>
    /// Cached criteria wrapper, rebuilt after ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MediaCriteriaElement? mEntryC;

    /// <summary>
    /// Initializes a new RenditionMhBeElement object.
    /// </summary>
    public RenditionMhBeElement() : base() { }
    /// <summary>
    /// Initializes a new RenditionMhBeElement object and assigns it to an existing atom.
    /// </summary>
    /// <param name="atom">A DictAtom.</param>
    /// <param name="host">The host object.</param>
    public RenditionMhBeElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RenditionMhBeElement object and assigns it to an existing indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>
    public RenditionMhBeElement(IndirectObject obj) : this() {
      if (!Assign(obj)) throw new ArgumentException(SR.Errors.ErrIncorrectDictType);
    }
    /// <summary>
    /// Initializes a new RenditionMhBeElement object, as direct or indirect, and assigns it to a related Element.
    /// </summary>
    /// <param name="relation">An element attached to an IndirectObject.</param>
    /// <param name="options"><para>CreationOptions.Indirect.</para><para>CreationOptions.Direct.</para><para>CreationOptions.Default.</para></param>
    public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <inheritdoc/>
    public override bool Assign(Atom atom, IndirectObject host) {
      // Assign fails for any non-dictionary atom, so the constructors that take an atom or
      // indirect object throw on anything else.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    /// <inheritdoc/>
    public override object Clone() { return Clone<RenditionMhBeElement>(this, Indirect); }

    /// <inheritdoc/>
    public override PDFVersion GetEntryVersion(string entry) {
      var ver = base.GetEntryVersion(entry);
      if (ver != PDFVersion.None) return ver;
      // C counts as PDF10 unless the base class already gave a version.
      if (entry == kC) ver = PDFVersion.PDF10;
      return ver;
    }

    /// <inheritdoc/>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        validation.Start(kC);
        var eC = EntryC;
        // Only C is checked here; other entries are left to the base validation.
        if (eC != null) eC.Validate(validation);
      } catch (Exception exc) {
        validation.ReportException(this, exc);
      } finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// C entry
    /// </summary>
    public MediaCriteriaElement? EntryC {
      get {
        // An absent C leaves the cache null, so each read tries again.
        if (mEntryC == null) mEntryC = GetElement<MediaCriteriaElement>(kC);
        return mEntryC;
      }
      set { mEntryC = SetElement<MediaCriteriaElement>(kC, false, null, value); }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      base.ClearCache();
      mEntryC = null;
    }
  }
}
