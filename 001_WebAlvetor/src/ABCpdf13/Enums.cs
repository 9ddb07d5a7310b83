#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// 
	///	UnitType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("UnitType Enumeration.")]
	public enum UnitType
	{
		/// <summary>
		/// Values 0 to 15 are the stored identity of each unit, so new units go on the end and
		/// existing numbers stay fixed. Points is the base unit: one inch is 72 points, so 2 inches
		/// is 144 points.
		/// </summary>
		[Category("Settings")]
		[Description("PostScript Points - 1/72 of an Inch.")]
		/// <summary>
		/// 
		/// PostScript Points - 1/72 of an Inch.
		/// </summary>
		Points = 0,
		/// <summary>
		/// One point is 20 twips, so one inch is 72 × 20 = 1440 twips.
		/// </summary>
		[Category("Settings")]
		[Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
		/// <summary>
		/// 
		/// Twentieths of a Point - 1/20 of a PostScript Point.
		/// </summary>
		Twips = 1,
		/// <summary>
		/// This unit is defined against a different inch from Points, so a Didot value is not equal
		/// to the same number of PostScript points.
		/// </summary>
		[Category("Settings")]
		[Description("Didot Points - 1/72 of a French Royal Inch.")]
		/// <summary>
		/// 
		/// Didot Points - 1/72 of a French Royal Inch.
		/// </summary>
		Didots = 2,
		/// <summary>
		/// 72.272 ATA points make an inch, slightly more than 72, so each ATA point is a little
		/// smaller than a PostScript point.
		/// </summary>
		[Category("Settings")]
		[Description("ATA Points - 1/72.272 of an Inch.")]
		/// <summary>
		/// 
		/// ATA Points - 1/72.272 of an Inch.
		/// </summary>
		ATAPoints = 3,
		/// <summary>
		/// 72.27 TeX points make an inch, which sits between PostScript points (72) and ATA points
		/// (72.272).
		/// </summary>
		[Category("Settings")]
		[Description("TeX Points - 1/72.27 of an Inch.")]
		/// <summary>
		/// 
		/// TeX Points - 1/72.27 of an Inch.
		/// </summary>
		TeXPoints = 4,
		/// <summary>
		/// This unit is defined in millimetres rather than inches, so 10 of these points span 4 mm.
		/// </summary>
		[Category("Settings")]
		[Description("L'Imprimerie Nationale Points - 0.4 mm.")]
		/// <summary>
		/// 
		/// L'Imprimerie Nationale Points - 0.4 mm.
		/// </summary>
		INPoints = 5,
		/// <summary>
		/// A pica is 12 PostScript points, so one inch is 72 / 12 = 6 picas.
		/// </summary>
		[Category("Settings")]
		[Description("Picas - 12 PostScript Points.")]
		/// <summary>
		/// 
		/// Picas - 12 PostScript Points.
		/// </summary>
		Picas = 6,
		/// <summary>
		/// Ciceros scale Didot points, not PostScript points, by 12.
		/// </summary>
		[Category("Settings")]
		[Description("Ciceros - 12 Didot Points.")]
		/// <summary>
		/// 
		/// Ciceros - 12 Didot Points.
		/// </summary>
		Ciceros = 7,
		/// <summary>
		/// An ATA cicero is 12 ATA points, so one inch is 72.272 / 12 ≈ 6.02 ATA ciceros.
		/// </summary>
		[Category("Settings")]
		[Description("ATA Ciceros - 12 ATA Points.")]
		/// <summary>
		/// 
		/// ATA Ciceros - 12 ATA Points.
		/// </summary>
		ATACiceros = 8,
		/// <summary>
		/// A TeX cicero is 12 TeX points, so one inch is 72.27 / 12 ≈ 6.02 TeX ciceros.
		/// </summary>
		[Category("Settings")]
		[Description("TeX Ciceros - 12 TeX Points.")]
		/// <summary>
		/// 
		/// TeX Ciceros - 12 TeX Points.
		/// </summary>
		TeXCiceros = 9,
		/// <summary>
		/// 1000 microns make 1 mm, so 25400 microns make one inch.
		/// </summary>
		[Category("Settings")]
		[Description("Microns - millionths of a metre.")]
		/// <summary>
		/// 
		/// Microns - millionths of a metre.
		/// </summary>
		Microns = 10,
		/// <summary>
		/// One inch is 25.4 mm.
		/// </summary>
		[Category("Settings")]
		[Description("Milimeters - thousandths of a metre.")]
		/// <summary>
		/// 
		/// Milimeters - thousandths of a metre.
		/// </summary>
		Mm = 11,
		/// <summary>
		/// One inch is 2.54 cm.
		/// </summary>
		[Category("Settings")]
		[Description("Centimeters - hundredths of a metre.")]
		/// <summary>
		/// 
		/// Centimeters - hundredths of a metre.
		/// </summary>
		Cm = 12,
		/// <summary>
		/// One inch is 0.0254 m.
		/// </summary>
		[Category("Settings")]
		[Description("Meters.")]
		/// <summary>
		/// 
		/// Meters.
		/// </summary>
		M = 13,
		[Category("Settings")]
		[Description("Inches.")]
		/// <summary>
		/// 
		/// Inches.
		/// </summary>
		Inches = 14,
		/// <summary>
		/// One foot is 12 inches, or 864 PostScript points.
		/// </summary>
		[Category("Settings")]
		[Description("Feet.")]
		/// <summary>
		/// 
		/// Feet.
		/// </summary>
		Feet = 15
	}
	/// <summary>
	/// 
	///	The request method for URL. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The request method for URL.")]
	public enum UrlRequestMethodType
	{
		/// <summary>
		/// Get is 0, so it is the value an unset field of this type holds.
		/// </summary>
		[Category("Settings")]
		[Description("The GET request method.")]
		/// <summary>
		/// 
		/// The GET request method.
		/// </summary>
		Get = 0,
		[Category("Settings")]
		[Description("The POST request method.")]
		/// <summary>
		/// 
		/// The POST request method.
		/// </summary>
		Post = 1
	}
}
namespace WebAlvetor.ABCpdf13.Atoms
{

