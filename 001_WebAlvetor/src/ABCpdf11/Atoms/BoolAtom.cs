/*
 * Wraps a native atom that holds a boolean as an integer property of 0 or 1. Constructors either
 * adopt an existing native atom or create a new Bool-typed one. Truth reads and writes that
 * property, and equality and ordering are handed to the base Atom.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Atoms
{
	/// <summary>An Atom containing a boolean value.</summary>
	[DebuggerDisplay("{ToString()}")]
	[Category("Component")]
	[Description("An Atom containing a boolean value.")]
	public sealed class BoolAtom : Atom, IEquatable<BoolAtom>, IComparable<BoolAtom>
	{
		/// <summary>
		/// Adopts an existing native atom as is, with no check of its type.
		/// </summary>
		internal BoolAtom(NAtom inAtom)
			: base(inAtom)
		{
		}

		/// <summary>Create a boolean atom.</summary>
		[Category("Settings")]
		[Description("Create a boolean atom.")]
		public BoolAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Bool);
		}

		/// <summary>Create a boolean atom from a boolean value.</summary>
		[Category("Settings")]
		[Description("Create a boolean atom from a boolean value.")]
		public BoolAtom(bool value)
		{
			mAtom = NAtom.NewFromType(AtomType.Bool);
			// True is stored as 1 and false as 0; Truth treats any nonzero value as true.
			mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
			// Keeps this wrapper reachable until the native write has finished.
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Whether the boolean is true or false.")]
		public bool Truth
		{
			get => XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0;
			set
			{
				mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Test whether the two BoolAtoms are the same.")]
		public bool Equals(BoolAtom other) => base.Equals(other);

		public int CompareTo(BoolAtom other) => base.CompareTo((Atom)other);
	}
}
