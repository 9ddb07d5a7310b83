/*
 * Wraps a polyline annotation dictionary as a typed element, with one property per entry. The
 * dictionary-backed entries are cached in protected fields: each getter fills its field on first
 * use, and ClearCache empties them all. GetRequiredEntries and GetEntryVersion ask the base class
 * first and then add this subtype's entries. Validate checks the entries in a fixed order under
 * one Validation. It reports a missing or wrong Subtype, a missing Vertices array, line endings
 * that are not two known names, interior colour components outside 0..1 and unknown intent names.
 * Nested dictionaries and Path items are handed to their own Validate, and every ValidationContext
 * set along the way is cleared in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
        /// <summary>
        /// New instances are indirect unless the relation constructor is given
        /// CreationOptions.Direct.
        /// </summary>
        public class PolylineAnnotationElement : MarkupAnnotationElement
        {
                /// <summary>
                /// Cached Vertices wrapper. Null means not yet fetched or cleared by ClearCache,
                /// not that the entry is absent, so read it through EntryVertices.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected AtomicArrayElement<double> mEntryVertices;
                /// <summary>
                /// Cached LE wrapper. Validate sets its ValidationContext directly, which works
                /// because EntryLE returns this same field whenever it returns a list.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected AtomicArrayElement<string> mEntryLE;
                /// <summary>
                /// Cached border style dictionary, filled on the first EntryBS read.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected BorderStyleElement mEntryBS;
                /// <summary>
                /// Cached IC wrapper; Validate checks its items one by one against the 0..1 range.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected AtomicArrayElement<double> mEntryIC;
                /// <summary>
                /// Cached BE entry, typed only as Element, so its checks come from whatever
                /// Validate that element carries.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected Element mEntryBE;
                /// <summary>
                /// Cached measure dictionary, created through
                /// ElementFactories.MeasureElementFactory.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected MeasureElement mEntryMeasure;
                /// <summary>
                /// Cached Path array; its items are produced by ElementFactories.AutodetectFactory
                /// rather than as one fixed element type.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                protected ArrayElement<Element> mEntryPath;
                public PolylineAnnotationElement()
                    : base()
                {
                        // Sets the default that the other constructors start from: the Atom and
                        // IndirectObject constructors keep it, and the relation constructor may
                        // override it.
                        Indirect = true;
                }
                public PolylineAnnotationElement(Atom atom, IndirectObject host)
                        : this()
                {
                        // When Assign returns false, construction fails with ArgumentException
                        // instead of handing back an element bound to nothing.
                        if (!Assign(atom,host))
                        {
                                throw new ArgumentException("Invalid data");
                        }
                }
                public PolylineAnnotationElement(IndirectObject obj)
                        : this()
                {
                        // Same rule as the Atom constructor: a false Assign ends construction with
                        // ArgumentException.
                        if (!Assign(obj))
                        {
                                throw new ArgumentException("Invalid argument");
                        }
                }
                public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
                    : this()
                {
                        // Only Indirect and Direct change the flag; Default or any other option
                        // keeps the true set by the parameterless constructor.
                        if (options == CreationOptions.Indirect)
                        {
                                this.Indirect = true;
                        }
                        if (options == CreationOptions.Direct)
                        {
                                this.Indirect = false;
                        }
                        // Create runs after the flag is settled, so the new element is made in
                        // relation's host with the right setting. Only relation.Host is used, so a
                        // null relation throws NullReferenceException here.
                        Create(relation.Host);
                }
                public override object Clone()
                {
                        // Passes the current Indirect flag, so a copy of a direct element is also
                        // direct.
                        return Element.Clone<PolylineAnnotationElement>(this,Indirect);
                }
                internal override void GetRequiredEntries(List<string> entries)
                {
                        base.GetRequiredEntries(entries);
                        // Appended after the base entries with no de-duplication, so a name the
                        // base already lists would appear twice.
                        entries.AddRange(new string[] { "Subtype", "Vertices" });
                }
                public override PDFVersion GetEntryVersion(string entry)
                {
                        // The base answer wins whenever it is not None. Only names the base does
                        // not know reach the switch, and a name missing from the switch comes back
                        // as None.
                        PDFVersion v = base.GetEntryVersion(entry);
                        if (v != PDFVersion.None)
                        {
                                return v;
                        }
                        switch (entry)
                        {
                                case "Subtype":
                                case "Vertices":
                                        v = PDFVersion.PDF10;
                                        break;
                                case "LE":
                                        // Worked out from the current LE names rather than fixed,
                                        // with PDF10 as the second argument, so changing EntryLE
                                        // can change the version reported for LE.
                                        v = AnnotationElement.GetLineEndingVersion(EntryLE,PDFVersion.PDF10);
                                        break;
                                case "BS":
                                        v = PDFVersion.PDF10;
                                        break;
                                case "IC":
                                        v = PDFVersion.PDF14;
                                        break;
                                case "BE":
                                        v = PDFVersion.PDF10;
                                        break;
                                case "IT":
                                        v = PDFVersion.PDF16;
                                        break;
                                case "Measure":
                                        v = PDFVersion.PDF17;
                                        break;
                                case "Path":
                                        v = PDFVersion.PDF20;
                                        break;
                        }
                        return v;
                }
                public override void Validate(Validation validation)
                {
                        try
                        {
                                // A refused Start still leaves through the finally below, so
                                // Finish(this) is called and ValidationContext cleared even though
                                // nothing was checked.
                                if (!validation.Start(this))
                                {
                                        return;
                                }
                                base.Validate(validation);
                                // Assigned only after base.Validate returns; from here until the
                                // finally it refers to this validation.
                                ValidationContext = validation;
                                string s;
                                // Start names the entry being checked before any report about it;
                                // each entry below follows the same pattern.
                                validation.Start("Subtype");
                                s = EntrySubtype;
                                // A null Subtype is reported once as missing. The switch sends
                                // null to default, where the s!=null guard prevents a second
                                // report. Example: Subtype Polygon gives
                                // ReportIncorrectEntryValue("Polygon").
                                if (s==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                switch (s)
                                {
                                        case "PolyLine":
                                                break;
                                        default:
                                                if (s!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(s);
                                                }
                                                break;
                                }
                                validation.Start("Vertices");
                                // v is the same object as mEntryVertices, because the getter
                                // returns that field, so the wrapper can be used directly below.
                                IList<double> v = EntryVertices;
                                if (v==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                if (v!=null)
                                {
                                        int n = v.Count;
                                        try
                                        {
                                                // The wrapper holds this validation only while its
                                                // items are read. Each item is fetched with its
                                                // value discarded, so only the read itself matters.
                                                mEntryVertices.ValidationContext = ValidationContext;
                                                for (int i = 0; i < n; i++)
                                                {
                                                        _ = v[i];
                                                }
                                        }
                                        finally
                                        {
                                                // Cleared in finally so that a throw during a read
                                                // does not leave the wrapper holding the validation.
                                                mEntryVertices.ValidationContext = null;
                                        }
                                }
                                validation.Start("LE");
                                IList<string> le = EntryLE;
                                if (le!=null)
                                {
                                        int n = le.Count;
                                        // LE must have exactly two names. A wrong count is
                                        // reported, but the items are still checked. Example:
                                        // [/Circle] gives ReportIncorrectNumberOfEntries(2,1), and
                                        // then Circle is accepted.
                                        if (n!=2)
                                        {
                                                validation.ReportIncorrectNumberOfEntries(2,n);
                                        }
                                        try
                                        {
                                                mEntryLE.ValidationContext = ValidationContext;
                                                for (int i = 0; i < n; i++)
                                                {
                                                        string e2 = le[i];
                                                        // Any of these ten names passes whatever the
                                                        // document's PDF version, because version needs for
                                                        // endings are handled in GetEntryVersion. Other
                                                        // names are reported by value, and null items are
                                                        // skipped.
                                                        switch (e2)
                                                        {
                                                                case "Square":
                                                                case "Circle":
                                                                case "Diamond":
                                                                case "OpenArrow":
                                                                case "ClosedArrow":
                                                                case "None":
                                                                case "Butt":
                                                                case "ROpenArrow":
                                                                case "RClosedArrow":
                                                                case "Slash":
                                                                        break;
                                                                default:
                                                                        {
                                                                        if (e2!=null)
                                                                        {
                                                                        validation.ReportIncorrectEntryValue(e2);
                                                                        }
                                                                        break;
                                                                        }
                                                        }
                                                }
                                        }
                                        finally
                                        {
                                                mEntryLE.ValidationContext = null;
                                        }
                                }
                                validation.Start("BS");
                                BorderStyleElement bS = EntryBS;
                                if (bS!=null)
                                {
                                        // Checked as its own dictionary under the same validation;
                                        // an absent BS produces no report.
                                        bS.Validate(validation);
                                }
                                validation.Start("IC");
                                IList<double> iC = EntryIC;
                                if (iC!=null)
                                {
                                        int n = iC.Count;
                                        try
                                        {
                                                mEntryIC.ValidationContext = ValidationContext;
                                                for (int i = 0; i < n; i++)
                                                {
                                                        // Each component must lie in 0..1 inclusive, and
                                                        // anything outside is reported as text from
                                                        // double.ToString in the current culture. Example:
                                                        // [1 0.5 1.2] gives one report, for 1.2.
                                                        double d = iC[i];
                                                        if (d<0)
                                                        {
                                                        validation.ReportIncorrectEntryValue(d.ToString());
                                                        }
                                                        if (d>1)
                                                        {
                                                        validation.ReportIncorrectEntryValue(d.ToString());
                                                        }
                                                }
                                        }
                                        finally
                                        {
                                                mEntryIC.ValidationContext = null;
                                        }
                                }
                                validation.Start("BE");
                                Element bE = EntryBE;
                                if (bE!=null)
                                {
                                        // Whatever element BE resolved to does its own checking;
                                        // an absent BE is not reported.
                                        bE.Validate(validation);
                                }
                                validation.Start("IT");
                                string e = EntryIT;
                                // The three listed intents pass, any other name is reported, and
                                // null means IT is absent, so nothing is reported.
                                switch (e)
                                {
                                        case "PolyLineDimension":
                                        case "PolygonCloud":
                                        case "PolyLine":
                                                break;
                                        default:
                                                if (e!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(e);
                                                }
                                                break;
                                }
                                validation.Start("Measure");
                                MeasureElement measure = EntryMeasure;
                                if (measure!=null)
                                {
                                        // The measure dictionary validates itself under the same
                                        // validation.
                                        measure.Validate(validation);
                                }
                                validation.Start("Path");
                                ArrayElement<Element> path = EntryPath;
                                if (path!=null)
                                {
                                        // Each non-null Path item is validated on its own, and
                                        // null items are skipped without a report. The array
                                        // wrapper holds the context only during the loop.
                                        int n = path.Count;
                                        try
                                        {
                                                mEntryPath.ValidationContext = ValidationContext;
                                                for (int i = 0; i < n; i++)
                                                {
                                                        Element p = path[i];
                                                        if (p!=null)
                                                        {
                                                                p.Validate(validation);
                                                        }
                                                }
                                        }
                                        finally
                                        {
                                                mEntryPath.ValidationContext = null;
                                        }
                                }
                        }
                        catch (Exception x)
                        {
                                // An exception from any check above is reported against this
                                // element instead of propagating. Entries after the one that threw
                                // are not checked in this pass.
                                validation.ReportException(this,x);
                        }
                        finally
                        {
                                // Runs on every way out, including the early return. It clears the
                                // context, then calls Finish(this) to pair with the Start(this) at
                                // the top.
                                ValidationContext = null;
                                validation.Finish(this);
                        }
                }
                /// <summary>
                /// (Required) An array of numbers representing the alternating horizontal and vertical coordinates, respectively, of each vertex in default user space. 
                ///     
                ///     Array
                /// </summary>
                public IList<double> EntryVertices
                {
                        get
                        {
                                // Fetched on first read and cached. Later reads return the cached
                                // wrapper until ClearCache runs or the setter replaces it. If the
                                // fetch gives null, the field stays null and the next read asks
                                // again.
                                if (mEntryVertices==null)
                                {
                                mEntryVertices = GetAtomicArrayElement<double>("Vertices", false, AtomicTypes.Numbers);
                                }
                                return mEntryVertices;
                        }
                        set
                        {
                                // The current wrapper goes to SetAtomicArrayElement, and the
                                // returned wrapper is kept, so the cache follows the stored entry.
                                mEntryVertices = SetAtomicArrayElement<double>("Vertices", AtomicTypes.Numbers, mEntryVertices, value);
                        }
                }
                /// <summary>
                /// (Optional) An array of two names specifying the line ending styles that is used in drawing the line. The first and second elements of the array shall specify the line ending styles for the endpoints defined, respectively, by the first and last pairs of coordinates, (x1, y1) and (xn, yn), in the Vertices array. The line ending styles are as shown below. The Square, Circle, Diamond, ROpenArrow, and RClosedArrow line endings shall be available only in PDF 1.6 and later. The Slash line ending shall be available only in PDF 1.6 and later, and shall not be used for PolyLine annotations. Default value: [ /None /None].
                ///     
                ///     Array
                /// </summary>
                public IList<string> EntryLE
                {
                        get
                        {
                                // Same lazy pattern as EntryVertices, with the items typed as
                                // names.
                                if (mEntryLE==null)
                                {
                                mEntryLE = GetAtomicArrayElement<string>("LE", false, AtomicTypes.Names);
                                }
                                return mEntryLE;
                        }
                        set
                        {
                                // Keeps the wrapper returned for the newly stored LE array.
                                mEntryLE = SetAtomicArrayElement<string>("LE", AtomicTypes.Names, mEntryLE, value);
                        }
                }
                /// <summary>
                /// (Optional; PDF 1.6) A border style dictionary specifying the width and dash pattern for the line.
                /// This entry shall be ignored if the MK entry is present.
                ///     
                ///     BorderStyle
                /// </summary>
                public BorderStyleElement EntryBS
                {
                        get
                        {
                                // Lazily fetched with no factory, as a BorderStyleElement.
                                if (mEntryBS==null)
                                {
                                mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
                                }
                                return mEntryBS;
                        }
                        set
                        {
                                // The field takes whatever SetElement returns for the new value.
                                mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value);
                        }
                }
                /// <summary>
                /// (Optional; PDF 1.6) An array of numbers in the range 0.0 to 1.0 specifying the interior color that is used to fill the annotationâ€™s line endings. The number of array elements determines the colour space in which the colour shall be defined: 0 - No colour; transparent, 1 - DeviceGray, 3 - DeviceRGB, 4 - DeviceCMYK. Default value: empty array (transparent).
                ///     
                ///     Array
                /// </summary>
                public IList<double> EntryIC
                {
                        get
                        {
                                // Same lazy pattern as EntryVertices, for the interior colour
                                // numbers.
                                if (mEntryIC==null)
                                {
                                mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
                                }
                                return mEntryIC;
                        }
                        set
                        {
                                // Keeps the wrapper returned for the new IC array.
                                mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);
                        }
                }
                /// <summary>
                /// (Optional) A border effect dictionary used in conjunction with the border style dictionary specified by the BS entry.
                /// This entry shall be ignored if the MK entry is present but BS is not.
                ///     
                ///     Object
                /// </summary>
                public Element EntryBE
                {
                        get
                        {
                                // Lazily fetched as a plain Element with no factory.
                                if (mEntryBE==null)
                                {
                                mEntryBE = GetElement<Element>("BE", false, null);
                                }
                                return mEntryBE;
                        }
                        set
                        {
                                // Caches whatever SetElement returns for the new BE value.
                                mEntryBE = SetElement<Element>("BE", false, null, value);
                        }
                }
                /// <summary>
                /// (Optional; PDF 1.6) A name describing the intent of the polyline annotation.
                /// Valid values are: 
                /// PolyLineDimension, used for line dimensioning,
                /// PolygonCloud, used for area dimensioning,
                /// PolyLine, shall be treated as if no IT key were present. 
                ///     
                ///     Name
                /// </summary>
                public override string EntryIT
                {
                        get
                        {
                                // Not cached: every read and write goes straight to the
                                // dictionary, so ClearCache has nothing to reset for IT. Being an
                                // override, it is also what base-class code gets when it reads
                                // EntryIT.
                                return GetName("IT");
                        }
                        set
                        {
                                SetName("IT", value);
                        }
                }
                /// <summary>
                /// (Optional; deprecated in PDF 2.0; PDF 1.7) A measure dictionary that shall specify the scale and units that apply to the annotation.
                ///     
                ///     Object
                /// </summary>
                public MeasureElement EntryMeasure
                {
                        get
                        {
                                if (mEntryMeasure==null)
                                {
                                // Built through MeasureElementFactory on first read and cached.
                                mEntryMeasure = (MeasureElement)GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                                }
                                return mEntryMeasure;
                        }
                        set
                        {
                                // Goes through the non-generic SetElement with the same factory
                                // and casts the result back, keeping the cache typed as
                                // MeasureElement.
                                mEntryMeasure = (MeasureElement)SetElement("Measure", false, ElementFactories.MeasureElementFactory, value);
                        }
                }
                /// <summary>
                /// (Optional; PDF 2.0) An array of (n * 2) + 2 arrays, each containing alternating horizontal and vertical coordinates (in default user space) for every vertex of a sausage-shaped outline of line width n, stroking the path defined by the Vertices array (the array forming the subpaths of the outline are not polylines). The first of the (n * 2) + 2 arrays specifies an entire closed line sausage around the entire path. The next (n - 1) closed line sausages around the chain of segments AB, BC, CD, ..., are specified by n arrays of 4 pairs of points. From those we find the n open line sausages around each segment in turn with two more arrays, the length of the sausage endcap one end, then the length of the endcap the other. 
                ///     
                ///     Array
                /// </summary>
                public ArrayElement<Element> EntryPath
                {
                        get
                        {
                                if (mEntryPath==null)
                                {
                                // Lazily built with AutodetectFactory for its items, then cached.
                                mEntryPath = GetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory);
                                }
                                return mEntryPath;
                        }
                        set
                        {
                                // Stores the new array through the same factory and caches the
                                // returned wrapper.
                                mEntryPath = SetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory, value);
                        }
                }
                public override void ClearCache()
                {
                        // Clears the base cache first, then nulls every field of this class so the
                        // next getter reads from the dictionary again. A cached entry added later
                        // needs its own line here.
                        base.ClearCache();
mEntryVertices=null;
mEntryLE=null;
mEntryBS=null;
mEntryIC=null;
mEntryBE=null;
mEntryMeasure=null;
mEntryPath=null;
                }
        }
}
