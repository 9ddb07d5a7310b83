using System;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
#if !WINDOWS_PHONE
#endif
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf12.Internal
{
	[ComVisible(true)]
	[Guid("79E13524-806B-4F77-A9AC-51865CF5700B")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Category("Component")]
	[Description("IXSaveTemplateData interface.")]
	public interface IXSaveTemplateData
	{
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		[Category("Settings")]
		[Description("Sets the measurement resolutions.")]
		void SetMeasureResolution(double dpiX, [Optional]object dpiY);
		[Category("Settings")]
		double MeasureDpiX { [Description("The measurement horizontal resolution.")] get; }
		[Category("Settings")]
		double MeasureDpiY { [Description("The measurement vertical resolution.")] get; }
		[Category("Settings")]
		int JpegQuality { [Description("The JPEG quality level.")] get; [Description("The JPEG quality level.")] set; }
		[Category("Settings")]
		bool ReencodeJpeg { [Description("Whether JPEG images are re-encoded in JPEG.")] get; [Description("Whether JPEG images are re-encoded in JPEG.")] set; }
	}

	[ComVisible(true)]
	[Guid("8D13FFE6-65A9-479D-96B4-3BB4F84AC56E")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Category("Component")]
	[Description("IXSettings interface.")]
	public interface IXSettings
	{

		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		[Category("Settings")]
		[Description("Install a license.")]
		bool InstallLicense(string license);
		[Category("Settings")]
		[Description("Install a redistribution license.")]
		bool InstallRedistributionLicense(string license);
		[Category("Settings")]
		[Description("Install a system license.")]
		bool InstallSystemLicense(string license);
		[Category("Settings")]
		string License { [Description("The current license for the software.")] get; }
	}

	[ComVisible(true)]
	[Guid("EC95D198-2E40-4B3C-9F7E-E0771422D505")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Category("Component")]
	[Description("IXTextStyle interface.")]
	public interface IXTextStyle
	{
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }

		[DispId(0)]
		[Category("Settings")]
		string String { [Description("A string representation of the style.")] get; [Description("A string representation of the style.")] set; }
		[Category("Settings")]
		double Size { [Description("The text size (points).")] get; [Description("The text size (points).")] set; }
		[Category("Settings")]
		double Indent { [Description("The first line of paragraph indent (points).")] get; [Description("The first line of paragraph indent (points).")] set; }
		[Category("Settings")]
		double CharSpacing { [Description("The inter-character spacing (points).")] get; [Description("The inter-character spacing (points).")] set; }
		[Category("Settings")]
		double WordSpacing { [Description("The inter-word spacing (points).")] get; [Description("The inter-word spacing (points).")] set; }
		[Category("Settings")]
		double LineSpacing { [Description("The inter-line spacing (points).")] get; [Description("The inter-line spacing (points).")] set; }
		[Category("Settings")]
		double ParaSpacing { [Description("The inter-paragraph spacing (points).")] get; [Description("The inter-paragraph spacing (points).")] set; }
		[Category("Settings")]
		double Justification { [Description("The horizontal justification factor (0 to 1).")] get; [Description("The horizontal justification factor (0 to 1).")] set; }
		[Category("Settings")]
		bool Underline { [Description("Whether to apply an underline.")] get; [Description("Whether to apply an underline.")] set; }
		[Category("Settings")]
		bool Strike { [Description("Whether to apply a strikethrough.")] get; [Description("Whether to apply a strikethrough.")] set; }
		[Category("Settings")]
		bool Strike2 { [Description("Whether to apply a double strikethrough.")] get; [Description("Whether to apply a double strikethrough.")] set; }
		[Category("Settings")]
		double Outline { [Description("The width of outline to use.")] get; [Description("The width of outline to use.")] set; }
		[Category("Settings")]
		bool Italic { [Description("Whether to synthesize and apply an italic style.")] get; [Description("Whether to synthesize and apply an italic style.")] set; }
		[Category("Settings")]
		bool Bold { [Description("Whether to synthesize and apply a bold style.")] get; [Description("Whether to synthesize and apply a bold style.")] set; }
		[Category("Settings")]
		double LeftMargin { [Description("The paragraph indent (points).")] get; [Description("The paragraph indent (points).")] set; }
	}

	[ComVisible(true)]
	[Guid("1FC5D05D-0449-4B29-A562-DF6EAD9E8DE9")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Category("Component")]
	[Description("IXTransform interface.")]
	public interface IXTransform
	{
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }

		[DispId(0)]
		[Category("Settings")]
		string String { [Description("A string representation of the transform.")] get; [Description("A string representation of the transform.")] set; }
		[Category("Settings")]
		[Description("Reset to the identity.")]
		void Reset();
		[Description("Invert the transform.")]
		[Category("Settings")]
		void Invert();
		[Category("Settings")]
		[Description("Translate horizontally and vertically.")]
		void Translate(double x, double y);
		[Description("Rotate about a locked anchor point (angle in degrees).")]
		[Category("Settings")]
		void Rotate(double degrees, double anchorX, double anchorY);
		[Category("Settings")]
		[Description("Scale about a locked anchor point.")]
		void Magnify(double scaleX, double scaleY, double anchorX, double anchorY);
		[Category("Settings")]
		[Description("Skew horizontally and vertically about a locked anchor point.")]
		void Skew(double skewX, double skewY, double anchorX, double anchorY);
	}

}










