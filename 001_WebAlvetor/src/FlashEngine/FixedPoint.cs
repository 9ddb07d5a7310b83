/*
 * Fixed-point number types: Fixed16 keeps a value times 256 in a short, and Fixed32 keeps a value
 * times 65536 in an int. Values come in through the private e overloads, which round and saturate
 * input outside the range to the raw minimum or maximum. Values go out by dividing the raw number
 * back. Comparisons use the raw integers, which order the same way as the values they encode.
 */
using System;
namespace WebAlvetor.FlashEngine
{
	internal struct Fixed16
	{
		/// <summary>
		/// 256 here is 1.0, so 384 is 1.5 and -128 is -0.5.
		/// </summary>
		public short RawInt16;
		private Fixed16(short e) { RawInt16 = e; }
		public static Fixed16 One { get { return new Fixed16((short)256); } }
		public static Fixed16 NewFromInt(short v) { return new Fixed16(e(v)); }
		public static Fixed16 NewFromFloat(float v) { return new Fixed16(e(v)); }
		public static Fixed16 NewFromFloat(double v) { return new Fixed16(e(v)); }
		public static Fixed16 NewFromFloat(decimal v) { return new Fixed16(e(v)); }
		public bool IsZero { get { return (RawInt16 == 0); } }
		public bool IsOne { get { return (RawInt16 == 256); } }
		public void SetToZero() { RawInt16 = 0; }
		public void SetToOne() { RawInt16 = 256; }
		/// <summary>
		/// The same conversion as Float. Here both return float, whereas Fixed32.Float returns
		/// double.
		/// </summary>
		public float Float { get { return ((float)RawInt16 / 256.0f); } }
		public float Single { get { return ((float)RawInt16 / 256.0f); } }
		public decimal Decimal { get { return ((decimal)RawInt16 / new decimal(256)); } }
		public void FromInt(short v) { RawInt16 = e(v); }
		public void FromFloat(float v) { RawInt16 = e(v); }
		public void FromFloat(double v) { RawInt16 = e(v); }
		public void FromFloat(decimal v) { this.RawInt16 = e(v); }
		/// <summary>
		/// Integers from -127 to 127 scale exactly, so 5 gives 1280. 128 and above give MaxValue,
		/// just under 128.0. -128 and below give MinValue, which is exactly -128.0.
		/// </summary>
		private static short e(short z)
		{
			if (z < 128) { if (z > -128) { return (short)(z * 256); } return Int16.MinValue; }
			return Int16.MaxValue;
		}
		/// <summary>
		/// Math.Round rounds half to even by default. The Min clamp is needed because 127.999 × 256
		/// = 32767.744 rounds to 32768, which is then clamped to 32767. NaN fails both range tests
		/// and gives 0.
		/// </summary>
		private static short e(float z)
		{
			if (!(z >= 128.0f)) { if (z > -128.0f) { return (short)System.Math.Min(System.Math.Round(z * 256.0f), (double)Int16.MaxValue); }
				if (z <= -128.0f) { return Int16.MinValue; } return 0; }
			return Int16.MaxValue;
		}
		private static short e(double z)
		{
			if (!(z >= 128.0)) { if (z > -128.0) { return (short)System.Math.Min(System.Math.Round(z * 256.0), (double)Int16.MaxValue); }
				if (z <= -128.0) { return Int16.MinValue; } return 0; }
			return Int16.MaxValue;
		}
		/// <summary>
		/// Decimal has no NaN, so there is no zero fallback; the clamp covers values that round up
		/// to 32768.
		/// </summary>
		private static short e(decimal z)
		{
			if (z < new decimal(128)) { if (z > new decimal(-128)) { return (short)(System.Math.Min(System.Math.Round(z * new decimal(256)), new decimal(Int16.MaxValue))); } return Int16.MinValue; }
			return Int16.MaxValue;
		}
		public override string ToString() { return this.Float.ToString(); }
		public override bool Equals(object obj) { return base.Equals(obj); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static bool operator ==(Fixed16 v0, Fixed16 v1) { return v0.RawInt16 == v1.RawInt16; }
		public static bool operator !=(Fixed16 v0, Fixed16 v1) { return v0.RawInt16 != v1.RawInt16; }
		public static bool operator <(Fixed16 v0, Fixed16 v1) { return v0.RawInt16 < v1.RawInt16; }
		public static bool operator >(Fixed16 v0, Fixed16 v1) { return v0.RawInt16 > v1.RawInt16; }
		public static bool operator <=(Fixed16 v0, Fixed16 v1) { return v0.RawInt16 <= v1.RawInt16; }
		public static bool operator >=(Fixed16 v0, Fixed16 v1) { return v0.RawInt16 >= v1.RawInt16; }
	}
	/// <summary>
	/// Fixed32 works like Fixed16 with 65536 as 1.0; accepted input lies strictly between -32768
	/// and 32768.
	/// </summary>
	internal struct Fixed32
	{
		public int RawInt32;
		private Fixed32(int e) { RawInt32 = e; }
		public static Fixed32 One { get { return new Fixed32(65536); } }
		public static Fixed32 NewFromInt(int v) { return new Fixed32(e(v)); }
		public static Fixed32 NewFromFloat(float v) { return new Fixed32(e(v)); }
		public static Fixed32 NewFromFloat(double v) { return new Fixed32(e(v)); }
		public static Fixed32 NewFromFloat(decimal v) { return new Fixed32(e(v)); }
		public bool IsZero { get { return (RawInt32 == 0); } }
		public bool IsOne { get { return (RawInt32 == 65536); } }
		public void SetToZero() { RawInt32 = 0; }
		public void SetToOne() { RawInt32 = 65536; }
		public double Float { get { return ((double)RawInt32 / 65536.0); } }
		public float Single { get { return (float)((double)RawInt32 / 65536.0); } }
		public decimal Decimal { get { return ((decimal)RawInt32 / new decimal(65536)); } }
		public void FromInt(int v) { RawInt32 = e(v); }
		public void FromFloat(float v) { RawInt32 = e(v); }
		public void FromFloat(double v) { RawInt32 = e(v); }
		public void FromFloat(decimal v) { RawInt32 = e(v); }
		/// <summary>
		/// Example: 3 gives 196608. 32768 and above saturate to MaxValue, and -32768 and below to
		/// MinValue.
		/// </summary>
		private static int e(int z)
		{
			if (z < 32768) { if (z > -32768) { return (z * 65536); } return Int32.MinValue; }
			return Int32.MaxValue;
		}
		private static int e(float z)
		{
			// After scaling, rounding is half to even. NaN falls through both range tests and
			// gives 0.
			if (!(z >= 32768.0f)) { if (z > -32768.0f) { return ((int)System.Math.Round(z * 65536.0f)); }
				if (z <= -32768.0f) { return Int32.MinValue; } return 0; }
			return Int32.MaxValue;

		}
		private static int e(double z)
		{
			if (!(z >= 32768.0)) { if (z > -32768.0) { return ((int)System.Math.Round(z * 65536.0)); }
				if (z <= -32768.0) { return Int32.MinValue; } return 0; }
			return Int32.MaxValue;
		}
		private static int e(decimal z)
		{
			// The rounded result is clamped to MaxValue before the cast, because values just under
			// 32768 can round up to 2^31.
			if (z < new decimal(32768)) { if (z > new decimal(-32768)) { return ((int)System.Math.Min(System.Math.Round(z * new decimal(65536)), new decimal(Int32.MaxValue))); }
				return Int32.MinValue; }
			return Int32.MaxValue;
		}
		public override string ToString() { return this.Float.ToString(); }
		public override bool Equals(object obj) { return base.Equals(obj); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static bool operator ==(Fixed32 v0, Fixed32 v1) { return v0.RawInt32 == v1.RawInt32; }
		public static bool operator !=(Fixed32 v0, Fixed32 v1) { return v0.RawInt32 != v1.RawInt32; }
		public static bool operator <(Fixed32 v0, Fixed32 v1) { return v0.RawInt32 < v1.RawInt32; }
		public static bool operator >(Fixed32 v0, Fixed32 v1) { return v0.RawInt32 > v1.RawInt32; }
		public static bool operator <=(Fixed32 v0, Fixed32 v1) { return v0.RawInt32 <= v1.RawInt32; }
		public static bool operator >=(Fixed32 v0, Fixed32 v1) { return v0.RawInt32 >= v1.RawInt32; }
	}
}
