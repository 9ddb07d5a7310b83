using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// ReadModuleType Enumeration.
	/// </summary>
	[Category("Settings"), 
	Description("The module used for read operations.")]
	public enum ReadModuleType
	{
		/// <summary>
		/// A default set of modules
		/// </summary>
		[Category("Settings"), 
		Description("A default set of modules.")]
		Default = 0,
			/// <summary>
		/// The vector module only import file
		/// </summary>
		[Category("Settings"), 
		Description("The SWF vector module.")]
		SwfVector = 1,
		
		/// <summary>
		/// The XPS module
		/// </summary>
		[Category("Settings"), 
		Description("The XPS module.")]
		Xps=2,
		
		/// <summary>
		/// The XPS module with the XPS printer driver
		/// </summary>
		[Category("Settings"), 
		Description("The XPS module with the XPS printer driver.")]
		XpsAny = 3,
		
		/// <summary>
		/// OpenOffice.org conversion
		/// </summary>
		[Category("Settings"), 
		Description("The OpenOffice.org PDF conversion.")]
		OpenOffice = 4,
		
		/// <summary>
		/// The PDF read module
		/// </summary>
		[Category("Settings"), 
		Description("The PDF read module.")]
		Pdf = 5,

		/// <summary>
		/// The SVG Vector Import.
		/// </summary>
		[Category("Settings"), 
		Description("The SVG vector import module.")]
		Svg = 6,

		/// <summary>
		/// The EPS Import.
		/// </summary>
		[Category("Settings"), 
		Description("The EPS vector import module.")]
		Eps = 7,

		/// <summary>
		/// Basic Image Display module
		/// </summary>
		[Category("Settings"), 
		Description("The base raster image import module.")]
		BasicImage = 8,

		/// <summary>
		/// Microsoft Office Import Module
		/// </summary>
		[Category("Settings"), 
		Description("Microsoft Office import module.")]
		MSOffice = 20,

		/// <summary>
		/// WordGlue Import Module
		/// </summary>
		[Category("Settings"), 
		Description("WordGlue import module.")]
		WordGlue = 21,

	}

}
