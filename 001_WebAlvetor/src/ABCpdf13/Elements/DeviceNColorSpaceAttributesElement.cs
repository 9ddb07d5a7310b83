/*
 * Wraps a PDF dictionary that holds one name entry and three nested entries: a dictionary of
 * colour spaces, a DeviceNProcessElement and a DeviceNMixingHintsElement. The nested entries are
 * built on first read through GetDictElement or GetElement and cached in the three fields. Setters
 * store the result that SetDictElement or SetElement returns, and ClearCache drops all three
 * caches so later reads rebuild them from the dictionary. Validate walks the entries in a fixed
 * order, starting each key before checking it and passing the same Validation into each nested
 * element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class DeviceNColorSpaceAttributesElement : Element {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorants;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNProcessElement mEntryProcess;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints;

					    public DeviceNColorSpaceAttributesElement()
					        : base() {
					    }
					    public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host)
					        : this() {
					        if (!Assign(atom, host)) throw new ArgumentException((am.bkj(1512992882)));
					    }
					    public DeviceNColorSpaceAttributesElement(IndirectObject obj)
					        : this() {
					        if (!Assign(obj)) throw new ArgumentException((am.bkj(1512992830)));
					    }
					    public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Sets the atom and host for this DeviceN Color Space Attributes.
		/// </summary>
		/// <param name="atom">DeviceN Color Space Attributes atom.</param>
		/// <param name="host">The document the atom is attached to.</param>
		/// <returns>True if the DeviceN Color Space Attributes was successfully created, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<DeviceNColorSpaceAttributesElement>(this, this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The keys read by EntryColorants and EntryProcess are the two listed as required.
			entries.AddRange(new string[]{(am.bkj(1513012070)), (am.bkj(1513012086))});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// Keys the base knows keep the base's version. Of the rest, the subtype, process and
			// mixing hints keys map to PDF16, the colorants key maps to PDF10, and anything else
			// stays Unknown.
			if (version != PDFVersion.Unknown) return version;
			if (entry == (am.bkj(1512964490))) return PDFVersion.PDF16;
			if (entry == (am.bkj(1513012070))) return PDFVersion.PDF10;
			if (entry == (am.bkj(1513012086))) return PDFVersion.PDF16;
			if (entry == (am.bkj(1513012032))) return PDFVersion.PDF16;
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start((am.bkj(1512964490)));
				string EntrySubtype = this.EntrySubtype;
				// The subtype may be absent or either of two accepted literals. Any other present
				// value is reported.
				if (EntrySubtype != (am.bkj(1512979336)) && EntrySubtype != (am.bkj(1513012054))) {
					if (EntrySubtype != null) validation.ReportIncorrectEntryValue(EntrySubtype);
				}
				validation.Start((am.bkj(1513012070)));
				var EntryColorants = this.EntryColorants;
				if (EntryColorants != null) {
					// Each non-null value in the dictionary is validated in turn. A null value is
					// skipped with no report.
					foreach (var kv in EntryColorants) {
						if (kv.Value != null) {
							kv.Value.Validate(validation);
						}
					}
				}
				validation.Start((am.bkj(1513012086)));
				var EntryProcess = this.EntryProcess;
				// Process and mixing hints are validated only when present. Their absence produces
				// no report here.
				if (EntryProcess != null) {
					EntryProcess.Validate(validation);
				}
				validation.Start((am.bkj(1513012032)));
				var EntryMixingHints = this.EntryMixingHints;
				if (EntryMixingHints != null) {
					EntryMixingHints.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntrySubtype {
			get {
				return GetName((am.bkj(1512964490)));
			}
			set {
				SetName((am.bkj(1512964490)), value);
			}
		}
		public DictElement<ColorSpaceElement> EntryColorants {
			get {
				if (mEntryColorants == null) {
					// Built once through ColorSpaceFactory and reused until ClearCache runs or the
					// setter replaces it.
					mEntryColorants = GetDictElement<ColorSpaceElement>((am.bkj(1513012070)), false, ElementFactories.ColorSpaceFactory);
				}
				return mEntryColorants;
			}
			set {
				mEntryColorants = SetDictElement<ColorSpaceElement>((am.bkj(1513012070)), false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		public DeviceNProcessElement EntryProcess {
			get {
				if (mEntryProcess == null) {
					mEntryProcess = GetElement<DeviceNProcessElement>((am.bkj(1513012086)), false);
				}
				return mEntryProcess;
			}
			set {
				mEntryProcess = SetElement<DeviceNProcessElement>((am.bkj(1513012086)), false, value);
			}
		}
		public DeviceNMixingHintsElement EntryMixingHints {
			get {
				if (mEntryMixingHints == null) {
					mEntryMixingHints = GetElement<DeviceNMixingHintsElement>((am.bkj(1513012032)), false);
				}
				return mEntryMixingHints;
			}
			set {
				mEntryMixingHints = SetElement<DeviceNMixingHintsElement>((am.bkj(1513012032)), false, value);
			}
		}
		/// <summary>
		/// Resetting the caches makes the next getter call read the dictionary again instead of
		/// returning elements built from earlier contents.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryColorants = null;
			mEntryProcess = null;
			mEntryMixingHints = null;
		}
	}
}
