/*
 * Wraps an encryption dictionary in the object model, with typed accessors for its revision,
 * password, permission and metadata entries. Instances are bound to an existing atom or indirect
 * object, or created fresh beside another element. GetRequiredEntries and GetEntryVersion add this
 * type's keys after whatever the base class reports. Validate walks the entries in a fixed order,
 * calling validation.Start with each key and reporting missing or incorrect values against that
 * key.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#nullable disable

namespace WebAlvetor.ABCpdf14.Elements {
	public class StandardEncryptionElement : EncryptionElement {
		public StandardEncryptionElement() {
		}
		/// <summary>
		/// Assign failing throws, so a constructed instance is always bound to the given atom and
		/// host.
		/// </summary>
		public StandardEncryptionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public StandardEncryptionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Only Indirect or Direct change the Indirect flag; Default keeps whatever the
		/// parameterless constructor left. Create then places the new dictionary on the same host
		/// as relation.
		/// </summary>
		public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// The clone keeps this element's current Indirect setting.
		/// </summary>
		public override object Clone() { return Element.Clone<StandardEncryptionElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Base entries come first, then eight keys; the key behind EntryEncryptMetadata is not
			// added here, though Validate does visit it.
			entries.AddRange(new string[] { am.bkj(1513010856), am.bkj(1512987189), am.bkj(1512994265), am.bkj(1512994349), am.bkj(1513017542), am.bkj(1513017567), am.bkj(1512964928), am.bkj(1512990936) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// A base answer wins; only None falls through to this type's keys.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}
			// Keys matched by no case leave version at None, while "R", "O", "U" and "P" give
			// PDF10.
			switch (entry) {
				case var _ when entry == am.bkj(1513010856):
					version = PDFVersion.PDF10;
					break;
				case "R":
					version = PDFVersion.PDF10;
					break;
				case "O":
					version = PDFVersion.PDF10;
					break;
				case "U":
					version = PDFVersion.PDF10;
					break;
				case var _ when entry == am.bkj(1513017542):
					version = PDFVersion.PDF17Extension3;
					break;
				case var _ when entry == am.bkj(1513017567):
					version = PDFVersion.PDF17Extension3;
					break;
				case "P":
					version = PDFVersion.PDF10;
					break;
				case var _ when entry == am.bkj(1512990936):
					version = PDFVersion.PDF17Extension3;
					break;
				case var _ when entry == am.bkj(1513019714):
					version = PDFVersion.PDF15;
					break;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			// The finally block still clears the context and calls Finish when Start returns false
			// and the method returns early.
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513010856));
				string Filter = EntryFilter;
				if (Filter == null) {
					validation.ReportMissingRequiredEntry();
				}
				// A null filter is excluded here, so a missing filter is reported once, as
				// missing, not also as incorrect.
				if (Filter != am.bkj(1513017556) && Filter != null) {
					validation.ReportIncorrectEntryValue(Filter);
				}
				validation.Start(am.bkj(1512987189));
				int? R = EntryR;
				if (R == null) {
					validation.ReportMissingRequiredEntry();
				}
				// The revision must lie between 2 and 6 inclusive; a value outside that range is
				// reported as incorrect, while a missing value is reported only as missing.
				if (R != null && (R < 2 || 6 < R)) {
					validation.ReportIncorrectEntryValue(R.ToString());
				}
				validation.Start(am.bkj(1512994265));
				if (EntryO == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512994349));
				if (EntryU == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513017542));
				// OE, UE, Perms and EncryptMetadata are only read; any exception their getters
				// throw lands in the catch and is reported against this element.
				string OE = EntryOE;
				validation.Start(am.bkj(1513017567));
				string UE = EntryUE;
				validation.Start(am.bkj(1512964928));
				if (EntryP == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512990936));
				string Perms = EntryPerms;
				validation.Start(am.bkj(1513019714));
				bool? EncryptMetadata = EntryEncryptMetadata;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				// Cleared so the context does not outlive this validation pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Each accessor reads and writes the same key that Validate checks; R and P go through
		/// GetNum, the strings through GetString.
		/// </summary>
		public int? EntryR { get { return GetNum(am.bkj(1512987189)); } set { SetNum(am.bkj(1512987189), value); } }
		public string EntryO { get { return GetString(am.bkj(1512994265)); } set { SetString(am.bkj(1512994265), value); } }
		public string EntryU { get { return GetString(am.bkj(1512994349)); } set { SetString(am.bkj(1512994349), value); } }
		public string EntryOE { get { return GetString(am.bkj(1513017542)); } set { SetString(am.bkj(1513017542), value); } }
		public string EntryUE { get { return GetString(am.bkj(1513017567)); } set { SetString(am.bkj(1513017567), value); } }
		public int? EntryP { get { return GetNum(am.bkj(1512964928)); } set { SetNum(am.bkj(1512964928), value); } }
		public string EntryPerms { get { return GetString(am.bkj(1512990936)); } set { SetString(am.bkj(1512990936), value); } }
		public bool? EntryEncryptMetadata { get { return GetBool(am.bkj(1513019714)); } set { SetBool(am.bkj(1513019714), value); } }
		/// <summary>
		/// No state of its own to drop, so this defers wholly to the base.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
