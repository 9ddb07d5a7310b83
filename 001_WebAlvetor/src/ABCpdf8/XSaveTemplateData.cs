using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Class which represents data used when saving via a template.
	/// </summary>
	/// <seealso cref="XSaveOptions" />
	/// <seealso cref="Doc.Save(string,WebAlvetor.ABCpdf8.XSaveOptions)"/>
	/// <seealso cref="Doc.Export(string,WebAlvetor.ABCpdf8.XSaveOptions)"/>
	[Category("Component"), Description("XSaveTemplateData Class.")]
	public sealed class XSaveTemplateData	{
		/// <summary>
		/// All state is held in this data object; the wrapper keeps no fields of its own.
		/// </summary>
		internal MSaveTemplateData _data;

		/// <summary>
		/// XSaveTemplateData constructor.
		/// </summary>
		[Category("Settings"), Description("XSaveTemplateData constructor.")]
		public XSaveTemplateData()	{
			// Each instance owns a fresh data object, so template data is never shared between
			// instances unless the same instance is assigned twice.
			_data = new MSaveTemplateData();
		}

		/// <summary>
		/// The measurement horizontal resolution.
		/// </summary>
		[Category("Settings"),Description("The measurement horizontal resolution.")]
		public double MeasureDpiX { get { return _data.MeasureDpiX; } }

		/// <summary>
		/// The vertical measurement resolution.
		/// </summary>
		[Category("Settings"),Description("The vertical measurement resolution.")]
		public double MeasureDpiY { get { return _data.MeasureDpiY; } }

		/// <summary>
		/// The smoothing for displaying images.
		/// </summary>
		[Category("Settings"),Description("The smoothing for displaying images.")]
		public RasterSmoothing ImageDisplaySmoothing {
			// The cast between the two RasterSmoothing types relies on their numeric values
			// matching.
			get { return (RasterSmoothing)_data.ImageDisplaySmoothing; }
			set { _data.ImageDisplaySmoothing = (ABCpdf14.RasterSmoothing)value; }
		}

		/// <summary>
		/// The JPEG quality level.
		/// </summary>
		[Category("Settings"),Description("The JPEG quality level.")]
		public int JpegQuality {
			get { return _data.JpegQuality; }
			set { _data.JpegQuality = value; }
		}

		/// <summary>
		/// Whether JPEG images are re-encoded in JPEG.
		/// </summary>
		[Category("Settings"),Description("Whether JPEG images are re-encoded in JPEG.")]
		public bool ReencodeJpeg {
			get { return _data.ReencodeJpeg; }
			set { _data.ReencodeJpeg = value; }
		}

		/// <summary>
		/// Sets the measurement resolutions.
		/// </summary>
		[Category("Settings"),Description("Sets the measurement resolutions.")]
		public void SetMeasureResolution(double dpi) {
			// The single-value overload passes the one resolution through, so it is expected to
			// apply to both X and Y.
			_data.SetMeasureResolution(dpi);
		}

		/// <summary>
		/// Sets the measurement resolutions.
		/// </summary>
		[Category("Settings"),Description("Sets the measurement resolutions.")]
		public void SetMeasureResolution(double dpiX, double dpiY) {
			_data.SetMeasureResolution(dpiX, dpiY);
		}
	}
}
