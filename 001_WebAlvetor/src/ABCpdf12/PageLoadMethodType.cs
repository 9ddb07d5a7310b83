using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("The method for loading URI/HTML.")
  ]
  public enum PageLoadMethodType {
    [
    Category("Settings"),
    Description("Uses the default method.")
    ]
    Default,

    [
    Category("Settings"),
    Description("Uses Moniker and treats input as HTML.")
    ]
    MonikerForHtml,

    [
    Category("Settings"),
    Description("Uses the Navigate method of WebBrowser.")
    ]
    WebBrowserNavigate
  }
}
