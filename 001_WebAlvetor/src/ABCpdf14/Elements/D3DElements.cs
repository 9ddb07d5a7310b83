/*
 * Wraps three dictionary-backed element types: D3DCommentNoteElement, which derives from
 * D3DMeasurementElement, D3DCrossSectionElement and D3DLightingSchemeElement. Each property reads
 * or writes one dictionary entry through the Element base helpers. Array- and element-valued
 * entries are cached in protected fields until a setter replaces them or ClearCache drops them.
 * Validate walks the entries in a fixed order, calling validation.Start with each key before its
 * checks, and reports missing required entries, wrong names, wrong array lengths and out-of-range
 * numbers. GetEntryVersion maps a key to the PDFVersion this class assigns it, and
 * GetRequiredEntries appends the keys that must be present.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Adds numeric arrays, strings, a real and a nested ProjectionAnnotationElement to its base
    /// class. Type and Subtype are read through the inherited EntryType and EntrySubtype.
    /// </summary>
    public class D3DCommentNoteElement : D3DMeasurementElement
    {
        /// <summary>
        /// Cache for the number array behind EntryA1. The getter fills it on first use, each set
        /// replaces it, and ClearCache resets it to null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;

        /// <summary>
        /// Cache for EntryTP, which Validate expects to hold exactly three numbers.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;

        /// <summary>
        /// Cache for EntryTB. Its items are ints rather than doubles, and Validate expects two of
        /// them when the entry is present.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryTB;

        /// <summary>
        /// Cache for EntryC, whose three items Validate requires to lie between 0 and 1.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;

        /// <summary>
        /// Cache for the nested element behind EntryS, built through GetElement rather than as an
        /// array.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;

        public D3DCommentNoteElement() : base() {}

        /// <summary>
        /// Wraps an existing atom owned by host. Assign is virtual, so the most derived override
        /// decides acceptance, and a false result becomes an ArgumentException instead of leaving a
        /// half-built element.
        /// </summary>
        public D3DCommentNoteElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : base() 
        {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Wraps an existing indirect object and throws ArgumentException if Assign rejects it.
        /// </summary>
        public D3DCommentNoteElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : base() 
        {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a new, empty element in the same host as relation. Indirect is forced only for
        /// the Indirect and Direct options; with Default it keeps whatever the base constructor
        /// left. Either way, it is settled before Create runs.
        /// </summary>
        public D3DCommentNoteElement(Element relation, CreationOptions options = CreationOptions.Default) : base() 
        {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// Make an exactly duplicate of this element.
        /// </summary>
        /// <returns>A new element with the same <see cref="P:Element.Indirect">Indirect</see> value.</returns>
        public override object Clone()
        {
            return Element.Clone<D3DCommentNoteElement>(this, Indirect);
        }

        /// <summary>
        /// Extends the base list instead of replacing it, so required keys from
        /// D3DMeasurementElement are kept.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These are the keys read by EntrySubtype, EntryA1 and EntryTP, the same three entries
            // that Validate reports as missing when they are absent.
            entries.AddRange((System.Collections.Generic.IEnumerable<string>)new string[] {am.bkj(1512964490), am.bkj(1512998862), am.bkj(1512993837)});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A nonzero answer from the base class wins, so keys the base already knows are never
            // remapped here.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != 0) {
                return version;
            }
            if (entry != null) {
                // Switching on length and then on one character narrows each key to at most two
                // full string comparisons. Every key matched below maps to PDF17Extension3.
                switch (entry.Length) {
                    case 2:
                        switch (entry[1]) {
                            case '1':
                            {
                                if (entry == am.bkj(1512998862)) {
                                    return PDFVersion.PDF17Extension3;
                                }
                                if (entry == am.bkj(1512998832)) {
                                    return PDFVersion.PDF17Extension3;
                                }
                                break;
                            }
                            case 'P':
                            {
                                if (entry == am.bkj(1512993837)) {
                                    return PDFVersion.PDF17Extension3;
                                }
                                break;
                            }
                            case 'B':
                            {
                                if (entry == am.bkj(1512998469)) {
                                    return PDFVersion.PDF17Extension3;
                                }
                                break;
                            }
                            case 'S':
                            {
                                if (entry == am.bkj(1512998790)) {
                                    return PDFVersion.PDF17Extension3;
                                }
                                break;
                            }
                            case 'T':
                            {
                                if (entry == am.bkj(1512998815)) {
                                    return PDFVersion.PDF17Extension3;
                                }
                                break;
                            }
                        }
                        break;
                    case 1:
                        // For single-character keys the character alone identifies the key, so
                        // these cases return without any string comparison.
                        switch (entry[0]) {
                            case 'C':
                            {
                                return PDFVersion.PDF17Extension3;
                            }
                            case 'S':
                            {
                                return PDFVersion.PDF17Extension3;
                            }
                        }
                        break;
                    // Longer keys have one candidate per length and need a single comparison each.
                    case 4:
                    {
                        if (entry == am.bkj(1512978064)) {
                            return PDFVersion.PDF17Extension3;
                        }
                        break;
                    }
                    case 7:
                    {
                        if (entry == am.bkj(1512964490)) {
                            return PDFVersion.PDF17Extension3;
                        }
                        break;
                    }
                }
            }
            // Reached only when nothing matched, so this returns the base result, which is zero at
            // this point.
            return version;
        }

        public override void Validate(Validation validation)
        {
            try {
                // If Start refuses this element, the method returns at once. The finally block
                // still clears ValidationContext and calls Finish, so every Start on the element
                // is paired with a Finish.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                // Set for the rest of the walk and reset in finally. The array fields borrow it
                // while their items are read.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string Type = EntryType;
                // Type is optional: null passes, and only a non-null value that differs from the
                // single expected name is reported.
                if (Type != am.bkj(1512998765) && Type != null) {
                    validation.ReportIncorrectEntryValue(Type);
                }
                validation.Start(am.bkj(1512964490));
                string Subtype = EntrySubtype;
                // Subtype is required, so null is reported as missing; a present value must equal
                // one specific name.
                if (Subtype == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (Subtype != am.bkj(1512998070) && Subtype != null) {
                    validation.ReportIncorrectEntryValue(Subtype);
                }
                validation.Start(am.bkj(1512998862));
                // Reading EntryA1 fills mEntryA1 as a side effect. The try block below relies on
                // that when it sets ValidationContext on the field, which is only done when A1 is
                // non-null.
                IList<double> A1 = EntryA1;
                if (A1 == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // A1 has no length rule, so any count, including zero, passes. Every item is read
                // with the array's ValidationContext set, and finally clears it even if a read
                // throws; the outer catch then reports that exception.
                if (A1 != null) {
                    int count = A1.Count;
                    try {
                        mEntryA1.ValidationContext = ValidationContext;
                        for (int Ai = 0; Ai < count; Ai++) {
                            double item = A1[Ai];
                        }
                    }
                    finally {
                        mEntryA1.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998832));
                // N1, and later TS and UT, are read under their own Start calls, but no rule is
                // applied to their values.
                string N1 = EntryN1;
                validation.Start(am.bkj(1512993837));
                IList<double> TP = EntryTP;
                if (TP == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (TP != null) {
                    int count = TP.Count;
                    // TP must hold exactly three numbers. A count of 2 is reported as (3, 2), and
                    // the loop still reads the two items that are present.
                    if (count != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }
                    try {
                        mEntryTP.ValidationContext = ValidationContext;
                        for (int TPi = 0; TPi < count; TPi++) {
                            double item = TP[TPi];
                        }
                    }
                    finally {
                        mEntryTP.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998469));
                IList<int> TB = EntryTB;
                // TB is optional. When present it must hold exactly two integers, and a wrong
                // count is reported the same way as for TP.
                if (TB != null) {
                    int count = TB.Count;
                    if (count != 2) {
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    }
                    try {
                        mEntryTB.ValidationContext = ValidationContext;
                        for (int TBi = 0; TBi < count; TBi++) {
                            int item = TB[TBi];
                        }
                    }
                    finally {
                        mEntryTB.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998790));
                double? TS = EntryTS;
                validation.Start(am.bkj(1512994742));
                IList<double> C = EntryC;
                // C is optional. When present it needs three numbers, each from 0 to 1 inclusive,
                // so 0 and 1 pass. A value of 1.5 fails the second test and -0.2 the first, and
                // each out-of-range item is reported once with its ToString text.
                if (C != null) {
                    int count = C.Count;
                    if (count != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }
                    try {
                        mEntryC.ValidationContext = ValidationContext;
                        for (int Ci = 0; Ci < count; Ci++) {
                            double item = C[Ci];
                            if (item < 0) {
                                validation.ReportIncorrectEntryValue(item.ToString());
                            }
                            if (item > 1) {
                                validation.ReportIncorrectEntryValue(item.ToString());
                            }
                        }
                    }
                    finally {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998815));
                string UT = EntryUT;
                validation.Start(am.bkj(1512988249));
                ProjectionAnnotationElement S = EntryS;
                // S is optional. When present it must have a Ref, otherwise
                // ReportNotIndirectObject is raised; it is then validated itself with the same
                // validation object, so its reports join this run.
                if (S != null) {
                    if (S.Ref == null && ValidationContext != null) {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    S.Validate(validation);
                }
            }
            catch (System.Exception e) {
                // Any exception during the walk becomes a report against this element instead of
                // escaping Validate.
                validation.ReportException(this, e);
            }
            finally {
                // Runs on every exit path, including the early return after a refused Start and a
                // caught exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Lazy getter: the wrapper is built once and cached in mEntryA1, so callers get the same
        /// object until a set or ClearCache. The setter hands the old cache to
        /// SetAtomicArrayElement and keeps whatever it returns.
        /// </summary>
        public System.Collections.Generic.IList<double> EntryA1
        {
            get {
                if (mEntryA1 == null) {
                    mEntryA1 = base.GetAtomicArrayElement<double>(am.bkj(1512998862), false, AtomicTypes.Numbers);
                }
                return mEntryA1;
            }
            set {
                mEntryA1 = base.SetAtomicArrayElement<double>(am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value);
            }
        }

        /// <summary>
        /// Uncached string entry; every get reads the dictionary again, so it needs no ClearCache
        /// handling.
        /// </summary>
        public string EntryN1
        {
            get {
                return base.GetString(am.bkj(1512998832));
            }
            set {
                base.SetString(am.bkj(1512998832), value);
            }
        }

        /// <summary>
        /// Same cached pattern as EntryA1, for the entry Validate requires to hold three numbers.
        /// </summary>
        public System.Collections.Generic.IList<double> EntryTP
        {
            get {
                if (mEntryTP == null) {
                    mEntryTP = base.GetAtomicArrayElement<double>(am.bkj(1512993837), false, AtomicTypes.Numbers);
                }
                return mEntryTP;
            }
            set {
                mEntryTP = base.SetAtomicArrayElement<double>(am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value);
            }
        }

        /// <summary>
        /// Cached like EntryA1 but with int items. AtomicTypes.Numbers is passed on both get and
        /// set, as for the double arrays.
        /// </summary>
        public System.Collections.Generic.IList<int> EntryTB
        {
            get {
                if (mEntryTB == null) {
                    mEntryTB = base.GetAtomicArrayElement<int>(am.bkj(1512998469), false, AtomicTypes.Numbers);
                }
                return mEntryTB;
            }
            set {
                mEntryTB = base.SetAtomicArrayElement<int>(am.bkj(1512998469), AtomicTypes.Numbers, mEntryTB, value);
            }
        }

        /// <summary>
        /// Uncached nullable real; reads and writes go straight through GetReal and SetReal.
        /// </summary>
        public double? EntryTS
        {
            get {
                return base.GetReal(am.bkj(1512998790));
            }
            set {
                base.SetReal(am.bkj(1512998790), value);
            }
        }

        /// <summary>
        /// Cached array that Validate checks for three items within 0 to 1.
        /// </summary>
        public System.Collections.Generic.IList<double> EntryC
        {
            get {
                if (mEntryC == null) {
                    mEntryC = base.GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            set {
                mEntryC = base.SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value);
            }
        }

        /// <summary>
        /// Uncached string entry, read by Validate without any rule applied.
        /// </summary>
        public string EntryUT
        {
            get {
                return base.GetString(am.bkj(1512998815));
            }
            set {
                base.SetString(am.bkj(1512998815), value);
            }
        }

        /// <summary>
        /// Cached like the arrays but built through GetElement with a null factory. Get and set
        /// pass the same flag and factory, and Validate requires the resulting element to have a
        /// Ref.
        /// </summary>
        public ProjectionAnnotationElement EntryS
        {
            get {
                if (mEntryS == null) {
                    mEntryS = base.GetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null);
                }
                return mEntryS;
            }
            set {
                mEntryS = base.SetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null, value);
            }
        }

        /// <summary>
        /// Clear the cache as a result of the underlying PDF structure being modifed directly.
        /// </summary>
        public override void ClearCache()
        {
            // Only the cached wrappers are dropped; the string and real entries are never cached.
            // After this, each getter rebuilds its wrapper from the dictionary on its next access.
            base.ClearCache();
            mEntryA1 = null;
            mEntryTP = null;
            mEntryTB = null;
            mEntryC = null;
            mEntryS = null;
        }
    }
}
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Wraps a dictionary with number arrays, a real in 0 to 1, two arrays of auto-detected
    /// elements and three booleans. Only the EntryO array is required.
    /// </summary>
    public class D3DCrossSectionElement : Element
    {
        /// <summary>
        /// Cache for EntryC. Together with the fields below, it is filled lazily and cleared by
        /// ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;

        /// <summary>
        /// Cache for EntryO, whose items are double? rather than double.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double?> mEntryO;

        /// <summary>
        /// Cache for EntryPC. It holds elements built by AutodetectFactory, not numbers.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPC;

        /// <summary>
        /// Cache for EntryIC, built the same way as EntryPC.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryIC;

        public D3DCrossSectionElement() : base() {}

        /// <summary>
        /// Wraps an existing atom and throws ArgumentException when Assign rejects it, for example
        /// when the atom is not a DictAtom.
        /// </summary>
        public D3DCrossSectionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : base() 
        {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Wraps an existing indirect object and throws ArgumentException if Assign rejects it.
        /// </summary>
        public D3DCrossSectionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : base() 
        {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a new element in relation's host. Indirect is forced only for the Indirect and
        /// Direct options and is set before Create.
        /// </summary>
        public D3DCrossSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : base() 
        {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
        {
            // Accepts only when base.Assign succeeds and the atom is a DictAtom. The &&
            // short-circuit means Atom is inspected only after base.Assign has returned true.
            return base.Assign(atom, host) && base.Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
        }

        /// <summary>
        /// Make an exactly duplicate of this element.
        /// </summary>
        /// <returns>A new element with the same <see cref="P:Element.Indirect">Indirect</see> value.</returns>
        public override object Clone()
        {
            return Element.Clone<D3DCrossSectionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the EntryO key is added as required, matching the missing-entry report in
            // Validate.
            entries.AddRange((System.Collections.Generic.IEnumerable<string>)new string[] {am.bkj(1512994265)});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A nonzero base answer is returned unchanged.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != 0) {
                return version;
            }
            if (entry != null) {
                // Most keys here map to PDF10, but two of the length-2 keys map to PDF20.
                // Single-character keys return on the character alone.
                switch (entry.Length) {
                    case 1:
                        switch (entry[0]) {
                            case 'C':
                            {
                                return PDFVersion.PDF10;
                            }
                            case 'O':
                            {
                                return PDFVersion.PDF10;
                            }
                        }
                        break;
                    case 2:
                        switch (entry[1]) {
                            case 'O':
                            {
                                if (entry == am.bkj(1512994401)) {
                                    return PDFVersion.PDF10;
                                }
                                break;
                            }
                            case 'C':
                            {
                                if (entry == am.bkj(1512994430)) {
                                    return PDFVersion.PDF10;
                                }
                                if (entry == am.bkj(1512992593)) {
                                    return PDFVersion.PDF10;
                                }
                                if (entry == am.bkj(1512966457)) {
                                    return PDFVersion.PDF20;
                                }
                                break;
                            }
                            case 'V':
                            {
                                if (entry == am.bkj(1512998028)) {
                                    return PDFVersion.PDF10;
                                }
                                break;
                            }
                            case 'T':
                            {
                                if (entry == am.bkj(1512998021)) {
                                    return PDFVersion.PDF20;
                                }
                                break;
                            }
                        }
                        break;
                    case 4:
                    {
                        if (entry == am.bkj(1512978064)) {
                            return PDFVersion.PDF10;
                        }
                        break;
                    }
                }
            }
            // Nothing matched, so this returns the base result, zero.
            return version;
        }

        public override void Validate(Validation validation)
        {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string Type = EntryType;
                // Type is optional; only a non-null value other than the expected name is
                // reported.
                if (Type != am.bkj(1512998034) && Type != null) {
                    validation.ReportIncorrectEntryValue(Type);
                }
                validation.Start(am.bkj(1512994742));
                IList<double> C = EntryC;
                // C is optional and must have three items when present. Unlike the comment note's
                // C, no range rule is applied to its values.
                if (C != null) {
                    int count = C.Count;
                    if (count != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }
                    try {
                        mEntryC.ValidationContext = ValidationContext;
                        for (int Ci = 0; Ci < count; Ci++) {
                            double item = C[Ci];
                        }
                    }
                    finally {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512994265));
                // Reading EntryO fills mEntryO, which the try block below needs to be non-null.
                IList<double?> O = EntryO;
                // O is required and must hold exactly three items. Items are double?, and only the
                // count is checked, not the values.
                if (O == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (O != null) {
                    int count = O.Count;
                    if (count != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }
                    try {
                        mEntryO.ValidationContext = ValidationContext;
                        for (int Oi = 0; Oi < count; Oi++) {
                            double? item = O[Oi];
                        }
                    }
                    finally {
                        mEntryO.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512994401));
                double? PO = EntryPO;
                // Lifted comparisons on double? are false for null, so an absent PO passes both
                // tests. A present value must lie in 0 to 1; for example, 1.3 is reported by the
                // second test.
                if (PO < 0) {
                    validation.ReportIncorrectEntryValue(PO.ToString());
                }
                if (PO > 1) {
                    validation.ReportIncorrectEntryValue(PO.ToString());
                }
                validation.Start(am.bkj(1512994430));
                ArrayElement<Element> PC = EntryPC;
                // Each non-null item of PC is validated recursively with the same validation
                // object. Items come from AutodetectFactory, so each item's own Validate override
                // applies its rules.
                if (PC != null) {
                    int count = PC.Count;
                    try {
                        mEntryPC.ValidationContext = ValidationContext;
                        for (int PCi = 0; PCi < count; PCi++) {
                            Element item = PC[PCi];
                            if (item != null) {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally {
                        mEntryPC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998028));
                // IV, ST and SC are read under their own Start calls, but no value rule is
                // applied.
                bool? IV = EntryIV;
                validation.Start(am.bkj(1512992593));
                ArrayElement<Element> IC = EntryIC;
                // Same recursive pattern as PC, with the field's ValidationContext cleared in
                // finally.
                if (IC != null) {
                    int count = IC.Count;
                    try {
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int ICi = 0; ICi < count; ICi++) {
                            Element item = IC[ICi];
                            if (item != null) {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally {
                        mEntryIC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998021));
                bool? ST = EntryST;
                validation.Start(am.bkj(1512966457));
                bool? SC = EntrySC;
            }
            catch (System.Exception e) {
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Uncached name entry read by Validate.
        /// </summary>
        public string EntryType
        {
            get {
                return base.GetName(am.bkj(1512978064));
            }
            set {
                base.SetName(am.bkj(1512978064), value);
            }
        }

        public System.Collections.Generic.IList<double> EntryC
        {
            get {
                if (mEntryC == null) {
                    mEntryC = base.GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            set {
                mEntryC = base.SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value);
            }
        }

        /// <summary>
        /// Items are typed double?, so a slot can hold null. Validate counts them but does not
        /// check their values.
        /// </summary>
        public System.Collections.Generic.IList<double?> EntryO
        {
            get {
                if (mEntryO == null) {
                    mEntryO = base.GetAtomicArrayElement<double?>(am.bkj(1512994265), false, AtomicTypes.Numbers);
                }
                return mEntryO;
            }
            set {
                mEntryO = base.SetAtomicArrayElement<double?>(am.bkj(1512994265), AtomicTypes.Numbers, mEntryO, value);
            }
        }

        /// <summary>
        /// Uncached nullable real; Validate requires it to lie in 0 to 1 when present.
        /// </summary>
        public double? EntryPO
        {
            get {
                return base.GetReal(am.bkj(1512994401));
            }
            set {
                base.SetReal(am.bkj(1512994401), value);
            }
        }

        /// <summary>
        /// Get and set pass the same flags and AutodetectFactory, so a value that is set is read
        /// back through the same factory. The setter's return value replaces the cache.
        /// </summary>
        public ArrayElement<Element> EntryPC
        {
            get {
                if (mEntryPC == null) {
                    mEntryPC = base.GetArrayElement<Element>(am.bkj(1512994430), false, false, false, (Element.Factory)ElementFactories.AutodetectFactory);
                }
                return mEntryPC;
            }
            set {
                mEntryPC = base.SetArrayElement<Element>(am.bkj(1512994430), false, false, false, (Element.Factory)ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Uncached nullable boolean, passed straight to GetBool and SetBool.
        /// </summary>
        public bool? EntryIV
        {
            get {
                return base.GetBool(am.bkj(1512998028));
            }
            set {
                base.SetBool(am.bkj(1512998028), value);
            }
        }

        /// <summary>
        /// Built the same way as EntryPC, with its own cache field.
        /// </summary>
        public ArrayElement<Element> EntryIC
        {
            get {
                if (mEntryIC == null) {
                    mEntryIC = base.GetArrayElement<Element>(am.bkj(1512992593), false, false, false, (Element.Factory)ElementFactories.AutodetectFactory);
                }
                return mEntryIC;
            }
            set {
                mEntryIC = base.SetArrayElement<Element>(am.bkj(1512992593), false, false, false, (Element.Factory)ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Uncached nullable boolean.
        /// </summary>
        public bool? EntryST
        {
            get {
                return base.GetBool(am.bkj(1512998021));
            }
            set {
                base.SetBool(am.bkj(1512998021), value);
            }
        }

        /// <summary>
        /// Uncached nullable boolean.
        /// </summary>
        public bool? EntrySC
        {
            get {
                return base.GetBool(am.bkj(1512966457));
            }
            set {
                base.SetBool(am.bkj(1512966457), value);
            }
        }

        /// <summary>
        /// Clear the cache as a result of the underlying PDF structure being modifed directly.
        /// </summary>
        public override void ClearCache()
        {
            // Resets all four cached wrappers; the real and boolean entries are never cached.
            base.ClearCache();
            mEntryC = null;
            mEntryO = null;
            mEntryPC = null;
            mEntryIC = null;
        }
    }
}
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Wraps a dictionary with only Type and Subtype name entries and no cached state. Most of its
    /// logic checks Subtype against a fixed set of names.
    /// </summary>
    public class D3DLightingSchemeElement : Element
    {
        public D3DLightingSchemeElement() : base() {}

        /// <summary>
        /// Wraps an existing atom and throws ArgumentException when Assign rejects it.
        /// </summary>
        public D3DLightingSchemeElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : base() 
        {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Wraps an existing indirect object and throws ArgumentException if Assign rejects it.
        /// </summary>
        public D3DLightingSchemeElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : base() 
        {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a new element in relation's host, with Indirect forced only for the Indirect and
        /// Direct options.
        /// </summary>
        public D3DLightingSchemeElement(Element relation, CreationOptions options = CreationOptions.Default) : base() 
        {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
        {
            // Accepts only when base.Assign succeeds and the atom is a DictAtom; a non-dictionary
            // atom makes the constructors throw.
            return base.Assign(atom, host) && base.Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
        }

        /// <summary>
        /// Make an exactly duplicate of this element.
        /// </summary>
        /// <returns>A new element with the same <see cref="P:Element.Indirect">Indirect</see> value.</returns>
        public override object Clone()
        {
            return Element.Clone<D3DLightingSchemeElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the Subtype key is required here.
            entries.AddRange((System.Collections.Generic.IEnumerable<string>)new string[] {am.bkj(1512964490)});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != 0) {
                return version;
            }
            // Only two keys are mapped, both to PDF10. Any other key falls through to the base
            // result.
            if (entry == am.bkj(1512978064)) {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkj(1512964490)) {
                return PDFVersion.PDF10;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string Type = EntryType;
                // Type is optional; only a non-null value other than the expected name is
                // reported.
                if (Type != am.bkj(1512997991) && Type != null) {
                    validation.ReportIncorrectEntryValue(Type);
                }
                validation.Start(am.bkj(1512964490));
                string Subtype = EntrySubtype;
                // Subtype is required, so null is reported as missing and the name check below is
                // skipped.
                if (Subtype == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (Subtype != null) {
                    // valid starts false and becomes true only when the name equals the one
                    // candidate chosen by its length and first character. A name of length 6, or
                    // of length 7 starting with a letter other than A or P, reaches no candidate
                    // and is reported.
                    bool valid = false;
                    switch (Subtype.Length) {
                        case 7:
                            switch (Subtype[0]) {
                                case 'A':
                                    valid = Subtype == am.bkj(1512997966);
                                    break;
                                case 'P':
                                    valid = Subtype == am.bkj(1512997976);
                                    break;
                            }
                            break;
                        case 4:
                            switch (Subtype[0]) {
                                case 'N':
                                    valid = Subtype == am.bkj(1512991603);
                                    break;
                                case 'H':
                                    valid = Subtype == am.bkj(1512997930);
                                    break;
                                case 'B':
                                    valid = Subtype == am.bkj(1512997921);
                                    break;
                                case 'C':
                                    valid = Subtype == am.bkj(1512997948);
                                    break;
                            }
                            break;
                        case 5:
                            switch (Subtype[0]) {
                                case 'W':
                                    valid = Subtype == am.bkj(1512997899);
                                    break;
                                case 'N':
                                    valid = Subtype == am.bkj(1512997895);
                                    break;
                            }
                            break;
                        case 3:
                            switch (Subtype[0]) {
                                case 'D':
                                    valid = Subtype == am.bkj(1512997907);
                                    break;
                                case 'R':
                                    valid = Subtype == am.bkj(1512998377);
                                    break;
                                case 'C':
                                    valid = Subtype == am.bkj(1512998375);
                                    break;
                            }
                            break;
                        case 8:
                            // Length 8 has a single candidate, so no first-character switch is
                            // needed.
                            valid = Subtype == am.bkj(1512998397);
                            break;
                    }
                    // A single report covers every way of failing, whether the length is unknown,
                    // the first character is unknown, or the full comparison fails.
                    if (!valid) {
                        validation.ReportIncorrectEntryValue(Subtype);
                    }
                }
            }
            catch (System.Exception e) {
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Uncached name entry.
        /// </summary>
        public string EntryType
        {
            get {
                return base.GetName(am.bkj(1512978064));
            }
            set {
                base.SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// Uncached name entry checked against the accepted set in Validate.
        /// </summary>
        public string EntrySubtype
        {
            get {
                return base.GetName(am.bkj(1512964490));
            }
            set {
                base.SetName(am.bkj(1512964490), value);
            }
        }

        /// <summary>
        /// Clear the cache as a result of the underlying PDF structure being modifed directly.
        /// </summary>
        public override void ClearCache()
        {
            // There are no cached fields here, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
