/*
 * Represents a calibrated gray color space whose parameters come from a nested attributes element
 * stored at position 1 of the underlying object. Validation requires that attributes element and
 * hands the detailed entry checks down to it. The version check defers to the base class and
 * reports PDF 1.1 for anything the base leaves unspecified.
 */
namespace WebAlvetor.ABCpdf13.Elements {
    using System;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Encodings;
    using WebAlvetor.ABCpdf13.Objects;

    ///<summary>
    /// An element that represents a cal gray colorspace.
    ///</summary>
    public class CalGrayColorSpaceElement : ColorSpaceElement
    {
        #region Construction/Destruction.
        /// <summary>
        /// Constructs a new element.
        /// </summary>
        public CalGrayColorSpaceElement()
        {
        }

        /// <summary>
        /// Constructs a new element with an atom.
        /// </summary>
        public CalGrayColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // A false return from Assign means the atom could not be linked, and the constructor
            // throws instead of returning an unbound element.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.CompoundsWithAtoms);
            }
        }

        /// <summary>
        /// Constructs a new element with an object.
        /// </summary>
        public CalGrayColorSpaceElement(IndirectObject obj) : this()
        {
            // Binds to an existing indirect object and throws when that link fails.
            if (!Assign(obj))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.ObjectsAreNotPdf);
            }
        }

        /// <summary>
        /// Constructs a new element from a relation.
        /// </summary>
        public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // The Default option changes nothing, so Indirect keeps its default; only Indirect or
            // Direct overrides it before Create runs against the relation's host.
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
        #endregion
        #region Version.
        /// <summary>
        /// Returns the earliest supported PDF version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version takes priority; only Unspecified falls through.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;

            // Every entry the base leaves unspecified maps to PDF 1.1, not just the attributes
            // entry.
            return PDFVersion.PDF11;
        }
        #endregion
        #region Validation.
        /// <summary>
        /// Validates an element.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block below, which clears the
                // context and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                // Entries.
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.AttributesEntry);
                CalGrayColorSpaceAttributesElement entryAttributes = EntryAttributes;
                if (entryAttributes == null)
                {
                    // A missing attributes element is reported and nothing further is checked.
                    validation.ReportMissingRequiredEntry();
                }
                if (entryAttributes != null)
                {
                    // The nested element runs its own Start/Finish cycle and does its own white
                    // point, black point and gamma checks.
                    entryAttributes.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from this element or the nested validation are reported instead of
                // propagated.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Properties and Variables.
        /// <summary>
        /// Gets or sets the attributes entry.
        /// </summary>
        public CalGrayColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // Looked up by index 1 rather than by dictionary key, and not cached, so each read
                // calls GetElement again.
                return GetElement<CalGrayColorSpaceAttributesElement>(1, false, null);
            }
            set
            {
                SetElement<CalGrayColorSpaceAttributesElement>(1, false, null, value);
            }
        }
        #endregion
    }
}
