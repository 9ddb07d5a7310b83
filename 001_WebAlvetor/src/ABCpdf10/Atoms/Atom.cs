using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Atoms
{
	/// <summary>
	/// A PDF atomic object comprising a basic chunk of PDF data.
	/// </summary>
	[Category("Component"), Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom : ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom>
	{
		#region implementation
		#region data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NAtom mAtom;
		#endregion
		#region ctor
		///<exclude/>
		internal Atom() { }
		///<exclude/>
		internal Atom(NAtom inAtom) { mAtom = inAtom; }
		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Category("Settings"), Description("Atom destructor.")]
		~Atom() { Dispose(false); }
		/// <summary>
		/// Create an appropriate type of <see cref="Atom"/> from a raw PDF string representation.
		/// </summary>
		[Category("Settings"), Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(string value) { return CreateFromIntPtr(NAtom.NewFromString(value)); }
		#endregion
		#region properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IntPtr UnwrappedAtom { get { return XUtils.KeepAlive(this, mAtom.UnwrappedAtom); } }
		#endregion
		#region helpers
		internal static bool NativeSame(Atom v0, Atom v1)
		{
			bool retval = (v0 == null) ? v1 == null : (v1 == null) ? false : NAtom.NativeSame(v0.mAtom, v1.mAtom);
			GC.KeepAlive(v0);
			GC.KeepAlive(v1);
			return retval;
		}
		/// <summary>
		/// Gets the Name value from the <see cref="Atom"/> if it is a <see cref="NameAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the Name value from the Atom if it is a NameAtom.")]
		public static string GetName(Atom atom) { return (atom is NameAtom) ? ((NameAtom)atom).Text : string.Empty; }
		/// <summary>
		/// Gets the String value from the <see cref="Atom"/> if it is a <see cref="StringAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the String value from the Atom if it is a StringAtom.")]
		public static string GetText(Atom atom) { return (atom is StringAtom) ? ((StringAtom)atom).Text : string.Empty; }
		/// <summary>
		/// Gets the Boolean value from the <see cref="Atom"/> if it is a <see cref="BoolAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
		public static bool GetBool(Atom atom) { return (atom is BoolAtom) ? ((BoolAtom)atom).Truth : false; }
		/// <summary>
		/// Gets the Integer value from the <see cref="Atom"/> if it is a <see cref="NumAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the Integer value from the Atom if it is a NumAtom.")]
		public static int GetInt(Atom atom) { return (atom is NumAtom) ? ((NumAtom)atom).Num : 0; }
		/// <summary>
		/// Gets the Double value from the <see cref="Atom"/> if it is a <see cref="NumAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the Double value from the Atom if it is a NumAtom.")]
		public static double GetDouble(Atom atom) { return (atom is NumAtom) ? ((NumAtom)atom).Real : 0.0; }
		/// <summary>
		/// Gets the Object ID value from the <see cref="Atom"/> if it is a <see cref="RefAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
		public static int GetID(Atom atom) { return (atom is RefAtom) ? ((RefAtom)atom).ID : 0; }
		/// <summary>
		/// Gets the named entry from the <see cref="Atom"/> if it is a <see cref="DictAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the named entry from the Atom if it is a DictAtom.")]
		public static Atom GetItem(Atom atom, string key) { return (atom is DictAtom) ? ((DictAtom)atom)[key] : null; }
		/// <summary>
		/// Gets the indexed entry from the <see cref="Atom"/> if it is a <see cref="DictAtom"/> or <see cref="ArrayAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
		public static Atom GetItem(Atom atom, int index)
		{
			if (atom is DictAtom) { string name = ((DictAtom)atom).KeyAt(index); return ((DictAtom)atom)[name]; }
			if (atom is ArrayAtom) return ((ArrayAtom)atom)[index];
			return null;
		}
		/// <summary>
		/// Removes the named entry from the <see cref="Atom"/> if it is a <see cref="DictAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Removes the named entry from the Atom if it is a DictAtom.")]
		public static void RemoveItem(Atom atom, string key) { if (atom is DictAtom) ((DictAtom)atom).Remove(key); }
		/// <summary>
		/// Adds the named entry to the <see cref="Atom"/> if it is a <see cref="DictAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Adds the named entry to the Atom if it is a DictAtom.")]
		public static Atom SetItem(Atom atom, string key, Atom val)
		{
			Atom ret = null;
			if (atom is DictAtom) { ((DictAtom)atom)[key] = val; ret = ((DictAtom)atom)[key]; }
			return ret;
		}
		/// <summary>
		/// Add the indexed entry to the <see cref="Atom"/> if it is an <see cref="ArrayAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
		public static Atom SetItem(Atom atom, int index, Atom val)
		{
			Atom ret = null;
			if (atom is ArrayAtom) { if (index < 0) { ((ArrayAtom)atom).Add(val); index = ((ArrayAtom)atom).Count - 1; } else ((ArrayAtom)atom)[index] = val; ret = ((ArrayAtom)atom)[index]; }
			return ret;
		}
		#endregion
		#region IEquatable
		/// <summary>
		/// Test whether the two <see cref="Atom"/>s are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Atoms are the same.")]
		public bool Equals(Atom other)
		{
			// Equality is by PDF value, not identity. Two separately parsed `[1 2]` arrays are
			// equal.
			bool same = other != null && mAtom.ValueEquals(other.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return same;
		}
		/// <summary>
		/// Test whether the two <see cref="Atom"/>s are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Atoms are the same.")]
		public override bool Equals(Object obj) { return Equals(obj as Atom); }
		internal bool Equals(Atom other, ComparisonType type)
		{
			if (other == null) return false;
			// Flags combine, so Object | Atom requires both the same native node and equal values.
			if ((type & ComparisonType.Object) == ComparisonType.Object && !NativeSame(this, other)) return false;
			if ((type & ComparisonType.Atom) == ComparisonType.Atom && !Equals(other)) return false;
			return true;
		}
		///<exclude/>
		[Category("Settings"), Description("A hash code for the Atom.")]
		public override int GetHashCode() { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0)); }
		internal int GetHashCode(ComparisonType type)
		{
			// A pure Atom comparison must hash the same as the public GetHashCode, so that it
			// agrees with Equals.
			if (type == ComparisonType.Atom) return GetHashCode();
			int n = 17;
			// Each set flag folds its hash into a seed of 17, so the result matches Equals for the
			// same flag set.
			n = (type & ComparisonType.Object) == ComparisonType.Object ? Utilities.CombineHash(n, XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, 0))) : n;
			n = (type & ComparisonType.Atom) == ComparisonType.Atom ? Utilities.CombineHash(n, XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0))) : n;
			return n;
		}
		#endregion
		#region IComparable
		///<exclude/>
		public int CompareTo(Atom other)
		{
			// Null sorts before any atom.
			int v = (other == null) ? 1 : mAtom.Compare(other.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return v;
		}
		#endregion
		#region ICloneable, IDisposable
		/// <summary>
		/// Creates a deep copy of the current <see cref="Atom"/>.
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current Atom.")]
		public Atom Clone()
		{
			NAtom na = mAtom.get_PropAtom(AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return CreateFromIntPtr(na);
		}
		
		/// <summary>
		/// The string representation of the <see cref="Atom"/> as it would appear in a PDF.
		/// </summary>
		[Category("Settings"), Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString() { return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0)); }
		/// <summary>
		/// The byte array representation of the <see cref="Atom"/> as it would appear in a PDF.
		/// </summary>
		[Category("Settings"), Description("The byte array representation of the Atom as it would appear in a PDF.")]
		public byte[] GetData() { return XUtils.KeepAlive(this, ObjectUtils.GetPropData(mAtom, AtomMethod.PdfData, 0, 0, 0)); }
		/// <summary>
		/// Dispose of the <see cref="Atom"/>.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Atom.")]
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the <see cref="Atom"/>.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing)
		{
			// Both the finalizer and Dispose reach here. Resetting the handle after Delete
			// prevents a second native delete.
			if (!mAtom.IsNull)
			{
				mAtom.Delete();
				mAtom = default(NAtom);
			}
			GC.KeepAlive(this);
		}
		#endregion
		#region internals
		internal static Atom GetInsertable(Atom value)
		{
			if (value == null) value = new NullAtom();
			else value = value.GetInsertable();
			return value;
		}
		internal Atom GetInsertable()
		{
			Atom a = this;
			// A zero Detached value means the atom already belongs to a container, so a copy is
			// inserted instead. A detached atom is inserted as is.
			if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0) a = a.Clone();	//copy
			GC.KeepAlive(this);
			return a;
		}
		#endregion
		#region explicit members
		object ICloneable.Clone() { return Clone(); }
		void IDisposable.Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		#endregion
		#region static
		internal static Atom CreateFromIntPtr(NAtom inAtom) { return CreateFromIntPtr(inAtom, false, false); }
		internal static Atom CreateFromIntPtr(NAtom inAtom, bool inAllowOperators, bool inAllowStreams)
		{
			Atom a = null;
			switch (inAtom.Type)
			{
				case AtomType.Bool: a = new BoolAtom(inAtom); break;
				case AtomType.Num: a = new NumAtom(inAtom); break;
				case AtomType.String: a = new StringAtom(inAtom); break;
				case AtomType.Name: a = new NameAtom(inAtom); break;
				case AtomType.Array: a = new ArrayAtom(inAtom); break;
				case AtomType.Dict: a = new DictAtom(inAtom); break;
				case AtomType.Null: a = new NullAtom(inAtom); break;
				case AtomType.Ref: a = new RefAtom(inAtom); break;
				// A stream is exposed only through its dictionary. The stream wrapper handle is
				// deleted and the dictionary handle is kept, so callers never receive stream data
				// here.
				case AtomType.Stream:NAtom attr = inAtom.get_PropAtom(AtomMethod.Dict, 0);
					a = new DictAtom(attr);
					inAtom.Delete();
					break;
				// Operators only appear in content streams. Elsewhere this case falls through to
				// NullAtom below.
				case AtomType.Op: a = inAllowOperators ? new OpAtom(inAtom) : null; break;
				default: a = null; break;
			}
			// An unknown type or a rejected operator still yields a non-null NullAtom that owns
			// the handle, so that handle is freed on dispose.
			return (a != null) ? a : new NullAtom(inAtom);
		}
		#endregion
		#endregion
	}
}
