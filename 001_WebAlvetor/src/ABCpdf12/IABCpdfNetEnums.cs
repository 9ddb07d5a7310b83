using System;
using System.ComponentModel;
/*
 * 
 * PDF Editing Software
 *
 * Purpose:
 * Standard Enumerations defined in the .NET component library
 * 
 */


namespace WebAlvetor.ABCpdf12
{
	#region Enums
	// -- BookmarkType Enumeration
	/// <summary>
	/// Bookmark creation strategy.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "Bookmark creation strategy." )]
	public enum BookmarkType
	{
		/// <summary>
		/// Use module-specific default settings.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Use module-specific default settings." )]
        DontCare = 0,
		/// <summary>
		/// Do not import any bookmarks from source documents.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Do not import any bookmarks from source documents." )]
        None,
		/// <summary>
		/// Use document headings as bookmarks.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Use document headings as bookmarks." )]
        Heading,
	}
	
	// -- CharUsageType enumeration
	/// <summary>
	/// CharUsageType Enumeration.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "CharUsageType Enumeration." )]
    [Flags()]
    public enum CharUsageType
	{
		/// <summary>
		/// Uses the default characters.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses the default characters." )]
        Default = 0,
		/// <summary>
		/// Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255." )]
        SymbolUnicode = 1,
	}

	// -- ColorOperatorType enumeration
	/// <summary>
	/// The color operator type.
	/// </summary>
	public enum ColorOperatorType
	{
		/// <summary>
		/// No color operator.
		/// </summary>
        None = 0,
		/// <summary>
		/// Device gray.
		/// </summary>
        DeviceGray = 1,
		/// <summary>
		/// Device RGB.
		/// </summary>
        DeviceRGB = 3,
		/// <summary>
		/// Device CMYK.
		/// </summary>
        DeviceCMYK = 4,
		/// <summary>
		/// A color space.
		/// </summary>
        ColorSpace = 4096,
	}

	// -- ContentAlign enumeration
	/// <summary>
	/// Content alignment.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "Content alignment." )]
    [Flags()]
	public enum ContentAlign
	{
		/// <summary>
		/// Center.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Center." )]
        Center = 0,
		/// <summary>
		/// Left.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Left." )]
        Left = 1,
		/// <summary>
		/// Right.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Right." )]
        Right = 2,
		/// <summary>
		/// Top.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Top." )]
        Top = 4,
		/// <summary>
		/// Bottom.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Bottom." )]
        Bottom = 8,
	}

	// -- ContentItemType Enumeration
	/// <summary>
	/// Content items to process.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "Content items to process." )]
	public enum ContentItemType
	{
		/// <summary>
		/// Use module-specific default settings.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Use module-specific default settings." )]
        Default = 0,
		/// <summary>
		/// Import only main content.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Import only main content." )]
        Content,
		/// <summary>
		/// Import main content and mark-up.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Import main content and mark-up." )]
        WithMarkup,
	}

	// -- ContentScaleMode Enumeration
	/// <summary>
	/// Content scale mode.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "Content scale mode." )]
    public enum ContentScaleMode
	{
		/// <summary>
		/// Make the content the biggest and completely within the area while keeping the aspect ratio.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Make the content the biggest and completely within the area while keeping the aspect ratio." )]
        ShowAll = 0,
		/// <summary>
		/// Make the content the smallest and covering the entire area while keeping the aspect ratio.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Make the content the smallest and covering the entire area while keeping the aspect ratio." )]
        NoBorder,
		/// <summary>
		/// Scale the content possibly with distortion to fit the entire area.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Scale the content possibly with distortion to fit the entire area." )]
        ExactFit,
		/// <summary>
		/// No scaling.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "No scaling." )]
        NoScale
	}

