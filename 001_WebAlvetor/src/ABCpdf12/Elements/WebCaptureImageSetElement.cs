/*
 * Extends the content set with the image set rules: S must be IMAGES and an integer array R is
 * required. Validate runs the whole content set check first and then repeats the S check with the
 * narrower value. A dictionary with S of PAGES therefore passes the base check but is reported
 * here. R is read lazily as numbers into a cached AtomicArrayElement that ClearCache resets along
 * with the inherited caches.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
public class WebCaptureImageSetElement: WebCaptureContentSetElement {
    #region Construction

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryR;

    public WebCaptureImageSetElement() {
        // Empty
    }

    public WebCaptureImageSetElement(Atom atom, IndirectObject host): this() {
        if (!Assign(atom, host)) { throw new ArgumentException("ClassFactory"); }
    }

    /// <summary>
    /// Assign is inherited from the content set, so a non-dictionary object makes this throw
    /// ArgumentException.
    /// </summary>
    public WebCaptureImageSetElement(IndirectObject obj): this() {
        if (!Assign(obj)) { throw new ArgumentException("ClassFactory"); }
    }

    public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
        switch (options) {
            case CreationOptions.Indirect: Indirect = true; break;
            case CreationOptions.Direct: Indirect = false; break;
        }

        Create(relation.Host);
    }

    #endregion

    public override object Clone() {
        return Element.Clone<WebCaptureImageSetElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        // Appends S and R after the four names the content set already adds.
        entries.AddRange(new string[] { "S", "R" });
    }

    public override PDFVersion GetEntryVersion(string entry)  {
        PDFVersion result = base.GetEntryVersion(entry);
        if (result != PDFVersion.None) {
            return result;
        }

        switch(entry) {
            case "S": return PDFVersion.PDF10;
            case "R": return PDFVersion.PDF10;
        }

        return PDFVersion.None;
    }

    public override void Validate(Validation validation) {
        try {
            if (!validation.Start(this)) { return; }
            base.Validate(validation);
            ValidationContext = validation;

            validation.Start("S");
            string sS = EntryS;
            if (sS == null) { validation.ReportMissingRequiredEntry(); }
            // Only IMAGES passes; PAGES, which the base accepts, is reported here as an incorrect
            // value.
            switch (sS) {
                case null: break;
                case "IMAGES": break;
                default: validation.ReportIncorrectEntryValue(sS); break;
            }

            validation.Start("R");
            IList<int> aR = EntryR;
            if (aR == null) { validation.ReportMissingRequiredEntry(); }
            // Each number is read inside the try with the array's context set. An exception from
            // reading a member reaches ReportException, and the context is still cleared.
            if (aR != null) {
                int count = aR.Count;
                try {
                    mEntryR.ValidationContext = ValidationContext;
                    for (var i = 0; i < count; i++) {
                        int n = aR[i];
                    }
                }
                finally {
                    mEntryR.ValidationContext = null;
                }
            }
        }
        catch (Exception exception) {
            validation.ReportException(this, exception);
        }
        finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }

    #region Public Interface

    public IList<int> EntryR {
        get {
            // Reads R as an array restricted to numeric atoms and caches it. A missing entry
            // leaves the field null until a later get finds it.
            if (mEntryR == null) { mEntryR = GetAtomicArrayElement<int>("R", true, AtomicTypes.Numbers); }
            return mEntryR;
        }
        set {
            // The current wrapper is passed in and the result replaces it, keeping the cache in
            // step with the stored R.
            mEntryR = SetAtomicArrayElement<int>("R", AtomicTypes.Numbers, mEntryR, value);
        }
    }

    #endregion

    #region Implementation

    public override void ClearCache() {
        base.ClearCache();
        // Only R is cleared here; base.ClearCache resets the O and SI wrappers.
        mEntryR = null;
    }

    #endregion
}
}
#pragma warning restore 1591
