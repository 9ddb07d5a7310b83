using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("The condition of the state of thread or process.")
  ]
  public enum TaskState {
    [
    Category("Settings"),
    Description("No thread or process.")
    ]
    None,
    
    [
    Category("Settings"),
    Description("Idle threads or processes.")
    ]
    Idle,

    [
    Category("Settings"),
    Description("Threads or processes that are idle or when they become idle.")
    ]
    AllWhenBecomeIdle,

    [
    Category("Settings"),
    Description("All threads or processes.")
    ]
    All
  }
}
