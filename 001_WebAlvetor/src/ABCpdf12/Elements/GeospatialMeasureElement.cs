using System;

namespace WebAlvetor.ABCpdf12.Elements
{
    #region GeospatialMeasureElement
    /// <summary>
    /// A geospatial measure element.
    /// </summary>
    public
    class GeospatialMeasureElement : MeasureElement
    {
        #region Fields
        /// <summary>
        /// A bounds element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBounds;
        /// <summary>
        /// A geographic coordinate system element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectedCoordinateSystemElement mEntryGCS;
        /// <summary>
        /// A display coordinate system element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectedCoordinateSystemElement mEntryDCS;
        /// <summary>
        /// A point data element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryPDU;
        /// <summary>
        /// A geographic point element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryGPTS;
        /// <summary>
        /// A layout point element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryLPTS;
        /// <summary>
        /// A planar coordinate matrix element, if any.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPCSM;
        #endregion

        #region ctors
        /// <summary>
        /// Initializes a new instance of the GeospatialMeasureElement class.
        /// </summary>
        public GeospatialMeasureElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GeospatialMeasureElement class with
        /// the specified host.
        /// </summary>
        /// <param name="atom">
        /// The element's atom.
        /// </param>
        /// <param name="host">
        /// The element's host.
        /// </param>
        public GeospatialMeasureElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            // Assign returns false when the atom cannot back this element, and construction fails
            // rather than leaving an unassigned wrapper.
            if (!Assign(atom, host)) throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the GeospatialMeasureElement class with
        /// the specified host.
        /// </summary>
        /// <param name="obj">
        /// The element's host.
        /// </param>
        public GeospatialMeasureElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the GeospatialMeasureElement class with
        /// the specified creation options and relation.
        /// </summary>
        /// <param name="relation">
        /// The element's relation.
        /// </param>
        /// <param name="options">
        /// A CreationOptions value.
        /// </param>
        public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the base class set it; only the explicit options override
            // it. This must happen before Create so the new object is made in the chosen form.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets a copy of the element.
        /// </summary>
        /// <returns>
        /// A copy of the element.
        /// </returns>
        public override object Clone()
        {
            // The copy keeps this element's Indirect setting.
            return WebAlvetor.ABCpdf12.Elements.Element.Clone<GeospatialMeasureElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries required by the element.
        /// </summary>
        /// <param name="entries">
        /// The required entries.
        /// </param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The required entries are added after the base class's own, so the list holds the
            // base entries first.
            entries.AddRange(new string[] { StringTable.Get(1512964490), StringTable.Get(1513007186), StringTable.Get(1513007144) });
        }

