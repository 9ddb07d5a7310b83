/*
 * Wraps a signature reference dictionary, held as a DictAtom, and gives typed get and set access
 * to its Type, TransformMethod, TransformParams, Data and DigestMethod entries. An instance either
 * wraps an existing atom or indirect object, throwing ArgumentException when Assign rejects it, or
 * creates a new dictionary in the related element's host. TransformParams and Data are read lazily
 * and cached in fields until ClearCache drops them. TransformParams is built through Factory,
 * which picks a subclass from the current TransformMethod, so TransformMethod should hold its
 * value before TransformParams is first read. GetEntryVersion and Validate both read the entries,
 * to report the PDF version of each entry and any missing or wrong values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
  public class SignatureReferenceElement : Element {
    /// <summary>
    /// Unlike the other constructors here, this one leaves Indirect at the base default.
    /// </summary>
    public SignatureReferenceElement() : base() { }

    public SignatureReferenceElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
      if (Assign(atom, host) == false) throw new ArgumentException(kSetMismatchException);
    }

    public SignatureReferenceElement(Objects.IndirectObject obj) : this() {
      if (Assign(obj) == false) throw new ArgumentException(kSetMismatchException);
    }

    /// <summary>
    /// Creates an instance of each entry type, such as IndirectObject, InlineObject or DictAtom depending
    /// on how the element was originally parsed.
    /// </summary>
    /// <param name="relation">A related element.</param>
    public SignatureReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // CreationOptions.Default changes neither branch, so Indirect keeps the value the chained
      // constructor left.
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
    public override object Clone() { return Clone<SignatureReferenceElement>(this, Indirect); }


    /// <summary>
    /// TransformMethod and Data are added after the base class's required entries; Validate reports
    /// only a missing TransformMethod itself.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        kEntryTransformMethod,
        kEntryData
      });
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion version = base.GetEntryVersion(entry);
      // A nonzero version from the base class wins, so the checks below only cover entries the
      // base does not know.
      if (version != 0) return version;
      if (entry == kEntryType) version = PDFVersion.PDF10;
      else if (entry == kEntryTransformMethod) {
        version = PDFVersion.PDF10;
        // The version depends on the stored value: a UR3 TransformMethod gets the deprecated flag
        // added, and any other method stays plain PDF10.
        if (EntryTransformMethod == kTransformMethodUR3) version |= PDFVersion.PDF20Deprecated;
      }
      else if (entry == kEntryTransformParams) version = PDFVersion.PDF10;
      else if (entry == kEntryData) version = PDFVersion.PDF10;
      else if (entry == kEntryDigestMethod) {
        // Trace: absent or MD5 or SHA1 gives PDF15 | PDF20Deprecated; SHA256, SHA384, SHA512 or
        // RipeMD160 replace the value with PDF20 alone; any other name keeps plain PDF15.
        version = PDFVersion.PDF15;
        var digestMethod = EntryDigestMethod;
        // Removed in 2.0 deprecated in 1.5
        if (digestMethod is null or kDigestMethodMD5 or kDigestMethodSHA1) version |= PDFVersion.PDF20Deprecated;
        if (digestMethod == kDigestMethodMD5) version = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
        else if (digestMethod == kDigestMethodSHA1) version = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
        else if (digestMethod == kDigestMethodSHA256) version = PDFVersion.PDF20;
        else if (digestMethod == kDigestMethodSHA384) version = PDFVersion.PDF20;
        else if (digestMethod == kDigestMethodSHA512) version = PDFVersion.PDF20;
        else if (digestMethod == kDigestMethodRipeMD160) version = PDFVersion.PDF20;
      }
      return version;
    }

    public override void Validate(Validation validation) {
      try {
        // Returning here still runs the finally block, so Finish is called and ValidationContext
        // is cleared.
        if (validation.Start(this) == false) return;
        base.Validate(validation);
        ValidationContext = validation;

        validation.Start(kEntryType);
        if (EntryType is
          kTypeSigRef or
          null
          ) {
        }
        else validation.ReportIncorrectEntryValue(EntryType);
        validation.Start(kEntryTransformMethod);
        var transformMethod = EntryTransformMethod;
        // A null value is reported as missing here, and null then matches the pattern below, so it
        // is not also reported as incorrect.
        if (transformMethod == null) validation.ReportMissingRequiredEntry();
        if (transformMethod is
          kTransformMethodDocMDP or
          kTransformMethodUR3 or
          kTransformMethodFieldMDP or
          null
          ) {
        }
        else validation.ReportIncorrectEntryValue(transformMethod);
        validation.Start(kEntryTransformParams);
        var transformParameters = EntryTransformParams;
        // Only a present TransformParams is validated, as the Factory-chosen subclass so its own
        // Validate override runs.
        if (transformParameters is not null) transformParameters.Validate(validation);
        validation.Start(kEntryData);
        var data = EntryData;
        // The Data entry's contents are not checked; its reference is only recorded as seen in the
        // validation context.
        if (data is not null && ValidationContext is not null) ValidationContext.Seen(data.Ref);
        validation.Start(kEntryDigestMethod);
        var digestMethod = EntryDigestMethod;
        if (digestMethod is
          kDigestMethodMD5 or
          kDigestMethodSHA1 or
          kDigestMethodSHA256 or
          kDigestMethodSHA384 or
          kDigestMethodSHA512 or
          kDigestMethodRipeMD160 or
          null
          ) {
        }
        else validation.ReportIncorrectEntryValue(digestMethod);
      } catch (Exception exception) {
        // Any exception thrown while reading entries is reported against this element instead of
        // propagating to the caller.
        validation.ReportException(this, exception);
      } finally {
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
    /// Returns or sets the TransformMethod entry.
    /// </summary>
    public string EntryTransformMethod {
      get { return GetName(kEntryTransformMethod); }
      set { SetName(kEntryTransformMethod, value); }
    }

    /// <summary>
    /// Returns or sets the TransformParams entry.
    /// </summary>
    public Element EntryTransformParams {
      get {
        // The Factory result is cached, so changing TransformMethod afterwards does not change the
        // element type until ClearCache is called.
        if (mEntryTransformParams == null) mEntryTransformParams = GetElement<Element>(kEntryTransformParams, false, Factory);
        return mEntryTransformParams;
      }
      // The setter passes no factory, so the cached field holds whatever SetElement returns for
      // the given value.
      set { mEntryTransformParams = SetElement(kEntryTransformParams, false, null, value); }
    }

    /// <summary>
    /// A non-dictionary atom, or an unrecognised or absent TransformMethod, falls back to the plain
    /// TransformParametersElement; UR and UR3 share one type.
    /// </summary>
    TransformParametersElement Factory(Atom atom, Objects.IndirectObject host, object relation) {
      if (host.Resolve(atom) is DictAtom) {
        switch (EntryTransformMethod) {
          case kTransformMethodDocMDP:
            return new DocMDPTransformParametersElement(atom, host);
          case kTransformMethodUR3:
          case kTransformMethodUR:
            return new UrTransformParametersElement(atom, host);
          case kTransformMethodFieldMDP:
            return new FieldMDPTransformParametersElement(atom, host);
          default:
            break;
        }
      }
      return new TransformParametersElement(atom, host);
    }

    /// <summary>
    /// Returns or sets the Data entry.
    /// </summary>
    public Element EntryData {
      get {
        if (mEntryData == null) mEntryData = GetElement<Element>(kEntryData, false, null);
        return mEntryData;
      }
      set { mEntryData = SetElement(kEntryData, false, null, value); }
    }

    /// <summary>
    /// Returns or sets the DigestMethod entry.
    /// </summary>
    public string EntryDigestMethod {
      get { return GetName(kEntryDigestMethod); }
      set { SetName(kEntryDigestMethod, value); }
    }

    /// <summary>
    /// Clears any cached child elements or atoms, causing them to be regenerated when next accessed. This is useful if you know any
    /// underlying atoms has been changed.
    /// </summary>
    public override void ClearCache() {
      // Only the two cached element fields are dropped; the name entries are read from the atom on
      // every access.
      base.ClearCache();
      mEntryTransformParams = null;
      mEntryData = null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryTransformParams;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryData;
  }
}
