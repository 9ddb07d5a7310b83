/*
 * Gives typed access to the entries of a dictionary element whose Subtype must be "PD3" and whose
 * Type, if present, must be "3DMeasure", and checks those entries during validation. The
 * array-valued entries and the S entry are fetched lazily by their getters and cached in the
 * protected fields, which ClearCache resets. String, real and integer entries have no cache and go
 * through GetString, GetReal or GetNum on every access. Validate walks the entries in a fixed
 * order, opening a named scope for each, reporting missing required entries and out-of-range
 * values, and recursing into S. GetRequiredEntries and GetEntryVersion add this class's entry
 * names on top of the base class answers.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Each protected m-field caches the wrapper its property's getter returned; null means the
    /// entry has not been fetched since construction or the last ClearCache, so the next getter
    /// call fetches it again.
    /// </summary>
    public class D3DPerpendicularMeasurementElement:D3DMeasurementElement
    {

        #region Generated

        //BeginGeneratedProperties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryD1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;
        /// <summary>
        /// Constructor.
        /// </summary>
        public D3DPerpendicularMeasurementElement():base()
        {
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom">Atom containing element to associate.</param>
        /// <param name="host">Host indirect object.</param>
        public D3DPerpendicularMeasurementElement(Atom atom, IndirectObject host):this()
        {
            // Assign reports failure by returning false rather than throwing, so the constructor
            // turns a false result into an ArgumentException and no half-bound element escapes.
            if(!Assign(atom, host)) {
                throw new ArgumentException("kj"); }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj">Indirect object containing element to associate.</param>
        public D3DPerpendicularMeasurementElement(IndirectObject obj): this()
        {
            // Same pattern as the atom constructor: a false result from Assign becomes an
            // ArgumentException.
            if(!Assign(obj)) {
                throw new ArgumentException("ji"); }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relation">Element providing required context.</param>
        /// <param name="options">Whether the element should be direct or indirect.</param>
        public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options=CreationOptions.Default):this()
        {
            // Default leaves Indirect at whatever the parameterless constructor set; only the two
            // explicit options override it.
            if(options==CreationOptions.Indirect) {
                Indirect=true; }
            if(options==CreationOptions.Direct) {
                Indirect=false; }
            // The new element is created in the relation's host, so the relation only supplies
            // context; a null relation throws NullReferenceException here.
            Create(relation.Host);
        }
        /// <summary>
        /// Clone element.
        /// </summary>
        /// <returns>Clone of element.</returns>
        public override object Clone()
        {
            // Passing the current Indirect flag lets the clone keep the same direct or indirect
            // form as this element.
            return Clone<D3DPerpendicularMeasurementElement>(this, Indirect);
        }
        /// <summary>
        /// Get entries that required in a well-formed element.
        /// </summary>
        /// <param name="entries">Entries collection.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries go in first and this class's names are appended without a duplicate
            // check. Optional entries such as C, N1, N2, TS, P, UT and S are left out, matching
            // the ones Validate does not report as missing.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {
                "Subtype",
                "AP",
                "A1",
                "A2",
                "D1",
                "TP",
                "TY",
                "V",
                "U"});
        }
        /// <summary>
        /// Get version required by entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Lowest version required.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answer takes priority. Only when it returns None, meaning it does not
            // know the entry, are this class's own entries considered.
            PDFVersion version=base.GetEntryVersion(entry);
            if(version!=PDFVersion.None) {
                return version; }
            // Every name below maps to PDFVersion.PDF17Extension3. For example, "UT" returns
            // PDF17Extension3, while an unlisted name such as "X" falls through and returns the
            // None value the base gave.
            switch(entry)
            {
                case "Type":
                case "Subtype":
                case "AP":
                case "A1":
                case "N1":
                case "A2":
                case "N2":
                case "D1":
                case "TP":
                case "TY":
                case "TS":
                case "C":
                case "V":
                case "U":
                case "P":
                case "UT":
                case "S":
                    return PDFVersion.PDF17Extension3;
            }
            return version;
        }
        /// <summary>
        /// Validate element.
        /// </summary>
        /// <param name="validation">Validation controller.</param>
        public override void Validate(Validation validation)
        {
            try {
                // When Start declines the element, the early return still passes through the
                // finally block, so Finish(this) runs on every exit path.
                if(!validation.Start(this)) {
                    return; }
                base.Validate(validation);
                // Stored on the element so cached array wrappers and the S check below can report
                // through the same controller; the finally block clears it again.
                ValidationContext=validation;
                validation.Start("Type");
                string strType=EntryType;
                // A missing Type is accepted; only a present value other than "3DMeasure" is
                // reported.
                if(strType!="3DMeasure" && strType!=null) {
                    validation.ReportIncorrectEntryValue(strType); }
                validation.Start("Subtype");
                string strSubtype=EntrySubtype;
                // A missing Subtype is reported once here; the switch then ignores null, so it is
                // not also reported as an incorrect value.
                if(strSubtype==null) {
                    validation.ReportMissingRequiredEntry(); }
                switch(strSubtype)
                {
                    case "PD3":
                        break;
                    default:
                        if(strSubtype!=null) {
                            validation.ReportIncorrectEntryValue(strSubtype); }
                        break;
                }
                validation.Start("AP");
                IList<double> AP=EntryAP;
                if(AP==null) {
                    validation.ReportMissingRequiredEntry(); }
                if(AP!=null) {
                    int iAPCount=AP.Count;
                    try {
                        // mEntryAP is non-null here because the EntryAP getter just cached the
                        // same wrapper it returned. Every element is read while the wrapper
                        // carries the validation context, and the values are discarded, so any
                        // report comes from the read itself.
                        mEntryAP.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iAPCount; ++iLoop) {
                            double dummy=AP[iLoop]; }
                    } finally {
                        // Clearing in finally keeps later ordinary reads of the array from
                        // reporting into a validation that has already ended.
                        mEntryAP.ValidationContext=null; }
                }
                validation.Start("A1");
                IList<double> A1=EntryA1;
                if(A1==null) {
                    validation.ReportMissingRequiredEntry(); }
                if(A1!=null) {
                    int iA1Count=A1.Count;
                    try {
                        mEntryA1.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iA1Count; ++iLoop) {
                            double dummy=A1[iLoop]; }
                    } finally {
                        mEntryA1.ValidationContext=null; }
                }
                validation.Start("N1");
                // Only read, never checked; the value is unused, and N2, TS, P and UT below follow
                // the same pattern.
                string N1=EntryN1;
                validation.Start("A2");
                IList<double> A2=EntryA2;
                if(A2==null) {
                    validation.ReportMissingRequiredEntry(); }
                if(A2!=null) {
                    int iA2Count=A2.Count;
                    try {
                        mEntryA2.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iA2Count; ++iLoop) {
                            double dummy=A2[iLoop]; }
                    } finally {
                        mEntryA2.ValidationContext=null; }
                }
                validation.Start("N2");
                string N2=EntryN2;
                validation.Start("D1");
                IList<double> D1=EntryD1;
                if(D1==null) {
                    validation.ReportMissingRequiredEntry(); }
                if(D1!=null) {
                    int iD1Count=D1.Count;
                    try {
                        mEntryD1.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iD1Count; ++iLoop) {
                            double dummy=D1[iLoop]; }
                    } finally {
                        mEntryD1.ValidationContext=null; }
                }
                validation.Start("TP");
                IList<double> TP=EntryTP;
                if(TP==null) {
                    validation.ReportMissingRequiredEntry(); }
                if(TP!=null) {
                    int iTPCount=TP.Count;
                    try {
                        mEntryTP.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iTPCount; ++iLoop) {
                            double dummy=TP[iLoop]; }
                    } finally {
                        mEntryTP.ValidationContext=null; }
                }
                validation.Start("TY");
                IList<double> TY=EntryTY;
                if(TY==null) {
                    validation.ReportMissingRequiredEntry(); }
                if(TY!=null) {
                    int iTYCount=TY.Count;
                    try {
                        mEntryTY.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iTYCount; ++iLoop) {
                            double dummy=TY[iLoop]; }
                    } finally {
                        mEntryTY.ValidationContext=null; }
                }
                validation.Start("TS");
                double? TS=EntryTS;
                validation.Start("C");
                IList<double> C=EntryC;
                // C is optional, but when present it must hold exactly 3 numbers, each in the
                // range 0 to 1. For example, [0.2, 1.5] reports a count of 2 against 3 and then
                // reports 1.5 as incorrect, because the count check does not stop the per-element
                // checks.
                if(C!=null) {
                    int iCCount=C.Count;
                    if(iCCount!=3) {
                        validation.ReportIncorrectNumberOfEntries(3,iCCount); }
                    try {
                        mEntryC.ValidationContext=this.ValidationContext;
                        for(int iLoop=0; iLoop<iCCount; ++iLoop) {
                            double dummy=C[iLoop];
                            // The two bounds are tested separately, so a value is reported at most
                            // once, and a NaN value passes both tests.
                            if(dummy<0.0) {
                                validation.ReportIncorrectEntryValue(dummy.ToString()); }
                            if(dummy>1.0) {
                                validation.ReportIncorrectEntryValue(dummy.ToString()); }
                        }
                    } finally {
                        mEntryC.ValidationContext=null; }
                }
                validation.Start("V");
                double? V=EntryV;
                if(V==null) {
                    validation.ReportMissingRequiredEntry(); }
                validation.Start("U");
                string U=EntryU;
                if(U==null) {
                    validation.ReportMissingRequiredEntry(); }
                validation.Start("P");
                int? P=EntryP;
                validation.Start("UT");
                string UT=EntryUT;
                validation.Start("S");
                ProjectionAnnotationElement S=EntryS;
                if(S!=null) {
                    // S must be an indirect object, so a null Ref is reported. This is skipped
                    // when ValidationContext is null, and the recursion into S happens either way.
                    if(S.Ref==null && ValidationContext!=null) {
                        ValidationContext.ReportNotIndirectObject(); }
                    S.Validate(validation);
                }
            } catch(Exception e) {
                // Any exception during the checks is recorded against this element instead of
                // propagating, so validation of the surrounding document can go on.
                validation.ReportException(this,e); } finally{
                ValidationContext=null;
                validation.Finish(this); }
        }
        // BeginGeneratedCode
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryAP
        {
            get {
                if(this.mEntryAP==null) {
                    // The fetched wrapper is cached, so repeated reads return the same list object
                    // until ClearCache or the setter replaces it.
                    this.mEntryAP=GetAtomicArrayElement<double>("AP",false,AtomicTypes.Numbers); }
                return this.mEntryAP;
            }
            set {
                // The setter keeps whatever wrapper SetAtomicArrayElement returns as the new
                // cache, so a later get does not fetch again.
                this.mEntryAP=SetAtomicArrayElement("AP",AtomicTypes.Numbers,this.mEntryAP,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryA1
        {
            get {
                if(this.mEntryA1==null) {
                    this.mEntryA1=GetAtomicArrayElement<double>("A1",false,AtomicTypes.Numbers); }
                return this.mEntryA1;
            }
            set {
                this.mEntryA1=SetAtomicArrayElement("A1",AtomicTypes.Numbers,this.mEntryA1,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public string EntryN1
        {
            get {
                // There is no cache for strings, so every get and set goes straight through
                // GetString and SetString.
                return GetString("N1"); }
            set {
                SetString("N1",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryA2
        {
            get {
                if(this.mEntryA2==null) {
                    this.mEntryA2=GetAtomicArrayElement<double>("A2",false,AtomicTypes.Numbers); }
                return this.mEntryA2;
            }
            set {
                this.mEntryA2=SetAtomicArrayElement("A2",AtomicTypes.Numbers,this.mEntryA2,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public string EntryN2
        {
            get {
                return GetString("N2"); }
            set {
                SetString("N2",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryD1
        {
            get {
                if(this.mEntryD1==null) {
                    this.mEntryD1=GetAtomicArrayElement<double>("D1",false,AtomicTypes.Numbers); }
                return this.mEntryD1;
            }
            set {
                this.mEntryD1=SetAtomicArrayElement("D1",AtomicTypes.Numbers,this.mEntryD1,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryTP
        {
            get {
                if(this.mEntryTP==null) {
                    this.mEntryTP=GetAtomicArrayElement<double>("TP",false,AtomicTypes.Numbers); }
                return this.mEntryTP;
            }
            set {
                this.mEntryTP=SetAtomicArrayElement("TP",AtomicTypes.Numbers,this.mEntryTP,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryTY
        {
            get {
                if(this.mEntryTY==null) {
                    this.mEntryTY=GetAtomicArrayElement<double>("TY",false,AtomicTypes.Numbers); }
                return this.mEntryTY;
            }
            set {
                this.mEntryTY=SetAtomicArrayElement("TY",AtomicTypes.Numbers,this.mEntryTY,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public double? EntryTS
        {
            get {
                // Nullable because the entry is optional; null means TS is absent, and Validate
                // only reads it.
                return GetReal("TS"); }
            set {
                SetReal("TS",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public IList<double> EntryC
        {
            get {
                if(this.mEntryC==null) {
                    this.mEntryC=GetAtomicArrayElement<double>("C",false,AtomicTypes.Numbers); }
                return this.mEntryC;
            }
            set {
                // Setting C is not range-checked here; the three-element and 0 to 1 rules are only
                // enforced in Validate.
                this.mEntryC=SetAtomicArrayElement("C",AtomicTypes.Numbers,this.mEntryC,value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public double? EntryV
        {
            get {
                // Validate reports a null result here as a missing required entry.
                return GetReal("V"); }
            set {
                SetReal("V",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public string EntryU
        {
            get {
                return GetString("U"); }
            set {
                SetString("U",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public int? EntryP
        {
            get {
                // Read through GetNum on each access with no cache, like the string and real
                // entries.
                return GetNum("P"); }
            set {
                SetNum("P",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public string EntryUT
        {
            get {
                return GetString("UT"); }
            set {
                SetString("UT",value); }
        }
        /// <summary>
        /// Element property.
        /// </summary>
        public ProjectionAnnotationElement EntryS
        {
            get {
                if(this.mEntryS==null) {
                    // The second argument is true here, unlike the false passed by every array
                    // getter. The result is cached in mEntryS like the arrays.
                    this.mEntryS=GetElement<ProjectionAnnotationElement>("S",true,null); }
                return this.mEntryS;
            }
            set {
                this.mEntryS=SetElement("S",true,null, value); }
        }
        /// <summary>
        /// Clear element cache.
        /// </summary>
        public override void ClearCache()
        {
            // Only the fields backed by a cache need resetting. The string, real and integer
            // properties already read through on every access, so the next property read after
            // this call fetches fresh values for everything.
            base.ClearCache();
            this.mEntryAP=null;
            this.mEntryA1=null;
            this.mEntryA2=null;
            this.mEntryD1=null;
            this.mEntryTP=null;
            this.mEntryTY=null;
            this.mEntryC=null;
            this.mEntryS=null;
        }
        //EndGeneratedCode
        //EndGeneratedProperties

        #endregion
    }
}
