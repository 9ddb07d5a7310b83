/*
 * Wraps a rich-media dimensions dictionary with three optional real numbers, Default, Max and Min.
 * They are read and written directly through the dictionary as nullable doubles. Validate opens a
 * scope for each entry and reads that entry's value inside it.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Elements {
/// <remarks/>
public  class RichMediaDimensionsElement : Element {

    /// <remarks/>
    public RichMediaDimensionsElement() {
    }

    /// <remarks/>
	public RichMediaDimensionsElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaDimensionsElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		// Only relation.Host is used, which places the new dictionary in the same host as
		// relation.
		Create(relation.Host);
    }

	/// <remarks/>
	public override bool Assign(Atom atom, IndirectObject host) {
		if (!base.Assign(atom, host)) return false;
		// Non-dictionary atoms are rejected, so the atom constructors throw ArgumentException.
		return Atom is DictAtom;
	}

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaDimensionsElement>(this, Indirect);
	}

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		// The base class's version takes priority; the three entries below fall back to
		// PDF17Extension3.
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1513008786)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513019796)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513019806)) return PDFVersion.PDF17Extension3;
		return PDFVersion.None;
	}

	/// <remarks/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1513008786)); //Default
			// Because the read happens inside the entry's scope, an exception raised by it is
			// caught below and passed to ReportException for this element.
			double? Default = EntryDefault;

			validation.Start(am.bkj(1513019796)); //Max
			double? Max = EntryMax;

			validation.Start(am.bkj(1513019806)); //Min
			double? Min = EntryMin;
		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			// Cleared in finally so that a read which throws cannot leave the context set.
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	//Properties
	public double? EntryDefault {
		get {
			return GetReal(am.bkj(1513008786));
		}
		set {
			// Passes value, null included, straight to SetReal.
			SetReal(am.bkj(1513008786), value);
		}
	}

	public double? EntryMax {
		get {
			return GetReal(am.bkj(1513019796));
		}
		set {
			SetReal(am.bkj(1513019796), value);
		}
	}

	public double? EntryMin {
		get {
			return GetReal(am.bkj(1513019806));
		}
		set {
			SetReal(am.bkj(1513019806), value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		// With no cached fields, only the base cache is cleared.
		base.ClearCache();
	}
} //ae
} //ns
