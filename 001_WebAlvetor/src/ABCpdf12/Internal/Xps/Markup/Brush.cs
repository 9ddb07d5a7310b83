/*
 * Base for XPS brushes. Add writes only the shared brush attributes onto an element that the
 * subclass has already opened, as ImageBrush does. AddAsAttribute lets a caller refer to a keyed
 * brush from an attribute instead of nesting the brush.
 */
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal abstract class Brush : Element {
	protected Brush() {
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		AddKey(resources, writer);
		if (Transform != null) {
			writer.WriteAttributeString("Transform", this.Transform.ToString());
		}
		// Opacity defaults to 1.0 in Element, so a fully opaque brush omits the attribute, while
		// Viewbox and Viewport below are always written.
		if (this.Opacity != 1.0) {
			writer.WriteAttributeString("Opacity", StringHelper.MakeString(this.Opacity));
		}
		writer.WriteAttributeString("Viewbox", StringHelper.MakeString(this.ViewBox));
		writer.WriteAttributeString("ViewboxUnits", this.ViewBoxUnits.ToString());
		writer.WriteAttributeString("Viewport", StringHelper.MakeString(this.ViewPort));
		writer.WriteAttributeString("ViewportUnits", this.ViewPortUnits.ToString());
		if (TileMode != ETileMode.None) {
			writer.WriteAttributeString("TileMode", this.TileMode.ToString());
		}
	}

	/// <summary>
	/// Returns true after writing "{StaticResource key}" when the brush has a Key. It returns false
	/// otherwise, and the caller must then nest the brush as a child element, as Glyphs does for
	/// Fill.
	/// </summary>
	public virtual bool AddAsAttribute(string elementName, XpsDocumentResources resources, XmlWriter writer) {
		if (Key != null) {
			writer.WriteAttributeString(elementName, "{StaticResource " + Key + "}");
			return true;
		}
		return false;
	}

	public Rect ViewBox {
		set { _viewBox = value; }
		get { return _viewBox; }
	}
	Rect _viewBox;

	public EMappingMode ViewBoxUnits {
		set { _viewBoxUnits = value; }
		get { return _viewBoxUnits; }
	}
	EMappingMode _viewBoxUnits;

	public Rect ViewPort {
		set { _viewPort = value; }
		get { return _viewPort; }
	}
	Rect _viewPort;

	public EMappingMode ViewPortUnits {
		set { _viewPortUnits = value; }
		get { return _viewPortUnits; }
	}
	EMappingMode _viewPortUnits;

	public ETileMode TileMode {
		set { _tileMode = value; }
		get { return _tileMode; }
	}
	ETileMode _tileMode;

	public Matrix Transform {
		set { _transform = value; }
		get { return _transform; }
	}
	Matrix _transform;

	public enum ETileMode {
		None,
		Tile,
		FlipX,
		FlipY,
		FlipXY
	}
	public enum EMappingMode {
		Absolute
	}
}
}
