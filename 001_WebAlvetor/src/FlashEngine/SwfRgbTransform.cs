/*
 * A colour transform that scales and offsets red, green and blue and leaves alpha untouched.
 * Transform applies it to one pixel and clamps each channel to a byte. GetColorMatrix gives the
 * same mapping as a 5x4 matrix whose last row holds the offsets, scaled to the 0–1 range.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	struct SwfRgbTransform : ISwfColorTransform
	{
		public SwfColorTransformType TransformType
		{
			get
			{
				return SwfColorTransformType.Rgb;
			}
		}

		public AlphaColorTransformD ToAlphaColorTransformD()
		{
			return new RgbaTransformD(ref this);
		}

		/// <summary>
		/// Rows one to three form a diagonal of channel scales, and the alpha row is the identity
		/// (m44 = 1, m54 = 0). Offsets are divided by 255, so TranslateRed = 51 gives m51 = 0.2.
		/// </summary>
		void ISwfColorTransform.GetColorMatrix(out double m11, out double m12, out double m13, out double m14, out double m21, out double m22, out double m23, out double m24, out double m31, out double m32, out double m33, out double m34, out double m41, out double m42, out double m43, out double m44, out double m51, out double m52, out double m53, out double m54)
		{
			m11 = this.ScaleRed.Single;
			m21 = m14 = m13 = m12 = 0;

			m22 = this.ScaleGreen.Single;
			m32 = m31 = m24 = m23 = 0;

			m33 = this.ScaleBlue.Single;
			m43 = m42 = m41 = m34 = 0;

			m44 = 1.0;

			m51 = (double)this.TranslateRed / 255.0;
			m52 = (double)this.TranslateGreen / 255.0;
			m53 = (double)this.TranslateBlue / 255.0;
			m54 = 0;
		}

		/// <summary>
		/// Alpha passes through unchanged. Each colour channel becomes scale × value + offset,
		/// clamped to a byte. For example, ScaleRed 0.5, R 200 and TranslateRed 30 give 130.
		/// </summary>
		public Argb Transform(Argb v)
		{
			return Argb.FromArgb(
				v.A,
				StaticMath.ClampToByte(this.ScaleRed.Float * v.R + this.TranslateRed),
				StaticMath.ClampToByte(this.ScaleGreen.Float * v.G + this.TranslateGreen),
				StaticMath.ClampToByte(this.ScaleBlue.Float * v.B + this.TranslateBlue));
		}

		/// <summary>
		/// True only when every offset is zero and every scale is exactly one.
		/// </summary>
		public bool IsIdentity
		{
			get
			{
				return
					this.TranslateRed == 0 && this.TranslateGreen == 0 && this.TranslateBlue == 0 &&
					this.ScaleRed.IsOne && this.ScaleGreen.IsOne && this.ScaleBlue.IsOne;
			}
		}

		/// <summary>
		/// Alpha is never altered, so the transform always reports itself as opaque, with an alpha
		/// of 1.0.
		/// </summary>
		bool ISwfColorTransform.IsOpaque
		{
			get
			{
				return true;
			}
		}

		bool ISwfColorTransform.ColorIsIndependent
		{
			get
			{
				return true;
			}
		}

		bool ISwfColorTransform.AlphaIsIndependent
		{
			get
			{
				return true;
			}
		}

		double ISwfColorTransform.Alpha
		{
			get
			{
				return 1.0;
			}
		}

		public Fixed16 ScaleRed;
		public Fixed16 ScaleGreen;
		public Fixed16 ScaleBlue;
		/// <summary>
		/// Offsets are in byte units and are held as short, so they may be negative or above 255;
		/// Transform clamps the result.
		/// </summary>
		public short TranslateRed;
		public short TranslateGreen;
		public short TranslateBlue;
	}
}
