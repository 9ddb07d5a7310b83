namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Objects;

	/// <summary>
	/// Wraps an output profile dictionary whose entries all report PDF 2.0. Array entries are
	/// cached in fields on first read, so ClearCache must drop them whenever the underlying atoms
	/// may have changed.
	/// </summary>
	public class OutputProfilesElement : Element
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryColorantTable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryURLs;

        public OutputProfilesElement()
        {
        }

        public OutputProfilesElement(Atoms.Atom atom, IndirectObject host) : this()
        {
			// Assign fails for any atom that is not a dictionary, so this constructor throws
			// rather than leave an element bound to the wrong kind of object.
			if (!Assign(atom, host))
			{				
				throw new System.ArgumentException(am.bkj(1512992882));
			}
        }

        public OutputProfilesElement(IndirectObject obj) : this()
        {
			if (!Assign(obj))
			{
				throw new System.ArgumentException(am.bkj(1512992830));
			}
        }

        /// <summary>
        /// Only Indirect and Direct change the Indirect flag; any other option keeps whatever
        /// default the base class sets before Create runs.
        /// </summary>
        public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so Atom is already set when it is type-checked; a
			// non-dictionary atom makes the result false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<OutputProfilesElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These two keys are among the six that GetEntryVersion maps to PDF 2.0, so adding an
			// entry means changing both lists.
			entries.AddRange(new string[] {am.bkj(1513010805), am.bkj(1513019982)});
		}
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version known to the base class wins over the local table; unknown keys fall
            // through and return NotSet.
            if (ver != PDFVersion.NotSet) return ver;
			if (entry == am.bkj(1513010805))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513020053))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513020025))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513019982))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513019998))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513019948))
				return PDFVersion.PDF20;
            return ver;
        }
        public override void Validate(Validation validation)
        {
            try
            {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set before any entry is read so that getters can report problems;
				// the finally block clears it even when an entry throws.
				ValidationContext=validation;
				// (CheckSum) This entry, which is optional, shall specify a 16-byte checksum. This may be used by OutputIntent readers to identify multiple occurrences of an OutputIntent. How it is generated is not specified by this International Standard. {Required} (PDF 2.0)
				validation.Start(am.bkj(1513010805));
				// The value is read only to trigger any checks in the getter; the result is
				// discarded.
				_ = EntryCheckSum;
				// (ColorantTable) This entry, which is optional, shall specify zero or more colorant names. If this OutputProfile is used as a destination profile, colorant names should be taken from this entry. If absent, the ICC profile shall be used to determine the colorant names. {Optional, Non Standard Entry} (PDF 2.0)
				validation.Start(am.bkj(1513020053));
				IList<string> Value294 = EntryColorantTable;
				// The array's own context is set only while its items are read and reset in
				// finally, so a later read outside validation reports nothing. An absent array
				// skips the loop.
				if (Value294 != null) {									int Count295 = Value294.Count;					try	{						mEntryColorantTable.ValidationContext = ValidationContext;																		for (int Index295 = 0; Index295 < Count295; Index295++)						{							_ = Value294[Index295];						}					}					finally						{ mEntryColorantTable.ValidationContext = null; }				}				// (ICCVersion) A string specifying the minimum compatible version for reading this file. {Optional, Non Standard Entry} (PDF 2.0)
				validation.Start(am.bkj(1513020025));
				_ = EntryICCVersion;
				// (ProfileCS) A string specifying the processing color space used to generate an intermediate version for this output profile. Values include RGB, CMYK, Lab. {Required} (PDF 2.0)
				validation.Start(am.bkj(1513019982));
				_ = EntryProfileCS;
				// (ProfileName) The name of the output profile. {Optional, Non Standard Entry} (PDF 2.0)
				validation.Start(am.bkj(1513019998));
				_ = EntryProfileName;
				// (URLs) This entry, which is optional, shall specify an array of file specifications describing where the ICC profile file containing the output profile can be obtained. The first one of these that the reader supports is the preferred source of the profile. If ICCVersion is present, the array shall only contain files whose minimum ICC version matches this value. {Optional, Non Standard Entry} (PDF 2.0)
				validation.Start(am.bkj(1513019948));
				ArrayElement<FileSpecificationElement> Value300 = EntryURLs;
				// Each non-null file specification is validated recursively with the same
				// validation object; null items are skipped, not reported.
				if (Value300 != null) {									int Count301 = Value300.Count;					try	{						mEntryURLs.ValidationContext = ValidationContext;																		for (int Index301 = 0; Index301 < Count301; Index301++)						{							FileSpecificationElement Value302 = Value300[Index301];							if (Value302 != null) Value302.Validate(validation);						}					}					finally						{ mEntryURLs.ValidationContext = null; }				}			}
			catch (Exception E303)			{ validation.ReportException(this, E303); }			finally			{				ValidationContext=null;				validation.Finish(this);			}        }
		/// <summary>
		/// (CheckSum) This entry, which is optional, shall specify a 16-byte checksum.
		/// This may be used by OutputIntent readers to identify multiple occurrences of an
		/// OutputIntent. How it is generated is not specified by this International Standard.
		/// {Required} (PDF 2.0)
		/// </summary>
		public string EntryCheckSum
		{
			get { return GetString(am.bkj(1513010805)); } 
			set { SetString(am.bkj(1513010805), value); }
		}
		/// <summary>
		/// (ColorantTable) This entry, which is optional, shall specify zero or more colorant
		/// names. If this OutputProfile is used as a destination profile, colorant names
		/// should be taken from this entry. If absent, the ICC profile shall be used to
		/// determine the colorant names. {Optional, Non Standard Entry} (PDF 2.0)
		/// </summary>
		public IList<string> EntryColorantTable
		{
			// The first read caches the array, including null when the entry is absent, so a
			// missing entry is looked up again on each read until one exists.
			get { if (mEntryColorantTable == null) { mEntryColorantTable = GetAtomicArrayElement<string>(am.bkj(1513020053), false, AtomicTypes.Names);} return mEntryColorantTable; }
			// The setter stores whatever SetAtomicArrayElement returns, keeping the cache in step
			// with the written entry.
			set { mEntryColorantTable = SetAtomicArrayElement<string>(am.bkj(1513020053), AtomicTypes.Names, mEntryColorantTable, value); }
		}
		/// <summary>
		/// (ICCVersion) A string specifying the minimum compatible version for reading this
		/// file. {Optional, Non Standard Entry} (PDF 2.0)
		/// </summary>
		public string EntryICCVersion
		{
			get { return GetString(am.bkj(1513020025)); } 
			set { SetString(am.bkj(1513020025), value); }
		}
		/// <summary>
		/// (ProfileCS) A string specifying the processing color space used to generate an
		/// intermediate version for this output profile. Values include RGB, CMYK, Lab.
		/// {Required} (PDF 2.0)
		/// </summary>
		public string EntryProfileCS
		{
			get { return GetString(am.bkj(1513019982)); } 
			set { SetString(am.bkj(1513019982), value); }
		}
		/// <summary>
		/// (ProfileName) The name of the output profile. {Optional, Non Standard Entry} (PDF
		/// 2.0)
		/// </summary>
		public string EntryProfileName
		{
			get { return GetString(am.bkj(1513019998)); } 
			set { SetString(am.bkj(1513019998), value); }
		}
		/// <summary>
		/// (URLs) This entry, which is optional, shall specify an array of file specifications
		/// describing where the ICC profile file containing the output profile can be
		/// obtained. The first one of these that the reader supports is the preferred source
		/// of the profile. If ICCVersion is present, the array shall only contain files
		/// whose minimum ICC version matches this value. {Optional, Non Standard Entry} (PDF
		/// 2.0)
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryURLs
		{
			// The three false flags are passed identically in get and set; changing one without
			// the other would make a read and a write disagree on the array's form.
			get { if (mEntryURLs == null) { mEntryURLs = GetArrayElement<FileSpecificationElement>(am.bkj(1513019948), false, false, false, ElementFactories.FileSpecificationFactory);} return mEntryURLs; }
			set { mEntryURLs = SetArrayElement<FileSpecificationElement>(am.bkj(1513019948), false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
        public override void ClearCache()
        {
            base.ClearCache();
			// Without these resets a cached wrapper would keep pointing at the old array after the
			// dictionary is reloaded.
			mEntryColorantTable = null;
			mEntryURLs = null;
        }
	}
}
