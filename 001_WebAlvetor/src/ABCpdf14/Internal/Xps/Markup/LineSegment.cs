/*
 * Models one poly-segment of a path figure: a run of straight lines, cubic Béziers or quadratic
 * Béziers over one shared point list. It writes that segment as the matching XPS markup element.
 * The private constructor fixes the line type, so instances come only from the factory methods.
 * The point list and the stroke flag can be set through the second set of factories or later
 * through properties.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

#region LineSegment

internal sealed class LineSegment : Segment {
    #region ELineType

    public enum ELineType {
        Normal,
        Bezier,
        QuadraticBezier
    }

    #endregion

    private ELineType lineType;
    private IEnumerable<Point> points = new List<Point>();

    private LineSegment(ELineType type) {
        lineType = type;
    }

    public static LineSegment NewPolyLineSegment() {
        return new LineSegment(ELineType.Normal);
    }

    public static LineSegment NewBezierLineSegment() {
        return new LineSegment(ELineType.Bezier);
    }

    public static LineSegment NewQuadraticBezierLineSegment() {
        return new LineSegment(ELineType.QuadraticBezier);
    }

    /// <summary>
    /// The point overloads set Points and IsStroked in one step. The parameterless factories leave
    /// Points as an empty list and IsStroked at its default of true.
    /// </summary>
    public static LineSegment NewPolyLineSegment(IEnumerable<Point> inPoints, bool inStroked) {
        return new LineSegment(ELineType.Normal) {Points = inPoints, IsStroked = inStroked};
    }

    public static LineSegment NewBezierLineSegment(IEnumerable<Point> inPoints, bool inStroked) {
        return new LineSegment(ELineType.Bezier) {Points = inPoints, IsStroked = inStroked};
    }

    public static LineSegment NewQuadraticBezierLineSegment(IEnumerable<Point> inPoints, bool inStroked) {
        return new LineSegment(ELineType.QuadraticBezier) {Points = inPoints, IsStroked = inStroked};
    }

    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        // The line type picks the element name, and any value outside the three enum members
        // throws InvalidOperationException before anything is written.
        if (LineType == ELineType.Normal) xmlWriter.WriteStartElement(Names.PolyLineSegment); else if (LineType == ELineType.Bezier)
            xmlWriter.WriteStartElement(Names.PolyBezierSegment);
        else if (LineType == ELineType.QuadraticBezier)
            xmlWriter.WriteStartElement(Names.PolyQuadraticBezierSegment);
        else
            throw new InvalidOperationException(Strings.LineSegmentMissingPoints);

        // IsStroked defaults to true, so the attribute is written only when it is false. Points is
        // always written as space-separated x,y pairs, and an empty list gives an empty attribute.
        if (!IsStroked) xmlWriter.WriteAttributeString(Names.IsStroked, StringHelper.MakeString(IsStroked));
        xmlWriter.WriteAttributeString(Names.Points, StringHelper.MakeString(Points));
        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    public IEnumerable<Point> Points {
        get => points;
        set => points = value;
    }

    public ELineType LineType => lineType;
}

#endregion
