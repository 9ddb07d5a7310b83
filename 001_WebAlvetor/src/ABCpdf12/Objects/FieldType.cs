/*
 * Names form field kinds; no values are given, so Pushbutton is 0 and each later member adds one,
 * ending with Unknown at 7.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12.Objects
{
  [
  Category("Settings"),
  Description("FieldType Enumeration.")
  ]
  public enum FieldType {
    [
    Category("Settings"),
    Description("Pushbutton Type.")
    ]
    Pushbutton,

    [
    Category("Settings"),
    Description("Checkbox Type.")
    ]
    Checkbox,

    [
    Category("Settings"),
    Description("Radio Type.")
    ]
    Radio,

    [
    Category("Settings"),
    Description("Text Type.")
    ]
    Text,

    [
    Category("Settings"),
    Description("List Type.")
    ]
    List,

    [
    Category("Settings"),
    Description("Combo Type.")
    ]
    Combo,

    [
    Category("Settings"),
    Description("Signature Type.")
    ]
    Signature,

    /// <summary>
    /// Unknown is last and is not 0, so a default-initialized FieldType reads as Pushbutton, not
    /// Unknown.
    /// </summary>
    [
    Category("Settings"),
    Description("Unknown Type.")
    ]
    Unknown
  }
}
