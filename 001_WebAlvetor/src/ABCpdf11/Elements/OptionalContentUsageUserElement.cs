/*
 * Wraps a dictionary that describes a user by a Type name and a Name array of strings, both
 * required. Name is exposed as an IList<string> backed by a cached array wrapper in mEntryName,
 * built on first read and dropped by ClearCache. Validate checks Type against IND, ORG and TTL. It
 * then reads every Name item while the array wrapper shares this element's validation context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{

	public class OptionalContentUsageUserElement : Element
	{
		public OptionalContentUsageUserElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsageUserElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsageUserElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsageUserElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the parameterless constructor set it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		public override object Clone() { return Clone<OptionalContentUsageUserElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type and Name are both appended as required, after whatever the base added.
			entries.AddRange(new string[] { PDFName.TYPE, PDFName.NAME });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != default(PDFVersion))
			{
				return (version);
			}
			// Type and Name map to PDF10 when the base gives no version. Other keys get the
			// default.
			if (entry == PDFName.TYPE)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.NAME)
			{
				version = PDFVersion.PDF10;
			}
			return (version);
		}

		/// <summary>
		/// Cached wrapper for the Name array. Null means not yet read or cleared, so the next
		/// EntryName get rebuilds it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryName;
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				// Type
				validation.Start(PDFName.TYPE);
				var entryType = EntryType;
				if (entryType == null) validation.ReportMissingRequiredEntry();
				// A null Type has already been reported missing and is skipped here. Only a
				// present value outside IND, ORG and TTL is reported.
				if (entryType != PDFName.IND && entryType != PDFName.ORG && entryType != PDFName.TTL && entryType != null) validation.ReportIncorrectEntryValue(entryType);

				// NAME
				validation.Start(PDFName.NAME);
				var entryName = EntryName;
				if (entryName == null) validation.ReportMissingRequiredEntry();
				// Reading EntryName above filled mEntryName through its getter, so the wrapper is
				// non-null inside this branch.
				if (entryName != null)
				{
					var i_entryName = entryName.Count;
					try
					{
						// Lends the array wrapper this context while its items are read. The
						// finally clears it even if an item read throws.
						mEntryName.ValidationContext = ValidationContext;
						for (int counter = 0; counter < i_entryName; counter++)
						{
							// Each item is read only for the effect of reading it, and the value
							// is discarded. An empty array runs no iterations.
							var dummy = entryName[counter];
						}
					}
					finally
					{
						mEntryName.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get
			{
				return (GetName(PDFName.TYPE));
			}
			set
			{
				SetName(PDFName.TYPE, value);
			}
		}
		public IList<string> EntryName
		{
			get
			{
				// Built once and cached. Later gets return the same wrapper until ClearCache or
				// the setter replaces it.
				if (mEntryName == null) mEntryName = GetAtomicArrayElement<string>(PDFName.NAME, true, AtomicTypes.Strings);
				return (mEntryName);
			}
			set
			{
				// The old wrapper is passed in, and whatever SetAtomicArrayElement returns becomes
				// the new cache.
				mEntryName = SetAtomicArrayElement<string>(PDFName.NAME, AtomicTypes.Strings, mEntryName, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropped after the base clears, so the next EntryName read rebuilds the wrapper from
			// the dictionary.
			mEntryName = null;
		}
		
	}
}
