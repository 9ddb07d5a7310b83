/*
 * Wraps a rich-media command dictionary made of a Type name, a mandatory C string and an optional
 * A element. Assign accepts only dictionary atoms. The getters read C and Type straight from the
 * dictionary, while A is cached. Validate checks these three entries in order against the same
 * Validation object.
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
public  class RichMediaCommandElement : Element {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    Element mEntryA;

    /// <remarks/>
    public RichMediaCommandElement() {
    }

    /// <remarks/>
	public RichMediaCommandElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaCommandElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default matches neither test, so Indirect keeps whatever value the base Element starts
		// with.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
    }

	/// <remarks/>
	public override bool Assign(Atom atom, IndirectObject host) {
		if (!base.Assign(atom, host)) return false;
		// Rejects any atom that is not a DictAtom, so the constructors that take an atom throw
		// ArgumentException for it.
		return Atom is DictAtom;
	}

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaCommandElement>(this, Indirect);
	}

	/// <remarks/>
    internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Adds the key that Validate checks as C, the only entry required here.
		entries.AddRange(new[] {am.bkj(1512994742)});
    }

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1512978064)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1512994742)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1512987307)) return PDFVersion.PDF17Extension3;
		return PDFVersion.None;
	}

	/// <remarks/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512978064)); //Type
			string Type = EntryType;
			// An absent Type is accepted; only a present Type with a different value is reported.
			if (Type != am.bkj(1513009880) && Type != null) validation.ReportIncorrectEntryValue(Type);

			validation.Start(am.bkj(1512994742)); //C
            if (EntryC == null) validation.ReportMissingRequiredEntry();

			validation.Start(am.bkj(1512987307)); //A
			Element EntryA = this.EntryA;
			// A is not validated recursively. It is only marked as seen through its Ref, and only
			// while this element holds a validation context.
			if (EntryA != null && ValidationContext != null) ValidationContext.Seen(EntryA.Ref);
		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	//Properties
	public string EntryType {
		get {
			return GetName(am.bkj(1512978064));
		}
		set {
			SetName(am.bkj(1512978064), value);
		}
	}

	public string EntryC {
		get {
			return GetString(am.bkj(1512994742));
		}
		set {
			SetString(am.bkj(1512994742), value);
		}
	}

	public Element EntryA {
		get {
			// Caches the first non-null result; an absent A is looked up again on every get.
			if (mEntryA == null) mEntryA = GetElement<Element>(am.bkj(1512987307), false, null);
			return mEntryA;
		}
		set {
			mEntryA = SetElement<Element>(am.bkj(1512987307), false, null, value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		base.ClearCache();
		// Only A has a cached field, so it alone needs resetting; Type and C are read afresh each
		// time.
		mEntryA = null;
	}
} //ae
} //ns
