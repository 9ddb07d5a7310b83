namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// Represents an ICC Based colour space.
    /// </summary>
    /// <remarks>
    /// PDF 1.3
    /// </remarks>
    public class ICCBasedColorSpaceElement : ColorSpaceElement
    {
        #region construction

        /// <summary>
        /// Constructs an instance where <see cref="Indirect"/> is false.
        /// </summary>
        public ICCBasedColorSpaceElement()
        {
        }

        /// <summary>
        /// Constructs an instance by assigning an atom to a host.
        /// </summary>
        /// <param name="atom">Element's atom.</param>
        /// <param name="host">Element's host object.</param>
        public ICCBasedColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom cannot be assigned to the host.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructs an element from an indirect object.
        /// </summary>
        /// <param name="obj">Element's object.</param>
        public ICCBasedColorSpaceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructs an Element belonging to the same document as the supplied Element.
        /// </summary>
        /// <param name="relation">Element to share its document with.</param>
        /// <param name="options"><see cref="Indirect"/> option.</param>
        public ICCBasedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Created in the same document as relation.
            Create(relation.Host);
        }

        #endregion

        #region data

        /// <summary>
        /// Gets the PDF version in which the specified dictionary entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>The version in which this entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Any entry the base class does not know is reported as PDF 1.3 rather than Unknown.
            return PDFVersion.PDF13;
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
                // A false Start skips this element; Finish still runs in finally.
                if (!validation.Start(this)) return;
                #endregion
                #region base
                base.Validate(validation);
                ValidationContext = validation;
                #endregion
                #region Attributes
                validation.Start(am.bkj(1512991627));// Attributes
                var eAttributes = EntryAttributes;
                // The profile stream is required: absence is reported, and a present one is
                // validated.
                if (eAttributes == null) validation.ReportMissingRequiredEntry();
                if (eAttributes != null) eAttributes.Validate(validation);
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

        #region entries

        #region Attributes
        /// <summary>
        /// Gets or sets the array entry.
        /// </summary>
        public ICCProfileStreamElement EntryAttributes
        {
            // The profile is read from array index 1, not from a dictionary key.
            get { return GetElement<ICCProfileStreamElement>(1, true, null); }
            set { SetElement<ICCProfileStreamElement>(1, true, null, value); }
        }
        #endregion

        #endregion
    }
}
