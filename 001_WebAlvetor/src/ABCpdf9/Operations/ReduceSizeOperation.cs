/*
 * Holds the public settings for shrinking a document: switches for the image, font and stream
 * passes, plus a target DPI, compression and quality for colour, gray and monochrome images.
 * Compact first checks that each image class uses a compression allowed for it and throws
 * otherwise. It can then add every page to PageContents before handing itself to
 * ReduceSizeInternal, which reads these properties while it runs. The processing and processed
 * events raised on this object let a caller cancel or observe each image and font.
 */
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations;

[Category("Component")]
[Description("Operation to reduce the size of a document.")]
public sealed class ReduceSizeOperation : Operation
{
	/// <summary>
	/// Supplies the Doc and the pages worked on. The constructor creates one for the given
	/// document, but the property setter can replace it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PageContents mPageContents;

	/// <summary>
	/// Off by default. When set, font substitution keeps names that carry none of three looked-up
	/// suffixes and matches the rest loosely, instead of requiring an installed font with that
	/// exact name.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mUnembedUnusualFonts;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mUnembedSimpleFonts = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mUnembedComplexFonts = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mUnembedCorruptFonts = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mCompressImages = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mCompressStreams = true;

	/// <summary>
	/// Defaults: colour images are scaled toward 72 dpi and JPEG at quality 50. Gray and monochrome
	/// images aim at 150 dpi, gray with JPEG at quality 50 and monochrome with CCITT.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double mColorImageDpi = 72.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompressionType mColorImageCompression = CompressionType.Jpeg;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mColorImageQuality = 50;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double mGrayImageDpi = 150.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompressionType mGrayImageCompression = CompressionType.Jpeg;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mGrayImageQuality = 50;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double mMonochromeImageDpi = 150.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompressionType mMonochromeImageCompression = CompressionType.Ccitt;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mMonochromeImageQuality = 50;

	[Category("Settings")]
	[Description("ReduceSizeOperation constructor.")]
	public ReduceSizeOperation(Doc doc)
	{
		mPageContents = new PageContents(doc);
		mPageContents.ExcludeNonClippingPathOperators = true;
		mPageContents.Preflight = true;
	}

	public PageContents PageContents
	{
		get
		{
			return mPageContents;
		}
		set
		{
			mPageContents = value;
		}
	}

	public bool UnembedSimpleFonts
	{
		get
		{
			return mUnembedSimpleFonts;
		}
		set
		{
			mUnembedSimpleFonts = value;
		}
	}

	public bool UnembedComplexFonts
	{
		get
		{
			return mUnembedComplexFonts;
		}
		set
		{
			mUnembedComplexFonts = value;
		}
	}

	public bool UnembedUnusualFonts
	{
		get
		{
			return mUnembedUnusualFonts;
		}
		set
		{
			mUnembedUnusualFonts = value;
		}
	}

	public bool UnembedCorruptFonts
	{
		get
		{
			return mUnembedCorruptFonts;
		}
		set
		{
			mUnembedCorruptFonts = value;
		}
	}

	public bool CompressImages
	{
		get
		{
			return mCompressImages;
		}
		set
		{
			mCompressImages = value;
		}
	}

	public bool CompressStreams
	{
		get
		{
			return mCompressStreams;
		}
		set
		{
			mCompressStreams = value;
		}
	}

	public double ColorImageDpi
	{
		get
		{
			return mColorImageDpi;
		}
		set
		{
			mColorImageDpi = value;
		}
	}

	public CompressionType ColorImageCompression
	{
		get
		{
			return mColorImageCompression;
		}
		set
		{
			mColorImageCompression = value;
		}
	}

	public int ColorImageQuality
	{
		get
		{
			return mColorImageQuality;
		}
		set
		{
			mColorImageQuality = value;
		}
	}

	public double GrayImageDpi
	{
		get
		{
			return mGrayImageDpi;
		}
		set
		{
			mGrayImageDpi = value;
		}
	}

	public CompressionType GrayImageCompression
	{
		get
		{
			return mGrayImageCompression;
		}
		set
		{
			mGrayImageCompression = value;
		}
	}

	public int GrayImageQuality
	{
		get
		{
			return mGrayImageQuality;
		}
		set
		{
			mGrayImageQuality = value;
		}
	}

	public double MonochromeImageDpi
	{
		get
		{
			return mMonochromeImageDpi;
		}
		set
		{
			mMonochromeImageDpi = value;
		}
	}

	public CompressionType MonochromeImageCompression
	{
		get
		{
			return mMonochromeImageCompression;
		}
		set
		{
			mMonochromeImageCompression = value;
		}
	}

	public int MonochromeImageQuality
	{
		get
		{
			return mMonochromeImageQuality;
		}
		set
		{
			mMonochromeImageQuality = value;
		}
	}

	/// <summary>
	/// Throws before touching the document if any image class has a compression not listed for it.
	/// For colour and gray that rejects Ccitt, Jbig2 and Lzw, among others; for monochrome it
	/// rejects JPEG, JPX and Lzw. With wholeDocument true, every page is added to PageContents
	/// before the work starts.
	/// </summary>
	public void Compact(bool wholeDocument)
	{
		switch (ColorImageCompression)
		{
		case CompressionType.Flate:
		case CompressionType.Jpeg:
		case CompressionType.Jpx:
		case CompressionType.AsciiHex:
		case CompressionType.Ascii85:
		case CompressionType.RunLength:
			break;
		default:
			throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512986962));
		}
		switch (GrayImageCompression)
		{
		case CompressionType.Flate:
		case CompressionType.Jpeg:
		case CompressionType.Jpx:
		case CompressionType.AsciiHex:
		case CompressionType.Ascii85:
		case CompressionType.RunLength:
			break;
		default:
			throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512986887));
		}
		switch (MonochromeImageCompression)
		{
		case CompressionType.Flate:
		case CompressionType.Ccitt:
		case CompressionType.AsciiHex:
		case CompressionType.Ascii85:
		case CompressionType.RunLength:
		case CompressionType.Jbig2:
			break;
		default:
			throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512988364));
		}
		if (wholeDocument)
		{
			PageContents.AddPages();
		}
		new ReduceSizeInternal(this).Compact();
	}
}
