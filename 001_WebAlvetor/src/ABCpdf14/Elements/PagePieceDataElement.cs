using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{

    /// <summary>
    /// Class that represents PagePieceDataElement in the PDF documnet.
    /// </summary>
    public class PagePieceDataElement : Element
    {
        #region constructors

        /// <summary>
        /// Creates an empty element.
        /// </summary>
        public PagePieceDataElement() : base()
        {
        }
		/// <summary>
		/// Creates an element by assigning it with the atom object.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> object to be assigned to the element.</param>
		/// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
		public  PagePieceDataElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the base rejects the atom or the atom is not a dictionary;
            // the constructor turns that into an exception, so an instance never holds a
            // non-dictionary atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Creates an element by assigning it with the object.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/> to be assigned to the element.</param>
        public  PagePieceDataElement(IndirectObject obj) : this()
        {
            // Same rule as the atom constructor, applied to a whole indirect object.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Creates an element with the object.
        /// </summary>
        /// <param name="relation"><see cref="Element"/> to be assigned to the element.</param>
        /// <param name="options">Append options.</param>
        public  PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the parameterless constructor set it; only the explicit
            // Indirect and Direct options override it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // The new element is created in the same host as the related element, so both belong
            // to one document.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns the <see cref="Atom"/> with the <see cref="DictAtom"/> to the element.
        /// </summary>
        /// <param name="atom">Atom being tested.</param>
        /// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first so that Atom is set before its type is tested.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clones the <see cref="PagePieceDataElement"/>.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Indirect is passed through so the clone keeps the same direct or indirect form as
            // this element.
            return Element.Clone<PagePieceDataElement>(this, Indirect);
        }
        /// <summary>
        /// Gets the entries that are required for this element to be valid.
        /// </summary>
        /// <param name="entries">List that will contain the required entries for this element.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base requirements come first and this element's single required key, the one
            // EntryLastModified reads, is appended after them.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkj(1513008093)});
        }
        /// <summary>
        /// Gets the version of the document version from which the particular entry is supported.
        /// </summary>
        /// <param name="entry">PDF element.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class takes precedence over the per-entry table below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
            // Both keys this element exposes date from PDF 1.0; any other key falls through and
            // returns PDFVersion.None.
            if (entry == am.bkj(1513008093))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513020295))
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }
        /// <summary>
        /// Validates the <see cref="PagePieceDataElement"/> object.
        /// </summary>
        /// <param name="validation">Parent Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated, for example when
                // it was already visited, so nothing further is reported.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only after base.Validate so the base's own checks run
                // without it, and it is cleared in finally even if a check throws.
                ValidationContext = validation;
                validation.Start(am.bkj(1513008093));
                // The key read by EntryLastModified is required: its absence is reported, but its
                // contents are not checked.
                if (EntryLastModified == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513020295));
                Element entryPrivate = EntryPrivate;
                // The private entry is only marked as seen rather than validated, because it may
                // hold any kind of object.
                if (entryPrivate != null && ValidationContext != null)
                {
                    ValidationContext.Seen(entryPrivate.Ref);
                }
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported against this element instead of
                // aborting the whole validation.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                // Finish runs on every path, including the early return, so each Start on the
                // element is paired with a Finish.
                validation.Finish(this);
            }
        }
        #endregion

        #region entry getters

        #region standard entries

        /// <summary>
        /// Gets or sets the lastModified entry.
        /// </summary>
        public string EntryLastModified
        {
            get
            {
                return GetString(am.bkj(1513008093));
            }
            set
            {
                SetString(am.bkj(1513008093), value);
            }
        }
        /// <summary>
        /// Gets or sets the private entry.
        /// </summary>
        public Element EntryPrivate
        {
            get
            {
                // The private entry is read once and cached; ClearCache must reset it whenever the
                // underlying dictionary changes.
                if (mEntryPrivate == null)
                {
                    mEntryPrivate = GetElement<Element>(am.bkj(1513020295), false, null);
                }
                return mEntryPrivate;
            }
            set
            {
                // The setter stores what SetElement returns, so the cache tracks the element
                // actually written.
                mEntryPrivate = SetElement<Element>(am.bkj(1513020295), false, null, value);
            }
        }
        /// <summary>
        /// Deletes the cached value for the each of the entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryPrivate = null;
        }
        #endregion

        #region protected declarations

        /// <summary>
        /// Caches the entry value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryPrivate;
        #endregion
        #endregion
    }

}
