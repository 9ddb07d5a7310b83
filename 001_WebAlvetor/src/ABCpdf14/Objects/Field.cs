using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A field in a PDF form.
    /// </summary>
    [Category("Component")] //@
    [Description("A field in a PDF form.")] //@
    [ComDefaultInterface(typeof(Internal.IField))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1CB92EF1-A0DC-4D32-A722-4F0927960734")]
    [ComVisible(true)]
    [ProgId("ABCpdf14.XField")]
    public partial class Field : IndirectObject, Internal.IField, IEquatable<Field>
    {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Fields mFields;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal string[] mOptions;

        internal Field(Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        Internal.IComFactory Internal.IField.ComFactory => Internal.ComFactory.Instance;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        string Internal.IField.Type => FieldType.ToString();

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        object Internal.IField.Options => Internal.Utilities.ToObjectArray(Options);

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        int Internal.IField.Page => PageID;

        /// <summary>
        /// Every signing member of the COM interface throws this COMException, so late-bound
        /// callers get a COM error that names the member.
        /// </summary>
        internal Exception NewSigMethodNotSupportedException(string name) => new COMException(am.bkj(1512677223) + name, -2147352570);
        internal Exception NewSigPropertyNotSupportedException(string name) => new COMException(am.bkj(1512677163) + name, -2147352570);

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        int Internal.IField.ValidationPolicy
        {
            get { throw NewSigPropertyNotSupportedException(am.bkj(1512677149)); }
            set { throw NewSigPropertyNotSupportedException(am.bkj(1512677149)); }
        }

        object Internal.IField.GetCertificates() => throw NewSigMethodNotSupportedException(am.bkj(1512676580));

        void Internal.IField.Sign(object pathOrData, string password) => throw NewSigMethodNotSupportedException(am.bkj(1512676558));

        void Internal.IField.Commit() => throw NewSigMethodNotSupportedException(am.bkj(1512676549));

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        string Internal.IField.Location
        {
            get { throw NewSigPropertyNotSupportedException(am.bkj(1513020691)); }
            set { throw NewSigPropertyNotSupportedException(am.bkj(1513020691)); }
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        string Internal.IField.Reason
        {
            get { throw NewSigPropertyNotSupportedException(am.bkj(1513020726)); }
            set { throw NewSigPropertyNotSupportedException(am.bkj(1513020726)); }
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        string Internal.IField.Signer
        {
            get { throw NewSigPropertyNotSupportedException(am.bkj(1512676566)); }
            set { throw NewSigPropertyNotSupportedException(am.bkj(1512676566)); }
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        string Internal.IField.TimestampServiceUrl
        {
            get { throw NewSigPropertyNotSupportedException(am.bkj(1512676515)); }
            set { throw NewSigPropertyNotSupportedException(am.bkj(1512676515)); }
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        DateTime Internal.IField.SigningUtcTime
        {
            get { throw NewSigPropertyNotSupportedException(am.bkj(1512676489)); }
            set { throw NewSigPropertyNotSupportedException(am.bkj(1512676489)); }
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        bool Internal.IField.IsModified => throw NewSigPropertyNotSupportedException(am.bkj(1512676498));

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        bool Internal.IField.IsTrusted => throw NewSigPropertyNotSupportedException(am.bkj(1512676451));

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        bool Internal.IField.IsTimeValid => throw NewSigPropertyNotSupportedException(am.bkj(1512676467));

        bool Internal.IField.Validate(object certificates) => throw NewSigMethodNotSupportedException(am.bkj(1512676417));

        /// <summary>
        /// Test whether the two Fields are the same.
        /// </summary>
        [Category("Settings")] //@
        [Description("Test whether the two Fields are the same.")] //@
        public bool Equals(Field other) => base.Equals(other);

        # region Properties

        /// <summary>
        /// The value of the field.
        /// </summary>
        [Category("Settings")] //@
        [Description("The value of the field.")] //@
        public string Value
        {
            // XUtils.KeepAlive returns the value it is given, and it keeps this wrapper reachable
            // until the native read has finished.
            get => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
            set
            {
                mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The type of the field.
        /// </summary>
        [Category("Settings")] //@
        [Description("The type of the field.")] //@
        public FieldType FieldType
        {
            get
            {
                FieldType type = GetFieldType(mIndirectObject);
                GC.KeepAlive(this);
                return type;
            }
        }

        /// <summary>
        /// The possible values for this field.
        /// </summary>
		[Category("Settings")] //@
        [Description("The possible values for this field.")] //@
        public string[] Options
        {
            get
            {
                // Options are read once and then served from this cache.
                if (mOptions == null)
                    mOptions = GetOptions();
                return mOptions;
            }
            set
            {
                SetOptions(value, null);
                mOptions = null;
            }
        }

        /// <summary>
        /// The fully qualified field name.
        /// </summary>
        [Category("Settings")] //@
        [Description("The fully qualified field name.")] //@
        public string Name => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));

        /// <summary>
        /// The Page on which this field is located.
        /// </summary>
        [Category("Settings")] //@
        [Description("The Page on which this field is located.")] //@
        public Page Page
        {
            // Returns null when the object has no soup, or when the ID does not resolve to a Page.
            get => mObjects == null ? null : mObjects[PageID] as Page;
            // Moving the field means moving its single widget. Zero or several widgets throw
            // ArgumentOutOfRangeException.
            set => GetAnnotation(true).Page = value;
        }

        /// <summary>
        /// The ID of the Page on which this field is located.
        /// </summary>
        [Category("Settings")] //@
        [Description("The ID of the Page on which this field is located.")] //@
        public virtual int PageID
        {
            get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
            // Goes through the Page setter, so the same single-widget rule applies.
            set => Page = mObjects == null ? null : mObjects[value] as Page;
        }

        /// <summary>
        /// The Parent of this field.
        /// </summary>
        [Category("Settings")] //@
        [Description("The Parent of this field.")] //@
        public Field Parent
        {
            get
            {
                Objects.IndirectObject obj = ResolveObj(Atom.GetItem(Atom, am.bkj(1512976456)));
                return obj == null ? null : Create(obj.ID, Soup);
            }
            set
            {
                // Assigning null removes the parent entry instead of storing an empty reference.
                if (value == null)
                    Atom.RemoveItem(Atom, am.bkj(1512976456));
                else
                    Atom.SetItem(Atom, am.bkj(1512976456), new RefAtom(value));
            }
        }

        /// <summary>
        /// The rectangle which defines the position and area of the annotation on the page.
        /// </summary>
        [Category("Settings")] //@
        [Description("The rectangle which defines the position and area of the annotation on the page.")] //@
        public XRect Rect
        {
            get
            {
                if (Doc == null) // In case constructed by serialization, Internal.NIndirectObject is a dummy
                    return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
                // A field with zero widgets, or with more than one, reports an empty rectangle
                // rather than picking one.
                Annotation[] annos = GetAnnotations();
                if (annos.Length != 1)
                    return new XRect();
                else
                    return annos[0].Rect;
            }
            set
            {
                // A null rectangle throws before any widget is looked up.
                if (value == null)
                    throw new System.NullReferenceException();
                GetAnnotation(true).Rect = value;
            }
        }

        /// <summary>
        /// With throwIfNotSingle, both zero widgets and several widgets throw. Without it, either
        /// case returns null. Exactly one widget is always returned.
        /// </summary>
        private Annotation GetAnnotation(bool throwIfNotSingle)
        {
            Annotation[] annos = GetAnnotations();
            if (annos.Length == 0 && throwIfNotSingle)
                throw new ArgumentOutOfRangeException(am.bkj(1512978500));
            if (annos.Length > 1 && throwIfNotSingle)
                throw new ArgumentOutOfRangeException(am.bkj(1512978495));
            return annos.Length == 1 ? annos[0] : null;
        }

        /// <summary>
        /// All the immediate children of this field.
        /// </summary>
        [Category("Settings")] //@
        [Description("All the immediate children of this field.")] //@
        public Fields Kids
        {
            get
            {
                // The child collection is created on first use and reused after that.
                if (mFields == null)
                    mFields = new Fields(this);
                return mFields;
            }
        }

        # endregion

        # region Helper Methods

        internal static void GetAllKidsAsFields(Field parent, int depth, HashSet<int> set, List<Field> fields)
        {
            if (parent == null || depth <= 0)
                return;
            foreach (Field f in parent.Kids)
            {
                if (f != null && !set.Contains(f.ID))
                {
                    set.Add(f.ID);
                    fields.Add(f);
                    GetAllKidsAsFields(f, depth - 1, set, fields);
                }
            }
        }

        /// <summary>
        /// Depth-first walk over the Kids arrays. The set records every visited ID, so each object
        /// is counted once and cycles end. When objects is null, only the set is filled.
        /// </summary>
        private static void GetAnnotationsAux(IndirectObject obj, int depth, HashSet<int> set, List<IndirectObject> objects)
        {
            if (depth <= 0)
                return;
            if (!(obj is null || set.Contains(obj.ID)))
            {
                set.Add(obj.ID);
                objects?.Add(obj);
                if (obj.Resolve(Atom.GetItem(obj.Atom, am.bkj(1512965796))) is ArrayAtom array)
                    for (int n = 0; n < array.Count; n++)
                        GetAnnotationsAux(obj.ResolveObj(array[n]), depth - 1, set, objects);
            }
        }

        /// <summary>
        /// Returns null when the ID has no object. Signature-type fields get the Signature
        /// subclass, so callers see the same type for the same ID.
        /// </summary>
        internal static Field Create(int id, ObjectSoup soup)
        {
            Field f;
            Internal.NIndirectObject obj = soup.GetObjectPtr(id);
            if (obj.IsNull)
                f = null;
            else if (GetFieldType(obj) == FieldType.Signature)
                f = new Signature(obj, soup);
            else
                f = new Field(obj, soup);
            return f;
        }

        internal static FieldType GetFieldType(Internal.NIndirectObject inIndirectObject)
        {
            // A missing type string and any unrecognised type both map to Unknown.
            string s = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
            if (s == null)
                return FieldType.Unknown;
            if (s == am.bkj(1512980041))
                return FieldType.Pushbutton;
            if (s == am.bkj(1512980062))
                return FieldType.Checkbox;
            if (s == am.bkj(1512980009))
                return FieldType.Radio;
            if (s == am.bkj(1512980017))
                return FieldType.Text;
            if (s == am.bkj(1512979980))
                return FieldType.List;
            if (s == am.bkj(1512980005))
                return FieldType.Combo;
            if (s == am.bkj(1512979995))
                return FieldType.Signature;
            return FieldType.Unknown;
        }

        internal bool StampSelf()
        {
            // Only an object that is also an annotation (a widget) has its appearance stamped into
            // the page. Reading the property is what performs the stamp, and the value is
            // discarded.
            bool acceptable = mObjects[ID] is Annotation;
            if (acceptable)
                _ = mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            // A non-widget field with a known type still returns true. Stamp then deletes it along
            // with its widgets.
            acceptable = acceptable || !(FieldType == FieldType.Unknown);
            GC.KeepAlive(this);
            return acceptable;
        }

        internal string[] GetOptions()
        {
            string s = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            return s == null ? null : Utilities.UnescapeStringToStringArray(s, am.bkj(1512964991));
        }

        internal void SetOptions(string[] options, int[] selected)
        {
            ComboFieldElement cfe = new ComboFieldElement(this);
            // A null array leaves the stored options untouched. The same goes for a null
            // selection.
            if (options != null)
                cfe.EntryOpt = new ArrayElement<Element>(ArrayAtom.FromStrings(options), this);
            if (selected != null)
                cfe.EntryI = selected;
        }

        # endregion

        # region Methods

        /// <summary>
        /// Prepare document for drawing at the field location.
        /// </summary>
        [Category("Settings")] //@
        [Description("Prepare document for drawing at the field location.")] //@
        public bool Focus()
        {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
        }

        /// <summary>
        /// Stamp this field into the document.
        /// </summary>
        [Category("Settings")] //@
        [Description("Stamp this field into the document.")] //@
        public void Stamp()
        {
            // An ID of 0 means the field has no object in the document, so there is nothing to
            // stamp or delete.
            if (ID == 0)
                return;
            // Gathers the descendants down to 100 levels. The set stops a loop in the Kids
            // references from recursing forever.
            List<Field> fields = new List<Field>();
            HashSet<int> set = new HashSet<int>();
            GetAllKidsAsFields(this, 100, set, fields);
            // GetAllKidsAsFields adds only descendants, so the field itself is appended here. The
            // one exception is when a kid refers back to it, because then it is already in the
            // set.
            if (!set.Contains(ID))
                fields.Add(this);
            // Only fields for which StampSelf returns true are deleted. A kid with an unknown type
            // that is not an annotation stays in the document.
            foreach (Field f in fields)
                if (f != null && f.ID != 0 && f.StampSelf())
                    Doc.Delete(f.ID);
        }

        /// <summary>
        /// Gets all the Annotations referenced by this field or its children.
        /// </summary>
        [Category("Settings")] //@
        [Description("Gets all the Annotations referenced by this field or its children.")] //@
        public Annotation[] GetAnnotations()
        {
            HashSet<int> set = new HashSet<int>();
            // The set includes this field itself, so a field that is its own widget is returned as
            // well. The depth is unbounded and only the visited set ends the walk.
            GetAnnotationsAux(this, int.MaxValue, set, null);
            List<Annotation> result = new List<Annotation>();
            // Only visited IDs that resolve to an Annotation are kept. Pure field nodes are
            // dropped.
            foreach (int id in set)
                if (Doc.ObjectSoup[id] is Annotation anno)
                    result.Add(anno);
            return result.ToArray();
        }

        /// <summary>
        /// Export values in one-to-one correspondence with options.
        /// </summary>
        [Category("Settings")] //@
        [Description("The export values for this field.")] //@
        public string[] GetExportValues()
        {
            // Missing or non-array export data gives an empty array, not null.
            if (Resolve(Atom.GetItem(Atom, am.bkj(1512980459))) is ArrayAtom exRaw)
            {
                // export value can also be described as an array of 2 entries, [export value for annotation, options display text]
                int sz = exRaw.Count;
                string[] exs = new string[sz];
                for (int n = 0; n < sz; n++)
                {
                    Atom exe = Resolve(exRaw[n]);
                    // An entry may itself be a two-item array, and only its first item is used.
                    if (exe is ArrayAtom array2)
                        exe = Resolve(Atom.GetItem(exe, 0));
                    if (exe is StringAtom strAtom)
                        exs[n] = strAtom.Text;
                    else
                        exs[n] = string.Empty;
                }
                return exs;
            }
            return new string[0];
        }

        /// <summary>
        /// Gets all the Fields that are descendents of this one.
        /// </summary>
        [Category("Settings")] //@
        [Description("Gets all the Fields that are descendents of this one.")] //@
        public Field[] GetKids(int maximumDepth)
        {
            List<Field> fields = new List<Field>();
            // A depth of 0 or less returns nothing, and a depth of 1 returns only the immediate
            // kids. Each descendant appears once even if it is referenced more than once.
            GetAllKidsAsFields(this, maximumDepth, new HashSet<int>(), fields);
            return fields.ToArray();
        }

        /// <summary>
        /// The partial field name.
        /// </summary>
        [Category("Settings")] //@
        [Description("The partial field name.")] //@
        public string PartialName
        {
            // A missing partial name reads as an empty string. Assigning null removes the entry.
            get => Soup.Convert.ToString(Atom, am.bkj(1512991442)) ?? string.Empty;
            set
            {
                if (value == null)
                    Atom.RemoveItem(Atom, am.bkj(1512991442));
                else
                    Atom.SetItem(Atom, am.bkj(1512991442), new StringAtom(value));
            }
        }

        /// <summary>
        /// The format for this field.
        /// </summary>
        [Category("Settings")] //@
        [Description("The format for this field.")] //@
        public string Format => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0));

        /// <summary>
        /// Whether the field supports multiple selections.
        /// </summary>
        [Category("Settings")] //@
        [Description("Whether the field supports multiple selections.")] //@
        public bool MultiSelect => XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));



        /// <summary>
        /// The Field Flags (Ff) entry.
        /// </summary>
        [Category("Settings")] //@
        [Description("The Field Flags (Ff) entry.")] //@
        public FieldFlags Flags
        {
            get => (FieldFlags)Doc.GetInfoInt(ID, am.bkj(1512978925));
            set => Doc.SetInfo(ID, am.bkj(1512978940), ((int)value).ToString());
        }

        /// <summary>
        /// The quadding or alignment for the text.
        /// </summary>
        [Category("Settings")] //@
        [Description("The quadding or alignment for the text.")] //@
        public AlignmentType TextAlignment
        {
            get
            {
                string s = GetInheritedValue(Doc, ID, am.bkj(1512978894));
                // A missing value means Left. A value that is not an integer makes int.Parse
                // throw.
                return !string.IsNullOrEmpty(s) ? (AlignmentType)int.Parse(s) : AlignmentType.Left;
            }
            set => Doc.SetInfo(ID, am.bkj(1512978904), ((int)value).ToString());
        }

        /// <summary>
        /// The default appearance (DA) used for the text.
        /// </summary>
        [Category("Settings")] //@
        [Description("The default appearance (DA) used for the text.")] //@
        public ArrayAtom DefaultAppearance
        {
            get
            {
                string s = GetInheritedValue(Doc, ID, am.bkj(1512978901));
                return s == null ? null : ArrayAtom.FromContentStream(s);
            }
            set
            {
                if (value == null)
                {
                    // Null clears the entry by writing an empty string.
                    Doc.SetInfo(ID, am.bkj(1512978875), string.Empty);
                    return;
                }
                // The array's text form has enclosing brackets. Dropping the first and last
                // character keeps only the operator sequence, so "[a b c]" becomes "a b c".
                string str = value.ToString();
                Doc.SetInfo(ID, am.bkj(1512978869), str.Substring(1, str.Length - 2));
            }
        }

        /// <summary>
        /// Reads the font name and size from the last font operator in the default appearance. A
        /// missing operator, missing operands, an unknown font or a bad operand cast all land in
        /// the catch. They are rethrown only when throwIfNotFound is set. With no default
        /// appearance at all, the method returns null and never throws.
        /// </summary>
        private Tuple<FontObject, double> GetTextFontSize(bool throwIfNotFound)
        {
            try
            {
                var da = DefaultAppearance;
                if (da == null)
                    return null;
                var opFound = OpAtom.Find(da, am.bkj(1512966547));
                if (opFound.Count == 0)
                    throw new ArgumentException(am.bkj(1512978842));
                // The operand before the operator is taken as the size, and the one before that as
                // the font resource name.
                var param = OpAtom.GetParameters(da, opFound[opFound.Count - 1].Item2);
                if (param == null)
                    throw new ArgumentException(am.bkj(1512978801));
                int id = Doc.GetInfoInt(Doc.Root, am.bkj(1512978742) + ((NameAtom)param[0]).Text + am.bkj(1512967601));
                if (id == 0)
                    throw new ArgumentException(am.bkj(1512978706));
                if (!(Doc.ObjectSoup[id] is FontObject fo))
                    throw new ArgumentException(am.bkj(1512980184));
                return new Tuple<FontObject, double>(fo, ((NumAtom)param[1]).Real);
            }
            catch
            {
                if (throwIfNotFound)
                    throw;
            }
            return null;
        }

        /// <summary>
        /// The font used for the text.
        /// </summary>
        [Category("Settings")] //@
        [Description("The font used for the text.")] //@
        public FontObject TextFont => GetTextFontSize(false)?.Item1;

        /// <summary>
        /// The font size used for the text.
        /// </summary>
        [Category("Settings")] //@
        [Description("The font size used for the text.")] //@
        public double? TextSize => GetTextFontSize(false)?.Item2;

        /// <summary>
        /// Sets the font and font size to be used for text.
        /// </summary>
        [Category("Operation")] //@
        [Description("Sets the font and font size to be used for text.")] //@
        public void SetFont(FontObject font, double size)
        {
            string ft = font == null ? null : Doc.Form.AddResource(font, am.bkj(1512967825), am.bkj(1512980104));
            int at = 0;
            ArrayAtom da = DefaultAppearance;
            if (da != null)
            {
                var opFound = OpAtom.Find(da, am.bkj(1512966547));
                // end is one past the last font operator. Its two operands are assumed to sit just
                // before it. Math.Max keeps the start at zero when fewer than three items precede
                // it.
                int end = opFound.Count > 0 ? opFound[opFound.Count - 1].Item2 + 1 : 0;
                if (end > 0)
                {
                    // For example, with [0 g /F 12 op] the operator is at 4, so end is 5 and at is
                    // 2. Items 2 to 4 are removed, and the new triple goes back in at 2.
                    at = Math.Max(0, end - 3);
                    da.RemoveRange(at, end - at);
                }
            }
            if (font != null)
            {
                if (da == null)
                    da = new ArrayAtom();
                // Each insert goes at the same index, so the final order is name, size, operator.
                // A null font only removes the old triple.
                da.Insert(at, new OpAtom(am.bkj(1512966547)));
                da.Insert(at, new NumAtom(size));
                da.Insert(at, new NameAtom(ft));
            }
            DefaultAppearance = da;
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal XColor mTextColor;

        /// <summary>
        /// The color used for the text.
        /// </summary>
        [Category("Settings")] //@
        [Description("The color used for the text.")] //@
        public XColor TextColor
        {
            get
            {
                // The colour is built once from the last colour operator in the default
                // appearance. If there is none, it falls back to gray 0. The change handler writes
                // later edits of the returned object back into the field.
                if (mTextColor == null)
                {
                    ArrayAtom da = DefaultAppearance;
                    if (da != null)
                        mTextColor = XColor.FromContentStream(da);
                    if (mTextColor == null)
                        mTextColor = XColor.FromGray(0.0);
                    mTextColor.SetOnChangeHandler(Field_SetColor, this);
                }
                return mTextColor;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(am.bkj(1512676432));

                ArrayAtom da = DefaultAppearance;
                // end is the index of the last colour operator, or -1 when there is none.
                int end = da != null ? XColor.GetLastColorOperator(da) : -1;
                if (end >= 0)
                {
                    Atom[] param = OpAtom.GetParameters(da, end);
                    int paramCount = param != null ? param.Length : 0;
                    // Moves back to the first operand, so the operands and the operator go
                    // together. For example, with [/F 12 op 0 0 1 rg] the operator is at 6 with
                    // three operands, so items 3 to 6 are removed.
                    end -= paramCount;
                    da.RemoveRange(end, paramCount + 1);
                }
                else if (da != null)
                    end = da.Count;
                else
                {
                    da = new ArrayAtom();
                    end = 0;
                }

                value.InsertSetColorOperator(da, end, false);
                // update linked handler
                if (mTextColor != null && !object.ReferenceEquals(value, mTextColor))
                {
                    mTextColor.Dispose();
                    mTextColor = null;
                }
                DefaultAppearance = da;
            }
        }


        /// <summary>
        /// Writes an edit of the returned text color back into the field's default appearance.
        /// </summary>
        private static void Field_SetColor(XColor color, object observer)
        {
            ((Field)observer).TextColor = color;
        }

        /// <summary>
        /// Update the Appearance Stream for all the Annotations associated with this field.
        /// </summary>
        [Category("Settings")] //@
        [Description("Update the Appearance Stream for all the Annotations associated with this field.")] //@
        public void UpdateAppearance()
        {
            foreach (Annotation a in GetAnnotations())
                a.UpdateAppearance();
        }

        /// <summary>
        /// Walks up the parent chain for at most 100 levels. Empty values and the null marker count
        /// as unset. If no level has a value, it falls back to a document-wide default whose key is
        /// built from a prefix plus the name, read from the root.
        /// </summary>
        internal static string GetInheritedValue(Doc doc, int id, string name)
        {
            string s = string.Empty;
            for (int n = 0; n < 100; n++)
            {
                s = doc.GetInfo(id, name);
                if (s.Length > 0 && !ObjectUtils.NullIsReturned(s))
                    return s;
                id = doc.GetInfoInt(id, am.bkj(1512980114));
                if (id == 0)
                    break;
            }
            s = doc.GetInfo(doc.Root, am.bkj(1512980064) + name);
            return ObjectUtils.GetNullableString(s);
        }

        /// <summary>
        /// Dispose of the Field.
        /// </summary>
        [Category("Settings")] //@
        [Description("Dispose of the Field.")] //@
        protected override void Dispose(bool disposing)
        {
            // The finalizer path must not touch other managed objects, so there it only detaches
            // the change handler. Full disposal happens only from Dispose.
            if (mTextColor != null)
            {
                if (disposing)
                    mTextColor.Dispose();
                else
                    mTextColor.SetOnChangeHandler(null, null);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// QuaddingType Enumeration.
        /// </summary>
        [Category("Settings")] //@
        [Description("QuaddingType Enumeration.")]
        public enum AlignmentType
        {
            /// <summary>
            /// Left aligned text. 
            /// </summary>      
            [Category("Settings")] //@
            [Description("Left aligned text.")]
            Left = 0,
            /// <summary>
            /// Center aligned text.
            /// </summary>
            [Category("Settings")] //@
            [Description("Center aligned text.")]
            Center = 1,
            /// <summary>
            /// Right aligned text.
            /// </summary>
            [Category("Settings")] //@
            [Description("Right aligned text.")]
            Right = 2,
        }

        [Flags]
        [Category("Settings")] //@
        [Description("Field Flags Enumeration.")]
        public enum FieldFlags
        {
            /// <summary>
            /// If set, the field can contain multiple lines of text; if clear, the field’s text is restricted to a single line.
            /// </summary>
            Multiline = 1 << 12,
            /// <summary>
            /// If set, the field is intended for entering a secure password that should not be echoed visibly to the screen. 
            /// Characters typed from the keyboard should instead be echoed in some unreadable form, such as asterisks or bullet characters.
            /// <para>
            /// To protect password confidentiality, readers should never store the value of the text field in the PDF file if this flag is set.
            /// </para>
            /// </summary>
            Password = 1 << 13,
            /// <summary>
            /// If set, the field is intended for entering a file name.
            /// </summary>
            FileSelect = 1 << 20,
            /// <summary>
            /// If true, text entered in the field shall not be spell-checked.
            /// </summary>
            DoNotSpellCheck = 1 << 22,
            /// <summary>
            /// If set, the text field shall not scroll horizontally. If clear, the text field does not expand and shall be wide enough to display the entire contents of its value. 
            ///	Should be combined with the Comb flag.
            /// </summary>
            DoNotScroll = 1 << 23,
            /// <summary>
            /// The Comb flag is only meaningful when the MaxLen flag is on. 
            /// <para>
            /// If the Comb flag is set, the width of the field is assumed to be divided into a number of equal positions specified by the value of MaxLen. 
            /// </para>
            /// <para>
            /// The value of the field, followed by a widget annotation is displayed in each position.
            /// </para>
            /// <para>
            /// NOTE For fields without a widget, you should place the field elements in a grid like form using InsertHtml or
            /// InsertText with width set to the total width required for all characters.
            /// </para>
            /// </summary>
            Comb = 1 << 24,
            /// <summary>
            /// If set, the field is specifies rich text.
            /// <para>
            /// If this flag is set, the contents of the field are encoded in XHTML format using a restricted subset of XHTML tags.
            /// </para>
            /// </summary>
            RichText = 1 << 25,

            /// <summary>
            /// Each value is 1 shifted by the PDF bit number minus one, so Multiline, at 1 &lt;&lt;
            /// 12 (4096), is bit 13.
            /// </summary>
            Combo = 1 << 17,
            Edit = 1 << 18,
            Sort = 1 << 19,
            MultiSelect = 1 << 21,

            ReadOnly = 1 << 0,   //! The user may not change the value of the field. Any associated widget annotations will not interact with the user; that is, they will not respond to mouse clicks or change their appearance in response to mouse motions 
            Required = 1 << 1,   //! The field must be filled in before the form is submitted; otherwise an error is displayed to the user. 
            NoExport = 1 << 2,   //! The field must not be exported by a submit-form action 
            NoToggleToOff = 1 << 14, //! Toggle when clicked. 
            Radio = 1 << 15, //! The field is a set of radio buttons.
            Pushbutton = 1 << 16, //! The field is a pushbutton that does not retain a permanent value.
            /// <summary>
            /// RadiosInUnison has the same value as RichText. Which meaning applies depends on
            /// whether the field holds text or radio buttons.
            /// </summary>
            RadiosInUnison = 1 << 25, //! The field is a set of radio buttons: when one such button is toggled, all widgets with the same on value are toggled as well.
            CommitOnSelChange = 1 << 26,
        }
    }
    # endregion
}
