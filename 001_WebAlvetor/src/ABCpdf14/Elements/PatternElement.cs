using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Class that represents PatternElement in the PDF documnet.
    /// </summary>
    public class PatternElement : Element
    {
        #region constructors

        /// <summary>
        /// Creates an empty element.
        /// </summary>
        public PatternElement() : base()
        {
        }
		/// <summary>
		/// Creates an element by assigning it with the atom object.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> object to be assigned to the element.</param>
		/// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
		public  PatternElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the base rejects the atom or it is not a dictionary; the
            // constructor turns that into an exception.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Creates an element by assigning it with the object.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/> to be assigned to the element.</param>
        public  PatternElement(IndirectObject obj) : this()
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
        public  PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // The pattern is created in the host of the related element, so both belong to one
            // document.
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
        /// Clones the <see cref="PatternElement"/>.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Indirect is passed through so the clone keeps the same direct or indirect form.
            return Element.Clone<PatternElement>(this, Indirect);
        }
        /// <summary>
        /// Gets the version of the document version from which the particular entry is supported.
        /// </summary>
        /// <param name="entry">PDF element.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class takes precedence; the type key is listed from PDF
            // 1.0 and other keys return PDFVersion.None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
            if (entry == am.bkj(1512978064))
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Validates the <see cref="PatternElement"/> object.
        /// </summary>
        /// <param name="validation">Parent Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when the pattern should not be validated again, so nothing
                // further is reported.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set after base.Validate and cleared in finally, so it is
                // only live during this element's own check.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // The type is optional here: only a present value that differs from the expected
                // name is reported.
                if (!(entryType == am.bkj(1512979390)) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported against this pattern instead of
                // aborting the whole validation.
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
        /// Gets or sets the Type entry.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }
        /// <summary>
        /// Deletes the cached value for the each of the entries.
        /// </summary>
        public override void ClearCache()
        {
            // Nothing is cached because the only entry is a name read directly from the
            // dictionary.
            base.ClearCache();
        }
        #endregion

        #region protected declarations

        #endregion
        #endregion
    }

}
