/*
 * Writes an XPS Canvas element: its attributes first, then the optional resources, clip and
 * opacity mask property elements, then each child element in list order. Passing a page resource
 * dictionary to the three-argument Add also marks the canvas with xml:space preserve and nests
 * that dictionary under Canvas.Resources.
 */
using System.Xml;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class Canvas : Element {
	public Canvas() {
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		Add(resources, writer, null);
	}

	public void Add(XpsDocumentResources resources, XmlWriter writer, XpsPageResourceDictionary resourceDictionary) {
		writer.WriteStartElement("Canvas");
		if (resourceDictionary != null) {
			writer.WriteAttributeString("xml", "space", null, "preserve");
		}
		// All attributes are written before any child element, because XmlWriter cannot add
		// attributes once element content has started.
		AddKey(resources, writer);
		if (this.Opacity != 1.0) {
			writer.WriteAttributeString("Opacity", StringHelper.MakeString(this.Opacity));
		}
		if (EdgeMode != EEdgeMode.Default) {
			writer.WriteAttributeString("RenderOptions.EdgeMode", EdgeMode.ToString());
		}
		if (RenderTransform != null) {
			writer.WriteAttributeString("RenderTransform", _renderTransform.ToString());
		}
		if (AbbreviatedClip != null) {
			writer.WriteAttributeString("Clip", AbbreviatedClip);
		}
		if (resourceDictionary != null) {
			writer.WriteStartElement("Canvas.Resources");
			resourceDictionary.Write(resources, writer);
			writer.WriteEndElement();
		}
		// The abbreviated string form takes precedence, and the PathGeometry clip is nested only
		// when no abbreviated clip is set.
		if (Clip != null && AbbreviatedClip == null) {
			writer.WriteStartElement("Canvas.Clip");
			Clip.Add(resources, writer);
			writer.WriteEndElement();
		}
		if (OpacityMask != null) {
			writer.WriteStartElement("Canvas.OpacityMask");
			OpacityMask.Add(resources, writer);
			writer.WriteEndElement();
		}

		foreach (Element element in Elements) {
			// Direct child canvases with no elements are skipped. A canvas that holds only empty
			// canvases still has a nonzero count, so it is written.
			if (element is Canvas && (element as Canvas).Elements.Count == 0) {
				continue;
			}
			element.Add(resources, writer);
		}

		writer.WriteEndElement();
		WriteNewLine(writer);
	}

	public List<Element> Elements {
		get { return _elements; }
	}
	readonly List<Element> _elements = new List<Element>();

	public Matrix RenderTransform {
		set { _renderTransform = value; }
		get { return _renderTransform; }
	}
	Matrix _renderTransform;

	public EEdgeMode EdgeMode {
		set { _edgeMode = value; }
		get { return _edgeMode; }
	}
	EEdgeMode _edgeMode;

	public PathGeometry Clip {
		set { _clip = value; }
		get { return _clip; }
	}
	PathGeometry _clip;

	public string AbbreviatedClip {
		set { _abbreviatedClip = value; }
		get { return _abbreviatedClip; }
	}
	string _abbreviatedClip;

	public enum EEdgeMode {
		Default,
		Aliased
	}
}
}
