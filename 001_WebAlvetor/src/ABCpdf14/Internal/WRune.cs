using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A Unicode code point kept as a plain int, for the font metrics tables. Unlike XRune it does
	/// not check its value; IsRune tells whether a value is a Unicode scalar value.
	/// </summary>
	internal struct WRune : IComparable<WRune>, IEquatable<WRune>
	{
		public readonly int Value;

		public WRune(int value)
		{
			Value = value;
		}

		public WRune(char ch)
		{
			Value = ch;
		}

		public WRune(char highSurrogate, char lowSurrogate)
		{
			Value = char.ConvertToUtf32(highSurrogate, lowSurrogate);
		}

		public static bool IsRune(int value) => Rune.IsValid(value);

		/// <summary>
		/// True when the code point fits in one UTF-16 char.
		/// </summary>
		public static bool IsChar(int value) => value >= 0 && value <= char.MaxValue;

		public static bool IsChar(WRune rune) => IsChar(rune.Value);

		public static bool ToChar(int value, out char ch)
		{
			ch = IsChar(value) ? (char)value : '\0';
			return IsChar(value);
		}

		public static bool ToChar(WRune rune, out char ch) => ToChar(rune.Value, out ch);

		public int CompareTo(WRune other) => Value.CompareTo(other.Value);

		public bool Equals(WRune other) => Value == other.Value;

		public override bool Equals(object obj) => obj is WRune && Equals((WRune)obj);

		public override int GetHashCode() => Value;

		public override string ToString() => char.ConvertFromUtf32(Value);
	}
}
