/*
 * Wraps a filter parameter dictionary with five integer entries: Predictor, Colors,
 * BitsPerComponent, Columns and EarlyChange. It reports the PDF version each entry needs and
 * checks their values. No entry is cached: every getter reads the dictionary and every setter
 * writes it, so ClearCache only calls the base class. Validate checks the entries in order and
 * reuses the predictor it read first when judging BitsPerComponent.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
  public class LzwParametersElement : ParameterElement {
    public LzwParametersElement() { }
    public LzwParametersElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }
    public LzwParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
    public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override Object Clone() { return Clone(this, Indirect); }
    #region GetEntryVersion
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ret = base.GetEntryVersion(entry);
      if (ret != 0) return ret;
      if (entry == am.bkj(1513010628)) return PDFVersion.PDF10;
      // The version depends on the current Colors value. An absent entry reads as 0, so absent or
      // up to 4 needs PDF 1.0, and 5 or more needs PDF 1.3.
      if (entry == am.bkj(1512991845)) return (EntryColors.GetValueOrDefault() <= 4) ? PDFVersion.PDF10 : PDFVersion.PDF13;
      // Below 16, including an absent entry, needs PDF 1.0, and 16 or more needs PDF 1.5. For
      // example, 8 gives PDF10 and 16 gives PDF15.
      if (entry == am.bkj(1512974987)) return (EntryBitsPerComponent.GetValueOrDefault() < 16) ? PDFVersion.PDF10 : PDFVersion.PDF15;
      if (entry == am.bkj(1512992385)) return PDFVersion.PDF10;
      if (entry == am.bkj(1513008420)) return PDFVersion.PDF10;
      return ret;
    }
    #endregion
    #region Validate
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1513010628));
        int? subvalPredictor = EntryPredictor;
        if (subvalPredictor.HasValue) {
          int val_predictor = subvalPredictor.GetValueOrDefault();
          // Accepted predictor values are 1 to 2 and 10 to 15. For example, 3 falls outside both
          // ranges and is reported, while 12 passes the second range.
          if ((val_predictor < 1 || val_predictor > 2) && (val_predictor < 10 || val_predictor > 15)) validation.ReportIncorrectEntryValue("" + subvalPredictor);
        }
        validation.Start(am.bkj(1512991845));
        int? subvalColors = EntryColors;
        // A comparison with null is false, so only a present value below 1 is reported.
        if (subvalColors < 1 && subvalColors != null) validation.ReportIncorrectEntryValue("" + subvalColors);
        validation.Start(am.bkj(1512974987));
        int? subvalBitsPerComponent = EntryBitsPerComponent;
        if (subvalBitsPerComponent.HasValue) {
          int val_bitsPerComponent = subvalBitsPerComponent.GetValueOrDefault();
          // Only 1, 2, 4, 8 and 16 are accepted sizes, and any other value is reported.
          switch (val_bitsPerComponent) {
            case 1:
            case 2:
            case 4:
            case 8:
            case 16:
              // Even an accepted size is reported when the predictor is absent (read as 0) or at
              // most 1. For example, BitsPerComponent 8 with Predictor 2 passes, but with no
              // Predictor it is reported.
              if (subvalPredictor.GetValueOrDefault() <= 1) validation.ReportIncorrectEntryValue("" + subvalBitsPerComponent);
              break;
            default: validation.ReportIncorrectEntryValue("" + subvalBitsPerComponent); break;
          }
        }
        validation.Start(am.bkj(1512992385));
        int? subvalColumns = EntryColumns;
        // Columns may be zero or more, so only a negative value that is present is reported.
        if (subvalColumns < 0 && subvalColumns != null) validation.ReportIncorrectEntryValue("" + subvalColumns);
        validation.Start(am.bkj(1513008420));
        int? subvalEarlyChange = EntryEarlyChange;
        // When present, EarlyChange must be 0 or 1. For example, -1 or 2 is reported, and an
        // absent entry is not.
        if (subvalEarlyChange < 0 && subvalEarlyChange != null || subvalEarlyChange > 1 && subvalEarlyChange != null) validation.ReportIncorrectEntryValue("" + subvalEarlyChange);
      } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
    }
    #endregion
    public int? EntryPredictor {
      get { return GetNum(am.bkj(1513010628)); }
      set { SetNum(am.bkj(1513010628), value); }
    }
    public int? EntryColors {
      get { return GetNum(am.bkj(1512991845)); }
      set { SetNum(am.bkj(1512991845), value); }
    }
    public int? EntryBitsPerComponent {
      get { return GetNum(am.bkj(1512974987)); }
      set { SetNum(am.bkj(1512974987), value); }
    }
    public int? EntryColumns {
      get { return GetNum(am.bkj(1512992385)); }
      set { SetNum(am.bkj(1512992385), value); }
    }
    public int? EntryEarlyChange {
      get { return GetNum(am.bkj(1513008420)); }
      set { SetNum(am.bkj(1513008420), value); }
    }
    public override void ClearCache() {
      base.ClearCache();
    }
  }
}
