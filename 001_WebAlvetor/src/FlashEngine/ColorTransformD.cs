using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Abstract base for the transforms that Combine builds. Only Combine has a body here;
	/// subclasses such as RgbTransformD, RgbaTransformD and ColorMatrixD supply evaluation, matrix
	/// export and cloning.
	/// </summary>
	internal abstract class ColorTransformD : ISwfColorTransform
	{
		/// <summary>
		/// Combine switches on this value and then casts to the matching class, so a subclass must
		/// report the enum member that fits its own class or Combine throws InvalidCastException.
		/// </summary>
		public abstract SwfColorTransformType TransformType { get; }

		public abstract AlphaColorTransformD ToAlphaColorTransformD();
		/// <summary>
		/// Hands back twenty coefficients through out parameters, named by row 0 to 4 and column 0
		/// to 3, so a caller gets the whole matrix in one call without building an array.
		/// </summary>
		public abstract void GetColorMatrix(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double m40, out double m41, out double m42, out double m43);
		public abstract Argb Transform(Argb v);
		public abstract bool IsIdentity { get; }
		public abstract bool IsOpaque { get; }
		public abstract bool ColorIsIndependent { get; }
		public abstract bool AlphaIsIndependent { get; }
		public abstract double Alpha { get; }
		/// <summary>
		/// Returns the base type, so callers can copy a transform without knowing which subclass
		/// they hold.
		/// </summary>
		public abstract ColorTransformD Clone();

		/// <summary>
		/// Builds a new transform from two transforms of any of the six types, and keeps their
		/// order: v0 is always the constructor's first argument and v1 the second. The result class
		/// follows one rule across all 36 cases. A matrix on either side (Matrix or MatrixD) gives
		/// ColorMatrixD. Otherwise an Rgba or RgbaD on either side gives RgbaTransformD. Otherwise
		/// the result is RgbTransformD. For example, Rgba with RgbD gives RgbaTransformD, and RgbD
		/// with MatrixD gives ColorMatrixD.
		/// </summary>
		public static ColorTransformD Combine( ISwfColorTransform v0, ISwfColorTransform v1 )
		{
			// TransformType is read with no null check, so a null v0 or v1 fails with
			// NullReferenceException either here or at the inner switch.
			switch (v0.TransformType)
			{
			case SwfColorTransformType.Rgb:
				switch (v1.TransformType)
				{
					case SwfColorTransformType.Rgb : return new RgbTransformD( (SwfRgbTransform)v0, (SwfRgbTransform)v1 );
					case SwfColorTransformType.Rgba : return new RgbaTransformD( (SwfRgbTransform)v0, (SwfRgbaTransform)v1 );
					case SwfColorTransformType.Matrix : return new ColorMatrixD( (SwfRgbTransform)v0, (SwfColorMatrix)v1 );
					case SwfColorTransformType.RgbD : return new RgbTransformD( (SwfRgbTransform)v0, (RgbTransformD)v1 );
					case SwfColorTransformType.RgbaD : return new RgbaTransformD( (SwfRgbTransform)v0, (RgbaTransformD)v1 );
					case SwfColorTransformType.MatrixD : return new ColorMatrixD( (SwfRgbTransform)v0, (ColorMatrixD)v1 );
					// Reached when v1 reports a TransformType outside the six handled values; the
					// same default closes every inner switch.
					default : throw new ArgumentException( "Unknown error code" );
				}
			case SwfColorTransformType.Rgba:
				switch (v1.TransformType)
				{
					case SwfColorTransformType.Rgb : return new RgbaTransformD( (SwfRgbaTransform)v0, (SwfRgbTransform)v1 );
					case SwfColorTransformType.Rgba : return new RgbaTransformD( (SwfRgbaTransform)v0, (SwfRgbaTransform)v1 );
					case SwfColorTransformType.Matrix : return new ColorMatrixD( (SwfRgbaTransform)v0, (SwfColorMatrix)v1 );
					case SwfColorTransformType.RgbD : return new RgbaTransformD( (SwfRgbaTransform)v0, (RgbTransformD)v1 );
					case SwfColorTransformType.RgbaD : return new RgbaTransformD( (SwfRgbaTransform)v0, (RgbaTransformD)v1 );
					case SwfColorTransformType.MatrixD : return new ColorMatrixD( (SwfRgbaTransform)v0, (ColorMatrixD)v1 );
					default : throw new ArgumentException( "Unknown error code" );
				}
			// A Matrix on the left always yields ColorMatrixD whatever v1 is, and MatrixD below
			// does the same.
			case SwfColorTransformType.Matrix:
				switch (v1.TransformType)
				{
					case SwfColorTransformType.Rgb : return new ColorMatrixD( (SwfColorMatrix)v0, (SwfRgbTransform)v1 );
					case SwfColorTransformType.Rgba : return new ColorMatrixD( (SwfColorMatrix)v0, (SwfRgbaTransform)v1 );
					case SwfColorTransformType.Matrix : return new ColorMatrixD( (SwfColorMatrix)v0, (SwfColorMatrix)v1 );
					case SwfColorTransformType.RgbD : return new ColorMatrixD( (SwfColorMatrix)v0, (RgbTransformD)v1 );
					case SwfColorTransformType.RgbaD : return new ColorMatrixD( (SwfColorMatrix)v0, (RgbaTransformD)v1 );
					case SwfColorTransformType.MatrixD : return new ColorMatrixD( (SwfColorMatrix)v0, (ColorMatrixD)v1 );
					default : throw new ArgumentException( "Unknown error code" );
				}
			// The D classes are matched by their own enum members and cast back to their classes.
			// A result of an earlier Combine call can therefore be passed in again, which lets
			// combinations chain.
			case SwfColorTransformType.RgbD:
				switch (v1.TransformType)
				{
					case SwfColorTransformType.Rgb : return new RgbTransformD( (RgbTransformD)v0, (SwfRgbTransform)v1 );
					case SwfColorTransformType.Rgba : return new RgbaTransformD( (RgbTransformD)v0, (SwfRgbaTransform)v1 );
					case SwfColorTransformType.Matrix : return new ColorMatrixD( (RgbTransformD)v0, (SwfColorMatrix)v1 );
					case SwfColorTransformType.RgbD : return new RgbTransformD( (RgbTransformD)v0, (RgbTransformD)v1 );
					case SwfColorTransformType.RgbaD : return new RgbaTransformD( (RgbTransformD)v0, (RgbaTransformD)v1 );
					case SwfColorTransformType.MatrixD : return new ColorMatrixD( (RgbTransformD)v0, (ColorMatrixD)v1 );
					default : throw new ArgumentException( "Unknown error code" );
				}
			case SwfColorTransformType.RgbaD:
				switch (v1.TransformType)
				{
					case SwfColorTransformType.Rgb : return new RgbaTransformD( (RgbaTransformD)v0, (SwfRgbTransform)v1 );
					case SwfColorTransformType.Rgba : return new RgbaTransformD( (RgbaTransformD)v0, (SwfRgbaTransform)v1 );
					case SwfColorTransformType.Matrix : return new ColorMatrixD( (RgbaTransformD)v0, (SwfColorMatrix)v1 );
					case SwfColorTransformType.RgbD : return new RgbaTransformD( (RgbaTransformD)v0, (RgbTransformD)v1 );
					case SwfColorTransformType.RgbaD : return new RgbaTransformD( (RgbaTransformD)v0, (RgbaTransformD)v1 );
					case SwfColorTransformType.MatrixD : return new ColorMatrixD( (RgbaTransformD)v0, (ColorMatrixD)v1 );
					default : throw new ArgumentException( "Unknown error code" );
				}
			case SwfColorTransformType.MatrixD:
				switch (v1.TransformType)
				{
					case SwfColorTransformType.Rgb : return new ColorMatrixD( (ColorMatrixD)v0, (SwfRgbTransform)v1 );
					case SwfColorTransformType.Rgba : return new ColorMatrixD( (ColorMatrixD)v0, (SwfRgbaTransform)v1 );
					case SwfColorTransformType.Matrix : return new ColorMatrixD( (ColorMatrixD)v0, (SwfColorMatrix)v1 );
					case SwfColorTransformType.RgbD : return new ColorMatrixD( (ColorMatrixD)v0, (RgbTransformD)v1 );
					case SwfColorTransformType.RgbaD : return new ColorMatrixD( (ColorMatrixD)v0, (RgbaTransformD)v1 );
					case SwfColorTransformType.MatrixD : return new ColorMatrixD( (ColorMatrixD)v0, (ColorMatrixD)v1 );
					default : throw new ArgumentException( "Unknown error code" );
				}
			// Reached when v0 reports an unhandled type; v1 is never inspected on this path.
			default : throw new ArgumentException( "Unknown error code" );
			}
		}
	}
}