	/// <summary>
	/// 
	///	ComparisonType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("ComparisonType Enumeration.")]
	[Flags]
	public enum ComparisonType
	{
		/// <summary>
		/// With no bits set, the comparison considers neither the object nor the atom value.
		/// </summary>
		[Category("Settings")]
		[Description("Nothing.")]
		/// <summary>
		/// 
		/// Nothing.
		/// </summary>
		None = 0,
		/// <summary>
		/// This bit can be combined with Atom to consider both.
		/// </summary>
		[Category("Settings")]
		[Description("Consider Atom Object.")]
		/// <summary>
		/// 
		/// Consider Atom Object.
		/// </summary>
		Object = 1,
		/// <summary>
		/// This value is int.MinValue, which uses only the sign bit. It can be ORed with Object
		/// without overlap, and a combined value is negative.
		/// </summary>
		[Category("Settings")]
		[Description("Consider Atom Value.")]
		/// <summary>
		/// 
		/// Consider Atom Value.
		/// </summary>
		Atom = -2147483648
	}
}
namespace WebAlvetor.ABCpdf13.Elements
{

	/// <summary>
	/// 
	///	AtomicTypes Enumeration. 
	/// 
	/// Flags enumeration.
	/// 
	/// </summary>	
	[Flags]
	public enum AtomicTypes
	{
		/// <summary>
		/// 
		/// No atomic type.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// Name type.
		/// </summary>
		Names = 1,
		/// <summary>
		/// 
		/// String type.
		/// </summary>
		Strings = 2,
		/// <summary>
		/// 
		/// Number type.
		/// </summary>
		Numbers = 4,
		/// <summary>
		/// 
		/// Boolean type.
		/// </summary>
		Booleans = 8
	}
	/// <summary>
	/// 
	///	CreationOptions Enumeration. 
	/// 
	/// </summary>	
	public enum CreationOptions
	{
		/// <summary>
		/// 
		/// Current default setting.
		/// </summary>
		Default = 0,
		/// <summary>
		/// 
		/// All created PdfElement objects are indirect.
		/// </summary>
		Indirect = 1,
		/// <summary>
		/// 
		/// All created PdfElement objects are direct.
		/// </summary>
		Direct = 2
	}
	/// <summary>
	/// 
	///	DestinationType Enumeration. 
	/// 
	/// </summary>	
	public enum DestinationType
	{
		/// <summary>
		/// 
		/// There is no destination type.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// There is a specific destination type.
		/// </summary>
		XYZ = 1,
		/// <summary>
		/// 
		/// There is a fit destination type.
		/// </summary>
		Fit = 3,
		/// <summary>
		/// 
		/// There is a fith destination type.
		/// </summary>
		FitH = 4,
		/// <summary>
		/// 
		/// There is a fitv destination type.
		/// </summary>
		FitV = 5,
		/// <summary>
		/// 
		/// There is a fitr destination type.
		/// </summary>
		FitR = 6,
		/// <summary>
		/// 
		/// There is a fitb destination type.
		/// </summary>
		FitB = 7,
		/// <summary>
		/// 
		/// There is a fitbh destination type.
		/// </summary>
		FitBH = 8,
		/// <summary>
		/// 
		/// There is a fitbv destination type.
		/// </summary>
		FitBV = 9
	}
	/// <summary>
	/// 
	///	PDFVersion Enumeration. 
	/// 
	/// </summary>	
	[Flags]
	public enum PDFVersion
	{
		/// <summary>
		/// 
		/// Not present.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// PDF reference 1.0.
		/// </summary>
		PDF10 = 0x1,
		/// <summary>
		/// 
		/// PDF reference 1.1.
		/// </summary>
		PDF11 = 0x2,
		/// <summary>
		/// 
		/// PDF reference 1.2.
		/// </summary>
		PDF12 = 0x4,
		/// <summary>
		/// 
		/// PDF reference 1.3.
		/// </summary>
		PDF13 = 0x8,
		/// <summary>
		/// 
		/// PDF reference 1.4.
		/// </summary>
		PDF14 = 0x10,
		/// <summary>
		/// 
		/// PDF reference 1.5.
		/// </summary>
		PDF15 = 0x20,
		/// <summary>
		/// 
		/// PDF reference 1.6.
		/// </summary>
		PDF16 = 0x40,
		/// <summary>
		/// 
		/// PDF reference 1.7.
		/// </summary>
		PDF17 = 0x80,
		/// <summary>
		/// 
		/// PDF reference 1.7 obsolescent feature.
		/// </summary>
		PDF17Obsolescent = 0x100,
		/// <summary>
		/// 
		/// PDF reference 1.7 Adobe Acrobat extensions.
		/// </summary>
		AdobeUndocumented = 0x200,
		/// <summary>
		/// 
		/// PDF reference 1.7 extension level 3.
		/// </summary>
		PDF17Extension3 = 0x400,
		/// <summary>
		/// 
		/// PDF reference 1.7 extension level 5.
		/// </summary>
		PDF17Extension5 = 0x800,
		/// <summary>
		/// 
		/// PDF reference 2.0.
		/// </summary>
		PDF20 = 0x1000,
		/// <summary>
		/// 
		/// PDF reference 2.0 deprecated feature.
		/// </summary>
		PDF20Deprecated = 0x2000,
		/// <summary>
		/// 
		/// PDF reference 1.7 ISO32000 errata table 2.
		/// </summary>
		PDF17ErrataDeprecated = 0x4000
	}
}
namespace WebAlvetor.ABCpdf13.Objects
{

