using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Atoms {
	/// <summary>
	/// An Atom containing a boolean value.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing a boolean value.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class BoolAtom:Atom,

	#region Interface stuff
	 IEquatable<BoolAtom>,
	 IComparable<BoolAtom>
	#endregion
	{

		#region Friend methods
		internal BoolAtom(NAtom inAtom):base(inAtom) {}
		#endregion

		#region Constructor

		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a boolean atom.")]
		public BoolAtom():base() {
			// A new handle is created with the default boolean value of the native type.
			mAtom = NAtom.NewFromType(AtomType.Bool);
		}

		/// <summary>
		/// Create a boolean atom from a boolean value.
		/// </summary>
		[Category("Settings")]
		[Description("Create a boolean atom from a boolean value.")]
		public BoolAtom(bool value) {
			mAtom = NAtom.NewFromType(AtomType.Bool);
			// Booleans are stored natively as the integer 1 or 0.
			mAtom.set_PropInt32(AtomMethod.BoolValue, 0, (value) ? 1 : 0);
			GC.KeepAlive(this);
		}
		
		#endregion

		#region Public properties

		/// <summary>
		/// Whether the boolean is true or false.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the boolean is true or false.")]
		public bool Truth {
			get {
				// Any nonzero native value reads as true, not just 1.
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0;
			}
			set {
				mAtom.set_PropInt32(AtomMethod.BoolValue, 0, (value) ? 1 : 0);
				GC.KeepAlive(this);
			}
		}
		
		#endregion

		#region IEquatable<BoolAtom> & IComparable<BoolAtom> (not shown by intellisense/ApiDoc)

		/// <summary>
		/// Test whether the two BoolAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two BoolAtoms are the same.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2218:OverrideGetHashCodeOnOverridingEquals")]
		public bool Equals(BoolAtom other) {
			return base.Equals(other);
		}

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		public int CompareTo(BoolAtom other) {
			return base.CompareTo(other);
		}
		
		#endregion

	}
}
