/*
 * Gathers, as compile-time constants, the WordprocessingML element and attribute names, namespace
 * URIs and prefixes, package part paths, content types and relationship types of a Word document.
 * Word holds a section's page size, margins and columns, and KnownStrings holds the package,
 * namespace and style names. TheWord2ozDll turns an integer key into text.
 */
namespace WebAlvetor.ABCpdf14.Internal.Office {
	/// <summary>
	/// WordprocessingML section names that a page writes (w:sectPr with its page size, margins and columns).
	/// </summary>
	internal static class Word {
		public const string Section = "w:sectPr";
		public const string PageSizeElem = "w:pgSz";
		/// <summary>
		/// In WordprocessingML, page width and height are in twentieths of a point, so a Letter
		/// width of 8.5 inches is 8.5 × 72 × 20 = 12240.
		/// </summary>
		public const string PageSizeWidthAttrib = "w:w";
		public const string PageSizeHeightAttrib = "w:h";
		public const string PageSizeCodeAttrib = "w:code";
		public const string PageRotateAttrib = "w:orient";
		/// <summary>
		/// The value for w:orient when the page is turned; when the attribute is absent,
		/// WordprocessingML reads the page as portrait.
		/// </summary>
		public const string PageRotateValue = "landscape";
		public const string PageMarginElem = "w:pgMar";
		/// <summary>
		/// Margin values, including header, footer and gutter, are also in twentieths of a point,
		/// so a one-inch margin is 1440.
		/// </summary>
		public const string PageMarginTopAttrib = "w:top";
		public const string PageMarginRightAttrib = "w:right";
		public const string PageMarginBottomAttrib = "w:bottom";
		public const string PageMarginLeftAttrib = "w:left";
		public const string PageMarginHeaderAttrib = "w:header";
		public const string PageMarginFooterAttrib = "w:footer";
		public const string PageMarginGutterAttrib = "w:gutter";
		public const string PageColumnsElem = "w:cols";
		public const string PageColumnsCountAttrib = "w:num";
		/// <summary>
		/// The name stored here is the w:equalWidth attribute of w:cols.
		/// </summary>
		public const string PageColumnsSeparateAttrib = "w:equalWidth";
		public const string PageColumnElem = "w:col";
		public const string PageColumnSpaceAttrib = "w:space";
		public const string Zero = "0";
	}

	/// <summary>
	/// The package parts, relationships, namespaces and style elements of a WordprocessingML document as the
	/// Word exporter writes it. ERREmbeddedGraphicsType is a message: its own key, with its argument.
	/// </summary>
	internal static class KnownStrings {
		public const string WordNsName = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		public const string WordNsVA = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		public const string NSOfficeUrn = "urn:schemas-microsoft-com:office:office";
		public const string NSOfficeVectorUrn = "urn:schemas-microsoft-com:vml";
		public const string NSOfficeWordUrn = "urn:schemas-microsoft-com:office:word";
		public const string NSOfficeMathUrn = "http://schemas.openxmlformats.org/officeDocument/2006/math";
		public const string NSMceUrn = "http://schemas.openxmlformats.org/markup-compatibility/2006";
		public const string NSOfficePicUrn = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		public const string NSWordMVUrn = "http://schemas.microsoft.com/office/word/2010/wordml";
		public const string NsW = "w";
		public const string NsAttr = "r";
		public const string NsVmlOffice = "o";
		public const string NsVml = "v";
		public const string NsVmlW10 = "w10";
		public const string NsOmml = "m";
		public const string NsMce = "mc";
		public const string NsWp = "wp";
		public const string NsMva = "w14";
		/// <summary>
		/// Each Xmlns constant is "xmlns:" followed by the prefix above it, so XmlnsVml is
		/// "xmlns:v", the attribute that binds the v prefix to the VML URN.
		/// </summary>
		public const string XmlnsAttr = "xmlns:" + NsAttr;
		public const string XmlnsVmlOffice = "xmlns:" + NsVmlOffice;
		public const string XmlnsVml = "xmlns:" + NsVml;
		public const string XmlnsVmlW10 = "xmlns:" + NsVmlW10;
		public const string XmlnsOmml = "xmlns:" + NsOmml;
		public const string XmlnsMce = "xmlns:" + NsMce;
		public const string XmlnsWp = "xmlns:" + NsWp;
		public const string XmlnsMva = "xmlns:" + NsMva;
		/// <summary>
		/// The main part's path, its content type and the relationship type that points the package
		/// root at it go together; the style part has the same three below.
		/// </summary>
		public const string WordPathMain = "/word/document.xml";
		public const string WordPartMain = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
		public const string WordTypeMain = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
		public const string WordPathStyle = "/word/styles.xml";
		public const string WordPathRelStyle = "/word/styles.xml";
		public const string WordPartStyle = "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml";
		public const string WordTypeStyle = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
		public const string WordRelIDPrefix = "rId";
		/// <summary>
		/// A composite format with one slot, so string.Format with 3 gives "rId3", the relationship
		/// id that an r: attribute refers to.
		/// </summary>
		public const string WordRelIDFormat = WordRelIDPrefix + "{0}";
		public const string EltDocument = "w:document";
		public const string WordEltBody = "w:body";
		public const string EltStyles = "w:styles";
		public const string EltDefaults = "w:docDefaults";
		public const string EltDocDefault = "w:rPrDefault";
		public const string EltRunPropertiesDefault = "w:rPr";
		public const string SPrefixAttribute = "w:rPr";
		public const string WideningFontSize = "w:sz";
		public const string WideningLanguage = "w:lang";
		/// <summary>
		/// A composite format with one slot: formatting it with "X" gives "ERREmbeddedGraphicsType
		/// X".
		/// </summary>
		public const string ERREmbeddedGraphicsType = "ERREmbeddedGraphicsType {0}";
	}

	/// <summary>
	/// Stand-in for the Word exporter's hidden string table, which is not part of the source: each lookup
	/// returns its key as a placeholder, never the text.
	/// </summary>
	internal static class TheWord2ozDll {
		/// <summary>
		/// Formats the key with the invariant culture, so 42 gives "42" and -7 gives "-7" whatever
		/// the thread's culture is.
		/// </summary>
		public static string Get(int key) { return key.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	}
}
