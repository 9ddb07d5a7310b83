/*
 * Represents an annotation held in a document's object soup, either wrapping an existing native
 * indirect object or creating a new one tied to the document's current page. Create reads a string
 * from the native object and picks a subclass by matching it, falling back to a plain Annotation
 * only when asked or when a second entry is present. Properties go through one of three routes:
 * the native object's property calls, info keys, or direct edits of the atom dictionary
 * (appearances, border, page links). The field colors and the rectangle are cached in fields that
 * stay linked to the stored values, and the rectangle cache is disposed with the object.
 * Subclasses share the helpers that build embedded file streams and compute the bounds of quad
 * point arrays.
 */
#region Using
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
#endregion

namespace WebAlvetor.ABCpdf13.Objects
{
    [Category("Component"), Description("An Annotation such as a text note or hyperlink.")]
	public partial class Annotation : IndirectObject, IEquatable<Annotation>
	{   
		#region Constructors

        /// <summary>
        /// Wraps an existing native object and gives it an AnnotationElement that points back at
        /// this instance.
        /// </summary>
        internal Annotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            this.SetAnnotationElement(new AnnotationElement(this));
        }

        /// <summary>
        /// Builds a new annotation from a string made of the type between two fixed pieces. It
        /// throws unless the document's current page resolves to a Page in the soup.
        /// </summary>
        internal Annotation(Doc doc, string type) : base(am.bkj(1513023716) + type + am.bkj(1513023683))
        {
 	        if(!(doc.ObjectSoup[doc.Page] as Page is Page)) throw new Exception(am.bkj(1513023704));
            // The object joins the soup before Page is assigned, so the page's annotation array
            // refers to an object that is already in the soup.
            doc.ObjectSoup.Add(this);
            Page = doc.ObjectSoup[doc.Page] as Page;
            this.SetAnnotationElement(new AnnotationElement(this));
        }

        #endregion

        /// <summary>
        /// Returns the subclass that matches the string read from the native object, or null when
        /// nothing matches and no fallback applies.
        /// </summary>
        internal static Annotation Create(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects, bool alwaysCreate)
		{
			Annotation annotation = null;

			string sub = inIndirectObject.GetInfo(am.bkj(1512977069), null);
			// Dispatches on the string's length and then on one character, so that at most a few
			// full string comparisons run. A null string skips straight to the fallback.
			if(sub != null) switch(sub.Length)
			{
				case 6:
					switch(sub[3])
					{
						case 'a': if(sub == am.bkj(1513009366)) annotation = new SquareAnnotation(inIndirectObject, objects); break;
						case 'c': if(sub == am.bkj(1512992551)) annotation = new CircleAnnotation(inIndirectObject, objects); break;
						case 'e': if(sub == am.bkj(1512994715)) annotation = new ScreenAnnotation(inIndirectObject, objects); break;
						case 'g': if(sub == am.bkj(1512976342) ) annotation = new WidgetAnnotation(inIndirectObject, objects); break;
					}
					break;
				case 8:
					switch(sub[0])
					{
			            case 'F': if(sub == am.bkj(1513010005) ) annotation = new FreeTextAnnotation(inIndirectObject, objects); break;
						case 'P': if(sub == am.bkj(1513009956) ) annotation = new PolylineAnnotation(inIndirectObject, objects); break;
						case 'S': if(sub == am.bkj(1513009975)) annotation = new TextMarkupAnnotation(inIndirectObject, objects); break;
					}
					break;
				case 5:
					switch(sub[0])
					{
						case 'P': if(sub == am.bkj(1512993931)) annotation = new PopupAnnotation(inIndirectObject, objects); break;
						case 'S': if(sub == am.bkj(1513010038)) annotation = new StampAnnotation(inIndirectObject, objects); break;
					}
					break;
				case 4:
					switch(sub[3])
					{
						case 'e': if(sub == am.bkj(1513010014)) annotation = new LineAnnotation(inIndirectObject, objects); break;
						case 'k': if(sub == am.bkj(1512976252)) annotation = new LinkAnnotation(inIndirectObject, objects); break;
						case 't': if(sub == am.bkj(1512980017) ) annotation = new TextAnnotation(inIndirectObject, objects); break;
					}
					break;
				case 9:
					switch(sub[0])
					{
 						case 'U': if(sub == am.bkj(1513009382) ) annotation = new TextMarkupAnnotation(inIndirectObject, objects); break;
 						case 'H': if(sub == am.bkj(1513009942) ) annotation = new TextMarkupAnnotation(inIndirectObject, objects); break;
 						case 'S': if(sub == am.bkj(1513009398) ) annotation = new TextMarkupAnnotation(inIndirectObject, objects); break;
 						case 'R': if(sub == am.bkj(1513009926) ) annotation = new RichMediaAnnotation(inIndirectObject, objects); break;
					}
					break;
				case 7:
					if(sub == am.bkj(1513009340) ) annotation = new PolygonAnnotation(inIndirectObject, objects); break;
 				case 14:
					if(sub == am.bkj(1513009260) ) annotation = new FileAttachmentAnnotation(inIndirectObject, objects); break;
 				case 2:
					if(sub == am.bkj(1512998092) ) annotation = new D3DAnnotation(inIndirectObject, objects); break;
				case 3:
					if(sub == am.bkj(1513009304)) annotation = new InkAnnotation(inIndirectObject, objects); break;
			}
			
			// Unmatched or missing strings give a plain Annotation only when alwaysCreate is set
			// or the second info entry is non-empty. Otherwise the caller gets null.
			if(annotation == null && (alwaysCreate || !System.String.IsNullOrEmpty(inIndirectObject.GetInfo(am.bkj(1512964952), null)))) annotation = new Annotation(inIndirectObject, objects);
			
			return annotation;
		}

