/*
 * Wraps a dictionary with a required name-valued type and a required array of text strings,
 * exposing the array as an IList<string> cached in mEntryName. EntryName builds that list on first
 * read and reuses it until ClearCache runs or the setter replaces it. Validate checks that the
 * type is present and is one of three accepted names, and it reports a missing array. It then
 * reads every array element while the cached list carries the validation context, so element-level
 * problems reach the same Validation object.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;
    using WebAlvetor.ABCpdf13.Objects;   

    public class OptionalContentUsageUserElement : Element
    {
		/// <summary>
		/// Cached wrapper for the array entry. A null value means it has not been read yet or was
		/// cleared, and EntryName refills it on demand.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryName;

        public OptionalContentUsageUserElement() : base()
		{
		}

        /// <summary>
        /// Throws ArgumentException when Assign fails, which includes any atom that is not a
        /// DictAtom.
        /// </summary>
        public OptionalContentUsageUserElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsageUserElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));	
			}
		}

        /// <summary>
        /// relation must not be null. Default keeps the Indirect value set by the base constructor.
        /// </summary>
        public OptionalContentUsageUserElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<OptionalContentUsageUserElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both the type key and the array key are appended after the base class's required
			// keys.
			entries.AddRange(new string[]
			{
				am.bkj(1512978064),
				am.bkj(1512998614)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}	
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512998614))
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
				// A missing type is reported here only; the null term below prevents a second,
				// incorrect-value report.
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}	

				if (entryType != am.bkj(1513006436) 
                    && entryType != am.bkj(1513006450) 
                    && entryType != am.bkj(1513006408) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1512998614));
				// Reading EntryName fills mEntryName, so when entryName is non-null, mEntryName is
				// that same object and can take the context below.
				IList<string> entryName = EntryName;
				if (entryName == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryName != null)
				{
					// Count is taken once. For an array of three strings the loop reads indexes 0,
					// 1 and 2.
					int count = entryName.Count;
					try
					{
						// The context is set on the cached list before the element reads and
						// removed in the inner finally, even if an element read throws.
						mEntryName.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Each element is read only for whatever checks the indexer makes
							// under the context; the value is discarded.
							_ = entryName[i];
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
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public IList<string> EntryName
        {
            get
            {
                // On the first read the array is fetched, and later reads return the same cached
                // list.
                if (mEntryName == null)
                {
                    mEntryName = GetAtomicArrayElement<string>(am.bkj(1512998614), true, AtomicTypes.Strings);
                }	
                return mEntryName;
            }
            set
            {
                // The cache becomes whatever SetAtomicArrayElement returns, and that call also
                // receives the old cached list along with the new value.
                mEntryName = SetAtomicArrayElement<string>(am.bkj(1512998614), AtomicTypes.Strings, mEntryName, value);
            }
        }

		/// <summary>
		/// Clears cached Element references.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cache makes the next EntryName read fetch the array again from the
			// dictionary.
			mEntryName = null;
		}
	}
}
