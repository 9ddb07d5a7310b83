using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
  /// <summary>
  /// This element used to be called Signature Timestamp Dictionary in ISO 32000-1.
  /// It has been renamed to Signature Field Timestamp Dictionary in ISO 32000-2.
  /// </summary>
  public class SignatureFieldTimeStampElement : Element {
    /// <summary>
    /// Creates an instance to wrap an existing atom.
    /// </summary>
    public SignatureFieldTimeStampElement() : base() { }

    /// <summary>
    /// A failed Assign throws, so an instance never wraps anything other than a dictionary.
    /// </summary>
    public SignatureFieldTimeStampElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
      if (Assign(atom, host) == false) throw new ArgumentException(kSetMismatchException);
    }

    public SignatureFieldTimeStampElement(Objects.IndirectObject obj) : this() {
      if (Assign(obj) == false) throw new ArgumentException(kSetMismatchException);
    }

    /// <summary>
    /// Creates an instance of each entry type, such as IndirectObject, InlineObject or DictAtom depending
    /// on how the element was originally parsed.
    /// </summary>
    /// <param name="relation">A related element.</param>
    public SignatureFieldTimeStampElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Unlike the lock and seed value elements, this constructor chain does not default to
      // indirect, so only an explicit Indirect option makes it so.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Extends AssignAtom(Atom, IndirectObject) and additionally checks that atom is a DictAtom.
    /// </summary>
    public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is Atoms.DictAtom; }

    /// <summary>
    /// Returns a deep copy clone of this element.
    /// </summary>
    public override object Clone() { return Clone<SignatureFieldTimeStampElement>(this, Indirect); }


    /// <summary>
    /// URL and Ff are required; absence is judged from this list, since Validate itself reports no
    /// missing entries.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        kEntryURL,
        kEntryFf
      });
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != 0) return version;
      if (entry == kEntryURL) version = PDFVersion.PDF10;
      else if (entry == kEntryFf) version = PDFVersion.PDF10;
      return version;
    }

    public override void Validate(Validation validation) {
      try {
        if (validation.Start(this) == false) return;
        base.Validate(validation);
        ValidationContext = validation;

        // URL and Ff are only read, so a read that throws is reported as an exception under that
        // entry; their values are not checked.
        validation.Start(kEntryURL);
        var urlRawUri = EntryURL;
        validation.Start(kEntryFf);
        var ff = EntryFf;
      } catch (Exception exception) {
        validation.ReportException(this, exception);
      } finally {
        // The context is cleared on every exit, including an early return when Start declines.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Returns or sets the URL entry.
    /// </summary>
    public string EntryURL {
      get { return GetString(kEntryURL); }
      set { SetString(kEntryURL, value); }
    }

    /// <summary>
    /// Returns or sets the Ff entry.
    /// </summary>
    public int? EntryFf {
      get { return GetNum(kEntryFf); }
      set { SetNum(kEntryFf, value); }
    }

    /// <summary>
    /// Clears any cached child elements or atoms, causing them to be regenerated when next accessed. This is useful if you know any
    /// underlying atoms has been changed.
    /// </summary>
    public override void ClearCache() {
      // No child elements are cached, so only the base cache is cleared.
      base.ClearCache();
    }

  }
}
