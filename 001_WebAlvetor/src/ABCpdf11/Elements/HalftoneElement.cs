/*
 * Wraps a dictionary atom that exposes a type name and a required integer, EntryHalftoneType.
 * Constructors bind an existing dictionary or create one in a related element's host, and throw
 * ArgumentException when binding fails. Validate accepts only one value for EntryType when it is
 * present, and reports a missing EntryHalftoneType. Both keys version as PDF10 once the base class
 * has no answer.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements;

public class HalftoneElement : Element {
	public HalftoneElement() {
	}

	public HalftoneElement(Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	public HalftoneElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	public HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			am.bkj(1513009504),
		});
	}

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ev = base.GetEntryVersion(entry);
		if (ev != PDFVersion.PDFNone) return ev;
		if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
		if (entry == am.bkj(1513009504)) return PDFVersion.PDF10;
		return ev;
	}

	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1512978064));
			var EntryType_ = EntryType;
			// EntryType may be absent. Only a present value that differs from the single expected
			// name is reported.
			if (EntryType_ != am.bkj(1513008755) && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);
			validation.Start(am.bkj(1513009504));
			// EntryHalftoneType is the one required entry, matching GetRequiredEntries. Its
			// absence is reported, but a number that is present is not range-checked.
			if (EntryHalftoneType == null) validation.ReportMissingRequiredEntry();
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

	public int? EntryHalftoneType {
		get => GetNum(am.bkj(1513009504));
		set => SetNum(am.bkj(1513009504), value);
	}

	/// <summary>
	/// This class has no cached fields, so clearing the cache only defers to the base class.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
	}
}
