/*
 * Base for an image produced by rendering, which subclasses can hash, write to a stream in an
 * encoded form, or turn back into a drawing. EncodeParam carries the options for one encoding, and
 * GetImageType resolves the concrete type from them. The file-extension and content-type helpers
 * both map that resolved type, so they agree with each other for the same parameters.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf12.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal {

    abstract class RenderImage : IDisposable {

		public struct EncodeParam {

			/// <summary>
			/// Fixes the output type, and Formats is set to None.
			/// </summary>
			public EncodeParam(ProxyObjects.ProxyOptions proxyOptions, MediaImageType imageType, int quality) {
				ProxyOptions = proxyOptions;
				ImageType = imageType;
				Quality = quality;
				Formats = OptionalImageFormats.None;
			}
			/// <summary>
			/// Leaves ImageType null, so the subclass's GetImageType picks the type, with Formats
			/// carrying the optional formats.
			/// </summary>
			public EncodeParam(ProxyObjects.ProxyOptions proxyOptions, int quality, OptionalImageFormats formats) {
				ProxyOptions = proxyOptions;
				ImageType = null;
				Quality = quality;
				Formats = formats;
			}

			public ProxyObjects.ProxyOptions ProxyOptions;
			public MediaImageType? ImageType;
			public int Quality;
			public OptionalImageFormats Formats;

		}
		
		protected RenderImage(MediaImageInputFlags inputFlags) {
			InputFlags = inputFlags;
		}

		public abstract void Dispose();

		public abstract int PixelWidth { get; }
		public abstract int PixelHeight { get; }

		public abstract MediaImageType GetImageType(in EncodeParam p);
		public abstract byte[] GetDataForHash();
		public abstract void Write(Stream stream, in EncodeParam p);
		public abstract RenderDrawing ToDrawing();

		public readonly MediaImageInputFlags InputFlags;

		public string GetFileExtension(in EncodeParam p) {
            // An unlisted type gets the same string as Png, here and in GetContentType.
            return GetImageType(p) switch {
                MediaImageType.Png => ae.amy(-1438934072),
                MediaImageType.Jpeg => ae.amy(-1438934107),
                MediaImageType.Tiff => ae.amy(-1438934049),
                MediaImageType.Wmp => ae.amy(-1438725300),
                _ => ae.amy(-1438934072),
            };
        }
		public string GetContentType(in EncodeParam p) {
			return GetImageType(p) switch {
                MediaImageType.Png => ae.amy(-1438725261),
                MediaImageType.Jpeg => ae.amy(-1438725277),
                MediaImageType.Tiff => ae.amy(-1438725488),
                MediaImageType.Wmp => ae.amy(-1438725503),
                _ => ae.amy(-1438725261),
            };
        }
		
	}

	/// <summary>
	/// Narrows ToDrawing so that an image with a clip path converts back into a clipped drawing of
	/// the same path type.
	/// </summary>
	abstract class RenderImageClipped <PathT> : RenderImage {
				
		protected RenderImageClipped(MediaImageInputFlags inputFlags) : base(inputFlags) { }
		public abstract override RenderDrawingClipped<PathT> ToDrawing();
		
	}
	

}
