/*
 * Wraps a native indirect object as a PDF form field and exposes its value, type, name, options,
 * position, flags and text appearance. Simple properties read or write native properties directly.
 * Structural queries walk the Kids arrays through the atom model and use a HashSet of object IDs
 * so that shared or cyclic nodes are visited only once. Text font, size and color are parsed from
 * the default appearance (DA) operator list and written back into it; that list may be inherited
 * from parent fields or from the AcroForm. Instances come from Create, which builds a Signature or
 * a Field depending on the field type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
  /// <summary>
  /// The Field Class represents a PDF form field on a page.
  /// </summary>
  [Category("Component")]
  [Description("A field in a PDF form.")]
  public partial class Field : IndirectObject, IEquatable<Field>
  {
    /// <summary>
    /// Cache for Kids: it is created on first access and the same collection is returned
    /// afterwards.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Fields mFields = null;

    /// <summary>
    /// Cache for Options, filled on the first read and then returned unchanged on each later read.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string[] mOptions = null;

    /// <summary>
    /// Cached color built from DA on first read of TextColor. It carries a change handler that
    /// points back to this field, and it is disposed when TextColor is replaced or this field is
    /// disposed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal XColor mTextColor = null;

    internal Field(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
    {
    }

    /// <summary>
    /// Test whether the two Fields are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two Fields are the same.")]
    public bool Equals(Field other)
    {
      // Equality is decided entirely by the IndirectObject base.
      return base.Equals(other);
    }

    /// <summary>
    /// The value of the field.
    /// </summary>
    [Category("Settings")]
    [Description("The value of the field.")]
    public string Value
    {
      get { 
        return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); 
      }
      set {
        // GC.KeepAlive after the native call keeps this wrapper reachable until the call has
        // returned, so it cannot be collected or finalized while the native object is in use.
        this.mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The type of the field.
    /// </summary>
    [Category("Settings")]
    [Description("The type of the field.")]
    public FieldType FieldType
    {
      get {
        // Unrecognised or absent type strings come back as FieldType.Unknown.
        FieldType result = GetFieldType(this.mIndirectObject);
        GC.KeepAlive(this);
        return result; 
      }
    }

    /// <summary>
    /// The possible values for this field.
    /// </summary>
    [Category("Settings")]
    [Description("The possible values for this field.")]
    public string[] Options
    {
      get { 
        if (mOptions == null)
        {
          mOptions = GetOptions();
        }
        return mOptions;
      }
    }

    internal string[] GetOptions()
    {
      string result = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
      GC.KeepAlive(this);
      // The native call returns all options as one string with "|" separators, which is split back
      // into an array here.
      return Utilities.UnescapeStringToStringArray(result, "|");
    }

    /// <summary>
    /// The export values for this field.
    /// </summary>
    [Category("Settings")]
    [Description("The export values for this field.")]
    public string[] GetExportValues()
    {
      // Reads Opt from this field's own dictionary only. Each PDF Opt entry is either a string or
      // a two-element array of export value and display text; for arrays the first element is
      // taken. For example, Opt [(A) [(b) (Bee)] 5] gives {"A", "b", ""}. A missing Opt gives an
      // empty array.
      ArrayAtom options = Resolve(Atom.GetItem(Atom, "Opt")) as ArrayAtom;
      int count = options == null ? 0 : options.Count;
      string[] values = new string[count];
      for (int i = 0; i < count; i++)
      {
        Atom item = Resolve(options[i]);
        if (item is ArrayAtom)
        {
          item = Resolve(Atom.GetItem(item, 0));
        }
        StringAtom text = item as StringAtom;
        values[i] = text != null ? text.Text : string.Empty;
      }
      return values;
    }

    /// <summary>
    /// The fully qualified field name.
    /// </summary>
    [Category("Settings")]
    [Description("The fully qualified field name.")]
    public string Name
    {
      get { 
        return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); 
      }
    }

    /// <summary>
    /// The Page on which this field is located.
    /// </summary>
    [Category("Settings")]
    [Description("The Page on which this field is located.")]
    public Page Page
    {
      // Looks up PageID in the object soup. The result is null when there is no soup or when that
      // ID is not a Page.
      get { return this.mObjects == null ? null : this.mObjects[this.PageID] as Page; }
      // Moves the field's only widget annotation. Throws ArgumentOutOfRangeException when the
      // field has no widget or more than one.
      set { GetSingleAnnotationOrThrow(true).Page = value; }
    }

    /// <summary>
    /// The ID of the Page on which this field is located.
    /// </summary>
    [Category("Settings")]
    [Description("The ID of the Page on which this field is located.")]
    public virtual int PageID
    {
      get
      {
        return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
      }
      set
      {
        // Converts the ID to a Page and goes through the Page setter; an ID that is not a page
        // passes null.
        this.Page = this.mObjects == null ? null : this.mObjects[value] as Page;
      }
    }

    /// <summary>
    /// The Parent of this field.
    /// </summary>
    [Category("Settings")]
    [Description("The Parent of this field.")]
    public Field Parent
    {
      get
      {
        // Reads /Parent from this field's own dictionary. Going through Create means a signature
        // parent comes back as a Signature.
        IndirectObject parent = ResolveObj(Atom.GetItem(Atom, "Parent"));
        if (parent == null) return null;
        return Create(parent.ID, Soup);
      }
    }

    /// <summary>
    /// The rectangle which defines the position and area of the annotation on the page.
    /// </summary>
    [Category("Settings")]
    [Description("The rectangle which defines the position and area of the annotation on the page.")]
    public XRect Rect
    {
      get
      {
        // Without a Doc the native Rect string is parsed. Otherwise the Rect of the single widget
        // is used, and an empty XRect is returned for zero or several widgets.
        if (Doc == null)
        {
          return new XRect(XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
        }
        else
        {
          Annotation[] widgets = GetAnnotations();
          if (widgets.Length == 1)
          {
            return widgets[0].Rect;
          }
          return new XRect();
        }
      }

      set
      {
        if (value == null) throw new NullReferenceException();
        // Same single-widget rule as the Page setter, so this also throws for zero or several
        // widgets.
        GetSingleAnnotationOrThrow(true).Rect = value;
      }
    }

    /// <summary>
    /// All the immediate children of this field.
    /// </summary>
    [Category("Settings")]
    [Description("All the immediate children of this field.")]
    public Fields Kids
    {
      get
      {
        if (mFields == null)
        {
          // The collection is built around this field, so it reflects this field's children.
          mFields = new Fields(this);
        }
        return mFields;
      }
    }

    /// <summary>
    /// Prepare document for drawing at the field location.
    /// </summary>
    [Category("Settings")]
    [Description("Prepare document for drawing at the field location.")]
    public bool Focus()
    {
      // The work is done by the native property read; its bool result is returned unchanged.
      return XUtils.KeepAlive(this, this.mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
    }

    /// <summary>
    /// Stamp this field into the document.
    /// </summary>
    [Category("Settings")]
    [Description("Stamp this field into the document.")]
    public void Stamp()
    {
      // don't stamp invalid fields
      if (ID == 0)
      {
        return;
      }

      // stamp this field and all children
      List<Field> list = new List<Field>();
      // The set collects kid IDs so that a kid reachable from several parents is stamped only
      // once. The depth of 100 limits recursion.
      HashSet<int> set = new HashSet<int>();
      GetAllKidsAsFields(this, 100, set, list);
      // This field goes last, after all its descendants in depth-first order. It is left out only
      // if it already appeared among its own kids through a cycle.
      if (!set.Contains(ID))
      {
        list.Add(this);
      }
      foreach (Field f in list)
      {
        // Entries with ID 0 are skipped, because StampSelf deletes the object by ID.
        if (f != null && f.ID != 0)
        {
          f.StampSelf();
        }
      }
    }

    /// <summary>
    /// Gets all the Annotations referenced by this field or its children.
    /// </summary>
    [Category("Settings")]
    [Description("Gets all the Annotations referenced by this field or its children.")]
    public Annotation[] GetAnnotations()
    {
      // GetKidsRecurse puts this field's own ID and every descendant ID, at unlimited depth, into
      // the set. A field whose own object is an annotation is therefore returned as well. The
      // result follows HashSet enumeration order, not Kids order.
      HashSet<int> set = new HashSet<int>();
      GetKidsRecurse(this, int.MaxValue, set, null);
      List<Annotation> result = new List<Annotation>();
      foreach (int id in set)
      {
        Annotation annot = Doc.ObjectSoup[id] as Annotation;
        if (annot != null)
        {
          result.Add(annot);
        }
      }
      return result.ToArray();
    }

    /// <summary>
    /// Each caller in this class passes true, so zero or several widgets always throw; with false
    /// the method would return null instead.
    /// </summary>
    private Annotation GetSingleAnnotationOrThrow(bool throwOnMissing)
    {
      Annotation[] annots = GetAnnotations();
      if (annots.Length == 0 & throwOnMissing) throw new ArgumentOutOfRangeException("Field.Page is not available for fields with no widget annotation.");
      if (annots.Length > 1 & throwOnMissing) throw new ArgumentOutOfRangeException("Field.Page is not available for fields with multiple widget annotations.");
      return annots.Length == 1 ? annots[0] : null;
    }

    /// <summary>
    /// Gets all the Fields that are descendents of this one.
    /// </summary>
    [Category("Settings")]
    [Description("Gets all the Fields that are descendents of this one.")]
    public Field[] GetKids(int maximumDepth)
    {
      // Depth-first pre-order of descendants, each at most once. A maximumDepth of 1 gives
      // immediate kids only, and 0 or less gives an empty array.
      List<Field> list = new List<Field>();
      GetAllKidsAsFields(this, maximumDepth, new HashSet<int>(), list);
      return list.ToArray();
    }

    /// <summary>
    /// The partial field name.
    /// </summary>
    [Category("Settings")]
    [Description("The partial field name.")]
    public string PartialName
    {
      // Reads T from this field only, with no inheritance; a missing T gives an empty string.
      // Setting null removes the key.
      get { return Soup.Convert.ToString(Atom, "T") ?? string.Empty; }
      internal set
      {
        if (value == null) Atom.RemoveItem(Atom, "T");
        else Atom.SetItem(Atom, "T", new StringAtom(value));
      }
    }

    /// <summary>
    /// The format for this field.
    /// </summary>
    [Category("Settings")]
    [Description("The format for this field.")]
    public string Format
    {
      get { 
        return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.Format, 0)); 
      }
    }

    /// <summary>
    /// Whether the field supports multiple selections.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the field supports multiple selections.")]
    public bool MultiSelect
    {
      get { 
        return XUtils.KeepAlive(this, this.mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0)); 
      }
    }

    /// <summary>
    /// Field Flags Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("Field Flags Enumeration.")]
    [Flags]
    public enum FieldFlags
    {
      /// <summary>
      /// Values are PDF Ff bit masks. Some bits mean different things for different field types, so
      /// RadiosInUnison for buttons and RichText for text share 0x02000000.
      /// </summary>
      ReadOnly = 0x00000001,
      Required = 0x00000002,
      NoExport = 0x00000004,
      NoToggleToOff = 0x00004000,
      Radio = 0x00008000,
      Pushbutton = 0x00010000,
      RadiosInUnison = 0x02000000,
      Multiline = 0x00001000,
      Password = 0x00002000,
      FileSelect = 0x00100000,
      DoNotSpellCheck = 0x00400000,
      DoNotScroll = 0x00800000,
      Comb = 0x01000000,
      RichText = 0x02000000,
      Combo = 0x00020000,
      Edit = 0x00040000,
      Sort = 0x00080000,
      MultiSelect = 0x00200000,
      CommitOnSelChange = 0x04000000
    }

    /// <summary>
    /// The Field Flags (Ff) entry.
    /// </summary>
    [Category("Settings")]
    [Description("The Field Flags (Ff) entry.")]
    public FieldFlags Flags
    {
      // Reads Ff for this ID alone, without the parent walk used for Q and DA. The setter writes
      // the decimal integer, so ReadOnly|Required is stored as "3".
      get { return (FieldFlags)Doc.GetInfoInt(ID, "Ff"); }
      set { Doc.SetInfo(ID, "Ff", ((int)value).ToString()); }
    }

    /// <summary>
    /// QuaddingType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("QuaddingType Enumeration.")]
    public enum AlignmentType
    {
      /// <summary>
      /// Numbers match the PDF Q codes 0, 1 and 2.
      /// </summary>
      [Category("Settings")]
      [Description("Left aligned text.")]
      Left = 0,

      [Category("Settings")]
      [Description("Center aligned text.")]
      Center = 1,

      [Category("Settings")]
      [Description("Right aligned text.")]
      Right = 2,
    }

    /// <summary>
    /// The quadding or alignment for the text.
    /// </summary>
    [Category("Settings")]
    [Description("The quadding or alignment for the text.")]
    public AlignmentType TextAlignment
    {
      get 
      {
        // Inherited lookup: if only the parent has Q 2, this returns Right. A missing value gives
        // Left, and int.Parse throws FormatException on a non-integer value.
        string value = GetInheritedValue(Doc, ID, "Q");
        return !string.IsNullOrEmpty(value) ? (AlignmentType)int.Parse(value) : AlignmentType.Left;
      }
      // Writes Q on this field only, which overrides any inherited value.
      set { Doc.SetInfo(ID, "Q", ((int)value).ToString()); }
    }

    /// <summary>
    /// The default appearance (DA) used for the text.
    /// </summary>
    [Category("Settings")]
    [Description("The default appearance (DA) used for the text.")]
    public ArrayAtom DefaultAppearance
    {
      get {
        // Parses the inherited DA text, such as "/Helv 12 Tf 0 g", into an ArrayAtom of operands
        // and operators. A null lookup result gives null.
        string da = GetInheritedValue(Doc, ID, "DA");
        return da == null ? null : ArrayAtom.FromContentStream(da); 
      }

      set { 
        if (value == null)
        {
          // Clearing writes an empty DA on this field rather than removing the key.
          Doc.SetInfo(ID, "DA", string.Empty);
        }
        else
        {
          // Drops the first and last characters of the array's text, its enclosing delimiters, so
          // DA holds the bare operator sequence. Because the getter reads an inherited DA, an edit
          // copies it down onto this field.
          string s = value.ToString();
          Doc.SetInfo(ID, "DA", s.Substring(1, s.Length-2)); 
        }
      }
    }

    /// <summary>
    /// Uses the last Tf in DA. Its first operand names a font under AcroForm/DR/Font and its second
    /// is the size. Any failure inside the try, including bad casts, becomes null when throwing is
    /// false; both callers pass false.
    /// </summary>
    private Tuple<FontObject, double> GetFontAndFontSize(bool throwing)
    {
      try
      {
        ArrayAtom a = DefaultAppearance;
        if (a == null) return null;
        IList<Tuple<string, int>> result = OpAtom.Find(a, new string[] { "Tf" });
        if (result.Count == 0) throw new ArgumentException("Tf op not found");
        Atom[] ps = OpAtom.GetParameters(a, result[result.Count - 1].Item2);
        if (ps == null) throw new ArgumentException("Tf op parameters not found");
        // The font resource name is placed into a path of dictionary keys that leads to the font's
        // object ID.
        int fontID = Doc.GetInfoInt(Doc.Root, "AcroForm/DR/Font/" + ((NameAtom)ps[0]).Text + "/ObjectID");
        if (fontID == 0) throw new ArgumentException("Font not found");
        FontObject font = Doc.ObjectSoup[fontID] as FontObject;
        if (font == null) throw new ArgumentException("Font not found in object soup");
        return new Tuple<FontObject, double>(font, ((NumAtom)ps[1]).Real);
      }
      catch
      {
        if (throwing) throw;
        return null;
      }
    }

    /// <summary>
    /// The font used for the text.
    /// </summary>
    [Category("Settings")]
    [Description("The font used for the text.")]
    public FontObject TextFont
    {
      get
      {
        Tuple<FontObject, double> font_size = GetFontAndFontSize(false);
        return font_size == null ? null : font_size.Item1;
      }
    }

    /// <summary>
    /// The font size used for the text.
    /// </summary>
    [Category("Settings")]
    [Description("The font size used for the text.")]
    public double? TextSize
    {
      get
      {
        Tuple<FontObject, double> font_size = GetFontAndFontSize(false);
        return font_size == null ? (double?)null : font_size.Item2;
      }
    }

    ///<summary>Sets the font and font size to be used for text.</summary>
    [Category("Operation")]
    [Description("Sets the font and font size to be used for text.")]
    public void SetFont(FontObject font, double size)
    {
      // Registers the font in the form resources and gets back the resource name to put in DA.
      string name = font == null ? null : Doc.Form.AddResource(font, "Font", "CatchThis.ABCFieldFIELD");
      int insert = 0;
      ArrayAtom arr = DefaultAppearance;
      if (arr != null)
      {
        IList<Tuple<string, int>> result = OpAtom.Find(arr, new string[] { "Tf" });
        // Index is one past the last Tf. Removing from index-3 takes out the name, size and Tf.
        // For example, [/Helv 12 Tf 0 g] has Tf at 2, so index is 3, insert is 0, and three atoms
        // are removed, leaving [0 g].
        int index = result.Count > 0 ? result[result.Count - 1].Item2 + 1 : 0;
        if (index > 0)
        {
          insert = Math.Max(0, index - 3);
          arr.RemoveRange(insert, index - insert);
        }
      }
      if (font != null)
      {
        if (arr == null) arr = new ArrayAtom();
        // The three inserts go to the same position in reverse order, so the result reads name,
        // size, Tf: [/F 10 Tf 0 g].
        arr.Insert(insert, new OpAtom("Tf"));
        arr.Insert(insert, new NumAtom(size));
        arr.Insert(insert, new NameAtom(name));
      }
      DefaultAppearance = arr; // will trigger update of object in soup 
    }

    /// <summary>
    /// The color used for the text.
    /// </summary>
    [Category("Settings")]
    [Description("The color used for the text.")]
    public XColor TextColor
    {
      get
      {
        // Built from the last color operator in DA. When DA is absent or has no color, it falls
        // back to gray 0, which is black.
        if (mTextColor == null)
        {
          ArrayAtom arr = DefaultAppearance;
          if (arr != null)
          {
            mTextColor = XColor.FromContentStream(arr);
          }
          if (mTextColor == null)
          {
            mTextColor = XColor.FromGray(0.0);
          }
          // Edits made later to the returned color reach TextColorChanged, so they can flow back
          // to this field.
          mTextColor.SetOnChangeHandler(new XColor.OnChangedHandler(TextColorChanged), this);
        }
        return mTextColor;
      }
      set
      {
        if (value == null) throw new ArgumentNullException("XColor.Text may not be null.");
        ArrayAtom arr = DefaultAppearance;
        // Replaces the last color operator and its operands in place. For [/Helv 12 Tf 0 g], g is
        // at 4 with one parameter, so index becomes 3, two atoms are removed and the new color is
        // inserted at 3. Without a color it is appended; without DA a new array is started.
        int index = arr == null ? -1 : XColor.GetLastColorOperator(arr);
        if (index >= 0)
        {
          Atom[] parameters = OpAtom.GetParameters(arr, index);
          int count = parameters == null ? 0 : parameters.Length;
          index -= count;
          arr.RemoveRange(index, count + 1 /* +1 for colour op */);
        }
        else if (arr != null)
        {
          index = arr.Count; // append
        }
        else
        {
          arr = new ArrayAtom();
          index = 0;
        }
        value.InsertSetColorOperator(arr, index, false);
        // The old cached color is disposed unless it is the very object being assigned; the next
        // read rebuilds the cache from DA.
        if (mTextColor != null && (object)value != (object)mTextColor)
        {
          mTextColor.Dispose();
          mTextColor = null;
        }
        DefaultAppearance = arr;
      }
    }

    /// <summary>
    /// Update the Appearance Stream for all the Annotations associated with this field.
    /// </summary>
    [Category("Settings")]
    [Description("Update the Appearance Stream for all the Annotations associated with this field.")]
    public void UpdateAppearance()
    {
      // Each widget from GetAnnotations, including this field's own object when it is an
      // annotation, regenerates its appearance.
      foreach (Annotation annot in GetAnnotations())
      {
        annot.UpdateAppearance();
      }
    }

    /// <summary>
    /// Walks up the Parent chain for at most 100 levels, returning the first non-empty value that
    /// is not a null marker. The loop bound stops cyclic Parent links. After that it falls back to
    /// the AcroForm entry of the same name.
    /// </summary>
    internal static string GetInheritedValue(Doc doc, int id, string name)
    {
      // handle inherited fields
      string result = string.Empty;
      for (int i = 0; i < 100; i++)
      {
        result = doc.GetInfo(id, name);
        if (result.Length > 0 && !ObjectUtils.NullIsReturned(result))
        {
          return result;
        }
        // A Parent of 0 means the top of the chain has been reached.
        id = doc.GetInfoInt(id, "Parent");
        if (id == 0)
        {
          break;
        }
      }

      // fall back to AcroForm 
      result = doc.GetInfo(doc.Root, "AcroForm/" + name);
      return ObjectUtils.GetNullableString(result);
    }

    // build a list of the fields
    internal static void GetAllKidsAsFields(Field parent, int depth, HashSet<int> set, List<Field> fields)
    {
      // Depth counts levels: 1 collects immediate kids only.
      if (parent == null || depth <= 0)
      {
        return;
      }
      // The set is shared across the whole recursion, so a kid already seen by another path is
      // skipped and cycles end.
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
    /// Unlike GetAllKidsAsFields, this adds the starting object itself and follows raw Kids atoms,
    /// so widgets that are not fields are included.
    /// </summary>
    private static void GetKidsRecurse(IndirectObject parent, int depth, HashSet<int> set, List<IndirectObject> objs)
    {
      if (depth > 0 && parent != null && !set.Contains(parent.ID))
      {
        set.Add(parent.ID);
        if (objs != null)
        {
          objs.Add(parent);
        }
        ArrayAtom a = parent.Resolve(parent.Atom.GetItem(parent.Atom, "Kids")) as ArrayAtom;
        if (a != null)
        {
          for (int i = 0; i < a.Count; i++)
          {
            GetKidsRecurse(parent.ResolveObj(a[i]), depth - 1, set, objs);
          }
        }
      }
    }

    // factory function - all fields instantied through here
    internal static Field Create(int id, ObjectSoup soup)
    {
      Field result = null;
      NIndirectObject inIndirectObject = soup.GetObjectPtr(id);

      // A null native object yields a null Field.
      if (inIndirectObject.IsNull)
      {
        result = null;
      }
      else if (GetFieldType(inIndirectObject) == FieldType.Signature)
      {
        result = new Signature(inIndirectObject, soup);
      }
      else
      {
        result = new Field(inIndirectObject, soup);
      }

      return result;
    }

    internal static FieldType GetFieldType(NIndirectObject inIndirectObject)
    {
      // Switching on length and then on the first letter narrows the choice before the exact,
      // case-sensitive comparison. For example, "Text" has length 4 and starts with 'T', giving
      // Text, while "text" gives Unknown.
      string ft = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
      FieldType tp = FieldType.Unknown;
      if (ft != null)
      {
        switch (ft.Length)
        {
          case 5:
            switch (ft[0])
            {
              case 'C':
                if (ft == "Combo") tp = FieldType.Combo; break;
              case 'R':
                if (ft == "Radio") tp = FieldType.Radio; break;
            }
            break;
          case 4:
            switch (ft[0])
            {
              case 'L':
                if (ft == "List") tp = FieldType.List; break;
              case 'T':
                if (ft == "Text") tp = FieldType.Text; break;
            }
            break;
          case 10:
            if (ft == "Pushbutton") tp = FieldType.Pushbutton; break;
          case 8:
            if (ft == "Checkbox") tp = FieldType.Checkbox; break;
          case 9:
            if (ft == "Signature") tp = FieldType.Signature; break;
        }
      }
      return tp;
    }

    internal void StampSelf()
    {
      // The native stamp runs only when this object is itself an annotation. The field object is
      // deleted either way.
      Annotation annot = mObjects[this.ID] as Annotation;
      if (annot != null)
      {
        this.mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
      }
      mObjects.Doc.Delete(this.ID);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Dispose of the Field.
    /// </summary>
    [Category("Settings")]
    [Description("Dispose of the Field.")]
    protected override void Dispose(bool disposing)
    {
      // When disposing, the cached color is disposed. On finalization the handler is only
      // detached, so the color no longer calls back into this field.
      if (mTextColor != null)
      {
        if (disposing)
        {
          mTextColor.Dispose();
        }
        else
        {
          mTextColor.SetOnChangeHandler(null, null);
        }
      }
      base.Dispose(disposing);
    }
  }


  /// <summary>
  /// Index-based enumerator over Fields. It records the count at creation and refuses to continue
  /// once the collection's count differs.
  /// </summary>
  internal sealed class FieldEnumerator : IEnumerator<Field>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Fields set;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idx;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Field field;

    public FieldEnumerator(Fields col)
    {
      set = col;
      idx = -1;
      // Snapshot count used to detect changes during iteration.
      count = set.Count;
      field = null;
    }

    void IDisposable.Dispose()
    {
    }

    public Field Current
    {
      get
      {
        if (idx < 0 || idx >= count)
        {
          throw new InvalidOperationException();
        }
        return field;
      }
    }

    object System.Collections.IEnumerator.Current
    {
      get
      {
        return Current;
      }
    }

    public bool MoveNext()
    {
      idx++;
      // Current is cleared first, so after a failed move the stale field is not kept.
      field = null;
      if (count != set.Count)
      {
        // A change in count, for example from a nested call that adds or removes kids, stops the
        // iteration.
        throw new InvalidOperationException("Collection was changed during iteration (possibly by recursive call).");
      }
      if (idx < 0 || idx >= count)
      {
        return false;
      }
      // Items are fetched lazily through the indexer, one per move.
      field = set[idx];
      return true;
    }

    public void Reset()
    {
      // Rewinds to before the first item; the stored count is not refreshed.
      idx = -1;
      field = null;
    }
  }

}
