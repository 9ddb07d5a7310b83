/*
 * Wraps a rich-media deactivation dictionary holding a Type name and a Condition name. Both are
 * read and written directly through the dictionary without caching. Validate only checks that each
 * value, when present, is one the code allows: one value for Type and three for Condition.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Elements {
/// <remarks/>
public  class RichMediaDeactivationElement : Element {

    /// <remarks/>
    public RichMediaDeactivationElement() {
    }

    /// <remarks/>
	public RichMediaDeactivationElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaDeactivationElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default matches neither test, so Indirect keeps the base Element's starting value.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
    }

	/// <remarks/>
	public override bool Assign(Atom atom, IndirectObject host) {
		if (!base.Assign(atom, host)) return false;
		// Refuses non-dictionary atoms, so the atom constructors throw ArgumentException for them.
		return Atom is DictAtom;
	}

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaDeactivationElement>(this, Indirect);
	}

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		// The base class's answer wins; Type and Condition get PDF17Extension3 only when the base
		// returns None.
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1512978064)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513021341)) return PDFVersion.PDF17Extension3;
		return PDFVersion.None;
	}

	/// <remarks/>
	public override void Validate(Validation validation) {
		try {
			// A declined Start still reaches the finally block, so Finish still runs for this
			// element.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512978064)); //Type
			string Type = EntryType;
			if (Type != am.bkj(1513009746) && Type != null) validation.ReportIncorrectEntryValue(Type);

			validation.Start(am.bkj(1513021341)); //Condition
			string Condition = EntryCondition;
			// An absent Condition passes; a present one that matches none of the three allowed
			// names is reported as incorrect.
			if (Condition != am.bkj(1512998423) && Condition != am.bkj(1512994430) && Condition != am.bkj(1512994380) && Condition != null) validation.ReportIncorrectEntryValue(Condition);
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

	public string EntryCondition {
		get {
			return GetName(am.bkj(1513021341));
		}
		set {
			SetName(am.bkj(1513021341), value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		// No cached fields exist here, so only the base cache needs clearing.
		base.ClearCache();
	}
} //ae
} //ns
