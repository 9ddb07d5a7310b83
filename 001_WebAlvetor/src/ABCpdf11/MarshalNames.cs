using System.ComponentModel;

namespace WebAlvetor.ABCpdf11
{
    /// <summary>
    /// LanguageType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("LanguageType Enumeration.")]
    public enum LanguageType
    {
        /// <summary>
        /// Latin - the default and most efficient encoding for Western languages.
        /// </summary>
        [Category("Settings"), Description("Latin - the default and most efficient encoding for Western languages.")]
        Latin = 0,

        /// <summary>
        /// Unicode - the setting you will most often want to use when embedding foreign character sets.
        /// </summary>
        [Category("Settings"), Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
        Unicode = 1,

        /// <summary>
        /// Korean.
        /// </summary>
        [Category("Settings"), Description("Korean.")]
        Korean = 2,

        /// <summary>
        /// Japanese.
        /// </summary>
        [Category("Settings"), Description("Japanese.")]
        Japanese = 3,

        /// <summary>
        /// Simplified Chinese.
        /// </summary>
        [Category("Settings"), Description("Simplified Chinese.")]
        ChineseS = 4,

        /// <summary>
        /// Traditional Chinese.
        /// </summary>
        [Category("Settings"), Description("Traditional Chinese.")]
        ChineseT = 5,
    }

    /// <summary>
    /// LineEndingType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("LineEndingType Enumeration.")]
    public enum LineEnding
    {
        /// <summary>
        /// No symbol.
        /// </summary>
        [Category("Settings"), Description("No symbol.")]
        None = 0,

        /// <summary>
        /// A square block.
        /// </summary>
        [Category("Settings"), Description("A square block.")]
        Square = 1,

        /// <summary>
        /// A filled circle.
        /// </summary>
        [Category("Settings"), Description("A filled circle.")]
        Circle = 2,

        /// <summary>
        /// A filled diamond.
        /// </summary>
        [Category("Settings"), Description("A filled diamond.")]
        Diamond = 3,

        /// <summary>
        /// Two lines forming an arrow.
        /// </summary>
        [Category("Settings"), Description("Two lines forming an arrow.")]
        OpenArrow = 4,

        /// <summary>
        /// A triangular arrow.
        /// </summary>
        [Category("Settings"), Description("A triangular arrow.")]
        ClosedArrow = 5,

        /// <summary>
        /// A perpendicular line
        /// </summary>
        [Category("Settings"), Description("A perpendicular line")]
        Butt = 6,

        /// <summary>
        /// A longer perpendicular line.
        /// </summary>
        [Category("Settings"), Description("A longer perpendicular line.")]
        BigButt = 7,

        /// <summary>
        /// The same as OpenArrow, but pointing backwards rather than forwards.
        /// </summary>
        [Category("Settings"), Description("The same as OpenArrow, but pointing backwards rather than forwards.")]
        ReverseOpenArrow = 8,

        /// <summary>
        /// The same as ClosedArrow, but pointing backwards rather than forwards.
        /// </summary>
        [Category("Settings"), Description("The same as ClosedArrow, but pointing backwards rather than forwards.")]
        ReverseClosedArrow = 9,

        /// <summary>
        /// A 30 degree line.
        /// </summary>
        [Category("Settings"), Description("A 30 degree line.")]
        Slash = 10,

        /// <summary>
        /// A barbed arrowhead.
        /// </summary>
        [Category("Settings"), Description("A barbed arrowhead.")]
        Arrowhead = 11,
    }

    /// <summary>
    /// The CSS media type to use.
    /// </summary>
    [Category("Settings")]
    [Description("The CSS media type to use.")]
    public enum MediaType
    {
        /// <summary>
        /// Print is 0, so an unset MediaType field or default(MediaType) means Print, not Screen.
        /// Renumbering would change what callers get when they never assign a value.
        /// </summary>
        [Category("Settings")]
        Print = 0,

        /// <summary>
        /// Screen is the only other value. Code that casts an int to MediaType can receive 2 or
        /// more without any error, so a switch on this enum needs a fallback case.
        /// </summary>
        [Category("Settings")]
        Screen = 1,
    }

    /// <summary>
    /// The method for loading URI/HTML.
    /// </summary>
    [Category("Settings"), Description("The method for loading URI/HTML.")]
    public enum PageLoadMethodType
    {
        /// <summary>
        /// Uses the default method.
        /// </summary>
        [Category("Settings"), Description("Uses the default method.")]
        Default = 0,

