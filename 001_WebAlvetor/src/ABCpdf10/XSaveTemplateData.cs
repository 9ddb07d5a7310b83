using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf10;

namespace WebAlvetor.ABCpdf10 {
	/// <summary>
	/// XSaveTemplateData Class.
	/// </summary>
	[Category("Component"), Description("XSaveTemplateData Class.")]
	public sealed class XSaveTemplateData
	{
    /// <summary>
    /// The default template name for building export documents one page per export.
    /// </summary>
    [Category("Settings"),Description("The template that specifies one page per frame.")]
    public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";

    /// <summary>
    /// All settings are held in this managed template object. Each instance owns its own object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal WebAlvetor.ABCpdf14.Internal.MSaveTemplateData _data;
	  /// <summary>
	  /// XSaveTemplateData constructor.
	  /// </summary>
	  [Category("Settings"),Description("XSaveTemplateData constructor.")]
	  public XSaveTemplateData ()
	  {
      // A fresh template data object starts with whatever defaults MSaveTemplateData provides.
      _data = new WebAlvetor.ABCpdf14.Internal.MSaveTemplateData();
	  }
    /// <summary>
    /// The measurement horizontal resolution.
    /// </summary>
    [Category("Settings"),Description("The measurement horizontal resolution.")]
    public double MeasureDpiX => _data.MeasureDpiX;
    /// <summary>
    /// The measurement vertical resolution.
    /// </summary>
    [Category("Settings"),Description("The vertical measurement resolution.")]
    public double MeasureDpiY => _data.MeasureDpiY;
    /// <summary>
    /// The smoothing for displaying images.
    /// </summary>
    [Category("Settings"),Description("The smoothing for displaying images.")]
    public RasterSmoothing ImageDisplaySmoothing { 
      // The smoothing value is converted by numeric cast between the two RasterSmoothing enums, so
      // their values must match.
      get => (RasterSmoothing)_data.ImageDisplaySmoothing;
      set => _data.ImageDisplaySmoothing = (WebAlvetor.ABCpdf14.RasterSmoothing)value; 
    }
    /// <summary>
    /// The jpeg quality level.
    /// </summary>
    [Category("Settings"),Description("The JPEG quality level.")]
    public int JpegQuality { 
      get => _data.JpegQuality;
      set => _data.JpegQuality = value; 
    }
    /// <summary>
    /// Whether to re-encode jpegs.
    /// </summary>
    [Category("Settings"),Description("Whether JPEG images are re-encoded in JPEG.")]
    public bool ReencodeJpeg {
      get => _data.ReencodeJpeg;
      set => _data.ReencodeJpeg = value;
    }
    /// <summary>
		/// Sets the measurement resolutions to the same value.
    /// </summary>
    /// <param name="dpi">Resolution in both X and Y.</param>
    [Category("Settings"),Description("Sets the measurement resolutions.")]
    public void SetMeasureResolution(double dpi) => _data.SetMeasureResolution(dpi);
    /// <summary>
    /// Sets the measurement resolutions.
    /// </summary>
    /// <param name="dpiX">X Resolution.</param>
    /// <param name="dpiY">Y Resolution.</param>
    [Category("Settings"),Description("Sets the measurement resolutions.")]
    public void SetMeasureResolution(double dpiX,double dpiY) => _data.SetMeasureResolution(dpiX,dpiY);
  }
}
