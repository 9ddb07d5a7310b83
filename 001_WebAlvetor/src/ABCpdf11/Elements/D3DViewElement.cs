/*
 * Wraps a PDF dictionary atom as a typed element that is indirect by default, and reads and writes
 * its keys through the Entry properties. Name, string, number and flag entries are read from the
 * atom on every access. Array and sub-element entries are built on the first get, kept in the
 * protected mEntry fields and dropped again by ClearCache. GetRequiredEntries and GetEntryVersion
 * give the required keys and the minimum PDF version of each key. Validate walks every entry in a
 * fixed order and reports each problem to the given Validation while ValidationContext points at
 * it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Paired.
    /// </summary>
    public class D3DViewElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        public D3DViewElement() : base()
        {
            // Every instance starts out indirect. The relation constructor can switch this off
            // with CreationOptions.Direct, and CreationOptions.Default leaves it true.
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public D3DViewElement(Atom atom, IndirectObject host) : this()
        {
            // The overridden Assign also returns false when the atom is not a DictAtom. A
            // non-dictionary atom therefore ends in an ArgumentException instead of an element
            // without a valid atom.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="obj"></param>
        public D3DViewElement(IndirectObject obj) : this()
        {
            // The same guard applies to an existing indirect object: if Assign(obj) returns false,
            // the constructor throws, so the caller never gets the instance.
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public D3DViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the Indirect and Direct options change the flag. Any other value, including
            // Default, keeps the true set by the parameterless constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            // The new atom is created under the relation's Host. A null relation throws here when
            // Host is read.
            Create(relation.Host);
        }

        /// <summary>
        /// Configures atomic and host properties.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, and the element is accepted only if the resulting
            // Atom is a DictAtom. An array or scalar atom makes Assign return false, which the
            // atom constructors turn into an exception.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// These fields cache the entries that are arrays or sub-elements. Each is filled on the
        /// first get of its Entry property, replaced by the setter and nulled by ClearCache, so the
        /// next get rebuilds it from the atom. Validate also uses the array caches, setting their
        /// ValidationContext while it reads their items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC2W;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryU3DPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ProjectionElement mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FormXObjectElement mEntryO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DBackgroundElement mEntryBG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RenderModeElement mEntryRM;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DLightingSchemeElement mEntryLS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<D3DCrossSectionElement> mEntrySA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<D3DNodeElement> mEntryNA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<D3DMeasurementElement> mEntryMA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntrySnapshot;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ViewParamsElement> mEntryParams;

        /// <summary>
        /// Duplicates.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Passing the current Indirect flag gives the copy the same direct or indirect form as
            // this element.
            return Clone<D3DViewElement>(this, Indirect);
        }

        /// <summary>
        /// Constructs a list of required entries.
        /// </summary>
        /// <param name="entries">A list of required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // The base requirements are added first, then the keys used by EntryXN, EntryC2W and
            // EntryU3DPath. Validate reports a missing value only for the EntryXN key.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1513011925), am.bkj(1513011874), am.bkj(1513011896) });
        }

        /// <summary>
        /// Determines the minimum PDF Version required for the named entry.
        /// </summary>
        /// <param name="entry">The entry being checked.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version already known to the base class takes precedence. This element's own keys
            // are checked only when the base returns None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;

            // The keys fall into three tiers. The keys behind EntryType, XN, IN, C2W, U3DPath, CO,
            // P, O, BG and MS map to PDF10. Those behind RM, LS, SA, NA and NR map to PDF17, and
            // those behind MA, Snapshot and Params map to PDF17Extension3. For example, the
            // EntryLS key gives PDF17 and the EntrySnapshot key gives PDF17Extension3.
            if (entry == am.bkj(1512978064)
                || entry == am.bkj(1513011925)
                || entry == am.bkj(1513011850)
                || entry == am.bkj(1513011874)
                || entry == am.bkj(1513011896)
                || entry == am.bkj(1513011843)
                || entry == am.bkj(1512964928)
                || entry == am.bkj(1512994265)
                || entry == am.bkj(1512993865)
                || entry == am.bkj(1513011836))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512998334)
                || entry == am.bkj(1513011864)
                || entry == am.bkj(1513011857)
                || entry == am.bkj(1513011822)
                || entry == am.bkj(1513011815))
                version = PDFVersion.PDF17;
            else if (entry == am.bkj(1513011829)
                || entry == am.bkj(1513011778)
                || entry == am.bkj(1513011805))
                version = PDFVersion.PDF17Extension3;
            // A key in none of the three tiers returns the None that the base gave.
            return version;
        }

        /// <summary>
        /// Checks a document to ensure you've met any requirements.
        /// </summary>
        /// <param name="validation"></param>
        public override void Validate(Validation validation)
        {
            // All the checks sit inside one try. Any exception goes to ReportException instead of
            // escaping, and the finally clears ValidationContext and calls Finish on every path
            // out, including the early return below.
            try
            {
                // When Start refuses this element, no entry is checked, but the finally still
                // calls Finish for it.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                // This is set after the base checks, so the entry checks below report through the
                // current validation. The indirect-object tests for EntryO and EntrySnapshot, for
                // example, read it. It is reset to null in the finally.
                ValidationContext = validation;

                // Each Start call comes before the checks for one key, in the same order as the
                // version tiers.
                validation.Start(am.bkj(1512978064));
                {
                    string value;
                    value = EntryType;
                    // A null value means the key is absent, which is accepted. Any name other than
                    // the single allowed one is reported with the value found.
                    if (value != am.bkj(1513011758) && value != null)
                        validation.ReportIncorrectEntryValue(value);
                }

                // This key is required: a null EntryXN is reported as a missing required entry and
                // nothing more is checked for it.
                validation.Start(am.bkj(1513011925));
                if (EntryXN == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkj(1513011850));
                {
                    string value;
                    // EntryIN is read, but no rule is applied to its value.
                    value = EntryIN;
                }

                validation.Start(am.bkj(1513011874));
                {
                    IList<double> value;
                    // Reading EntryC2W fills mEntryC2W when it is null. Whenever value is not
                    // null, the field used below is that same cached array.
                    value = EntryC2W;
                    if (value != null)
                    {
                        int c;
                        {
                            c = value.Count;
                            // The array must hold exactly 12 numbers. With 9, for example,
                            // ReportIncorrectNumberOfEntries(12, 9) is called, and the 9 items are
                            // still read afterwards.
                            if (c != 12)
                                validation.ReportIncorrectNumberOfEntries(12, c);
                            // The array's ValidationContext points at this validation only while
                            // its items are read. The finally resets it to null even if a read
                            // throws.
                            try
                            {
                                mEntryC2W.ValidationContext = ValidationContext;
                                int i;
                                {
                                    for (i = 0; i < c; i++)
                                    {
                                        {
                                            // Each item is read and discarded; only the access
                                            // itself takes place here.
                                            _ = value[i];
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                mEntryC2W.ValidationContext = null;
                            }
                        }
                    }
                }

                validation.Start(am.bkj(1513011896));
                {
                    IList<string> value;
                    // No count or per-item rule applies to EntryU3DPath. Its items are read under
                    // the same temporary ValidationContext as for EntryC2W.
                    value = EntryU3DPath;
                    if (value != null)
                    {
                        int c;
                        {
                            c = value.Count;
                            try
                            {
                                mEntryU3DPath.ValidationContext = ValidationContext;
                                int i;
                                {
                                    for (i = 0; i < c; i++)
                                    {
                                        {
                                            _ = value[i];
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                mEntryU3DPath.ValidationContext = null;
                            }
                        }
                    }
                }

                validation.Start(am.bkj(1513011843));
                {
                    double? value;
                    value = EntryCO;
                    // Only a negative number is reported. A null EntryCO compares false against 0
                    // and passes, while -1 is reported as its ToString text.
                    if (value < 0
                        )
                        validation.ReportIncorrectEntryValue(value.ToString());
                }

                validation.Start(am.bkj(1512964928));
                {
                    ProjectionElement value;
                    // Sub-elements are validated recursively with the same Validation when
                    // present. Their absence is not reported, since only the EntryXN key is
                    // checked as required.
                    value = EntryP;
                    if (value != null)
                        value.Validate(validation);
                }

                validation.Start(am.bkj(1512994265));
                {
                    FormXObjectElement value;
                    value = EntryO;
                    if (value != null)
                    {
                        // EntryO must be an indirect object. A value without a Ref is reported
                        // through ReportNotIndirectObject, and the element is still validated
                        // afterwards.
                        if (value.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        value.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1512993865));
                {
                    D3DBackgroundElement value;
                    value = EntryBG;
                    if (value != null)
                        value.Validate(validation);
                }

                validation.Start(am.bkj(1512998334));
                {
                    RenderModeElement value;
                    value = EntryRM;
                    if (value != null)
                        value.Validate(validation);
                }

                validation.Start(am.bkj(1513011864));
                {
                    D3DLightingSchemeElement value;
                    value = EntryLS;
                    if (value != null)
                        value.Validate(validation);
                }

                validation.Start(am.bkj(1513011857));
                {
                    ArrayElement<D3DCrossSectionElement> value;
                    // Each cross-section in EntrySA is validated in turn, with null items skipped.
                    // The array's ValidationContext is set only for the loop and reset in the
                    // finally.
                    value = EntrySA;
                    if (value != null)
                    {
                        int c;
                        {
                            c = value.Count;
                            try
                            {
                                mEntrySA.ValidationContext = ValidationContext;
                                int i;
                                {
                                    for (i = 0; i < c; i++)
                                    {
                                        D3DCrossSectionElement array;
                                        array = value[i];
                                        if (array != null)
                                            array.Validate(validation);
                                    }
                                }
                            }
                            finally
                            {
                                mEntrySA.ValidationContext = null;
                            }
                        }
                    }
                }

                validation.Start(am.bkj(1513011822));
                {
                    ArrayElement<D3DNodeElement> value;
                    // The EntryNA items follow the same pattern: each non-null node is validated
                    // under the temporary ValidationContext.
                    value = EntryNA;
                    if (value != null)
                    {
                        int c;
                        {
                            c = value.Count;
                            try
                            {
                                mEntryNA.ValidationContext = ValidationContext;
                                int i;
                                {
                                    for (i = 0; i < c; i++)
                                    {
                                        D3DNodeElement array;
                                        array = value[i];
                                        if (array != null)
                                            array.Validate(validation);
                                    }
                                }
                            }
                            finally
                            {
                                mEntryNA.ValidationContext = null;
                            }
                        }
                    }
                }

                validation.Start(am.bkj(1513011815));
                {
                    bool? value;
                    // EntryNR is read, but no rule is applied to the flag.
                    value = EntryNR;
                }

                validation.Start(am.bkj(1513011836));
                {
                    string value;
                    value = EntryMS;
                    // EntryMS may be absent or one of two fixed names. Any other name is reported
                    // with the value found.
                    if (value != am.bkj(1512994750) && value != am.bkj(1512998206) && value != null)
                        validation.ReportIncorrectEntryValue(value);
                }

                validation.Start(am.bkj(1513011829));
                {
                    ArrayElement<D3DMeasurementElement> value;
                    // The EntryMA items come through ElementFactories.AutodetectFactory in the
                    // getter, and each non-null item is validated with this Validation.
                    value = EntryMA;
                    if (value != null)
                    {
                        int c;
                        {
                            c = value.Count;
                            try
                            {
                                mEntryMA.ValidationContext = ValidationContext;
                                int i;
                                {
                                    for (i = 0; i < c; i++)
                                    {
                                        D3DMeasurementElement array;
                                        array = value[i];
                                        if (array != null)
                                            array.Validate(validation);
                                    }
                                }
                            }
                            finally
                            {
                                mEntryMA.ValidationContext = null;
                            }
                        }
                    }
                }

                validation.Start(am.bkj(1513011778));
                {
                    ImageXObjectElement value;
                    value = EntrySnapshot;
                    if (value != null)
                    {
                        // The same indirect-object rule as for EntryO applies: a snapshot without
                        // a Ref is reported and then still validated.
                        if (value.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        value.Validate(validation);
                    }
                }

                validation.Start(am.bkj(1513011805));
                {
                    ArrayElement<ViewParamsElement> value;
                    // The EntryParams items are validated one by one, with null items skipped,
                    // under the temporary ValidationContext.
                    value = EntryParams;
                    if (value != null)
                    {
                        int c;
                        {
                            c = value.Count;
                            try
                            {
                                mEntryParams.ValidationContext = ValidationContext;
                                int i;
                                {
                                    for (i = 0; i < c; i++)
                                    {
                                        ViewParamsElement array;
                                        array = value[i];
                                        if (array != null)
                                            array.Validate(validation);
                                    }
                                }
                            }
                            finally
                            {
                                mEntryParams.ValidationContext = null;
                            }
                        }
                    }
                }
            }
            catch (System.Exception x)
            {validation.ReportException(this, x);}
            finally
            {
                // ValidationContext is cleared before Finish, so the element no longer holds this
                // validation once the walk is over.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry /Type
        /// </summary>
        public string EntryType
        {
            get
            {
                // Name and scalar entries are not cached. Each get reads the atom, and each set
                // writes it at once.
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// Entry /XN
        /// </summary>
        public string EntryXN
        {
            get
            {
                return GetString(am.bkj(1513011925));
            }
            set
            {
                SetString(am.bkj(1513011925), value);
            }
        }

        /// <summary>
        /// Entry /IN
        /// </summary>
        public string EntryIN
        {
            get
            {
                return GetString(am.bkj(1513011850));
            }
            set
            {
                SetString(am.bkj(1513011850), value);
            }
        }

        /// <summary>
        /// Entry /C2W
        /// </summary>
        public IList<double> EntryC2W
        {
            get
            {
                // The first get builds the array element for this key as numbers and caches it.
                // Later gets return the cached object until ClearCache or the setter replaces it.
                if (mEntryC2W == null)
                    mEntryC2W = GetAtomicArrayElement<double>(am.bkj(1513011874), false, AtomicTypes.Numbers);
                return mEntryC2W;
            }
            set
            {
                // The cache takes whatever SetAtomicArrayElement returns, so later gets see the
                // element that the setter wrote.
                mEntryC2W = SetAtomicArrayElement<double>(am.bkj(1513011874), AtomicTypes.Numbers, mEntryC2W, value);
            }
        }

        /// <summary>
        /// Entry /U3DPath
        /// </summary>
        public IList<string> EntryU3DPath
        {
            get
            {
                // Unlike EntryC2W, this lookup passes true as its second argument and reads
                // strings.
                if (mEntryU3DPath == null)
                    mEntryU3DPath = GetAtomicArrayElement<string>(am.bkj(1513011896), true, AtomicTypes.Strings);
                return mEntryU3DPath;
            }
            set
            {
                mEntryU3DPath = SetAtomicArrayElement<string>(am.bkj(1513011896), AtomicTypes.Strings, mEntryU3DPath, value);
            }
        }

        /// <summary>
        /// Entry /CO
        /// </summary>
        public double? EntryCO
        {
            get
            {
                // The value is read as a nullable real, so a missing key gives null, which
                // Validate accepts.
                return GetReal(am.bkj(1513011843));
            }
            set
            {
                SetReal(am.bkj(1513011843), value);
            }
        }

        /// <summary>
        /// Entry /P
        /// </summary>
        public ProjectionElement EntryP
        {
            get
            {
                // Sub-element getters share one pattern: look up the key with no factory, cache
                // the result, and return the cache on later calls.
                if (mEntryP == null)
                    mEntryP = GetElement<ProjectionElement>(am.bkj(1512964928), false, null);
                return mEntryP;
            }
            set
            {
                mEntryP = SetElement<ProjectionElement>(am.bkj(1512964928), false, null, value);
            }
        }

        /// <summary>
        /// Entry /O
        /// </summary>
        public FormXObjectElement EntryO
        {
            get
            {
                // EntryO and EntrySnapshot pass true where the other sub-element lookups pass
                // false.
                if (mEntryO == null)
                    mEntryO = GetElement<FormXObjectElement>(am.bkj(1512994265), true, null);
                return mEntryO;
            }
            set
            {
                mEntryO = SetElement<FormXObjectElement>(am.bkj(1512994265), true, null, value);
            }
        }

        /// <summary>
        /// Entry /BG
        /// </summary>
        public D3DBackgroundElement EntryBG
        {
            get
            {
                if (mEntryBG == null)
                    mEntryBG = GetElement<D3DBackgroundElement>(am.bkj(1512993865), false, null);
                return mEntryBG;
            }
            set
            {
                mEntryBG = SetElement<D3DBackgroundElement>(am.bkj(1512993865), false, null, value);
            }
        }

        /// <summary>
        /// Entry /RM
        /// </summary>
        public RenderModeElement EntryRM
        {
            get
            {
                if (mEntryRM == null)
                    mEntryRM = GetElement<RenderModeElement>(am.bkj(1512998334), false, null);
                return mEntryRM;
            }
            set
            {
                mEntryRM = SetElement<RenderModeElement>(am.bkj(1512998334), false, null, value);
            }
        }

        /// <summary>
        /// Entry /LS
        /// </summary>
        public D3DLightingSchemeElement EntryLS
        {
            get
            {
                if (mEntryLS == null)
                    mEntryLS = GetElement<D3DLightingSchemeElement>(am.bkj(1513011864), false, null);
                return mEntryLS;
            }
            set
            {
                mEntryLS = SetElement<D3DLightingSchemeElement>(am.bkj(1513011864), false, null, value);
            }
        }

        /// <summary>
        /// Entry /SA
        /// </summary>
        public ArrayElement<D3DCrossSectionElement> EntrySA
        {
            get
            {
                // The array entries pass null as the factory. EntryMA is the only one that uses
                // ElementFactories.AutodetectFactory.
                if (mEntrySA == null)
                    mEntrySA = GetArrayElement<D3DCrossSectionElement>(am.bkj(1513011857), false, false, false, null);
                return mEntrySA;
            }
            set
            {
                mEntrySA = SetArrayElement<D3DCrossSectionElement>(am.bkj(1513011857), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry /NA
        /// </summary>
        public ArrayElement<D3DNodeElement> EntryNA
        {
            get
            {
                if (mEntryNA == null)
                    mEntryNA = GetArrayElement<D3DNodeElement>(am.bkj(1513011822), false, false, false, null);
                return mEntryNA;
            }
            set
            {
                mEntryNA = SetArrayElement<D3DNodeElement>(am.bkj(1513011822), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry /NR
        /// </summary>
        public bool? EntryNR
        {
            get
            {
                // Read as a nullable bool, so an absent key gives null.
                return GetBool(am.bkj(1513011815));
            }
            set
            {
                SetBool(am.bkj(1513011815), value);
            }
        }

        /// <summary>
        /// Entry /MS
        /// </summary>
        public string EntryMS
        {
            get
            {
                return GetName(am.bkj(1513011836));
            }
            set
            {
                SetName(am.bkj(1513011836), value);
            }
        }

        /// <summary>
        /// Entry /MA
        /// </summary>
        public ArrayElement<D3DMeasurementElement> EntryMA
        {
            get
            {
                if (mEntryMA == null)
                    mEntryMA = GetArrayElement<D3DMeasurementElement>(am.bkj(1513011829), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryMA;
            }
            set
            {
                mEntryMA = SetArrayElement<D3DMeasurementElement>(am.bkj(1513011829), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Entry /Snapshot
        /// </summary>
        public ImageXObjectElement EntrySnapshot
        {
            get
            {
                if (mEntrySnapshot == null)
                    mEntrySnapshot = GetElement<ImageXObjectElement>(am.bkj(1513011778), true, null);
                return mEntrySnapshot;
            }
            set
            {
                mEntrySnapshot = SetElement<ImageXObjectElement>(am.bkj(1513011778), true, null, value);
            }
        }

        /// <summary>
        /// Entry /Params
        /// </summary>
        public ArrayElement<ViewParamsElement> EntryParams
        {
            get
            {
                if (mEntryParams == null)
                    mEntryParams = GetArrayElement<ViewParamsElement>(am.bkj(1513011805), false, false, false, null);
                return mEntryParams;
            }
            set
            {
                mEntryParams = SetArrayElement<ViewParamsElement>(am.bkj(1513011805), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Release cached entries.
        /// </summary>
        public override void ClearCache()
        {
            // The base caches are released first. Then every cached entry field is nulled, so the
            // next get of each Entry property rebuilds it from the atom. A new mEntry field has to
            // be nulled here as well to keep that rule.
            base.ClearCache();
            mEntryC2W = null;
            mEntryU3DPath = null;
            mEntryP = null;
            mEntryO = null;
            mEntryBG = null;
            mEntryRM = null;
            mEntryLS = null;
            mEntrySA = null;
            mEntryNA = null;
            mEntryMA = null;
            mEntrySnapshot = null;
            mEntryParams = null;
        }
    }
}