        /// <summary>
        /// Gets the PDF version for a given entry.
        /// </summary>
        /// <param name="entry">
        /// The entry to test.
        /// </param>
        /// <returns>
        /// The PDF version for the entry.
        /// </returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class keep the base version; only entries it reports as
            // Unknown are looked up here.
            var retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.Unknown) return retval;
            // A null entry cannot match any name below, so it returns Unknown from the base
            // result.
            if (entry == null)
                return retval;
            if (entry == StringTable.Get(1512978064))
                retval = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513007144))
                retval = PDFVersion.PDF17Extension3;
            else if (entry == StringTable.Get(1513007143))
                retval = PDFVersion.PDF17Extension3;
            else if (entry == StringTable.Get(1513007154))
                retval = PDFVersion.PDF20;
            else if (entry == StringTable.Get(1512964490))
                retval = PDFVersion.PDF17Extension3;
            else if (entry == StringTable.Get(1513007113))
                retval = PDFVersion.PDF17Extension3;
            else if (entry == StringTable.Get(1513007186))
                retval = PDFVersion.PDF17Extension3;
            else if (entry == StringTable.Get(1513007130))
                retval = PDFVersion.PDF17Extension3;
            else if (entry == StringTable.Get(1513007120))
                retval = PDFVersion.PDF17Extension3;
            // Names not listed here stay Unknown.
            return retval;
        }

        /// <summary>
        /// Tests the validity of a specified validation by raising the
        /// ValidationPerformed event, if appropriate.
        /// </summary>
        /// <param name="validation">
        /// Validation to validate.
        /// </param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the method returns at once, but the finally
                // block still clears the context and calls Finish, so each Start is always matched
                // by a Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is set after the base class has validated, so the entry arrays below
                // report into this validation while the base class's own checks are not affected
                // by it.
                ValidationContext = validation;
                validation.Start(StringTable.Get(1512978064));
                var entryType = EntryType;
                // EntryType may be absent; only a present value that differs from the one expected
                // name is reported, so a missing Type is never flagged here.
                if (entryType != StringTable.Get(1513008052) && entryType != null)
                    validation.ReportIncorrectEntryValue(entryType);
                validation.Start(StringTable.Get(1512964490));
                var entrySubtype = EntrySubtype;
                // Subtype is required: a missing value is reported as missing, and a present value
                // other than the single accepted name is reported as incorrect. The two checks
                // never both fire for one value.
                if (entrySubtype == null)
                    validation.ReportMissingRequiredEntry();
                if (entrySubtype != StringTable.Get(1512998134) && entrySubtype != null)
                    validation.ReportIncorrectEntryValue(entrySubtype);
                validation.Start(StringTable.Get(1513007113));
                var entryBounds = EntryBounds;
                if (entryBounds != null)
                {
                    int n = entryBounds.Count;
                    try
                    {
                        mEntryBounds.ValidationContext = ValidationContext;
                        // The loop reads each bound so that any problem the array meets while
                        // converting an item is reported against this validation, through the
                        // context set above; no range or count is checked for Bounds.
                        for (int i = 0; i < n; ++i)
                        {
                            var item = entryBounds[i];
                        }
                    }
                    finally
                    {
                        // The context is cleared in a finally block so that a throw while reading
                        // an item cannot leave the cached array tied to this validation after it
                        // ends.
                        mEntryBounds.ValidationContext = null;
                    }
                }
                validation.Start(StringTable.Get(1513007186));
                var entryGCS = EntryGCS;
                // GCS is required, so a missing element is reported; when present, it validates
                // itself under the same validation.
                if (entryGCS == null)
                    validation.ReportMissingRequiredEntry();
                if (entryGCS != null)
                    entryGCS.Validate(validation);
                validation.Start(StringTable.Get(1513007130));
                var entryDCS = EntryDCS;
                if (entryDCS != null)
                    entryDCS.Validate(validation);
                validation.Start(StringTable.Get(1513007120));
                var entryPDU = EntryPDU;
                if (entryPDU != null)
                {
                    int n = entryPDU.Count;
                    // PDU must hold exactly three names; a wrong count is reported but every item
                    // is still checked. For example, a four-item array gives one count report plus
                    // one report for each item outside the accepted set.
                    if (n != 3)
                        validation.ReportIncorrectNumberOfEntries(3, n);
                    try
                    {
                        mEntryPDU.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; ++i)
                        {
                            var item = entryPDU[i];
                            // Null items are skipped rather than reported, so an item the array
                            // cannot read as a name adds nothing beyond any report made while
                            // reading it.
                            if (item == null)
                                continue;
                            // Each item must be one of a fixed set of unit names; any other name
                            // is reported as an incorrect value.
                            if (item == StringTable.Get(1512994801)
                                || item == StringTable.Get(1513007530)
                                || item == StringTable.Get(1513007552)
                                || item == StringTable.Get(1513007605)
                                || item == StringTable.Get(1513007583)
                                || item == StringTable.Get(1513007591)
                                || item == StringTable.Get(1513007598)
                                || item == StringTable.Get(1513010832)
                                || item == StringTable.Get(1513007612)
                                || item == StringTable.Get(1513007541)
                                || item == StringTable.Get(1513007521)
                                || item == StringTable.Get(1513007551)
                                || item == StringTable.Get(1513007491))
                                continue;
                            validation.ReportIncorrectEntryValue(item);
                        }
                    }
                    finally
                    {
                        mEntryPDU.ValidationContext = null;
                    }
                }
                validation.Start(StringTable.Get(1513007144));
                var entryGPTS = EntryGPTS;
                // GPTS is required; a missing array is reported and a present one is only read
                // item by item, with no count or pairing check.
                if (entryGPTS == null)
                    validation.ReportMissingRequiredEntry();
                if (entryGPTS != null)
                {
                    int n = entryGPTS.Count;
                    try
                    {
                        mEntryGPTS.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; ++i)
                        {
                            var item = entryGPTS[i];
                        }
                    }
                    finally
                    {
                        mEntryGPTS.ValidationContext = null;
                    }
                }
                validation.Start(StringTable.Get(1513007143));
                var entryLPTS = EntryLPTS;
                if (entryLPTS != null)
                {
                    int n = entryLPTS.Count;
                    try
                    {
                        mEntryLPTS.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; ++i)
                        {
                            var item = entryLPTS[i];
                        }
                    }
                    finally
                    {
                        mEntryLPTS.ValidationContext = null;
                    }
                }
                validation.Start(StringTable.Get(1513007154));
                var entryPCSM = EntryPCSM;
                if (entryPCSM != null)
                {
                    int n = entryPCSM.Count;
                    // PCSM must hold exactly twelve numbers, the six pairs the property describes;
                    // for example, an eight-number array reports twelve expected against eight
                    // found, and the items are still read.
                    if (n != 12)
                        validation.ReportIncorrectNumberOfEntries(12, n);
                    try
                    {
                        mEntryPCSM.ValidationContext = ValidationContext;
                        for (int i = 0; i < n; ++i)
                        {
                            var item = entryPCSM[i];
                        }
                    }
                    finally
                    {
                        mEntryPCSM.ValidationContext = null;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception thrown during validation is recorded against this element instead
                // of escaping, so one bad entry cannot stop a wider validation run.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Clearing the context before Finish means this element holds no reference to the
                // validation once it is done.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Clears the element's cached data, if any.
        /// </summary>
        public override void ClearCache()
        {
            // Every cached entry is dropped so the next property read rebuilds it from the current
            // dictionary; a new cached field must also be cleared here.
            base.ClearCache();
            mEntryBounds = null;
            mEntryGCS = null;
            mEntryDCS = null;
            mEntryPDU = null;
            mEntryGPTS = null;
            mEntryLPTS = null;
            mEntryPCSM = null;
        }
        #endregion

        #region Indexers
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets an array containing the geospatial extent of the
        /// geometry expressed in the projected coordinate system of the gcs
        /// entry array [minx maxx miny maxy].
        /// </summary>
        /// <value>
        /// An array containing the geospatial extent of the geometry expressed
        /// in the projected coordinate system of the gcs entry array
        /// [minx maxx miny maxy].
        /// </value>
        public System.Collections.Generic.IList<double> EntryBounds
        {
            get
            {
                // The entry is read once and cached; the setter replaces the cache, and ClearCache
                // resets it.
                if (mEntryBounds == null)
                    mEntryBounds = GetAtomicArrayElement<double>(StringTable.Get(1513007113), false, AtomicTypes.Numbers);
                return mEntryBounds;
            }
            set
            {
                // The setter hands over the current cache so the helper can update or replace it,
                // and keeps whatever it returns as the new cache.
                mEntryBounds = SetAtomicArrayElement<double>(StringTable.Get(1513007113), AtomicTypes.Numbers, mEntryBounds, value);
            }
        }

        /// <summary>
        /// Gets or sets a projected coordinate system element containing a
        /// projected coordinate system definition for use in linking the
        /// GPTS entry values to the WGS-84 datum.
        /// </summary>
        /// <value>
        /// A projected coordinate system element containing a projected
        /// coordinate system definition for use in linking the GPTS entry
        /// values to the WGS-84 datum.
        /// </value>
        public ProjectedCoordinateSystemElement EntryGCS
        {
            get
            {
                if (mEntryGCS == null)
                    mEntryGCS = GetElement<ProjectedCoordinateSystemElement>(StringTable.Get(1513007186), false, null);
                return mEntryGCS;
            }
            set
            {
                mEntryGCS = SetElement<ProjectedCoordinateSystemElement>(StringTable.Get(1513007186), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets a projected coordinate system element that expresses a
        /// transform from PCSM space to DPSG (PostScript default user spaceF*
        /// units).
        /// </summary>
        /// <value>
        /// A projected coordinate system element that expresses a transform from
        /// PCSM space to DPSG (PostScript default user spaceF* units).
        /// </value>
        public ProjectedCoordinateSystemElement EntryDCS
        {
            get
            {
                if (mEntryDCS == null)
                    mEntryDCS = GetElement<ProjectedCoordinateSystemElement>(StringTable.Get(1513007130), false, null);
                return mEntryDCS;
            }
            set
            {
                mEntryDCS = SetElement<ProjectedCoordinateSystemElement>(StringTable.Get(1513007130), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets an array containing the point data unit (PDU) separated
        /// into three substrings: horizontal, vertical and angular.
        /// </summary>
        /// <value>
        /// An array containing the point data unit (PDU) separated into three
        /// substrings: horizontal, vertical and angular.
        /// </value>
        public System.Collections.Generic.IList<string> EntryPDU
        {
            get
            {
                if (mEntryPDU == null)
                    mEntryPDU = GetAtomicArrayElement<string>(StringTable.Get(1513007120), false, AtomicTypes.Names);
                return mEntryPDU;
            }
            set
            {
                mEntryPDU = SetAtomicArrayElement<string>(StringTable.Get(1513007120), AtomicTypes.Names, mEntryPDU, value);
            }
        }

        /// <summary>
        /// Gets or sets a sequence of points specified in the geometricF* units
        /// of the gcs entry (decimal degrees for WGS84) according to the pairs
        /// in the PDU entry.
        /// </summary>
        /// <value>
        /// A sequence of points specified in the geometricF* units of the gcs
        /// entry (decimal degrees for WGS84) according to the pairs in the PDU
        /// entry.
        /// </value>
        public System.Collections.Generic.IList<double> EntryGPTS
        {
            get
            {
                if (mEntryGPTS == null)
                    mEntryGPTS = GetAtomicArrayElement<double>(StringTable.Get(1513007144), false, AtomicTypes.Numbers);
                return mEntryGPTS;
            }
            set
            {
                mEntryGPTS = SetAtomicArrayElement<double>(StringTable.Get(1513007144), AtomicTypes.Numbers, mEntryGPTS, value);
            }
        }

        /// <summary>
        /// Gets or sets an array of pairs of numbers expressing the post
        /// transform points, in DPSG default user space.
        /// </summary>
        /// <value>
        /// An array of pairs of numbers expressing the post transform points,
        /// in DPSG default user space.
        /// </value>
        public System.Collections.Generic.IList<double> EntryLPTS
        {
            get
            {
                if (mEntryLPTS == null)
                    mEntryLPTS = GetAtomicArrayElement<double>(StringTable.Get(1513007143), false, AtomicTypes.Numbers);
                return mEntryLPTS;
            }
            set
            {
                mEntryLPTS = SetAtomicArrayElement<double>(StringTable.Get(1513007143), AtomicTypes.Numbers, mEntryLPTS, value);
            }
        }

        /// <summary>
        /// Gets or sets an array of six number pairs that transform the
        /// geospatial points into a projection-specific coordinate system.
        /// </summary>
        /// <value>
        /// An array of six number pairs that transform the geospatial points
        /// into a projection-specific coordinate system.
        /// </value>
        public System.Collections.Generic.IList<double> EntryPCSM
        {
            get
            {
                if (mEntryPCSM == null)
                    mEntryPCSM = GetAtomicArrayElement<double>(StringTable.Get(1513007154), false, AtomicTypes.Numbers);
                return mEntryPCSM;
            }
            set
            {
                mEntryPCSM = SetAtomicArrayElement<double>(StringTable.Get(1513007154), AtomicTypes.Numbers, mEntryPCSM, value);
            }
        }
        #endregion

        #region Operators
        #endregion
    }
    #endregion
    #region GoTo3DViewActionElement
    /// <summary>
    /// A go to 3d view action element.
    /// </summary>
    public
    class GoTo3DViewActionElement : ActionElement
    {
        #region Fields
        /// <summary>
        /// Optional annotation containing an instance of a 3d artwork,
        /// activation settings and one or more 3d views to set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AnnotationElement mEntryTA;
        /// <summary>
        /// Required; an element indicating a view. The value can be an integer
        /// index into the array of views of the target 3d annotation, a name
        /// object specifying a defined view, a text string encoding the
        /// respective view or a dictionary specifying a full camera
        /// specification.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryV;
        #endregion

        #region ctors
        /// <summary>
        /// Initializes a new instance of the GoTo3DViewActionElement class.
        /// </summary>
        public GoTo3DViewActionElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GoTo3DViewActionElement class with
        /// the specified host.
        /// </summary>
        /// <param name="atom">
        /// The element's atom.
        /// </param>
        /// <param name="host">
        /// The element's host.
        /// </param>
        public GoTo3DViewActionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the GoTo3DViewActionElement class with
        /// the specified host.
        /// </summary>
        /// <param name="obj">
        /// The element's host.
        /// </param>
        public GoTo3DViewActionElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the GoTo3DViewActionElement class with
        /// the specified creation options and relation.
        /// </summary>
        /// <param name="relation">
        /// The element's relation.
        /// </param>
        /// <param name="options">
        /// A CreationOptions value.
        /// </param>
        public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets a copy of the element.
        /// </summary>
        /// <returns>
        /// A copy of the element.
        /// </returns>
        public override object Clone()
        {
            return WebAlvetor.ABCpdf12.Elements.Element.Clone<GoTo3DViewActionElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries required by the element.
        /// </summary>
        /// <param name="entries">
        /// The required entries.
        /// </param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { StringTable.Get(1512988249), StringTable.Get(1513009624), StringTable.Get(1512991402) });
        }

        /// <summary>
        /// Gets the PDF version for a given entry.
        /// </summary>
        /// <param name="entry">
        /// The entry to test.
        /// </param>
        /// <returns>
        /// The PDF version for the entry.
        /// </returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.Unknown) return retval;
            // This method has no null guard, and a null entry simply matches none of the names
            // below.
            if (entry == StringTable.Get(1512988249))
                retval = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513009624))
                retval = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512991402))
                retval = PDFVersion.PDF10;
            return retval;
        }

        /// <summary>
        /// Tests the validity of a specified validation by raising the
        /// ValidationPerformed event, if appropriate.
        /// </summary>
        /// <param name="validation">
        /// Validation to validate.
        /// </param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(StringTable.Get(1512988249));
                var entryS = EntryS;
                if (entryS == null)
                    validation.ReportMissingRequiredEntry();
                // S is required and must equal one accepted name; a missing value and a wrong
                // value are reported separately.
                if (entryS != StringTable.Get(1512993051) && entryS != null)
                    validation.ReportIncorrectEntryValue(entryS);
                validation.Start(StringTable.Get(1513009624));
                var entryTA = EntryTA;
                // TA is treated as required here, so a missing annotation is reported, although
                // the field's own comment calls it optional.
                if (entryTA == null)
                    validation.ReportMissingRequiredEntry();
                if (entryTA != null)
                    entryTA.Validate(validation);
                validation.Start(StringTable.Get(1512991402));
                var entryV = EntryV;
                // A number, name or string V is classified by the kind of atom it holds. Only a
                // name is checked, against a fixed set of view names; numbers and strings are read
                // with no further check.
                if (entryV != null && entryV.Atom is WebAlvetor.ABCpdf12.Atoms.NumAtom)
                {
                    var num = ((WebAlvetor.ABCpdf12.Atoms.NumAtom)entryV.Atom).Num;
                }
                if (entryV != null && entryV.Atom is WebAlvetor.ABCpdf12.Atoms.NameAtom)
                {
                    var text = ((WebAlvetor.ABCpdf12.Atoms.NameAtom)entryV.Atom).Text;
                    if (text != StringTable.Get(1512980394)
                        && text != StringTable.Get(1512998431)
                        && text != StringTable.Get(1512993842)
                        && text != StringTable.Get(1512964928)
                        && text != StringTable.Get(1512994389)
                        && text != null)
                        validation.ReportIncorrectEntryValue(text);
                }
                if (entryV != null && entryV.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                {
                    var text = ((WebAlvetor.ABCpdf12.Atoms.StringAtom)entryV.Atom).Text;
                }
                // Every present V, whatever its kind, is then validated as an element in its own
                // right.
                if (entryV != null)
                    entryV.Validate(validation);
            }
            catch (System.Exception ex)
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
        /// Clears the element's cached data, if any.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryTA = null;
            mEntryV = null;
        }
        #endregion

        #region Indexers
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets an annotation element containing an instance of a 3d
        /// artwork, activation settings and one or more 3d views to set.
        /// </summary>
        /// <value>
        /// An annotation element containing an instance of a 3d artwork,
        /// activation settings and one or more 3d views to set.
        /// </value>
        public AnnotationElement EntryTA
        {
            get
            {
                if (mEntryTA == null)
                    mEntryTA = GetElement<AnnotationElement>(StringTable.Get(1513009624), false, ElementFactories.AutodetectFactory);
                return mEntryTA;
            }
            set
            {
                mEntryTA = SetElement<AnnotationElement>(StringTable.Get(1513009624), false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Gets or sets an element indicating a view. The value can be an
        /// integer index into the array of views of the target 3d annotation, a
        /// name object specifying a defined view, a text string encoding the
        /// respective view or a dictionary specifying a full camera
        /// specification.
        /// </summary>
        /// <value>
        /// An element indicating a view. The value can be an integer index into
        /// the array of views of the target 3d annotation, a name object
        /// specifying a defined view, a text string encoding the respective view
        /// or a dictionary specifying a full camera specification.
        /// </value>
        public Element EntryV
        {
            get
            {
                if (mEntryV == null)
                {
                    // The raw entry is kept when wrapping, so an indirect reference stays a
                    // reference; only the resolved value decides the kind.
                    var entry = DictAtom[StringTable.Get(1512991402)];
                    var value = Host.Resolve(entry);
                    // A missing V leaves the cache null, so each later read looks up the
                    // dictionary again until a value appears.
                    if (value != null)
                    {
                        // Numbers, names and strings are wrapped as plain elements; any other
                        // value is read as a 3D view dictionary.
                        if (value is WebAlvetor.ABCpdf12.Atoms.NumAtom)
                            mEntryV = new Element(entry, Host);
                        else if (value is WebAlvetor.ABCpdf12.Atoms.NameAtom)
                            mEntryV = new Element(entry, Host);
                        else if (value is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                            mEntryV = new Element(entry, Host);
                        else
                            mEntryV = GetElement<D3DViewElement>(StringTable.Get(1512991402), false, null);
                    }
                }
                return mEntryV;
            }
            set
            {
                // Number, name and string atoms are stored through the autodetect factory; a
                // D3DViewElement is stored with its own type; any other element still goes through
                // autodetect.
                if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.NumAtom)
                {
                    mEntryV = SetElement(StringTable.Get(1512991402), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.NameAtom)
                {
                    mEntryV = SetElement(StringTable.Get(1512991402), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                {
                    mEntryV = SetElement(StringTable.Get(1512991402), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is D3DViewElement)
                {
                    mEntryV = SetElement<D3DViewElement>(StringTable.Get(1512991402), false, null, value as D3DViewElement);
                }
                else if (value != null)
                {
                    mEntryV = SetElement(StringTable.Get(1512991402), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // A null value removes the entry and clears the cache.
                    mEntryV = SetElement(StringTable.Get(1512991402), false, null, (Element)null);
                }
            }
        }
        #endregion

        #region Operators
        #endregion
    }
    #endregion
    #region GoToActionElement
    /// <summary>
    /// A go to action element.
    /// </summary>
    public
    class GoToActionElement : ActionElement
    {
        #region Fields
        /// <summary>
        /// Specifies the destination.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        /// <summary>
        /// Specifies the destination expressed by a structure destination
        /// element.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DestinationElement mEntrySD;
        #endregion

        #region ctors
        /// <summary>
        /// Initializes a new instance of the GoToActionElement class.
        /// </summary>
        public GoToActionElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GoToActionElement class with
        /// the specified host.
        /// </summary>
        /// <param name="atom">
        /// The element's atom.
        /// </param>
        /// <param name="host">
        /// The element's host.
        /// </param>
        public GoToActionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the GoToActionElement class with
        /// the specified host.
        /// </summary>
        /// <param name="obj">
        /// The element's host.
        /// </param>
        public GoToActionElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the GoToActionElement class with
        /// the specified creation options and relation.
        /// </summary>
        /// <param name="relation">
        /// The element's relation.
        /// </param>
        /// <param name="options">
        /// A CreationOptions value.
        /// </param>
        public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets a copy of the element.
        /// </summary>
        /// <returns>
        /// A copy of the element.
        /// </returns>
        public override object Clone()
        {
            return WebAlvetor.ABCpdf12.Elements.Element.Clone<GoToActionElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries required by the element.
        /// </summary>
        /// <param name="entries">
        /// The required entries.
        /// </param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { StringTable.Get(1512988249), StringTable.Get(1512994389) });
        }

        /// <summary>
        /// Gets the PDF version for a given entry.
        /// </summary>
        /// <param name="entry">
        /// The entry to test.
        /// </param>
        /// <returns>
        /// The PDF version for the entry.
        /// </returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.Unknown) return retval;
            // These entries are all PDF 1.0 except SD, which is PDF 2.0; any other name stays
            // Unknown.
            if (entry == StringTable.Get(1512988249))
                retval = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512994389))
                retval = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513007513))
                retval = PDFVersion.PDF20;
            return retval;
        }

        /// <summary>
        /// Tests the validity of a specified validation by raising the
        /// ValidationPerformed event, if appropriate.
        /// </summary>
        /// <param name="validation">
        /// Validation to validate.
        /// </param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(StringTable.Get(1512988249));
                var entryS = EntryS;
                if (entryS == null)
                    validation.ReportMissingRequiredEntry();
                // For a go-to action S must match its single accepted name; a missing or different
                // value is reported.
                if (entryS != StringTable.Get(1512993221) && entryS != null)
                    validation.ReportIncorrectEntryValue(entryS);
                validation.Start(StringTable.Get(1512994389));
                var entryD = EntryD;
                // A name or string destination is only read, not checked; any present D, whatever
                // its kind, is then validated as an element.
                if (entryD != null && entryD.Atom is WebAlvetor.ABCpdf12.Atoms.NameAtom)
                {
                    var text = ((WebAlvetor.ABCpdf12.Atoms.NameAtom)entryD.Atom).Text;
                }
                if (entryD != null && entryD.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                {
                    var text = ((WebAlvetor.ABCpdf12.Atoms.StringAtom)entryD.Atom).Text;
                }
                if (entryD != null)
                    entryD.Validate(validation);
                validation.Start(StringTable.Get(1513007513));
                var entrySD = EntrySD;
                // SD is optional and is validated only when present.
                if (entrySD != null)
                    entrySD.Validate(validation);
            }
            catch (System.Exception ex)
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
        /// Clears the element's cached data, if any.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryD = null;
            mEntrySD = null;
        }
        #endregion

        #region Indexers
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets specifies the destination.
        /// </summary>
        /// <value>
        /// Specifies the destination.
        /// </value>
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The raw entry is wrapped, not the resolved value, so a reference to a
                    // destination stays a reference.
                    var entry = DictAtom[StringTable.Get(1512994389)];
                    var value = Host.Resolve(entry);
                    if (value != null)
                    {
                        // Name and string destinations are kept as plain elements; any other value
                        // is read as a destination through the autodetect factory.
                        if (value is WebAlvetor.ABCpdf12.Atoms.NameAtom)
                            mEntryD = new Element(entry, Host);
                        else if (value is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                            mEntryD = new Element(entry, Host);
                        else
                            mEntryD = GetElement<DestinationElement>(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryD;
            }
            set
            {
                // Names and strings are stored as they are, a DestinationElement is stored with
                // its own type, and any other element goes through autodetect.
                if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.NameAtom)
                {
                    mEntryD = SetElement(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                {
                    mEntryD = SetElement(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is DestinationElement)
                {
                    mEntryD = SetElement<DestinationElement>(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);
                }
                else if (value != null)
                {
                    mEntryD = SetElement(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // A null value removes D and clears the cached element.
                    mEntryD = SetElement(StringTable.Get(1512994389), false, null, (Element)null);
                }
            }
        }

        /// <summary>
        /// Gets or sets specifies the destination expressed by a structure
        /// destination element.
        /// </summary>
        /// <value>
        /// Specifies the destination expressed by a structure destination
        /// element.
        /// </value>
        public DestinationElement EntrySD
        {
            get
            {
                // SD is cached on first read, like the other entries.
                if (mEntrySD == null)
                    mEntrySD = GetElement<DestinationElement>(StringTable.Get(1513007513), false, null);
                return mEntrySD;
            }
            set
            {
                mEntrySD = SetElement<DestinationElement>(StringTable.Get(1513007513), false, null, value);
            }
        }
        #endregion

        #region Operators
        #endregion
    }
    #endregion
}
