/*
 * Models an SVG solid-color element as a paint holder: reading its attributes stores a color and
 * an opacity in its reparsed styles, and ToPDF draws nothing, so other code reads the values
 * through the Color and Opacity properties. Read takes the first values from the document, and
 * ReparseStyleInternal recomputes only the attributes that were resolved through inheritance.
 */
using System;
using System.Drawing;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine.Geometry;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal sealed class SolidColor : SVGElement
	{
		public SolidColor(SVGElement parent)
			: base(parent, new ReparsedStyles())
		{
			this.Read();
		}

		public ColorAttribute Color { get { return ((ReparsedStyles)this.mRpStyles).Color; } }
		public Double Opacity { get { return ((ReparsedStyles)this.mRpStyles).Opacity; } }

		public override void Read()
		{
			base.Read();

			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;
			// Looking the value up with the SolidColor flag records it as inherited, which lets
			// ReparseStyleInternal find it again later.
			string color = this.GetAttribute("solid-color", InheritableAttributes.SolidColor);
			if (color == null) color = "black";
			rs.Color = new ColorAttribute(this, null, color, "solid-color");

			String opacity = this.GetAttribute("solid-opacity", InheritableAttributes.SolidOpacity);
			// If the attribute is absent, Opacity keeps the -1 set by the ReparsedStyles
			// constructor, meaning no opacity was given.
			if (opacity != null) rs.Opacity = SVGUtils.ReadOpacityValue(opacity);
		}

		protected override void ReparseStyleInternal(InheritedAttributes levels, SVGElement.ReparsedStyles factory)
		{
			base.ReparseStyleInternal(levels, factory);

			ReparsedStyles crs = (ReparsedStyles)this.mRpStyles;
			ReparsedStyles prs = (ReparsedStyles)factory;

			string color;
			// RefindAttribute returns false when solid-color was never looked up through
			// inheritance, so the factory's color is copied unchanged; otherwise a null result
			// falls back to black, as in Read.
			if (!levels.RefindAttribute("solid-color", InheritableAttributes.SolidColor, out color)) crs.Color = prs.Color;
			else crs.Color = new ColorAttribute(this, levels, color ?? "black", "solid-color");

			String opacity;
			if (!levels.RefindAttribute("solid-opacity", InheritableAttributes.SolidOpacity, out opacity)) crs.Opacity = prs.Opacity;
			else
			{
				// A null lookup resets opacity to -1, the same "not given" value the constructor
				// uses.
				crs.Opacity = opacity == null ? -1 : SVGUtils.ReadOpacityValue(opacity);
			}
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams p, AttributesCollection attributes)
		{
		}

		public sealed class ReparsedStyles : SVGElement.ReparsedStyles
		{
			public ColorAttribute Color;
			public Double Opacity;

			public ReparsedStyles() : base()
			{
				// -1 marks an opacity that was never specified, since valid opacities are not
				// negative.
				this.Opacity = -1;
			}
			public override SVGElement.ReparsedStyles Create() { return new ReparsedStyles(); }
		}
	}
}
