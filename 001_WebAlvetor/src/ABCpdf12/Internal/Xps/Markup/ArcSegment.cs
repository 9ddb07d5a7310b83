/*
 * Holds one elliptical arc of an XPS path figure and writes it as an ArcSegment element with its
 * end point, size, rotation angle, large-arc flag and sweep direction. The end point and size are
 * fixed at construction, either taken from Points or parsed from strings with
 * StringHelper.MakePoint. The angle, flag and direction stay settable until Add writes them.
 */
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class ArcSegment : Segment {
	public ArcSegment(Point point, Point size, double rotationAngle, bool isLargeArc, ESweepDirection sweepDirection) {
		_point = point;
		_size = size;
		_rotationAngle = rotationAngle;
		_isLargeArc = isLargeArc;
		_sweepDirection = sweepDirection;
	}

	public ArcSegment(string point, string size, double rotationAngle, bool isLargeArc, ESweepDirection sweepDirection) {
		_point = StringHelper.MakePoint(point);
		_size = StringHelper.MakePoint(size);
		_rotationAngle = rotationAngle;
		_isLargeArc = isLargeArc;
		_sweepDirection = sweepDirection;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		writer.WriteStartElement("ArcSegment");
		// IsStroked is written only when false, so a stroked arc carries no IsStroked attribute.
		if (IsStroked == false) {
			writer.WriteAttributeString("IsStroked", StringHelper.MakeString(IsStroked));
		}
		writer.WriteAttributeString("Point", StringHelper.MakeString(this.Point));
		writer.WriteAttributeString("Size", StringHelper.MakeString(this.Size));
		writer.WriteAttributeString("RotationAngle", StringHelper.MakeString(RotationAngle));
		writer.WriteAttributeString("IsLargeArc", StringHelper.MakeString(IsLargeArc));
		// The enum member name is written as is, so the markup holds Counterclockwise or
		// Clockwise.
		writer.WriteAttributeString("SweepDirection", this.SweepDirection.ToString());
		writer.WriteEndElement();
		WriteNewLine(writer);
	}

	public Point Point {
		get { return _point; }
	}
	readonly Point _point;

	public Point Size {
		get { return _size; }
	}
	readonly Point _size;

	public double RotationAngle {
		set { _rotationAngle = value; }
		get { return _rotationAngle; }
	}
	double _rotationAngle;

	public bool IsLargeArc {
		set { _isLargeArc = value; }
		get { return _isLargeArc; }
	}
	bool _isLargeArc;

	public ESweepDirection SweepDirection {
		set { _sweepDirection = value; }
		get { return _sweepDirection; }
	}
	ESweepDirection _sweepDirection;

	public enum ESweepDirection {
		Counterclockwise,
		Clockwise
	}
}
}
