using System;
using System.Diagnostics;
using System.Text;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Represents a Unicode scalar value (any Unicode code point except high-/low-surrogate code points).
	/// </summary>
	public struct XRune : IComparable, IComparable<XRune>, IEquatable<XRune>
	{
		/// <summary>
		/// The only field. Every check, comparison, hash and string conversion is delegated to it,
		/// so XRune and Rune behave the same for the same value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Rune mRune;

		/// <summary>
		/// Creates a <see cref="Rune"/> from the provided input value.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If <paramref name="ch"/> is a UTF-16 surrogate code point,
		/// i.e., is in [ U+D800..U+DFFF ].
		/// </exception>
		public XRune(char ch)
		{
			// Throws for a lone surrogate char, because a single char can only be a scalar value
			// outside U+D800..U+DFFF.
			mRune = new Rune(ch);
		}

		/// <summary>
		/// Creates a <see cref="Rune"/> from the provided UTF-16 surrogate pair.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// If <paramref name="highSurrogate"/> is not a UTF-16 high surrogate,
		/// or if <paramref name="lowSurrogate"/> is not a UTF-16 low surrogate.
		/// </exception>
		public XRune(char highSurrogate, char lowSurrogate)
		{
			// Combines the pair into one supplementary scalar value. For example, U+D83D with
			// U+DE00 gives U+1F600.
			mRune = new Rune(highSurrogate, lowSurrogate);
		}

		/// <summary>
		/// Creates a <see cref="Rune"/> from the provided value.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If <paramref name="value"/> does not represent a value Unicode scalar value.
		/// </exception>
		public XRune(int value)
		{
			mRune = new Rune(value);
		}

		/// <summary>
		/// Creates a <see cref="Rune"/> from the provided value.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If <paramref name="value"/> does not represent a value Unicode scalar value.
		/// </exception>
		[CLSCompliant(false)]
		public XRune(uint value)
		{
			mRune = new Rune(value);
		}

		internal XRune(WRune rune)
		{
			// Goes through the Rune constructor, so the value is validated again on the way in.
			mRune = new Rune(rune.Value);
		}

		/// <summary>
		/// Creates a <see cref="Rune"/> from the provided value.
		/// </summary>
		public XRune(Rune rune)
		{
			// No check is needed because a Rune is already a valid scalar value.
			mRune = rune;
		}

		// Value property

		/// <summary>
		/// Gets the Unicode code point represented by this <see cref="Rune"/> instance.
		/// </summary>
		/// <remarks>
		/// This returns a value in the range [ U+0000..U+10FFFF ], excluding UTF-16 surrogate code points [ U+D800..U+DFFF ].
		/// </remarks>
		public int Value
		{
			get => mRune.Value;
		}

		// ToString

		/// <summary>
		/// Converts this <see cref="Rune"/> instance into a <see cref="string"/> instance.
		/// </summary>
		public override string ToString() => mRune.ToString();

		// GetHashCode

		/// <inheritdoc cref="Rune.GetHashCode()"/>
		public override int GetHashCode() => mRune.GetHashCode();

		// Equals

		/// <inheritdoc cref="Equals(Rune)"/>
		public override bool Equals(object obj)
		{
			// Unwraps an XRune so Rune.Equals sees a Rune. This also makes a boxed Rune equal to
			// an XRune with the same value.
			if (obj is XRune)
				obj = ((XRune)obj).mRune;
			return mRune.Equals(obj);
		}

		// IComparable.CompareTo

		/// <inheritdoc cref="CompareTo(Rune)"/>
		int IComparable.CompareTo(object obj)
		{
			// Accepts either XRune or Rune. Null sorts before every value, and any other type
			// throws.
			if (obj is XRune)
				obj = ((XRune)obj).mRune;
			else if (obj == null)
				return 1;
			else if (!(obj is Rune))
				throw new ArgumentException(am.bkj(1512672056));
			return mRune.CompareTo((Rune)obj);
		}

		// IEquatable<Rune>.Equals

		/// <inheritdoc cref="Equals(Rune)"/>
		public bool Equals(XRune other) => mRune.Equals(other.mRune);

		// IComparable<Rune>.CompareTo

		/// <inheritdoc cref="CompareTo(Rune)"/>
		public int CompareTo(XRune other) => mRune.CompareTo(other.mRune);

		// conversions

		public static explicit operator XRune(char ch) => new XRune(ch);

		/// <summary>
		/// Explicit because values outside the scalar range, or in the surrogate range, throw.
		/// </summary>
		public static explicit operator XRune(int value) => new XRune(value);

		[CLSCompliant(false)]
		public static explicit operator XRune(uint value) => new XRune(value);

		/// <summary>
		/// Both directions are implicit because neither can fail or lose information.
		/// </summary>
		public static implicit operator XRune(Rune rune) => new XRune(rune);
		public static implicit operator Rune(XRune rune) => rune.mRune;

		// comparison operators

		/// <inheritdoc cref="Equals(Rune)"/>
		public static bool operator ==(XRune left, XRune right) => left.Equals(right);

		/// <inheritdoc cref="Equals(Rune)"/>
		public static bool operator !=(XRune left, XRune right) => !left.Equals(right);

		/// <summary>
		/// Returns a value that indicates whether a specified value is less than another specified value.
		/// </summary>
		public static bool operator <(XRune left, XRune right) => left.mRune < right.mRune;

		/// <summary>
		/// Returns a value that indicates whether a specified value is less than or equal to another specified value.
		/// </summary>
		public static bool operator <=(XRune left, XRune right) => left.mRune <= right.mRune;

		/// <summary>
		/// Returns a value that indicates whether a specified value is greater than another specified value.
		/// </summary>
		public static bool operator >(XRune left, XRune right) => left.mRune > right.mRune;

		/// <summary>
		/// Returns a value that indicates whether a specified value is greater than or equal to another specified value.
		/// </summary>
		public static bool operator >=(XRune left, XRune right) => left.mRune >= right.mRune;
	}
}
