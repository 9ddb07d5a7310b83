/*
 * Holds template settings for saving by wrapping an MSaveTemplateData created in the constructor
 * and forwarding each property and method to it. The measurement resolutions are read-only here
 * and change only through the SetMeasureResolution overloads.
 */
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12 {
[Category("Component")]
[Description("XSaveTemplateData Class.")]
public sealed class XSaveTemplateData {
	[Category("Settings")]
	[Description("The template that specifies one page per frame.")]
	public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";
	/// <summary>
	/// Assigned only in the constructor in this class, so every accessor reads and writes the same
	/// underlying object.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal WebAlvetor.ABCpdf14.Internal.MSaveTemplateData _data;
	[Category("Settings")]
	[Description("XSaveTemplateData constructor.")]
	public XSaveTemplateData() {
		_data = new MSaveTemplateData();
	}
	[Category("Settings")]
	[Description("The measurement horizontal resolution.")]
	public double MeasureDpiX {
		get { return _data.MeasureDpiX; }
	}
	[Category("Settings")]
	[Description("The vertical measurement resolution.")]
	public double MeasureDpiY {
		get { return _data.MeasureDpiY; }
	}
	[Category("Settings")]
	[Description("The smoothing for displaying images.")]
	public RasterSmoothing ImageDisplaySmoothing {
		// Converted to and from the other namespace's RasterSmoothing by numeric value, so the two
		// enums must share member values.
		get { return (RasterSmoothing)_data.ImageDisplaySmoothing; }
		set { _data.ImageDisplaySmoothing = (WebAlvetor.ABCpdf14.RasterSmoothing)value;}
	}
	[Category("Settings")]
	[Description("The JPEG quality level.")]
	public int JpegQuality {
		get { return _data.JpegQuality; }
		set { _data.JpegQuality = value;}
	}
	[Category("Settings")]
	[Description("Whether JPEG images are re-encoded in JPEG.")]
	public bool ReencodeJpeg {
		get { return _data.ReencodeJpeg; }
		set { _data.ReencodeJpeg = value;}
	}

	[Category("Settings")]
	[Description("Sets the measurement resolutions.")]
	public void SetMeasureResolution(double dpi) {
		// The single-value overload passes its one dpi value to the matching one-argument overload
		// of the wrapped data.
		_data.SetMeasureResolution(dpi);
	}

	[Category("Settings")]
	[Description("Sets the measurement resolutions.")]
	public void SetMeasureResolution(double dpiX, double dpiY) {
		_data.SetMeasureResolution(dpiX, dpiY);
	}
}
}
