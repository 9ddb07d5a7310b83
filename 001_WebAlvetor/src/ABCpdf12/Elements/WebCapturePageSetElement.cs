/*
 * Extends the content set with the page set rules: S must be PAGES, and the optional strings T and
 * TID are exposed. Validate runs the full content set check first, then rechecks S with the
 * narrower value and reads T and TID. It adds no cached fields, so ClearCache only defers to the
 * base.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
public class WebCapturePageSetElement: WebCaptureContentSetElement {
    #region Construction

    public WebCapturePageSetElement() {
        // Empty
    }

    /// <summary>
    /// Assign is inherited from the content set, so a non-dictionary atom makes this throw.
    /// </summary>
    public WebCapturePageSetElement(Atom atom, IndirectObject host): this() {
        if (!Assign(atom, host)) { throw new ArgumentException("ClassFactory"); }
    }

    public WebCapturePageSetElement(IndirectObject obj): this() {
        if (!Assign(obj)) { throw new ArgumentException("ClassFactory"); }
    }

    /// <summary>
    /// Only Indirect and Direct change Indirect; Create then builds the dictionary in the host of
    /// relation.
    /// </summary>
    public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
        switch (options) {
            case CreationOptions.Indirect: Indirect = true; break;
            case CreationOptions.Direct: Indirect = false; break;
        }

        Create(relation.Host);
    }

    #endregion

    public override object Clone() {
        return Element.Clone<WebCapturePageSetElement>(this, Indirect);
    }

    /// <summary>
    /// Appends S to the content set list; T and TID stay optional.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] { "S" });
    }

    public override PDFVersion GetEntryVersion(string entry)  {
        PDFVersion result = base.GetEntryVersion(entry);
        if (result != PDFVersion.None) {
            return result;
        }

        switch(entry) {
            case "S": return PDFVersion.PDF10;
            case "T": return PDFVersion.PDF10;
            case "TID": return PDFVersion.PDF10;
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
            // IMAGES passes the base check but is reported here, since a page set accepts only
            // PAGES. A missing S falls to the null case after being reported as missing.
            switch (sS) {
                case null: break;
                case "PAGES": break;
                default: validation.ReportIncorrectEntryValue(sS); break;
            }

            validation.Start("T");
            // T and TID are read inside the try, so an exception while reading either reaches
            // ReportException.
            string sT = EntryT;

            validation.Start("TID");
            string sTID = EntryTID;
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

    /// <summary>
    /// Optional; captured with &lt;title&gt; html tags
    /// </summary>
    public string EntryT {
        // Fetched through GetString on every get; null when T is absent.
        get { return GetString("T"); }
        set { SetString("T", value); }
    }

    public string EntryTID {
        get { return GetString("TID"); }
        set { SetString("TID", value); }
    }

    #endregion

    #region Implementation

    public override void ClearCache() {
        base.ClearCache();
    }

    #endregion
}
}
#pragma warning restore 1591
