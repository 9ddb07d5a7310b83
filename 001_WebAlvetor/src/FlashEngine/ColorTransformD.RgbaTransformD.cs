// ReSharper disable once CheckNamespace
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Extends the RGB transform with an alpha scale (Matrix33) and an alpha offset (Matrix43).
	/// Each two-argument constructor builds a composite that applies the second argument first and
	/// the first argument second. When one side is RGB-only, its alpha is the identity, so the
	/// alpha terms come from the other side alone. Swf translate values are divided by 255 on the
	/// way in.
	/// </summary>
	internal sealed class RgbaTransformD : AlphaColorTransformD
	{
		/// <summary>
		/// Diagonal scale factors for red, green, blue and alpha. The identity constructor sets
		/// each of them to 1.
		/// </summary>
		public double Matrix00;
		public double Matrix11;
		public double Matrix22;
		public double Matrix33;
		/// <summary>
		/// Offsets for the same four channels in normalized units. An offset of 1.0 means adding
		/// 255 to the byte value.
		/// </summary>
		public double Matrix40;
		public double Matrix41;
		public double Matrix42;
		public double Matrix43;

		/// <summary>
		/// Identity transform: every scale is 1 and every offset stays at its default 0.
		/// </summary>
		public RgbaTransformD()
		{
			Matrix00 = 1.0;
			Matrix11 = 1.0;
			Matrix22 = 1.0;
			Matrix33 = 1.0;
		}

		public RgbaTransformD(RgbaTransformD v)
		{
			Matrix00 = v.Matrix00;
			Matrix11 = v.Matrix11;
			Matrix22 = v.Matrix22;
			Matrix33 = v.Matrix33;
			Matrix40 = v.Matrix40;
			Matrix41 = v.Matrix41;
			Matrix42 = v.Matrix42;
			Matrix43 = v.Matrix43;
		}

		/// <summary>
		/// Widens an RGB transform to RGBA with identity alpha. Matrix43 keeps its default 0.
		/// </summary>
		public RgbaTransformD(RgbTransformD v)
		{
			Matrix00 = v.Matrix00;
			Matrix11 = v.Matrix11;
			Matrix22 = v.Matrix22;
			Matrix33 = 1.0;
			Matrix40 = v.Matrix40;
			Matrix41 = v.Matrix41;
			Matrix42 = v.Matrix42;
		}

		/// <summary>
		/// Reads an RGB-only Swf transform and leaves alpha at scale 1 and offset 0.
		/// </summary>
		public RgbaTransformD(ref SwfRgbTransform v)
		{
			Matrix00 = v.ScaleRed.Float;
			Matrix11 = v.ScaleGreen.Float;
			Matrix22 = v.ScaleBlue.Float;
			Matrix33 = 1.0;
			Matrix40 = v.TranslateRed / 255.0;
			Matrix41 = v.TranslateGreen / 255.0;
			Matrix42 = v.TranslateBlue / 255.0;
		}

		public RgbaTransformD(SwfRgbaTransform v) : this(ref v)
		{
		}

		/// <summary>
		/// Scales come from the Float values of the Swf transform. Every translate, alpha included,
		/// is divided by 255.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v)
		{
			Matrix00 = v.ScaleRed.Float;
			Matrix11 = v.ScaleGreen.Float;
			Matrix22 = v.ScaleBlue.Float;
			Matrix33 = v.ScaleAlpha.Float;
			Matrix40 = v.TranslateRed / 255.0;
			Matrix41 = v.TranslateGreen / 255.0;
			Matrix42 = v.TranslateBlue / 255.0;
			Matrix43 = v.TranslateAlpha / 255.0;
		}

		public RgbaTransformD(SwfRgbaTransform v0, SwfRgbaTransform v1) : this(ref v0, ref v1)
		{
		}

		/// <summary>
		/// Composite of two Swf transforms, with v1 applied first and then v0. For alpha, take v1
		/// with scale 0.5 and translate 0, and v0 with scale 1 and translate 64. Alpha 200 becomes
		/// 100, then 164, and the composite gives 200*0.5 + 64 = 164.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, ref SwfRgbaTransform v1)
		{
			double matrix00 = v0.ScaleRed.Float;
			Matrix00 = matrix00 * v1.ScaleRed.Float;
			Matrix40 = (matrix00 * v1.TranslateRed + v0.TranslateRed) / 255.0;
			double matrix11 = v0.ScaleGreen.Float;
			Matrix11 = matrix11 * v1.ScaleGreen.Float;
			Matrix41 = (matrix11 * v1.TranslateGreen + v0.TranslateGreen) / 255.0;
			double matrix22 = v0.ScaleBlue.Float;
			Matrix22 = matrix22 * v1.ScaleBlue.Float;
			Matrix42 = (matrix22 * v1.TranslateBlue + v0.TranslateBlue) / 255.0;
			double matrix33 = v0.ScaleAlpha.Float;
			Matrix33 = matrix33 * v1.ScaleAlpha.Float;
			Matrix43 = (matrix33 * v1.TranslateAlpha + v0.TranslateAlpha) / 255.0;
		}

		public RgbaTransformD(SwfRgbaTransform v0, SwfRgbTransform v1) : this(ref v0, ref v1)
		{
		}

		/// <summary>
		/// v1 has no alpha terms, so alpha is taken from v0 alone. The color channels compose as in
		/// the two-RGBA case.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, ref SwfRgbTransform v1)
		{
			double scaleRed = v0.ScaleRed.Float;
			Matrix00 = scaleRed * v1.ScaleRed.Float;
			Matrix40 = (scaleRed * v1.TranslateRed + v0.TranslateRed) / 255.0;
			double scaleGreen = v0.ScaleGreen.Float;
			Matrix11 = scaleGreen * v1.ScaleGreen.Float;
			Matrix41 = (scaleGreen * v1.TranslateGreen + v0.TranslateGreen) / 255.0;
			double scaleBlue = v0.ScaleBlue.Float;
			Matrix22 = scaleBlue * v1.ScaleBlue.Float;
			Matrix42 = (scaleBlue * v1.TranslateBlue + v0.TranslateBlue) / 255.0;
			Matrix33 = v0.ScaleAlpha.Float;
			Matrix43 = v0.TranslateAlpha / 255.0;
		}

		public RgbaTransformD(SwfRgbTransform v0, SwfRgbaTransform v1) : this(ref v0, ref v1)
		{
		}

		/// <summary>
		/// Mirror case of the one above: v0 has no alpha terms, so alpha is taken from v1 alone.
		/// </summary>
		public RgbaTransformD(ref SwfRgbTransform v0, ref SwfRgbaTransform v1)
		{
			double scaleRed = v0.ScaleRed.Float;
			Matrix00 = scaleRed * v1.ScaleRed.Float;
			Matrix40 = (scaleRed * v1.TranslateRed + v0.TranslateRed) / 255.0;
			double scaleGreen = v0.ScaleGreen.Float;
			Matrix11 = scaleGreen * v1.ScaleGreen.Float;
			Matrix41 = (scaleGreen * v1.TranslateGreen + v0.TranslateGreen) / 255.0;
			double scaleBlue = v0.ScaleBlue.Float;
			Matrix22 = scaleBlue * v1.ScaleBlue.Float;
			Matrix42 = (scaleBlue * v1.TranslateBlue + v0.TranslateBlue) / 255.0;
			Matrix33 = v1.ScaleAlpha.Float;
			Matrix43 = v1.TranslateAlpha / 255.0;
		}

		public RgbaTransformD(RgbaTransformD v0, SwfRgbaTransform v1) : this(v0, ref v1)
		{
		}

		/// <summary>
		/// v0 is already normalized, so only v1's translate is divided by 255 before v0's scale
		/// multiplies it.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, ref SwfRgbaTransform v1)
		{
			Matrix00 = v0.Matrix00 * v1.ScaleRed.Float;
			Matrix40 = v0.Matrix00 * v1.TranslateRed / 255.0 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.ScaleGreen.Float;
			Matrix41 = v0.Matrix11 * v1.TranslateGreen / 255.0 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.ScaleBlue.Float;
			Matrix42 = v0.Matrix22 * v1.TranslateBlue / 255.0 + v0.Matrix42;
			Matrix33 = v0.Matrix33 * v1.ScaleAlpha.Float;
			Matrix43 = v0.Matrix33 * v1.TranslateAlpha / 255.0 + v0.Matrix43;
		}

		public RgbaTransformD(SwfRgbaTransform v0, RgbaTransformD v1) : this(ref v0, v1)
		{
		}

		/// <summary>
		/// v1 is already normalized. v0's translate is divided by 255 and added after v0's scale
		/// multiplies v1's offset.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, RgbaTransformD v1)
		{
			var scaleRed = v0.ScaleRed.Float;
			Matrix00 = scaleRed * v1.Matrix00;
			Matrix40 = scaleRed * v1.Matrix40 + v0.TranslateRed / 255.0;
			var scaleGreen = v0.ScaleGreen.Float;
			Matrix11 = scaleGreen * v1.Matrix11;
			Matrix41 = scaleGreen * v1.Matrix41 + v0.TranslateGreen / 255.0;
			var scaleBlue = v0.ScaleBlue.Float;
			Matrix22 = scaleBlue * v1.Matrix22;
			Matrix42 = scaleBlue * v1.Matrix42 + v0.TranslateBlue / 255.0;
			var scaleAlpha = v0.ScaleAlpha.Float;
			Matrix33 = scaleAlpha * v1.Matrix33;
			Matrix43 = scaleAlpha * v1.Matrix43 + v0.TranslateAlpha / 255.0;
		}

		public RgbaTransformD(RgbaTransformD v0, SwfRgbTransform v1) : this(v0, ref v1)
		{
		}

		/// <summary>
		/// Alpha is copied from v0, because the RGB-only v1 leaves alpha unchanged.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, ref SwfRgbTransform v1)
		{
			Matrix00 = v0.Matrix00 * v1.ScaleRed.Float;
			Matrix40 = v0.Matrix00 * v1.TranslateRed / 255.0 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.ScaleGreen.Float;
			Matrix41 = v0.Matrix11 * v1.TranslateGreen / 255.0 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.ScaleBlue.Float;
			Matrix42 = v0.Matrix22 * v1.TranslateBlue / 255.0 + v0.Matrix42;
			Matrix33 = v0.Matrix33;
			Matrix43 = v0.Matrix43;
		}

		public RgbaTransformD(SwfRgbTransform v0, RgbaTransformD v1) : this(ref v0, v1)
		{
		}

		/// <summary>
		/// Alpha is copied from v1, because v0 has no alpha terms.
		/// </summary>
		public RgbaTransformD(ref SwfRgbTransform v0, RgbaTransformD v1)
		{
			var scaleRed = v0.ScaleRed.Float;
			Matrix00 = scaleRed * v1.Matrix00;
			Matrix40 = scaleRed * v1.Matrix40 + v0.TranslateRed / 255.0;
			var scaleGreen = v0.ScaleGreen.Float;
			Matrix11 = scaleGreen * v1.Matrix11;
			Matrix41 = scaleGreen * v1.Matrix41 + v0.TranslateGreen / 255.0;
			var scaleBlue = v0.ScaleBlue.Float;
			Matrix22 = scaleBlue * v1.Matrix22;
			Matrix42 = scaleBlue * v1.Matrix42 + v0.TranslateBlue / 255.0;
			Matrix33 = v1.Matrix33;
			Matrix43 = v1.Matrix43;
		}

		public RgbaTransformD(SwfRgbaTransform v0, RgbTransformD v1) : this(ref v0, v1)
		{
		}

		/// <summary>
		/// Alpha is taken from the Swf v0, and the RGB-only v1 contributes identity alpha.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, RgbTransformD v1)
		{
			var scaleRed = v0.ScaleRed.Float;
			Matrix00 = scaleRed * v1.Matrix00;
			Matrix40 = scaleRed * v1.Matrix40 + v0.TranslateRed / 255.0;
			var scaleGreen = v0.ScaleGreen.Float;
			Matrix11 = scaleGreen * v1.Matrix11;
			Matrix41 = scaleGreen * v1.Matrix41 + v0.TranslateGreen / 255.0;
			var scaleBlue = v0.ScaleBlue.Float;
			Matrix22 = scaleBlue * v1.Matrix22;
			Matrix42 = scaleBlue * v1.Matrix42 + v0.TranslateBlue / 255.0;
			Matrix33 = v0.ScaleAlpha.Float;
			Matrix43 = v0.TranslateAlpha / 255.0;
		}

		public RgbaTransformD(RgbTransformD v0, SwfRgbaTransform v1) : this(v0, ref v1)
		{
		}

		/// <summary>
		/// Alpha is taken from the Swf v1, and the RGB-only v0 contributes identity alpha.
		/// </summary>
		public RgbaTransformD(RgbTransformD v0, ref SwfRgbaTransform v1)
		{
			Matrix00 = v0.Matrix00 * v1.ScaleRed.Float;
			Matrix40 = v0.Matrix00 * v1.TranslateRed / 255.0 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.ScaleGreen.Float;
			Matrix41 = v0.Matrix11 * v1.TranslateGreen / 255.0 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.ScaleBlue.Float;
			Matrix42 = v0.Matrix22 * v1.TranslateBlue / 255.0 + v0.Matrix42;
			Matrix33 = v1.ScaleAlpha.Float;
			Matrix43 = v1.TranslateAlpha / 255.0;
		}

		/// <summary>
		/// Both sides are normalized. Each channel gets scale s0*s1 and offset s0*o1 + o0, so v1
		/// acts first.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, RgbaTransformD v1)
		{
			Matrix00 = v0.Matrix00 * v1.Matrix00;
			Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.Matrix11;
			Matrix41 = v0.Matrix11 * v1.Matrix41 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.Matrix22;
			Matrix42 = v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
			Matrix33 = v0.Matrix33 * v1.Matrix33;
			Matrix43 = v0.Matrix33 * v1.Matrix43 + v0.Matrix43;
		}

		/// <summary>
		/// Alpha is copied from v0, the only side with alpha terms.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, RgbTransformD v1)
		{
			Matrix00 = v0.Matrix00 * v1.Matrix00;
			Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.Matrix11;
			Matrix41 = v0.Matrix11 * v1.Matrix41 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.Matrix22;
			Matrix42 = v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
			Matrix33 = v0.Matrix33;
			Matrix43 = v0.Matrix43;
		}

		/// <summary>
		/// Alpha is copied from v1, the only side with alpha terms.
		/// </summary>
		public RgbaTransformD(RgbTransformD v0, RgbaTransformD v1)
		{
			Matrix00 = v0.Matrix00 * v1.Matrix00;
			Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.Matrix11;
			Matrix41 = v0.Matrix11 * v1.Matrix41 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.Matrix22;
			Matrix42 = v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
			Matrix33 = v1.Matrix33;
			Matrix43 = v1.Matrix43;
		}

		public override SwfColorTransformType TransformType => SwfColorTransformType.RgbaD;

		/// <summary>
		/// This is already the RGBA form, so the same instance is returned, not a copy. Changes
		/// made through the result also change this object.
		/// </summary>
		public override AlphaColorTransformD ToAlphaColorTransformD()
		{
			return this;
		}

		/// <summary>
		/// Replaces the alpha part with a pure scale. Any earlier alpha offset is dropped, so
		/// output alpha becomes v times the input alpha.
		/// </summary>
		public override void SetAlpha(double v)
		{
			Matrix33 = v;
			Matrix43 = 0.0;
		}

		/// <summary>
		/// Uses the same 5x4 layout as the RGB type, with Matrix33 and Matrix43 filling the alpha
		/// column.
		/// </summary>
		public override void GetColorMatrix(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double m40, out double m41, out double m42, out double m43)
		{
			m00 = Matrix00;
			m01 = 0.0;
			m02 = 0.0;
			m03 = 0.0;
			m10 = 0.0;
			m11 = Matrix11;
			m12 = 0.0;
			m13 = 0.0;
			m20 = 0.0;
			m21 = 0.0;
			m22 = Matrix22;
			m23 = 0.0;
			m30 = 0.0;
			m31 = 0.0;
			m32 = 0.0;
			m33 = Matrix33;
			m40 = Matrix40;
			m41 = Matrix41;
			m42 = Matrix42;
			m43 = Matrix43;
		}

		public override Argb Transform(Argb v)
		{
			// Every channel, alpha included, is computed as scale * value + offset * 255 and then
			// passed to StaticMath.ClampToByte.
			return Argb.FromArgb(StaticMath.ClampToByte(Matrix33 * v.A + Matrix43 * 255.0), StaticMath.ClampToByte(Matrix00 * v.R + Matrix40 * 255.0), StaticMath.ClampToByte(Matrix11 * v.G + Matrix41 * 255.0), StaticMath.ClampToByte(Matrix22 * v.B + Matrix42 * 255.0));
		}

		public override bool IsIdentity => StaticMath.DoubleIsZero(Matrix40) && StaticMath.DoubleIsZero(Matrix41) && StaticMath.DoubleIsZero(Matrix42) && StaticMath.DoubleIsZero(Matrix43) && StaticMath.DoubleIsOne(Matrix00) && StaticMath.DoubleIsOne(Matrix11) && StaticMath.DoubleIsOne(Matrix22) && StaticMath.DoubleIsOne(Matrix33);

		/// <summary>
		/// The sum Matrix33 + Matrix43 is the output alpha, as a fraction of 255, for a fully
		/// opaque input, since 255*s + o*255 = 255*(s + o). The threshold sits slightly under 1.0,
		/// so a sum that lost a little to rounding still counts as opaque.
		/// </summary>
		public override bool IsOpaque => Matrix33 + Matrix43 >= 0.9999999999999998;

		public override bool ColorIsIndependent => true;

		public override bool AlphaIsIndependent => true;

		/// <summary>
		/// Uses the same sum as IsOpaque, clamped to [0, 1]. For example, scale 0.5 with offset
		/// 0.25 gives 0.75, while 0.9 with 0.3 gives 1.0.
		/// </summary>
		public override double Alpha
		{
			get
			{
				var alpha = Matrix33 + Matrix43;
				if (alpha >= 1.0)
					return 1.0;
				if (alpha <= 0.0)
					return 0.0;
				return alpha;
			}
		}

		/// <summary>
		/// Returns an independent copy made by the copy constructor.
		/// </summary>
		public override ColorTransformD Clone()
		{
			return new RgbaTransformD(this);
		}
	}
}
