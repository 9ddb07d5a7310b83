using System.ComponentModel;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Settings for anti-aliasing in 2D graphics engine.
	/// </summary>
	[DescriptionAttribute("Raster Smoothing.")]
	[CategoryAttribute("Settings")]
	public enum RasterSmoothing
	{
		/// <summary>
		/// Specifies the default algorithm.
		/// </summary>
		[DescriptionAttribute("Specifies the default algorithm.")]
		[CategoryAttribute("Settings")]
		Default = 0,
		/// <summary>
		/// Specifies no anti-aliasing.
		/// </summary>
		[DescriptionAttribute("Specifies no anti-aliasing.")]
		[CategoryAttribute("Settings")]
		Alias = 1,
		/// <summary>
		/// Specifies anti-aliasing.
		/// </summary>
		[DescriptionAttribute("Specifies anti-aliasing.")]
		[CategoryAttribute("Settings")]
		AntiAlias = 2
	}
}
