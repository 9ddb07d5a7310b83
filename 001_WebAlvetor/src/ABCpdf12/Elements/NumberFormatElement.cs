/*
 * Wraps a number format dictionary with typed properties that read and write the dictionary on
 * every access, with nothing cached. U and C are the required keys, and every key handled here
 * maps to PDF 1.0. Validate checks each key in turn under validation.Start and reports missing
 * required values as well as names or integers outside the accepted sets.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents number format dictionary.
    /// </summary>
    public class NumberFormatElement : Element
    {
        #region properties

        //name
        //? type = 'NumberFormat'
        public string EntryType { get { return GetName(PDFNames.TYPE); } set { SetName(PDFNames.TYPE, value); } }

        //text string
        //required
        public string EntryU { get { return GetString(PDFNames.U); } set { SetString(PDFNames.U, value); } }

        //number
        //required
        public double? EntryC { get { return GetReal(PDFNames.C); } set { SetReal(PDFNames.C, value); } }

        //name
        //values: D, F, R, T
        public string EntryF { get { return GetName(PDFNames.F); } set { SetName(PDFNames.F, value); } }

        //integer
        //values: any over 0
        public int? EntryD { get { return GetNum(PDFNames.D); } set { SetNum(PDFNames.D, value); } }

        //boolean
        public bool? EntryFD { get { return GetBool(PDFNames.FD); } set { SetBool(PDFNames.FD, value); } }

        //text string
        //optional
        public string EntryRT { get { return GetString(PDFNames.RT); } set { SetString(PDFNames.RT, value); } }

        //text string
        //optional
        public string EntryRD { get { return GetString(PDFNames.RD); } set { SetString(PDFNames.RD, value); } }

        //text string
        //optional
        public string EntryPS { get { return GetString(PDFNames.PS); } set { SetString(PDFNames.PS, value); } }

        //text string
        //optional
        public string EntrySS { get { return GetString(PDFNames.SS); } set { SetString(PDFNames.SS, value); } }

        //name
        //values: S, P
        public string EntryO { get { return GetName(PDFNames.O); } set { SetName(PDFNames.O, value); } }

        #endregion

        #region constructors

        /// <summary>
        /// Unlike NavigatorElement, the parameterless constructor leaves Indirect at the base
        /// default instead of forcing it on.
        /// </summary>
        public NumberFormatElement() { }

        public NumberFormatElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(AtomErrorMessage);
        }

        public NumberFormatElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ObjectErrorMessage);
        }

        public NumberFormatElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default changes nothing, so the element keeps the base class's
            // indirect setting.
            if (options == CreationOptions.Indirect) Indirect = true;
	        if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted, so the atom and object constructors throw for
            // anything else.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }

        public override object Clone()
        {
            return Element.Clone<NumberFormatElement>(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // U and C are the two entries a valid number format must carry.
            entries.AddRange(new string[] { PDFNames.U, PDFNames.C });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Versions from the base class take precedence. The eleven keys handled here all map
            // to PDF 1.0, and any other key returns None.
            if (version != PDFVersion.None) return version;

            switch (entry)
            {
                case PDFNames.TYPE:
                case PDFNames.U:
                case PDFNames.C:
                case PDFNames.F:
                case PDFNames.D:
                case PDFNames.FD:
                case PDFNames.RT:
                case PDFNames.RD:
                case PDFNames.PS:
                case PDFNames.SS:
                case PDFNames.O: return PDFVersion.PDF10;
            }
            return PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Even when Start returns false, the finally block still runs and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(PDFNames.TYPE);
                switch (EntryType)
                {
                    case @"NumberFormat":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryType); break;
                }

                validation.Start(PDFNames.U);
                // Presence is the only check on U and C; their values are not inspected.
                if (EntryU == null) validation.ReportMissingRequiredEntry();

                validation.Start(PDFNames.C);
                if (EntryC == null) validation.ReportMissingRequiredEntry();

                //name
                validation.Start(PDFNames.F);
                // F may be missing or one of D, F, R or T; any other name is reported with its
                // value.
                switch (EntryF)
                {
                    case @"D":
                    case @"F":
                    case @"R":
                    case @"T":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryF); break;
                }

                //integer
                validation.Start(PDFNames.D);
                int? d = EntryD;
                // The lifted comparison is false for null, so an absent D passes; D = 0 or D = -3
                // is reported, and D = 1 is not.
                if (d < 1) validation.ReportIncorrectEntryValue(d.ToString());

                //boolean
                validation.Start(PDFNames.FD);
                // The remaining optional entries are read without checks, so a failing getter is
                // caught and reported for this element.
                bool? fd = EntryFD;

                //text string
                validation.Start(PDFNames.RT);
                string rt = EntryRT;

                //text string
                validation.Start(PDFNames.RD);
                string rd = EntryRD;

                //text string
                validation.Start(PDFNames.PS);
                string ps = EntryPS;

                //text string
                validation.Start(PDFNames.SS);
                string ss = EntrySS;

                //name
                validation.Start(PDFNames.O);
                // When present, O must be S or P.
                switch (EntryO)
                {
                    case @"S":
                    case @"P":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryO); break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a validation report for this element.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Clears the context set above and closes the Start made for this element.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            // This element caches no child wrappers, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
