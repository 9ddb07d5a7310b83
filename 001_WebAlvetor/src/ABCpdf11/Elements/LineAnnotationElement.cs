using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

/** 
    \file
    \ingroup wrappers
    ABCpdf.NET API wrappers.
*/

namespace WebAlvetor.ABCpdf11.Elements
{
    /*! 
        \brief A Element class for a Line Annotation.

        A Element class for a Line Annotation. Construct one using a CreationOptions

     */
    public class LineAnnotationElement : MarkupAnnotationElement {

        #region Constructors

        /*! 
            \brief Initialize a new instance of the LineAnnotationElement class. 
        */
        public LineAnnotationElement() {
            // Line annotations default to indirect objects; the relation constructor can still
            // override this through its options, because it runs after this body.
            Indirect = true;
        }

        /*! 
            \brief Initialize a new instance of the LineAnnotationElement class. 

            Initializes a new instance of the LineAnnotationElement class given an atom and a host.
            \param atom The atom.
            \param host The host.
            \exception System.ArgumentException atom cannot be null
            \exception System.ArgumentException host must be part of an XReference
        */                                
        public LineAnnotationElement(Atom atom, IndirectObject host)
            : this() {
            
            // Assign returns false instead of throwing, so the failure is turned into an exception
            // here and a half-built element never escapes the constructor.
            if (!this.Assign(atom, host)) {
                throw new System.ArgumentException("atom cannot be null");
            }
        }

        /*! 
            \brief Initialize a new instance of the LineAnnotationElement class. 

            Initializes a new instance of the LineAnnotationElement class given an object.
            \param obj The object.
            \exception System.ArgumentException obj cannot be a Direct Object
        */
        public LineAnnotationElement(IndirectObject obj)
            : this() {
           
            // Only an indirect object can be wrapped this way, and a rejected Assign surfaces as
            // an ArgumentException.
            if (!this.Assign(obj)) {
                throw new System.ArgumentException("obj cannot be a Direct Object");
            }
        }

        /*! 
            \brief Initialize a new instance of the LineAnnotationElement class. 

            Initializes a new instance of the LineAnnotationElement class given a specification string.
            \param relation An Element with the XReference or Document the new Element will be associated with.
            \param options The CreationOptions to use when filling the Element
        */
        public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {

            // Default leaves the Indirect value set by the parameterless constructor (true)
            // unchanged; only the explicit options change it.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;

            // Create needs the host of the relation, so a relation with no host cannot anchor the
            // new dictionary.
            this.Create(relation.Host);
        }

        #endregion Constructors

        #region Cloning
        
        /*! \brief Returns a new LineAnnotationElement that is a clone of the element. */
        public override object Clone() {
            // The clone keeps the same direct or indirect form as this element.
            return Element.Clone<LineAnnotationElement>(this, Indirect);
        }
        #endregion cloning

        #region Version Handling

