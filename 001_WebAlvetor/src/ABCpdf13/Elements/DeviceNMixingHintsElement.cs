/*
 * Wraps a PDF dictionary with three entries: two read as plain Element, and a printing order read
 * as a list of names. Each getter reads its key once and caches the result in its field. Setters
 * store what SetElement or SetAtomicArrayElement return, and ClearCache resets all three. Validate
 * checks the entries in a fixed order, requires the printing order, and validates the other two
 * only when present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class DeviceNMixingHintsElement : Element {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySolidities;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryPrintingOrder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDotGain;

					    public DeviceNMixingHintsElement()
					        : base() {
					    }
					    public DeviceNMixingHintsElement(Atom atom, IndirectObject host)
					        : this() {
					        if (!Assign(atom, host)) throw new ArgumentException((am.bkj(1512992882)));
					    }
					    public DeviceNMixingHintsElement(IndirectObject obj)
					        : this() {
					        if (!Assign(obj)) throw new ArgumentException((am.bkj(1512992830)));
					    }
					    public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default)
					        : this() {
					        if (options == CreationOptions.Indirect) {
					            Indirect = true;
					        }
					        if (options == CreationOptions.Direct) {
					            Indirect = false;
					        }
					        Create(relation.Host);
					    }

	
		/// <summary>
		/// Sets the atom and host for this DeviceN Mixing Hints.
		/// </summary>
		/// <param name="atom">DeviceN Mixing Hints atom.</param>
		/// <param name="host">The document the atom is attached to.</param>
		/// <returns>True if the DeviceN Mixing Hints was successfully created, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<DeviceNMixingHintsElement>(this, this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The printing order is the only entry reported as required, and Validate reports it
			// when it is absent.
			entries.AddRange(new string[]{(am.bkj(1513011987))});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			// These three keys map to PDF10 once the base reports Unknown. Any other key stays
			// Unknown.
			if (entry == (am.bkj(1513011431))) return PDFVersion.PDF10;
			if (entry == (am.bkj(1513011987))) return PDFVersion.PDF10;
			if (entry == (am.bkj(1513011444))) return PDFVersion.PDF10;
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start((am.bkj(1513011431)));
				var EntrySolidities = this.EntrySolidities;
				if (EntrySolidities != null) {
					EntrySolidities.Validate(validation);
				}
				validation.Start((am.bkj(1513011987)));
				IList<string> EntryPrintingOrder = this.EntryPrintingOrder;
				// A missing printing order is reported, and the item loop below is skipped.
				if (EntryPrintingOrder == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (EntryPrintingOrder != null) {
					int n = EntryPrintingOrder.Count;
					try {
						// The field can be used directly because the getter call above has already
						// filled mEntryPrintingOrder, so it is non-null in this branch. Each item
						// is then read while the list carries this element's validation context.
						mEntryPrintingOrder.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++) {
							var a = EntryPrintingOrder[i];
						}
					}
					finally {
						// Cleared in finally, so an exception while reading an item does not leave
						// the list holding this validation.
						mEntryPrintingOrder.ValidationContext = null;
					}
				}
				validation.Start((am.bkj(1513011444)));
				var EntryDotGain = this.EntryDotGain;
				if (EntryDotGain != null) {
					EntryDotGain.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public Element EntrySolidities {
			get {
				if (mEntrySolidities == null) {
					mEntrySolidities = GetElement<Element>((am.bkj(1513011431)), false);
				}
				return mEntrySolidities;
			}
			set {
				mEntrySolidities = SetElement<Element>((am.bkj(1513011431)), false, value);
			}
		}
		public IList<string> EntryPrintingOrder {
			get {
				if (mEntryPrintingOrder == null) {
					// Read as an array of names and cached until ClearCache runs or the setter
					// replaces it.
					mEntryPrintingOrder = GetAtomicArrayElement<string>((am.bkj(1513011987)), false, AtomicTypes.Names);
				}
				return mEntryPrintingOrder;
			}
			set {
				// The current cache is passed in alongside the new value, and the list
				// SetAtomicArrayElement returns becomes the new cache.
				mEntryPrintingOrder = SetAtomicArrayElement<string>((am.bkj(1513011987)), AtomicTypes.Names, mEntryPrintingOrder, value);
			}
		}
		public Element EntryDotGain {
			get {
				if (mEntryDotGain == null) {
					mEntryDotGain = GetElement<Element>((am.bkj(1513011444)), false);
				}
				return mEntryDotGain;
			}
			set {
				mEntryDotGain = SetElement<Element>((am.bkj(1513011444)), false, value);
			}
		}
		/// <summary>
		/// Resetting all three fields makes each getter read its key from the dictionary again on
		/// the next access.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntrySolidities = null;
			mEntryPrintingOrder = null;
			mEntryDotGain = null;
		}
	}
}
