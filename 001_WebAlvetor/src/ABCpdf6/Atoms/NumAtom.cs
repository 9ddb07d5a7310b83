namespace WebAlvetor.ABCpdf6.Atoms
{
	using System;
	using System.ComponentModel;
	using xu = WebAlvetor.ABCpdf14.Internal.XUtils;

	using NA = WebAlvetor.ABCpdf14.Internal.NAtom;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// An <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> representing a numeric value.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a numeric value.")]
	public sealed class NumAtom : Atom
	{
		internal NumAtom(NA inAtom) : base(inAtom) {}

		/// <summary>
		/// Create a number atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a number atom.")]
		public NumAtom() 
		{
			mAtom = NA.NewFromType(AtomType.Num);
		}

		/// <summary>
		/// Create a number atom from an integer.
		/// </summary>
		/// <param name="value">The value to give the atom.</param>
		[Category("Settings")]
		[Description("Create a number atom from an integer.")]
		public NumAtom(int value) 
		{
			mAtom = NA.NewFromType(AtomType.Num);
			// The value is stored through the integer property; Real reads the separate double
			// property.
			mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Create a number atom from a floating point value.
		/// </summary>
		/// <param name="value">The value to give the atom.</param>
		[Category("Settings")]
		[Description("Create a number atom from a floating point value.")]
		public NumAtom(double value) 
		{
			mAtom = NA.NewFromType(AtomType.Num);
			// Stored through the double property; Num reads the integer property.
			mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
			GC.KeepAlive(this);
		}
///<summary>
///The integer value of the number.
///</summary>
[Category("Settings")]
[Description("The integer value of the number.")]
public int Num
{
	get
	{
		// KeepAlive keeps the wrapper reachable until the native read returns.
		return xu.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IntValue, 0));
	}
	set
	{
		mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
		GC.KeepAlive(this);
	}
}

///<summary>
///The floating point value of the number.
///</summary>
[Category("Settings")]
[Description("The floating point value of the number.")]
public double Real
{
	get
	{
		return xu.KeepAlive(this, mAtom.get_PropDouble(AtomMethod.DblValue, 0));
	}
	set
	{
		mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
		GC.KeepAlive(this);
	}
}
	}
}
