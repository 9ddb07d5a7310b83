/*
 * Numeric helpers for drawing code: tolerance tests, angle normalization, bit-level frexp and
 * ldexp on IEEE 754 doubles, clamping and scaling of unit values, interval arithmetic on positions
 * and lengths, and the PointV value type. FrExpUnit and LdExp work as a pair, as
 * MakeAlmostUnitVector shows: the first splits off a power of two, and the second applies its
 * negation.
 */
using System;
using System.Diagnostics;
using System.Numerics;
using System.Runtime.InteropServices;


namespace WebAlvetor.ABCpdf14.Internal.Drawing;


static class ExMath
    {
    #region Variables

    /// <summary>
    /// These are 2^-52 and 2^-23, the gap between 1 and the next double or float, which is why the
    /// RelativeToOne tests use them.
    /// </summary>
    public const double DoubleEpsilon = 2.220446049250313e-16;
    public const float SingleEpsilon = 1.1920929e-7f;
    public const double SqrtOf2 = 1.4142135623731;
    public const double TwoPi = 2.0 * Math.PI;

    #endregion

    #region Basic

    public static double ToRadian(double v)
        {
        return ((v * Math.PI) / 180);
        }
    /// <summary>
    /// Subtracts whole turns. The (int) cast truncates toward zero, and the extra decrement lifts
    /// negative inputs: -1 gives multiples -1 and returns -1 + 2π ≈ 5.283.
    /// </summary>
    public static double NormalizeRadiansPositive(double v)
        {
        int multiples = (int)(v / TwoPi);
        if (v < 0)
            multiples--;
        return v - multiples * TwoPi;
        }
    /// <summary>
    /// Folds angles above π back by π, so a line direction and its reverse get the same value; 3π/2
    /// becomes π/2.
    /// </summary>
    public static double NormalizeRadiansGradient(double v)
        {
        v = NormalizeRadiansPositive(v);

        if (v > Math.PI)
            v = v - Math.PI;

        return v;
        }

    public static bool DoubleIsZeroRelativeToOne(double v)
        {
        return v >= -DoubleEpsilon && v <= DoubleEpsilon;
        }
    public static bool DoubleSqrtIsZeroRelativeToOne(double v)
        {
        return v >= -(DoubleEpsilon * DoubleEpsilon) && v <= (DoubleEpsilon * DoubleEpsilon);
        }

    public static bool DoubleIsOne(double v)
        {
        return v >= 1.0 - DoubleEpsilon && v <= 1.0 + DoubleEpsilon;
        }
    public static bool DoubleIsOneOrAbove(double v)
        {
        return v >= 1.0 - DoubleEpsilon;
        }
    public static bool DoubleIsUnit(double v)
        {
        return (v >= 1.0 - DoubleEpsilon && v <= 1.0 + DoubleEpsilon) || (v <= -1.0 + DoubleEpsilon && v >= -1.0 - DoubleEpsilon);
        }
    /// <summary>
    /// double.Epsilon is the smallest subnormal, about 4.9e-324, so this test and the sign tests
    /// below treat only exact zero and ±that value as zero.
    /// </summary>
    public static bool DoubleIsZero(double v)
        {
        return v >= -double.Epsilon && v <= double.Epsilon;
        }
    public static bool DoubleIsPositive(double v)
        {
        return v > double.Epsilon;
        }
    public static bool DoubleIsNegative(double v)
        {
        return v < -double.Epsilon;
        }
    public static bool DoubleIsFinite(double v)
        {
        return double.IsFinite(v);
        }

    public static void Include(ref double v0, ref double v1, double v)
        {
        if (v < v0)
            v0 = v;
        else if (v > v1)
            v1 = v;
        }

    /// <summary>
    /// Scales x and y by one power of two so the vector length falls in [1, 2), and returns the
    /// exponent needed to undo it. For 3 and 4, the length 5 is 1.25·2², so exp is 2 and x and y
    /// become 0.75 and 1.
    /// </summary>
    public static int MakeAlmostUnitVector(ref double x, ref double y)
        {
        int exp;
        FrExpUnit(Math.Sqrt(x * x + y * y), out exp);
        if (exp != 0)
            {
            x = LdExp(x, -exp);
            y = LdExp(y, -exp);
            }
        return exp;
        }

    /// <summary>
    /// Returns x minus the multiple of y nearest to x, with y passed as its reciprocal. Math.Round
    /// breaks ties to even, so x 2.5 with yReciprocal 1 gives 0.5.
    /// </summary>
    public static double IEEERemainderReciprocal(double x, double yReciprocal)
        {
        return (x - (Math.Round(x * yReciprocal) / yReciprocal));
        }

    /// <summary>
    /// Splits v into a significand in [1, 2) with v's sign and an exponent such that v =
    /// result·2^exp, by forcing the stored exponent to the bias 1023. For 5.0 the biased exponent
    /// is 1025, so exp is 2 and the result is 1.25; zero, infinities and NaN come back unchanged
    /// with exp 0.
    /// </summary>
    public static double FrExpUnit(double v, out int exp)
        {
        const ulong signMask = 0x8000_0000_0000_0000UL;
        const ulong infNaNMask = 0x7FF0_0000_0000_0000UL;
        const ulong zeroSubnormalMask = 0x0000_0000_0000_0000UL;
        const ulong resultExp = 0x3FF0_0000_0000_0000UL;
        const ulong exponentMask = 0x7FF0_0000_0000_0000UL;
        const ulong significandMask = 0x000F_FFFF_FFFF_FFFFUL;

        if (v == 0)
            {
            exp = 0;
            return v;
            }

        var bits = BitConverter.DoubleToUInt64Bits(v);
        var maskedBits = bits & infNaNMask;
        if (maskedBits == infNaNMask)
            {
            // +Inf/-Inf/NaN
            exp = 0;
            return v;
            }
        // A subnormal's significand is shifted left in halving steps of 32, 16, 8, 4, 2 and 1, and
        // exp is lowered below -1023 by each shift taken. The final <<1 and mask then drop the
        // leading 1, which becomes the implicit bit.
        if (maskedBits == zeroSubnormalMask)
            {
            // subnormal
            exp = -1023;
            const int size = sizeof(ulong) * 8;

            var significand = bits & significandMask;
            var shift = size >> 1;
            ulong shifted_mask = 0x000F_FFFF_FFF0_0000UL;
            while (true)
                {
                if ((significand & shifted_mask) == 0)
                    {
                    significand <<= shift;
                    exp -= shift;
                    }
                shift >>= 1;
                if (shift == 0)
                    break;
                shifted_mask <<= shift;
                }

            bits = (bits & signMask) | resultExp | ((significand << 1) & significandMask);
            }
        else
            {
            // normalized
            exp = (int)(maskedBits >> 52) - 1023;
            bits = (bits & (~exponentMask)) | resultExp;
            }

        return BitConverter.UInt64BitsToDouble(bits);
        }

    /// <summary>
    /// Multiplies v by 2^exp by editing the IEEE 754 bit fields. Zero, exp 0, infinities and NaN
    /// return v unchanged.
    /// </summary>
    public static double LdExp(double v, int exp)
        {
        const ulong signMask = 0x8000_0000_0000_0000UL;
        const ulong significandMask = 0x000F_FFFF_FFFF_FFFFUL;
        const ulong exponentMask = 0x7FF0_0000_0000_0000UL;
        const ulong significandHigh1Mask = 0x0010_0000_0000_0000UL;
        const ulong significandTopHalfMask = 0x000F_FFFF_FFF0_0000UL;

        const ulong infNaNMask = 0x7FF0_0000_0000_0000UL;
        const ulong zeroSubnormalMask = 0x0000_0000_0000_0000UL;

        const int exponentOffset = 52;
        const int maxExponent = 2047;

        if (exp == 0 || v == 0)
            {
            return v;
            }

        ulong bits = BitConverter.DoubleToUInt64Bits(v);

        ulong maskedBits = bits & infNaNMask;
        if (maskedBits == infNaNMask)
            {
            // +/-Inf or NaN
            return v;
            }

        ulong significand;
        int exponent;

        if (maskedBits == zeroSubnormalMask)
            {
            // subnormal
            significand = bits & significandMask;
            // Shifting a subnormal right drops low bits without rounding, and a shift of 52 or
            // more leaves only the sign.
            if (exp < 0)
                {
                significand = (exp <= -exponentOffset) ? 0UL : significand >> -exp;
                }
            else
                {
                // With a positive exp, the subnormal is first normalized, and each shift uses up
                // part of exp. Whatever exp is left becomes the biased exponent, and 2047 or more
                // gives infinity.
                if (exp < maxExponent + exponentOffset - 1)
                    {
                    int shift = 32;
                    ulong mask = significandTopHalfMask;
                    while (true)
                        {
                        if ((significand & mask) == 0)
                            {
                            int localShift = Math.Min(shift, exp);
                            significand <<= localShift;
                            exp -= localShift;
                            if (exp <= 0)
                                break;
                            }
                        shift >>= 1;
                        if (shift == 0)
                            break;
                        mask <<= shift;
                        }
                    }
                if (exp >= maxExponent)
                    {
                    exp = maxExponent;
                    significand = 0UL;
                    }
                }
            bits = (bits & signMask) | (exp <= 0 ? significand : ((ulong)exp << exponentOffset) | ((significand << 1) & significandMask));
            }
        else
            {
            // normalized
            exponent = (int)(maskedBits >> exponentOffset);
            // A biased result of 2047 or more overflows to infinity of the same sign, and a result
            // of at least 1 just replaces the exponent field.
            if (exp >= maxExponent - exponent)
                {
                bits = (bits & signMask) | infNaNMask;
                }
            else if (exp > -exponent)
                {
                bits = (bits & (~exponentMask)) | (ulong)(exponent + exp) << exponentOffset;
                }
            else
                {
                // Below the normal range, the significand with its implicit 1 restored is shifted
                // right, truncating. For example, 1.0 with exp -1023 gives shift 1 and bit 51
                // alone, which is 2^-1023.
                int shift = 1 - (exponent + exp);
                significand = shift > exponentOffset ? 0UL : ((bits & significandMask) | significandHigh1Mask) >> shift;
                bits = (bits & signMask) | significand;
                }
            }
        return BitConverter.UInt64BitsToDouble(bits);
        }

    public static bool SingleIsZeroRelativeToOne(double v)
        {
        return SingleIsZeroRelativeToOne((float)v);
        }
    public static bool SingleIsZeroRelativeToOne(float v)
        {
        return v >= -SingleEpsilon && v <= SingleEpsilon;
        }
    /// <summary>
    /// Casting to float first means a finite double beyond float's range, such as 1e39, counts as
    /// not finite.
    /// </summary>
    public static bool SingleIsFinite(double v)
        {
        return SingleIsFinite((float)v);
        }
    public static bool SingleIsFinite(float v)
        {
        return float.IsFinite(v);
        }

    /// <summary>
    /// Math.Pow returns NaN for a negative base with a fractional exponent, so the sign is removed
    /// and restored; -8 gives about -2.
    /// </summary>
    public static double Cbrt(double v)
        {
        return v < 0 ? -Math.Pow(-v, 1.0 / 3.0) : Math.Pow(v, 1.0 / 3.0);
        }

    /// <summary>
    /// The test is written as !(v &gt;= 0) so that NaN fails it and becomes 0; Clamp likewise maps
    /// NaN to min.
    /// </summary>
    public static void ClampToUnit(ref double v)
        {
        if (v > 1d)
            v = 1.0;
        else if (!(v >= 0d))
            v = 0d;
        }
	public static double ClampToUnit(double v)
        {
        if (v > 1d)
            return 1.0;
        if (!(v >= 0d))
            return 0d;
        return v;
        }
	public static double Clamp(double v, double min, double max)
        {
        if (v > max)
            return max;
        if (!(v >= min))
            return min;
        return v;
        }
	public static int Clamp(int v, int min, int max)
        {
        if (v > max)
            return max;
        if (v < min)
            return min;
        return v;
        }
	/// <summary>
	/// Convert.ToByte rounds to nearest with ties to even, so 0.5 maps to 128 (from 127.5), and NaN
	/// or non-positive input maps to 0.
	/// </summary>
	public static byte ScaleUnitToByte(double v)
        {
        if (v >= 1d)
            return 255;
        if (!(v > 0d))
            return 0;
        return Convert.ToByte(v * 255f);
        }
    public static byte ScaleUnitToPercentage(double v)
        {
        if (v >= 1d)
            return 100;
        if (!(v > 0d))
            return 0;
        return Convert.ToByte(v * 100f);
        }

    /// <summary>
    /// Two values are equal when they differ by at most double.Epsilon or would clamp to the same
    /// end of the unit range, so 1.5 and 3 are equal, as are -1 and NaN.
    /// </summary>
    public static bool UnitsAreEqual(double v0, double v1)
        {
        return DoubleIsZero(v0 - v1) || (v0 >= 1d && v1 >= 1d) || (!(v0 > 0d) && !(v1 > 0d));
        }
    public static bool UnitsAreEqual(double v0, double v1, double epsilon)
        {
        return Math.Abs(v0 - v1) < epsilon;
        }

    /// <summary>
    /// Sign-extends the low 16 bits, so 0x0001FFFF gives -1; the arithmetic shift in HighSignedWord
    /// keeps the top half's sign.
    /// </summary>
    public static int LowSignedWord(int v)
        {
        return (short)v;
        }
    public static int HighSignedWord(int v)
        {
        return v >> 16;
        }

    /// <summary>
    /// The sums are formed in long, so pos + len cannot overflow before the comparison. With pos0
    /// int.MaxValue, len0 10, pos1 0, len1 5 and pos2 2, the result is 3.
    /// </summary>
    public static int SubtractPosFromMinOfPosPlusLen(int pos0, int len0, int pos1, int len1, int pos2)
        {
        return (int)Math.Min((long)pos0 + (long)len0, (long)pos1 + (long)len1) - pos2;
        }
    public static int SubtractPosFromMaxOfPosPlusLen(int pos0, int len0, int pos1, int len1, int pos2)
        {
        return (int)Math.Max((long)pos0 + (long)len0, (long)pos1 + (long)len1) - pos2;
        }
    /// <summary>
    /// Computes pos0 + len0 - pos1, subtracting same-signed terms first. Equal positions return
    /// len0 directly, so pos0 = pos1 = 1e20 with len0 1 gives 1, not the 0 that (1e20 + 1) - 1e20
    /// yields.
    /// </summary>
    public static double SubtractPosFromPosPlusLen(double pos0, double len0, double pos1)
        {
        if (pos0 == pos1 || (double.IsNaN(pos0) && double.IsNaN(pos1)))
            return len0;
        if ((pos0 >= 0d) == (pos1 >= 0d))
            return pos0 - pos1 + len0;
        if ((len0 >= 0d) == (pos1 >= 0d))
            return len0 - pos1 + pos0;
        return pos0 + len0 - pos1;
        }
    public static double SubtractPosFromMinOfPosPlusLen(double pos0, double len0, double pos1, double len1, double pos2)
        {
        return Math.Min(SubtractPosFromPosPlusLen(pos0, len0, pos2), SubtractPosFromPosPlusLen(pos1, len1, pos2));
        }
    public static double SubtractPosFromMaxOfPosPlusLen(double pos0, double len0, double pos1, double len1, double pos2)
        {
        return Math.Max(SubtractPosFromPosPlusLen(pos0, len0, pos2), SubtractPosFromPosPlusLen(pos1, len1, pos2));
        }

    /// <summary>
    /// Adds the image of the interval pos0..pos0+len0 under scaling by m. A negative m flips the
    /// interval, so its far end becomes the start: pos0 2, len0 3 and m -1, starting from zero,
    /// give pos -5 and len 3.
    /// </summary>
    public static void TransformPosAndLen(ref double pos, ref double len, double pos0, double len0, double m)
        {
        if (m < 0d)
            {
            pos = pos + (pos0 + len0) * m;
            len = len - len0 * m;
            }
        else
            {
            pos = pos + pos0 * m;
            len = len + len0 * m;
            }
        }

    /// <summary>
    /// Divides by m instead of multiplying; for a negative m, it uses the far end and a negated
    /// len0, so len keeps len0's sign.
    /// </summary>
    public static void InverseTransformPosAndLen(ref double pos, out double len, double pos0, double len0, double m)
        {
        if (m < 0d)
            {
            pos = (pos + (pos0 + len0)) / m;
            len = (-len0) / m;
            }
        else
            {
            pos = (pos + pos0) / m;
            len = len0 / m;
            }
        }

    /// <summary>
    /// True only for values that are neither NaN nor infinite and lie strictly between int.MinValue
    /// and int.MaxValue, so a conversion to int stays in range.
    /// </summary>
    public static bool IsSafe(double v)
        {
        if (double.IsNaN(v))
            return false;
        if (double.IsInfinity(v))
            return false;
        if (v >= int.MaxValue || v <= int.MinValue)
            return false;
        return true;
        }
    #endregion
    }


