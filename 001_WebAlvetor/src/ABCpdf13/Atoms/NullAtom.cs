using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;

using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Atoms {
	/// <summary>
	/// A null atom.
	/// </summary>
	[Category("Component")]
	[Description("A null atom.")]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public sealed class NullAtom : Atom,
		IEquatable<NullAtom>, IComparable<NullAtom> {

		/// <summary>
		/// Wraps an existing native atom; the public constructor creates a new one instead.
		/// </summary>
		internal NullAtom(Internal.NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create a null atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a null atom.")]
		public NullAtom() {
			// A null atom carries no value, so only its type needs to be set.
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Null);
		}

		/// <summary>
		/// Test whether the two NullAtoms are the same.
		/// </summary>
		/// <param name="other">The object to compare against.</param>
		/// <returns>Whether the two objects are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two NullAtoms are the same.")]
		public bool Equals(NullAtom other) {
			// Defers to Atom equality, so two NullAtoms compare the way the base type compares any
			// two atoms.
			return base.Equals(other);
		}

		public int CompareTo(NullAtom other) { return base.CompareTo(other); }
	}
}
