/*
 * Wraps a dictionary atom with three name entries, of which EntrySubtype is the one listed as
 * required. Binding throws ArgumentException on a non-dictionary atom, and the relation
 * constructor creates a new object in that element's host. All three local keys report PDF20.
 * Validate checks the type name, reports a missing subtype and reads the version entry.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	public class EncryptedPayloadElement: Element {

		#region Constructors

		public EncryptedPayloadElement(): base() {}
		public EncryptedPayloadElement(Atom atom, IndirectObject host): 
			this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public EncryptedPayloadElement(IndirectObject obj):
			this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default):
			this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		#endregion Constructors

		#region Element Interface

		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<EncryptedPayloadElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Appends to the base list instead of replacing it, so the base's required keys are
			// kept.
			entries.AddRange(new string[] { am.bkj(1512964490)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF20;
			} else if (entry == am.bkj(1512964490)) {
				version = PDFVersion.PDF20;
			} else if (entry == am.bkj(1512991578)) {
				version = PDFVersion.PDF20;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					string type = EntryType;
					// Null passes; only a present name other than the allowed one is reported.
					if (type != am.bkj(1513011167) && type != null) {
						validation.ReportIncorrectEntryValue(type);
					}
				}
		
				validation.Start(am.bkj(1512964490));
				// This is the only absence reported, matching the single key added in
				// GetRequiredEntries.
				if (EntrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkj(1512991578));
				// The value is discarded. The read runs under this key's Start, so any exception
				// from it reaches the catch and is reported against this element.
				_ = EntryVersion;
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Element Interface

		#region Entries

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
	
		public string EntryVersion {
			get {
				return GetName(am.bkj(1512991578));
			}
			set {
				SetName(am.bkj(1512991578), value);
			}
		}

		#endregion Entries

		#region Cache

		public override void ClearCache() {
			// There are no cached fields here, so there is nothing to reset beyond the base.
			base.ClearCache();
		}

		#endregion Cache

	}
}
