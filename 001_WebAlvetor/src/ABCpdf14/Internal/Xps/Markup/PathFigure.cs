/*
 * Describes one figure of a path geometry: a start point, closed and filled flags, and an ordered
 * run of segments. It writes the figure with each segment nested in order.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Collections.Generic;
using System.Windows;
using System.Xml;

internal sealed class PathFigure : Element {
    private Point startPoint = new(0, 0);
    private bool isClosed = false;
    /// <summary>
    /// Starts as null, and Add enumerates it, so it must be assigned before Add is called.
    /// </summary>
    private IEnumerable<Segment> segments;
    private bool isFilled = true;

    public PathFigure() { }

    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.PathFigure);
        // All three attributes are always written, even at their defaults of the origin, not
        // closed, and filled.
        xmlWriter.WriteAttributeString(Names.StartPoint, StringHelper.MakeString(StartPoint));
        xmlWriter.WriteAttributeString(Names.IsClosed, StringHelper.MakeString(IsClosed));
        xmlWriter.WriteAttributeString(Names.IsFilled, StringHelper.MakeString(IsFilled));

        foreach (var segment in Segments) segment.Add(resources, xmlWriter);


        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    public Point StartPoint {
        get => startPoint;
        set => startPoint = value;
    }

    public bool IsClosed {
        get => isClosed;
        set => isClosed = value;
    }

    public bool IsFilled {
        get => isFilled;
        set => isFilled = value;
    }

    public IEnumerable<Segment> Segments {
        get => segments;
        set => segments = value;
    }
}
