/*
 * An affine matrix reduced to scale-plus-translate or scale-plus-axis-swap form, stored as two
 * factors, a swap flag and the translation M20/M21. Unswapped, factorX and factorY sit at M00 and
 * M11. Swapped, factorX sits at M10 and factorY at M01, so x' = y·factorX + M20 and y' = x·factorY
 * + M21. TryInit accepts a full MatrixV only in one of these shapes. The point, rect, invert,
 * scale and multiply members work on the reduced form directly, and the static Multiply and
 * PostMultiply fold it into a full MatrixV.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	[StructLayout(LayoutKind.Auto)]
	internal struct RightAngleMatrixV : IMatrixV
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isSwapped;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double factorX;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double factorY;

		public double M20;

		public double M21;

		/// <summary>
		/// Sets both factors to one but leaves isSwapped, M20 and M21 as they were. It yields
		/// identity only on a default-valued struct.
		/// </summary>
		public void Init()
		{
			factorX = 1.0;
			factorY = 1.0;
		}

		public void Init(double scaleX, double scaleY, double m20, double m21)
		{
			factorX = scaleX;
			factorY = scaleY;
			this.M20 = m20;
			this.M21 = m21;
		}

		/// <summary>
		/// Stores the factors in the swapped slots: factorX is read back as M10 and factorY as M01.
		/// </summary>
		public void InitSwapXY(double scaleX, double scaleY, double m20, double m21)
		{
			isSwapped = true;
			factorX = scaleX;
			factorY = scaleY;
			this.M20 = m20;
			this.M21 = m21;
		}

		/// <summary>
		/// Off-diagonal terms are compared to zero with a tolerance relative to one. When both a
		/// diagonal and an off-diagonal term are nonzero, as in a 45-degree rotation, it returns
		/// false before writing any field.
		/// </summary>
		public bool TryInit([In] ref MatrixV matrix)
		{
			if (ExMath.DoubleIsZeroRelativeToOne(matrix.M01) && ExMath.DoubleIsZeroRelativeToOne(matrix.M10))
			{
				isSwapped = false;
				factorX = matrix.M00;
				factorY = matrix.M11;
			}
			else
			{
				if (!ExMath.DoubleIsZeroRelativeToOne(matrix.M00) || !ExMath.DoubleIsZeroRelativeToOne(matrix.M11))
				{
					return false;
				}
				// Anti-diagonal input keeps the factors off the diagonal and marks the matrix as
				// swapped.
				isSwapped = true;
				factorX = matrix.M10;
				factorY = matrix.M01;
			}
			this.M20 = matrix.M20;
			this.M21 = matrix.M21;
			return true;
		}

		public double M00
		{
			get
			{
				if (!isSwapped)
				{
					return factorX;
				}
				return 0.0;
			}
		}

		public double M01
		{
			get
			{
				if (!isSwapped)
				{
					return 0.0;
				}
				return factorY;
			}
		}

		public double M10
		{
			get
			{
				if (!isSwapped)
				{
					return 0.0;
				}
				return factorX;
			}
		}

		public double M11
		{
			get
			{
				if (!isSwapped)
				{
					return factorY;
				}
				return 0.0;
			}
		}

		double IMatrixV.M20
		{
			get
			{
				return M20;
			}
		}

		double IMatrixV.M21
		{
			get
			{
				return M21;
			}
		}

		bool IMatrixV.TypeIsRightAngle
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// True only for the unswapped form with both factors one. The swapped form with unit
		/// factors still exchanges x and y.
		/// </summary>
		public bool MultiplierIsIdentity
		{
			get
			{
				if (!isSwapped && ExMath.DoubleIsOne(factorX))
				{
					return ExMath.DoubleIsOne(factorY);
				}
				return false;
			}
		}

		public bool IsIdentity
		{
			get
			{
				if (ExMath.DoubleIsZero(M20) && ExMath.DoubleIsZero(M21))
				{
					return MultiplierIsIdentity;
				}
				return false;
			}
		}

		/// <summary>
		/// Rejects factors smaller in magnitude than double epsilon (2.22e-16), factors whose
		/// reciprocal is not finite, and non-finite translations.
		/// </summary>
		public bool IsInvertible
		{
			get
			{
				if (Math.Abs(factorX) < 2.220446049250313E-16 || Math.Abs(factorY) < 2.220446049250313E-16 || !ExMath.DoubleIsFinite(1.0 / factorX) || !ExMath.DoubleIsFinite(1.0 / factorY) || !ExMath.DoubleIsFinite(M20) || !ExMath.DoubleIsFinite(M21))
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// When only one side is swapped, the multipliers count as equal only if all four factors
		/// are near zero, since both then act as the zero matrix.
		/// </summary>
		public bool MultiplierEquals([In] ref RightAngleMatrixV v)
		{
			if (isSwapped != v.isSwapped)
			{
				if (ExMath.DoubleIsZeroRelativeToOne(factorX) && ExMath.DoubleIsZeroRelativeToOne(factorY) && ExMath.DoubleIsZeroRelativeToOne(v.factorX))
				{
					return ExMath.DoubleIsZeroRelativeToOne(v.factorY);
				}
				return false;
			}
			if (factorX == v.factorX)
			{
				return factorY == v.factorY;
			}
			return false;
		}

		public bool ValueEquals([In] ref RightAngleMatrixV v)
		{
			if (M20 == v.M20 && M21 == v.M21)
			{
				return MultiplierEquals(ref v);
			}
			return false;
		}

		/// <summary>
		/// Example: swapped with factorX 2, factorY 3, M20 10 and M21 0 maps (1, 5) to (5·2+10,
		/// 1·3+0) = (20, 3).
		/// </summary>
		public void TransformPoint(double x, double y, out double outX, out double outY)
		{
			if (isSwapped)
			{
				outX = y * factorX + M20;
				outY = x * factorY + M21;
			}
			else
			{
				outX = x * factorX + M20;
				outY = y * factorY + M21;
			}
		}

		public void TransformPoint(PointV pt, out PointV outPt)
		{
			if (isSwapped)
			{
				outPt.X = pt.Y * factorX + M20;
				outPt.Y = pt.X * factorY + M21;
			}
			else
			{
				outPt.X = pt.X * factorX + M20;
				outPt.Y = pt.Y * factorY + M21;
			}
		}

		public void TransformVector(double x, double y, out double outX, out double outY)
		{
			if (isSwapped)
			{
				outX = y * factorX;
				outY = x * factorY;
			}
			else
			{
				outX = x * factorX;
				outY = y * factorY;
			}
		}

		public RectV TransformRect(RectV rect)
		{
			return TransformRectExact(rect);
		}

		/// <summary>
		/// Starts from the translation as origin and lets ExMath.TransformPosAndLen add each scaled
		/// position and length. In the swapped form the input height feeds the output width, and
		/// the input width feeds the output height.
		/// </summary>
		public RectV TransformRectExact(RectV rect)
		{
			RectV result = new RectV(M20, M21, 0.0, 0.0);
			if (isSwapped)
			{
				ExMath.TransformPosAndLen(ref result.X, ref result.Width, rect.Y, rect.Height, factorX);
				ExMath.TransformPosAndLen(ref result.Y, ref result.Height, rect.X, rect.Width, factorY);
			}
			else
			{
				ExMath.TransformPosAndLen(ref result.X, ref result.Width, rect.X, rect.Width, factorX);
				ExMath.TransformPosAndLen(ref result.Y, ref result.Height, rect.Y, rect.Height, factorY);
			}
			return result;
		}

		/// <summary>
		/// Undoes TransformPoint by subtracting the translation, then dividing. In the swapped form
		/// output x comes from input y through factorY. A zero factor gives infinity or NaN under
		/// double division.
		/// </summary>
		public void InverseTransformPoint(double x, double y, out double outX, out double outY)
		{
			if (isSwapped)
			{
				outX = (y - M21) / factorY;
				outY = (x - M20) / factorX;
			}
			else
			{
				outX = (x - M20) / factorX;
				outY = (y - M21) / factorY;
			}
		}

		public void InverseTransformPoint(PointV pt, out PointV outPt)
		{
			if (isSwapped)
			{
				outPt.X = (pt.Y - M21) / factorY;
				outPt.Y = (pt.X - M20) / factorX;
			}
			else
			{
				outPt.X = (pt.X - M20) / factorX;
				outPt.Y = (pt.Y - M21) / factorY;
			}
		}

		public RectV InverseTransformRect(RectV rect)
		{
			return InverseTransformRectExact(rect);
		}

		/// <summary>
		/// Mirrors TransformRectExact. It starts from the negated translation, swapped to match the
		/// exchanged axes, before dividing positions and lengths by the factors.
		/// </summary>
		public RectV InverseTransformRectExact(RectV rect)
		{
			RectV result;
			if (isSwapped)
			{
				result = new RectV(0.0 - M21, 0.0 - M20, 0.0, 0.0);
				ExMath.InverseTransformPosAndLen(ref result.X, out result.Width, rect.Y, rect.Height, factorY);
				ExMath.InverseTransformPosAndLen(ref result.Y, out result.Height, rect.X, rect.Width, factorX);
			}
			else
			{
				result = new RectV(0.0 - M20, 0.0 - M21, 0.0, 0.0);
				ExMath.InverseTransformPosAndLen(ref result.X, out result.Width, rect.X, rect.Width, factorX);
				ExMath.InverseTransformPosAndLen(ref result.Y, out result.Height, rect.Y, rect.Height, factorY);
			}
			return result;
		}

		public void SetToIdentity()
		{
			isSwapped = false;
			factorX = 1.0;
			factorY = 1.0;
			M20 = 0.0;
			M21 = 0.0;
		}

		/// <summary>
		/// Writes the factors back into the slots TryInit reads them from, so a matrix accepted by
		/// TryInit comes back with the same six values.
		/// </summary>
		public void ToMatrix(out MatrixV v)
		{
			v = default(MatrixV);
			if (isSwapped)
			{
				v.M01 = factorY;
				v.M10 = factorX;
			}
			else
			{
				v.M00 = factorX;
				v.M11 = factorY;
			}
			v.M20 = M20;
			v.M21 = M21;
		}

		/// <summary>
		/// All new values are computed before any is stored, so a false return leaves the matrix
		/// unchanged. Swapped, the inverse of x'=y·fx+M20, y'=x·fy+M21 is x=(y'−M21)/fy and
		/// y=(x'−M20)/fx, so the factors and translations trade slots. Unswapped example: factorX 2
		/// and M20 4 become factorX 0.5 and M20 −2.
		/// </summary>
		public bool Invert()
		{
			double num;
			double num2;
			if (isSwapped)
			{
				num = 1.0 / factorY;
				num2 = 1.0 / factorX;
			}
			else
			{
				num = 1.0 / factorX;
				num2 = 1.0 / factorY;
			}
			if (!ExMath.DoubleIsFinite(num) || !ExMath.DoubleIsFinite(num2))
			{
				return false;
			}
			double num3;
			double num4;
			if (isSwapped)
			{
				num3 = 0.0 - M21 / factorY;
				num4 = 0.0 - M20 / factorX;
			}
			else
			{
				num3 = 0.0 - M20 / factorX;
				num4 = 0.0 - M21 / factorY;
			}
			if (!ExMath.DoubleIsFinite(num3) || !ExMath.DoubleIsFinite(num4))
			{
				return false;
			}
			factorX = num;
			factorY = num2;
			M20 = num3;
			M21 = num4;
			return true;
		}

		/// <summary>
		/// Applies the offset before this matrix: the offset is mapped through the factors and
		/// added to the existing translation. Example: factorX 2, M20 10, Translate(3, 0) gives M20
		/// 16. Each output writes a component its own expression alone reads, so writing straight
		/// into M20 and M21 is consistent.
		/// </summary>
		public void Translate(double offsetX, double offsetY)
		{
			TransformPoint(offsetX, offsetY, out M20, out M21);
		}

		/// <summary>
		/// Applies the offset after this matrix, so it is added unscaled.
		/// </summary>
		public void PostTranslate(double offsetX, double offsetY)
		{
			M20 += offsetX;
			M21 += offsetY;
		}

		/// <summary>
		/// Scales input space. In the swapped form factorX multiplies input y, so it takes scaleY.
		/// </summary>
		public void Scale(double scaleX, double scaleY)
		{
			if (isSwapped)
			{
				factorX *= scaleY;
				factorY *= scaleX;
			}
			else
			{
				factorX *= scaleX;
				factorY *= scaleY;
			}
		}

		/// <summary>
		/// Scales output space, so the translation is scaled along with the factors.
		/// </summary>
		public void PostScale(double scaleX, double scaleY)
		{
			factorX *= scaleX;
			M20 *= scaleX;
			factorY *= scaleY;
			M21 *= scaleY;
		}

		public void InverseScale(double scaleX, double scaleY)
		{
			if (isSwapped)
			{
				factorX /= scaleY;
				factorY /= scaleX;
			}
			else
			{
				factorX /= scaleX;
				factorY /= scaleY;
			}
		}

		public void PostInverseScale(double scaleX, double scaleY)
		{
			factorX /= scaleX;
			M20 /= scaleX;
			factorY /= scaleY;
			M21 /= scaleY;
		}

		/// <summary>
		/// Makes v apply first and this matrix second. v's translation is mapped through this
		/// matrix, and when this is swapped each factor is multiplied by v's factor for the axis it
		/// reads. The swap flags combine by XOR, since two swaps cancel.
		/// </summary>
		public void Multiply([In] ref RightAngleMatrixV v)
		{
			Translate(v.M20, v.M21);
			if (isSwapped)
			{
				double num = v.factorX;
				factorX *= v.factorY;
				factorY *= num;
			}
			else
			{
				factorX *= v.factorX;
				factorY *= v.factorY;
			}
			isSwapped = (isSwapped ^ v.isSwapped);
		}

		/// <summary>
		/// Makes this matrix apply first and v second. The translation is mapped through all of v,
		/// and when v is swapped the factors trade places as they are multiplied.
		/// </summary>
		public void PostMultiply([In] ref RightAngleMatrixV v)
		{
			v.TransformPoint(M20, M21, out M20, out M21);
			if (v.isSwapped)
			{
				double num = factorY * v.factorX;
				factorY = factorX * v.factorY;
				factorX = num;
			}
			else
			{
				factorX *= v.factorX;
				factorY *= v.factorY;
			}
			isSwapped = (isSwapped ^ v.isSwapped);
		}

		/// <summary>
		/// Each new coefficient reads old ones, so all four are computed into locals before any is
		/// stored. Unswapped, the first row of the linear part is scaled by factorX and the second
		/// by factorY. Swapped, the two rows also trade places.
		/// </summary>
		internal static void Multiply(ref MatrixV matrix, [In] ref RightAngleMatrixV matrix0)
		{
			matrix.Translate(matrix0.M20, matrix0.M21);
			double num;
			double a;
			double num2;
			double d;
			if (matrix0.isSwapped)
			{
				num = matrix.M10 * matrix0.factorY;
				a = matrix.M00 * matrix0.factorX;
				num2 = matrix.M11 * matrix0.factorY;
				d = matrix.M01 * matrix0.factorX;
			}
			else
			{
				num = matrix.M00 * matrix0.factorX;
				a = matrix.M10 * matrix0.factorY;
				num2 = matrix.M01 * matrix0.factorX;
				d = matrix.M11 * matrix0.factorY;
			}
			matrix.M11 = d;
			matrix.M01 = num2;
			matrix.M10 = a;
			matrix.M00 = num;
		}

		/// <summary>
		/// Scales the columns of the linear part instead of the rows: the first column by factorX
		/// and the second by factorY. When matrix0 is swapped the columns also trade places. The
		/// translation is mapped through matrix0 first.
		/// </summary>
		internal static void PostMultiply(ref MatrixV matrix, [In] ref RightAngleMatrixV matrix0)
		{
			matrix0.TransformPoint(matrix.M20, matrix.M21, out matrix.M20, out matrix.M21);
			double num;
			double a;
			double num2;
			double d;
			if (matrix0.isSwapped)
			{
				num = matrix0.factorX * matrix.M01;
				a = matrix0.factorY * matrix.M00;
				num2 = matrix0.factorX * matrix.M11;
				d = matrix0.factorY * matrix.M10;
			}
			else
			{
				num = matrix0.factorX * matrix.M00;
				a = matrix0.factorY * matrix.M01;
				num2 = matrix0.factorX * matrix.M10;
				d = matrix0.factorY * matrix.M11;
			}
			matrix.M11 = d;
			matrix.M10 = num2;
			matrix.M01 = a;
			matrix.M00 = num;
		}
	}
}
