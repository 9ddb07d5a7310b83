/*
 * Wraps a collection sort dictionary whose S entry is a required array of names and whose optional
 * A entry is an array of booleans. Both arrays are exposed as lists through AtomicArrayElement
 * wrappers that are created on first read and cached in mEntryS and mEntryA. ClearCache drops
 * these wrappers so the next read rebuilds them from the dictionary. Validate checks Type, reports
 * S as missing when its list is null, and reads every item of each list while the wrapper carries
 * the current validation context.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using mq=WebAlvetor.ABCpdf12.Atoms;
using nm=WebAlvetor.ABCpdf12.Operations;
using om=WebAlvetor.ABCpdf12.Internal;
using my=WebAlvetor.ABCpdf12.Encryption.Core;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encryption;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for PDF dictionary valued element S. You are not expected to
    /// instantiate this class yourself.
    /// </summary>
	public class CollectionSortElement : Element
	{
        /// <summary>
        /// Cached wrapper for the S name array, created on the first read of EntryS or replaced by
        /// its setter; null means it has not been loaded yet.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryA;
		public CollectionSortElement() {}
        public CollectionSortElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSort dictionary");
            }
        }
        public CollectionSortElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSort dictionary");
            }
        }
		public CollectionSortElement(Element relation,
			CreationOptions options = CreationOptions.Default)
			: this()
		{
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
		}
		#region Overrides
		public override bool Assign(mq.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is mq.DictAtom;
		}
        public override object Clone()
        {
			return Clone<CollectionSortElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S is added to the entries the base class already requires; Validate reports it as
            // missing when EntryS returns null.
            entries.AddRange(new string[] { "S" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // When the base class gives no version, all three entries fall back to PDF 1.0.
            if (version != default(PDFVersion)) { return version; }
            if (entry == "Type") { version = PDFVersion.PDF10; }
            if (entry == "S") { version = PDFVersion.PDF10; }
            if (entry == "A") { version = PDFVersion.PDF10; }
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                switch (EntryType)
                {
                default: validation.ReportIncorrectEntryValue(EntryType); break;
                case null:
                case "CollectionSort":
                    break;
                }
                validation.Start("S");
                IList<string> vals = EntryS;
                // Only a null list counts as missing; an empty S array passes, and its loop runs
                // zero times.
                if (vals == null) { validation.ReportMissingRequiredEntry(); }
                if (vals != null)
                {
                    int countvals = vals.Count;
                    try
                    {
                        // The wrapper's context is set only for the loop and reset in finally, so
                        // a read that throws does not leave the wrapper holding this validation
                        // run.
                        mEntryS.ValidationContext = ValidationContext;
                        // Each item is read and cast so the indexer runs on every element under
                        // the validation context; the values themselves are discarded.
                        for (int i = 0; i < countvals; i++) { string val = (string)vals[i]; }
                    }
                    finally { mEntryS.ValidationContext = null; }
                }
                validation.Start("A");
                IList<bool> bits = EntryA;
                // A is optional, so a null list is skipped without any report.
                if (bits != null)
                {
                    int countbits = bits.Count;
                    try
                    {
                        mEntryA.ValidationContext = ValidationContext;
                        for (int i = 0; i < countbits; i++) { bool bit = (bool)bits[i]; }
                    }
                    finally { mEntryA.ValidationContext = null; }
                }
            }
            catch (Exception x) { validation.ReportException(this, x); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
		#endregion
		#region Utility Methods
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        public IList<string> EntryS
        {
            get
            {
                // The true argument is passed to GetAtomicArrayElement for both S and A; the
                // result is cached until ClearCache runs or the setter replaces it.
                if (mEntryS == null)
                {
                    mEntryS = GetAtomicArrayElement<string>("S", true, AtomicTypes.Names);
                }
                return mEntryS;
            }
            // The setter passes the current cached wrapper to SetAtomicArrayElement and caches
            // whatever wrapper it returns.
            set { mEntryS = SetAtomicArrayElement<string>("S", AtomicTypes.Names, mEntryS, value); }
        }
        public IList<bool> EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    mEntryA = GetAtomicArrayElement<bool>("A", true, AtomicTypes.Booleans);
                }
                return mEntryA;
            }
            set { mEntryA = SetAtomicArrayElement<bool>("A", AtomicTypes.Booleans, mEntryA, value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
			// Clearing the cached wrappers after the base clear forces EntryS and EntryA to
			// rebuild from the dictionary on their next access.
			mEntryS = null;
			mEntryA = null;
        }
		#endregion
	}
}
