/*
 * Wraps the root dictionary of a document outline, with typed access to its type name, its first
 * and last items, and its item count. The first and last items are OutlineItemElement wrappers
 * cached in fields on first read and dropped by ClearCache. New instances default to indirect
 * objects because every other constructor chains to the parameterless one, which sets Indirect to
 * true. Validate checks the type name and reports first or last items that are not indirect. It
 * then validates each item recursively with the same Validation object and reads the count.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;
    using WebAlvetor.ABCpdf13.Objects;  

    public class OutlineElement : Element
    {
		/// <summary>
		/// Cached first item. It is null until EntryFirst resolves it and is reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst;
		/// <summary>
		/// Cached last item. It is null until EntryLast resolves it and is reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast;

        public OutlineElement() : base()
		{
			// Every other constructor runs this first, so only CreationOptions.Direct in the
			// relation constructor turns indirectness off before Create.
			Indirect = true;
		}

        /// <summary>
        /// Throws ArgumentException when Assign fails, which includes any atom that is not a
        /// DictAtom.
        /// </summary>
        public OutlineElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OutlineElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// relation must not be null. Default keeps the true value set by the parameterless
        /// constructor.
        /// </summary>
        public OutlineElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<OutlineElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The three keys added here are the ones read by EntryFirst, EntryLast and EntryCount.
			// The type key is not added.
			entries.AddRange(new string[]
			{
				am.bkj(1513006861),
				am.bkj(1513006394),
				am.bkj(1513006385)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}
			// The type key is mapped to PDF10 even though GetRequiredEntries does not list it.
			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1513006861)
				|| entry == am.bkj(1513006394)
				|| entry == am.bkj(1513006385))
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// Accepts one name or absence; any other present name is reported as incorrect.
				if (entryType != am.bkj(1512990871) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1513006861));
				OutlineItemElement entryFirst = EntryFirst;
				if (entryFirst != null)
				{
					// An item with a null Ref is reported as not being an indirect object, but its
					// own validation still runs.
					if (entryFirst.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					// The item is validated with the same Validation object, so its reports are
					// collected together with this element's.
					entryFirst.Validate(validation);
				}
				validation.Start(am.bkj(1513006394));
				OutlineItemElement entryLast = EntryLast;
				if (entryLast != null)
				{
					if (entryLast.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryLast.Validate(validation);
				}
				validation.Start(am.bkj(1513006385));
				// Read only so GetNum runs under the context; the number is not checked against
				// the items.
				_ = EntryCount;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Reset in finally so the context never outlives this call, even if an item's
				// validation throws.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public OutlineItemElement EntryFirst
        {
            get
            {
                if (mEntryFirst == null)
                {
                    // A null result leaves the field null, so a missing entry is looked up again
                    // on the next read.
                    mEntryFirst = GetElement<OutlineItemElement>(am.bkj(1513006861), true, null);
                }
                return mEntryFirst;
            }
            set
            {
                // Stores whatever SetElement returns, so the cache and the dictionary stay in
                // step.
                mEntryFirst = SetElement<OutlineItemElement>(am.bkj(1513006861), true, null, value);
            }
        }

        public OutlineItemElement EntryLast
        {
            get
            {
                if (mEntryLast == null)
                {
                    mEntryLast = GetElement<OutlineItemElement>(am.bkj(1513006394), true, null);
                }
                return mEntryLast;
            }
            set
            {
                mEntryLast = SetElement<OutlineItemElement>(am.bkj(1513006394), true, null, value);
            }
        }

        public int? EntryCount
        {
            get
            {
                return GetNum(am.bkj(1513006385));
            }
            set
            {
                SetNum(am.bkj(1513006385), value);
            }
        }

		/// <summary>
		/// Clears cached Element references.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both item caches are dropped after the base clears its own, so the next read fetches
			// fresh wrappers.
			mEntryFirst = null;
			mEntryLast = null;
		}
	}
}
