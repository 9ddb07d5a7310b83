/*
 * Models three dictionary-backed PDF element types as Element subclasses. Each type exposes its
 * dictionary keys as typed properties and checks them in Validate. Keys are looked up through
 * TextTable.Get on numeric ids, and the same ids tie together GetRequiredEntries, GetEntryVersion,
 * Validate and the property accessors. Array-valued entries are wrapped on first access and cached
 * in protected fields, which ClearCache drops so the next access rereads the dictionary. Validate
 * runs the base validation first, then walks the entries in a fixed order and reports problems to
 * the Validation object rather than letting exceptions escape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Dictionary element extending D3DMeasurementElement with the A1, N1, TP, TB, TS, C, UT and S
    /// entries. It uses the inherited Type and Subtype accessors and the inherited Assign, and adds
    /// Subtype, A1 and TP to the required set.
    /// </summary>
    public class D3DCommentNoteElement : D3DMeasurementElement
    {
        /// <summary>
        /// Each protected field below caches the wrapper returned by the matching Entry property,
        /// so repeated reads reuse one object. A null field makes the next getter call fetch again
        /// from the dictionary, which is what ClearCache relies on.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryTB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;

        public D3DCommentNoteElement() : base() { }

        /// <summary>
        /// Binds to an existing atom inside host. If the base Assign rejects it, the constructor
        /// throws ArgumentException rather than returning an unbound element.
        /// </summary>
        public D3DCommentNoteElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!base.Assign(atom, host)) { throw new ArgumentException(TextTable.Get(1512992882)); }
        }

        /// <summary>
        /// Binds directly to an indirect object, with the same throw-on-failure rule.
        /// </summary>
        public D3DCommentNoteElement(Objects.IndirectObject obj) : this()
        {
            if (!base.Assign(obj)) { throw new ArgumentException(TextTable.Get(1512992830)); }
        }

        /// <summary>
        /// Creates a new dictionary in relation's host. Only the Indirect and Direct options change
        /// the Indirect flag, and Default leaves whatever the parameterless constructor set. The
        /// flag is settled before Create runs.
        /// </summary>
        public D3DCommentNoteElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if(options == CreationOptions.Indirect) Indirect = true;
            if(options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone()
        {
            // The copy is made by the shared generic helper, which is given this element's current
            // Indirect flag.
            return Element.Clone<D3DCommentNoteElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries are added first and this class appends its own, so the list accumulates
            // along the inheritance chain. The three ids added are the same ones Validate reports
            // as missing when absent.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { TextTable.Get(1512964490), TextTable.Get(1512998862), TextTable.Get(1512993837) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // Any version other than None from the base wins. Only entries the base leaves at
            // None are versioned here.
            if (ret != PDFVersion.None) return ret;
            // Ten ids map to PDF17Extension3. Any id outside this list falls through and None is
            // returned.
            if (entry == TextTable.Get(1512978064)
                || entry == TextTable.Get(1512964490)
                || entry == TextTable.Get(1512998862)
                || entry == TextTable.Get(1512998832)
                || entry == TextTable.Get(1512993837)
                || entry == TextTable.Get(1512998469)
                || entry == TextTable.Get(1512998790)
                || entry == TextTable.Get(1512998815)
                || entry == TextTable.Get(1512994742)
                || entry == TextTable.Get(1512988249))
                ret = PDFVersion.PDF17Extension3;
            return ret;
        }

        public override void Validate(Elements.Validation validation)
        {
            try
            {
                // If Start declines this element the method returns at once, but the finally block
                // still clears ValidationContext and calls Finish, so every Start on this element
                // is paired with a Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base validation and cleared in finally. The array wrappers below copy
                // it in while their items are read, and the S check reports through it.
                ValidationContext = validation;

                // Entry Type         Name
                validation.Start(TextTable.Get(1512978064));
                string type = EntryType;
                // A missing Type is accepted. Only a present value other than the single expected
                // id is reported.
                if (type != TextTable.Get(1512998765) && type != null) validation.ReportIncorrectEntryValue(type);

                // Entry Subtype      String
                validation.Start(TextTable.Get(1512964490));
                string subtype = EntrySubtype;
                // Subtype is required. Null reports a missing entry, and a present value other
                // than the one expected id reports an incorrect value, so at most one of the two
                // checks fires.
                if (subtype == null) validation.ReportMissingRequiredEntry();
                if (subtype != TextTable.Get(1512998070) && subtype != null) validation.ReportIncorrectEntryValue(subtype);

                // Entry A1         array — number
                validation.Start(TextTable.Get(1512998862));
                IList<double> a1 = EntryA1;
                // A1 is required but has no length rule, unlike TP.
                if (a1 == null) validation.ReportMissingRequiredEntry();
                if (a1 != null)
                {
                    int nCount = a1.Count;
                    try
                    {
                        // The wrapper carries the validation context only while its items are
                        // read. The finally restores null even if an indexer throws, so the cached
                        // wrapper is not left attached to this validation.
                        mEntryA1.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            // Each item is read through the wrapper's indexer while the context is
                            // attached. The value itself gets no further check here.
                            double a1e = a1[i];
                        }
                    }
                    finally
                    {
                        mEntryA1.ValidationContext = null;
                    }
                }

                // Entry N1            string
                validation.Start(TextTable.Get(1512998832));
                // N1, TS and UT are read without any value rule, so only their getters run under
                // the entry just started.
                string n1 = EntryN1;

                // Entry TP        array — number
                validation.Start(TextTable.Get(1512993837));
                IList<double> tp = EntryTP;
                if (tp == null) validation.ReportMissingRequiredEntry();
                if (tp != null)
                {
                    int nCount = tp.Count;
                    // A wrong length is reported, but the loop still walks all nCount items. For
                    // example, a four-item TP yields one count report and four reads.
                    if (nCount != 3) validation.ReportIncorrectNumberOfEntries(3, nCount);
                    try
                    {
                        mEntryTP.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            double tpe = tp[i];
                        }
                    }
                    finally
                    {
                        mEntryTP.ValidationContext = null;
                    }
                }

                // Entry TB         array — integer
                validation.Start(TextTable.Get(1512998469));
                IList<int> tb = EntryTB;
                // TB is optional, so its absence is not reported. A present TB must hold exactly
                // two items.
                if (tb != null)
                {
                    int nCount = tb.Count;
                    if (nCount != 2) validation.ReportIncorrectNumberOfEntries(2, nCount);
                    try
                    {
                        mEntryTB.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            int tbe = tb[i];
                        }
                    }
                    finally
                    {
                        mEntryTB.ValidationContext = null;
                    }
                }

                // Entry TS            a number
                validation.Start(TextTable.Get(1512998790));
                double? ts = EntryTS;

                // Entry C         array — number
                validation.Start(TextTable.Get(1512994742));
                IList<double> c = EntryC;
                // C is optional. When present it must have three items, and each must lie in the
                // closed range 0 to 1.
                if (c != null)
                {
                    int nCount = c.Count;
                    if (nCount != 3) validation.ReportIncorrectNumberOfEntries(3, nCount);
                    try
                    {
                        mEntryC.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            double ce = c[i];
                            // The two comparisons report separately for each item. For {0.2, 1.3,
                            // -0.1}, 1.3 and -0.1 each produce an incorrect-value report while 0.2
                            // passes, and 0.0 and 1.0 themselves are accepted.
                            if (ce < 0.0) validation.ReportIncorrectEntryValue(ce.ToString());
                            if (ce > 1.0) validation.ReportIncorrectEntryValue(ce.ToString());
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }

                // Entry UT            string
                validation.Start(TextTable.Get(1512998815));
                string ut = EntryUT;

                // Entry S         indirect element
                validation.Start(TextTable.Get(1512988249));
                // S is optional. A present S with no Ref is reported as not indirect, and it is
                // then validated with the same Validation object either way.
                ProjectionAnnotationElement s = EntryS;
                if (s != null)
                {
                    if (s.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    s.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Any exception from an accessor or a nested Validate is recorded against this
                // element. The entries after the one that threw are not checked.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Wraps the A1 array on first read and caches it. The setter replaces the cached wrapper
        /// with whatever SetAtomicArrayElement returns.
        /// </summary>
        public IList<double> EntryA1
        {
            get
            {
                if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(
                    TextTable.Get(1512998862), false, AtomicTypes.Numbers);
                return mEntryA1;
            }
            set { mEntryA1 = SetAtomicArrayElement(TextTable.Get(1512998862), AtomicTypes.Numbers, mEntryA1, value); }
        }
        /// <summary>
        /// String entries are not cached, so each get and set goes straight to the dictionary.
        /// </summary>
        public string EntryN1
        {
            get { return GetString(TextTable.Get(1512998832)); }
            set { SetString(TextTable.Get(1512998832), value); }
        }
        public IList<double> EntryTP
        {
            get
            {
                if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(
                    TextTable.Get(1512993837), false, AtomicTypes.Numbers);
                return mEntryTP;
            }
            set { mEntryTP = SetAtomicArrayElement(TextTable.Get(1512993837), AtomicTypes.Numbers, mEntryTP, value); }
        }
        /// <summary>
        /// Items are exposed as int, with the stored atoms filtered by the same Numbers type used
        /// for the double arrays.
        /// </summary>
        public IList<int> EntryTB
        {
            get
            {
                if (mEntryTB == null) mEntryTB = GetAtomicArrayElement<int>(
                    TextTable.Get(1512998469), false, AtomicTypes.Numbers);
                return mEntryTB;
            }
            set { mEntryTB = SetAtomicArrayElement(TextTable.Get(1512998469), AtomicTypes.Numbers, mEntryTB, value); }
        }
        /// <summary>
        /// Nullable, so an absent TS reads as null.
        /// </summary>
        public double? EntryTS
        {
            get { return GetReal(TextTable.Get(1512998790)); }
            set { SetReal(TextTable.Get(1512998790), value); }
        }
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(
                    TextTable.Get(1512994742), false, AtomicTypes.Numbers);
                return mEntryC;
            }
            set { mEntryC = SetAtomicArrayElement(TextTable.Get(1512994742), AtomicTypes.Numbers, mEntryC, value); }
        }
        public string EntryUT
        {
            get { return GetString(TextTable.Get(1512998815)); }
            set { SetString(TextTable.Get(1512998815), value); }
        }
        /// <summary>
        /// The same true flag and null argument are passed on get and set. Validate expects the
        /// stored S to have a Ref and reports it otherwise.
        /// </summary>
        public ProjectionAnnotationElement EntryS
        {
            get
            {
                if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(TextTable.Get(1512988249), true, null);
                return mEntryS;
            }
            set { mEntryS = SetElement<ProjectionAnnotationElement>(TextTable.Get(1512988249), true, null, value); }
        }

        /// <summary>
        /// Calls the base first, then forgets every wrapper cached here, so the next Entry getter
        /// rebuilds it from the current dictionary. Scalar entries need no reset because they are
        /// never cached.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryA1 = null;
            mEntryTP = null;
            mEntryTB = null;
            mEntryC = null;
            mEntryS = null;
        }
    }

    /// <summary>
    /// Dictionary element with the C, O, PO, PC, IV, IC, ST and SC entries. Only O is added as
    /// required, and Assign accepts an atom only when it is a dictionary.
    /// </summary>
    public class D3DCrossSectionElement : Element
    {
        public D3DCrossSectionElement() : base() { }

        /// <summary>
        /// Uses the same throw-on-failure binding as the other constructors in this file.
        /// </summary>
        public D3DCrossSectionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!base.Assign(atom, host)) { throw new ArgumentException(TextTable.Get(1512992882)); }
        }

        public D3DCrossSectionElement(Objects.IndirectObject obj) : this()
        {
            if (!base.Assign(obj)) { throw new ArgumentException(TextTable.Get(1512992830)); }
        }

        public D3DCrossSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if(options == CreationOptions.Indirect) Indirect = true;
            if(options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so Atom is only inspected after base.Assign succeeds. A
        /// non-dictionary atom makes the result false even though the base assignment has already
        /// run.
        /// </summary>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            return (base.Assign(atom, host) && Atom is Atoms.DictAtom);
        }

        public override object Clone()
        {
            return Element.Clone<D3DCrossSectionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // O is the only required entry added, and Validate reports it when missing.
            entries.AddRange(new string[] { TextTable.Get(1512994265) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // Inherited versions are kept. The last two listed entries alone raise the
            // requirement to PDF20.
            if (ret != PDFVersion.None) return ret;
            // Seven ids map to PDF10. Any id in neither list returns None.
            if (entry == TextTable.Get(1512978064)
                || entry == TextTable.Get(1512994742)
                || entry == TextTable.Get(1512994265)
                || entry == TextTable.Get(1512994401)
                || entry == TextTable.Get(1512994430)
                || entry == TextTable.Get(1512998028)
                || entry == TextTable.Get(1512992593))
                ret = PDFVersion.PDF10;
            else if (entry == TextTable.Get(1512998021)
                || entry == TextTable.Get(1512966457))
                ret = PDFVersion.PDF20;
            return ret;
        }

        public override void Validate(Elements.Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                // Entry Type      name
                validation.Start(TextTable.Get(1512978064));
                string type = EntryType;
                // As with the other Type checks, absence is allowed and only a wrong present value
                // is reported.
                if (type != TextTable.Get(1512998034) && type != null) validation.ReportIncorrectEntryValue(type);

                // Entry C         array — number
                validation.Start(TextTable.Get(1512994742));
                IList<double> c = EntryC;
                if (c != null)
                {
                    int nCount = c.Count;
                    // Three items are expected. A wrong count is reported without stopping the
                    // item reads, and the item values are not range-checked here.
                    if (nCount != 3) validation.ReportIncorrectNumberOfEntries(3, nCount);
                    try
                    {
                        mEntryC.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            double ce = c[i];
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }

                // Entry O         array — number or null
                validation.Start(TextTable.Get(1512994265));
                // O is required and must hold three items. The items are nullable, so a null slot
                // is read without any report.
                IList<double?> o = EntryO;
                if (o == null) validation.ReportMissingRequiredEntry();
                if (o != null)
                {
                    int nCount = o.Count;
                    if (nCount != 3) validation.ReportIncorrectNumberOfEntries(3, nCount);
                    try
                    {
                        mEntryO.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            double? oe = o[i];
                        }
                    }
                    finally
                    {
                        mEntryO.ValidationContext = null;
                    }
                }

                // Entry PO            number
                validation.Start(TextTable.Get(1512994401));
                double? po = EntryPO;
                // Lifted comparisons on double? are false when PO is absent, so a missing PO
                // reports nothing. PO = 1.5 fails only the upper check and is reported once, while
                // 0.0 and 1.0 pass.
                if (po < 0.0) validation.ReportIncorrectEntryValue(po.ToString());
                if (po > 1.0) validation.ReportIncorrectEntryValue(po.ToString());

                // Entry PC        array
                validation.Start(TextTable.Get(1512994430));
                // PC has no count rule. Each non-null item is validated with the same Validation
                // object, and null items are skipped.
                ArrayElement<Element> pc = EntryPC;
                if (pc != null)
                {
                    int nCount = pc.Count;
                    try
                    {
                        mEntryPC.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            Element pce = pc[i];
                            if (pce != null) pce.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryPC.ValidationContext = null;
                    }
                }

                // Entry IV            boolean
                validation.Start(TextTable.Get(1512998028));
                bool? iv = EntryIV;

                // Entry IC        array
                validation.Start(TextTable.Get(1512992593));
                // IC is handled the same way as PC: no count rule, and only non-null items are
                // validated.
                ArrayElement<Element> ic = EntryIC;
                if (ic != null)
                {
                    int nCount = ic.Count;
                    try
                    {
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int i = 0; i < nCount; i++)
                        {
                            Element ice = ic[i];
                            if (ice != null) ice.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryIC.ValidationContext = null;
                    }
                }

                // Entry ST            boolean
                validation.Start(TextTable.Get(1512998021));
                bool? st = EntryST;

                // Entry SC            boolean
                validation.Start(TextTable.Get(1512966457));
                bool? sc = EntrySC;
            }
            catch (Exception e)
            {
                // As in D3DCommentNoteElement, a thrown exception is reported and ends the entry
                // checks early, and the finally below still pairs Finish with Start.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Names are read and written through GetName and SetName on every access and are not
        /// cached.
        /// </summary>
        public string EntryType
        {
            get { return GetName(TextTable.Get(1512978064)); }
            set { SetName(TextTable.Get(1512978064), value); }
        }
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(
                    TextTable.Get(1512994742), false, AtomicTypes.Numbers);
                return mEntryC;
            }
            set { mEntryC = SetAtomicArrayElement(TextTable.Get(1512994742), AtomicTypes.Numbers, mEntryC, value); }
        }
        /// <summary>
        /// The element type is double?, so array slots may be null. The wrapper is cached in
        /// mEntryO until ClearCache.
        /// </summary>
        public IList<double?> EntryO
        {
            get
            {
                if (mEntryO == null) mEntryO = GetAtomicArrayElement<double?>(
                    TextTable.Get(1512994265), false, AtomicTypes.Numbers);
                return mEntryO;
            }
            set { mEntryO = SetAtomicArrayElement(TextTable.Get(1512994265), AtomicTypes.Numbers, mEntryO, value); }
        }
        public double? EntryPO
        {
            get { return GetReal(TextTable.Get(1512994401)); }
            set { SetReal(TextTable.Get(1512994401), value); }
        }
        /// <summary>
        /// Wrapped on first read with the autodetect factory. The getter and setter pass identical
        /// flags and the same factory.
        /// </summary>
        public ArrayElement<Element> EntryPC
        {
            get
            {
                if (mEntryPC == null) mEntryPC = GetArrayElement<Element>(
                    TextTable.Get(1512994430), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryPC;
            }
            set { mEntryPC = SetArrayElement<Element>(TextTable.Get(1512994430), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        public bool? EntryIV
        {
            get { return GetBool(TextTable.Get(1512998028)); }
            set { SetBool(TextTable.Get(1512998028), value); }
        }
        public ArrayElement<Element> EntryIC
        {
            get
            {
                if (mEntryIC == null) mEntryIC = GetArrayElement<Element>(
                    TextTable.Get(1512992593), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryIC;
            }
            set { mEntryIC = SetArrayElement<Element>(TextTable.Get(1512992593), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        public bool? EntryST
        {
            get { return GetBool(TextTable.Get(1512998021)); }
            set { SetBool(TextTable.Get(1512998021), value); }
        }
        public bool? EntrySC
        {
            get { return GetBool(TextTable.Get(1512966457)); }
            set { SetBool(TextTable.Get(1512966457), value); }
        }

        /// <summary>
        /// Caches for the four array entries. They are filled by the Entry getters and reset
        /// together by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double?> mEntryO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryIC;

        /// <summary>
        /// Only the array wrappers are cached in this class, so only they are reset.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryC = null;
            mEntryO = null;
            mEntryPC = null;
            mEntryIC = null;
        }
    }

    /// <summary>
    /// Dictionary element with a Type and a required Subtype, where the Subtype must be one of a
    /// fixed list of twelve ids. Assign accepts an atom only when it is a dictionary.
    /// </summary>
    public class D3DLightingSchemeElement : Element
    {
        public D3DLightingSchemeElement() : base() { }

        public D3DLightingSchemeElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!base.Assign(atom, host)) { throw new ArgumentException(TextTable.Get(1512992882)); }
        }

        public D3DLightingSchemeElement(Objects.IndirectObject obj) : this()
        {
            if (!base.Assign(obj)) { throw new ArgumentException(TextTable.Get(1512992830)); }
        }

        public D3DLightingSchemeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if(options == CreationOptions.Indirect) Indirect = true;
            if(options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Same dictionary-only rule as D3DCrossSectionElement.Assign, with the type check running
        /// only after the base assignment succeeds.
        /// </summary>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            return (base.Assign(atom, host) && Atom is Atoms.DictAtom);
        }

        public override object Clone()
        {
            return Element.Clone<D3DLightingSchemeElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is the one required entry added here.
            entries.AddRange(new string[] { TextTable.Get(1512964490) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // Any inherited version is returned unchanged. The assignment below sets
            // the result to PDF10 for Type and Subtype.
            if (ret != PDFVersion.None) return ret;
            if (entry == TextTable.Get(1512978064)
                || entry == TextTable.Get(1512964490))
                ret = PDFVersion.PDF10;
            return ret;
        }

        public override void Validate(Elements.Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                // Entry Type         Name
                validation.Start(TextTable.Get(1512978064));
                string type = EntryType;
                // An absent Type passes. A present Type must equal the single expected id.
                if (type != TextTable.Get(1512997991) && type != null) validation.ReportIncorrectEntryValue(type);

                // Entry Subtype      name
                validation.Start(TextTable.Get(1512964490));
                string subtype = EntrySubtype;
                // A missing Subtype is reported. A present one must match one of the twelve ids
                // below, otherwise it is reported once as incorrect.
                if (subtype == null) validation.ReportMissingRequiredEntry();
                if (subtype != null)
                {
                    // Any single match sets known. The test is exact string equality, so a value
                    // differing in case or spelling does not match.
                    bool known = subtype == TextTable.Get(1512997966)
                        || subtype == TextTable.Get(1512997976)
                        || subtype == TextTable.Get(1512991603)
                        || subtype == TextTable.Get(1512997930)
                        || subtype == TextTable.Get(1512997921)
                        || subtype == TextTable.Get(1512997948)
                        || subtype == TextTable.Get(1512997899)
                        || subtype == TextTable.Get(1512997895)
                        || subtype == TextTable.Get(1512997907)
                        || subtype == TextTable.Get(1512998377)
                        || subtype == TextTable.Get(1512998375)
                        || subtype == TextTable.Get(1512998397);
                    if (!known) validation.ReportIncorrectEntryValue(subtype);
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get { return GetName(TextTable.Get(1512978064)); }
            set { SetName(TextTable.Get(1512978064), value); }
        }
        public string EntrySubtype
        {
            get { return GetName(TextTable.Get(1512964490)); }
            set { SetName(TextTable.Get(1512964490), value); }
        }

        /// <summary>
        /// No wrappers are cached in this class, so the override only defers to the base.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
