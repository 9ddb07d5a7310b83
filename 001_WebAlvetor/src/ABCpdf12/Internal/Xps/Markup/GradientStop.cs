/*
 * Represents one gradient stop. Add opens a GradientStop element, writes its Offset, and lets the
 * held Color write its Color attribute onto that open element before closing it. An Argb is turned
 * into an sRGB color through Color.New.
 */
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class GradientStop : Element {
	public GradientStop(Color color, double offset) {
		_color = color;
		_offset = offset;
	}

	public GradientStop(Argb argb, double offset) {
		_color = Color.New(argb);
		_offset = offset;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		writer.WriteStartElement("GradientStop");
		writer.WriteAttributeString("Offset", StringHelper.MakeString(Offset));
		_color.Add(resources, writer);
		writer.WriteEndElement();
		WriteNewLine(writer);
	}

	public double Offset {
		set { _offset = value; }
		get { return _offset; }
	}
	double _offset;

	public Color TheColor {
		get { return _color; }
	}
	readonly Color _color;
}
}
