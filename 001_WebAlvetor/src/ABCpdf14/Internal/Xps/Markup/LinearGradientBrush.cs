/*
 * Holds a linear gradient's two end points and its stops, and serializes them as an XPS linear
 * gradient brush element with the stops nested in a child collection element.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Collections.Generic;
using System.Windows;
using System.Xml;

#region LinearGradientBrush

internal sealed class LinearGradientBrush : GradientBrush {
    private Point startPoint;
    private Point endPoint;

    public LinearGradientBrush(Point startPoint, Point endPoint, EMappingMode mappingMode, List<GradientStop> gradientStops) {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        MappingMode = mappingMode;

        foreach (var stop in gradientStops) GradientStops.Add(stop);
    }

    /// <summary>
    /// The string form parses each point from exactly one comma-separated x,y pair in invariant
    /// culture. Any other shape throws ArgumentException.
    /// </summary>
    public LinearGradientBrush(string startPoint, string endPoint, EMappingMode mappingMode, List<GradientStop> gradientStops) {
        this.startPoint = StringHelper.MakePoint(startPoint);
        this.endPoint = StringHelper.MakePoint(endPoint);
        MappingMode = mappingMode;

        foreach (var stop in gradientStops) GradientStops.Add(stop);
    }

    /// <summary>
    /// The brush's own attributes go out before base.Add, and the stops element opens only after
    /// it, because XmlWriter accepts attributes only until the first child element starts.
    /// </summary>
    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.LinearGradientBrush);
        xmlWriter.WriteAttributeString(Names.StartPoint, StringHelper.MakeString(StartPoint));
        xmlWriter.WriteAttributeString(Names.EndPoint, StringHelper.MakeString(EndPoint));
        base.Add(resources, xmlWriter);

        xmlWriter.WriteStartElement(Names.LinearGradientStops);

        foreach (var stop in GradientStops) stop.Add(resources, xmlWriter);

        xmlWriter.WriteEndElement();
        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    public Point StartPoint => startPoint;
    public Point EndPoint => endPoint;
}

#endregion
