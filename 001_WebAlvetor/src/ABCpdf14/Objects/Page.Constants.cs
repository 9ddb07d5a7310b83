/*
 * Holds the private string constants that Page uses for PDF dictionary keys, engine
 * GetInfo/SetInfo paths, the text of content stream operators and exception messages. A nested
 * Constants class passes some resource-type names on to other internal code. Dictionary keys carry
 * no slash, the box paths do and their *Info twins do not, so the two forms of a name are not
 * interchangeable. The templates use composite format placeholders, {0} to {4}, that are filled in
 * before the text is written.
 */
using System;

namespace WebAlvetor.ABCpdf14.Objects {
	/// <summary>
	/// The names, content stream operators and messages that Page uses: PDF dictionary keys,
	/// GetInfo/SetInfo paths of the engine, and the templates of the content it writes.
	/// </summary>
	public partial class Page {
		// PDF dictionary keys
		private const string kContents = "Contents";
		/// <summary>
		/// kResources and kResourcesID hold the same text, so either one names the Resources key.
		/// </summary>
		private const string kResources = "Resources";
		private const string kResourcesID = "Resources";
		private const string kTypeID = "Type";
		private const string kParentID = "Parent";
		private const string kGroup = "Group";
		private const string kTransparencyGroup = "I";
		private const string kThumb = "Thumb";
		private const string kUserUnit = "UserUnit";
		private const string kExtGState = "ExtGState";
		private const string kColorSpace = "ColorSpace";
		private const string kPattern = "Pattern";
		private const string kShading = "Shading";
		private const string kXObject = "XObject";
		private const string kFont = "Font";
		private const string kProperties = "Properties";
		private const string kProcSet = "ProcSet";
		/// <summary>
		/// kExtGStatePrefix builds its gs operator from this name, giving " /GSActive gs".
		/// </summary>
		private const string kActiveGState = "GSActive";
		// Stream dictionary keys that belong to the stream itself, not to the content
		private const string LengthID = "Length";
		private const string FilterID = "Filter";
		private const string DecodeParmsID = "DecodeParms";
		private const string FileID = "F";
		private const string FFilterID = "FFilter";
		private const string FDecodeParmsID = "FDecodeParms";
		private const string DID = "DL";

		// GetInfo/SetInfo paths
		private const string kContentsID = "/Contents";
		private const string kDetachID = "Detach";
		private const string kClonedFromID = "ClonedFrom";
		private const string kLayerCount = "LayerCount";
		private const string kLayerContents = "Stream";
		private const string kOptimizeContent = "OptimizeContent";
		private const string kOptimizeContentOff = "0";
		private const string kGetInfoBox = "";
		/// <summary>
		/// Each box has a path with a slash and a plain name below without one; MediaBox is
		/// "/MediaBox" as a path and "MediaBox" as a name.
		/// </summary>
		private const string kMediaBox = "/MediaBox";
		private const string kCropBox = "/CropBox";
		private const string kTrimBox = "/TrimBox";
		private const string kArtBox = "/ArtBox";
		private const string kBleedBox = "/BleedBox";
		private const string kMediaBoxInfo = "MediaBox";
		private const string kCropBoxInfo = "CropBox";
		private const string kTrimBoxInfo = "TrimBox";
		private const string kArtBoxInfo = "ArtBox";
		private const string kBleedBoxInfo = "BleedBox";
		private const string kSeparationsSeparator = ",";

		// Names of what a read from a content stream expects, passed on for the engine's message
		private const string kDict = "dictionary";
		private const string kBeginImage = "BI";
		private const string kBeginImageOpMap = "BI";

