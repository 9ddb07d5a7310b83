using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Class that represents PatternColorSpaceElement in the PDF documnet.
    /// </summary>
    public class PatternColorSpaceElement : ColorSpaceElement
    {
        #region constructors

        /// <summary>
        /// Creates an empty element.
        /// </summary>
        public PatternColorSpaceElement() : base()
        {
        }
		/// <summary>
		/// Creates an element by assigning it with the atom object.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> object to be assigned to the element.</param>
		/// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
		public  PatternColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false unless the atom is an array or a name; the constructor turns
            // that into an exception.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Creates an element by assigning it with the object.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/> to be assigned to the element.</param>
        public  PatternColorSpaceElement(IndirectObject obj) : this()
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
        public  PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the Indirect value set by the base; only the explicit options override
            // it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // The colour space is created in the host of the related element, so both belong to
            // one document.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns the <see cref="Atom"/> with the <see cref="ArrayAtom"/> or <see cref="NameAtom"/> to the element.
        /// </summary>
        /// <param name="atom">Atom being tested.</param>
        /// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both forms are accepted: a bare name, or an array whose optional second item is the
            // underlying colour space.
            return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
        }
        /// <summary>
        /// Gets the version of the document version from which the particular entry is supported.
        /// </summary>
        /// <param name="entry">PDF element.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Unlike the dictionary elements, every entry not known to the base is reported as PDF
            // 1.2, not PDFVersion.None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
            return PDFVersion.PDF12;
        }
        /// <summary>
        /// Validates the <see cref="PatternColorSpaceElement"/> object.
        /// </summary>
        /// <param name="validation">Parent Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this colour space should not be validated again, so
                // nothing further is reported.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                // The underlying colour space is optional and is validated only when present.
                validation.Start(am.bkj(1513019596));
                ColorSpaceElement entryUnderlyingColorSpace = EntryUnderlyingColorSpace;
                entryUnderlyingColorSpace?.Validate(validation);
            }
            catch (Exception exception)
            {
                // Any exception while reading the array is reported against this element instead
                // of aborting the whole validation.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                // Finish runs on every path, including the early return, so each Start is paired
                // with a Finish.
                validation.Finish(this);
            }
        }
        #endregion

        #region entry getters

        #region standard entries

        /// <summary>
        /// Gets or sets the underlying colour space, which can be null.
        /// </summary>
        public ColorSpaceElement EntryUnderlyingColorSpace
        {
            get
            {
                // The name form and a one-item array have no underlying colour space, so both give
                // null.
                if (ArrayAtom == null || ArrayAtom.Count <= 1)
                {
                    return null;
                }
                // The value is not cached, so each read builds a new element from array index 1.
                return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory);
            }
            set
            {
                // The bare name form cannot hold an underlying colour space, so setting one on it
                // throws.
                if (ArrayAtom == null && NameAtom != null)
                {
                    throw new ArgumentException(am.bkj(1513019563));
                }
                // A one-item array is padded with a null so that index 1 exists before it is
                // written; for example, an array of count 1 becomes count 2.
                if (ArrayAtom.Count == 1)
                {
                    ArrayAtom.Add(new NullAtom());
                }
                SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value);
            }
        }
        #endregion

        #region protected declarations

        #endregion
        #endregion
    }

}
