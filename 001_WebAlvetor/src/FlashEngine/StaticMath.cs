/*
 * Numeric helpers for the engine: tolerance tests and a relative comparison for doubles, NaN-aware
 * min and max, saturating conversions into fixed integer ranges, bit-width estimates, channel
 * averaging for Argb colors, pointer-width conversions, span overlap detection and rotation
 * extraction from a 2x2 matrix. Every method is static and keeps no state, so calls can come in
 * any order. The float and double clamps return 0 for NaN instead of throwing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine;

internal static class StaticMath
{
  public const double DoubleEpsilon = 2.220446049250313E-16;

  public const float SingleEpsilon = 1.1920929E-07f;

  /// <summary>
  /// Closed interval, so exactly ±DoubleEpsilon counts as zero; NaN fails both tests and returns
  /// false.
  /// </summary>
  public static bool DoubleIsZeroRelativeToOne(double v)
  {
    return v >= -DoubleEpsilon && v <= DoubleEpsilon;
  }

  public static bool DoubleIsZeroRelativeTo255(double v)
  {
    return v >= -5.6621374255882984E-14 && v <= 5.6621374255882984E-14;
  }

  public static bool DoubleIsOne(double v)
  {
    return v >= 0.99999999999999978 && v <= 1.0000000000000002;
  }

  public static bool DoubleAsSingleIsOne(double v)
  {
    return v >= 0.99999988079071045 && v <= 1.0000001192092896;
  }

  /// <summary>
  /// Only values within the smallest representable double magnitude of zero pass, so 1e-300 is not
  /// zero here; NaN returns false.
  /// </summary>
  public static bool DoubleIsZero(double v)
  {
    return v >= -4.9406564584124654E-324 && v <= 4.9406564584124654E-324;
  }

  public static bool DoubleIsFinite(double v)
  {
    return double.IsFinite(v);
  }

  /// <summary>
  /// A NaN in v1 is ignored: (3, NaN) and (NaN, 3) both return 3; ties return v0, so (-0.0, 0.0)
  /// gives -0.0.
  /// </summary>
  public static double DoubleMaxNumber(double v0, double v1)
  {
    return (!(v0 >= v1) && !double.IsNaN(v1)) ? v1 : v0;
  }

  /// <summary>
  /// Same NaN and tie rules as DoubleMaxNumber, with the comparison reversed.
  /// </summary>
  public static double DoubleMinNumber(double v0, double v1)
  {
    return (!(v0 <= v1) && !double.IsNaN(v1)) ? v1 : v0;
  }

  /// <summary>
  /// Returns -1, 0 or 1, treating values as equal when their gap divided by the larger magnitude is
  /// at most DoubleEpsilon; e.g. 1.0 and 1.0000000000000002 give 0. Against exact zero only
  /// DoubleIsZero values match, and a NaN v0 gives 0 against NaN and -1 otherwise.
  /// </summary>
  public static int CompareClose(double v0, double v1)
  {
    if (v0 == v1)
      return 0;
    if (v0 > 0.0)
    {
      if (v1 < 0.0)
        return 1;
      if (v1 == 0.0)
        return DoubleIsZero(v0) ? 0 : 1;
      if (v0 >= v1)
        return (v0 - v1) / v0 <= DoubleEpsilon ? 0 : 1;
      // Reached when v0 < v1 or v1 is NaN; the first test is then false, the gap is measured
      // against v1, and a NaN v1 yields -1.
      return v0 >= v1 ? 1 : ((v1 - v0) / v1 <= DoubleEpsilon ? 0 : -1);
    }
    if (v0 == 0.0)
      return DoubleIsZero(v1) ? 0 : (v1 > 0.0 ? -1 : 1);
    if (!(v0 < 0.0))
      return double.IsNaN(v1) ? 0 : -1;
    if (v1 > 0.0)
      return -1;
    if (v1 == 0.0)
      return !DoubleIsZero(v0) ? -1 : 0;
    // Both negative: dividing by the negative v0 keeps the quotient non-negative; e.g. -2 and -1
    // give 0.5, so -1.
    if (v0 <= v1)
      return (v0 - v1) / v0 <= DoubleEpsilon ? 0 : -1;
    return v0 <= v1 ? 1 : ((v1 - v0) / v1 <= DoubleEpsilon ? 0 : 1);
  }

  public static byte ClampToByte(int v)
  {
    if (v >= byte.MaxValue)
      return byte.MaxValue;
    return v <= 0 ? (byte) 0 : (byte) v;
  }

  /// <summary>
  /// Rounds halves up by adding 0.5 before truncating: 254.5 gives 255 and 0.4 gives 0; NaN fails v
  /// &gt; 0 and gives 0.
  /// </summary>
  public static byte ClampToByte(float v)
  {
    if (v >= (float) byte.MaxValue)
      return byte.MaxValue;
    return !(v > 0.0f) ? (byte) 0 : (byte) ((double) v + 0.5);
  }

  public static byte ClampToByte(double v)
  {
    if (v >= (double) byte.MaxValue)
      return byte.MaxValue;
    return !(v > 0.0) ? (byte) 0 : (byte) (v + 0.5);
  }

  public static ushort ClampToUInt16(int v)
  {
    if (v >= (int) ushort.MaxValue)
      return ushort.MaxValue;
    return v <= 0 ? (ushort) 0 : (ushort) v;
  }

  public static ushort ClampToUInt16(long v)
  {
    if (v >= (long) ushort.MaxValue)
      return ushort.MaxValue;
    return v <= 0L ? (ushort) 0 : (ushort) v;
  }

  /// <summary>
  /// Math.Round rounds halves to even here, so 2.5 gives 2 while ClampToByte(2.5f) gives 3.
  /// </summary>
  public static ushort ClampToUInt16(float v)
  {
    if (v >= (float) ushort.MaxValue)
      return ushort.MaxValue;
    return !(v > 0.0f) ? (ushort) 0 : (ushort) Math.Round((double) v);
  }

  public static ushort ClampToUInt16(double v)
  {
    if (v >= (double) ushort.MaxValue)
      return ushort.MaxValue;
    return !(v > 0.0) ? (ushort) 0 : (ushort) Math.Round(v);
  }

  public static short ClampToInt16(float v)
  {
    if (v >= (float) short.MaxValue)
      return short.MaxValue;
    // NaN is tested after both bounds because it fails every comparison and would otherwise reach
    // the cast.
    return v <= -32768.0f ? short.MinValue : (float.IsNaN(v) ? (short) 0 : (short) Math.Round((double) v));
  }

  public static short ClampToInt16(double v)
  {
    if (v >= (double) short.MaxValue)
      return short.MaxValue;
    return v <= -32768.0 ? short.MinValue : (double.IsNaN(v) ? (short) 0 : (short) Math.Round(v));
  }

  /// <summary>
  /// Bounds are those of a signed integer of bitCount bits: for 5, num1 is -16 and num2 is 15, so
  /// 20.4 gives 15 and -3.5 rounds to -4.
  /// </summary>
  public static int ClampToInt(float v, int bitCount)
  {
    int num1 = -1 << bitCount - 1;
    int num2 = (1 << bitCount - 1) - 1;
    return v >= (double) num2 ? num2 : (v <= (double) num1 ? num1 : (float.IsNaN(v) ? 0 : (int) Math.Round((double) v)));
  }

  public static int ClampToInt(double v, int bitCount)
  {
    int num1 = -1 << bitCount - 1;
    int num2 = (1 << bitCount - 1) - 1;
    return v >= (double) num2 ? num2 : (v <= (double) num1 ? num1 : (double.IsNaN(v) ? 0 : (int) Math.Round(v)));
  }

  /// <summary>
  /// The float bound literal is 2^31 as a float, so only values at or above it saturate to
  /// int.MaxValue.
  /// </summary>
  public static int ClampToInt32(float v)
  {
    if (v >= 2.1474836E+09f)
      return int.MaxValue;
    return v <= -2.1474836E+09f ? int.MinValue : (float.IsNaN(v) ? 0 : (int) Math.Round((double) v));
  }

  public static int ClampToInt32(double v)
  {
    if (v >= 2147483647.0)
      return int.MaxValue;
    return v <= -2147483648.0 ? int.MinValue : (double.IsNaN(v) ? 0 : (int) Math.Round(v));
  }

  /// <summary>
  /// Saturates to the signed range -16384..16383; the float and double overloads below clamp at the
  /// same bounds and round values inside them.
  /// </summary>
  public static int ClampToInt15(int v)
  {
    return v >= 16383 ? 16383 : (v <= -16384 ? -16384 : v);
  }

  public static int ClampToInt15(float v)
  {
    if (v >= 16383.0)
      return 16383;
    return v <= -16384.0 ? -16384 : (float.IsNaN(v) ? 0 : (int) Math.Round((double) v));
  }

  public static int ClampToInt15(double v)
  {
    if (v >= 16383.0)
      return 16383;
    return v <= -16384.0 ? -16384 : (double.IsNaN(v) ? 0 : (int) Math.Round(v));
  }

  /// <summary>
  /// Saturates to -65536..65535, with matching float and double overloads below.
  /// </summary>
  public static int ClampToInt17(int v)
  {
    return v >= 65535 ? 65535 : (v <= -65536 ? -65536 : v);
  }

  public static int ClampToInt17(float v)
  {
    if (v >= 65535.0)
      return 65535;
    return v <= -65536.0 ? -65536 : (float.IsNaN(v) ? 0 : (int) Math.Round((double) v));
  }

  public static int ClampToInt17(double v)
  {
    if (v >= 65535.0)
      return 65535;
    return v <= -65536.0 ? -65536 : (double.IsNaN(v) ? 0 : (int) Math.Round(v));
  }

  /// <summary>
  /// Saturates to -1073741824..1073741823, with matching float and double overloads below.
  /// </summary>
  public static int ClampToInt31(int v)
  {
    return v >= 1073741823 ? 1073741823 : (v <= -1073741824 ? -1073741824 : v);
  }

  public static int ClampToInt31(float v)
  {
    if (v >= 1.0737418E+09f)
      return 1073741823;
    return v <= -1.0737418E+09f ? -1073741824 : (float.IsNaN(v) ? 0 : (int) Math.Round((double) v));
  }

  public static int ClampToInt31(double v)
  {
    if (v >= 1073741823.0)
      return 1073741823;
    return v <= -1073741824.0 ? -1073741824 : (double.IsNaN(v) ? 0 : (int) Math.Round(v));
  }

  /// <summary>
  /// NaN and values at or below 0 become 0; values of 1 or more become 1.
  /// </summary>
  public static double ClampWithinNonNegativeUnit(double v)
  {
    return v >= 1.0 ? 1.0 : (!(v > 0.0) ? 0.0 : v);
  }

  /// <summary>
  /// Maps [-scale, scale] onto [-1, 1]: with scale 255, 127.5 gives 0.5 and 300 gives 1. With scale
  /// 0 every non-NaN value hits a bound first, so no division by zero occurs.
  /// </summary>
  public static double ClampWithinUnit(double v, int scale)
  {
    return v >= (double) scale ? 1.0 : (v <= (double) -scale ? -1.0 : (double.IsNaN(v) ? 0.0 : v / (double) scale));
  }

  /// <summary>
  /// Rounds before testing, so 1073741823.4 passes and 1073741823.6 does not; NaN fails both
  /// comparisons and returns true.
  /// </summary>
  public static bool IsWithinInt31(double v)
  {
    double num = Math.Round(v);
    return !(num > 1073741823.0) && !(num < -1073741824.0);
  }

  /// <summary>
  /// Signed bits needed for v, where a positive exact power of two needs one extra bit: 8 gives 5,
  /// -8 gives 4, 5 gives 4; zero, infinite or NaN give 1.
  /// </summary>
  public static double GetBitCount(double v, double absV)
  {
    if (!(absV < double.PositiveInfinity) || !(absV > 0.0))
      return 1.0;
    double x = Math.Log(absV, 2.0);
    double num = Math.Ceiling(x);
    return v > 0.0 && Math.Truncate(x) == x ? 2.0 + num : 1.0 + num;
  }

  /// <summary>
  /// Unsigned bits: 8 gives 4 and 5 gives 3; zero, infinite or NaN give 0.
  /// </summary>
  public static double GetBitCountUnsigned(double absV)
  {
    if (!(absV < double.PositiveInfinity) || !(absV > 0.0))
      return 0.0;
    double x = Math.Log(absV, 2.0);
    double num = Math.Ceiling(x);
    return Math.Truncate(x) == x ? 1.0 + num : num;
  }

  /// <summary>
  /// Running maximum by magnitude: it restarts when maxV is NaN, takes a larger finite |v|, and
  /// lets 8 replace -8 of equal magnitude, since GetBitCount needs one more bit for 8 than for -8.
  /// </summary>
  public static void GetMaxForBitCount(ref double maxV, ref double absMaxV, double v)
  {
    double num = Math.Abs(v);
    if (!(num > absMaxV && num < double.PositiveInfinity || v == absMaxV || double.IsNaN(maxV)))
      return;
    absMaxV = num;
    maxV = v;
  }

  /// <summary>
  /// Averages each channel with truncating integer division: 255 and 0 give 127. Sums stay within
  /// int, so nothing overflows before the byte cast.
  /// </summary>
  public static Argb GetMidColor(Argb v0, Argb v1)
  {
    return Argb.FromArgb((byte) (((int) v0.A + (int) v1.A) / 2), (byte) (((int) v0.R + (int) v1.R) / 2), (byte) (((int) v0.G + (int) v1.G) / 2), (byte) (((int) v0.B + (int) v1.B) / 2));
  }

  /// <summary>
  /// Reinterprets the bits at the process pointer width, so -1 becomes the all-ones unsigned value.
  /// </summary>
  public static nuint ToUIntPtr(nint v)
  {
    return IntPtr.Size > 4 ? new UIntPtr((ulong) ((IntPtr) v).ToInt64()) : new UIntPtr((uint) ((IntPtr) v).ToInt32());
  }

  public static nint ToIntPtr(nuint v)
  {
    return UIntPtr.Size > 4 ? new IntPtr((long) ((UIntPtr) v).ToUInt64()) : new IntPtr((int) ((UIntPtr) v).ToUInt32());
  }

  /// <summary>
  /// On 32-bit processes the offset is cast to int, which drops its high bits.
  /// </summary>
  public static nint Offset(nint pointer, long offset)
  {
    return IntPtr.Size <= 4 ? IntPtr.Add(pointer, (int) offset) : new IntPtr(((IntPtr) pointer).ToInt64() + offset);
  }

  /// <summary>
  /// Treats both spans as byte ranges and reports overlap when v1 starts before v0 ends and v0
  /// starts before v1 ends; e.g. int spans where v0 holds 10 elements and v1 starts 36 bytes later
  /// overlap, since 36 &lt; 40. An empty span never overlaps.
  /// </summary>
  public static bool Overlaps<T>(ReadOnlySpan<T> v0, ReadOnlySpan<T> v1)
  {
    if (v0.IsEmpty || v1.IsEmpty)
      return false;
    int elementSize = Unsafe.SizeOf<T>();
    nint num1 = Unsafe.ByteOffset<T>(ref MemoryMarshal.GetReference<T>(v0), ref MemoryMarshal.GetReference<T>(v1));
    if (IntPtr.Size > 4)
    {
      long num2 = (long) num1;
      return num2 < (long) elementSize * (long) v0.Length && -num2 < (long) elementSize * (long) v1.Length;
    }
    int int32 = (int) num1;
    return int32 < elementSize * v0.Length && -int32 < elementSize * v1.Length;
  }

  /// <summary>
  /// Averages the angle of row (m00, m01) and of (m11, -m10), weighted by row lengths; for a pure
  /// rotation by θ both angles are θ. A zero matrix gives 0.
  /// </summary>
  public static double GetRotation(double m00, double m01, double m10, double m11)
  {
    double num1 = Math.Sqrt(m00 * m00 + m01 * m01);
    double num2 = Math.Sqrt(m10 * m10 + m11 * m11);
    double num3 = num1 + num2;
    return num3 != 0.0 ? (num1 * Math.Atan2(m01, m00) + num2 * Math.Atan2(-m10, m11)) / num3 : 0.0;
  }

  /// <summary>
  /// The sine and cosine of an angle in radians.
  /// </summary>
  public static void SinCos(double angle, out double sin, out double cos)
  {
    sin = Math.Sin(angle);
    cos = Math.Cos(angle);
  }
}