	/// <summary>
	/// 
	///	ColorSpaceType Enumeration. 
	/// 
	/// </summary>	
	public enum ColorSpaceType
	{
		/// <summary>
		/// 
		/// No color space.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// There is a DeviceGray color space.
		/// </summary>
		DeviceGray = 1,
		/// <summary>
		/// 
		/// There is a DeviceRGB color space.
		/// </summary>
		DeviceRGB = 3,
		/// <summary>
		/// 
		/// There is a DeviceCMYK color space.
		/// </summary>
		DeviceCMYK = 4,
		/// <summary>
		/// 
		/// There is a CalGray color space.
		/// </summary>
		CalGray = 5,
		/// <summary>
		/// 
		/// There is a CalRGB color space.
		/// </summary>
		CalRGB = 6,
		/// <summary>
		/// 
		/// There is a ICCBased color space.
		/// </summary>
		ICCBased = 7,
		/// <summary>
		/// 
		/// There is a Lab color space.
		/// </summary>
		Lab = 8,
		/// <summary>
		/// 
		/// There is an Indexed color space.
		/// </summary>
		Indexed = 9,
		/// <summary>
		/// 
		/// There is a Pattern color space.
		/// </summary>
		Pattern = 10,
		/// <summary>
		/// 
		/// There is a Separation color space.
		/// </summary>
		Separation = 11,
		/// <summary>
		/// 
		/// There is a DeviceN color space.
		/// </summary>
		DeviceN = 12
	}
	/// <summary>
	/// 
	///	ComparisonType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("ComparisonType Enumeration.")]
	[Flags]
	public enum ComparisonType
	{
		/// <summary>
		/// Zero, so a test for any bit with HasFlag(None) is always true and says nothing.
		/// </summary>
		[Category("Settings")]
		[Description("Nothing.")]
		/// <summary>
		/// 
		/// Nothing.
		/// </summary>
		None = 0,
		/// <summary>
		/// Bit 0. It stays clear of the high bits used by ID, Atom and Data, so all four combine
		/// freely.
		/// </summary>
		[Category("Settings")]
		[Description("Consider Object.")]
		/// <summary>
		/// 
		/// Consider Object.
		/// </summary>
		Object = 1,
		/// <summary>
		/// Sign bit (int.MinValue). Any combination that includes ID is a negative number.
		/// </summary>
		[Category("Settings")]
		[Description("Consider ID.")]
		/// <summary>
		/// 
		/// Consider ID.
		/// </summary>
		ID = -2147483648,
		/// <summary>
		/// Bit 30 (0x40000000).
		/// </summary>
		[Category("Settings")]
		[Description("Consider Atom.")]
		/// <summary>
		/// 
		/// Consider Atom.
		/// </summary>
		Atom = 1073741824,
		/// <summary>
		/// Bit 29 (0x20000000). ID | Atom | Data | Object uses four distinct bits.
		/// </summary>
		[Category("Settings")]
		[Description("Consider Data.")]
		/// <summary>
		/// 
		/// Consider Data.
		/// </summary>
		Data = 536870912
	}
	/// <summary>
	/// 
	///	CompressionType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("CompressionType Enumeration.")]
	public enum CompressionType
	{
		/// <summary>
		/// Zero, so an unset CompressionType reads as uncompressed.
		/// </summary>
		[Category("Settings")]
		[Description("Not compressed.")]
		/// <summary>
		/// 
		/// Not compressed.
		/// </summary>
		None = 0,
		/// <summary>
		/// Used when the compression matches none of the single named methods listed here.
		/// </summary>
		[Category("Settings")]
		[Description("Compressed in an undefined or complex way.")]
		/// <summary>
		/// 
		/// Compressed in an undefined or complex way.
		/// </summary>
		Unknown = 1,
		[Category("Settings")]
		[Description("Flate compressed.")]
		/// <summary>
		/// 
		/// Flate compressed.
		/// </summary>
		Flate = 2,
		[Category("Settings")]
		[Description("LZW compressed.")]
		/// <summary>
		/// 
		/// LZW compressed.
		/// </summary>
		Lzw = 3,
		[Category("Settings")]
		[Description("CCITT compressed.")]
		/// <summary>
		/// 
		/// CCITT compressed.
		/// </summary>
		Ccitt = 4,
		[Category("Settings")]
		[Description("JPEG compressed.")]
		/// <summary>
		/// 
		/// JPEG compressed.
		/// </summary>
		Jpeg = 5,
		[Category("Settings")]
		[Description("JPEG 2000 compressed.")]
		/// <summary>
		/// 
		/// JPEG 2000 compressed.
		/// </summary>
		Jpx = 6,
		[Category("Settings")]
		[Description("ASCII Hex encoded.")]
		/// <summary>
		/// 
		/// ASCII Hex encoded.
		/// </summary>
		AsciiHex = 7,
		[Category("Settings")]
		[Description("ASCII 85 encoded.")]
		/// <summary>
		/// 
		/// ASCII 85 encoded.
		/// </summary>
		Ascii85 = 8,
		[Category("Settings")]
		[Description("Run length compressed.")]
		/// <summary>
		/// 
		/// Run length compressed.
		/// </summary>
		RunLength = 9,
		[Category("Settings")]
		[Description("JBIG2 compressed.")]
		/// <summary>
		/// 
		/// JBIG2 compressed.
		/// </summary>
		Jbig2 = 10,
		/// <summary>
		/// This is an encryption filter, not a compression method, though it shares this
		/// enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Security handler encrypted.")]
		/// <summary>
		/// 
		/// Security handler encrypted.
		/// </summary>
		Crypt = 11
	}
	/// <summary>
	/// 
	///	FieldType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("FieldType Enumeration.")]
	public enum FieldType
	{
		/// <summary>
		/// Pushbutton is 0, so an unset FieldType reads as a pushbutton, not as Unknown.
		/// </summary>
		[Category("Settings")]
		[Description("Pushbutton Type.")]
		/// <summary>
		/// 
		/// Pushbutton Type.
		/// </summary>
		Pushbutton = 0,
		[Category("Settings")]
		[Description("Checkbox Type.")]
		/// <summary>
		/// 
		/// Checkbox Type.
		/// </summary>
		Checkbox = 1,
		[Category("Settings")]
		[Description("Radio Type.")]
		/// <summary>
		/// 
		/// Radio Type.
		/// </summary>
		Radio = 2,
		[Category("Settings")]
		[Description("Text Type.")]
		/// <summary>
		/// 
		/// Text Type.
		/// </summary>
		Text = 3,
		[Category("Settings")]
		[Description("List Type.")]
		/// <summary>
		/// 
		/// List Type.
		/// </summary>
		List = 4,
		[Category("Settings")]
		[Description("Combo Type.")]
		/// <summary>
		/// 
		/// Combo Type.
		/// </summary>
		Combo = 5,
		[Category("Settings")]
		[Description("Signature Type.")]
		/// <summary>
		/// 
		/// Signature Type.
		/// </summary>
		Signature = 6,
		/// <summary>
		/// The last value, used for fields that fit none of the types above.
		/// </summary>
		[Category("Settings")]
		[Description("Unknown Type.")]
		/// <summary>
		/// 
		/// Unknown Type.
		/// </summary>
		Unknown = 7
	}
	/// <summary>
	/// 
	///	Interpolation Enumeration. 
	/// 
	/// </summary>	
	public enum Interpolation
	{
		/// <summary>
		/// 
		/// Automatically chosen based on resolution difference.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// 
		/// Nearest neighbour interpolation.
		/// </summary>
		NearestNeighbor = 1,
		/// <summary>
		/// 
		/// Linear interpolation.
		/// </summary>
		Linear = 2,
		/// <summary>
		/// 
		/// Cubic (not available).
		/// </summary>
		Cubic = 4,
		/// <summary>
		/// 
		/// Super (not available).
		/// </summary>
		Super = 8,
		/// <summary>
		/// 
		/// Lanczos3 interpolation.
		/// </summary>
		Lanczos = 16
	}
	/// <summary>
	/// 
	///	RenderingIntent Enumeration. 
	/// 
	/// </summary>	
	public enum RenderingIntent
	{
		/// <summary>
		/// 
		/// Perceptual.
		/// </summary>
		Perceptual = 0,
		/// <summary>
		/// 
		/// RelativeColorimetric.
		/// </summary>
		RelativeColorimetric = 1,
		/// <summary>
		/// 
		/// Saturation.
		/// </summary>
		Saturation = 2,
		/// <summary>
		/// 
		/// AbsoluteColorimetric.
		/// </summary>
		AbsoluteColorimetric = 3
	}
	/// <summary>
	/// 
	///	StreamObjectTypes Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("StreamObjectTypes Enumeration.")]
	[Flags]
	public enum StreamObjectTypes
	{
		/// <summary>
		/// Zero selects no stream objects.
		/// </summary>
		[Category("Settings")]
		[Description("No stream object.")]
		/// <summary>
		/// 
		/// No stream object.
		/// </summary>
		None = 0,
		/// <summary>
		/// -1 has every bit set, so All matches each type below and any bit defined later as well.
		/// </summary>
		[Category("Settings")]
		[Description("All stream objects.")]
		/// <summary>
		/// 
		/// All stream objects.
		/// </summary>
		All = -1,
		/// <summary>
		/// Bit 0, for streams that are none of the specific kinds below.
		/// </summary>
		[Category("Settings")]
		[Description("Other stream objects.")]
		/// <summary>
		/// 
		/// Other stream objects.
		/// </summary>
		Others = 1,
		/// <summary>
		/// The single-type values are distinct powers of two, so PixMap | FormXObject (0x6) selects
		/// both kinds.
		/// </summary>
		[Category("Settings")]
		[Description("PixMap.")]
		/// <summary>
		/// 
		/// PixMap.
		/// </summary>
		PixMap = 2,
		[Category("Settings")]
		[Description("Form XObject.")]
		/// <summary>
		/// 
		/// Form XObject.
		/// </summary>
		FormXObject = 0x4,
		[Category("Settings")]
		[Description("Tiling pattern objects.")]
		/// <summary>
		/// 
		/// Tiling pattern objects.
		/// </summary>
		TilingPattern = 0x8,
		/// <summary>
		/// Limited to shadings stored as streams; shadings stored any other way are not selected by
		/// this bit.
		/// </summary>
		[Category("Settings")]
		[Description("Shading objects that are stream.")]
		/// <summary>
		/// 
		/// Shading objects that are stream.
		/// </summary>
		StreamShadingObject = 0x10,
		/// <summary>
		/// Limited to functions stored as streams; functions stored any other way are not selected
		/// by this bit.
		/// </summary>
		[Category("Settings")]
		[Description("Function objects that are streams.")]
		/// <summary>
		/// 
		/// Function objects that are streams.
		/// </summary>
		StreamFunction = 0x20
	}
	/// <summary>
	/// 
	///	TextMarkupAdjust Enumeration. 
	/// 
	/// Flags enumeration.
	/// 
	/// </summary>	
	[Flags]
	public enum TextMarkupAdjust
	{
		/// <summary>
		/// Zero requests no adjustment flags.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// Adjustment using the standard ABCpdf 11.0 algorithm.
		/// </summary>
		Adobe = 1,
		/// <summary>
		/// 
		/// Adjustment using the full rectangle.
		/// </summary>
		Rect = 256,
		/// <summary>
		/// 
		/// Prevents the adjusting by rotating the coordinates.
		/// </summary>
		NoRotate = 65536,
		/// <summary>
		/// 
		/// Uses the full rectangle and prevents the adjusting by rotating the coordinates.
		/// </summary>
		RectNoRotate = 65792
	}
	/// <summary>
	/// 
	///	TextMarkupType Enumeration. 
	/// 
	/// </summary>	
	public enum TextMarkupType
	{
		/// <summary>
		/// 
		/// Creates an 'underline' annotation.
		/// </summary>
		Underline = 0,
		/// <summary>
		/// 
		/// Creates a 'highlight' annotation.
		/// </summary>
		Highlight = 1,
		/// <summary>
		/// 
		/// Creates a 'strikeout' annotation.
		/// </summary>
		StrikeOut = 2,
		/// <summary>
		/// 
		/// Creates a 'squiggly' annotation.
		/// </summary>
		Squiggly = 3
	}
}
namespace WebAlvetor.ABCpdf13.Operations
{

