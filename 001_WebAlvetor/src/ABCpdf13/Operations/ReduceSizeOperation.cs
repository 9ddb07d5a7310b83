using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Operations {
	/// <summary>
	/// An operation to compact a document in various ways.
	/// </summary>
	[Description("Operation to reduce the size of a document.")]
	[Category("Component")]
	public sealed class ReduceSizeOperation : Operation {
		/// <summary>
		/// Settings are stored as given when set. Compact checks only the three image compression
		/// types, and leaves DPI, quality and tolerance to the compaction.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] PageContents mPageContents;
		/// <summary>
		/// Simple, complex and corrupt fonts are unembedded by default. Unusual fonts stay embedded
		/// unless UnembedUnusualFonts is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mUnembedSimpleFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mUnembedComplexFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mUnembedUnusualFonts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mUnembedCorruptFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mRefactorImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mCompressImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mCompressStreams = true;
		/// <summary>
		/// Off by default and settable only through the internal RecompressStreams property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mRecompressStreams;
		/// <summary>
		/// Defaults: color images target 72 DPI, gray and monochrome images 150 DPI, all at quality
		/// 50. Color and gray default to Jpeg and monochrome to Ccitt, and Compact accepts each of
		/// these for its category.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Double mColorImageDpi = 72.0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] CompressionType mColorImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Int32 mColorImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Double mGrayImageDpi = 150;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] CompressionType mGrayImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Int32 mGrayImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Double mMonochromeImageDpi = 150;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] CompressionType mMonochromeImageCompression = CompressionType.Ccitt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Int32 mMonochromeImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Double mPalettizationTolerance = 0.01;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mRemoveUnusedImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Boolean mRemoveUnusedFonts = true;
		/// <summary>
		/// Starts null and the constructor does not create a list, so readers of Warnings must
		/// allow for null unless one was assigned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<String> mWarnings;
		[Description("ReduceSizeOperation constructor.")]
		[Category("Settings")]
		public ReduceSizeOperation(Doc doc) : base() {
			// The selection is bound to the document passed in. Assigning a new PageContents later
			// drops the three settings below unless the new instance sets them itself.
			mPageContents = new PageContents(doc);
			mPageContents.ExcludeNonClippingPathOperators = true;
			mPageContents.IncludeColor = false;
			mPageContents.Preflight = true;
		}
		/// <summary>
		/// Content selection options, to control what will be processed.
		/// </summary>
		public PageContents PageContents {
			get { return mPageContents; }
			set { mPageContents = value; }
		}

		/// <summary>
		/// Set whether Simple fonts will be unembedded from the document where possible.
		/// </summary>
		public Boolean UnembedSimpleFonts {
			get { return mUnembedSimpleFonts; }
			set { mUnembedSimpleFonts = value; }
		}
		/// <summary>
		/// Set whether Complex fonts will be unembedded from the document where possible.
		/// </summary>
		public Boolean UnembedComplexFonts {
			get { return mUnembedComplexFonts; }
			set { mUnembedComplexFonts = value; }
		}
		/// <summary>
		/// Set whether Unusual fonts will be unembedded from the document where possible.
		/// </summary>
		public Boolean UnembedUnusualFonts {
			get { return mUnembedUnusualFonts; }
			set { mUnembedUnusualFonts = value; }
		}
		/// <summary>
		/// Set whether Corrupt fonts will be unembedded from the document where possible.
		/// </summary>
		public Boolean UnembedCorruptFonts {
			get { return mUnembedCorruptFonts; }
			set { mUnembedCorruptFonts = value; }
		}
		/// <summary>
		/// Set whether images in the document will be refactored into a simpler format if possible.
		/// </summary>
		public Boolean RefactorImages {
			get { return mRefactorImages; }
			set { mRefactorImages = value; }
		}
		/// <summary>
		/// Set whether images in the document will be re-compressed if suitable options were specified.
		/// </summary>
		public Boolean CompressImages {
			get { return mCompressImages; }
			set { mCompressImages = value; }
		}
		/// <summary>
		/// Set whether streams in the document will be losslessly re-compressed if suitable options were specified.
		/// </summary>
		public Boolean CompressStreams {
			get { return mCompressStreams; }
			set { mCompressStreams = value; }
		}
		/// <summary>
		/// Kept internal so it stays off the public settings surface.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Boolean RecompressStreams {
			get { return mRecompressStreams; }
			set { mRecompressStreams = value; }
		}
		/// <summary>
		/// Set whether images in the document will be removed if they are unused.
		/// </summary>
		public Boolean RemoveUnusedImages {
			get { return mRemoveUnusedImages; }
			set { mRemoveUnusedImages = value; }
		}
		/// <summary>
		/// Set whether fonts in the document will be removed if they are unused.
		/// </summary>
		public Boolean RemoveUnusedFonts {
			get { return mRemoveUnusedFonts; }
			set { mRemoveUnusedFonts = value; }
		}

		/// <summary>
		/// Set the DPI to use for color image compression (if any).
		/// </summary>
		public Double ColorImageDpi {
			get { return mColorImageDpi; }
			set { mColorImageDpi = value; }
		}
		/// <summary>
		/// Set the type of compression to use for color image compression (if any).
		/// </summary>
		public CompressionType ColorImageCompression {
			get { return mColorImageCompression; }
			set { mColorImageCompression = value; }
		}
		/// <summary>
		/// Set the quality to use for color image compression (if any).
		/// </summary>
		public Int32 ColorImageQuality {
			get { return mColorImageQuality; }
			set { mColorImageQuality = value; }
		}
		/// <summary>
		/// Set the DPI to use for gray image compression (if any).
		/// </summary>
		public Double GrayImageDpi {
			get { return mGrayImageDpi; }
			set { mGrayImageDpi = value; }
		}
		/// <summary>
		/// Set the type of compression to use for gray image compression (if any).
		/// </summary>
		public CompressionType GrayImageCompression {
			get { return mGrayImageCompression; }
			set { mGrayImageCompression = value; }
		}
		/// <summary>
		/// Set the quality to use for gray image compression (if any).
		/// </summary>
		public Int32 GrayImageQuality {
			get { return mGrayImageQuality; }
			set { mGrayImageQuality = value; }
		}
		/// <summary>
		/// Set the DPI to use for monochrome image compression (if any).
		/// </summary>
		public Double MonochromeImageDpi {
			get { return mMonochromeImageDpi; }
			set { mMonochromeImageDpi = value; }
		}
		/// <summary>
		/// Set the type of compression to use for monochrome image compression (if any).
		/// </summary>
		public CompressionType MonochromeImageCompression {
			get { return mMonochromeImageCompression; }
			set { mMonochromeImageCompression = value; }
		}
		/// <summary>
		/// Set the quality to use for monochrome image compression (if any).
		/// </summary>
		public Int32 MonochromeImageQuality {
			get { return mMonochromeImageQuality; }
			set { mMonochromeImageQuality = value; }
		}
		/// <summary>
		/// The intensity tolerance to use when trying to reduce the palette size of an image.
		/// </summary>
		public Double PalettizationTolerance {
			get { return mPalettizationTolerance; }
			set { mPalettizationTolerance = value; }
		}

		public List<String> Warnings {
			get { return mWarnings; }
			set { mWarnings = value; }
		}

		/// <summary>
		/// Compact the document.
		/// </summary>
		/// <param name="wholeDocument">Whether to add all pages of the document to the content selection.</param>
		public void Compact(Boolean wholeDocument) {
			// All three compression types are checked before any page is added or any content is
			// touched. An unsupported setting therefore throws with the document and the selection
			// unchanged.
			switch (ColorImageCompression) {
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Jpeg:
				case CompressionType.Jpx:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
					break;
				default:
					throw PDFException.Create("Unsupported ColorImageCompression.");
			}
			switch (GrayImageCompression) {
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Jpeg:
				case CompressionType.Jpx:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
					break;
				default:
					throw PDFException.Create("Unsupported GrayImageCompression.");
			}
			// Monochrome accepts the bilevel codecs Ccitt and Jbig2 but not Jpeg or Jpx, which is
			// the reverse of the color and gray lists.
			switch (MonochromeImageCompression) {
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Ccitt:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
				case CompressionType.Jbig2:
					break;
				default:
					throw PDFException.Create("Unsupported MonochromeImageCompression.");
			}
			// With wholeDocument false, only the pages already added to PageContents are
			// processed.
			if (wholeDocument) PageContents.AddPages();
			// ReduceSizeInternal receives this operation, so it reads the settings as they stand
			// at this call.
			var thiz = new ReduceSizeInternal(this);
			thiz.Compact();
		}
	}
}
