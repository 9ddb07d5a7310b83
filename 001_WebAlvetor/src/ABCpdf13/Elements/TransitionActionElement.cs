using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Elements;
namespace WebAlvetor.ABCpdf13.Elements {
public class TransitionActionElement : ActionElement {
#if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected TransitionElement mEntryTrans = null;
    #region Construction

    /// <summary>
    /// Create a <see cref="TransitionActionElement"/>.
    /// </summary>
    public TransitionActionElement() {}

    /// <summary>
    /// Create a <see cref="TransitionActionElement"/> from an <see cref="Atom"/> in a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the _object.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the _object.</param>
    public TransitionActionElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Create a <see cref="TransitionActionElement"/> from a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">The <see cref="IndirectObject"/> containing the _object.</param>
    public TransitionActionElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Create a <see cref="TransitionActionElement"/> from an element.
    /// </summary>
    /// <param name="relation">An element in the _object containing this element.</param>
    /// <param name="options">Options describing how the _object will be created, including direct, indirect and inheritable.</param>
    public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    #endregion

    /// <summary>
    /// Deep copy.
    /// </summary>
    /// <returns>A deep copy of the original.</returns>
    public override object Clone() {
        return Element.Clone<TransitionActionElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] {am.bkj(1512988249), am.bkj(1512993131)});
    }

    /// <summary>
    /// Get the minimum version of PDF that requires a specified entry or value.
    /// </summary>
    /// <param name="entry">The name of the entry</param>
    /// <returns>The minimum version of PDF that requires the entry.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != 0) return version;
        if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1512993131)) version = PDFVersion.PDF10;
        return version;
    }

    /// <summary>
    /// The <c>EntryTrans</c> entry.
    /// </summary>
    public TransitionElement EntryTrans {
        get {
            if (mEntryTrans == null) {
                mEntryTrans = GetElement<TransitionElement>(am.bkj(1512993131), false, null);
            }
            return mEntryTrans;
        }
        set {
            mEntryTrans = SetElement<TransitionElement>(am.bkj(1512993131), false, null, value);
        }
    }

    /// <summary>
    /// Validates the _object against the PDF specification version reported by <see cref="Doc.Version">Doc.Version</see>.
    /// </summary>
    /// <param name="validation">A <see cref="Validation"/> object indicating how validation should be performed and where any reports should go.</param>
    public override void Validate(Validation validation) {
        try {
            if (validation.Start(this)) {
                base.Validate(validation);
                ValidationContext = validation;
                string text;
                validation.Start(am.bkj(1512988249));
                text = EntryS;
                if (text == null) validation.ReportMissingRequiredEntry();
                if (!((text == am.bkj(1512993131)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text); 
                }
                validation.Start(am.bkj(1512993131));
                TransitionElement e_EntryTrans = EntryTrans;
                if (e_EntryTrans == null) validation.ReportMissingRequiredEntry();
                if (e_EntryTrans != null) e_EntryTrans.Validate(validation);
            }
        } catch (Exception e) {
            validation.ReportException(this, e);
        } finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }

    /// <summary>
    /// Clear any cached _object data.
    /// </summary>
    public override void ClearCache() {
        base.ClearCache();
        mEntryTrans = null;
    }
}
}
