/*
 * Wraps a stream object: an entry dictionary plus stream data reached through StreamElement. It
 * exposes the required integer EntryN, a cached alternate colour space and a cached numeric array
 * EntryRange. New instances default to indirect, and Create always builds a fresh StreamObject, so
 * Assign accepts only stream objects. GetEntryVersion looks at the base class, then the stream
 * element, then its own keys. Validate checks the stream, EntryN, the alternate space, the range
 * items and any metadata, which must be indirect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements;

public class ICCProfileStreamElement : Element {
	/// <summary>
	/// Cache behind EntryAlternate. Its lifetime is the same as the other caches: filled on get,
	/// replaced on set, cleared by ClearCache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement mEntryAlternate;

	/// <summary>
	/// Cache behind EntryRange. Validate sets and clears this field's ValidationContext directly,
	/// so it relies on the EntryRange getter having just filled the field.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryRange;

	public ICCProfileStreamElement() {
		// Indirect is the default here. The relation constructor can still force Direct, because
		// it sets the flag after this runs.
		Indirect = true;
	}

	public ICCProfileStreamElement(Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	public ICCProfileStreamElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	public ICCProfileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}

	protected override void Create(IndirectObject host) {
		// A new StreamObject is built in the host's Soup. This keeps Create consistent with
		// Assign, which rejects anything whose Object is not a StreamObject.
		Assign(new StreamObject(host.Soup));
	}

	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && Object is StreamObject;
	}

	public override object Clone() {
		return Clone(this, Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			am.bkj(1512993842),
		});
	}

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ev = base.GetEntryVersion(entry);
		if (ev != PDFVersion.PDFNone) return ev;
		// After the base class, the stream element's own version table is asked. Only then are
		// this dictionary's keys mapped: three to PDF10 and one to PDF14, with PDFNone for
		// anything else.
		var se = StreamElement;
		if (se != null) {
			ev = se.GetEntryVersion(entry);
			if (ev != PDFVersion.PDFNone) return ev;
		}
		if (entry == am.bkj(1512993842)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512976488)) return PDFVersion.PDF10;
		if (entry == am.bkj(1513007229)) return PDFVersion.PDF10;
		if (entry == am.bkj(1512990833)) return PDFVersion.PDF14;
		return ev;
	}

	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			var se = StreamElement;
			if (se != null) se.Validate(validation);
			else validation.ReportMissingRequiredEntry();
			validation.Start(am.bkj(1512993842));
			if (EntryN == null) validation.ReportMissingRequiredEntry();
			validation.Start(am.bkj(1512976488));
			var EntryAlternate_ = EntryAlternate;
			if (EntryAlternate_ != null) EntryAlternate_.Validate(validation);
			validation.Start(am.bkj(1513007229));
			var EntryRange_ = EntryRange;
			if (EntryRange_ != null) {
				int count = EntryRange_.Count;
				try {
					// Each item is read while the array carries this element's validation context.
					// The finally block clears that context even if a read throws.
					mEntryRange.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i) {
						var Range_i = EntryRange_[i];
					}
				}
				finally { mEntryRange.ValidationContext = null; }
			}
			validation.Start(am.bkj(1512990833));
			var EntryMetadata_ = EntryMetadata;
			if (EntryMetadata_ != null) {
				// Metadata without a Ref is reported as not indirect, and it is still validated
				// afterwards.
				if (EntryMetadata_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				EntryMetadata_.Validate(validation);
			}
		}
		catch (Exception exc) {
			validation.ReportException(this, exc);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	public StreamElement StreamElement => GetStreamElement();

	public int? EntryN {
		get => GetNum(am.bkj(1512993842));
		set => SetNum(am.bkj(1512993842), value);
	}

	public ColorSpaceElement EntryAlternate {
		get {
			mEntryAlternate ??= GetElement<ColorSpaceElement>(am.bkj(1512976488), factory: ElementFactories.ColorSpaceFactory);
			return mEntryAlternate;
		}
		set => mEntryAlternate = SetElement(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory, value);
	}

	public IList<double> EntryRange {
		get {
			mEntryRange ??= GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
			return mEntryRange;
		}
		set => mEntryRange = SetAtomicArrayElement<double>(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value);
	}

	public override void ClearCache() {
		base.ClearCache();
		mEntryAlternate = null;
		// Both caches are dropped together, so the next reads of EntryAlternate and EntryRange
		// come from the dictionary again.
		mEntryRange = null;
	}
}
