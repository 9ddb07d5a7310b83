using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// An indirect PDF object.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A PDF Indirect Object.")]
	public class IndirectObject : ICloneable, IDisposable
	{
		internal NIndirectObject mIndirectObject;
		internal ObjectSoup mObjects;

		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			mIndirectObject = inIndirectObject;
			mObjects = objects;

			// Ends the constructor with a keep-alive, as done around every native call.
			GC.KeepAlive(this);
		}

		internal IndirectObject(string value) : this(value, null)
		{
		}

		internal IndirectObject(string value, ObjectSoup objects)
		{
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;

			GC.KeepAlive(this);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IndirectObject constructor.")]
		public IndirectObject()
		{
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;

			GC.KeepAlive(this);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value)
		{
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IndirectObject destructor.")]
		~IndirectObject()
		{
			Dispose(false);
		}

		/// <summary>
		/// Determines whether the specified Object is equal to this one.
		/// </summary>
		/// <param name="obj">Object to compare to.</param>
		/// <returns>Equal status.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			IndirectObject obj2 = (IndirectObject)obj;
			// Equality compares the native object identity, not the wrapper instances; the types
			// must match exactly.
			bool ret = NIndirectObject.NativeSame(mIndirectObject, obj2.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(obj2);
			return ret;
		}

		/// <summary>
		/// Creates a deep copy of the indirect object.
		/// </summary>
		/// <returns>The deep copy object.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone()
		{
			IndirectObject ret = IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Creates a code which can be used to identify the object uniquely.
		/// </summary>
		/// <returns>A unique identity code.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			int val = mIndirectObject.Hash;
			return XUtils.KeepAlive(this, val);
		}

		/// <summary>
		/// Get a String representation for the IndirectObject.
		/// </summary>
		/// <returns>A string representation for the IndirectObject.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The string representation of the IndirectObject.")]
		public override string ToString()
		{
			string val = mIndirectObject.get_PropString(ObjectMethod.Value, 0);
			return XUtils.KeepAlive(this, val);
		}

		/// <summary>
		/// Dispose of an indirect object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of an indirect object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
		{
			// Deletes the native object at most once; the empty handle makes a later Dispose or
			// the finalizer do nothing.
			if (!mIndirectObject.IsNull)
			{
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Test whether pointers refer to the same object.
		/// </summary>
		internal static bool NativeSame(IndirectObject v0, IndirectObject v1)
		{
			// Two nulls count as the same; one null against a non-null is not.
			bool ret = v0 == null ? v1 == null : v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject);
			GC.KeepAlive(v0);
			GC.KeepAlive(v1);
			return ret;
		}

		/// <summary>
		/// ID of the indirect object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The ID of the PDF object.")]
		public int ID
		{
			get
			{
				int val = mIndirectObject.ID;
				return XUtils.KeepAlive(this, val);
			}
		}

		/// <summary>
		/// Generation of the IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Generation of the PDF object.")]
		public int Gen
		{
			get
			{
				int val = mIndirectObject.Gen;
				return XUtils.KeepAlive(this, val);
			}
		}

		/// <summary>
		/// The minimum version of the PDF specification required to support
		/// this object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum version of the PDF specification required to support this object.")]
		public int Version
		{
			get
			{
				int val = mIndirectObject.Version;
				// The native version is stored plus 10; for example, a native 14 reads as 4, and
				// the setter adds the 10 back.
				return XUtils.KeepAlive(this, val) - 10;
			}
			set
			{
				mIndirectObject.Version = value + 10;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether the IndirectObject is currently Alive, not deleted or nulled out.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the IndirectObject is currently alive.")]
		public bool Alive
		{
			get
			{
				int val = mIndirectObject.Alive;
				return (XUtils.KeepAlive(this, val) != 0);
			}
		}

		/// <summary>
		/// The atom contained by this object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get
			{
				return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom()));
			}

			set
			{
				// Setting an atom equal to this object is skipped. GetInsertable provides the atom
				// that is stored.
				if (!Equals(value))
				{
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// A deep copy of the atom held by this object, with all references resolved.
		/// </summary>
		/// <param name="atom">Atom to attach new atom to.</param>
		/// <returns>Atom.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom)
		{
			return Resolve(atom, false);
		}

		/// <summary>
		/// A RefAtom pointing directly to the target indirect object once resolved.
		/// </summary>
		/// <param name="atom">Atom to attach new atom to.</param>
		/// <returns>Atom.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom)
		{
			return (RefAtom)Resolve(atom, true);
		}

		internal Atom Resolve(Atom atom, bool wantRefAtom)
		{
			if (mObjects == null)
			{
				// Without a soup, references cannot be followed: a ref gives null and other atoms
				// are returned unchanged.
				return wantRefAtom || atom is RefAtom ? null : atom;
			}

			RefAtom refAtom = null;
			int safety = 0;
			while (true)
			{
				// After more than 10 hops the atom is set to null, which ends reference cycles and
				// very long chains.
				if (safety++ > 10)
				{
					atom = null;
				}
				if (atom is RefAtom)
				{
					refAtom = (RefAtom)atom;
					int id = refAtom.ID;
					IndirectObject obj = mObjects[id];
					atom = obj == null ? null : obj.Atom;
				}
				else
				{
					break;
				}
			}

			// RefAtom mode returns the last reference followed, or null if the chain does not
			// resolve.
			return wantRefAtom && atom != null ? refAtom : atom;
		}

		/// <summary>
		/// Doc can be needed for working with Atoms.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Doc containing this IndirectObject.")]
		public Doc Doc
		{
			get
			{
				return mObjects == null ? null : mObjects.Doc;
			}
		}

		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{ 
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
		{
			if (inIDs == null || inObjects == null)
			{
				// Null input gives a null array, not an empty one.
				return null;
			}

			ObjT[] ret = new ObjT[inIDs.Length];

			for (int i = 0; i < inIDs.Length; i++)
			{
				IndirectObject v0 = inObjects[inIDs[i]];
				// IDs that are missing or of another type become null entries, keeping the array
				// aligned with inIDs.
				ret[i] = v0 as ObjT;
			}

			return ret;
		}
	} 
}