namespace WebAlvetor.ABCpdf12.Internal
{
	enum MSOfficeAppType
	{
		None = 0, Word, Excel, PowerPoint, InfoPath, OneNote, Publisher, Project, Visio, Outlook, MaxValue = 12
	};
	
	static class ProjectProperties
	{
		public const string kProductVersionMajor = "12", kProductVersionMinor = "5", kProductVersionBuild = "1", kProductVersionRevision = "0";
		public const string kProductVersion = kProductVersionMajor + "." + kProductVersionMinor + "." + kProductVersionBuild + "." + kProductVersionRevision;
		public const string kProductCopyright = @"© 2023 WebAlvetor";
		public const string kProductName = @"ABCpdf .NET";
		public const string kProductFileNamePrefix = @"ABCpdf";
		public const int kABCpdfVersion = (12510);
	}

	enum MediaIntersectionDetail { NotCalculated = 0, Empty, FullyInside, FullyContains, Intersects };
	enum MediaLineCap { Flat = 0, Square = 1, Round = 2, Triangle = 3 };
	enum MediaLineJoin { Miter = 0, Bevel = 1, Round = 2 };
	enum MediaFillRule { EvenOdd = 0, Nonzero = 1 };
	enum MediaSweepDirection { Counterclockwise = 0, Clockwise = 1 };
	enum MediaImageType { Png = 0, Jpeg = 1, Tiff = 2, Wmp = 3 };
	[Flags]
	enum MediaImageInputFlags { None = 0, Transparent = 0x1, Lossless = 0x2 };

	enum TextureImageType { Png = 0, Jpeg = 1 };

}





















