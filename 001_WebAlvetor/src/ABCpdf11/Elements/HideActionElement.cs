/*
 * Extends ActionElement with a required name EntryS, a required target EntryT and a boolean
 * EntryH. EntryT can hold a string, an array of elements or a single element, so its getter
 * resolves the raw atom and picks a wrapper to match. Its setter stores each kind through the
 * matching Set call. Validate checks EntryS against one allowed name and validates EntryT along
 * whichever shape it has. ClearCache drops the cached target so the next get picks the wrapper
 * again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements;

public class HideActionElement : ActionElement {
	/// <summary>
	/// Cache behind EntryT. It holds whichever wrapper the getter or setter last chose for the
	/// current shape of the value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryT;

	public HideActionElement() {
	}

	public HideActionElement(Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	public HideActionElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	public HideActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}

	public override object Clone() {
		return Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			am.bkj(1512988249),
			am.bkj(1512991442),
		});
	}

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ev = base.GetEntryVersion(entry);
		if (ev != PDFVersion.PDFNone) return ev;
		if (entry == am.bkj(1512988249)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512991442)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512991810)) return PDFVersion.PDF10;
		return ev;
	}

	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1512988249));
			var EntryS_ = EntryS;
			if (EntryS_ == null) validation.ReportMissingRequiredEntry();
			// A missing EntryS is reported once as missing; null skips the value check. Any
			// present value other than the one allowed name is reported as incorrect.
			if (EntryS_ != am.bkj(1512993232) && EntryS_ != null) validation.ReportIncorrectEntryValue(EntryS_);
			validation.Start(am.bkj(1512991442));
			var EntryT_ = EntryT;
			{
				if (EntryT_ != null && (EntryT_.Atom is StringAtom)) { var a = ((StringAtom)EntryT_.Atom).Text; }
				// For an array value, each non-null item is validated in order.
				if (EntryT_ != null && EntryT_.GetType().IsGenericType && (EntryT_.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))) {
					var e = (System.Collections.Generic.IList<Element>)EntryT_;
					if (e != null) {
						int index = 0; int count = e.Count;
						while (index < count) {
							var e1 = e[index];
							if (e1 != null) e1.Validate(validation);
							++index;
						}
					}
				}
				// Every non-null EntryT, array or not, is then validated as an element in its own
				// right. An array therefore gets both its items and itself validated.
				if (EntryT_ != null  && EntryT_ is Element) ((Element)EntryT_).Validate(validation);
			}
			validation.Start(am.bkj(1512991810));
			var EntryH_ = EntryH;
		}
		catch (Exception exc) {
			validation.ReportException(this, exc);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	public Element EntryT {
		get {
			if (mEntryT == null) {
				// The raw atom is resolved through Host to choose a wrapper. A string keeps a
				// plain Element over the unresolved atom, an array becomes an array of
				// autodetected elements, and anything else is read as an AnnotationElement. An
				// absent entry leaves the cache null, so later gets try again.
				var a = DictAtom[am.bkj(1512991442)];
				var s = Host.Resolve(a);
				if (s != null) {
					if (s is StringAtom) mEntryT = new Element(a, Host);
					else if (s is ArrayAtom) mEntryT = GetArrayElement<Element>(am.bkj(1512991442), true, isTypedArray: false, false, factory: ElementFactories.AutodetectFactory);
					else mEntryT = GetElement<AnnotationElement>(am.bkj(1512991442), true, factory: ElementFactories.AutodetectFactory);
				}
			}
			return mEntryT;
		}
		set {
			// The setter mirrors the getter's cases. A string atom, an ArrayElement<Element>, an
			// AnnotationElement and any other element each go through their own Set call. Null
			// goes through SetElement with no factory and no value, and the cache takes each
			// call's result.
			if (value != null && value.Atom is StringAtom) mEntryT = SetElement(am.bkj(1512991442), false, ElementFactories.AutodetectFactory, value);
			else if (value is ArrayElement<Element>) mEntryT = SetArrayElement(am.bkj(1512991442), true, isTypedArray: false, false, factory: ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			else if (value is AnnotationElement) mEntryT = SetElement(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value as AnnotationElement);
			else if (value != null) mEntryT = SetElement(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value);
			else mEntryT = SetElement<Element>(am.bkj(1512991442), false, null, null);
		}
	}

	public bool? EntryH {
		get => GetBool(am.bkj(1512991810));
		set => SetBool(am.bkj(1512991810), value);
	}

	public override void ClearCache() {
		base.ClearCache();
		// Clearing mEntryT makes the next get re-resolve the atom and choose the wrapper type
		// again.
		mEntryT = null;
	}
}
