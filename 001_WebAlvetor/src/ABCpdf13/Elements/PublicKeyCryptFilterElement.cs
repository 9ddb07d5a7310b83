/*
 * Extends the crypt filter dictionary type with the Recipients string array and the
 * EncryptMetadata flag, and checks that Type, when present, is CryptFilter. Recipients is
 * required: GetRequiredEntries lists it and Validate reports it when absent. The array wrapper is
 * created on first read, cached in mEntryRecipients and dropped by ClearCache. During validation
 * the wrapper borrows this element's ValidationContext while its items are read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class PublicKeyCryptFilterElement : CryptFilterElement
	{
		#region 'Constructors'
		public PublicKeyCryptFilterElement()
			: base()
		{
		}
		public PublicKeyCryptFilterElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignAtoms));
		}
		public PublicKeyCryptFilterElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignObject));
		}
		public PublicKeyCryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Recipients is appended after the base crypt filter's required entries.
			entries.AddRange(new string[] { "Recipients" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// The base class's version wins; Type, Recipients and EncryptMetadata fall back to PDF
			// 1.0 here.
			if (v != PDFVersion.NoVersion) return v;
			switch (entry)
			{
				case "Type": v = PDFVersion.PDF10; break;
				case "Recipients": v = PDFVersion.PDF10; break;
				case "EncryptMetadata": v = PDFVersion.PDF10; break;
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
				#region 'Type'
				validation.Start("Type");
				string str = EntryType;
				// Only the exact name CryptFilter passes; a missing Type is accepted.
				if (str != "CryptFilter" && str != null)
					validation.ReportIncorrectEntryValue(str);
				#endregion
				#region 'Recipients'
				validation.Start("Recipients");
				IList<string> elements = EntryRecipients;
				if (elements == null)
					validation.ReportMissingRequiredEntry();
				if (elements != null)
				{
					int sz = elements.Count;
					// The cast holds because EntryRecipients only returns the AtomicArrayElement
					// held in mEntryRecipients; the inner finally detaches the context even if
					// reading an item throws.
					try
					{
						((AtomicArrayElement<string>)elements).ValidationContext = ValidationContext;
						for (int i = 0; i < sz; i++)
						{
							// Each item is read by index while the array carries this element's
							// validation context.
							string val = elements[i];
						}
					}
					finally
					{
						((AtomicArrayElement<string>)elements).ValidationContext = null;
					}
				}
				#endregion
				#region 'EncryptMetadata'
				validation.Start("EncryptMetadata");
				System.Nullable<bool> val5 = EntryEncryptMetadata;
				#endregion
			}
			catch (Exception e)
			{
				// An exception from any read ends the checks and is recorded against this element
				// instead of propagating.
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
					mEntryRecipients = GetAtomicArrayElement<string>("Recipients", true, AtomicTypes.Strings);
				return mEntryRecipients;
			}
			// The current cached wrapper is passed to SetAtomicArrayElement, and whatever it
			// returns becomes the new cache.
			set { mEntryRecipients = SetAtomicArrayElement("Recipients", AtomicTypes.Strings, mEntryRecipients, value); }
		}
		public System.Nullable<bool> EntryEncryptMetadata
		{
			get { return GetBool("EncryptMetadata"); }
			set { SetBool("EncryptMetadata", value); }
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
