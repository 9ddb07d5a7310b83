using System.ComponentModel;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Raster Smoothing.
	/// </summary>
	[Category("Settings")]
	[Description("Raster Smoothing.")]
	public enum RasterSmoothing
	{

		/// <summary>
		/// Specifies the default algorithm.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies the default algorithm.")]
		Default,

		/// <summary>
		/// Specifies no anti-aliasing.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies no anti-aliasing.")]
		Alias,

		/// <summary>
		/// Specifies anti-aliasing.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies anti-aliasing.")]
		AntiAlias
	}

	/// <summary>
	/// The module used for read operations.
	/// </summary>
	/// <remarks>
	/// Reading from any type of file format can be accomplished through several means:
	/// you can use the default modules or highly-optimized bespoke modules when the file format
	/// is known in advance,
	/// or you can use a platform-provided module.
	/// You can read from:
	/// <ul>
	/// <li>a <b>vector</b> format (<i>e.g.</i> MS Office format - DOC, XLS, PPT and MSG)</li>
	/// <li>a <b>raster</b> format (<i>e.g.</i> MS HDPhoto - WDP)</li>
	/// <li>a <b>file type/extension</b> supported by a particular platform.
	/// (<i>e.g.</i> CUR, ICO, GIF, JPG, JP2/JPX, PCX, PNG, TGA, TIF and WEBP - enabled by WPF).</li>
	/// </ul>
	/// Adobe's PDF format is also supported as a means of conversion.
	/// </remarks>
	[Category("Settings")]
	[Description("The module used for read operations.")]
	public enum ReadModuleType
	{
		/// <summary>
		/// Uses a default set of modules.
		/// </summary>
		[Category("Settings")]
		[Description("A default set of modules.")]
		Default,

		/// <summary>
		/// The SWF vector module.
		/// </summary>
		[Category("Settings")]
		[Description("The SWF vector module.")]
		SwfVector = 1,

		/// <summary>
		/// The XPS module.
		/// </summary>
		[Category("Settings")]
		[Description("The XPS module.")]
		Xps,

		/// <summary>
		/// The XPS module with the XPS printer driver.
		/// </summary>
		[Category("Settings")]
		[Description("The XPS module with the XPS printer driver.")]
		XpsAny,

		/// <summary>
		/// The OpenOffice.org PDF conversion.
		/// </summary>
		[Category("Settings")]
		[Description("The OpenOffice.org PDF conversion.")]
		OpenOffice,

		/// <summary>
		/// The PDF read module.
		/// </summary>
		[Category("Settings")]
		[Description("The PDF read module.")]
		Pdf,

		/// <summary>
		/// The SVG vector import module.
		/// </summary>
		[Category("Settings")]
		[Description("The SVG vector import module.")]
		Svg,

		/// <summary>
		/// The EPS vector import module.
		/// </summary>
		[Category("Settings")]
		[Description("The EPS vector import module.")]
		Eps,

		/// <summary>
		/// The base raster image import module.
		/// </summary>
		[Category("Settings")]
		[Description("The base raster image import module.")]
		BasicImage,

		/// <summary>
		/// The tiff import module.
		/// </summary>
		[Category("Settings")]
		[Description("The tiff import module.")]
		Tiff,

		/// <summary>
		/// The Photoshop import module.
		/// </summary>
		[Category("Settings")]
		[Description("The Photoshop import module.")]
		Photoshop = 13,

		/// <summary>
		/// Microsoft Office import module.
		/// </summary>
		[Category("Settings")]
		[Description("Microsoft Office import module.")]
		MSOffice = 20,

		/// <summary>
		/// WordGlue import module.
		/// </summary>
		[Category("Settings")]
		[Description("WordGlue import module.")]
		WordGlue = 21,

		/// <summary>
		/// Rich Text Format (RTF) import module.
		/// </summary>
		[Category("Settings")]
		[Description("Rich Text Format (RTF) import module.")]
		RichTextFormat = 22,

		/// <summary>
		/// JPEG 2000 (JP2 / JPX) import module.
		/// </summary>
		[Category("Settings")]
		[Description("JPEG 2000 (JP2 / JPX) import module.")]
		Jpeg2000 = 23,

		/// <summary>
		/// EMF and WMF vector import module.
		/// </summary>
		[Category("Settings")]
		[Description("EMF and WMF vector import module.")]
		EmfVector = 24,

		/// <summary>
		/// Google WebP import module.
		/// </summary>
		[Category("Settings")]
		[Description("Google WebP import module.")]
		WebP = 25,

		/// <summary>
		/// Portable Graphics Format (PNG) import module.
		/// </summary>
		[Category("Settings")]
		[Description("Portable Graphics Format (PNG) import module.")]
		Png = 26,

		/// <summary>
		/// Graphics Interchange Format (GIF) import module.
		/// </summary>
		[Category("Settings")]
		[Description("Graphics Interchange Format (GIF) import module.")]
		Gif = 27,

		/// <summary>
		/// Joint Photographic Expert Group (JPEG) JFIF import module.
		/// </summary>
		[Category("Settings")]
		[Description("Joint Photographic Expert Group (JPEG) JFIF import module.")]
		Jpeg = 28,

		/// <summary>
		/// Bitmap Image File (BMP) import module.
		/// </summary>
		[Category("Settings")]
		[Description("Bitmap Image File (BMP) import module.")]
		Bmp = 29,

		/// <summary>
		/// The native Flash module for SWF data.  You should prefer the SwfVector module over this one.
		/// </summary>
		[Category("Settings")]
		[Description("The native Flash module for SWF data. You should prefer the SwfVector module over this one.")]
		FlashNative = 30
	}

	/// <summary>
	/// The condition of the state of thread or process.
	/// </summary>
	[Category("Settings")]
	[Description("The condition of the state of thread or process.")]
	public enum TaskState
	{
		/// <summary>
		/// No thread or process.
		/// </summary>
		[Category("Settings")]
		[Description("No thread or process.")]
		None,

		/// <summary>
		/// Idle threads or processes.
		/// </summary>
		[Category("Settings")]
		[Description("Idle threads or processes.")]
		Idle,

		/// <summary>
		/// Threads or processes that are idle or when they become idle.
		/// </summary>
		[Category("Settings")]
		[Description("Threads or processes that are idle or when they become idle.")]
		AllWhenBecomeIdle,

		/// <summary>
		/// All threads or processes.
		/// </summary>
		[Category("Settings")]
		[Description("All threads or processes.")]
		All,

		/// <summary>
		/// Only whether the pool can close is checked; no thread or process is ended.
		/// </summary>
		Done,

	};

	/// <summary>
	/// The module for obtaining URI/HTML data.
	/// </summary>
	[Category("Settings")]
	[Description("The module for obtaining URI/HTML data.")]
	public enum TransferModuleType
	{
		/// <summary>
		/// Uses the default module.
		/// </summary>
		[Category("Settings")]
		[Description("Uses the default module.")]
		Default,

		/// <summary>
		/// Uses the engine's module.
		/// </summary>
		[Category("Settings")]
		[Description("Uses the engine's module.")]
		EngineTransfer,

		/// <summary>
		/// Uses System.Net.WebRequest.
		/// </summary>
		[Category("Settings")]
		[Description("Uses System.Net.WebRequest.")]
		NetWebRequest,

		/// <summary>
		/// Uses System.Net.WebRequest when access by the engine's module has been denied.
		/// </summary>
		[Category("Settings")]
		[Description("Uses System.Net.WebRequest when access by the engine's module has been denied.")]
		RetryNetWebRequestOnEngineAccessDenied = 33
	}

	/// <summary>
	/// UnitType Enumeration.
	/// </summary>
	/// <remarks>
	/// 1 Didot Point = 1.065 PostScript Points <br/>
	/// 1 Cicero = 12 Didot Points
	/// </remarks>
	[Category("Settings")]
	[Description("UnitType Enumeration.")]
	public enum UnitType
	{
		/// <summary>
		/// PostScript Points - 1/72 of an Inch.
		/// </summary>
		[Category("Settings")]
		[Description("PostScript Points - 1/72 of an Inch.")]
		Points,

		/// <summary>
		/// Twentieths of a Point - 1/20 of a PostScript Point.
		/// </summary>
		[Category("Settings")]
		[Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
		Twips,

		/// <summary>
		/// Didot Points - 1/72 of a French Royal Inch.
		/// </summary>
		[Category("Settings")]
		[Description("Didot Points - 1/72 of a French Royal Inch.")]
		Didots,

		/// <summary>
		/// ATA Points - 1/72.272 of an Inch.
		/// </summary>
		[Category("Settings")]
		[Description("ATA Points - 1/72.272 of an Inch.")]
		ATAPoints,

		/// <summary>
		/// TeX Points - 1/72.27 of an Inch.
		/// </summary>
		[Category("Settings")]
		[Description("TeX Points - 1/72.27 of an Inch.")]
		TeXPoints,

		/// <summary>
		/// L'Imprimerie Nationale Points - 0.4 mm.
		/// </summary>
		[Category("Settings")]
		[Description("L'Imprimerie Nationale Points - 0.4 mm.")]
		INPoints,

		/// <summary>
		/// Picas - 12 PostScript Points.
		/// </summary>
		[Category("Settings")]
		[Description("Picas - 12 PostScript Points.")]
		Picas,

		/// <summary>
		/// Ciceros - 12 Didot Points.
		/// </summary>
		[Category("Settings")]
		[Description("Ciceros - 12 Didot Points.")]
		Ciceros,

		/// <summary>
		/// ATA Ciceros - 12 ATA Points.
		/// </summary>
		[Category("Settings")]
		[Description("ATA Ciceros - 12 ATA Points.")]
		ATACiceros,

		/// <summary>
		/// TeX Ciceros - 12 TeX Points.
		/// </summary>
		[Category("Settings")]
		[Description("TeX Ciceros - 12 TeX Points.")]
		TeXCiceros,

		/// <summary>
		/// Microns - millionths of a metre.
		/// </summary>
		[Category("Settings")]
		[Description("Microns - millionths of a metre.")]
		Microns,

		/// <summary>
		/// Milimeters - thousandths of a metre.
		/// </summary>
		[Category("Settings")]
		[Description("Milimeters - thousandths of a metre.")]
		Mm,

		/// <summary>
		/// Centimeters - hundredths of a metre.
		/// </summary>
		[Category("Settings")]
		[Description("Centimeters - hundredths of a metre.")]
		Cm,

		/// <summary>
		/// Meters.
		/// </summary>
		[Category("Settings")]
		[Description("Meters.")]
		M,

		/// <summary>
		/// Inches.
		/// </summary>
		[Category("Settings")]
		[Description("Inches.")]
		Inches,

		/// <summary>
		/// Feet.
		/// </summary>
		[Category("Settings")]
		[Description("Feet.")]
		Feet
	}

	/// <summary>
	/// The request method for URL.
	/// </summary>
	[Category("Settings")]
	[Description("The request method for URL.")]
	public enum UrlRequestMethodType
	{
		/// <summary>
		/// The GET request method. 
		/// </summary>
		[Category("Settings")]
		[Description("The GET request method.")]
		Get,

		/// <summary>
		/// The POST request method.
		/// </summary>
		[Category("Settings")]
		[Description("The POST request method.")]
		Post
	}
}
