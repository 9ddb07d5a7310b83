/*
 * Wraps a transform parameters dictionary whose entries are mostly arrays of names, each accepted
 * only from a small fixed set of constants. The five name-array properties lazily build and cache
 * wrappers that ClearCache discards, while the string, name and bool properties read and write the
 * dictionary directly. GetEntryVersion adds a local version table after the base class's answer.
 * Validate walks every entry in order, attaching the validation context to each cached array while
 * its items are checked against the allowed names.
 */
namespace WebAlvetor.ABCpdf11.Elements {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Security.Cryptography;
  using System.Security.Cryptography.X509Certificates;

  using am = WebAlvetor.ABCpdf11.ABCpdf11Resources;

  using Atoms;
  using Objects;
  using Operators;
  using Objects.Security;

  /// <summary>
  /// It has no Create or Assign override, so the relation constructor uses the inherited Create,
  /// and binding accepts whatever the base Assign accepts.
  /// </summary>
  public class UrTransformParametersElement : TransformParametersElement {

    /// <summary>
    /// One cached wrapper per name array; each is filled by its property getter, replaced by its
    /// setter and cleared by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryDocument = null;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryAnnots = null;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryForm = null;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntrySignature = null;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryEF = null;

    /// <summary>
    /// Sets nothing itself, so Indirect keeps whatever value the base class gives it.
    /// </summary>
    public UrTransformParametersElement() { }

