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
	///An atom representing a name.
	///</summary>
	[Category("Component")]
	[Description("An atom representing a name.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom>
	{
		internal NameAtom(NAtom inAtom) : base(inAtom) { }

		///<summary>
		///Create a name atom.
		///</summary>
		[Category("Settings")]
		[Description("Create a name atom.")]
		public NameAtom()
		{
			// A name atom made this way carries no text until Text is set.
			mAtom = NAtom.NewFromType(AtomType.Name);
		}

		///<summary>
		///Create a name atom from a string.
		///</summary>
		///<param name="value">Initial text of the atom.</param>
		[Category("Settings")]
		[Description("Create a name atom from a string.")]
		public NameAtom(string value)
		{
			// The native atom must exist before its name property can be set.
			mAtom = NAtom.NewFromType(AtomType.Name);
			mAtom.set_PropString(AtomMethod.Name, 0, value);
			// Keeps this wrapper reachable until the call on mAtom has returned, so it cannot be
			// collected mid-call. The same pattern follows every native call in these atoms.
			GC.KeepAlive(this);
		}

		///<summary>
		///The text of the name.
		///</summary>
		[Category("Settings")]
		[Description("The text of the name.")]
		public string Text
		{
			get
			{
				// KeepAlive returns the value it is given, so reading and keeping this object
				// alive happen in one expression.
				return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Name, 0));
			}
			set
			{
				mAtom.set_PropString(AtomMethod.Name, 0, value);
				GC.KeepAlive(this);
			}
		}

		///<summary>
		///Test whether the two NameAtoms are the same.
		///</summary>
		///<param name="other">A NameAtom to compare to this NameAtom.</param>
		///<returns>True if the NameAtoms are equal or false if they are not.</returns>
		[Category("Settings")]
		[Description("Test whether the two NameAtoms are the same.")]
		public bool Equals(NameAtom other)
		{
			return base.Equals(other);
		}

		///<summary>
		///Compares the current instance with another object of the same type.
		///</summary>
		///<param name="other">An object to compare with this instance.</param>
		public int CompareTo(NameAtom other)
		{
			return base.CompareTo(other);
		}

		///<summary>
		///Encode text into a PDF name. This format may be needed for direct insertion into a content stream.
		///</summary>
		///<param name="value">The text to encode.</param>
		///<returns>An encoded name.</returns>
		[Category("Settings")]
		[Description("Encode text into a PDF name. This format may be needed for direct insertion into a content stream.")]
		public static string Encode(string value)
		{
			// A temporary atom does the encoding through ToString, and the using block disposes it
			// once the text has been taken.
			using (NameAtom a = new NameAtom(value))
				return a.ToString();
		}
	}
}
