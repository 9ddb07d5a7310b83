using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// Specifies the measurement unit used for coordinate
	/// </summary>
	[Category("Settings"), 
	Description("UnitType Enumeration.")]
	public enum UnitType
	{
		/// <summary>
		/// Specifies the standard unit measurement, PostScript Point
		/// </summary>
		[Category("Settings"), 
		Description("PostScript Points - 1/72 of an Inch.")]
		Points = 0,

		/// <summary>
		/// Specifies 1/20th of a Point.
		/// </summary>
		[Category("Settings"), 
		Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
		Twips = 1,

		/// <summary>
		/// Specifies the European Point (Didot Points)
		/// </summary>
		[Category("Settings"), 
		Description("Didot Points - 1/72 of a French Royal Inch.")]
		Didots = 2,

		/// <summary>
		/// Specifies ATA Points
		/// </summary>
		[Category("Settings"), 
		Description("ATA Points - 1/72.272 of an Inch.")]
		ATAPoints = 3,

		/// <summary>
		/// Specifies TeX Point
		/// </summary>
		[Category("Settings"), 
		Description("TeX Points - 1/72.27 of an Inch.")]
		TeXPoints = 4,

		/// <summary>
		/// Specifies 0.4mm (L'Imprimerie Nationale)
		/// </summary>
		[Category("Settings"), 
		Description("L'Imprimerie Nationale Points - 0.4 mm.")]
		INPoints = 5,

		/// <summary>
		/// Specifies Pica
		/// </summary>
		[Category("Settings"), 
		Description("Picas - 12 PostScript Points.")]
		Picas = 6,

		/// <summary>
		/// Specifies Ciceros
		/// </summary>
		[Category("Settings"), 
		Description("Ciceros - 12 Didot Points.")]
		Ciceros = 7,

		/// <summary>
		/// Specifies ATA Ciceros
		/// </summary>
		[Category("Settings"), 
		Description("ATA Ciceros - 12 ATA Points.")]
		ATACiceros = 8,

		/// <summary>
		/// Specifies Standard TeX Pica
		/// </summary>
		[Category("Settings"), 
		Description("TeX Ciceros - 12 TeX Points.")]
		TeXCiceros = 9,

		/// <summary>
		/// Specifies a micron
		/// </summary>
		[Category("Settings"), 
		Description("Microns - millionths of a metre.")]
		Microns = 10,

		/// <summary>
		/// Specifies a millimeter measurement
		/// </summary>
		[Category("Settings"), 
		Description("Milimeters - thousandths of a metre.")]
		Mm = 11,

		/// <summary>
		/// Specifies a centimeter measurement
		/// </summary>
		[Category("Settings"), 
		Description("Centimeters - hundredths of a metre.")]
		Cm = 12,

		/// <summary>
		/// Specifies a meter measurement
		/// </summary>
		[Category("Settings"), 
		Description("Meters.")]
		M = 13,

		/// <summary>
		/// Specifies a inch measurement
		/// </summary>
		[Category("Settings"), 
		Description("Inches.")]
		Inches = 14,

		/// <summary>
		/// Specifies a foot measureement
		/// </summary>
		[Category("Settings"), 
		Description("Feet.")]
		Feet = 15
	}

}