    public UrTransformParametersElement(Atom atom, IndirectObject host)
      : this() {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public UrTransformParametersElement(IndirectObject obj)
      : this() {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this() {
      // Only the explicit Indirect or Direct options change the flag before the inherited Create
      // runs on the relation's host.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      else if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override object Clone() {
      return Element.Clone<UrTransformParametersElement>(this, Indirect);
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ver = base.GetEntryVersion(entry);
      // The local table is used only when the base class returns Unspecified; seven keys map to
      // PDF10 and the two read by EntryEF and EntryP map to PDF16, and any other key stays
      // Unspecified.
      if (ver != PDFVersion.Unspecified) return ver;
      if (entry == am.bkj(1512978064)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513016839)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513016854)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512991402)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512964983)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512987384)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512979995)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512980315)) ver = PDFVersion.PDF16;
      else if (entry == am.bkj(1512964928)) ver = PDFVersion.PDF16;
      return ver;
    }

    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1512978064));
        string EntryTypeValue = EntryType;
        // A missing type entry is accepted; only a present value different from the single allowed
        // constant is reported.
        if (EntryTypeValue != am.bkj(1513011633) && EntryTypeValue != null)
          validation.ReportIncorrectEntryValue(EntryTypeValue);
        validation.Start(am.bkj(1513016839));
        IList<string> EntryDocumentValue = EntryDocument;
        // Each array check runs only when the entry exists; inside it, null items are skipped and
        // every other value outside the allowed pair is reported once per item.
        if (EntryDocumentValue != null) {
          int EntryDocumentValueCount = EntryDocumentValue.Count;
          try {
            // The getter cached this wrapper in mEntryDocument, so it is non-null here whenever
            // EntryDocumentValue is.
            mEntryDocument.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryDocumentValueCount; index++) {
              string item = EntryDocumentValue[index];
              if (item != am.bkj(1513017324) && item != am.bkj(1513019287) && item != null) validation.ReportIncorrectEntryValue(item);
            }
          } finally {
            mEntryDocument.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1513016854));
        // The message entry has no value rule here; the value entry after it must be one of two
        // constants or absent.
        string EntryMsgValue = EntryMsg;
        validation.Start(am.bkj(1512991402));
        string EntryVValue = EntryV;
        if (EntryVValue != am.bkj(1513017343) && EntryVValue != am.bkj(1513017333) && EntryVValue != null)
          validation.ReportIncorrectEntryValue(EntryVValue);
        validation.Start(am.bkj(1512964983));
        IList<string> EntryAnnotsValue = EntryAnnots;
        if (EntryAnnotsValue != null) {
          int EntryAnnotsValueCount = EntryAnnotsValue.Count;
          try {
            mEntryAnnots.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryAnnotsValueCount; index++) {
              string item = EntryAnnotsValue[index];
              if (item != null) {
                // Matching switches first on length and then on the first character, so each item
                // is compared with at most one constant; a match continues to the next item and
                // skips the report below.
                switch (item.Length) {
                  case 4:
                    switch (item[0]) {
                      case '(':
                        // Example: a four-character item starting with '(' is compared only with
                        // this constant, while a four-character item starting with any character
                        // other than '(' or 'C' leaves the inner switch and is reported.
                        if (item == am.bkj(1513017293)) continue;
                        break;
                      case 'C':
                        if (item == am.bkj(1513017304)) continue;
                        break;
                    }
                    break;
                  case 6:
                    switch (item[0]) {
                      case 'C':
                        if (item == am.bkj(1513017303)) continue;
                        break;
                      case 'D':
                        if (item == am.bkj(1513017248)) continue;
                        break;
                      case 'E':
                        if (item == am.bkj(1513006576)) continue;
                        break;
                      case 'I':
                        if (item == am.bkj(1513017230)) continue;
                        break;
                      case 'M':
                        if (item == am.bkj(1513017277)) continue;
                        break;
                      case 'O':
                        if (item == am.bkj(1513017243)) continue;
                        break;
                    }
                    break;
                  // Eleven-character items have a single allowed constant, so no first-character
                  // switch is needed.
                  case 11:
                    if (item == am.bkj(1513017236)) continue;
                    break;
                }
              }
              // Reached only when no case matched; null items fail this test and are not reported.
              if (item != null) validation.ReportIncorrectEntryValue(item);
            }
          } finally {
            mEntryAnnots.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1512987384));
        IList<string> EntryFormValue = EntryForm;
        if (EntryFormValue != null) {
          int EntryFormValueCount = EntryFormValue.Count;
          try {
            mEntryForm.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryFormValueCount; index++) {
              string item = EntryFormValue[index];
              if (item != null) {
                switch (item.Length) {
                  // A five-character item matches no constant here and goes on to be reported.
                  case 5:
                    break;
                  case 3:
                    switch (item[0]) {
                      case 'A':
                        if (item == am.bkj(1513017201)) continue;
                        break;
                      case 'T':
                        if (item == am.bkj(1513017167)) continue;
                        break;
                    }
                    break;
                  case 4:
                    switch (item[0]) {
                      case '(':
                        if (item == am.bkj(1513017293)) continue;
                        break;
                      case 'F':
                        if (item == am.bkj(1513017210)) continue;
                        break;
                    }
                    break;
                  // The two sixteen-character constants are told apart by their first letters, 'B'
                  // and 'S', before the full comparison.
                  case 16:
                    switch (item[0]) {
                      case 'B':
                        if (item == am.bkj(1513017132)) continue;
                        break;
                      case 'S':
                        if (item == am.bkj(1513017157)) continue;
                        break;
                    }
                    break;
                  case 6:
                    switch (item[0]) {
                      case 'D':
                        if (item == am.bkj(1513017248)) continue;
                        break;
                      case 'E':
                        if (item == am.bkj(1513006576)) continue;
                        break;
                      case 'I':
                        if (item == am.bkj(1513017230)) continue;
                        break;
                      case 'O':
                        if (item == am.bkj(1513017243)) continue;
                        break;
                    }
                    break;
                  case 13:
                    if (item == am.bkj(1513017143)) continue;
                    break;
                }
              }
              // Same rule as for the annotation list: any non-null item that did not continue is
              // reported.
              if (item != null) validation.ReportIncorrectEntryValue(item);
            }
          } finally {
            mEntryForm.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1512979995));
        IList<string> EntrySignatureValue = EntrySignature;
        if (EntrySignatureValue != null) {
          int EntrySignatureValueCount = EntrySignatureValue.Count;
          try {
            mEntrySignature.ValidationContext = ValidationContext;
            for (int index = 0; index < EntrySignatureValueCount; index++) {
              string item = EntrySignatureValue[index];
              // The signature list allows a single constant, the same one accepted for
              // six-character 'M' items in the annotation list.
              if (item != am.bkj(1513017277) && item != null) validation.ReportIncorrectEntryValue(item);
            }
          } finally {
            mEntrySignature.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1512980315));
        IList<string> EntryEFValue = EntryEF;
        if (EntryEFValue != null) {
          int EntryEFValueCount = EntryEFValue.Count;
          try {
            mEntryEF.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryEFValueCount; index++) {
              string item = EntryEFValue[index];
              // The EntryEF list likewise allows one constant; an absent entry or null items raise
              // no report.
              if (item != am.bkj(1513017115) && item != null) validation.ReportIncorrectEntryValue(item);
            }
          } finally {
            mEntryEF.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1512964928));
        // The bool entry has no value rule; the method then leaves through the finally, which
        // clears the context and finishes the element.
        bool? EntryPValue = EntryP;
        return;
      } catch (Exception ex) {
        // Exceptions from any of the checks are reported against this element and not rethrown.
        validation.ReportException(this, ex);
        return;
      } finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    public IList<string> EntryDocument {
      get {
        // Built on the first read as a wrapper over an array of names; later reads reuse it until
        // the setter or ClearCache replaces it.
        if (mEntryDocument == null) mEntryDocument = GetAtomicArrayElement<string>(am.bkj(1513016839), false, AtomicTypes.Names);
        return mEntryDocument;
      }
      set {
        mEntryDocument = SetAtomicArrayElement(am.bkj(1513016839), AtomicTypes.Names, mEntryDocument, value);
      }
    }

    public string EntryMsg {
      // Stored and read as a string, unlike EntryV, which goes through GetName and SetName.
      get { return GetString(am.bkj(1513016854)); }
      set { SetString(am.bkj(1513016854), value); }
    }

    public string EntryV {
      get { return GetName(am.bkj(1512991402)); }
      set { SetName(am.bkj(1512991402), value); }
    }

    public IList<string> EntryAnnots {
      get {
        if (mEntryAnnots == null) mEntryAnnots = GetAtomicArrayElement<string>(am.bkj(1512964983), false, AtomicTypes.Names);
        return mEntryAnnots;
      }
      set {
        mEntryAnnots = SetAtomicArrayElement(am.bkj(1512964983), AtomicTypes.Names, mEntryAnnots, value);
      }
    }

    public IList<string> EntryForm {
      get {
        if (mEntryForm == null) mEntryForm = GetAtomicArrayElement<string>(am.bkj(1512987384), false, AtomicTypes.Names);
        return mEntryForm;
      }
      set {
        mEntryForm = SetAtomicArrayElement(am.bkj(1512987384), AtomicTypes.Names, mEntryForm, value);
      }
    }

    public IList<string> EntrySignature {
      get {
        if (mEntrySignature == null) mEntrySignature = GetAtomicArrayElement<string>(am.bkj(1512979995), false, AtomicTypes.Names);
        return mEntrySignature;
      }
      set {
        mEntrySignature = SetAtomicArrayElement(am.bkj(1512979995), AtomicTypes.Names, mEntrySignature, value);
      }
    }

    public IList<string> EntryEF {
      get {
        if (mEntryEF == null) mEntryEF = GetAtomicArrayElement<string>(am.bkj(1512980315), false, AtomicTypes.Names);
        return mEntryEF;
      }
      set {
        mEntryEF = SetAtomicArrayElement(am.bkj(1512980315), AtomicTypes.Names, mEntryEF, value);
      }
    }

    public bool? EntryP {
      // Reads and writes go directly through GetBool and SetBool with no cached field.
      get { return GetBool(am.bkj(1512964928)); }
      set { SetBool(am.bkj(1512964928), value); }
    }

    public override void ClearCache() {
      // Clears all five name-array caches so each getter rebuilds from the dictionary on its next
      // read.
      base.ClearCache();
      mEntryDocument = null;
      mEntryAnnots = null;
      mEntryForm = null;
      mEntrySignature = null;
      mEntryEF = null;
    }
  }
}
