using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    /// <summary>
    /// Provides an interface to a PDF indirect object that
    /// holds a PDF rendition mh be element dictionary.<para/>
    /// Element has dictionary type /Type /Rendition /S /MR /C (see section 13.2.1, “Renditions”).
    /// </summary>
    public class RenditionMhBeElement : Element {
        /// <summary>
        /// Media criteria used to choose an individual MR within a collection of MR, taking into account user preference settings and system device characteristics..
        /// </summary>
        public MediaCriteriaElement EntryC {
            get {
                // C is read as a media criteria dictionary. A missing entry gives null and is
                // never treated as an error.
                if (mEntryC == null) mEntryC = GetElement<MediaCriteriaElement>("C", false, null);
                return mEntryC;
            }
            set { mEntryC = SetElement("C", false, null, value); }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MediaCriteriaElement mEntryC;
        /// <summary>
        /// Initializes a new instance of the RenditionMhBeElement class, and assigns the provided Doc's RenditionMhBeElement Class factory to it.
        /// </summary>
        public RenditionMhBeElement() : base() {
        }
        /// <summary>
        /// Initializes a new instance of the RenditionMhBeElement class, and assigns it to an existing atom.
        /// </summary>
        public RenditionMhBeElement(Atom atom, IndirectObject host) : this() {
            // Throws when the atom cannot be assigned, including when it is not a dictionary.
            if (!Assign(atom, host)) throw new ArgumentException("Unable to assign atom.");
        }
        /// <summary>
        /// Initializes a new instance of the RenditionMhBeElement class, and assigns it to an existing IndirectObject.
        /// </summary>
        public RenditionMhBeElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Unable to assign indirect object.");
        }
        /// <summary>
        /// Initializes a new instance of the RenditionMhBeElement class stemming from an existing relation.
        /// </summary>
        public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Assign an atom and host document to this element.
        /// </summary>
        /// <param name="atom">An Atom.</param>
        /// <param name="host">The Atom's host IndirectObject.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public override Boolean Assign(Atom atom, IndirectObject host) {
            // Only dictionary atoms are accepted, so a wrapper never holds an array or scalar.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }
        /// <summary>
        /// Format a deep copy of this element and any elements it contains.
        /// </summary>
        public override Object Clone() {
            // The copy keeps this element's indirect or direct form.
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// Gets the PDF version one or more entries was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            switch (entry) {
                case "C":
                    version = PDFVersion.PDF10;
                    break;
            }
            return version;
        }

        /// <summary>
        /// Validate against the PDF 1.7 specification.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // This class lists no required entries of its own, so only C, when present, is
                // checked.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("C");
                {
                    var itm = this.EntryC;
                    // An absent C is valid and is skipped.
                    if (itm != null) itm.Validate(validation);
                }
            } catch (System.Exception x) {
                validation.ReportException(this, x);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // Drops the cached criteria so the next read of C goes to the dictionary again.
            mEntryC = null;
        }
    }
}
