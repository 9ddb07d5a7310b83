using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("The module used for read operations.")
  ]
  public enum ReadModuleType {
    [
    Category("Settings"),
    Description("A default set of modules.")
    ]
    Default,

    [
    Category("Settings"),
    Description("The SWF vector module.")
    ]
    SwfVector,

    [
    Category("Settings"),
    Description("The XPS module.")
    ]
    Xps,

    [
    Category("Settings"),
    Description("The XPS module with the XPS printer driver.")
    ]
    XpsAny,
    
    [
    Category("Settings"),
    Description("The OpenOffice.org PDF conversion.")
    ]
    OpenOffice,

    [
    Category("Settings"),
    Description("The PDF read module.")
    ]
    Pdf,
    
    [
    Category("Settings"),
    Description("The SVG vector import module.")
    ]
    Svg,

    [
    Category("Settings"),
    Description("The EPS vector import module.")
    ]
    Eps,
    
    [
    Category("Settings"),
    Description("The base raster image import module.")
    ]
    BasicImage,

    [
    Category("Settings"),
    Description("The tiff import module.")
    ]
    Tiff,

    [
    Category("Settings"),
    Description("The Photoshop import module.")
    ]
    Photoshop = 13,

    [
    Category("Settings"),
    Description("Microsoft Office import module.")
    ]
    MSOffice = 20,

    [
    Category("Settings"),
    Description("WordGlue import module.")
    ]
    WordGlue,
    
    [
    Category("Settings"),
    Description("Rich Text Format (RTF) import module.")
    ]
    RichTextFormat,
    
    [
    Category("Settings"),
    Description("JPEG 2000 (JP2 / JPX) import module.")
    ]
    Jpeg2000,
    
    [
    Category("Settings"),
    Description("EMF and WMF vector import module.")
    ]
    EmfVector,
    
    [
    Category("Settings"),
    Description("Google WebP import module.")
    ]
    WebP
  }
}
