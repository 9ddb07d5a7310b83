/*
 * Wraps a PDF dictionary with four keyed entries, which typed properties read and write straight
 * through to the dictionary with no caching. GetRequiredEntries, GetEntryVersion and Validate give
 * the validation framework the required keys, the version of each key, and per-entry checks.
 * Validate calls validation.Start with each key before checking that key.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class DeveloperExtensionsElement : Element {
	        public DeveloperExtensionsElement()
	            : base() {
	        }
	        public DeveloperExtensionsElement(Atom atom, IndirectObject host)
	            : this() {
	            if (!Assign(atom, host)) throw new ArgumentException((am.bkj(1512992882)));
	        }
	        public DeveloperExtensionsElement(IndirectObject obj)
	            : this() {
	            if (!Assign(obj)) throw new ArgumentException((am.bkj(1512992830)));
	        }
	        /// <summary>
	        /// Default leaves Indirect as the base set it; only Indirect or Direct overrides it.
	        /// The dictionary is then created in relation's host.
	        /// </summary>
	        public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Sets the atom and host for this Developer Extension.
		/// </summary>
		/// <param name="atom">Developer Extension atom.</param>
		/// <param name="host">The document the atom is attached to.</param>
		/// <returns>True if the Developer Extension was successfully created, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<DeveloperExtensionsElement>(this, this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The two required keys are the ones EntryBaseVersion and EntryExtensionLevel read,
			// and Validate reports each one when it is missing.
			entries.AddRange(new string[]{(am.bkj(1513012129)), (am.bkj(1513012151))});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// The base table wins whenever it knows the key. Only Unknown falls through to the
			// four keys below, and any other key stays Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			if (entry == (am.bkj(1512978064))) return PDFVersion.PDF10;
			if (entry == (am.bkj(1513012129))) return PDFVersion.PDF10;
			if (entry == (am.bkj(1513012151))) return PDFVersion.PDF10;
			if (entry == (am.bkj(1512992625))) return PDFVersion.PDF20;
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start((am.bkj(1512978064)));
				string EntryType = this.EntryType;
				// An absent type passes. Only a present value other than the single accepted
				// literal is reported.
				if (EntryType != (am.bkj(1513012120))) {
					if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
				}
				validation.Start((am.bkj(1513012129)));
				if (this.EntryBaseVersion == null) validation.ReportMissingRequiredEntry();
				validation.Start((am.bkj(1513012151)));
				if (this.EntryExtensionLevel == null) validation.ReportMissingRequiredEntry();
				validation.Start((am.bkj(1512992625)));
				string URL = this.EntryURL;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType {
			get {
				return GetName((am.bkj(1512978064)));
			}
			set {
				SetName((am.bkj(1512978064)), value);
			}
		}
		public string EntryBaseVersion {
			get {
				return GetName((am.bkj(1513012129)));
			}
			set {
				SetName((am.bkj(1513012129)), value);
			}
		}
		public int? EntryExtensionLevel {
			get {
				return GetNum((am.bkj(1513012151)));
			}
			set {
				SetNum((am.bkj(1513012151)), value);
			}
		}
		public string EntryURL {
			get {
				return GetString((am.bkj(1512992625)));
			}
			set {
				SetString((am.bkj(1512992625)), value);
			}
		}
		/// <summary>
		/// This class caches no entries, so only the base cache needs clearing.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
