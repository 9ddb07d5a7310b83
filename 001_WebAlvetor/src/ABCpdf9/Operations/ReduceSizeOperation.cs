using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations;

/// <summary>
/// Public entry point for shrinking a document. Set the options, then call Compact.
/// </summary>
[Category("Component")]
[Description("Operation to reduce the size of a document.")]
public sealed class ReduceSizeOperation : Operation
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PageContents psa;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool psd;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool psb = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool psc = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool pse = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool psf = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool psg = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double psh = 72.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompressionType psi = CompressionType.Jpeg;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int psj = 50;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double psk = 150.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompressionType psl = CompressionType.Jpeg;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int psm = 50;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double psn = 150.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompressionType pso = CompressionType.Ccitt;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int psp = 50;

	/// <summary>
	/// Preflight is on and non-clipping path operators are excluded from the page contents this
	/// operation scans.
	/// </summary>
	[Category("Settings")]
	[Description("ReduceSizeOperation constructor.")]
	public ReduceSizeOperation(Doc doc)
	{
		psa = new PageContents(doc);
		psa.ExcludeNonClippingPathOperators = true;
		psa.Preflight = true;
	}

	public PageContents PageContents
	{
		get
		{
			return psa;
		}
		set
		{
			psa = value;
		}
	}

	public bool UnembedSimpleFonts
	{
		get
		{
			return psb;
		}
		set
		{
			psb = value;
		}
	}

	public bool UnembedComplexFonts
	{
		get
		{
			return psc;
		}
		set
		{
			psc = value;
		}
	}

	public bool UnembedUnusualFonts
	{
		get
		{
			return psd;
		}
		set
		{
			psd = value;
		}
	}

	/// <summary>
	/// This operation only stores this flag; it takes effect elsewhere.
	/// </summary>
	public bool UnembedCorruptFonts
	{
		get
		{
			return pse;
		}
		set
		{
			pse = value;
		}
	}

	public bool CompressImages
	{
		get
		{
			return psf;
		}
		set
		{
			psf = value;
		}
	}

	public bool CompressStreams
	{
		get
		{
			return psg;
		}
		set
		{
			psg = value;
		}
	}

	public double ColorImageDpi
	{
		get
		{
			return psh;
		}
		set
		{
			psh = value;
		}
	}

	public CompressionType ColorImageCompression
	{
		get
		{
			return psi;
		}
		set
		{
			psi = value;
		}
	}

	public int ColorImageQuality
	{
		get
		{
			return psj;
		}
		set
		{
			psj = value;
		}
	}

	public double GrayImageDpi
	{
		get
		{
			return psk;
		}
		set
		{
			psk = value;
		}
	}

	public CompressionType GrayImageCompression
	{
		get
		{
			return psl;
		}
		set
		{
			psl = value;
		}
	}

	public int GrayImageQuality
	{
		get
		{
			return psm;
		}
		set
		{
			psm = value;
		}
	}

	public double MonochromeImageDpi
	{
		get
		{
			return psn;
		}
		set
		{
			psn = value;
		}
	}

	public CompressionType MonochromeImageCompression
	{
		get
		{
			return pso;
		}
		set
		{
			pso = value;
		}
	}

	public int MonochromeImageQuality
	{
		get
		{
			return psp;
		}
		set
		{
			psp = value;
		}
	}

	/// <summary>
	/// Checks every codec before changing anything, so an invalid setting throws and leaves the
	/// document untouched. Colour and grey images reject Ccitt and Jbig2 because those codecs are
	/// bilevel only, and monochrome images reject Jpeg and Jpx.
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
		// When wholeDocument is false, only the pages already added to PageContents are scanned
		// for images.
		if (wholeDocument)
		{
			PageContents.AddPages();
		}
		new ReduceSizeInternal(this).Compact();
	}
}
