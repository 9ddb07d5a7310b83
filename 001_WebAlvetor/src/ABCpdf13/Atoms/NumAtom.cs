using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf13;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Atoms {
	/// <summary>
	/// A numeric atom.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a numeric value.")]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public sealed class NumAtom : Atom,
		IEquatable<NumAtom>, IComparable<NumAtom> {

		/// <summary>
		/// Wraps an existing native atom; the public constructors below create a new one instead.
		/// </summary>
		internal NumAtom(Internal.NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create a number atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a number atom.")]
		public NumAtom() {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Num);
		}

		/// <summary>
		/// Create a number atom from an integer.
		/// </summary>
		/// <param name="value">The value to use.</param>
		[Category("Settings")]
		[Description("Create a number atom from an integer.")]
		public NumAtom(int value) {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Num);
			// Stored through the integer property, so IsInt reports true after this constructor.
			mAtom.set_PropInt32(Internal.AtomMethod.IntValue, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Create a number atom from a long.
		/// </summary>
		/// <param name="value">The value to use.</param>
		[Category("Settings")]
		[Description("Create a number atom from a long.")]
		public NumAtom(long value) {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Num);
			// Uses the same integer property as the int constructor, but at 64-bit width.
			mAtom.set_PropInt64(Internal.AtomMethod.IntValue, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Create a number atom from a floating point value.
		/// </summary>
		/// <param name="value">The value to use.</param>
		[Category("Settings")]
		[Description("Create a number atom from a floating point value.")]
		public NumAtom(double value) {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Num);
			// Stored through the real property, so IsInt reports false after this constructor.
			mAtom.set_PropDouble(Internal.AtomMethod.DblValue, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The integer value of the number.
		/// </summary>
		[Category("Settings")]
		[Description("The integer value of the number.")]
		public int Num {
			// Reads as a 32-bit integer; check ValidAsInt32 before relying on the value of a real
			// or large number.
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(Internal.AtomMethod.IntValue, 0)); }
			set { mAtom.set_PropInt32(Internal.AtomMethod.IntValue, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The integer value of the number.
		/// </summary>
		[Category("Settings")]
		[Description("The integer value of the number.")]
		public long Num64 {
			// Shares IntValue with Num, but at 64-bit width; check ValidAsInt64 first.
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropInt64(Internal.AtomMethod.IntValue, 0)); }
			set { mAtom.set_PropInt64(Internal.AtomMethod.IntValue, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The floating point value of the number.
		/// </summary>
		[Category("Settings")]
		[Description("The floating point value of the number.")]
		public double Real {
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropDouble(Internal.AtomMethod.DblValue, 0)); }
			set { mAtom.set_PropDouble(Internal.AtomMethod.DblValue, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether the number was last assigned in integer rather than real format.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the number was last assigned in integer rather than real format.")]
		public bool IsInt {
			// The native side reports 0 or non-zero, and any non-zero value counts as true.
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(Internal.AtomMethod.IsInt, 0)) != 0; }
		}

		/// <summary>
		/// Whether the number is representable as a 32 bit integer. Real numbers may not be representable if
		/// they have floating point values or if they are too large or small.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the number is representable as a 32 bit integer. Real numbers may not be representable if " +
					 "they have floating point values or if they are too large or small.")]
		public bool ValidAsInt32 {
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(Internal.AtomMethod.IsInt32, 0)) != 0; }
		}

		/// <summary>
		/// Whether the number is representable as a 64 bit integer. Real numbers may not be representable if
		/// they have floating point values or if they are too large or small.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the number is representable as a 64 bit integer. Real numbers may not be representable if " +
					 "they have floating point values or if they are too large or small.")]
		public bool ValidAsInt64 {
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(Internal.AtomMethod.IsInt64, 0)) != 0; }
		}

		/// <summary>
		/// Test whether the two NumAtoms are the same.
		/// </summary>
		/// <param name="other">The object to compare against.</param>
		/// <returns>Whether the two objects are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two NumAtoms are the same.")]
		public bool Equals(NumAtom other) {
			return base.Equals(other);
		}

		public int CompareTo(NumAtom other) { return base.CompareTo(other); }

		/// <summary>
		/// Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.
		/// </summary>
		/// <param name="value">The number.</param>
		/// <returns>The encoded string.</returns>
		[Category("Settings")]
		[Description("Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.")]
		public static string Encode(double value) {
			// PDF has no NaN or infinity, so these values are written as 0 and never throw.
			if (
				double.IsNaN(value) ||
				double.IsInfinity(value)) {
				// PDF doesn't support NaN and INF
				value = 0;
			}
			// Values within half an epsilon of zero become "0", so a tiny value such as -1e-12 is
			// not written as "-0" or in exponent form.
			if (value > -PDFLimits.HalfEpsilon && value < PDFLimits.HalfEpsilon) {
				return "0";
			}
			// The range is closed below and open above, so values that round to 1 at the current
			// precision are written as "1".
			if (value >= PDFLimits.OneMinusHalfEpsilon && value < PDFLimits.OnePlusHalfEpsilon) {
				return "1";
			}
			// The invariant culture keeps "." as the decimal separator whatever the thread culture
			// is.
			return value.ToString(
				PDFLimits.FloatFormat,
				System.Globalization.NumberFormatInfo.InvariantInfo
				);
		}
	}
}
