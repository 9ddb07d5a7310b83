/*
 * Bit flags, combinable with OR, that select which aspects a comparison considers; None (0)
 * selects nothing.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12.Objects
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
    None        = 0,

    [
    Category("Settings"),
    Description("Consider Object.")
    ]
    Object      = 1,

    /// <summary>
    /// Int32.MinValue sets only the sign bit, so ID is negative; Atom and Data use the next two
    /// bits down.
    /// </summary>
    [
    Category("Settings"),
    Description("Consider ID.")
    ]
    ID          = Int32.MinValue,

    [
    Category("Settings"),
    Description("Consider Atom.")
    ]
    Atom        = 0x40000000,

    [
    Category("Settings"),
    Description("Consider Data.")
    ]
    Data        = 0x20000000
  }
}