namespace WebAlvetor.ABCpdf12.Internal
{
	enum ObjectType
	{
		Catalog			= ('c' << 24) | ('a' << 16) | ('t' << 8) | 'a',
		Pages			= ('p' << 24) | ('a' << 16) | ('g' << 8) | 's',
		Page			= ('p' << 24) | ('a' << 16) | ('g' << 8) | 'e',
		Annotation		= ('a' << 24) | ('n' << 16) | ('n' << 8) | 'o',
		Stream			= ('s' << 24) | ('t' << 16) | ('r' << 8) | 'm',
		Outline			= ('o' << 24) | ('u' << 16) | ('t' << 8) | 'l',
		Font			= ('f' << 24) | ('o' << 16) | ('n' << 8) | 't',
		FontDesc		= ('f' << 24) | ('n' << 16) | ('d' << 8) | 's',
		Bookmark		= ('b' << 24) | ('o' << 16) | ('o' << 8) | 'k',
		Image			= ('i' << 24) | ('m' << 16) | ('a' << 8) | 'g',
		PixMap			= ('j' << 24) | ('p' << 16) | ('e' << 8) | 'g',
		Text			= ('t' << 24) | ('e' << 16) | ('x' << 8) | 't',
		Graphic			= ('l' << 24) | ('i' << 16) | ('n' << 8) | 'e',
		EMF				= ('w' << 24) | ('e' << 16) | ('m' << 8) | 'f',
		Gecko			= ('g' << 24) | ('e' << 16) | ('k' << 8) | 'o',
		Layer			= ('l' << 24) | ('a' << 16) | ('y' << 8) | 'e',
		Grid			= ('g' << 24) | ('r' << 16) | ('i' << 8) | 'd',
		EPS				= ('w' << 24) | ('e' << 16) | ('p' << 8) | 's',
		ColorSpace		= ('c' << 24) | ('o' << 16) | ('l' << 8) | 's',
		ICCProfile		= ('i' << 24) | ('c' << 16) | ('c' << 8) | 'p',
		XRef			= ('x' << 24) | ('r' << 16) | ('e' << 8) | 'f',
		GraphicsState	= ('g' << 24) | ('r' << 16) | ('s' << 8) | 't',
		ObjStm			= ('o' << 24) | ('b' << 16) | ('s' << 8) | 't',
		FormXObject		= ('f' << 24) | ('x' << 16) | ('o' << 8) | 'b',
		TilingPattern	= ('t' << 24) | ('i' << 16) | ('p' << 8) | 'a',
		StreamShading	= ('s' << 24) | ('s' << 16) | ('h' << 8) | 'a',
		StreamFunction	= ('s' << 24) | ('f' << 16) | ('u' << 8) | 'n',
		FileSpecification=('f' << 24) | ('l' << 16) | ('s' << 8) | 'p',
		EmbeddedFile	= ('e' << 24) | ('m' << 16) | ('f' << 8) | 'l',
		Metadata		= ('m' << 24) | ('e' << 16) | ('t' << 8) | 'a',

		D3DStream		= ('3' << 24) | ('d' << 16) | ('s' << 8) | 't'

	};
	[Flags]
	enum OptionalImageFormats
	{
		None = 0,
		Tiff = 4,
		Wmp = 8		
	};
	enum PdfColorProcessing { None = 0, ToGray = 1, Color = 2 };

	enum PdfObjectType
	{
		None = 0x0000,

		Name					= 0x0040, 
		FilterName				= 0x0041, DeviceCS				= 0x0042, RenderingIntent			= 0x0043, EncodingName				= 0x0044, CMapName					= 0x0045, SpotFunctionName			= 0x0046, BlendMode					= 0x0047, PageBoundary				= 0x0048, TransDm					= 0x0049, TransM					= 0x004a, LineEnding				= 0x004b, StandardStructType			= 0x004c, Placement					= 0x004d, WritingMode					= 0x004e, TextAlign					= 0x004f, BlockAlign				= 0x0050, InlineAlign				= 0x0051, TextDecoration				= 0x0052, ListNumbering				= 0x0053, OCIntent					= 0x0054, FontStretch				= 0x0055, BorderStyle				= 0x0056, RubyAlign					= 0x0057, RubyPosition				= 0x0058, TableHeaderScope			= 0x0059, DigestMethod				= 0x005a, FieldRole					= 0x005b, CheckState				= 0x005c, 

		String					= 0x0100, Date						= 0x0101, Lang						= 0x0102,

		Rectangle				= 0x0180, Contents					= 0x0181,

		CalGrayCS				= 0x0182, CalRGBCS					= 0x0183, LabCS						= 0x0184, ICCBasedCS				= 0x0185, IndexedCS					= 0x0186, SeparationCS				= 0x0187, DeviceNCS					= 0x0188, PatternCS					= 0x0189,

		XYZDest					= 0x018a, FitDest					= 0x018b, FitHDest					= 0x018c, FitVDest					= 0x018d, FitRDest					= 0x018e, FitBDest					= 0x018f, FitBHDest					= 0x0190, FitBVDest					= 0x0191,		XYZDestR				= 0x0192, FitDestR					= 0x0193, FitHDestR					= 0x0194, FitVDestR					= 0x0195, FitRDestR					= 0x0196, FitBDestR					= 0x0197, FitBHDestR				= 0x0198, FitBVDestR				= 0x0199,

		OCNotVE					= 0x019a, OCAndVE					= 0x019b, OCOrVE					= 0x019c,

		LZWDecodeParms			= 0x0200, FlateDecodeParms			= 0x0201, CCITTFaxDecodeParms		= 0x0202, JBIG2DecodeParms			= 0x0203, DCTDecodeParms			= 0x0204,

