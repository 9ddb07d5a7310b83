/*
 * Wraps a dictionary of four optional JavaScript action entries, EntryK, EntryF, EntryV and
 * EntryC. Each getter fetches its action through GetElement and keeps it in a protected field
 * until ClearCache, and each setter stores whatever SetElement returns. Validate visits the four
 * keys in that order and validates any action present. None of them is required, and
 * GetEntryVersion gives all four PDF13.
 */
namespace WebAlvetor.ABCpdf13.Elements {
using System;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Drawing;
using Xform = WebAlvetor.ABCpdf13.Drawing.Xform;

public class FormFieldAdditionalActionsElement : Element {

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected JavaScriptActionElement mEntryK;
	/// <summary>
	/// A null result is not cached, so an absent entry is looked up again on each get. The other
	/// three properties behave the same way.
	/// </summary>
	public JavaScriptActionElement EntryK {
		get {
			if (mEntryK == null)
				mEntryK = GetElement<JavaScriptActionElement>(am.bkj(1512981740), false, null);
			return mEntryK;
		}
		set { mEntryK = SetElement<JavaScriptActionElement>(am.bkj(1512981740), false, null, value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected JavaScriptActionElement mEntryF;
	public JavaScriptActionElement EntryF {
		get {
			if (mEntryF == null)
				mEntryF = GetElement<JavaScriptActionElement>(am.bkj(1512980394), false, null);
			return mEntryF;
		}
		set { mEntryF = SetElement<JavaScriptActionElement>(am.bkj(1512980394), false, null, value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected JavaScriptActionElement mEntryV;
	public JavaScriptActionElement EntryV {
		get {
			if (mEntryV == null)
				mEntryV = GetElement<JavaScriptActionElement>(am.bkj(1512991402), false, null);
			return mEntryV;
		}
		set { mEntryV = SetElement<JavaScriptActionElement>(am.bkj(1512991402), false, null, value); }
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected JavaScriptActionElement mEntryC;
	public JavaScriptActionElement EntryC {
		get {
			if (mEntryC == null)
				mEntryC = GetElement<JavaScriptActionElement>(am.bkj(1512994742), false, null);
			return mEntryC;
		}
		set { mEntryC = SetElement<JavaScriptActionElement>(am.bkj(1512994742), false, null, value); }
	}

	/// <summary>
	/// Unlike the font elements, this constructor does not set Indirect, so with
	/// CreationOptions.Default the flag keeps whatever value Element gives it.
	/// </summary>
	public FormFieldAdditionalActionsElement() {}

    public FormFieldAdditionalActionsElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) {
            throw new ArgumentException(am.bkj(1512992882));
        }
    }

    public FormFieldAdditionalActionsElement(IndirectObject obj) : this() {
        if (!Assign(obj)) {
            throw new ArgumentException(am.bkj(1512992830));
        }
    }

    /// <summary>
    /// Indirect and Direct set the flag explicitly. The object is then created in relation.Host, so
    /// a null relation throws.
    /// </summary>
    public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) {
            Indirect = true;
        }
        if (options == CreationOptions.Direct) {
            Indirect = false;
        }
        Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() {
		return Element.Clone<FormFieldAdditionalActionsElement>(this, Indirect);
	}

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		// A nonzero base result wins. A key not listed below, or null, falls through and returns
		// the base result of 0.
		if (result != 0) return result;
		if (entry == am.bkj(1512981740)) result = PDFVersion.PDF13;
		else if (entry == am.bkj(1512980394)) result = PDFVersion.PDF13;
		else if (entry == am.bkj(1512991402)) result = PDFVersion.PDF13;
		else if (entry == am.bkj(1512994742)) result = PDFVersion.PDF13;
		return result;
	}

	/// <summary>
	/// Absent actions are skipped without a report. An exception from any getter or nested Validate
	/// ends the remaining checks and is reported for this element. The finally block always clears
	/// ValidationContext and calls Finish, even when Start(this) returns false.
	/// </summary>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512981740));
			JavaScriptActionElement actionK = EntryK;
			if (actionK != null) actionK.Validate(validation);
			
			validation.Start(am.bkj(1512980394));
			JavaScriptActionElement actionF = EntryF;
			if (actionF != null) actionF.Validate(validation);
			
			validation.Start(am.bkj(1512991402));
			JavaScriptActionElement actionV = EntryV;
			if (actionV != null) actionV.Validate(validation);
			
			validation.Start(am.bkj(1512994742));
			JavaScriptActionElement actionC = EntryC;
			if (actionC != null) actionC.Validate(validation);
			
			return;
		}
		catch (Exception ex) {
			validation.ReportException(this, ex);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Resets all four cached actions so later gets read the dictionary again.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		mEntryK = null;
		mEntryF = null;
		mEntryV = null;
		mEntryC = null;
	}
}
}
