using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// XSaveTemplateData Class.
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IXSaveTemplateData))]
	[Guid("1FE24F90-A5CC-4E24-93D2-993D2751606A"), ProgId("ABCpdf14.XSaveTemplateData")]
	[Category("Component"), Description("XSaveTemplateData Class.")]
	public sealed class XSaveTemplateData : IXSaveTemplateData
	{
		/// <summary>
		/// All state lives in this wrapped object. The properties and methods here only forward to
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal MSaveTemplateData _data;

		/// <summary>
		/// XSaveTemplateData constructor.
		/// </summary>
		[Category("Settings"), Description("XSaveTemplateData constructor.")]
		public XSaveTemplateData()
		{
			this._data = new MSaveTemplateData();
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IComFactory IXSaveTemplateData.ComFactory
		{
			get { return ComFactory.Instance; }
		}

		/// <summary>
		/// COM entry point where dpiY is optional. If dpiY converts to a double, separate X and Y
		/// resolutions are set. Otherwise the single-value overload is used with dpiX alone.
		/// </summary>
		void IXSaveTemplateData.SetMeasureResolution(double dpiX, object dpiY)
		{
			var a = 0.0;
			if (Utilities.ComToDouble(dpiY, ref a))
				this.SetMeasureResolution(dpiX, a);
			else
				this.SetMeasureResolution(dpiX);
		}

		/// <summary>
		/// The measurement horizontal resolution.
		/// </summary>
		[Category("Settings"), Description("The measurement horizontal resolution.")]
		public double MeasureDpiX
		{
			// Read-only here. The resolution changes only through SetMeasureResolution.
			get { return this._data.MeasureDpiX; }
		}

		/// <summary>
		/// The vertical measurement resolution.
		/// </summary>
		[Category("Settings"), Description("The vertical measurement resolution.")]
		public double MeasureDpiY
		{
			get { return this._data.MeasureDpiY; }
		}

		/// <summary>
		/// The smoothing for displaying images.
		/// </summary>
		[Category("Settings"), Description("The smoothing for displaying images.")]
		public RasterSmoothing ImageDisplaySmoothing
		{
			get { return this._data.ImageDisplaySmoothing; }
			set { this._data.ImageDisplaySmoothing = value; }
		}

		/// <summary>
		/// The JPEG quality level.
		/// </summary>
		[Category("Settings"), Description("The JPEG quality level.")]
		public int JpegQuality
		{
			get { return this._data.JpegQuality; }
			set { this._data.JpegQuality = value; }
		}

		/// <summary>
		/// Whether JPEG images are re-encoded in JPEG.
		/// </summary>
		[Category("Settings"), Description("Whether JPEG images are re-encoded in JPEG.")]
		public bool ReencodeJpeg
		{
			get { return this._data.ReencodeJpeg; }
			set { this._data.ReencodeJpeg = value; }
		}

		/// <summary>
		/// Sets the measurement resolutions.
		/// </summary>
		[Category("Settings"), Description("Sets the measurement resolutions.")]
		public void SetMeasureResolution(double dpi)
		{
			// One value is passed on for both axes. The inner object decides how it is applied.
			this._data.SetMeasureResolution(dpi);
		}

		/// <summary>
		/// Sets the measurement resolutions.
		/// </summary>
		[Category("Settings"), Description("Sets the measurement resolutions.")]
		public void SetMeasureResolution(double dpiX, double dpiY)
		{
			this._data.SetMeasureResolution(dpiX, dpiY);
		}

		/// <summary>
		/// The template that specifies one page per frame.
		/// </summary>
		[Category("Settings"), Description("The template that specifies one page per frame.")]
		public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";
	}
}