		Trailer					= 0x0205, Encrypt					= 0x0206,

		Catalog					= 0x0207, Pages						= 0x0208, Page						= 0x0209, Names						= 0x020a, ContentStream				= 0x020b, Resources					= 0x020c, DestsNode					= 0x020d, APNode						= 0x020e, JavaScriptNode				= 0x020f, PagesNode					= 0x0210, TemplatesNode				= 0x0211, IDSNode						= 0x0212, URLSNode					= 0x0213, EmbeddedFilesNode			= 0x0214, AlternatePresentationsNode	= 0x0215, PageLabelsNode				= 0x0216,

		SampledFunction			= 0x0217, ExponentialFunction		= 0x0218, StitchingFunction			= 0x0219, PSFunction					= 0x021a,

		ExternalFilespec		= 0x021b, EmbeddedFilespec			= 0x021c, EmbeddedFile				= 0x021d, EmbeddedFileParams		= 0x021e, MacOSFileInfo				= 0x021f,

		ExtGState				= 0x0220,

		CalGrayCSAttr			= 0x0221, CalRGBCSAttr				= 0x0222, LabCSAttr					= 0x0223, ICCProfile				= 0x0224, DeviceNCSAttr				= 0x0225, DeviceNProcess			= 0x0226, DeviceNMixingHints		= 0x0227,

		TilingPattern			= 0x0228, ShadingPattern			= 0x0229, FunctionBasedShading		= 0x022a, AxialShading				= 0x022b, RadialShading				= 0x022c, FreeTriangleShading		= 0x022d, LatticeTriangleShading	= 0x022e, CoonsPatchShading			= 0x022f, TensorProductPatchShading = 0x0230,

		PSXObject				= 0x0231, ImageXObject				= 0x0232, AlternateImage			= 0x0233, FormXObject				= 0x0234, Reference					= 0x0235,

		Type1Font				= 0x0236, MMType1Font				= 0x0237, TrueTypeFont				= 0x0238, Type3Font					= 0x0239, Type3GlyphDescription		= 0x023a, Encoding					= 0x023b,

		CIDSystemInfo			= 0x023c, Type0CIDFont				= 0x023d, Type2CIDFont				= 0x023e, CMap						= 0x023f,

		Type0Font				= 0x0240

		, Type1FontDescriptor	= 0x0241, MMType1FontDescriptor		= 0x0242, TrueTypeFontDescriptor	= 0x0243, Type3FontDescriptor		= 0x0244, Type0CIDFontDescriptor	= 0x0245, Type2CIDFontDescriptor	= 0x0246, CIDGlyphClassFontDescriptorMap= 0x0247, CIDGlyphClassFontDescriptor	= 0x0248, Type1FontFile				= 0x0249, TrueTypeFontFile			= 0x024a, Type1CFontFile				= 0x024b, Type0CCIDFontFile			= 0x024c,

		Type1Halftone			= 0x024d, Type6Halftone				= 0x024e, Type10Halftone			= 0x024f, Type16Halftone			= 0x0250, Type5Halftone				= 0x0251, AlphaMask					= 0x0252, LuminosityMask			= 0x0253, SMaskImageXObject			= 0x0254,

		AlphaTransparencyGroupXObject							= 0x0255, LuminosityTransparencyGroupXObject					= 0x0256,

		TransparencyGroup		= 0x0257, AlphaTransparencyGroup	= 0x0258, LuminosityTransparencyGroup	= 0x0259

		, ViewerPreferences		= 0x025a

		, Outlines				= 0x025b, OutlineItem				= 0x025c

		, ThumbImageXObject		= 0x025d, PageLabel					= 0x025e, Thread					= 0x025f, Bead						= 0x0260

		, RTrans				= 0x0261, SplitTrans				= 0x0262, BlindsTrans				= 0x0263, BoxTrans					= 0x0264, WipeTrans					= 0x0265, DissolveTrans				= 0x0266, GlitterTrans				= 0x0267

		, Border				= 0x0268, Appearance				= 0x0269