	/// <summary>
	/// 
	///	BlendMode Enumeration. 
	/// 
	/// </summary>	
	public enum BlendMode
	{
		/// <summary>
		/// 
		/// Normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// 
		/// Multiply.
		/// </summary>
		Multiply = 1,
		/// <summary>
		/// 
		/// Screen.
		/// </summary>
		Screen = 2,
		/// <summary>
		/// 
		/// Overlay.
		/// </summary>
		Overlay = 3,
		/// <summary>
		/// 
		/// Darken.
		/// </summary>
		Darken = 4,
		/// <summary>
		/// 
		/// Lighten.
		/// </summary>
		Lighten = 5,
		/// <summary>
		/// 
		/// ColorDodge.
		/// </summary>
		ColorDodge = 6,
		/// <summary>
		/// 
		/// ColorBurn.
		/// </summary>
		ColorBurn = 7,
		/// <summary>
		/// 
		/// HardLight.
		/// </summary>
		HardLight = 8,
		/// <summary>
		/// 
		/// SoftLight.
		/// </summary>
		SoftLight = 9,
		/// <summary>
		/// 
		/// Difference.
		/// </summary>
		Difference = 10,
		/// <summary>
		/// 
		/// Exclusion.
		/// </summary>
		Exclusion = 11,
		/// <summary>
		/// 
		/// Hue (PDF 1.4).
		/// </summary>
		Hue = 12,
		/// <summary>
		/// 
		/// Saturation (PDF 1.4).
		/// </summary>
		Saturation = 13,
		/// <summary>
		/// 
		/// Color (PDF 1.4).
		/// </summary>
		Color = 14,
		/// <summary>
		/// 
		/// Luminosity (PDF 1.4).
		/// </summary>
		Luminosity = 15
	}
	/// <summary>
	/// 
	///	ColorSpaceUpdate Enumeration. 
	/// 
	/// </summary>	
	public enum ColorSpaceUpdate
	{
		/// <summary>
		/// 
		/// Updates the color components when converting color spaces.
		/// </summary>
		Components = 0,
		/// <summary>
		/// 
		/// Updates the color space when converting color spaces.
		/// </summary>
		Space = 1,
		/// <summary>
		/// 
		/// Updates the color components and color space.
		/// </summary>
		ComponentsAndSpace = 2
	}
	/// <summary>
	/// 
	///	ImportApplicationType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The Application for XpsImportOperation.ImportAny.")]
	public enum ImportApplicationType
	{
		[Category("Settings")]
		[Description("The application determined by the file association in the Shell (Windows Explorer).")]
		/// <summary>
		/// 
		/// The application determined by the file association in the Shell (Windows Explorer).
		/// </summary>
		ShellAssociation = 0,
		[Category("Settings")]
		[Description("Microsoft Word.")]
		/// <summary>
		/// 
		/// Microsoft Word.
		/// </summary>
		MicrosoftWord = 1,
		[Category("Settings")]
		[Description("Microsoft Excel.")]
		/// <summary>
		/// 
		/// Microsoft Excel.
		/// </summary>
		MicrosoftExcel = 2,
		[Category("Settings")]
		[Description("Microsoft PowerPoint.")]
		/// <summary>
		/// 
		/// Microsoft PowerPoint.
		/// </summary>
		MicrosoftPowerPoint = 3,
		[Category("Settings")]
		[Description("Microsoft InfoPath.")]
		/// <summary>
		/// 
		/// Microsoft InfoPath.
		/// </summary>
		MicrosoftInfoPath = 4,
		[Category("Settings")]
		[Description("Microsoft OneNote.")]
		/// <summary>
		/// 
		/// Microsoft OneNote.
		/// </summary>
		MicrosoftOneNote = 5,
		[Category("Settings")]
		[Description("Microsoft Publisher.")]
		/// <summary>
		/// 
		/// Microsoft Publisher.
		/// </summary>
		MicrosoftPublisher = 6,
		[Category("Settings")]
		[Description("Microsoft Project.")]
		/// <summary>
		/// 
		/// Microsoft Project.
		/// </summary>
		MicrosoftProject = 7,
		[Category("Settings")]
		[Description("Microsoft Visio.")]
		/// <summary>
		/// 
		/// Microsoft Visio.
		/// </summary>
		MicrosoftVisio = 8,
		[Category("Settings")]
		[Description("Microsoft Outlook.")]
		/// <summary>
		/// 
		/// Microsoft Outlook.
		/// </summary>
		MicrosoftOutlook = 9
	}
	/// <summary>
	/// 
	///	LineCap Enumeration. 
	/// 
	/// </summary>	
	public enum LineCap
	{
		/// <summary>
		/// 
		/// Butt cap.
		/// </summary>
		Butt = 0,
		/// <summary>
		/// 
		/// Round cap.
		/// </summary>
		Round = 1,
		/// <summary>
		/// 
		/// Square cap.
		/// </summary>
		Square = 2
	}
	/// <summary>
	/// 
	///	LineJoin Enumeration. 
	/// 
	/// </summary>	
	public enum LineJoin
	{
		/// <summary>
		/// 
		/// Miter join.
		/// </summary>
		Miter = 0,
		/// <summary>
		/// 
		/// Round join.
		/// </summary>
		Round = 1,
		/// <summary>
		/// 
		/// Bevel join.
		/// </summary>
		Bevel = 2
	}
	/// <summary>
	/// 
	///	PdfConformance Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The PDF conformance.")]
	public enum PdfConformance
	{
		/// <summary>
		/// Pdf is 0, so an unset value means plain PDF with no archival or accessibility profile.
		/// </summary>
		[Category("Settings")]
		[Description("PDF conformance.")]
		/// <summary>
		/// 
		/// PDF conformance.
		/// </summary>
		Pdf = 0,
		/// <summary>
		/// Values 1 to 8 run through PDF/A parts 1 to 3, with the levels in the order b, a for part
		/// 1 and b, u, a for parts 2 and 3.
		/// </summary>
		[Category("Settings")]
		[Description("PDF/A Part 1 Level B conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 1 Level B conformance.
		/// </summary>
		PdfA1b = 1,
		[Category("Settings")]
		[Description("PDF/A Part 1 Level A conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 1 Level A conformance.
		/// </summary>
		PdfA1a = 2,
		[Category("Settings")]
		[Description("PDF/A Part 2 Level B conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 2 Level B conformance.
		/// </summary>
		PdfA2b = 3,
		[Category("Settings")]
		[Description("PDF/A Part 2 Level U conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 2 Level U conformance.
		/// </summary>
		PdfA2u = 4,
		[Category("Settings")]
		[Description("PDF/A Part 2 Level A conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 2 Level A conformance.
		/// </summary>
		PdfA2a = 5,
		[Category("Settings")]
		[Description("PDF/A Part 3 Level B conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 3 Level B conformance.
		/// </summary>
		PdfA3b = 6,
		[Category("Settings")]
		[Description("PDF/A Part 3 Level U conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 3 Level U conformance.
		/// </summary>
		PdfA3u = 7,
		[Category("Settings")]
		[Description("PDF/A Part 3 Level A conformance.")]
		/// <summary>
		/// 
		/// PDF/A Part 3 Level A conformance.
		/// </summary>
		PdfA3a = 8,
		/// <summary>
		/// 33 is not the next number after 8, so code must not treat these values as one contiguous
		/// range.
		/// </summary>
		[Category("Settings")]
		[Description("PDF/UA Part 1 conformance.")]
		/// <summary>
		/// 
		/// PDF/UA Part 1 conformance.
		/// </summary>
		PdfUA1 = 33
	}
	/// <summary>
	/// 
	///	PdfConformity Enumeration. 
	/// 
	/// Flags enumeration.
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The PDF conformity.")]
	[Flags]
	public enum PdfConformity
	{
		/// <summary>
		/// Zero applies none of the conformity changes below.
		/// </summary>
		[Category("Settings")]
		[Description("No conformity.")]
		/// <summary>
		/// 
		/// No conformity.
		/// </summary>
		None = 0,
		/// <summary>
		/// Bit flags, so NoJavaScriptAction | NoDocMetadataWithUnknownNamespace (0x3) applies both
		/// removals.
		/// </summary>
		[Category("Settings")]
		[Description("Removes JavaScript actions.")]
		/// <summary>
		/// 
		/// Removes JavaScript actions.
		/// </summary>
		NoJavaScriptAction = 0x1,
		[Category("Settings")]
		[Description("Removes document metadata with unknown XML namespaces.")]
		/// <summary>
		/// 
		/// Removes document metadata with unknown XML namespaces.
		/// </summary>
		NoDocMetadataWithUnknownNamespace = 0x2
	}
	/// <summary>
	/// 
	///	PdfConformityOperationOptions Enumeration. 
	/// 
	/// Flags enumeration.
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The PDF conformity options.")]
	[Flags]
	public enum PdfConformityOperationOptions
	{
		/// <summary>
		/// Zero, so the operation uses its default behaviour.
		/// </summary>
		[Category("Settings")]
		[Description("No option.")]
		/// <summary>
		/// 
		/// No option.
		/// </summary>
		None = 0,
		[Category("Settings")]
		[Description("Keeps the document's modification date unchanged.")]
		/// <summary>
		/// 
		/// Keeps the document's modification date unchanged.
		/// </summary>
		KeepDocumentModDate = 0x1
	}
	/// <summary>
	/// 
	///	ProcessedObjectEventHandler Delegate. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
	public delegate void ProcessedObjectEventHandler(Object sender, ProcessedObjectEventArgs e);
	/// <summary>
	/// 
	///	ProcessingObjectEventHandler Delegate. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
	public delegate void ProcessingObjectEventHandler(Object sender, ProcessingObjectEventArgs e);
	/// <summary>
	/// 
	///	ProcessingSourceType Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("The source type of operations.")]
	public enum ProcessingSourceType
	{
		/// <summary>
		/// Zero, so a source left unset reads as Unknown.
		/// </summary>
		[Category("Settings")]
		[Description("No information was set.")]
		/// <summary>
		/// 
		/// No information was set.
		/// </summary>
		Unknown = 0,
		[Category("Settings")]
		[Description("A document.")]
		/// <summary>
		/// 
		/// A document.
		/// </summary>
		Document = 1,
		[Category("Settings")]
		[Description("A document page.")]
		/// <summary>
		/// 
		/// A document page.
		/// </summary>
		Page = 2,
		[Category("Settings")]
		[Description("A page content.")]
		/// <summary>
		/// 
		/// A page content.
		/// </summary>
		PageContent = 3,
		[Category("Settings")]
		[Description("A standard image (single-frame).")]
		/// <summary>
		/// 
		/// A standard image (single-frame).
		/// </summary>
		Image = 4,
		[Category("Settings")]
		[Description("An image used as a mask.")]
		/// <summary>
		/// 
		/// An image used as a mask.
		/// </summary>
		ImageMask = 5,
		[Category("Settings")]
		[Description("A multi-frame image.")]
		/// <summary>
		/// 
		/// A multi-frame image.
		/// </summary>
		MultiFrameImage = 6,
		[Category("Settings")]
		[Description("A frame in a multi-frame image.")]
		/// <summary>
		/// 
		/// A frame in a multi-frame image.
		/// </summary>
		ImageFrame = 7,
		[Category("Settings")]
		[Description("A stream in a PDF document.")]
		/// <summary>
		/// 
		/// A stream in a PDF document.
		/// </summary>
		Stream = 8,
		[Category("Settings")]
		[Description("A path element in a PDF stream.")]
		/// <summary>
		/// 
		/// A path element in a PDF stream.
		/// </summary>
		Path = 9,
		[Category("Settings")]
		[Description("A text element in a PDF stream.")]
		/// <summary>
		/// 
		/// A text element in a PDF stream.
		/// </summary>
		Text = 10,
		[Category("Settings")]
		[Description("A form XObject in a PDF stream.")]
		/// <summary>
		/// 
		/// A form XObject in a PDF stream.
		/// </summary>
		FormXObject = 11,
		[Category("Settings")]
		[Description("A shading operator in a PDF stream.")]
		/// <summary>
		/// 
		/// A shading operator in a PDF stream.
		/// </summary>
		Shading = 12,
		[Category("Settings")]
		[Description("A font in a PDF.")]
		/// <summary>
		/// 
		/// A font in a PDF.
		/// </summary>
		Font = 13
	}
	/// <summary>
	/// 
	///	ResourceType Enumeration. 
	/// 
	/// </summary>	
	public enum ResourceType
	{
		/// <summary>
		/// 
		/// Extended graphics state.
		/// </summary>
		ExtGState = 0,
		/// <summary>
		/// 
		/// Color space.
		/// </summary>
		ColorSpace = 1,
		/// <summary>
		/// 
		/// Pattern.
		/// </summary>
		Pattern = 2,
		/// <summary>
		/// 
		/// Shading.
		/// </summary>
		Shading = 3,
		/// <summary>
		/// 
		/// XObject.
		/// </summary>
		XObject = 4,
		/// <summary>
		/// 
		/// Font.
		/// </summary>
		Font = 5,
		/// <summary>
		/// 
		/// Procedure set.
		/// </summary>
		ProcSet = 6,
		/// <summary>
		/// 
		/// Properties.
		/// </summary>
		Properties = 7
	}
	/// <summary>
	/// 
	///	SimilarityAlgorithm Enumeration. 
	/// 
	/// </summary>	
	internal enum SimilarityAlgorithm
	{
		/// <summary>
		/// 
		/// No similarity concept.
		/// </summary>
		None = 0,
		/// <summary>
		/// 
		/// Peak Signal to Noise algorithm.
		/// </summary>
		PeakSignalToNoise = 1,
		/// <summary>
		/// 
		/// Structural Similarity Index Measure algorithm.
		/// </summary>
		StructuralSimilarityIndexMeasure = 2
	}
	/// <summary>
	/// 
	///	SwfActionDataTypeCode Enumeration. 
	/// 
	/// </summary>	
	[Category("Settings")]
	[Description("SWF action data type code.")]
	public enum SwfActionDataTypeCode
	{
		/// <summary>
		/// Zero, so an unset code reads as Undefined rather than Null.
		/// </summary>
		[Category("Settings")]
		[Description("The undefined type.")]
		/// <summary>
		/// 
		/// The undefined type.
		/// </summary>
		Undefined = 0,
		[Category("Settings")]
		[Description("The null type.")]
		/// <summary>
		/// 
		/// The null type.
		/// </summary>
		Null = 1
	}
	/// <summary>
	/// 
	///	TextRenderingMode Enumeration. 
	/// 
	/// </summary>	
	public enum TextRenderingMode
	{
		/// <summary>
		/// 
		/// Fill text.
		/// </summary>
		Fill = 0,
		/// <summary>
		/// 
		/// Stroke text.
		/// </summary>
		Stroke = 1,
		/// <summary>
		/// 
		/// Fill then stroke text.
		/// </summary>
		FillAndStroke = 2,
		/// <summary>
		/// 
		/// Invisible text.
		/// </summary>
		Invisible = 3,
		/// <summary>
		/// 
		/// Fill and use as clipping path.
		/// </summary>
		FillAndClip = 4,
		/// <summary>
		/// 
		/// Stroke and use as clipping path.
		/// </summary>
		StrokeAndClip = 5,
		/// <summary>
		/// 
		/// Fill then stroke and use as clipping path.
		/// </summary>
		FillStrokeAndClip = 6,
		/// <summary>
		/// 
		/// Use as clipping path.
		/// </summary>
		Clip = 7
	}
}
