/*
 * Holds the matrix, flag byte and colour stops of a static gradient fill and exposes them through
 * ISwfGradientFillStyle. Concrete subclasses choose the gradient type.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
    internal abstract class SwfGradientFillStyle : SwfFillStyle, ISwfGradientFillStyle, ISwfFillStyle, ISwfMorphFillStyle
    {
        public ISwfMatrix Matrix;
        public SwfGradientFlags GradientFlags;
        public SwfGradientRecord[] Records;

        protected SwfGradientFillStyle()
        {
        }

        ISwfMatrix ISwfGradientFillStyle.Matrix { get { return Matrix; } }
        SwfGradientFlags ISwfGradientFillStyle.GradientFlags { get { return GradientFlags; } }
        /// <summary>
        /// The array itself is returned as the list, so element writes through it change Records,
        /// and Add or Remove throws.
        /// </summary>
        IList<SwfGradientRecord> ISwfGradientFillStyle.Records { get { return Records; } }
    }
}