		, TextAnnot				= 0x026a, LinkAnnot					= 0x026b, FreeTextAnnot				= 0x026c, LineAnnot					= 0x026d, SquareAnnot				= 0x026e, CircleAnnot				= 0x026f, HighlightAnnot			= 0x0270, UnderlineAnnot			= 0x0271, SquigglyAnnot				= 0x0272, StrikeOutAnnot			= 0x0273, StampAnnot					= 0x0274, InkAnnot					= 0x0275, PopupAnnot					= 0x0276, FileAttachmentAnnot		= 0x0277, SoundAnnot					= 0x0278, MovieAnnot					= 0x0279, WidgetAnnot				= 0x027a, FieldWidgetAnnot			= 0x027b

		, AppearanceCharacteristics	= 0x027c, Annot_AA				= 0x027d, Page_AA					= 0x027e, Field_AA					= 0x027f, Catalog_AA				= 0x0280

		, DictContainingD		= 0x0281, GoToAction				= 0x0282, GoToRAction				= 0x0283, LaunchAction				= 0x0284, WindowsLaunchParams		= 0x0285, ThreadAction				= 0x0286, URIAction					= 0x0287, URI						= 0x0288, SoundAction				= 0x0289, MovieAction					= 0x028a, SetStateAction				= 0x028b, HideAction					= 0x028c, NamedAction					= 0x028d, NoOpAction					= 0x028e

		, AcroForm				= 0x028f, InternalField				= 0x0290, GenericBtnField			= 0x0291, PushbtnField				= 0x0292, CheckBoxField				= 0x0293, RadioBtnField				= 0x0294, TxField					= 0x0295, ChField					= 0x0296, SigField					= 0x0297

		, SubmitFormAction		= 0x0298, ResetFormAction			= 0x0299, ImportDataAction			= 0x029a, JavaScriptAction			= 0x029b

		, Template				= 0x029c

		, IconFit				= 0x029d, Sig						= 0x029e

		, Sound					= 0x029f, Movie						= 0x02a0

		, MovieActivation		= 0x02a1, EmbeddedSlideShow			= 0x02a2

		, DictContainingTypeNode= 0x02a3, DictContainingType		= 0x02a4

		, DocumentInfo			= 0x02a5, ThreadInfo				= 0x02a6

		, Metadata				= 0x02a7

		, PagePiece				= 0x02a8, ApplicationData			= 0x02a9

		, MarkInfo				= 0x02aa, StructTreeRoot			= 0x02ab, StructElemNode			= 0x02ac, ParentStructElemNode		= 0x02ad, StructElem				= 0x02ae, MCR						= 0x02af, OBJR						= 0x02b0

		, BaseAttribute			= 0x02b1, UserPropertiesAttribute	= 0x02b2, UserProperty				= 0x02b3, LayoutAttribute			= 0x02b4, ListAttribute				= 0x02b5, TableAttribute				= 0x02b6, FormatSpecificAttribute	= 0x02b7

		, SpiderInfo			= 0x02b8

		, SpiderPageSet			= 0x02b9, SpiderImageSet			= 0x02ba

		, SourceInfo			= 0x02bb, URLAlias					= 0x02bc

		, SpiderCommand			= 0x02bd, SpiderCommandSettings		= 0x02be

		, BoxColorInfo			= 0x02bf, BoxStyle					= 0x02c0

		, PrinterMarkAnnot		= 0x02c1

		, Separation			= 0x02c2

		, GTS_PDFXOutputIntent	= 0x02c3, GTS_PDFA1OutputIntent		= 0x02c4

		, TrapNetAnnot			= 0x02c5

		, OPIVersion			= 0x02c6, OPI1_3					= 0x02c7, OPI2_0					= 0x02c8

		, TrapRegion			= 0x02c9

		, CryptDecodeParms		= 0x02ca, ObjStm					= 0x02cb

		, XRef					= 0x02cc, CryptFilter				= 0x02cd

		, RenditionsNode		= 0x02ce, OCG						= 0x02cf, OCMD						= 0x02d0, OCProperties				= 0x02d1, OCConfig					= 0x02d2, OCUsage					= 0x02d3, OCUsageApp				= 0x02d4

		, FlyTrans				= 0x02d5, PushTrans					= 0x02d6, CoverTrans				= 0x02d7, UncoverTrans				= 0x02d8, FadeTrans					= 0x02d9

