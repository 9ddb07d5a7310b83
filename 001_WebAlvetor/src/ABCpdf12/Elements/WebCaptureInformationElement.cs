/*
 * Models the web capture information dictionary: a required real version V and an optional array C
 * of web capture command dictionaries. Validate reports a missing V and validates every non-null
 * command in C, giving the array this element's context only for the loop. V is fetched through
 * GetReal on each access, while the C wrapper is cached until ClearCache drops it.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
public class WebCaptureInformationElement: Element {
    #region Construction

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<WebCaptureCommandElement> mEntryC;

    public WebCaptureInformationElement() {
        // Empty
    }

    public WebCaptureInformationElement(Atom atom, IndirectObject host): this() {
        // Throws when Assign fails, so only dictionary atoms produce an instance.
        if (!Assign(atom, host)) { throw new ArgumentException("ClassFactory"); }
    }

    public WebCaptureInformationElement(IndirectObject obj): this() {
        if (!Assign(obj)) { throw new ArgumentException("ClassFactory"); }
    }

    /// <summary>
    /// Only Indirect and Direct change Indirect; Create places the new dictionary in the host of
    /// relation.
    /// </summary>
    public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
        switch (options) {
            case CreationOptions.Indirect: Indirect = true; break;
            case CreationOptions.Direct: Indirect = false; break;
        }

        Create(relation.Host);
    }

    #endregion

    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() {
        return Element.Clone<WebCaptureInformationElement>(this, Indirect);
    }

    /// <summary>
    /// Only V is required; C is optional, so its absence is never reported.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] { "V" });
    }

    public override PDFVersion GetEntryVersion(string entry)  {
        PDFVersion result = base.GetEntryVersion(entry);
        if (result != PDFVersion.None) {
            return result;
        }

        switch(entry) {
            case "V": return PDFVersion.PDF10;
            case "C": return PDFVersion.PDF10;
        }

        return PDFVersion.None;
    }

    public override void Validate(Validation validation) {
        try {
            if (!validation.Start(this)) { return; }
            base.Validate(validation);
            ValidationContext = validation;

            validation.Start("V");
            // Only presence is checked; any real value, including 0, passes.
            if (EntryV == null) { validation.ReportMissingRequiredEntry(); }

            validation.Start("C");
            ArrayElement<WebCaptureCommandElement> aC = EntryC;
            // Commands are validated in array order and null members are skipped. The finally
            // block clears the array's context even if a command throws, and the outer catch then
            // reports the exception.
            if (aC != null) {
                int count = aC.Count;
                try {
                    mEntryC.ValidationContext = ValidationContext;
                    for (var i = 0; i < count; i++) {
                        WebCaptureCommandElement e = aC[i];
                        if (e != null) { e.Validate(validation); }
                    }
                }
                finally {
                    mEntryC.ValidationContext = null;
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

    /// <summary>
    /// Required; shall be the version of the web capture information specification that the web capture information conforms to
    /// </summary>
    public double? EntryV {
        // Returns null when V is absent; no field caches it here.
        get { return GetReal("V"); }
        set { SetReal("V", value); }
    }

    public ArrayElement<WebCaptureCommandElement> EntryC {
        get {
            // The getter and setter pass the same flags, and the wrapper is cached after the first
            // successful read.
            if (mEntryC == null) { mEntryC = GetArrayElement<WebCaptureCommandElement>("C", true, false, false, null); }
            return mEntryC;
        }
        set {
            mEntryC = SetArrayElement<WebCaptureCommandElement>("C", true, false, false, null, value);
        }
    }

    #endregion

    #region Implementation

    public override void ClearCache() {
        base.ClearCache();
        // Resets the C wrapper so the next get reads C from the dictionary again.
        mEntryC = null;
    }

    #endregion
}
}
#pragma warning restore 1591
