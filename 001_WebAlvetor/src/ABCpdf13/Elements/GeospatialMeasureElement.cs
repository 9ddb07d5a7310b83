    namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Collections;

    /// <summary>
    /// See PDF specification 8.4.3.5.
    /// A measure dictionary that specifies geospatial coordinate information.
    /// </summary>
    public class GeospatialMeasureElement : MeasureElement
    {
        /// <summary>
        /// An array of numbers that represent 3D, 5-space, or 7-space rectangular bounds.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBounds;

        /// <summary>
        /// The geographic coordinate system (GCS).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectedCoordinateSystemElement mEntryGCS;

        /// <summary>
        /// Optional. An optional display coordinate system (DCS).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectedCoordinateSystemElement mEntryDCS;

        /// <summary>
        /// Optional. An array of text strings representing the distance, area, and angle units to be used 
        /// when rounding the display values of each respective measure type.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryPDU;

        /// <summary>
        /// An array of an even number of ges---pairs containing geographic 
        /// coordinates in decimal lat/long degrees format.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryGPTS;

        /// <summary>
        /// An array of an even number of ges---pairs that map a PDF 
        /// content stream coordinate space to geographic coordinates in decimal lat/long degrees format.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryLPTS;

        /// <summary>
        /// Optional. An array of nges 
        /// which define a mapping from a PDF content coordinate system to a 
        /// projected coordinate system, including a post-projection affine transform.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPCSM;

        /// <summary>
        /// Initializes element.
        /// </summary>
        public GeospatialMeasureElement() { }

        /// <summary>
        /// Throws if the atom cannot be bound to this element type, so a constructed instance is
        /// always backed by a dictionary.
        /// </summary>
        public GeospatialMeasureElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        public GeospatialMeasureElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Initializes element.
        /// </summary>
        /// <param name="relation">Element from which the new object will inherit its document and owner (if direct, cf. <see cref="CreationOptions"/>).</param>
        public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the base type sets it. Only the two explicit options
            // override it, and they must do so before Create so the new object is made direct or
            // indirect accordingly.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Creates a deep working copy of this element.
        /// </summary>
        /// <returns>Clone.</returns>
        public override object Clone() { return Clone<GeospatialMeasureElement>(this, Indirect); }

        /// <summary>
        /// These names are added to what the base type already requires. Validate reports a
        /// missing-entry error for the same names when they are absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1513007186), am.bkj(1513007144) });
        }

        /// <summary>
        /// Returns the minimum PDF version required by the specified entry.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>Required version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base type knows about takes precedence. This class only answers for
            // entries the base leaves at the default value.
            var version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964490)
                || entry == am.bkj(1513007113)
                || entry == am.bkj(1513007186)
                || entry == am.bkj(1513007130)
                || entry == am.bkj(1513007120)
                || entry == am.bkj(1513007144)
                || entry == am.bkj(1513007143)) version = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1513007154)) version = PDFVersion.PDF20;
            // Names not listed here return the default version, meaning this class puts no version
            // constraint on them.
            return version;
        }

        /// <summary>
        /// Validates element to PDF/A or PDF/X standard (cf. <see cref="Doc.Validate"/>).
        /// </summary>
        /// <param name="validation">Validation parameters and log.</param>
        public override void Validate(Validation validation)
        {
            // If Start declines this element, the return still passes through the finally below,
            // so Finish is always paired with Start. Exceptions are logged to the validation
            // rather than thrown to the caller.
            try { if (!validation.Start(this)) return; base.Validate(validation);

            // Child array elements copy this context while being read, so bad items are reported
            // against this validation run.
            ValidationContext = validation;

            validation.Start(am.bkj(1512978064));
            var entryType = EntryType;
            // The type entry is optional. Only a present value that differs from the expected name
            // is reported.
            if (entryType != am.bkj(1513008052) && entryType != null) validation.ReportIncorrectEntryValue(entryType);

            validation.Start(am.bkj(1512964490));
            var entrySubtype = EntrySubtype;
            // A missing subtype and a wrong subtype are reported separately, and never both for
            // the same value.
            if (entrySubtype == null) validation.ReportMissingRequiredEntry();
            if (entrySubtype != am.bkj(1512998134) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

            validation.Start(am.bkj(1513007113));
            var entryBounds = EntryBounds;
            // Each item is read only so that the indexer can report values that are not numbers.
            // The values themselves are discarded. The context is cleared in the finally so later
            // reads outside validation report nothing.
            if (entryBounds != null) { var count = entryBounds.Count; try { mEntryBounds.ValidationContext = ValidationContext; for (var i = 0; i < count; ++i) { var o = entryBounds[i]; } } finally { mEntryBounds.ValidationContext = default(Validation); } }

            validation.Start(am.bkj(1513007186));
            var entryGCS = EntryGCS;
            // The coordinate system is required. When present, it is validated recursively with
            // the same log.
            if (entryGCS == null) validation.ReportMissingRequiredEntry();
            if (entryGCS != null) entryGCS.Validate(validation);

            validation.Start(am.bkj(1513007130));
            var entryDCS = EntryDCS;
            if (entryDCS != null) entryDCS.Validate(validation);

            validation.Start(am.bkj(1513007120));
            var entryPDU = EntryPDU;
            string v;
            if (entryPDU != null)
            {
                var count = entryPDU.Count;
                // A wrong count is reported, but the loop still checks every item actually
                // present, so two items are checked and a fourth item is checked too.
                if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
                try
                {
                    mEntryPDU.ValidationContext = ValidationContext;
                    for (var i = 0; i < count; ++i)
                    {
                        v = entryPDU[i];
                        // Null items are skipped here, since the indexer has already had the
                        // chance to report them under the context set above.
                        if (v == null) continue;
                        // Any value not in the fixed list accepted by this and the following three
                        // checks is logged as incorrect. The item is still kept.
                        if (v == "." || v == "A" || v == "M") continue;
                        if (v == am.bkj(1513007598) || v == am.bkj(1513010832) || v == am.bkj(1513007591) || v == am.bkj(1512994801) || v == am.bkj(1513007612)) continue;
                        if (v == am.bkj(1513007605) || v == am.bkj(1513007552) || v == am.bkj(1513007583) || v == am.bkj(1513007530)) continue;
                        if (v == am.bkj(1513007521) || v == am.bkj(1513007551) || v == am.bkj(1513007541) || v == am.bkj(1513007491)) continue;
                        validation.ReportIncorrectEntryValue(v);
                    }
                }
                finally { mEntryPDU.ValidationContext = default(Validation); }
            }

            validation.Start(am.bkj(1513007144));
            var entryGPTS = EntryGPTS;
            // The points array is required. Its items are only read, so odd lengths are not
            // reported here.
            if (entryGPTS == null) validation.ReportMissingRequiredEntry();
            if (entryGPTS != null) { var count = entryGPTS.Count; try { mEntryGPTS.ValidationContext = ValidationContext; for (var i = 0; i < count; ++i) { var o = entryGPTS[i]; } } finally { mEntryGPTS.ValidationContext = default(Validation); } }

            validation.Start(am.bkj(1513007143));
            var entryLPTS = EntryLPTS;
            if (entryLPTS != null) { var count = entryLPTS.Count; try { mEntryLPTS.ValidationContext = ValidationContext; for (var i = 0; i < count; ++i) { var o = entryLPTS[i]; } } finally { mEntryLPTS.ValidationContext = default(Validation); } }

            validation.Start(am.bkj(1513007154));
            var entryPCSM = EntryPCSM;
            // The matrix must hold exactly 12 numbers. Any other count is logged, and all items
            // present are still read.
            if (entryPCSM != null) { var count = entryPCSM.Count; if (count != 12) validation.ReportIncorrectNumberOfEntries(12, count); try { mEntryPCSM.ValidationContext = ValidationContext; for (var i = 0; i < count; ++i) { var o = entryPCSM[i]; } } finally { mEntryPCSM.ValidationContext = default(Validation); } }

            } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// An array of numbers that represent 3D, 5-space, or 7-space rectangular bounds.
        /// </summary>
        public IList<double> EntryBounds
        {
            set { mEntryBounds = SetAtomicArrayElement(am.bkj(1513007113), AtomicTypes.Numbers, mEntryBounds, value); }
            // The getter caches the wrapper on first use. If the entry is absent the field stays
            // null and the dictionary is looked up again on the next call. ClearCache discards the
            // cached wrapper.
            get { if (mEntryBounds == null) mEntryBounds = GetAtomicArrayElement<double>(am.bkj(1513007113), false, AtomicTypes.Numbers); return mEntryBounds; }
        }

        /// <summary>
        /// The geographic coordinate system (GCS).
        /// </summary>
        public ProjectedCoordinateSystemElement EntryGCS
        {
            // The setter replaces the cached field with whatever SetElement returns, keeping the
            // cache consistent with the dictionary.
            set { mEntryGCS = SetElement(am.bkj(1513007186), false, default(Element.Factory), value); }
            get { if (mEntryGCS == null) mEntryGCS = GetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007186), false, default(Element.Factory)); return mEntryGCS; }
        }

        /// <summary>
        /// Optional. An optional display coordinate system (DCS).
        /// </summary>
        public ProjectedCoordinateSystemElement EntryDCS
        {
            set { mEntryDCS = SetElement(am.bkj(1513007130), false, default(Element.Factory), value); }
            get { if (mEntryDCS == null) mEntryDCS = GetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007130), false, default(Element.Factory)); return mEntryDCS; }
        }

        /// <summary>
        /// Optional. An array of text strings representing the distance, area, and angle units to be used 
        /// when rounding the display values of each respective measure type.
        /// </summary>
        public IList<string> EntryPDU
        {
            set { mEntryPDU = SetAtomicArrayElement(am.bkj(1513007120), AtomicTypes.Names, mEntryPDU, value); }
            get { if (mEntryPDU == null) mEntryPDU = GetAtomicArrayElement<string>(am.bkj(1513007120), false, AtomicTypes.Names); return mEntryPDU; }
        }

        /// <summary>
        /// An array of an even number of ges---pairs containing geographic 
        /// coordinates in decimal lat/long degrees format.
        /// </summary>
        public IList<double> EntryGPTS
        {
            set { mEntryGPTS = SetAtomicArrayElement(am.bkj(1513007144), AtomicTypes.Numbers, mEntryGPTS, value); }
            get { if (mEntryGPTS == null) mEntryGPTS = GetAtomicArrayElement<double>(am.bkj(1513007144), false, AtomicTypes.Numbers); return mEntryGPTS; }
        }

        /// <summary>
        /// An array of an even number of ges---pairs that map a PDF 
        /// content stream coordinate space to geographic coordinates in decimal lat/long degrees format.
        /// </summary>
        public IList<double> EntryLPTS
        {
            set { mEntryLPTS = SetAtomicArrayElement(am.bkj(1513007143), AtomicTypes.Numbers, mEntryLPTS, value); }
            get { if (mEntryLPTS == null) mEntryLPTS = GetAtomicArrayElement<double>(am.bkj(1513007143), false, AtomicTypes.Numbers); return mEntryLPTS; }
        }

        /// <summary>
        /// Optional. An array of nges 
        /// which define a mapping from a PDF content coordinate system to a 
        /// projected coordinate system, including a post-projection affine transform.
        /// </summary>
        public IList<double> EntryPCSM
        {
            set { mEntryPCSM = SetAtomicArrayElement(am.bkj(1513007154), AtomicTypes.Numbers, mEntryPCSM, value); }
            get { if (mEntryPCSM == null) mEntryPCSM = GetAtomicArrayElement<double>(am.bkj(1513007154), false, AtomicTypes.Numbers); return mEntryPCSM; }
        }

        /// <summary>
        /// Releases internally cached data (descendant element objects).
        /// </summary>
        public override void ClearCache()
        {
            // The base cache is released first, then every lazily read entry, so the next property
            // access re-reads the dictionary.
            base.ClearCache();
            mEntryBounds = null;
            mEntryGCS = null;
            mEntryDCS = null;
            mEntryPDU = null;
            mEntryGPTS = null;
            mEntryLPTS = null;
            mEntryPCSM = null;
        }
    }
}