		// Content stream operators and templates
		private const string kDo = "Do";
		/// <summary>
		/// As PDF content streams define them, lower-case operators act on the fill and upper-case
		/// ones on the stroke: cs and CS set a colour space, scn and SCN set a colour that may be a
		/// pattern.
		/// </summary>
		private const string kSetColorSpace = "cs";
		private const string kSetColorSpaceStroke = "CS";
		private const string kSetFontAndSize = "Tf";
		private const string kSetColorPattern = "scn";
		private const string kSetColorPatternStroke = "SCN";
		private const string kSetShading = "sh";
		private const string kSetExtGState = "gs";
		/// <summary>
		/// These wrap content in a saved graphics state: kRestorePushBefore, six matrix numbers,
		/// kRestorePushAfter, the content, then kRestorePop, as in "q 1 0 0 1 10 20 cm\n ... Q\n".
		/// </summary>
		private const string kRestorePushBefore = "q ";
		private const string kRestorePushAfter = " cm\n";
		private const string kRestorePop = "Q\n";
		private const string kFormXObjectPrefix = "q";
		private const string kExtGStatePrefix = " /" + kActiveGState + " gs";
		private const string kBraceClose = "\n";
		/// <summary>
		/// {0} to {3} are the x, y, width and height that re takes, as in "q 0 0 612 792 re W n"
		/// for a 612 by 792 box. kFormXObjectBegin puts {4}, the six numbers of a matrix, before
		/// cm, so the clip lies in the transformed space. Either must be closed by kFormXObjectEnd,
		/// whose Q restores the state that q saved.
		/// </summary>
		private const string kFormXObjectBeginNoMatrix = "q {0} {1} {2} {3} re W n\n";
		private const string kFormXObjectBegin = "q {4} cm {0} {1} {2} {3} re W n\n";
		private const string kFormXObjectEnd = "\nQ\n";
		private const string kPrinceXmlRenamTag = "Stamp";
		private const string kPrinceXmlRenamMid = "_";
		// Rotation matrices: the page turns about its origin and is moved back onto the media box.
		private const string kRotate90 = "0 1 -1 0 {0} 0";
		/// <summary>
		/// A point (x, y) goes to ({0} - x, {1} - y).
		/// </summary>
		private const string kRotate180 = "-1 0 0 -1 {0} {1}";
		/// <summary>
		/// A point (x, y) goes to (y, {0} - x).
		/// </summary>
		private const string kRotate270 = "0 -1 1 0 0 {0}";

		// Text type names
		private const string kDotSvg = ".svg";
		private const string kPlusDotSvg = "SvgPlus";

		// Messages
		private const string kDocRequired = "The page must belong to a document.";
		private const string kDocRequiredForText = "The page must belong to a document to get its text.";
		private const string kDocRequiredForBitmap = "The page must belong to a document to get its bitmap.";
		private const string kRecolorZombie = "The page no longer belongs to a document.";
		private const string kNoContentStream = "A content stream of the page is missing.";
		private const string kNotGState = "The graphics state must be an ExtGState dictionary.";
		private const string kRotateError = "The angle must be a multiple of 90 degrees.";
		private const string kFormXObjectLoop = "The FormXObjects of the page refer to each other in a loop.";
		private const string kFormXObjectHasMultipleStreams = "A FormXObject has more than one content stream.";
		private const string kFormXObjectHasUnmergeableTypes = "A FormXObject has resources that cannot be merged.";
		private const string kFormXObjectFailedDecompress = "A FormXObject could not be decompressed.";
		private const string kFormXObjectFailedDecompressToStamp = "A FormXObject could not be decompressed for stamping.";

		/// <summary>
		/// Resource names and the procedure sets written into copied resources.
		/// </summary>
		internal static class Constants {
			internal const string ActiveGStateArg = "";
			/// <summary>
			/// A nested class can read Page's private constants, so these give other internal code
			/// the same names without Page exposing its own fields.
			/// </summary>
			internal const string kExtGState = Page.kExtGState;
			internal const string kColorSpace = Page.kColorSpace;
			internal const string kPattern = Page.kPattern;
			internal const string kShading = Page.kShading;
			internal const string kXObject = Page.kXObject;
			internal const string kFont = Page.kFont;
			/// <summary>
			/// An array cannot be a const, so this one is static readonly, and every use shares the
			/// same array.
			/// </summary>
			internal static readonly string[] kProcSet = new string[] { "PDF", "Text", "ImageB", "ImageC", "ImageI" };
		}
	}
}
