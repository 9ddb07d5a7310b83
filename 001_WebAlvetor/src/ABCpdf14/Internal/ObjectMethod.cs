/*
 * Caches integer codes returned by Utilities.GetCode, one static readonly field per name, so each
 * lookup runs once at type initialization rather than at every use. ObjectTypeEx splits a packed
 * long into an ObjectType from its low 32 bits and a stream flag from bit 32.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Every field is initialized from a string identical to its own name. The string, not the
	/// field name, decides the value: renaming a field keeps its code, but editing the string
	/// changes it. Initializers run in the order written, all together when the class is first
	/// initialized. An exception from any GetCode call therefore becomes a
	/// TypeInitializationException, and every field stays unusable for the rest of the process. A
	/// new entry needs only a new field with its string, since nothing else here lists the fields.
	/// </summary>
	internal static class ObjectMethod
	{
		/// <summary>
		/// As readonly, the field cannot be reassigned after initialization, so callers always read
		/// the value stored once rather than repeating the lookup.
		/// </summary>
		public static readonly int Pages = Utilities.GetCode("Pages");
		public static readonly int Page = Utilities.GetCode("Page");
		public static readonly int Rect = Utilities.GetCode("Rect");
		public static readonly int Parent = Utilities.GetCode("Parent");
		public static readonly int Detach = Utilities.GetCode("Detach");
		public static readonly int Components = Utilities.GetCode("Components");
		public static readonly int ColorSpaceType = Utilities.GetCode("ColorSpaceType");
		public static readonly int ColorSpace = Utilities.GetCode("ColorSpace");
		public static readonly int Truncated = Utilities.GetCode("Truncated");
		public static readonly int Value = Utilities.GetCode("Value");
		public static readonly int Revision = Utilities.GetCode("Revision");
		public static readonly int Outline = Utilities.GetCode("Outline");
		public static readonly int FieldNames = Utilities.GetCode("FieldNames");
		public static readonly int FieldIDs = Utilities.GetCode("FieldIDs");
		public static readonly int Fields = Utilities.GetCode("Fields");
		public static readonly int ClearAnalysis = Utilities.GetCode("ClearAnalysis");
		public static readonly int Analyze = Utilities.GetCode("Analyze");
		public static readonly int Subset = Utilities.GetCode("Subset");
		public static readonly int FieldType = Utilities.GetCode("FieldType");
		public static readonly int FieldValue = Utilities.GetCode("FieldValue");
		/// <summary>
		/// The name passed here is "FullName", so FullName holds its own code.
		/// </summary>
		public static readonly int FullName = Utilities.GetCode("FullName");
		public static readonly int FieldOptions = Utilities.GetCode("FieldOptions");
		public static readonly int Stamp = Utilities.GetCode("Stamp");
		public static readonly int PartialName = Utilities.GetCode("PartialName");
		public static readonly int Focus = Utilities.GetCode("Focus");
		public static readonly int Format = Utilities.GetCode("Format");
		public static readonly int MultiSelect = Utilities.GetCode("MultiSelect");
		public static readonly int SubType = Utilities.GetCode("SubType");
		public static readonly int Contents = Utilities.GetCode("Contents");
		public static readonly int UpdateAppearance = Utilities.GetCode("UpdateAppearance");
		public static readonly int TextDirection = Utilities.GetCode("TextDirection");
		public static readonly int Open = Utilities.GetCode("Open");
		public static readonly int Title = Utilities.GetCode("Title");
		public static readonly int Kids = Utilities.GetCode("Kids");
		public static readonly int Insert = Utilities.GetCode("Insert");
		public static readonly int Attach = Utilities.GetCode("Attach");
		public static readonly int Count = Utilities.GetCode("Count");
		public static readonly int Layers = Utilities.GetCode("Layers");
		public static readonly int Annotations = Utilities.GetCode("Annotations");
		public static readonly int Rotate = Utilities.GetCode("Rotate");
		public static readonly int Separations = Utilities.GetCode("Separations");
		public static readonly int Recolor = Utilities.GetCode("Recolor");
		public static readonly int ExternalizeInlineImages = Utilities.GetCode("ExternalizeInlineImages");
		public static readonly int VectorizeText = Utilities.GetCode("VectorizeText");
		public static readonly int ReadAtom = Utilities.GetCode("ReadAtom");
		public static readonly int ReadImageOnProcessBI = Utilities.GetCode("ReadImageOnProcessBI");
		public static readonly int RenderPatternRGB8 = Utilities.GetCode("RenderPatternRGB8");
		public static readonly int RenderShadingRGB8 = Utilities.GetCode("RenderShadingRGB8");
		/// <summary>
		/// ContentAsSvg, ContentAsSvgPlus and ContentAsSvgPlus2 are three separate lookups on three
		/// distinct strings. Each holds only what GetCode returns for its own string.
		/// </summary>
		public static readonly int ContentAsText = Utilities.GetCode("ContentAsText");
		public static readonly int ContentAsSvg = Utilities.GetCode("ContentAsSvg");
		public static readonly int ContentAsSvgPlus = Utilities.GetCode("ContentAsSvgPlus");
		public static readonly int ContentAsSvgPlus2 = Utilities.GetCode("ContentAsSvgPlus2");
		public static readonly int NextMcid = Utilities.GetCode("NextMcid");
		public static readonly int Name = Utilities.GetCode("Name");
		public static readonly int Space = Utilities.GetCode("Space");
		public static readonly int ICCProfile = Utilities.GetCode("ICCProfile");
		public static readonly int EncodeText = Utilities.GetCode("EncodeText");
		public static readonly int TextContent = Utilities.GetCode("TextContent");
		public static readonly int RegenerateToUnicode = Utilities.GetCode("RegenerateToUnicode");
		public static readonly int RegenerateNames = Utilities.GetCode("RegenerateNames");
		public static readonly int Length = Utilities.GetCode("Length");
		public static readonly int Encoded = Utilities.GetCode("Encoded");
		/// <summary>
		/// An int code looked up like the rest. It is a separate member from ManagedInvoke.Data,
		/// the IntPtr passed first to the native calls in NValidation.
		/// </summary>
		public static readonly int Data = Utilities.GetCode("Data");
		public static readonly int AppendData = Utilities.GetCode("AppendData");
		public static readonly int InsertData = Utilities.GetCode("InsertData");
		public static readonly int ResetData = Utilities.GetCode("ResetData");
		public static readonly int CopyData = Utilities.GetCode("CopyData");
		/// <summary>
		/// Compress and the six suffixed names that follow are each looked up by their full string.
		/// The four later Compress entries for JPEG, CCITT, JPEG2000 and JBIG2 work the same way,
		/// so none derives its code from another.
		/// </summary>
		public static readonly int Compress = Utilities.GetCode("Compress");
		public static readonly int CompressFlate = Utilities.GetCode("CompressFlate");
		public static readonly int CompressLzw = Utilities.GetCode("CompressLzw");
		public static readonly int CompressBrotli = Utilities.GetCode("CompressBrotli");
		public static readonly int CompressAsciiHex = Utilities.GetCode("CompressAsciiHex");
		public static readonly int CompressAscii85 = Utilities.GetCode("CompressAscii85");
		public static readonly int CompressRunLength = Utilities.GetCode("CompressRunLength");
		public static readonly int Decompress = Utilities.GetCode("Decompress");
		public static readonly int ClearData = Utilities.GetCode("ClearData");
		public static readonly int EncodingFormat = Utilities.GetCode("EncodingFormat");
		/// <summary>
		/// Looked up under its own string, separately from EncodingFormat, so the two fields hold
		/// independent codes.
		/// </summary>
		public static readonly int AllEncodingFormats = Utilities.GetCode("AllEncodingFormats");
		public static readonly int CMapInt32 = Utilities.GetCode("CMapInt32");
		public static readonly int ValidateXMP = Utilities.GetCode("ValidateXMP");
		public static readonly int GetXMPIdentification = Utilities.GetCode("GetXMPIdentification");
		public static readonly int DataHash = Utilities.GetCode("DataHash");
		public static readonly int Width = Utilities.GetCode("Width");
		public static readonly int Height = Utilities.GetCode("Height");
		public static readonly int BitsPerComponent = Utilities.GetCode("BitsPerComponent");
		public static readonly int AutoFix = Utilities.GetCode("AutoFix");
		public static readonly int ImageMask = Utilities.GetCode("ImageMask");
		public static readonly int Alpha = Utilities.GetCode("Alpha");
		public static readonly int Chromakey = Utilities.GetCode("Chromakey");
		public static readonly int Grayscale = Utilities.GetCode("Grayscale");
		public static readonly int CompressJPEG = Utilities.GetCode("CompressJPEG");
		public static readonly int CompressCCITT = Utilities.GetCode("CompressCCITT");
		public static readonly int CompressJPEG2000 = Utilities.GetCode("CompressJPEG2000");
		public static readonly int CompressJBIG2 = Utilities.GetCode("CompressJBIG2");
		public static readonly int GetRgb8 = Utilities.GetCode("GetRgb8");
		public static readonly int RgbIsReallyGrayscale = Utilities.GetCode("RgbIsReallyGrayscale");
		public static readonly int GrayscaleOrRgbIsReallyBlackAndWhite = Utilities.GetCode("GrayscaleOrRgbIsReallyBlackAndWhite");
		public static readonly int SetProfile = Utilities.GetCode("SetProfile");
		public static readonly int Transform = Utilities.GetCode("Transform");
		public static readonly int ClippingPath = Utilities.GetCode("ClippingPath");
		public static readonly int XObject = Utilities.GetCode("XObject");
		public static readonly int ImageName = Utilities.GetCode("ImageName");
		public static readonly int Characters = Utilities.GetCode("Characters");
		/// <summary>
		/// An int code for the string "Lines"; it shares only a name with the line records written
		/// in OBJUtils.
		/// </summary>
		public static readonly int Lines = Utilities.GetCode("Lines");
		public static readonly int Previous = Utilities.GetCode("Previous");
		public static readonly int EndPos = Utilities.GetCode("EndPos");
		public static readonly int FullText = Utilities.GetCode("FullText");
		public static readonly int TextStart = Utilities.GetCode("TextStart");
		public static readonly int TextNext = Utilities.GetCode("TextNext");
		/// <summary>
		/// The name passed here is "Mcids", so Mcids holds its own code.
		/// </summary>
		public static readonly int Mcids = Utilities.GetCode("Mcids");
		public static readonly int ContentWidth = Utilities.GetCode("ContentWidth");
		public static readonly int ContentHeight = Utilities.GetCode("ContentHeight");
		public static readonly int ScrollWidth = Utilities.GetCode("ScrollWidth");
		public static readonly int ScrollHeight = Utilities.GetCode("ScrollHeight");
		public static readonly int PageOffset = Utilities.GetCode("PageOffset");
		public static readonly int PageWidth = Utilities.GetCode("PageWidth");
		public static readonly int PageHeight = Utilities.GetCode("PageHeight");
		public static readonly int D3DPath = Utilities.GetCode("D3DPath");
		/// <summary>
		/// Only the code for the string "LastError"; reading this field reads no error state.
		/// </summary>
		public static readonly int LastError = Utilities.GetCode("LastError");
	}

	/// <summary>
	/// Unpacks one long into two parts with no further checks. Bits other than the low 32 and bit
	/// 32 are ignored.
	/// </summary>
	internal struct ObjectTypeEx
	{
		/// <summary>
		/// Holds whatever the low 32 bits give, even a value the ObjectType enum does not name.
		/// </summary>
		public ObjectType Type;
		public bool IsStreamObj;

		/// <summary>
		/// For v = 0x100000005, Type becomes (ObjectType)5 and IsStreamObj is true. For v = 5, Type
		/// is the same and IsStreamObj is false.
		/// </summary>
		public ObjectTypeEx(long v)
		{
			// Casting to int first keeps only the low 32 bits in the default unchecked context, so
			// bit 32 and above never reach Type.
			Type = (ObjectType)(int)v;
			// Tests bit 32 alone. A value with only higher bits set, such as 0x200000000, gives
			// false.
			IsStreamObj = (v & (long)0x100000000) != 0;
		}
	}
}
