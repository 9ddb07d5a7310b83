/*
 * Base for disposable image sources that report their size in pixels.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal {
    internal abstract class ImageInput : IDisposable {
        public abstract void Dispose();
        public abstract int PixelWidth { get; }
        public abstract int PixelHeight { get; }
    }
}
