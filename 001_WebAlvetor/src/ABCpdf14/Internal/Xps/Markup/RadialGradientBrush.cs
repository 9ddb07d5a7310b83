/*
 * Holds an elliptical gradient (its center, gradient origin, two radii and stops) and serializes
 * it as an XPS radial gradient brush element with the stops nested in a child collection. Center
 * and origin are fixed at construction, while the radii stay settable.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Collections.Generic;
using System.Windows;
using System.Xml;

internal sealed class RadialGradientBrush : GradientBrush {
    private Point center;
    private Point gradientOrigin;
    private double radiusX;
    private double radiusY;

    public RadialGradientBrush(Point center, Point gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode, List<GradientStop> gradientStops) {
        this.center = center;
        this.gradientOrigin = gradientOrigin;
        this.radiusX = radiusX;
        this.radiusY = radiusY;
        MappingMode = mappingMode;

        foreach (var stop in gradientStops) GradientStops.Add(stop);
    }

    public RadialGradientBrush(string center, string gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode, List<GradientStop> gradientStops) {
        this.center = StringHelper.MakePoint(center);
        this.gradientOrigin = StringHelper.MakePoint(gradientOrigin);
        this.radiusX = radiusX;
        this.radiusY = radiusY;
        MappingMode = mappingMode;

        foreach (var stop in gradientStops) GradientStops.Add(stop);
    }

    /// <summary>
    /// Center, origin and radii are written before base.Add, and the stops child opens after it,
    /// because attributes are accepted only before any child element.
    /// </summary>
    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.RadialGradientBrush);
        xmlWriter.WriteAttributeString(Names.Center, StringHelper.MakeString(Center));
        xmlWriter.WriteAttributeString(Names.GradientOrigin, StringHelper.MakeString(GradientOrigin));
        xmlWriter.WriteAttributeString(Names.RadiusX, StringHelper.MakeString(RadiusX));
        xmlWriter.WriteAttributeString(Names.RadiusY, StringHelper.MakeString(RadiusY));
        base.Add(resources, xmlWriter);

        xmlWriter.WriteStartElement(Names.RadialGradientStops);

        foreach (var stop in GradientStops) stop.Add(resources, xmlWriter);

        xmlWriter.WriteEndElement();
        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    public Point Center => center;
    public Point GradientOrigin => gradientOrigin;

    public double RadiusX {
        get => radiusX;
        set => radiusX = value;
    }

    public double RadiusY {
        get => radiusY;
        set => radiusY = value;
    }
}
