using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// RectilinearMeasureElement represents a rectilinear measure dictionary.
    /// </summary>
    public class RectilinearMeasureElement : MeasureElement
    {
        #region Protected Variables
        /// <summary>
        /// The EntryX variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryX;
        /// <summary>
        /// The EntryY variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryY;
        /// <summary>
        /// The EntryD variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryD;
        /// <summary>
        /// The EntryA variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryA;
        /// <summary>
        /// The EntryT variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryT;
        /// <summary>
        /// The EntryS variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryS;
        /// <summary>
        /// The EntryO variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryO;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the RectilinearMeasureElement class.
        /// </summary>
        public RectilinearMeasureElement()
        { }

        /// <summary>
        /// Initializes a new instance of the RectilinearMeasureElement class.
        /// </summary>
        /// <param name="atom">Atom this element is to wrap around. The atom 
        /// must actually be a DictAtom, ArrayAtom, or IndirectAtom to a 
        /// DictAtom or ArrayAtom, otherwise the creation will fail.</param>
        /// <param name="host">The host document/object of the atom and this new 
        /// element.</param>
        /// <exception cref="System.ArgumentException">Thrown if the atom is 
        /// not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom or 
        /// ArrayAtom.</exception>
        public RectilinearMeasureElement(Atom atom, IndirectObject host) :
            this()
        {
            // Assign returning false means the atom is not a shape this element can wrap, so the
            // constructor throws rather than leaving a half-built element.
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create element!");
        }

        /// <summary>
        /// Initializes a new instance of the RectilinearMeasureElement class.
        /// </summary>
        /// <param name="obj">Indirect object this element is to wrap 
        /// around.</param>
        /// <exception cref="System.ArgumentException">Thrown if the atom of the 
        /// object is not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom 
        /// or ArrayAtom.</exception>
        public RectilinearMeasureElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create element!");
        }

        /// <summary>
        /// Initializes a new instance of the RectilinearMeasureElement class.
        /// </summary>
        /// <param name="relation">Exisiting child element that is to be the 
        /// parent's sibling. This element must be fully formed.</param>
        /// <param name="options">Whether to create a direct of indirect object.
        /// </param>
        /// <exception cref="System.ArgumentException">Thrown if the atom of the 
        /// object is not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom 
        /// or ArrayAtom.</exception>
        public RectilinearMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            // Only the explicit Indirect and Direct options override the class default; any other
            // option value leaves Indirect as set by the parameterless constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            // The new dictionary is created in the host of the relation, so the relation must
            // already belong to a document or object.
            Create(relation.Host);
        }
        #endregion

        #region Public Properties, Indexers, Methods
        /// <summary>
        /// Clones the element.
        /// </summary>
        /// <returns>Cloned RectilinearMeasureElement.</returns>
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

            // X, D and A are required along with R; Y, T, S, O and CYX are optional. The entries
            // of the base class come first in the list.
            entries.AddRange(new string[] {
				"R",
				"X",
				"Y",
				"D",
				"A",
			});
        }

        /// <summary>
        /// Gets the version of the specified entry in the context of this object.
        /// </summary>
        /// <returns>PDFVersion of the specified entry in the context of this object.</returns>
        /// <param name="entry">Key for dictionary.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base class knows wins, so the switch below can only supply
            // a version for entries the base leaves at None.
            PDFVersion rc = base.GetEntryVersion(entry);
            if (PDFVersion.None != rc)
                return rc;
            // Every case yields PDF10.
            switch (entry)
            {
                case "Type":
                    rc = PDFVersion.PDF10;
                    break;
                case "Subtype":
                    rc = PDFVersion.PDF10;
                    break;
                case "R":
                    rc = PDFVersion.PDF10;
                    break;
                case "X":
                    rc = PDFVersion.PDF10;
                    break;
                case "Y":
                    rc = PDFVersion.PDF10;
                    break;
                case "D":
                    rc = PDFVersion.PDF10;
                    break;
                case "A":
                    rc = PDFVersion.PDF10;
                    break;
                case "T":
                    rc = PDFVersion.PDF10;
                    break;
                case "S":
                    rc = PDFVersion.PDF10;
                    break;
                case "O":
                    rc = PDFVersion.PDF10;
                    break;
                case "CYX":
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

                // The context is set after base validation so that child arrays see this element's
                // validation while their own items are checked; the finally block clears it again.
                this.ValidationContext = validation;

                validation.Start("Type");
                {
                    string val = EntryType;
                    // A missing Type is accepted; only a present value other than Measure is reported.
                    if (val != "Measure" && val != null)
                        validation.ReportIncorrectEntryValue(val);
                }
                validation.Start("Subtype");
                {
                    string val2 = EntrySubtype;
                    // Subtype is checked against the RL value, and a null is again
                    // not reported.
                    if (val2 != "RL" && val2 != null)
                        validation.ReportIncorrectEntryValue(val2);
                }

                validation.Start("R");
                if (null == EntryR)
                    validation.ReportMissingRequiredEntry();
                validation.Start("X");
                {
                    ArrayElement<NumberFormatElement> val = EntryX;
                    if (null == val)
                        validation.ReportMissingRequiredEntry();
                    if (null != val)
                    {
                        // The count is read once before the loop, so items added during validation
                        // are not visited.
                        var count = val.Count;
                        try
                        {
                            // This uses the backing field, not val; the getter call just above has
                            // loaded mEntryX, so the field is non-null here.
                            mEntryX.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                NumberFormatElement obj = val[i];
                                // Null items are skipped silently rather than reported, so an
                                // array with unreadable entries can pass this step.
                                if (obj != null)
                                    obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryX.ValidationContext = null;
                        }
                    }
                }
                validation.Start("Y");
                {
                    // Y is optional, so unlike X a missing value is not reported.
                    ArrayElement<NumberFormatElement> val = EntryY;
                    if (null != val)
                    {
                        var count = val.Count;
                        try
                        {
                            mEntryY.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                NumberFormatElement obj = val[i];
                                if (obj != null)
                                    obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryY.ValidationContext = null;
                        }
                    }
                }
                validation.Start("D");
                {
                    ArrayElement<NumberFormatElement> val = EntryD;
                    if (null == val)
                        validation.ReportMissingRequiredEntry();
                    if (null != val)
                    {
                        var count = val.Count;
                        try
                        {
                            mEntryD.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                NumberFormatElement obj = val[i];
                                if (obj != null)
                                    obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryD.ValidationContext = null;
                        }
                    }
                }
                validation.Start("A");
                {
                    ArrayElement<NumberFormatElement> val = EntryA;
                    if (null == val)
                        validation.ReportMissingRequiredEntry();
                    if (null != val)
                    {
                        var count = val.Count;
                        try
                        {
                            mEntryA.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                NumberFormatElement obj = val[i];
                                if (obj != null)
                                    obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryA.ValidationContext = null;
                        }
                    }
                }
                validation.Start("T");
                {
                    ArrayElement<NumberFormatElement> val = EntryT;
                    if (null != val)
                    {
                        var count = val.Count;
                        try
                        {
                            mEntryT.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                NumberFormatElement obj = val[i];
                                if (obj != null)
                                    obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryT.ValidationContext = null;
                        }
                    }
                }
                validation.Start("S");
                {
                    ArrayElement<NumberFormatElement> val = EntryS;
                    if (null != val)
                    {
                        var count = val.Count;
                        try
                        {
                            mEntryS.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                NumberFormatElement obj = val[i];
                                if (obj != null)
                                    obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryS.ValidationContext = null;
                        }
                    }
                }
                validation.Start("O");
                {
                    var val = EntryO;
                    if (null != val)
                    {
                        var count = val.Count;
                        // O must hold exactly two numbers; a wrong count is reported but the loop
                        // still reads every item that is present.
                        if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
                        try
                        {
                            mEntryO.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                // Each item is read without a check, so an item that cannot be
                                // read as a number surfaces through the outer catch as a reported
                                // exception.
                                var o = val[i];
                            }
                        }
                        finally
                        {
                            mEntryO.ValidationContext = null;
                        }
                    }
                }
                validation.Start("CYX");
                {
                    // CYX is read only so that a malformed value throws into the outer catch; no
                    // range is enforced.
                    double? val = EntryCYX;
                }
            }
            catch (System.Exception e)
            {
                // Any exception is recorded against this element rather than propagated, so
                // validation of the rest of the document can continue.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared and Finish is called even after an early exception,
                // keeping Start and Finish paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #region Entries
        /// <summary>
        /// (Required) A name specifying the mathematical basis for transforming 
        /// PDF physical units into real-world measurements.
        /// </summary>
        public string EntryR
        {
            get { return GetString("R"); }
            set { SetString("R", value); }
        }
        /// <summary>
        /// (Required) A dictionary specifying how to format values for display 
        /// in the source coordinate system, that is, the X axis of a graph.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryX
        {
            get
            {
                if (null == mEntryX)
                    mEntryX = GetArrayElement<NumberFormatElement>("X", false, false, false, null);
                return mEntryX;
            }
            // The setter stores what SetArrayElement returns, keeping the cache in step with the
            // dictionary, including when the entry is removed.
            set { mEntryX = SetArrayElement<NumberFormatElement>("X", false, false, false, null, value); }
        }
        /// <summary>
        /// An array of dictionaries specifying how to format values for display 
        /// in the target coordinate system, that is, the Y axis of a graph.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryY
        {
            get
            {
                if (null == mEntryY)
                    mEntryY = GetArrayElement<NumberFormatElement>("Y", false, false, false, null);
                return mEntryY;
            }
            set { mEntryY = SetArrayElement<NumberFormatElement>("Y", false, false, false, null, value); }
        }
        /// <summary>
        /// (Required) An array of dictionaries specifying how to format values 
        /// for display in a direction parallel to the X axis in the units of 
        /// the source coordinate system; in the graphical path example above, 
        /// that is, the path component drawn with dimension-measurement lines.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryD
        {
            get
            {
                if (null == mEntryD)
                    mEntryD = GetArrayElement<NumberFormatElement>("D", false, false, false, null);
                return mEntryD;
            }
            set { mEntryD = SetArrayElement<NumberFormatElement>("D", false, false, false, null, value); }
        }
        /// <summary>
        /// (Required) An array of dictionaries specifying how to format values for 
        /// display in a direction parallel to the Y axis in the units of the 
        /// target coordinate system; in the example, that is, the graph itself.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryA
        {
            get
            {
                if (null == mEntryA)
                    mEntryA = GetArrayElement<NumberFormatElement>("A", false, false, false, null);
                return mEntryA;
            }
            set { mEntryA = SetArrayElement<NumberFormatElement>("A", false, false, false, null, value); }
        }
        /// <summary>
        /// An array of dictionaries specifying how to format values for display 
        /// in a direction perpendicular to the Y axis in the units of the target 
        /// coordinate system.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryT
        {
            get
            {
                if (null == mEntryT)
                    mEntryT = GetArrayElement<NumberFormatElement>("T", false, false, false, null);
                return mEntryT;
            }
            set { mEntryT = SetArrayElement<NumberFormatElement>("T", false, false, false, null, value); }
        }
        /// <summary>
        ///  An array of dictionaries specifying how to format values for display 
        ///  along a line parallel to the slope of the measurement line.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryS
        {
            get
            {
                if (null == mEntryS)
                    mEntryS = GetArrayElement<NumberFormatElement>("S", false, false, false, null);
                return mEntryS;
            }
            set { mEntryS = SetArrayElement<NumberFormatElement>("S", false, false, false, null, value); }
        }
        /// <summary>
        /// (Optional) An array of two numbers specifying the origin of the 
        /// coordinate system in normalized GPTS units.
        /// </summary>
        public IList<double> EntryO
        {
            get
            {
                if (null == mEntryO)
                    mEntryO = GetAtomicArrayElement<double>("O", false, AtomicTypes.Numbers);
                return mEntryO;
            }
            // The current cached array is passed in so SetAtomicArrayElement can reuse or replace
            // it.
            set { mEntryO = SetAtomicArrayElement<double>("O", AtomicTypes.Numbers, mEntryO, value); }
        }
        /// <summary>
        /// (CYX Only) A number specifying the scale factor to be applied to X-axis 
        /// values in converting user space units (points) to drawing units. It shall 
        /// not be present if the measure has been converted to a new scale or if 
        /// the PDF producing application is unable to evaluate the scale factor.
        /// </summary>
        public double? EntryCYX
        {
            get { return GetReal("CYX"); }
            set { SetReal("CYX", value); }
        }
        #endregion
        /// <summary>
        /// Clears the cache of all elements. This only recursively walks
        /// loaded child elements. If a child is lazily loaded it won't be
        /// cleared. It's for advanced users that are optimising performance.
        /// </summary>
        public override void ClearCache()
        {
            // The base cache is cleared first; afterwards every cached array is reloaded from the
            // dictionary on its next get.
            base.ClearCache();
            mEntryX = null;
            mEntryY = null;
            mEntryD = null;
            mEntryA = null;
            mEntryT = null;
            mEntryS = null;
            mEntryO = null;
        }
        #endregion
    }
}
