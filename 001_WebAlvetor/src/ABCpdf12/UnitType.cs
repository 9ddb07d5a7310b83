using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12 {
  [
  Category("Settings"),
  Description("UnitType Enumeration.")
  ]
  public enum UnitType {

    [
    Category("Settings"),
    Description("PostScript Points - 1/72 of an Inch.")
    ]
    Points,

    [
    Category("Settings"),
    Description("Twentieths of a Point - 1/20 of a PostScript Point.")
    ]
    Twips,

    [
    Category("Settings"),
    Description("Didot Points - 1/72 of a French Royal Inch.")
    ]
    Didots,

    [
    Category("Settings"),
    Description("ATA Points - 1/72.272 of an Inch.")
    ]
    ATAPoints,

    [
    Category("Settings"),
    Description("TeX Points - 1/72.27 of an Inch.")
    ]
    TeXPoints,

    [
    Category("Settings"),
    Description("L'Imprimerie Nationale Points - 0.4 mm.")
    ]
    INPoints,

    [
    Category("Settings"),
    Description("Picas - 12 PostScript Points.")
    ]
    Picas,

    [
    Category("Settings"),
    Description("Ciceros - 12 Didot Points.")
    ]
    Ciceros,

    [
    Category("Settings"),
    Description("ATA Ciceros - 12 ATA Points.")
    ]
    ATACiceros,

    [
    Category("Settings"),
    Description("TeX Ciceros - 12 TeX Points.")
    ]
    TeXCiceros,
    
    [
    Category("Settings"),
    Description("Microns - millionths of a metre.")
    ]
    Microns,

    [
    Category("Settings"),
    Description("Milimeters - thousandths of a metre.")
    ]
    Mm,

    [
    Category("Settings"),
    Description("Centimeters - hundredths of a metre.")
    ]
    Cm,

    [
    Category("Settings"),
    Description("Meters.")
    ]
    M,

    [
    Category("Settings"),
    Description("Inches.")
    ]
    Inches,

    [
    Category("Settings"),
    Description("Feet.")
    ]
    Feet
  }
}