	// -- CryptMethodType enumeration
	/// <summary>
	/// EncryptionMethodType Enumeration.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "EncryptionMethodType Enumeration." )]
    public enum CryptMethodType
	{
		/// <summary>
		/// (Not supported.)
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "(Not supported.)" )]
        None = 0,
		/// <summary>
		/// No encryption.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "No encryption." )]
        Identity = 1,
		/// <summary>
		/// Uses the RC4 algorithm.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses the RC4 algorithm." )]
        V2 = 2,
		/// <summary>
		/// Uses the 128-bit AES algorithm.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses the 128-bit AES algorithm." )]
        AESV2 = 3,
		/// <summary>
		/// Uses the 256-bit AES algorithm.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses the 256-bit AES algorithm." )]
        AESV3 = 4
	}

    // -- EngineType enumeration
    /// <summary>
    /// The engine to use for HTML parsing and layout.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The engine to use for HTML parsing and layout." )]
    public enum EngineType
    {
        /// <summary>
        /// Rendering engine used in Microsoft Internet Explorer.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Rendering engine used in Microsoft Internet Explorer." )]
        MSHtml = 0,
        /// <summary>
        /// Rendering engine used in Mozilla Firefox.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Rendering engine used in Mozilla Firefox." )]
        Gecko,
        /// <summary>
        /// Rendering engine used in Google Chrome version 65.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Rendering engine used in Google Chrome version 65." )]
        Chrome65,
        /// <summary>
        /// Rendering engine used in Google Chrome version 86.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Rendering engine used in Google Chrome version 86." )]
        Chrome86,
        /// <summary>
        /// Rendering engine used in WebKit HTML to PDF.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Rendering engine used in WebKit HTML to PDF." )]
        WebKit
    }

	// -- ErrorHandlingType enumeration
	/// <summary>
	/// The error-handling option for read operations.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "The error-handling option for read operations." )]
    public enum ErrorHandlingType
	{
		/// <summary>
		/// Produces output until an error is encountered.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Produces output until an error is encountered." )]
        OutputUntilError = 0,
		/// <summary>
		/// No output is produced when an error is encountered.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "No output is produced when an error is encountered." )]
        NoOutputOnError
	}

    // -- HtmlBreakMethodType enumeration
    /// <summary>
    /// The page break logic for HTML.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The page break logic for HTML." )]
    [Flags()]
    public enum HtmlBreakMethodType
    {
        /// <summary>
        /// Uses the cumulative cohesion of all objects occupying each horizontal line.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses the cumulative cohesion of all objects occupying each horizontal line." )]
        CumulativeCohesion = 0,
        /// <summary>
        /// Uses the maximum cohesion among objects occupying each horizontal line.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Uses the maximum cohesion among objects occupying each horizontal line." )]
        MaximumCohesion = 1,
        /// <summary>
        /// Optimizes the break position globally around a candidate position.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Optimizes the break position globally around a candidate position." )]
        GlobalOptimum = 0,
        /// <summary>
        /// Optimizes the break position locally around a candidate position.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Optimizes the break position locally around a candidate position." )]
        LocalOptimum = 8,
        /// <summary>
        /// No optimization.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "No optimization." )]
        NoOptimization = 16
    }

    // -- HtmlCallback delegate
    /// <summary>
    /// The delegate called during HTML rendering.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The delegate called during HTML rendering." )]
    public delegate void HtmlCallback(string stage, object page);

    // -- HtmlEmbedCallback delegate
    /// <summary>
    /// The delegate called during HTML rendering.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The delegate called during HTML rendering." )]
    public delegate void HtmlEmbedCallback(Doc doc, HtmlEmbedInfo info);

    // -- HtmlEmbedType enumeration
    /// <summary>
    /// The content type of the embedded file.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The content type of the embedded file." )]
    public enum HtmlEmbedType
    {
        /// <summary>
        /// No content.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "No content." )]
        None = 0,
        /// <summary>
        /// SWF file.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "SWF file." )]
        Swf = 1
    }

    // -- HtmlParameterConversionType enumeration
    /// <summary>
    /// The conversion used for the values of HTML parameters.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The conversion used for the values of HTML parameters." )]
    public enum HtmlParameterConversionType
    {
        /// <summary>
        /// No conversion.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "No conversion." )]
        None = 0,
        /// <summary>
        /// Sets the value to the text content of the file pointed to by the value as a URL.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Sets the value to the text content of the file pointed to by the value as a URL." )]
        UrlToTextFileContent = 1
    }

    // -- HtmlRenderConditions enumeration
    /// <summary>
    /// The HTML rendering conditions.
    /// </summary>
    [Category ( "Settings" )]
    [Description ( "The HTML rendering conditions." )]
    [Flags()]
    public enum HtmlRenderConditions
    {
        /// <summary>
        /// Never performs the action.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Never performs the action." )]
        Never = 0,
        /// <summary>
        /// Always performs the action.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Always performs the action." )]
        Always = -1,
        /// <summary>
        /// Performs the action when the default conditions are met.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Performs the action when the default conditions are met." )]
        Default = unchecked((int)0x80000000),
        /// <summary>
        /// Performs the action when some filter is disabled.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Performs the action when some filter is disabled." )]
        OnFiltersDisabled = 1,
        /// <summary>
        /// Performs the action when only partial content is available.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Performs the action when only partial content is available." )]
        OnPartialContent = 2,
        /// <summary>
        /// Performs the action when vector-output coercion has failed.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Performs the action when vector-output coercion has failed." )]
        OnVectorCoercionFailed = 4
    }
	#endregion //Enums
}
