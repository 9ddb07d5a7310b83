/*
 * Builds recurring Word XML fragments through an OpenXmlFactory: text boxes, runs and a spacer
 * paragraph, plus the style string and z-index for placed shapes.
 */
using System.Xml;
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal.Office {
internal static class WordElementBuilder {
	/// <summary>
	/// Nests text box, named shape with its in-cell and overlap attributes set to false, content
	/// anchored to text, and one paragraph, returning that paragraph rather than the text box.
	/// </summary>
	public static XmlElement CreateTextBox(OpenXmlFactory parts, XmlDocument xmlDoc, XmlElement parent, string name) {
		XmlElement tboxElement = parts.NewElement(xmlDoc, parent,
			parts.NewParam(OfficeConstants.TextBoxElement, null, OfficeConstants.MainNS));
		XmlElement shapeElement = parts.NewElementWithAttributes(xmlDoc, tboxElement,
			parts.NewParam(OfficeConstants.ShapeElement, null, OfficeConstants.OfficeWordNS),
                parts.NewParam(OfficeConstants.AllowInCell, OfficeConstants.ValFalse),
                parts.NewParam(OfficeConstants.AllowOverlap, OfficeConstants.ValFalse),
			parts.NewParam(OfficeConstants.NameAttribute, name));
        XmlElement content = parts.NewElementWithAttributes(xmlDoc, shapeElement,
            parts.NewParam(OfficeConstants.ContentElement, null, OfficeConstants.OfficeWordNS),
            parts.NewParam(OfficeConstants.VertAnchorAttribute, OfficeConstants.ValText));

        return parts.NewElement(xmlDoc, content,
            parts.NewParam(OfficeConstants.PElement, null, OfficeConstants.MainNS));
	}

	/// <summary>
	/// The spacer goes into the content element first; re-appending the returned paragraph then
	/// moves it after the spacer.
	/// </summary>
	public static XmlElement CreateTextBoxWithTopAlignHack(OpenXmlFactory parts, XmlDocument xmlDoc, XmlElement parent, string name) {
		XmlElement tboxElement = CreateTextBox(parts, xmlDoc, parent, name);
		XmlElement element = (XmlElement) tboxElement.ParentNode;
		CreateParagraphTopAlignHack(parts, xmlDoc, element);
		element.AppendChild(tboxElement);
		return tboxElement;
	}

	/// <summary>
	/// Run properties with a no-proof child are added only when noPageNumbering is false.
	/// </summary>
	public static XmlElement CreateTextRun(OpenXmlFactory parts, XmlDocument xmlDoc, XmlElement parent, bool noPageNumbering) {
		XmlElement el = parts.NewElement(xmlDoc, parent,
			parts.NewParam(OfficeConstants.RElement, null, OfficeConstants.MainNS));
		if (!noPageNumbering) {
			XmlElement rpr = parts.NewElement(xmlDoc, el,
				parts.NewParam(OfficeConstants.RPrElement, null, OfficeConstants.MainNS));
			parts.NewElement(xmlDoc, rpr,
				parts.NewParam(OfficeConstants.NoProofElement, null, OfficeConstants.MainNS));
		}
		return el;
	}

	public static string StandardShapeStyle(
		double originX,
		double originY,
		double width,
		double height,
		int zindex) {
		// The invariant culture keeps '.' as the decimal separator: (10.5, 20, 100, 50, 3) gives
		// margin-left: 10.5pt, margin-top: 20pt, width: 100pt, height: 50pt, z-index: 3.
		return string.Format(NumberFormatInfo.InvariantInfo, "position:absolute; margin-left: {0}pt; margin-top: {1}pt; width: {2}pt; height: {3}pt; z-index: {4};", originX, originY, width, height, zindex);
	}

	/// <summary>
	/// Pages take bands of 1024 upward from -25160000, so page 1 gives -25158976; values stay
	/// negative through page 24570 (-320), and page 24571 gives 704.
	/// </summary>
	public static int StandardZIndex(uint pageNo) {
		return -25160000 + ((int) pageNo) * 1024;
	}

	/// <summary>
	/// Appends a paragraph whose properties hold an RStyElement and an RPrElement, each with val
	/// "Normal", and a run of size "2" holding one non-breaking space; returns the paragraph.
	/// </summary>
	public static XmlElement CreateParagraphTopAlignHack(OpenXmlFactory parts, XmlDocument xmlDoc, XmlElement txbxContent) {
		XmlElement pElement2 = parts.NewElement(xmlDoc, txbxContent,
			parts.NewParam(OfficeConstants.PElement, null, OfficeConstants.MainNS));
		XmlElement pRElement2 = parts.NewElement(xmlDoc, pElement2,
			parts.NewParam(OfficeConstants.PRElement, null, OfficeConstants.MainNS));
		parts.NewElementWithAttributes(xmlDoc, pRElement2,
			parts.NewParam(OfficeConstants.RStyElement, null, OfficeConstants.MainNS),
            parts.NewParam(OfficeConstants.ValAttribute, "Normal", OfficeConstants.MainNS)
            );
		parts.NewElementWithAttributes(xmlDoc, pRElement2,
			parts.NewParam(OfficeConstants.RPrElement, null, OfficeConstants.MainNS),
            parts.NewParam(OfficeConstants.ValAttribute, "Normal", OfficeConstants.MainNS)
        );
		XmlElement runElement = parts.NewElementWithAttributes(xmlDoc, pElement2,
			parts.NewParam(OfficeConstants.RElement, null, OfficeConstants.MainNS),
			parts.NewParam(OfficeConstants.SizeAttribute, "2")
			);
		// InnerText escapes markup, so the non-breaking space is set as the character itself,
		// not as a character reference.
		runElement.InnerText = "\u00A0";
		return pElement2;
	}
}
}
