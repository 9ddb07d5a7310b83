using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents a SWF color transformation matrix.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct SwfColorMatrix
        : ISwfColorTransform {

        /// <summary>Specifies the upper left corner value.</summary>
        public float Matrix00;

        /// <summary>Specifies the upper row value.</summary>
        public float Matrix01;

        /// <summary>Specifies the upper row value.</summary>
        public float Matrix02;

        /// <summary>Specifies the upper row value.</summary>
        public float Matrix03;

        /// <summary>Specifies the left side value.</summary>
        public float Matrix10;

        /// <summary>
        /// The first index picks the source channel in the order R, G, B, A, then a constant term;
        /// the second index picks the output channel in the order R, G, B, A. Matrix11 is green to
        /// green.
        /// </summary>
        public float Matrix11;

        public float Matrix12;

        public float Matrix13;

        public float Matrix20;

        public float Matrix21;

        public float Matrix22;

        public float Matrix23;

        public float Matrix30;

        public float Matrix31;

        public float Matrix32;

        public float Matrix33;

        /// <summary>
        /// Row 4 holds the constant offsets, in 0 to 255 units, for each output channel.
        /// </summary>
        public float Matrix40;

        public float Matrix41;

        public float Matrix42;

        public float Matrix43;


        /// <summary>
        /// Retrieves the type of this transform, which is always a matrix.
        /// </summary>
        public SwfColorTransformType TransformType {
            get {
                return SwfColorTransformType.Matrix;
            }
        }

        /// <summary>
        /// Converts this transform to an alpha color transform.
        /// </summary>
        /// <returns>The converted value.</returns>
        public AlphaColorTransformD ToAlphaColorTransformD() {
            return new ColorMatrixD(ref this);
        }

        /// <summary>
        /// Retrieves the raw color matrix values.
        /// </summary>
        /// <param name="matrix00">Value at matrix 0,0.</param>
        /// <param name="matrix01"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix01" /> value.</param>
        /// <param name="matrix02"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix02" /> value.</param>
        /// <param name="matrix03"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix03" /> value.</param>
        /// <param name="matrix10"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix10" /> value.</param>
        /// <param name="matrix11"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix11" /> value.</param>
        /// <param name="matrix12"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix12" /> value.</param>
        /// <param name="matrix13"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix13" /> value.</param>
        /// <param name="matrix20"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix20" /> value.</param>
        /// <param name="matrix21"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix21" /> value.</param>
        /// <param name="matrix22"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix22" /> value.</param>
        /// <param name="matrix23"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix23" /> value.</param>
        /// <param name="matrix30"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix30" /> value.</param>
        /// <param name="matrix31"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix31" /> value.</param>
        /// <param name="matrix32"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix32" /> value.</param>
        /// <param name="matrix33"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix33" /> value.</param>
        /// <param name="matrix40"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix40" /> value.</param>
        /// <param name="matrix41"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix41" /> value.</param>
        /// <param name="matrix42"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix42" /> value.</param>
        /// <param name="matrix43"><see cref="F:WebAlvetor.FlashEngine.SwfColorMatrix.Matrix43" /> value.</param>
        void ISwfColorTransform.GetColorMatrix(out double matrix00, out double matrix01,
            out double matrix02, out double matrix03, out double matrix10, out double matrix11,
            out double matrix12, out double matrix13, out double matrix20, out double matrix21,
            out double matrix22, out double matrix23, out double matrix30, out double matrix31,
            out double matrix32, out double matrix33, out double matrix40, out double matrix41,
            out double matrix42, out double matrix43) {
            matrix00 = this.Matrix00;
            matrix01 = this.Matrix01;
            matrix02 = this.Matrix02;
            matrix03 = this.Matrix03;
            matrix10 = this.Matrix10;
            matrix11 = this.Matrix11;
            matrix12 = this.Matrix12;
            matrix13 = this.Matrix13;
            matrix20 = this.Matrix20;
            matrix21 = this.Matrix21;
            matrix22 = this.Matrix22;
            matrix23 = this.Matrix23;
            matrix30 = this.Matrix30;
            matrix31 = this.Matrix31;
            matrix32 = this.Matrix32;
            matrix33 = this.Matrix33;
            // The offsets are divided by 255 so that the matrix returned here works on a 0 to 1
            // scale; for example an offset of 51 becomes 0.2.
            matrix40 = (double)this.Matrix40 / 255;
            matrix41 = (double)this.Matrix41 / 255;
            matrix42 = (double)this.Matrix42 / 255;
            matrix43 = (double)this.Matrix43 / 255;
        }

        /// <summary>
        /// Transforms a previously premultiplied value to a new premultiplied value.
        /// </summary>
        /// <param name="v">The argb color.</param>
        /// <returns>The transformed color.</returns>
        public Argb Transform(Argb v) {
            // FromArgb takes alpha first, so the column 3 terms are computed first; each channel
            // is clamped to 0 to 255.
            return Argb.FromArgb(
                StaticMath.ClampToByte(Matrix03 * v.R + Matrix13 * v.G + Matrix23 * v.B + Matrix33 * v.A + Matrix43),
                StaticMath.ClampToByte(Matrix00 * v.R + Matrix10 * v.G + Matrix20 * v.B + Matrix30 * v.A + Matrix40),
                StaticMath.ClampToByte(Matrix01 * v.R + Matrix11 * v.G + Matrix21 * v.B + Matrix31 * v.A + Matrix41),
                StaticMath.ClampToByte(Matrix02 * v.R + Matrix12 * v.G + Matrix22 * v.B + Matrix32 * v.A + Matrix42)
            );
        }

        /// <summary>
        /// Determines if this transformation is "identity".
        /// </summary>
        public bool IsIdentity {
            get {
                // The diagonal terms must be one and every other term must be zero, allowing a
                // small tolerance.
                return StaticMath.DoubleIsZero(Matrix40) && StaticMath.DoubleIsZero(Matrix41) && StaticMath.DoubleIsZero(Matrix42) && StaticMath.DoubleIsZero(Matrix43) &&
                    StaticMath.DoubleIsOne(Matrix00) && StaticMath.DoubleIsOne(Matrix11) && StaticMath.DoubleIsOne(Matrix22) && StaticMath.DoubleIsOne(Matrix33) &&
                    StaticMath.DoubleIsZeroRelativeToOne(Matrix01) && StaticMath.DoubleIsZeroRelativeToOne(Matrix02) && StaticMath.DoubleIsZeroRelativeToOne(Matrix03) &&
                    StaticMath.DoubleIsZeroRelativeToOne(Matrix10) && StaticMath.DoubleIsZeroRelativeToOne(Matrix12) && StaticMath.DoubleIsZeroRelativeToOne(Matrix13) &&
                    StaticMath.DoubleIsZeroRelativeToOne(Matrix20) && StaticMath.DoubleIsZeroRelativeToOne(Matrix21) && StaticMath.DoubleIsZeroRelativeToOne(Matrix23) &&
                    StaticMath.DoubleIsZeroRelativeToOne(Matrix30) && StaticMath.DoubleIsZeroRelativeToOne(Matrix31) && StaticMath.DoubleIsZeroRelativeToOne(Matrix32);
            }
        }

        /// <summary>
        /// Determines if this transformation converts all colors to 0 or 255 (this can only
        /// be true if all alpha values are 0 or 255 after mapping, so the alpha is not checked).
        /// </summary>
        public bool IsOpaque {
            get {
                // This is the lowest possible alpha factor. It starts from the alpha scale plus
                // the normalised offset; for example Matrix33 of 1 with Matrix43 of 0 gives 1.
                double aValMin = this.Matrix33 + this.Matrix43 / 255d;
                // The threshold sits just below 1.0 so that rounding error in a sum that should
                // equal 1 still counts as opaque.
                if (aValMin < 0.9999999999999998d) {
                    return false;
                }

                if (this.Matrix03 < 0.0f) {
                    // Only negative colour-to-alpha terms can lower the result, so positive terms
                    // are skipped when working out this worst case.
                    aValMin += this.Matrix03; // if this is negative, alpha will return at least 255 if the original is 255, or as low as 0 if the original is 0.  Otherwise it can return 128 from the midpoint
                }
                if (this.Matrix13 < 0.0f) {
                    aValMin += this.Matrix13;
                }
                if (this.Matrix23 < 0.0f) {
                    aValMin += this.Matrix23;
                }
                return aValMin >= 0.9999999999999998d;
            }
        }

        /// <summary>
        /// Determines if the color conversion is independent of the alpha value (it is considered
        /// independent if the cross-multiplication terms are all zero).
        /// </summary>
        public bool ColorIsIndependent {
            get {
                return StaticMath.DoubleIsZero(Matrix30) && StaticMath.DoubleIsZero(Matrix31) && StaticMath.DoubleIsZero(Matrix32);
            }
        }

        /// <summary>
        /// Determines if the alpha conversion is independent of the argb color values (it is considered
        /// independent if there are no colors feeding into the alpha result).
        /// </summary>
        public bool AlphaIsIndependent {
            get {
                return StaticMath.DoubleIsZero(Matrix03) && StaticMath.DoubleIsZero(Matrix13) && StaticMath.DoubleIsZero(Matrix23);
            }
        }

        /// <summary>
        /// Determines the multiplication factor in converting the colors of the transformed image to the original.  This is
        /// sometimes referred to a "alpha multiplier" though the color can be used for other factors and
        /// does not always reflect the alpha multiplier implied by a filter.  This does not consider
        /// any additive transformations of the alpha.
        /// </summary>
        public double Alpha {
            get {
                double aval = this.Matrix33 + this.Matrix43 / 255.0d;
                if (this.Matrix03 < 0.0f) {
                    // Each negative term counts for only a third of its value, an average over the
                    // three colour channels, unlike the full amount that IsOpaque subtracts.
                    aval += this.Matrix03 / 3; // can be [0, 1]: if this is negative, alpha will return at least 255 if the original is 255, or as low as 0 if the original is 0
                }
                if (this.Matrix13 < 0.0f) {
                    aval += this.Matrix13 / 3;
                }
                if (this.Matrix23 < 0.0f) {
                    aval += this.Matrix23 / 3;
                }
                // The result is clamped to the range 0 to 1.
                return aval >= 1.0d ? 1.0d : (aval <= 0.0d ? 0.0d : aval);
            }
        }
    }
}
