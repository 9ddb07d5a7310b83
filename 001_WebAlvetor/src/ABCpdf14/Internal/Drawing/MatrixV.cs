/*
 * Stores a 2D affine transform as six doubles in row-vector form: a point (x, y) maps to (x*M00 +
 * y*M10 + M20, x*M01 + y*M11 + M21), as TransformPoint shows. Methods without Post in their name
 * prepend an operation, so it acts on input coordinates before the current transform; Post
 * variants append it, acting on the output. The predicates and Determinant use ExMath tolerance
 * helpers to treat near-zero or near-one entries as exact, and Invert and the inverse transforms
 * divide by the determinant. Multiplication by RightAngleMatrixV is handed to that type's static
 * methods.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	[StructLayout(LayoutKind.Auto)]
	internal struct MatrixV : IMatrixV {
		/// <summary>
		/// M00 and M01 are the output x and y contributions of input x, M10 and M11 those of input
		/// y, and M20 and M21 the translation added last.
		/// </summary>
		public double M00, M01;
		public double M10, M11;
		public double M20, M21;

		public readonly static MatrixV Identity = new MatrixV(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);

		public MatrixV(double m00, double m01, double m10, double m11, double m20, double m21) {
			this.M00 = m00;
			this.M01 = m01;
			this.M10 = m10;
			this.M11 = m11;
			this.M20 = m20;
			this.M21 = m21;
		}

		/// <summary>
		/// The result maps a point through v1 first and then v0; e.g. v1 translating by (1,0) and
		/// v0 scaling by 2 give M00 = 2 and M20 = 2.
		/// </summary>
		public MatrixV([In] ref MatrixV v0, [In] ref MatrixV v1) {
			M00 = v0.M00*v1.M00+v0.M10*v1.M01;
			M01 = v0.M01*v1.M00+v0.M11*v1.M01;
			M10 = v0.M00*v1.M10+v0.M10*v1.M11;
			M11 = v0.M01*v1.M10+v0.M11*v1.M11;
			M20 = v0.M00*v1.M20+v0.M10*v1.M21+v0.M20;
			M21 = v0.M01*v1.M20+v0.M11*v1.M21+v0.M21;
		}

		/// <summary>
		/// Only the diagonal is written, so the other four fields keep their values; on a default
		/// struct this gives the identity.
		/// </summary>
		public void Init() {
			this.M00 = 1.0;
			this.M11 = 1.0;
		}

		/// <summary>
		/// Maps the rect's origin to pt0, its far x edge to pt1 and its far y edge to pt2; e.g.
		/// rect (0,0,10,20), pt0 (5,5), pt1 (25,5), pt2 (5,45) give M00 = M11 = 2, M20 = M21 = 5. A
		/// nonzero rect origin is shifted to zero first through Translate.
		/// </summary>
		public void Init(RectVInt rect, PointVInt pt0, PointVInt pt1, PointVInt pt2) {
			M00 = ((double)pt1.X-(double)pt0.X)/rect.Width;
			M01 = ((double)pt1.Y-(double)pt0.Y)/rect.Width;
			M10 = ((double)pt2.X-(double)pt0.X)/rect.Height;
			M11 = ((double)pt2.Y-(double)pt0.Y)/rect.Height;
			M20 = pt0.X;
			M21 = pt0.Y;
			if(rect.X!=0 || rect.Y!=0)
				this.Translate(-rect.X, -rect.Y);
		}

		public void Init(RectV rect, PointV pt0, PointV pt1, PointV pt2) {
			M00 = (pt1.X-pt0.X)/rect.Width;
			M01 = (pt1.Y-pt0.Y)/rect.Width;
			M10 = (pt2.X-pt0.X)/rect.Height;
			M11 = (pt2.Y-pt0.Y)/rect.Height;
			M20 = pt0.X;
			M21 = pt0.Y;
			if(rect.X!=0 || rect.Y!=0)
				this.Translate(-rect.X, -rect.Y);
		}

		public override bool Equals(object obj) {
			// Double.Equals treats NaN as equal to NaN, unlike the == comparisons in
			// MultiplierEquals and ValueEquals.
			if(!(obj is MatrixV))
				return false;
			var v = (MatrixV)obj;
			if(!this.M00.Equals(v.M00))
				return false;
			if(!this.M01.Equals(v.M01))
				return false;
			if(!this.M10.Equals(v.M10))
				return false;
			if(!this.M11.Equals(v.M11))
				return false;
			if(!this.M20.Equals(v.M20))
				return false;
			if(!this.M21.Equals(v.M21))
				return false;
			return true;
		}

		public override int GetHashCode() {
			// Fields are folded in a fixed order, so equal matrices hash alike.
			int r = 0;
			NumAlgorithm.CombineHash(ref r, this.M00.GetHashCode());
			NumAlgorithm.CombineHash(ref r, this.M01.GetHashCode());
			NumAlgorithm.CombineHash(ref r, this.M10.GetHashCode());
			NumAlgorithm.CombineHash(ref r, this.M11.GetHashCode());
			NumAlgorithm.CombineHash(ref r, this.M20.GetHashCode());
			NumAlgorithm.CombineHash(ref r, this.M21.GetHashCode());
			return r;
		}

		#region IMatrixV Members
		double IMatrixV.M00 { get { return this.M00; } }
		double IMatrixV.M01 { get { return this.M01; } }
		double IMatrixV.M10 { get { return this.M10; } }
		double IMatrixV.M11 { get { return this.M11; } }
		double IMatrixV.M20 { get { return this.M20; } }
		double IMatrixV.M21 { get { return this.M21; } }
		/// <summary>
		/// Reported false whatever the entries are, so callers treat this as a general matrix.
		/// </summary>
		bool IMatrixV.TypeIsRightAngle { get { return false; } }
		#endregion

		public bool MultiplierIsIdentity {
			get {
				return ExMath.DoubleIsOne(M00) && ExMath.DoubleIsOne(M11) &&
					ExMath.DoubleIsZeroRelativeToOne(M01) && ExMath.DoubleIsZeroRelativeToOne(M10);
			}
		}

		public bool IsIdentity {
			get {
				return ExMath.DoubleIsZero(M20) && ExMath.DoubleIsZero(M21) && MultiplierIsIdentity;
			}
		}

		public bool MultiplierIsRightAngleUnit {
			get {
				// Accepts either a diagonal layout or an axis-swapping layout, with the other pair
				// near zero and DoubleIsUnit judging the remaining two entries.
				if(ExMath.DoubleIsZeroRelativeToOne(M01) && ExMath.DoubleIsZeroRelativeToOne(M10))
					return ExMath.DoubleIsUnit(M00) && ExMath.DoubleIsUnit(M11);
				else
					return ExMath.DoubleIsZeroRelativeToOne(M00) && ExMath.DoubleIsZeroRelativeToOne(M11) && ExMath.DoubleIsUnit(M01) && ExMath.DoubleIsUnit(M10);
			}
		}

		public bool IsInvertible {
			get {
				// The double machine epsilon, 2^-52.
				const double epsilon = 2.220446049250313e-16;
				// Rejects non-finite translations, a determinant that counts as zero, and entries
				// that overflow when divided by it.
				if(!ExMath.DoubleIsFinite(M20) || !ExMath.DoubleIsFinite(M21))
					return false;
				double d = Determinant;
				if(ExMath.DoubleSqrtIsZeroRelativeToOne(d))
					return false;
				if(!ExMath.DoubleIsFinite(M00/d) || !ExMath.DoubleIsFinite(M01/d) || !ExMath.DoubleIsFinite(M10/d) || !ExMath.DoubleIsFinite(M11/d))
					return false;
				// Also rejects a matrix whose tiny diagonal entry is paired with a tiny
				// off-diagonal entry.
				if(Math.Abs(M00)<epsilon || Math.Abs(M11)<epsilon)
					if(Math.Abs(M01)<epsilon || Math.Abs(M10)<epsilon)
						return false;
				return true;
			}
		}

		public double Determinant {
			get {
				// When the off-diagonal entries count as zero, only the diagonal product is used,
				// so tiny residues do not perturb the result.
				if(ExMath.DoubleIsZeroRelativeToOne(M01) && ExMath.DoubleIsZeroRelativeToOne(M10))
					return M00*M11;
				else if(ExMath.DoubleIsZeroRelativeToOne(M00) && ExMath.DoubleIsZeroRelativeToOne(M11))
					return M01*M10;
				else
					return M00*M11-M01*M10;
			}
		}

		public bool MultiplierEquals([In] ref MatrixV v) {
			return M00==v.M00 && M01==v.M01 && M10==v.M10 && M11==v.M11;
		}

		public bool ValueEquals([In] ref MatrixV v) {
			return M20==v.M20 && M21==v.M21 && MultiplierEquals(ref v);
		}

		/// <summary>
		/// Succeeds only when both axes share one scale; e.g. a 30-degree rotation scaled by 2 has
		/// orthogonal rows of squared length 4 each, giving v = 2.
		/// </summary>
		public bool TryGetNonOrientedScale(out double v) {
			double s0, s1;
			if(ExMath.DoubleIsZeroRelativeToOne(M01) && ExMath.DoubleIsZeroRelativeToOne(M10)) {
				s0 = M00;
				s1 = M11;
			} else if(ExMath.DoubleIsZeroRelativeToOne(M00) && ExMath.DoubleIsZeroRelativeToOne(M11)) {
				s0 = M10;
				s1 = M01;
			} else if(ExMath.DoubleIsZero(M00*M10+M01*M11)) {
				s0 = M00*M00+M01*M01;
				s1 = M10*M10+M11*M11;
				if(!ExMath.DoubleIsZero(s0-s1)) {
					v = 0.0;
					return false;
				}
				s0 = Math.Sqrt(s0);
				s1 = Math.Sqrt(s1);
			} else {
				v = 0.0;
				return false;
			}
			if(!ExMath.DoubleIsZero(s0-s1)) {
				v = 0.0;
				return false;
			}
			// The two scales are equal within tolerance here, so their mean is returned.
			v = (s0+s1)/2.0;
			return true;
		}

		public void TransformPoint(int x, int y, out double outX, out double outY) {
			outX = x*M00+y*M10+M20;
			outY = x*M01+y*M11+M21;
		}

		public void TransformPoint(double x, double y, out double outX, out double outY) {
			outX = x*M00+y*M10+M20;
			outY = x*M01+y*M11+M21;
		}

		public void TransformPoint(PointV pt, out PointV outPt) {
			outPt.X = pt.X*M00+pt.Y*M10+M20;
			outPt.Y = pt.X*M01+pt.Y*M11+M21;
		}

		public void TransformVector(int x, int y, out double outX, out double outY) {
			outX = x*M00+y*M10;
			outY = x*M01+y*M11;
		}

		public void TransformVector(double x, double y, out double outX, out double outY) {
			outX = x*M00+y*M10;
			outY = x*M01+y*M11;
		}

		public RectV TransformRect(RectV rect) {
			// Starts at the translation with zero size, then adds each input extent scaled by its
			// entry: output x uses M00 and M10, output y uses M01 and M11, as in TransformPoint.
			var r0 = new RectV(M20, M21, 0.0, 0.0);
			ExMath.TransformPosAndLen(ref r0.X, ref r0.Width, rect.X, rect.Width, M00);
			ExMath.TransformPosAndLen(ref r0.X, ref r0.Width, rect.Y, rect.Height, M10);
			ExMath.TransformPosAndLen(ref r0.Y, ref r0.Height, rect.X, rect.Width, M01);
			ExMath.TransformPosAndLen(ref r0.Y, ref r0.Height, rect.Y, rect.Height, M11);
			return r0;
		}

		public void InverseTransformPoint(double x, double y, out double outX, out double outY) {
			// Solves for the input point through the adjugate; the determinant is not checked, so
			// a zero value yields infinities or NaN.
			double d = Determinant;
			outX = ((x-M20)*M11-(y-M21)*M10)/d;
			outY = ((y-M21)*M00-(x-M20)*M01)/d;
		}

		public void InverseTransformPoint(PointV pt, out PointV outPt) {
			double d = Determinant;
			outPt.X = ((pt.X-M20)*M11-(pt.Y-M21)*M10)/d;
			outPt.Y = ((pt.Y-M21)*M00-(pt.X-M20)*M01)/d;
		}

		public RectV InverseTransformRect(RectV rect) {
			var aRect = new RectV();
			// The translation is removed before the adjugate entries are applied.
			rect.X -= M20;
			rect.Y -= M21;

			ExMath.TransformPosAndLen(ref aRect.X, ref aRect.Width, rect.X, rect.Width,  M11);
			ExMath.TransformPosAndLen(ref aRect.X, ref aRect.Width, rect.Y, rect.Height, -M10);
			ExMath.TransformPosAndLen(ref aRect.Y, ref aRect.Height, rect.X, rect.Width,  -M01);
			ExMath.TransformPosAndLen(ref aRect.Y, ref aRect.Height, rect.Y, rect.Height, M00);

			double d = Determinant;
			// With a negative determinant, the rect is flipped first so that dividing gives
			// positive sizes; e.g. width 4 and d = -2 become -4, then 2.
			if(d<0) {
				aRect.X += aRect.Width;
				aRect.Y += aRect.Height;
				aRect.Width = -aRect.Width;
				aRect.Height = -aRect.Height;
			}
			aRect.X /= d;
			aRect.Y /= d;
			aRect.Width /= d;
			aRect.Height /= d;
			return aRect;
		}

		public void SetToIdentity() {
			M00 = 1.0;
			M01 = 0.0;
			M10 = 0.0;
			M11 = 1.0;
			M20 = 0.0;
			M21 = 0.0;
		}

		/// <summary>
		/// Fields are written only after every check passes, so a false return leaves the matrix
		/// unchanged.
		/// </summary>
		public bool Invert() {
			double d, i00, i01, i10, i11;
			// With either off-diagonal entry zero, their product vanishes and the diagonal product
			// alone is the determinant.
			if(ExMath.DoubleIsZero(M01) || ExMath.DoubleIsZero(M10)) {
				d = M00*M11;
				i00 = 1.0/M00;
				i11 = 1.0/M11;
				i01 = -M01/d;
				i10 = -M10/d;
			} else if(ExMath.DoubleIsZero(M00) || ExMath.DoubleIsZero(M11)) {
				d = M01*M10;
				i11 = -M00/d;
				i00 = -M11/d;
				i10 = 1.0/M01;
				i01 = 1.0/M10;
			} else {
				d = M00*M11-M01*M10;
				i11 = M00/d;
				i00 = M11/d;
				i01 = -M01/d;
				i10 = -M10/d;
			}
			if(!ExMath.DoubleIsFinite(i00) || !ExMath.DoubleIsFinite(i01) || !ExMath.DoubleIsFinite(i10) || !ExMath.DoubleIsFinite(i11))
				return false;
			// Inverse translation; e.g. scale 2 with translation (4,6) inverts to scale 0.5 with
			// translation (-2,-3).
			double i20 = -M20*i00-M21*i10;
			double i21 = -M20*i01-M21*i11;
			if(!ExMath.DoubleIsFinite(i20) || !ExMath.DoubleIsFinite(i21))
				return false;
			M00 = i00;
			M01 = i01;
			M10 = i10;
			M11 = i11;
			M20 = i20;
			M21 = i21;
			return true;
		}

		public void Translate(double offsetX, double offsetY) {
			// Prepends a translation, so the offset passes through the multiplier; with scale 2,
			// Translate(1,0) sets M20 to 2. Writing M20 first is harmless because the y result
			// reads only M21.
			TransformPoint(offsetX, offsetY, out M20, out M21);
		}

		public void PostTranslate(double offsetX, double offsetY) {
			// Appends the offset in output space; with scale 2, PostTranslate(1,0) adds just 1.
			M20 += offsetX;
			M21 += offsetY;
		}

		public void Scale(double scaleX, double scaleY) {
			// Scaling rows scales the input before the transform; the translation is untouched.
			M00 *= scaleX;
			M01 *= scaleX;
			M10 *= scaleY;
			M11 *= scaleY;
		}

		public void PostScale(double scaleX, double scaleY) {
			// Columns, including the translation, are scaled, so output coordinates are scaled.
			M00 *= scaleX;
			M10 *= scaleX;
			M20 *= scaleX;
			M01 *= scaleY;
			M11 *= scaleY;
			M21 *= scaleY;
		}

		public void InverseScale(double scaleX, double scaleY) {
			M00 /= scaleX;
			M01 /= scaleX;
			M10 /= scaleY;
			M11 /= scaleY;
		}

		public void PostInverseScale(double scaleX, double scaleY) {
			M00 /= scaleX;
			M10 /= scaleX;
			M20 /= scaleX;
			M01 /= scaleY;
			M11 /= scaleY;
			M21 /= scaleY;
		}

		public void Shear(double shearX, double shearY) {
			// Temporaries keep the old M00 and M01, since both new rows need the original values.
			double v00 = M00+shearY*M10;
			M10 = M10+shearX*M00;
			M00 = v00;
			double v01 = M01+shearY*M11;
			M11 = M11+shearX*M01;
			M01 = v01;
		}

		public void PostShear(double shearX, double shearY) {
			double v00 = M00+shearX*M01;
			M01 = M01+shearY*M00;
			M00 = v00;
			double v10 = M10+shearX*M11;
			M11 = M11+shearY*M10;
			M10 = v10;
			double v20 = M20+shearX*M21;
			M21 = M21+shearY*M20;
			M20 = v20;
		}

		public void Rotate(double angle) {
			// Prepends a rotation by an angle in radians, mixing the two rows.
			double c = Math.Cos(angle), s = Math.Sin(angle);
			double v00 = c*M00+s*M10;
			M10 = c*M10-s*M00;
			M00 = v00;
			double v01 = c*M01+s*M11;
			M11 = c*M11-s*M01;
			M01 = v01;
		}

		public void PostRotate(double angle) {
			double c = Math.Cos(angle), s = Math.Sin(angle);
			double v00 = c*M00-s*M01;
			M01 = c*M01+s*M00;
			M00 = v00;
			double v10 = c*M10-s*M11;
			M11 = c*M11+s*M10;
			M10 = v10;
			double v20 = c*M20-s*M21;
			M21 = c*M21+s*M20;
			M20 = v20;
		}

		public void RotateAt(double angle, double x, double y) {
			double c = Math.Cos(angle), s = Math.Sin(angle);
			// The prepended translation makes the rotation pivot on (x, y) rather than the origin.
			Translate((-x*c+y*s+x), (-x*s-y*c+y));
			double v00 = c*M00+s*M10;
			M10 = c*M10-s*M00;
			M00 = v00;
			double v01 = c*M01+s*M11;
			M11 = c*M11-s*M01;
			M01 = v01;
		}

		public void PostRotateAt(double angle, double x, double y) {
			double c = Math.Cos(angle), s = Math.Sin(angle);
			double v00 = c*M00-s*M01;
			M01 = c*M01+s*M00;
			M00 = v00;
			double v10 = c*M10-s*M11;
			M11 = c*M11+s*M10;
			M10 = v10;
			// The translation is rotated about (x, y) in output space using the old M20 and M21.
			double v20 = (M20-x)*c-(M21-y)*s+x;
			M21 = (M20-x)*s+(M21-y)*c+y;
			M20 = v20;
		}

		public void Multiply([In] ref MatrixV v) {
			// Translate must run before the multiplier changes, since it uses the current rows;
			// the result applies v first, then this matrix.
			Translate(v.M20, v.M21);
			double v00 = M00*v.M00+M10*v.M01;
			double v10 = M00*v.M10+M10*v.M11;
			double v01 = M01*v.M00+M11*v.M01;
			M11 = M01*v.M10+M11*v.M11;
			M01 = v01;
			M10 = v10;
			M00 = v00;
		}

		public void PostMultiply([In] ref MatrixV v) {
			// Runs the current translation through v, then composes the multiplier so that v acts
			// after this matrix.
			v.TransformPoint(M20, M21, out M20, out M21);
			double v00 = v.M00*M00+v.M10*M01;
			double v01 = v.M01*M00+v.M11*M01;
			double v10 = v.M00*M10+v.M10*M11;
			M11 = v.M01*M10+v.M11*M11;
			M10 = v10;
			M01 = v01;
			M00 = v00;
		}

		public void Multiply([In] ref RightAngleMatrixV v) {
			RightAngleMatrixV.Multiply(ref this, ref v);
		}

		public void PostMultiply([In] ref RightAngleMatrixV v) {
			RightAngleMatrixV.PostMultiply(ref this, ref v);
		}
	}
}
