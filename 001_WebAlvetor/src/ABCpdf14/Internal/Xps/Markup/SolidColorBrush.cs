/*
 * A single-color brush that can be written either as a full XPS element or, when Path asks,
 * compactly as an attribute value.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Xml;

#region SolidColorBrush

using WebAlvetor.FlashEngine;

internal sealed class SolidColorBrush : Brush {
    private Color solidColor;

    public SolidColorBrush(Argb color) {
        solidColor = Color.New(color);
    }

    public SolidColorBrush(Color color) {
        solidColor = color;
    }

    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.SolidColorBrush);
        AddKey(resources, xmlWriter);
        if (Opacity != 1.0f) xmlWriter.WriteAttributeString(Names.Opacity, StringHelper.MakeString(Opacity));
        color.Add(resources, xmlWriter);
        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    /// <summary>
    /// Returns true only when it has written the attribute. A keyed brush becomes a static resource
    /// reference, and an unkeyed opaque brush becomes the color's own attribute text. With opacity
    /// other than 1 it returns false, so the caller nests the full element, which carries the
    /// opacity.
    /// </summary>
    public override bool AddAsAttribute(string attributeName, XpsDocumentResources resources, XmlWriter xmlWriter) {
        if (Key != null) {
            xmlWriter.WriteAttributeString(attributeName, Names.StaticResourceExtension + Key + Names.BrushURIReferenceEnding);
            return true;
        }

        if (color != null && Opacity == 1.0f) {
            xmlWriter.WriteAttributeString(attributeName, color.GetAttribute(resources));
            return true;
        }

        return false;
    }

    public Color color => solidColor;
}

#endregion
