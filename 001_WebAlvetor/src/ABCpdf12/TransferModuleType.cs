using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("The module for obtaining URI/HTML data.")
  ]
  public enum TransferModuleType {
    [
    Category("Settings"),
    Description("Uses the default module.")
    ]
    Default,

    [
    Category("Settings"),
    Description("Uses the engine's module.")
    ]
    EngineTransfer,

    [
    Category("Settings"),
    Description("Uses System.Net.WebRequest.")
    ]
    NetWebRequest,

    [
    Category("Settings"),
    Description("Uses System.Net.WebRequest when access by the engine's module has been denied.")
    ]
    RetryNetWebRequestOnEngineAccessDenied = 33
  }
}
