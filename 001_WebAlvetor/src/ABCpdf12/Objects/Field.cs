/*
 * Wraps a PDF form field held in an object soup. Simple properties are read through the native
 * indirect object, while structural ones (Parent, Kids, partial name, export values) are read from
 * its atom dictionary. The field tree is walked recursively, with a set of visited IDs and a depth
 * limit, both to gather descendant fields and to gather the annotations that supply a field's page
 * and rectangle. Text settings (alignment, font, size, colour) come from entries inherited up the
 * Parent chain, and the DA string is edited as a parsed content-stream array and then written
 * back. Create picks Signature or Field from the reported type, and Stamp flattens a field and its
 * descendants, deleting each object whose StampSelf reports true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Field Class - enables access to form fields in PDF documents.
	/// </summary>
	/// <seealso cref="Fields"/>
	/// <seealso cref="Signature"/>
	[Category("Component")]
	[Description("A field in a PDF form.")]
	public class Field: IndirectObject, IEquatable<Field> {
		/// <summary>
		/// Lazily built collection of immediate children, created on the first read of Kids and
		/// reused afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;
		/// <summary>
		/// Cached parsed options; the Options setter clears it so the next read parses again what
		/// was written.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] mOptions;
		/// <summary>
		/// Cached colour parsed from DA; its change handler writes edits back through TextColor,
		/// and Dispose releases it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mTextColor;

		/// <summary>
		/// Instances are normally obtained through Create, which returns the Signature subclass for
		/// signature fields.
		/// </summary>
		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {}

		/// <summary>
		/// Test whether the two Fields are the same.
		/// </summary>
		/// <param name="other">The Field to compare to.</param>
		/// <returns>True for the same field
		/// or false for a different field.</returns>
		[Category("Settings")]
		[Description("Test whether the two Fields are the same.")]
		public bool Equals(Field other) {
			// Equality is decided entirely by the base IndirectObject comparison, not by any
			// field-specific data.
			return base.Equals(other);
		}

		/// <summary>
		/// The value of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The value of the field.")]
		public string Value {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set {
				// GC.KeepAlive after the native call stops this wrapper being finalised while its
				// native object is still in use.
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The type of the field.")]
		public FieldType FieldType {
			get {
				// GetFieldType maps the native type name to the enum, and a null or unrecognised
				// name gives FieldType.Unknown.
				FieldType result = GetFieldType(mIndirectObject); GC.KeepAlive(this); return result;
			}
		}

		/// <summary>
		/// The possible values for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for this field.")]
		public string[] Options {
			get {
				// A null result from GetOptions (no options present) is not cached, so every later
				// read asks the document again.
				if (mOptions == null) mOptions = GetOptions();
				return mOptions;
			}
			set {
				// A null selection leaves the selected-indexes entry untouched, and a null options
				// array leaves Opt untouched.
				SetOptions(value, null);
				mOptions = null;
			}
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[Category("Settings")]
		[Description("The fully qualified field name.")]
		public string Name {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}

		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this field is located.")]
		public Page Page {
			get {
				// Looks PageID up in the soup; the result is null when there is no soup or the
				// object found is not a Page.
				if (mObjects != null) return mObjects[PageID] as Page;
				return null;
			}
			set {
				// Moves the field's single annotation; AssertAnnotation throws
				// ArgumentOutOfRangeException if the field has no annotation or several.
				AssertAnnotation().Page = value;
			}
		}

		/// <summary>
		/// The ID of the Page on which this field is located.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the Page on which this field is located.")]
		public virtual int PageID {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
			}
			set {
				// An ID that does not resolve to a Page reaches the Page setter as null.
				Page = mObjects == null ? null : mObjects[value] as Page;
			}
		}

		/// <summary>
		/// The Parent of this field.
		/// </summary>
		/// <seealso cref="Kids"/>
		[Category("Settings")]
		[Description("The Parent of this field.")]
		public Field Parent {
			get {
				// The Parent entry is resolved and then rewrapped through Create, so a signature
				// parent comes back as a Signature.
				IndirectObject indobj = ResolveObj(Atom.GetItem(Atom, AtomKeys.Parent));
				if (indobj == null) return null;
				return Create(indobj.ID, Soup);
			}
			set {
				if (value == null) {
					// Null removes the Parent key rather than storing a null entry.
					Atom.RemoveItem(Atom, AtomKeys.Parent);
				} else {
					Atom.SetItem(Atom, AtomKeys.Parent, new RefAtom(value));
				}
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect {
			get {
				XRect rc;
				// With a document the rectangle comes from the single annotation, and zero or
				// several annotations give an empty XRect; without a document the native Rect
				// string is parsed.
				if (Doc!=null) {
					Annotation[] anns=GetAnnotations();
					if (anns.Length == 1) rc=anns[0].Rect;
					else rc=new XRect();
				} else {
					rc=new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				}
				return rc;
			}
			set {
				if (value == null) throw new NullReferenceException();
				// Like Page, setting requires exactly one annotation.
				AssertAnnotation().Rect=value;
			}
		}
 
		/// <summary>
		/// All the immediate children of this field.
		/// </summary>
		/// <seealso cref="Parent"/>
		[Category("Settings")]
		[Description("All the immediate children of this field.")]
		public Fields Kids {
			get {
				if (mFields == null) mFields = new Fields(this);
				return mFields;
			}
		}

		/// <summary>
		/// Prepare document for drawing at the field location.
		/// </summary>
		[Category("Settings")]
		[Description("Prepare document for drawing at the field location.")]
		public bool Focus() {
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamps this field into the document.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp this field into the document.")]
		public void Stamp() {
			// An ID of zero is treated as no object, so nothing is stamped.
			if (ID == 0) return;
			List<Field> allkids = new List<Field>();
			HashSet<int> hs = new HashSet<int>();
			// Descendants are collected in pre-order up to 100 levels deep, and the visited set
			// keeps shared or cyclic kids from appearing twice.
			GetAllKidsAsFields(this, 100, hs, allkids);
			// This field is appended after all its descendants, unless a kid chain already led
			// back to it.
			if (!hs.Contains(ID)) allkids.Add(this);
			foreach (Field field in allkids) {
				// Each entry whose StampSelf returns true is deleted once stamped, and this field
				// is handled after every descendant.
				if (field != null && field.ID != 0 && field.StampSelf()) Doc.Delete(field.ID);
			}
		}

		/// <summary>
		/// Gets all the Annotations referenced by this field or its children.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Annotations referenced by this field or its children.")]
		public Annotation[] GetAnnotations() {
			// Collects IDs only (no object list) with unlimited depth; the set also holds this
			// field's own ID, so a field that is itself an annotation appears in the result.
			HashSet<int> refs = new HashSet<int>();
			GetAllKids(this, int.MaxValue, refs, null);
			List<Annotation> list = new List<Annotation>();
			Annotation anno;
			foreach (int id in refs) {
				// IDs that are not annotations, such as intermediate field nodes, are skipped, and
				// the result follows HashSet enumeration order rather than Kids order.
				anno = Doc.ObjectSoup[id] as Annotation;
				if (anno != null) {
					list.Add(anno);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns the only annotation; with shouldThrow false, zero or several annotations give
		/// null instead of ArgumentOutOfRangeException.
		/// </summary>
		Annotation AssertAnnotation(bool shouldThrow = true) {
			Annotation[] annos = GetAnnotations();
			if (annos.Length == 0 & shouldThrow) throw new ArgumentOutOfRangeException(ABC14.ExMsgBadParameter);
			if (annos.Length > 1 & shouldThrow) throw new ArgumentOutOfRangeException(ABC14.ExMsgBadParameter);
			return (annos.Length == 1) ? annos[0] : null;
		}

		/// <summary>
		/// Gets all the Fields that are descendents of this one.
		/// </summary>
		/// <seealso cref="Kids"/>
		[Category("Settings")]
		[Description("Gets all the Fields that are descendents of this one.")]
		public Field[] GetKids(int maximumDepth) {
			List<Field> allkids = new List<Field>();
			// Depth counts levels below this field: 1 gives immediate kids, and 0 or less gives an
			// empty array; this field is only included if a kid chain leads back to it.
			GetAllKidsAsFields(this, maximumDepth, new HashSet<int>(), allkids);
			return allkids.ToArray();
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[Category("Settings")]
		[Description("The partial field name.")]
		public string PartialName {
			get {
				// The entry keyed by ABC14.NameInput; when it is missing the result is an empty
				// string, not null.
				string result = Soup.Convert.ToString(Atom, ABC14.NameInput);
				if (result!=null) return result;
				return string.Empty;
			}
			set {
				if (value == null) {
					// Null removes the entry, whereas an empty string is stored as an empty
					// string.
					Atom.RemoveItem(Atom, ABC14.NameInput);
				} else {
					Atom.SetItem(Atom, ABC14.NameInput, new StringAtom(value));
				}
			}
		}

		/// <summary>
		/// The format for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The format for this field.")]
		public string Format {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0));
			}
		}

		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the field supports multiple selections.")]
		public bool MultiSelect {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));
			}
		}

		/// <summary>
		/// Field Flags Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Field Flags Enumeration.")]
		[Flags]
		public enum FieldFlags {
			ReadOnly = 1,
			Required = 2,
			NoExport = 4,
			NoToggleToOff = 16384,
			Radio = 32768,
			Pushbutton = 65536,
			RadiosInUnison = 33554432,
			Multiline = 4096,
			Password = 8192,
			FileSelect = 1048576,
			DoNotSpellCheck = 4194304,
			DoNotScroll = 8388608,
			Comb = 16777216,
			RichText = 33554432,
			Combo = 131072,
			Edit = 262144,
			Sort = 524288,
			MultiSelect = 2097152,
			CommitOnSelChange = 67108864,
		};

		/// <summary>
		/// Field Flags (Ff) entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Field Flags (Ff) entry.")]
		public FieldFlags Flags {
			get {
				// Read from this field's own Ff entry only, with no lookup through Parent, unlike
				// TextAlignment.
				return (FieldFlags)Doc.GetInfoInt(ID, "Ff");
			}
			set {
				// Stored as decimal text; for example ReadOnly | Required is written as "3".
				Doc.SetInfo(ID, "Ff", (int)value+"");
			}
		}

		/// <summary>
		/// QuaddingType Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("QuaddingType Enumeration.")]
		public enum AlignmentType {
			/// <summary>
			/// Left aligned text.
			/// </summary>
			[Category("Settings")]
			[Description("Left aligned text.")]
			Left = 0,
			/// <summary>
			/// Center aligned text.
			/// </summary>
			[Category("Settings")]
			[Description("Center aligned text.")]
			Center = 1,
			/// <summary>
			/// Right aligned text.
			/// </summary>
			[Category("Settings")]
			[Description("Right aligned text.")]
			Right = 2,
		};

		/// <summary>
		/// The quadding or alignment for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The quadding or alignment for the text.")]
		public AlignmentType TextAlignment {
			get {
				// Q is searched up the Parent chain and then on the AcroForm, and a missing or
				// empty value means Left; "2" parses to Right.
				string value = GetInheritedValue(Doc, ID, "Q");
				if (value == null || value.Length <= 0) return AlignmentType.Left;
				// int.Parse throws on non-numeric text, and numbers outside 0–2 are cast to the
				// enum unchecked.
				return (AlignmentType)int.Parse(value);
			}
			set {
				// Written on this field only, so it overrides any inherited value.
				Doc.SetInfo(ID, "Q", (int)value+"");
			}
		}

		/// <summary>
		/// The default appearance (DA) used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The default appearance (DA) used for the text.")]
		public ArrayAtom DefaultAppearance {
			get {
				string da = GetInheritedValue(Doc, ID, "DA");
				if (da == null) return null;
				return ArrayAtom.FromContentStream(da);
			}
			set {
				if (value == null) {
					// Writes an empty DA here instead of removing the key; GetInheritedValue skips
					// empty values, so reads fall back to the parent or AcroForm DA.
					Doc.SetInfo(ID, "DA", string.Empty);
				} else {
					string da=value.ToString();
					// Drops the first and last characters of the array's text form, so "[/F1 12 Tf
					// 0 g]" is stored as "/F1 12 Tf 0 g".
					Doc.SetInfo(ID, "DA", da.Substring(1, da.Length-2));
				}
			}
		}

		/// <summary>
		/// The font used for the text.
		/// </summary>
		/// <seealso cref="SetFont"/>
		[Category("Settings")]
		[Description("The font used for the text.")]
		public FontObject TextFont {
			get {
				// Called with throws false, so a missing or malformed DA yields null rather than
				// an exception.
				var font = GetDefaultAppearanceFontAndSize(false);
				if (font == null) return null;
				return font.Item1;
			}
		}

		/// <summary>
		/// The font size used for the text.
		/// </summary>
		/// <seealso cref="SetFont"/>
		[Category("Settings")]
		[Description("The font size used for the text.")]
		public double? TextSize {
			get {
				var font = GetDefaultAppearanceFontAndSize(false);
				if (font == null) return null;
				return font.Item2;
			}
		}

		/// <summary>
		/// Takes the operands of the last Tf operator in DA as a resource name and size, then
		/// resolves the name under AcroForm/DR/Font. For "/F1 10 Tf 0 g" it returns the F1 font
		/// object and 10. Failures, including wrong operand types caught as cast exceptions, return
		/// null or are rethrown depending on throws.
		/// </summary>
		Tuple<FontObject, double> GetDefaultAppearanceFontAndSize(bool throws) {
			try {
				ArrayAtom ary = DefaultAppearance;
				if (ary == null) return null;

				IList<Tuple<string, int>> found = OpAtom.Find(ary, "Tf");
				if (found.Count == 0) throw new ArgumentException("Tf not found");

				// The last Tf is used because a later operator in a content stream overrides an
				// earlier one.
				Atom[] atoms = OpAtom.GetParameters(ary, found[found.Count - 1].Item2);
				if (atoms == null) throw new ArgumentException("Tf parameters not found");

				// A resolved ID of zero is treated as the font not being present in the form
				// resources.
				int font_id = Doc.GetInfoInt(Doc.Root, "AcroForm/DR/Font/" + ((NameAtom)atoms[0]).Text + "/_ID");
				if (font_id == 0) throw new ArgumentException("No font ID");
				FontObject font = Doc.ObjectSoup[font_id] as FontObject;
				if (font == null) throw new ArgumentException("Bad font ID");

				return new Tuple<FontObject, double>(font, ((NumAtom)atoms[1]).Real);
			} catch {
				if (throws) throw;
				return null;
			}
		}

		/// <summary>
		/// Sets the font and font size to be used for text.
		/// </summary>
		/// <param name="font">The new font.</param>
		/// <param name="size">The new font size.</param>
		/// <seealso cref="TextFont"/>
		/// <seealso cref="TextSize"/>
		[Category("Operation")]
		[Description("Sets the font and font size to be used for text.")]
		public void SetFont(FontObject font, double size) {
			// The font is first added to the form resources to obtain the name that DA will refer
			// to.
			string resourceName = (font == null) ? null : Doc.Form.AddResource(font, "Font", "Font_");
			int insertPos = 0;
			ArrayAtom ary = DefaultAppearance;
			if (ary != null) {
				IList<Tuple<string, int>> found = OpAtom.Find(ary, "Tf");
				// end is the index just past the last Tf; removing from end-3 assumes a name, size
				// and operator, so a Tf at index 4 removes indexes 2–4, and Math.Max guards short
				// arrays.
				int end = (found.Count > 0) ? (found[found.Count - 1].Item2 + 1) : 0;
				if (end > 0) {
					insertPos = Math.Max(0, end - 3);
					ary.RemoveRange(insertPos, end - insertPos);
				}
			}
			// A null font only removes the old Tf; the three inserts at the same index run in
			// reverse, so the final order is name, size, Tf, in the old position.
			if (font != null) {
				if (ary == null) ary = new ArrayAtom();
				ary.Insert(insertPos, new OpAtom("Tf"));
				ary.Insert(insertPos, new NumAtom(size));
				ary.Insert(insertPos, new NameAtom(resourceName));
			}
			// Written back through the setter, which stores an empty DA if the array is still
			// null.
			DefaultAppearance = ary;
		}

		/// <summary>
		/// The color used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The color used for the text.")]
		public XColor TextColor {
			get {
				// Parsed lazily from DA and defaulting to gray 0 when no colour is found; the
				// handler sends any change made to the returned XColor back through the setter.
				if (mTextColor == null) {
					ArrayAtom ary = DefaultAppearance;
					if (ary != null) mTextColor = XColor.FromContentStream(ary);
					if (mTextColor == null) mTextColor = XColor.FromGray(0);
					mTextColor.SetOnChangeHandler(delegate (XColor clr, object save) {
						TextColor = clr;
					}, this);
				}
				return mTextColor;
			}
			set {
				if (value == null) throw new ArgumentNullException("value");
				ArrayAtom ary = DefaultAppearance;
				// The last colour operator is replaced in place; if there is none, the new colour
				// is appended, or goes into a new array.
				int insertPos = (ary == null) ? -1 : XColor.GetLastColorOperator(ary);
				if (insertPos >= 0) {
					Atom[] parms = OpAtom.GetParameters(ary, insertPos);
					int parmLen = (parms != null) ? parms.Length : 0;
					// For "0 0 1 rg" with the operator at index 7, three parameters move insertPos
					// to 4, and four atoms are removed.
					insertPos -= parmLen;
					ary.RemoveRange(insertPos, parmLen + 1);
				} else {
					if (ary != null) {
						insertPos = ary.Count;
					} else {
						ary = new ArrayAtom();
						insertPos = 0;
					}
				}
				value.InsertSetColorOperator(ary, insertPos, false);
				// A different assigned object disposes the cache so the next read parses the new
				// DA; a change coming from the cached colour itself keeps it.
				if (mTextColor != null && !ReferenceEquals(value, mTextColor)) {
					mTextColor.Dispose();
					mTextColor = null;
				}
				DefaultAppearance = ary;
			}
		}

		/// <summary>
		/// Update the Appearance Stream for all the Annotations associated with this field.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for all the Annotations associated with this field.")]
		public void UpdateAppearance() {
			// Covers the annotations of this field and of all its descendants, since
			// GetAnnotations walks the whole kids tree.
			foreach (Annotation anno in GetAnnotations()) anno.UpdateAppearance();
		}

		/// <summary>
		/// Follows at most 100 Parent links looking for a non-empty, non-null value, which bounds
		/// cyclic chains, then falls back to the AcroForm entry of the same name on the document
		/// root.
		/// </summary>
		internal static string GetInheritedValue(Doc doc, int id, string name) {
			string value = string.Empty;
			for (int level = 0; level < 100; level++) {
				value = doc.GetInfo(id, name);
				if (value.Length > 0 && !ObjectUtils.NullIsReturned(value)) return value;

				id = doc.GetInfoInt(id, "Parent");
				if (id == 0) break;
			}
			value = doc.GetInfo(doc.Root, "AcroForm/" + name);
			return ObjectUtils.GetNullableString(value);
		}

		/// <summary>
		/// Pre-order walk over Kids collections; the shared set makes each ID appear once, and the
		/// starting parent itself is never added.
		/// </summary>
		internal static void GetAllKidsAsFields(Field parent, int depth, HashSet<int> set, List<Field> fields) {
			if (parent == null || depth <= 0) return;
			foreach (Field fi in parent.Kids) {
				if (fi == null || set.Contains(fi.ID)) continue;
				set.Add(fi.ID);
				fields.Add(fi);
				GetAllKidsAsFields(fi, depth-1, set, fields);
			}
		}

		/// <summary>
		/// Unlike GetAllKidsAsFields, this adds the starting object itself and walks raw Kids array
		/// atoms, so non-field objects such as widget annotations are included; the object list may
		/// be null.
		/// </summary>
		static void GetAllKids(IndirectObject ind, int depth, HashSet<int> set, List<IndirectObject> objects) {
			if (depth > 0 && ind != null && !set.Contains(ind.ID)) {
				set.Add(ind.ID);
				if (objects != null) objects.Add(ind);
				ArrayAtom kids = ind.Resolve(Atom.GetItem(ind.Atom, AtomKeys.Kids)) as ArrayAtom;
				if (kids != null) {
					for (int index = 0; index < kids.Count; index++) {
						GetAllKids(ind.ResolveObj(kids[index]), depth - 1, set, objects);
					}
				}
			}
		}

		/// <summary>
		/// A null native pointer gives null, and the signature type gets the Signature subclass.
		/// </summary>
		internal static Field Create(int id, ObjectSoup soup) {
			Field field = null;
			NIndirectObject nind = soup.GetObjectPtr(id);
			if (nind.IsNull) {
				field = null;
			} else {
				FieldType type = GetFieldType(nind);
				if (type == FieldType.Signature) {
					field = new Signature(nind, soup);
				} else {
					field = new Field(nind, soup);
				}
			}
			return field;
		}

		internal static FieldType GetFieldType(NIndirectObject inIndirectObject) {
			// Names are matched exactly and case-sensitively.
			string name = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			FieldType type = FieldType.Unknown;
			switch (name) {
			case null:
				break;
			case "Pushbutton":
				type = FieldType.Pushbutton;
				break;
			case "Text":
				type = FieldType.Text;
				break;
			case "Combo":
				type = FieldType.Combo;
				break;
			case "Signature":
				type = FieldType.Signature;
				break;
			case "List":
				type = FieldType.List;
				break;
			case "Checkbox":
				type = FieldType.Checkbox;
				break;
			case "Radio":
				type = FieldType.Radio;
				break;
			default:
				break;
			}
			return type;
		}

		/// <summary>
		/// Only annotation objects trigger the native stamp; non-annotation nodes of a known type
		/// still return true, so Stamp deletes them, while unknown-type ones are kept.
		/// </summary>
		internal bool StampSelf() {
			bool annotation = mObjects[ID] is Annotation;
			if (annotation) {
				// The property is read only for its effect, and the returned integer is discarded.
				mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			}
			bool result = annotation || FieldType != FieldType.Unknown;
			GC.KeepAlive(this);
			return result;
		}

		internal string[] GetOptions() {
			string result = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// No native options gives null; otherwise the single escaped string is split into an
			// array.
			if (result == null) return null;
			return Utilities.UnescapeStringToStringArray(result, ABC14.NameInput);
		}

		internal void SetOptions(string[] options, int[] selected) {
			ComboFieldElement cfe = new ComboFieldElement(this);
			if (options != null) cfe.EntryOpt = new ArrayElement<Element>(ArrayAtom.FromStrings(options), this);
			if (selected != null) cfe.EntryI = selected;
		}

		/// <summary>
		/// The export values for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The export values for this field.")]
		public string[] GetExportValues() {
			// Each item is either a string or an array whose first element is the string; other
			// items become empty strings, so the result length always equals the array count, and
			// it is empty when the entry is missing.
			ArrayAtom aryKids = Resolve(Atom.GetItem(Atom, AtomKeys.ExportValues)) as ArrayAtom;
			int count = (aryKids != null) ? aryKids.Count : 0;
			string[] ary = new string[count];
			for (int a = 0; a < count; ++a) {
				Atom atom = Resolve(aryKids[a]);
				if (atom is ArrayAtom) atom = Resolve(Atom.GetItem(atom, 0));
				if (atom is StringAtom) ary[a] = ((StringAtom)atom).Text;
				else ary[a] = string.Empty;
			}
			return ary;
		}

        /// <summary>
        /// Dispose of the Field.
        /// </summary>
		[Category("Settings")]
		[Description("Dispose of the Field.")]
		protected override void Dispose (bool disposing) {
			// When disposing, the colour is released; on the finaliser path only its change
			// handler is detached, so it stops calling back into this field.
			if (mTextColor != null) {
				if (disposing) {
					mTextColor.Dispose();
				} else {
					mTextColor.SetOnChangeHandler(null, null);
				}
			}
			base.Dispose(disposing);
		}
	}
}
