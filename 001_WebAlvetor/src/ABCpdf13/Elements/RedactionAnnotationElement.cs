using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// RedactionAnnotationElement represents the annotation of type RedactionAnnotation.
    /// </summary>
    public class RedactionAnnotationElement : MarkupAnnotationElement
    {
        #region Protected Variables
        /// <summary>
        /// The EntryQuadPoints variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryQuadPoints;
        /// <summary>
        /// The EntryIC variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;
        /// <summary>
        /// The EntryRO variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryRO;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the RedactionAnnotationElement class.
        /// </summary>
        public RedactionAnnotationElement()
        {
            // Annotations default to indirect objects; the relation constructor can still force a
            // direct object with CreationOptions.Direct.
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the RedactionAnnotationElement class.
        /// </summary>
        /// <param name="atom">Atom this element is to wrap around. The atom 
        /// must actually be a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom 
        /// or ArrayAtom, otherwise the creation will fail.</param>
        /// <param name="host">The host document/object of the atom and this new 
        /// element.</param>
        /// <exception cref="System.ArgumentException">Thrown if the atom is 
        /// not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom or ArrayAtom.</exception>
        public RedactionAnnotationElement(Atom atom, IndirectObject host) :
            this()
        {
            // This runs after the parameterless constructor, so Indirect is already true when
            // Assign is called.
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create element!");
        }

        /// <summary>
        /// Initializes a new instance of the RedactionAnnotationElement class.
        /// </summary>
        /// <param name="obj">Indirect object this element is to wrap around.</param>
        /// <exception cref="System.ArgumentException">Thrown if the atom of the 
        /// object is not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom or ArrayAtom.</exception>
        public RedactionAnnotationElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create element!");
        }

        /// <summary>
        /// Initializes a new instance of the RedactionAnnotationElement class.
        /// </summary>
        /// <param name="relation">Exisiting child element that is to be the 
        /// parent's sibling. This element must be fully formed.</param>
        /// <param name="options">Whether to create a direct of indirect object.
        /// </param>
        /// <exception cref="System.ArgumentException">Thrown if the atom of the 
        /// object is not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom or ArrayAtom.</exception>
        public RedactionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }
        #endregion

        #region Public Properties, Indexers, Methods
        /// <summary>
        /// Clones the element.
        /// </summary>
        /// <returns>Cloned RedactionAnnotationElement.</returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// Gets a list of all required entries.
        /// </summary>
        /// <param name="entries">List to be loaded with required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            // Subtype and DA are added as required here, even though the summary of EntryDA says
            // DA is needed only when OverlayText is present.
            entries.AddRange(new string[] {
				"Subtype",
				"DA",
			});
        }

        /// <summary>
        /// Gets the version of the specified entry in the context of this object.
        /// </summary>
        /// <returns>PDFVersion of the specified entry in the context of this object.</returns>
        /// <param name="entry">Key for dictionary.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Only entries the base class leaves at None get a version from the switch below, and
            // every case there also yields PDF10.
            PDFVersion rc = base.GetEntryVersion(entry);
            if (PDFVersion.None != rc)
                return rc;
            switch (entry)
            {
                case "Subtype":
                    rc = PDFVersion.PDF10;
                    break;
                case "QuadPoints":
                    rc = PDFVersion.PDF10;
                    break;
                case "IC":
                    rc = PDFVersion.PDF10;
                    break;
                case "RO":
                    rc = PDFVersion.PDF10;
                    break;
                case "OverlayText":
                    rc = PDFVersion.PDF10;
                    break;
                case "Repeat":
                    rc = PDFVersion.PDF10;
                    break;
                case "DA":
                    rc = PDFVersion.PDF10;
                    break;
                case "Q":
                    rc = PDFVersion.PDF10;
                    break;
            }
            return rc;
        }

        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Object to record validation issues.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                this.ValidationContext = validation;

                validation.Start("Subtype");
                {
                    string val = EntrySubtype;
                    // A missing Subtype is reported as a missing required entry; a present Subtype
                    // other than Redact is reported as a wrong value.
                    if (null == val)
                        validation.ReportMissingRequiredEntry();

                    if (val != "Redact" && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }

                validation.Start("QuadPoints");
                {
                    IList<double> val = EntryQuadPoints;
                    if (null != val)
                    {
                        var count = val.Count;
                        try
                        {
                            mEntryQuadPoints.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var o = val[i];
                            }
                        }
                        finally
                        {
                            mEntryQuadPoints.ValidationContext = null;
                        }
                    }
                }
                validation.Start("IC");
                {
                    IList<double> val = EntryIC;
                    if (null != val)
                    {
                        var count = val.Count;
                        // IC must hold exactly three numbers, and each must be between 0.0 and 1.0
                        // inclusive; for example, [1 0.5 2] is reported once, for the 2.
                        if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
                        try
                        {
                            mEntryIC.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var v = val[i];
                                // An out-of-range value is reported as its text; the lower and
                                // upper bounds are checked independently.
                                if (v < 0.0) validation.ReportIncorrectEntryValue(v.ToString());
                                if (v > 1.0) validation.ReportIncorrectEntryValue(v.ToString());
                            }
                        }
                        finally
                        {
                            mEntryIC.ValidationContext = null;
                        }
                    }
                }
                validation.Start("RO");
                {
                    FormXObjectElement val = EntryRO;
                    if (null != val)
                    {
                        // RO must be an indirect reference. A direct RO is reported, but it is
                        // still validated on the next line.
                        if (null == val.Ref && this.ValidationContext != null)
                            this.ValidationContext.ReportNotIndirectObject();
                        val.Validate(validation);
                    }
                }
                validation.Start("OverlayText");
                {
                    string val = EntryOverlayText;
                }
                validation.Start("Repeat");
                {
                    bool? val = EntryRepeat;
                }
                validation.Start("DA");
                {
                    // DA is only read here. Its absence is not reported at this point even though
                    // GetRequiredEntries lists it.
                    string val = EntryDA;
                }
                validation.Start("Q");
                {
                    int? val = EntryQ;
                    // Q is accepted only in the range 0 to 2; for example, 3 or -1 is reported.
                    if (null != val && 0 > val) validation.ReportIncorrectEntryValue(val.ToString());
                    if (null != val && 2 < val) validation.ReportIncorrectEntryValue(val.ToString());
                }
            }
            catch (System.Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #region Entries
        /// <summary>
        /// (Optional; PDF 1.6) An array of 8×n numbers specifying the coordinates of 
        /// quadrilaterals (hence 4×n points) that should be removed when applying 
        /// the redactions.
        /// </summary>
        public IList<double> EntryQuadPoints
        {
            get
            {
                if (null == mEntryQuadPoints)
                    mEntryQuadPoints = GetAtomicArrayElement<double>("QuadPoints", false, AtomicTypes.Numbers);
                return mEntryQuadPoints;
            }
            set { mEntryQuadPoints = SetAtomicArrayElement<double>("QuadPoints", AtomicTypes.Numbers, mEntryQuadPoints, value); }
        }
        /// <summary>
        /// The interior color that should be used to fill the annotation. If this 
        /// entry is not present, then no fill shall occur.
        /// </summary>
        public IList<double> EntryIC
        {
            get
            {
                if (null == mEntryIC)
                    mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
                return mEntryIC;
            }
            set { mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value); }
        }
        /// <summary>
        /// (Optional) A form XObject defining any graphics to be used as an 
        /// overlay or underlay for the effect of the redaction.
        /// </summary>
        public FormXObjectElement EntryRO
        {
            get
            {
                if (null == mEntryRO)
                    mEntryRO = GetElement<FormXObjectElement>("RO", true, null);
                return mEntryRO;
            }
            set { mEntryRO = SetElement<FormXObjectElement>("RO", true, null, value); }
        }
        /// <summary>
        /// (Optional) Text to be displayed as an overlay over the redacted area.
        /// </summary>
        public string EntryOverlayText
        {
            get { return GetString("OverlayText"); }
            set { SetString("OverlayText", value); }
        }
        /// <summary>
        /// (Optional) If true, and the OverlayText entry is present, the overlay text 
        /// is repeated multiple times over the redacted area.
        /// </summary>
        public bool? EntryRepeat
        {
            get { return GetBool("Repeat"); }
            set { SetBool("Repeat", value); }
        }
        /// <summary>
        /// (Required if OverlayText is present) Default appearance string to 
        /// use in formatting the overlay text.
        /// </summary>
        public string EntryDA
        {
            get { return GetString("DA"); }
            set { SetString("DA", value); }
        }
        /// <summary>
        /// (Optional) An integer specifying the justification of the overlay text.
        /// </summary>
        public int? EntryQ
        {
            get { return GetNum("Q"); }
            set { SetNum("Q", value); }
        }
        #endregion
        /// <summary>
        /// Clears the cache of all elements. This only recursively walks
        /// loaded child elements. If a child is lazily loaded it won't be
        /// cleared. It's for advanced users that are optimising performance.
        /// </summary>
        public override void ClearCache()
        {
            // After clearing, QuadPoints, IC and RO are looked up again on their next get.
            base.ClearCache();
            mEntryQuadPoints = null;
            mEntryIC = null;
            mEntryRO = null;
        }
        #endregion
    }
}
