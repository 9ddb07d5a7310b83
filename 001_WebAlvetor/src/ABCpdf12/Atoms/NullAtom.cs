#region Using directives
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
#endregion

namespace WebAlvetor.ABCpdf12.Atoms
{
	///<summary>
	///A null atom.
	///</summary>
	[Category("Component")]
	[Description("A null atom.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class NullAtom : Atom, IEquatable<NullAtom>, IComparable<NullAtom>
	{
		/// <summary>
		/// Wraps an existing native atom. The public constructor instead creates a new one.
		/// </summary>
		internal NullAtom(NAtom inAtom) : base(inAtom) { }

		///<summary>
		///Create a null atom.
		///</summary>
		[Category("Settings")]
		[Description("Create a null atom.")]
		public NullAtom()
		{
			// A null atom has no value to set, so creating it by type is enough.
			mAtom = NAtom.NewFromType(AtomType.Null);
		}

		///<summary>
		///Test whether the two NullAtoms are the same.
		///</summary>
		///<param name="other">A NullAtom to compare to this NullAtom.</param>
		///<returns>True if the NullAtoms are equal or false if they are not.</returns>
		[Category("Settings")]
		[Description("Test whether the two NullAtoms are the same.")]
		public bool Equals(NullAtom other)
		{
			// Equality and ordering come from the Atom base class; this overload only narrows the
			// type.
			return base.Equals(other);
		}

		///<summary>
		///Compares the current instance with another object of the same type.
		///</summary>
		///<param name="other">An object to compare with this instance.</param>
		public int CompareTo(NullAtom other)
		{
			return base.CompareTo(other);
		}
	}
}
