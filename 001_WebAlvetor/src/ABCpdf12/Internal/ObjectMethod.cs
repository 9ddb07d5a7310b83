/*
 * Holds integer codes for native object methods, each computed once by Utilities.GetCode from a
 * string argument and exposed as a static readonly field. The initializers run in declaration
 * order during type initialization. If any GetCode call throws, the type fails to initialize, and
 * every later access to any field throws TypeInitializationException. Several fields pass the same
 * argument string. In each such case only the string links them, so editing one field's argument
 * leaves the others as they were.
 */
namespace WebAlvetor.ABCpdf12.Internal {
internal static class ObjectMethod {
	/// <summary>
	/// First initializer in declaration order; a failure in any later GetCode call still makes this
	/// field unreachable too.
	/// </summary>
	public static readonly int Pages = Utilities.GetCode("ABCpdf12-1146"); 
	public static readonly int Page = Utilities.GetCode("ABCpdf12-1121"); 
	/// <summary>
	/// Rect passes the same argument string as Count, Annotations and ContentHeight.
	/// </summary>
	public static readonly int Rect = Utilities.GetCode("ABCpdf12-1114"); 
	public static readonly int Parent = Utilities.GetCode("ABCpdf12-1127"); 
	public static readonly int Detach = Utilities.GetCode("ABCpdf12-1103"); 
	/// <summary>
	/// Components passes the same argument string as CompressAscii85.
	/// </summary>
	public static readonly int Components = Utilities.GetCode("ABCpdf12-1088"); 
	public static readonly int ColorSpaceType = Utilities.GetCode("ABCpdf12-1085"); 
	/// <summary>
	/// ColorSpace passes the same argument string as Separations and FullText.
	/// </summary>
	public static readonly int ColorSpace = Utilities.GetCode("ABCpdf12-1094"); 
	public static readonly int Truncated = Utilities.GetCode("ABCpdf12-1063"); 
	public static readonly int Value = Utilities.GetCode("ABCpdf12-1102"); 
	public static readonly int Revision = Utilities.GetCode("ABCpdf12-1056"); 
	/// <summary>
	/// Outline passes the same argument string as ContentAsText and Name.
	/// </summary>
	public static readonly int Outline = Utilities.GetCode("ABCpdf12-1065"); 
	/// <summary>
	/// FieldNames passes the same argument string as FullName.
	/// </summary>
	public static readonly int FieldNames = Utilities.GetCode("ABCpdf12-1086"); 
	public static readonly int FieldIDs = Utilities.GetCode("ABCpdf12-1075"); 
	public static readonly int Fields = Utilities.GetCode("ABCpdf12-1092"); 
	/// <summary>
	/// ClearAnalysis passes the same argument string as FieldValue.
	/// </summary>
	public static readonly int ClearAnalysis = Utilities.GetCode("ABCpdf12-1057"); 
	public static readonly int Analyze = Utilities.GetCode("ABCpdf12-1062"); 
	public static readonly int Subset = Utilities.GetCode("ABCpdf12-1037"); 
	public static readonly int FieldType = Utilities.GetCode("ABCpdf12-1028"); 
	public static readonly int FieldValue = Utilities.GetCode("ABCpdf12-1057"); 
	public static readonly int FullName = Utilities.GetCode("ABCpdf12-1086"); 
	public static readonly int FieldOptions = Utilities.GetCode("ABCpdf12-1058"); 
	public static readonly int Stamp = Utilities.GetCode("ABCpdf12-1105"); 
	public static readonly int PartialName = Utilities.GetCode("ABCpdf12-1072"); 
	public static readonly int Focus = Utilities.GetCode("ABCpdf12-1069"); 
	public static readonly int Format = Utilities.GetCode("ABCpdf12-1008"); 
	public static readonly int MultiSelect = Utilities.GetCode("ABCpdf12-1005"); 
	public static readonly int SubType = Utilities.GetCode("ABCpdf12-1012"); 
	public static readonly int Contents = Utilities.GetCode("ABCpdf12-1066"); 
	public static readonly int UpdateAppearance = Utilities.GetCode("ABCpdf12-1017"); 
	public static readonly int TextDirection = Utilities.GetCode("ABCpdf12-998"); 
	/// <summary>
	/// Open passes the same argument string as RegenerateNames.
	/// </summary>
	public static readonly int Open = Utilities.GetCode("ABCpdf12-1015"); 
	public static readonly int Title = Utilities.GetCode("ABCpdf12-1016"); 
	public static readonly int Kids = Utilities.GetCode("ABCpdf12-987"); 
	public static readonly int Insert = Utilities.GetCode("ABCpdf12-958"); 
	public static readonly int Attach = Utilities.GetCode("ABCpdf12-967"); 
	/// <summary>
	/// Count repeats the argument of Rect, declared earlier.
	/// </summary>
	public static readonly int Count = Utilities.GetCode("ABCpdf12-1114"); 
	/// <summary>
	/// Layers passes the same argument string as EndPos.
	/// </summary>
	public static readonly int Layers = Utilities.GetCode("ABCpdf12-1107"); 
	/// <summary>
	/// Annotations is the third field here to use the argument of Rect.
	/// </summary>
	public static readonly int Annotations = Utilities.GetCode("ABCpdf12-1114"); 
	public static readonly int Rotate = Utilities.GetCode("ABCpdf12-1101"); 
	public static readonly int Separations = Utilities.GetCode("ABCpdf12-1094"); 
	/// <summary>
	/// Recolor passes the same argument string as Space.
	/// </summary>
	public static readonly int Recolor = Utilities.GetCode("ABCpdf12-1095"); 
	public static readonly int ExternalizeInlineImages = Utilities.GetCode("ABCpdf12-1006"); 
	public static readonly int VectorizeText = Utilities.GetCode("ABCpdf12-1007"); 
	/// <summary>
	/// ReadAtom passes the same argument string as Data.
	/// </summary>
	public static readonly int ReadAtom = Utilities.GetCode("ABCpdf12-1078"); 
	public static readonly int ReadImageOnProcessBI = Utilities.GetCode("ABCpdf12-931"); 
	public static readonly int RenderPatternRGB8 = Utilities.GetCode("ABCpdf12-922"); 
	public static readonly int RenderShadingRGB8 = Utilities.GetCode("ABCpdf12-929"); 
	public static readonly int ContentAsText = Utilities.GetCode("ABCpdf12-1065"); 
	public static readonly int ContentAsSvg = Utilities.GetCode("ABCpdf12-923"); 
	public static readonly int ContentAsSvgPlus = Utilities.GetCode("ABCpdf12-920"); 
	public static readonly int ContentAsSvgPlus2 = Utilities.GetCode("ABCpdf12-925"); 
	/// <summary>
	/// Name repeats the argument string of Outline and ContentAsText.
	/// </summary>
	public static readonly int Name = Utilities.GetCode("ABCpdf12-1065"); 
	public static readonly int Space = Utilities.GetCode("ABCpdf12-1095"); 
	/// <summary>
	/// ICCProfile passes the same argument string as XObject.
	/// </summary>
	public static readonly int ICCProfile = Utilities.GetCode("ABCpdf12-1098"); 
	public static readonly int EncodeText = Utilities.GetCode("ABCpdf12-1093"); 
	public static readonly int TextContent = Utilities.GetCode("ABCpdf12-1026"); 
	public static readonly int RegenerateToUnicode = Utilities.GetCode("ABCpdf12-1027"); 
	public static readonly int RegenerateNames = Utilities.GetCode("ABCpdf12-1015"); 
	public static readonly int Length = Utilities.GetCode("ABCpdf12-1034"); 
	public static readonly int Encoded = Utilities.GetCode("ABCpdf12-1042"); 
	/// <summary>
	/// Data repeats the argument of ReadAtom.
	/// </summary>
	public static readonly int Data = Utilities.GetCode("ABCpdf12-1078"); 
	public static readonly int AppendData = Utilities.GetCode("ABCpdf12-1080"); 
	/// <summary>
	/// InsertData passes the same argument string as CompressFlate.
	/// </summary>
	public static readonly int InsertData = Utilities.GetCode("ABCpdf12-1059"); 
	public static readonly int ResetData = Utilities.GetCode("ABCpdf12-979"); 
	public static readonly int CopyData = Utilities.GetCode("ABCpdf12-992"); 
	public static readonly int Compress = Utilities.GetCode("ABCpdf12-1055"); 
	public static readonly int CompressFlate = Utilities.GetCode("ABCpdf12-1059"); 
	public static readonly int CompressLzw = Utilities.GetCode("ABCpdf12-996"); 
	public static readonly int CompressAsciiHex = Utilities.GetCode("ABCpdf12-1091"); 
	public static readonly int CompressAscii85 = Utilities.GetCode("ABCpdf12-1088"); 
	public static readonly int CompressRunLength = Utilities.GetCode("ABCpdf12-1097"); 
	public static readonly int Decompress = Utilities.GetCode("ABCpdf12-1044"); 
	public static readonly int ClearData = Utilities.GetCode("ABCpdf12-1053"); 
	/// <summary>
	/// EncodingFormat passes the same argument string as CMapInt32, ValidateXMP and
	/// CompressJPEG2000.
	/// </summary>
	public static readonly int EncodingFormat = Utilities.GetCode("ABCpdf12-1144"); 
	public static readonly int AllEncodingFormats = Utilities.GetCode("ABCpdf12-1148"); 
	public static readonly int CMapInt32 = Utilities.GetCode("ABCpdf12-1144"); 
	public static readonly int ValidateXMP = Utilities.GetCode("ABCpdf12-1144"); 
	/// <summary>
	/// GetXMPIdentification passes the same argument string as Grayscale.
	/// </summary>
	public static readonly int GetXMPIdentification = Utilities.GetCode("ABCpdf12-1137"); 
	/// <summary>
	/// DataHash passes the same argument string as ClippingPath.
	/// </summary>
	public static readonly int DataHash = Utilities.GetCode("ABCpdf12-1141"); 
	public static readonly int Width = Utilities.GetCode("ABCpdf12-1106"); 
	public static readonly int Height = Utilities.GetCode("ABCpdf12-1119"); 
	public static readonly int BitsPerComponent = Utilities.GetCode("ABCpdf12-1126"); 
	/// <summary>
	/// AutoFix passes the same argument string as CompressCCITT.
	/// </summary>
	public static readonly int AutoFix = Utilities.GetCode("ABCpdf12-1153"); 
	public static readonly int ImageMask = Utilities.GetCode("ABCpdf12-1142"); 
	public static readonly int Alpha = Utilities.GetCode("ABCpdf12-1145"); 
	/// <summary>
	/// Chromakey passes the same argument string as GetRgb8 and Transform.
	/// </summary>
	public static readonly int Chromakey = Utilities.GetCode("ABCpdf12-1134"); 
	public static readonly int Grayscale = Utilities.GetCode("ABCpdf12-1137"); 
	public static readonly int CompressJPEG = Utilities.GetCode("ABCpdf12-1124"); 
	/// <summary>
	/// CompressCCITT repeats the argument of AutoFix.
	/// </summary>
	public static readonly int CompressCCITT = Utilities.GetCode("ABCpdf12-1153"); 
	public static readonly int CompressJPEG2000 = Utilities.GetCode("ABCpdf12-1144"); 
	/// <summary>
	/// CompressJBIG2 passes the same argument string as SetProfile.
	/// </summary>
	public static readonly int CompressJBIG2 = Utilities.GetCode("ABCpdf12-1147"); 
	public static readonly int GetRgb8 = Utilities.GetCode("ABCpdf12-1134"); 
	public static readonly int RgbIsReallyGrayscale = Utilities.GetCode("ABCpdf12-1161"); 
	public static readonly int GrayscaleIsReallyBlackAndWhite = Utilities.GetCode("ABCpdf12-1154"); 
	public static readonly int SetProfile = Utilities.GetCode("ABCpdf12-1147"); 
	/// <summary>
	/// Transform is the third field to use the argument of Chromakey.
	/// </summary>
	public static readonly int Transform = Utilities.GetCode("ABCpdf12-1134"); 
	public static readonly int ClippingPath = Utilities.GetCode("ABCpdf12-1141"); 
	public static readonly int XObject = Utilities.GetCode("ABCpdf12-1098"); 
	public static readonly int ImageName = Utilities.GetCode("ABCpdf12-1073"); 
	public static readonly int Characters = Utilities.GetCode("ABCpdf12-1128"); 
	public static readonly int Lines = Utilities.GetCode("ABCpdf12-1135"); 
	public static readonly int Previous = Utilities.GetCode("ABCpdf12-1090"); 
	public static readonly int EndPos = Utilities.GetCode("ABCpdf12-1107"); 
	/// <summary>
	/// FullText repeats the argument of ColorSpace and Separations.
	/// </summary>
	public static readonly int FullText = Utilities.GetCode("ABCpdf12-1094"); 
	public static readonly int TextStart = Utilities.GetCode("ABCpdf12-1099"); 
	public static readonly int TextNext = Utilities.GetCode("ABCpdf12-1138"); 
	public static readonly int ContentWidth = Utilities.GetCode("ABCpdf12-1109"); 
	/// <summary>
	/// ContentHeight repeats the argument of Rect, Count and Annotations.
	/// </summary>
	public static readonly int ContentHeight = Utilities.GetCode("ABCpdf12-1114"); 
	public static readonly int ScrollWidth = Utilities.GetCode("ABCpdf12-1041"); 
	public static readonly int ScrollHeight = Utilities.GetCode("ABCpdf12-1022"); 
	public static readonly int PageOffset = Utilities.GetCode("ABCpdf12-1047"); 
	public static readonly int PageWidth = Utilities.GetCode("ABCpdf12-1048"); 
	public static readonly int PageHeight = Utilities.GetCode("ABCpdf12-1061"); 
	public static readonly int D3DPath = Utilities.GetCode("ABCpdf12-1046"); 
	/// <summary>
	/// Last initializer to run, and its argument is not shared with any other field. Any field
	/// added below joins the same type initializer, so a GetCode call that throws there would make
	/// the whole class unusable.
	/// </summary>
	public static readonly int LastError = Utilities.GetCode("ABCpdf12-1067"); 
} } 