        /// <summary>
        /// Uses Moniker and treats input as HTML.
        /// </summary>
        [Category("Settings"), Description("Uses Moniker and treats input as HTML.")]
        MonikerForHtml,

        /// <summary>
        /// Uses the Navigate method of WebBrowser.
        /// </summary>
        [Category("Settings"), Description("Uses the Navigate method of WebBrowser.")]
        WebBrowserNavigate,
    }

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
        Alias,

        /// <summary>
        /// Specifies anti-aliasing.
        /// </summary>
        [Category("Settings"), Description("Specifies anti-aliasing.")]
        AntiAlias,
    }

    /// <summary>
    /// The module used for read operations.
    /// </summary>
    [Category("Settings")]
    [Description("The module used for read operations.")]
    public enum ReadModuleType
    {
        /// <summary>
        /// A default set of modules.
        /// </summary>
        [Category("Settings")]
        [Description("A default set of modules.")]
        Default = 0,

        /// <summary>
        /// The SWF vector module.
        /// </summary>
        [Category("Settings")]
        [Description("The SWF vector module.")]
        SwfVector = 1,

        /// <summary>
        /// The XPS module.
        /// </summary>
        [Category("Settings")]
        [Description("The XPS module.")]
        Xps = 2,

        /// <summary>
        /// The XPS module with the XPS printer driver.
        /// </summary>
        [Category("Settings")]
        [Description("The XPS module with the XPS printer driver.")]
        XpsAny = 3,

        /// <summary>
        /// The OpenOffice.org PDF conversion.
        /// </summary>
        [Category("Settings")]
        [Description("The OpenOffice.org PDF conversion.")]
        OpenOffice = 4,

        /// <summary>
        /// The PDF read module.
        /// </summary>
        [Category("Settings")]
        [Description("The PDF read module.")]
        Pdf = 5,

        /// <summary>
        /// The SVG vector import module.
        /// </summary>
        [Category("Settings")]
        [Description("The SVG vector import module.")]
        Svg = 6,

        /// <summary>
        /// The EPS vector import module.
        /// </summary>
        [Category("Settings")]
        [Description("The EPS vector import module.")]
        Eps = 7,

        /// <summary>
        /// The base raster image import module.
        /// </summary>
        [Category("Settings")]
        [Description("The base raster image import module.")]
        BasicImage = 8,

        /// <summary>
        /// The tiff import module.
        /// </summary>
        [Category("Settings")]
        [Description("The tiff import module.")]
        Tiff = 9,

        /// <summary>
        /// The Photoshop import module.
        /// </summary>
        [Category("Settings")]
        [Description("The Photoshop import module.")]
        Photoshop = 13,

        /// <summary>
        /// Microsoft Office import module.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Office import module.")]
        MSOffice = 20,

        /// <summary>
        /// WordGlue import module.
        /// </summary>
        [Category("Settings")]
        [Description("WordGlue import module.")]
        WordGlue = 21,

        /// <summary>
        /// Rich Text Format (RTF) import module.
        /// </summary>
        [Category("Settings")]
        [Description("Rich Text Format (RTF) import module.")]
        RichTextFormat = 22,

        /// <summary>
        /// JPEG 2000 (JP2 / JPX) import module.
        /// </summary>
        [Category("Settings")]
        [Description("JPEG 2000 (JP2 / JPX) import module.")]
        Jpeg2000 = 23,

        /// <summary>
        /// EMF and WMF vector import module.
        /// </summary>
        [Category("Settings")]
        [Description("EMF and WMF vector import module.")]
        EmfVector = 24,
    }

    /// <summary>
    /// The condition of the state of thread or process.
    /// </summary>
    [Category("Settings"), Description("The condition of the state of thread or process.")]
    public enum TaskState
    {
        /// <summary>
        /// No thread or process.
        /// </summary>
        [Category("Settings"), Description("No thread or process.")]
        None = 0,

        /// <summary>
        /// Idle threads or processes.
        /// </summary>
        [Category("Settings"), Description("Idle threads or processes.")]
        Idle = 1,

        /// <summary>
        /// Threads or processes that are idle or when they become idle.
        /// </summary>
        [Category("Settings"), Description("Threads or processes that are idle or when they become idle.")]
        AllWhenBecomeIdle = 2,

        /// <summary>
        /// All threads or processes.
        /// </summary>
        [Category("Settings"), Description("All threads or processes.")]
        All = 3,
    }

