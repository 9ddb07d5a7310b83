/*
 * Holds a font and its own copy of a graphics-stack snapshot, and exposes the fill colour,
 * transparency, stroke colour and clip of that snapshot. The public constructor builds a new
 * Snapshot from the one passed in, takes the font from it, and calls CreateHash only after both
 * fields are set. ToString joins the font's full name, or an empty string when there is no font,
 * with the snapshot's own text.
 */
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal class Style<ProxyFactoryT, PathT> : HashableObject where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        protected Exporters.Font mFont;
        protected GraphicsStack<ProxyFactoryT, PathT>.Snapshot mGraphicsStack;

        /// <summary>
        /// Leaves both fields null. A derived class using this constructor must assign
        /// mGraphicsStack before Fill, Transparency, Stroke or Clip are read, because each of them
        /// dereferences it.
        /// </summary>
        protected Style()
        {
        }

        public Style(GraphicsStack<ProxyFactoryT, PathT>.Snapshot inGraphicsStack)
        {
            // Keeps a Snapshot built from the argument, not the caller's reference. The font is
            // read from the argument itself.
            mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(inGraphicsStack);
            mFont = inGraphicsStack.Font;
            CreateHash();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", mFont == null ? string.Empty : mFont.FullName, mGraphicsStack.ToString());
        }

        public Exporters.Font Font
        {
            get
            {
                return mFont;
            }
        }

        public GraphicsStack<ProxyFactoryT, PathT>.Snapshot GraphicsStack
        {
            get
            {
                return mGraphicsStack;
            }
        }

        public Argb Fill
        {
            get
            {
                return mGraphicsStack.Fill.Color;
            }
        }

        public Exporters.Color.TransparencyInfo Transparency
        {
            get
            {
                return mGraphicsStack.Fill.TransparencyInfo;
            }
        }

        public Argb Stroke
        {
            get
            {
                return mGraphicsStack.Stroke.Color;
            }
        }

        public ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> Clip
        {
            get
            {
                return mGraphicsStack.Clip;
            }
        }
    }
}
