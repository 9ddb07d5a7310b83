/*
 * Abstract base for a rasterized image: subclasses supply the pixel size, bytes for hashing,
 * encoding to a stream and conversion back to a RenderDrawing. The base maps the image type that a
 * subclass picks for an EncodeParam to a file extension and a content-type resource string, and
 * falls back to the Png strings for any other type. The clipped variant narrows ToDrawing to a
 * clipped drawing of the same path type.
 */
using System;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal abstract class RenderImageClipped<PathT> : RenderImage
	{
		public abstract override RenderDrawingClipped<PathT> ToDrawing();
		protected RenderImageClipped( MediaImageInputFlags flags ) : base( flags ) { }
	}
	internal abstract class RenderImage : IDisposable
	{
		/// <summary>
		/// The two constructors are exclusive: one fixes ImageType and sets Formats to None, the
		/// other leaves ImageType null and sets Formats.
		/// </summary>
		public struct EncodeParam
		{
			public ProxyObjects.ProxyOptions ProxyOptions;
			public MediaImageType? ImageType;
			public int Quality;
			public OptionalImageFormats Formats;
			public EncodeParam( ProxyObjects.ProxyOptions options, MediaImageType imageType, int quality )
			{
				this.ProxyOptions = options;
				this.ImageType = imageType;
				this.Quality = quality;
				this.Formats = OptionalImageFormats.None;
			}
			public EncodeParam( ProxyObjects.ProxyOptions options, int quality, OptionalImageFormats formats )
			{
				this.ProxyOptions = options;
				this.ImageType = default( MediaImageType? );
				this.Quality = quality;
				this.Formats = formats;
			}
		}
		/// <summary>
		/// Fixed at construction and readable by any holder of the image.
		/// </summary>
		public readonly MediaImageInputFlags InputFlags;
		/// <summary>
		/// The parameter is taken by in reference, so the struct is not copied for the call.
		/// </summary>
		public string GetFileExtension( in EncodeParam param )
		{
			return this.GetImageType( param ) switch {
				MediaImageType.Png => ABCpdf14.res.png,
				MediaImageType.Jpeg => ABCpdf14.res.jpg,
				MediaImageType.Tiff => ABCpdf14.res.tif,
				MediaImageType.Wmp => ABCpdf14.res.wdp,
				_ => ABCpdf14.res.png,
			};
		}
		public string GetContentType( in EncodeParam param )
		{
			return this.GetImageType( param ) switch {
				MediaImageType.Png => ABCpdf14.res.imagepng,
				MediaImageType.Jpeg => ABCpdf14.res.imagejpeg,
				MediaImageType.Tiff => ABCpdf14.res.imagetiff,
				MediaImageType.Wmp => ABCpdf14.res.imagewmp,
				_ => ABCpdf14.res.imagepng,
			};
		}
		public abstract void Dispose();
		public abstract int PixelWidth { get; }
		public abstract int PixelHeight { get; }
		public abstract MediaImageType GetImageType( in EncodeParam param );
		public abstract byte[] GetDataForHash();
		public abstract void Write( Stream stream, in EncodeParam param );
		protected RenderImage( MediaImageInputFlags flags )
		{
			InputFlags = flags;
		}
		public abstract RenderDrawing ToDrawing();
	}
}
