/*
 * Holds the namespace URIs the Word exporters pass when creating elements, attributes and package
 * relationships.
 */
using System.IO.Packaging;
using WebAlvetor.FlashWrite;

namespace WebAlvetor.ABCpdf12.Internal.Office {
internal abstract class WordExporterBase {
	public const string MainXmlNS = "http://www.w3.org/XML/1998/namespace";
	public const string CompatibilityNS = "http://schemas.openxmlformats.org/markup-compatibility/2006";
	public const string OfficeNS = "urn:schemas-microsoft-com:office:office";
	/// <summary>
	/// FontTable appends relationship type suffixes to this value to form the full relationship
	/// types for the font table part and each embedded font part.
	/// </summary>
	public const string RelationshipsNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
	public const string MathNS = "http://schemas.openxmlformats.org/officeDocument/2006/math";
	public const string VmlNS = "urn:schemas-microsoft-com:vml";
	public const string WordDrawingNS = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
	public const string WordNS = "urn:schemas-microsoft-com:office:word";
	/// <summary>
	/// FontTable creates its root element in this namespace.
	/// </summary>
	public const string WordprocessingNS = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
	public const string WordmlNamespace = "http://schemas.microsoft.com/office/word/2006/wordml";
}
}
