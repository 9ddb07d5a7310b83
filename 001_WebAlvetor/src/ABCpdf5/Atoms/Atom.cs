using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// Summary description for Atom.
	/// </summary>
	[Category("Component")]
	[Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom : ICloneable, IDisposable
	{
		/// <summary>
		/// Native atom handle. It is always deleted on dispose, because an Atom has no owner
		/// concept.
		/// </summary>
		internal NAtom mAtom;
		internal Atom() { }
		internal Atom(NAtom inAtom) { mAtom=inAtom; }

		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Category("Settings")]
		[Description("Atom destructor.")]
		~Atom() { Dispose(false); }

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		[Category("Settings")]
		[Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(string value)
		{
			return Atom.CreateFromIntPtr(NAtom.NewFromString(value));
		}
		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// The hash is compared first as a cheap rejection. Equal PDF text then decides, so two
			// distinct atoms with the same content are equal.
			if (GetHashCode() != obj.GetHashCode()) return false;
			return ToString() == obj.ToString();
		}
		/// <summary>
		/// Creates a deep copy of the current Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current Atom.")]
		public Atom Clone()
		{
			NAtom inAtom = mAtom.get_PropAtom(AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return Atom.CreateFromIntPtr(inAtom);
		}
		/// <summary>
		/// A hash code for the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("A hash code for the Atom.")]
		public override int GetHashCode()
		{
			return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, 0));
		}
		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString()
		{
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}
		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Atom.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing)
		{
			if (mAtom.IsNull == false)
			{
				// The atom is deleted unconditionally. Atoms handed out by CreateFromIntPtr are
				// disposed this way too.
				mAtom.Delete();
				mAtom = default(NAtom);
			}
			GC.KeepAlive(this);
		}
		internal static Atom GetInsertable(Atom value)
		{
			if (value == null) value = new NullAtom();
			else value = value.GetInsertable();
			return value;
		}
		internal Atom GetInsertable()
		{
			Atom a = this;
			// Zero means the atom already belongs to a container, so a deep copy is inserted and
			// the original stays where it is.
			if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0) a = a.Clone();
			GC.KeepAlive(this);
			return a;
		}
		object ICloneable.Clone() { return Clone(); }
		void IDisposable.Dispose() { Dispose(true); GC.SuppressFinalize(this); }

		internal static Atom CreateFromIntPtr(NAtom inAtom)
		{
			Atom a = null;
			switch (inAtom.Type)
			{
				case AtomType.Bool: a=new BoolAtom(inAtom); break;
				case AtomType.Num: a=new NumAtom(inAtom); break;
				case AtomType.String: a=new StringAtom(inAtom); break;
				case AtomType.Name: a=new NameAtom(inAtom); break;
				case AtomType.Array: a=new ArrayAtom(inAtom); break;
				case AtomType.Dict: a=new DictAtom(inAtom); break;
				case AtomType.Null: a=new NullAtom(inAtom); break;
				case AtomType.Ref: a=new RefAtom(inAtom); break;
				// A stream is exposed as its dictionary. The dict handle is fetched first and the
				// stream handle is then deleted, because the new wrapper references only the dict.
				case AtomType.Stream: a=new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0)); inAtom.Delete(); break;
			}
			// Unknown types still get a wrapper, so a valid handle is never dropped.
			if (a == null) return new NullAtom(inAtom);
			return a;
		}
	}
}
