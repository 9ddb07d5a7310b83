namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The PDF names that the renderer writes into resource and graphics state dictionaries, each
	/// the name itself; the PFlash names prefix the resource names that the renderer makes up.
	/// </summary>
	internal static class Names
	{
		public const string BM = "BM";
		public const string CA = "CA";
		public const string ca = "ca";
		public const string Type = "Type";
		public const string N = "N";
		public const string ExtGState = "ExtGState";
		public const string Font = "Font";
		public const string Pattern = "Pattern";
		public const string XObject = "XObject";
		public const string Normal = "Normal";
		public const string Multiply = "Multiply";
		public const string Screen = "Screen";
		public const string Overlay = "Overlay";
		public const string Darken = "Darken";
		public const string Lighten = "Lighten";
		public const string ColorDodge = "ColorDodge";
		public const string ColorBurn = "ColorBurn";
		public const string HardLight = "HardLight";
		public const string SoftLight = "SoftLight";
		public const string Difference = "Difference";
		public const string Exclusion = "Exclusion";
		public const string Hue = "Hue";
		public const string Saturation = "Saturation";
		public const string Color = "Color";
		public const string Luminosity = "Luminosity";
		public const string _PFlash_Font = "PFlashF";
		public const string _PFlash_GS = "PFlashGS";
		public const string _PFlash_Pattern = "PFlashP";
		public const string _PFlash_XObject = "PFlashX";
	}
}
