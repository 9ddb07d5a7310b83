using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("Raster Smoothing.")
  ]
  public enum RasterSmoothing {
    [
    Category("Settings"),
    Description("Specifies the default algorithm.")
    ]
    Default,
    
    [
    Category("Settings"),
    Description("Specifies no anti-aliasing.")
    ]
    Alias,
    
    [
    Category("Settings"),
    Description("Specifies anti-aliasing.")
    ]
    AntiAlias
  }
}
