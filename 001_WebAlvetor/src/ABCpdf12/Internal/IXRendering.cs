using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// IXRendering interface.
	/// </summary>
	[Description("IXRendering interface.")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("D76106C4-9776-4B60-B571-51D2390CB104")]
	[Category("Component")]
	public interface IXRendering
	{
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory
		{
			// Read-only, as on the other interfaces.
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// The output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		double DotsPerInch
		{
			// A single setting for both axes; DotsPerInchX and DotsPerInchY allow different
			// horizontal and vertical values.
			[Description("The output resolution in dots per inch.")]
			get;
			[Description("The output resolution in dots per inch.")]
			set;
		}
		/// <summary>
		/// The horizontal output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		double DotsPerInchX
		{
			// For example, at 144 DPI a 612-point page width renders to 612 / 72 * 144 = 1224
			// pixels.
			[Description("The horizontal output resolution in dots per inch.")]
			get;
			[Description("The horizontal output resolution in dots per inch.")]
			set;
		}
		/// <summary>
		/// The vertical output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		double DotsPerInchY
		{
			[Description("The vertical output resolution in dots per inch.")]
			get;
			[Description("The vertical output resolution in dots per inch.")]
			set;
		}
		/// <summary>
		/// A string representation of the output colorspace.
		/// </summary>
		[Category("Settings")]
		string ColorSpace
		{
			[Description("A string representation of the output colorspace.")]
			get;
			[Description("A string representation of the output colorspace.")]
			set;
		}
		/// <summary>
		/// The output bits per color channel.
		/// </summary>
		[Category("Settings")]
		int BitsPerChannel
		{
			[Description("The output bits per color channel.")]
			get;
			[Description("The output bits per color channel.")]
			set;
		}
		/// <summary>
		/// Whether to anti-alias text.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasText
		{
			[Description("Whether to anti-alias text.")]
			get;
			[Description("Whether to anti-alias text.")]
			set;
		}
		/// <summary>
		/// Whether to anti-alias polygons.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasPolygons
		{
			[Description("Whether to anti-alias polygons.")]
			get;
			[Description("Whether to anti-alias polygons.")]
			set;
		}
		/// <summary>
		/// Whether to anti-alias images.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasImages
		{
			[Description("Whether to anti-alias images.")]
			get;
			[Description("Whether to anti-alias images.")]
			set;
		}
		/// <summary>
		/// Whether to apply entire scene anti-aliasing.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasScene
		{
			[Description("Whether to apply entire scene anti-aliasing.")]
			get;
			[Description("Whether to apply entire scene anti-aliasing.")]
			set;
		}
		/// <summary>
		/// Whether to save the alpha channel.
		/// </summary>
		[Category("Settings")]
		bool SaveAlpha
		{
			[Description("Whether to save the alpha channel.")]
			get;
			[Description("Whether to save the alpha channel.")]
			set;
		}
		/// <summary>
		/// The output file quality factor for lossy compression (0 to 100).
		/// </summary>
		[Category("Settings")]
		int SaveQuality
		{
			// Valid range is 0 to 100, and it only affects lossy output formats.
			[Description("The output file quality factor for lossy compression (0 to 100).")]
			get;
			[Description("The output file quality factor for lossy compression (0 to 100).")]
			set;
		}
		/// <summary>
		/// The type of compression to prefer when saving.
		/// </summary>
		[Category("Settings")]
		int SaveCompression
		{
			[Description("The type of compression to prefer when saving.")]
			get;
			[Description("The type of compression to prefer when saving.")]
			set;
		}
		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[Category("Settings")]
		bool SaveAppend
		{
			// When false, an existing image file at the target path is overwritten.
			[Description("Whether to append to (rather than overwrite) existing image files.")]
			get;
			[Description("Whether to append to (rather than overwrite) existing image files.")]
			set;
		}
		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		string IccGray
		{
			[Description("The path to the default Gray ICC color profile.")]
			get;
			[Description("The path to the default Gray ICC color profile.")]
			set;
		}
		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		string IccRgb
		{
			[Description("The path to the default RGB ICC color profile.")]
			get;
			[Description("The path to the default RGB ICC color profile.")]
			set;
		}
		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		string IccCmyk
		{
			[Description("The path to the default CMYK ICC color profile.")]
			get;
			[Description("The path to the default CMYK ICC color profile.")]
			set;
		}
		/// <summary>
		/// The path to the Output ICC color profile.
		/// </summary>
		[Category("Settings")]
		string IccOutput
		{
			[Description("The path to the Output ICC color profile.")]
			get;
			[Description("The path to the Output ICC color profile.")]
			set;
		}
		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings")]
		bool Overprint
		{
			[Description("Whether to apply overprint.")]
			get;
			[Description("Whether to apply overprint.")]
			set;
		}
		/// <summary>
		/// Whether to render fields and annotations.
		/// </summary>
		[Category("Settings")]
		bool DrawAnnotations
		{
			[Description("Whether to render fields and annotations.")]
			get;
			[Description("Whether to render fields and annotations.")]
			set;
		}
		/// <summary>
		/// The named separation.
		/// </summary>
		[Category("Settings")]
		string NamedSeparation
		{
			[Description("The named separation.")]
			get;
			[Description("The named separation.")]
			set;
		}
		/// <summary>
		/// Halftone type and options.
		/// </summary>
		[Category("Settings")]
		string DefaultHalftone
		{
			[Description("Halftone type and options.")]
			get;
			[Description("Halftone type and options.")]
			set;
		}
		/// <summary>
		/// Whether to use embedded halftones.
		/// </summary>
		[Category("Settings")]
		bool UseEmbeddedHalftone
		{
			[Description("Whether to use embedded halftones.")]
			get;
			[Description("Whether to use embedded halftones.")]
			set;
		}
		/// <summary>
		/// Whether pages should be automatically rotated.
		/// </summary>
		[Category("Settings")]
		bool AutoRotate
		{
			[Description("Whether pages should be automatically rotated.")]
			get;
			[Description("Whether pages should be automatically rotated.")]
			set;
		}
		/// <summary>
		/// The log for the last render.
		/// </summary>
		[Category("Settings")]
		String Log
		{
			// Read-only, and it covers only the most recent render.
			[Description("The log for the last render.")]
			get;
		}
		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as data.")]
		Object GetData(String path);
		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as a file.")]
		void Save(String path);
	}
}
