/*
 * Holds a colour transform as a 5x4 grid of doubles and builds it from any of the engine's colour
 * transform kinds, or from the product of two of them. The Swf-prefixed inputs carry their offsets
 * in 0-255 units, so those offsets are divided by 255 on the way in; ColorMatrixD, RgbTransformD
 * and RgbaTransformD offsets are copied as they are. In every two-argument constructor the second
 * argument is applied to a pixel first and the first argument is then applied to its result.
 * Transform multiplies the offsets back by 255 and applies the grid to an Argb pixel. The
 * predicates and Alpha inspect the coefficients without building a pixel. All state is the twenty
 * public fields, which callers and SetAlpha may change in place.
 */
namespace WebAlvetor.FlashEngine;

/// <summary>
/// Mutable reference type: Clone and the copy constructor give an independent instance, but
/// ToAlphaColorTransformD hands back this same object, so changes made through either reference
/// show in both.
/// </summary>
internal sealed class ColorMatrixD : AlphaColorTransformD {
	public double Matrix00; public double Matrix01; public double Matrix02; public double Matrix03; public double Matrix10;
	public double Matrix11; public double Matrix12; public double Matrix13; public double Matrix20; public double Matrix21;
	public double Matrix22; public double Matrix23; public double Matrix30; public double Matrix31; public double Matrix32;
	public double Matrix33; public double Matrix40; public double Matrix41; public double Matrix42; public double Matrix43;

