using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

    /// <summary>
    /// Provides an interface to a PDF indirect object that
    /// holds a PDF rendition element dictionary.<para/>
    /// Element has dictionary type /Type /Rendition.
    /// </summary>
    public class RenditionElement : Element {
        /// <summary>
        /// Rendition type, shall be /Rendition.
        /// </summary>
        public string EntryType {
            // Type is optional. Validation accepts it when absent and otherwise requires the name
            // Rendition.
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <summary>
        /// Rendition subtype:<para/>
        /// •MR – Media rendition.<para/>
        /// •SR – Selector rendition.<para/>Required = Yes.
        /// </summary>
        public string EntryS {
            // S is the only required entry. Validation accepts only MR or SR.
            get { return GetName("S"); }
            set { SetName("S", value); }
        }
        /// <summary>
        /// A short description of the rendition intended for the user.
        /// </summary>
        public string EntryN {
            get { return GetString("N"); }
            set { SetString("N", value); }
        }
        /// <summary>
        /// A media play parameters dictionary.
        /// </summary>
        public Element EntryMH {
            get {
                // MH and BE are wrapped as generic Elements, so their contents are checked only by
                // Element's own validation.
                if (mEntryMH == null) mEntryMH = GetElement<Element>("MH", false, null);
                return mEntryMH;
            }
            set { mEntryMH = SetElement("MH", false, null, value); }
        }
        /// <summary>
        /// A media screen parameters dictionary.
        /// </summary>
        public Element EntryBE {
            get {
                if (mEntryBE == null) mEntryBE = GetElement<Element>("BE", false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement("BE", false, null, value); }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryBE;
        /// <summary>
        /// Initializes a new instance of the RenditionElement class, and assigns the provided Doc's RenditionElement Class factory to it.
        /// </summary>
        public RenditionElement() : base() {
        }
        /// <summary>
        /// Initializes a new instance of the RenditionElement class, and assigns it to an existing atom.
        /// </summary>
        public RenditionElement(Atom atom, IndirectObject host) : this() {
            // Assign fails, and this throws, when the atom is not a dictionary, because the Assign
            // override below requires a DictAtom.
            if (!Assign(atom, host)) throw new ArgumentException("Unable to assign atom.");
        }
        /// <summary>
        /// Initializes a new instance of the RenditionElement class, and assigns it to an existing IndirectObject.
        /// </summary>
        public RenditionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Unable to assign indirect object.");
        }
        /// <summary>
        /// Initializes a new instance of the RenditionElement class stemming from an existing relation.
        /// </summary>
        public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
            // Base assignment happens first, and its success is needed before Atom is inspected. A
            // non-dictionary atom makes the whole assignment fail.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }
        /// <summary>
        /// Format a deep copy of this element and any elements it contains.
        /// </summary>
        public override Object Clone() {
            return Element.Clone(this, this.Indirect);
        }
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] { "S", });
        }
        /// <summary>
        /// Gets the PDF version one or more entries was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            switch (entry) {
                case "Type":
                    version = PDFVersion.PDF10;
                    break;
                case "S":
                    version = PDFVersion.PDF10;
                    break;
                case "N":
                    version = PDFVersion.PDF10;
                    break;
                case "MH":
                    version = PDFVersion.PDF10;
                    break;
                case "BE":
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
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Type");
                var Type = this.EntryType;
                // Null is allowed because Type is optional, so only a wrong name is reported.
                if (Type != "Rendition" && Type != null) validation.ReportIncorrectEntryValue(Type);

                validation.Start("S");
                var S = this.EntryS;
                if (S == null) validation.ReportMissingRequiredEntry();
                // A null S is reported only as missing, never also as an incorrect value.
                if (S != "MR" && S != "SR" && S != null) validation.ReportIncorrectEntryValue(S);

                validation.Start("N");
                // The value is read only for its side effect: a malformed string throws and is
                // reported by the catch.
                _ = this.EntryN;

                validation.Start("MH");
                {
                    var itm = this.EntryMH;
                    if (itm != null) itm.Validate(validation);
                }

                validation.Start("BE");
                {
                    var itm = this.EntryBE;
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
            // Only the element-valued entries are cached. Name and string entries are always read
            // straight from the dictionary.
            mEntryMH = null;
            mEntryBE = null;
        }
    }
}
