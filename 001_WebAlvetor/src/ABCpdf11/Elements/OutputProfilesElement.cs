/*
 * Wraps a PDF dictionary element and exposes its entries as typed properties that read and write
 * through the base Element accessors. The two array entries, EntryColorantTable and EntryURLs, are
 * built on first read and kept in fields until ClearCache drops them. Validate walks every entry
 * under its own named step and recurses into each file specification in EntryURLs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class OutputProfilesElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryColorantTable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryURLs;
		public OutputProfilesElement() : base() { }
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, for instance when the atom is not
		/// a DictAtom.
		/// </summary>
		public OutputProfilesElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public OutputProfilesElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		/// <summary>
		/// CreationOptions.Default leaves Indirect at its base value, and the new dictionary is
		/// created in the same host as relation.
		/// </summary>
		public OutputProfilesElement(Element relation,CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		// Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<OutputProfilesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends the keys used by EntryCheckSum and EntryProfileCS after whatever the base
			// class already requires.
			entries.AddRange(new string[] {
				am.bkj(1513010805),
				am.bkj(1513019982)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion;
			// A nonzero version from the base wins. Otherwise each key this class knows maps to
			// PDF10, and an unknown key returns the zero the base gave.
			if ((entryVersion = base.GetEntryVersion(entry)) != 0)
			{
				return entryVersion;
			}
			if (entry == am.bkj(1513010805))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513020053))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513020025))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019982))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019998))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019948))
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, which clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513010805));
				// The value is discarded, because the read itself is the check. It happens while
				// ValidationContext is set, and any exception lands in the catch below.
				_ = EntryCheckSum;
				validation.Start(am.bkj(1513020053));
				IList<string> entryColorantTable;
				if ((entryColorantTable = EntryColorantTable)!=null) {
					int entryColorantTable_len = entryColorantTable.Count;
					try {
						// The array carries the context only while its items are read, and the
						// finally block resets it even if a read throws.
						mEntryColorantTable.ValidationContext = ValidationContext;
						for (var i = 0; i < entryColorantTable_len; ++i) { var item = entryColorantTable[i]; }
					} finally {
						mEntryColorantTable.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513020025));
				_ = EntryICCVersion;
				validation.Start(am.bkj(1513019982));
				_ = EntryProfileCS;
				validation.Start(am.bkj(1513019998));
				_ = EntryProfileName;
				validation.Start(am.bkj(1513019948));
				ArrayElement<FileSpecificationElement> entryURLs;
				if ((entryURLs = EntryURLs)!=null) {
					int entryURLs_len = entryURLs.Count;
					try {
						mEntryURLs.ValidationContext = ValidationContext;
						for (var i = 0; i < entryURLs_len; ++i) {
							var item = entryURLs[i];
							// Null items are skipped, and each present file specification
							// validates itself against the same validation object.
							if (item != null) item.Validate(validation);
						}
					} finally {
						mEntryURLs.ValidationContext = null;
					}
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Properties
		public string EntryCheckSum { get { return GetString(am.bkj(1513010805)); } set { SetString(am.bkj(1513010805), value); } }
		/// <summary>
		/// The getter builds the wrapper once and then reuses it. The setter writes the list as
		/// names and caches the wrapper that SetAtomicArrayElement returns.
		/// </summary>
		public IList<string> EntryColorantTable { get { if (mEntryColorantTable == null) { mEntryColorantTable = GetAtomicArrayElement<string>(am.bkj(1513020053), false, AtomicTypes.Names); } return mEntryColorantTable; } set { mEntryColorantTable = SetAtomicArrayElement(am.bkj(1513020053), AtomicTypes.Names, mEntryColorantTable, value); } }
		public string EntryICCVersion { get { return GetString(am.bkj(1513020025)); } set { SetString(am.bkj(1513020025), value); } }
		public string EntryProfileCS { get { return GetString(am.bkj(1513019982)); } set { SetString(am.bkj(1513019982), value); } }
		public string EntryProfileName { get { return GetString(am.bkj(1513019998)); } set { SetString(am.bkj(1513019998), value); } }
		public ArrayElement<FileSpecificationElement> EntryURLs { get { if (mEntryURLs == null) { mEntryURLs = GetArrayElement<FileSpecificationElement>(am.bkj(1513019948), false, false, false, ElementFactories.FileSpecificationFactory); } return mEntryURLs; } set { mEntryURLs = SetArrayElement<FileSpecificationElement>(am.bkj(1513019948), false, false, false, ElementFactories.FileSpecificationFactory, value); } }
		// Cache Mgmt
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both cached wrappers forces the next property read to rebuild them from the
			// current dictionary.
			mEntryColorantTable = null;
			mEntryURLs = null;
		}

		// STATICS: Fields
		private static class FactoryCache
		{
			public static Factory Instance;
		}
	}
}
