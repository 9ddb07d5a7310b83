using System.Drawing.Imaging;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// RasterSmoothing Enumeration.
	/// </summary>
	[Category("Settings"), 
	Description("Raster Smoothing.")]
	public enum RasterSmoothing
	{
		/// <summary>
		/// Specifies the default algorithm.
		/// </summary>
		[Category("Settings"), 
		Description("Specifies the default algorithm.")]
		Default = 0,
		
		/// <summary>
		/// Specifies an algorithm without high quality performance in drawing.
		/// </summary>
		[Category("Settings"), 
		Description("Specifies no anti-aliasing.")]
		Alias = 1,

		/// <summary>
		/// Specifies an algorithm with high quality performance in drawing.
		/// </summary>
		[Category("Settings"), 
		Description("Specifies anti-aliasing.")]
		AntiAlias = 2,
	}

}
