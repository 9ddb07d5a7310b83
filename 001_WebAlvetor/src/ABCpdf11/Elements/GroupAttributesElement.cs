/*
 * Wraps a dictionary atom and gives typed access to five entries: two names, a colour-space
 * element and two optional booleans. Constructors either bind an existing atom or object,
 * rejecting anything that is not a dictionary, or create a new one in a related element's host.
 * GetEntryVersion lets the base class answer first and then maps this class's own keys. Validate
 * checks the name values and the required EntryS, and hands EntryCS to its own Validate. The
 * colour-space wrapper is cached until ClearCache runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements;

public class GroupAttributesElement : Element {
	/// <summary>
	/// Cache behind EntryCS. The getter fills it, the setter replaces it with what SetElement
	/// returns, and ClearCache resets it so the next get reads the dictionary again.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement mEntryCS;

	public GroupAttributesElement() {
	}

	public GroupAttributesElement(Atom atom, IndirectObject host) : this() {
		// The base Assign must succeed and must also leave a dictionary atom; otherwise the
		// constructor throws instead of returning an element with no usable content.
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	public GroupAttributesElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	public GroupAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Only the Indirect and Direct options change the flag. Default leaves it as the base
		// class set it, and the flag is in place before Create(relation.Host) runs.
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

	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			am.bkj(1512988249),
		});
	}

	public override PDFVersion GetEntryVersion(string entry) {
		// The base class is asked first. Only when it returns PDFNone are this class's keys
		// checked, and each of them maps to PDF10. An unknown key falls through and returns
		// PDFNone.
		PDFVersion ev = base.GetEntryVersion(entry);
		if (ev != PDFVersion.PDFNone) return ev;
		if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512988249)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512966154)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512993850)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512981740)) return PDFVersion.PDF10;
		return ev;
	}

	public override void Validate(Validation validation) {
		try {
			// If Start declines this element, the method returns at once. The finally block still
			// clears ValidationContext and calls Finish, so this Start is always paired with a
			// Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1512978064));
			var EntryType_ = EntryType;
			if (EntryType_ != am.bkj(1513012268) && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);
			validation.Start(am.bkj(1512988249));
			var EntryS_ = EntryS;
			// A missing EntryS is reported only as missing. The next check skips null, so the same
			// absence is not also reported as a wrong value.
			if (EntryS_ == null) validation.ReportMissingRequiredEntry();
			if (EntryS_ != am.bkj(1513009223) && EntryS_ != null) validation.ReportIncorrectEntryValue(EntryS_);
			validation.Start(am.bkj(1512966154));
			if (EntryCS != null) EntryCS.Validate(validation);
			validation.Start(am.bkj(1512993850));
			var EntryI_ = EntryI;
			validation.Start(am.bkj(1512981740));
			var EntryK_ = EntryK;
		}
		catch (Exception exc) {
			validation.ReportException(this, exc);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	public string EntryType {
		get => GetName(am.bkj(1512978064));
		set => SetName(am.bkj(1512978064), value);
	}

	public string EntryS {
		get => GetName(am.bkj(1512988249));
		set => SetName(am.bkj(1512988249), value);
	}

	public ColorSpaceElement EntryCS {
		get {
			// Because of ??=, an absent entry leaves the cache null, so every get repeats the
			// lookup until a value exists.
			mEntryCS ??= GetElement<ColorSpaceElement>(am.bkj(1512966154), factory: ElementFactories.ColorSpaceFactory);
			return mEntryCS;
		}
		set => mEntryCS = SetElement(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory, value);
	}

	public bool? EntryI {
		get => GetBool(am.bkj(1512993850));
		set => SetBool(am.bkj(1512993850), value);
	}

	public bool? EntryK {
		get => GetBool(am.bkj(1512981740));
		set => SetBool(am.bkj(1512981740), value);
	}

	public override void ClearCache() {
		base.ClearCache();
		mEntryCS = null;
	}
}
