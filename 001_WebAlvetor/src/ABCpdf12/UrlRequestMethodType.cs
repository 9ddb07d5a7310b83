using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("The request method for URL.")
  ]
  public enum UrlRequestMethodType {
    [
    Category("Settings"),
    Description("The GET request method.")
    ]
    Get,

    [
    Category("Settings"),
    Description("The POST request method.")
    ]
    Post
  }
}