		#region PublicProperties

		/// <summary>
		/// The annotation Element.
		/// </summary>
		public AnnotationElement AnnotationElement
		{
			get { return this.mAnnotationElement; }
		}

        /// <summary>
        /// The element is set once, by each constructor, after the base object exists.
        /// </summary>
        private void SetAnnotationElement(AnnotationElement a)
		{
		    this.mAnnotationElement = a;
		}

        /// <summary>
        /// Set the color of this Annotation.
        /// </summary>
        /// <value>The color.</value>
        public XColor Color
        {
			set
			{
				// Only the color components are stored. The property has no getter, so the color
				// space is not kept here.
				AnnotationElement.EntryC = value.Components;
			}
		}

		/// <summary>
		/// Set Normal Appearance on this annotation.
		/// </summary>
		public FormXObject NormalAppearance
		{
			get
			{
				// Reads a single appearance at the state level, with no name.
				return GetAppearance(am.bkj(1512993842), null);
			}
			set
			{
				SetAppearance(am.bkj(1512993842), null, value);
			}
		}

		/// <summary>
		/// Get an appearance.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="name">Name.</param>
		public FormXObject GetAppearance(string state, string name)
		{
			// Returns null for a null state, a missing appearance dictionary, a missing state
			// entry, or an entry that does not resolve to a FormXObject.
			if(state == null) return null;
			
			Atom ao = Atom.GetItem(Resolve(Atom.GetItem(Atom, am.bkj(1512976453))), state);
			if(ao == null) return null;
			
			// With a name, the state entry is resolved as a dictionary and the form is looked up
			// one level deeper.
			if(name != null) ao = Atom.GetItem(Resolve(ao), name);
			return ResolveObj(ao) as FormXObject;
		}

		/// <summary>
		/// Get all appearances.
		/// </summary>
		public List<FormXObject> GetAppearances()
		{
			var r = new List<FormXObject>();
			DictAtom d = Resolve(Atom.GetItem(Atom, am.bkj(1512976453))) as DictAtom;
			if(d != null)
			{
				foreach(System.Collections.Generic.KeyValuePair<string, Atom> a in d)
				{
					FormXObject form = ResolveObj(a.Value) as FormXObject;
					if(form != null) r.Add(form);
					else
					{
						DictAtom e = Resolve(a.Value) as DictAtom;
						if(e != null)
						{
							foreach(System.Collections.Generic.KeyValuePair<string, Atom> f in e)
							{
								FormXObject form2 = ResolveObj(f.Value) as FormXObject;
								if(form2 != null) r.Add(form2);
							}
						}
					}
				}
			}
			return r;
		}