    /// <summary>
    /// The module for obtaining URI/HTML data.
    /// </summary>
    [Category("Settings")]
    [Description("The module for obtaining URI/HTML data.")]
    public enum TransferModuleType
    {
        /// <summary>
        /// Uses the default module.
        /// </summary>
        [Category("Settings"), Description("Uses the default module.")]
        Default = 0,

        /// <summary>
        /// Uses the engine's module.
        /// </summary>
        [Category("Settings"), Description("Uses the engine's module.")]
        EngineTransfer = 1,

        /// <summary>
        /// Uses System.Net.WebRequest.
        /// </summary>
        [Category("Settings"), Description("Uses System.Net.WebRequest.")]
        NetWebRequest = 2,

        /// <summary>
        /// Uses System.Net.WebRequest when access by the engine's module has been denied.
        /// </summary>
        [Category("Settings"), Description("Uses System.Net.WebRequest when access by the engine's module has been denied.")]
        RetryNetWebRequestOnEngineAccessDenied = 33,
    }

    /// <summary>
    /// UnitType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("UnitType Enumeration.")]
    public enum UnitType
    {
        /// <summary>
        /// PostScript Points - 1/72 of an Inch.
        /// </summary>
        [Category("Settings"), Description("PostScript Points - 1/72 of an Inch.")]
        Points,

        /// <summary>
        /// Twentieths of a Point - 1/20 of a PostScript Point.
        /// </summary>
        [Category("Settings"), Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
        Twips,

        /// <summary>
        /// Didot Points - 1/72 of a French Royal Inch.
        /// </summary>
        [Category("Settings"), Description("Didot Points - 1/72 of a French Royal Inch.")]
        Didots,

        /// <summary>
        /// ATA Points - 1/72.272 of an Inch.
        /// </summary>
        [Category("Settings"), Description("ATA Points - 1/72.272 of an Inch.")]
        ATAPoints,

        /// <summary>
        /// TeX Points - 1/72.27 of an Inch.
        /// </summary>
        [Category("Settings"), Description("TeX Points - 1/72.27 of an Inch.")]
        TeXPoints,

        /// <summary>
        /// L'Imprimerie Nationale Points - 0.4 mm.
        /// </summary>
        [Category("Settings"), Description("L'Imprimerie Nationale Points - 0.4 mm.")]
        INPoints,

        /// <summary>
        /// Picas - 12 PostScript Points.
        /// </summary>
        [Category("Settings"), Description("Picas - 12 PostScript Points.")]
        Picas,

        /// <summary>
        /// Ciceros - 12 Didot Points.
        /// </summary>
        [Category("Settings"), Description("Ciceros - 12 Didot Points.")]
        Ciceros,

        /// <summary>
        /// ATA Ciceros - 12 ATA Points.
        /// </summary>
        [Category("Settings"), Description("ATA Ciceros - 12 ATA Points.")]
        ATACiceros,

        /// <summary>
        /// TeX Ciceros - 12 TeX Points.
        /// </summary>
        [Category("Settings"), Description("TeX Ciceros - 12 TeX Points.")]
        TeXCiceros,

        /// <summary>
        /// Microns - millionths of a metre.
        /// </summary>
        [Category("Settings"), Description("Microns - millionths of a metre.")]
        Microns,

        /// <summary>
        /// Milimeters - thousandths of a metre.
        /// </summary>
        [Category("Settings"), Description("Milimeters - thousandths of a metre.")]
        Mm,

        /// <summary>
        /// Centimeters - hundredths of a metre.
        /// </summary>
        [Category("Settings"), Description("Centimeters - hundredths of a metre.")]
        Cm,

        /// <summary>
        /// Meters.
        /// </summary>
        [Category("Settings"), Description("Meters.")]
        M,

        /// <summary>
        /// Inches.
        /// </summary>
        [Category("Settings"), Description("Inches.")]
        Inches,

        /// <summary>
        /// Feet.
        /// </summary>
        [Category("Settings"), Description("Feet.")]
        Feet,
    }

    /// <summary>
    /// The request method for URL.
    /// </summary>
    [Category("Settings")]
    [Description("The request method for URL.")]
    public enum UrlRequestMethodType
    {
        /// <summary>
        /// The GET request method.
        /// </summary>
        [Category("Settings"), Description("The GET request method.")]
        Get = 0,

        /// <summary>
        /// The POST request method.
        /// </summary>
        [Category("Settings"), Description("The POST request method.")]
        Post = 1,
    }
}
