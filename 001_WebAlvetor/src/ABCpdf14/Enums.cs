#pragma warning disable 1591
using System;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// 
	///	BookmarkType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("Bookmark creation strategy.")]
	public enum BookmarkType
	{
		/// <summary>
		/// Zero, so leaving the setting unset defers to the module's own default.
		/// </summary>
		[Category("Settings")]
		[Description("Use module-specific default settings.")]
		/// <summary>
		/// 
		/// Use module-specific default settings.
		/// </summary>
		DontCare = 0,
		/// <summary>
		/// None is 1, not 0. A zero value means DontCare, not "no bookmarks".
		/// </summary>
		[Category("Settings")]
		[Description("Do not import any bookmarks from source documents.")]
		/// <summary>
		/// 
		/// Do not import any bookmarks from source documents.
		/// </summary>
		None = 1,
		[Category("Settings")]
		[Description("Use document headings as bookmarks.")]
		/// <summary>
		/// 
		/// Use document headings as bookmarks.
		/// </summary>
		Heading = 2
	}
	/// <summary>
	/// 
	///	CharUsageType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("CharUsageType Enumeration.")]
	[Flags]
	public enum CharUsageType
	{
		/// <summary>
		/// Zero keeps only the default character range.
		/// </summary>
		[Category("Settings")]
		[Description("Uses the default characters.")]
		/// <summary>
		/// 
		/// Uses the default characters.
		/// </summary>
		Default = 0,
		/// <summary>
		/// The extra range 0xf000 to 0xf0ff holds 256 codes, the same count as the range 0 to 255.
		/// </summary>
		[Category("Settings")]
		[Description("Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255.")]
		/// <summary>
		/// 
		/// Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255.
		/// </summary>
		SymbolUnicode = 1
	}
	/// <summary>
	/// 
	///	ColorOperatorType Enumeration. 
	/// 
	/// </summary>	
	public enum ColorOperatorType
	{
		/// <summary>
		/// 
		/// No operator.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// DeviceGray color operator.
		/// </summary>
		DeviceGray = 1,
		/// <summary>
		/// 
		/// DeviceRGB color operator.
		/// </summary>
		DeviceRGB = 3,
		/// <summary>
		/// 
		/// DeviceCMYK color operator.
		/// </summary>
		DeviceCMYK = 4,
		/// <summary>
		/// 
		/// ColorSpace color operator.
		/// </summary>
		ColorSpace = 4096
	}
	/// <summary>
	/// 
	///	ContentAlign Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("Content alignment.")]
	[Flags]
	public enum ContentAlign
	{
		/// <summary>
		/// Center is 0 and has no bit, so it is what remains when no edge is set, and
		/// HasFlag(Center) is always true.
		/// </summary>
		[Category("Settings")]
		[Description("Center.")]
		/// <summary>
		/// 
		/// Center.
		/// </summary>
		Center = 0,
		/// <summary>
		/// One horizontal and one vertical bit can be combined: Left | Top is 0x5, meaning the
		/// top-left corner.
		/// </summary>
		[Category("Settings")]
		[Description("Left.")]
		/// <summary>
		/// 
		/// Left.
		/// </summary>
		Left = 0x1,
		[Category("Settings")]
		[Description("Right.")]
		/// <summary>
		/// 
		/// Right.
		/// </summary>
		Right = 0x2,
		/// <summary>
		/// Top | Bottom (0xC) and Left | Right (0x3) set both opposing edges at once.
		/// </summary>
		[Category("Settings")]
		[Description("Top.")]
		/// <summary>
		/// 
		/// Top.
		/// </summary>
		Top = 0x4,
		[Category("Settings")]
		[Description("Bottom.")]
		/// <summary>
		/// 
		/// Bottom.
		/// </summary>
		Bottom = 0x8
	}
	/// <summary>
	/// 
	///	ContentItemType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("Content items to process.")]
	public enum ContentItemType
	{
		/// <summary>
		/// Zero, so an unset value defers to the module default.
		/// </summary>
		[Category("Settings")]
		[Description("Use module-specific default settings.")]
		/// <summary>
		/// 
		/// Use module-specific default settings.
		/// </summary>
		Default = 0,
		[Category("Settings")]
		[Description("Import only main content.")]
		/// <summary>
		/// 
		/// Import only main content.
		/// </summary>
		Content = 1,
		[Category("Settings")]
		[Description("Import main content and mark-up.")]
		/// <summary>
		/// 
		/// Import main content and mark-up.
		/// </summary>
		WithMarkup = 2
	}
	/// <summary>
	/// 
	///	ContentScaleMode Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("Content scale mode.")]
	public enum ContentScaleMode
	{
		/// <summary>
		/// For content 200×100 in an area 100×100, ShowAll scales by 0.5 to 100×50.
		/// </summary>
		[Category("Settings")]
		[Description("Make the content the biggest and completely within the area while keeping the aspect ratio.")]
		/// <summary>
		/// 
		/// Make the content the biggest and completely within the area while keeping the aspect ratio.
		/// </summary>
		ShowAll = 0,
		/// <summary>
		/// For the same 200×100 content in a 100×100 area, NoBorder scales by 1 to 200×100,
		/// overflowing the width.
		/// </summary>
		[Category("Settings")]
		[Description("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]
		/// <summary>
		/// 
		/// Make the content the smallest and covering the entire area while keeping the aspect ratio.
		/// </summary>
		NoBorder = 1,
		/// <summary>
		/// ExactFit scales the width and height independently, so 200×100 becomes 100×100.
		/// </summary>
		[Category("Settings")]
		[Description("Scale the content possibly with distortion to fit the entire area.")]
		/// <summary>
		/// 
		/// Scale the content possibly with distortion to fit the entire area.
		/// </summary>
		ExactFit = 2,
		[Category("Settings")]
		[Description("No scaling.")]
		/// <summary>
		/// 
		/// No scaling.
		/// </summary>
		NoScale = 3
	}
	/// <summary>
	/// 
	///	CryptMethodType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("EncryptionMethodType Enumeration.")]
	public enum CryptMethodType
	{
		/// <summary>
		/// Zero is listed but described as not supported, so an unset value is not a usable method.
		/// </summary>
		[Category("Settings")]
		[Description("(Not supported.)")]
		/// <summary>
		/// 
		/// (Not supported.)
		/// </summary>
		None = 0,
		/// <summary>
		/// Identity is the no-encryption choice; use it instead of None.
		/// </summary>
		[Category("Settings")]
		[Description("No encryption.")]
		/// <summary>
		/// 
		/// No encryption.
		/// </summary>
		Identity = 1,
		/// <summary>
		/// The values grow with strength: RC4, then 128-bit AES, then 256-bit AES.
		/// </summary>
		[Category("Settings")]
		[Description("Uses the RC4 algorithm.")]
		/// <summary>
		/// 
		/// Uses the RC4 algorithm.
		/// </summary>
		V2 = 2,
		[Category("Settings")]
		[Description("Uses the 128-bit AES algorithm.")]
		/// <summary>
		/// 
		/// Uses the 128-bit AES algorithm.
		/// </summary>
		AESV2 = 3,
		[Category("Settings")]
		[Description("Uses the 256-bit AES algorithm.")]
		/// <summary>
		/// 
		/// Uses the 256-bit AES algorithm.
		/// </summary>
		AESV3 = 4
	}
	/// <summary>
	/// 
	///	EngineType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The engine to use for HTML parsing and layout.")]
	public enum EngineType
	{
		/// <summary>
		/// Values are stored numbers, not a version order: Chrome117 (5) comes after WebKit (4).
		/// </summary>
		[Category("Settings")]
		[Description("Rendering engine used in Microsoft Internet Explorer.")]
		/// <summary>
		/// 
		/// Rendering engine used in Microsoft Internet Explorer.
		/// </summary>
		MSHtml = 0,
		[Category("Settings")]
		[Description("Rendering engine used in Mozilla Firefox.")]
		/// <summary>
		/// 
		/// Rendering engine used in Mozilla Firefox.
		/// </summary>
		Gecko = 1,
		[Category("Settings")]
		[Description("Rendering engine used in Google Chrome version 65.")]
		/// <summary>
		/// 
		/// Rendering engine used in Google Chrome version 65.
		/// </summary>
		Chrome65 = 2,
		[Category("Settings")]
		[Description("Rendering engine used in Google Chrome version 86.")]
		/// <summary>
		/// 
		/// Rendering engine used in Google Chrome version 86.
		/// </summary>
		Chrome86 = 3,
		[Category("Settings")]
		[Description("Rendering engine used in WebKit HTML to PDF.")]
		/// <summary>
		/// 
		/// Rendering engine used in WebKit HTML to PDF.
		/// </summary>
		WebKit = 4,
		/// <summary>
		/// New engines are appended with the next integer, so existing values keep their meaning.
		/// </summary>
		[Category("Settings")]
		[Description("Rendering engine used in Google Chrome version 117.")]
		/// <summary>
		/// 
		/// Rendering engine used in Google Chrome version 117.
		/// </summary>
		Chrome117 = 5,
		[Category("Settings")]
		[Description("Rendering engine used in Google Chrome version 123.")]
		/// <summary>
		/// 
		/// Rendering engine used in Google Chrome version 123.
		/// </summary>
		Chrome123 = 6,
		[Category("Settings")]
		[Description("Rendering engine used in Google Chrome version 146.")]
		/// <summary>
		/// 
		/// Rendering engine used in Google Chrome version 146.
		/// </summary>
		Chrome146 = 7,
		/// <summary>
		/// No engine chosen.
		/// </summary>
		None = -1
	}
	/// <summary>
	/// 
	///	ErrorHandlingType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The error-handling option for read operations.")]
	public enum ErrorHandlingType
	{
		/// <summary>
		/// Zero is the default: output produced before the error is kept.
		/// </summary>
		[Category("Settings")]
		[Description("Produces output until an error is encountered.")]
		/// <summary>
		/// 
		/// Produces output until an error is encountered.
		/// </summary>
		OutputUntilError = 0,
		[Category("Settings")]
		[Description("No output is produced when an error is encountered.")]
		/// <summary>
		/// 
		/// No output is produced when an error is encountered.
		/// </summary>
		NoOutputOnError = 1
	}
	/// <summary>
	/// Uses nint for the context, parameters and result, so these values are native pointer sized
	/// on both 32-bit and 64-bit processes.
	/// </summary>
	internal delegate nint GetStrDelegate(nint context, Internal.GStrFunc func, nint parameters);
	/// <summary>
	/// 
	///	HtmlBreakMethodType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The page break logic for HTML.")]
	[Flags]
	public enum HtmlBreakMethodType
	{
		/// <summary>
		/// CumulativeCohesion and GlobalOptimum are both 0. They are the defaults for two separate
		/// choices, so HasFlag cannot detect either of them.
		/// </summary>
		[Category("Settings")]
		[Description("Uses the cumulative cohesion of all objects occupying each horizontal line.")]
		/// <summary>
		/// 
		/// Uses the cumulative cohesion of all objects occupying each horizontal line.
		/// </summary>
		CumulativeCohesion = 0,
		/// <summary>
		/// Bit 0 selects the cohesion measure; bits 3 and 4 select the optimisation.
		/// MaximumCohesion | LocalOptimum is 0x9.
		/// </summary>
		[Category("Settings")]
		[Description("Uses the maximum cohesion among objects occupying each horizontal line.")]
		/// <summary>
		/// 
		/// Uses the maximum cohesion among objects occupying each horizontal line.
		/// </summary>
		MaximumCohesion = 0x1,
		/// <summary>
		/// Shares the value 0 with CumulativeCohesion, so a zero value means both defaults at once.
		/// </summary>
		[Category("Settings")]
		[Description("Optimizes the break position globally around a candidate position.")]
		/// <summary>
		/// 
		/// Optimizes the break position globally around a candidate position.
		/// </summary>
		GlobalOptimum = 0,
		[Category("Settings")]
		[Description("Optimizes the break position locally around a candidate position.")]
		/// <summary>
		/// 
		/// Optimizes the break position locally around a candidate position.
		/// </summary>
		LocalOptimum = 0x8,
		/// <summary>
		/// LocalOptimum and NoOptimization are separate bits. The enum itself does not stop both
		/// from being set (0x18).
		/// </summary>
		[Category("Settings")]
		[Description("No optimization.")]
		/// <summary>
		/// 
		/// No optimization.
		/// </summary>
		NoOptimization = 0x10
	}
	/// <summary>
	/// 
	///	HtmlCallback Delegate. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The delegate called during HTML rendering.")]
	public delegate void HtmlCallback(string stage, object page);
	/// <summary>
	/// 
	///	HtmlEmbedCallback Delegate. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The delegate called during HTML rendering.")]
	public delegate void HtmlEmbedCallback(Doc doc, HtmlEmbedInfo info);
	/// <summary>
	/// 
	///	HtmlEmbedType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The content type of the embedded file.")]
	public enum HtmlEmbedType
	{
		/// <summary>
		/// Zero, so an unset value means no embedded content.
		/// </summary>
		[Category("Settings")]
		[Description("No content.")]
		/// <summary>
		/// 
		/// No content.
		/// </summary>
		None = 0,
		[Category("Settings")]
		[Description("SWF file.")]
		/// <summary>
		/// 
		/// SWF file.
		/// </summary>
		Swf = 1
	}
	/// <summary>
	/// 
	///	HtmlParameterConversionType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The conversion used for the values of HTML parameters.")]
	public enum HtmlParameterConversionType
	{
		/// <summary>
		/// Zero, so parameter values are passed unchanged unless a conversion is set.
		/// </summary>
		[Category("Settings")]
		[Description("No conversion.")]
		/// <summary>
		/// 
		/// No conversion.
		/// </summary>
		None = 0,
		[Category("Settings")]
		[Description("Sets the value to the text content of the file pointed to by the value as a URL.")]
		/// <summary>
		/// 
		/// Sets the value to the text content of the file pointed to by the value as a URL.
		/// </summary>
		UrlToTextFileContent = 1
	}
	/// <summary>
	/// 
	///	HtmlRenderConditions Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The HTML rendering conditions.")]
	[Flags]
	public enum HtmlRenderConditions
	{
		/// <summary>
		/// Zero: with no condition bits set, the action never runs.
		/// </summary>
		[Category("Settings")]
		[Description("Never performs the action.")]
		/// <summary>
		/// 
		/// Never performs the action.
		/// </summary>
		Never = 0,
		/// <summary>
		/// -1 sets every bit, including Default and all the On… conditions, so testing any flag
		/// against Always succeeds.
		/// </summary>
		[Category("Settings")]
		[Description("Always performs the action.")]
		/// <summary>
		/// 
		/// Always performs the action.
		/// </summary>
		Always = -1,
		/// <summary>
		/// Sign bit (int.MinValue). It can be ORed with the On… bits, for example Default |
		/// OnPartialContent, and the combined value is negative.
		/// </summary>
		[Category("Settings")]
		[Description("Performs the action when the default conditions are met.")]
		/// <summary>
		/// 
		/// Performs the action when the default conditions are met.
		/// </summary>
		Default = -2147483648,
		/// <summary>
		/// The On… values are powers of two (0x1, 0x2, 0x4) and can be combined: 0x7 covers all
		/// three conditions.
		/// </summary>
		[Category("Settings")]
		[Description("Performs the action when some filter is disabled.")]
		/// <summary>
		/// 
		/// Performs the action when some filter is disabled.
		/// </summary>
		OnFiltersDisabled = 0x1,
		[Category("Settings")]
		[Description("Performs the action when only partial content is available.")]
		/// <summary>
		/// 
		/// Performs the action when only partial content is available.
		/// </summary>
		OnPartialContent = 0x2,
		[Category("Settings")]
		[Description("Performs the action when vector-output coercion has failed.")]
		/// <summary>
		/// 
		/// Performs the action when vector-output coercion has failed.
		/// </summary>
		OnVectorCoercionFailed = 0x4
	}
}
