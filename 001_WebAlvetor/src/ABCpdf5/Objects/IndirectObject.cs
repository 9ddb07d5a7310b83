/*
 * IndirectObject is a managed wrapper that owns one native NIndirectObject handle and optionally
 * refers to the ObjectSoup the object came from. IndirectObjectFactory.Create reads the native
 * type and picks the most specific wrapper class; FromString and Clone both go through it and
 * attach no soup. Dispose or the finalizer deletes the native handle and swaps in an empty one.
 * The GC.KeepAlive calls after native calls keep the wrapper from being finalized, and its handle
 * deleted, while a call still uses the handle. IndirectObjectEnumerator walks a soup by rising
 * index until the soup's indexer throws.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf5.Atoms;


	[Category("Component")]
	[Description("A PDF Indirect Object.")]
	public class IndirectObject : ICloneable, IDisposable
	{
		// members
		///@cond INTERNAL
		// internal member & functions
		internal NIndirectObject mIndirectObject;
		/// <summary>
		/// The soup this object came from. It is null for objects built by the public constructor,
		/// FromString or Clone, which leaves soup-based lookups in subclasses with no source.
		/// </summary>
		internal ObjectSoup mObjects;

		// constructors
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			mIndirectObject = inIndirectObject;
			mObjects = objects;
		}
		///@endcond


		// public constructors
		[Category("Settings")]
		[Description("IndirectObject constructor.")]
		public IndirectObject()
		{
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
			// Keeps the wrapper reachable until the new native handle has been created and stored.
			System.GC.KeepAlive(this);
		}
		[Category("Settings")]
		[Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value)
		{
			// The factory picks the wrapper class from the parsed object's type, so the result may
			// be a subclass such as Page or StreamObject. It belongs to no soup.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}


		// public destructor
		[Category("Settings")]
		[Description("IndirectObject destructor.")]
		~IndirectObject()
		{
			// Runs only if Dispose was not called, and deletes the native handle.
			Dispose(false);
		}


		// public member functions and properties
		[Category("Settings")]
		[Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj)
		{
			// Objects of different runtime types are never equal, even when they wrap the same
			// native object. Objects of the same type are compared by NativeSame on their handles.
			if (obj == null || GetType() != obj.GetType()) {return false;}
			IndirectObject other = (IndirectObject)obj;
			bool ret = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
			// Stops either wrapper from being finalized, which would delete its handle, before the
			// native comparison finishes.
			System.GC.KeepAlive(this);
			System.GC.KeepAlive(other);
			return ret;
		}
		[Category("Settings")]
		[Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone()
		{
			// The copy is built from a cloned native handle and is not attached to any soup.
			IndirectObject ret = IndirectObjectFactory.Copy(mIndirectObject);
			System.GC.KeepAlive(this);
			return ret;
		}
		[Category("Settings")]
		[Description("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			return XUtils.KeepAlive<int>(this, mIndirectObject.Hash);
		}
		[Category("Settings")]
		[Description("The string representation of the IndirectObject.")]
		public override string ToString()
		{
			return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
		}
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			Dispose(true);
			// The native handle is already deleted at this point, so the finalizer is no longer
			// needed.
			System.GC.SuppressFinalize(this);
		}
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
		{
			// Deletes the current handle and swaps in a fresh default handle, so a second Dispose
			// or the finalizer never deletes the same native object through this wrapper again.
			if (!mIndirectObject.IsNull)
			{
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}
			System.GC.KeepAlive(this);
		}
		[Category("Settings")]
		[Description("The ID of the PDF object.")]
		public int ID
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.ID); }
		}
		[Category("Settings")]
		[Description("The Generation of the PDF object.")]
		public int Gen
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.Gen); }
		}
		[Category("Settings")]
		[Description("The minimum version of the PDF specification required to support this object.")]
		public int Version
		{
			// The native version is kept 10 higher than the public value. Example: a native 14
			// reads as 4, and setting 6 stores 16.
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.Version) - 10;}
			set { mIndirectObject.Version = value + 10; System.GC.KeepAlive(this);}
		}
		[Category("Settings")]
		[Description("Whether the IndirectObject is currently alive.")]
		public bool Alive
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.Alive) != 0; }
		}
		[Category("Settings")]
		[Description("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get {return Atom.CreateFromIntPtr(XUtils.KeepAlive<NAtom>(this, mIndirectObject.get_Atom()));}
			set 
			{
				if (!Equals(value))
				{
					// The incoming atom is replaced by its insertable form before its native atom
					// is stored on this object.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					System.GC.KeepAlive(this);
					System.GC.KeepAlive(value);
				}
			}
		}

		// explicit interface implementations
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		///@cond INTERNAL
		// internal static functions
		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<IndirectObject>(inIDs, inObjects);
		}
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
		{
			// Returns null if either input is null. Otherwise the result has one slot per ID, and
			// any ID whose object is not an ObjT gives null. Example: IDs {5, 7}, where 7 is a
			// Page, with ObjT FontObject give {font, null}.
			if (inIDs == null || inObjects == null) {return null;}
			ObjT[] nae = new ObjT[inIDs.Length];
			for (int i = 0; i < inIDs.Length; i++)
			{
				IndirectObject io = inObjects[inIDs[i]];
				nae[i] = io as ObjT;
			}
			return nae;
		}
		///@endcond
	}


	/// <summary>
	/// Walks an ObjectSoup from index 0 upward and creates no copy of the soup.
	/// </summary>
	internal sealed class IndirectObjectEnumerator : System.Collections.IEnumerator
	{
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectSoup mCollection;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mObject;
		

		// construction
		public IndirectObjectEnumerator(ObjectSoup col)
		{
			mCollection = col;
			mIndex = -1;
			mObject = null;
		}


		// System.Collections.IEnumerator implementation
		object System.Collections.IEnumerator.Current
		{
			// Unlike FieldEnumerator, this returns null before the first MoveNext or after the end
			// instead of throwing.
			get { return mObject; }
		}
		bool System.Collections.IEnumerator.MoveNext()
		{
			mIndex++;
			mObject = null;
			// The end is detected by the soup's indexer throwing ArgumentOutOfRangeException; any
			// other exception propagates out of MoveNext.
			try { mObject = mCollection[mIndex]; }
			catch (ArgumentOutOfRangeException){return false;}
			return true;
		}
		void System.Collections.IEnumerator.Reset()
		{
			mIndex = -1;
			mObject = null;
		}
	}


	///@cond INTERNAL
	internal static class IndirectObjectFactory
	{
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			ObjectTypeEx type = inIndirectObject.TypeEx;
			// Several native types share one wrapper: Gecko and Layer both become Layer, EMF
			// becomes ViewLayer, and Grid, EPS, XRef, ObjStm, form, pattern, shading, function and
			// embedded-file objects all become StreamObject.
			switch (type.Type)
			{
				case ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page: return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation: return new Annotation(inIndirectObject, inObjects);
				case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
				case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
				case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Grid: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace: return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile: return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState: return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.TilingPattern: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamShading: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamFunction: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EmbeddedFile: return new StreamObject(inIndirectObject, inObjects);
				// An unlisted type falls back on its stream flag. Example: an unlisted type with
				// IsStreamObj true becomes a StreamObject, and one without it becomes a plain
				// IndirectObject.
				default: if (!type.IsStreamObj) {return new IndirectObject(inIndirectObject, inObjects);} else {return new StreamObject(inIndirectObject, inObjects);}
			}
		}
		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			// Wraps a clone of the native handle with no soup, so the copy is independent of the
			// source wrapper's handle.
			return Create(inIndirectObject.Clone(), null);
		}
	}
	///@endcond
}
