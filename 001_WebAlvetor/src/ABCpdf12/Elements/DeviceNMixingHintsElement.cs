/*
 * Wraps a mixing hints dictionary holding solidities, a printing order list of names and dot gain
 * data. Solidities and dot gain are generic elements and the printing order is a names-only atomic
 * array. All three are cached after the first read and cleared together by ClearCache. Validate
 * visits the three entries in turn, reports a missing printing order, and validates whichever of
 * the other two are present.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class DeviceNMixingHintsElement : Element {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySolidities;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryPrintingOrder;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDotGain;
		public DeviceNMixingHintsElement() { }
		public DeviceNMixingHintsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public DeviceNMixingHintsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
		public override object Clone() { return Element.Clone(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the printing order key is required, and the other two are optional.
			entries.AddRange(new string[] { am.bkj(1513011987) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			// Each of the three keys is marked as available from PDF 1.0, and unknown keys keep
			// None.
			if (entry == am.bkj(1513011431)) v = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011987)) v = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011444)) v = PDFVersion.PDF10;
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513011431));
				Element solidities = EntrySolidities;
				if (solidities != null) solidities.Validate(validation);
				validation.Start(am.bkj(1513011987));
				IList<string> printorder = EntryPrintingOrder;
				if (printorder == null) validation.ReportMissingRequiredEntry();
				if (printorder != null) {
					int printorder_count = printorder.Count;
					try {
						// The cached field is used here because the EntryPrintingOrder read just
						// above has filled it. The list holds this element's context only while
						// its items are read, and the finally clears it even if a read throws.
						mEntryPrintingOrder.ValidationContext = ValidationContext;
						for (int i = 0; i < printorder_count; i++) { string printorder_item = printorder[i]; }
					}
					finally { mEntryPrintingOrder.ValidationContext = null; }
				}
				validation.Start(am.bkj(1513011444));
				Element gain = EntryDotGain;
				if (gain != null) gain.Validate(validation);
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public Element EntrySolidities {
			get {
				if (mEntrySolidities == null) mEntrySolidities = GetElement<Element>(am.bkj(1513011431), false, null);
				return mEntrySolidities;
			}
			set { mEntrySolidities = SetElement<Element>(am.bkj(1513011431), false, null, value); }
		}
		public IList<string> EntryPrintingOrder {
			get {
				// Items are read as names, and the wrapper is built once and reused until
				// ClearCache.
				if (mEntryPrintingOrder == null) mEntryPrintingOrder = GetAtomicArrayElement<string>(am.bkj(1513011987), false, AtomicTypes.Names);
				return mEntryPrintingOrder;
			}
			// The setter receives the cached list together with the new value, and whatever it
			// returns replaces the cache.
			set { mEntryPrintingOrder = SetAtomicArrayElement<string>(am.bkj(1513011987), AtomicTypes.Names, mEntryPrintingOrder, value); }
		}
		public Element EntryDotGain {
			get {
				if (mEntryDotGain == null) mEntryDotGain = GetElement<Element>(am.bkj(1513011444), false, null);
				return mEntryDotGain;
			}
			set { mEntryDotGain = SetElement<Element>(am.bkj(1513011444), false, null, value); }
		}
		public override void ClearCache() { base.ClearCache(); mEntrySolidities = null; mEntryPrintingOrder = null; mEntryDotGain = null; }
	}
}
