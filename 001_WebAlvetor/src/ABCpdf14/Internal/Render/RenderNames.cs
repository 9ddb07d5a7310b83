/*
 * Constant tables of PDF names and message keys, each value spelled exactly as its text.
 * PdfKnownNames holds dictionary keys and name values, and ObjectModel.Names and the PdfValidator
 * constants reuse its entries as aliases. The two message classes hold plain keys and composite
 * format strings. Because every value is const, it is fixed at compile time and can serve in
 * switch cases and in other const initializers.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render
{
	/// <summary>
	/// PDF names (keys and values of content resources and graphics state dictionaries) that the content
	/// processor reads, each the name itself.
	/// </summary>
	internal static class PdfKnownNames
	{
		/// <summary>
		/// PDF names are case-sensitive, so CA and ca, and OP and op, are distinct ExtGState keys
		/// (stroking and non-stroking alpha and overprint). The list is in ordinal order, which
		/// puts the lower-case names last.
		/// </summary>
		public const string AIS = "AIS";
		public const string AbsoluteColorimetric = "AbsoluteColorimetric";
		public const string BBox = "BBox";
		public const string BG = "BG";
		public const string BG2 = "BG2";
		public const string BM = "BM";
		public const string CA = "CA";
		public const string Color = "Color";
		public const string ColorBurn = "ColorBurn";
		public const string ColorDodge = "ColorDodge";
		public const string D = "D";
		public const string Darken = "Darken";
		/// <summary>
		/// Default is a name value that the BG2, UCR2 and TR2 entries of an ExtGState may hold in
		/// place of a function. TR and TR2 may also hold Identity.
		/// </summary>
		public const string Default = "Default";
		public const string DeviceCMYK = "DeviceCMYK";
		public const string DeviceGray = "DeviceGray";
		public const string DeviceRGB = "DeviceRGB";
		public const string Difference = "Difference";
		public const string Exclusion = "Exclusion";
		public const string FL = "FL";
		public const string Font = "Font";
		public const string Group = "Group";
		public const string HT = "HT";
		public const string HardLight = "HardLight";
		public const string Hue = "Hue";
		public const string Identity = "Identity";
		public const string LC = "LC";
		public const string LJ = "LJ";
		public const string LW = "LW";
		public const string Lighten = "Lighten";
		/// <summary>
		/// Luminosity is both a blend mode and the S value of a soft mask dictionary. Color, Hue
		/// and Saturation are also blend modes, and Saturation is also a rendering intent,
		/// alongside Perceptual and the two Colorimetric names.
		/// </summary>
		public const string Luminosity = "Luminosity";
		public const string ML = "ML";
		public const string Matrix = "Matrix";
		public const string Multiply = "Multiply";
		public const string None = "None";
		public const string Normal = "Normal";
		public const string OP = "OP";
		public const string OPM = "OPM";
		public const string Overlay = "Overlay";
		public const string Pattern = "Pattern";
		public const string Perceptual = "Perceptual";
		public const string RI = "RI";
		public const string RelativeColorimetric = "RelativeColorimetric";
		public const string S = "S";
		public const string SA = "SA";
		public const string SM = "SM";
		public const string SMask = "SMask";
		public const string Saturation = "Saturation";
		public const string Screen = "Screen";
		public const string SoftLight = "SoftLight";
		public const string TK = "TK";
		public const string TR = "TR";
		public const string TR2 = "TR2";
		public const string Transparency = "Transparency";
		public const string UCR = "UCR";
		public const string UCR2 = "UCR2";
		public const string ca = "ca";
		public const string op = "op";
	}

	/// <summary>
	/// The names of the device and pattern colour spaces.
	/// </summary>
	internal static class ObjectModel
	{
		/// <summary>
		/// Each name here is a const copy of the PdfKnownNames entry, so comparing against either
		/// gives the same result.
		/// </summary>
		internal static class Names
		{
			public const string DeviceGray = PdfKnownNames.DeviceGray;
			public const string DeviceRGB = PdfKnownNames.DeviceRGB;
			public const string DeviceCMYK = PdfKnownNames.DeviceCMYK;
			public const string Pattern = PdfKnownNames.Pattern;
		}
	}

	/// <summary>
	/// Stand-in for the content processor's message table, which is not part of the source: each message is
	/// its own key; the formats keep their arguments (position, operator, operator text, message).
	/// </summary>
	internal static class PdfRenderError
	{
		/// <summary>
		/// These are composite format strings for string.Format. ErrorFormat takes two arguments,
		/// so ("p", "m") gives "p: m". OperatorErrorFormat takes four, giving "a: b c: d" for a, b,
		/// c and d. OperatorErrorFormatNoOp takes three.
		/// </summary>
		public const string ErrorFormat = "{0}: {1}";
		/// <summary>
		/// NotAnOperatorFormat takes one argument, which is placed after the key and a space.
		/// </summary>
		public const string NotAnOperatorFormat = "NotAnOperator {0}";
		public const string OperatorErrorFormat = "{0}: {1} {2}: {3}";
		public const string OperatorErrorFormatNoOp = "{0}: {1}: {2}";
		/// <summary>
		/// A message key's text is the key itself, so string.Format(ErrorFormat, position,
		/// CannotFindFont) yields the position followed by ": CannotFindFont".
		/// </summary>
		public const string BeginImageData = "BeginImageData";
		public const string CannotFindColorSpace = "CannotFindColorSpace";
		public const string CannotFindFont = "CannotFindFont";
		public const string CannotFindGS = "CannotFindGS";
		public const string CannotFindPattern = "CannotFindPattern";
		public const string CannotFindProperties = "CannotFindProperties";
		public const string CannotFindXObject = "CannotFindXObject";
		public const string CompatibilityNesting = "CompatibilityNesting";
		public const string CouldNotReadOperator = "CouldNotReadOperator";
		public const string EndImage = "EndImage";
		public const string EndMarkNesting = "EndMarkNesting";
		public const string EndTextNesting = "EndTextNesting";
		public const string ErrorInterrupt = "ErrorInterrupt";
		public const string GlyphHeightBoundsBiggerThanM = "GlyphHeightBoundsBiggerThanM";
		public const string GlyphWidthBoundsBiggerThanM = "GlyphWidthBoundsBiggerThanM";
		public const string GlyphWidthUnexpected = "GlyphWidthUnexpected";
		public const string GlyphWidthUnexpectedWY = "GlyphWidthUnexpectedWY";
		public const string InvalidGlyphProgram = "InvalidGlyphProgram";
		public const string NoContentOperator = "NoContentOperator";
		public const string TextDoesNotAllowTM = "TextDoesNotAllowTM";
		public const string TextNesting = "TextNesting";
		public const string UnbalancedCompatibility = "UnbalancedCompatibility";
		public const string UnbalancedMarkedContent = "UnbalancedMarkedContent";
		public const string UnbalancedText = "UnbalancedText";
		public const string UnknownOperator = "UnknownOperator";
	}

	/// <summary>
	/// Stand-in for the validation message table: each message is its own key.
	/// </summary>
	internal static class PdfValidationStrings
	{
		/// <summary>
		/// Three of these keys have the same text as the PdfRenderError entries of the same name,
		/// so a message compared by text matches across both classes.
		/// </summary>
		public const string CannotPopEmptyGraphicsState = "CannotPopEmptyGraphicsState";
		public const string MissingQForm = "MissingQForm";
		public const string UnbalancedCompatibility = "UnbalancedCompatibility";
		public const string UnbalancedMarkedContent = "UnbalancedMarkedContent";
		public const string UnbalancedText = "UnbalancedText";
	}
}
