/*
 * Affine matrix with four Fixed32 scale and rotate/skew terms and integer translations. It
 * converts to and from MatrixD and exposes its terms as doubles through ISwfMatrix. TransformPoint
 * maps (x, y) to (x*ScaleX + y*RotateSkew1 + TranslateX, x*RotateSkew0 + y*ScaleY + TranslateY).
 */
using System;
using System.Runtime.InteropServices;


namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfMatrix : ISwfMatrix
	{
		/// <summary>
		/// Matrix01 goes to RotateSkew0 and Matrix10 to RotateSkew1, the mapping that ToMatrixD
		/// reverses; translations pass through StaticMath.ClampToInt32.
		/// </summary>
		public SwfMatrix(MatrixD v)
		{
			this.ScaleX = Fixed32.NewFromFloat(v.Matrix00);
			this.ScaleY = Fixed32.NewFromFloat(v.Matrix11);
			this.RotateSkew0 = Fixed32.NewFromFloat(v.Matrix01);
			this.RotateSkew1 = Fixed32.NewFromFloat(v.Matrix10);
			this.TranslateX = StaticMath.ClampToInt32(v.Matrix20);
			this.TranslateY = StaticMath.ClampToInt32(v.Matrix21);
		}

		public void FromMatrixD(MatrixD v)
		{
			this.ScaleX.FromFloat(v.Matrix00);
			this.ScaleY.FromFloat(v.Matrix11);
			this.RotateSkew0.FromFloat(v.Matrix01);
			this.RotateSkew1.FromFloat(v.Matrix10);
			this.TranslateX = StaticMath.ClampToInt32(v.Matrix20);
			this.TranslateY = StaticMath.ClampToInt32(v.Matrix21);
		}

		/// <summary>
		/// All six fields must match exactly, with no tolerance.
		/// </summary>
		public bool Equals(ref SwfMatrix v)
		{
			return this.ScaleX == v.ScaleX && this.ScaleY == v.ScaleY &&
				this.RotateSkew0 == v.RotateSkew0 && this.RotateSkew1 == v.RotateSkew1 &&
				this.TranslateX == v.TranslateX && this.TranslateY == v.TranslateY;
		}

		public void SetIdentity()
		{
			this.ScaleX.SetToOne();
			this.ScaleY.SetToOne();
			this.RotateSkew0.SetToZero();
			this.RotateSkew1.SetToZero();
			this.TranslateX = 0;
			this.TranslateY = 0;
		}

		/// <summary>
		/// Multiplies the raw fixed values, so the transformed x axis (ScaleX, RotateSkew0) is
		/// scaled by scaleX and the y axis (RotateSkew1, ScaleY) by scaleY; translation is
		/// untouched. Scale(2, 0.5) on the identity gives ScaleX 2 and ScaleY 0.5.
		/// </summary>
		public void Scale(double scaleX, double scaleY)
		{
			this.ScaleX.RawInt32 = StaticMath.ClampToInt32(this.ScaleX.RawInt32 * scaleX);
			this.RotateSkew0.RawInt32 = StaticMath.ClampToInt32(this.RotateSkew0.RawInt32 * scaleX);
			this.ScaleY.RawInt32 = StaticMath.ClampToInt32(this.ScaleY.RawInt32 * scaleY);
			this.RotateSkew1.RawInt32 = StaticMath.ClampToInt32(this.RotateSkew1.RawInt32 * scaleY);
		}

		public MatrixD ToMatrixD()
		{
			// The terms pass through Single, so precision beyond float is lost.
			return new MatrixD((double)this.ScaleX.Single, (double)this.RotateSkew0.Single, (double)this.RotateSkew1.Single, (double)this.ScaleY.Single, (double)this.TranslateX, (double)this.TranslateY);
		}

		public bool IsIdentity { get { return this.TranslateX == 0 && this.TranslateY == 0 && this.ScaleX.IsOne && this.ScaleY.IsOne && this.RotateSkew0.IsZero && this.RotateSkew1.IsZero; } }

		/// <summary>
		/// The determinant test multiplies raw values in 64-bit arithmetic, so the product of two
		/// Int32 values cannot overflow. Both diagonal or both off-diagonal terms must also have
		/// magnitude 0.0001 or more, so ScaleX 1 with ScaleY 0.00005 and no skew fails.
		/// </summary>
		public bool IsVeryInvertible { get { return ((long)this.ScaleX.RawInt32 * (long)this.ScaleY.RawInt32) != ((long)this.RotateSkew0.RawInt32 * (long)this.RotateSkew1.RawInt32) && ((Math.Abs(this.ScaleX.Float) >= 0.0001 && Math.Abs(this.ScaleY.Float) >= 0.0001) || (Math.Abs(this.RotateSkew0.Float) >= 0.0001 && Math.Abs(this.RotateSkew1.Float) >= 0.0001)); } }

		
		public void TransformPoint(double x, double y, out double outX, out double outY)
		{
			outX = x * this.ScaleX.Float + y * this.RotateSkew1.Float + this.TranslateX;
			outY = x * this.RotateSkew0.Float + y * this.ScaleY.Float + this.TranslateY;
		}

		double ISwfMatrix.TranslateX => this.TranslateX;

		double ISwfMatrix.TranslateY => this.TranslateY;

		double ISwfMatrix.ScaleX => this.ScaleX.Float;

		double ISwfMatrix.ScaleY => this.ScaleY.Float;

		double ISwfMatrix.RotateSkew0 => this.RotateSkew0.Float;

		double ISwfMatrix.RotateSkew1 => this.RotateSkew1.Float;

		/// <summary>
		/// Length of the transformed x axis vector, e.g. ScaleX 0.6 with RotateSkew0 0.8 gives 1.0.
		/// </summary>
		double ISwfMatrix.XScale => Math.Sqrt(this.ScaleX.Float * this.ScaleX.Float + this.RotateSkew0.Float * this.RotateSkew0.Float);

		/// <summary>
		/// Length of the transformed y axis vector (RotateSkew1, ScaleY).
		/// </summary>
		double ISwfMatrix.YScale => Math.Sqrt(this.ScaleY.Float * this.ScaleY.Float + this.RotateSkew1.Float * this.RotateSkew1.Float);

		double ISwfMatrix.Rotation => StaticMath.GetRotation(this.ScaleX.Float, this.RotateSkew0.Float, this.RotateSkew1.Float, this.ScaleY.Float);

		public Fixed32 ScaleX;

		public Fixed32 ScaleY;

		public Fixed32 RotateSkew0;

		public Fixed32 RotateSkew1;

		public int TranslateX;

		public int TranslateY;
	}
}
