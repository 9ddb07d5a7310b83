using System.ComponentModel;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// The read modules.
	/// </summary>
	[DescriptionAttribute("The module used for read operations.")]
	[CategoryAttribute("Settings")]
	public enum ReadModuleType
	{
		/// <summary>
		/// A default set of modules.
		/// </summary>
		[DescriptionAttribute("A default set of modules.")]
		[CategoryAttribute("Settings")]
		Default = 0,
		/// <summary>
		/// The SWF vector module.
		/// </summary>
		[DescriptionAttribute("The SWF vector module.")]
		[CategoryAttribute("Settings")]
		SwfVector = 1,
		/// <summary>
		/// The XPS module.
		/// </summary>
		[DescriptionAttribute("The XPS module.")]
		[CategoryAttribute("Settings")]
		Xps = 2,
		/// <summary>
		/// The XPS module with the XPS printer driver.
		/// </summary>
		[DescriptionAttribute("The XPS module with the XPS printer driver.")]
		[CategoryAttribute("Settings")]
		XpsAny = 3,
		/// <summary>
		/// The OpenOffice.org PDF conversion.
		/// </summary>
		[DescriptionAttribute("The OpenOffice.org PDF conversion.")]
		[CategoryAttribute("Settings")]
		OpenOffice = 4,
		/// <summary>
		/// The PDF read module.
		/// </summary>
		[DescriptionAttribute("The PDF read module.")]
		[CategoryAttribute("Settings")]
		Pdf = 5,
		/// <summary>
		/// The SVG vector import module.
		/// </summary>
		[DescriptionAttribute("The SVG vector import module.")]
		[CategoryAttribute("Settings")]
		Svg = 6,
		/// <summary>
		/// The EPS vector import module.
		/// </summary>
		[DescriptionAttribute("The EPS vector import module.")]
		[CategoryAttribute("Settings")]
		Eps = 7,
		/// <summary>
		/// The base raster image import module.
		/// </summary>
		[DescriptionAttribute("The base raster image import module.")]
		[CategoryAttribute("Settings")]
		BasicImage = 8,
		/// <summary>
		/// Microsoft Office import module.
		/// </summary>
		[DescriptionAttribute("Microsoft Office import module.")]
		[CategoryAttribute("Settings")]
		MSOffice = 20
	}
}
