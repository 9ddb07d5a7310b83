/*
 * Wraps a media players dictionary with a Type name and three entries, MU, A and NU, each an array
 * of MediaPlayerInfoElement. Each array is fetched lazily with GetArrayElement and cached in a
 * field, and ClearCache drops the three caches after the base cache. Validate checks Type and then
 * handles each array the same way. It gives the array this element's ValidationContext, validates
 * each non-null item in index order, and clears the array's context in a finally block.
 * MediaPlayParametersElement reaches this type through its PL entry.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    public class MediaPlayersElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<MediaPlayerInfoElement> mEntryMU;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<MediaPlayerInfoElement> mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<MediaPlayerInfoElement> mEntryNU;

        public MediaPlayersElement() : base() { }

        /// <summary>
        /// An atom that Assign rejects, such as one that is not a DictAtom, throws
        /// ArgumentException.
        /// </summary>
        public MediaPlayersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPlayersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Default keeps the current Indirect flag, and the new dictionary is created in the host
        /// of relation.
        /// </summary>
        public MediaPlayersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Requires both a successful base assignment and a DictAtom.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone()
        {
            return Element.Clone<MediaPlayersElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // The base answer takes precedence. Otherwise Type, MU, A and NU map to PDF10 and any
            // other key gives None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            else if (entry == am.bkj(1512978064))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005663))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987307))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005652))
                version = PDFVersion.PDF10;
            return version;
		}

        public override void Validate(Validation validation)
        {
            try
            {
                // A false result leaves through the finally block, so Finish(this) still runs.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    String x = EntryType;
                    // A null Type is accepted, while a different present name is reported as
                    // incorrect.
                    if (x != am.bkj(1513012702))
                    {
                        if (x != null)
                            validation.ReportIncorrectEntryValue(x);
                    }
                }
                validation.Start(am.bkj(1513005663));
                {
                    ArrayElement<MediaPlayerInfoElement> x = EntryMU;
                    // x comes from EntryMU, whose getter stores its result in mEntryMU. So when x
                    // is non-null, the field used below refers to the same array.
                    if (x != null)
                    {
                        // Count is read once before the loop. For example, an array of 3 items
                        // visits positions 0, 1 and 2. An empty array runs no iterations but still
                        // has its context set and cleared.
                        int pos, count = x.Count;
                        try
                        {
                            // The array holds this element's context while its items are checked.
                            // The inner finally clears it even if an item throws, and the
                            // exception then reaches the outer catch, which skips the remaining
                            // arrays.
                            this.mEntryMU.ValidationContext = this.ValidationContext;
                            for (pos = 0; pos < count; pos++)
                            {
                                MediaPlayerInfoElement item = x[pos];
                                // Null items are skipped rather than reported.
                                item?.Validate(validation);
                            }
                        }
                        finally
                        {
                            // Cleared before the next array starts, so no array keeps a context it
                            // was given here.
                            this.mEntryMU.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512987307));
                {
                    // The A array follows the same pattern as MU, including the reliance on the
                    // getter having filled mEntryA.
                    ArrayElement<MediaPlayerInfoElement> x = EntryA;
                    if (x != null)
                    {
                        int pos, count = x.Count;
                        try
                        {
                            this.mEntryA.ValidationContext = this.ValidationContext;
                            for (pos = 0; pos < count; pos++)
                            {
                                MediaPlayerInfoElement item = x[pos];
                                item?.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryA.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1513005652));
                {
                    // The NU array follows the same pattern, using mEntryNU.
                    ArrayElement<MediaPlayerInfoElement> x = EntryNU;
                    if (x != null)
                    {
                        int pos, count = x.Count;
                        try
                        {
                            this.mEntryNU.ValidationContext = this.ValidationContext;
                            for (pos = 0; pos < count; pos++)
                            {
                                MediaPlayerInfoElement item = x[pos];
                                item?.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryNU.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from any array or item is reported against this element, not
                // against the item.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs after the inner finally blocks, so the arrays are already detached when
                // this element's own context is cleared.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public String EntryType
        {
            get
            {
                // Type goes through GetName and SetName on each access without caching.
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public ArrayElement<MediaPlayerInfoElement> EntryMU
        {
			get
            {
				// The getter and setter of each array pass the same three false flags and null
				// argument. A null result is not cached, so it is fetched again next time.
				if (mEntryMU == null)
                    mEntryMU = GetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005663), false, false, false, null);
				return mEntryMU;
            }
            set
			{
				// The cache takes the return value of SetArrayElement.
				mEntryMU = SetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005663), false, false, false, null, value);
            }
        }

        public ArrayElement<MediaPlayerInfoElement> EntryA
        {
			get
            {
				if (mEntryA == null)
                    mEntryA = GetArrayElement<MediaPlayerInfoElement>(am.bkj(1512987307), false, false, false, null);
				return mEntryA;
            }
            set
			{
				mEntryA = SetArrayElement<MediaPlayerInfoElement>(am.bkj(1512987307), false, false, false, null, value);
            }
        }

        public ArrayElement<MediaPlayerInfoElement> EntryNU
        {
			get
            {
				if (mEntryNU == null)
                    mEntryNU = GetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005652), false, false, false, null);
				return mEntryNU;
            }
            set
			{
				mEntryNU = SetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005652), false, false, false, null, value);
            }
        }

        public override void ClearCache()
		{
			// Clears the base cache first and then the three array caches, so each getter calls
			// GetArrayElement again.
			base.ClearCache();
            mEntryMU = null;
            mEntryA = null;
            mEntryNU = null;
        }

    }
}
