/*
 * Provides a 2D affine matrix that treats points as row vectors, so x' = x*M00 + y*M10 + M20 and
 * y' = x*M01 + y*M11 + M21, and small holders that turn PDF values into atoms and text. MatrixD
 * composes with SwfMatrix structs, ISwfMatrix values and NTransform objects. The composing
 * constructors send a point through their second argument first. Multiply sends it through its
 * argument before this matrix, and Translate, Scale, Shear and Rotate also act before it, while
 * the Post* methods act after it. All these methods change the instance in place, so Clone or
 * CopyTo is needed before changing a shared matrix. PdfArray and PdfBoolean convert through ToAtom
 * and ToString, and PdfArray recurses over its elements.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	sealed class MatrixD : ISwfMatrix
	{
		/// <summary>
		/// Only the diagonal is set; the other four fields keep their default zero, which gives the
		/// identity.
		/// </summary>
		public MatrixD()
		{
			Matrix00 = 1;
			Matrix11 = 1;
		}

		/// <summary>
		/// Row 0 (M00, M01) is where the unit x vector lands, row 1 (M10, M11) is where the unit y
		/// vector lands, and row 2 (M20, M21) is the translation; every transform method here uses
		/// that layout.
		/// </summary>
		public double Matrix00, Matrix01, Matrix10, Matrix11, Matrix20, Matrix21;

		public MatrixD(double m00, double m01, double m10, double m11, double m20, double m21)
		{
			Matrix00 = m00; Matrix01 = m01; Matrix10 = m10; Matrix11 = m11; Matrix20 = m20; Matrix21 = m21;
		}

		public MatrixD(SwfMatrix v)
			: this(ref v)
		{
		}

		/// <summary>
		/// The scale and rotate-skew parts are read through Float, while the translations are taken
		/// as they are; the by-value overload above copies the struct and forwards here.
		/// </summary>
		public MatrixD(ref SwfMatrix v)
		{
			Matrix00 = v.ScaleX.Float; Matrix01 = v.RotateSkew0.Float; Matrix10 = v.RotateSkew1.Float; Matrix11 = v.ScaleY.Float; Matrix20 = v.TranslateX; Matrix21 = v.TranslateY;
		}

		/// <summary>
		/// Starts from identity so any entry that GetTransform leaves unwritten keeps its identity
		/// value; GC.KeepAlive keeps transform reachable until GetTransform has returned.
		/// </summary>
		public MatrixD(WebAlvetor.ABCpdf14.Internal.NTransform v, IDisposable transform)
		{
			Matrix00 = 1;
			Matrix11 = 1;
			v.GetTransform(ref Matrix00, ref Matrix01, ref Matrix10, ref Matrix11, ref Matrix20, ref Matrix21);
			GC.KeepAlive(transform);
		}

		/// <summary>
		/// A point mapped by the result goes through v1 first and then v0. For example, with v1 a
		/// translation by (5,0) and v0 a scale by 2, M00 = 2 and M20 = 2*5 + 0 + 0 = 10, so (1,0)
		/// lands at (12,0).
		/// </summary>
		public MatrixD(MatrixD v0, MatrixD v1)
		{
			Matrix00 = v0.Matrix00 * v1.Matrix00 + v0.Matrix10 * v1.Matrix01;
			Matrix01 = v0.Matrix01 * v1.Matrix00 + v0.Matrix11 * v1.Matrix01;
			Matrix10 = v0.Matrix00 * v1.Matrix10 + v0.Matrix10 * v1.Matrix11;
			Matrix11 = v0.Matrix01 * v1.Matrix10 + v0.Matrix11 * v1.Matrix11;
			Matrix20 = v0.Matrix00 * v1.Matrix20 + v0.Matrix10 * v1.Matrix21 + v0.Matrix20;
			Matrix21 = v0.Matrix01 * v1.Matrix20 + v0.Matrix11 * v1.Matrix21 + v0.Matrix21;
		}

		public MatrixD(MatrixD v0, SwfMatrix v1)
			: this(v0, ref v1)
		{
		}

		/// <summary>
		/// Same composition as the MatrixD pair, with v1 applied first, but v1's linear entries are
		/// read through Float.
		/// </summary>
		public MatrixD(MatrixD v0, ref SwfMatrix v1)
		{
			double sx = (double)v1.ScaleX.Float, sy = (double)v1.ScaleY.Float;
			double rs0 = (double)v1.RotateSkew0.Float, rs1 = (double)v1.RotateSkew1.Float;
			Matrix00 = v0.Matrix00 * sx + v0.Matrix10 * rs0;
			Matrix01 = v0.Matrix01 * sx + v0.Matrix11 * rs0;
			Matrix10 = v0.Matrix00 * rs1 + v0.Matrix10 * sy;
			Matrix11 = v0.Matrix01 * rs1 + v0.Matrix11 * sy;
			Matrix20 = v0.Matrix00 * v1.TranslateX + v0.Matrix10 * v1.TranslateY + v0.Matrix20;
			Matrix21 = v0.Matrix01 * v1.TranslateX + v0.Matrix11 * v1.TranslateY + v0.Matrix21;
		}

		/// <summary>
		/// Same order, v1 first and then v0; v1's entries come through the ISwfMatrix properties,
		/// which in MatrixD map ScaleX, RotateSkew0, RotateSkew1 and ScaleY to M00, M01, M10 and
		/// M11.
		/// </summary>
		public MatrixD(MatrixD v0, ISwfMatrix v1)
		{
			double sx = v1.ScaleX, sy = v1.ScaleY;
			double rs0 = v1.RotateSkew0, rs1 = v1.RotateSkew1;
			Matrix00 = v0.Matrix00 * sx + v0.Matrix10 * rs0;
			Matrix01 = v0.Matrix01 * sx + v0.Matrix11 * rs0;
			Matrix10 = v0.Matrix00 * rs1 + v0.Matrix10 * sy;
			Matrix11 = v0.Matrix01 * rs1 + v0.Matrix11 * sy;
			Matrix20 = v0.Matrix00 * v1.TranslateX + v0.Matrix10 * v1.TranslateY + v0.Matrix20;
			Matrix21 = v0.Matrix01 * v1.TranslateX + v0.Matrix11 * v1.TranslateY + v0.Matrix21;
		}

		/// <summary>
		/// Here the interface operand is v0, and v1 is still applied first: a point goes through
		/// v1, then through v0.
		/// </summary>
		public MatrixD(ISwfMatrix v0, MatrixD v1)
		{
			double sx = v0.ScaleX, sy = v0.ScaleY;
			double rs0 = v0.RotateSkew0, rs1 = v0.RotateSkew1;
			Matrix00 = sx * v1.Matrix00 + rs1 * v1.Matrix01;
			Matrix01 = rs0 * v1.Matrix00 + sy * v1.Matrix01;
			Matrix10 = sx * v1.Matrix10 + rs1 * v1.Matrix11;
			Matrix11 = rs0 * v1.Matrix10 + sy * v1.Matrix11;
			Matrix20 = sx * v1.TranslateX + rs1 * v1.TranslateY + v0.TranslateX;
			Matrix21 = rs0 * v1.TranslateX + sy * v1.TranslateY + v0.TranslateY;
		}

		/// <summary>
		/// Composes two SWF-style operands with v1 applied first; v1's translation is mapped
		/// through v0's linear part and then v0's translation is added.
		/// </summary>
		public MatrixD(ISwfMatrix v0, ref SwfMatrix v1)
		{
			double sx = v0.ScaleX, sy = v0.ScaleY;
			double rs0 = v0.RotateSkew0, rs1 = v0.RotateSkew1;
			double tx = v0.TranslateX, ty = v0.TranslateY;
			double csx = (double)v1.ScaleX.Float, csy = (double)v1.ScaleY.Float;
			double crs0 = (double)v1.RotateSkew0.Float, crs1 = (double)v1.RotateSkew1.Float;
			Matrix00 = sx * csx + rs1 * crs0;
			Matrix01 = rs0 * csx + sy * crs0;
			Matrix10 = sx * crs1 + rs1 * csy;
			Matrix11 = rs0 * crs1 + sy * csy;
			Matrix20 = sx * v1.TranslateX + rs1 * v1.TranslateY + tx;
			Matrix21 = rs0 * v1.TranslateX + sy * v1.TranslateY + ty;
		}

		/// <summary>
		/// Exact comparison of the linear part only; translation is ignored and no tolerance is
		/// used, unlike MultiplierIsIdentity.
		/// </summary>
		public bool MultiplierEquals(MatrixD v)
		{
			return Matrix00 == v.Matrix00 && Matrix01 == v.Matrix01 && Matrix10 == v.Matrix10 && Matrix11 == v.Matrix11;
		}

		/// <summary>
		/// Exact comparison of all six entries; as an overload that takes MatrixD, it leaves
		/// object.Equals and GetHashCode unchanged.
		/// </summary>
		public bool Equals(MatrixD v)
		{
			return Matrix20 == v.Matrix20 && Matrix21 == v.Matrix21 && MultiplierEquals(v);
		}

		public void SetIdentity()
		{
			Matrix00 = 1;
			Matrix01 = 0;
			Matrix10 = 0;
			Matrix11 = 1;
			Matrix20 = 0;
			Matrix21 = 0;
		}

		public void ResetTranslate(double offsetX, double offsetY)
		{
			Matrix00 = 1;
			Matrix01 = 0;
			Matrix10 = 0;
			Matrix11 = 1;
			Matrix20 = offsetX;
			Matrix21 = offsetY;
		}

		/// <summary>
		/// Applies the offset before the existing transform: the new translation is the offset
		/// mapped through the full current matrix. With M00 = 2 and M20 = 1, Translate(3,0) sets
		/// M20 to 3*2 + 1 = 7.
		/// </summary>
		public void Translate(double offsetX, double offsetY)
		{
			TransformPoint(offsetX, offsetY, out Matrix20, out Matrix21);
		}

		/// <summary>
		/// Scales the input before the transform by scaling the x row and the y row; translation is
		/// untouched. The double overload below does the same.
		/// </summary>
		public void Scale(int scaleX, int scaleY)
		{
			Matrix00 *= scaleX; Matrix01 *= scaleX;
			Matrix10 *= scaleY; Matrix11 *= scaleY;
		}

		public void Scale(double scaleX, double scaleY)
		{
			Matrix00 *= scaleX; Matrix01 *= scaleX;
			Matrix10 *= scaleY; Matrix11 *= scaleY;
		}

		/// <summary>
		/// Pre-applied shear; the old values are saved because each new row mixes both original
		/// rows.
		/// </summary>
		public void Shear(double shearX, double shearY)
		{
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10, m11 = Matrix11;
			Matrix00 = m00 + shearY * m10;
			Matrix01 = m01 + shearY * m11;
			Matrix10 = m10 + shearX * m00;
			Matrix11 = m11 + shearX * m01;
		}

		/// <summary>
		/// Pre-applied rotation by angle in radians: the new x row is cos times the old x row plus
		/// sin times the old y row, so the originals are copied first.
		/// </summary>
		public void Rotate(double angle)
		{
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10, m11 = Matrix11;
			Matrix00 = cos * m00 + sin * m10;
			Matrix01 = cos * m01 + sin * m11;
			Matrix10 = cos * m10 - sin * m00;
			Matrix11 = cos * m11 - sin * m01;
		}

		/// <summary>
		/// Rotation about (x,y) applied before the matrix. The offset given to Translate is (x,y)
		/// minus (x,y) rotated. It must be mapped through the old linear part, so Translate runs
		/// before the rows are rotated.
		/// </summary>
		public void RotateAt(double angle, double x, double y)
		{
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			Translate(-x * cos + y * sin + x, -x * sin - y * cos + y);
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10, m11 = Matrix11;
			Matrix00 = cos * m00 + sin * m10;
			Matrix01 = cos * m01 + sin * m11;
			Matrix10 = cos * m10 - sin * m00;
			Matrix11 = cos * m11 - sin * m01;
		}

		/// <summary>
		/// Adds straight to the translation, so the shift happens after the existing transform, in
		/// output coordinates.
		/// </summary>
		public void PostTranslate(double offsetX, double offsetY)
		{
			Matrix20 += offsetX; Matrix21 += offsetY;
		}

		/// <summary>
		/// Scales the output columns, translation included, so the scaling happens after the
		/// existing transform.
		/// </summary>
		public void PostScale(int scaleX, int scaleY)
		{
			Matrix00 *= scaleX; Matrix10 *= scaleX; Matrix20 *= scaleX;
			Matrix01 *= scaleY; Matrix11 *= scaleY; Matrix21 *= scaleY;
		}

		public void PostScale(double scaleX, double scaleY)
		{
			Matrix00 *= scaleX; Matrix10 *= scaleX; Matrix20 *= scaleX;
			Matrix01 *= scaleY; Matrix11 *= scaleY; Matrix21 *= scaleY;
		}

		/// <summary>
		/// Shear applied after the current transform, so it also mixes the translation entries.
		/// </summary>
		public void PostShear(double shearX, double shearY)
		{
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10, m11 = Matrix11, m20 = Matrix20, m21 = Matrix21;
			Matrix00 = m00 + shearX * m01;
			Matrix01 = m01 + shearY * m00;
			Matrix10 = m10 + shearX * m11;
			Matrix11 = m11 + shearY * m10;
			Matrix20 = m20 + shearX * m21;
			Matrix21 = m21 + shearY * m20;
		}

		/// <summary>
		/// Rotation applied after the current transform; each row, including the translation row,
		/// is rotated as a vector.
		/// </summary>
		public void PostRotate(double angle)
		{
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10, m11 = Matrix11, m20 = Matrix20, m21 = Matrix21;
			Matrix00 = cos * m00 - sin * m01;
			Matrix01 = cos * m01 + sin * m00;
			Matrix10 = cos * m10 - sin * m11;
			Matrix11 = cos * m11 + sin * m10;
			Matrix20 = cos * m20 - sin * m21;
			Matrix21 = cos * m21 + sin * m20;
		}

		/// <summary>
		/// Works like PostRotate, except the translation is rotated about (x,y): it is shifted by
		/// -(x,y), rotated, then shifted back. The linear rows are the same either way because a
		/// pivot only affects translation.
		/// </summary>
		public void PostRotateAt(double angle, double x, double y)
		{
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10, m11 = Matrix11, m20 = Matrix20, m21 = Matrix21;
			Matrix00 = cos * m00 - sin * m01;
			Matrix01 = cos * m01 + sin * m00;
			Matrix10 = cos * m10 - sin * m11;
			Matrix11 = cos * m11 + sin * m10;
			Matrix20 = (m20 - x) * cos - (m21 - y) * sin + x;
			Matrix21 = (m20 - x) * sin + (m21 - y) * cos + y;
		}

		/// <summary>
		/// Puts v before this matrix: a point goes through v, then through the old matrix.
		/// Translate must run first because it reads the old linear part; m00 and m01 keep the
		/// entries that are overwritten before the second row uses them.
		/// </summary>
		public void Multiply(MatrixD v)
		{
			Translate(v.Matrix20, v.Matrix21);
			double m00 = Matrix00;
			Matrix00 = Matrix00 * v.Matrix00 + Matrix10 * v.Matrix01;
			Matrix10 = m00 * v.Matrix10 + Matrix10 * v.Matrix11;
			double m01 = Matrix01;
			Matrix01 = Matrix01 * v.Matrix00 + Matrix11 * v.Matrix01;
			Matrix11 = m01 * v.Matrix10 + Matrix11 * v.Matrix11;
		}

		/// <summary>
		/// Same as Multiply(MatrixD), with the NTransform read into locals preset to identity;
		/// transform stays reachable until GetTransform has returned.
		/// </summary>
		public void Multiply(WebAlvetor.ABCpdf14.Internal.NTransform v, IDisposable transform)
		{
			double v00 = 1, v01 = 0, v10 = 0, v11 = 1, v20 = 0, v21 = 0;
			v.GetTransform(ref v00, ref v01, ref v10, ref v11, ref v20, ref v21);
			GC.KeepAlive(transform);
			Translate(v20, v21);
			double m00 = Matrix00;
			Matrix00 = Matrix00 * v00 + Matrix10 * v01;
			Matrix10 = m00 * v10 + Matrix10 * v11;
			double m01 = Matrix01;
			Matrix01 = Matrix01 * v00 + Matrix11 * v01;
			Matrix11 = m01 * v10 + Matrix11 * v11;
		}

		/// <summary>
		/// Puts v after this matrix: the translation is mapped through v as a point, then each
		/// linear row is mapped through v as a vector. Matrix11 can be read on both final lines
		/// because it is assigned last.
		/// </summary>
		public void PostMultiply(MatrixD v)
		{
			v.TransformPoint(Matrix20, Matrix21, out Matrix20, out Matrix21);
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10;
			Matrix00 = v.Matrix00 * m00 + v.Matrix10 * m01;
			Matrix01 = v.Matrix01 * m00 + v.Matrix11 * m01;
			Matrix10 = v.Matrix00 * m10 + v.Matrix10 * Matrix11;
			Matrix11 = v.Matrix01 * m10 + v.Matrix11 * Matrix11;
		}

		/// <summary>
		/// NTransform version of PostMultiply; m20 keeps the old x translation because Matrix20 is
		/// overwritten before Matrix21 is computed.
		/// </summary>
		public void PostMultiply(WebAlvetor.ABCpdf14.Internal.NTransform v, IDisposable transform)
		{
			double v00 = 1, v01 = 0, v10 = 0, v11 = 1, v20 = 0, v21 = 0;
			v.GetTransform(ref v00, ref v01, ref v10, ref v11, ref v20, ref v21);
			GC.KeepAlive(transform);
			double m20 = Matrix20;
			Matrix20 = v00 * Matrix20 + v10 * Matrix21 + v20;
			Matrix21 = v01 * m20 + v11 * Matrix21 + v21;
			double m00 = Matrix00, m01 = Matrix01, m10 = Matrix10;
			Matrix00 = v00 * m00 + v10 * m01;
			Matrix01 = v01 * m00 + v11 * m01;
			Matrix10 = v00 * m10 + v10 * Matrix11;
			Matrix11 = v01 * m10 + v11 * Matrix11;
		}

		/// <summary>
		/// Returns an independent copy, which is needed before applying the in-place methods to a
		/// matrix other code still uses.
		/// </summary>
		public MatrixD Clone()
		{
			return new MatrixD(Matrix00, Matrix01, Matrix10, Matrix11, Matrix20, Matrix21);
		}

		public void CopyTo(MatrixD outV)
		{
			outV.Matrix00 = Matrix00;
			outV.Matrix01 = Matrix01;
			outV.Matrix10 = Matrix10;
			outV.Matrix11 = Matrix11;
			outV.Matrix20 = Matrix20;
			outV.Matrix21 = Matrix21;
		}

		/// <summary>
		/// Returns this instance itself, not a copy, so changes made through the result affect this
		/// matrix.
		/// </summary>
		MatrixD ISwfMatrix.ToMatrixD()
		{
			return this;
		}

		/// <summary>
		/// A tolerant test through the StaticMath helpers, unlike the exact MultiplierEquals;
		/// translation is not considered.
		/// </summary>
		public bool MultiplierIsIdentity
		{
			get
			{
				return StaticMath.DoubleIsOne(Matrix00) && StaticMath.DoubleIsOne(Matrix11) && StaticMath.DoubleIsZeroRelativeToOne(Matrix01) && StaticMath.DoubleIsZeroRelativeToOne(Matrix10);
			}
		}

		public bool IsIdentity
		{
			get
			{
				return StaticMath.DoubleIsZero(Matrix20) && StaticMath.DoubleIsZero(Matrix21) && MultiplierIsIdentity;
			}
		}

		/// <summary>
		/// Determinant of the 2x2 linear part; translation does not affect it.
		/// </summary>
		public double Determinant
		{
			get { return Matrix00 * Matrix11 - Matrix01 * Matrix10; }
		}

		public bool IsInvertible
		{
			get { return IsInvertibleWork(StaticMath.DoubleEpsilon); }
		}

		/// <summary>
		/// Stricter than IsInvertible: it needs either both diagonal entries or both off-diagonal
		/// entries to be at least 1E-4 in size. For example, a diagonal of 1E-5 and 1E5 has
		/// determinant 1 but fails, since M00 is under 1E-4 and both off-diagonal entries are zero.
		/// </summary>
		public bool IsVeryInvertible
		{
			get { return IsInvertibleWork(1E-4); }
		}

		/// <summary>
		/// Returns false when a translation entry is not finite, when the determinant counts as
		/// zero relative to one, or when dividing any linear entry by it is not finite; otherwise
		/// the accuracy test on one entry pair decides.
		/// </summary>
		private bool IsInvertibleWork(double accuracy)
		{
			if (!StaticMath.DoubleIsFinite(Matrix20) || !StaticMath.DoubleIsFinite(Matrix21))
				return false;

			double det = Determinant;
			return !StaticMath.DoubleIsZeroRelativeToOne(det) && StaticMath.DoubleIsFinite(Matrix00 / det) && StaticMath.DoubleIsFinite(Matrix01 / det) && StaticMath.DoubleIsFinite(Matrix10 / det) && StaticMath.DoubleIsFinite(Matrix11 / det) && (Math.Abs(Matrix00) >= accuracy && Math.Abs(Matrix11) >= accuracy || Math.Abs(Matrix01) >= accuracy && Math.Abs(Matrix10) >= accuracy);
		}

		/// <summary>
		/// Inverts in place, choosing a branch by which entries are zero. No determinant check is
		/// made here; a zero divisor gives infinities or NaN from double division rather than an
		/// exception.
		/// </summary>
		public void Invert()
		{
			double det;

			if (StaticMath.DoubleIsZero(Matrix01) || StaticMath.DoubleIsZero(Matrix10))
			{
				// With M01 or M10 zero, the determinant reduces to M00*M11 and the diagonal
				// inverts to plain reciprocals. For example, scale (2,4) becomes (0.5,0.25).
				det = Matrix00 * Matrix11;
				Matrix00 = 1 / Matrix00;
				Matrix11 = 1 / Matrix11;
				Matrix01 = -Matrix01 / det;
				Matrix10 = -Matrix10 / det;
			}
			else if (StaticMath.DoubleIsZero(Matrix00) || StaticMath.DoubleIsZero(Matrix11))
			{
				// Here det is M01*M10, which is the negated determinant, so the signs differ from
				// the general branch; the off-diagonal entries invert to swapped reciprocals.
				det = Matrix01 * Matrix10;
				double d = -Matrix00 / det;
				Matrix00 = -Matrix11 / det;
				Matrix11 = d;
				d = 1 / Matrix01;
				Matrix01 = 1 / Matrix10;
				Matrix10 = d;
			}
			else
			{
				// General 2x2 inverse: the diagonal entries are swapped and divided by det, and
				// the off-diagonal entries are negated and divided by det.
				det = Determinant;
				double d = Matrix00 / det;
				Matrix00 = Matrix11 / det;
				Matrix11 = d;
				Matrix01 = -Matrix01 / det;
				Matrix10 = -Matrix10 / det;
			}

			// The new translation is the old one negated and mapped through the inverted linear
			// part, so this must follow the branches. For example, inverting scale 2 with M20 = 6
			// gives M00 = 0.5 and M20 = -3.
			TransformVector(-Matrix20, -Matrix21, out Matrix20, out Matrix21);
		}


		/// <summary>
		/// Maps both ends first and then bounds the mapped segment; an affine map keeps the segment
		/// straight.
		/// </summary>
		public void GetLineBounds(double x0, double y0, double x1, double y1, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			TransformPoint(x0, y0, out x0, out y0);
			TransformPoint(x1, y1, out x1, out y1);
			RefRectD.GetLineBounds(x0, y0, x1, y1, out outX, out outY, out outWidth, out outHeight);
		}

		/// <summary>
		/// Mapping the four points is enough because a cubic Bezier under an affine map equals the
		/// curve built from the mapped control points; bounds are then found one axis at a time.
		/// </summary>
		public void GetBezierBounds(double startX, double startY, double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			TransformPoint(startX, startY, out startX, out startY);
			TransformPoint(controlX0, controlY0, out controlX0, out controlY0);
			TransformPoint(controlX1, controlY1, out controlX1, out controlY1);
			TransformPoint(endX, endY, out endX, out endY);
			RefRectD.GetBezierBounds(startX, controlX0, controlX1, endX, out outX, out outWidth);
			RefRectD.GetBezierBounds(startY, controlY0, controlY1, endY, out outY, out outHeight);
		}

		public void GetRectBounds(RefRectD rect, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			GetRectBounds(rect.X, rect.Y, rect.Width, rect.Height, out outX, out outY, out outWidth, out outHeight);
		}

		public void GetRectBounds(in RectD rect, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			GetRectBounds(rect.X, rect.Y, rect.Width, rect.Height, out outX, out outY, out outWidth, out outHeight);
		}

		/// <summary>
		/// Bounds the mapped rectangle without mapping its four corners. Each output coordinate is
		/// a term in x plus a term in y, so the minimum and maximum of each term are added
		/// separately. outWidth first holds the largest x term, then the sum of the maxima minus
		/// the sum of the minima.
		/// </summary>
		public void GetRectBounds(double x, double y, double width, double height, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			double pt1 = x * Matrix00;
			double pt2 = (x + width) * Matrix00;
			if (pt1 > pt2)
			{
				outX = pt2;
				outWidth = pt1;
			}
			else
			{
				outX = pt1;
				outWidth = pt2;
			}
			// Worked example: x 0, width 2 and M00 1 give outX 0 and outWidth 2. Then y 0, height
			// 3 and M10 0.5 give terms 0 and 1.5, so outX stays 0 and outWidth becomes 2 + 1.5 - 0
			// = 3.5 before M20 is added to outX.
			pt1 = y * Matrix10;
			pt2 = (y + height) * Matrix10;
			if (pt1 > pt2)
			{
				outX += pt2;
				outWidth += pt1 - outX;
			}
			else
			{
				outX += pt1;
				outWidth += pt2 - outX;
			}
			outX += Matrix20;

			// Same steps for the y range, using M01, M11 and M21.
			pt1 = x * Matrix01;
			pt2 = (x + width) * Matrix01;
			if (pt1 > pt2)
			{
				outY = pt2;
				outHeight = pt1;
			}
			else
			{
				outY = pt1;
				outHeight = pt2;
			}
			pt1 = y * Matrix11;
			pt2 = (y + height) * Matrix11;
			if (pt1 > pt2)
			{
				outY += pt2;
				outHeight += pt1 - outY;
			}
			else
			{
				outY += pt1;
				outHeight += pt2 - outY;
			}
			outY += Matrix21;
		}

		public double TransformPointX(PointD pt)
		{
			return pt.X * Matrix00 + pt.Y * Matrix10 + Matrix20;
		}

		public double TransformPointY(PointD pt)
		{
			return pt.X * Matrix01 + pt.Y * Matrix11 + Matrix21;
		}

		public PointD TransformPoint(PointD pt)
		{
			return new PointD(pt.X * Matrix00 + pt.Y * Matrix10 + Matrix20, pt.X * Matrix01 + pt.Y * Matrix11 + Matrix21);
		}

		public void TransformPoint(double x, double y, out double outX, out double outY)
		{
			outX = x * Matrix00 + y * Matrix10 + Matrix20;
			outY = x * Matrix01 + y * Matrix11 + Matrix21;
		}

		/// <summary>
		/// Maps a direction or offset: the same as TransformPoint without the translation.
		/// </summary>
		public PointD TransformVector(PointD pt)
		{
			return new PointD(pt.X * Matrix00 + pt.Y * Matrix10, pt.X * Matrix01 + pt.Y * Matrix11);
		}

		public void TransformVector(double x, double y, out double outX, out double outY)
		{
			outX = x * Matrix00 + y * Matrix10;
			outY = x * Matrix01 + y * Matrix11;
		}

		/// <summary>
		/// Length of the mapped unit x vector, the same value the XScale getter returns.
		/// </summary>
		public double XLen()
		{
			return Math.Sqrt(Matrix00 * Matrix00 + Matrix01 * Matrix01);
		}

		/// <summary>
		/// Length of the mapped unit y vector (M10, M11), the same value the YScale getter returns.
		/// </summary>
		public double YLen()
		{
			return Math.Sqrt(Matrix10 * Matrix10 + Matrix11 * Matrix11);
		}

		/// <summary>
		/// These properties expose the fields under SWF matrix names; ScaleX and ScaleY are the raw
		/// diagonal entries, not the axis lengths that XScale and YScale give.
		/// </summary>
		public double TranslateX
		{
			get { return Matrix20; }
			set { Matrix20 = value; }
		}

		public double TranslateY
		{
			get { return Matrix21; }
			set { Matrix21 = value; }
		}

		public double ScaleX
		{
			get { return Matrix00; }
			set { Matrix00 = value; }
		}

		public double ScaleY
		{
			get { return Matrix11; }
			set { Matrix11 = value; }
		}

		public double RotateSkew0
		{
			get { return Matrix01; }
			set { Matrix01 = value; }
		}

		public double RotateSkew1
		{
			get { return Matrix10; }
			set { Matrix10 = value; }
		}

		/// <summary>
		/// Length of the transformed x axis vector (M00, M01), the same vector that XLen and
		/// Rotation measure.
		/// </summary>
		public double XScale
		{
			get { return Math.Sqrt(Matrix00 * Matrix00 + Matrix01 * Matrix01); }

			set
			{
				// A zero vector has no direction to keep, so the value is placed on M00 alone.
				// Without this check the scale division below would divide by zero.
				if (StaticMath.DoubleIsZero(Matrix00) && StaticMath.DoubleIsZero(Matrix01))
				{
					Matrix00 = value;
					Matrix01 = 0.0;
					return;
				}

				// Rescales the vector while keeping its direction. For example, a vector (3,4) set
				// to 10 becomes (6,8).
				double s = value / XScale;
				Matrix00 *= s;
				Matrix01 *= s;
			}
		}

		public double YScale
		{
			get { return Math.Sqrt(Matrix11 * Matrix11 + Matrix10 * Matrix10); }

			set
			{
				// Same rules as XScale, applied to the y axis vector (M10, M11): a zero vector
				// puts the value on M11 alone, otherwise both entries are scaled to keep the
				// direction.
				if (StaticMath.DoubleIsZero(Matrix11) && StaticMath.DoubleIsZero(Matrix10))
				{
					Matrix11 = value;
					Matrix10 = 0.0;
					return;
				}

				double s = value / YScale;
				Matrix11 *= s;
				Matrix10 *= s;
			}
		}

		public double Rotation
		{
			get { return StaticMath.GetRotation(Matrix00, Matrix01, Matrix10, Matrix11); }

			set
			{
				// The change is wrapped by one full turn when it is larger than PI in size, then
				// applied through Rotate, which acts before the existing transform. For example, a
				// current angle of 3.0 and a value of -3.0 give a raw change of -6.0, wrapped to
				// -6.0 + 2*PI, about 0.283.
				double angle = Rotation;

				if (value == angle)
				{
					return;
				}

				double angle2 = value - angle;

				if (angle2 > Math.PI)
				{
					angle2 = value - Math.PI * 2.0 - angle;
				}
				else if (angle2 < -Math.PI)
				{
					angle2 = value + Math.PI * 2.0 - angle;
				}

				Rotate(angle2);
			}
		}

		/// <summary>
		/// Compares M00, M01, M10, M11, M20 and M21 in turn through StaticMath.CompareClose and
		/// returns the first nonzero result, or the last comparison when all earlier ones give
		/// zero.
		/// </summary>
		public static int CompareClose(MatrixD v0, MatrixD v1)
		{
			int result = StaticMath.CompareClose(v0.Matrix00, v1.Matrix00);
			if (result != 0)
				return result;
			result = StaticMath.CompareClose(v0.Matrix01, v1.Matrix01);
			if (result != 0)
				return result;
			result = StaticMath.CompareClose(v0.Matrix10, v1.Matrix10);
			if (result != 0)
				return result;
			result = StaticMath.CompareClose(v0.Matrix11, v1.Matrix11);
			if (result != 0)
				return result;
			result = StaticMath.CompareClose(v0.Matrix20, v1.Matrix20);
			if (result != 0)
				return result;
			return StaticMath.CompareClose(v0.Matrix21, v1.Matrix21);
		}
	}

	/// <summary>
	/// Holds two indirect objects fixed at construction; MaskTransparencyGroup and MaskExtGState
	/// are public fields that start null and can be set at any time.
	/// </summary>
	sealed class Pattern
	{
		readonly WebAlvetor.ABCpdf14.Objects.IndirectObject _obj;
		readonly WebAlvetor.ABCpdf14.Objects.IndirectObject _mask;
		public WebAlvetor.ABCpdf14.Objects.StreamObject MaskTransparencyGroup;
		public WebAlvetor.ABCpdf14.Objects.IndirectObject MaskExtGState;

		public Pattern(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, WebAlvetor.ABCpdf14.Objects.IndirectObject mask)
		{
			this._obj = obj;
			this._mask = mask;
		}

		public WebAlvetor.ABCpdf14.Objects.IndirectObject Object
		{
			get { return _obj; }
		}

		public WebAlvetor.ABCpdf14.Objects.IndirectObject Mask
		{
			get { return _mask; }
		}
	}

	/// <summary>
	/// Pairs a function object with a mask object; both are fixed at construction.
	/// </summary>
	sealed class PatternFunction
	{
		readonly WebAlvetor.ABCpdf14.Objects.IndirectObject _func;
		readonly WebAlvetor.ABCpdf14.Objects.IndirectObject _mask;

		public PatternFunction(WebAlvetor.ABCpdf14.Objects.IndirectObject func, WebAlvetor.ABCpdf14.Objects.IndirectObject mask)
		{
			this._func = func;
			this._mask = mask;
		}

		public WebAlvetor.ABCpdf14.Objects.IndirectObject Function
		{
			get { return _func; }
		}

		public WebAlvetor.ABCpdf14.Objects.IndirectObject Mask
		{
			get { return _mask; }
		}
	}

	/// <summary>
	/// Array value whose ToAtom builds an ArrayAtom by converting each element in list order.
	/// </summary>
	sealed class PdfArray : PdfData
	{
		readonly List<PdfData> Data;

		/// <summary>
		/// Keeps the caller's list rather than a copy, so later changes to that list show up in
		/// ToAtom and ToString.
		/// </summary>
		public PdfArray(List<PdfData> list)
		{
			this.Data = list;
		}

		public override WebAlvetor.ABCpdf14.Atoms.Atom ToAtom()
		{
			var atom = new WebAlvetor.ABCpdf14.Atoms.ArrayAtom();
			for (int a = 0; a < Data.Count; a++)
			{
				atom.Add(Data[a].ToAtom());
			}
			return atom;
		}

		//write all data items as strings	
		public override string ToString()
		{
			// The first pass picks how many items go on a row. It is 10 by default, 5 once any
			// number has a fraction after rounding to six decimals, 4 once any reference appears,
			// and 1 as soon as any other kind of item is found, which also ends the scan. For
			// example, items 1, 2.5 and a reference give 4.
			int breakEvery = 10;

			for (int a = 0; a < Data.Count; a++)
			{
				var data = Data[a];
				var numData = data as PdfNumber;
				if (numData != null)
				{
					if (breakEvery > 5)
					{
						double dummy = Math.Round(numData.Value, 6);
						if (dummy != Math.Truncate(dummy))
							breakEvery = 5;
					}
				}
				else if (data is PdfReference)
				{
					if (breakEvery > 4)
						breakEvery = 4;
				}
				else
				{
					breakEvery = 1;
					break;
				}
			}

			var sb = new System.Text.StringBuilder();
			sb.Append('[');
			// col counts items since the last break. The first breakEvery items each get a leading
			// space; the next item gets the am.bkj result instead, and the count restarts at 1.
			// With breakEvery 4 and six items, items 1 to 4 and item 6 get spaces and item 5 gets
			// that string.
			for (int a = 0, col = 0; a < Data.Count; a++)
			{
				if (col < breakEvery)
				{
					++col;
					sb.Append(' ');
				}
				else
				{
					col = 1;
					sb.Append(am.bkj(1512982615));
				}
				sb.Append(Data[a].ToString());
			}
			// The closing string goes after the last item; for an empty list the result is just
			// '[' followed by this string.
			sb.Append(am.bkj(1513030421));
			return sb.ToString();
		}
	}

	/// <summary>
	/// Its two shown subclasses are private nested types reached only through NewTrue and NewFalse.
	/// Each call returns a new instance, so two true values are different objects and are compared
	/// by Value.
	/// </summary>
	abstract class PdfBoolean : PdfData
	{
		internal static PdfBoolean NewTrue()
		{
			return new PdfTrue();
		}

		internal static PdfBoolean NewFalse()
		{
			return new PdfFalse();
		}

		public abstract bool Value { get; }

		sealed class PdfFalse : PdfBoolean
		{
			public override WebAlvetor.ABCpdf14.Atoms.Atom ToAtom()
			{
				return new WebAlvetor.ABCpdf14.Atoms.BoolAtom(false);
			}

			public override string ToString()
			{
				return am.bkj(1512976713);
			}

			public override bool Value
			{
				get { return false; }
			}
		}

		sealed class PdfTrue : PdfBoolean
		{
			public override WebAlvetor.ABCpdf14.Atoms.Atom ToAtom()
			{
				return new WebAlvetor.ABCpdf14.Atoms.BoolAtom(true);
			}

			public override string ToString()
			{
				return am.bkj(1512976754);
			}

			public override bool Value
			{
				get { return true; }
			}
		}
	}

	/// <summary>
	/// Equality defaults to reference identity. The method is virtual so a subclass can compare by
	/// content, and it is an overload, not an override of object.Equals.
	/// </summary>
	abstract class PdfColor
	{
		public virtual bool Equals(PdfColor color)
		{
			return ReferenceEquals(color, this);
		}
	}

	abstract class PdfContent
	{
	}
}
