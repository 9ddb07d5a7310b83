/*
 * Represents a calibrated RGB color space whose parameters come from a nested attributes element
 * stored at position 1 of the underlying object. Validation requires that attributes element and
 * hands the detailed white point, black point, gamma and matrix checks down to it. The version
 * check defers to the base class and reports PDF 1.0 for anything left unspecified.
 */
namespace WebAlvetor.ABCpdf13.Elements {
    using System;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Encodings;
    using WebAlvetor.ABCpdf13.Objects;

    ///<summary>
    /// An element that represents a cal rgb colorspace.
    ///</summary>
    public class CalRGBColorSpaceElement : ColorSpaceElement
    {
        #region Construction/Destruction.
        /// <summary>
        /// Constructs a new element.
        /// </summary>
        public CalRGBColorSpaceElement()
        {
        }

        /// <summary>
        /// Constructs a new element with an atom.
        /// </summary>
        public CalRGBColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // When the atom cannot be linked, the constructor throws instead of returning an
            // element with no backing atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.CompoundsWithAtoms);
            }
        }

        /// <summary>
        /// Constructs a new element with an object.
        /// </summary>
        public CalRGBColorSpaceElement(IndirectObject obj) : this()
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
        public CalRGBColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default leaves Indirect unchanged; only the explicit options set it
            // before Create runs in the relation's host.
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
            // The base version takes priority; only Unspecified reaches the fallback below.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;

            // Every entry the base leaves unspecified maps to PDF 1.0, unlike the gray color
            // space, which falls back to 1.1.
            return PDFVersion.PDF10;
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
                // An early return still runs the finally block, which clears the context and
                // closes this element in the validation.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                // Entries.
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.AttributesEntry);
                CalRGBColorSpaceAttributesElement entryAttributes = EntryAttributes;
                if (entryAttributes == null)
                {
                    // A missing attributes element is reported and no nested checks are run.
                    validation.ReportMissingRequiredEntry();
                }
                if (entryAttributes != null)
                {
                    // The nested element opens and closes its own validation scope and checks its
                    // own four entries.
                    entryAttributes.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from this element or its attributes are reported rather than thrown.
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
        public CalRGBColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // Read by index 1 rather than by dictionary key, and not cached, so each access
                // goes through GetElement.
                return GetElement<CalRGBColorSpaceAttributesElement>(1, false, null);
            }
            set
            {
                SetElement<CalRGBColorSpaceAttributesElement>(1, false, null, value);
            }
        }
        #endregion
    }
}
