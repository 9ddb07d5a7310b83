/*
 * Holds the string constants of the annotation code in two static classes: PDF key and subtype
 * names, engine GetInfo/SetInfo paths and error messages. Only some values carry a leading slash,
 * as /Type does and Annots does not, so each name must be used in the form its caller expects.
 * AtomNames gives three of the subtypes again under shorter names by referring back to Defines.
 */
namespace WebAlvetor.ABCpdf14.Objects {
	/// <summary>
	/// The PDF names, engine GetInfo/SetInfo paths and messages that the annotation classes use.
	/// </summary>
	internal static class Defines {
		internal const string kTYPE = "/Type";
		internal const string kSUBTYPE = "/Subtype";
		internal const string kANNOT = "Annot";
		internal const string kANNOTS = "Annots";
		internal const string kEMBEDDEDFILE = "EmbeddedFile";
		internal const string kAPNAME = "AP";
		internal const string kN = "N";
		internal const string kBORDER = "Border";
		// The page that an annotation is on is its /P entry.
		internal const string kPARENT = "P";
		// The annotation's own Rect: the synchronizer appends "/Rect".
		internal const string kRECT = "";
		/// <summary>
		/// These paths start with a slash; the MK ones name an entry one level down, inside the MK
		/// dictionary.
		/// </summary>
		internal const string kAA_F = "/F";
		internal const string kAA_MK_R = "/MK/R";
		internal const string kAA_MK_BG = "/MK/BG";
		internal const string kAA_MK_BC = "/MK/BC";
		/// <summary>
		/// The text of an empty PDF array.
		/// </summary>
		internal const string kFDF_ATTRIBUTE_DEF_MK_BG_MULTI = "[]";
		internal const string kAA_ERROR_ILLEGAL_ARGUMENT = "Only gray, RGB and CMYK colors can be used.";
		internal const string kAA_ERROR_NO_ROOT = "The current page of the document is not a page.";
		internal const string kAA_ERROR_S_FIELD_ROTATION_MULTIPLE = "The rotation must be a multiple of 90 degrees.";
		internal const string kAA_ERROR_UPDATE_APPEARANCE_1_ARG = "Unable to update the appearance: ";
		/// <summary>
		/// Subtype values have no leading slash, and since PDF names are case-sensitive, capitals
		/// such as those in PolyLine and StrikeOut must stay as they are.
		/// </summary>
		internal const string kSUBTYPE_TEXT = "Text";
		internal const string kSUBTYPE_LINK = "Link";
		internal const string kSUBTYPE_FREETEXT = "FreeText";
		internal const string kSUBTYPE_LINE = "Line";
		internal const string kSUBTYPE_SQUARE = "Square";
		internal const string kSUBTYPE_CIRCLE = "Circle";
		internal const string kSUBTYPE_POLYGON = "Polygon";
		internal const string kSUBTYPE_POLYLINE = "PolyLine";
		internal const string kSUBTYPE_HIGHLIGHT = "Highlight";
		internal const string kSUBTYPE_UNDERLINE = "Underline";
		internal const string kSUBTYPE_SQUIGGLY = "Squiggly";
		internal const string kSUBTYPE_STRIKEOUT = "StrikeOut";
		internal const string kSUBTYPE_STAMP = "Stamp";
		internal const string kSUBTYPE_INK = "Ink";
		internal const string kSUBTYPE_POPUP = "Popup";
		internal const string kSUBTYPE_FILEATTACHMENT = "FileAttachment";
		internal const string kSUBTYPE_SCREEN = "Screen";
		internal const string kSUBTYPE_WIDGET = "Widget";
		internal const string kSUBTYPE_RICHMEDIA = "RichMedia";
		internal const string kSUBTYPE_3D = "3D";
	}

	/// <summary>
	/// The annotation subtypes that the annotation constructors pass to the base class.
	/// </summary>
	internal static class AtomNames {
		/// <summary>
		/// Each is bound to its Defines constant at compile time, so changing the value there
		/// changes it here too.
		/// </summary>
		internal const string Ink = Defines.kSUBTYPE_INK;
		internal const string Line = Defines.kSUBTYPE_LINE;
		internal const string Link = Defines.kSUBTYPE_LINK;
	}
}
