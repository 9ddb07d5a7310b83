/*
 * Wraps a dictionary that holds a subtype name, a required file asset and optional parameters,
 * with one property per key, and checks the whole during a validation pass. Constructors attach
 * the wrapper to an existing atom or object, or create a new dictionary in another element's host.
 * Assign rejects anything that is not a dictionary. EntryParams and EntryAsset cache their child
 * elements in fields until ClearCache runs. Validate walks the type, subtype, params and asset
 * keys in that order and recurses into the children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{

	public class RichMediaInstanceElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		/// <summary>
		/// Filled on first read by EntryParams. While the key is absent it stays null, so every
		/// later read looks the key up again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaParamsElement mEntryParams;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryAsset;

		public RichMediaInstanceElement()
		{
			// New instances start indirect. The relation constructor keeps this unless
			// CreationOptions.Direct is passed.
			Indirect = true;
		}

		public RichMediaInstanceElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
			return;
		}

		public RichMediaInstanceElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
			return;
		}

		public RichMediaInstanceElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so the indirect flag set by this()
			// stays. relation must not be null, because its Host is read.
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

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Both conditions must hold, so an atom that is not a dictionary makes the atom
			// constructor throw ArgumentException.
			return base.Assign(atom, host) && ((Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom) != false);
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<WebAlvetor.ABCpdf11.Elements.RichMediaInstanceElement>(this, Indirect);
		}

		// For internal ABCpdf use only
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The two keys appended after the base list are the ones read by EntrySubtype and
			// EntryAsset, which Validate reports when missing.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				StringTable.Get(1512964490),
				StringTable.Get(1513020578)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A non-zero base version wins. Otherwise the four keys read by this class's
			// properties give PDF17Extension3, and any other key returns the base's zero value.
			if (version != 0)
			{
				return version;
			}
			if (!(entry == StringTable.Get(1512978064)))
			{
				if (entry != StringTable.Get(1512964490))
				{
					if (entry != StringTable.Get(1513011805))
					{
						if (entry != StringTable.Get(1513020578))
						{
							return version;
						}
						version = PDFVersion.PDF17Extension3;
						return version;
					}
					version = PDFVersion.PDF17Extension3;
					return version;
				}
				version = PDFVersion.PDF17Extension3;
				return version;
			}
			version = PDFVersion.PDF17Extension3;
			return version;
		}

		public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
		{
			FileSpecificationElement entryAsset;

			try
			{
				// If Start returns false nothing is checked, but the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				// An absent type passes. Only a present value other than the single allowed name
				// is reported.
				if ((entryType != StringTable.Get(1513012599)) && (entryType != null))
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(StringTable.Get(1512964490));
				string entrySubtype = EntrySubtype;
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// Null is excluded because it was already reported as missing above, so an absent
				// subtype gives one report, not two. A present value must match one of four names.
				if ((entrySubtype != StringTable.Get(1512998092)) && (entrySubtype != StringTable.Get(1513021202)) && (entrySubtype != StringTable.Get(1512993207)) && (entrySubtype != StringTable.Get(1513020654)) && (entrySubtype != null))
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
				validation.Start(StringTable.Get(1513011805));
				RichMediaParamsElement entryParams = EntryParams;
				if ((entryParams != null))
				{
					entryParams.Validate(validation);
				}
				validation.Start(StringTable.Get(1513020578));
				entryAsset = EntryAsset;
				if (entryAsset == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if ((entryAsset != null))
				{
					// An asset with no Ref is reported through the context set above, then still
					// validated.
					if ((entryAsset.Ref == null) && (ValidationContext != null))
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryAsset.Validate(validation);
				}
				return;
			}
			catch (System.Exception e)
			{
				// Any exception from a getter or a child check is recorded against this element
				// instead of propagating.
				validation.ReportException(this, e);
				return;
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
				return GetName(StringTable.Get(1512978064));
			}
			set
			{
				SetName(StringTable.Get(1512978064), value);
			}
		}

		public string EntrySubtype
		{
			get
			{
				return GetName(StringTable.Get(1512964490));
			}
			set
			{
				SetName(StringTable.Get(1512964490), value);
			}
		}

		public RichMediaParamsElement EntryParams
		{
			get
			{
				if ((mEntryParams == null))
				{
					mEntryParams = GetElement<RichMediaParamsElement>(StringTable.Get(1513011805), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null);
				}
				return mEntryParams;
			}
			set
			{
				mEntryParams = SetElement<RichMediaParamsElement>(StringTable.Get(1513011805), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null, value);
			}
		}

		public FileSpecificationElement EntryAsset
		{
			get
			{
				if ((mEntryAsset == null))
				{
					mEntryAsset = GetElement<FileSpecificationElement>(StringTable.Get(1513020578), true, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAsset;
			}
			set
			{
				// The cache takes whatever SetElement returns, so the next read sees the stored
				// element.
				mEntryAsset = SetElement<FileSpecificationElement>(StringTable.Get(1513020578), true, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both cached children makes the next read of each property rebuild it from
			// the dictionary.
			mEntryParams = null;
			mEntryAsset = null;
		}
	}
}
