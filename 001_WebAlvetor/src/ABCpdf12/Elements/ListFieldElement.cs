/*
 * Wraps a list form field, adding a number entry, EntryTI, and an integer array, EntryI, to the
 * inherited field entries. EntryI is loaded on first use into mEntryI and cached until ClearCache
 * resets it, while EntryTI reads the dictionary on every get. New instances start out indirect.
 * Validate starts each entry in turn, so an exception raised while reading one is reported against
 * this element.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
  public class ListFieldElement : FieldElement {
    /// <summary>
    /// Cached wrapper for EntryI. The validation loop uses this field directly and relies on the
    /// EntryI getter having filled it first.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryI;
    public ListFieldElement() { Indirect = true; }
    public ListFieldElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }
    public ListFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
    public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override Object Clone() { return Clone(this, Indirect); }
    /// <summary>
    /// Adds no required keys of its own, so the list is exactly the one the base field class
    /// produces.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
    }
    #region GetEntryVersion
    /// <summary>
    /// These answers apply only when the base class returns 0 for the key: EntryTI's key needs PDF
    /// 1.0 and EntryI's key needs PDF 1.4.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ret = base.GetEntryVersion(entry);
      if (ret != 0) return ret;
      if (entry == am.bkj(1512992074)) return PDFVersion.PDF10;
      if (entry == am.bkj(1512993850)) return PDFVersion.PDF14;
      return ret;
    }
    #endregion
    #region Validate
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1512992074));
        int? val_EntryTI = EntryTI;
        validation.Start(am.bkj(1512993850));
        var subvalI = EntryI;
        if (subvalI != null) {
          var count_subvalI = subvalI.Count;
          try {
            // The validation context is attached to the array only while its elements are read,
            // and the finally clears it even if a read throws.
            mEntryI.ValidationContext = ValidationContext;
            for (var i_subvalI = 0; i_subvalI < count_subvalI; i_subvalI++) {
              var val_subvalI = subvalI[i_subvalI];
            }
          } finally { mEntryI.ValidationContext = null; }
        }
      } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
    }
    #endregion
    public int? EntryTI {
      get { return GetNum(am.bkj(1512992074)); }
      set { SetNum(am.bkj(1512992074), value); }
    }
    public IList<int> EntryI {
      get { if (mEntryI == null) mEntryI = GetAtomicArrayElement<int>(am.bkj(1512993850), false, AtomicTypes.Numbers);  return mEntryI; }
      set { mEntryI = SetAtomicArrayElement(am.bkj(1512993850), AtomicTypes.Numbers, mEntryI, value); }
    }
    public override void ClearCache() {
      base.ClearCache();
      mEntryI = null;
    }
  }
}
