/*
 * A base line style with a fixed width that also acts as its own morph line style.
 */
using System;

namespace WebAlvetor.FlashEngine
{
    internal abstract class SwfLineStyle : ISwfLineStyle, ISwfMorphLineStyle
    {
        public UInt16 Width;

        protected SwfLineStyle()
        {
        }

        /// <summary>
        /// The width is stored as an unsigned 16-bit value and widened to double for the interface.
        /// </summary>
        double ISwfLineStyle.Width { get { return Width; } }

        public abstract bool IsStroke { get; }

        /// <summary>
        /// The ratio is ignored, so the same style is returned for every morph ratio.
        /// </summary>
        ISwfLineStyle ISwfMorphLineStyle.ToLineStyle(ushort ratio)
        {
            return this;
        }
    }
}
