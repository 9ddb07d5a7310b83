using System;
using System.Collections.Generic;


namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// The LineAnnotationElement class represents a Line annotation in a PDF document 
    /// and derives from MarkupAnnotationElement
    /// </summary>
    public class LineAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// An array of numbers in default coordinate system giving the coordinates of the line, as [x1 y1 x2 y2]
        /// (Required)
        /// This element does not support indirect access (the entry cannot store an indirect object).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryL;

        /// <summary>
        /// A border style dictionary specifying the line width and dash pattern used in drawing the line
        /// (Optional; PDF 1.6)
        /// This element does not support indirect access (the entry cannot store an indirect object).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;

        /// <summary>
        /// An array of two names specifying the line ending styles that shall be used in drawing
        /// the line. The first and second elements of the array specify the line ending styles
        /// for the endpoints defined by the first pair (x1 , y1 ) and the second pair(x2 , y2 ), respectively
        /// (Optional; PDF 1.4)
        /// This element does not support indirect access (the entry cannot store an indirect object).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLE;

        /// <summary>
        /// An array of three numbers in the range 0.0 to 1.0 specifying the components,
        /// in the DeviceRGB color space, of the interior color that shall be used in rendering the annotation's line endings
        /// (Optional; PDF 1.4)
        /// This element does not support indirect access (the entry cannot store an indirect object).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;

        /// <summary>
        /// A measure dictionary that shall be used to specify the scale and units that apply to the line annotation
        /// (Optional; PDF 1.7)
        /// This element does not support indirect access (the entry cannot store an indirect object).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;

        /// <summary>
        /// There is an arry (of numbers) that specifies an offset from the endpoints of the line
        /// (Optional; PDF 1.7)
        /// This element does not support indirect access (the entry cannot store an indirect object).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCO;
                        
        /// <summary>
        /// Holds the factory for this element type. Nothing in this class assigns it, so it stays
        /// null unless set from elsewhere.
        /// </summary>
        static class StaticFactory
        {
            public static Element.Factory Instance;
        }
        /// <summary>
        /// Constructs a default LineAnnotationElement with no Atom and no Host associated with it.
        /// </summary>
        public LineAnnotationElement() : base()
        {
            // Every annotation created through this class starts out indirect. The relation
            // constructor may change this afterwards, depending on its options.
            Indirect = true;    // an annotation dictionary is an indirect object
                        
        }
        /// <summary>
        /// Constructs a LineAnnotationElement representation of the Atom and associates the Atom with the given host.
        /// </summary>
        /// <param name="atom">The Atom to associate with the new object. Passing a null value means that the default Atom for the object should be created.</param>
        /// <param name="host">The IndirectObject to which the new object belongs. Can be null.</param>
        /// <exception cref="System.ArgumentException">The type or content of the atom is incompatible with this object type.</exception>
        public LineAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // The base assignment can reject an atom whose type or content does not fit. In that
            // case the constructor throws rather than leave a half-bound element behind.
            if (Assign(atom, host) == false)
            {
                throw new ArgumentException("SystemResources.InvalidConstructParameters");
            }
        }
        ///<Summary>
        ///Constructs a LineAnnotationElement representation of an indirect object. 
        ///</Summary>
        ///<param = "obj"> The @Objects.IndirectObject to which the new object belongs.</param>
        ///<exception cref="ArgumentException">The type or content of the object is incompatible with this object type.</exception> 
        public LineAnnotationElement(Objects.IndirectObject obj) : this()
        {
            if (Assign(obj) == false)
            {
                throw new ArgumentException("SystemResources.InvalidConstructParameters");
            }
        }
        /// <summary>
        /// Constructs a LineAnnotationElement associated with the same host and container as a given Element.
        /// </summary>
        /// <param name="relation">An Element whose Host and Surface will be set to the new LineAnnotationElement.</param>
        /// <param name="options">Specifies whether the new element should be indirect or direct.</param>
        public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {


            // With CreationOptions.Default neither branch runs, so the Indirect = true set by the
            // parameterless constructor stays in force.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Create runs only after Indirect is settled, so the new atom is made direct or
            // indirect as chosen. The new element takes the relation's Host, so relation must not
            // be null.
            Create(relation.Host);

        }

        /// <summary>
        /// Clones this LineAnnotationElement.
        /// cloned indirect object will have no siblings either; otherwise siblings are preserved.
        /// </summary>
        /// <returns>A clone of this element.</returns> 
        public override Object Clone()
        {
            // Passes the current Indirect flag, so the clone is direct or indirect in the same way
            // as this element.
            return Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype", "L" });
        }

        /// <summary>
        /// Return which version of PDF specification the entry applies to.
        /// </summary>
        /// <param name="entry">The entry name.</param>
        /// <returns>The PDF version the entry applies to.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries the base class already knows, such as the common annotation keys, keep the
            // base version. Only keys it reports as Unknown are resolved below.
            PDFVersion pdfVersion = base.GetEntryVersion(entry);

            //if the base class has not yet provided the version, we do
            if (pdfVersion == PDFVersion.None)
            {
                switch (entry)
                {
                    case "Subtype":
                    case "L":
                    // BS is given version 1.0 here, although its field comment says PDF 1.6.
                    case "BS":
                        {
                            pdfVersion = PDFVersion.PDF10;
                            break;
                        }
                    case "LE":
                        {
                            // The version for LE depends on the ending names actually stored, with
                            // PDF 1.4 as the floor. So the result can change whenever the array
                            // contents change.
                            pdfVersion = AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF14);
                            break;
                        }
                    case "IC":
                        {
                            pdfVersion = PDFVersion.PDF14;
                            break;
                        }
                    case "LL":
                    case "LLE":
                    case "Cap":
                    case "IT":
                        {
                            pdfVersion = PDFVersion.PDF16;
                            break;
                        }
                    case "LLO":
                    case "CP":
                    case "Measure":
                    case "CO":
                        {
                            // Any key not named in this switch stays Unknown.
                            pdfVersion = PDFVersion.PDF17;
                            break;
                        }
                }
            }

            return pdfVersion;
        }
        /// <summary>
        /// Performs basic validation the this element.
        /// </summary>
        public override void Validate(Validation validation)
        {
            int i;
            try
            {
                // Start returning false means this element should not be checked now. The early
                // return still passes through the finally block, so Finish is always paired with
                // Start.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);


                // Setting this shared context lets the array elements below report through the
                // same validation. The outer finally clears it again.
                ValidationContext = validation;
                validation.Start("Subtype");
                string s = EntrySubtype;
                if (s == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing Subtype is already reported above, so it is not reported a second time
                // as a wrong value.
                if (!(s == "Line") && (s != null))
                {
                    validation.ReportIncorrectEntryValue(s);
                }

                validation.Start("L");
                IList<double> l = EntryL;
                if (l == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (l != null)
                {
                    int n = l.Count;
                    // L must be [x1 y1 x2 y2], so any count other than 4 is flagged. For example,
                    // 3 numbers produce a report of (4, 3).
                    if (n != 4)
                    {
                        validation.ReportIncorrectNumberOfEntries(4, n);
                    }
                    try
                    {
                        // Reading each item while the context is set lets the array element itself
                        // report items that are not numbers. The value it returns is not used.
                        mEntryL.ValidationContext = ValidationContext;
                        for (i = 0; i < n; i++)
                        {
                            double value = l[i];
                        }
                    }
                    finally
                    {
                        mEntryL.ValidationContext = null;
                    }
                }

                validation.Start("BS");
                BorderStyleElement bORDERSTYLEELEMENT = EntryBS;
                if (bORDERSTYLEELEMENT != null)
                {
                    bORDERSTYLEELEMENT.Validate(validation);
                }

                validation.Start("LE");
                IList<string> lE = EntryLE;
                if (lE != null)
                {


                    int n = lE.Count;

                    // LE needs one ending style per endpoint, so exactly two names are expected.
                    if (n != 2)
                    {
                        validation.ReportIncorrectNumberOfEntries(2, n);
                    }
                    try
                    {
                        mEntryLE.ValidationContext = ValidationContext;
                        for (i = 0; i < n; i++)
                        {
                            string str = lE[i];

                            // Null items are skipped. Any name not in the list below is reported
                            // as an incorrect value.
                            if (str != null)
                            {
                                switch (str)
                                {
                                    case "Square":
                                    case "Circle":
                                    case "Diamond":
                                    case "OpenArrow":
                                    case "ClosedArrow":
                                    case "Butt":
                                    case "ROpenArrow":
                                    case "RClosedArrow":
                                    case "Slash":
                                    case "None":
                                        // continue moves on to the next array item, so the report
                                        // below is reached only for names outside this list.
                                        continue;

                                    default:
                                        break;
                                }
                                validation.ReportIncorrectEntryValue(str);
                            }
                        }
                    }
                    finally
                    {
                        mEntryLE.ValidationContext = null;
                    }
                }

                validation.Start("IC");
                IList<double> iC = EntryIC;
                if (iC != null)
                {
                    // The items are range-checked but the count is not; an array whose length is
                    // not three passes without a report.
                    int m = iC.Count;
                    try
                    {
                        mEntryIC.ValidationContext = ValidationContext;
                        for (i = 0; i < m; i++)
                        {
                            double c = iC[i];
                            // Each colour component must lie in the range 0.0 to 1.0. For example,
                            // 1.2 or -0.1 is reported.
                            if (c < 0.0)
                            {
                                validation.ReportIncorrectEntryValue(c.ToString());
                            }
                            if (c > 1.0)
                            {
                                validation.ReportIncorrectEntryValue(c.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryIC.ValidationContext = null;
                    }
                }

                validation.Start("LL");
                // LL may be zero or negative, so it is only read.
                double? lL = EntryLL;

                validation.Start("LLE");
                double? lLE = EntryLLE;
                // LLE may be zero but not negative. Null passes.
                if (lLE < 0.0)
                {
                    validation.ReportIncorrectEntryValue(lLE.ToString());
                }

                validation.Start("Cap");
                // Only the read is exercised; any boolean value is accepted.
                bool? entryCap = EntryCap;

                validation.Start("IT");
                string it = EntryIT;
                // An absent IT is accepted. Any other name outside the two shown is flagged.
                if (!(it == "LineDimension") && !(it == "LineArrow") && (it != null))
                {
                    validation.ReportIncorrectEntryValue(it);
                }


                validation.Start("LLO");
                double? lLO = EntryLLO;
                // LLO may be zero but not negative. Null passes.
                if (lLO < 0.0)
                {
                    validation.ReportIncorrectEntryValue(lLO.ToString());
                }

                validation.Start("CP");
                string cp = EntryCP;
                // An absent CP is accepted; any value other than Inline or Top is flagged.
                if (!(cp == "Inline") && !(cp == "Top") && (cp != null))
                {
                    validation.ReportIncorrectEntryValue(cp);
                }

                validation.Start("Measure");
                MeasureElement mEASUREELEMENT = EntryMeasure;
                if (mEASUREELEMENT != null)
                {
                    mEASUREELEMENT.Validate(validation);
                }

                validation.Start("CO");
                IList<double> cO = EntryCO;
                if (cO != null)
                {
                    int m = cO.Count;
                    try
                    {
                        mEntryCO.ValidationContext = ValidationContext;
                        for (i = 0; i < m; i++)
                        {
                            // CO offsets may be zero or negative, so each item is only read.
                            double co = cO[i];
                        }
                    }
                    finally
                    {
                        mEntryCO.ValidationContext = null;
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception thrown while reading entries is recorded against this element
                // instead of stopping the whole document validation.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs on every path, including the early return and any exception, so no context
                // is left attached to this element.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (Required) An array of numbers in default coordinate system giving the coordinates of the line, as [x1 y1 x2 y2]. 
        /// </summary>
        public IList<double> EntryL
        {
            get
            {
                if (mEntryL == null)
                {
                    // The array is loaded once from the dictionary and then cached until it is set
                    // again or ClearCache runs.
                    mEntryL = GetAtomicArrayElement<double>("L", false, AtomicTypes.Numbers);
                }
                return mEntryL;
            }
            set
            {
                // The stored result replaces the cache, so later reads see the new array without
                // reloading it.
                mEntryL = SetAtomicArrayElement<double>("L", AtomicTypes.Numbers, mEntryL, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) A border style dictionary specifying the line width and dash pattern used in drawing the line. 
        /// </summary>
        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                {
                    mEntryBS = base.GetElement<BorderStyleElement>("BS", false, null);
                }
                return mEntryBS;
            }
            set
            {
                mEntryBS = base.SetElement<BorderStyleElement>("BS", false, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.4) An array of two names specifying the line ending styles that shall be used in drawing the line.
        /// The first and second elements of the array specify the line ending styles for the endpoints defined by the first pair (x1 , y1 ) and the second pair(x2 , y2), respectively. 
        /// </summary>
        public IList<string> EntryLE
        {
            get
            {
                if (mEntryLE == null)
                {
                    mEntryLE = GetAtomicArrayElement<string>("LE", false, AtomicTypes.Names);
                }
                return mEntryLE;
            }
            set
            {
                mEntryLE = SetAtomicArrayElement<string>("LE", AtomicTypes.Names, mEntryLE, value);
            }
        }
        /// <summary>
        ///(Optional; PDF 1.4) An array of three numbers in the range 0.0 to 1.0 specifying the components,
        ///in the DeviceRGB color space, of the interior color that shall be used in rendering the annotation's line endings. 
        /// </summary>
        public IList<double> EntryIC
        {
            get
            {
                if (mEntryIC == null)
                {
                    mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
                }
                return mEntryIC;
            }
            set
            {
                mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) The length of leader lines in default user space that extend from each endpoint of the line perpendicular to the line itself. 
        /// </summary>
        public double? EntryLL
        {
            get
            {
                // This value is not cached; each read goes back to the dictionary.
                return GetReal("LL");
            }
            set
            {
                SetReal("LL", value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6)
        /// </summary>
        public double? EntryLLE
        {
            get
            {
                return GetReal("LLE");
            }
            set
            {
                SetReal("LLE", value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) A flag specifying whether to display the text (contents) above the line
        /// </summary>
        public Boolean? EntryCap
        {
            get
            {
                return GetBool("Cap");
            }
            set
            {
                SetBool("Cap", value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) A name that describes the intent of the line annotation.
        /// </summary>
        public override string EntryIT
        {
            get
            {
                return GetName("IT");
            }
            set
            {
                SetName("IT", value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.7) The amount by which the line leader extends beyond the line itself.
        /// </summary>
        public double? EntryLLO
        {
            get
            {
                return GetReal("LLO");
            }
            set
            {
                SetReal("LLO", value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.7) The annotation's caption(cap) positioning. If Cap is false, this entry shall be ignored.
        /// </summary>
        public string EntryCP
        {
            get
            {
                return GetName("CP");
            }
            set
            {
                SetName("CP", value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.7)
        /// </summary>
        public MeasureElement EntryMeasure
        {
            get
            {
                if (mEntryMeasure == null)
                {
                    // A measure dictionary is built through its own factory, unlike BS, which
                    // passes a null factory.
                    mEntryMeasure = base.GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                }
                return mEntryMeasure;
            }
            set
            {
                mEntryMeasure = base.SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.7) An array (of numbers) that specifies an offset from the endpoints of the line
        /// </summary>
        public IList<double> EntryCO
        {
            get
            {
                if (mEntryCO == null)
                {
                    mEntryCO = GetAtomicArrayElement<double>("CO", false, AtomicTypes.Numbers);
                }
                return mEntryCO;
            }
            set
            {
                mEntryCO = SetAtomicArrayElement<double>("CO", AtomicTypes.Numbers, mEntryCO, value);
            }
        }

        /// <summary>
        /// Clears the cached value of any entries that have not been loaded from the underlying dictionary, 
        /// so that they will be explicitly updated on the next read and recreated on the next write.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

            // Dropping these cached wrappers makes the next read rebuild them from the dictionary.
            // Scalar entries are never cached, so they need no reset.
            mEntryL = null;
            mEntryBS = null;
            mEntryLE = null;
            mEntryIC = null;
            mEntryMeasure = null;
            mEntryCO = null;
        }
    }
}
