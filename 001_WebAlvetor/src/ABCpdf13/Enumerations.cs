using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf13 {

    /// <summary>
    /// The bookmark creation strategy.
    /// </summary>
    [Category("Settings")]
    [Description("Bookmark creation strategy.")]
    public enum BookmarkType
    {
        /// <summary>
        /// Uses a module-specific default setting.
        /// </summary>
        [Category("Settings")]
        [Description("Use module-specific default settings.")]
        DontCare = 0,
        /// <summary>
        /// Does not import any bookmarks from the source documents.
        /// </summary>
        [Category("Settings")]
        [Description("Do not import any bookmarks from source documents.")]
        None = 1,
        /// <summary>
        /// Uses document headings as bookmarks.
        /// </summary>
        [Category("Settings")]
        [Description("Use document headings as bookmarks.")]
        Heading = 2
    }
    /// <summary>
    /// Identifies CharUsageType as types of characters usage.
    /// </summary>
    [Category("Settings")]
    [Description("CharUsageType Enumeration.")]
    [Flags]
    public enum CharUsageType {
        /// <summary>
        /// Uses the default characters.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the default characters.")]
        Default = 0,
        /// <summary>
        /// Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255. This is compatible with the ABCMath font and extends the symbol character range (since version 10.0.0.0). Other symbol character codes are rarely required in PDF.
        /// </summary>
        [Category("Settings")]
        [Description("Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255.")]
        SymbolUnicode = 1
    }
    /// <summary>
    /// The ColorOperatorType Enumeration.
    /// </summary>
    public enum ColorOperatorType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// The DeviceGray colorspace.
        /// </summary>
        DeviceGray = 1,
        /// <summary>
        /// The DeviceRGB colorspace.
        /// </summary>
        DeviceRGB = 3,
        /// <summary>
        /// The DeviceCMYK colorspace.
        /// </summary>
        DeviceCMYK = 4,
        /// <summary>
        /// A custom colorspace.
        /// </summary>
        ColorSpace = 4096
    }
    /// <summary>
    /// The content align.
    /// </summary>
    [Category("Settings")]
    [Description("Content alignment.")]
    [Flags]
    public enum ContentAlign
    {
        /// <summary>
        /// Centered.
        /// </summary>
        [Category("Settings")]
        [Description("Center.")]
        Center = 0,
        /// <summary>
        /// To the left.
        /// </summary>
        [Category("Settings")]
        [Description("Left.")]
        Left = 1,
        /// <summary>
        /// To the right.
        /// </summary>
        [Category("Settings")]
        [Description("Right.")]
        Right = 2,
        /// <summary>
        /// At the top.
        /// </summary>
        [Category("Settings")]
        [Description("Top.")]
        Top = 4,
        /// <summary>
        /// At the bottom.
        /// </summary>
        [Category("Settings")]
        [Description("Bottom.")]
        Bottom = 8
    }
    /// <summary>
    /// The content item to import for conversions from PDF to HTML.
    /// </summary>
    [Category("Settings")]
    [Description("Content items to process.")]
    public enum ContentItemType
    {
        /// <summary>
        /// Default items are used.
        /// </summary>
        [Category("Settings")]
        [Description("Use module-specific default settings.")]
        Default = 0,
        /// <summary>
        /// Only the content without any mark-up.
        /// </summary>
        [Category("Settings")]
        [Description("Import only main content.")]
        Content = 1,
        /// <summary>
        /// The content with mark-up (including layout).
        /// </summary>
        [Category("Settings")]
        [Description("Import main content and mark-up.")]
        WithMarkup = 2
    }
    /// <summary>
    /// The content scaling mode.
    /// </summary>
    [Category("Settings")]
    [Description("Content scale mode.")]
    public enum ContentScaleMode
    {
        /// <summary>
        /// Makes the content the biggest possible and place it entirely within the area while keeping its aspect ratio.
        /// </summary>
        [Category("Settings")]
        [Description("Make the content the biggest and completely within the area while keeping the aspect ratio.")]
        ShowAll = 0,
        /// <summary>
        /// Makes the content the smalllest possible and place it to fill the entire area while keeping its aspect ratio.
        /// </summary>
        [Category("Settings")]
        [Description("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]
        NoBorder = 1,
        /// <summary>
        /// Makes the content the same size as the area but possibly distorted.
        /// </summary>
        [Category("Settings")]
        [Description("Scale the content possibly with distortion to fit the entire area.")]
        ExactFit = 2,
        /// <summary>
        /// Places the content without any scaling.
        /// </summary>
        [Category("Settings")]
        [Description("No scaling.")]
        NoScale = 3
    }
    /// <summary>
    /// Determines the encryption algorithm.
    /// </summary>
    [Category("Settings")]
    [Description("EncryptionMethodType Enumeration.")]
    public enum CryptMethodType {
        /// <summary>
        /// Not supported.
        /// </summary>
        [Category("Settings")]
        [Description("(Not supported.)")]
        None = 0,
        /// <summary>
        /// No encryption.
        /// </summary>
        [Category("Settings")]
        [Description("No encryption.")]
        Identity,
        /// <summary>
        /// Uses 40-128-bit RC4 algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the RC4 algorithm.")]
        V2,
        /// <summary>
        /// Uses 128-bit AES algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the 128-bit AES algorithm.")]
        AESV2,
        /// <summary>
        /// Uses 256-bit AES algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the 256-bit AES algorithm.")]
        AESV3
    }
    /// <summary>
    /// Specifies one of the possible rendering engines.
    /// </summary>
    [Category("Settings")]
    [Description("The engine to use for HTML parsing and layout.")]
    public enum EngineType
    {
        /// <summary>
        /// Rendering engine used in Microsoft Internet Explorer.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in Microsoft Internet Explorer.")]
        MSHtml,
        /// <summary>
        /// Rendering engine used in Firefox from Mozilla.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in Mozilla Firefox.")]
        Gecko,
        /// <summary>
        /// Rendering engine used in Google Chrome 65.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in Google Chrome version 65.")]
        Chrome65,
        /// <summary>
        /// Rendering engine used in Google Chrome 86.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in Google Chrome version 86.")]
        Chrome86,
        /// <summary>
        /// Rendering engine used in WebKit HTML to PDF engine. Sometimes referred to as the Safari engine. This engine is provided for consistency with older versions of ABCpdf, but support has deteriorated since WebKit is no longer being maintained.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in WebKit HTML to PDF.")]
        WebKit,
        /// <summary>
        /// Rendering engine used in Google Chrome 117. This is the most recent supported version and is the minimum version for SVG 2 support.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in Google Chrome version 117.")]
        Chrome117,
        /// <summary>
        /// Rendering engine used in Google Chrome 123.
        /// </summary>
        [Category("Settings")]
        [Description("Rendering engine used in Google Chrome version 123.")]
        Chrome123
    }
    /// <summary>
    /// The error-handling option for operations to a specific stream (usually file).
    /// </summary>
    [Category("Settings")]
    [Description("The error-handling option for read operations.")]
    public enum ErrorHandlingType
    {
        /// <summary>
        /// Produces output continuously until an error is encountered.
        /// </summary>
        [Category("Settings")]
        [Description("Produces output until an error is encountered.")]
        OutputUntilError = 0,
        /// <summary>
        /// Produces no intermittent output and makes no changes when an error is encountered.
        /// </summary>
        [Category("Settings")]
        [Description("No output is produced when an error is encountered.")]
        NoOutputOnError = 1
    }
    /// <summary>
    /// The method of page breaking for HTML conversions. This is only used for WebKit and older GeckoFx engines.
    /// </summary>
    [Category("Settings")]
    [Description("The page break logic for HTML.")]
    [Flags]
    public enum HtmlBreakMethodType
    {
        /// <summary>
        /// Relies on the cumulative cohesion of all objects occupying each horizontal line.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the cumulative cohesion of all objects occupying each horizontal line.")]
        CumulativeCohesion = 0,
        /// <summary>
        /// Relies on the maximum cohesion of any objects occupying each horizontal line.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the maximum cohesion among objects occupying each horizontal line.")]
        MaximumCohesion = 1,
        /// <summary>
        /// Globally optimizes the position of the break around the intended position.
        /// </summary>
        [Category("Settings")]
        [Description("Optimizes the break position globally around a candidate position.")]
        GlobalOptimum = 0,
        /// <summary>
        /// Locally optimizes the position of the break around the intended position.
        /// </summary>
        [Category("Settings")]
        [Description("Optimizes the break position locally around a candidate position.")]
        LocalOptimum = 8,
        /// <summary>
        /// No optimization is performed.
        /// </summary>
        [Category("Settings")]
        [Description("No optimization.")]
        NoOptimization = 16
    }
    /// <summary>
    /// A delegate for receiving HTML notifications.
    /// </summary>
    /// <param name="stage">Notification.</param>
    /// <param name="page">Notification related additional interop data.</param>
    [Category("Settings")]
    [Description("The delegate called during HTML rendering.")]
    public delegate void HtmlCallback(string stage, Object page);
    /// <summary>
    /// A delegate for receiving HTML embed notifications.
    /// </summary>
    /// <param name="doc">Doc being added.</param>
    /// <param name="info">HtmlEmbedInfo instance that can be used to change the contents of the embed.</param>
    [Category("Settings")]
    [Description("The delegate called during HTML rendering.")]
    public delegate void HtmlEmbedCallback(Doc doc, HtmlEmbedInfo info);
    /// <summary>
    /// Specifies the content type of data to be embedded.
    /// </summary>
    [Category("Settings")]
    [Description("The content type of the embedded file.")]
    public enum HtmlEmbedType
    {
        /// <summary>
        /// No content.
        /// </summary>
        [Category("Settings")]
        [Description("No content.")]
        None = 0,
        /// <summary>
        /// An SWF file. This is the format used by Flash movies.
        /// </summary>
        [Category("Settings")]
        [Description("SWF file.")]
        Swf = 1,
    }

    /// <summary>
    /// Specifies the conversion type used for the EmbeddedFile.Data, DomData and Content values.
    /// </summary>
    [Category("Settings")]
    [Description("The conversion used for the values of HTML parameters.")]
    public enum HtmlParameterConversionType
    {
        /// <summary>
        /// The data is in its original form.
        /// </summary>
        [Category("Settings")]
        [Description("No conversion.")]
        None = 0,
        /// <summary>
        /// When applicable (e.g. to a Value for a &lt;param&gt;), the data is automatically replaced with the text content of the file pointed at by that URL.
        /// </summary>
        [Category("Settings")]
        [Description("Sets the value to the text content of the file pointed to by the value as a URL.")]
        UrlToTextFileContent = 1
    }
    /// <summary>
    /// Describes how actions related to HTML rendering and are conditioned by the current state.
    /// </summary>
    [Category("Settings")]
    [Description("The HTML rendering conditions.")]
    [Flags]
    public enum HtmlRenderConditions
    {
        /// <summary>
        /// Never performs the action.
        /// </summary>
        [Category("Settings")]
        [Description("Never performs the action.")]
        Never = 0,
        /// <summary>
        /// Always performs the action.
        /// </summary>
        [Category("Settings")]
        [Description("Always performs the action.")]
        Always = -1,
        /// <summary>
        /// Performs the action when the conditions are met by default.
        /// </summary>
        [Category("Settings")]
        [Description("Performs the action when the default conditions are met.")]
        Default = -2147483648,
        /// <summary>
        /// Performs the action when one or more filters have been disabled.
        /// </summary>
        [Category("Settings")]
        [Description("Performs the action when some filter is disabled.")]
        OnFiltersDisabled = 1,
        /// <summary>
        /// Performs the action when only partial content is available.
        /// </summary>
        [Category("Settings")]
        [Description("Performs the action when only partial content is available.")]
        OnPartialContent = 2,
        /// <summary>
        /// Performs the action when vector-output coercion has failed.
        /// </summary>
        [Category("Settings")]
        [Description("Performs the action when vector-output coercion has failed.")]
        OnVectorCoercionFailed = 4
    }
}
