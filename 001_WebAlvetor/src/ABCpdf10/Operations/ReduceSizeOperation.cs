using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf10.Internal;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using LocalStrings = WebAlvetor.ABCpdf14.Internal.LS;

namespace WebAlvetor.ABCpdf10.Operations {
	/// <summary>The ReduceSizeOperation class provides methods to compress a document</summary>
	[Category("Component"), Description("Operation to reduce the size of a document.")]
	public sealed class ReduceSizeOperation : Operation {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] PageContents pageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool unembedUnusualFonts;
		/// <summary>
		/// Simple, complex and corrupt fonts are unembedded by default, while unusual fonts are
		/// kept unless UnembedUnusualFonts is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool unembedSimpleFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool unembedComplexFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool unembedCorruptFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool refactorImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool compressImages = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool compressStreams = true;
		/// <summary>
		/// Color images default to 72 DPI, gray and monochrome images to 150 DPI; no range is
		/// enforced on any of these values here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double colorImageDpi = (72);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] CompressionType colorImageCompression = CompressionType.Jpeg;
		/// <summary>
		/// The quality values are passed through unchecked, so an out-of-range quality is accepted
		/// by the setter and only the compaction code decides what to do with it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int colorImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double grayImageDpi = (150);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] CompressionType grayImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int grayImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double monochromeImageDpi = (150);
		/// <summary>
		/// Monochrome images default to Ccitt, which the color and gray checks in Compact would
		/// reject, so this default is valid only for monochrome.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] CompressionType monochromeImageCompression = CompressionType.Ccitt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int monochromeImageQuality = 50;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double palettizationTolerance = (0.01);
		/// <summary>Operation constructor.</summary>
		/// <param name="doc">The document to operate on <see cref="Doc"/></param>
		[Category("Settings"), Description("ReduceSizeOperation constructor.")]
		public ReduceSizeOperation(Doc doc) {
			// The PageContents collects the content this operation compacts. Compact adds every
			// page to it only when wholeDocument is true, so otherwise only what the collection
			// already holds is processed.
			this.pageContents = new PageContents(doc);
			// These three settings are defaults for the contents pass; replacing the object
			// through the PageContents setter discards them, so a replacement must be configured
			// by the caller.
			this.pageContents.ExcludeNonClippingPathOperators = true;
			this.pageContents.IncludeColor = false;
			this.pageContents.Preflight = true;
		}
		/// <summary>Gets a PageContent object you can use to configure how to compress document contents.</summary>
		public PageContents PageContents {
			get { return this.pageContents; }
			set { this.pageContents = value; }
		}
		/// <summary>Gets or sets whether to remove fonts that use simple encoding, typically Type1/TrueType.</summary>
		public bool UnembedSimpleFonts {
			get { return this.unembedSimpleFonts; }
			set { this.unembedSimpleFonts = value; }
		}
		/// <summary>Gets or sets whether to remove fonts that use complex encoding, typically Type0/CIDfontType0 with CIDOrdering Identity or Japan1-n.</summary>
		public bool UnembedComplexFonts {
			get { return this.unembedComplexFonts; }
			set { this.unembedComplexFonts = value; }
		}
		/// <summary>Gets or sets whether to remove fonts that use encodings other than simple or complex.</summary>
		public bool UnembedUnusualFonts {
			get { return this.unembedUnusualFonts; }
			set { this.unembedUnusualFonts = value; }
		}
		/// <summary>Gets or sets whether to remove fonts that are manifestly corrupt.</summary>
		public bool UnembedCorruptFonts {
			get { return this.unembedCorruptFonts; }
			set { this.unembedCorruptFonts = value; }
		}
		/// <summary>Gets or sets whether to refactor document images.</summary>
		public bool RefactorImages {
			get { return this.refactorImages; }
			set { this.refactorImages = value; }
		}
		/// <summary>Gets or sets whether to compress document images.</summary>
		public bool CompressImages {
			get { return this.compressImages; }
			set { this.compressImages = value; }
		}
		/// <summary>Gets or sets whether to compress document streams. These are typically embedded fonts and XMP metadata streams.</summary>
		public bool CompressStreams {
			get { return this.compressStreams; }
			set { this.compressStreams = value; }
		}
		/// <summary>Gets or sets the target DPI to resample to for color images.</summary>
		public double ColorImageDpi {
			get { return this.colorImageDpi; }
			set { this.colorImageDpi = value; }
		}
		/// <summary>Gets or sets the target compression method to use for resampling color images.</summary>
		public CompressionType ColorImageCompression {
			get { return this.colorImageCompression; }
			set { this.colorImageCompression = value; }
		}
		/// <summary>Gets or sets the target compression quality to use for resampling color images.</summary>
		public int ColorImageQuality {
			get { return this.colorImageQuality; }
			set { this.colorImageQuality = value; }
		}
		/// <summary>Gets or sets the target DPI to resample to for gray images.</summary>
		public double GrayImageDpi {
			get { return this.grayImageDpi; }
			set { this.grayImageDpi = value; }
		}
		/// <summary>Gets or sets the target compression method to use for resampling gray images.</summary>
		public CompressionType GrayImageCompression {
			get { return this.grayImageCompression; }
			set { this.grayImageCompression = value; }
		}
		/// <summary>Gets or sets the target compression quality to use for resampling gray images.</summary>
		public int GrayImageQuality {
			get { return this.grayImageQuality; }
			set { this.grayImageQuality = value; }
		}
		/// <summary>Gets or sets the target DPI to resample to for monochromatic images, typically 1 bit-per-pixel.</summary>
		public double MonochromeImageDpi {
			get { return this.monochromeImageDpi; }
			set { this.monochromeImageDpi = value; }
		}
		/// <summary>Gets or sets the compression method to use for resampling monochromatic images, typically 1 bit-per-pixel.</summary>
		public CompressionType MonochromeImageCompression {
			get { return this.monochromeImageCompression; }
			set { this.monochromeImageCompression = value; }
		}
		/// <summary>Gets or sets the compression quality to use for resampling monochromatic images, typically 1 bit-per-pixel.</summary>
		public int MonochromeImageQuality {
			get { return this.monochromeImageQuality; }
			set { this.monochromeImageQuality = value; }
		}
		/// <summary>Gets or sets the threshold for color differenence when determining whether two pixels constitute the same color for the purposes of palettization.</summary>
		public double PalettizationTolerance {
			get { return this.palettizationTolerance; }
			set { this.palettizationTolerance = value; }
		}
		/// <summary>Compact document.</summary>
		/// <param name="wholeDocument">To compact whole document rather than current page only.</param>
		public void Compact(bool wholeDocument) {
			// All three compression settings are checked before any pages are added or compacted,
			// so an invalid setting throws without altering the document. Color and gray accept
			// Jpeg and Jpx but neither Ccitt nor Jbig2.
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
				throw PDFException.Create(LocalStrings.bkj(1512986962));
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
				throw PDFException.Create(LocalStrings.bkj(1512986887));
			}
			// Monochrome accepts Ccitt and Jbig2 but neither Jpeg nor Jpx, the reverse of the
			// color and gray lists.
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
				throw PDFException.Create(LocalStrings.bkj(1512988364));
			}
			// Pages are added only after validation succeeds, so a rejected setting leaves
			// PageContents unchanged.
			if (wholeDocument) PageContents.AddPages();

			// The internal compactor is given this whole operation and reads its settings when it
			// runs, so any property changes must be made before calling Compact.
			ReduceSizeInternal reduceSize = new ReduceSizeInternal(this);
			reduceSize.Compact();
		}
	}
}
