using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Deltas;
using WebAlvetor.ABCpdf13.Xps;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Wraps a dictionary holding one page-piece data entry; only LastModified is required, and
    /// Private may hold any element type.
    /// </summary>
    public class PagePieceDataElement : Element
    {
        protected Element mEntryPrivate;

        /// <summary>
        /// Construct an empty element of this class.
        /// </summary>
        public PagePieceDataElement()
        : base()
        {
        }

        /// <summary>
        /// Construct an element of this class from the given atom and host.
        /// </summary>
        public PagePieceDataElement(Atom atom, IndirectObject host)
        : this()
        {
            // Construction fails with an exception rather than leaving a wrapper around a
            // non-dictionary atom.
            if (!Assign(atom, host)) throw new ArgumentException(new UMess("KIOAGHL_IaguxZtkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class from the given indirect object.
        /// </summary>
        public PagePieceDataElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj)) throw new ArgumentException(new UMess("KIOAGHL_IaguxHobjZkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class based on the given relation.
        /// </summary>
        /// <param name="relation">Relation element.</param>
        /// <param name="options">Element creation options.</param>
        public PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            // Only the explicit Indirect and Direct options change the flag; Default keeps
            // whatever the parameterless constructor set.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new object is created in the relation's host, so relation must not be null.
            Create(relation.Host);
        }

        /// <summary>
        /// Assignment succeeds only when the base accepts the atom and that atom is a dictionary.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                // atom must be a DictAtom, otherwise assignment fails
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The clone keeps this element's current indirect flag.
            return Element.Clone<PagePieceDataElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "LastModified" });
        }

        /// <summary>
        /// A version known to the base class wins; names not listed here fall through as NONE.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.NONE) return ver;
            switch (entry)
            {
                case "LastModified":
                    return PDFVersion.PDF10;
                case "Private":
                    return PDFVersion.PDF10;

            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set only after base validation so nested getters report into this validation;
                // the finally block always clears it.
                ValidationContext = validation;
                validation.Start("LastModified");
                if (EntryLastModified == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("Private");
                Element mb = EntryPrivate;
                // Private is only marked as seen, not validated, because its type is unknown.
                if (mb != null && ValidationContext != null) ValidationContext.Seen(mb.Ref);
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// LastModified.
        /// </summary>
        public string EntryLastModified
        {
            get
            {
                return GetString("LastModified");
            }
            set
            {
                SetString("LastModified", value);
            }
        }

        /// <summary>
        /// Private.
        /// </summary>
        public Element EntryPrivate
        {
            get
            {
                if (mEntryPrivate == null)
                    mEntryPrivate = GetElement<Element>("Private", false, null);
                return mEntryPrivate;
            }
            set
            {
                // The cached wrapper is replaced by whatever SetElement returns, so the getter and
                // the stored entry stay in step.
                mEntryPrivate = SetElement<Element>("Private", false, null, value);
            }
        }



        /// <summary>
        /// Removes any cached element wrappers. This may be useful if a wrapper is no longer attached
        /// to a document.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrapper makes the next EntryPrivate read go back to the
            // dictionary.
            mEntryPrivate = null;
        }



    }
}
