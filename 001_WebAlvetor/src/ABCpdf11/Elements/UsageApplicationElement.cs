namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// PDF usage application.
    /// </summary>
    public class UsageApplicationElement : Element
    {
        #region Object Model

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public UsageApplicationElement() : base() { }

        /// <summary>
        /// Instantiates the object from an atom (primarily used for internal purposes).
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
        public UsageApplicationElement(Atom atom, IndirectObject host) : this()
        {
            // Construction throws when the atom is not a dictionary or cannot be bound.
            if (!this.Assign(atom, host)) { throw new ArgumentException(StringTable.Get(1512992882)); }
        }

        /// <summary>
        /// Instantiates the object from an indirect dictionary in a given document.
        /// </summary>
        /// <param name="obj">indirect dictionary object</param>
        public UsageApplicationElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(StringTable.Get(1512992830)); }
        }

        /// <summary>
        /// Instantiates the object in a given document.
        /// </summary>
        /// <param name="relation">object with host document information</param>
        public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the base Indirect value, while Indirect and Direct force it.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Assigns object to an atom.
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
		/// <returns>assign success</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only a dictionary atom is accepted, so every successfully built instance wraps a
            // dictionary.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Creates an unbound copy of the object.
        /// </summary>
        /// <returns>clone</returns>
        public override object Clone()
        {
            // The unbound copy keeps the current Indirect setting.
            return Element.Clone<UsageApplicationElement>(this, this.Indirect);
        }

        #endregion

        #region Entries

        internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first. The event entry and the category entry are the ones this
			// type requires.
			base.GetRequiredEntries(entries);

			entries.AddRange(new[] {
				StringTable.Get(1512998501),
				StringTable.Get(1513006981),
			});
		}

		/// <summary>
        /// Use this to override mapping from entry names to required version of PDF.
        /// </summary>
        /// <param name="entry">entry name</param>
        /// <returns>version</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            // The base mapping wins. Only names it does not know are looked up below.
            if (rc != PDFVersion.None) return rc;

            if (entry == StringTable.Get(1512998501)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1513006201)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1513006981)) return PDFVersion.PDF10;

            // rc is None for names unknown at both levels.
            return rc;
        }

        /// <summary>
        /// Validation.
        /// </summary>
        /// <param name="validation">validation context</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false result means the element was already validated or is recursive. The
                // finally block still runs Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(StringTable.Get(1512998501));
                string eventName = this.EntryEvent;
                if (eventName == null) validation.ReportMissingRequiredEntry();
                // The event must be one of three allowed names. A null event has already been
                // reported as missing, so null is excluded to avoid a second report.
                if (eventName != StringTable.Get(1512991901)
                    && eventName != StringTable.Get(1513006551)
                    && eventName != StringTable.Get(1513006576)
                    && eventName != null)
                {
                    validation.ReportIncorrectEntryValue(eventName);
                }
                validation.Start(StringTable.Get(1513006201));
                // This getter fills mEntryOCGs, which the try block dereferences whenever groups
                // is non-null.
                ArrayElement<OptionalContentGroupElement> groups = this.EntryOCGs;
                if(groups != null)
                {
                    int count = groups.Count;
                    try
                    {
                        // Groups validate under this context only while the loop runs, and the
                        // finally block resets it even on failure.
                        this.mEntryOCGs.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            OptionalContentGroupElement group = groups[i];
                            // Null items are skipped without a report.
                            if(group != null)
                            {
                                group.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryOCGs.ValidationContext = null;
                    }
                }

                validation.Start(StringTable.Get(1513006981));
                IList<string> categories = this.EntryCategory;
                // A missing category array is reported, but validation still continues to the next
                // check.
                if(categories == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(categories != null)
                {
                    int count = categories.Count;
                    try
                    {
                        // The getter has filled mEntryCategory at this point, so it is non-null
                        // whenever categories is non-null.
                        this.mEntryCategory.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            // Each item is read only so that conversion errors surface under this
                            // entry and reach the catch block.
                            _ = categories[i];
                        }
                    }
                    finally
                    {
                        this.mEntryCategory.ValidationContext = null;
                    }
                }
            }
            catch(Exception ex)
            {
                // The exception is reported, not rethrown, so sibling elements still get
                // validated.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Event (active in apps) to which this usage application should be applied.
        /// </summary>
        public string EntryEvent {
            get { return this.GetName(StringTable.Get(1512998501)); }
            set { this.SetName(StringTable.Get(1512998501), value); }
        }

        /// <summary>
        /// Array of OCG or OCMD dictionaries to which this usage application should be applied.
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs {
            // The array is fetched once and cached until ClearCache. It is built with a null
            // factory.
            get { if(this.mEntryOCGs == null) this.mEntryOCGs = this.GetArrayElement<OptionalContentGroupElement>(StringTable.Get(1513006201), false, false, false, null); return this.mEntryOCGs; }
            set { this.mEntryOCGs = this.SetArrayElement<OptionalContentGroupElement>(StringTable.Get(1513006201), false, false, false, null, value); }
        }

        /// <summary>
        /// Array of usage category names for this usage application.
        /// </summary>
        public IList<string> EntryCategory {
            // The names are cached as an atomic array. The setter passes the old cache in so it
            // can be reused or replaced.
            get { if(this.mEntryCategory == null) this.mEntryCategory = this.GetAtomicArrayElement<string>(StringTable.Get(1513006981), false, AtomicTypes.Names); return this.mEntryCategory; }
            set { this.mEntryCategory = this.SetAtomicArrayElement<string>(StringTable.Get(1513006981), AtomicTypes.Names, this.mEntryCategory, value); }
        }

        #endregion

        #region Cache

        /// <summary>
        /// Array of OCG or OCMD dictionaries to which this usage application should be applied.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

        /// <summary>
        /// Array of usage category names for this usage application.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryCategory;

        /// <summary>
        /// Clears internal cache objects.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both caches must be dropped together with the base cache so later reads reflect the
            // current atom.
            this.mEntryOCGs = null;
            this.mEntryCategory = null;
        }
        #endregion
    }
}
