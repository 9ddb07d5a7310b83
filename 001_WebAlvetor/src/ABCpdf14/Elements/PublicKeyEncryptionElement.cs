/*
 * Wraps a public-key encryption dictionary on top of the general encryption wrapper, exposing a
 * cached Recipients string array and an integer P entry. GetRequiredEntries and GetEntryVersion
 * extend the base results with these two keys. Validate checks them after the base checks.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	///		Public-key encryption dictionary.
	/// </summary>
	public class PublicKeyEncryptionElement : EncryptionElement {

		#region Fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryRecipients;
		#endregion

		public PublicKeyEncryptionElement() {}

		public PublicKeyEncryptionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}

		public PublicKeyEncryptionElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates an empty dictionary in the relation's host; Indirect changes only for exactly
		/// Indirect or Direct.
		/// </summary>
		public PublicKeyEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == (CreationOptions.Indirect)) Indirect = true;
			if (options == (CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		#region Methods
		override public Object Clone() {
			return Clone<PublicKeyEncryptionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1513019773), am.bkj(1512964928) });
		}

		/// <summary>
		/// Base versions win. Otherwise the Recipients key needs PDF13, the P key needs PDF10, and
		/// other keys stay at (PDFVersion)0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retValue = base.GetEntryVersion(entry);
			if (retValue != (PDFVersion)0) return retValue;
			if (entry == am.bkj(1513019773))
				retValue = PDFVersion.PDF13;
			else if (entry == am.bkj(1512964928))
				retValue = PDFVersion.PDF10;
			return retValue;
		}

		/// <summary>
		///		Check document and warn if alterations are required for PDF compliance.
		/// </summary>
		#pragma warning disable 197
		override public void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513019773));
				IList<string> recipients = EntryRecipients;
				// A null Recipients array skips the item loop without a report; below, only a
				// missing P is reported.
				if (recipients != null) {
					int recipientsCount = recipients.Count;
					try {
						// Items are read under this validation context, which the finally clears
						// even if a read throws.
						mEntryRecipients.ValidationContext = ValidationContext;
						for (int i = 0; i < recipientsCount; i++) {
							string tempRecipients = recipients[i];
						}
					} finally {
						mEntryRecipients.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512964928));
				int? p = EntryP;
				// Only absence is checked here; any integer value of P passes.
				if (p == null) validation.ReportMissingRequiredEntry();
				return;
			} catch (System.Exception ex) {
				validation.ReportException(this, ex); return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#pragma warning restore 197
		#endregion

		#region Entries
		/// <summary>
		///		Entry with a value of Recipients.
		/// </summary>
		public IList<string> EntryRecipients {
			get {
				// Built once over the Recipients key as a string array and kept until ClearCache.
				if (mEntryRecipients == null) mEntryRecipients = GetAtomicArrayElement<string>(am.bkj(1513019773), false, AtomicTypes.Strings);
				return mEntryRecipients;
			}
			set { mEntryRecipients = SetAtomicArrayElement(am.bkj(1513019773), AtomicTypes.Strings, mEntryRecipients, value); }
		}

		/// <summary>
		///		Entry with a value of P.
		/// </summary>
		public int? EntryP {
			get { return GetNum(am.bkj(1512964928)); }
			set { SetNum(am.bkj(1512964928), value); }
		}
		#endregion

		#region Caching
		override public void ClearCache() {
			base.ClearCache();
			// Dropping the cached array makes the next EntryRecipients read rebuild it from the
			// dictionary.
			mEntryRecipients = null;
		}
		#endregion
	}
}
