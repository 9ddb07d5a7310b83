/*
 * Wraps a rich-media execute action. S names the action type, TA points at the target rich-media
 * annotation, TI optionally points at an instance, and CMD holds the command to run. The three
 * child getters cache their elements until ClearCache. Validate requires S, TA and CMD, insists
 * that TA and TI be indirect objects, and recurses into each child that is present with the same
 * Validation object. As a result, checking an action also checks the annotation's settings and
 * content.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Elements {
/// <remarks/>
public  class RichMediaExecuteActionElement : ActionElement {

	/// <summary>
	/// Cache for the target annotation; it stays null until the TA entry is found.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    RichMediaAnnotationElement mEntryTA;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    RichMediaInstanceElement mEntryTI;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    RichMediaCommandElement mEntryCMD;

    /// <remarks/>
    public RichMediaExecuteActionElement() {
    }

    /// <remarks/>
	public RichMediaExecuteActionElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaExecuteActionElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default matches neither test, so Indirect keeps its inherited starting value.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
    }

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaExecuteActionElement>(this, Indirect);
	}

	/// <remarks/>
    internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Adds the three keys that Validate checks as S, TA and CMD; TI stays optional.
		entries.AddRange(new[] {am.bkj(1512988249), am.bkj(1513009624), am.bkj(1513020628)});
    }

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1512988249)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513009624)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1512992074)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513020628)) return PDFVersion.PDF17Extension3;
		return PDFVersion.None;
	}

	/// <remarks/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512988249)); //S
			string S = EntryS;
            if (S == null) validation.ReportMissingRequiredEntry();
			// When present, S must equal one fixed value; a missing S is reported only once,
			// above.
			if (S != am.bkj(1512994526) && S != null) validation.ReportIncorrectEntryValue(S);

			validation.Start(am.bkj(1513009624)); //TA
			RichMediaAnnotationElement TA = EntryTA;
            if (TA == null) validation.ReportMissingRequiredEntry();
			if (TA != null) {
				// TA must be an indirect object. A TA without a Ref is reported, yet it is still
				// validated so that its own problems are listed too.
				if (TA.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				TA.Validate(validation);
			}

			validation.Start(am.bkj(1512992074)); //TI
			RichMediaInstanceElement TI = EntryTI;
			if (TI != null) {
				// TI is optional, but when present it faces the same indirect-object rule as TA.
				if (TI.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				TI.Validate(validation);
			}

			validation.Start(am.bkj(1513020628)); //CMD
			RichMediaCommandElement CMD = EntryCMD;
            if (CMD == null) validation.ReportMissingRequiredEntry();
			// CMD is mandatory and, when present, validates its own Type, C and A entries.
			if (CMD != null) CMD.Validate(validation);
		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	//Properties
	public RichMediaAnnotationElement EntryTA {
		get {
			// Unlike the CMD getter, this passes true as the second argument; only non-null
			// results are cached.
			if (mEntryTA == null) mEntryTA = GetElement<RichMediaAnnotationElement>(am.bkj(1513009624), true, null);
			return mEntryTA;
		}
		set {
			mEntryTA = SetElement<RichMediaAnnotationElement>(am.bkj(1513009624), true, null, value);
		}
	}

	public RichMediaInstanceElement EntryTI {
		get {
			if (mEntryTI == null) mEntryTI = GetElement<RichMediaInstanceElement>(am.bkj(1512992074), true, null);
			return mEntryTI;
		}
		set {
			mEntryTI = SetElement<RichMediaInstanceElement>(am.bkj(1512992074), true, null, value);
		}
	}

	public RichMediaCommandElement EntryCMD {
		get {
			if (mEntryCMD == null) mEntryCMD = GetElement<RichMediaCommandElement>(am.bkj(1513020628), false, null);
			return mEntryCMD;
		}
		set {
			mEntryCMD = SetElement<RichMediaCommandElement>(am.bkj(1513020628), false, null, value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		base.ClearCache();
		mEntryTA = null;
		mEntryTI = null;
		// Resetting all three caches makes the next get reread TA, TI and CMD.
		mEntryCMD = null;
	}
} //ae
} //ns
