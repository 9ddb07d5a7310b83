/*
 * A brush that paints with another markup element: Add writes the brush's base attributes, then
 * nests the visual inside a property child element.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Windows;
using System.Xml;

#region VisualBrush

internal sealed class VisualBrush : Brush {
    private Element visual;

    public VisualBrush(Element visual, Rect viewBox, Rect viewPort) {
        this.visual = visual;
        ViewBox = viewBox;
        ViewPort = viewPort;
    }

    /// <summary>
    /// The string form parses each rectangle from exactly four comma-separated numbers (x, y,
    /// width, height). Any other shape throws ArgumentException.
    /// </summary>
    public VisualBrush(Element visual, string viewBox, string viewPort) {
        this.visual = visual;
        ViewBox = StringHelper.MakeRect(viewBox);
        ViewPort = StringHelper.MakeRect(viewPort);
    }

    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.VisualBrush);
        base.Add(resources, xmlWriter);

        xmlWriter.WriteStartElement(Names.VisualBrushVisual);
        Visual.Add(resources, xmlWriter);
        xmlWriter.WriteEndElement();

        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    public Element Visual => visual;
}

#endregion