		, NavNode				= 0x02da, BorderEffect				= 0x02db

		, PolygonAnnot			= 0x02dc, PolyLineAnnot				= 0x02dd

		, CaretAnnot			= 0x02de, ScreenAnnot				= 0x02df

		, SetOCGStateAction		= 0x02e0, RenditionAction			= 0x02e1, TransAction				= 0x02e2

		, SigFieldLock			= 0x02e3, SV						= 0x02e4, SVCert					= 0x02e5, SigRef					= 0x02e6

		, DocMDPTransformParams = 0x02e7, URTransformParams			= 0x02e8, FieldMDPTransformParams	= 0x02e9

		, BuildProp				= 0x02ea

		, BuildData				= 0x02eb, AppBuildData				= 0x02ec

		, Perms					= 0x02ed, Legal						= 0x02ee

		, RenditionViability	= 0x02ef

		, MediaCriteria			= 0x02f0, MinBitDepth				= 0x02f1, MinScreenSize				= 0x02f2

		, MediaRendition		= 0x02f3, SelectorRendition			= 0x02f4

		, MediaClipData			= 0x02f5, MediaPermissions			= 0x02f6

		, MediaClipDataViability= 0x02f7

		, MediaClipSection		= 0x02f8

		, MediaClipSectionViability	= 0x02f9

		, MediaPlayParams		= 0x02fa

		, MediaPlayParamsViability	= 0x02fb

		, MediaDuration			= 0x02fc

		, MediaScreenParams		= 0x02fd

		, MediaScreenParamsViability= 0x02fe

		, FWParams				= 0x02ff

		, MediaOffsetTime		= 0x0300, MediaOffsetFrame			= 0x0301, MediaOffsetMarker			= 0x0302

		, STimespan				= 0x0303

		, MediaPlayers			= 0x0304, MediaPlayerInfo			= 0x0305, SoftwareIdentifier		= 0x0306

		, OpenTypeFontFile		= 0x0307

		, WatermarkAnnot		= 0x0308, FixedPrint				= 0x0309, GoToEAction				= 0x030a, Target					= 0x030b, GoTo3DViewAction			= 0x030c

		, Viewport				= 0x030d

		, RLMeasure				= 0x030e, NumberFormat				= 0x030f

		, _3DAnnot				= 0x0310, _3DActivation				= 0x0311, _3D						= 0x0312, AnyNode					= 0x0313

		, _3DRef				= 0x0314

		, _3DView				= 0x0315

		, OProjection			= 0x0316, PProjection				= 0x0317

		, SC3DBG				= 0x0318

		, CollectionItem		= 0x0319, CollectionSubitem			= 0x031a

		, Collection			= 0x031b

		, CollectionSchema		= 0x031c, CollectionField			= 0x031d, CollectionSort			= 0x031e

		, RedactAnnot			= 0x031f

		, SigQBuildData			= 0x0320

		, EnableJavaScriptsRequirement	= 0x0321

		, NoOpReqHandler		= 0x0322, JSReqHandler				= 0x0323

		, None3DAnimationStyle	= 0x0324, Linear3DAnimationStyle	= 0x0325, Oscillating3DAnimationStyle= 0x0326

		, _3DRenderMode			= 0x0327

		, _3DLightingScheme		= 0x0328

		, _3DCrossSection		= 0x0329

		, _3DNode				= 0x032a

		, Markup3DExData		= 0x032b

		, PrintFieldAttribute	= 0x032c

		, XFAResourcesNode		= 0x032d

		, Extensions			= 0x032e
		, DeveloperExtensions	= 0x032f

		, CollectionColors		= 0x0330

		, CollectionSplit		= 0x0331, Folder					= 0x0332, Navigator					= 0x0333

		, CollectionResourcesNode			= 0x0334

		,StringsNode						= 0x0335

		, MarkupGeoExData					= 0x0336

		, ProjectionAnnot					= 0x0337

		, RichMediaExecuteAction			= 0x0338, RichMediaCommand			= 0x0339

		, PaperMetaData						= 0x033a

		, GEOMeasure						= 0x033b, GEOGCS					= 0x033c, PROJCS					= 0x033d

		, CloudPtData						= 0x033e

