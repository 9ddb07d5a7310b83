namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// Represents an ICC profile stream object.
    /// </summary>
    /// <remarks>
    /// PDF 1.3
    /// </remarks>
    public class ICCProfileStreamElement : Element
    {
        #region construction

        /// <summary>
        /// Constructs an instance with <see cref="Element.Indirect"/> true.
        /// </summary>
        public ICCProfileStreamElement() : base()
        {
            // Profile streams default to indirect; the three-argument constructor can still
            // override this.
            Indirect = true;
        }

        /// <summary>
        /// Constructs an instance by assigning an atom to a host.
        /// </summary>
        /// <param name="atom">Element's atom.</param>
        /// <param name="host">Element's host object.</param>
        public ICCProfileStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructs an element from an indirect object.
        /// </summary>
        /// <param name="obj">Element's object.</param>
        public ICCProfileStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructs an Element belonging to the same document as the supplied Element.
        /// </summary>
        /// <param name="relation">Element to share its document with.</param>
        /// <param name="options"><see cref="Indirect"/> option.</param>
        public ICCProfileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assign a newly created object to this element.
        /// </summary>
        /// <param name="host">Host.</param>
        protected override void Create(IndirectObject host)
        {
            // The new element is always backed by a new stream object in the host's document.
            Assign(new StreamObject(host.Soup));
        }

        #endregion

        #region Element interface

        #region cast

        /// <summary>
        /// Assigns an atom and host object to the element.
        /// </summary>
        /// <param name="atom">Atom being assigned.</param>
        /// <param name="host">Object that contains the atom.</param>
        /// <returns>An indication of whether the assignment succeeded.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Accepted only when the assigned atom's object is a stream object.
            return base.Assign(atom, host) && (Object is StreamObject);
        }

        #endregion cast

        #region clone

        /// <summary>
        /// Returns a clone of this element.
        /// </summary>
        /// <returns>Cloned object.</returns>
        /// <remarks>
        /// Returns an element of the same type whose atom has been cloned but not whose host object has been copied.
        /// </remarks>
        public override object Clone()
        {
            return Element.Clone<ICCProfileStreamElement>(this, Indirect);
        }

        #endregion

        #endregion

        #region data

        /// <summary>
        /// Returns the element entries in the collection <paramref name="entries"/> whose names must be present as required entries.
        /// </summary>
        /// <param name="entries">Collection to populate with required entry names.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512993842)// N
            });
        }

        /// <summary>
        /// Gets the PDF version in which the specified dictionary entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>The version in which this entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Stream dictionary entries are checked before the profile entries below.
            StreamElement streamElement = StreamElement;
            if (streamElement != null)
            {
                version = streamElement.GetEntryVersion(entry);
                if (version != PDFVersion.Unknown) return version;
            }
            if (entry == am.bkj(1512993842))
            {// N
                // The remaining entries are looked up only when neither the base nor the stream
                // knows them.
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512976488))
            {// Alternate
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513007229))
            {// Range
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512990833))
            {// Metadata
                version = PDFVersion.PDF14;
            }
            return version;
        }

        #endregion

        #region validation

        /// <summary>
        /// Checks document integrity.
        /// </summary>
        /// <param name="validation">Container for validation data.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                #region entry
                if (!validation.Start(this)) return;
                #endregion
                #region base
                base.Validate(validation);
                ValidationContext = validation;
                #endregion
                #region stream
                var eStream = this.StreamElement;
                // A present stream is validated before anything else; a missing stream is reported
                // next.
                if (eStream != null)
                {
                    eStream.Validate(validation);
                }
                if (eStream == null) validation.ReportMissingRequiredEntry(); // should have a header stream
                #endregion
                #region N
                validation.Start(am.bkj(1512993842));// N
                // N is required; only its presence is checked, not its value.
                if (EntryN == null) validation.ReportMissingRequiredEntry();
                #endregion
                #region Alternate
                validation.Start(am.bkj(1512976488));// Alternate
                var eAlternate = EntryAlternate;
                if (eAlternate != null) eAlternate.Validate(validation);
                #endregion
                #region Range
                validation.Start(am.bkj(1513007229));// Range
                IList<double> eRange = EntryRange;
                if (eRange != null)
                {
                    int count = eRange.Count;
                    try
                    {
                        // The range array shares this element's context while it is read, and is
                        // cleared in finally.
                        mEntryRange.ValidationContext = ValidationContext;
                        for (int a = 0; a < count; ++a)
                        {
                            var entry = eRange[a];
                        }
                    }
                    finally
                    {
                        mEntryRange.ValidationContext = null;
                    }
                }
                #endregion
                #region Metadata
                validation.Start(am.bkj(1512990833));// Metadata
                var eMetadata = EntryMetadata;
                if (eMetadata != null)
                {
                    // Metadata is expected to be indirect; a direct one is reported but is still
                    // validated.
                    if (eMetadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    eMetadata.Validate(validation);
                }
                #endregion
            }
            catch (Exception e)
            {
                // Exceptions are recorded against this element rather than aborting validation.
                validation.ReportException(this, e);
            }
            finally
            {
                #region cleanup
                ValidationContext = null;
                validation.Finish(this);
                #endregion
            }
        }

        #endregion

        public StreamElement StreamElement
        {
            // Not cached: each read calls GetStreamElement again.
            get { return GetStreamElement(); }
        }

        #region entries

        /// <summary>
        /// Gets or sets the 'N' entry.
        /// </summary>
        public int? EntryN
        {
            get { return GetNum(am.bkj(1512993842)); }
            set { SetNum(am.bkj(1512993842), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryAlternate;
        /// <summary>
        /// Gets or sets the 'Alternate' entry.
        /// </summary>
        public ColorSpaceElement EntryAlternate
        {
            get
            {
                if (mEntryAlternate == null)
                {
                    // Cached; ClearCache drops it.
                    mEntryAlternate = GetElement<ColorSpaceElement>(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory);
                }
                return mEntryAlternate;
            }
            set
            {
                mEntryAlternate = SetElement<ColorSpaceElement>(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryRange;
        /// <summary>
        /// Gets or sets the 'Range' entry.
        /// </summary>
        public IList<double> EntryRange
        {
            get
            {
                if (mEntryRange == null)
                {
                    mEntryRange = GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
                }
                return mEntryRange;
            }
            set
            {
                // The current cached wrapper is passed in so the setter can reuse or replace it.
                mEntryRange = SetAtomicArrayElement<double>(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value);
            }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();

            // Both cached wrappers must be dropped, or the getters keep returning data for
            // replaced entries.
            mEntryAlternate = null;
            mEntryRange = null;
        }
    }
}
