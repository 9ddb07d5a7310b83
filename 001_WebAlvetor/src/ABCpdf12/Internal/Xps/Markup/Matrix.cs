/*
 * Stores a 2D affine transform as six doubles in XPS order m11,m12,m21,m22,tx,ty and edits it in
 * place. Points are row vectors, so x' = x*m11 + y*m21 + tx and y' = x*m12 + y*m22 + ty. Methods
 * without the Pre prefix apply an operation after the current transform. PreScale and PreRotate
 * apply one before it and leave the translation untouched.
 */
using System;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal sealed class Matrix
	{
		public Matrix()
		{
			m11 = 1.0;
			m12 = 0.0;
			m21 = 0.0;
			m22 = 1.0;
			tx = 0.0;
			ty = 0.0;
		}

		public Matrix(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.tx = tx;
			this.ty = ty;
		}

		/// <summary>
		/// Reads the first six entries in the same order ToString writes them; a shorter array
		/// throws IndexOutOfRangeException.
		/// </summary>
		public Matrix(double[] m)
		{
			m11 = m[0];
			m12 = m[1];
			m21 = m[2];
			m22 = m[3];
			tx = m[4];
			ty = m[5];
		}

		public Matrix(Matrix m)
		{
			m11 = m.m11;
			m12 = m.m12;
			m21 = m.m21;
			m22 = m.m22;
			tx = m.tx;
			ty = m.ty;
		}

		public override string ToString()
		{
			return string.Format("{0},{1},{2},{3},{4},{5}", StringHelper.MakeString(m11), StringHelper.MakeString(m12), StringHelper.MakeString(m21), StringHelper.MakeString(m22), StringHelper.MakeString(tx), StringHelper.MakeString(ty));
		}

		public bool IsIdentity
		{
			get { return m11 == 1.0 && m12 == 0.0 && m21 == 0.0 && m22 == 1.0 && tx == 0.0 && ty == 0.0; }
		}

		public bool IsTranslation
		{
			get { return m11 == 1.0 && m12 == 0.0 && m21 == 0.0 && m22 == 1.0; }
		}

		public void Translate(double x, double y)
		{
			tx += x;
			ty += y;
		}

		/// <summary>
		/// Scales the already transformed result, translation included: identity, then Scale(2,3),
		/// then Translate(5,0) maps (1,1) to (2,3) and then to (7,3).
		/// </summary>
		public void Scale(double x, double y)
		{
			m11 *= x;
			m21 *= x;
			tx *= x;
			m12 *= y;
			m22 *= y;
			ty *= y;
		}

		/// <summary>
		/// Scales the input before the existing transform by multiplying rows, so tx and ty stay as
		/// they are.
		/// </summary>
		public void PreScale(double x, double y)
		{
			m11 *= x;
			m12 *= x;
			m21 *= y;
			m22 *= y;
		}

		public void Rotate(double rad)
		{
			double rcos = Math.Cos(rad);
			double rsin = Math.Sin(rad);
			// Results go into locals first because each new entry still needs the old values of
			// the others.
			double m11 = this.m11 * rcos - this.m12 * rsin;
			double m21 = this.m21 * rcos - this.m22 * rsin;
			double tx = this.tx * rcos - this.ty * rsin;
			double m12 = this.m11 * rsin + this.m12 * rcos;
			double m22 = this.m21 * rsin + this.m22 * rcos;
			double ty = this.tx * rsin + this.ty * rcos;
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.tx = tx;
			this.ty = ty;
		}

		public void PreRotate(double rad)
		{
			double rcos = Math.Cos(rad); double rsin = Math.Sin(rad);
			double m11 = rcos * this.m11 + rsin * this.m21;
			double m12 = rcos * this.m12 + rsin * this.m22;
			double m21 = rcos * this.m21 - rsin * this.m11;
			double m22 = rcos * this.m22 - rsin * this.m12;
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
		}

		/// <summary>
		/// Multiply this matrix onto another.
		/// </summary>
		public void Multiply(Matrix m2)
		{
			// Computes this × m2, so this transform is applied first and m2 second: a translate of
			// (5,0) multiplied by a scale of 2 gives tx = 5*2 = 10.
			double m11 = this.m11 * m2.m11 + this.m12 * m2.m21;
			double m21 = this.m21 * m2.m11 + this.m22 * m2.m21;
			double tx = this.tx * m2.m11 + this.ty * m2.m21 + m2.tx;
			double m12 = this.m11 * m2.m12 + this.m12 * m2.m22;
			double m22 = this.m21 * m2.m12 + this.m22 * m2.m22;
			double ty = this.tx * m2.m12 + this.ty * m2.m22 + m2.ty;
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.tx = tx;
			this.ty = ty;
		}
		public double m11;
		public double m12;
		public double m21;
		public double m22;
		public double tx;
		public double ty;
	}
}