		/// <summary>
		/// Sets the specified appearance.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="name">Name.</param>
		/// <param name="form">Form.</param>
		public void SetAppearance(string state, string name, FormXObject form)
		{
			// Creates the appearance dictionary on first use, so both branches below can write
			// into it.
			DictAtom ap = Resolve(Atom.GetItem(Atom, am.bkj(1512976453))) as DictAtom;
			if(ap == null)
			{
				ap = new DictAtom();
				Atom.SetItem(Atom, am.bkj(1512976453), ap);
			}
			if(name != null)
			{
				// If the state entry exists but is not a dictionary, such as a direct form
				// reference, it is replaced by a new empty dictionary before the named entry is
				// written.
				DictAtom sub = Resolve(Atom.GetItem(ap, state)) as DictAtom;
				if(sub == null)
				{
					sub = new DictAtom();
					Atom.SetItem(ap, state, sub);
				}

				// A null form removes the entry instead of writing a reference, at whichever level
				// is being addressed.
				if(form == null) Atom.RemoveItem(sub, name);
				else Atom.SetItem(sub, name, new RefAtom(form));
			}
			else
			{
				if(form == null) Atom.RemoveItem(ap, state);
				else Atom.SetItem(ap, state, new RefAtom(form));
			}
		}

		#endregion
		#region PrivateMethods

        /// <summary>
        /// Loads the file through a StreamObject and reads its size and its UTC modification and
        /// creation times from the FileInfo. The subtype comes from the file's full path.
        /// </summary>
        private protected WebAlvetor.ABCpdf13.Elements.EmbeddedFileStreamElement CreateEmbeddedFile(System.IO.FileInfo file)
		{
			string file_fullname = file.FullName;
			StreamObject stream = new StreamObject(Soup, file_fullname);
			// Streams of 64 bytes or fewer are left uncompressed.
			if(stream.Length > 64) stream.CompressFlate();
			var streamElement = new WebAlvetor.ABCpdf13.Elements.EmbeddedFileStreamElement(stream)
				{
					EntryType    = am.bkj(1512979251),
					EntrySubtype = GetFileSubtype(file_fullname)
				};
			streamElement.EntryParams = new EmbeddedFileParameterElement(streamElement, CreationOptions.Default);
			streamElement.EntryParams.EntrySize = (int)file.Length;
			streamElement.EntryParams.EntryModDate = StringAtom.DateToString(file.LastWriteTimeUtc);
			streamElement.EntryParams.EntryCreationDate = StringAtom.DateToString(file.CreationTimeUtc);
			return streamElement;
		}

        /// <summary>
        /// Same as the file overload, but the size is the array length and the dates are stored
        /// exactly as passed in, without conversion to UTC.
        /// </summary>
        private protected WebAlvetor.ABCpdf13.Elements.EmbeddedFileStreamElement CreateEmbeddedFile(byte[] bytes, string name, DateTime modified, DateTime created)
		{
			StreamObject stream = new StreamObject(Soup, bytes);
			if(stream.Length > 64) stream.CompressFlate();
			var streamElement = new WebAlvetor.ABCpdf13.Elements.EmbeddedFileStreamElement(stream)
				{
					EntryType    = am.bkj(1512979251),
					EntrySubtype = GetFileSubtype(name)
				};
			streamElement.EntryParams = new EmbeddedFileParameterElement(streamElement, CreationOptions.Default);
			streamElement.EntryParams.EntrySize = bytes.Length;
			streamElement.EntryParams.EntryModDate = StringAtom.DateToString(modified);
			streamElement.EntryParams.EntryCreationDate = StringAtom.DateToString(created);
			return streamElement;
		}
        
        private protected static string GetFileSubtype(string name)
		{
            return GetFileSubtype(name, name.Length);
		}

