using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
	/// <summary>
	/// Raster Smoothing.
	/// </summary>
	[Category("Settings"), Description("Raster Smoothing.")]
	public enum RasterSmoothing
	{
		/// <summary>
		/// Specifies the default algorithm.
		/// </summary>
		[Category("Settings"), Description("Specifies the default algorithm.")]
		Default = 0,
		/// <summary>
		/// Specifies no anti-aliasing.
		/// </summary>
		[Category("Settings"), Description("Specifies no anti-aliasing.")]
		Alias   = 1,
		/// <summary>
		/// Specifies anti-aliasing.
		/// </summary>
		[Category("Settings"), Description("Specifies anti-aliasing.")]
		AntiAlias   = 2	
	}
}
