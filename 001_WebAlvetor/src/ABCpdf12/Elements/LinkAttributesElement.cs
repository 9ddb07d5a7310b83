/*
 * Wraps a link attributes dictionary with two entries: EntryID, read and written as a string, and
 * EntryS, read and written as a name. Neither entry is cached, since both properties go to the
 * dictionary on every call. Assign refuses any atom that is not a dictionary, and the constructors
 * turn that refusal into an ArgumentException.
 */
using System;
using System.CodeDom;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
  public class LinkAttributesElement : AttributesElement {
    public LinkAttributesElement() { }
    public LinkAttributesElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }
    public LinkAttributesElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
    public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host) {
      // The base assignment runs first. Even when it succeeds, an atom that is not a dictionary
      // makes this return false.
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    #region GetEntryVersion
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ret = base.GetEntryVersion(entry);
      if (ret != 0) return ret;
      // Both of this class's keys are reported as AdobeUndocumented rather than as a numbered PDF
      // version. Other keys keep the base result.
      if (entry == am.bkj(1512997238) || entry == am.bkj(1512988249)) return PDFVersion.AdobeUndocumented;
      return ret;
    }
    #endregion
    #region Validate
    /// <summary>
    /// Each entry is only read after its Start call, with no check on its value, so a read that
    /// throws is reported through ReportException against this element.
    /// </summary>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1512997238));
        string val_EntryID = EntryID;
        validation.Start(am.bkj(1512988249));
        string val_EntryS = EntryS;
      } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
    }
    #endregion
    public string EntryID {
      get { return GetString(am.bkj(1512997238)); }
      set { SetString(am.bkj(1512997238), value); }
    }
    public string EntryS {
      get { return GetName(am.bkj(1512988249)); }
      set { SetName(am.bkj(1512988249), value); }
    }
  }
}
