using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
  /// <summary>
  /// Defines a set of fields that will be locked (i.e. protected) when the associated signature field is signed.
  /// </summary>
  public class SignatureFieldLockElement : Element {
    /// <summary>
    /// Creates an instance to wrap an existing atom.
    /// </summary>
    public SignatureFieldLockElement() : base() {
      // The parameterless constructor leaves the element unattached; every other constructor
      // chains here, so each starts indirect before any Direct option or Assign can change that.
      Indirect = true; // default to indirect
    }

    public SignatureFieldLockElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
      // A failed Assign throws rather than leaving an element bound to an atom that is not a
      // dictionary.
      if (Assign(atom, host) == false) throw new ArgumentException(kSetMismatchException);
    }

    public SignatureFieldLockElement(Objects.IndirectObject obj) : this() {
      if (Assign(obj) == false) throw new ArgumentException(kSetMismatchException);
    }

    /// <summary>
    /// Creates an instance of each entry type, such as IndirectObject, InlineObject or DictAtom depending
    /// on how the element was originally parsed.
    /// </summary>
    /// <param name="relation">A related element.</param>
    public SignatureFieldLockElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // Indirect is settled before Create, so the new dictionary is made in the form the options
      // ask for, inside the relation's host.
      Create(relation.Host);
    }

    /// <summary>
    /// Extends AssignAtom(Atom, IndirectObject) and additionally checks that atom is a DictAtom.
    /// </summary>
    public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is Atoms.DictAtom; }

    /// <summary>
    /// Returns a deep copy clone of this element.
    /// </summary>
    public override object Clone() { return Clone<SignatureFieldLockElement>(this, Indirect); }


    /// <summary>
    /// Action and Fields are added after the base list, so callers see inherited required entries
    /// first.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        kEntryAction,
        kEntryFields
      });
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion version = base.GetEntryVersion(entry);
      // A nonzero version from the base class wins; only entries the base does not know are looked
      // up here, and unknown names stay zero.
      if (version != 0) return version;
      if (entry == kEntryType) version = PDFVersion.PDF10;
      else if (entry == kEntryAction) version = PDFVersion.PDF10;
      else if (entry == kEntryFields) version = PDFVersion.PDF10;
      else if (entry == kEntryP) version = PDFVersion.PDF17Extension3;
      return version;
    }

    public override void Validate(Validation validation) {
      try {
        if (validation.Start(this) == false) return;
        base.Validate(validation);
        ValidationContext = validation;

        validation.Start(kEntryType);
        if (EntryType is
          kTypeSigFieldLock or null
          ) {
        }
        else validation.ReportIncorrectEntryValue(EntryType);
        validation.Start(kEntryAction);
        var action = EntryAction;
        // A missing Action is reported as missing, and the null case of the match below then stops
        // a second, incorrect-value report.
        if (action == null) validation.ReportMissingRequiredEntry();
        if (action is
          kActionInclude or
          kActionExclude or
          kActionAll or
          null
          ) {
        }
        else validation.ReportIncorrectEntryValue(action);
        validation.Start(kEntryFields);
        var fields = EntryFields;
        if (fields != null) {
          var fieldsCount = fields.Count;
          // The finally clears the array's context even if reading an item throws, so a later read
          // outside validation does not report into this run.
          try {
            mEntryFields.ValidationContext = ValidationContext;
            for (var iFields = 0; iFields < fieldsCount; iFields++) {
              var fieldsT = fields[iFields];
            }
          } finally { mEntryFields.ValidationContext = null; }
        }
        // P is read as a nullable number; when it is absent both comparisons are false, so only a
        // present value outside 1 to 3 is reported.
        validation.Start(kEntryP);
        var permissions = EntryP;
        if (permissions < 1) validation.ReportIncorrectEntryValue(EntryP.ToString());
        if (permissions > 3) validation.ReportIncorrectEntryValue(EntryP.ToString());
      } catch (Exception exception) {
        validation.ReportException(this, exception);
      } finally {
        // Cleared on every exit, including the early return when Start declines, so the element
        // never keeps a finished validation.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Returns or sets the Type entry.
    /// </summary>
    public string EntryType {
      get { return GetName(kEntryType); }
      set { SetName(kEntryType, value); }
    }

    /// <summary>
    /// Returns or sets the Action entry.
    /// </summary>
    public string EntryAction {
      get { return GetName(kEntryAction); }
      set { SetName(kEntryAction, value); }
    }

    /// <summary>
    /// Returns or sets the Fields entry.
    /// </summary>
    public IList<string> EntryFields {
      get {
        // The array is cached; ClearCache must drop it when the underlying atoms change or this
        // returns stale items.
        if (mEntryFields == null) mEntryFields = GetAtomicArrayElement<string>(kEntryFields, false, AtomicTypes.Strings);
        return mEntryFields;
      }
      set { mEntryFields = SetAtomicArrayElement(kEntryFields, AtomicTypes.Strings, mEntryFields, value); }
    }

    /// <summary>
    /// Returns or sets the P entry.
    /// </summary>
    public int? EntryP {
      get { return GetNum(kEntryP); }
      set { SetNum(kEntryP, value); }
    }

    /// <summary>
    /// Clears any cached child elements or atoms, causing them to be regenerated when next accessed. This is useful if you know any
    /// underlying atoms has been changed.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryFields = null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryFields;
  }
}
