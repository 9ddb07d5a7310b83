using System.ComponentModel;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// The way PDF user units are translated to higher visual units.
	/// </summary>
	[DescriptionAttribute("UnitType Enumeration.")]
	[CategoryAttribute("Settings")]
	public enum UnitType
	{
		/// <summary>
		/// PostScript Points - 1/72 of an Inch.
		/// </summary>
		[DescriptionAttribute("PostScript Points - 1/72 of an Inch.")]
		[CategoryAttribute("Settings")]
		Points = 0,
		/// <summary>
		/// Twentieths of a Point - 1/20 of a PostScript Point.
		/// </summary>
		[DescriptionAttribute("Twentieths of a Point - 1/20 of a PostScript Point.")]
		[CategoryAttribute("Settings")]
		Twips = 1,
		/// <summary>
		/// Didot Points - 1/72 of a French Royal Inch.
		/// </summary>
		[DescriptionAttribute("Didot Points - 1/72 of a French Royal Inch.")]
		[CategoryAttribute("Settings")]
		Didots = 2,
		/// <summary>
		/// ATA Points - 1/72.272 of an Inch.
		/// </summary>
		[DescriptionAttribute("ATA Points - 1/72.272 of an Inch.")]
		[CategoryAttribute("Settings")]
		ATAPoints = 3,
		/// <summary>
		/// TeX Points - 1/72.27 of an Inch.
		/// </summary>
		[DescriptionAttribute("TeX Points - 1/72.27 of an Inch.")]
		[CategoryAttribute("Settings")]
		TeXPoints = 4,
		/// <summary>
		/// L'Imprimerie Nationale Points - 0.4 mm.
		/// </summary>
		[DescriptionAttribute("L'Imprimerie Nationale Points - 0.4 mm.")]
		[CategoryAttribute("Settings")]
		INPoints = 5,
		/// <summary>
		/// Picas - 12 PostScript Points.
		/// </summary>
		[DescriptionAttribute("Picas - 12 PostScript Points.")]
		[CategoryAttribute("Settings")]
		Picas = 6,
		/// <summary>
		/// Ciceros - 12 Didot Points.
		/// </summary>
		[DescriptionAttribute("Ciceros - 12 Didot Points.")]
		[CategoryAttribute("Settings")]
		Ciceros = 7,
		/// <summary>
		/// ATA Ciceros - 12 ATA Points.
		/// </summary>
		[DescriptionAttribute("ATA Ciceros - 12 ATA Points.")]
		[CategoryAttribute("Settings")]
		ATACiceros = 8,
		/// <summary>
		/// TeX Ciceros - 12 TeX Points.
		/// </summary>
		[DescriptionAttribute("TeX Ciceros - 12 TeX Points.")]
		[CategoryAttribute("Settings")]
		TeXCiceros = 9,
		/// <summary>
		/// Microns - millionths of a metre.
		/// </summary>
		[DescriptionAttribute("Microns - millionths of a metre.")]
		[CategoryAttribute("Settings")]
		Microns = 10,
		/// <summary>
		/// Milimeters - thousandths of a metre.
		/// </summary>
		[DescriptionAttribute("Milimeters - thousandths of a metre.")]
		[CategoryAttribute("Settings")]
		Mm = 11,
		/// <summary>
		/// Centimeters - hundredths of a metre.
		/// </summary>
		[DescriptionAttribute("Centimeters - hundredths of a metre.")]
		[CategoryAttribute("Settings")]
		Cm = 12,
		/// <summary>
		/// Meters.
		/// </summary>
		[DescriptionAttribute("Meters.")]
		[CategoryAttribute("Settings")]
		M = 13,
		/// <summary>
		/// Inches.
		/// </summary>
		[DescriptionAttribute("Inches.")]
		[CategoryAttribute("Settings")]
		Inches = 14,
		/// <summary>
		/// Feet.
		/// </summary>
		[DescriptionAttribute("Feet.")]
		[CategoryAttribute("Settings")]
		Feet = 15
	}
}
