/*
 * Groups path figures under one fill rule and an optional transform, and writes them as an XPS
 * path geometry element. Path nests this element for both its data and its clip.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Collections.Generic;
using System.Xml;

internal sealed class PathGeometry : Element {
    public enum EFillRule {
        EvenOdd,
        NonZero
    }

    private IEnumerable<PathFigure> figures;
    private Matrix transform;
    /// <summary>
    /// Defaults to EvenOdd, and the rule is always written as its enum name.
    /// </summary>
    private EFillRule fillRule = EFillRule.EvenOdd;

    public PathGeometry(IEnumerable<PathFigure> figures) {
        this.figures = figures;
    }

    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.PathGeometry);
        AddKey(resources, xmlWriter);
        xmlWriter.WriteAttributeString(Names.FillRule, FillRule.ToString());

        // The transform attribute appears only when a matrix is set, and its text comes from
        // Matrix.ToString.
        if (Transform != null) xmlWriter.WriteAttributeString(Names.Transform, Transform.ToString());

        foreach (var path in Figures) path.Add(resources, xmlWriter);


        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    public IEnumerable<PathFigure> Figures => figures;

    public Matrix Transform {
        get => transform;
        set => transform = value;
    }

    public EFillRule FillRule {
        get => fillRule;
        set => fillRule = value;
    }
}
