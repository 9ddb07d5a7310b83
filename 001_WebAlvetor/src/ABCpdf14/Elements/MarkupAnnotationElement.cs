using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// MarkupAnnotationElement is a wrapper for a Markup Annotation Dictionary. 
    /// For additional details see ClassElement, 
    /// StructureElement and the namespace documentation.
    /// </summary>
	public class MarkupAnnotationElement : AnnotationElement
	{
        /// <summary>
        /// Used internally.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PopUpAnnotationElement mEntryPopup;
        /// <summary>
        /// Used internally.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryRC;
        /// <summary>
        /// Used internally.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AnnotationElement mEntryIRT;
        /// <summary>
        /// Used internally.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ExternalDataElement mEntryExData;

        /// <summary>
        /// Constructs new uninitialized instance of MarkupAnnotationElement .
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
        public MarkupAnnotationElement() : base() { Indirect = true; }
        
        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkupAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary; because the chained constructor runs
			// first, Indirect is already true at this point.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkupAnnotationElement(IndirectObject obj) : this()
		{
			// Throws when the indirect object does not hold a dictionary.
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}

        /// <summary>
        /// MarkupAnnotationElement constructor 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the indirect setting from the parameterless constructor, so
			// annotations are created as indirect objects unless Direct is passed.
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

        /// <summary>
        /// Deep copy
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<MarkupAnnotationElement>(this, Indirect);
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is added to the required entries on top of those the base annotation class
            // requires.
            entries.AddRange(new string[] { am.bkj(1512964490) });
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0) return v;
            // The base class resolves versions first, so this mapping for Subtype applies only
            // when the base returns zero.
            if (entry == am.bkj(1512964490)) v = PDFVersion.PDF17Extension3; // "Subtype"
            else if (entry == am.bkj(1512991442)) v = PDFVersion.PDF11; // "T"
            else if (entry == am.bkj(1512993931)) v = PDFVersion.PDF13; // "Popup"
            else if (entry == am.bkj(1512993915)) v = PDFVersion.PDF15; // "RC"
            else if (entry == am.bkj(1512991744)) v = PDFVersion.PDF15; // "CreationDate"
            else if (entry == am.bkj(1513005791)) v = PDFVersion.PDF15; // "IRT"
            else if (entry == am.bkj(1513005781)) v = PDFVersion.PDF15; // "Subj"
            else if (entry == am.bkj(1513010644)) v = PDFVersion.PDF16; // "RT"
            else if (entry == am.bkj(1512991598)) v = PDFVersion.PDF16; // "IT"
            else if (entry == am.bkj(1513011063)) v = PDFVersion.PDF17; // "ExData"

            return v;
        }

		/// <summary>
		/// Used internally.
		/// </summary>
		public override void Validate(Validation validation)
		{
            try 
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512964490));
                {
                    string t = EntrySubtype;
                    // Only presence is checked here; which Subtype values are allowed is left to
                    // the base or to subclasses.
                    if (t == null) validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512991442));
                {
                    string t = EntryT;
                }
                validation.Start(am.bkj(1512993931));
                PopUpAnnotationElement cPopup = EntryPopup;
                if (cPopup != null)
                {
                    // Popup and IRT must be indirect references; an inline dictionary is reported
                    // but is still validated.
                    if (cPopup.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    cPopup.Validate(validation);
                }
                validation.Start(am.bkj(1512993915));
                Element cRC = EntryRC;
                // Reading Text forces the string to be decoded, so a malformed string is caught by
                // the surrounding handler.
                if (cRC != null && cRC.Atom is StringAtom) { string t = ((StringAtom)cRC.Atom).Text; }
                if (cRC != null) cRC.Validate(validation);
                validation.Start(am.bkj(1512991744));
                {
                    string t = EntryCreationDate;
                }
                validation.Start(am.bkj(1513005791));
                AnnotationElement cIRT = EntryIRT;
                if (cIRT != null)
                {
                    if (cIRT.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    cIRT.Validate(validation);
                }
                validation.Start(am.bkj(1513005781));
                {
                    string t = EntrySubj;
                }
                validation.Start(am.bkj(1513010644));
                string cRT = EntryRT;
                // A missing RT passes this check, and otherwise only R or Group is accepted.
                if (!(cRT == null
                    || cRT == am.bkj(1512987189) // R
                    || cRT == am.bkj(1513012268) // Group
                    )) validation.ReportIncorrectEntryValue(cRT);
                validation.Start(am.bkj(1513011063));
                ExternalDataElement cExData = EntryExData;
                // ExData may be inline, so only its contents are validated, not whether it is a
                // reference.
                if (cExData != null) cExData.Validate(validation);

            } 
            catch(Exception ex) 
            {
				validation.ReportException(this, ex);
            } 
            finally 
            {
                ValidationContext = null;
                validation.Finish(this);
            }
		}

        /// <summary>
        /// (Optional; PDF 1.1) The text label that shall be displayed in the title bar of the annotation's
        /// pop-up window when open and active. This entry shall identify the user
        /// who added the annotation.
        /// </summary>
        public string EntryT
        {
            get
            {
                return GetString(am.bkj(1512991442));
            }
            set
            {
                SetString(am.bkj(1512991442), value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.3) A pop-up annotation for entering or editing the text associated with this annotation.
        /// </summary>
        public PopUpAnnotationElement EntryPopup
        {
            get
            {
                if (mEntryPopup == null) mEntryPopup = GetElement<PopUpAnnotationElement>(am.bkj(1512993931), true);
                return mEntryPopup;
            }
            set
            {
                mEntryPopup = SetElement<PopUpAnnotationElement>(am.bkj(1512993931), true, null, value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.5) A string or a stream object, containing the text that shall be displayed in the
        /// pop-up window when the user opens it.
        /// </summary>
        public Element EntryRC
        {
            get
            {
                if (mEntryRC == null) 
                {
                    // The raw atom is kept so that a string value wraps the original reference or
                    // literal, while the resolved value decides which wrapper to use.
                    Atom tmp = DictAtom[am.bkj(1512993915)];
                    Atom res = Host.Resolve(tmp);
                    // A missing RC leaves the cache null, so the getter returns null.
                    if (res != null)
                    {
                        if (res is StringAtom) mEntryRC = new Element(tmp, Host);
                        else mEntryRC = GetElement<TextStreamElement>(am.bkj(1512993915), true);
                    }
                }
                return mEntryRC;
            }
            set
            {
                // A string is stored inline, a text stream as an indirect object, any other
                // element as an indirect object with detected type, and null removes the entry.
                if (value != null && value.Atom is StringAtom) mEntryRC = SetElement<Element>(am.bkj(1512993915), false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement) mEntryRC = SetElement<TextStreamElement>(am.bkj(1512993915), true, null, value as TextStreamElement);
                else if (value != null) mEntryRC = SetElement<Element>(am.bkj(1512993915), true, ElementFactories.AutodetectFactory, value);
                else mEntryRC = SetElement<Element>(am.bkj(1512993915), false, null, null);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.5) The date and time when the annotation was created.
        /// </summary>
        public string EntryCreationDate
        {
            get
            {
                return GetString(am.bkj(1512991744));
            }
            set
            {
                SetString(am.bkj(1512991744), value);
            }
        }

        /// <summary>
        /// (Required if RT is present, otherwise optional;
        /// PDF 1.5) A reference to the annotation that this annotation is "in reply to." 
        /// </summary>
        /// <remarks>
        /// Both annotations shall be on the same page of the document. 
        /// The relationship between the two annotations is specified by the RT entry.
        /// </remarks>
        public AnnotationElement EntryIRT
        {
            get
            {
                // The autodetect factory lets IRT return the specific annotation subclass rather
                // than a plain annotation.
                if (mEntryIRT == null) mEntryIRT = GetElement<AnnotationElement>(am.bkj(1513005791), true, ElementFactories.AutodetectFactory);
                return mEntryIRT;
            }
            set
            {
                mEntryIRT = SetElement<AnnotationElement>(am.bkj(1513005791), true, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.5) Text representing a short description of the subject being addressed
        /// by the annotation.
        /// </summary>
        public string EntrySubj
        {
            get
            {
                return GetString(am.bkj(1513005781));
            }
            set
            {
                SetString(am.bkj(1513005781), value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.6) A name specifying the relationship (the "reply type") between this annotation
        /// and one specified by IRT
        /// </summary>
        /// <remarks>
        /// Default value: R.
        /// </remarks>
        public string EntryRT
        {
            get
            {
                return GetName(am.bkj(1513010644));
            }
            set
            {
                SetName(am.bkj(1513010644), value);
            }
        }

        /// <summary>
        /// (Optional; meaningful only for annotations with subtype FreeText; PDF 1.6) A name specifying the
        /// intent of the annotation. 
        /// </summary>
        /// <remarks>
        /// If it is absent or does not match any of the specified enum values, it shall be ignored.
        /// </remarks>
        public virtual string EntryIT
        {
            get
            {
                return GetName(am.bkj(1512991598));
            }
            set
            {
                SetName(am.bkj(1512991598), value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.7) A data dictionary containing normalized data for specific transactions or
        /// commonly used business-process measures.
        /// </summary>
        public ExternalDataElement EntryExData
        {
            get
            {
                if (mEntryExData == null) mEntryExData = GetElement<ExternalDataElement>(am.bkj(1513011063), false);
                return mEntryExData;
            }
            set
            {
                mEntryExData = SetElement<ExternalDataElement>(am.bkj(1513011063), false, null, value);
            }
        }

        /// <summary>
        /// Used internally.
        /// </summary>
		public override void ClearCache()
		{
			// Each cached wrapper must be cleared here, or a stale wrapper would survive after the
			// atom changes.
			base.ClearCache();
            mEntryPopup = null;
            mEntryRC = null;
            mEntryIRT = null;
            mEntryExData = null;
		}

	}
}
