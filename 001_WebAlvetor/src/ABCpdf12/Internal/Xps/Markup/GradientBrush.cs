/*
 * Writes the attributes shared by gradient brushes onto an element that a subclass has already
 * opened. It replaces Brush.Add, so no Viewbox, Viewport or TileMode is written. The gradient
 * stops are held in GradientStops, and this method does not write them.
 */
using System.Xml;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal abstract class GradientBrush : Brush {
	protected GradientBrush() {
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		AddKey(resources, writer);
		if (Opacity != 1.0) {
			writer.WriteAttributeString("Opacity", StringHelper.MakeString(this.Opacity));
		}
		// MappingMode is always written. SpreadMethod and the interpolation mode are written only
		// when they differ from their first enum members, Pad and SRgbLinearInterpolation, which
		// are the field defaults.
		writer.WriteAttributeString("MappingMode", MappingMode.ToString());
		if (SpreadMethod != ESpreadMethod.Pad) {
			writer.WriteAttributeString("SpreadMethod", SpreadMethod.ToString());
		}
		if (ColorInterpretationMode != EColorInterpretationMode.SRgbLinearInterpolation) {
			writer.WriteAttributeString("ColorInterpolationMode", ColorInterpretationMode.ToString());
		}
		if (Transform != null) {
			// The brush transform is written under the Transform name, as in the base
			// Brush.
			writer.WriteAttributeString("Transform", Transform.ToString());
		}
	}

	public Brush.EMappingMode MappingMode {
		set { _mappingMode = value; }
		get { return _mappingMode; }
	}
	Brush.EMappingMode _mappingMode;

	public ESpreadMethod SpreadMethod {
		set { _spreadMethod = value; }
		get { return _spreadMethod; }
	}
	ESpreadMethod _spreadMethod;

	public EColorInterpretationMode ColorInterpretationMode {
		set { _colorInterpretationMode = value; }
		get { return _colorInterpretationMode; }
	}
	EColorInterpretationMode _colorInterpretationMode;

	public List<GradientStop> GradientStops {
		get { return _gradientStops; }
	}
	readonly List<GradientStop> _gradientStops = new List<GradientStop>();

	public enum ESpreadMethod {
		Pad,
		Reflect,
		Repeat
	}

	public enum EColorInterpretationMode {
		SRgbLinearInterpolation,
		ScRgbLinearInterpolation
	}
}
}
