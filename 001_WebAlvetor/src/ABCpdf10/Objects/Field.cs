/*
 * Wraps one form field held in a native indirect object, reading and writing its properties
 * through that object, through Doc info paths, or through its atoms. Child fields come from the
 * catalog's encoded field list, and Kids, GetKids and GetAnnotations walk that hierarchy, with an
 * id set so that no object is visited twice. Text styling (font, size, color) is kept as operators
 * inside the inherited DA string, and each edit reparses it, changes it and writes it back to this
 * field. Stamping flattens children before the field itself, deleting each one. FieldEnumerator
 * walks a Fields collection and fails if its count changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Objects {
	/// <summary>
	/// A field in a PDF form.
	/// </summary>
	[Category("Component"), Description("A field in a PDF form.")]
	public class Field : IndirectObject, IEquatable<Field> {
		#region enum FieldFlags
		/// <summary>
		/// Field Flags Enumeration.
		/// </summary>
		[Category("Settings"), Description("Field Flags Enumeration.")]
		[Flags]
		public enum FieldFlags {
			/// <summary>Field flag.</summary>
			ReadOnly				= 0x00000001,
			/// <summary>Field flag.</summary>
			Required				= 0x00000002,
			/// <summary>Field flag.</summary>
			NoExport				= 0x00000004,
			/// <summary>Field flag.</summary>
			NoToggleToOff			= 0x00004000,
			/// <summary>Field flag.</summary>
			Radio					= 0x00008000,
			/// <summary>Field flag.</summary>
			Pushbutton				= 0x00010000,
			/// <summary>Field flag.</summary>
			RadiosInUnison			= 0x02000000,
			/// <summary>Field flag.</summary>
			Multiline				= 0x00001000,
			/// <summary>Field flag.</summary>
			Password				= 0x00002000,
			/// <summary>Field flag.</summary>
			FileSelect				= 0x00100000,
			/// <summary>Field flag.</summary>
			DoNotSpellCheck			= 0x00400000,
			/// <summary>Field flag.</summary>
			DoNotScroll				= 0x00800000,
			/// <summary>Field flag.</summary>
			Comb					= 0x01000000,
			/// <summary>Field flag.</summary>
			RichText				= 0x02000000,
			/// <summary>Field flag.</summary>
			Combo					= 0x00020000,
			/// <summary>Field flag.</summary>
			Edit					= 0x00040000,
			/// <summary>Field flag.</summary>
			Sort					= 0x00080000,
			/// <summary>Field flag.</summary>
			MultiSelect				= 0x00200000,
			/// <summary>Field flag.</summary>
			CommitOnSelChange		= 0x04000000,
		}
		#endregion
		#region enum QuaddingType
		/// <summary>
		/// QuaddingType Enumeration.
		/// </summary>
		[Category("Settings"), Description("QuaddingType Enumeration.")]
		public enum AlignmentType {
			/// <summary>
			/// Left aligned text.
			/// </summary>
			[Category("Settings"), Description("Left aligned text.")]
			Left		= 0,
			/// <summary>
			/// Center aligned text.
			/// </summary>
			[Category("Settings"), Description("Center aligned text.")]
			Center		= 1,
			/// <summary>
			/// Right aligned text.
			/// </summary>
			[Category("Settings"), Description("Right aligned text.")]
			Right		= 2,
		}
		#endregion
		/// <summary>
		/// Cached children, built on first read of Kids; StampKids sets it back to null because
		/// stamping deletes those children.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Fields mFields;
		/// <summary>
		/// Option strings cached on first read of Options and never refreshed afterwards.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string[] mOptions;
		/// <summary>
		/// Cached text color parsed from DA, with a change handler that writes edits back through
		/// the TextColor setter.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XColor mTextColor;
		/// <summary>
		/// Field this one was created under; null for top-level fields.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Field mParent;
		#region Internal methods
		/// <summary>
		/// The parent is passed in, not read from the PDF, so Parent reflects how this object was
		/// reached.
		/// </summary>
		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects, Field parent) : base(inIndirectObject, objects){
			mParent = parent;
		}
		#endregion
		#region Public methods
		
		/// <summary>
		/// Test whether the two Fields are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Fields are the same.")]
		public bool Equals(Field other) {
			return base.Equals(other);
		}
		#endregion
		#region Public properties
		
		[Category("Settings"), Description("The value of the field.")]
		public string Value { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); } set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); } }
				
		[Category("Settings"), Description("The type of the field.")]
		public FieldType FieldType { get { FieldType ret = GetFieldType(mIndirectObject); GC.KeepAlive(this); return ret; } }
				
		[Category("Settings"), Description("The possible values for this field.")]
		public string[] Options {
			get {
				// Read once; later changes to the PDF options do not show up here.
				if (mOptions == null) mOptions = GetOptions();
				return mOptions;
			}
		}

		[Category("Settings"), Description("The fully qualified field name.")]
		public string Name { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); } }
				
		[Category("Settings"), Description("The Page on which this field is located.")]
		public Page Page { get { return mObjects == null ? null : mObjects[this.PageID] as Page; } set {SureAnnotation(true).Page = value;}}
				
		[Category("Settings"), Description("The ID of the Page on which this field is located.")]
		public virtual int PageID { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); } set { this.Page = (mObjects == null ? null : mObjects[value] as Page); } }

		[Category("Settings"), Description("The Parent of this field.")]
		public Field Parent { get { return mParent; } }

		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect { 
			get { 
				// With no Doc the annotation tree cannot be walked, so the native Rect property is
				// read directly.
				if (this.Doc == null) return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				Annotation[] annos = GetAnnotations();
				// When there is not exactly one annotation, a default XRect comes back rather than
				// an arbitrary choice.
				return (annos.Length != 1) ? new XRect() : annos[0].Rect; 
			} 
			set { 
				if (value == null) throw new NullReferenceException(); 
				SureAnnotation(true).Rect = value;
			}
		}
		#endregion
		#region Public methods

		[Category("Settings"), Description("All the immediate children of this field.")]
		public Fields Kids {
			get {
				if (mFields == null) {
					int kid = this.ID;
					// An ID of 0 means no object to look up, so an empty collection stands in.
					mFields = kid == 0 ? new Fields(new Field[0], new string[0]) : GetKidsAsFields(this, mObjects);
				}
				return mFields;
			}
		}

		[Category("Settings"), Description("Prepare document for drawing at the field location.")]
		public bool Focus() { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0)); }
		
		[Category("Settings"), Description("Stamp this field into the document.")]
		public void Stamp() {
			StampKids(0);
		}
		
		[Category("Settings"), Description("Gets all the Annotations referenced by this field or its children.")]
		public Annotation[] GetAnnotations() {
			// Unbounded depth; the used set stops cycles in the Kids graph from recursing forever.
			const int depth = int.MaxValue;
			HashSet<int> used = new HashSet<int>();
			// Passing null for found makes the static overload collect only ids. The field's own
			// id is included, so a field merged with its widget annotation counts as its own
			// annotation.
			RecordKids(this, depth, used, (List<IndirectObject>)null);
			List<Annotation> ret = new List<Annotation>();
			foreach (int id in used) {
				Annotation anno = Doc.ObjectSoup[id] as Annotation;
				if (anno != null) ret.Add(anno);
			}
			return ret.ToArray();
		}

		/// <summary>
		/// Returns the single annotation, or throws or returns null (depending on the flag) when
		/// there are none or more than one.
		/// </summary>
		Annotation SureAnnotation(bool exceptionOnFailure) {
			Annotation[] annos = GetAnnotations();
			if (annos.Length == 0) { if (exceptionOnFailure) throw new ArgumentOutOfRangeException("Field has no Annotation"); else return null; }
			if (annos.Length > 1) { if (exceptionOnFailure) throw new ArgumentOutOfRangeException("Field has more than one Annotation"); else return null; }
			return annos[0];
		}

		[Category("Settings"), Description("Gets all the Fields that are descendents of this one.")]
		public Field[] GetKids(int maximumDepth) {
			List<Field> ret = new List<Field>();
			// The instance overload starts from this field's Kids, so this field itself is never
			// in the result.
			RecordKids(this, maximumDepth, new HashSet<int>(), ret);
			return ret.ToArray();
		}
		#endregion
		#region Public properties
		
		[Category("Settings"), Description("The partial field name.")]
		public string PartialName { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.PartialName, 0)); } }

		[Category("Settings"), Description("The format for this field.")]
		public string Format { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0)); } }

		[Category("Settings"), Description("Whether the field supports multiple selections.")]
		public bool MultiSelect { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0)); } }

		[Category("Settings"), Description("The Field Flags (Ff) entry.")]
		public FieldFlags Flags { get { return (FieldFlags)this.Doc.GetInfoInt(this.ID, "Ff"); } set { this.Doc.SetInfo(this.ID, "Ff", ((int)value).ToString()); } }

		[Category("Settings"), Description("The quadding or alignment for the text.")]
		public AlignmentType TextAlignment {
			get {
				// Q is inherited: the parent chain is searched, then the AcroForm default. An
				// empty or missing value means Left.
				string alignment = Field.GetInheritedValue(this.Doc, this.ID, "Q");
				return (!string.IsNullOrEmpty(alignment) ? (AlignmentType)int.Parse(alignment) : AlignmentType.Left); 
			} 
			set { 
				this.Doc.SetInfo(this.ID, "Q", ((int)value).ToString()); 
			} 
		}
		
		[Category("Settings"), Description("The default appearance (DA) used for the text.")]
		public ArrayAtom DefaultAppearance { 
			get { 
				string da = Field.GetInheritedValue(this.Doc, this.ID, "DA");
				// A null DA means no value was found anywhere in the chain; the string is parsed
				// into operand and operator atoms.
				return (da == null ? null : ArrayAtom.FromContentStream(da)); 
			} 
			set { 
				if (value == null) this.Doc.SetInfo(this.ID, "DA", string.Empty);
				else {
					string str = value.ToString();
					// The array text has its first and last characters removed, the enclosing
					// brackets, so DA stores bare content-stream text such as /Helv 12 Tf.
					this.Doc.SetInfo(this.ID, "DA", str.Substring(1, str.Length - 2));
				}
			} 
		}

		/// <summary>
		/// The last Tf in DA decides: its first parameter names a font in AcroForm DR and its
		/// second is the size. Any failure, including a bad cast, becomes null unless
		/// exceptionOnFailure is set.
		/// </summary>
		Tuple<FontObject,double> ExtractFontSettings(bool exceptionOnFailure) {
			try {
				ArrayAtom da = this.DefaultAppearance;
				if (da == null) return null;
				IList<Tuple<string,int>> found = OpAtom.Find(da, new string[] { "Tf" });
				if (found.Count == 0) throw new ArgumentException("Could not find font operator in DA");
				Atom[] atoms = OpAtom.GetParameters(da, found[found.Count - 1].Item2);
				if (atoms == null) throw new ArgumentException("Could not font settings in DA operator");
				// The font name from DA is used as a key under the form's default resources to get
				// the font object's id.
				int id = this.Doc.GetInfoInt(this.Doc.Root, string.Format("Catalog.AcroForm.DR.Font.{0}.ID", ((NameAtom)atoms[0]).Text));
				if (id == 0) throw new ArgumentException("Could not locate font id resource");
				FontObject font = this.Doc.ObjectSoup[id] as FontObject;
				if (font == null) throw new ArgumentException("Could not locate font object");
				return new Tuple<FontObject,double>(font, ((NumAtom)atoms[1]).Real);
			} catch { 
				if (exceptionOnFailure) throw; else return null; 
			}
		}

		[Category("Settings"), Description("The font used for the text.")]
		public FontObject TextFont { get { Tuple<FontObject,double> res = ExtractFontSettings(false); return res == null ? null : res.Item1; } }

		[Category("Settings"), Description("The font size used for the text.")]
		public double? TextSize { get { Tuple<FontObject,double> res = ExtractFontSettings(false); return res == null ? null : (double?)res.Item2; } }
		
		[Category("Operation"), Description("Sets the font and font size to be used for text.")]
		public void SetFont(FontObject font, double size) {
			// Adding the font to the form's DR resources gives the name that DA must use to refer
			// to it.
			string fontresource = font == null ? null : this.Doc.Form.AddResource(font, "Font", "DR");
			ArrayAtom da = this.DefaultAppearance;
			int insertion = 0;
			if (da != null) {
				IList<Tuple<string,int>> found = OpAtom.Find(da, new string[] { "Tf" });
				int end = found.Count > 0 ? found[found.Count - 1].Item2 + 1 : 0;
				if (end > 0) {
					// Removes the last Tf and the two atoms before it. For example, in /Helv 12 Tf
					// 0 g the Tf is at index 2, so end is 3, insertion is 0, and atoms 0 to 2 are
					// removed.
					insertion = Math.Max(0, end - 3);
					da.RemoveRange(insertion, end - insertion);
				}
			}
			if (font != null) {
				if (da == null) da = new ArrayAtom();
				// Each insert goes at the same index, so the final order is name, size, Tf; with
				// font null the old Tf is only removed.
				da.Insert(insertion, new OpAtom("Tf"));
				da.Insert(insertion, new NumAtom(size));
				da.Insert(insertion, new NameAtom(fontresource));
			}
			this.DefaultAppearance = da;
		}
		
		[Category("Settings"), Description("The color used for the text.")]
		public XColor TextColor {
			get {
				if (mTextColor == null) {
					ArrayAtom da = this.DefaultAppearance;
					if (da != null) mTextColor = XColor.FromContentStream(da);
					if (mTextColor == null) mTextColor = XColor.FromGray(0);
					// The handler gets the field as its argument, so changing the returned color
					// writes it back into DA through the setter.
					mTextColor.SetOnChangeHandler(delegate(object obj) {
						Field field = (Field)obj;
						field.TextColor = field.mTextColor;
					}, this);
				}
				return mTextColor;
			}
			set {
				if (value == null) throw new ArgumentNullException();
				ArrayAtom da = this.DefaultAppearance;
				// Only the last color operator is replaced, since it decides the color in effect
				// when the text is drawn.
				int where = da == null ? -1 : XColor.GetLastColorOperator(da);
				if (where >= 0) {
					Atom[] parameters = OpAtom.GetParameters(da, where);
					int parameterCount = parameters == null ? 0 : parameters.Length;
					where -= parameterCount;
					da.RemoveRange(where, parameterCount + 1);
				}
				else if (da != null) where = da.Count;
				else { da = new ArrayAtom(); where = 0; }
				value.InsertSetColorOperator(da, where, false);
				// A different cached color is disposed so the next get rebuilds it from DA. When
				// the change handler passes the cached color itself, that color is kept.
				if (mTextColor != null && value != mTextColor) { mTextColor.Dispose(); mTextColor = null; }
				this.DefaultAppearance = da;
			}
		}

		[Category("Settings"), Description("Update the Appearance Stream for all the Annotations associated with this field.")]
		public void UpdateAppearance() {
			foreach (Annotation kid in this.GetAnnotations()) kid.UpdateAppearance();
		}
		#endregion
		#region Internal methods
		internal static string GetInheritedValue(Doc doc, int id, string name) {
			string ret = string.Empty;
			// Walks up the Parent chain for at most 100 levels, stopping at the first non-empty,
			// non-null value. A Parent id of 0 ends the chain early.
			for (int count = 0; count < 100; ++count) { // limit - just a safeguard
				ret = doc.GetInfo(id, name);
				if (ret.Length > 0 && !ObjectUtils.NullIsReturned(ret)) return ret;
				id = doc.GetInfoInt(id, "Parent");
				if (id == 0) break;
			}
			// When no field in the chain has the value, the document-wide AcroForm entry is the
			// fallback.
			ret = doc.GetInfo(doc.Root, "Catalog.AcroForm." + name);
			return ObjectUtils.GetNullableString(ret);
		}
		
		internal static Fields GetKidsAsFields(Field parent, ObjectSoup soup) {
			// Id 0 asks the catalog for top-level fields; the field string is decoded into
			// parallel arrays of kid ids and names.
			int parentID = parent != null ? parent.ID : 0;
			int[] kids = null;
			string[] names = null;
			Catalog catalog = soup != null ? soup.Catalog : null;
			Utilities.UnescapeStringToIntStringArray(catalog != null ? catalog.GetFieldString(parentID) : string.Empty, string.Empty, out kids, out names);
			Field[] fields = new Field[kids.Length];
			for (int fid = 0; fid < kids.Length; ++fid) {
				NIndirectObject indirectObject = catalog.mObjects.GetObjectPtr(kids[fid]);
				// Null objects stay as null entries, so callers iterating Fields must skip nulls;
				// signature fields get the Signature subclass.
				fields[fid] = indirectObject.IsNull ? null : 
					GetFieldType(indirectObject) == FieldType.Signature ? new Signature(indirectObject, catalog.mObjects, parent) : 
					new Field(indirectObject, catalog.mObjects, parent);
			}
			return new Fields(fields, names);
		}
		
		void RecordKids(Field parent, int depth, HashSet<int> used, List<Field> found) {
			if (parent == null || depth <= 0) return;
			foreach (Field kid in parent.Kids) {
				// Kids already seen are skipped, so a field reachable along two paths appears
				// once.
				if (kid == null || used.Contains(kid.ID)) continue;
				used.Add(kid.ID);
				found.Add(kid);
				RecordKids(kid, depth - 1, used, found);
			}
		}
		
		static void RecordKids(IndirectObject parent, int depth, HashSet<int> used, List<IndirectObject> found) {
			// The parent itself is marked and recorded before its Kids array is resolved and each
			// entry is followed one level deeper.
			if (depth <= 0 || parent == null || used.Contains(parent.ID)) return;
			used.Add(parent.ID);
			if (found != null) found.Add(parent);
			ArrayAtom kids = parent.Resolve(Atom.GetItem(parent.Atom, "Kids")) as ArrayAtom;
			if (kids != null) for (int i = 0; i < kids.Count; ++i) RecordKids(parent.ResolveObj(kids[i]), depth - 1, used, found);
		}

		internal static FieldType GetFieldType(NIndirectObject inIndirectObject) {
			string type = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			FieldType ret = FieldType.Unknown;
			// Switching on length and then first character narrows the candidates before the full
			// string compare; unmatched or null types stay Unknown.
			if (type != null) switch (type.Length) {
					case 5: switch (type[0]) { case 'R': if (type == "Radio") ret = FieldType.Radio; break; case 'C': if (type == "Combo") ret = FieldType.Combo; break; } break;
					case 4: switch (type[0]) { case 'T': if (type == "Text") ret = FieldType.Text; break; case 'L': if (type == "List") ret = FieldType.List; break; } break;
					case 10: if (type == "Pushbutton") ret = FieldType.Pushbutton; break;
					case 8: if (type == "Checkbox") ret = FieldType.Checkbox; break;
					case 9: if (type == "Signature") ret = FieldType.Signature; break;
			}
			return ret;
		}

		internal void StampKids(int depth) {
			// The depth cap limits recursion in deep or cyclic hierarchies.
			if (depth > 100) return;
			if (this.ID == 0) return;
			if (mFields == null) mFields = GetKidsAsFields(this, mObjects);
			// Children are stamped before the parent, so nested widgets are flattened before
			// StampSelf deletes the parent object.
			foreach (Field kid in mFields) if (kid != null) kid.StampKids(depth + 1);
			// The cached kids have been deleted by their own StampSelf calls, so the cache is
			// dropped.
			mFields = null;
			StampSelf();
		}

		internal void StampSelf() {
			// The native Stamp property is read only for its side effect; the returned value is
			// ignored before the object is deleted.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			mObjects.Doc.Delete(this.ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions() {
			string str = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(str, string.Empty);
		}
		
		[Category("Settings"), Description("The export values for this field.")]
		public string[] GetExportValues() {	
			// Each Opt entry is either a string or a two-element array whose first item is the
			// export value.
			ArrayAtom opts = Resolve(Atom.GetItem(Atom, "Opt")) as ArrayAtom;
			int count = opts == null ? 0 : opts.Count;
			string[] ret = new string[count];
			for (int i = 0; i < count; ++i) {
				Atom atom = Resolve(opts[i]);
				if (atom is ArrayAtom) atom = Resolve(Atom.GetItem(atom, 0));
				if (atom is StringAtom)	ret[i] = ((StringAtom)atom).Text;
				else ret[i] = string.Empty;
			}
			return ret;
		}
		
		[Category("Settings"), Description("Dispose of the Field.")]
		protected override void Dispose(bool disposing) {
			if (mTextColor != null) {
				// During finalization the color is not disposed, only unhooked, so its handler no
				// longer holds this field.
				if (disposing) mTextColor.Dispose(); else mTextColor.SetOnChangeHandler(null, null);
			}
			base.Dispose(disposing);
		}
		#endregion
	}
	#region class FieldEnumerator
	internal sealed class FieldEnumerator : IEnumerator<Field> {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Fields col;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int index;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int count;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Field current;
		public FieldEnumerator(Fields col) {
			this.col = col;
			index = -1;
			// The count is captured here and compared on each MoveNext to detect changes to the
			// collection.
			count = this.col.Count;
			current = null;
		}
		void IDisposable.Dispose() {}
		public Field Current {
			get {
				// Current throws before the first MoveNext and after the end; a null entry is
				// returned as null.
				if (index < 0 || index >= count) throw new InvalidOperationException();
				return current;
			}
		}
		object IEnumerator.Current {
			get { return this.Current; }
		}
		public bool MoveNext() {
			++index;
			current = null;
			// Throws when the collection's count differs from the snapshot, even if the end has
			// already been reached.
			if (count != this.col.Count) throw new InvalidOperationException();
			if (index < 0 || index >= count) return false;
			current = this.col[index];
			return true;
		}
		public void Reset() {
			// Reset does not recheck the count, so a later MoveNext still compares against the
			// original snapshot.
			index = -1;
			current = null;
		}
	}
	#endregion
}
