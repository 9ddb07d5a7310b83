using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf13.Atoms
{
	/// <summary>
	/// BoolAtom is an Atom that wraps a boolean.
	/// </summary>
	[Category ("Component")]
	[Description ("An Atom containing a boolean value.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class BoolAtom : Atom, IEquatable<BoolAtom>, IComparable<BoolAtom>
	{
		/// <summary>Internal.</summary>
		internal BoolAtom (NAtom inAtom) : base (inAtom) { }

		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		[Category ("Settings")]
		[Description ("Create a boolean atom.")]
		public BoolAtom () {

			mAtom = NAtom.NewFromType(AtomType.Bool);
		}

		/// <summary>
		/// Create a boolean atom from a boolean value.
		/// </summary>
		[Category ("Settings")]
		[Description ("Create a boolean atom from a boolean value.")]
		public BoolAtom (
				bool value) {

			mAtom = NAtom.NewFromType(AtomType.Bool);
			// The value is stored natively as 1 or 0.
			mAtom.set_PropInt32 (AtomMethod.BoolValue, 0, (value == true) ? 1 : 0);
			
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Whether the boolean is true or false.
		/// </summary>
		[Category("Settings")]
		[Description ("Whether the boolean is true or false.")]
		public bool Truth
		{
			get {
			
				// Any nonzero native value reads as true.
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0;
			}
			set {
				mAtom.set_PropInt32 (AtomMethod.BoolValue, 0, (value == true) ? 1 : 0);

				GC.KeepAlive(this);
			}
		}



		/// <summary>Whether two atoms are identical.</summary> 
		[Category("Settings")]
		[Description("Test whether the two BoolAtoms are the same.")]
		public bool Equals (BoolAtom other) {
			
			// This delegates to the base comparison so it matches Equals(Atom), which compares
			// native values.
			return base.Equals (other);
		}		
		
		/// <summary>Whether one atom is 'greater', 'equal' or 'less' than another.</summary> 
		public int CompareTo (BoolAtom other) {
			
			// This uses the same native ordering as CompareTo(Atom), so null still sorts first.
			return base.CompareTo (other);
		}		
	}
}
