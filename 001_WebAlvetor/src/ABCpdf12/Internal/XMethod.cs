/*
 * Holds int codes, each fetched once by Utilities.GetCode from the string ae.amy returns for a
 * fixed number. The fields are assigned in declaration order when XMethod is first used and cannot
 * change afterward. If any lookup throws, the whole class fails with TypeInitializationException.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Internal {
	static class XMethod {
		/// <summary>
		/// Being readonly statics rather than constants, these codes are read at run time and
		/// cannot serve as switch case labels.
		/// </summary>
		public static readonly int PrintToXps = Utilities.GetCode(ae.amy(-1438878853));
		public static readonly int CloseXpsApp = Utilities.GetCode(ae.amy(-1438878866));
		public static readonly int ManageResourceKeyPtr = Utilities.GetCode(ae.amy(-1438879083));
		public static readonly int LinkDests = Utilities.GetCode(ae.amy(-1438879080));

		public static readonly int RecolorPage = Utilities.GetCode(ae.amy(-1438755025));
		public static readonly int ImportXps = Utilities.GetCode(ae.amy(-1438879089));
		public static readonly int FlattenTransparency = Utilities.GetCode(ae.amy(-1438879054));

		public static readonly int Italic = Utilities.GetCode(ae.amy(-1438879047));
		public static readonly int Names = Utilities.GetCode(ae.amy(-1438938478));
		public static readonly int Weight = Utilities.GetCode(ae.amy(-1438879060));
		public static readonly int FixedPitch = Utilities.GetCode(ae.amy(-1438879021));
		public static readonly int Script = Utilities.GetCode(ae.amy(-1438879034));
		public static readonly int Serif = Utilities.GetCode(ae.amy(-1438879027));
		public static readonly int Symbolic = Utilities.GetCode(ae.amy(-1438878992));

		public static readonly int NamePS = Utilities.GetCode(ae.amy(-1438879001));
		public static readonly int NameFace = Utilities.GetCode(ae.amy(-1438878998));
		public static readonly int NameFamily = Utilities.GetCode(ae.amy(-1438879215));
		public static readonly int NameFamilyInLang = Utilities.GetCode(ae.amy(-1438879228));
		public static readonly int Baseline = Utilities.GetCode(ae.amy(-1438671191));
		public static readonly int RawEmHeight = Utilities.GetCode(ae.amy(-1438879221));

		public static readonly int RawAscent = Utilities.GetCode(ae.amy(-1438879170));
		public static readonly int RawDescent = Utilities.GetCode(ae.amy(-1438879195));
		public static readonly int RawLineSpacing = Utilities.GetCode(ae.amy(-1438879192));
		public static readonly int Widths = Utilities.GetCode(ae.amy(-1438879137));
		public static readonly int DoubleByteLangs = Utilities.GetCode(ae.amy(-1438879166));
		public static readonly int UnloadFont = Utilities.GetCode(ae.amy(-1438879159));

		public static readonly int Subfamily = Utilities.GetCode(ae.amy(-1438879108));
		public static readonly int Embeddable = Utilities.GetCode(ae.amy(-1438879133));
		public static readonly int Paths = Utilities.GetCode(ae.amy(-1438753444));

		public static readonly int EmbeddedCMapCount = Utilities.GetCode(ae.amy(-1438876266));
		public static readonly int VectorizeText = Utilities.GetCode(ae.amy(-1438754983));
		public static readonly int String = Utilities.GetCode(ae.amy(-1438876259));
		public static readonly int Size = Utilities.GetCode(ae.amy(-1438755073));
		public static readonly int Indent = Utilities.GetCode(ae.amy(-1438876288));
		public static readonly int CharSpacing = Utilities.GetCode(ae.amy(-1438876233));
		public static readonly int WordSpacing = Utilities.GetCode(ae.amy(-1438876230));
		public static readonly int LineSpacing = Utilities.GetCode(ae.amy(-1438876255));
		public static readonly int ParaSpacing = Utilities.GetCode(ae.amy(-1438876204));
		public static readonly int Ascender = Utilities.GetCode(ae.amy(-1438876197));
		public static readonly int Justification = Utilities.GetCode(ae.amy(-1438876210));
		public static readonly int Underline = Utilities.GetCode(ae.amy(-1438876171));
		public static readonly int Strike = Utilities.GetCode(ae.amy(-1438876168));
		public static readonly int Strike2 = Utilities.GetCode(ae.amy(-1438876177));
		public static readonly int Outline = Utilities.GetCode(ae.amy(-1438755604));
		public static readonly int Bold = Utilities.GetCode(ae.amy(-1438673789));
		public static readonly int PreserveSpace = Utilities.GetCode(ae.amy(-1438876398));
		public static readonly int Kerning = Utilities.GetCode(ae.amy(-1438876391));
		public static readonly int CharUsage = Utilities.GetCode(ae.amy(-1438876404));
		public static readonly int LeftMargin = Utilities.GetCode(ae.amy(-1438876365));
		public static readonly int Direction = Utilities.GetCode(ae.amy(-1438876378));
		public static readonly int Font = Utilities.GetCode(ae.amy(-1438674753));
		public static readonly int HPos = Utilities.GetCode(ae.amy(-1438876371));
		public static readonly int VPos = Utilities.GetCode(ae.amy(-1438876336));

		public static readonly int Pilcrows = Utilities.GetCode(ae.amy(-1438876345));
		public static readonly int MinStrokedLineWidth = Utilities.GetCode(ae.amy(-1438876342));

		public static readonly int DotsPerInch = Utilities.GetCode(ae.amy(-1438876303));
		public static readonly int DotsPerInchX = Utilities.GetCode(ae.amy(-1438876316));
		public static readonly int DotsPerInchY = Utilities.GetCode(ae.amy(-1438876309));

		public static readonly int BitsPerChannel = Utilities.GetCode(ae.amy(-1438876514));
		public static readonly int ExtraThreads = Utilities.GetCode(ae.amy(-1438876539));
		public static readonly int PaletteSize = Utilities.GetCode(ae.amy(-1438876536));
		public static readonly int ColorSpace = Utilities.GetCode(ae.amy(-1438876481));
		public static readonly int SaveQuality = Utilities.GetCode(ae.amy(-1438876510));
		public static readonly int NamedSeparation = Utilities.GetCode(ae.amy(-1438876503));

		public static readonly int AntiAliasText = Utilities.GetCode(ae.amy(-1438876452));
		public static readonly int AntiAliasPolygons = Utilities.GetCode(ae.amy(-1438876477));
		public static readonly int AntiAliasImages = Utilities.GetCode(ae.amy(-1438876426));
		public static readonly int AntiAliasScene = Utilities.GetCode(ae.amy(-1438876419));

		public static readonly int PreserveKOpt = Utilities.GetCode(ae.amy(-1438876448));
		public static readonly int PreserveK = Utilities.GetCode(ae.amy(-1438876649));
		public static readonly int AlphaChannel = Utilities.GetCode(ae.amy(-1438756374));
		public static readonly int ResizeImages = Utilities.GetCode(ae.amy(-1438876646));
		public static readonly int Overprint = Utilities.GetCode(ae.amy(-1438876671));
		public static readonly int DrawAnnotations = Utilities.GetCode(ae.amy(-1438755058));

		public static readonly int IccGray = Utilities.GetCode(ae.amy(-1438876620));
		public static readonly int IccRgb = Utilities.GetCode(ae.amy(-1438876613));
		public static readonly int IccCmyk = Utilities.GetCode(ae.amy(-1438876626));
		public static readonly int IccOutput = Utilities.GetCode(ae.amy(-1438876587));
		public static readonly int Log = Utilities.GetCode(ae.amy(-1438876584));
		public static readonly int UseEmbeddedHalftone = Utilities.GetCode(ae.amy(-1438876593));
		public static readonly int DefaultHalftone = Utilities.GetCode(ae.amy(-1438876558));
		public static readonly int AutoRotate = Utilities.GetCode(ae.amy(-1438876551));
		public static readonly int AdvanceOpts = Utilities.GetCode(ae.amy(-1438876564));
		public static readonly int NumTiffStrips = Utilities.GetCode(ae.amy(-1438875757));
		public static readonly int Metadata = Utilities.GetCode(ae.amy(-1438673154));
		public static readonly int TextLayout = Utilities.GetCode(ae.amy(-1438875770));
		public static readonly int Depth = Utilities.GetCode(ae.amy(-1438875763));
		public static readonly int Palette = Utilities.GetCode(ae.amy(-1438875728));
		public static readonly int Title = Utilities.GetCode(ae.amy(-1438754880));
		public static readonly int Author = Utilities.GetCode(ae.amy(-1438875737));
		public static readonly int Comment = Utilities.GetCode(ae.amy(-1438875734));
		public static readonly int Interlace = Utilities.GetCode(ae.amy(-1438875695));
		public static readonly int Dither = Utilities.GetCode(ae.amy(-1438875708));
		public static readonly int TransparentColor = Utilities.GetCode(ae.amy(-1438875701));
		public static readonly int TiffCompression = Utilities.GetCode(ae.amy(-1438875650));
		public static readonly int Progressive = Utilities.GetCode(ae.amy(-1438875675));
		public static readonly int EmbedDotsPerInchX = Utilities.GetCode(ae.amy(-1438875672));
		public static readonly int EmbedDotsPerInchY = Utilities.GetCode(ae.amy(-1438875873));
		public static readonly int Backdrop = Utilities.GetCode(ae.amy(-1438875902));
		public static readonly int RenderingIntent = Utilities.GetCode(ae.amy(-1438875895));
		public static readonly int AllowIntentChanges = Utilities.GetCode(ae.amy(-1438875844));
		public static readonly int OpsToIgnore = Utilities.GetCode(ae.amy(-1438875869));
	} // XMethod
} // WebAlvetor.ABCpdf12.Internal
