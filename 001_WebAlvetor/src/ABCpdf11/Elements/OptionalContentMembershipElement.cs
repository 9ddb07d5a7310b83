using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// This class represents the optional content membership dictionary.
    /// </summary>
    public class OptionalContentMembershipElement : Element
    {
        /// <summary>
        /// The type of PDF object that this dictionary describes.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(PdfName.Type);
            }
            set
            {
                SetName(PdfName.Type, value);
            }
        }

        /// <summary>
        /// One or more optional content group dictionaries that together express the visibility of content
        /// in terms of the visibility of the groups.
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs
        {
            get
            {
                // Read lazily and cached; the flags here differ from the OCGs array in the
                // properties dictionary, so the two arrays are not read in the same way.
                return mEntryOCGs ?? (mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(PdfName.OCGs, false, true, true, null));
            }
            set
            {
                mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(PdfName.OCGs, false, true, true, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

        /// <summary>
        /// A string specifying the type of expression that the visibility policy expresses. 
        /// </summary>
        public string EntryP
        {
            get
            {
                return GetName(PdfName.P);
            }
            set
            {
                SetName(PdfName.P, value);
            }
        }

        /// <summary>
        /// An array specifying a visibility expression; For a discussion of visibility expressions, see Table 67. 
        /// If P is AllOn or AnyOff, this entry is present but not used. 
        /// May be nested more than one level in that an operand in the visibility expression may itself be an array. 
        /// Situations in which visibility has to be computed from OCGs are: (a) when using OCMD's in content streams, (b) when generating the
        /// UI to show all the layers and their effective visibility to the user, (c) when considering whether a particular annotation should be
        /// considered for rendering or event handling at a certain time, (d) when considering whether a particular interactive form field or
        /// its associated widget annotations should be considered for rendering, event handling, or exporting.
        /// </summary>
        public ArrayElement<Element> EntryVE
        {
            get
            {
                // The autodetect factory lets each operand come back as whatever element type
                // matches it, because the expression can hold nested arrays as well as groups.
                return mEntryVE ?? (mEntryVE = GetArrayElement<Element>(PdfName.VE, false, false, false, ElementFactories.AutodetectFactory));
            }
            set
            {
                mEntryVE = SetArrayElement<Element>(PdfName.VE, false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryVE;

        // CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OptionalContentMembershipElement()
        {
        }

        /// <summary>
        /// Constructor to initialize an instance from an atom and the host.
        /// </summary>
        public OptionalContentMembershipElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Res.Exceptions.wkOptionalContentMembershipElement);
        }

        /// <summary>
        /// Constructor to initialize an instance from a minimal indirect object.
        /// </summary>
        public OptionalContentMembershipElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Res.Exceptions.wkOptionalContentMembershipElement);
        }

        /// <summary>
        /// Constructor to create a new OptionalContentMembership object in the PDF document of the passed element.
        /// </summary>
        /// <param name="relation">An element relative to which the new content will be created.</param>
        /// <param name="options">The creation options.</param>
        public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave Indirect at its default, because this
            // default constructor sets nothing.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a non empty atom and its host to this instance.
        /// </summary>
        /// <returns>Returns true on success, false if the atom is of an incompatible type or does not conform.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted on top of the base rules.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Creates a new element of the same type with clones of all the contents. The clone will be indirect.
        /// </summary>
        public override object Clone()
        {
            return Clone<OptionalContentMembershipElement>(this, Indirect);
        }
		
		internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only Type is listed here; OCGs, P and VE are optional in this class.
            entries.AddRange(new string[] { PdfName.Type });
        }

        /// <summary>
        /// Get a minimum required PDF version for the entry.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            // A base version takes priority; VE is the only entry here that needs version 1.6.
            if (entry == PdfName.Type || entry == PdfName.OCGs || entry == PdfName.P) return PDFVersion.PDF10;
            if (entry == PdfName.VE) return PDFVersion.PDF16;
            return ver;
        }

        /// <summary>
        /// Validate this element against a set of rules and constraints defined by the passed validation information.
        /// Validation results are reported to the Validate Started/Finished events.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(PdfName.Type);
                var type = EntryType;
                if (type == null) validation.ReportMissingRequiredEntry();
                // A missing Type is reported once; any value other than the membership type name
                // is reported as incorrect.
                switch (type)
                {
                    case PdfName.OCMDValue: break;
                    default:
                        if (type != null) validation.ReportIncorrectEntryValue(type);
                        break;
                }

                validation.Start(PdfName.OCGs);
                var ocgs = EntryOCGs;
                if (ocgs != null)
                {
                    var cnt = ocgs.Count;
                    try
                    {
                        // The context is put on the array for the loop only and is cleared in the
                        // finally block.
                        mEntryOCGs.ValidationContext = ValidationContext;
                        for (int k = 0; k < cnt; k++)
                        {
                            var ocg = ocgs[k];
                            if (ocg != null)
                            {
                                // Null groups are skipped; each group present is validated in
                                // full.
                                if (ocg != null) ocg.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOCGs.ValidationContext = null;
                    }
                }

                validation.Start(PdfName.P);
                var p = EntryP;
                // P is optional; a null value is not reported, and any name outside the four
                // policies is reported as incorrect.
                switch (p)
                {
                    case PdfName.AllOnValue:
                    case PdfName.AnyOnValue:
                    case PdfName.AnyOffValue:
                    case PdfName.AllOffValue:
                        break;
                    default:
                        if (p != null) validation.ReportIncorrectEntryValue(p);
                        break;
                }

                validation.Start(PdfName.VE);
                var ve = EntryVE;
                if (ve != null)
                {
                    var cnt = ve.Count;
                    try
                    {
                        mEntryVE.ValidationContext = ValidationContext;
                        for (int k = 0; k < cnt; k++)
                        {
                            // Each non-null operand is validated through its own element type; the
                            // nested arrays allowed by the summary are handled by that element.
                            var ver = ve[k];
                            if (ver != null)
                            {
                                ver.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryVE.ValidationContext = null;
                    }
                }
            }
            catch (Exception x)
            {
                // An exception is reported against this element and stops the checks that remain.
                validation.ReportException(this, x);
            }
            finally
            {
                // The finally block balances the Start made above, whatever path was taken.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Both cached arrays are dropped so the next read reflects the current dictionary.
            mEntryOCGs = null;
            mEntryVE = null;
        }
    }
}
