/*
 * Adds the Recipients string array and the integer P entry to the encryption dictionary type,
 * lists both as required and gives Recipients PDF 1.3. Validate reads every Recipients item while
 * the array shares this element's validation context, and it reports P when absent. The Recipients
 * wrapper is cached and cleared by ClearCache as in the crypt filter type, but here it is fetched
 * with false instead of true as the second argument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class PublicKeyEncryptionElement : EncryptionElement
	{
		#region 'Constructors'
		public PublicKeyEncryptionElement()
			: base()
		{
		}
		public PublicKeyEncryptionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignAtoms));
		}
		public PublicKeyEncryptionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignObject));
		}
		public PublicKeyEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region 'object'
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		#endregion
		#region 'Element'
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both entries are appended after the base encryption dictionary's required list.
			entries.AddRange(new string[] { "Recipients", "P" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// The base class's version wins; only Recipients and P are answered here.
			if (v != PDFVersion.NoVersion) return v;
			switch (entry)
			{
				case "Recipients": v = PDFVersion.PDF13; break;
				case "P": v = PDFVersion.PDF10; break;
			}
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs finally, so Finish follows Start(this) in every case.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				#region 'Recipients'
				validation.Start("Recipients");
				IList<string> elements = EntryRecipients;
				// A missing Recipients array only skips the item loop; the missing-entry report
				// below is made for P.
				if (elements != null)
				{
					int sz = elements.Count;
					// The cast holds because EntryRecipients returns the cached
					// AtomicArrayElement; finally detaches the context even if an item read
					// throws.
					try
					{
						((AtomicArrayElement<string>)elements).ValidationContext = ValidationContext;
						for (int i = 0; i < sz; i++)
						{
							string val = elements[i];
						}
					}
					finally
					{
						((AtomicArrayElement<string>)elements).ValidationContext = null;
					}
				}
				#endregion
				#region 'P'
				validation.Start("P");
				// Only a null P is reported; any integer value, including zero or a negative one,
				// passes.
				if(EntryP == null)
					validation.ReportMissingRequiredEntry();
				#endregion
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region 'dictionary'
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryRecipients = null;
		public IList<string> EntryRecipients
		{
			get {
				if (mEntryRecipients == null)
					mEntryRecipients = GetAtomicArrayElement<string>("Recipients", false, AtomicTypes.Strings);
				return mEntryRecipients;
			}
			set { mEntryRecipients = SetAtomicArrayElement("Recipients", AtomicTypes.Strings, mEntryRecipients, value); }
		}
		public System.Nullable<int> EntryP
		{
			get { return GetNum("P"); }
			set { SetNum("P", value); }
		}
		#endregion
		#region 'populate cache'
		public override void ClearCache()
		{
			base.ClearCache();
			// Forces the Recipients wrapper to be fetched again on the next read.
			mEntryRecipients = null;
		}

		#endregion
	}
}