		, _3DU								= 0x033f

		, LD3DMeasure						= 0x0340, PD3DMeasure				= 0x0341, AD3DMeasure				= 0x0342, RD3DMeasure				= 0x0343, _3DCMeasure				= 0x0344

		, _3DMExData						= 0x0345

		, RichMediaAnnot					= 0x0346, RichMediaSettings			= 0x0347, RichMediaActivation		= 0x0348, RichMediaDeactivation		= 0x0349, RichMediaAnimation		= 0x034a, RichMediaPresentation		= 0x034b, RichMediaWindow			= 0x034c, RichMediaPosition			= 0x034d, RichMediaContent			= 0x034e, RichMediaConfiguration	= 0x034f, RichMediaInstance			= 0x0350

		, RichMediaParams					= 0x0351

		, CuePoint							= 0x0352, ViewParams				= 0x0353

		, EncryptedPayload					= 0x0354

		, DocumentPartGoToAction			= 0x0355

		, DocumentSecurityStore				= 0x0356, SignatureValidationRelatedInformation	= 0x0357, Namespace						= 0x0358, DocumentPartRoot			= 0x0359, DocumentPart				= 0x035a

		, EncryptionRequirement				= 0x035b, DigSigRequirement			= 0x035c, DigSigValidationRequirement= 0x035d, DigSigMDPRequirement		= 0x035e

		, ArtifactAttribute					= 0x035f

		, DestOutputProfileRef				= 0x0360

		, Stream						= 0x0800,	StreamDecodeParms				= 0x0801,	FileDecodeParms					= 0x0802,

		NamedDest						= 0x0803,	Function						= 0x0804,	FilespecUse						= 0x0805,	Filespec						= 0x0806,	TypedFilespec					= 0x0807,	URLFilespec						= 0x0808,

		Group							= 0x0809,

		Font							= 0x080a,	EncodingUse						= 0x080b,

		ColorSpace						= 0x080c,	Pattern							= 0x080d,	Shading							= 0x080e,

		XObject							= 0x080f,	QuasiFormXObject				= 0x0810,

		Halftone						= 0x0811,	Mask							= 0x0812,

		Dest							= 0x0813,	ExplicitDest					= 0x0814,	DestR							= 0x0815,	ExplicitDestR					= 0x0816,

		Trans							= 0x0817,

		Annot							= 0x0818,

		Action							= 0x0819,

		Field							= 0x081a,	BtnField						= 0x081b,

		AlternatePresentation			= 0x081c,	SlideShow						= 0x081d,

		Attribute						= 0x081e,	SpiderContentSet				= 0x081f,

		OutputIntent					= 0x0820,

		OC								= 0x0821,	TransformParams					= 0x0822,

		Rendition						= 0x0823,

		MediaClip						= 0x0824,	MediaOffset						= 0x0825,	Timespan						= 0x0826,

		OCVE							= 0x0827,	OCVEOperand						= 0x0828,	Measure							= 0x0829,	Projection						= 0x082a,

		_3DBG							= 0x082b,

		Requirement						= 0x082c,	ReqHandler						= 0x082d,

		_3DAnimationStyle				= 0x082e,

		ExData							= 0x082f,	PtData							= 0x0830,

		_3DMeasure						= 0x0831,

		InContent						= 0x0c00,

		InlineFilterName				= 0x0c00,	InlineDeviceCS					= 0x0c01,	InlineNamedCS					= 0x0c02,

		InlineIndexedCS					= 0x0ca0,

		InlineDecodeParms				= 0x0ce0,

		InlineImage						= 0x0ce1,

		InlineColorSpace				= 0x0d40,

		NonReferenced					= 0x0d80, DecodeParms				= 0x0d80, FontDescriptor				= 0x0d81, NamedPage					= 0x0d82,

		ManagedCodeOnly					= 0x1400,

		PdfAStatelessAppearance			= 0x1400,		PdfAStatefulAppearance			= 0x1401,		PdfAStatelessFieldWidgetAnnot	= 0x1402,		PdfAStatefulFieldWidgetAnnot	= 0x1403,	
	};

