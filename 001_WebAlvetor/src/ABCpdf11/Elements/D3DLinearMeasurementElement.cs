/*
 * Wraps a PDF dictionary describing a linear 3D measurement and adds its entries on top of the
 * measurement base: six number arrays, several strings and numbers, and a projection annotation
 * under S. Array entries and S are fetched lazily on the first getter call and kept in protected
 * fields until ClearCache drops them. Validate runs the base checks first, then walks the entries
 * in a fixed order, naming each with validation.Start before its checks so reports attach to that
 * entry. GetEntryVersion defers to the base and only fills in entries the base leaves at
 * PDFVersion.None.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Linear measurement element; Validate expects the Subtype entry to be L.
    /// </summary>
    public class D3DLinearMeasurementElement : D3DMeasurementElement
    {
        /// <summary>
        /// Cached wrapper for the AP array, filled by EntryAP on first read and set back to null by
        /// ClearCache so the next read fetches it again.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1 = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2 = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC = null;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS = null;

        public D3DLinearMeasurementElement() : 
                base()
        {
        }

        public D3DLinearMeasurementElement(Atom atom, IndirectObject host) : 
                this()
        {
            // Assign in the base accepts only a dictionary atom, so a non-dictionary or unresolved
            // atom ends in this exception.
            if (!Assign(atom, host))
                throw new ArgumentException("Argument must be a fully resolved Atom and valid IndirectObject. Use SetHost to set a valid IndirectObject when necessary.");
        }

        public D3DLinearMeasurementElement(IndirectObject obj) : 
                this()
        {
            if (!Assign(obj))
                throw new ArgumentException("Argument must be a valid IndirectObject.");
        }

        public D3DLinearMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            // CreationOptions.Default matches neither test, so Indirect keeps whatever value the
            // parameterless constructor left.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Only the host of relation is used, and the new dictionary is created in it.
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Clone<D3DLinearMeasurementElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
				"Subtype",
				"AP",
				"A1",
				"A2",
				"TP",
				"TY",
				"V",
				"U"
			});
        }

        /// <summary>
        /// A version the base reports wins. Only entries the base does not know are lifted to
        /// the 3D measurement extension level.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Example: if the base reports None for AP, the switch below gives PDF17Extension3. A
            // null entry is matched as an empty string and falls through the switch, so None is
            // returned.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            switch (entry ?? "")
            {
                case "Type":
                case "Subtype":
                case "AP":
                case "A1":
                case "N1":
                case "A2":
                case "N2":
                case "TP":
                case "TY":
                case "TS":
                case "C":
                case "V":
                case "U":
                case "P":
                case "UT":
                case "S":
                    version = PDFVersion.PDF17Extension3;
                    break;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // The return still passes through the finally, so Finish(this) is called even when
                // Start refuses the element.
                if (!validation.Start(this))
                    return;
                // The base Validate clears ValidationContext in its own finally, so it has to be
                // set again here, after the base call and not before it.
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string key1 = EntryType;
                // Type may be absent, but if it is present it must be Measure.
                if ((!("Measure" == key1)) && (key1 != null))
                    validation.ReportIncorrectEntryValue(key1);
                validation.Start("Subtype");
                string key2 = EntrySubtype;
                if (key2 == null)
                    validation.ReportMissingRequiredEntry();
                // A missing Subtype has already been reported above, so this check only runs for a
                // value that is present and not L.
                if ((!("L" == key2)) && (key2 != null))
                    validation.ReportIncorrectEntryValue(key2);
                validation.Start("AP");
                // Reading EntryAP fills mEntryAP, which is why the field can be used inside the
                // block below.
                IList<double> list = EntryAP;
                if (list == null)
                    validation.ReportMissingRequiredEntry();
                if (list != null)
                {
                    int length = list.Count;
                    try
                    {
                        // Each item is read while the array's ValidationContext points at this
                        // validation. The finally resets it to null even if a read throws.
                        mEntryAP.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            double value = list[i];
                        }
                    }
                    finally
                    {
                        mEntryAP.ValidationContext = null;
                    }
                }
                validation.Start("A1");
                IList<double> list2 = EntryA1;
                if (list2 == null)
                    validation.ReportMissingRequiredEntry();
                if (list2 != null)
                {
                    int length = list2.Count;
                    try
                    {
                        mEntryA1.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            double value = list2[i];
                        }
                    }
                    finally
                    {
                        mEntryA1.ValidationContext = null;
                    }
                }
                validation.Start("N1");
                // N1 has no value rules; it is read only so that a failing read is caught and
                // reported below.
                string key3 = EntryN1;
                validation.Start("A2");
                IList<double> list3 = EntryA2;
                if (list3 == null)
                    validation.ReportMissingRequiredEntry();
                if (list3 != null)
                {
                    int length = list3.Count;
                    try
                    {
                        mEntryA2.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            double value = list3[i];
                        }
                    }
                    finally
                    {
                        mEntryA2.ValidationContext = null;
                    }
                }
                validation.Start("N2");
                string key4 = EntryN2;
                validation.Start("TP");
                IList<double> list4 = EntryTP;
                if (list4 == null)
                    validation.ReportMissingRequiredEntry();
                if (list4 != null)
                {
                    int length = list4.Count;
                    try
                    {
                        mEntryTP.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            double value = list4[i];
                        }
                    }
                    finally
                    {
                        mEntryTP.ValidationContext = null;
                    }
                }
                validation.Start("TY");
                IList<double> list5 = EntryTY;
                if (list5 == null)
                    validation.ReportMissingRequiredEntry();
                if (list5 != null)
                {
                    int length = list5.Count;
                    try
                    {
                        mEntryTY.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            double value = list5[i];
                        }
                    }
                    finally
                    {
                        mEntryTY.ValidationContext = null;
                    }
                }
                validation.Start("TS");
                // TS, like P and UT further on, is read without any value check.
                double? value4 = EntryTS;
                validation.Start("C");
                // C is optional. When present it needs exactly 3 numbers, each within 0 to 1.
                IList<double> list6 = EntryC;
                if (list6 != null)
                {
                    int length = list6.Count;
                    // Example: [0.5, 1] reports an expected count of 3 against 2. The loop still
                    // checks both items that are there.
                    if (length != 3)
                        validation.ReportIncorrectNumberOfEntries(3, length);
                    try
                    {
                        mEntryC.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            double value = list6[i];
                            // Example: 1.2 fails only the upper test and -0.1 only the lower one,
                            // so every out-of-range item gives exactly one report.
                            if (value < 0.0)
                                validation.ReportIncorrectEntryValue(value.ToString());
                            if (value > 1.0)
                                validation.ReportIncorrectEntryValue(value.ToString());
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start("V");
                double? value5 = EntryV;
                if (value5 == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("U");
                string key5 = EntryU;
                if (key5 == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("P");
                int? value6 = EntryP;
                validation.Start("UT");
                string key6 = EntryUT;
                validation.Start("S");
                ProjectionAnnotationElement ele = EntryS;
                if ((ele != null))
                {
                    // A null Ref means S is stored inline in this dictionary instead of as an
                    // indirect object. That is reported, but S is still validated.
                    if ((ele.Ref == null) && (ValidationContext != null))
                        ValidationContext.ReportNotIndirectObject();
                    // The nested element is validated against the same Validation object, so its
                    // reports go into the same result.
                    ele.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // An exception from any getter or nested validation is reported against this
                // element and does not propagate to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Clearing the context here keeps later property reads from reporting into a
                // validation that has already finished.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public IList<double> EntryAP
        {
            get
            {
                // A null result is not cached, so every read repeats the lookup until the entry
                // exists.
                if ((mEntryAP == null))
                    mEntryAP = GetAtomicArrayElement<double>("AP", false, AtomicTypes.Numbers);
                return mEntryAP;
            }

            set
            {
                // The setter passes the current cached wrapper in and caches whatever
                // SetAtomicArrayElement returns.
                mEntryAP = SetAtomicArrayElement<double>("AP", AtomicTypes.Numbers, mEntryAP, value);
            }
        }

        public IList<double> EntryA1
        {
            get
            {
                if ((mEntryA1 == null))
                    mEntryA1 = GetAtomicArrayElement<double>("A1", false, AtomicTypes.Numbers);
                return mEntryA1;
            }

            set
            {
                mEntryA1 = SetAtomicArrayElement<double>("A1", AtomicTypes.Numbers, mEntryA1, value);
            }
        }

        public string EntryN1
        {
            get
            {
                // The string entries are not cached and are read from the dictionary each time.
                return GetString("N1");
            }

            set
            {
                SetString("N1", value);
            }
        }

        public IList<double> EntryA2
        {
            get
            {
                if ((mEntryA2 == null))
                    mEntryA2 = GetAtomicArrayElement<double>("A2", false, AtomicTypes.Numbers);
                return mEntryA2;
            }

            set
            {
                mEntryA2 = SetAtomicArrayElement<double>("A2", AtomicTypes.Numbers, mEntryA2, value);
            }
        }

        public string EntryN2
        {
            get
            {
                return GetString("N2");
            }

            set
            {
                SetString("N2", value);
            }
        }

        public IList<double> EntryTP
        {
            get
            {
                if ((mEntryTP == null))
                    mEntryTP = GetAtomicArrayElement<double>("TP", false, AtomicTypes.Numbers);
                return mEntryTP;
            }

            set
            {
                mEntryTP = SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, mEntryTP, value);
            }
        }

        public IList<double> EntryTY
        {
            get
            {
                if ((mEntryTY == null))
                    mEntryTY = GetAtomicArrayElement<double>("TY", false, AtomicTypes.Numbers);
                return mEntryTY;
            }

            set
            {
                mEntryTY = SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, mEntryTY, value);
            }
        }

        public double? EntryTS
        {
            get
            {
                return GetReal("TS");
            }

            set
            {
                SetReal("TS", value);
            }
        }

        public IList<double> EntryC
        {
            get
            {
                if ((mEntryC == null))
                    mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
                return mEntryC;
            }

            set
            {
                mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value);
            }
        }

        public double? EntryV
        {
            get
            {
                return GetReal("V");
            }

            set
            {
                SetReal("V", value);
            }
        }

        public string EntryU
        {
            get
            {
                return GetString("U");
            }

            set
            {
                SetString("U", value);
            }
        }

        public int? EntryP
        {
            get
            {
                return GetNum("P");
            }

            set
            {
                SetNum("P", value);
            }
        }

        public string EntryUT
        {
            get
            {
                return GetString("UT");
            }

            set
            {
                SetString("UT", value);
            }
        }

        public ProjectionAnnotationElement EntryS
        {
            get
            {
                // S is fetched with the flag set to true, unlike the array entries, and is cached
                // the same way.
                if ((mEntryS == null))
                    mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null);
                return mEntryS;
            }

            set
            {
                mEntryS = SetElement<ProjectionAnnotationElement>("S", true, null, value);
            }
        }

        /// <summary>
        /// Call this after the underlying dictionary has changed by other means; otherwise the
        /// getters keep returning the old cached wrappers.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAP = null;
            mEntryA1 = null;
            mEntryA2 = null;
            mEntryTP = null;
            mEntryTY = null;
            mEntryC = null;
            mEntryS = null;
        }
    }
}
