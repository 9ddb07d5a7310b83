using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Atoms {
	/// <summary>
	/// An Atom containing a boolean value.
	/// </summary>
	[Category("Component"),Description("An Atom containing a boolean value.")]
	public sealed class BoolAtom : Atom { 

		internal BoolAtom(NAtom inAtom) : base(inAtom) {
		}

		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		/// <remarks>
		/// Create an empty BoolAtom with a default value of false.
		/// </remarks>
		[Category("Settings"),Description("Create a boolean atom.")]
		public BoolAtom() {
			// A new native bool defaults to false, which matches the documented default.
			mAtom = NAtom.NewFromType(AtomType.Bool);
		}

		/// <summary>
		/// Create a boolean atom from a boolean value.
		/// </summary>
		/// <remarks>
		/// Create a BoolAtom with the supplied boolean value.
		/// </remarks>
		[Category("Settings"),Description("Create a boolean atom from a boolean value.")]
		public BoolAtom(bool value) {
			mAtom = NAtom.NewFromType(AtomType.Bool);
			// The native side stores the flag as an integer, 1 for true and 0 for false.
			mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Whether the boolean is true or false.
		/// </summary>
		[Category("Settings"),Description("Whether the boolean is true or false.")]
		public bool Truth {
			// Any nonzero native value reads as true, not only 1.
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0; }
			set { mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0); GC.KeepAlive(this); }
		}
	}
}
