using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Defines internal encryption dictionary. 
	/// </summary>
	public partial class StandardEncryptionElement : EncryptionElement
	{
		public StandardEncryptionElement() : base()
		{
		}
		public StandardEncryptionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Throws instead of leaving a half-built element when the atom cannot be bound to the
			// host.
			if (!Assign(atom, host)) throw new ArgumentException("could not construct Reader");
		}
		public StandardEncryptionElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("could not construct Reader");
		}
		public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base constructor set it; only the explicit options
			// override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// OE, UE and Perms are listed as required for every revision, although the entry
			// summaries say they apply only to R 5 and 6; Validate does not report them as
			// missing.
			entries.AddRange(new string[] { kEntryFilter, kEntryR, kEntryO, kEntryU, kEntryOE, kEntryUE, kEntryP, kEntryPerms });
		}
		public override PDFVersion GetEntryVersion(string entry) 
		{ 
			// Entries known to the base class keep the base version; only NoEntry falls through to
			// the switch, and an unknown name stays NoEntry.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v == PDFVersion.NoEntry)
			{
				switch (entry)
				{
					//1.7 (PDF 2.0)
					case kEntryOE: v = PDFVersion.PDF17Extension3; break;
					//1.7 (PDF 2.0)
					case kEntryUE: v = PDFVersion.PDF17Extension3; break;
					//1.7 (PDF 2.0)
					case kEntryPerms: v = PDFVersion.PDF17Extension3; break;

					//version 1
					//1.0 (PDF 1.0)
					case kEntryR: v = PDFVersion.PDF10; break;
					//1.0 (PDF 1.0)
					case kEntryO: v = PDFVersion.PDF10; break;
					//1.0 (PDF 1.0)
					case kEntryU: v = PDFVersion.PDF10; break;
					//1.0 (PDF 1.0)
					case kEntryP: v = PDFVersion.PDF10; break;
					//1.0 (PDF 1.0)
					case kEntryFilter: v = PDFVersion.PDF10; break;
					//1.4 (PDF 1.5)
					case kEntryEncryptMetadata: v = PDFVersion.PDF15; break;
				}
			}
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Every entry gets its own Start before it is read, so an exception from a getter
				// is reported against that entry; entries with no check (OE, UE, Perms,
				// EncryptMetadata) are still read for this reason.
				validation.Start(kEntryFilter);
				string filter = EntryFilter;
				// A missing Filter and a Filter other than Standard are reported as different
				// faults.
				if (filter == null) validation.ReportMissingRequiredEntry();
				else if (filter != "Standard") validation.ReportIncorrectEntryValue(filter);
				validation.Start(kEntryR);
				int? r = EntryR;
				// EntryR is null when the entry is absent, so absence is reported separately from
				// an out-of-range value.
				if (r == null) validation.ReportMissingRequiredEntry();
				else if (r.Value < 2 || r.Value > 6) validation.ReportIncorrectEntryValue(Convert.ToString(r));
				validation.Start(kEntryO);
				// O and U are only checked for presence; their length is not checked here.
				if (EntryO == null) validation.ReportMissingRequiredEntry();
				validation.Start(kEntryU);
				if (EntryU == null) validation.ReportMissingRequiredEntry();
				validation.Start(kEntryOE);
				string OE = EntryOE;
				validation.Start(kEntryUE);
				string UE = EntryUE;
				validation.Start(kEntryP);
				if (EntryP == null) validation.ReportMissingRequiredEntry();
				validation.Start(kEntryPerms);
				string Perms = EntryPerms;
				validation.Start(kEntryEncryptMetadata);
				bool? EncryptMetadata = EntryEncryptMetadata;
			}
			catch (Exception ex)
			{
				// Any exception from a getter is recorded against this element instead of
				// propagating, so validation of the rest of the document can carry on.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs even after an early return from Start, so the context is always cleared and
				// every Start(this) is paired with Finish(this).
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region Entries
		/// <summary>
		/// (Required) A number specifying which revision of the standard security handler shall be used to interpret this dictionary (see 7.6.3.3, "Standard security handler"). The value of this entry shall be one of 2,3,4,5 or 6.
		/// </summary>
		public int? EntryR
		{
			get { return GetNum(kEntryR); }
			set { SetNum(kEntryR, value); }
		}
		/// <summary>
		/// (Required) A 32-byte string—according to the algorithm described in 7.6.3.3, "Algorithm 3.2a: Computing an encryption key"—that shall be used in computing the encryption key and in determining whether a valid owner password was entered.
		/// </summary>
		public string EntryO
		{
			get { return GetString(kEntryO); }
			set { SetString(kEntryO, value); }
		}
		/// <summary>
		/// (Required) A 32-byte string—based on the user password—that is used in determining whether to prompt for a password and, if so, whether a valid user or owner password was entered (see 7.6.3.4, "Algorithm 6: Authenticating the user password").
		/// </summary>
		public string EntryU
		{
			get { return GetString(kEntryU); }
			set { SetString(kEntryU, value); }
		}
		/// <summary>
		/// (Required) A 32-byte string—according to the algorithm described in 7.6.3.4, "Algorithm 2.A: Retrieving the file encryption key from an encrypted document in order to decrypt it" (security handlers of revision 6) or 7.6.3.4, "Algorithm 8: Computing the encryption dictionary's OE (owner key) and UE (user key) values" (security handlers of revision 5)—that is used, in conjunction with the user password, to compute the encryption key. (See implementation notes 43 and 44 in Appendix H.)
		/// 
		/// This entry shall not be present when R is equal to 2, 3, or 4.
		/// </summary>
		public string EntryOE
		{
			get { return GetString(kEntryOE); }
			set { SetString(kEntryOE, value); }
		}
		/// <summary>
		/// (Required) A 32-byte string—according to the algorithm described in 7.6.3.4, "Algorithm 2.A: Retrieving the file encryption key from an encrypted document in order to decrypt it" (security handlers of revision 6) or 7.6.3.4, "Algorithm 8: Computing the encryption dictionary's OE (owner key) and UE (user key) values" (security handlers of revision 5)—that is used, in conjunction with the owner password, to compute the encryption key. (See implementation notes 43 and 44 in Appendix H.)
		/// 
		/// This entry shall not be present when R is equal to 2, 3, or 4.
		/// </summary>
		public string EntryUE
		{
			get { return GetString(kEntryUE); }
			set { SetString(kEntryUE, value); }
		}
		/// <summary>
		/// (Required) A set of flags specifying which operations shall be permitted when the document is opened with user access (see Table 22).
		/// </summary>
		public int? EntryP
		{
			get { return GetNum(kEntryP); }
			set { SetNum(kEntryP, value); }
		}
		/// <summary>
		/// (Required; shall be used only when R is 5 or 6) A 16-byte string—according to the algorithm described in 7.6.3.4, "Algorithm 2.A: Retrieving the file encryption key from an encrypted document in order to decrypt it" (security handlers of revision 6) or 7.6.3.4, "Algorithm 9: Computing the Perms value" (security handlers of revision 5)—that shall be encrypted with the document encryption key and that shall be used to validate the permissions (in particular, the meaning of the encryption key.P value). (See implementation notes 43 and 45 in Appendix H.)
		/// </summary>
		public string EntryPerms
		{
			get { return GetString(kEntryPerms); }
			set { SetString(kEntryPerms, value); }
		}
		/// <summary>
		/// (Optional; shall be used only when R is 5 or 6) A boolean that shall specify whether the document-level metadata stream shall be encrypted. Default value: true
		/// </summary>
		public bool? EntryEncryptMetadata
		{
			get { return GetBool(kEntryEncryptMetadata); }
			set { SetBool(kEntryEncryptMetadata, value); }
		}
		#endregion

		public override void ClearCache()
		{
			// Adds nothing to the base behaviour; the entries are read through the getters on
			// every access.
			base.ClearCache();
		}
	}
}
