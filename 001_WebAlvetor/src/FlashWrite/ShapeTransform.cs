/*
 * Scales and offsets shape coordinates: each value is shifted by the translation first and then
 * multiplied by Scale, both for single values and for whole matrices converted to SwfMatrix.
 */
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite;

[StructLayout(LayoutKind.Auto)]
internal struct ShapeTransform {
	public double Scale;
	public double TranslateX;
	public double TranslateY;

	public ShapeTransform(double scale, double translateX, double translateY) {
		Scale = scale;
		TranslateX = translateX;
		TranslateY = translateY;
	}

	public bool IsIdentity {
		get {
			return (Scale == 1d) && (TranslateX == 0d) && (TranslateY == 0d);
		}
	}

	/// <summary>
	/// For example, Scale 20, TranslateX 1 and v 2 give 20 * 3 = 60.
	/// </summary>
	public double TransformX(double v) {
		return this.Scale * (this.TranslateX + v);
	}

	public double TransformY(double v) {
		return this.Scale * (this.TranslateY + v);
	}

	public void Transform(MatrixD v, out SwfMatrix outV) {
		v = v.Clone();
		v.PostTranslate(TranslateX, TranslateY);
		v.PostScale(Scale, Scale);
		outV = new SwfMatrix(v);
	}
}
