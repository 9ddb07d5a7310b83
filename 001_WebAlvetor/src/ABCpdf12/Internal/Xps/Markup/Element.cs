/*
 * Base for XPS markup elements. It holds the resource key, opacity and opacity mask, and
 * subclasses implement Add to write themselves, calling AddKey to emit the key as x:Key.
 */
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal abstract class Element {
	public string Key {
		set { _key = value; }
		get { return _key; }
	}
	string _key;

	public double Opacity {
		set { _opacity = value; }
		get { return _opacity; }
	}
	/// <summary>
	/// Defaults to fully opaque, and the writers omit the Opacity attribute at this value.
	/// </summary>
	double _opacity = 1.0;

	public Brush OpacityMask {
		set { _opacityMask = value; }
		get { return _opacityMask; }
	}
	Brush _opacityMask;

	protected Element() {
	}

	protected void AddKey(XpsDocumentResources resources, XmlWriter writer) {
		if (Key != null) {
			writer.WriteAttributeString("x", "Key", "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key", Key);
		}
	}

	public abstract void Add(XpsDocumentResources resources, XmlWriter writer);

	protected static void WriteNewLine(XmlWriter writer) {
	}
}
}
