using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf14.Objects {
	/// <summary>
	/// An Annotation such as a text note or hyperlink.
	/// </summary>
	[Category("Component")]
	[Description("An Annotation such as a text note or hyperlink.")]
	public partial class Annotation : IndirectObject, IEquatable<Annotation> {
		/// <summary>
		/// AnnotationFlags Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("AnnotationFlags Enumeration.")]
		[Flags]
		public enum AnnotationFlags : int {
			/// <summary>
			/// Invisible
			/// </summary>
			Invisible = 1,
			/// <summary>
			/// Hidden
			/// </summary>
			Hidden = 2,
			/// <summary>
			/// Print
			/// </summary>
			Print = 4,
			/// <summary>
			/// No Zoom
			/// </summary>
			NoZoom = 8,
			/// <summary>
			/// No Rotate
			/// </summary>
			NoRotate = 16,
			/// <summary>
			/// No View
			/// </summary>
			NoView = 32,
			/// <summary>
			/// Read Only
			/// </summary>
			ReadOnly = 64,
			/// <summary>
			/// Locked
			/// </summary>
			Locked = 128,
			/// <summary>
			/// Toggle No View
			/// </summary>
			ToggleNoView = 256,
			/// <summary>
			/// Locked Contents
			/// </summary>
			LockedContents = 512,
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Elements.AnnotationElement mAnnotationElement;
		/// <summary>
		/// The wrapped <see cref="Elements.AnnotationElement"/>.
		/// </summary>
		public Elements.AnnotationElement AnnotationElement {
			get { return mAnnotationElement; }
		}
		private void SetAnnotationElement(Elements.AnnotationElement element) {
			mAnnotationElement = element;
		}

		/// <summary>
		/// The color associated with the annotation.
		/// </summary>
		public XColor Color {
			set { AnnotationElement.EntryC = value.Components; }
		}

		/// <summary>
		/// A form xobject that is used when an annotation is printed and when it's needed and there is no appearance dictionary.
		/// </summary>
		/// <remarks>
		/// Uses the normal appearance state and a name of null with <see cref="GetAppearance"/> and <see cref="SetAppearance"/>.
		/// </remarks>
        public FormXObject NormalAppearance {
            get { return GetAppearance(Defines.kN, null); }
            set { SetAppearance(Defines.kN, null, value); }
        }

		/// <summary>
		/// Get an appearance stream for this annotation.
		/// </summary>
		public FormXObject GetAppearance(string state, string name) {
			// A null state cannot be looked up, so it returns null. A null name returns whatever
			// sits directly under the state, which is null if that is a dictionary rather than a
			// form.
			if (state == null) return null;
			Atom atom = DictAtom.GetItem(Resolve(DictAtom.GetItem(Atom, Defines.kAPNAME)), state);
			if (atom == null) return null;
			if (name != null) atom = DictAtom.GetItem(Resolve(atom), name);
			return ResolveObj(atom) as FormXObject;
		}
		/// <summary>
		/// Get all the appearance streams for this annotation in a list.
		/// </summary>
		public List<FormXObject> GetAppearances() {
			List<FormXObject> rList = new List<FormXObject>();
			DictAtom pAtoms = Resolve(DictAtom.GetItem(Atom, Defines.kAPNAME)) as DictAtom;
			if (pAtoms != null) {
				// An appearance entry may be a stream or a dictionary of named streams. Both
				// levels are flattened into one list, and entries that are neither are skipped.
				foreach (KeyValuePair<string, Atom> pSubset1 in pAtoms) {
					FormXObject pForm = ResolveObj(pSubset1.Value) as FormXObject;
					if (pForm != null) rList.Add(pForm);
					else {
						DictAtom pSubAtoms2 = Resolve(pSubset1.Value) as DictAtom;
						if (pSubAtoms2 != null) {
							foreach (KeyValuePair<string, Atom> pSubset2 in pSubAtoms2) {
								FormXObject pForm2 = ResolveObj(pSubset2.Value) as FormXObject;
								if (pForm2 != null) rList.Add(pForm2);
							}
						}
					}
				}
			}
			return rList;
		}
		/// <summary>
		/// Set the appearance streams to be used to render this annotation. 
		/// To add a "State" appearance stream set the state to the "Off" or "Yes" depending on the visual effect desired and pass null for the name.
		/// To add a Check/Radio type appearance stream set the state to the associated AS value and pass null for the name
		/// To add an appearance stream with different on/off states (toggle type) pass the name as a string and set the state to null.
		/// </summary>
		/// <param name="state">The state to be used to render this annotation or null if not applicable.</param>
		/// <param name="name">The name of the appearance state or null if not applicable.</param>
		/// <param name="form">The form associated with this state and name combination. null erases any existing form.</param>
		public void SetAppearance(string state, string name, FormXObject form) {
			// Creates the appearance dictionary on demand. A null form removes the entry, and the
			// dictionary itself is left in place even when it becomes empty.
			DictAtom pDict = Resolve(DictAtom.GetItem(Atom, Defines.kAPNAME)) as DictAtom;
			if (pDict == null) {
				pDict = new DictAtom();
				DictAtom.SetItem(Atom, Defines.kAPNAME, pDict);
			}
			// With a name, the state entry is a sub-dictionary keyed by appearance name, for
			// example N → Yes → form. Without a name, the state maps straight to the form.
			if (name != null) {
				DictAtom pDict2 = Resolve(DictAtom.GetItem(pDict, state)) as DictAtom;
				if (pDict2 == null) {
					pDict2 = new DictAtom();
					DictAtom.SetItem(pDict, state, pDict2);
				}
				if (form == null) DictAtom.RemoveItem(pDict2, name);
				else DictAtom.SetItem(pDict2, name, new RefAtom(form));
			} else {
				if (form == null) DictAtom.RemoveItem(pDict, state);
				else DictAtom.SetItem(pDict, state, new RefAtom(form));
			}
		}

		private protected EmbeddedFileStreamElement CreateEmbeddedFile(FileInfo file)
		{
			string iPath = file.FullName;
			StreamObject mEmbeddedFileObject = new StreamObject(Soup, iPath);
			// Streams longer than 64 bytes are flate-compressed. Smaller ones are left raw, since
			// compression would gain little on them.
			if (mEmbeddedFileObject.Length > 64) mEmbeddedFileObject.CompressFlate();
			EmbeddedFileStreamElement mEmbeddedFileStreamElement = new EmbeddedFileStreamElement(mEmbeddedFileObject) { EntryType = Defines.kEMBEDDEDFILE, EntrySubtype = GetMimeType(iPath) };
			mEmbeddedFileStreamElement.EntryParams = new EmbeddedFileParameterElement(mEmbeddedFileStreamElement);
			// The size recorded is the original file length, taken before any compression.
			mEmbeddedFileStreamElement.EntryParams.EntrySize = (int)file.Length;
			mEmbeddedFileStreamElement.EntryParams.EntryModDate = StringAtom.DateToString(file.LastWriteTimeUtc);
			mEmbeddedFileStreamElement.EntryParams.EntryCreationDate = StringAtom.DateToString(file.CreationTimeUtc);
			return mEmbeddedFileStreamElement;
		}
		private protected EmbeddedFileStreamElement CreateEmbeddedFile(byte[] data, string name, DateTime modDate, DateTime creationDate)
		{
			StreamObject mEmbeddedFileObject = new StreamObject(Soup, data);
			if (mEmbeddedFileObject.Length > 64) mEmbeddedFileObject.CompressFlate();
			EmbeddedFileStreamElement mEmbeddedFileStreamElement = new EmbeddedFileStreamElement(mEmbeddedFileObject) { EntryType = Defines.kEMBEDDEDFILE, EntrySubtype = GetMimeType(name) };
			mEmbeddedFileStreamElement.EntryParams = new EmbeddedFileParameterElement(mEmbeddedFileStreamElement);
			mEmbeddedFileStreamElement.EntryParams.EntrySize = data.Length;
			mEmbeddedFileStreamElement.EntryParams.EntryModDate = StringAtom.DateToString(modDate);
			mEmbeddedFileStreamElement.EntryParams.EntryCreationDate = StringAtom.DateToString(creationDate);
			return mEmbeddedFileStreamElement;
		}
		/// <summary>
		/// The bounds of a flat array of x, y pairs, widened on every side by the margin.
		/// </summary>
		private protected static XRect GetVerticesRect(double[] vertices, double margin)
		{
			double left = double.MaxValue, bottom = double.MaxValue, right = double.MinValue, top = double.MinValue;
			for (int i = 0; i + 1 < vertices.Length; i += 2) {
				left = Math.Min(left, vertices[i]); right = Math.Max(right, vertices[i]);
				bottom = Math.Min(bottom, vertices[i + 1]); top = Math.Max(top, vertices[i + 1]);
			}
			return XRect.FromSides(left - margin, bottom - margin, right + margin, top + margin);
		}

		private protected static string GetMimeType(string path)
		{
			return GetMimeType(path, path.Length);
		}
		private protected static string GetMimeType(string path, int length)
		{
			// Only the last four characters are checked, so "a.gif" gives image/gif. A name
			// shorter than four characters, or with any other extension, gives null.
			if (length < 4) return null;
			int iStart = length - 4;
			if (string.Compare(path, iStart, ".gif", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "image/gif";
			if (string.Compare(path, iStart, ".jpg", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "image/jpeg";
			if (string.Compare(path, iStart, ".png", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "image/png";
			if (string.Compare(path, iStart, ".pdf", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "application/pdf";
			if (string.Compare(path, iStart, ".exe", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "application/x-msdownload";
			// This compares just four characters, so it matches only when the path ends in ".jav"
			// followed by nothing else.
			if (string.Compare(path, iStart, ".java", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "text/plain";
			return null;
		}
		private protected static XRect GetBounds(double[] points, double inset)
		{
			XRect iRect = GetBounds(points);
			// Passing a negative inset grows the bounds outward by the inset on every side, so
			// inset 2 on L=1,R=3 gives L=-1,R=5.
			iRect.Inset(-inset, -inset);
			return iRect;
		}
		/// <summary>
		/// Points are flat x,y pairs. Even indices widen left and right, odd ones widen bottom and
		/// top. For example, {1,5, 3,2} gives L=1 R=3 B=2 T=5. With no points the rectangle keeps
		/// its inverted extremes.
		/// </summary>
		private protected static XRect GetBounds(double[] points)
		{
			XRect rRect = new XRect();
			rRect.Left = double.MaxValue;
			rRect.Right = double.MinValue;
			rRect.Top = double.MinValue;
			rRect.Bottom = double.MaxValue;
			for (int iIndex = 0; iIndex < points.Length; iIndex++) {
				if ((iIndex % 2) == 0) {
					rRect.Left = Math.Min(rRect.Left, points[iIndex]);
					rRect.Right = Math.Max(rRect.Right, points[iIndex]);
				} else {
					rRect.Bottom = Math.Min(rRect.Bottom, points[iIndex]);
					rRect.Top = Math.Max(rRect.Top, points[iIndex]);
				}
			}
			return rRect;
		}

		/// <summary>
		/// Test whether the two Annotations are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two Annotations are the same.")]
		public bool Equals(Annotation other) { return base.Equals(other); }
		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The sub-type of Annotation.")]
		public string SubType {
			get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
		}
		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The visible text of the annotation.")]
		public string Contents {
			get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); }
		}
		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The full name of any form field associated with this annotation.")]
		public string FullName {
			get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
		}
		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType {
			get { FieldType rValue = Field.GetFieldType(mIndirectObject); GC.KeepAlive(this); return rValue; }
		}
		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The value of any form field associated with this annotation.")]
		public string FieldValue {
			get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
		[Category("Settings")]
		[Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation {
			get { return GetInfoInt(Defines.kAA_MK_R); }
			set {
				// Only multiples of 90 are accepted, including negatives and values beyond 360.
				if ((value % 90) != 0) throw new ArgumentException(Defines.kAA_ERROR_S_FIELD_ROTATION_MULTIPLE);
				SetInfoInt(Defines.kAA_MK_R, value);
			}
		}
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The background color of the field. ")]
		public XColor FieldBackgroundColor {
			get { return GetFieldColor(Defines.kAA_MK_BG, ref mFieldBackgroundColor, FieldBackgroundColorChanged); }
			set { SetFieldColor(Defines.kAA_MK_BG, ref mFieldBackgroundColor, value); }
		}
		/// <summary>
		/// The border color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The border color of the field. ")]
		public XColor FieldBorderColor {
			get { return GetFieldColor(Defines.kAA_MK_BC, ref mFieldBorderColor, FieldBorderColorChanged); }
			set { SetFieldColor(Defines.kAA_MK_BC, ref mFieldBorderColor, value); }
		}
		private void SetFieldColor(string key, ref XColor cached, XColor color)
		{
			// A different colour object replaces the cached one, so the old cache's change handler
			// is detached first. Otherwise edits to the stale object would still write back into
			// this annotation.
			if (cached != null) if (!ReferenceEquals(color, cached)) { cached.SetOnChangeHandler(null, null); cached = null; }
			// Only gray, RGB and CMYK colours can be stored; any other colour space throws.
			switch (color?.ColorSpace ?? ColorOperatorType.None)
			{
				case ColorOperatorType.None:
					// A null colour, or one with no colour space, is written as the default value
					// rather than removing the entry.
					SetInfo(key, Defines.kFDF_ATTRIBUTE_DEF_MK_BG_MULTI);
					break;
				case ColorOperatorType.DeviceGray:
				case ColorOperatorType.DeviceRGB:
				case ColorOperatorType.DeviceCMYK:
					SetInfo(key, color.ToArrayAtom().ToString());
					break;
				default:
					throw new ArgumentException(Defines.kAA_ERROR_ILLEGAL_ARGUMENT);
			}
		}
		/// <summary>
		/// Writes an edit of the returned background or border color back into the annotation.
		/// </summary>
		private static void FieldBackgroundColorChanged(XColor color, object observer)
		{
			Annotation annotation = (Annotation)observer;
			annotation.SetFieldColor(Defines.kAA_MK_BG, ref annotation.mFieldBackgroundColor, color);
		}
		private static void FieldBorderColorChanged(XColor color, object observer)
		{
			Annotation annotation = (Annotation)observer;
			annotation.SetFieldColor(Defines.kAA_MK_BC, ref annotation.mFieldBorderColor, color);
		}
		private XColor GetFieldColor(string key, ref XColor cached, XColor.OnChangedHandler handler)
		{
			// The colour is parsed once and cached. The change handler makes later edits to the
			// returned object write back through the setter callback. A missing or empty array
			// returns null and leaves nothing cached.
			if (cached == null) {
				ArrayAtom pArray = Atom.FromString(GetInfo(key)) as ArrayAtom;
				if ((pArray == null) || (pArray.Count <= 0)) return null;
                cached = XColor.FromArrayAtom(pArray);
				if (handler != null) cached.SetOnChangeHandler(handler, this);
			}
			return cached;
		}
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The background color of the field. ")]
		public ArrayAtom Border {
			get { return Resolve(DictAtom.GetItem(Atom, Defines.kBORDER)) as ArrayAtom; }
			set {
				if (value == null) DictAtom.RemoveItem(Atom, Defines.kBORDER);
				else DictAtom.SetItem(Atom, Defines.kBORDER, value);
			}
		}
		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions() {
			string rValue = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0); GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(rValue, "|");
		}
		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this annotation is located.")]
		public Page Page {
			get { return mObjects != null ? mObjects[XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page : null; }
			set {
				// Assigning the page it is already on does nothing, which keeps the annotation
				// from being added twice to the page's annotation array.
				Page pThisPage = Page; if (Equals(value, pThisPage)) return;
				if (pThisPage != null) {
					ArrayAtom pArray = Resolve(DictAtom.GetItem(pThisPage.Atom, Defines.kANNOTS)) as ArrayAtom;
					if (pArray != null) {
						RefAtom pAtom = new RefAtom(this);
						// Removes every reference to this annotation from the old page, not just
						// the first, so duplicates cannot survive the move.
						while (pArray.Remove(pAtom)) { }
					}
				}
				// The parent entry and the page's annotation array are kept in step: null clears
				// the parent, otherwise the parent is set and this annotation is appended.
				if (value == null) DictAtom.RemoveItem(Atom, Defines.kPARENT);
				else {
					DictAtom.SetItem(Atom, Defines.kPARENT, new RefAtom(value));
					Atoms.Atom pAnnots = DictAtom.GetItem(value.Atom, Defines.kANNOTS);
					ArrayAtom pArray = Resolve(pAnnots) as ArrayAtom;
					// An empty annotation array reached through a reference may be shared with
					// other objects, so a fresh direct array is created instead of appending to
					// it. A non-empty referenced array is appended to in place.
					if ((pArray != null) && (pArray.Count == 0) && (pAnnots is RefAtom)) pArray = null;
					if (pArray == null) pArray = (ArrayAtom)DictAtom.SetItem(value.Atom, Defines.kANNOTS, new ArrayAtom());
					pArray.Add(new RefAtom(this));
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
				if (Doc == null) return new XRect(XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				// With a document the rectangle is a live object kept in step with the rectangle
				// entry. Without one, a detached copy is returned on every call.
				if (mRect == null) mRect = new XRect(new DocToXRectSynchonizer(this, Defines.kRECT, null));
				return mRect.UpdateXRectFromDoc();
			}
			set {
				if (value == null) throw new NullReferenceException();
				// Without a document the rectangle string is stored directly, as the getter reads it.
				if (Doc == null) { mIndirectObject.set_PropString(ObjectMethod.Rect, 0, value.String); GC.KeepAlive(this); return; }
				// Reading Rect first makes sure the synchroniser in mRect exists when a document
				// is present, before the new value is pushed into it.
				XRect rect = Rect;
				mRect.UpdateDocFromXRect(value);
			}
		}
		[Category("Settings")]
		[Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection {
			get { return (XTextStyle.DirectionType)XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0)); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance() {
			string rValue = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0); GC.KeepAlive(this);
			// Any non-empty string returned by the native update is treated as an error message
			// and thrown.
			if (!string.IsNullOrEmpty(rValue)) throw PDFException.Create(Defines.kAA_ERROR_UPDATE_APPEARANCE_1_ARG + rValue);
		}
		/// <summary>
		/// Stamp this Annotation into the page. The Annotation is eliminated.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp this Annotation into the page.")]
		public void Stamp() {
			// The order matters here. The annotation is drawn into the page content first, then
			// detached from the page, and only then deleted from the document. Deleting first
			// would leave nothing to stamp.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Prepare document for drawing at the Annotation location.
		/// </summary>
		[Category("Settings")]
		[Description("Prepare document for drawing at the Annotation location.")]
		public bool Focus() {
			// Returns false without touching the document when there is no document or the
			// annotation is on no page.
			Page pg = Page; if ((Doc == null) || (pg == null)) return false;
			Doc.Page = pg.ID;
			Doc.Rect.String = Rect.String;
			return true;
		}
		/// <summary>
		/// The Annotation Flags entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags {
			get { return (AnnotationFlags)GetInfoInt(Defines.kAA_F); }
			// Flags are stored as their integer value, for example Print|ReadOnly gives 68.
			set { SetInfo(Defines.kAA_F, ((int)value).ToString()); }
		}

		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { SetAnnotationElement(new Elements.AnnotationElement(this)); }
		internal Annotation(Doc doc, string type) : base("<<" + Defines.kTYPE + "/" + Defines.kANNOT + Defines.kSUBTYPE + "/" + type + ">>") {
			// The document's current page must be a page object, because the new annotation is
			// added to the object soup and then attached to that page.
			if (!(doc.ObjectSoup[doc.Page] is Page)) throw new Exception(Defines.kAA_ERROR_NO_ROOT);
			doc.ObjectSoup.Add(this);
			Page = doc.ObjectSoup[doc.Page] as Page;
			SetAnnotationElement(new Elements.AnnotationElement(this));
		}

		internal static Objects.Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return Objects.IndirectObject.MakeArray<Annotation>(inIDs, inObjects); }

		/// <summary>
		/// Picks the subclass by first switching on subtype length and then on one distinguishing
		/// character, so a full string compare runs at most once. Each branch still compares the
		/// whole name, so an unknown subtype of matching length falls through. Several markup
		/// subtypes share TextMarkupAnnotation.
		/// </summary>
		internal static Annotation Create(NIndirectObject inIndirectObject, ObjectSoup objects, bool alwaysCreate) {
			Annotation rValue = null;
			string iSubType = inIndirectObject.GetInfo(Defines.kSUBTYPE, null);
			if (iSubType != null) {
				switch (iSubType.Length) {
					case 6:
						switch (iSubType[3]) {
							case 'a': // Square
								if (iSubType == Defines.kSUBTYPE_SQUARE) { rValue = new SquareAnnotation(inIndirectObject, objects); break; }
								break;
							case 'c': // Circle
								if (iSubType == Defines.kSUBTYPE_CIRCLE) { rValue = new CircleAnnotation(inIndirectObject, objects); break; }
								break;
							case 'e': // Screen
								if (iSubType == Defines.kSUBTYPE_SCREEN) { rValue = new ScreenAnnotation(inIndirectObject, objects); break; }
								break;
							case 'g': // Widget
								if (iSubType == Defines.kSUBTYPE_WIDGET) { rValue = new WidgetAnnotation(inIndirectObject, objects); break; }
								break;
						}
						break;
					case 8:
						switch (iSubType[0]) {
							case 'F': // FreeText
								if (iSubType == Defines.kSUBTYPE_FREETEXT) { rValue = new FreeTextAnnotation(inIndirectObject, objects); break; }
								break;
							case 'P': // PolyLine
								if (iSubType == Defines.kSUBTYPE_POLYLINE) { rValue = new PolylineAnnotation(inIndirectObject, objects); break; }
								break;
							case 'S': // Squiggly
								if (iSubType == Defines.kSUBTYPE_SQUIGGLY) { rValue = new TextMarkupAnnotation(inIndirectObject, objects); break; }
								break;
						}
						break;
					case 5:
						switch (iSubType[0]) {
							case 'P': // Popup
								if (iSubType == Defines.kSUBTYPE_POPUP) { rValue = new PopupAnnotation(inIndirectObject, objects); break; }
								break;
							case 'S': // Stamp
								if (iSubType == Defines.kSUBTYPE_STAMP) { rValue = new StampAnnotation(inIndirectObject, objects); break; }
								break;
						}
						break;
					case 4:
						switch (iSubType[3]) {
							case 'e': // Line
								if (iSubType == Defines.kSUBTYPE_LINE) { rValue = new LineAnnotation(inIndirectObject, objects); break; }
								break;
							case 'k': // Link
								if (iSubType == Defines.kSUBTYPE_LINK) { rValue = new LinkAnnotation(inIndirectObject, objects); break; }
								break;
							case 't': // Text
								if (iSubType == Defines.kSUBTYPE_TEXT) { rValue = new TextAnnotation(inIndirectObject, objects); break; }
								break;
						}
						break;
					case 9:
						switch (iSubType[0]) {
							case 'H': // Highlight
								if (iSubType == Defines.kSUBTYPE_HIGHLIGHT) { rValue = new TextMarkupAnnotation(inIndirectObject, objects); break; }
								break;
							case 'R': // RichMedia
								if (iSubType == Defines.kSUBTYPE_RICHMEDIA) { rValue = new RichMediaAnnotation(inIndirectObject, objects); break; }
								break;
							case 'S': // StrikeOut
								if (iSubType == Defines.kSUBTYPE_STRIKEOUT) { rValue = new TextMarkupAnnotation(inIndirectObject, objects); break; }
								break;
							case 'U': // Underline
								if (iSubType == Defines.kSUBTYPE_UNDERLINE) { rValue = new TextMarkupAnnotation(inIndirectObject, objects); break; }
								break;
						}
						break;
					case 7:
						if (iSubType == Defines.kSUBTYPE_POLYGON) { rValue = new PolygonAnnotation(inIndirectObject, objects); break; }
						break;
					case 14:
						if (iSubType == Defines.kSUBTYPE_FILEATTACHMENT) { rValue = new FileAttachmentAnnotation(inIndirectObject, objects); break; }
						break;
					case 2:
						if (iSubType == Defines.kSUBTYPE_3D) { rValue = new D3DAnnotation(inIndirectObject, objects); break; }
						break;
					case 3:
						if (iSubType == Defines.kSUBTYPE_INK) { rValue = new InkAnnotation(inIndirectObject, objects); break; }
						break;
				}
			}
			// An unrecognised or missing subtype still yields a plain Annotation when alwaysCreate
			// is set or the object has a non-empty rectangle entry; otherwise the result is null.
			if ((rValue == null) && (alwaysCreate || !string.IsNullOrEmpty(inIndirectObject.GetInfo(Defines.kRECT, null)))) rValue = new Annotation(inIndirectObject, objects);
			return rValue;
		}

		[Category("Settings")]
		[Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing) {
			// Disposes the rectangle synchroniser before the base object goes away.
			if (mRect != null) { mRect.Dispose(); mRect = null; }
			base.Dispose(disposing);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XColor mFieldBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XColor mFieldBorderColor;
	}
}
