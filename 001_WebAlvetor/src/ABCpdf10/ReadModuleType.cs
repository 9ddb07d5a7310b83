using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
    /// <summary>
    /// The module used for read operations.
    /// </summary>
    [Category("Settings"), Description("The module used for read operations.")]
    public enum ReadModuleType
    {
        /// <summary>
        /// A default set of modules.
        /// </summary>
        [Category("Settings"), Description("A default set of modules.")]
        Default = 0,
        /// <summary>
        /// The SWF vector module.
        /// </summary>
        [Category("Settings"), Description("The SWF vector module.")]
        SwfVector = 1,
        /// <summary>
        /// The XPS module.
        /// </summary>
        [Category("Settings"), Description("The XPS module.")]
        Xps = 2,
        /// <summary>
        /// The XPS module with the XPS printer driver.
        /// </summary>
        [Category("Settings"), Description("The XPS module with the XPS printer driver.")]
        XpsAny = 3,
        /// <summary>
        /// The OpenOffice.org PDF conversion.
        /// </summary>
        [Category("Settings"), Description("The OpenOffice.org PDF conversion.")]
        OpenOffice = 4,
        /// <summary>
        /// The PDF read module.
        /// </summary>
        [Category("Settings"), Description("The PDF read module.")]
        Pdf = 5,
        /// <summary>
        /// The SVG vector import module.
        /// </summary>
        [Category("Settings"), Description("The SVG vector import module.")]
        Svg = 6,
        /// <summary>
        /// The EPS vector import module.
        /// </summary>
        [Category("Settings"), Description("The EPS vector import module.")]
        Eps = 7,
        /// <summary>
        /// The base raster image import module.
        /// </summary>
        [Category("Settings"), Description("The base raster image import module.")]
        BasicImage = 8,
        /// <summary>
        /// The tiff import module.
        /// </summary>
        [Category("Settings"), Description("The tiff import module.")]
        Tiff = 9,
        /// <summary>
        /// The Photoshop import module.
        /// </summary>
        [Category("Settings"), Description("The Photoshop import module.")]
        Photoshop = 13,
        /// <summary>
        /// Microsoft Office import module.
        /// </summary>
        [Category("Settings"), Description("Microsoft Office import module.")]
        MSOffice = 20,
        /// <summary>
        /// WordGlue import module.
        /// </summary>
        [Category("Settings"), Description("WordGlue import module.")]
        WordGlue = 21,
        /// <summary>
        /// Rich Text Format (RTF) import module.
        /// </summary>
        [Category("Settings"), Description("Rich Text Format (RTF) import module.")]
        RichTextFormat = 22
    }
}
