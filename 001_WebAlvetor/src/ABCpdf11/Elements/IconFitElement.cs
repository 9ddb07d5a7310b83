/*
 * Wraps a dictionary atom holding two names, a cached numeric array EntryA and a boolean EntryFB.
 * Constructors bind an existing dictionary or create one in a related element's host, and throw
 * when binding fails. GetEntryVersion maps three keys to PDF10 and EntryFB to PDF15 once the base
 * class has no answer. Validate limits each name to a fixed set and reports any EntryA whose
 * length is not two. No entries are declared as required.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements;

//  * Validation deviation note: A must have 2 entries - no more no less, and element must be a number.

public class IconFitElement : Element {
	/// <summary>
	/// Cache behind EntryA. Validate uses it directly to attach and clear its ValidationContext.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryA;

	public IconFitElement() {
	}

	public IconFitElement(Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	public IconFitElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	public IconFitElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}

	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && Atom is DictAtom;
	}

	public override object Clone() {
		return Clone(this, Indirect);
	}

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ev = base.GetEntryVersion(entry);
		if (ev != PDFVersion.PDFNone) return ev;
		if (entry == am.bkj(1513008706)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512988249)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512987307)) return PDFVersion.PDF10;
		if (entry == am.bkj(1513008731)) return PDFVersion.PDF15;
		return ev;
	}

	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1513008706));
			var EntrySW_ = EntrySW;
			// EntrySW may be absent or one of four names, and EntryS absent or one of two.
			// Anything else is reported as an incorrect value.
			if (EntrySW_ != am.bkj(1512987307) && EntrySW_ != am.bkj(1512982751) && EntrySW_ != am.bkj(1512988249) && EntrySW_ != am.bkj(1512993842) && EntrySW_ != null) validation.ReportIncorrectEntryValue(EntrySW_);
			validation.Start(am.bkj(1512988249));
			var EntryS_ = EntryS;
			if (EntryS_ != am.bkj(1512987307) && EntryS_ != am.bkj(1512964928) && EntryS_ != null) validation.ReportIncorrectEntryValue(EntryS_);
			validation.Start(am.bkj(1512987307));
			var EntryA_ = EntryA;
			if (EntryA_ != null) {
				var a = EntryA_.Count;
				// The length is compared with exactly 2. For example, three items report (2, 3)
				// and one item reports (2, 1).
				if (a != 2) validation.ReportIncorrectNumberOfEntries(2, a);
				try {
					mEntryA.ValidationContext = ValidationContext;
					// The loop runs over the actual count, not 2, so all three items of an
					// over-long array are still read under the validation context.
					for (int i = 0; i < a; ++i) {
						var A_i = EntryA_[i];
					}
				}
				finally { mEntryA.ValidationContext = null; }
			}
			validation.Start(am.bkj(1513008731));
			var EntryFB_ = EntryFB;
		}
		catch (Exception exc) {
			validation.ReportException(this, exc);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	public string EntrySW {
		get => GetName(am.bkj(1513008706));
		set => SetName(am.bkj(1513008706), value);
	}

	public string EntryS {
		get => GetName(am.bkj(1512988249));
		set => SetName(am.bkj(1512988249), value);
	}

	public IList<double> EntryA {
		get {
			mEntryA ??= GetAtomicArrayElement<double>(am.bkj(1512987307), false, AtomicTypes.Numbers);
			return mEntryA;
		}
		// The current cached array is passed to SetAtomicArrayElement together with the new value,
		// and the returned array becomes the cache.
		set => mEntryA = SetAtomicArrayElement<double>(am.bkj(1512987307), AtomicTypes.Numbers, mEntryA, value);
	}

	public bool? EntryFB {
		get => GetBool(am.bkj(1513008731));
		set => SetBool(am.bkj(1513008731), value);
	}

	public override void ClearCache() {
		base.ClearCache();
		// Dropping mEntryA makes the next get of EntryA read the array from the dictionary again.
		mEntryA = null;
	}
}
