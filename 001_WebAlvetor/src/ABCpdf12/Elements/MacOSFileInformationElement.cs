/*
 * Wraps a file information dictionary with two integer entries and one stream entry, and
 * GetEntryVersion flags each of them as deprecated in PDF 2.0. Assign rejects any atom that is not
 * a dictionary. The stream entry is loaded on first use and cached in mEntryResFork until
 * ClearCache runs. Validate reports that stream if it is not an indirect object, then validates
 * the stream itself.
 */
using System;
using System.CodeDom;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
  public class MacOSFileInformationElement : Element {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected StreamElement mEntryResFork;
    public MacOSFileInformationElement() { }
    public MacOSFileInformationElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }
    public MacOSFileInformationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
    public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host) {
      // Returns false for an atom that is not a dictionary even when the base assignment succeeds,
      // and the constructors turn that false into an ArgumentException.
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    public override Object Clone() { return Clone(this, Indirect); }
    #region GetEntryVersion
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ret = base.GetEntryVersion(entry);
      // PDF20Deprecated is added to every nonzero answer, including one inherited from the base
      // class. A key that no level recognises returns 0 without the flag.
      if (ret != 0) return ret | PDFVersion.PDF20Deprecated;
      if (entry == am.bkj(1512964490)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
      if (entry == am.bkj(1513011538)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
      if (entry == am.bkj(1513008394)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
      return ret;
    }
    #endregion
    #region Validate
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1512964490));
        // The two integer entries are only read here, so any exception raised while reading them
        // is caught and reported by the catch below.
        int? val_EntrySubtype = EntrySubtype;
        validation.Start(am.bkj(1513011538));
        int? val_EntryCreator = EntryCreator;
        validation.Start(am.bkj(1513008394));
        StreamElement subvalResFork = EntryResFork;
        if (subvalResFork != null) {
          // A stream with no Ref is reported as not being an indirect object, but the stream
          // itself is still validated afterwards.
          if (subvalResFork.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          subvalResFork.Validate(validation);
        }
      } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
    }
    #endregion
    public int? EntrySubtype {
      get { return GetNum(am.bkj(1512964490)); }
      set { SetNum(am.bkj(1512964490), value); }
    }
    public int? EntryCreator {
      get { return GetNum(am.bkj(1513011538)); }
      set { SetNum(am.bkj(1513011538), value); }
    }
    public StreamElement EntryResFork {
      get { if (mEntryResFork == null) mEntryResFork = GetElement<StreamElement>(am.bkj(1513008394), true, null);  return mEntryResFork; }
      set { mEntryResFork = SetElement<StreamElement>(am.bkj(1513008394), true, null, value); }
    }
    /// <summary>
    /// Resetting mEntryResFork makes the next EntryResFork get load the stream from the dictionary
    /// again.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryResFork = null;
    }
  }
}
