using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// This class represents the creator info entry of the optional content usage dictionary.
    /// </summary>
    public class OptionalContentUsageCreatorElement : Element
    {
        /// <summary>
        /// A text string identifying the application configuring the optional content group.
        /// </summary>
        public string EntryCreator
        {
            get
            {
                return GetString(PdfName.Creator);
            }
            set
            {
                SetString(PdfName.Creator, value);
            }
        }

        /// <summary>
        /// The application's category for handling optional content groups.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName(PdfName.Subtype);
            }
            set
            {
                SetName(PdfName.Subtype, value);
            }
        }

        // CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OptionalContentUsageCreatorElement()
        {
            // Extra entries are accepted in this dictionary, so keys beyond Creator and Subtype
            // are not treated as errors.
            AnyEntryOK = true;
        }

        /// <summary>
        /// Constructor to initialize an instance from an atom and the host.
        /// </summary>
        public OptionalContentUsageCreatorElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Res.Exceptions.wkOptionalContentUsageCreatorElement);
        }

        /// <summary>
        /// Constructor to initialize an instance from a minimal indirect object.
        /// </summary>
        public OptionalContentUsageCreatorElement(Objects.IndirectObject obj) : this()
        {
            // A failed Assign throws, so an instance always wraps a dictionary atom.
            if (!Assign(obj)) throw new ArgumentException(Res.Exceptions.wkOptionalContentUsageCreatorElement);
        }

        /// <summary>
        /// Constructor to create a new OptionalContentUsageCreator object in the PDF document of the passed element.
        /// </summary>
        /// <param name="relation">An element relative to which the new content will be created.</param>
        /// <param name="options">The creation options.</param>
        public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a non empty atom and its host to this instance.
        /// </summary>
        /// <returns>Returns true on success, false if the atom is of an incompatible type or does not conform.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Creates a new element of the same type with clones of all the contents. The clone will be indirect.
        /// </summary>
        public override object Clone()
        {
            return Clone<OptionalContentUsageCreatorElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both entries are required, and Validate reports each one that is absent.
            entries.AddRange(new string[] { PdfName.Creator, PdfName.Subtype });
        }

        /// <summary>
        /// Get a minimum required PDF version for the entry.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version from the base class takes priority over the mapping below.
            if (ver != PDFVersion.None) return ver;
            if (entry == PdfName.Creator || entry == PdfName.Subtype) return PDFVersion.PDF10;
            return ver;
        }

        /// <summary>
        /// Validate this element against a set of rules and constraints defined by the passed validation information.
        /// Validation results are reported to the Validate Started/Finished events.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(PdfName.Creator);
                // Only presence is checked here; the text of Creator and the Subtype name are not
                // checked against any list.
                if (EntryCreator == null) validation.ReportMissingRequiredEntry();

                validation.Start(PdfName.Subtype);
                if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                // Cleared and finished on every exit, including an early return from Start.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            // This class has no cached entries of its own to clear.
            base.ClearCache();
        }
    }
}
