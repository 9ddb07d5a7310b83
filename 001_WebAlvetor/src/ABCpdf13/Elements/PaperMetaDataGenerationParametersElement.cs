/*
 * Wraps a dictionary of parameters for generating a paper metadata symbol and exposes each entry
 * as a typed property. Every entry is a plain name, string or real value read or written on each
 * access, so there is no cache. Validate checks the entries in a fixed order, calling
 * validation.Start before each one. It reports missing required entries and values of Type and
 * Symbology outside their allowed names, and only reads the optional ones.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Deltas;
using WebAlvetor.ABCpdf13.Xps;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class PaperMetaDataGenerationParametersElement : Element
    {
        /// <summary>
        /// Construct an empty element of this class.
        /// </summary>
        public PaperMetaDataGenerationParametersElement()
        : base()
        {
        }

        /// <summary>
        /// Construct an element of this class from the given atom and host.
        /// </summary>
        public PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(new UMess("KIOAGHL_IaguxZtkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class from the given indirect object.
        /// </summary>
        public PaperMetaDataGenerationParametersElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj)) throw new ArgumentException(new UMess("KIOAGHL_IaguxHobjZkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class based on the given relation.
        /// </summary>
        /// <param name="relation">Relation element.</param>
        /// <param name="options">Element creation options.</param>
        public PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            // The parameterless constructor sets no Indirect flag here, so CreationOptions.Default
            // leaves the base class's default in place. Only the two explicit options change it
            // before Create builds the dictionary in the relation's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Atom is tested only after base.Assign succeeds; an atom that is not a dictionary
            // makes Assign return false, and the constructors then throw ArgumentException.
            return base.Assign(atom, host)
                // atom must be a DictAtom, otherwise assignment fails
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone<PaperMetaDataGenerationParametersElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Appends ten names after the base class's list, including ECC, NCodeWordRow and
            // NCodeWordCol.
            entries.AddRange(new string[] { "Type", "Version", "Symbology", "Width", "Height", "XSymWidth", "XSymHeight", "ECC", "NCodeWordRow", "NCodeWordCol" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version known to the base class wins. Otherwise most listed entries map to
            // PDF17Extension3, NCodeWordRow and NCodeWordCol map to PDF10, and an unlisted name
            // returns NONE.
            if (ver != PDFVersion.NONE) return ver;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF17Extension3;
                case "Version":
                    return PDFVersion.PDF17Extension3;
                case "Resolution":
                    return PDFVersion.PDF17Extension3;
                case "Caption":
                    return PDFVersion.PDF17Extension3;
                case "Symbology":
                    return PDFVersion.PDF17Extension3;
                case "Width":
                    return PDFVersion.PDF17Extension3;
                case "Height":
                    return PDFVersion.PDF17Extension3;
                case "XSymWidth":
                    return PDFVersion.PDF17Extension3;
                case "XSymHeight":
                    return PDFVersion.PDF17Extension3;
                case "ECC":
                    return PDFVersion.PDF17Extension3;
                case "NCodeWordRow":
                    return PDFVersion.PDF10;
                case "NCodeWordCol":
                    return PDFVersion.PDF10;

            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Even on this early return the finally block runs, so Finish is always paired
                // with Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string stm = EntryType;
                if (stm == null) validation.ReportMissingRequiredEntry();
                // Only the exact name "PaperMetaDataGenerationParameters" passes; a null Type was
                // already reported as missing and is not reported again as incorrect.
                if (stm != "PaperMetaDataGenerationParameters" && stm != null) validation.ReportIncorrectEntryValue(stm);
                validation.Start("Version");
                // Presence only: any real value passes.
                if (EntryVersion == null) validation.ReportMissingRequiredEntry();
                validation.Start("Resolution");
                // Resolution and Caption are optional and only read, so just an exception thrown
                // while reading them is reported.
                double? d1 = EntryResolution; // opt
                validation.Start("Caption");
                string t1 = EntryCaption; // opt
                validation.Start("Symbology");
                string stm2 = EntrySymbology;
                if (stm2 == null) validation.ReportMissingRequiredEntry();
                // Three names are accepted. For example "QRCode" passes, "Aztec" is reported as
                // incorrect, and null is reported only as missing.
                if (stm2 != "PDF417" && stm2 != "DataMatrix" && stm2 != "QRCode" && stm2 != null) validation.ReportIncorrectEntryValue(stm2);
                validation.Start("Width");
                // Width, Height, XSymWidth and XSymHeight are checked for presence only; there is
                // no range check, so zero or negative values pass.
                if (EntryWidth == null) validation.ReportMissingRequiredEntry();
                validation.Start("Height");
                if (EntryHeight == null) validation.ReportMissingRequiredEntry();
                validation.Start("XSymWidth");
                if (EntryXSymWidth == null) validation.ReportMissingRequiredEntry();
                validation.Start("XSymHeight");
                if (EntryXSymHeight == null) validation.ReportMissingRequiredEntry();
                validation.Start("ECC");
                // ECC, NCodeWordRow and NCodeWordCol are read without a missing-entry report, so
                // their absence produces no report here.
                double? d2 = EntryECC; // opt
                validation.Start("NCodeWordRow");
                double? d3 = EntryNCodeWordRow; // opt
                validation.Start("NCodeWordCol");
                double? d4 = EntryNCodeWordCol; // opt
            }
            catch (Exception ex)
            {
                // An exception stops the remaining entry checks and is reported against this
                // element instead of propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Clears the context set before the entry checks, so it does not remain attached
                // to this element after validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Type.
        /// </summary>
        public string EntryType
        {
            get
            {
                // Read as a name each time; Validate treats a null result as a missing entry.
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        /// <summary>
        /// Version.
        /// </summary>
        public double? EntryVersion
        {
            get
            {
                return GetReal("Version");
            }
            set
            {
                SetReal("Version", value);
            }
        }

        /// <summary>
        /// Resolution.
        /// </summary>
        public double? EntryResolution
        {
            get
            {
                return GetReal("Resolution");
            }
            set
            {
                SetReal("Resolution", value);
            }
        }

        /// <summary>
        /// Caption.
        /// </summary>
        public string EntryCaption
        {
            get
            {
                // Caption is read as a string, while Type and Symbology are read as names.
                return GetString("Caption");
            }
            set
            {
                SetString("Caption", value);
            }
        }

        /// <summary>
        /// Symbology. Possible values are equal to names of type DataMatrix, PDF417, QRCode.
        /// </summary>
        public string EntrySymbology
        {
            get
            {
                // Validate accepts only the three names listed in the summary; the setter itself
                // writes any name.
                return GetName("Symbology");
            }
            set
            {
                SetName("Symbology", value);
            }
        }

        /// <summary>
        /// Width.
        /// </summary>
        public double? EntryWidth
        {
            get
            {
                return GetReal("Width");
            }
            set
            {
                SetReal("Width", value);
            }
        }

        /// <summary>
        /// Height.
        /// </summary>
        public double? EntryHeight
        {
            get
            {
                return GetReal("Height");
            }
            set
            {
                SetReal("Height", value);
            }
        }

        /// <summary>
        /// XSymWidth.
        /// </summary>
        public double? EntryXSymWidth
        {
            get
            {
                return GetReal("XSymWidth");
            }
            set
            {
                SetReal("XSymWidth", value);
            }
        }

        /// <summary>
        /// XSymHeight.
        /// </summary>
        public double? EntryXSymHeight
        {
            get
            {
                return GetReal("XSymHeight");
            }
            set
            {
                SetReal("XSymHeight", value);
            }
        }

        /// <summary>
        /// ECC.
        /// </summary>
        public double? EntryECC
        {
            get
            {
                return GetReal("ECC");
            }
            set
            {
                SetReal("ECC", value);
            }
        }

        /// <summary>
        /// NCodeWordRow.
        /// </summary>
        public double? EntryNCodeWordRow
        {
            get
            {
                return GetReal("NCodeWordRow");
            }
            set
            {
                SetReal("NCodeWordRow", value);
            }
        }

        /// <summary>
        /// NCodeWordCol.
        /// </summary>
        public double? EntryNCodeWordCol
        {
            get
            {
                return GetReal("NCodeWordCol");
            }
            set
            {
                SetReal("NCodeWordCol", value);
            }
        }



        /// <summary>
        /// Removes any cached element wrappers. This may be useful if a wrapper is no longer attached
        /// to a document.
        /// </summary>
        public override void ClearCache()
        {
            // Only the base cache is cleared, since every entry of this class is read directly
            // from the dictionary.
            base.ClearCache();
        }



    }
}
