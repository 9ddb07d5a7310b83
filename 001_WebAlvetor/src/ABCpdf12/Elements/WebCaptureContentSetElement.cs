/*
 * Models a web capture content set dictionary: it names the required keys S, ID, O and SI, maps
 * every known key to PDF10, and validates values. Validate checks Type and S against fixed names,
 * reports each missing required entry, and then validates every non-null member of the O and SI
 * arrays. It lends each array this element's ValidationContext while doing so. Subclasses for page
 * and image sets call this Validate first and then narrow S to one value. The O and SI wrappers
 * are cached in fields that ClearCache resets, while string entries go through GetName or
 * GetString on each access.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
public class WebCaptureContentSetElement: Element {
    #region Construction

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryO;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<SourceInformationElement> mEntrySI;

    public WebCaptureContentSetElement() {
        // Empty
    }

    /// <summary>
    /// Throws ArgumentException when Assign fails, such as for an atom that is not a dictionary.
    /// </summary>
    public WebCaptureContentSetElement(Atom atom, IndirectObject host): this() {
        if (!Assign(atom, host)) { throw new ArgumentException("ClassFactory"); }
    }

    public WebCaptureContentSetElement(IndirectObject obj): this() {
        if (!Assign(obj)) { throw new ArgumentException("ClassFactory"); }
    }

    public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
        switch (options) {
            case CreationOptions.Indirect: Indirect = true; break;
            case CreationOptions.Direct: Indirect = false; break;
        }

        Create(relation.Host);
    }

    #endregion

    /// <summary>
    /// Also inherited by the page and image set subclasses, so they too accept only dictionary
    /// atoms.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() {
        return Element.Clone<WebCaptureContentSetElement>(this, Indirect);
    }

    /// <summary>
    /// Adds to whatever the base already listed, so subclasses that call this get these four names
    /// plus their own.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] { "S", "ID", "O", "SI" });
    }

    public override PDFVersion GetEntryVersion(string entry)  {
        PDFVersion result = base.GetEntryVersion(entry);
        if (result != PDFVersion.None) {
            return result;
        }

        switch(entry) {
            case "Type": return PDFVersion.PDF10;
            case "S": return PDFVersion.PDF10;
            case "ID": return PDFVersion.PDF10;
            case "O": return PDFVersion.PDF10;
            case "SI": return PDFVersion.PDF10;
            case "CT": return PDFVersion.PDF10;
            case "TS": return PDFVersion.PDF10;
        }

        return PDFVersion.None;
    }

    public override void Validate(Validation validation) {
        try {
            if (!validation.Start(this)) { return; }
            base.Validate(validation);
            ValidationContext = validation;

            validation.Start("Type");
            // A missing Type is allowed; any name other than WebCapture is reported with its
            // value.
            switch (EntryType) {
                case null: break;
                case "WebCapture": break;
                default: validation.ReportIncorrectEntryValue(EntryType); break;
            }

            validation.Start("S");
            string sS = EntryS;
            if (sS == null) { validation.ReportMissingRequiredEntry(); }
            // The null case stops a missing S from also being reported as a wrong value. Matching
            // is exact, so Pages in mixed case is reported as incorrect.
            switch (sS) {
                case null: break;
                case "PAGES": break;
                case "IMAGES": break;
                default: validation.ReportIncorrectEntryValue(sS); break;
            }

            validation.Start("ID");
            string sID = EntryID;
            if (sID == null) { validation.ReportMissingRequiredEntry(); }

            validation.Start("O");
            ArrayElement<Element> aO = EntryO;
            if (aO == null) { validation.ReportMissingRequiredEntry(); }
            if (aO != null) {
                int count = aO.Count;
                try {
                    // The array borrows this element's context only for the loop, and finally
                    // clears it even if a member's Validate throws. mEntryO is the same instance
                    // as aO because the getter just filled the field.
                    mEntryO.ValidationContext = ValidationContext;
                    for (var i = 0; i < count; i++) {
                        Element e = aO[i];
                        if (e != null) { e.Validate(validation); }
                    }
                }
                finally {
                    mEntryO.ValidationContext = null;
                }
            }

            validation.Start("SI");
            ArrayElement<SourceInformationElement> aSI = EntrySI;
            if (aSI == null) { validation.ReportMissingRequiredEntry(); }
            if (aSI != null) {
                int count = aSI.Count;
                try {
                    // Same pattern as O: members are validated in array order and null members are
                    // skipped.
                    mEntrySI.ValidationContext = ValidationContext;
                    for (var i = 0; i < count; i++) {
                        SourceInformationElement e = aSI[i];
                        if (e != null) { e.Validate(validation); }
                    }
                }
                finally {
                    mEntrySI.ValidationContext = null;
                }
            }

            // CT and TS are read inside the try, so an exception while reading them reaches
            // ReportException.
            validation.Start("CT");
            string sCT = EntryCT;

            validation.Start("TS");
            string sTS = EntryTS;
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
    /// Optional; shall be WebCapture for a set dictionary
    /// </summary>
    public string EntryType {
        get { return GetName("Type"); }
        set { SetName("Type", value); }
    }

    /// <summary>
    /// Required; shall be PAGES for a PageSet dictionary or IMAGES for an ImageSet dictionary
    /// </summary>
    public string EntryS {
        get { return GetName("S"); }
        set { SetName("S", value); }
    }

    /// <summary>
    /// Required; shall be a byte string containing an MD5 digest of the image or page content stream
    /// </summary>
    public string EntryID {
        get { return GetString("ID"); }
        set { SetString("ID", value); }
    }

    /// <summary>
    /// Required; shall be an array of pages or images ; the format and access mode of the array shall depend on the value of the S key
    /// </summary>
    public ArrayElement<Element> EntryO {
        get {
            // Reads O once and caches the wrapper. A missing entry leaves the field null, so the
            // next get reads it again.
            if (mEntryO == null) { mEntryO = GetArrayElement<Element>("O"); }
            return mEntryO;
        }
        set {
            // The field takes whatever SetArrayElement returns, so the cache matches the stored
            // entry.
            mEntryO = SetArrayElement<Element>("O", false, false, false, null, value);
        }
    }

    /// <summary>
    /// Required; an array of one or more SourceInformation dictionaries
    /// </summary>
    public ArrayElement<SourceInformationElement> EntrySI {
        get {
            // The getter and setter pass the same flags, so reading and writing treat SI alike.
            if (mEntrySI == null) { mEntrySI = GetArrayElement<SourceInformationElement>("SI", false, true, false, null); }
            return mEntrySI;
        }
        set {
            mEntrySI = SetArrayElement<SourceInformationElement>("SI", false, true, false, null, value);
        }
    }

    public string EntryCT {
        get { return GetString("CT"); }
        set { SetString("CT", value); }
    }

    public string EntryTS {
        get { return GetString("TS"); }
        set { SetString("TS", value); }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Dropping both wrappers makes the next get read O and SI from the dictionary again.
    /// </summary>
    public override void ClearCache() {
        base.ClearCache();
        mEntryO = null;
        mEntrySI = null;
    }

    #endregion
}
}
#pragma warning restore 1591
