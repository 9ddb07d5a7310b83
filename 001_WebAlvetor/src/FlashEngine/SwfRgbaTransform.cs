/*
 * A colour transform that scales and offsets all four channels, alpha included. Transform applies
 * it to one pixel with byte clamping, and GetColorMatrix gives the equivalent 5x4 matrix. IsOpaque
 * and Alpha compute the alpha that a fully opaque input ends up with. SetIdentity resets the
 * transform to a no-op.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	struct SwfRgbaTransform : ISwfColorTransform
	{
		public SwfColorTransformType TransformType
		{
			get
			{
				return SwfColorTransformType.Rgba;
			}
		}

		public AlphaColorTransformD ToAlphaColorTransformD()
		{
			return new RgbaTransformD(ref this);
		}

		/// <summary>
		/// Same diagonal layout as the RGB-only transform, except that the alpha row carries
		/// ScaleAlpha and the offset row carries TranslateAlpha / 255.
		/// </summary>
		void ISwfColorTransform.GetColorMatrix(out double m11, out double m12, out double m13, out double m14, out double m21, out double m22, out double m23, out double m24, out double m31, out double m32, out double m33, out double m34, out double m41, out double m42, out double m43, out double m44, out double m51, out double m52, out double m53, out double m54)
		{
			m11 = this.ScaleRed.Single;
			m21 = m14 = m13 = m12 = 0;

			m22 = this.ScaleGreen.Single;
			m32 = m31 = m24 = m23 = 0;

			m33 = this.ScaleBlue.Single;
			m43 = m42 = m41 = m34 = 0;

			m44 = this.ScaleAlpha.Single;

			m51 = (double)this.TranslateRed / 255.0;
			m52 = (double)this.TranslateGreen / 255.0;
			m53 = (double)this.TranslateBlue / 255.0;
			m54 = (double)this.TranslateAlpha / 255.0;
		}

		/// <summary>
		/// Each channel, alpha included, becomes scale × value + offset, clamped to a byte. For
		/// example, ScaleAlpha 0.5, A 200 and TranslateAlpha 10 give 110.
		/// </summary>
		public Argb Transform(Argb v)
		{
			return Argb.FromArgb(
				StaticMath.ClampToByte(this.ScaleAlpha.Float * v.A + TranslateAlpha),
				StaticMath.ClampToByte(this.ScaleRed.Float * v.R + this.TranslateRed),
				StaticMath.ClampToByte(this.ScaleGreen.Float * v.G + this.TranslateGreen),
				StaticMath.ClampToByte(this.ScaleBlue.Float * v.B + this.TranslateBlue));
		}

		public bool IsIdentity
		{
			get
			{
				return
					this.TranslateRed == 0 && this.TranslateGreen == 0 && this.TranslateBlue == 0 && this.TranslateAlpha == 0 &&
					this.ScaleRed.IsOne && this.ScaleGreen.IsOne && this.ScaleBlue.IsOne && this.ScaleAlpha.IsOne;
			}
		}

		/// <summary>
		/// Computes the alpha that an input alpha of 1.0 maps to (scale plus offset / 255). The
		/// threshold sits a hair under 1.0 to absorb floating-point rounding, so ScaleAlpha 0.8
		/// with TranslateAlpha 51 sums to about 1.0 and counts as opaque.
		/// </summary>
		public bool IsOpaque
		{
			get
			{
				return ScaleAlpha.Float + (double)TranslateAlpha / 255.0 >= 0.9999999999999998;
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

		/// <summary>
		/// The same sum, clamped to 0..1. ScaleAlpha 0.5 with TranslateAlpha 51 yields 0.7, and a
		/// large enough negative offset drives it to 0.
		/// </summary>
		public double Alpha
		{
			get
			{
				double value = ScaleAlpha.Float + (double)TranslateAlpha / 255.0;
				return value >= 1.0 ? 1.0 : (value <= 0.0 ? 0.0 : value);
			}
		}

		/// <summary>
		/// With scales of one and zero offsets, IsIdentity becomes true and Transform maps each
		/// channel to itself.
		/// </summary>
		public void SetIdentity()
		{
			this.ScaleRed.SetToOne();
			this.ScaleGreen.SetToOne();
			this.ScaleBlue.SetToOne();
			this.ScaleAlpha.SetToOne();

			this.TranslateRed = 0;
			this.TranslateGreen = 0;
			this.TranslateBlue = 0;
			this.TranslateAlpha = 0;
		}

		public Fixed16 ScaleRed;
		public Fixed16 ScaleGreen;
		public Fixed16 ScaleBlue;
		public Fixed16 ScaleAlpha;
		public short TranslateRed;
		public short TranslateGreen;
		public short TranslateBlue;
		public short TranslateAlpha;
	}
}
