using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Atoms
{
	/// <summary>
	/// An atom representing a numeric value.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a numeric value.")]
	public sealed class NumAtom : Atom
	{
		internal NumAtom(NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create a number atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a number atom.")]
		public NumAtom()
		{
			// The default constructor stores no value, so the number keeps whatever the native new
			// atom holds.
			mAtom = NAtom.NewFromType(AtomType.Num);
		}

		/// <summary>
		/// Create a number atom from an integer.
		/// </summary>
		/// <param name="value">The initial integer value to assign to the atom.</param>
		[Category("Settings")]
		[Description("Create a number atom from an integer.")]
		public NumAtom(int value)
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
            // GC.KeepAlive keeps this wrapper reachable until the native call above has returned,
            // so a finalizer cannot release the native atom while it is still in use.
            GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Create a number atom from a floating point value.
		/// </summary>
		/// <param name="value">The initial double value to assign to the atom.</param>
		[Category("Settings")]
		[Description("Create a number atom from a floating point value.")]
		public NumAtom(double value)
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
            GC.KeepAlive(this);
		}

		/// <summary>
		/// The integer value of the number.
		/// </summary>
		[Category("Settings")]
		[Description("The integer value of the number.")]
		public int Num
		{
			// The read goes through XUtils.KeepAlive so the wrapper stays alive until the native
			// read has finished, and the value is then returned.
			get { int retVal = mAtom.get_PropInt32(AtomMethod.IntValue, 0); return XUtils.KeepAlive(this, retVal); }
			set { mAtom.set_PropInt32(AtomMethod.IntValue, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The floating point value of the number.
		/// </summary>
		[Category("Settings")]
		[Description("The floating point value of the number.")]
		public double Real
		{
			// Real reads the double slot while Num reads the int slot. A value written through one
			// is not shown here to be converted for the other.
			get { double retVal = mAtom.get_PropDouble(AtomMethod.DblValue, 0); return XUtils.KeepAlive(this, retVal); }
			set { mAtom.set_PropDouble(AtomMethod.DblValue, 0, value); GC.KeepAlive(this); }
		}
	}
}
