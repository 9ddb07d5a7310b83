/*
 * Wraps a rich-media configuration dictionary: a Type, a Subtype limited to four values, a Name
 * element and an array of instance elements. The Name and Instances getters cache their results
 * until ClearCache. Validate checks the entries in order and walks the Instances array, lending
 * the array this element's validation context only for the length of that loop.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Elements {
/// <remarks/>
public  class RichMediaConfigElement : Element {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    Element mEntryName;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    ArrayElement<RichMediaInstanceElement>  mEntryInstances;

    /// <remarks/>
    public RichMediaConfigElement() {
		// Configurations start out indirect unless the relation constructor is given
		// CreationOptions.Direct.
		Indirect = true;
    }

    /// <remarks/>
	public RichMediaConfigElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaConfigElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
    }

	/// <remarks/>
	public override bool Assign(Atom atom, IndirectObject host) {
		if (!base.Assign(atom, host)) return false;
		// Non-dictionary atoms are refused, which makes the atom constructors throw
		// ArgumentException.
		return Atom is DictAtom;
	}

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaConfigElement>(this, Indirect);
	}

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1512978064)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1512964490)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1512998614)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513021186)) return PDFVersion.PDF17Extension3;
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
			if (Type != am.bkj(1513013002) && Type != null) validation.ReportIncorrectEntryValue(Type);

			validation.Start(am.bkj(1512964490)); //Subtype
			string Subtype = EntrySubtype;
			// Subtype is optional, but when present it must equal one of four values; any other
			// value is reported as incorrect.
			if (Subtype != am.bkj(1512998092) && Subtype != am.bkj(1513021202) && Subtype != am.bkj(1512993207) && Subtype != am.bkj(1513020654) && Subtype != null) validation.ReportIncorrectEntryValue(Subtype);

			validation.Start(am.bkj(1512998614)); //Name
			Element EntryName = this.EntryName;
			// Name is only marked as seen through its Ref, not validated, and only while a context
			// is set.
			if (EntryName != null && ValidationContext != null) ValidationContext.Seen(EntryName.Ref);

			validation.Start(am.bkj(1513021186)); //Instances
			ArrayElement<RichMediaInstanceElement> Instances = EntryInstances;
			if (Instances != null) {
				// Count is read once before the loop; for example, three instances give indices 0,
				// 1 and 2.
				int count = Instances.Count;
				try {
					// mEntryInstances holds the same array as Instances because the getter cached
					// it. The finally below removes the context even if the loop throws.
					mEntryInstances.ValidationContext = ValidationContext;
					for (int n = 0; n < count; n++) {
						RichMediaInstanceElement cur = Instances[n];
						// Null slots are skipped rather than reported.
						if (cur != null) cur.Validate(validation);
					}
				} finally {
					mEntryInstances.ValidationContext = null;
				}
			}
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

	public string EntrySubtype {
		get {
			return GetName(am.bkj(1512964490));
		}
		set {
			SetName(am.bkj(1512964490), value);
		}
	}

	public Element EntryName {
		get {
			if (mEntryName == null) mEntryName = GetElement<Element>(am.bkj(1512998614), false, null);
			return mEntryName;
		}
		set {
			mEntryName = SetElement<Element>(am.bkj(1512998614), false, null, value);
		}
	}

	public ArrayElement<RichMediaInstanceElement> EntryInstances {
		get {
			// The array is cached once it is found; while the entry is absent, each get looks it
			// up again.
			if (mEntryInstances == null) mEntryInstances = (ArrayElement<RichMediaInstanceElement>)GetArrayElement<RichMediaInstanceElement>(am.bkj(1513021186), true, false, false, null);
			return mEntryInstances;
		}
		set {
			mEntryInstances = (ArrayElement<RichMediaInstanceElement>)SetArrayElement<RichMediaInstanceElement>(am.bkj(1513021186), true, false, false, null, value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		base.ClearCache();
		mEntryName = null;
		// Resetting both caches makes the next get reread Name and Instances from the dictionary.
		mEntryInstances = null;
	}
} //ae
} //ns
