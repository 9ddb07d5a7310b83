using System;
using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12.Atoms
{
  [
  Category("Settings"),
  Description("ComparisonType Enumeration.")
  ]
  [Flags]
  public enum ComparisonType {
    [
    Category("Settings"),
    Description("Nothing.")
    ]
    None      = 0,

    [
    Category("Settings"),
    Description("Consider Atom Object.")
    ]
    Object    = 1,

    [
    Category("Settings"),
    Description("Consider Atom Value.")
    ]
    Atom      = Int32.MinValue
  }
}