        /// <summary>
        /// Base entries come first, so the list holds the inherited required keys followed by the
        /// line-specific ones.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                "Subtype",
                "L",
            });
        }

        /*!
        \brief Gets the minimum version of the PDF Specification needed to use a given top-level entry.
        
        \param entry The entry.
        \return The version of the PDF Specification in which the entry was first defined.
    */
        public override PDFVersion GetEntryVersion(string entry) {
            // An entry already known to the base annotation classes keeps its version from there;
            // only keys the base reports as NotSet fall through to the line-specific table.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NotSet) {
                return result;
            }
            switch (entry) {
                case "Subtype":
                    return PDFVersion.PDF10;
                case "L":
                    return PDFVersion.PDF10;
                case "BS":
                    return PDFVersion.PDF10;
                case "LE":
                    return PDFVersion.PDF14;
                case "IC":
                    return PDFVersion.PDF14;
                case "LL":
                    return PDFVersion.PDF16;
                case "LLE":
                    return PDFVersion.PDF16;
                case "Cap":
                    return PDFVersion.PDF16;
                case "IT":
                    return PDFVersion.PDF16;
                case "LLO":
                    return PDFVersion.PDF17;
                case "CP":
                    return PDFVersion.PDF17;
                case "Measure":
                    return PDFVersion.PDF17;
                case "CO":
                    return PDFVersion.PDF17;
            }
            // Unknown keys return NotSet, which is what the base call produced.
            return result;
        }
        #endregion Version Handling

        #region Validation
        /// <summary>
        /// Each entry is opened with validation.Start before checks run, so reports are attributed
        /// to that entry; one thrown exception ends the whole pass and is reported, not rethrown.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // Start returning false ends validation of this element early; the finally block
                // still runs Finish.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);

                // The context is set after the base validation and is cleared in finally, so array
                // wrappers only report into it during this call.
                ValidationContext = validation;
                //Subtype (Required, Name)
                validation.Start("Subtype");
                string tmpEntrySubtype = EntrySubtype;
                if (tmpEntrySubtype == null) {
                    validation.ReportMissingRequiredEntry();
                }
                else if (
                    tmpEntrySubtype != "Line") {
                    // Any Subtype other than the name Line is reported, even though the dictionary
                    // is read as a line annotation.
                    validation.ReportIncorrectEntryValue(tmpEntrySubtype);
                }


                //L (Required ,Array of 4 Numbers)
                validation.Start("L");
                IList<double> tmpEntryL = EntryL;
                if (tmpEntryL == null) {
                    validation.ReportMissingRequiredEntry();
                }
                else {
                    int tmpEntryLCount = tmpEntryL.Count;
                    // A wrong count is reported but the items present are still read, so an array
                    // of 3 yields one count report and three reads.
                    if (tmpEntryLCount != 4) {
                        validation.ReportIncorrectNumberOfEntries(4, tmpEntryLCount);
                    }

                    try {
                        // Reading items while the array holds the context lets any per-item
                        // conversion problem be reported against L.
                        mEntryL.ValidationContext = ValidationContext;
                        for (int i = 0; i < tmpEntryLCount; i++) {
                            // The value is read only to trigger that conversion; no range applies
                            // to coordinates.
                            double tmp = tmpEntryL[i];
                        }
                    }
                    finally {
                        mEntryL.ValidationContext = null;
                    }
                }


                //BS (Optional, Dictionary)
                validation.Start("BS");
                BorderStyleElement tmpEntryBS = EntryBS;
                // An absent BS is allowed; a present one is checked with its own rules.
                if (tmpEntryBS != null) {
                    tmpEntryBS.Validate(validation);
                }

                //LE (Optional, Array of 2 Names)
                validation.Start("LE");
                IList<string> tmpEntryLE = EntryLE;
                // LE is optional, so an absent array reports nothing.
                if (tmpEntryLE != null) {
                    int tmpEntryLECount =
                        tmpEntryLE.Count;
                    if (tmpEntryLECount != 2) {
                        validation.ReportIncorrectNumberOfEntries(2, tmpEntryLECount);
                    }

                    try {
                        mEntryLE.ValidationContext = ValidationContext;
                        for (int i = 0; i < tmpEntryLECount; i++) {
                            string tmp =
                                tmpEntryLE[i];
                            switch (tmp) {
                                // A null item is accepted like a valid name; only a non-null name
                                // outside this list is reported.
                                case null:
                                case "Butt":
                                case "Circle":
                                case "ClosedArrow":
                                case "Diamond":
                                case "None":
                                case "OpenArrow":
                                case "RClosedArrow":
                                case "ROpenArrow":
                                case "Slash":
                                case "Square":
                                    continue;
                            }
                            // Reached only when no case matched, because every listed case
                            // continues the loop.
                            validation.ReportIncorrectEntryValue(tmp);
                        }
                    }
                    finally {
                        mEntryLE.ValidationContext = null;
                    }
                }

                //IC (Optional, Array of 3 Numbers)
                validation.Start("IC");
                IList<double> tmpEntryIC = EntryIC;
                if (tmpEntryIC != null) {
                    // The count of IC is not checked here; only each component's range is.
                    int tmpEntryICCount = tmpEntryIC.Count;
                    try {
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int i = 0; i < tmpEntryICCount; i++) {
                            double tmp = tmpEntryIC[i];

                            // Each component must lie in 0 to 1; a value such as 1.5 is reported
                            // once, and -0.2 is reported once.
                            if (tmp < 0) {
                                validation.ReportIncorrectEntryValue(tmp.ToString());
                            }
                            if (tmp > 1) {
                                validation.ReportIncorrectEntryValue(tmp.ToString());
                            }
                        }
                    }
                    finally {
                        mEntryIC.ValidationContext = null;
                    }
                }

                //LL (Optional, Number)
                validation.Start("LL");
                // Zero and negative leader lengths are both valid, so LL is only read.
                double? tmpEntryLL = EntryLL;

                //LLE (Optional, Number)
                validation.Start("LLE");
                double? tmpEntryLLE = EntryLLE;
                // LLE may be zero but not negative.
                if (tmpEntryLLE != null && tmpEntryLLE.Value < 0) {
                    validation.ReportIncorrectEntryValue(tmpEntryLLE.ToString());
                }

                //Cap (Optional, Boolean)
                validation.Start("Cap");
                // Cap is read only so that a wrong type can surface through the read; any boolean
                // value is allowed.
                bool? tmpEntryCap = EntryCap;

                //IT (Optional, Name)
                validation.Start("IT");
                string tmpEntryIT = EntryIT;
                // An absent IT is allowed; a present one must be LineArrow or LineDimension.
                if (tmpEntryIT != null &&
                    tmpEntryIT != "LineArrow" &&
                    tmpEntryIT != "LineDimension") {
                    validation.ReportIncorrectEntryValue(tmpEntryIT);
                }

                //LLO (Optional, Number)
                validation.Start("LLO");
                double? tmpEntryLLO = EntryLLO;
                // LLO may be zero but not negative.
                if (tmpEntryLLO != null && tmpEntryLLO.Value < 0) {
                    validation.ReportIncorrectEntryValue(tmpEntryLLO.ToString());
                }

                //CP (Optional, Name)
                validation.Start("CP");
                string tmpEntryCP = EntryCP;
                // An absent CP is allowed; a present one must be Inline or Top.
                if (tmpEntryCP != null &&
                    tmpEntryCP != "Inline" &&
                    tmpEntryCP != "Top") {
                    validation.ReportIncorrectEntryValue(tmpEntryCP);
                }


                //Measure (Optional, Dictionary)
                validation.Start("Measure");
                MeasureElement tmpEntryMeasure = EntryMeasure;
                if (tmpEntryMeasure != null) {
                    tmpEntryMeasure.Validate(validation);
                }

                //CO (Optional, Array of 2 Numbers)
                validation.Start("CO");
                IList<double> tmpEntryCO = EntryCO;
                // The count of CO is not checked here; offsets may be zero or negative, so each is
                // only read.
                if (tmpEntryCO != null) {
                    int tmpEntryCOCount = tmpEntryCO.Count;
                    try {
                        mEntryCO.ValidationContext = ValidationContext;
                        for (int i = 0; i < tmpEntryCOCount; i++) {
                            double tmp = tmpEntryCO[i];
                        }
                    }
                    finally {
                        mEntryCO.ValidationContext = null;
                    }
                }

            }
            catch (Exception e) {
                // An exception in any entry stops the remaining checks and is recorded against
                // this element.
                validation.ReportException(this, e);
            }
            finally {
                // Clearing the context before Finish keeps the element from holding the validation
                // object after the call.
                ValidationContext = null;
                validation.Finish(this);
            }

        }
        #endregion Validation

        #region Entries

        /*! 
        \brief Entry L for Line Annotation dictionary (Required).

        Entry L for Line Annotation dictionary.  (Required).
        (Array) An array of four numbers, [x1 y1 x2 y2], specifying the starting and 
        ending coordinates of the line in default user space.
        This is a required field
        
        The length of the array is required to be 4.
        
        The PDF version where it was first defined is PDF1.0.
        The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".

           Items in the array can be accessed and changed using the [] operator and the Count, 
           Add, Remove, RemoveAt, Contains, IndexOf, Insert, Clear, CopyTo type methods.

           The array is stored in a PDF in an atomic manner.  The format is described at 
           <a class="el" href="atomicarraysandtree.html">Arrays</a>.
        */
        public IList<double> EntryL {
            // The wrapper is created on first read and cached; ClearCache drops it so the next
            // read rebuilds it from the dictionary.
            get {
                if (mEntryL == null) {
                    mEntryL = GetAtomicArrayElement<double>("L", false, AtomicTypes.Numbers);

                }
                return mEntryL;
            }
            set {
                // The setter stores the returned wrapper, so the cache always matches what was
                // written.
                mEntryL = SetAtomicArrayElement<double>("L", AtomicTypes.Numbers, mEntryL, value);
            }
        }



        /*! 
           \brief Entry BS for Line Annotation dictionary (Optional).

           Entry BS for Line Annotation dictionary.  (Optional).
           (Dictionary) A border style dictionary specifying the width and dash 
           pattern that shall be used in drawing the line
           
           The PDF version where it was first defined is PDF1.0.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".

           The format of the Dictionary is defined in a BorderStyleElement class and can 
           be set either by setting each field as necessary or by assigning a standalone  
           BorderStyleElement.



        */
        public BorderStyleElement EntryBS {
            get {
                if (mEntryBS == null) {
                    // BS is read without a factory, unlike Measure, and is cached until
                    // ClearCache.
                    mEntryBS = base.GetElement<BorderStyleElement>("BS", false, null);
                }
                return mEntryBS;
            }
            set {
                mEntryBS = base.SetElement<BorderStyleElement>("BS", false, null, value);
            }
        }


        /*! 
           \brief Entry LE for Line Annotation dictionary (Optional).

           Entry LE for Line Annotation dictionary.  (Optional).
           (Array) An array of 2 names specifying the line ending styles that shall be used in drawing the line.
           The first and second items in the array shall specify the beginning and ending of 
           the line, respectively.

           Items in the array can be accessed and changed using the [] operator and the Count, 
           Add, Remove, RemoveAt, Contains, IndexOf, Insert, Clear, CopyTo type methods.

           The PDF version where it was first defined is PDF1.4.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".

           The array is stored in a PDF in an atomic manner.  The format is described at 
           <a class="el" href="atomicarraysandtree.html">Arrays</a>.
        */
        public IList<string> EntryLE {
            get {
                if (mEntryLE == null) {
                    mEntryLE = GetAtomicArrayElement<string>("LE", false, AtomicTypes.Names);

                }
                return mEntryLE;
            }
            set {
                mEntryLE = SetAtomicArrayElement<string>("LE", AtomicTypes.Names, mEntryLE, value);
            }
        }



        /*! 
           \brief Entry IC for Line Annotation dictionary (Optional).

           Entry IC for Line Annotation dictionary.  (Optional).
           (Array) An array of three numbers in the range 0.0 to 1.0 that shall represent 
           the components for the colour of the line endings defined by the LE entry.   
           If this parameter is not provided, the ending styles shall be drawn with the stroke colour.
           These components shall be specified in the DeviceRGB colour space.

           Items in the array can be accessed and changed using the [] operator and the Count, 
           Add, Remove, RemoveAt, Contains, IndexOf, Insert, Clear, CopyTo type methods.

           The PDF version where it was first defined is PDF1.4.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".

           The array is stored in a PDF in an atomic manner.  The format is described at 
           <a class="el" href="atomicarraysandtree.html">Arrays</a>.
        */
        public IList<double> EntryIC {
            get {
                if (mEntryIC == null) {
                    mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);

                }
                return mEntryIC;
            }
            set {
                mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);
            }
        }



        /*! 
           \brief Entry LL for Line Annotation dictionary (Optional).

           Entry LL for Line Annotation dictionary.  (Optional).
           (Number) A number  that shall represent the length of leader lines in default user space.
           A positive value shall mean that the leader lines appear in the direction 
           that is clockwise when traveling along the positive x-axis in the default user space; 
           a negative value shall indicate the opposite direction.
           A value of 0 shall indicate no leader lines.

           The PDF version where it was first defined is PDF1.6.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".
        */
        public double? EntryLL {
            get {
                // Scalar entries are not cached; each get reads the dictionary again, and null
                // means the key is absent.
                return base.GetReal("LL");
            }
            set {
                // Setting null is passed straight to SetReal, the same path used for any other
                // value.
                base.SetReal("LL", value);
            }
        }


        /*! 
           \brief Entry LLE for Line Annotation dictionary (Optional).

           Entry LLE for Line Annotation dictionary.  (Optional).
           (Number) A non-negative number that shall represent the length of leader line extensions.
           A positive value shall mean that the leader line extensions shall appear in 
           the direction that is clockwise when traveling along the positive x-axis in 
           the default user space; a negative value shall indicate the opposite direction.
           A value of 0 shall indicate no leader line extensions. This value shall be ignored if LL is 0.

           The PDF version where it was first defined is PDF1.6.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".
        */
        public double? EntryLLE {
            get {
                return base.GetReal("LLE");
            }
            set {
                base.SetReal("LLE", value);
            }
        }


        /*! 
           \brief Entry Cap for Line Annotation dictionary (Optional).

           Entry Cap for Line Annotation dictionary.  (Optional).
           (Boolean) A flag specifying whether to replicate the values of the LL and LLO entries i
           n the form of a caption, respectively. In this case, the Contents entry of the annotation 
           dictionary shall specify the caption text.
           If not specified, the value false shall be used.

           The PDF version where it was first defined is PDF1.6.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".
        */
        public bool? EntryCap {
            get {
                return base.GetBool("Cap");
            }
            set {
                base.SetBool("Cap", value);
            }
        }


        /*! 
           \brief Entry IT for Line Annotation dictionary (Optional).

           Entry IT for Line Annotation dictionary.  (Optional).
           (Name) A name describing the intent of the line annotation. Valid values are:
            •LineArrow – Indicates that the annotation is intended to function as an arrow.
            •LineDimension – Indicates that the annotation is intended to function as a dimension line.
           If this entry is absent or has an unrecognized value, a viewer may allow to 
           interact with the line annotation using a context menu.

           The PDF version where it was first defined is PDF1.6.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".
        */
        public string EntryIT {
            get {
                return base.GetName("IT");
            }
            set {
                base.SetName("IT", value);
            }
        }


        /*! 
           \brief Entry LLO for Line Annotation dictionary (Optional).

           Entry LLO for Line Annotation dictionary.  (Optional).
           (Number) A non-negative number that shall represent the length of the leader line offset, 
           which shall be the amount of empty space between the endpoints of the annotations line and 
           the beginning of the leader line. If not specified, the value 0 shall be used.

           The PDF version where it was first defined is PDF1.7.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".
        */
        public double? EntryLLO {
            get {
                return base.GetReal("LLO");
            }
            set {
                base.SetReal("LLO", value);
            }
        }



        /*! 
           \brief Entry CP for Line Annotation dictionary (Optional).

           Entry CP for Line Annotation dictionary.  (Optional).
           (Name) If Cap is true, a name describing how to draw the caption text. 
           Valid values shall be:
            •Inline – The caption shall be centred inside the line.
            •Top – The caption shall be on top of the line.
           If not specified, the value Inline shall be used.

           The PDF version where it was first defined is PDF1.7.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".
        */
        public string EntryCP {
            get {
                return base.GetName("CP");
            }
            set {
                base.SetName("CP", value);
            }
        }


        /*! 
           \brief Entry Measure for Line Annotation dictionary (Optional).

           Entry Measure for Line Annotation dictionary.  (Optional).
           (Dictionary) A measure dictionary that shall specify the scale and units 
           that apply to the line annotation
           
           The PDF version where it was first defined is PDF1.7.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".

           The format of the Dictionary is defined in a MeasureElement class and can 
           be set either by setting each field as necessary or by assigning a standalone  
           MeasureElement.



        */
        public MeasureElement EntryMeasure {
            get {
                if (mEntryMeasure == null) {
                    // Measure is built through its factory, so the wrapper type can depend on the
                    // stored dictionary.
                    mEntryMeasure = base.GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                }
                return mEntryMeasure;
            }
            set {
                mEntryMeasure = base.SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value);
            }
        }


        /*! 
           \brief Entry CO for Line Annotation dictionary (Optional).

           Entry CO for Line Annotation dictionary.  (Optional).
           (Array) An array of two numbers that shall specify the offset of 
           the caption text from its normal position. The first value shall be
           the horizontal offset along the annotations line from its midpoint, with 
           a positive value indicating offset to the right and a negative value 
           indicating offset to the left. The second value shall be the vertical offset 
           perpendicular to the annotations line, with a positive value indicating 
           a shift up and a negative value indicating a shift down. 
           If not specified, the caption shall be centred at the midpoint of the line.

           Items in the array can be accessed and changed using the [] operator and the Count, 
           Add, Remove, RemoveAt, Contains, IndexOf, Insert, Clear, CopyTo type methods.

           The PDF version where it was first defined is PDF1.7.
           The specification of the entry is available in the PDF specification at: 
           "Additional entries specific to a line annotation".

           The array is stored in a PDF in an atomic manner.  The format is described at 
           <a class="el" href="atomicarraysandtree.html">Arrays</a>.
        */
        public IList<double> EntryCO {
            get {
                if (mEntryCO == null) {
                    mEntryCO = GetAtomicArrayElement<double>("CO", false, AtomicTypes.Numbers);

                }
                return mEntryCO;
            }
            set {
                mEntryCO = SetAtomicArrayElement<double>("CO", AtomicTypes.Numbers, mEntryCO, value);
            }
        }

        #endregion Entries

        #region Class Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryL;//L
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;//BS
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLE;//LE
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;//IC
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;//Measure
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCO;//CO


        #endregion  Class Members

        #region Cache
        /*!
        \brief Clears the cache of Element entries created with GetElement and GetStream.
        */
        public override void ClearCache() {
            // Every cached wrapper field is reset here; a new cached entry must be added to this
            // list or it will survive a cache clear.
            base.ClearCache();
            mEntryL = null;
            mEntryBS = null;
            mEntryLE = null;
            mEntryIC = null;
            mEntryMeasure = null;
            mEntryCO = null;
        }
        #endregion Cache
    }
}
