/*
 * Wraps one PDF annotation held by a native indirect object. Most properties are read and written
 * through mIndirectObject calls keyed by ObjectMethod, and a few go through info strings or
 * entries in the annotation's dictionary atom. The two colors are cached in fields: each is parsed
 * on demand from a stored array string and hooked so that edits on the returned XColor call
 * UpdateFieldBackgroundColor or UpdateFieldBorderColor. When a document exists, the rectangle is
 * cached as an XRect tied to it through a DocToXRectSynchonizer. Moving the annotation to another
 * page edits its own page entry and the annotation arrays of both pages.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects {

	/// <summary>
	/// Annotation Object.
	/// </summary>
	[Category("Component"), Description("An Annotation such as a text note or hyperlink.")]
	public partial class Annotation : IndirectObject, IEquatable<Annotation> {

		/// <summary>
		/// Cached rectangle linked to the document. It is created by the first Rect read while a
		/// document exists, and Dispose disposes it and sets it to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect	    mRect;
		/// <summary>
		/// Cached background color parsed from the stored info value. It stays null until a
		/// successful read, and it is cleared when a different XColor is assigned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBackgroundColor;
		/// <summary>
		/// Cached border color, managed the same way as mFieldBackgroundColor.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBorderColor;

		internal Annotation( NIndirectObject inIndirectObject, ObjectSoup objects ) : base(inIndirectObject, objects)
			{}
	

	// --------------------------------------------------------------------------

		internal static Annotation Create( NIndirectObject inIndirectObject, ObjectSoup objects ) {
			return new Annotation(inIndirectObject,objects);
		}


	// --------------------------------------------------------------------------

		/// <summary>
		/// Test whether the two Annotations are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Annotations are the same.")]
		public bool Equals( Annotation other ) {
			// Equality is decided entirely by the base IndirectObject comparison.
			return base.Equals(other);
		}


	// --------------------------------------------------------------------------

		/// <summary>
		/// The sub-type of Annotation. 
		/// </summary>
		[Category("Settings"), Description("The sub-type of Annotation.")]
		public string SubType {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0));
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Category("Settings"), Description("The visible text of the annotation.")]
		public string Contents {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0));
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The full name of any form field associated with this annotation.")]
		public string FullName {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType {
			get {
				// The field type is derived by Field.GetFieldType from the native object.
				// GC.KeepAlive afterwards keeps this wrapper reachable until that call has
				// returned.
				FieldType originalPropertyResult = Field.GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return originalPropertyResult;
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The value of any form field associated with this annotation.")]
		public string FieldValue {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set {
				mIndirectObject.set_PropString( ObjectMethod.FieldValue, 0, value );
				GC.KeepAlive(this);
			}
		}

	
	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
		[Category("Settings"), Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation {
			get {
				return GetInfoInt(XUtils.MakeSignatureKey('R','j','V','1'));
	 		}
			set {
				// Only multiples of 90 are accepted: 180 and -90 pass and 45 throws. The C#
				// remainder keeps the sign, so -90 % 90 is 0.
				if ( value % 90 != 0 ) throw new ArgumentException("Rotation must be a multiple of 90");
				SetInfoInt(XUtils.MakeSignatureKey('R','j','S','1'),value);
			}
		}

	
	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings"), Description("The background color of the field. ")]
		public XColor FieldBackgroundColor {
			get {
				// The lambda is attached only to a color that was parsed from storage. When
				// nothing parses, the getter returns null and no handler exists.
				return GetXColor(XUtils.MakeSignatureKey('R','j','S','3'),ref mFieldBackgroundColor,new XColor.OnChangedHandler((o,e,olde,newe) => UpdateFieldBackgroundColor()));
	 		}
			set {
	 			SetXColor(XUtils.MakeSignatureKey('R','j','S','3'),ref mFieldBackgroundColor,value);
			}
		}

	// --------------------------------------------------------------------------
		/// <summary>
		/// The border color of the field. 
		/// </summary>
		[Category("Settings"), Description("The border color of the field. ")]
		public XColor FieldBorderColor {
			get {
				// Same lazy parse-and-hook path as FieldBackgroundColor, using this property's own
				// key and cache field.
				return GetXColor(XUtils.MakeSignatureKey('R','j','S','#'),ref mFieldBorderColor,(o,e,olde,newe) => UpdateFieldBorderColor());
			}
			set {
				SetXColor(XUtils.MakeSignatureKey('R','j','S','#'),ref mFieldBorderColor,value);
			}
		}

		/// <summary>
		/// Stores a color as info text. Null or SpaceType.None becomes "na", Gray, RGB and CMYK
		/// become the text of their array atom, and any other space throws. A cached color that
		/// differs from the new value is unhooked and dropped first, so the next get reparses the
		/// stored text and attaches a fresh handler.
		/// </summary>
		private void SetXColor(string inTag, ref XColor xColor, XColor value) {
			if ( xColor != null && !object.ReferenceEquals(value, xColor) ) {
				xColor.SetOnChangeHandler(null, null);
				xColor = null;
			}
			// A null value takes the same branch as an explicit None color space.
			switch(value != null ? value.ColorSpace : XColor.SpaceType.None) {
				case XColor.SpaceType.None :
					SetInfo(inTag,"na");
					break;
				case XColor.SpaceType.Gray :
				case XColor.SpaceType.RGB :
				case XColor.SpaceType.CMYK :
					SetInfo(inTag,value.ToArrayAtom().ToString());
					break;
				default:
					throw new ArgumentException("Unsupported color space");
			}
		}

		/// <summary>
		/// Fills the cache only when it is empty. The info string is parsed as an atom, and only a
		/// non-empty array produces an XColor. Any other stored text leaves the cache null, so the
		/// method returns null and tries again on the next call.
		/// </summary>
		private XColor GetXColor(string inTag, ref XColor xColor, XColor.OnChangedHandler onChangedHandler) {
			if ( xColor == null ) {
				ArrayAtom array = Atom.FromString(GetInfo(inTag)) as ArrayAtom;
				if ( array != null && array.Count > 0 ) {
					xColor =  XColor.FromArrayAtom(array);
					if ( onChangedHandler != null ) {
						// The handler is registered together with this annotation, so edits on the
						// returned color are routed back into it.
						xColor.SetOnChangeHandler(onChangedHandler,this);
					}
				}
			}
			return xColor;
		}

	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings"), Description("The background color of the field. ")]
		public ArrayAtom Border {
			get {
				// The entry is read from the annotation's own dictionary and resolved, so an
				// indirect reference yields the array it points to. A value that is not an array
				// reads as null.
				return Resolve(Atom.GetItem(Atom,XUtils.MakeSignatureKey('B','s','1','1'))) as ArrayAtom;
	 		}
			set {
				// Assigning null deletes the entry rather than storing an empty array.
				if ( value == null ) {
					Atom.RemoveItem(Atom,XUtils.MakeSignatureKey('B','s','1','1'));
				}
				else {
					Atom.SetItem(Atom,XUtils.MakeSignatureKey('B','s','1','1'),value);
				}
	 		}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions() {
			string s = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// The native value is a single string; Utilities.UnescapeStringToStringArray splits it
			// on '|' and unescapes each entry.
			return Utilities.UnescapeStringToStringArray(s,"|");
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings"), Description("The Page on which this annotation is located.")]
		public Page Page {
			get {
				// Without an object soup there is nothing to look the page ID up in. If the ID
				// maps to something other than a Page, the as cast gives null.
				if ( mObjects != null ) {
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
				}
				return null;
			}
			set {
				// Setting the current page again does nothing. Otherwise the annotation is
				// unlinked from the old page's annotation array, its page entry is pointed at the
				// new page, and a reference to it is appended to the new page's array, which is
				// created if absent.
				var origPage = Page;

				if ( !object.Equals(value,origPage) ) {
					
					ArrayAtom annots = origPage == null ? null : Resolve(Atom.GetItem(origPage.Atom,XUtils.MakeSignatureKey('A','n','n','$'))) as ArrayAtom;
					
					if ( annots != null ) {
						RefAtom ref_ = new RefAtom(this);
						// Remove is repeated until it fails, so every duplicate reference to this
						// annotation is cleared.
						while ( annots.Remove(ref_) ) {}
					}

					Atom.SetItem(Atom,XUtils.MakeSignatureKey('P','$','t','(' ),new RefAtom(value));
				
					if ( value != null ) {
						annots = Resolve(Atom.GetItem(value.Atom,XUtils.MakeSignatureKey('A','n','n','$'))) as ArrayAtom;
						if ( annots == null ) {
							// The return value of SetItem is used as the array to append to, so
							// the reference lands in the array now stored in the page dictionary.
							annots = (ArrayAtom)Atom.SetItem(value.Atom,XUtils.MakeSignatureKey('A','n','n','$'),new ArrayAtom());
						}
						annots.Add(new RefAtom(this));
					}
				}
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect {
			get {
				// Without a document the rectangle is parsed afresh from the stored string on each
				// read, and the result is not linked back to the annotation.
				if ( Doc == null ) {
					return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect , 0)));
				}

				if ( mRect == null ) {
					// Created once and then reused. Each read calls UpdateXRectFromDoc on it and
					// returns that result.
					mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));
				}
					
				return mRect.UpdateXRectFromDoc();
			}
			set {
				if ( value == null ) {
					throw new NullReferenceException();
				}
				else if ( Doc == null ) {
					// Without a document the rectangle string is stored directly, as the getter
					// reads it.
					mIndirectObject.set_PropString(ObjectMethod.Rect, 0, value.String);
					GC.KeepAlive(this);
				}
				else {
					// Get it first in case it hasn't been allocated yet
					XRect tempRect = Rect;
					// Pushes the new value into the document through the synchronizer that the
					// Rect getter set up.
					mRect.UpdateDocFromXRect(value);
				}
			}
		}

	
	// --------------------------------------------------------------------------
		/// <summary>
		/// The default text direction.
		/// </summary>
		[Category("Settings"), Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection {
			get {
				// The stored integer is cast straight to DirectionType.
				return (XTextStyle.DirectionType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.TextDirection , 0));
			}
			set {
				mIndirectObject.set_PropInt32(ObjectMethod.TextDirection , 0, (int)value);
				GC.KeepAlive(this);
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings"), Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance() {
			// The native call returns an error message. A null or empty string means success, and
			// any other text is thrown as a PDFException.
			string ex = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance,0);
			GC.KeepAlive(this);
			if ( !String.IsNullOrEmpty(ex) ) {
				throw PDFException.Create("Could not update appearance: "+ex);
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Stamp this Annotation into the page.
		/// </summary>
		[Category("Settings"), Description("Stamp this Annotation into the page.")]
		public void Stamp() {
			// Steps run in order: the annotation is stamped into the page, then detached, then
			// deleted from the document by its ID. The return values of both native calls are
			// ignored.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp,0);
			mIndirectObject.get_PropInt32(ObjectMethod.Detach,0);
			mObjects.Doc.Delete(this.ID);
			GC.KeepAlive(this);
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Prepare document for drawing at the Annotation location.
		/// </summary>
		[Category("Settings"), Description("Prepare document for drawing at the Annotation location.")]
		public bool Focus() {
			// Returns false and changes nothing when there is no document or no page. Otherwise
			// the document's current page and rectangle are set to the annotation's, so later
			// drawing lands at its location.
			if ( Doc == null || Page == null ) return false;
			Doc.Page = Page.ID;
			Doc.Rect.String = this.Rect.String;
			return true;
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// AnnotationFlags Enumeration.
		/// </summary>
		[Category("Settings"), Description("AnnotationFlags Enumeration."), Flags]
		public enum AnnotationFlags : int {
			/// <summary>
			/// Each value is a single bit, so flags combine with |. For example, Print | ReadOnly
			/// is 4 + 64 = 68.
			/// </summary>
			Invisible = 1,
			Hidden = 2,
			Print = 4,
			NoZoom = 8,
			NoRotate = 16,
			NoView = 32,
			ReadOnly = 64,
			Locked = 128,
			ToggleNoView = 256,
			LockedContents = 512,
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// The Annotation Flags entry.
		/// </summary>
		[Category("Settings"), Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags {
			get {
				// Stored as the decimal text of the combined integer and read back as an integer
				// through GetInfoInt.
				return (AnnotationFlags)GetInfoInt( XUtils.MakeSignatureKey('F','l','a','g') );
			}
			set {
				SetInfo( XUtils.MakeSignatureKey('F','l','a','g'), ((int)value).ToString() );
			}
		}


	// --------------------------------------------------------------------------

		internal static Annotation[] MakeArray( int[] inIDs, ObjectSoup inObjects ) {
			return MakeArray<Annotation>(inIDs,inObjects);
		}


	// --------------------------------------------------------------------------

		/// <summary>
		/// Dispose of the Annotation.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Annotation.")]
		protected override void Dispose( bool disposing ) {
			// The cached rectangle is disposed before base disposal. The cached colors are left as
			// they are.
			if ( mRect != null ) {
				mRect.Dispose();
				mRect = null;
			}

			base.Dispose( disposing );
		}

	}

}
