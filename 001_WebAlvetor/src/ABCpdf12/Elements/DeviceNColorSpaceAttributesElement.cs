/*
 * Wraps the attributes dictionary of a DeviceN color space, holding a subtype name, a dictionary
 * of colorant color spaces, a process element and a mixing hints element. The three child elements
 * are built on first read, cached in fields, and replaced by whatever the setter returns.
 * ClearCache empties all three so later reads rebuild them from the dictionary. Validate walks the
 * entries in a fixed order, starting each one on the validation object and passing the validation
 * down to every child it finds.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class DeviceNColorSpaceAttributesElement : Element {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorants;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DeviceNProcessElement mEntryProcess;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints;
		public DeviceNColorSpaceAttributesElement() { }
		public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public DeviceNColorSpaceAttributesElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
		public override object Clone() { return Element.Clone(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Two keys are required, and GetEntryVersion gives the second of them a PDF 1.6
			// minimum.
			entries.AddRange(new string[] { am.bkj(1513012070), am.bkj(1513012086) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			// Keys the base does not version fall through to this list, and unknown keys keep
			// None.
			if (entry == am.bkj(1512964490)) v = PDFVersion.PDF16;
			else if (entry == am.bkj(1513012070)) v = PDFVersion.PDF10;
			else if (entry == am.bkj(1513012086)) v = PDFVersion.PDF16;
			else if (entry == am.bkj(1513012032)) v = PDFVersion.PDF16;
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Two subtype names are accepted and a missing subtype passes. Any other value is
				// reported as incorrect.
				if (subtype != am.bkj(1512979336) && subtype != am.bkj(1513012054) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
				validation.Start(am.bkj(1513012070));
				DictElement<ColorSpaceElement> colorants = EntryColorants;
				// Null colorant values are skipped, so a null entry does not stop validation of
				// the remaining colorants.
				if (colorants != null) foreach (KeyValuePair<string, ColorSpaceElement> colorant in colorants) if (colorant.Value != null) colorant.Value.Validate(validation);
				validation.Start(am.bkj(1513012086));
				DeviceNProcessElement process = EntryProcess;
				if (process != null) process.Validate(validation);
				validation.Start(am.bkj(1513012032));
				DeviceNMixingHintsElement hints = EntryMixingHints;
				if (hints != null) hints.Validate(validation);
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				// Finish runs on every path, including when Start refused the element and the
				// method returned early.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntrySubtype { get { return GetName(am.bkj(1512964490)); } set { SetName(am.bkj(1512964490), value); } }
		public DictElement<ColorSpaceElement> EntryColorants {
			get {
				if (mEntryColorants == null) mEntryColorants = GetDictElement<ColorSpaceElement>(am.bkj(1513012070), false, ElementFactories.ColorSpaceFactory);
				return mEntryColorants;
			}
			set { mEntryColorants = SetDictElement<ColorSpaceElement>(am.bkj(1513012070), false, ElementFactories.ColorSpaceFactory, value); }
		}
		public DeviceNProcessElement EntryProcess {
			get {
				if (mEntryProcess == null) mEntryProcess = GetElement<DeviceNProcessElement>(am.bkj(1513012086), false, null);
				return mEntryProcess;
			}
			set { mEntryProcess = SetElement<DeviceNProcessElement>(am.bkj(1513012086), false, null, value); }
		}
		public DeviceNMixingHintsElement EntryMixingHints {
			get {
				if (mEntryMixingHints == null) mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(am.bkj(1513012032), false, null);
				return mEntryMixingHints;
			}
			set { mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(am.bkj(1513012032), false, null, value); }
		}
		public override void ClearCache() { base.ClearCache(); mEntryColorants = null; mEntryProcess = null; mEntryMixingHints = null; }
	}
}
