/*
 * Holds the settings for a size-reduction pass, plus a PageContents that decides which pages are
 * processed. The settings cover which kinds of fonts to unembed, whether to refactor or compress
 * images and streams, and, for each of color, gray and monochrome images, a target dpi,
 * compression type and quality. Compact first checks that each compression type is allowed for its
 * class of image. It then optionally adds every page to the PageContents and passes the whole
 * operation to ReduceSizeInternal, which does the actual reduction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf12.Operations {
[Category( "Component" )]
[Description( "Operation to reduce the size of a document." )]
public sealed class ReduceSizeOperation : Operation {

    /// <summary>
    /// Set up by the constructor; replacing it through the property drops those settings unless the
    /// new instance sets them again.
    /// </summary>
    PageContents m_pc;
    bool m_bFonts = true;
    bool m_bFontsCorrupt = true;
    bool m_bFontsComplex = true;
    /// <summary>
    /// Unembedding unusual fonts is off by default, unlike the other three font flags.
    /// </summary>
    bool m_bFontsUnusual;
    bool m_bImagesRefactor = true;
    bool m_bImagesSmaller = true;
    bool m_bStreams = true;
    /// <summary>
    /// Removing unused images and fonts stays off unless the caller turns it on.
    /// </summary>
    bool m_bResIm;
    bool m_bResNm;

    /// <summary>
    /// Color images default to 72 dpi, while gray and monochrome images default to 150.
    /// </summary>
    double m_dColDpi = 72.0d;
    Objects.CompressionType m_ctCol = Objects.CompressionType.Jpeg;
    int m_nColQuality = 50;

    double m_dGryDpi = 150.0d;
    Objects.CompressionType m_ctGry = Objects.CompressionType.Jpeg;
    int m_nGryQuality = 50;

    double m_dMonDpi = 150.0d;
    Objects.CompressionType m_ctMon = Objects.CompressionType.Ccitt;
    int m_nMonQuality = 50;

    double m_dPaletteTolerance = 0.01d;

    /// <summary>
    /// Has no initializer, so it stays null until something assigns it through Warnings.
    /// </summary>
    List<string> m_oWarnings;

    [Category( "Settings" )]
    [Description( "ReduceSizeOperation constructor." )]
    public ReduceSizeOperation( Doc doc ) {
        m_pc = new PageContents( doc );
        // These three PageContents flags are the operation's defaults and are applied before any
        // pages are added.
        m_pc.ExcludeNonClippingPathOperators = true;
        m_pc.IncludeColor = false;
        m_pc.Preflight = true;
    }

    public PageContents PageContents { get { return m_pc; } set { m_pc = value; } }
    public bool UnembedSimpleFonts { get { return m_bFonts; } set { m_bFonts = value; } }
    public bool UnembedComplexFonts { get { return m_bFontsComplex; } set { m_bFontsComplex = value; } }
    public bool UnembedUnusualFonts { get { return m_bFontsUnusual; } set { m_bFontsUnusual = value; } }
    public bool UnembedCorruptFonts { get { return m_bFontsCorrupt; } set { m_bFontsCorrupt = value; } }
    public bool RefactorImages { get { return m_bImagesRefactor; } set { m_bImagesRefactor = value; } }
    public bool CompressImages { get { return m_bImagesSmaller; } set { m_bImagesSmaller = value; } }
    public bool CompressStreams { get { return m_bStreams; } set { m_bStreams = value; } }
    public bool RemoveUnusedImages { get { return m_bResIm; } set { m_bResIm = value; } }
    public bool RemoveUnusedFonts { get { return m_bResNm; } set { m_bResNm = value; } }

    public double ColorImageDpi { get { return m_dColDpi; } set { m_dColDpi = value; } }
    public Objects.CompressionType ColorImageCompression { get { return m_ctCol; } set { m_ctCol = value; } }
    public int ColorImageQuality { get { return m_nColQuality; } set { m_nColQuality = value; } }

    public double GrayImageDpi { get { return m_dGryDpi; } set { m_dGryDpi = value; } }
    public Objects.CompressionType GrayImageCompression { get { return m_ctGry; } set { m_ctGry = value; } }
    public int GrayImageQuality { get { return m_nGryQuality; } set { m_nGryQuality = value; } }

    public double MonochromeImageDpi { get { return m_dMonDpi; } set { m_dMonDpi = value; } }
    public Objects.CompressionType MonochromeImageCompression { get { return m_ctMon; } set { m_ctMon = value; } }
    public int MonochromeImageQuality { get { return m_nMonQuality; } set { m_nMonQuality = value; } }

    public double PalettizationTolerance { get { return m_dPaletteTolerance; } set { m_dPaletteTolerance = value; } }

    internal List<string> Warnings { get { return m_oWarnings; } set { m_oWarnings = value; } }

    /// <summary>
    /// When wholeDocument is false, only pages already added to PageContents are processed.
    /// </summary>
    public void Compact( bool wholeDocument ) {
        // All three checks run before any pages are added, so an unsupported type throws and
        // leaves PageContents unchanged.
        switch ( ColorImageCompression ) {
        case Objects.CompressionType.None:
        case Objects.CompressionType.Flate:
        case Objects.CompressionType.Jpeg:
        case Objects.CompressionType.Jpx:
        case Objects.CompressionType.Ascii85:
        case Objects.CompressionType.AsciiHex:
        case Objects.CompressionType.RunLength:
            break;
        default:
            throw PDFException.Create( "Compression type for ColorImageCompression not supported." );
        }
        switch ( GrayImageCompression ) {
        case Objects.CompressionType.None:
        case Objects.CompressionType.Flate:
        case Objects.CompressionType.Jpeg:
        case Objects.CompressionType.Jpx:
        case Objects.CompressionType.Ascii85:
        case Objects.CompressionType.AsciiHex:
        case Objects.CompressionType.RunLength:
            break;
        default:
            throw PDFException.Create( "Compression type for GrayImageCompression not supported." );
        }
        // The monochrome set differs from the color and gray sets: it allows Ccitt and Jbig2 but
        // not Jpeg or Jpx.
        switch ( MonochromeImageCompression ) {
        case Objects.CompressionType.None:
        case Objects.CompressionType.Ccitt:
        case Objects.CompressionType.Flate:
        case Objects.CompressionType.Jbig2:
        case Objects.CompressionType.Ascii85:
        case Objects.CompressionType.AsciiHex:
        case Objects.CompressionType.RunLength:
            break;
        default:
            throw PDFException.Create( "Compression type for MonochromeCompression not supported." );
        }
        if ( wholeDocument ) {
            PageContents.AddPages();
        }
        // ReduceSizeInternal receives the operation itself, so it sees the settings as they stand
        // when Compact is called.
        ReduceSizeInternal rs = new ReduceSizeInternal( this );
        rs.Compact();
    }
}
}