	enum UnicodeBidiClass : uint {
		LeftToRight, RightToLeft, ArabicLetter, EuropeanNumber, EuropeanSeparator,
		EuropeanTerminator, ArabicNumber, CommonSeparator, NonspacingMark, BoundaryNeutral,
		ParagraphSeparator, SegmentSeparator, WhiteSpace, OtherNeutral, LeftToRightEmbedding,
		RightToLeftEmbedding, LeftToRightOverride, RightToLeftOverride, PopDirectionalFormat,
		LeftToRightIsolate, RightToLeftIsolate, FirstStrongIsolate, PopDirectionalIsolate
	};

	[Flags]
	enum SwfImportOptions
	{
		None = 0,
		UseRectAsBBox = 0x1,
		DoNotCompressFormXObject = 0x2
	};

	[StructLayout(LayoutKind.Auto)]
	struct SwfPreRenderData
	{
		public bool HasTransform;
		public double ScaleX;
		public double ScaleY;
		public double TranslateX;
		public double TranslateY;		
	};

	[Flags]
	enum PdfValidationFlags
	{
		FileHeader = 0x0001,
		FileHeaderSecondLine = 0x0002,
		EOF = 0x0004,
		StartXRef = 0x0008,
		
		FileTrailerDict = 0x0010,
		FileTrailerDictPrev = 0x0020,
		FileTrailerDictAll = 0x0030,
		
		XRefStream = 0x0040,
		XRefStreamPrev = 0x0080,
		XRefStreamAll = 0x00c0,

		XRefSection = 0x0100,
		XRefSubsection = 0x0200,
		
		ObjectBoundary = 0x0400,
		StreamBoundary = 0x0800,

		Number = 0x1000,
		String = 0x2000,
		Name = 0x4000,
		Array = 0x8000,
		Dict = 0x10000,
	
		HexString = 0x00020000,
		IntegerRange = 0x00040000,
		RealRange1_4 = 0x00080000,
		StringLimit1_4 = 0x00100000,
		NameLimit = 0x00200000,
		ArrayLimit1_5 = 0x00400000,
		DictLimit1_5 = 0x00800000,
		RealRange1_5 = 0x01000000,
		StringLimit1_6 = 0x02000000,

		StringLimitPdfA2 = 0x04000000,

		LimitPdfA1 = RealRange1_4 | StringLimit1_4 | ArrayLimit1_5 | DictLimit1_5,
		LimitPdfA2 = RealRange1_5 | StringLimitPdfA2,

		InlineImage = 0x08000000,
		LoadAtom = Number|String|Name|Array|Dict|HexString|IntegerRange|NameLimit|InlineImage,
		LoadObject = LoadAtom|ObjectBoundary|StreamBoundary,
		FirstObject = 0x10000000,
		ObjectFix = 0x20000000,
	};

	[Flags]
	enum OperationFieldFlags
	{
		None = 0,
		PageNumber = 0x0001,
		PageCount = 0x0002,
		DocNumber = 0x0004,
		DocCount = 0x0008,
		Width = 0x0010,
		Height = 0x0020,
		Handled = 0x0040,
		StreamPosition = 0x0080,
		StreamLength = 0x0100,
		Text = 0x0200
	};

	delegate void OperationCallbackDelegate(GFunc func, IntPtr args);
	enum OperationSourceType {
		Unknown = 0, Document, Page, PageContent, Image, ImageMask, MultiFrameImage, ImageFrame, Stream, Path, Text, FormXObject, Shading, Font
	};

	[Flags]
	enum SigningDelegateState {
		None,
		Signing = 0x1,
		Timestamping = 0x2
	}

	[Flags]
	enum SigningDelegateArgumentType {
		Default = 0x0,
		CallbackWantsHashedDigest = 0x1,
		CallbackWantsTimeStampDigest = 0x2,
		CallbackProvidesTimeStampToken = 0x4,
		NoEmbeddedTimeStampUrl = 0x8,
		NoEmbeddedTimeStampCustom = 0x10,
		NoEmbeddedTimeStamp = NoEmbeddedTimeStampUrl|NoEmbeddedTimeStampCustom
	};

	enum RevocationPolicy {
		None,
		Ocsp,
		Crl,
		OcspThenCrl,
		CrlThenOcsp
	}
	
    delegate void ManagedDelegate(IntPtr args1, IntPtr args2);
}
