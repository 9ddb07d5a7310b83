using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Class that represents PaperMetaDataGenerationParametersElement in the PDF documnet.
    /// </summary>
    public class PaperMetaDataGenerationParametersElement : Element
    {
        #region constructors

        /// <summary>
        /// Creates an empty element.
        /// </summary>
        public PaperMetaDataGenerationParametersElement() : base()
        {
        }
		/// <summary>
		/// Creates an element by assigning it with the atom object.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> object to be assigned to the element.</param>
		/// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
		public  PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host) : this()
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
        public  PaperMetaDataGenerationParametersElement(IndirectObject obj) : this()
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
        public  PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // The element is created in the host of the related element, so both belong to one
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
        /// Clones the <see cref="PaperMetaDataGenerationParametersElement"/>.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Indirect is passed through so the clone keeps the same direct or indirect form.
            return Element.Clone<PaperMetaDataGenerationParametersElement>(this, Indirect);
        }
        /// <summary>
        /// Gets the entries that are required for this element to be valid.
        /// </summary>
        /// <param name="entries">List that will contain the required entries for this element.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Ten keys are required, including the row and column code word counts, while
            // Resolution, Caption and ECC are left optional.
            entries.AddRange(new string[]{am.bkj(1512978064), am.bkj(1512991578), am.bkj(1513020305), am.bkj(1512975010), am.bkj(1512975038), am.bkj(1513020257), am.bkj(1513020273), am.bkj(1513020230), am.bkj(1513020252), am.bkj(1513020195)});
        }
        /// <summary>
        /// Gets the version of the document version from which the particular entry is supported.
        /// </summary>
        /// <param name="entry">PDF element.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class takes precedence over the table below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
            // Most keys date from the PDF 1.7 extension level 3, while the two code word keys are
            // listed from PDF 1.0; unlisted keys return PDFVersion.None.
            if (entry == am.bkj(1512978064)
                || entry == am.bkj(1512991578)
                || entry == am.bkj(1513020160)
                || entry == am.bkj(1513020214)
                || entry == am.bkj(1513020305)
                || entry == am.bkj(1512975010)
                || entry == am.bkj(1512975038)
                || entry == am.bkj(1513020257)
                || entry == am.bkj(1513020273)
                || entry == am.bkj(1513020230))
            {
                version = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1513020252) || entry == am.bkj(1513020195))
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Validates the <see cref="PaperMetaDataGenerationParametersElement"/> object.
        /// </summary>
        /// <param name="validation">Parent Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when the element should not be validated again, so nothing
                // further is reported.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set after base.Validate and cleared in finally, so it is
                // only live during this element's own checks.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // A missing type is reported as missing, and a present but different name as
                // incorrect; the two never both fire.
                if (entryType == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(entryType == am.bkj(1513010120)) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkj(1512991578));
                // Version is only checked for presence, not for a particular value.
                if (EntryVersion == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513020160));
                // Resolution and Caption are optional, so they are read only so that a value of
                // the wrong type surfaces through the catch.
                double? entryResolution = EntryResolution;
                validation.Start(am.bkj(1513020214));
                string entryCaption = EntryCaption;
                validation.Start(am.bkj(1513020305));
                string entrySymbology = EntrySymbology;
                if (entrySymbology == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Symbology must be one of three allowed names; a missing value was already
                // reported above and is not reported twice.
                if (!(entrySymbology == am.bkj(1513020177)) && !(entrySymbology == am.bkj(1513019618)) && !(entrySymbology == am.bkj(1513019647)) && entrySymbology != null)
                {
                    validation.ReportIncorrectEntryValue(entrySymbology);
                }
                validation.Start(am.bkj(1512975010));
                // Width, Height, XSymWidth and XSymHeight are required but only checked for
                // presence, not for sign or range.
                if (EntryWidth == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512975038));
                if (EntryHeight == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513020257));
                if (EntryXSymWidth == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513020273));
                if (EntryXSymHeight == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513020230));
                // ECC and the two code word counts are read without a presence check, even though
                // the code word keys are in the required list.
                double? entryECC = EntryECC;
                validation.Start(am.bkj(1513020252));
                double? entryNCodeWordRow = EntryNCodeWordRow;
                validation.Start(am.bkj(1513020195));
                double? entryNCodeWordCol = EntryNCodeWordCol;
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported against this element instead of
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
        /// Gets or sets the Version entry.
        /// </summary>
        public double? EntryVersion
        {
            get
            {
                return GetReal(am.bkj(1512991578));
            }
            set
            {
                SetReal(am.bkj(1512991578), value);
            }
        }
        /// <summary>
        /// Gets or sets the Resolution entry.
        /// </summary>
        public double? EntryResolution
        {
            get
            {
                return GetReal(am.bkj(1513020160));
            }
            set
            {
                SetReal(am.bkj(1513020160), value);
            }
        }
        /// <summary>
        /// Gets or sets the Caption entry.
        /// </summary>
        public string EntryCaption
        {
            get
            {
                return GetString(am.bkj(1513020214));
            }
            set
            {
                SetString(am.bkj(1513020214), value);
            }
        }
        /// <summary>
        /// Gets or sets the Symbology entry.
        /// </summary>
        public string EntrySymbology
        {
            get
            {
                return GetName(am.bkj(1513020305));
            }
            set
            {
                SetName(am.bkj(1513020305), value);
            }
        }
        /// <summary>
        /// Gets or sets the Width entry.
        /// </summary>
        public double? EntryWidth
        {
            get
            {
                return GetReal(am.bkj(1512975010));
            }
            set
            {
                SetReal(am.bkj(1512975010), value);
            }
        }
        /// <summary>
        /// Gets or sets the Height entry.
        /// </summary>
        public double? EntryHeight
        {
            get
            {
                return GetReal(am.bkj(1512975038));
            }
            set
            {
                SetReal(am.bkj(1512975038), value);
            }
        }
        /// <summary>
        /// Gets or sets the XSymWidth entry.
        /// </summary>
        public double? EntryXSymWidth
        {
            get
            {
                return GetReal(am.bkj(1513020257));
            }
            set
            {
                SetReal(am.bkj(1513020257), value);
            }
        }
        /// <summary>
        /// Gets or sets the XSymHeight entry.
        /// </summary>
        public double? EntryXSymHeight
        {
            get
            {
                return GetReal(am.bkj(1513020273));
            }
            set
            {
                SetReal(am.bkj(1513020273), value);
            }
        }
        /// <summary>
        /// Gets or sets the ECC entry.
        /// </summary>
        public double? EntryECC
        {
            get
            {
                return GetReal(am.bkj(1513020230));
            }
            set
            {
                SetReal(am.bkj(1513020230), value);
            }
        }
        /// <summary>
        /// Gets or sets the NCodeWordRow entry.
        /// </summary>
        public double? EntryNCodeWordRow
        {
            get
            {
                return GetReal(am.bkj(1513020252));
            }
            set
            {
                SetReal(am.bkj(1513020252), value);
            }
        }
        /// <summary>
        /// Gets or sets the NCodeWordCol entry.
        /// </summary>
        public double? EntryNCodeWordCol
        {
            get
            {
                return GetReal(am.bkj(1513020195));
            }
            set
            {
                SetReal(am.bkj(1513020195), value);
            }
        }
        /// <summary>
        /// Deletes the cached value for the each of the entries.
        /// </summary>
        public override void ClearCache()
        {
            // Nothing is cached here because every entry is a scalar read directly from the
            // dictionary.
            base.ClearCache();
        }
        #endregion

        #region protected declarations

        #endregion
        #endregion
    }

}
