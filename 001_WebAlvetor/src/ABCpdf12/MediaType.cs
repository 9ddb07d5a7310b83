using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("The CSS media type to use.")
  ]
  public enum MediaType {
    
    [
    Category("Settings")
    ]
    Print,

    [
    Category("Settings")
    ]
    Screen
  }
}
