using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{

	/// <summary>
	/// A PDF atomic object comprising a basic chunk of PDF data.
	/// </summary>
	[Category("Component"),Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom : ICloneable, System.IDisposable
	{
		//the actual data
		internal NAtom mAtom;

		internal Atom()
		{
		}

		internal Atom(NAtom inAtom)
		{
			mAtom = inAtom;
		}
		
		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Category("Settings"),Description("Atom destructor.")]
		~Atom()
		{
			// Freeing still happens when Dispose was never called; on this path the disposing flag
			// makes no difference.
			Dispose(false);
		}

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		[Category("Settings"),Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(string value)
		{
			// The parsed native atom is wrapped in the subclass that matches its type, and
			// anything unrecognised becomes a NullAtom.
			return CreateFromIntPtr(NAtom.NewFromString(value));
		}
		
		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		[Category("Settings"),Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			// The cheap hash test runs first; the text comparison below is only reached when the
			// hashes match.
			if (this.GetHashCode() != obj.GetHashCode())
				return false;
			// Two atoms are equal when their PDF text is identical, so equality is by value, not
			// by reference.
			return this.ToString() == obj.ToString();
		}

		/// <summary>
		/// Creates a deep copy of the current Atom.
		/// </summary>
		[Category("Settings"),Description("Creates a deep copy of the current Atom.")]
		public Atom Clone()
		{
			// The copy is a separate native atom owned by the new wrapper.
			NAtom atom = this.mAtom.get_PropAtom(AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return Atom.CreateFromIntPtr(atom);
		}

		/// <summary>
		/// A hash code for the Atom.
		/// </summary>
		[Category("Settings"),Description("A hash code for the Atom.")]
		public override int GetHashCode()
		{
			return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, 0));
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Category("Settings"),Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString()
		{
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings"),Description("Dispose of the Atom.")]
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings"),Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing)
		{
			if (!mAtom.IsNull)
			{
				mAtom.Delete();
				// Clearing the handle makes a second Dispose, or a finalizer run after Dispose, do
				// nothing.
				mAtom = default(NAtom);
			}
			GC.KeepAlive(this);
		}

		internal static Atom GetInsertable(Atom value)
		{
			if (value == null)
				value = new NullAtom();
			else
				value = value.GetInsertable();
			return value;
		}
		internal Atom GetInsertable()
		{
			Atom result = this;
			// A Detached value of 0 means the atom is already held by a container, so a clone is
			// inserted instead; a detached atom is inserted as is.
			if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0)
				result = result.Clone();
			GC.KeepAlive(this);
			return result;
		}

		object System.ICloneable.Clone()
		{
			return Clone();
		}
		void System.IDisposable.Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal static Atom CreateFromIntPtr(NAtom inAtom)
		{
			Atom result = null;
			switch (inAtom.Type)
			{
				case AtomType.Bool:
					result = new BoolAtom(inAtom);
					break;
				case AtomType.Num:
					result = new NumAtom(inAtom);
					break;
				case AtomType.String:
					result = new StringAtom(inAtom);
					break;
				case AtomType.Name:
					result = new NameAtom(inAtom);
					break;
				case AtomType.Array:
					result = new ArrayAtom(inAtom);
					break;
				case AtomType.Dict:
					result = new DictAtom(inAtom);
					break;
				case AtomType.Null:
					result = new NullAtom(inAtom);
					break;
				case AtomType.Ref:
					result = new RefAtom(inAtom);
					break;
				case AtomType.Stream:
					// A stream is exposed as its dictionary. The stream handle is deleted once
					// that dictionary has been taken from it.
					result = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
					inAtom.Delete();
					break;
			}
			// Any type that no case handles is wrapped as a NullAtom, so the result is never null.
			if (result == null)
				return new NullAtom(inAtom);
			return result;
		}
	}
}