[StructLayout(LayoutKind.Auto)]
[DebuggerDisplay("{X}, {Y}")]
struct PointV
    {
    public double X;
    public double Y;

    public PointV(double x, double y)
        {
        X = x; Y = y;
        }

    public bool DoubleEquals(PointV v)
        {
        return ExMath.DoubleIsZero(X - v.X) && ExMath.DoubleIsZero(Y - v.Y);
        }

    public override string ToString()
        {
        return $"( {X:R}, {Y:R}";
        }

    public static PointV operator +(PointV p1, PointV p2)
        {
        return new PointV(p1.X + p2.X, p1.Y + p2.Y);
        }
    public static PointV operator -(PointV p1, PointV p2)
        {
        return new PointV(p1.X - p2.X, p1.Y - p2.Y);
        }
	public static PointV operator *(PointV a, double b)
        {
        return new PointV(a.X * b, a.Y * b);
        }
    public static PointV operator *(double b, PointV a)
        {
        return new PointV(a.X * b, a.Y * b);
        }
	public static bool operator ==(PointV p1, PointV p2)
        {
        return ExMath.DoubleIsZero(p1.X - p2.X) && ExMath.DoubleIsZero(p1.Y - p2.Y);
        }
    public static bool operator !=(PointV p1, PointV p2)
        {
        return !(p1 == p2);
        }
	public override bool Equals(Object? obj)
        {
        return (obj is PointV) ? (PointV)obj == this : false;
        }
	public override int GetHashCode()
        {
        return ((unchecked(391 + X.GetHashCode())) * 23) + Y.GetHashCode();
        }

	public static double Distance(PointV pt1, PointV pt2)
        {
        return (Math.Sqrt((((pt2.Y - pt1.Y) * (pt2.Y - pt1.Y)) + ((pt2.X - pt1.X) * (pt2.X - pt1.X)))));
        }
	/// <summary>
	/// Linear interpolation: t 0 gives pt1 and t 1 gives pt2, and t 0.25 between (0, 0) and (4, 8)
	/// gives (1, 2).
	/// </summary>
	public static PointV Tween(PointV pt1, PointV pt2, double t)
        {
        return pt1 * (1.0f - t) + pt2 * t;
        }
    public double Distance(PointV inPoint)
        {
        double deltaX = X - inPoint.X;
        double deltaY = Y - inPoint.Y;
        return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }
    /// <summary>
    /// These mutators change the struct in place, so when called on a copy, such as a value read
    /// from a property, they change only that copy.
    /// </summary>
    public void Subtract(PointV inPoint)
        {
        X -= inPoint.X;
        Y -= inPoint.Y;
        }
    public void Add(PointV inPoint)
        {
        X += inPoint.X;
        Y += inPoint.Y;
        }
    public void Multiply(double sx, double sy)
        {
        X *= sx;
        Y *= sy;
        }
    /// <summary>
    /// Math.Round breaks ties to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public void Round()
        {
        X = Math.Round(X);
        Y = Math.Round(Y);
        }
	}
