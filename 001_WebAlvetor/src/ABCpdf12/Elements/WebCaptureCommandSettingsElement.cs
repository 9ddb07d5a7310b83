/*
 * Wraps a PDF dictionary that holds two optional entries, G and C, each exposed as an untyped
 * Element. Each entry is read lazily and cached in a field until ClearCache drops it. Validation
 * checks this dictionary first and then each entry that is present, so nested elements report
 * under the entry name started just before them.
 */
#pragma warning disable 1591

using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
public class WebCaptureCommandSettingsElement: Element {
    #region Construction

    /// <summary>
    /// Holds the wrapper read from or written to key G. Null means it has not been read yet or the
    /// entry is absent.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryG;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryC;

    public WebCaptureCommandSettingsElement() {
        // Empty
    }

    /// <summary>
    /// Both wrapping constructors turn a false Assign into ArgumentException, so a non-dictionary
    /// atom never yields an instance.
    /// </summary>
    public WebCaptureCommandSettingsElement(Atom atom, IndirectObject host): this() {
        if (!Assign(atom, host)) { throw new ArgumentException("ClassFactory"); }
    }

    public WebCaptureCommandSettingsElement(IndirectObject obj): this() {
        if (!Assign(obj)) { throw new ArgumentException("ClassFactory"); }
    }

    /// <summary>
    /// Only Indirect and Direct set Indirect; any other option keeps the default. Create then
    /// builds the new dictionary in the host of relation, which therefore must not be null.
    /// </summary>
    public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
        switch (options) {
            case CreationOptions.Indirect: Indirect = true; break;
            case CreationOptions.Direct: Indirect = false; break;
        }

        Create(relation.Host);
    }

    #endregion

    /// <summary>
    /// True only when the base accepts and the resulting Atom is a DictAtom; for example, an array
    /// atom gives false.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() {
        return Element.Clone<WebCaptureCommandSettingsElement>(this, Indirect);
    }

    /// <summary>
    /// Entries known to the base class take precedence; G and C map to PDF10 and anything else to
    /// None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)  {
        PDFVersion result = base.GetEntryVersion(entry);
        if (result != PDFVersion.None) {
            return result;
        }

        switch(entry) {
            case "G": return PDFVersion.PDF10;
            case "C": return PDFVersion.PDF10;
        }

        return PDFVersion.None;
    }

    public override void Validate(Validation validation) {
        try {
            // When Start refuses this element the method returns at once, but the finally block
            // still clears the context and calls Finish, so Start and Finish stay paired.
            if (!validation.Start(this)) { return; }
            base.Validate(validation);
            ValidationContext = validation;

            validation.Start("G");
            Element eG = EntryG;
            if (eG != null) { eG.Validate(validation); }

            validation.Start("C");
            Element eC = EntryC;
            if (eC != null) { eC.Validate(validation); }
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
    /// Reads G on first use only. A missing entry leaves the field null, so later gets try again.
    /// AnyEntryOK is set on every returned instance, fresh or cached.
    /// </summary>
    public Element EntryG {
        get {
            if (mEntryG == null) { mEntryG = GetElement<Element>("G", false); }
            if (mEntryG != null) { mEntryG.AnyEntryOK = true; }
            return mEntryG;
        }
        set {
            // The field takes what SetElement returns, so the cache matches the stored entry.
            mEntryG = SetElement<Element>("G", false, null, value);
        }
    }

    public Element EntryC {
        get {
            if (mEntryC == null) { mEntryC = GetElement<Element>("C", false); }
            if (mEntryC != null) { mEntryC.AnyEntryOK = true; }
            return mEntryC;
        }
        set {
            mEntryC = SetElement<Element>("C", false, null, value);
        }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Dropping both wrappers makes the next get read G and C from the dictionary again.
    /// </summary>
    public override void ClearCache() {
        base.ClearCache();
        mEntryG = null;
        mEntryC = null;
    }

    #endregion
}
}
#pragma warning restore 1591