	/// <summary>
	/// Identity: the four diagonal weights are set to 1, and every other field keeps its default of
	/// 0, so all off-diagonal weights and all offsets are 0.
	/// </summary>
	public ColorMatrixD() {
		Matrix00 = 1.0;
		Matrix11 = 1.0;
		Matrix22 = 1.0;
		Matrix33 = 1.0;
	}
	/// <summary>
	/// Copies all twenty fields, so later changes to v do not reach this instance; a null v throws
	/// NullReferenceException on the first read.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v) {
		Matrix00 = v.Matrix00; Matrix01 = v.Matrix01; Matrix02 = v.Matrix02; Matrix03 = v.Matrix03;
		Matrix10 = v.Matrix10; Matrix11 = v.Matrix11; Matrix12 = v.Matrix12; Matrix13 = v.Matrix13;
		Matrix20 = v.Matrix20; Matrix21 = v.Matrix21; Matrix22 = v.Matrix22; Matrix23 = v.Matrix23;
		Matrix30 = v.Matrix30; Matrix31 = v.Matrix31; Matrix32 = v.Matrix32; Matrix33 = v.Matrix33;
		Matrix40 = v.Matrix40; Matrix41 = v.Matrix41; Matrix42 = v.Matrix42; Matrix43 = v.Matrix43;
	}
	/// <summary>
	/// Chooses the conversion by the TransformType tag and then casts to the matching type, so an
	/// object whose tag does not match its runtime type throws InvalidCastException. A tag not
	/// listed falls to the identity default.
	/// </summary>
	public ColorMatrixD(ISwfColorTransform v) {
		switch (v.TransformType) {
			// The three-channel form has no alpha terms, so alpha keeps weight 1 and offset 0.
			// Byte-unit offsets are normalised: TranslateRed = 51 becomes Matrix40 = 0.2.
			case SwfColorTransformType.Rgb: {
				var t = (SwfRgbTransform)v;
				Matrix00 = t.ScaleRed.Float; Matrix11 = t.ScaleGreen.Float;
				Matrix22 = t.ScaleBlue.Float; Matrix33 = 1.0;
				Matrix40 = t.TranslateRed / 255.0; Matrix41 = t.TranslateGreen / 255.0;
				Matrix42 = t.TranslateBlue / 255.0;
			}
				break;
			// As the Rgb case, but alpha also gets its own scale and its offset divided by 255.
			case SwfColorTransformType.Rgba: {
				var t = (SwfRgbaTransform)v;
				Matrix00 = t.ScaleRed.Float; Matrix11 = t.ScaleGreen.Float; Matrix22 = t.ScaleBlue.Float;
				Matrix33 = t.ScaleAlpha.Float; Matrix40 = t.TranslateRed / 255.0;
				Matrix41 = t.TranslateGreen / 255.0; Matrix42 = t.TranslateBlue / 255.0;
				Matrix43 = t.TranslateAlpha / 255.0;
			}
				break;
			// Weights are copied as they stand; only row 4 is divided by 255, since the Swf matrix
			// keeps its offsets in byte units.
			case SwfColorTransformType.Matrix: {
				var t = (SwfColorMatrix)v;
				Matrix00 = t.Matrix00; Matrix01 = t.Matrix01; Matrix02 = t.Matrix02; Matrix03 = t.Matrix03;
				Matrix10 = t.Matrix10; Matrix11 = t.Matrix11; Matrix12 = t.Matrix12; Matrix13 = t.Matrix13;
				Matrix20 = t.Matrix20; Matrix21 = t.Matrix21; Matrix22 = t.Matrix22; Matrix23 = t.Matrix23;
				Matrix30 = t.Matrix30; Matrix31 = t.Matrix31; Matrix32 = t.Matrix32; Matrix33 = t.Matrix33;
				Matrix40 = t.Matrix40 / 255.0; Matrix41 = t.Matrix41 / 255.0; Matrix42 = t.Matrix42 / 255.0;
				Matrix43 = t.Matrix43 / 255.0;
			}
				break;
			// The D-suffixed transforms already hold normalised offsets, so nothing is divided
			// here; alpha weight is forced to 1 because this form has no alpha scale.
			case SwfColorTransformType.RgbD: {
				var t = (RgbTransformD)v;
				Matrix00 = t.Matrix00; Matrix11 = t.Matrix11; Matrix22 = t.Matrix22; Matrix33 = 1.0;
				Matrix40 = t.Matrix40; Matrix41 = t.Matrix41; Matrix42 = t.Matrix42;
			}
				break;
			case SwfColorTransformType.RgbaD: {
				var t = (RgbaTransformD)v;
				Matrix00 = t.Matrix00; Matrix11 = t.Matrix11; Matrix22 = t.Matrix22; Matrix33 = t.Matrix33;
				Matrix40 = t.Matrix40; Matrix41 = t.Matrix41; Matrix42 = t.Matrix42; Matrix43 = t.Matrix43;
			}
				break;
			// Same field-by-field copy as the copy constructor.
			case SwfColorTransformType.MatrixD: {
				var t = (ColorMatrixD)v;
				Matrix00 = t.Matrix00; Matrix01 = t.Matrix01; Matrix02 = t.Matrix02; Matrix03 = t.Matrix03;
				Matrix10 = t.Matrix10; Matrix11 = t.Matrix11; Matrix12 = t.Matrix12; Matrix13 = t.Matrix13;
				Matrix20 = t.Matrix20; Matrix21 = t.Matrix21; Matrix22 = t.Matrix22; Matrix23 = t.Matrix23;
				Matrix30 = t.Matrix30; Matrix31 = t.Matrix31; Matrix32 = t.Matrix32; Matrix33 = t.Matrix33;
				Matrix40 = t.Matrix40; Matrix41 = t.Matrix41; Matrix42 = t.Matrix42; Matrix43 = t.Matrix43;
			}
				break;
			// Any unlisted tag yields the identity, as the parameterless constructor does.
			default:
				Matrix00 = 1.0;
				Matrix11 = 1.0;
				Matrix22 = 1.0;
				Matrix33 = 1.0;
				break;
		}
	}
	/// <summary>
	/// Forwards to the ref overload below; that overload only reads v, so the result is the same
	/// either way.
	/// </summary>
	public ColorMatrixD(SwfColorMatrix v) : this(ref v) {
	}
	/// <summary>
	/// Same conversion as the Matrix case of the ISwfColorTransform constructor: weights copied,
	/// offsets divided by 255.
	/// </summary>
	public ColorMatrixD(ref SwfColorMatrix v) {
		Matrix00 = v.Matrix00; Matrix01 = v.Matrix01; Matrix02 = v.Matrix02; Matrix03 = v.Matrix03;
		Matrix10 = v.Matrix10; Matrix11 = v.Matrix11; Matrix12 = v.Matrix12; Matrix13 = v.Matrix13;
		Matrix20 = v.Matrix20; Matrix21 = v.Matrix21; Matrix22 = v.Matrix22; Matrix23 = v.Matrix23;
		Matrix30 = v.Matrix30; Matrix31 = v.Matrix31; Matrix32 = v.Matrix32; Matrix33 = v.Matrix33;
		Matrix40 = v.Matrix40 / 255.0; Matrix41 = v.Matrix41 / 255.0; Matrix42 = v.Matrix42 / 255.0;
		Matrix43 = v.Matrix43 / 255.0;
	}
	/// <summary>
	/// Forwards to the ref overload, which reads both arguments and writes neither.
	/// </summary>
	public ColorMatrixD(SwfColorMatrix v0, SwfColorMatrix v1) : this(ref v0, ref v1) {
	}
	public ColorMatrixD(ref SwfColorMatrix v0, ref SwfColorMatrix v1) {
		Matrix00 = (double)v0.Matrix00 * v1.Matrix00 + (double)v0.Matrix10 * v1.Matrix01 + (double)v0.Matrix20 * v1.Matrix02 + (double)v0.Matrix30 * v1.Matrix03;
		Matrix01 = (double)v0.Matrix01 * v1.Matrix00 + (double)v0.Matrix11 * v1.Matrix01 + (double)v0.Matrix21 * v1.Matrix02 + (double)v0.Matrix31 * v1.Matrix03;
		Matrix02 = (double)v0.Matrix02 * v1.Matrix00 + (double)v0.Matrix12 * v1.Matrix01 + (double)v0.Matrix22 * v1.Matrix02 + (double)v0.Matrix32 * v1.Matrix03;
		Matrix03 = (double)v0.Matrix03 * v1.Matrix00 + (double)v0.Matrix13 * v1.Matrix01 + (double)v0.Matrix23 * v1.Matrix02 + (double)v0.Matrix33 * v1.Matrix03;
		Matrix10 = (double)v0.Matrix00 * v1.Matrix10 + (double)v0.Matrix10 * v1.Matrix11 + (double)v0.Matrix20 * v1.Matrix12 + (double)v0.Matrix30 * v1.Matrix13;
		Matrix11 = (double)v0.Matrix01 * v1.Matrix10 + (double)v0.Matrix11 * v1.Matrix11 + (double)v0.Matrix21 * v1.Matrix12 + (double)v0.Matrix31 * v1.Matrix13;
		Matrix12 = (double)v0.Matrix02 * v1.Matrix10 + (double)v0.Matrix12 * v1.Matrix11 + (double)v0.Matrix22 * v1.Matrix12 + (double)v0.Matrix32 * v1.Matrix13;
		Matrix13 = (double)v0.Matrix03 * v1.Matrix10 + (double)v0.Matrix13 * v1.Matrix11 + (double)v0.Matrix23 * v1.Matrix12 + (double)v0.Matrix33 * v1.Matrix13;
		Matrix20 = (double)v0.Matrix00 * v1.Matrix20 + (double)v0.Matrix10 * v1.Matrix21 + (double)v0.Matrix20 * v1.Matrix22 + (double)v0.Matrix30 * v1.Matrix23;
		Matrix21 = (double)v0.Matrix01 * v1.Matrix20 + (double)v0.Matrix11 * v1.Matrix21 + (double)v0.Matrix21 * v1.Matrix22 + (double)v0.Matrix31 * v1.Matrix23;
		Matrix22 = (double)v0.Matrix02 * v1.Matrix20 + (double)v0.Matrix12 * v1.Matrix21 + (double)v0.Matrix22 * v1.Matrix22 + (double)v0.Matrix32 * v1.Matrix23;
		Matrix23 = (double)v0.Matrix03 * v1.Matrix20 + (double)v0.Matrix13 * v1.Matrix21 + (double)v0.Matrix23 * v1.Matrix22 + (double)v0.Matrix33 * v1.Matrix23;
		Matrix30 = (double)v0.Matrix00 * v1.Matrix30 + (double)v0.Matrix10 * v1.Matrix31 + (double)v0.Matrix20 * v1.Matrix32 + (double)v0.Matrix30 * v1.Matrix33;
		Matrix31 = (double)v0.Matrix01 * v1.Matrix30 + (double)v0.Matrix11 * v1.Matrix31 + (double)v0.Matrix21 * v1.Matrix32 + (double)v0.Matrix31 * v1.Matrix33;
		Matrix32 = (double)v0.Matrix02 * v1.Matrix30 + (double)v0.Matrix12 * v1.Matrix31 + (double)v0.Matrix22 * v1.Matrix32 + (double)v0.Matrix32 * v1.Matrix33;
		Matrix33 = (double)v0.Matrix03 * v1.Matrix30 + (double)v0.Matrix13 * v1.Matrix31 + (double)v0.Matrix23 * v1.Matrix32 + (double)v0.Matrix33 * v1.Matrix33;
		// v1's offsets pass through v0's weights, then v0's own offset is added; both are still in
		// byte units, so one division by 255 follows. With v0 scaling red by 2 and v1 adding 51 to
		// red, this gives (2*51 + 0) / 255 = 0.4.
		Matrix40 = ((double)v0.Matrix00 * v1.Matrix40 + (double)v0.Matrix10 * v1.Matrix41 + (double)v0.Matrix20 * v1.Matrix42 + (double)v0.Matrix30 * v1.Matrix43 + v0.Matrix40) / 255.0;
		Matrix41 = ((double)v0.Matrix01 * v1.Matrix40 + (double)v0.Matrix11 * v1.Matrix41 + (double)v0.Matrix21 * v1.Matrix42 + (double)v0.Matrix31 * v1.Matrix43 + v0.Matrix41) / 255.0;
		Matrix42 = ((double)v0.Matrix02 * v1.Matrix40 + (double)v0.Matrix12 * v1.Matrix41 + (double)v0.Matrix22 * v1.Matrix42 + (double)v0.Matrix32 * v1.Matrix43 + v0.Matrix42) / 255.0;
		Matrix43 = ((double)v0.Matrix03 * v1.Matrix40 + (double)v0.Matrix13 * v1.Matrix41 + (double)v0.Matrix23 * v1.Matrix42 + (double)v0.Matrix33 * v1.Matrix43 + v0.Matrix43) / 255.0;
	}
	public ColorMatrixD(SwfColorMatrix v0, SwfRgbaTransform v1) : this(ref v0, ref v1) {
	}
	public ColorMatrixD(ref SwfColorMatrix v0, ref SwfRgbaTransform v1) {
		double f00 = v1.ScaleRed.Float; Matrix00 = v0.Matrix00 * f00; Matrix01 = v0.Matrix01 * f00; Matrix02 = v0.Matrix02 * f00; Matrix03 = v0.Matrix03 * f00;
		double f11 = v1.ScaleGreen.Float; Matrix10 = v0.Matrix10 * f11; Matrix11 = v0.Matrix11 * f11; Matrix12 = v0.Matrix12 * f11; Matrix13 = v0.Matrix13 * f11;
		double f22 = v1.ScaleBlue.Float; Matrix20 = v0.Matrix20 * f22; Matrix21 = v0.Matrix21 * f22; Matrix22 = v0.Matrix22 * f22; Matrix23 = v0.Matrix23 * f22;
		double f33 = v1.ScaleAlpha.Float; Matrix30 = v0.Matrix30 * f33; Matrix31 = v0.Matrix31 * f33; Matrix32 = v0.Matrix32 * f33; Matrix33 = v0.Matrix33 * f33;
		// v1's byte-unit translations; in the sums below they pass through v0's weights, v0's byte
		// offset is added, and the total is divided by 255.
		double f43 = v1.TranslateRed; double f44 = v1.TranslateGreen, f45 = v1.TranslateBlue, f46 = v1.TranslateAlpha;
		Matrix40 = (v0.Matrix00 * f43 + v0.Matrix10 * f44 + v0.Matrix20 * f45 + v0.Matrix30 * f46 + v0.Matrix40) / 255.0;
		Matrix41 = (v0.Matrix01 * f43 + v0.Matrix11 * f44 + v0.Matrix21 * f45 + v0.Matrix31 * f46 + v0.Matrix41) / 255.0;
		Matrix42 = (v0.Matrix02 * f43 + v0.Matrix12 * f44 + v0.Matrix22 * f45 + v0.Matrix32 * f46 + v0.Matrix42) / 255.0;
		Matrix43 = (v0.Matrix03 * f43 + v0.Matrix13 * f44 + v0.Matrix23 * f45 + v0.Matrix33 * f46 + v0.Matrix43) / 255.0;
	}
	public ColorMatrixD(SwfRgbaTransform v0, SwfColorMatrix v1) : this(ref v0, ref v1) {
	}
	/// <summary>
	/// v0 is diagonal and applied last, so column J of v1 is scaled by v0's scale for channel J.
	/// Each offset is v0's scale times v1's offset plus v0's translation, in bytes before the
	/// division: ScaleRed 0.5, v1.Matrix40 = 100 and TranslateRed = 10 give (50 + 10) / 255.
	/// </summary>
	public ColorMatrixD(ref SwfRgbaTransform v0, ref SwfColorMatrix v1) {
		double f00 = v0.ScaleRed.Float;
		Matrix00 = f00 * v1.Matrix00; Matrix10 = f00 * v1.Matrix10; Matrix20 = f00 * v1.Matrix20;
		Matrix30 = f00 * v1.Matrix30; Matrix40 = (f00 * v1.Matrix40 + v0.TranslateRed) / 255.0;
		double f11 = v0.ScaleGreen.Float;
		Matrix01 = f11 * v1.Matrix01; Matrix11 = f11 * v1.Matrix11; Matrix21 = f11 * v1.Matrix21;
		Matrix31 = f11 * v1.Matrix31; Matrix41 = (f11 * v1.Matrix41 + v0.TranslateGreen) / 255.0;
		double f22 = v0.ScaleBlue.Float;
		Matrix02 = f22 * v1.Matrix02; Matrix12 = f22 * v1.Matrix12; Matrix22 = f22 * v1.Matrix22;
		Matrix32 = f22 * v1.Matrix32; Matrix42 = (f22 * v1.Matrix42 + v0.TranslateBlue) / 255.0;
		double f33 = v0.ScaleAlpha.Float;
		Matrix03 = f33 * v1.Matrix03; Matrix13 = f33 * v1.Matrix13; Matrix23 = f33 * v1.Matrix23;
		Matrix33 = f33 * v1.Matrix33; Matrix43 = (f33 * v1.Matrix43 + v0.TranslateAlpha) / 255.0;
	}
	public ColorMatrixD(SwfColorMatrix v0, SwfRgbTransform v1) : this(ref v0, ref v1) {
	}
	/// <summary>
	/// The three-channel transform leaves alpha untouched, so v0's alpha row is copied unscaled and
	/// the offset sums have no alpha term.
	/// </summary>
	public ColorMatrixD(ref SwfColorMatrix v0, ref SwfRgbTransform v1) {
		double f00 = v1.ScaleRed.Float; Matrix00 = v0.Matrix00 * f00; Matrix01 = v0.Matrix01 * f00; Matrix02 = v0.Matrix02 * f00; Matrix03 = v0.Matrix03 * f00;
		double f11 = v1.ScaleGreen.Float; Matrix10 = v0.Matrix10 * f11; Matrix11 = v0.Matrix11 * f11; Matrix12 = v0.Matrix12 * f11; Matrix13 = v0.Matrix13 * f11;
		double f22 = v1.ScaleBlue.Float; Matrix20 = v0.Matrix20 * f22; Matrix21 = v0.Matrix21 * f22; Matrix22 = v0.Matrix22 * f22; Matrix23 = v0.Matrix23 * f22;
		Matrix30 = v0.Matrix30; Matrix31 = v0.Matrix31; Matrix32 = v0.Matrix32; Matrix33 = v0.Matrix33;
		double f43 = v1.TranslateRed; double f44 = v1.TranslateGreen, f45 = v1.TranslateBlue;
		Matrix40 = (v0.Matrix00 * f43 + v0.Matrix10 * f44 + v0.Matrix20 * f45 + v0.Matrix40) / 255.0;
		Matrix41 = (v0.Matrix01 * f43 + v0.Matrix11 * f44 + v0.Matrix21 * f45 + v0.Matrix41) / 255.0;
		Matrix42 = (v0.Matrix02 * f43 + v0.Matrix12 * f44 + v0.Matrix22 * f45 + v0.Matrix42) / 255.0;
		Matrix43 = (v0.Matrix03 * f43 + v0.Matrix13 * f44 + v0.Matrix23 * f45 + v0.Matrix43) / 255.0;
	}
	public ColorMatrixD(SwfRgbTransform v0, SwfColorMatrix v1) : this(ref v0, ref v1) {
	}
	/// <summary>
	/// v0 does not change alpha output, so v1's alpha column is copied as is; its byte offset
	/// Matrix43 only needs dividing by 255.
	/// </summary>
	public ColorMatrixD(ref SwfRgbTransform v0, ref SwfColorMatrix v1) {
		double f00 = v0.ScaleRed.Float;
		Matrix00 = f00 * v1.Matrix00; Matrix10 = f00 * v1.Matrix10; Matrix20 = f00 * v1.Matrix20;
		Matrix30 = f00 * v1.Matrix30; Matrix40 = (f00 * v1.Matrix40 + v0.TranslateRed) / 255.0;
		double f11 = v0.ScaleGreen.Float;
		Matrix01 = f11 * v1.Matrix01; Matrix11 = f11 * v1.Matrix11; Matrix21 = f11 * v1.Matrix21;
		Matrix31 = f11 * v1.Matrix31; Matrix41 = (f11 * v1.Matrix41 + v0.TranslateGreen) / 255.0;
		double f22 = v0.ScaleBlue.Float;
		Matrix02 = f22 * v1.Matrix02; Matrix12 = f22 * v1.Matrix12; Matrix22 = f22 * v1.Matrix22;
		Matrix32 = f22 * v1.Matrix32; Matrix42 = (f22 * v1.Matrix42 + v0.TranslateBlue) / 255.0;
		Matrix03 = v1.Matrix03; Matrix13 = v1.Matrix13; Matrix23 = v1.Matrix23;
		Matrix33 = v1.Matrix33; Matrix43 = v1.Matrix43 / 255.0;
	}
	public ColorMatrixD(ColorMatrixD v0, SwfColorMatrix v1) : this(v0, ref v1) {
	}
	/// <summary>
	/// Units are mixed here: v1's byte offsets pass through v0's weights and are then divided by
	/// 255, while v0's own offset is already normalised and is added after the division. With
	/// identity weights, v1.Matrix40 = 51 and v0.Matrix40 = 0.1 give 0.2 + 0.1 = 0.3.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v0, ref SwfColorMatrix v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00 + v0.Matrix10 * v1.Matrix01 + v0.Matrix20 * v1.Matrix02 + v0.Matrix30 * v1.Matrix03;
		Matrix01 = v0.Matrix01 * v1.Matrix00 + v0.Matrix11 * v1.Matrix01 + v0.Matrix21 * v1.Matrix02 + v0.Matrix31 * v1.Matrix03;
		Matrix02 = v0.Matrix02 * v1.Matrix00 + v0.Matrix12 * v1.Matrix01 + v0.Matrix22 * v1.Matrix02 + v0.Matrix32 * v1.Matrix03;
		Matrix03 = v0.Matrix03 * v1.Matrix00 + v0.Matrix13 * v1.Matrix01 + v0.Matrix23 * v1.Matrix02 + v0.Matrix33 * v1.Matrix03;
		Matrix10 = v0.Matrix00 * v1.Matrix10 + v0.Matrix10 * v1.Matrix11 + v0.Matrix20 * v1.Matrix12 + v0.Matrix30 * v1.Matrix13;
		Matrix11 = v0.Matrix01 * v1.Matrix10 + v0.Matrix11 * v1.Matrix11 + v0.Matrix21 * v1.Matrix12 + v0.Matrix31 * v1.Matrix13;
		Matrix12 = v0.Matrix02 * v1.Matrix10 + v0.Matrix12 * v1.Matrix11 + v0.Matrix22 * v1.Matrix12 + v0.Matrix32 * v1.Matrix13;
		Matrix13 = v0.Matrix03 * v1.Matrix10 + v0.Matrix13 * v1.Matrix11 + v0.Matrix23 * v1.Matrix12 + v0.Matrix33 * v1.Matrix13;
		Matrix20 = v0.Matrix00 * v1.Matrix20 + v0.Matrix10 * v1.Matrix21 + v0.Matrix20 * v1.Matrix22 + v0.Matrix30 * v1.Matrix23;
		Matrix21 = v0.Matrix01 * v1.Matrix20 + v0.Matrix11 * v1.Matrix21 + v0.Matrix21 * v1.Matrix22 + v0.Matrix31 * v1.Matrix23;
		Matrix22 = v0.Matrix02 * v1.Matrix20 + v0.Matrix12 * v1.Matrix21 + v0.Matrix22 * v1.Matrix22 + v0.Matrix32 * v1.Matrix23;
		Matrix23 = v0.Matrix03 * v1.Matrix20 + v0.Matrix13 * v1.Matrix21 + v0.Matrix23 * v1.Matrix22 + v0.Matrix33 * v1.Matrix23;
		Matrix30 = v0.Matrix00 * v1.Matrix30 + v0.Matrix10 * v1.Matrix31 + v0.Matrix20 * v1.Matrix32 + v0.Matrix30 * v1.Matrix33;
		Matrix31 = v0.Matrix01 * v1.Matrix30 + v0.Matrix11 * v1.Matrix31 + v0.Matrix21 * v1.Matrix32 + v0.Matrix31 * v1.Matrix33;
		Matrix32 = v0.Matrix02 * v1.Matrix30 + v0.Matrix12 * v1.Matrix31 + v0.Matrix22 * v1.Matrix32 + v0.Matrix32 * v1.Matrix33;
		Matrix33 = v0.Matrix03 * v1.Matrix30 + v0.Matrix13 * v1.Matrix31 + v0.Matrix23 * v1.Matrix32 + v0.Matrix33 * v1.Matrix33;
		Matrix40 = (v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix30 * v1.Matrix43) / 255.0 + v0.Matrix40;
		Matrix41 = (v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix31 * v1.Matrix43) / 255.0 + v0.Matrix41;
		Matrix42 = (v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix32 * v1.Matrix43) / 255.0 + v0.Matrix42;
		Matrix43 = (v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix33 * v1.Matrix43) / 255.0 + v0.Matrix43;
	}
	public ColorMatrixD(SwfColorMatrix v0, ColorMatrixD v1) : this(ref v0, v1) {
	}
	/// <summary>
	/// The reverse mix: v1's offsets are already normalised and pass through v0's weights
	/// undivided, and only v0's byte offset is divided by 255.
	/// </summary>
	public ColorMatrixD(ref SwfColorMatrix v0, ColorMatrixD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00 + v0.Matrix10 * v1.Matrix01 + v0.Matrix20 * v1.Matrix02 + v0.Matrix30 * v1.Matrix03;
		Matrix01 = v0.Matrix01 * v1.Matrix00 + v0.Matrix11 * v1.Matrix01 + v0.Matrix21 * v1.Matrix02 + v0.Matrix31 * v1.Matrix03;
		Matrix02 = v0.Matrix02 * v1.Matrix00 + v0.Matrix12 * v1.Matrix01 + v0.Matrix22 * v1.Matrix02 + v0.Matrix32 * v1.Matrix03;
		Matrix03 = v0.Matrix03 * v1.Matrix00 + v0.Matrix13 * v1.Matrix01 + v0.Matrix23 * v1.Matrix02 + v0.Matrix33 * v1.Matrix03;
		Matrix10 = v0.Matrix00 * v1.Matrix10 + v0.Matrix10 * v1.Matrix11 + v0.Matrix20 * v1.Matrix12 + v0.Matrix30 * v1.Matrix13;
		Matrix11 = v0.Matrix01 * v1.Matrix10 + v0.Matrix11 * v1.Matrix11 + v0.Matrix21 * v1.Matrix12 + v0.Matrix31 * v1.Matrix13;
		Matrix12 = v0.Matrix02 * v1.Matrix10 + v0.Matrix12 * v1.Matrix11 + v0.Matrix22 * v1.Matrix12 + v0.Matrix32 * v1.Matrix13;
		Matrix13 = v0.Matrix03 * v1.Matrix10 + v0.Matrix13 * v1.Matrix11 + v0.Matrix23 * v1.Matrix12 + v0.Matrix33 * v1.Matrix13;
		Matrix20 = v0.Matrix00 * v1.Matrix20 + v0.Matrix10 * v1.Matrix21 + v0.Matrix20 * v1.Matrix22 + v0.Matrix30 * v1.Matrix23;
		Matrix21 = v0.Matrix01 * v1.Matrix20 + v0.Matrix11 * v1.Matrix21 + v0.Matrix21 * v1.Matrix22 + v0.Matrix31 * v1.Matrix23;
		Matrix22 = v0.Matrix02 * v1.Matrix20 + v0.Matrix12 * v1.Matrix21 + v0.Matrix22 * v1.Matrix22 + v0.Matrix32 * v1.Matrix23;
		Matrix23 = v0.Matrix03 * v1.Matrix20 + v0.Matrix13 * v1.Matrix21 + v0.Matrix23 * v1.Matrix22 + v0.Matrix33 * v1.Matrix23;
		Matrix30 = v0.Matrix00 * v1.Matrix30 + v0.Matrix10 * v1.Matrix31 + v0.Matrix20 * v1.Matrix32 + v0.Matrix30 * v1.Matrix33;
		Matrix31 = v0.Matrix01 * v1.Matrix30 + v0.Matrix11 * v1.Matrix31 + v0.Matrix21 * v1.Matrix32 + v0.Matrix31 * v1.Matrix33;
		Matrix32 = v0.Matrix02 * v1.Matrix30 + v0.Matrix12 * v1.Matrix31 + v0.Matrix22 * v1.Matrix32 + v0.Matrix32 * v1.Matrix33;
		Matrix33 = v0.Matrix03 * v1.Matrix30 + v0.Matrix13 * v1.Matrix31 + v0.Matrix23 * v1.Matrix32 + v0.Matrix33 * v1.Matrix33;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix30 * v1.Matrix43 + v0.Matrix40 / 255.0;
		Matrix41 = v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix31 * v1.Matrix43 + v0.Matrix41 / 255.0;
		Matrix42 = v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix32 * v1.Matrix43 + v0.Matrix42 / 255.0;
		Matrix43 = v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix33 * v1.Matrix43 + v0.Matrix43 / 255.0;
	}
	public ColorMatrixD(ColorMatrixD v0, SwfRgbaTransform v1) : this(v0, ref v1) {
	}
	/// <summary>
	/// v1 is diagonal and applied first, so v0's rows are scaled by v1's scales. v1's byte
	/// translations are divided by 255 after passing through v0's weights, and v0's normalised
	/// offset is added afterwards.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v0, ref SwfRgbaTransform v1) {
		var f00 = v1.ScaleRed.Float; Matrix00 = v0.Matrix00 * f00; Matrix01 = v0.Matrix01 * f00; Matrix02 = v0.Matrix02 * f00; Matrix03 = v0.Matrix03 * f00;
		var f11 = v1.ScaleGreen.Float; Matrix10 = v0.Matrix10 * f11; Matrix11 = v0.Matrix11 * f11; Matrix12 = v0.Matrix12 * f11; Matrix13 = v0.Matrix13 * f11;
		var f22 = v1.ScaleBlue.Float; Matrix20 = v0.Matrix20 * f22; Matrix21 = v0.Matrix21 * f22; Matrix22 = v0.Matrix22 * f22; Matrix23 = v0.Matrix23 * f22;
		var f33 = v1.ScaleAlpha.Float; Matrix30 = v0.Matrix30 * f33; Matrix31 = v0.Matrix31 * f33; Matrix32 = v0.Matrix32 * f33; Matrix33 = v0.Matrix33 * f33;
		double f43 = v1.TranslateRed, f44 = v1.TranslateGreen, f45 = v1.TranslateBlue, f46 = v1.TranslateAlpha;
		Matrix40 = (v0.Matrix00 * f43 + v0.Matrix10 * f44 + v0.Matrix20 * f45 + v0.Matrix30 * f46) / 255.0 + v0.Matrix40;
		Matrix41 = (v0.Matrix01 * f43 + v0.Matrix11 * f44 + v0.Matrix21 * f45 + v0.Matrix31 * f46) / 255.0 + v0.Matrix41;
		Matrix42 = (v0.Matrix02 * f43 + v0.Matrix12 * f44 + v0.Matrix22 * f45 + v0.Matrix32 * f46) / 255.0 + v0.Matrix42;
		Matrix43 = (v0.Matrix03 * f43 + v0.Matrix13 * f44 + v0.Matrix23 * f45 + v0.Matrix33 * f46) / 255.0 + v0.Matrix43;
	}
	public ColorMatrixD(SwfRgbaTransform v0, ColorMatrixD v1) : this(ref v0, v1) {
	}
	/// <summary>
	/// v0 is diagonal and applied last, so v1's columns are scaled. v1's normalised offsets are
	/// scaled directly, and only v0's byte translation is divided by 255.
	/// </summary>
	public ColorMatrixD(ref SwfRgbaTransform v0, ColorMatrixD v1) {
		var f00 = v0.ScaleRed.Float;
		Matrix00 = f00 * v1.Matrix00; Matrix10 = f00 * v1.Matrix10;
		Matrix20 = f00 * v1.Matrix20; Matrix30 = f00 * v1.Matrix30;
		Matrix40 = f00 * v1.Matrix40 + v0.TranslateRed / 255.0;
		var f11 = v0.ScaleGreen.Float;
		Matrix01 = f11 * v1.Matrix01; Matrix11 = f11 * v1.Matrix11;
		Matrix21 = f11 * v1.Matrix21; Matrix31 = f11 * v1.Matrix31;
		Matrix41 = f11 * v1.Matrix41 + v0.TranslateGreen / 255.0;
		var f22 = v0.ScaleBlue.Float;
		Matrix02 = f22 * v1.Matrix02; Matrix12 = f22 * v1.Matrix12;
		Matrix22 = f22 * v1.Matrix22; Matrix32 = f22 * v1.Matrix32;
		Matrix42 = f22 * v1.Matrix42 + v0.TranslateBlue / 255.0;
		var f33 = v0.ScaleAlpha.Float;
		Matrix03 = f33 * v1.Matrix03; Matrix13 = f33 * v1.Matrix13;
		Matrix23 = f33 * v1.Matrix23; Matrix33 = f33 * v1.Matrix33;
		Matrix43 = f33 * v1.Matrix43 + v0.TranslateAlpha / 255.0;
	}
	public ColorMatrixD(ColorMatrixD v0, SwfRgbTransform v1) : this(v0, ref v1) {
	}
	/// <summary>
	/// As the Rgba case above, but v0's alpha row is copied unscaled and the offset sums have no
	/// alpha term, since the three-channel transform leaves alpha alone.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v0, ref SwfRgbTransform v1) {
		var f00 = v1.ScaleRed.Float; Matrix00 = v0.Matrix00 * f00; Matrix01 = v0.Matrix01 * f00; Matrix02 = v0.Matrix02 * f00; Matrix03 = v0.Matrix03 * f00;
		var f11 = v1.ScaleGreen.Float; Matrix10 = v0.Matrix10 * f11; Matrix11 = v0.Matrix11 * f11; Matrix12 = v0.Matrix12 * f11; Matrix13 = v0.Matrix13 * f11;
		var f22 = v1.ScaleBlue.Float; Matrix20 = v0.Matrix20 * f22; Matrix21 = v0.Matrix21 * f22; Matrix22 = v0.Matrix22 * f22; Matrix23 = v0.Matrix23 * f22;
		Matrix30 = v0.Matrix30; Matrix31 = v0.Matrix31; Matrix32 = v0.Matrix32; Matrix33 = v0.Matrix33;
		double f43 = v1.TranslateRed, f44 = v1.TranslateGreen, f45 = v1.TranslateBlue;
		Matrix40 = (v0.Matrix00 * f43 + v0.Matrix10 * f44 + v0.Matrix20 * f45) / 255.0 + v0.Matrix40;
		Matrix41 = (v0.Matrix01 * f43 + v0.Matrix11 * f44 + v0.Matrix21 * f45) / 255.0 + v0.Matrix41;
		Matrix42 = (v0.Matrix02 * f43 + v0.Matrix12 * f44 + v0.Matrix22 * f45) / 255.0 + v0.Matrix42;
		Matrix43 = (v0.Matrix03 * f43 + v0.Matrix13 * f44 + v0.Matrix23 * f45) / 255.0 + v0.Matrix43;
	}
	public ColorMatrixD(SwfRgbTransform v0, ColorMatrixD v1) : this(ref v0, v1) {
	}
	/// <summary>
	/// v1's alpha column, including its offset, is copied unchanged; that offset is already
	/// normalised, so unlike the SwfColorMatrix form nothing is divided.
	/// </summary>
	public ColorMatrixD(ref SwfRgbTransform v0, ColorMatrixD v1) {
		var f00 = v0.ScaleRed.Float;
		Matrix00 = f00 * v1.Matrix00; Matrix10 = f00 * v1.Matrix10;
		Matrix20 = f00 * v1.Matrix20; Matrix30 = f00 * v1.Matrix30;
		Matrix40 = f00 * v1.Matrix40 + v0.TranslateRed / 255.0;
		var f11 = v0.ScaleGreen.Float;
		Matrix01 = f11 * v1.Matrix01; Matrix11 = f11 * v1.Matrix11;
		Matrix21 = f11 * v1.Matrix21; Matrix31 = f11 * v1.Matrix31;
		Matrix41 = f11 * v1.Matrix41 + v0.TranslateGreen / 255.0;
		var f22 = v0.ScaleBlue.Float;
		Matrix02 = f22 * v1.Matrix02; Matrix12 = f22 * v1.Matrix12;
		Matrix22 = f22 * v1.Matrix22; Matrix32 = f22 * v1.Matrix32;
		Matrix42 = f22 * v1.Matrix42 + v0.TranslateBlue / 255.0;
		Matrix03 = v1.Matrix03; Matrix13 = v1.Matrix13;
		Matrix23 = v1.Matrix23; Matrix33 = v1.Matrix33;
		Matrix43 = v1.Matrix43;
	}
	public ColorMatrixD(SwfColorMatrix v0, RgbaTransformD v1) : this(ref v0, v1) {
	}
	/// <summary>
	/// RgbaTransformD is diagonal, with scales in Matrix00, Matrix11, Matrix22 and Matrix33 and
	/// normalised offsets in Matrix40 to Matrix43. Its offsets therefore pass through v0's weights
	/// undivided, and only v0's byte offsets are divided by 255.
	/// </summary>
	public ColorMatrixD(ref SwfColorMatrix v0, RgbaTransformD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix01 = v0.Matrix01 * v1.Matrix00; Matrix02 = v0.Matrix02 * v1.Matrix00; Matrix03 = v0.Matrix03 * v1.Matrix00;
		Matrix10 = v0.Matrix10 * v1.Matrix11; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix12 = v0.Matrix12 * v1.Matrix11; Matrix13 = v0.Matrix13 * v1.Matrix11;
		Matrix20 = v0.Matrix20 * v1.Matrix22; Matrix21 = v0.Matrix21 * v1.Matrix22; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix23 = v0.Matrix23 * v1.Matrix22;
		Matrix30 = v0.Matrix30 * v1.Matrix33; Matrix31 = v0.Matrix31 * v1.Matrix33; Matrix32 = v0.Matrix32 * v1.Matrix33; Matrix33 = v0.Matrix33 * v1.Matrix33;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix30 * v1.Matrix43 + v0.Matrix40 / 255.0;
		Matrix41 = v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix31 * v1.Matrix43 + v0.Matrix41 / 255.0;
		Matrix42 = v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix32 * v1.Matrix43 + v0.Matrix42 / 255.0;
		Matrix43 = v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix33 * v1.Matrix43 + v0.Matrix43 / 255.0;
	}
	public ColorMatrixD(RgbaTransformD v0, SwfColorMatrix v1) : this(v0, ref v1) {
	}
	/// <summary>
	/// v0 is diagonal and applied last: v1's columns are scaled by v0's diagonal. v1's byte offset
	/// is scaled and divided by 255, then v0's normalised offset is added.
	/// </summary>
	public ColorMatrixD(RgbaTransformD v0, ref SwfColorMatrix v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix10 = v0.Matrix00 * v1.Matrix10; Matrix20 = v0.Matrix00 * v1.Matrix20; Matrix30 = v0.Matrix00 * v1.Matrix30;
		Matrix40 = v0.Matrix00 * v1.Matrix40 / 255.0 + v0.Matrix40;
		Matrix01 = v0.Matrix11 * v1.Matrix01; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix21 = v0.Matrix11 * v1.Matrix21; Matrix31 = v0.Matrix11 * v1.Matrix31;
		Matrix41 = v0.Matrix11 * v1.Matrix41 / 255.0 + v0.Matrix41;
		Matrix02 = v0.Matrix22 * v1.Matrix02; Matrix12 = v0.Matrix22 * v1.Matrix12; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix32 = v0.Matrix22 * v1.Matrix32;
		Matrix42 = v0.Matrix22 * v1.Matrix42 / 255.0 + v0.Matrix42;
		Matrix03 = v0.Matrix33 * v1.Matrix03; Matrix13 = v0.Matrix33 * v1.Matrix13; Matrix23 = v0.Matrix33 * v1.Matrix23; Matrix33 = v0.Matrix33 * v1.Matrix33;
		Matrix43 = v0.Matrix33 * v1.Matrix43 / 255.0 + v0.Matrix43;
	}
	public ColorMatrixD(SwfColorMatrix v0, RgbTransformD v1) : this(ref v0, v1) {
	}
	/// <summary>
	/// Like the RgbaTransformD form, but v0's alpha row is copied unscaled and no alpha offset from
	/// v1 enters the sums.
	/// </summary>
	public ColorMatrixD(ref SwfColorMatrix v0, RgbTransformD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix01 = v0.Matrix01 * v1.Matrix00; Matrix02 = v0.Matrix02 * v1.Matrix00; Matrix03 = v0.Matrix03 * v1.Matrix00;
		Matrix10 = v0.Matrix10 * v1.Matrix11; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix12 = v0.Matrix12 * v1.Matrix11; Matrix13 = v0.Matrix13 * v1.Matrix11;
		Matrix20 = v0.Matrix20 * v1.Matrix22; Matrix21 = v0.Matrix21 * v1.Matrix22; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix23 = v0.Matrix23 * v1.Matrix22;
		Matrix30 = v0.Matrix30; Matrix31 = v0.Matrix31; Matrix32 = v0.Matrix32; Matrix33 = v0.Matrix33;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix40 / 255.0;
		Matrix41 = v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix41 / 255.0;
		Matrix42 = v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix42 / 255.0;
		Matrix43 = v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix43 / 255.0;
	}
	public ColorMatrixD(RgbTransformD v0, SwfColorMatrix v1) : this(v0, ref v1) {
	}
	/// <summary>
	/// v1's alpha column is copied because v0 leaves alpha alone; its byte offset Matrix43 is only
	/// divided by 255.
	/// </summary>
	public ColorMatrixD(RgbTransformD v0, ref SwfColorMatrix v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix10 = v0.Matrix00 * v1.Matrix10;
		Matrix20 = v0.Matrix00 * v1.Matrix20; Matrix30 = v0.Matrix00 * v1.Matrix30;
		Matrix40 = v0.Matrix00 * v1.Matrix40 / 255.0 + v0.Matrix40;
		Matrix01 = v0.Matrix11 * v1.Matrix01; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix21 = v0.Matrix11 * v1.Matrix21; Matrix31 = v0.Matrix11 * v1.Matrix31;
		Matrix41 = v0.Matrix11 * v1.Matrix41 / 255.0 + v0.Matrix41;
		Matrix02 = v0.Matrix22 * v1.Matrix02; Matrix12 = v0.Matrix22 * v1.Matrix12;
		Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix32 = v0.Matrix22 * v1.Matrix32;
		Matrix42 = v0.Matrix22 * v1.Matrix42 / 255.0 + v0.Matrix42;
		Matrix03 = v1.Matrix03; Matrix13 = v1.Matrix13;
		Matrix23 = v1.Matrix23; Matrix33 = v1.Matrix33;
		Matrix43 = v1.Matrix43 / 255.0;
	}
	/// <summary>
	/// Both operands hold normalised offsets, so this is the plain product of the two grids with no
	/// division; v1 is applied first. With v0 the identity, the result equals v1 field for field.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v0, ColorMatrixD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00 + v0.Matrix10 * v1.Matrix01 + v0.Matrix20 * v1.Matrix02 + v0.Matrix30 * v1.Matrix03;
		Matrix01 = v0.Matrix01 * v1.Matrix00 + v0.Matrix11 * v1.Matrix01 + v0.Matrix21 * v1.Matrix02 + v0.Matrix31 * v1.Matrix03;
		Matrix02 = v0.Matrix02 * v1.Matrix00 + v0.Matrix12 * v1.Matrix01 + v0.Matrix22 * v1.Matrix02 + v0.Matrix32 * v1.Matrix03;
		Matrix03 = v0.Matrix03 * v1.Matrix00 + v0.Matrix13 * v1.Matrix01 + v0.Matrix23 * v1.Matrix02 + v0.Matrix33 * v1.Matrix03;
		Matrix10 = v0.Matrix00 * v1.Matrix10 + v0.Matrix10 * v1.Matrix11 + v0.Matrix20 * v1.Matrix12 + v0.Matrix30 * v1.Matrix13;
		Matrix11 = v0.Matrix01 * v1.Matrix10 + v0.Matrix11 * v1.Matrix11 + v0.Matrix21 * v1.Matrix12 + v0.Matrix31 * v1.Matrix13;
		Matrix12 = v0.Matrix02 * v1.Matrix10 + v0.Matrix12 * v1.Matrix11 + v0.Matrix22 * v1.Matrix12 + v0.Matrix32 * v1.Matrix13;
		Matrix13 = v0.Matrix03 * v1.Matrix10 + v0.Matrix13 * v1.Matrix11 + v0.Matrix23 * v1.Matrix12 + v0.Matrix33 * v1.Matrix13;
		Matrix20 = v0.Matrix00 * v1.Matrix20 + v0.Matrix10 * v1.Matrix21 + v0.Matrix20 * v1.Matrix22 + v0.Matrix30 * v1.Matrix23;
		Matrix21 = v0.Matrix01 * v1.Matrix20 + v0.Matrix11 * v1.Matrix21 + v0.Matrix21 * v1.Matrix22 + v0.Matrix31 * v1.Matrix23;
		Matrix22 = v0.Matrix02 * v1.Matrix20 + v0.Matrix12 * v1.Matrix21 + v0.Matrix22 * v1.Matrix22 + v0.Matrix32 * v1.Matrix23;
		Matrix23 = v0.Matrix03 * v1.Matrix20 + v0.Matrix13 * v1.Matrix21 + v0.Matrix23 * v1.Matrix22 + v0.Matrix33 * v1.Matrix23;
		Matrix30 = v0.Matrix00 * v1.Matrix30 + v0.Matrix10 * v1.Matrix31 + v0.Matrix20 * v1.Matrix32 + v0.Matrix30 * v1.Matrix33;
		Matrix31 = v0.Matrix01 * v1.Matrix30 + v0.Matrix11 * v1.Matrix31 + v0.Matrix21 * v1.Matrix32 + v0.Matrix31 * v1.Matrix33;
		Matrix32 = v0.Matrix02 * v1.Matrix30 + v0.Matrix12 * v1.Matrix31 + v0.Matrix22 * v1.Matrix32 + v0.Matrix32 * v1.Matrix33;
		Matrix33 = v0.Matrix03 * v1.Matrix30 + v0.Matrix13 * v1.Matrix31 + v0.Matrix23 * v1.Matrix32 + v0.Matrix33 * v1.Matrix33;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix30 * v1.Matrix43 + v0.Matrix40;
		Matrix41 = v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix31 * v1.Matrix43 + v0.Matrix41;
		Matrix42 = v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix32 * v1.Matrix43 + v0.Matrix42;
		Matrix43 = v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix33 * v1.Matrix43 + v0.Matrix43;
	}
	/// <summary>
	/// v1 is diagonal and applied first: v0's rows are scaled by v1's diagonal, and v1's offsets
	/// pass through v0's weights before v0's offset is added.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v0, RgbaTransformD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix01 = v0.Matrix01 * v1.Matrix00; Matrix02 = v0.Matrix02 * v1.Matrix00; Matrix03 = v0.Matrix03 * v1.Matrix00;
		Matrix10 = v0.Matrix10 * v1.Matrix11; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix12 = v0.Matrix12 * v1.Matrix11; Matrix13 = v0.Matrix13 * v1.Matrix11;
		Matrix20 = v0.Matrix20 * v1.Matrix22; Matrix21 = v0.Matrix21 * v1.Matrix22; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix23 = v0.Matrix23 * v1.Matrix22;
		Matrix30 = v0.Matrix30 * v1.Matrix33; Matrix31 = v0.Matrix31 * v1.Matrix33; Matrix32 = v0.Matrix32 * v1.Matrix33; Matrix33 = v0.Matrix33 * v1.Matrix33;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix30 * v1.Matrix43 + v0.Matrix40;
		Matrix41 = v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix31 * v1.Matrix43 + v0.Matrix41;
		Matrix42 = v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix32 * v1.Matrix43 + v0.Matrix42;
		Matrix43 = v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix33 * v1.Matrix43 + v0.Matrix43;
	}
	/// <summary>
	/// v0 is diagonal and applied last: v1's columns and offsets are scaled by v0's diagonal, then
	/// v0's offsets are added.
	/// </summary>
	public ColorMatrixD(RgbaTransformD v0, ColorMatrixD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix10 = v0.Matrix00 * v1.Matrix10; Matrix20 = v0.Matrix00 * v1.Matrix20; Matrix30 = v0.Matrix00 * v1.Matrix30;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix40;
		Matrix01 = v0.Matrix11 * v1.Matrix01; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix21 = v0.Matrix11 * v1.Matrix21; Matrix31 = v0.Matrix11 * v1.Matrix31;
		Matrix41 = v0.Matrix11 * v1.Matrix41 + v0.Matrix41;
		Matrix02 = v0.Matrix22 * v1.Matrix02; Matrix12 = v0.Matrix22 * v1.Matrix12; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix32 = v0.Matrix22 * v1.Matrix32;
		Matrix42 = v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
		Matrix03 = v0.Matrix33 * v1.Matrix03; Matrix13 = v0.Matrix33 * v1.Matrix13; Matrix23 = v0.Matrix33 * v1.Matrix23; Matrix33 = v0.Matrix33 * v1.Matrix33;
		Matrix43 = v0.Matrix33 * v1.Matrix43 + v0.Matrix43;
	}
	/// <summary>
	/// As the RgbaTransformD form, but v0's alpha row is copied unscaled and the offset sums have
	/// no alpha term.
	/// </summary>
	public ColorMatrixD(ColorMatrixD v0, RgbTransformD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix01 = v0.Matrix01 * v1.Matrix00; Matrix02 = v0.Matrix02 * v1.Matrix00; Matrix03 = v0.Matrix03 * v1.Matrix00;
		Matrix10 = v0.Matrix10 * v1.Matrix11; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix12 = v0.Matrix12 * v1.Matrix11; Matrix13 = v0.Matrix13 * v1.Matrix11;
		Matrix20 = v0.Matrix20 * v1.Matrix22; Matrix21 = v0.Matrix21 * v1.Matrix22; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix23 = v0.Matrix23 * v1.Matrix22;
		Matrix30 = v0.Matrix30; Matrix31 = v0.Matrix31; Matrix32 = v0.Matrix32; Matrix33 = v0.Matrix33;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix10 * v1.Matrix41 + v0.Matrix20 * v1.Matrix42 + v0.Matrix40;
		Matrix41 = v0.Matrix01 * v1.Matrix40 + v0.Matrix11 * v1.Matrix41 + v0.Matrix21 * v1.Matrix42 + v0.Matrix41;
		Matrix42 = v0.Matrix02 * v1.Matrix40 + v0.Matrix12 * v1.Matrix41 + v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
		Matrix43 = v0.Matrix03 * v1.Matrix40 + v0.Matrix13 * v1.Matrix41 + v0.Matrix23 * v1.Matrix42 + v0.Matrix43;
	}
	/// <summary>
	/// As the RgbaTransformD form, but v1's alpha column and its alpha offset are copied unchanged.
	/// </summary>
	public ColorMatrixD(RgbTransformD v0, ColorMatrixD v1) {
		Matrix00 = v0.Matrix00 * v1.Matrix00; Matrix10 = v0.Matrix00 * v1.Matrix10; Matrix20 = v0.Matrix00 * v1.Matrix20; Matrix30 = v0.Matrix00 * v1.Matrix30;
		Matrix40 = v0.Matrix00 * v1.Matrix40 + v0.Matrix40;
		Matrix01 = v0.Matrix11 * v1.Matrix01; Matrix11 = v0.Matrix11 * v1.Matrix11; Matrix21 = v0.Matrix11 * v1.Matrix21; Matrix31 = v0.Matrix11 * v1.Matrix31;
		Matrix41 = v0.Matrix11 * v1.Matrix41 + v0.Matrix41;
		Matrix02 = v0.Matrix22 * v1.Matrix02; Matrix12 = v0.Matrix22 * v1.Matrix12; Matrix22 = v0.Matrix22 * v1.Matrix22; Matrix32 = v0.Matrix22 * v1.Matrix32;
		Matrix42 = v0.Matrix22 * v1.Matrix42 + v0.Matrix42;
		Matrix03 = v1.Matrix03; Matrix13 = v1.Matrix13; Matrix23 = v1.Matrix23; Matrix33 = v1.Matrix33;
		Matrix43 = v1.Matrix43;
	}

	/// <summary>
	/// The ISwfColorTransform constructor switches on this tag and casts to ColorMatrixD when it
	/// reads MatrixD.
	/// </summary>
	public override SwfColorTransformType TransformType => SwfColorTransformType.MatrixD;
	/// <summary>
	/// Returns this instance itself, not a copy; callers that change the result change this matrix.
	/// </summary>
	public override AlphaColorTransformD ToAlphaColorTransformD() => this;

	/// <summary>
	/// Makes output alpha depend only on input alpha, scaled by v: colour weights on alpha and the
	/// alpha offset are cleared. The red, green and blue columns are left as they are.
	/// </summary>
	public override void SetAlpha(double v) {
		Matrix03 = 0.0; Matrix13 = 0.0; Matrix23 = 0.0; Matrix33 = v; Matrix43 = 0.0;
	}
	/// <summary>
	/// Hands out every field in the same row-column layout, offsets still in normalised units.
	/// </summary>
	public override void GetColorMatrix(out double m00,out double m01,out double m02,out double m03,
		out double m10,out double m11,out double m12,out double m13,
		out double m20,out double m21,out double m22,out double m23,
		out double m30,out double m31,out double m32,out double m33,
		out double m40,out double m41,out double m42,out double m43
	) {
		m00 = Matrix00; m01 = Matrix01; m02 = Matrix02; m03 = Matrix03;
		m10 = Matrix10; m11 = Matrix11; m12 = Matrix12; m13 = Matrix13;
		m20 = Matrix20; m21 = Matrix21; m22 = Matrix22; m23 = Matrix23;
		m30 = Matrix30; m31 = Matrix31; m32 = Matrix32; m33 = Matrix33;
		m40 = Matrix40; m41 = Matrix41; m42 = Matrix42; m43 = Matrix43;
	}
	/// <summary>
	/// Each output channel sums its column's weights times the input channels plus the offset times
	/// 255. For example, with Matrix00 = 1 and Matrix40 = 0.2, a red input of 100 gives 100 + 51 =
	/// 151 before StaticMath.ClampToByte. The sums are passed in alpha, red, green, blue order, so
	/// the alpha column comes first.
	/// </summary>
	public override Argb Transform(Argb v) {
		return Argb.FromArgb(
			StaticMath.ClampToByte(Matrix03 * v.R + Matrix13 * v.G + Matrix23 * v.B + Matrix33 * v.A + Matrix43 * 255.0),
			StaticMath.ClampToByte(Matrix00 * v.R + Matrix10 * v.G + Matrix20 * v.B + Matrix30 * v.A + Matrix40 * 255.0),
			StaticMath.ClampToByte(Matrix01 * v.R + Matrix11 * v.G + Matrix21 * v.B + Matrix31 * v.A + Matrix41 * 255.0),
			StaticMath.ClampToByte(Matrix02 * v.R + Matrix12 * v.G + Matrix22 * v.B + Matrix32 * v.A + Matrix42 * 255.0)
		);
	}
	/// <summary>
	/// Requires the four offsets to be zero and the four diagonal weights to be one under the
	/// StaticMath helpers. Every off-diagonal weight must also pass DoubleIsZeroRelativeToOne. Any
	/// single field outside its tolerance makes the whole result false.
	/// </summary>
	public override bool IsIdentity {
		get => StaticMath.DoubleIsZero(Matrix40) && StaticMath.DoubleIsZero(Matrix41) && StaticMath.DoubleIsZero(Matrix42) && StaticMath.DoubleIsZero(Matrix43)
			&& StaticMath.DoubleIsOne(Matrix00) && StaticMath.DoubleIsOne(Matrix11) && StaticMath.DoubleIsOne(Matrix22) && StaticMath.DoubleIsOne(Matrix33)
			&& StaticMath.DoubleIsZeroRelativeToOne(Matrix01) && StaticMath.DoubleIsZeroRelativeToOne(Matrix02) && StaticMath.DoubleIsZeroRelativeToOne(Matrix03)
			&& StaticMath.DoubleIsZeroRelativeToOne(Matrix10) && StaticMath.DoubleIsZeroRelativeToOne(Matrix12) && StaticMath.DoubleIsZeroRelativeToOne(Matrix13)
			&& StaticMath.DoubleIsZeroRelativeToOne(Matrix20) && StaticMath.DoubleIsZeroRelativeToOne(Matrix21) && StaticMath.DoubleIsZeroRelativeToOne(Matrix23)
			&& StaticMath.DoubleIsZeroRelativeToOne(Matrix30) && StaticMath.DoubleIsZeroRelativeToOne(Matrix31) && StaticMath.DoubleIsZeroRelativeToOne(Matrix32);
	}
	/// <summary>
	/// Works on a worst case for input alpha 1: it starts from the alpha output with no colour
	/// contribution, then subtracts each negative colour weight as if that colour were at its full
	/// value.
	/// </summary>
	public override bool IsOpaque {
		get {
			// Weight plus offset is the alpha output for input alpha 1 with all colours at zero.
			// If that is already below the threshold, the result is false at once, since the steps
			// below can only lower it.
			var a=(Matrix33+Matrix43);
			if(a<.9999999999999998) return(false);
			// Only negative colour-to-alpha weights are added, since a positive one could only
			// raise alpha. For example, Matrix33 = 1, Matrix43 = 0.2 and Matrix03 = -0.3 give 1.2
			// and then 0.9, so the result is false.
			if(Matrix03<0.0) a+=Matrix03;
			if(Matrix13<0.0) a+=Matrix13;
			if(Matrix23<0.0) a+=Matrix23;
			// The literal lies about 2e-16 below 1.0, so a sum that lands just under 1.0 through
			// rounding still counts as opaque.
			return(a>=.9999999999999998);
		}
	}
	/// <summary>
	/// True when the red, green and blue outputs take nothing from input alpha, judged with
	/// StaticMath.DoubleIsZero on alpha's weights in columns 0 to 2.
	/// </summary>
	public override bool ColorIsIndependent => StaticMath.DoubleIsZero(Matrix30) && StaticMath.DoubleIsZero(Matrix31) && StaticMath.DoubleIsZero(Matrix32);
	/// <summary>
	/// True when the alpha output takes nothing from the red, green or blue inputs, judged on the
	/// colour rows of column 3.
	/// </summary>
	public override bool AlphaIsIndependent => StaticMath.DoubleIsZero(Matrix03) && StaticMath.DoubleIsZero(Matrix13) && StaticMath.DoubleIsZero(Matrix23);
	/// <summary>
	/// Estimates a single alpha factor in [0, 1]. It starts from weight plus offset and adds a
	/// third of each negative colour-to-alpha weight; positive ones are ignored. For example,
	/// Matrix33 = 0.8, Matrix43 = 0 and Matrix03 = -0.3 give 0.8 - 0.1 = 0.7, and a sum of 1.5
	/// returns 1.0.
	/// </summary>
	public override double Alpha {
		get {
			var m=(Matrix33+Matrix43);
			if(Matrix03<0.0) m+=Matrix03/3.0;
			if(Matrix13<0.0) m+=Matrix13/3.0;
			if(Matrix23<0.0) m+=Matrix23/3.0;
			return(m>=1.0?1.0:(m<=0.0?0.0:m));
		}
	}
	/// <summary>
	/// Uses the copy constructor, so the clone shares no state with this instance.
	/// </summary>
	public override ColorTransformD Clone() => new ColorMatrixD(this);
	/// <summary>
	/// Compares field by field in row order, 00 to 43, and returns the first non-zero
	/// StaticMath.CompareClose result. It returns 0 only when every one of the twenty pairs
	/// compares as 0; the sign follows StaticMath.CompareClose.
	/// </summary>
	public static int CompareClose(ColorMatrixD v0, ColorMatrixD v1) {
		var n=StaticMath.CompareClose(v0.Matrix00,v1.Matrix00); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix01,v1.Matrix01); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix02,v1.Matrix02); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix03,v1.Matrix03); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix10,v1.Matrix10); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix11,v1.Matrix11); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix12,v1.Matrix12); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix13,v1.Matrix13); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix20,v1.Matrix20); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix21,v1.Matrix21); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix22,v1.Matrix22); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix23,v1.Matrix23); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix30,v1.Matrix30); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix31,v1.Matrix31); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix32,v1.Matrix32); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix33,v1.Matrix33); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix40,v1.Matrix40); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix41,v1.Matrix41); if(n!=0) return(n);
		n=StaticMath.CompareClose(v0.Matrix42,v1.Matrix42); if(n!=0) return(n);
		return(StaticMath.CompareClose(v0.Matrix43,v1.Matrix43));
	}
}
