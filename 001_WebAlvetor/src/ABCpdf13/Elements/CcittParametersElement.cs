using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Contains parameters (see ParameterElement) that are used in CCITT image streams.
    /// </summary>
    public class CcittParametersElement : ParameterElement
    {
        /// <summary>
        /// Constructs a new CcittParametersElement.
        /// </summary>
        public CcittParametersElement() : base() { }

        /// <summary>
        /// Creates a new CcittParametersElement from an existing Atom and IndirectObject host.
        /// </summary>
        /// <param name="atom">Atom to use</param>
        /// <param name="host">IndirectObject containing the Atom</param>
        public CcittParametersElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        /// <summary>
        /// Creates a new CcittParametersElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject to use</param>
        public CcittParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Creates a new CcittParametersElement from an existing Element.
        /// </summary>
        /// <param name="relation">Existing element to relate the new element to</param>
        /// <param name="options">CreationOption to apply when creating the element</param>
        public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Returns a copy of the Element as a new added indirect object.
        /// </summary>
        public override object Clone()
        {
            return Clone<CcittParametersElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the earliest PDF version the given entry name is valid for.
        /// </summary>
        /// <param name="entry">Entry name to check against.</param>
        /// <returns>Earliest PDF version entry name is valid for.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions take priority, and local entries are consulted only when the base
            // returns None.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.None) return entryVersion;
            // All eight CCITT entries share the same earliest version.
            if (entry == am.bkj(1512981740) || entry == am.bkj(1512992430) || entry == am.bkj(1512992446) || entry == am.bkj(1512992385)
                || entry == am.bkj(1512992403) || entry == am.bkj(1512992366) || entry == am.bkj(1512992383) || entry == am.bkj(1512992334))
                entryVersion = PDFVersion.PDF10;
            return entryVersion;
        }

        /// <summary>
        /// Validate this element against the PDF spec.
        /// </summary>
        /// <param name="validation">Validation process context.</param>
        public override void Validate(Validation validation)
        {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // Each Start names the entry being checked, so any report made by the following
                // getter or test is tied to that entry.
                ValidationContext = validation;
                validation.Start(am.bkj(1512981740));
                // Boolean and K values are read only so that type errors surface, and no range
                // rule is applied to them here.
                int? tempK = EntryK;
                validation.Start(am.bkj(1512992430));
                bool? tempEndOfLine = EntryEndOfLine;
                validation.Start(am.bkj(1512992446));
                bool? tempEncodedByteAlign = EntryEncodedByteAlign;
                validation.Start(am.bkj(1512992385));
                int? tempColumns = EntryColumns;
                // A null value compares false with 0, so an absent entry is never reported, only a
                // present negative one.
                if (tempColumns < 0) validation.ReportIncorrectEntryValue(tempColumns.ToString());
                validation.Start(am.bkj(1512992403));
                int? tempRows = EntryRows;
                // Rows follows the same rule as Columns: zero is accepted and only negatives are
                // flagged.
                if (tempRows < 0) validation.ReportIncorrectEntryValue(tempRows.ToString());
                validation.Start(am.bkj(1512992366));
                bool? tempEndOfBlock = EntryEndOfBlock;
                validation.Start(am.bkj(1512992383));
                bool? tempBlackIs1 = EntryBlackIs1;
                validation.Start(am.bkj(1512992334));
                int? tempDamagedRowsBeforeError = EntryDamagedRowsBeforeError;
                // The damaged row count may be zero, and only a negative count is reported.
                if (tempDamagedRowsBeforeError < 0) validation.ReportIncorrectEntryValue(tempDamagedRowsBeforeError.ToString());
                ValidationContext = null;
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// Encoding scheme to use, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public int? EntryK
        {
            get { return GetNum(am.bkj(1512981740)); }
            set { SetNum(am.bkj(1512981740), value); }
        }

        /// <summary>
        /// Whether end-of-line bit patterns are expected, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public bool? EntryEndOfLine
        {
            get { return GetBool(am.bkj(1512992430)); }
            set { SetBool(am.bkj(1512992430), value); }
        }

        /// <summary>
        /// New byte boundary at end of each row if TRUE, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public bool? EntryEncodedByteAlign
        {
            get { return GetBool(am.bkj(1512992446)); }
            set { SetBool(am.bkj(1512992446), value); }
        }

        /// <summary>
        /// Width, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public int? EntryColumns
        {
            get { return GetNum(am.bkj(1512992385)); }
            set { SetNum(am.bkj(1512992385), value); }
        }

        /// <summary>
        /// Height (number of rows), PDFVersion 10.  Enter value - optional.
        /// </summary>
        public int? EntryRows
        {
            get { return GetNum(am.bkj(1512992403)); }
            set { SetNum(am.bkj(1512992403), value); }
        }

        /// <summary>
        /// Whether to expect RTC End of block, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public bool? EntryEndOfBlock
        {
            get { return GetBool(am.bkj(1512992366)); }
            set { SetBool(am.bkj(1512992366), value); }
        }

        /// <summary>
        /// Whether 1-bits are to be interpreted as black, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public bool? EntryBlackIs1
        {
            get { return GetBool(am.bkj(1512992383)); }
            set { SetBool(am.bkj(1512992383), value); }
        }

        /// <summary>
        /// Number of damaged rows at the beginning of the image, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public int? EntryDamagedRowsBeforeError
        {
            get { return GetNum(am.bkj(1512992334)); }
            set { SetNum(am.bkj(1512992334), value); }
        }
        override public void ClearCache()
        {
            base.ClearCache();
        }

    }
}
