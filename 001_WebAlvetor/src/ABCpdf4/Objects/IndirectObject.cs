/*
 * Wraps the underlying indirect objects of a PDF object soup in a managed class hierarchy.
 * IndirectObjectFactory.Create reads each underlying object's TypeEx and picks the matching
 * subclass, so callers get a Catalog, Annotation, Layer and so on rather than the base type.
 * Wrappers built from a string or by cloning have no ObjectSoup. Properties read and write through
 * get_Prop/set_Prop calls keyed by ObjectMethod, and navigation properties turn a returned object
 * ID back into a wrapper by indexing mObjects. Each wrapper owns its underlying object and deletes
 * it on Dispose or finalization, so members keep the wrapper reachable until each underlying call
 * returns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf4.Atoms;
using WebAlvetor.ABCpdf4.Objects;

namespace WebAlvetor.ABCpdf4.Objects
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Indirect Object.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A PDF Indirect Object.")]
	public class IndirectObject : System.ICloneable, System.IDisposable
	{
		// ----------------------------------------------------------------------

		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) 
		{
			// From here on the wrapper owns the passed object, since Dispose and the finalizer
			// call Delete on it. objects may be null, and then navigation properties such as
			// Catalog.Pages return null.
			mIndirectObject = inIndirectObject;
			mObjects = objects;
		}

		// ----------------------------------------------------------------------

		// ----------------------------------------------------------------------
		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Untyped form of the generic helper. With ObjT as IndirectObject the as-cast never
			// filters anything out, so each slot holds whatever the soup returns for that ID.
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
		{
			// A missing ID list or a missing soup gives null rather than an empty array, while an
			// empty ID list gives an empty array.
			if (inIDs == null || inObjects == null)
			{
				return null;
			}

			ObjT[] vRes = new ObjT[inIDs.Length];
			for (int ii = 0; ii < inIDs.Length; ++ii)
			{
				// Each ID is resolved through the soup's indexer, which yields the wrapper of
				// whatever subclass the factory chose for that object.
				IndirectObject vObj = inObjects[inIDs[ii]];
				// When the object is not an ObjT, the as-cast leaves a null slot instead of
				// throwing. For example, IDs {3, 7} with ObjT = Annotation, where 7 is a Page,
				// yield {annotation 3, null}. The result therefore has the same length and order
				// as inIDs.
				vRes[ii] = vObj as ObjT;
			}

			return (vRes);
		}

		// ----------------------------------------------------------------------
		internal NIndirectObject mIndirectObject;
		/// <summary>
		/// mIndirectObject is the underlying object that every member reads and writes. mObjects is
		/// the soup used to turn IDs back into wrappers, and it is null for objects made by the
		/// public constructor, FromString or Clone.
		/// </summary>
		internal ObjectSoup mObjects;
		// ----------------------------------------------------------------------

		// ----------------------------------------------------------------------

		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("IndirectObject constructor.")]
		public IndirectObject()
		{
			// Builds a stand-alone object from a null string, not attached to any soup.
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;

			// KeepAlive here and throughout the class keeps this wrapper reachable until the
			// preceding call on mIndirectObject is complete. Without it, the finalizer could
			// delete the underlying object while that call is still using it.
			GC.KeepAlive(this);
		}
	
		// ----------------------------------------------------------------------

		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value)
		{
			// The factory inspects the parsed object's type and returns the matching subclass, for
			// example a Catalog or a StreamObject, rather than a plain IndirectObject. The result
			// has no soup.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("IndirectObject destructor.")]
		~IndirectObject()
		{
			// The finalizer takes the same path as Dispose, so a wrapper that was never disposed
			// still deletes its underlying object when it is collected.
			Dispose(false);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj)
		{
			// The exact runtime types must match, so a Layer and an ImageLayer never compare equal
			// even when they wrap the same object. A null obj or one of any other type gives
			// false.
			if (obj == null || GetType() != obj.GetType()) 
			{
				return false;
			}

			// Read properties
			IndirectObject vOther = ((IndirectObject)obj);
			// Sameness is decided by NativeSame on the two underlying objects, not by reference
			// equality of the wrappers, so separately obtained wrappers can compare equal.
			bool vRes = NIndirectObject.NativeSame(this.mIndirectObject, vOther.mIndirectObject);

			// Both wrappers must stay reachable until NativeSame returns, because either one's
			// finalizer would delete an object being compared.
			GC.KeepAlive(this);
			GC.KeepAlive(vOther); 
			return (vRes);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone()
		{
			// The copy is made of the underlying object and rewrapped by the factory with no soup.
			// As a result, navigation properties on the clone, such as Catalog.Pages or
			// Annotation.Page, return null.
			IndirectObject vRes = IndirectObjectFactory.Copy(mIndirectObject);

			GC.KeepAlive(this);
			return (vRes);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			// The hash comes from the underlying object rather than the wrapper, which matches
			// Equals comparing through NativeSame.
			return XUtils.KeepAlive(this, mIndirectObject.Hash);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The string representation of the IndirectObject.")]
		public override string ToString()
		{
			// The text is the ObjectMethod.Value property of the underlying object, read at index
			// 0.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			// Deletes the underlying object now. Suppressing finalization afterwards stops the
			// finalizer from running Dispose a second time.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
		{
			// The IsNull check makes repeated calls harmless, because after the first Delete the
			// field is replaced by an empty NIndirectObject, which later calls skip. The disposing
			// and finalizing paths do the same work.
			if (mIndirectObject.IsNull == false) 
			{
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}			

			GC.KeepAlive(this);
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Class supporting required ICloneable interface.
		/// </summary>
		object ICloneable.Clone()
		{
			// Forwards to the typed Clone, so ICloneable callers also receive a subclass chosen by
			// the factory, with no soup.
			return (Clone());
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The ID of the PDF object.")]
		public int ID
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.ID);
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The Generation of the PDF object.")]
		public int Gen
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.Gen);
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The minimum version of the PDF specification required to support this object.")]
		public int Version
		{
			get
			{
				// The stored value is offset by 10 from the public one, since the getter subtracts
				// 10 and the setter adds it back. For example, setting Version to 4 stores 14, and
				// a stored 14 reads back as 4.
				return XUtils.KeepAlive(this, mIndirectObject.Version) - 10;
			}

			set
			{
				mIndirectObject.Version = (value + 10);
				GC.KeepAlive(this);
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Whether the IndirectObject is currently alive.")]
		public bool Alive
		{
			get
			{
				// The underlying Alive value is an integer, and any nonzero value reads as true.
				return (XUtils.KeepAlive(this, mIndirectObject.Alive) != 0);
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get
			{
				// Turns the pointer returned by get_Atom into a managed Atom through
				// Atom.CreateFromIntPtr, on every read of the property.
				Atom vRes = Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom()));
				return (vRes);
			}

			set
			{
				if (Equals(value) == false)
				{
					// The value handed on is the one returned by GetInsertable, and its mAtom is
					// what the underlying object stores. Both this wrapper and that value are kept
					// reachable until set_Atom returns.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}

		// ----------------------------------------------------------------------
	}

	// --------------------------------------------------------------------------
}

namespace WebAlvetor.ABCpdf4.Objects
{
	// --------------------------------------------------------------------------
    internal sealed class IndirectObjectEnumerator : IEnumerator
    {
		// ----------------------------------------------------------------------
		public IndirectObjectEnumerator(ObjectSoup col)
		{
			_col = col;
			// Starting at -1 makes the first MoveNext read index 0, and Current is null until
			// then.
			_index = -1;
			_current = null;
		}

		// ----------------------------------------------------------------------
		object IEnumerator.Current
		{
			get { return _current; }
		}

		// ----------------------------------------------------------------------
		bool IEnumerator.MoveNext()
		{
			// The index advances before the read, and Current is cleared first so that it is null
			// once enumeration has ended.
			_index++;
			_current = null;

			try
			{
				// The end of the soup is detected only by catching ArgumentOutOfRangeException
				// from the indexer, which becomes a false return. Any other exception propagates
				// to the caller of MoveNext.
				_current = _col[_index];
			}
			catch (ArgumentOutOfRangeException) { return false; }

			return true;
		}

		// ----------------------------------------------------------------------
		void IEnumerator.Reset()
		{
			// Restores the state set by the constructor, so the next MoveNext starts again at
			// index 0.
			_index = -1;
			_current = null;
		}

		// ----------------------------------------------------------------------

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ObjectSoup _col;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IndirectObject _current;
		// ----------------------------------------------------------------------
	}

	// --------------------------------------------------------------------------
}

namespace WebAlvetor.ABCpdf4.Objects
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Catalog.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("The Catalog for the document.")]
	public class Catalog : IndirectObject
	{
		// ----------------------------------------------------------------------

		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The root Pages Object.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The root Pages Object.")]
		public Pages Pages 
		{
			get 
			{ 
				if (mObjects == null) return null; 
				// The underlying object yields the Pages object's ID, which is looked up in the
				// soup. The as-cast gives null if the object found there is not a Pages wrapper.
				return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages; 
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The root Outline Object.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The root Outline Object.")]
		public Outline Outline 
		{
			get 
			{ 
				if (mObjects == null) return null; 
				// Works like Pages, looking up the Outline ID and casting to Outline.
				return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline; 
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The names of all the eForm fields in the document.")]
		public string[]	GetFieldNames()
		{
			// The names arrive as a single escaped string separated by commas, which
			// UnescapeStringToStringArray splits back into separate names.
			string vValue = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);

			return Utilities.UnescapeStringToStringArray(vValue, ",");
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields()
		{
			// The field IDs arrive as a string, are converted to integers, and are then resolved
			// in the soup. The untyped MakeArray keeps each field as whatever subclass the factory
			// chose, and a null soup makes the whole result null.
			string vValue = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);

			return IndirectObject.MakeArray(Utilities.StringToIntArray(vValue), mObjects);
		}
	}

	// --------------------------------------------------------------------------
}

namespace WebAlvetor.ABCpdf4.Objects
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Annotation.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject
	{
		// ----------------------------------------------------------------------
		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where any ID whose object is not an Annotation leaves a null entry.
			return MakeArray<Annotation>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------

		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The sub-type of Annotation.")]
		public string SubType
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0));
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The visible text of the annotation.")]
		public string Contents
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0));
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The field type of any form field associated with this annotation.")]
		public string FieldType
		{
			get
			{
				// Reads the field type at index 0 like the other string properties, but holds it
				// in a local until the wrapper has been kept alive.
				string vRes = mIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
				GC.KeepAlive(this);
				
				return vRes;
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}

			set
			{
				// FieldValue is the only writable property of Annotation, and the new value is
				// written straight to the underlying object at index 0.
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The possible values for any form field associated with this annotation.")]
		public string[]	GetFieldOptions()
		{
			string vValue = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);

			// Options use the same comma-separated, escaped format as Catalog.GetFieldNames.
			return Utilities.UnescapeStringToStringArray(vValue, ",");
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The Page on which this annotation is located.")]
		public Page Page 
		{
			get 
			{ 
				if (mObjects == null) return null;
				// Resolves the page ID in the soup, giving null when there is no soup or when the
				// object is not a Page.
				return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page; 
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect 
		{
			get 
			{
				// The rectangle is read as a string and parsed by the XRect constructor, so each
				// read produces a new XRect built from that string.
				return (new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))));
			}
		}

		// ----------------------------------------------------------------------
	}

	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Bookmark.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject
	{
		// ----------------------------------------------------------------------
		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not a Bookmark give null entries.
			return MakeArray<Bookmark>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}
	}

	// --------------------------------------------------------------------------

	/// <summary>
	/// A Layer of visible content.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A layer of visible content.")]
	public class Layer : StreamObject
	{
		// ----------------------------------------------------------------------
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Layer derives from StreamObject, so the image and graphic layers the factory creates
			// are stream objects as well.
			return MakeArray<Layer>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The rect defining the bounds of the visible content.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The rect defining the bounds of the visible content.")]
		public XRect Rect 
		{
			get 
			{ 
				// Uses the same string-to-XRect parsing as Annotation.Rect.
				return (new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)))); 
			}
		}
	}

	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Image Layer.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer
	{
		// ----------------------------------------------------------------------
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not an ImageLayer give null entries.
			return MakeArray<ImageLayer>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The PixMap containing the image data.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The PixMap containing the image data.")]
		public virtual PixMap PixMap 
		{
			get 
			{
				if (mObjects == null) return null; 
				// The image data is found through the ObjectMethod.XObject ID and is returned only
				// if the soup holds a PixMap at that ID.
				return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap; 
			}
		}
	}

	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Color Space.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A color space.")]
	public class ColorSpace : IndirectObject
	{
		// ----------------------------------------------------------------------
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not a ColorSpace give null entries.
			return MakeArray<ColorSpace>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// The type of color space.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("The type of color space.")]
		public virtual string Space
		{
			get
			{
				// Space, Name and IccProfile are virtual, so a subclass may replace how each is
				// read. Here they read the underlying properties at index 0.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Any name associated with the color space.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Any name associated with the color space.")]
		public virtual string Name
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));
			}
		}

		// ----------------------------------------------------------------------

		/// <summary>
		/// Any ICC Color Profile associated with this color space.
		/// </summary>
		[CategoryAttribute("Settings"),
		DescriptionAttribute("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
			get 
			{ 
				if (mObjects == null) return null; 
				// Looks up the profile's ID in the soup, giving null when there is no soup or when
				// the object is not an IccProfile.
				return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile; 
			}
		}
	}

	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Font.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject
	{
		// ----------------------------------------------------------------------
		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not a FontObject give null entries.
			return MakeArray<FontObject>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}
	}

	// --------------------------------------------------------------------------

	/// <summary>
	/// A PDF Graphic Layer.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer
	{
		// ----------------------------------------------------------------------
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not a GraphicLayer give null entries.
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}
	}

    // Private helper function, not in public API.
    internal static class IndirectObjectFactory
    {
		/// <summary>
		/// Maps each underlying object type to its wrapper subclass. The new wrapper takes
		/// ownership of inIndirectObject, and inObjects may be null.
		/// </summary>
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			IndirectObject vResult = null;
			// TypeEx supplies both the type code that the switch tests and the IsStreamObj flag
			// used by the default case.
			ObjectTypeEx vType = inIndirectObject.TypeEx;
			switch (vType.Type)
			{
				case ObjectType.Catalog: vResult = new Catalog(inIndirectObject, inObjects); break;
				case ObjectType.Pages: vResult = new Pages(inIndirectObject, inObjects); break;
				case ObjectType.Page: vResult = new Page(inIndirectObject, inObjects); break;
				case ObjectType.Annotation: vResult = new Annotation(inIndirectObject, inObjects); break;
				case ObjectType.Stream: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.Outline: vResult = new Outline(inIndirectObject, inObjects); break;
				case ObjectType.Font: vResult = new FontObject(inIndirectObject, inObjects); break;
				case ObjectType.Bookmark: vResult = new Bookmark(inIndirectObject, inObjects); break;
				// Image objects become an ImageLayer, a layer whose pixel data sits in a separate
				// PixMap reached through ImageLayer.PixMap.
				case ObjectType.Image: vResult = new ImageLayer(inIndirectObject, inObjects); break;
				case ObjectType.PixMap: vResult = new PixMap(inIndirectObject, inObjects); break;
				case ObjectType.Text: vResult = new TextLayer(inIndirectObject, inObjects); break;
				case ObjectType.Graphic: vResult = new GraphicLayer(inIndirectObject, inObjects); break;
				// EMF objects are wrapped as a ViewLayer, while Gecko objects get a plain Layer,
				// the same as the Layer type.
				case ObjectType.EMF: vResult = new ViewLayer(inIndirectObject, inObjects); break;
				case ObjectType.Gecko: vResult = new Layer(inIndirectObject, inObjects); break;
				case ObjectType.Layer: vResult = new Layer(inIndirectObject, inObjects); break;
				// Several types with no dedicated wrapper all become a plain StreamObject. These
				// are Grid, EPS, XRef, ObjStm, FormXObject, tiling patterns, stream shadings,
				// stream functions and embedded files.
				case ObjectType.Grid: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.EPS: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.ColorSpace: vResult = new ColorSpace(inIndirectObject, inObjects); break;
				case ObjectType.ICCProfile: vResult = new IccProfile(inIndirectObject, inObjects); break;
				case ObjectType.XRef: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.GraphicsState: vResult = new GraphicsState(inIndirectObject, inObjects); break;
				case ObjectType.ObjStm: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.FormXObject: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.TilingPattern: // flow through
				case ObjectType.StreamShading: // flow through
				case ObjectType.StreamFunction: vResult = new StreamObject(inIndirectObject, inObjects); break;
				case ObjectType.EmbeddedFile: vResult = new StreamObject(inIndirectObject, inObjects); break;
				// Unlisted types fall back on the IsStreamObj flag, getting a StreamObject for a
				// stream and the base IndirectObject otherwise, so every branch assigns a wrapper.
				default: vResult = (vType.IsStreamObj ? new StreamObject(inIndirectObject, inObjects) : new IndirectObject(inIndirectObject, inObjects)); break;
			}

			return (vResult);
		}

		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			// Clones the underlying object and wraps the clone with no soup, leaving the original
			// owned by its own wrapper.
			return (Create(inIndirectObject.Clone(), null));
		}
	}

	/// <summary>
	/// A PDF GraphicsState.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject
	{
		// ----------------------------------------------------------------------
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not a GraphicsState give null entries.
			return MakeArray<GraphicsState>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}
	}

	/// <summary>
	/// A PDF ICC Profile.
	/// </summary>
	[CategoryAttribute("Component"),
	Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject
	{
		// ----------------------------------------------------------------------
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Typed helper, where IDs of objects that are not an IccProfile give null entries.
			return MakeArray<IccProfile>(inIDs, inObjects);
		}

		// ----------------------------------------------------------------------
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}
	}
}