        /// <summary>
        /// Compares the last four characters of name, up to length, case-insensitively against six
        /// fixed suffixes, and returns the value paired with the first match. For a 10-character
        /// name, s is 6, so characters 6 to 9 are compared. Names shorter than four characters, or
        /// with no matching suffix, give null.
        /// </summary>
        private protected static string GetFileSubtype(string name, int length)
        {
            if(length < 4) return null;
            int s = length - 4;
            if(String.Compare(name, s, am.bkj(1512967936), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return am.bkj(1513023645);
            if(String.Compare(name, s, am.bkj(1512968062), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return am.bkj(1513023591);
            if(String.Compare(name, s, am.bkj(1513023579), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return am.bkj(1513023574);
            if(String.Compare(name, s, am.bkj(1513023547), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return am.bkj(1513023542);
            if(String.Compare(name, s, am.bkj(1513023495), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return am.bkj(1513023506);
            if(String.Compare(name, s, am.bkj(1513023970), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return am.bkj(1513023993);
            return null;
        }

        /// <summary>
        /// Computes the plain bounds first, then passes the border negated on both axes to Inset.
        /// </summary>
        private protected static XRect GetQuadBounds(double[] quads, double border)
		{
			XRect bounds = GetQuadBounds(quads);
			bounds.Inset(-border, -border);
			return bounds;
		}

        /// <summary>
        /// Treats the array as alternating x,y values: even indices widen Left and Right, odd
        /// indices widen Bottom and Top. For {10,20, 30,5, 15,40} the result is Left 10, Right 30,
        /// Bottom 5, Top 40. An empty array leaves the starting extremes in place.
        /// </summary>
        private protected static XRect GetQuadBounds(double[] quads)
		{
			XRect bounds = new XRect();
			bounds.Left   = Double.MaxValue;
			bounds.Right  = Double.MinValue;
			bounds.Top    = Double.MinValue;
			bounds.Bottom = Double.MaxValue;
			for(int i = 0; i < quads.Length; i++) if(i%2==0)
			{
				bounds.Left  = Math.Min(bounds.Left, quads[i]);
				bounds.Right = Math.Max(bounds.Right, quads[i]);
			}
			else
			{
				bounds.Bottom = Math.Min(bounds.Bottom, quads[i]);
				bounds.Top    = Math.Max(bounds.Top, quads[i]);
			}
			return bounds;
		}

        [Category("Settings"), Description("Test whether the two Annotations are the same.")]
	    public bool Equals(Annotation other)
	    {
	        return base.Equals(other);
	    }

        [Category("Settings"), Description("The sub-type of Annotation.")]
        public string SubType
        {
            get
            {
                // KeepAlive keeps this wrapper reachable until the native call returns, so that
                // disposal cannot release mIndirectObject mid-call. The same pattern is used on
                // every native call below.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0));
            }
        }

		[Category("Settings"), Description("The visible text of the annotation.")]
		public string Contents
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0));
			}
		}
		
		[Category("Settings"), Description("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}
		
		[Category("Settings"), Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType
		{
			get
			{
			    // The field type is worked out from the native object by Field.GetFieldType.
			    FieldType result = Field.GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return result;
			}
		}

		[Category("Settings"), Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation
		{
			get
			{
				return this.GetInfoInt(am.bkj(1512964612)) ;
			}
			set
			{
				// Values that are not multiples of 90 are rejected before anything is written, so
				// 180 and -90 pass while 45 throws.
				if(value % 90 != 0) throw new ArgumentException(am.bkj(1512965098));
				this.SetInfoInt(am.bkj(1512965069), value );
			}
		}
		
		[Category("Settings"), Description("The background color of the field. ")]
		public XColor FieldBackgroundColor
		{
			get
			{
				return GetFieldColor(am.bkj(1512965074), ref mFieldBackgroundColor, new XColor.OnChangedHandler(OnFieldBackgroundColorChanged));
			}
			set
			{
				SetFieldColor(am.bkj(1512965074), ref mFieldBackgroundColor, value);
			}
		}

		[Category("Settings"), Description("The border color of the field. ")]
		public XColor FieldBorderColor
		{
			get
			{
				return GetFieldColor(am.bkj(1512965036), ref mFieldBorderColor, new XColor.OnChangedHandler(OnFieldBorderColorChanged));
			}
			set
			{
				SetFieldColor(am.bkj(1512965036), ref mFieldBorderColor, value);
			}
		}

		/// <summary>
		/// Detaches the change handler from a cached color when a different color is assigned. The
		/// stored value is then rewritten, and the next getter call rebuilds the cache.
		/// </summary>
		private void SetFieldColor(string key, ref XColor color, XColor value)
		{
			if(color != null && value != color)
			{
				color.SetOnChangeHandler(null, null);
				color = null;
			}

			// A null value maps to color type 0 and stores a fixed string. Gray, RGB and CMYK are
			// stored as the text of their array atom. Any other color space throws
			// ArgumentException.
			switch(value != null ? (XColor.ColorType)value.ColorSpace : (XColor.ColorType)0)
			{
				case (XColor.ColorType)0: SetInfo(key, am.bkj(1512965054)); return;
				case XColor.ColorType.GrayColor:
				case XColor.ColorType.RgbColor:
				case XColor.ColorType.CmykColor:
			    {
				    SetInfo(key, value.ToArrayAtom().ToString());
				    return;
				}
			}
			throw new ArgumentException(am.bkj(1512965047));
		}

		/// <summary>
		/// Parses the stored value lazily, only on the first call after the cache is cleared. A
		/// missing or empty array returns null and leaves the cache unset.
		/// </summary>
		private XColor GetFieldColor(string key, ref XColor color, XColor.OnChangedHandler OnChange)
		{
			if(color == null)
			{
				ArrayAtom a = Atom.FromString(GetInfo(key)) as ArrayAtom;
				if(a == null || a.Count <= 0) return null;
				color = XColor.FromArrayAtom(a);
				// The handler is registered with this annotation, so that changes made to the
				// returned XColor are reported back to it.
				if(OnChange != null) color.SetOnChangeHandler(OnChange, this);
			}
			return color;
		}

		[Category("Settings"), Description("The background color of the field. ")]
		public ArrayAtom Border
		{
			set
			{
				// Assigning null removes the entry, and the getter then returns null.
				if(value == null) Atom.RemoveItem(Atom, am.bkj(1512964962));
				else Atom.SetItem(Atom, am.bkj(1512964962), value);
			}
			get
			{
				return Resolve(Atom.GetItem(Atom, am.bkj(1512964962))) as ArrayAtom;
			}
		}

		[Category("Settings"), Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
			string options = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
			// The native options string is split into an array by the utility, using a fixed
			// separator string.
			return WebAlvetor.ABCpdf14.Internal.Utilities.UnescapeStringToStringArray(options, am.bkj(1512964991));
		}

		[Category("Settings"), Description("The Page on which this annotation is located.")]
		public Page Page
		{
			set
			{
				// Nothing is changed when the new page equals the current one.
				Page original = this.Page;
				if(!object.Equals(value, original))
				{
					ArrayAtom annots = original == null ? null : Resolve(Atom.GetItem(original.Atom, am.bkj(1512964983))) as ArrayAtom;
					if(annots != null)
					{
						RefAtom r = new RefAtom(this);
						while(annots.Remove(r)) {};
					}

					Atom.SetItem(Atom, am.bkj(1512964928), new RefAtom(value));
					if(value != null)
					{
						annots = Resolve(Atom.GetItem(value.Atom, am.bkj(1512964983))) as ArrayAtom;
						// A page without an annotation array gets a new one before this annotation
						// is appended.
						if(annots == null) annots = (ArrayAtom)Atom.SetItem(value.Atom, am.bkj(1512964983), new ArrayAtom());
						annots.Add(new RefAtom(this));
					}
				}
			}
			get
			{
				// The native call returns the page's ID, which is looked up in the soup. The
				// result is null if the soup is absent or the ID does not resolve to a Page.
				return mObjects == null ? null :
					mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
        	}
        }

		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			set 
			{ 
				// A null rectangle throws NullReferenceException rather than
				// ArgumentNullException.
				if(value == null) throw new NullReferenceException();
				// Without a Doc the rectangle string is stored directly, as the getter reads it.
				if(Doc == null) { mIndirectObject.set_PropString(ObjectMethod.Rect, 0, value.String); GC.KeepAlive(this); return; }

				// Reading Rect first guarantees that mRect and its synchronizer exist before the
				// update goes through it.
				XRect r = this.Rect;
				mRect.UpdateDocFromXRect(value);
			}
			get
			{
				if(Doc == null) return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				// The synchronizer is created once and then reused. Each read refreshes mRect from
				// the document and returns that same instance.
				if(mRect == null) mRect = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512964952), null));
				return mRect.UpdateXRectFromDoc();
			}
		}

		[Category("Settings"), Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection
		{
			get
			{
				// The native integer is cast straight to the enum, without any range check.
				XTextStyle.DirectionType direction = (XTextStyle.DirectionType) 
                    (XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0)));
                return direction;
			}
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value);
                GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance()
		{
			// A non-empty result string is treated as an error message and thrown as a
			// PDFException behind a fixed prefix. An empty or null result means success.
			string result = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
			GC.KeepAlive(this);
			if(!String.IsNullOrEmpty(result)) throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512964948) + result);
		}

		[Category("Settings"), Description("Stamp this Annotation into the page.")]
		public void Stamp()
		{
            // Stamps first, then detaches, then deletes the annotation from the document by its
            // ID, in that order.
            mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
		    mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
		    mObjects.Doc.Delete(ID);
            GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Prepare document for drawing at the Annotation location.")]
		public bool Focus()
		{
			// Returns false, leaving the document unchanged, when there is no document or page.
			// Otherwise it moves the document's current page and rectangle to this annotation's.
			if(Doc == null || Page == null) return false;
			Doc.Page = Page.ID;
			Doc.Rect.String = Rect.String;
			return true;
		}

		/// <summary>
		/// AnnotationFlags Enumeration.
		/// </summary>
		[Flags, Category("Settings"), Description("AnnotationFlags Enumeration.")]
		public enum AnnotationFlags
		{
            /// <summary>
            /// Invisible
            /// </summary>
            Invisible = 0x1,
            /// <summary>
            /// Hidden
            /// </summary>
            Hidden = 0x2,
            /// <summary>
            /// Print
            /// </summary>
            Print = 0x4,
            /// <summary>
            /// NoZoom
            /// </summary>
            NoZoom = 0x8,
            /// <summary>
            /// NoRotate
            /// </summary>
            NoRotate = 0x10,
            /// <summary>
            /// NoView
            /// </summary>
            NoView = 0x20,
            /// <summary>
            /// ReadOnly
            /// </summary>
            ReadOnly = 0x40,
            /// <summary>
            /// Locked
            /// </summary>
            Locked = 0x80,
            /// <summary>
            /// ToggleNoView
            /// </summary>
            ToggleNoView = 0x100,
            /// <summary>
            /// LockedContents
            /// </summary>
            LockedContents = 0x200,
		}

		/// <summary>
		/// The annotation Flags entry.
		/// </summary>
		[Category("Settings"), Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags
		{
			// The flags are stored as a decimal integer string. For example, Print | ReadOnly is
			// written as "68".
			set { SetInfo(am.bkj(1512964881), ((int)value).ToString()); }
			get { return (AnnotationFlags)GetInfoInt(am.bkj(1512964871)); }
		}

        internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Builds the array through the generic helper, with Annotation as the element type.
            return MakeArray<Annotation>(inIDs, inObjects);
        }

		[Category("Settings"), Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing)
		{
			// The rectangle cache holds a synchronizer, so it is disposed and cleared before the
			// base object is released.
			if(mRect != null) {mRect.Dispose(); mRect = null;}
			base.Dispose(disposing);
		}

        #endregion
        #region PrivateFields

        /// <summary>
        /// Set by each constructor, and read through the AnnotationElement property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AnnotationElement mAnnotationElement;
		/// <summary>
		/// Created lazily by the Rect getter when a Doc exists, and disposed in Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mRect;
		/// <summary>
		/// Cached color, filled on first read and cleared in SetFieldColor when a different color
		/// is assigned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBorderColor;
		
		#endregion
	}
}
