/*
 * Represents one path segment made of a run of points, drawn as straight lines, cubic Béziers or
 * quadratic Béziers. The private constructor means the line type is fixed only through the factory
 * methods. Add picks the PolyLineSegment, PolyBezierSegment or PolyQuadraticBezierSegment element
 * name from that type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class LineSegment : Segment {
	public static LineSegment NewPolyLineSegment() {
		return new LineSegment(ELineType.Normal);
	}

	public static LineSegment NewBezierLineSegment() {
		return new LineSegment(ELineType.Bezier);
	}
	
	public static LineSegment NewQuadraticBezierLineSegment()
	{
		return new LineSegment(ELineType.QuadraticBezier);
	}

	/// <summary>
	/// These overloads set Points and IsStroked in an object initializer, while the parameterless
	/// factories leave the empty default point list.
	/// </summary>
	public static LineSegment NewPolyLineSegment(IEnumerable<Point> points, bool isStroked) {	
		return new LineSegment(ELineType.Normal) { Points = points, IsStroked = isStroked };
	}

	public static LineSegment NewBezierLineSegment(IEnumerable<Point> points, bool isStroked) {
		return new LineSegment(ELineType.Bezier) { Points = points, IsStroked = isStroked };
	}

	public static LineSegment NewQuadraticBezierLineSegment(IEnumerable<Point> points, bool isStroked)
	{
		return new LineSegment(ELineType.QuadraticBezier) { Points = points, IsStroked = isStroked };
	}

	private LineSegment(ELineType lineType) {
		_lineType = lineType;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		if (LineType == ELineType.Normal) {
			writer.WriteStartElement("PolyLineSegment");
		}
		else if (LineType == ELineType.Bezier) {
			writer.WriteStartElement("PolyBezierSegment");
		}
		else if (LineType == ELineType.QuadraticBezier) {
			writer.WriteStartElement("PolyQuadraticBezierSegment");
		}
		else {
			throw new InvalidOperationException("unknown line type");
		}

		// IsStroked is written only when false, and the whole point sequence goes into a single
		// Points attribute.
		if (IsStroked == false) {
			writer.WriteAttributeString("IsStroked", StringHelper.MakeString(IsStroked));
		}
		writer.WriteAttributeString("Points", StringHelper.MakeString(_points));
		writer.WriteEndElement();
		WriteNewLine(writer);
	}

	public IEnumerable<Point> Points {
		set { _points = value; }
		get { return _points; }
	}
	/// <summary>
	/// Defaults to an empty list, so a segment whose points were never set still writes a Points
	/// attribute.
	/// </summary>
	IEnumerable<Point> _points = new List<Point>();

	public ELineType LineType {
		get { return _lineType; }
	}
	readonly ELineType _lineType;

	public enum ELineType {
		Normal,
		Bezier,
		QuadraticBezier,
	}
}
}
