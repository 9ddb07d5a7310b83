/*
 * Wraps a PDF dictionary as a typed element. Nine number arrays and one nested element are read
 * lazily into cached fields. String, real, integer and boolean entries have no field and go
 * through the base get and set helpers on every access. GetRequiredEntries adds eleven keys to the
 * base list, GetEntryVersion fills in a level only where the base gives none, and Validate walks
 * the entries in a fixed order, reporting missing, misvalued or misshaped values into the
 * Validation passed in. Setters store whatever the set helper returns, and ClearCache drops every
 * cached wrapper so the next getter rebuilds it from the dictionary.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// The overrides of GetRequiredEntries, GetEntryVersion, Validate and ClearCache each call the
    /// base first, so inherited entries, levels, checks and caches are extended here rather than
    /// replaced.
    /// </summary>
    public class D3DRadialMeasurementElement : D3DMeasurementElement
    {
        /// <summary>
        /// Cached wrapper for the AP array, filled by the EntryAP getter and reset by ClearCache;
        /// null means it has not been read yet or the last lookup returned nothing, so the getter
        /// tries the lookup again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP;
        /// <summary>
        /// A1 uses the same caching scheme as AP, as do the A2, A3, A4, TP, TX, TY and C fields
        /// below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA4;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        /// <summary>
        /// Cached nested element for the S entry, filled lazily by EntryS and reset by ClearCache
        /// like the array fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;

        /// <summary>
        /// Creates an unattached element; the other constructors chain through it before assigning
        /// or creating.
        /// </summary>
        public D3DRadialMeasurementElement()
        {
        }
        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom and host pair, so an instance
        /// built here is never left half assigned.
        /// </summary>
        public D3DRadialMeasurementElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Same rule for an existing indirect object: a failed Assign throws instead of returning
        /// an empty element.
        /// </summary>
        public D3DRadialMeasurementElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// The relation supplies only its Host, so the new element is created against the
        /// relation's host. With Default the Indirect flag keeps its base value; only the two
        /// explicit options change it, and they do so before Create runs.
        /// </summary>
        public D3DRadialMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Passes the current Indirect flag to the shared Clone helper, so the copy is requested in
        /// the same direct or indirect form as this element.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Appends eleven keys after the inherited ones: the same keys that Validate reports as
        /// missing for Subtype, AP, A1, A2, A3, A4, TP, TX, TY, V and U. Keys such as N2, EL, C or
        /// S are left out, and Validate accepts their absence.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512964490),
                am.bkj(1512976453),
                am.bkj(1512998862),
                am.bkj(1512998876),
                am.bkj(1512998302),
                am.bkj(1512998295),
                am.bkj(1512993837),
                am.bkj(1512998818),
                am.bkj(1512998843),
                am.bkj(1512991402),
                am.bkj(1512994349),
            });
        }

        /// <summary>
        /// The base answer comes first. Only an entry the base leaves at None can be given
        /// PDF17Extension3 here. Any entry not listed here also keeps the base
        /// version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version the base class knows already wins, so this class never lowers
            // an inherited requirement.
            if (version != PDFVersion.None) return version;
            // Every key matched from here on, required or optional, maps to the same
            // PDF17Extension3 level; the if statements differ only in the key they compare. For
            // example, when the base returns None for the C key, the result is PDF17Extension3.
            if (entry == am.bkj(1512978064) // Entry.Type
                || entry == am.bkj(1512964490)) // Entry.Subtype
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512976453)) // D3DRadialMeasurementElement.Entry.AP
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998862)) // D3DRadialMeasurementElement.Entry.A1
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998876)) // D3DRadialMeasurementElement.Entry.A2
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998793)) // D3DRadialMeasurementElement.Entry.N2
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998302)) // D3DRadialMeasurementElement.Entry.A3
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998295)) // D3DRadialMeasurementElement.Entry.A4
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512993837)) // D3DRadialMeasurementElement.Entry.TP
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998818)) // D3DRadialMeasurementElement.Entry.TX
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998843)) // D3DRadialMeasurementElement.Entry.TY
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998252)) // D3DRadialMeasurementElement.Entry.EL
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998790)) // D3DRadialMeasurementElement.Entry.TS
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512994742)) // D3DRadialMeasurementElement.Entry.C
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991402)) // D3DRadialMeasurementElement.Entry.V
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512994349)) // D3DRadialMeasurementElement.Entry.U
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512964928)) // D3DRadialMeasurementElement.Entry.P
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998815)) // D3DRadialMeasurementElement.Entry.UT
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512966457)) // D3DRadialMeasurementElement.Entry.SC
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512987189)) // D3DRadialMeasurementElement.Entry.R
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512988249)) // D3DRadialMeasurementElement.Entry.S
                return PDFVersion.PDF17Extension3;
            // Reached only when the base returned None and no key above matched, so an unknown
            // entry reports None.
            return version;
        }

        /// <summary>
        /// If Start(this) returns false the method leaves early, but the finally block still runs.
        /// Every Start(this) call is therefore paired with Finish(this), and ValidationContext is
        /// reset on every path, including when a check throws.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                // The inherited checks run before ValidationContext is assigned here, so they
                // finish before this class's entry checks begin.
                base.Validate(validation);
                // Set for the duration of the entry checks so the array wrappers and the nested S
                // check can report into this run; the outer finally sets it back to null.
                ValidationContext = validation;
                // Type is optional here: null passes, and only a present value that differs from
                // the expected constant is reported.
                validation.Start(am.bkj(1512978064)); // Entry.Type
                {
                    string entryValue = EntryType;
                    if (entryValue != am.bkj(1512998765) && entryValue != null) validation.ReportIncorrectEntryValue(entryValue);
                }
                validation.Start(am.bkj(1512964490)); // D3DRadialMeasurementElement.Entry.Subtype
                {
                    string entryValue = EntrySubtype;
                    // A missing Subtype gives exactly one report, because the value check on the
                    // next line skips null.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != am.bkj(1512998245) && entryValue != null) validation.ReportIncorrectEntryValue(entryValue);
                }
                validation.Start(am.bkj(1512976453)); // D3DRadialMeasurementElement.Entry.AP
                {
                    IList<double> entryValue = EntryAP;
                    // AP is required, but any length is accepted, including an empty array; only
                    // its absence is reported.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            // Each item is read while the wrapper carries the current
                            // ValidationContext. The finally block clears it even if a read
                            // throws, so later reads outside Validate carry no context.
                            mEntryAP.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryAP.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998862)); // D3DRadialMeasurementElement.Entry.A1
                {
                    IList<double> entryValue = EntryA1;
                    // A1 follows the AP pattern: a missing entry is reported, and items are read
                    // under the wrapper's context with no length or range check.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryA1.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryA1.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998876)); // D3DRadialMeasurementElement.Entry.A2
                {
                    IList<double> entryValue = EntryA2;
                    // A2 follows the same pattern as A1.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryA2.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryA2.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998793)); // D3DRadialMeasurementElement.Entry.N2
                {
                    // N2 is only read; neither its absence nor any value is reported.
                    string entryValue = EntryN2;
                }
                validation.Start(am.bkj(1512998302)); // D3DRadialMeasurementElement.Entry.A3
                {
                    IList<double> entryValue = EntryA3;
                    // A3 and A4 are required, so a null value is reported as missing.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryA3.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryA3.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998295)); // D3DRadialMeasurementElement.Entry.A4
                {
                    IList<double> entryValue = EntryA4;
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryA4.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryA4.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512993837)); // D3DRadialMeasurementElement.Entry.TP
                {
                    IList<double> entryValue = EntryTP;
                    // TP follows the AP pattern: it is required, and no length or range is
                    // checked.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryTP.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryTP.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998818)); // D3DRadialMeasurementElement.Entry.TX
                {
                    IList<double> entryValue = EntryTX;
                    // TX and TY below follow the same pattern as TP.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryTX.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryTX.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998843)); // D3DRadialMeasurementElement.Entry.TY
                {
                    IList<double> entryValue = EntryTY;
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        try
                        {
                            mEntryTY.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i) { double item = entryValue[i]; }
                        }
                        finally
                        {
                            mEntryTY.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512998252)); // D3DRadialMeasurementElement.Entry.EL
                {
                    // EL and TS are read as nullable reals only, so no value or absence of either
                    // is ever reported.
                    double? entryValue = EntryEL;
                }
                validation.Start(am.bkj(1512998790)); // D3DRadialMeasurementElement.Entry.TS
                {
                    double? entryValue = EntryTS;
                }
                validation.Start(am.bkj(1512994742)); // D3DRadialMeasurementElement.Entry.C
                {
                    IList<double> entryValue = EntryC;
                    // C is optional; when it is null, every check for it is skipped.
                    if (entryValue != null)
                    {
                        int c = entryValue.Count;
                        // The length error does not stop the item loop. For example, [0.2, 0.4]
                        // reports an expected count of 3 against an actual 2, and both items are
                        // still range-checked.
                        if (c != 3) validation.ReportIncorrectNumberOfEntries(3, c);
                        try
                        {
                            mEntryC.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i)
                            {
                                double item = entryValue[i];
                                // Bounds are inclusive, so 0 and 1 pass. For [0, 1, 1.5] only 1.5
                                // is reported, and it is reported using its ToString text.
                                if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
                                if (item > 1) validation.ReportIncorrectEntryValue(item.ToString());
                            }
                        }
                        finally
                        {
                            mEntryC.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1512991402)); // D3DRadialMeasurementElement.Entry.V
                {
                    double? entryValue = EntryV;
                    // V is required as a real, but no range is checked, so zero or a negative
                    // value passes.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512994349)); // D3DRadialMeasurementElement.Entry.U
                {
                    string entryValue = EntryU;
                    // U is required as a string; any present text passes.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512964928)); // D3DRadialMeasurementElement.Entry.P
                {
                    // P, UT, SC and R are only read, with no reports for absence or value.
                    int? entryValue = EntryP;
                }
                validation.Start(am.bkj(1512998815)); // D3DRadialMeasurementElement.Entry.UT
                {
                    string entryValue = EntryUT;
                }
                validation.Start(am.bkj(1512966457)); // D3DRadialMeasurementElement.Entry.SC
                {
                    bool? entryValue = EntrySC;
                }
                validation.Start(am.bkj(1512987189)); // D3DRadialMeasurementElement.Entry.R
                {
                    bool? entryValue = EntryR;
                }
                validation.Start(am.bkj(1512988249)); // D3DRadialMeasurementElement.Entry.S
                {
                    ProjectionAnnotationElement entryValue = EntryS;
                    // S is optional, but when present it must be indirect: a null Ref is reported.
                    // It is then validated with the same Validation object, so its reports join
                    // this run.
                    if (entryValue != null)
                    {
                        if (entryValue.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entryValue.Validate(validation);
                    }
                }
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally
            {
                // Cleared before Finish(this) so that nothing reads this element's context after
                // its validation has closed.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Access the AP entry.
        /// </summary>
        public IList<double> EntryAP
        {
            get
            {
                // On first access the entry is looked up and the wrapper cached. Later reads
                // return the same wrapper until a set or ClearCache replaces it.
                if (mEntryAP == null) mEntryAP = GetAtomicArrayElement<double>(am.bkj(1512976453), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.AP
                return mEntryAP;
            }
            set
            {
                // The field is typed AtomicArrayElement<double> while value can be any
                // IList<double>, so the cache holds the helper's returned wrapper, not the
                // caller's list.
                mEntryAP = SetAtomicArrayElement(am.bkj(1512976453), AtomicTypes.Numbers, mEntryAP, value); // D3DRadialMeasurementElement.Entry.AP
            }
        }
        /// <summary>
        /// Access the A1 entry.
        /// </summary>
        public IList<double> EntryA1
        {
            get
            {
                if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(am.bkj(1512998862), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.A1
                return mEntryA1;
            }
            set
            {
                mEntryA1 = SetAtomicArrayElement(am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value); // D3DRadialMeasurementElement.Entry.A1
            }
        }
        /// <summary>
        /// Access the A2 entry.
        /// </summary>
        public IList<double> EntryA2
        {
            get
            {
                if (mEntryA2 == null) mEntryA2 = GetAtomicArrayElement<double>(am.bkj(1512998876), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.A2
                return mEntryA2;
            }
            set
            {
                mEntryA2 = SetAtomicArrayElement(am.bkj(1512998876), AtomicTypes.Numbers, mEntryA2, value); // D3DRadialMeasurementElement.Entry.A2
            }
        }
        /// <summary>
        /// Access the N2 entry.
        /// </summary>
        public string EntryN2
        {
            get
            {
                // N2 has no cache field; each get calls GetString again, which is why ClearCache
                // has nothing to reset for it.
                return GetString(am.bkj(1512998793));
            }
            set
            {
                SetString(am.bkj(1512998793), value);
            }
        }
        /// <summary>
        /// Access the A3 entry.
        /// </summary>
        public IList<double> EntryA3
        {
            get
            {
                if (mEntryA3 == null) mEntryA3 = GetAtomicArrayElement<double>(am.bkj(1512998302), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.A3
                return mEntryA3;
            }
            set
            {
                mEntryA3 = SetAtomicArrayElement(am.bkj(1512998302), AtomicTypes.Numbers, mEntryA3, value); // D3DRadialMeasurementElement.Entry.A3
            }
        }
        /// <summary>
        /// Access the A4 entry.
        /// </summary>
        public IList<double> EntryA4
        {
            get
            {
                if (mEntryA4 == null) mEntryA4 = GetAtomicArrayElement<double>(am.bkj(1512998295), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.A4
                return mEntryA4;
            }
            set
            {
                mEntryA4 = SetAtomicArrayElement(am.bkj(1512998295), AtomicTypes.Numbers, mEntryA4, value); // D3DRadialMeasurementElement.Entry.A4
            }
        }
        /// <summary>
        /// Access the TP entry.
        /// </summary>
        public IList<double> EntryTP
        {
            get
            {
                if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(am.bkj(1512993837), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.TP
                return mEntryTP;
            }
            set
            {
                mEntryTP = SetAtomicArrayElement(am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value); // D3DRadialMeasurementElement.Entry.TP
            }
        }
        /// <summary>
        /// Access the TX entry.
        /// </summary>
        public IList<double> EntryTX
        {
            get
            {
                if (mEntryTX == null) mEntryTX = GetAtomicArrayElement<double>(am.bkj(1512998818), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.TX
                return mEntryTX;
            }
            set
            {
                mEntryTX = SetAtomicArrayElement(am.bkj(1512998818), AtomicTypes.Numbers, mEntryTX, value); // D3DRadialMeasurementElement.Entry.TX
            }
        }
        /// <summary>
        /// Access the TY entry.
        /// </summary>
        public IList<double> EntryTY
        {
            get
            {
                if (mEntryTY == null) mEntryTY = GetAtomicArrayElement<double>(am.bkj(1512998843), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.TY
                return mEntryTY;
            }
            set
            {
                mEntryTY = SetAtomicArrayElement(am.bkj(1512998843), AtomicTypes.Numbers, mEntryTY, value); // D3DRadialMeasurementElement.Entry.TY
            }
        }
        /// <summary>
        /// Access the EL entry.
        /// </summary>
        public double? EntryEL
        {
            get
            {
                // EL is read through GetReal on every access; like TS, V, P, UT, SC and R it is
                // never cached.
                return GetReal(am.bkj(1512998252));
            }
            set
            {
                SetReal(am.bkj(1512998252), value);
            }
        }
        /// <summary>
        /// Access the TS entry.
        /// </summary>
        public double? EntryTS
        {
            get
            {
                return GetReal(am.bkj(1512998790));
            }
            set
            {
                SetReal(am.bkj(1512998790), value);
            }
        }
        /// <summary>
        /// Access the C entry.
        /// </summary>
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers); // D3DRadialMeasurementElement.Entry.C
                return mEntryC;
            }
            set
            {
                mEntryC = SetAtomicArrayElement(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value); // D3DRadialMeasurementElement.Entry.C
            }
        }
        /// <summary>
        /// Access the V entry.
        /// </summary>
        public double? EntryV
        {
            get
            {
                return GetReal(am.bkj(1512991402));
            }
            set
            {
                SetReal(am.bkj(1512991402), value);
            }
        }
        /// <summary>
        /// Access the U entry.
        /// </summary>
        public string EntryU
        {
            get
            {
                return GetString(am.bkj(1512994349));
            }
            set
            {
                SetString(am.bkj(1512994349), value);
            }
        }
        /// <summary>
        /// Access the P entry.
        /// </summary>
        public int? EntryP
        {
            get
            {
                // P is read through GetNum as a nullable int, unlike EL, TS and V, which are
                // nullable reals.
                return GetNum(am.bkj(1512964928));
            }
            set
            {
                SetNum(am.bkj(1512964928), value);
            }
        }
        /// <summary>
        /// Access the UT entry.
        /// </summary>
        public string EntryUT
        {
            get
            {
                return GetString(am.bkj(1512998815));
            }
            set
            {
                SetString(am.bkj(1512998815), value);
            }
        }
        /// <summary>
        /// Access the SC entry.
        /// </summary>
        public bool? EntrySC
        {
            get
            {
                return GetBool(am.bkj(1512966457));
            }
            set
            {
                SetBool(am.bkj(1512966457), value);
            }
        }
        /// <summary>
        /// Access the R entry.
        /// </summary>
        public bool? EntryR
        {
            get
            {
                return GetBool(am.bkj(1512987189));
            }
            set
            {
                SetBool(am.bkj(1512987189), value);
            }
        }
        /// <summary>
        /// Access the S entry.
        /// </summary>
        public ProjectionAnnotationElement EntryS
        {
            get
            {
                // S is looked up once through GetElement and cached, like the array entries.
                if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null); // D3DRadialMeasurementElement.Entry.S
                return mEntryS;
            }
            set
            {
                // The cache takes the element returned by SetElement, so the field follows
                // whatever the helper stored for S.
                mEntryS = SetElement(am.bkj(1512988249), true, null, value); // D3DRadialMeasurementElement.Entry.S
            }
        }
        /// <summary>
        /// Runs the base clear, then nulls all ten cached wrappers so the next getter re-reads each
        /// one from the dictionary. Plain-value entries need no reset because they are never
        /// cached.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAP = null;
            mEntryA1 = null;
            mEntryA2 = null;
            mEntryA3 = null;
            mEntryA4 = null;
            mEntryTP = null;
            mEntryTX = null;
            mEntryTY = null;
            mEntryC = null;
            mEntryS = null;
        }
    }
}
