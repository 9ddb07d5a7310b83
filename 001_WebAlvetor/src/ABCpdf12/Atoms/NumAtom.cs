#region Using directives
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
#endregion

namespace WebAlvetor.ABCpdf12.Atoms
{
	///<summary>
	///An atom representing a numeric value.
	///</summary>
	[Category("Component")]
	[Description("An atom representing a numeric value.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class NumAtom : Atom, IEquatable<NumAtom>, IComparable<NumAtom>
	{
		internal NumAtom(NAtom inAtom) : base(inAtom) { }

		///<summary>
		///Create a number atom.
		///</summary>
		[Category("Settings")]
		[Description("Create a number atom.")]
		public NumAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
		}

		///<summary>
		///Create a number atom from an integer.
		///</summary>
		///<param name="value">Value to initialize this number atom with.</param>
		[Category("Settings")]
		[Description("Create a number atom from an integer.")]
		public NumAtom(int value)
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
			// Num, Num64 and the constructors read and write the same IntValue property at 32 or
			// 64 bits. Real uses a separate DblValue property.
			mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// This constructor is private, so public callers can only set a 64-bit value through
		/// Num64.
		/// </summary>
		private NumAtom(long value)
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropInt64(AtomMethod.IntValue, 0, value);
			GC.KeepAlive(this);
		}

		///<summary>
		///Create a number atom from a floating point value.
		///</summary>
		///<param name="value">Value to initialize this number atom with.</param>
		[Category("Settings")]
		[Description("Create a number atom from a floating point value.")]
		public NumAtom(double value)
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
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
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IntValue, 0));
			}
			set
			{
				mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		///<summary>
		///The integer value of the number.
		///</summary>
		[Category("Settings")]
		[Description("The integer value of the number.")]
		public long Num64
		{
			get
			{
				return XUtils.KeepAlive(this, mAtom.get_PropInt64(AtomMethod.IntValue, 0));
			}
			set
			{
				mAtom.set_PropInt64(AtomMethod.IntValue, 0, value);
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
				return XUtils.KeepAlive(this, mAtom.get_PropDouble(AtomMethod.DblValue, 0));
			}
			set
			{
				mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// These flags are read from the native atom and are not cached, so they reflect the latest
		/// value set.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] internal bool IsInt { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IsInt, 0))!=0; } }

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] internal bool ValidAsInt32 { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IsInt32, 0))!=0; } }

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] internal bool ValidAsInt64 { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IsInt64, 0))!=0; } }

		///<summary>
		///Test whether the two NumAtoms are the same.
		///</summary>
		///<param name="other">A NumAtom to compare to this NumAtom.</param>
		///<returns>True if the NumAtoms are equal or false if they are not.</returns>
		[Category("Settings")]
		[Description("Test whether the two NumAtoms are the same.")]
		public bool Equals(NumAtom other)
		{
			return base.Equals(other);
		}

		///<summary>
		///Compares the current instance with another object of the same type.
		///</summary>
		///<param name="other">An object to compare with this instance.</param>
		public int CompareTo(NumAtom other)
		{
			return base.CompareTo(other);
		}

		///<summary>
		///Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.
		///</summary>
		///<param name="value">The number to encode.</param>
		///<returns>An encoded string.</returns>
		[Category("Settings")]
		[Description("Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.")]
		public static string Encode(double value)
		{
			// NaN and infinities cannot be written as PDF numbers, so they are written as 0.
			if (Double.IsNaN(value) || Double.IsInfinity(value))
				value = 0;
			// Anything that would round to zero at the current precision prints as "0". For
			// example, with a HalfEpsilon of 0.0005, -0.0004 gives "0", never "-0".
			if (value > -PDFLimits.HalfEpsilon && value < PDFLimits.HalfEpsilon)
				return "0"; // catch -0 here
			// The range is half-open around 1, so 0.9995 up to but not including 1.0005 prints as
			// "1" under that same HalfEpsilon.
			if (value >= PDFLimits.OneMinusHalfEpsilon && value < PDFLimits.OnePlusHalfEpsilon)
				return "1"; // common value, catch here
			// The invariant culture keeps the decimal point a '.', whatever the thread culture is.
			return value.ToString(PDFLimits.FloatFormat, NumberFormatInfo.InvariantInfo);
		}
	}
}
