using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A 32-bit colour held as one packed value: alpha in the top byte, then red, green and blue,
	/// the layout that ToArgb and FromArgb(int) share.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	struct Argb : IEquatable<Argb> {
		uint _value;

		public static Argb Black { get { return FromArgb(255, 0, 0, 0); } }

		public static Argb White { get { return FromArgb(255, 255, 255, 255); } }

		public byte A { get { return (byte)(_value >> 24); } }

		public byte R { get { return (byte)(_value >> 16); } }

		public byte G { get { return (byte)(_value >> 8); } }

		public byte B { get { return (byte)_value; } }

		public static Argb FromArgb(int argb) {
			return new Argb { _value = unchecked((uint)argb) };
		}

		public static Argb FromArgb(int alpha, int red, int green, int blue) {
			return new Argb { _value = ((uint)(byte)alpha << 24) | ((uint)(byte)red << 16) | ((uint)(byte)green << 8) | (byte)blue };
		}

		/// <summary>
		/// The colour's red, green and blue with the given alpha.
		/// </summary>
		public static Argb FromArgb(int alpha, Argb color) {
			return new Argb { _value = ((uint)(byte)alpha << 24) | (color._value & 0xffffff) };
		}

		public int ToArgb() {
			return unchecked((int)_value);
		}

		public bool Equals(Argb v) {
			return _value == v._value;
		}

		public override bool Equals(object obj) {
			return obj is Argb v && v._value == _value;
		}

		public override int GetHashCode() {
			return _value.GetHashCode();
		}

		public static bool operator ==(Argb v0, Argb v1) {
			return v0._value == v1._value;
		}

		public static bool operator !=(Argb v0, Argb v1) {
			return v0._value != v1._value;
		}
	}
}
