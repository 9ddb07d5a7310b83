namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Dictionary element - NumberFormatElement.
    /// </summary>
    public class NumberFormatElement : Element
    {
        /// <summary>
        /// Create a Element from an atom and a host
        /// </summary>
        /// <param name="atom">Underlying atom</param>
        /// <param name="host">Owning host</param>
        public NumberFormatElement(Atom atom, IndirectObject host)
            : this()
        {
            // Construction throws when Assign fails, for example because the atom is not a
            // dictionary.
            if (!this.Assign(atom, host)) { throw new ArgumentException("Could not assign atom to element"); }
        }

        /// <summary>
        /// Create a Element from an indirect object
        /// </summary>
        /// <param name="obj">The indirect object to work from</param>
        public NumberFormatElement(IndirectObject obj)
            : this()
        {
            // Construction throws when the indirect object cannot be assigned to a dictionary
            // element.
            if (!this.Assign(obj)) { throw new ArgumentException("Could not assign indirect object to element"); }
        }

        /// <summary>
        /// Create a NumberFormatElement, based on relation parameter options
        /// </summary>
        /// <param name="relation">Element from which new element is created</param>
        /// <param name="options">[Optional] If CreationOptions.Indirect or CreationOptions.Direct is specified, wrapping type is overridden. Any other value is ignored.</param>
        public NumberFormatElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Unlike the navigator, the default here leaves Indirect at the base class value; only
            // an explicit option changes it.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            // The new dictionary is created in the host of the relation element.
            this.Create(relation.Host);
        }

        /// <summary>
        /// Create a NumberFormat
        /// </summary>
        public NumberFormatElement()
        {
        }

        /// <summary>
        /// Validity checks for this/sub objects (Optimising / Analysis).
        /// </summary>
        /// <param name="atom">Underlying atom.</param>
        /// <param name="host">Owning PDF.</param>
        /// <returns>True if operation succeeded.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only when the base accepts the atom and the atom is a
            // dictionary.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Deep copy of NumberFormatElement.
        /// </summary>
        /// <returns>Copy of instance.</returns>
        public override object Clone()
        {
            // The clone keeps this instance's indirect or direct wrapping.
            return Element.Clone<NumberFormatElement>(this, this.Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // U (a string) and C (a real number) are required; Validate reports both separately
            // when they are missing.
            entries.AddRange(new string[] { ElementNames.U, ElementNames.C });
        }

        /// <summary>
        /// Returns the PDFVersion for the specified entry.
        /// </summary>
        /// <param name="entry">Entry of interest.</param>
        /// <returns>Entry version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base-class versions take precedence; every number format entry listed here is
            // treated as PDF 1.0.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) { return version; }
            switch (entry)
            {
                case ElementNames.Type: return PDFVersion.PDF10;
                case ElementNames.U: return PDFVersion.PDF10;
                case ElementNames.C: return PDFVersion.PDF10;
                case ElementNames.F: return PDFVersion.PDF10;
                case ElementNames.D: return PDFVersion.PDF10;
                case ElementNames.FD: return PDFVersion.PDF10;
                case ElementNames.RT: return PDFVersion.PDF10;
                case ElementNames.RD: return PDFVersion.PDF10;
                case ElementNames.PS: return PDFVersion.PDF10;
                case ElementNames.SS: return PDFVersion.PDF10;
                case ElementNames.O: return PDFVersion.PDF10;
            }
            return PDFVersion.None;
        }

        /// <summary>
        /// Validity checks for this/sub objects (Optimising / Analysis).
        /// </summary>
        /// <param name="validation">Validation state for this analysis pass.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start refuses elements already seen in this pass, which avoids validating shared
                // dictionaries twice.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(ElementNames.Type);
                switch (this.EntryType)
                {
                    case ElementNames.NumberFormat: break;
                    // Only a present Type other than NumberFormat is reported; a missing Type
                    // passes.
                    default: if (this.EntryType != null) { validation.ReportIncorrectEntryValue(this.EntryType); } break;
                }

                validation.Start(ElementNames.U); if (this.EntryU == null) { validation.ReportMissingRequiredEntry(); }

                // A C of zero passes this check; only a missing C is reported.
                validation.Start(ElementNames.C); if (this.EntryC == null) { validation.ReportMissingRequiredEntry(); }

                validation.Start(ElementNames.F);
                {
                    string entry = this.EntryF;
                    // F must be one of the names D, F, Bhalf or B when present; a missing F is not
                    // reported.
                    switch (entry)
                    {
                        case ElementNames.D: break;
                        case ElementNames.F: break;
                        case ElementNames.Bhalf: break;
                        case ElementNames.B: break;
                        default: if (entry != null) { validation.ReportIncorrectEntryValue(entry); } break;
                    }
                }

                validation.Start(ElementNames.D);
                {
                    int? entry = this.EntryD;
                    // A lifted comparison with null is false, so a missing D passes; a D of 0 or
                    // less is reported, for example 0 gives "0".
                    if (entry < 1) { validation.ReportIncorrectEntryValue(entry.ToString()); }
                }

                // Entries with no value rule are still read so that a value of the wrong type can
                // be reported.
                validation.Start(ElementNames.FD); { bool? entry = this.EntryFD; }

                validation.Start(ElementNames.RT); { string entry = this.EntryRT; }

                validation.Start(ElementNames.RD); { string entry = this.EntryRD; }

                validation.Start(ElementNames.PS); { string entry = this.EntryPS; }

                validation.Start(ElementNames.SS); { string entry = this.EntrySS; }

                validation.Start(ElementNames.O);
                {
                    string entry = this.EntryO;
                    // O must be R or L when present.
                    switch (entry)
                    {
                        case ElementNames.R: break;
                        case ElementNames.L: break;
                        default: if (entry != null) { validation.ReportIncorrectEntryValue(entry); } break;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported against this element so analysis continues with other
                // objects.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is always cleared and Finish is always called, even when Start
                // returned false.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Underlying value of entry Type - &lt;see cref="string"/>.
        /// </summary>
        public string EntryType
        {
            get { return this.GetName(ElementNames.Type); }
            set { this.SetName(ElementNames.Type, value); }
        }

        /// <summary>
        /// Underlying value of entry unitString(U) - &lt;see cref="string"/>.
        /// </summary>
        public string EntryU
        {
            get { return this.GetString(ElementNames.U); }
            set { this.SetString(ElementNames.U, value); }
        }

        /// <summary>
        /// Underlying value of entry conversionFactor(C) - &lt;see cref="Nullable{double}"/>.
        /// </summary>
        public double? EntryC
        {
            get { return this.GetReal(ElementNames.C); }
            set { this.SetReal(ElementNames.C, value); }
        }

        /// <summary>
        /// Underlying value of entry Fraction(F) - &lt;see cref="string"/>.
        /// </summary>
        public string EntryF
        {
            get { return this.GetName(ElementNames.F); }
            set { this.SetName(ElementNames.F, value); }
        }

        /// <summary>
        /// Underlying value of entry Denominator(D) - &lt;see cref="Nullable{int}"/>.
        /// </summary>
        public int? EntryD
        {
            get { return this.GetNum(ElementNames.D); }
            set { this.SetNum(ElementNames.D, value); }
        }

        /// <summary>
        /// Underlying value of entry FD - &lt;see cref="Nullable{bool}"/>.
        /// </summary>
        public bool? EntryFD
        {
            get { return this.GetBool(ElementNames.FD); }
            set { this.SetBool(ElementNames.FD, value); }
        }

        /// <summary>
        /// Underlying value of entry RealFormat(RT) - &lt;see cref="string"/>.
        /// </summary>
        public string EntryRT
        {
            get { return this.GetString(ElementNames.RT); }
            set { this.SetString(ElementNames.RT, value); }
        }

        /// <summary>
        /// Underlying value of entry RealDenominator(RD) - &lt;see cref="string"/>.
        /// </summary>
        public string EntryRD
        {
            get { return this.GetString(ElementNames.RD); }
            set { this.SetString(ElementNames.RD, value); }
        }

        /// <summary>
        /// Underlying value of entry PreDecimalSpace(PS) - &lt;see cref="string"/>.
        /// </summary>
        public string EntryPS
        {
            get { return this.GetString(ElementNames.PS); }
            set { this.SetString(ElementNames.PS, value); }
        }

        /// <summary>
        /// Underlying value of entry SuppressedDigitsSpace(SS) - &lt;see cref="string"/>.
        /// </summary>
        public string EntrySS
        {
            get { return this.GetString(ElementNames.SS); }
            set { this.SetString(ElementNames.SS, value); }
        }

        /// <summary>
        /// Underlying value of entry orientation(O) - &lt;see cref="string"/>.
        /// </summary>
        public string EntryO
        {
            get { return this.GetName(ElementNames.O); }
            set { this.SetName(ElementNames.O, value); }
        }

        /// <summary>
        /// Reset casched values.
        /// </summary>
        public override void ClearCache()
        {
            // There are no cached entries here, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
