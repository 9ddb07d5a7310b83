namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using WebAlvetor.ABCpdf11.Operations;

    //PolylineAnnotationElement
    /// <summary>
    /// A class representing Polyline Annotation Dictionary.
    /// </summary>
    /// <seealso cref="PDF32000Spec.ChildReference">PDF 32000:2008 Dictionary Reference - 8.4.5 Polyline Annotations</seealso>
    ///<div class="endexpansion"></div>
    public class PolylineAnnotationElement : MarkupAnnotationElement
    {
        /// <exclude/>
        #region Protected Properties
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryVertices = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLE = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPath = null;
        #endregion
        #region Constructors and Shared Initializer
        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public PolylineAnnotationElement()
        {
            // New instances default to indirect. The relation constructor can override this.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing Atom and Host.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="atom"/> or <paramref name="host"/> is invalid.</exception>
        public PolylineAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Assign reports failure as false, and that is turned into ArgumentException here, so
            // no half-assigned instance is returned.
            if (!Assign(atom, host))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing indirect object.
        /// </summary>
        /// <param name="obj">An <see cref="IndirectObject">IndirectObject</see>.</param>
        /// <exception cref="ArgumentException"><paramref name="obj"/> is null or invalid.</exception>
        public PolylineAnnotationElement(IndirectObject obj) : this()
        {
            // A null or unusable object makes Assign return false and the constructor throw.
            if (!Assign(obj))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from <paramref name="relation"/>.
        /// Element creation options can influence whether the result is Direct or Indirect,
        /// but are subject to internal rules regarding indirect parts.
        /// </summary>
        /// <param name="relation">An <see cref="Element">Element</see> from which this comes.</param>
        /// <param name="options">Options indicating preferences of the result.</param>
        public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change the default; any other option
            // keeps the indirect default from this().
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // relation must not be null, since its Host is read here; the new dictionary is
            // created in that host.
            Create(relation.Host);
        }
        #endregion
        #region Public Overrides - (Element)
        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public override object Clone()
        {
            // The copy keeps this instance's direct or indirect state.
            return Clone<PolylineAnnotationElement>(this, Indirect);
        }
        /// <exclude/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype and Vertices are added to whatever the base already requires; duplicates are
            // not filtered.
            entries.AddRange(new string[] { "Subtype", "Vertices" });
        }
        #endregion
        #region Public Overrides - (PDFObjectElement)
        /// <summary>
        /// Retrieves the PDF version in which this element or property value was introduced.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Returns the <see cref="PDFVersion"/> in which this element or property value was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base types are answered by the base, so those cases here only
            // take effect for names the base reports as Unknown.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown)
                return v;
            switch (entry)
            {
                case "Subtype": return PDFVersion.PDF10;
                case "Vertices": return PDFVersion.PDF10;
                case "LE": return PDFVersion.PDF10;
                case "BS": return PDFVersion.PDF10;
                case "IC": return PDFVersion.PDF14;
                case "BE": return PDFVersion.PDF10;
                case "IT": return PDFVersion.PDF16;
                case "Measure": return PDFVersion.PDF17;
                case "Path": return PDFVersion.PDF20;
                default: return PDFVersion.Unknown;
            }
        }
        #endregion
        #region Public Overrides - (FileElement)
        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <param name="validation">Validation cache.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be checked in this run, so a
                // repeated reference is not validated twice. Finish in the finally still runs on
                // that early return.
                if (!validation.Start(this))
                    return;
                // The base checks run before ValidationContext is set here, so they do not run
                // under this element's context.
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Subtype");
                string en; en = EntrySubtype;
                if (en == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing Subtype is reported once as missing, not also as a wrong value; any
                // other non-null name is reported as wrong.
                if (en != "PolyLine" && en != null) validation.ReportIncorrectEntryValue(en);

                validation.Start("Vertices");
                IList<double> rv; rv = EntryVertices;
                if (rv == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (rv != null)
                {
                    int n = rv.Count;
                    try
                    {
                        // Each item is read while the array's ValidationContext points at this
                        // run, so anything the array reports while converting an item is filed
                        // here. The finally clears it, so a throw partway through the loop does
                        // not leave the array tied to a finished run.
                        mEntryVertices.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            // The value is read only for that effect; Vertices items have no range
                            // rule here.
                            double _ = rv[i];
                        }
                    }
                    finally { mEntryVertices.ValidationContext = null; }
                }
                validation.Start("LE");
                IList<string> ea; ea = EntryLE;
                if (ea != null)
                {
                    int n = ea.Count;
                    // A wrong item count is reported, but every item present is still checked, so
                    // one array can produce both a count report and value reports.
                    if (n != 2)
                        validation.ReportIncorrectNumberOfEntries(2, n);
                    try
                    {
                        mEntryLE.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            string k; k = ea[i];
                            // The name is dispatched on its length and then its first letter, so
                            // each name is compared in full at most once. A name that matches any
                            // allowed value skips the report through continue; a name that falls
                            // out of the switch is reported. A null item is neither matched nor
                            // reported.
                            if (k != null) switch (k.Length)
                            {
                                case 6:
                                    switch (k[0]) { case 'C': if (k == "Circle") continue; break; case 'S': if (k == "Square") continue; break; }
                                    break;
                                case 4:
                                    switch (k[0]) { case 'B': if (k == "Butt") continue; break; case 'N': if (k == "None") continue; break; }
                                    break;
                                case 7: if (k == "Diamond") continue; break;
                                case 9: if (k == "OpenArrow") continue; break;
                                case 11: if (k == "ClosedArrow") continue; break;
                                case 10: if (k == "ROpenArrow") continue; break;
                                case 12: if (k == "RClosedArrow") continue; break;
                                case 5:
                                    switch (k[0]) { case 'S': if (k == "Slash") continue; break; }
                                    break;
                            }
                            if (k != null) validation.ReportIncorrectEntryValue(k);
                        }
                    }
                    finally { mEntryLE.ValidationContext = null; }
                }
                validation.Start("BS");
                BorderStyleElement ee; ee = EntryBS;
                if (ee != null)
                    ee.Validate(validation);

                validation.Start("IC");
                IList<double> mk; mk = EntryIC;
                if (mk != null)
                {
                    int n = mk.Count;
                    try
                    {
                        mEntryIC.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            double v = mk[i];
                            // Each component must lie in 0 to 1 inclusive. A value such as 1.5 or
                            // -0.2 is reported, and checking goes on with the next component.
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    }
                    finally { mEntryIC.ValidationContext = null; }
                }
                validation.Start("BE");
                Element mg; mg = EntryBE;
                if (mg != null)
                    mg.Validate(validation);

                validation.Start("IT");
                string em; em = EntryIT;
                // IT is a name with no required presence; only a non-null value outside these
                // three is reported.
                if (em != "PolyLineDimension" && em != "PolygonCloud" && em != "PolygonDimension" && em != null) validation.ReportIncorrectEntryValue(em);

                validation.Start("Measure");
                MeasureElement mw; mw = EntryMeasure;
                if (mw != null)
                    mw.Validate(validation);

                validation.Start("Path");
                ArrayElement<Element> ky; ky = EntryPath;
                // Path items are validated one by one under the same validation, so an item that
                // was already checked in this run is skipped by its own Start.
                if (ky != null)
                {
                    int n = ky.Count;
                    try
                    {
                        mEntryPath.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < n; i++)
                        {
                            Element c; c = ky[i];
                            if (c != null)
                                c.Validate(validation);
                        }
                    }
                    finally { mEntryPath.ValidationContext = null; }
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                // Clearing the context and calling Finish in the finally keeps Start and Finish
                // paired on every path, including the early return and a throw.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Public Properties - Key Object
        /// <exclude/>
        public IList<double> EntryVertices
        {
            get
            {
                // The wrapper is built on first read and cached. A missing entry leaves the field
                // null, so the lookup is repeated on each read until the entry exists.
                if (mEntryVertices == null)
                    mEntryVertices = GetAtomicArrayElement<double>("Vertices", false, AtomicTypes.Numbers);
                return mEntryVertices;
            }
            // The setter stores the returned wrapper, so a later read does not rebuild it.
            set { mEntryVertices = SetAtomicArrayElement("Vertices", AtomicTypes.Numbers, mEntryVertices, value); }
        }
        /// <exclude/>
        public IList<string> EntryLE
        {
            get
            {
                if (mEntryLE == null)
                    mEntryLE = GetAtomicArrayElement<string>("LE", false, AtomicTypes.Names);
                return mEntryLE;
            }
            set { mEntryLE = SetAtomicArrayElement("LE", AtomicTypes.Names, mEntryLE, value); }
        }
        /// <exclude/>
        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                    mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
                return mEntryBS;
            }
            set { mEntryBS = SetElement("BS", false, null, value); }
        }
        /// <exclude/>
        public IList<double> EntryIC
        {
            get
            {
                if (mEntryIC == null)
                    mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
                return mEntryIC;
            }
            set { mEntryIC = SetAtomicArrayElement("IC", AtomicTypes.Numbers, mEntryIC, value); }
        }
        /// <exclude/>
        public Element EntryBE
        {
            get
            {
                // BE is read as a plain Element, so validation runs only the generic element
                // checks on it.
                if (mEntryBE == null)
                    mEntryBE = GetElement<Element>("BE"
                        , false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement("BE", false, null, value); }
        }
        /// <exclude/>
        public string EntryIT
        {
            // IT and other plain values are not cached; each read goes back to the dictionary.
            get { return GetName("IT"); }
            set { SetName("IT", value); }
        }
        /// <exclude/>
        public MeasureElement EntryMeasure
        {
            get
            {
                if (mEntryMeasure == null)
                    mEntryMeasure = GetElement<MeasureElement>("Measure"
                        , false, ElementFactories.MeasureElementFactory);
                return mEntryMeasure;
            }
            set { mEntryMeasure = SetElement("Measure", false, ElementFactories.MeasureElementFactory, value); }
        }
        /// <exclude/>
        public ArrayElement<Element> EntryPath
        {
            get
            {
                if (mEntryPath == null)
                    mEntryPath = GetArrayElement<Element>("Path"
                        , false, false, false, ElementFactories.AutodetectFactory);
                return mEntryPath;
            }
            set { mEntryPath = SetArrayElement("Path"
                        , false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        #endregion
        #region Protected Overrides - (FileElement)
        /// <exclude/>
        public override void ClearCache()
        {
            // Every cached wrapper is dropped after the base clears, so the next read rebuilds
            // each one from the dictionary. A new cached entry must be added here too, or it will
            // outlive a reload.
            base.ClearCache();
            mEntryVertices = null;
            mEntryLE = null;
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryMeasure = null;
            mEntryPath = null;
        }
        #endregion
    }

    //PopUpAnnotationElement
    /// <summary>
    /// A class representing Pop-up Annotation Dictionary.
    /// </summary>
    /// <seealso cref="PDF32000Spec.ChildReference">PDF 32000:2008 Dictionary Reference - 12.5.6.14 Pop-Up Annotations</seealso>
    ///<div class="endexpansion"></div>
    public class PopUpAnnotationElement : AnnotationElement
    {
        /// <exclude/>
        #region Protected Properties
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AnnotationElement mEntryParent = null;
        #endregion
        #region Constructors and Shared Initializer
        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public PopUpAnnotationElement()
        {
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing Atom and Host.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="atom"/> or <paramref name="host"/> is invalid.</exception>
        public PopUpAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing indirect object.
        /// </summary>
        /// <param name="obj">An <see cref="IndirectObject">IndirectObject</see>.</param>
        /// <exception cref="ArgumentException"><paramref name="obj"/> is null or invalid.</exception>
        public PopUpAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from <paramref name="relation"/>.
        /// Element creation options can influence whether the result is Direct or Indirect,
        /// but are subject to internal rules regarding indirect parts.
        /// </summary>
        /// <param name="relation">An <see cref="Element">Element</see> from which this comes.</param>
        /// <param name="options">Options indicating preferences of the result.</param>
        public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Public Overrides - (Element)
        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public override object Clone()
        {
            return Clone<PopUpAnnotationElement>(this, Indirect);
        }
        /// <exclude/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only Subtype is added; Parent and Open are optional.
            entries.AddRange(new string[] { "Subtype" });
        }
        #endregion
        #region Public Overrides - (PDFObjectElement)
        /// <summary>
        /// Retrieves the PDF version in which this element or property value was introduced.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Returns the <see cref="PDFVersion"/> in which this element or property value was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown)
                return v;
            switch (entry)
            {
                case "Subtype": return PDFVersion.PDF10;
                case "Parent": return PDFVersion.PDF10;
                case "Open": return PDFVersion.PDF10;
                default: return PDFVersion.Unknown;
            }
        }
        #endregion
        #region Public Overrides - (KeyedElement)
        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <param name="validation">Validation cache.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Subtype");
                string en; en = EntrySubtype;
                if (en == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The required Subtype name for this type is Popup.
                if (en != "Popup" && en != null) validation.ReportIncorrectEntryValue(en);

                validation.Start("Parent");
                AnnotationElement ee; ee = EntryParent;
                if (ee != null)
                {
                    // Parent is created as indirect by its getter. A parent held directly in the
                    // dictionary, with no Ref, is reported, but it is still validated.
                    if (ee.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
                    ee.Validate(validation);
                }
                validation.Start("Open");
                // Open is only read, so a value of the wrong kind can surface through the
                // exception handler.
                bool? ec; ec = EntryOpen;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Public Properties - Key Object
        /// <exclude/>
        public AnnotationElement EntryParent
        {
            get
            {
                if (mEntryParent == null)
                    mEntryParent = GetElement<AnnotationElement>("Parent"
                        , true, ElementFactories.AutodetectFactory);
                return mEntryParent;
            }
            set { mEntryParent = SetElement("Parent"
                        , true, ElementFactories.AutodetectFactory, value); }
        }
        /// <exclude/>
        public bool? EntryOpen
        {
            get { return GetBool("Open"); }
            set { SetBool("Open", value); }
        }
        #endregion
        #region Protected Overrides - (FileElement)
        /// <exclude/>
        public override void ClearCache()
        {
            base.ClearCache();
            // Parent is the only wrapper this type caches.
            mEntryParent = null;
        }
        #endregion
    }

    //PostScriptXObjectElement
    /// <summary>
    /// A class representing PostScript XObject Dictionary.
    /// </summary>
    /// <seealso cref="PDF32000Spec.ChildReference">PDF 32000:2008 Dictionary Reference - 8.8.2 PostScript XObjects</seealso>
    ///<div class="endexpansion"></div>
    public class PostScriptXObjectElement : XObjectElement
    {
        /// <exclude/>
        #region Protected Properties
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryLevel1 = null;
        #endregion
        #region Constructors and Shared Initializer
        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public PostScriptXObjectElement()
        {
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing Atom and Host.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="atom"/> or <paramref name="host"/> is invalid.</exception>
        public PostScriptXObjectElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing indirect object.
        /// </summary>
        /// <param name="obj">An <see cref="IndirectObject">IndirectObject</see>.</param>
        /// <exception cref="ArgumentException"><paramref name="obj"/> is null or invalid.</exception>
        public PostScriptXObjectElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from <paramref name="relation"/>.
        /// Element creation options can influence whether the result is Direct or Indirect,
        /// but are subject to internal rules regarding indirect parts.
        /// </summary>
        /// <param name="relation">An <see cref="Element">Element</see> from which this comes.</param>
        /// <param name="options">Options indicating preferences of the result.</param>
        public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Public Overrides - (Element)
        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public override object Clone()
        {
            return Clone<PostScriptXObjectElement>(this, Indirect);
        }
        /// <exclude/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype" });
        }
        #endregion
        #region Public Overrides - (PDFObjectElement)
        /// <summary>
        /// Retrieves the PDF version in which this element or property value was introduced.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Returns the <see cref="PDFVersion"/> in which this element or property value was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown)
                return v;
            switch (entry)
            {
                // These cases assign rather than return, so they still reach the flag step below.
                case "Subtype": v = PDFVersion.PDF10; break;
                case "Level1": v = PDFVersion.PDF10; break;
            }
            // The base result is checked first, so entries it knows keep its version without these
            // flags. Every other entry, known here or not, is returned with the obsolescent and
            // deprecated flags OR-ed in, so a caller testing for Unknown must mask those flags off
            // first.
            return v | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
        }
        #endregion
        #region Public Overrides - (FileElement)
        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <param name="validation">Validation cache.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Subtype");
                string en; en = EntrySubtype;
                if (en == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The required Subtype name for this type is PS.
                if (en != "PS" && en != null) validation.ReportIncorrectEntryValue(en);

                validation.Start("Level1");
                StreamElement ee; ee = EntryLevel1;
                if (ee != null)
                {
                    // Level1 follows the same rule as Parent: a direct stream is reported, then
                    // validated anyway.
                    if (ee.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
                    ee.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Public Properties - Key Object
        /// <exclude/>
        public string EntrySubtype
        {
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }
        /// <exclude/>
        public StreamElement EntryLevel1
        {
            get
            {
                if (mEntryLevel1 == null)
                    mEntryLevel1 = GetElement<StreamElement>("Level1"
                        , true, null);
                return mEntryLevel1;
            }
            set { mEntryLevel1 = SetElement("Level1"
                        , true, null, value); }
        }
        #endregion
        #region Protected Overrides - (FileElement)
        /// <exclude/>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryLevel1 = null;
        }
        #endregion
    }

    //PrintersMarkAnnotationElement
    /// <summary>
    /// A class representing Printers Mark Annotation Dictionary.
    /// </summary>
    /// <seealso cref="PDF32000Spec.ChildReference">PDF 32000:2008 Dictionary Reference - 14.11.3.2 Printers Mark Annotations</seealso>
    ///<div class="endexpansion"></div>
    public class PrintersMarkAnnotationElement : AnnotationElement
    {
        #region Constructors and Shared Initializer
        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public PrintersMarkAnnotationElement()
        {
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing Atom and Host.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="atom"/> or <paramref name="host"/> is invalid.</exception>
        public PrintersMarkAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing indirect object.
        /// </summary>
        /// <param name="obj">An <see cref="IndirectObject">IndirectObject</see>.</param>
        /// <exception cref="ArgumentException"><paramref name="obj"/> is null or invalid.</exception>
        public PrintersMarkAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from <paramref name="relation"/>.
        /// Element creation options can influence whether the result is Direct or Indirect,
        /// but are subject to internal rules regarding indirect parts.
        /// </summary>
        /// <param name="relation">An <see cref="Element">Element</see> from which this comes.</param>
        /// <param name="options">Options indicating preferences of the result.</param>
        public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Public Overrides - (Element)
        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public override object Clone()
        {
            return Clone<PrintersMarkAnnotationElement>(this, Indirect);
        }
        /// <exclude/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype" });
        }
        #endregion
        #region Public Overrides - (PDFObjectElement)
        /// <summary>
        /// Retrieves the PDF version in which this element or property value was introduced.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Returns the <see cref="PDFVersion"/> in which this element or property value was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown)
                return v;
            switch (entry)
            {
                case "Subtype": return PDFVersion.PDF10;
                case "MN": return PDFVersion.PDF10;
                default: return PDFVersion.Unknown;
            }
        }
        #endregion
        #region Public Overrides - (FileElement)
        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <param name="validation">Validation cache.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Subtype");
                string en; en = EntrySubtype;
                if (en == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The required Subtype name for this type is PrinterMark.
                if (en != "PrinterMark" && en != null) validation.ReportIncorrectEntryValue(en);

                validation.Start("MN");
                // MN is only read here; there is no list of allowed values for it.
                string ea; ea = EntryMN;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Public Properties - Key Object
        /// <exclude/>
        public string EntryMN
        {
            get { return GetName("MN"); }
            set { SetName("MN", value); }
        }
        #endregion
        #region Protected Overrides - (FileElement)
        /// <exclude/>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }

    //ProjectedCoordinateSystemElement
    /// <summary>
    /// A class representing Projected Coordinate System Dictionary.
    /// </summary>
    /// <seealso cref="PDF32000Spec.ChildReference">PDF 32000:2008 Dictionary Reference - 8.10.2.3 Projections</seealso>
    ///<div class="endexpansion"></div>
    public class ProjectedCoordinateSystemElement : Element
    {
        #region Constructors and Shared Initializer
        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public ProjectedCoordinateSystemElement()
        {
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing Atom and Host.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="atom"/> or <paramref name="host"/> is invalid.</exception>
        public ProjectedCoordinateSystemElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing indirect object.
        /// </summary>
        /// <param name="obj">An <see cref="IndirectObject">IndirectObject</see>.</param>
        /// <exception cref="ArgumentException"><paramref name="obj"/> is null or invalid.</exception>
        public ProjectedCoordinateSystemElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from <paramref name="relation"/>.
        /// Element creation options can influence whether the result is Direct or Indirect,
        /// but are subject to internal rules regarding indirect parts.
        /// </summary>
        /// <param name="relation">An <see cref="Element">Element</see> from which this comes.</param>
        /// <param name="options">Options indicating preferences of the result.</param>
        public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // This type does not set Indirect in its default constructor, so with other options it
            // keeps whatever default the base gives.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Public Overrides - (Element)
        /// <summary>
        /// Assigns an existing Atom and Host to this instance.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <returns>True if the assignment succeeded and the atom is a dictionary.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment must succeed and the atom must be a dictionary. Any other atom
            // makes the constructors that call Assign throw ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public override object Clone()
        {
            return Clone<ProjectedCoordinateSystemElement>(this, Indirect);
        }
        /// <exclude/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Type" });
        }
        #endregion
        #region Public Overrides - (PDFObjectElement)
        /// <summary>
        /// Retrieves the PDF version in which this element or property value was introduced.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Returns the <see cref="PDFVersion"/> in which this element or property value was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown)
                return v;
            switch (entry)
            {
                // All three entries date from the same extension level, not from a base version.
                case "Type": return PDFVersion.PDF17Extension3;
                case "EPSG": return PDFVersion.PDF17Extension3;
                case "WKT": return PDFVersion.PDF17Extension3;
                default: return PDFVersion.Unknown;
            }
        }
        #endregion
        #region Public Overrides - (FileElement)
        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <param name="validation">Validation cache.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Type");
                string en; en = EntryType;
                if (en == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Type is required and must be the name ProjCS; a missing entry gets only the
                // missing report.
                if (en != "ProjCS" && en != null) validation.ReportIncorrectEntryValue(en);

                validation.Start("EPSG");
                // EPSG and WKT are read under their own Start so a failure to read either is filed
                // against that entry. No value rule applies to them here.
                int? ea; ea = EntryEPSG;

                validation.Start("WKT");
                string mk; mk = EntryWKT;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Public Properties - Key Object
        /// <exclude/>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <exclude/>
        public int? EntryEPSG
        {
            // EPSG is read as a nullable integer, so null means the entry is absent.
            get { return GetNum("EPSG"); }
            set { SetNum("EPSG", value); }
        }
        /// <exclude/>
        public string EntryWKT
        {
            // WKT is read as a string, not as a name.
            get { return GetString("WKT"); }
            set { SetString("WKT", value); }
        }
        #endregion
        #region Protected Overrides - (FileElement)
        /// <exclude/>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }

    //ProjectionAnnotationElement
    /// <summary>
    /// A class representing Projection Annotation Dictionary.
    /// </summary>
    /// <seealso cref="PDF32000Spec.ChildReference">PDF 32000:2008 Dictionary Reference - 12.5.6.20 Projection Annotations</seealso>
    ///<div class="endexpansion"></div>
    public class ProjectionAnnotationElement : MarkupAnnotationElement
    {
        #region Constructors and Shared Initializer
        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public ProjectionAnnotationElement()
        {
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing Atom and Host.
        /// </summary>
        /// <param name="atom">An <see cref="Atom">Atom</see> located in <paramref name="host"/>.</param>
        /// <param name="host">An <see cref="IndirectObject">IndirectObject</see> representing the host of <paramref name="atom"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="atom"/> or <paramref name="host"/> is invalid.</exception>
        public ProjectionAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from an existing indirect object.
        /// </summary>
        /// <param name="obj">An <see cref="IndirectObject">IndirectObject</see>.</param>
        /// <exception cref="ArgumentException"><paramref name="obj"/> is null or invalid.</exception>
        public ProjectionAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ABCpdfNET6.Strings.GetString(ABCpdfNET6.Strings.SID.ErrorParameterValue));
        }
        /// <summary>
        /// Initializes a new instance of this type from <paramref name="relation"/>.
        /// Element creation options can influence whether the result is Direct or Indirect,
        /// but are subject to internal rules regarding indirect parts.
        /// </summary>
        /// <param name="relation">An <see cref="Element">Element</see> from which this comes.</param>
        /// <param name="options">Options indicating preferences of the result.</param>
        public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Public Overrides - (Element)
        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public override object Clone()
        {
            return Clone<ProjectionAnnotationElement>(this, Indirect);
        }
        /// <exclude/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype" });
        }
        #endregion
        #region Public Overrides - (PDFObjectElement)
        /// <summary>
        /// Retrieves the PDF version in which this element or property value was introduced.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Returns the <see cref="PDFVersion"/> in which this element or property value was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown)
                return v;
            switch (entry)
            {
                // Subtype dates from the extension level, while IT reports the earlier version at
                // which IT itself was introduced.
                case "Subtype": return PDFVersion.PDF17Extension3;
                case "IT": return PDFVersion.PDF16;
                default: return PDFVersion.Unknown;
            }
        }
        #endregion
        #region Public Overrides - (FileElement)
        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <param name="validation">Validation cache.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Subtype");
                string en; en = EntrySubtype;
                if (en == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The required Subtype name for this type is Projection.
                if (en != "Projection" && en != null) validation.ReportIncorrectEntryValue(en);

                validation.Start("IT");
                // IT is only read here; no value rule is applied.
                string ea; ea = EntryIT;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Public Properties - Key Object
        /// <exclude/>
        public string EntryIT
        {
            get { return GetName("IT"); }
            set { SetName("IT", value); }
        }
        #endregion
        #region Protected Overrides - (FileElement)
        /// <exclude/>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
