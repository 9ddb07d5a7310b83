namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A colour transform of any kind: the SWF records (SwfRgbTransform, SwfRgbaTransform,
	/// SwfColorMatrix) and their double-precision forms (ColorTransformD and its subclasses).
	/// </summary>
	internal interface ISwfColorTransform
	{
		SwfColorTransformType TransformType { get; }

		AlphaColorTransformD ToAlphaColorTransformD();

		/// <summary>
		/// The transform as a 5x4 colour matrix: rows 0 to 3 take R, G, B and A in, row 4 holds the
		/// offsets in 0..1 units.
		/// </summary>
		void GetColorMatrix(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double m40, out double m41, out double m42, out double m43);

		Argb Transform(Argb v);

		bool IsIdentity { get; }

		bool IsOpaque { get; }

		bool ColorIsIndependent { get; }

		bool AlphaIsIndependent { get; }

		double Alpha { get; }
	}
}
