/*
 * Abstract disposable image source whose subclasses supply its pixel width and height.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal abstract class ImageInput : IDisposable
	{
		protected ImageInput() {}

		public abstract void Dispose();
		public abstract int PixelWidth { get; }
		public abstract int PixelHeight { get; }
	}
}
