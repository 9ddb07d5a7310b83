/*
 * Holds the settings for shrinking a PDF document and runs the shrink. The settings cover which
 * kinds of embedded font to unembed, whether images are refactored or compressed, whether streams
 * are compressed or recompressed, and a DPI, compression type and quality for each of color, gray
 * and monochrome images. The constructor builds a PageContents for the document. Compact first
 * checks each image class's compression type and throws on any it does not accept. It then
 * optionally adds every page to PageContents and passes this object to a new ReduceSizeInternal,
 * whose Compact does the work.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Operation to reduce the size of a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to reduce the size of a document.")]
	public sealed class ReduceSizeOperation: Operation
	{
		#region Ctor
		/// <summary>
		/// ReduceSizeOperation constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ReduceSizeOperation constructor.")]
		public ReduceSizeOperation( Doc doc )
		{
			// The PageContents is set up for the given doc with three flags. A PageContents
			// assigned later through the property replaces this one, and it keeps none of these
			// settings unless the caller sets them on the new instance.
			this.mPageContents = new PageContents( doc );
			this.mPageContents.ExcludeNonClippingPathOperators = true;
			this.mPageContents.IncludeColor = false;
			this.mPageContents.Preflight = true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// The setter swaps in a whole instance. Compact uses whatever instance is here at call
		/// time and calls AddPages on it when wholeDocument is true.
		/// </summary>
		public PageContents PageContents
		{
			get
			{
				return this.mPageContents;
			}
			set
			{
				this.mPageContents = value;
				return;
			}
		}

		/// <summary>
		/// Of the four unembed flags, simple, complex and corrupt fonts default to true and unusual
		/// fonts to false.
		/// </summary>
		public bool UnembedSimpleFonts
		{
			get
			{
				return this.mUnembedSimpleFonts;
			}
			set
			{
				this.mUnembedSimpleFonts = value;
				return;
			}
		}

		public bool UnembedComplexFonts
		{
			get
			{
				return this.mUnembedComplexFonts;
			}
			set
			{
				this.mUnembedComplexFonts = value;
				return;
			}
		}

		public bool UnembedUnusualFonts
		{
			get
			{
				return this.mUnembedUnusualFonts;
			}
			set
			{
				this.mUnembedUnusualFonts = value;
				return;
			}
		}

		public bool UnembedCorruptFonts
		{
			get
			{
				return this.mUnembedCorruptFonts;
			}
			set
			{
				this.mUnembedCorruptFonts = value;
				return;
			}
		}

		/// <summary>
		/// RefactorImages and CompressImages both default to true.
		/// </summary>
		public bool RefactorImages
		{
			get
			{
				return this.mRefactorImages;
			}
			set
			{
				this.mRefactorImages = value;
				return;
			}
		}

		public bool CompressImages
		{
			get
			{
				return this.mCompressImages;
			}
			set
			{
				this.mCompressImages = value;
				return;
			}
		}

		/// <summary>
		/// CompressStreams defaults to true, while RecompressStreams below defaults to false.
		/// </summary>
		public bool CompressStreams
		{
			get
			{
				return this.mCompressStreams;
			}
			set
			{
				this.mCompressStreams = value;
				return;
			}
		}

		public bool RecompressStreams
		{
			get
			{
				return this.mRecompressStreams;
			}
			set
			{
				this.mRecompressStreams = value;
				return;
			}
		}

		public bool RemoveUnusedImages
		{
			get
			{
				return this.mRemoveUnusedImages;
			}
			set
			{
				this.mRemoveUnusedImages = value;
				return;
			}
		}

		public bool RemoveUnusedFonts
		{
			get
			{
				return this.mRemoveUnusedFonts;
			}
			set
			{
				this.mRemoveUnusedFonts = value;
				return;
			}
		}

		/// <summary>
		/// Color images default to 72 dpi, Jpeg and quality 50. The setter stores any double, and
		/// Compact validates only the compression type, not dpi or quality.
		/// </summary>
		public double ColorImageDpi
		{
			get
			{
				return this.mColorImageDpi;
			}
			set
			{
				this.mColorImageDpi = value;
				return;
			}	
		}

		public CompressionType ColorImageCompression
		{
			get
			{
				return this.mColorImageCompression;
			}
			set
			{
				this.mColorImageCompression = value;
				return;
			}
		}

		/// <summary>
		/// The setter stores any int unchanged, with no clamping to a range here.
		/// </summary>
		public int ColorImageQuality
		{
			get
			{
				return this.mColorImageQuality;
			}
			set
			{
				this.mColorImageQuality = value;
				return;
			}	
		}

		/// <summary>
		/// Gray images default to 150 dpi, Jpeg and quality 50.
		/// </summary>
		public double GrayImageDpi
		{
			get
			{
				return this.mGrayImageDpi;
			}
			set
			{
				this.mGrayImageDpi = value;
				return;
			}
		}

		public CompressionType GrayImageCompression
		{
			get
			{
				return this.mGrayImageCompression;
			}
			set
			{
				this.mGrayImageCompression = value;
				return;
			}
		}

		public int GrayImageQuality
		{
			get
			{
				return this.mGrayImageQuality;
			}
			set
			{
				this.mGrayImageQuality = value;
				return;
			}
		}

		/// <summary>
		/// Monochrome images default to 150 dpi, Ccitt and quality 50. Their allowed compression
		/// set differs from the color and gray set.
		/// </summary>
		public double MonochromeImageDpi
		{
			get
			{
				return this.mMonochromeImageDpi;
			}
			set
			{
				this.mMonochromeImageDpi = value;
				return;
			}
		}

		public CompressionType MonochromeImageCompression
		{
			get
			{
				return this.mMonochromeImageCompression;
			}
			set
			{
				this.mMonochromeImageCompression = value;
				return;
			}
		}

		public int MonochromeImageQuality
		{
			get
			{
				return this.mMonochromeImageQuality;
			}
			set
			{
				this.mMonochromeImageQuality = value;
				return;
			}
		}

		/// <summary>
		/// Backed by mTolerance, which defaults to 0.01.
		/// </summary>
		public double PalettizationTolerance
		{
			get
			{
				return this.mTolerance;
			}
			set
			{
				this.mTolerance = value;
				return;
			} 
		}

		/// <summary>
		/// mWarnings has no initializer, so this returns null until a list is assigned.
		/// </summary>
		public List<string> Warnings
		{
			get
			{
				return this.mWarnings;
			}
			set
			{
				this.mWarnings = value;
				return;
			}
		}

		#endregion Properties

		#region Methods

		public void Compact( bool wholeDocument )
		{	
			// Every check runs before any work, so a bad setting throws PDFException before pages
			// are added or ReduceSizeInternal is built. Color and gray accept None, Flate, Jpeg,
			// Jpx, AsciiHex, Ascii85 and RunLength; for example, Ccitt or Jbig2 here falls to
			// default and throws.
			switch ( this.ColorImageCompression )
			{
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Jpeg:
				case CompressionType.Jpx:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
				{
					break;
				}
				default:
				{
					throw PDFException.Create( am.bkj(1512986962) );
				}
			}
			switch ( this.GrayImageCompression )
			{
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Jpeg:
				case CompressionType.Jpx:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
				{
					break;
				}
				default:
				{
					throw PDFException.Create( am.bkj(1512986887) );
				}
			}
			// Monochrome accepts Ccitt and Jbig2 in place of Jpeg and Jpx. Setting
			// MonochromeImageCompression to Jpeg therefore throws here.
			switch ( this.MonochromeImageCompression )
			{
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Ccitt:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
				case CompressionType.Jbig2:
				{
					break;
				}
				default:
				{
					throw PDFException.Create( am.bkj(1512988364) );
				}
			}
			// When false, PageContents is used exactly as the caller left it. When true, AddPages
			// is called on it first.
			if ( wholeDocument )
			{
				this.PageContents.AddPages();
			}
			// A fresh ReduceSizeInternal is built on every call and given this operation with its
			// current settings.
			ReduceSizeInternal ri = new ReduceSizeInternal( this );
			ri.Compact();
		}

		#endregion Methods

		#region Data

		/// <summary>
		/// The initializers below are the defaults the properties return. DebuggerBrowsable Never
		/// hides these fields in the debugger, so their values are seen through the properties.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private PageContents mPageContents;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedSimpleFonts = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedComplexFonts = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedUnusualFonts = false;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedCorruptFonts = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRefactorImages = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mCompressImages = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mCompressStreams = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRecompressStreams = false;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mColorImageDpi = 72.0;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CompressionType mColorImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mColorImageQuality = 50;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mGrayImageDpi = 150.0;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CompressionType mGrayImageCompression = CompressionType.Jpeg;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mGrayImageQuality = 50;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mMonochromeImageDpi = 150.0;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CompressionType mMonochromeImageCompression = CompressionType.Ccitt;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mMonochromeImageQuality = 50;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mTolerance = 0.01;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRemoveUnusedImages = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRemoveUnusedFonts = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private List<string> mWarnings;

		#endregion Data
	}
}
