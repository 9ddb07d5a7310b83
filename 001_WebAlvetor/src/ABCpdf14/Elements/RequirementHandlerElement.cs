using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

    /// <summary>
    /// Provides an interface to a PDF indirect object that
    /// holds a PDF requirement handler element dictionary.
    /// </summary>
    public class RequirementHandlerElement : Element {
        /// <summary>
        /// The type of PDF object that this dictionary describes, shall be /RequirementHandler.
        /// </summary>
        public string EntryType {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <summary>
        /// The type of requirement handler that this dictionary describes.<para/>Required = Yes.
        /// </summary>
        public string EntryS {
            get { return GetName("S"); }
            set { SetName("S", value); }
        }
        /// <summary>
        /// JavaScript that executes the requirement handler.
        /// </summary>
        public string EntryScript {
            get { return GetString("Script"); }
            set { SetString("Script", value); }
        }
        /// <summary>
        /// Initializes a new instance of the RequirementHandlerElement class, and assigns the provided Doc's RequirementHandlerElement Class factory to it.
        /// </summary>
        public RequirementHandlerElement() : base() {
        }
        /// <summary>
        /// Initializes a new instance of the RequirementHandlerElement class, and assigns it to an existing atom.
        /// </summary>
        public RequirementHandlerElement(Atom atom, IndirectObject host) : this() {
            // Throws when the atom is not a dictionary or cannot be attached to the host.
            if (!Assign(atom, host)) throw new ArgumentException("Unable to assign atom.");
        }
        /// <summary>
        /// Initializes a new instance of the RequirementHandlerElement class, and assigns it to an existing IndirectObject.
        /// </summary>
        public RequirementHandlerElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Unable to assign indirect object.");
        }
        /// <summary>
        /// Initializes a new instance of the RequirementHandlerElement class stemming from an existing relation.
        /// </summary>
        public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
            // Requires a dictionary atom after base assignment succeeds.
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
            // Only S is required. Type and Script may be absent.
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
                case "Script":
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
                // A missing Type is accepted, and only a present value other than
                // RequirementHandler is reported.
                if (Type != "RequirementHandler" && Type != null) validation.ReportIncorrectEntryValue(Type);

                validation.Start("S");
                var S = this.EntryS;
                if (S == null) validation.ReportMissingRequiredEntry();
                // Only JS and NoOp are accepted as handler types. A missing S is reported once, as
                // missing.
                if (S != "JS" && S != "NoOp" && S != null) validation.ReportIncorrectEntryValue(S);

                validation.Start("Script");
                // Script is read only so that a malformed string throws and is reported. Its
                // content is not checked as JavaScript.
                _ = this.EntryScript;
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
            // There are no cached entries here, because all values are read from the dictionary on
            // each access.
            base.ClearCache();
        }
    }
}
