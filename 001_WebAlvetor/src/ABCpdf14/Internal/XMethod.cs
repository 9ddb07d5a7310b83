/*
 * Holds one int code per setting or operation name, each obtained by passing that exact name to
 * Utilities.GetCode. Every field name matches the string it passes, so adding an entry means
 * repeating the name in both places. The values are computed once, when the class is first used,
 * and callers read the cached fields instead of looking names up each time. OpsSeparator is the
 * only constant and is not a code.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#region XMethod
	/// <summary>
	/// All fields are set by the static initializer in the order they are written. If any GetCode
	/// call throws, the class fails with a TypeInitializationException and no field can be read
	/// afterwards.
	/// </summary>
	static class XMethod {
		public static readonly int PrintToXps = Utilities.GetCode("PrintToXps");
		public static readonly int CloseXpsApp = Utilities.GetCode("CloseXpsApp");
		public static readonly int ManageResourceKeyPtr = Utilities.GetCode("ManageResourceKeyPtr");
		public static readonly int LinkDests = Utilities.GetCode("LinkDests");
		public static readonly int RecolorPage = Utilities.GetCode("RecolorPage");
		public static readonly int ImportXps = Utilities.GetCode("ImportXps");
		public static readonly int FlattenTransparency = Utilities.GetCode("FlattenTransparency");
		public static readonly int Italic = Utilities.GetCode("Italic");
		public static readonly int IsPrivate = Utilities.GetCode("IsPrivate");
		public static readonly int Type = Utilities.GetCode("Type");
		public static readonly int Names = Utilities.GetCode("Names");
		public static readonly int Weight = Utilities.GetCode("Weight");
		public static readonly int FixedPitch = Utilities.GetCode("FixedPitch");
		public static readonly int Script = Utilities.GetCode("Script");
		public static readonly int Serif = Utilities.GetCode("Serif");
		public static readonly int Symbolic = Utilities.GetCode("Symbolic");
		public static readonly int NamePS = Utilities.GetCode("NamePS");
		public static readonly int NameFace = Utilities.GetCode("NameFace");
		public static readonly int NameFamily = Utilities.GetCode("NameFamily");
		public static readonly int NameFamilyInLang = Utilities.GetCode("NameFamilyInLang");
		public static readonly int Baseline = Utilities.GetCode("Baseline");
		public static readonly int RawEmHeight = Utilities.GetCode("RawEmHeight");
		public static readonly int RawAscent = Utilities.GetCode("RawAscent");
		public static readonly int RawDescent = Utilities.GetCode("RawDescent");
		public static readonly int RawLineSpacing = Utilities.GetCode("RawLineSpacing");
		public static readonly int Widths = Utilities.GetCode("Widths");
		public static readonly int DoubleByteLangs = Utilities.GetCode("DoubleByteLangs");
		public static readonly int UnloadFont = Utilities.GetCode("UnloadFont");
		public static readonly int Subfamily = Utilities.GetCode("Subfamily");
		public static readonly int Embeddable = Utilities.GetCode("Embeddable");
		public static readonly int Paths = Utilities.GetCode("Paths");
		public static readonly int EmbeddedCMapCount = Utilities.GetCode("EmbeddedCMapCount");
		public static readonly int VectorizeText = Utilities.GetCode("VectorizeText");
		public static readonly int String = Utilities.GetCode("String");
		public static readonly int Size = Utilities.GetCode("Size");
		public static readonly int Indent = Utilities.GetCode("Indent");
		public static readonly int CharSpacing = Utilities.GetCode("CharSpacing");
		public static readonly int WordSpacing = Utilities.GetCode("WordSpacing");
		public static readonly int LineSpacing = Utilities.GetCode("LineSpacing");
		public static readonly int ParaSpacing = Utilities.GetCode("ParaSpacing");
		public static readonly int Ascender = Utilities.GetCode("Ascender");
		public static readonly int Justification = Utilities.GetCode("Justification");
		public static readonly int Underline = Utilities.GetCode("Underline");
		public static readonly int Strike = Utilities.GetCode("Strike");
		public static readonly int Strike2 = Utilities.GetCode("Strike2");
		public static readonly int Outline = Utilities.GetCode("Outline");
		public static readonly int Bold = Utilities.GetCode("Bold");
		public static readonly int PreserveSpace = Utilities.GetCode("PreserveSpace");
		public static readonly int Kerning = Utilities.GetCode("Kerning");
		public static readonly int CharUsage = Utilities.GetCode("CharUsage");
		public static readonly int LeftMargin = Utilities.GetCode("LeftMargin");
		public static readonly int Direction = Utilities.GetCode("Direction");
		public static readonly int Shaping = Utilities.GetCode("Shaping");
		public static readonly int Font = Utilities.GetCode("Font");
		public static readonly int HPos = Utilities.GetCode("HPos");
		public static readonly int VPos = Utilities.GetCode("VPos");
		public static readonly int Pilcrows = Utilities.GetCode("Pilcrows");
		public static readonly int AutoTag = Utilities.GetCode("AutoTag");
		public static readonly int PreferBoldOutline = Utilities.GetCode("PreferBoldOutline");
		public static readonly int MinStrokedLineWidth = Utilities.GetCode("MinStrokedLineWidth");
		public static readonly int DotsPerInch = Utilities.GetCode("DotsPerInch");
		public static readonly int DotsPerInchX = Utilities.GetCode("DotsPerInchX");
		public static readonly int DotsPerInchY = Utilities.GetCode("DotsPerInchY");
		public static readonly int BitsPerChannel = Utilities.GetCode("BitsPerChannel");
		public static readonly int ExtraThreads = Utilities.GetCode("ExtraThreads");
		public static readonly int PaletteSize = Utilities.GetCode("PaletteSize");
		public static readonly int ColorSpace = Utilities.GetCode("ColorSpace");
		public static readonly int SaveQuality = Utilities.GetCode("SaveQuality");
		public static readonly int NamedSeparation = Utilities.GetCode("NamedSeparation");
		public static readonly int AntiAliasText = Utilities.GetCode("AntiAliasText");
		public static readonly int AntiAliasPolygons = Utilities.GetCode("AntiAliasPolygons");
		public static readonly int AntiAliasImages = Utilities.GetCode("AntiAliasImages");
		public static readonly int AntiAliasScene = Utilities.GetCode("AntiAliasScene");
		public static readonly int PreserveKOpt = Utilities.GetCode("PreserveKOpt");
		public static readonly int PreserveK = Utilities.GetCode("PreserveK");
		public static readonly int AlphaChannel = Utilities.GetCode("AlphaChannel");
		public static readonly int ResizeImages = Utilities.GetCode("ResizeImages");
		public static readonly int Overprint = Utilities.GetCode("Overprint");
		public static readonly int DrawAnnotations = Utilities.GetCode("DrawAnnotations");
		public static readonly int IccGray = Utilities.GetCode("IccGray");
		public static readonly int IccRgb = Utilities.GetCode("IccRgb");
		public static readonly int IccCmyk = Utilities.GetCode("IccCmyk");
		public static readonly int IccOutput = Utilities.GetCode("IccOutput");
		public static readonly int Log = Utilities.GetCode("Log");
		public static readonly int UseEmbeddedHalftone = Utilities.GetCode("UseEmbeddedHalftone");
		public static readonly int DefaultHalftone = Utilities.GetCode("DefaultHalftone");
		public static readonly int AutoRotate = Utilities.GetCode("AutoRotate");
		public static readonly int AdvanceOpts = Utilities.GetCode("AdvanceOpts");
		public static readonly int NumTiffStrips = Utilities.GetCode("NumTiffStrips");
		public static readonly int BigImage = Utilities.GetCode("BigImage");
		public static readonly int Metadata = Utilities.GetCode("Metadata");
		public static readonly int TextLayout = Utilities.GetCode("TextLayout");
		public static readonly int Depth = Utilities.GetCode("Depth");
		public static readonly int Palette = Utilities.GetCode("Palette");
		public static readonly int Title = Utilities.GetCode("Title");
		public static readonly int Author = Utilities.GetCode("Author");
		public static readonly int Comment = Utilities.GetCode("Comment");
		public static readonly int Interlace = Utilities.GetCode("Interlace");
		public static readonly int Dither = Utilities.GetCode("Dither");
		public static readonly int TransparentColor = Utilities.GetCode("TransparentColor");
		public static readonly int TiffCompression = Utilities.GetCode("TiffCompression");
		public static readonly int Progressive = Utilities.GetCode("Progressive");
		public static readonly int EmbedDotsPerInchX = Utilities.GetCode("EmbedDotsPerInchX");
		public static readonly int EmbedDotsPerInchY = Utilities.GetCode("EmbedDotsPerInchY");
		public static readonly int Backdrop = Utilities.GetCode("Backdrop");
		public static readonly int FontSub = Utilities.GetCode("FontSub");
		public static readonly int RenderingIntent = Utilities.GetCode("RenderingIntent");
		public static readonly int AllowIntentChanges = Utilities.GetCode("AllowIntentChanges");
		public static readonly int FlateCompression = Utilities.GetCode("FlateCompression");
		public static readonly int PngFilters = Utilities.GetCode("PngFilters");
		public static readonly int OpsToIgnore = Utilities.GetCode("OpsToIgnore");
		/// <summary>Joins the operators of OpsToIgnore, which reads them back split at commas.</summary>
		public const string OpsSeparator = ",";
		public static readonly int Type4FunctionCacheSize = Utilities.GetCode("Type4FunctionCacheSize");
		public static readonly int Compatibility = Utilities.GetCode("Compatibility");
	}
	#endregion//XMethod
}
