/*
 * Wraps a PDF annotation dictionary held in a native indirect object and exposes its entries as
 * properties. Some properties read and write through native property calls keyed by ObjectMethod,
 * and others edit the dictionary's atoms directly with Atom.GetItem, SetItem and RemoveItem.
 * Create reads the Subtype entry and builds the matching subclass, falling back to the base class.
 * The two field colors and Rect are cached in fields that later reads reuse, and Dispose releases
 * the cached Rect. The Page setter keeps the P entry and the pages' Annots arrays in step, and the
 * protected helpers build embedded file streams, guess MIME types and compute point bounds for
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Elements;
namespace WebAlvetor.ABCpdf12.Objects{
	/// <summary>
	/// An Annotation such as a text note or hyperlink.
	/// </summary>
	[Category("Component")]
	[Description("An Annotation such as a text note or hyperlink.")]
	public partial class Annotation : IndirectObject, IEquatable<Annotation>{
		/// <summary>
		/// Wraps an existing native object as it stands; mAnnotationElement stays null here unless
		/// InitializeAnnotationElement sets it.
		/// </summary>
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Builds a new dictionary whose Subtype is the given type string. The current page is
		/// checked first, so a bad page index throws before anything is added to the soup.
		/// </summary>
		internal Annotation(Doc doc, string type) : base("<< /Type /Annot /Subtype /" + type + " >>")
		{
			if (doc.ObjectSoup[doc.Page] as Page == null)
			{
				throw new Exception("Document doesn't contain a page at currently selected index.");
			}

			// Registering with the soup comes before the Page assignment, which writes references
			// to this object into the page's Annots array.
			doc.ObjectSoup.Add(this);
			Page = doc.ObjectSoup[doc.Page] as Page;
			mAnnotationElement = new AnnotationElement(this);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AnnotationElement mAnnotationElement;

		/// <summary>
		/// Null for annotations wrapped by the first constructor unless InitializeAnnotationElement
		/// has supplied one.
		/// </summary>
		public AnnotationElement AnnotationElement { get { return mAnnotationElement; } }

		private void InitializeAnnotationElement(AnnotationElement value) { mAnnotationElement = value; }

		/// <summary>
		/// Write-only, and it sets the C entry through AnnotationElement, so it needs an annotation
		/// whose element has been set.
		/// </summary>
		public XColor Color
		{
			set { AnnotationElement.EntryC = value.Components; }
		}

		/// <summary>
		/// Create appropriate subclass of Annotation using the data provided in 'inIndirectObject'.
		/// </summary>
		internal static Annotation Create(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			string type = inIndirectObject.GetInfo("Subtype");
			if (type != null)
			{
			// The length and then a single character narrow the name to at most one candidate
			// before the full comparison. For example, "Circle" has length 6 and type[3] is 'c',
			// so only "Circle" is compared. A name that passes the character test but not the
			// comparison breaks out and reaches the base-class fallback.
			switch (type.Length)
			{
			case 6:
				switch (type[3])
				{
				case 'g':
					if (type == "Widget") return new WidgetAnnotation(inIndirectObject, objects);
					break;
				case 'a':
					if (type == "Square") return new SquareAnnotation(inIndirectObject, objects);
					break;
				case 'c':
					if (type == "Circle") return new CircleAnnotation(inIndirectObject, objects);
					break;
				case 'e':
					if (type == "Screen") return new ScreenAnnotation(inIndirectObject, objects);
					break;
				}
				break;
			case 8:
				switch (type[0])
				{
				case 'P':
					if (type == "PolyLine") return new PolylineAnnotation(inIndirectObject, objects);
					break;
				// "Squiggly", "Underline", "Highlight" and "StrikeOut" all produce the same
				// TextMarkupAnnotation class.
				case 'S':
					if (type == "Squiggly") return new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case 'F':
					if (type == "FreeText") return new FreeTextAnnotation(inIndirectObject, objects);
					break;
				}
				break;
			case 5:
				switch (type[0])
				{
				case 'P':
					if (type == "Popup") return new PopupAnnotation(inIndirectObject, objects);
					break;
				case 'S':
					if (type == "Stamp") return new StampAnnotation(inIndirectObject, objects);
					break;
				}
				break;
			case 4:
				switch (type[3])
				{
				case 'e':
					if (type == "Line") return new LineAnnotation(inIndirectObject, objects);
					break;
				case 't':
					if (type == "Text") return new TextAnnotation(inIndirectObject, objects);
					break;
				case 'k':
					if (type == "Link") return new LinkAnnotation(inIndirectObject, objects);
					break;
				}
				break;
			case 9:
				switch (type[0])
				{
				case 'U':
					if (type == "Underline") return new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case 'H':
					if (type == "Highlight") return new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				case 'S':
					if (type == "StrikeOut") return new TextMarkupAnnotation(inIndirectObject, objects);
					break;
				// A nine-letter name starting with 'T' has no subclass here and falls through to
				// the plain Annotation.
				case 'T':
					break;
				case 'R':
					if (type == "RichMedia") return new RichMediaAnnotation(inIndirectObject, objects);
					break;
				}
				break;
			case 7:
				if (type == "Polygon") return new PolygonAnnotation(inIndirectObject, objects);
				break;
			case 14:
				if (type == "FileAttachment") return new FileAttachmentAnnotation(inIndirectObject, objects);
				break;
			case 2:
				if (type == "3D") return new D3DAnnotation(inIndirectObject, objects);
				break;
			case 3:
				if (type == "Ink") return new InkAnnotation(inIndirectObject, objects);
				break;
			}
			}

			// unrecognized type, also catches null
			return new Annotation(inIndirectObject, objects);
		}

		[Category("Settings")]
		[Description("Test whether the two Annotations are the same.")]
		public bool Equals(Annotation inOther)
		{
			// Equality is whatever IndirectObject defines. An Annotation compares as its base
			// type.
			return base.Equals(inOther as IndirectObject);
		}

		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The sub-type of Annotation.")]
		public string SubType { get { return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); } }

		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The visible text of the annotation.")]
		public string Contents { get { return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); } }

		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The full name of any form field associated with this annotation.")]
		public string FullName { get { return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); } }

		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType { get { FieldType ret = Field.GetFieldType(mIndirectObject); GC.KeepAlive(this); return ret; } }

		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get
			{
				return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set
			{
				// Writes the value through the native object. The GC.KeepAlive call after it keeps
				// this wrapper reachable until the native call has returned.
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
		[Category("Settings")]
		[Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation
		{ 
			get { return GetInfoInt("MK.R"); }
			set
			{
				// Only multiples of 90 pass. Values such as -90 or 450 are accepted and stored
				// unchanged, while 45 throws before anything is written.
				if (value % 90 != 0)
				{
					throw new ArgumentException("Attempting to set unsupported rotation setting");
				}
				SetInfoInt("MK.R", value);
			}
		}

		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The background color of the field. ")]
		public XColor FieldBackgroundColor
		{
			get
			{
				return GetColor("MK.BG", ref mFieldBackgroundColor, OnFieldBackgroundColorChanged);
			}
			set
			{
				SetColor("MK.BG", ref mFieldBackgroundColor, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBackgroundColor;

		/// <summary>
		/// The border color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The border color of the field. ")]
		public XColor FieldBorderColor
		{
			get
			{
				return GetColor("MK.BC", ref mFieldBorderColor, OnFieldBorderColorChanged);
			}
			set
			{
				SetColor("MK.BC", ref mFieldBorderColor, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBorderColor;

		/// <summary>
		/// Writes a color array into the entry but does not cache setToThis, so the next read
		/// parses the entry again and returns a new XColor.
		/// </summary>
		private void SetColor(string infoName, ref XColor cachedXColor, XColor setToThis)
		{
			// A different color replacing the cached one has its change handler detached and the
			// cache cleared. Passing the cached object itself keeps both.
			if (cachedXColor != null && !object.ReferenceEquals(setToThis, cachedXColor))
			{ 
				// clear it out in replacement situation
				cachedXColor.SetOnChangeHandler(null, null);
				cachedXColor = null;
			}
			switch (setToThis != null ? setToThis.ColorSpace : XColorSpaceType.None)
			{
				case XColorSpaceType.None:
					// A null color is written as an empty array, which GetColor reads back as
					// null.
					SetInfo(infoName, "[ ]");
					return;
				case XColorSpaceType.Gray:
				case XColorSpaceType.RGB:
				case XColorSpaceType.CMYK:
					SetInfo(infoName, setToThis.ToArrayAtom().ToString());
					return;
				default:
					// The cache has already been cleared by this point, but the entry itself is
					// left unchanged.
					throw new ArgumentException("Unsupported XColorSpaceType");
			}
		}

		private XColor GetColor(string infoName, ref XColor cachedXColor, XColor.OnChangedHandler onChanged)
		{
			// Parses the entry lazily. A missing or empty array returns null without caching, so
			// each later read parses again.
			if (cachedXColor == null)
			{
				ArrayAtom versus = Atom.FromString(GetInfo(infoName)) as ArrayAtom;
				if (versus == null || versus.Count == 0)
				{
					return null;
				}
				cachedXColor = XColor.FromArrayAtom(versus);
				if (onChanged != null)
				{
					// Later edits to the returned XColor reach the supplied handler, with this
					// annotation as its context.
					cachedXColor.SetOnChangeHandler(onChanged, this);
				}
			}
			return cachedXColor;
		}

		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The background color of the field. ")]
		public ArrayAtom Border
		{
			get
			{
				// Null when the Border entry is absent or does not resolve to an array. Setting
				// null removes the entry.
				return Resolve(Atom.GetItem(Atom, "Border")) as ArrayAtom;
			}
			set
			{	if (value == null)
				{
					Atom.RemoveItem(Atom, "Border");
				}
				else
				{
					Atom.SetItem(Atom, "Border", value);
				}
			}
		}

		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
			string escapedString = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// The native call returns every option in one escaped string, which is split at each
			// "\r\r" separator.
			return Utilities.UnescapeStringToStringArray(escapedString, "\r\r");
		}

		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this annotation is located.")]
		public Page Page
		{
			get
			{
				// The native call gives the page's object ID, which is looked up in the soup. The
				// result is null when there is no soup or the object is not a Page.
				return (mObjects == null) ? null : mObjects[KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
			}
			set
			{
				Page old = Page;
				// Assigning the current page again changes nothing.
				if (!object.Equals(value, old))
				{
					// remove from array if one exists
					ArrayAtom annots = (old == null) ? null : Resolve(Atom.GetItem(old.Atom, "Annots")) as ArrayAtom;
					if (annots != null)
					{
						RefAtom me = new RefAtom(this);
						// Removes every reference to this annotation, not just the first. For
						// example, an Annots array of [a, this, this] becomes [a].
						while (annots.Remove(me)){}
					}
					// The P entry is written even when value is null.
					Atom.SetItem(Atom, "P", new RefAtom(value));
					if (value != null)
					{
						annots = Resolve(Atom.GetItem(value.Atom, "Annots")) as ArrayAtom;
						if (annots == null)
						{
							// A page without an Annots array gets a new one, so the annotation is
							// always appended to an array.
							annots = Atom.SetItem(value.Atom, "Annots", new ArrayAtom()) as ArrayAtom;
						}
						annots.Add(new RefAtom(this));
					}
				}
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
				if (Doc == null)
				{
					// Without a Doc, each read parses the native rectangle string into a new,
					// unsynchronized XRect.
					return new XRect(KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				}
				else
				{
					if (mRect == null)
					{
						// The cached XRect is bound to the "Rect" entry and refreshed from the
						// document on every read.
						mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));						
					}
					return mRect.UpdateXRectFromDoc();
				}
			}
			set
			{
				if (value == null)
				{
					throw new NullReferenceException();
				}

				// Without a Doc the rectangle string is stored directly, as the getter reads it.
				if (Doc == null)
				{
					mIndirectObject.set_PropString(ObjectMethod.Rect, 0, value.String);
					GC.KeepAlive(this);
					return;
				}
				// Reading Rect first makes sure mRect exists before it is used.
				XRect me = Rect;
				// mRect stays the same object; the coordinates of value are pushed into the
				// document instead of value replacing the cache.
				mRect.UpdateDocFromXRect(value);
				return;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mRect;

		/// <summary>
		/// The default text direction.
		/// </summary>
		[Category("Settings")]
		[Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection
		{
			// The native integer is cast to the enum without a range check.
			get { return (XTextStyle.DirectionType)KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0)); }
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance()
		{
			string e = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
			GC.KeepAlive(this);
			// The native call returns error text, and a null or empty result means success.
			if (!(string.IsNullOrEmpty(e)))
			{
				throw PDFException.Create("Failed to UpdateAppearance - " + e);
			}
		}

		/// <summary>
		/// Stamp this Annotation into the page.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp this Annotation into the page.")]
		public void Stamp()
		{
			// Stamping and detaching run first, and the deletion by ID comes after them. The
			// integer results are not used; the calls are made for their effect.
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
		public bool Focus()
		{
			if (Doc == null || Page == null)
			{
				return false;
			}
			Doc.Page = Page.ID;
			// Selecting the page and copying the rectangle string means later drawing on the Doc
			// lands inside the annotation's area.
			Doc.Rect.String = Rect.String;
			return true;
		}

		/// <summary>
		/// AnnotationFlags Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("AnnotationFlags Enumeration.")]
		[Flags]
		public enum AnnotationFlags
		{
			/// <summary>
			/// Bit values combine, and Flags stores the sum. For example, Print | ReadOnly is 0x44
			/// and is written as "68".
			/// </summary>
			Invisible = 0x1,
			Hidden = 0x2,
			Print = 0x4,
			NoZoom = 0x8,
			NoRotate = 0x10,
			NoView = 0x20,
			ReadOnly = 0x40,
			Locked = 0x80,
			ToggleNoView = 0x100,
			LockedContents = 0x200
		}

		/// <summary>
		/// The Annotation Flags entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags
		{
			get { return (AnnotationFlags)GetInfoInt("F"); }
			set { SetInfo("F", ((int)value).ToString()); }
		}

		/// <summary>
		/// Hides the base MakeArray so callers get Annotation-typed results from the generic
		/// helper.
		/// </summary>
		internal new static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
		}

		public FormXObject NormalAppearance
		{
			// The normal appearance uses the "N" state with no sub-name, so it reads and writes
			// the stream referenced directly by that entry.
			get { return GetAppearance("N", null); }
			set { SetAppearance("N", null, value); }
		}

		public FormXObject GetAppearance(string state, string name)
		{
			// A null state returns null before the AP dictionary is consulted.
			if (state == null)
			{
				return null;
			}
			Atom res = Atom.GetItem(Resolve(Atom.GetItem(Atom, "AP")), state);
			if (res == null)
			{
				return null;
			}
			if (name != null)
			{
				// With a name, the state entry is treated as a dictionary of named streams, such
				// as state "N" and then the name inside it.
				res = Atom.GetItem(Resolve(res), name);
			}
			return ResolveObj(res) as FormXObject;
		}

		public void SetAppearance(string state, string name, FormXObject form)
		{
			DictAtom dict = Resolve(Atom.GetItem(Atom, "AP")) as DictAtom;
			if (dict == null)
			{
				dict = new DictAtom();
				Atom.SetItem(Atom, "AP", dict);
			}
			if (name != null)
			{
				// If the state entry exists but does not resolve to a dictionary, for example a
				// direct stream reference, it is replaced by a new empty dictionary and the old
				// value is lost.
				DictAtom stateDict = Resolve(Atom.GetItem(dict, state)) as DictAtom;
				if (stateDict == null)
				{
					stateDict = new DictAtom();
					Atom.SetItem(dict, state, stateDict);
				}
				if (form == null)
				{
					// Removing entries leaves the AP and state dictionaries in place even when
					// they become empty.
					Atom.RemoveItem(stateDict, name);
				}
				else
				{
					Atom.SetItem(stateDict, name, new RefAtom(form));
				}
			}
			else if (form == null)
			{
				Atom.RemoveItem(dict, state);
			}
			else
			{
				Atom.SetItem(dict, state, new RefAtom(form));
			}
		}

		[Category("Settings")]
		[Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing)
		{
			// Releases the cached rectangle before the base dispose. Nulling it means a second
			// Dispose call skips this step.
			if (mRect != null)
			{
				mRect.Dispose();
				mRect = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates an EmbeddedFileStreamElement from disk.
		/// </summary>
		private protected EmbeddedFileStreamElement ProcessEmbeddedFile(FileInfo inFile)
		{
			string name = inFile.FullName;
			StreamObject stream = new StreamObject(Soup, name);
			// Only streams longer than 64 bytes are Flate-compressed. A 40-byte file, for example,
			// is stored as is.
			if (stream.Length > 64)
			{
				stream.CompressFlate();
			}
			EmbeddedFileStreamElement file = new EmbeddedFileStreamElement(stream)
			{
				EntryType = "EmbeddedFile",
				EntrySubtype = DeriveMimeType(name)
			};
			file.EntryParams = new EmbeddedFileParameterElement(file, CreationOptions.Default);
			// The size and both dates come from the file system, with the dates taken in UTC.
			file.EntryParams.EntrySize = (int)inFile.Length;
			file.EntryParams.EntryModDate = StringAtom.DateToString(inFile.LastWriteTimeUtc);
			file.EntryParams.EntryCreationDate = StringAtom.DateToString(inFile.CreationTimeUtc);
			return file;
		}

		/// <summary>
		/// Creates an EmbeddedFileStreamElement from memory.
		/// </summary>
		private protected EmbeddedFileStreamElement ProcessEmbeddedFile(byte[] inBytes, string filename, DateTime modDate, DateTime createDate)
		{
			StreamObject stream = new StreamObject(Soup, inBytes);
			// Uses the same 64-byte compression threshold as the file version.
			if (stream.Length > 64)
			{
				stream.CompressFlate();
			}
			EmbeddedFileStreamElement file = new EmbeddedFileStreamElement(stream)
			{
				EntryType = "EmbeddedFile",
				EntrySubtype = DeriveMimeType(filename)
			};
			file.EntryParams = new EmbeddedFileParameterElement(file, CreationOptions.Default);
			file.EntryParams.EntrySize = inBytes.Length;
			// The caller's dates are converted as given, with no UTC adjustment.
			file.EntryParams.EntryModDate = StringAtom.DateToString(modDate);
			file.EntryParams.EntryCreationDate = StringAtom.DateToString(createDate);
			return file;
		}

		/// <summary>
		/// Determines a guessed MimeType based upon a given filename.
		/// </summary>
		private protected static string DeriveMimeType(string inFile) { return DeriveMimeType(inFile, inFile.Length); }

		private protected static string DeriveMimeType(string inFile, int inLength)
		{
			// inLength lets a caller test a prefix of the string. Only the four characters ending
			// at inLength are compared, ignoring case.
			if (inLength < 4)
			{
				return null;
			}
			int suffixStart = inLength - 4;
			// For example, "photo.JPG" has length 9, so suffixStart is 5 and ".JPG" matches
			// ".jpg", giving image/jpeg. A five-letter suffix such as ".jpeg" or ".html" does not
			// match and yields null.
			if (string.Compare(inFile, suffixStart, ".png", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "image/png";
			}
			if (string.Compare(inFile, suffixStart, ".jpg", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "image/jpeg";
			}
			if (string.Compare(inFile, suffixStart, ".gif", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "image/gif";
			}
			if (string.Compare(inFile, suffixStart, ".htm", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "text/html";
			}
			if (string.Compare(inFile, suffixStart, ".pdf", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "application/pdf";
			}
			if (string.Compare(inFile, suffixStart, ".mov", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "video/quicktime";
			}
			return null;
		}

		/// <summary>
		/// Given an array of points describes a region outside of the bounds of these points (for link drawing and SquiggyText, LineMarkup, and other annotations).
		/// </summary>
		private protected static XRect ConstructBounds(double[] points, double inMargin)
		{
			XRect ret = ConstructBounds(points);
			// The bounds are inset by the negated margin, so a positive margin pushes the edges
			// outward.
			ret.Inset(-inMargin,-inMargin);
			return ret;
		}

		/// <summary>
		/// Given an array of points describes a region around points (for link and other annotations).
		/// </summary>
		private protected static XRect ConstructBounds(double[] points)
		{
			XRect ret = new XRect();

			// The sentinels make the first point set all four edges. An empty array leaves the
			// rectangle inverted, with Left at double.MaxValue and Right at double.MinValue.
			ret.Left = double.MaxValue;
			ret.Right = double.MinValue;
			ret.Top = double.MinValue;
			ret.Bottom = double.MaxValue;
			for (int i = 0, e = points.Length; i < e; i++)
			{
				// Points alternate x and y. For example, [10, 20, 30, 5] gives Left 10, Right 30,
				// Bottom 5 and Top 20. With an odd count, the last x is used without any y.
				if (i % 2 == 0)
				{
					ret.Left = Math.Min(ret.Left, points[i]);
					ret.Right = Math.Max(ret.Right, points[i]);
				}
				else
				{
					ret.Bottom = Math.Min(ret.Bottom, points[i]);
					ret.Top = Math.Max(ret.Top, points[i]);
				}
			}
			return ret;
		}
	}
}
