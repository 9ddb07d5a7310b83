using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The XSaveTemplateData interface.
	/// </summary>
	[Guid("79E13524-806B-4F77-A9AC-51865CF5700B")]
	[Category("Component")]
	[Description("IXSaveTemplateData interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXSaveTemplateData
	{
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// The measurement horizontal resolution.
		/// </summary>
		[Category("Settings")]
		double MeasureDpiX {
			// Measure resolutions are read-only and can only be set through SetMeasureResolution.
			[Description("The measurement horizontal resolution.")]
			get;
		}
		/// <summary>
		/// The measurement vertical resolution.
		/// </summary>
		[Category("Settings")]
		double MeasureDpiY {
			[Description("The measurement vertical resolution.")]
			get;
		}
		/// <summary>
		/// The JPEG quality level.
		/// </summary>
		/// <remarks>
		/// A value from 0 (low quality, high compression) to 100 (high quality, low compression).
		/// </remarks>
		[Category("Settings")]
		int JpegQuality {
			// 0 means low quality with high compression, and 100 means high quality with low
			// compression.
			[Description("The JPEG quality level.")]
			get;
			[Description("The JPEG quality level.")]
			set;
		}
		/// <summary>
		/// True to re-encode JPEG images in JPEG.
		/// </summary>
		[Category("Settings")]
		bool ReencodeJpeg {
			// When false, existing JPEG data may be kept rather than recompressed at JpegQuality.
			[Description("Whether JPEG images are re-encoded in JPEG.")]
			get;
			[Description("Whether JPEG images are re-encoded in JPEG.")]
			set;
		}

		/// <summary>
		/// Sets the measurement resolutions.
		/// </summary>
		/// <remarks>
		/// The density indicates the detail which will be retained relative to source images. If
		/// a greater density is supplied than the images are natively stored at then there is no
		/// improvement in quality. Providing a higher resolution is only useful if you intend to
		/// further resize at a later stage.
		/// </remarks>
		/// <param name="dpiX">Dots per inch measured in the horizontal direction.</param>
		/// <param name="dpiY">Optional dots per inch measured in the vertical direction.</param>
		[Category("Settings")]
		[Description("Sets the measurement resolutions.")]
		void SetMeasureResolution(double dpiX, [Optional] object dpiY);

	}
}
