// ReSharper disable once CheckNamespace
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains facilities for transforming colors in device space. This is the
	/// equivalent of SwfRgbtransform.
	/// </summary>
	internal sealed class RgbTransformD : ColorTransformD
	{
		/// <summary>
		/// Red scale factor. Matrix11 and Matrix22 are the green and blue scales. Together they
		/// form the diagonal of the color matrix.
		/// </summary>
		public double Matrix00;
		public double Matrix11;
		public double Matrix22;
		/// <summary>
		/// Offsets for red, green and blue, stored divided by 255. An offset of 1.0 adds a full 255
		/// to the byte value of the channel.
		/// </summary>
		public double Matrix40;
		public double Matrix41;
		public double Matrix42;

		/// <summary>
		/// Identity transform. The scales are set to 1 and the offsets stay at their default 0, so
		/// Transform returns the input color.
		/// </summary>
		public RgbTransformD()
		{
			Matrix00 = 1.0;
			Matrix11 = 1.0;
			Matrix22 = 1.0;
		}

		public RgbTransformD(RgbTransformD v)
		{
			Matrix00 = v.Matrix00;
			Matrix11 = v.Matrix11;
			Matrix22 = v.Matrix22;
			Matrix40 = v.Matrix40;
			Matrix41 = v.Matrix41;
			Matrix42 = v.Matrix42;
		}

		public RgbTransformD(SwfRgbTransform v) : this(ref v)
		{
		}

		/// <summary>
		/// Scales come from the Float values of the Swf transform. Each integer translate is
		/// divided by 255 to match the offset units of the fields.
		/// </summary>
		public RgbTransformD(ref SwfRgbTransform v)
		{
			Matrix00 = v.ScaleRed.Float;
			Matrix11 = v.ScaleGreen.Float;
			Matrix22 = v.ScaleBlue.Float;
			Matrix40 = v.TranslateRed / 255.0;
			Matrix41 = v.TranslateGreen / 255.0;
			Matrix42 = v.TranslateBlue / 255.0;
		}

		public RgbTransformD(SwfRgbTransform v0, SwfRgbTransform v1) : this(ref v0, ref v1)
		{
		}

		/// <summary>
		/// Composes two transforms so the result applies v1 first and v0 second: scale s0*s1,
		/// offset (s0*t1 + t0)/255. Example: v1 has scale 0.5 and translate 10, v0 has scale 2 and
		/// translate 20. Red 100 becomes 60, then 140, and the composite gives 100*1 + 40 = 140.
		/// </summary>
		public RgbTransformD(ref SwfRgbTransform v0, ref SwfRgbTransform v1)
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
		}

		public RgbTransformD(RgbTransformD v0, SwfRgbTransform v1) : this(v0, ref v1)
		{
		}

		/// <summary>
		/// Same order of composition, but v0 is already normalized. Only v1's translate is divided
		/// by 255 before v0's scale multiplies it.
		/// </summary>
		public RgbTransformD(RgbTransformD v0, ref SwfRgbTransform v1)
		{
			Matrix00 = v0.Matrix00 * v1.ScaleRed.Float;
			Matrix40 = v0.Matrix00 * v1.TranslateRed / 255.0 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.ScaleGreen.Float;
			Matrix41 = v0.Matrix11 * v1.TranslateGreen / 255.0 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.ScaleBlue.Float;
			Matrix42 = v0.Matrix22 * v1.TranslateBlue / 255.0 + v0.Matrix42;
		}

		public RgbTransformD(SwfRgbTransform v0, RgbTransformD v1) : this(ref v0, v1)
		{
		}

		/// <summary>
		/// Here v1 is already normalized. v0's translate is divided by 255 and added after v0's
		/// scale multiplies v1's offset.
		/// </summary>
		public RgbTransformD(ref SwfRgbTransform v0, RgbTransformD v1)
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
		}

		/// <summary>
		/// Composes two normalized transforms. v1 acts first, then v0.
		/// </summary>
		public RgbTransformD(RgbTransformD v0, RgbTransformD v1)
		{
			Matrix00 = v0.Matrix00 * v1.Matrix00;
			Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix40;
			Matrix11 = v0.Matrix11 * v1.Matrix11;
			Matrix41 = v0.Matrix11 * v1.Matrix41 + v0.Matrix41;
			Matrix22 = v0.Matrix22 * v1.Matrix22;
			Matrix42 = v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
		}

		public override SwfColorTransformType TransformType => SwfColorTransformType.RgbD;

		/// <summary>
		/// Returns a new RGBA transform with the same color terms, alpha scale 1 and alpha offset
		/// 0. Each call creates a new object.
		/// </summary>
		public override AlphaColorTransformD ToAlphaColorTransformD()
		{
			return new RgbaTransformD(this);
		}

		/// <summary>
		/// Fills a 5x4 color matrix. Rows 0 to 3 hold the channel scales on the diagonal, and row 4
		/// holds the normalized offsets. Alpha keeps scale 1 and offset 0 because this type never
		/// changes alpha.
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
			m33 = 1.0;
			m40 = Matrix40;
			m41 = Matrix41;
			m42 = Matrix42;
			m43 = 0.0;
		}

		public override Argb Transform(Argb v)
		{
			// Alpha passes through unchanged. Each color channel is computed as scale * value +
			// offset * 255, then passed to StaticMath.ClampToByte. For example, with scale 2 and
			// offset 0, red 200 gives 400 before that call.
			return Argb.FromArgb(v.A, StaticMath.ClampToByte(Matrix00 * v.R + Matrix40 * 255.0), StaticMath.ClampToByte(Matrix11 * v.G + Matrix41 * 255.0), StaticMath.ClampToByte(Matrix22 * v.B + Matrix42 * 255.0));
		}

		/// <summary>
		/// Each of the six coefficients is tested through the StaticMath helpers rather than with
		/// an exact == on doubles.
		/// </summary>
		public override bool IsIdentity => StaticMath.DoubleIsZero(Matrix40) && StaticMath.DoubleIsZero(Matrix41) && StaticMath.DoubleIsZero(Matrix42) && StaticMath.DoubleIsOne(Matrix00) && StaticMath.DoubleIsOne(Matrix11) && StaticMath.DoubleIsOne(Matrix22);

		/// <summary>
		/// Alpha is never altered, so this type reports itself as opaque and reports an alpha
		/// factor of 1.0.
		/// </summary>
		public override bool IsOpaque => true;

		public override bool ColorIsIndependent => true;

		public override bool AlphaIsIndependent => true;

		public override double Alpha => 1.0;

		public override ColorTransformD Clone()
		{
			return new RgbTransformD(this);
		}
	}
}
