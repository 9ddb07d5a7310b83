#pragma warning disable CS1591

using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The rendering settings interface.
	/// </summary>
	[Guid("D76106C4-9776-4B60-B571-51D2390CB104")]
	[Category("Component")]
	[Description("IXRendering interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXRendering
	{
		/// <summary>
		/// The factory creates objects in the same application domain, so objects passed back into
		/// this component should come from here.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// The image resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		double DotsPerInch {
			// This is a single resolution for both axes. DotsPerInchX and DotsPerInchY allow the
			// two directions to differ.
			[Description("The output resolution in dots per inch.")]
			get;
			[Description("The output resolution in dots per inch.")]
			set;
		}
		/// <summary>
		/// The horizontal image resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		double DotsPerInchX {
			// Output pixel width depends on this value. A 612 point page at 72 dpi is 612 pixels
			// wide, and at 144 dpi it is 1224 pixels.
			[Description("The horizontal output resolution in dots per inch.")]
			get;
			[Description("The horizontal output resolution in dots per inch.")]
			set;
		}
		/// <summary>
		/// The vertical image resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		double DotsPerInchY {
			[Description("The vertical output resolution in dots per inch.")]
			get;
			[Description("The vertical output resolution in dots per inch.")]
			set;
		}
		/// <summary>
		/// The image color space: one of None, RGB, RGBA, PARGB, CMYK, CMYKA, Gray or GrayA.
		/// </summary>
		[Category("Settings")]
		string ColorSpace {
			// Only the listed names (None, RGB, RGBA, PARGB, CMYK, CMYKA, Gray, GrayA) are
			// documented. Formats with an alpha channel need SaveAlpha to keep transparency in the
			// file.
			[Description("A string representation of the output colorspace.")]
			get;
			[Description("A string representation of the output colorspace.")]
			set;
		}
		/// <summary>
		/// The number of bits per channel per pixel.
		/// </summary>
		[Category("Settings")]
		int BitsPerChannel {
			// Bits per channel multiplies with the channel count. RGBA at 8 bits is 32 bits per
			// pixel.
			[Description("The output bits per color channel.")]
			get;
			[Description("The output bits per color channel.")]
			set;
		}
		/// <summary>
		/// True to anti-alias text.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasText {
			[Description("Whether to anti-alias text.")]
			get;
			[Description("Whether to anti-alias text.")]
			set;
		}
		/// <summary>
		/// True to anti-alias polygons.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasPolygons {
			[Description("Whether to anti-alias polygons.")]
			get;
			[Description("Whether to anti-alias polygons.")]
			set;
		}
		/// <summary>
		/// True to anti-alias images.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasImages {
			[Description("Whether to anti-alias images.")]
			get;
			[Description("Whether to anti-alias images.")]
			set;
		}
		/// <summary>
		/// True to anti-alias the entire scene.
		/// </summary>
		[Category("Settings")]
		bool AntiAliasScene {
			// Scene anti-aliasing is a separate switch from the text, polygon and image flags,
			// which each control one kind of content.
			[Description("Whether to apply entire scene anti-aliasing.")]
			get;
			[Description("Whether to apply entire scene anti-aliasing.")]
			set;
		}
		/// <summary>
		/// True to save the alpha channel in images with alpha.
		/// </summary>
		[Category("Settings")]
		bool SaveAlpha {
			// This only has an effect for images whose colour space carries alpha.
			[Description("Whether to save the alpha channel.")]
			get;
			[Description("Whether to save the alpha channel.")]
			set;
		}
		/// <summary>
		/// The file quality factor for lossy compression (0 to 100) in file types that support it.
		/// </summary>
		[Category("Settings")]
		int SaveQuality {
			// The range is 0 to 100, and it only has an effect for lossy formats. Lossless outputs
			// ignore it.
			[Description("The output file quality factor for lossy compression (0 to 100).")]
			get;
			[Description("The output file quality factor for lossy compression (0 to 100).")]
			set;
		}
		/// <summary>
		/// Dictates which image compression type is preferred when saving.
		/// </summary>
		[Category("Settings")]
		int SaveCompression {
			[Description("The type of compression to prefer when saving.")]
			get;
			[Description("The type of compression to prefer when saving.")]
			set;
		}
		/// <summary>
		/// Whether when saving multi-frame files the current content is appended(if supported).
		/// </summary>
		[Category("Settings")]
		bool SaveAppend {
			// Appending only applies to multi-frame formats that support it. Other formats
			// overwrite the file.
			[Description("Whether to append to (rather than overwrite) existing image files.")]
			get;
			[Description("Whether to append to (rather than overwrite) existing image files.")]
			set;
		}
		/// <summary>
		/// The path to and including the filename of the default Gray ICC colour profile to use.
		/// </summary>
		[Category("Settings")]
		string IccGray {
			// Each profile path includes the file name, not just the folder.
			[Description("The path to the default Gray ICC color profile.")]
			get;
			[Description("The path to the default Gray ICC color profile.")]
			set;
		}
		/// <summary>
		/// The path to and including the filename of the default RGB ICC colour profile to use.
		/// </summary>
		[Category("Settings")]
		string IccRgb {
			[Description("The path to the default RGB ICC color profile.")]
			get;
			[Description("The path to the default RGB ICC color profile.")]
			set;
		}
		/// <summary>
		/// The path to and including the filename of the default CMYK ICC colour profile to use.
		/// </summary>
		[Category("Settings")]
		string IccCmyk {
			[Description("The path to the default CMYK ICC color profile.")]
			get;
			[Description("The path to the default CMYK ICC color profile.")]
			set;
		}
		/// <summary>
		/// The path to and including the filename of the Output ICC colour profile to use.
		/// </summary>
		[Category("Settings")]
		string IccOutput {
			[Description("The path to the Output ICC color profile.")]
			get;
			[Description("The path to the Output ICC color profile.")]
			set;
		}
		/// <summary>
		/// True to apply overprinting - only in place where the colorspace intent is CMYK.
		/// </summary>
		[Category("Settings")]
		bool Overprint {
			// Overprint only has an effect where the colour space intent is CMYK.
			[Description("Whether to apply overprint.")]
			get;
			[Description("Whether to apply overprint.")]
			set;
		}
		/// <summary>
		/// True to render fields and widgets and flatten the appearance.
		/// </summary>
		[Category("Settings")]
		bool DrawAnnotations {
			// When true, fields and annotations are drawn into the image with their appearance
			// flattened.
			[Description("Whether to render fields and annotations.")]
			get;
			[Description("Whether to render fields and annotations.")]
			set;
		}

		/// <summary>
		/// The named separation to render (for example 'Cyan').
		/// </summary>
		[Category("Settings")]
		string NamedSeparation {
			// This names a single separation to render, for example Cyan.
			[Description("The named separation.")]
			get;
			[Description("The named separation.")]
			set;
		}
		/// <summary>
		/// Default halftone model (and any options).
		/// </summary>
		[Category("Settings")]
		string DefaultHalftone {
			[Description("Halftone type and options.")]
			get;
			[Description("Halftone type and options.")]
			set;
		}
		/// <summary>
		/// True to use embedded halftone images.
		/// </summary>
		[Category("Settings")]
		bool UseEmbeddedHalftone {
			[Description("Whether to use embedded halftones.")]
			get;
			[Description("Whether to use embedded halftones.")]
			set;
		}
		/// <summary>
		/// True to rotate pages.
		/// </summary>
		[Category("Settings")]
		bool AutoRotate {
			[Description("Whether pages should be automatically rotated.")]
			get;
			[Description("Whether pages should be automatically rotated.")]
			set;
		}

		/// <summary>
		/// The log for the last rendering operation.
		/// </summary>
		[Category("Settings")]
		string Log {
			// The log is read-only and covers only the last render, so read it before rendering
			// again.
			[Description("The log for the last render.")]
			get;
		}

		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as data.")]
		object GetData(string path);

		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		/// <remarks>
		/// The file format is determined by the file extension if the path supplied is a file name
		/// or path to existing folder. Alternatively, if the supplied path ends with no file extension
		/// the <see cref="XSaveOptions.FileExtension" /> property can be used instead to specify
		/// the file extension to use. If neither property is specified and no file extension is provided in the
		/// path then an exception is thrown.
		/// </remarks>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as a file.")]
		void Save(string path);
	}
}
