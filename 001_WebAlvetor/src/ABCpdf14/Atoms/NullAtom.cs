using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
/// <summary>
/// A null atom.
/// </summary>
[Category("Component")]
[Description("A null atom.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class NullAtom
	:Atom,IEquatable<NullAtom>,IComparable<NullAtom>
{

	internal NullAtom(NAtom inAtom)
		:base(inAtom)
	{
	}

	/// <summary>
	/// Create a null atom.
	/// </summary>
	[Category("Settings")]
	[Description("Create a null atom.")]
	public NullAtom()
	{
		// A null atom carries no value, so the type alone is enough.
		mAtom=NAtom.NewFromType(AtomType.Null);
	}

	/// <summary>
	/// Test whether the two NullAtoms are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two NullAtoms are the same.")]
	public bool Equals(NullAtom other)
	{
		// Equality and ordering are delegated to the base Atom, so all atom kinds share one rule.
		return base.Equals((Atom)other);
	}

	/// <summary>
	/// Compare the two NullAtoms for ordering.
	/// </summary>
	public int CompareTo(NullAtom other)
	{
		return base.CompareTo(other);
	}
}

}
