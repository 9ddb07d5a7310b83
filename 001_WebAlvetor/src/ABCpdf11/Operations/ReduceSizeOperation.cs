using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atom;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf11.Operations {
	// -----------------------------------------------------------------------------

	/// <summary>Operation to reduce the size of a document.</summary>
	[Category("Component")]
	[Description("Operation to reduce the size of a document.")]
	public sealed class ReduceSizeOperation : Operation {

		// -------------------------------------------------------------------------

		/// <summary>ReduceSizeOperation constructor.</summary>
		[Category("Settings")]
		[Description("ReduceSizeOperation constructor.")]
		public ReduceSizeOperation(Doc doc) {
			// The page contents are set to preflight, to skip color and to leave out non-clipping
			// path operators, so only the items that affect what is kept are tracked. These
			// settings can be overridden by replacing PageContents before calling Compact.
			mPageContents = new PageContents(doc) {
				ExcludeNonClippingPathOperators = true,
				IncludeColor = false,
				Preflight = true,
			};
		}

		// -------------------------------------------------------------------------

		/// <summary>Get or set the PageContents object being used to track the page content items.</summary>
		public PageContents PageContents {
			// Compact reads this object when it runs, so a replacement set after construction is
			// the one used.
			get { return mPageContents; }
			// Assigning null here is not checked; Compact would then fail when wholeDocument is
			// true.
			set { mPageContents = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to unembed simple fonts, eg TrueType.</summary>
		public bool UnembedSimpleFonts {
			// Defaults to true, so simple fonts are unembedded unless turned off.
			get { return mUSimpleFonts; }
			set { mUSimpleFonts = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to unembed complex fonts.</summary>
		public bool UnembedComplexFonts {
			// Defaults to true.
			get { return mUComplexFonts; }
			set { mUComplexFonts = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to unembed unusual fonts.</summary>
		public bool UnembedUnusualFonts {
			// Defaults to false, unlike the other font options, so unusual fonts stay embedded
			// unless this is set.
			get { return mUUnusualFonts; }
			set { mUUnusualFonts = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to unembed corrupt fonts.</summary>
		public bool UnembedCorruptFonts {
			// Defaults to true.
			get { return mUCorruptFonts; }
			set { mUCorruptFonts = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to rebuild images to include only the parts of the image that are used.</summary>
		public bool RefactorImages {
			// Defaults to true.
			get { return mRefactorImages; }
			set { mRefactorImages = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to recompress images to reduce their data size.</summary>
		public bool CompressImages {
			// Defaults to true. The Dpi, compression and quality settings below are the values to
			// apply when images are recompressed.
			get { return mCompressImages; }
			set { mCompressImages = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Whether to recompress streams to reduce their data size.</summary>
		public bool CompressStreams {
			// Defaults to true.
			get { return mCompressStreams; }
			set { mCompressStreams = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The color image resolution in Dpi.</summary>
		/// <remarks>
		/// <para>
		/// Default is 72.
		/// </para>
		/// </remarks>
		public double ColorImageDpi {
			// Not range checked here; zero or negative values reach the compaction step unchanged.
			get { return mColorImageDpi; }
			set { mColorImageDpi = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The color image compression method to use.</summary>
		public CompressionType ColorImageCompression {
			// Must be one of the types accepted by Compact, otherwise Compact throws before any
			// change is made.
			get { return mColorImageCompression; }
			set { mColorImageCompression = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The color image quality to use with Jpeg compression.</summary>
		/// <remarks>
		/// <para>
		/// Default is 50.
		/// </para>
		/// </remarks>
		public int ColorImageQuality {
			// Only meaningful with Jpeg compression. Not range checked here.
			get { return mColorImageQuality; }
			set { mColorImageQuality = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The gray image resolution in Dpi.</summary>
		/// <remarks>
		/// <para>
		/// Default is 150.
		/// </para>
		/// </remarks>
		public double GrayImageDpi {
			// Not range checked here.
			get { return mGrayImageDpi; }
			set { mGrayImageDpi = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The gray image compression method to use.</summary>
		public CompressionType GrayImageCompression {
			// Checked against the same list as color images when Compact runs.
			get { return mGrayImageCompression; }
			set { mGrayImageCompression = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The gray image quality to use with Jpeg compression.</summary>
		/// <remarks>
		/// <para>
		/// Default is 50.
		/// </para>
		/// </remarks>
		public int GrayImageQuality {
			// Only meaningful with Jpeg compression. Not range checked here.
			get { return mGrayImageQuality; }
			set { mGrayImageQuality = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The monochrome image resolution in Dpi.</summary>
		/// <remarks>
		/// <para>
		/// Default is 150.
		/// </para>
		/// </remarks>
		public double MonochromeImageDpi {
			get { return mMonochromeImageDpi; }
			set { mMonochromeImageDpi = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The monochrome image compression method to use.</summary>
		public CompressionType MonochromeImageCompression {
			// Monochrome images have their own list in Compact: Ccitt and Jbig2 are accepted, but
			// Jpeg and Jpx are not. The default is Ccitt.
			get { return mMonochromeImageCompression; }
			set { mMonochromeImageCompression = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The monochrome image quality.</summary>
		/// <remarks>
		/// <para>
		/// Default is 50.
		/// </para>
		/// </remarks>
		public int MonochromeImageQuality {
			get { return mMonochromeImageQuality; }
			set { mMonochromeImageQuality = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>The color palettization tolerance.</summary>
		/// <remarks>
		/// <para>
		/// Default is 0.01.
		/// </para>
		/// </remarks>
		public double PalettizationTolerance {
			// With the default of 0.01, colors within one hundredth of each other are taken as
			// equal when an image is palettized.
			get { return mPaletteTolerance; }
			set { mPaletteTolerance = value; }
		}

		// -------------------------------------------------------------------------

		/// <summary>Compact the current document.</summary>
		/// <param name="wholeDocument">Compact the whole document.</param>
		/// <remarks>
		/// <para>
		/// If wholeDocument is false just the current page is compacted. If it is true the
		/// whole document is compacted.
		/// </para>
		/// </remarks>
		public void Compact(bool wholeDocument) {
			// All three compression settings are validated before anything is added or compacted,
			// so an unsupported choice leaves the document untouched.
			switch (this.ColorImageCompression) {
			case CompressionType.None:
			case CompressionType.Flate:
			case CompressionType.Jpeg:
			case CompressionType.Jpx:
			case CompressionType.AsciiHex:
			case CompressionType.Ascii85:
			case CompressionType.RunLength:
				break;
			default:
				throw PDFException.Create("Image compression type not supported.");
			}
			switch (this.GrayImageCompression) {
			case CompressionType.None:
			case CompressionType.Flate:
			case CompressionType.Jpeg:
			case CompressionType.Jpx:
			case CompressionType.AsciiHex:
			case CompressionType.Ascii85:
			case CompressionType.RunLength:
				break;
			default:
				throw PDFException.Create("Image compression type not supported.");
			}
			// The monochrome list differs from the color and gray lists: Ccitt and Jbig2 are
			// valid, while Jpeg and Jpx throw.
			switch (this.MonochromeImageCompression) {
			case CompressionType.None:
			case CompressionType.Flate:
			case CompressionType.Ccitt:
			case CompressionType.AsciiHex:
			case CompressionType.Ascii85:
			case CompressionType.RunLength:
			case CompressionType.Jbig2:
				break;
			default:
				throw PDFException.Create("Image compression type not supported.");
			}
			// Pages are added only for the whole document. Otherwise the current contents of
			// PageContents are compacted, which after construction is only the current page.
			// Calling this twice with true adds the pages again.
			if (wholeDocument) this.PageContents.AddPages();
			// The internal compactor takes the whole operation, so it reads every setting at the
			// moment Compact is called.
			ReduceSizeInternal reduceSize = new ReduceSizeInternal(this);
			reduceSize.Compact();
		}

		// -------------------------------------------------------------------------

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PageContents mPageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mUSimpleFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mUComplexFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mUUnusualFonts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mUCorruptFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mRefactorImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mCompressImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mCompressStreams = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mColorImageDpi = 72;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private CompressionType mColorImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mColorImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mGrayImageDpi = 150;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private CompressionType mGrayImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mGrayImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mMonochromeImageDpi = 150;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private CompressionType mMonochromeImageCompression = CompressionType.Ccitt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mMonochromeImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mPaletteTolerance = 0.01;

		// -------------------------------------------------------------------------

	}

	// -----------------------------------------------------------------------------

}
