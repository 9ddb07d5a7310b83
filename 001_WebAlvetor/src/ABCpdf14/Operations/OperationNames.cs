using System;
using System.Globalization;

// Names, separators and messages that the operations read through small holder classes.
namespace WebAlvetor.ABCpdf14.Operations {
	/// <summary>PDF names used as dictionary keys and values.</summary>
	internal static class PDFName {
		public const string Type = "Type";
		public const string ToUnicode = "ToUnicode";
		public const string FontBBox = "FontBBox";
		public const string Font = "Font";
	}

	internal static class PageObject {
		public const string keyResources = "Resources";
	}

	internal static class XObjectContent {
		public const string Key = "XObject";
	}

	/// <summary>Structure names as the tagging code compares and writes them.</summary>
	internal static class AtomName {
		public const string Layout = "Layout";
		public const string Style = "Style";
		public const string StructElem = "StructElem";
		public const string OBJR = "OBJR";
		public const string Figure = "Figure";
	}

	/// <summary>Operators, resource types and join strings that text extraction reads.</summary>
	internal static class Constants {
		/// <summary>Fill colour operators; the first is a prefix of the second.</summary>
		public const string No = "sc";
		public const string NoStar = "scn";
		public const string Cs = "cs";
		public const string ResourcesFont = "Font";
		public const string ResourcesColorspace = "ColorSpace";
		public const string Space = " ";
		/// <summary>A line end is CRLF whatever the platform.</summary>
		public const string NewLine = "\r\n";
	}

	/// <summary>Separator of the fields in a parameter string passed to the engine.</summary>
	internal static class XSep {
		public const string CS = "|";
	}

	/// <summary>File extensions, with the dot, as Utilities.HasFileExtension and TempFile take them.</summary>
	internal static class Extn {
		public const string XPS = ".xps";
		public const string OpenXPS = ".oxps";
	}

	internal static class TagNames {
		public const string UnListItemOpen = "<ul><li>";
		public const string UnListItemClose = "</li></ul>";
		public const string OrListItemOpen = "<ol><li>";
		public const string OrListItemClose = "</li></ol>";
	}

	/// <summary>Parts of the tag that an HTML outline carries for each text block.</summary>
	internal static class GlyphForSSE {
		public const string RecID = "recid";
		public const string RecIDParagraph = "p";
		public const string RecIDColumn = "c";
		public const string RecIDTable = "t";
		public const string SSE_SuffixToggle = "!";
		public const string SSE_Suffix = ";";
	}

	internal static class AccString {
		public const string Bad_ArgumentOutOfRange = "Argument out of range.";
		public const string Bad_ContainingFolder = "The containing folder could not be found.";
		public const string Bad_NoMSOffice = "Microsoft Office could not be found.";
	}

	internal static class R {
		/// <summary>The engine's log entry when nothing went wrong is empty.</summary>
		public const string EoNoErrorS = "";
		public const string EoUpdateErrorS = "Unable to update the page.";
	}

	internal static class Strings {
		public const string UnexpectedName = "Unexpected name '{0}'.";
		public const string CouldNotApplyParameterPrefix = "Could not apply parameter: ";
		public const string CouldNotApplyEffect = "Could not apply effect: ";
	}

	/// <summary>
	/// Hidden strings read by key. The table is not part of the source, so each lookup returns a
	/// placeholder made from the key, never the text.
	/// </summary>
	internal static class ResourceStrings {
		public static string GetString(int key) {
			return key.ToString(CultureInfo.InvariantCulture);
		}
	}
}

namespace WebAlvetor.ABCpdf14.Operations {
	/// <summary>Messages of the page contents and conformance identification.</summary>
	internal static class SR {
		public const string DocPageNumberOutOfRange = "The page number is out of range.";
		public const string DocEndPageNumberOutOfRange = "The end page number is out of range.";
		public const string PageContentsNotPreprocessed = "The page contents have not been added.";
		public const string PageContentsDeinlineProperty = "This property cannot be changed once pages have been added.";
		public const string PageContentsPreflightProperty = "This property cannot be changed once pages have been added.";
		public const string PageContentsIncludeAnnotationsProperty = "This property cannot be changed once pages have been added.";
		public const string PageContentsIncludeColorProperty = "This property cannot be changed once pages have been added.";
		public const string PageContentsIncludeImagesProperty = "This property cannot be changed once pages have been added.";
		public const string PageContentsRegenerateUnicodeProperty = "This property cannot be changed once pages have been added.";
		public const string PageContentsUniqueStreams = "This property cannot be changed once pages have been added.";
		public const string ExcludeInlineImageOperatorsProperty = "This property cannot be changed once pages have been added.";
		public const string ExcludeNonClippingPathOperatorsProperty = "This property cannot be changed once pages have been added.";
		public const string PdfConformanceInvalidArgument = "The conformance is not a PDF/A or PDF/UA level.";
	}
}

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// Hidden strings read by key (BookmarkBuilder). The table is not part of the source, so each
	/// lookup returns a placeholder made from the key, never the text.
	/// </summary>
	internal static class ae {
		internal static string amy(int key) {
			return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
