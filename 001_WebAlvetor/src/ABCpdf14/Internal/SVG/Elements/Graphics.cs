/*
 * Graphics is the base for SVG shapes that paint with fill and stroke. It resolves the fill-* and
 * stroke-* attributes into a ReparsedStyles record, writes those styles into a PDFContent stream,
 * and issues the painting operator. Read calls base.Read and then ParseStyle, which fills the
 * record and recomputes visibility. ReparseStyleInternal and UndoReparseStyle swap the record in
 * and out when attributes are re-resolved. Line's ToPDF shows the drawing order: SaveState, then
 * SetStyle, then build the path only when the returned PaintOperation is not None, then Paint,
 * whose RestoreState closes the saved state.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal abstract class Graphics : SVGElement
	{
		/// <summary>
		/// Flags, so Fill | Stroke asks for both; SetStyle clears the bit of any paint it cannot
		/// set up, and None means there is nothing to draw.
		/// </summary>
		[Flags]
		public enum PaintOperation
		{
			None = 0,
			Fill = 1,
			Stroke = 2,
		}

		/// <summary>
		/// Resolved painting properties of one element. Paint fields are null when there is no
		/// paint; the three doubles use -1 to mean unset, and SetStyle skips any value still at -1.
		/// </summary>
		public class ReparsedStyles : SVGElement.ReparsedStyles
		{
			public ColorAttribute   Fill;
			public ColorAttribute   Stroke;
			public LengthAttribute  StrokeWidth;
			public string           FillRule;
			public string           StrokeLineCap;
			public string           StrokeLineJoin;
			public double           StrokeMiterLimit;
			public LengthAttribute[] StrokeDashArray;
			public LengthAttribute  StrokeDashOffset;
			public double           FillOpacity;
			public double           StrokeOpacity;
			
			/// <summary>
			/// Starts the miter limit and both opacities at -1, so SetStyle leaves the current
			/// graphics state untouched until an attribute supplies a value.
			/// </summary>
			public ReparsedStyles()
			{
				StrokeMiterLimit = -1.0;
				FillOpacity = -1.0;
				StrokeOpacity = -1.0;
			}

			/// <summary>
			/// Lets shared code in SVGElement make a fresh record of this derived type.
			/// </summary>
			public override SVGElement.ReparsedStyles Create()
			{
				return new ReparsedStyles();
			}
			/// <summary>
			/// Reads fill, fill-opacity and fill-rule through GetAttribute with their inheritance
			/// keys. Fill and opacity are written only when a value is found, so an absent value or
			/// "none" keeps whatever the ref field already held. The rule is always assigned and
			/// may end up null.
			/// </summary>
			public static void ParseFillStyles(
					SVGElement elem,
					ref ColorAttribute outFill,
					ref double outOpacity,
					ref string outRule)
			{
				// fill
				string sFill = elem.GetAttribute("fill", InheritableAttributes.Fill);
				if (sFill != null && sFill != "none") outFill =
						new ColorAttribute(elem, null, sFill, "fill");

				// fill-opacity
				string sFillOpacity = elem.GetAttribute("fill-opacity", InheritableAttributes.FillOpacity);
				if (sFillOpacity != null) outOpacity = SVGUtils.ReadOpacityValue(sFillOpacity);

				// fill-rule nonzero | evenodd | inherit
				outRule = elem.GetAttribute("fill-rule", InheritableAttributes.FillRule);
			}
			/// <summary>
			/// Re-resolves fill values against an InheritedAttributes stack. When RefindAttribute
			/// returns false, the old value is kept. When it returns true, the found string
			/// replaces the value: null or "none" clears the fill, and a null opacity falls back to
			/// defaultOpacity.
			/// </summary>
			public static void ReparseFillStyles(
					SVGElement elem,
					InheritedAttributes inherited,
					ref ColorAttribute outFill,
					ref double outOpacity,
					ref string outRule,
					ColorAttribute oldFill,
					double oldOpacity,
					string oldRule,
					double defaultOpacity)
			{
				// Fill
				if (!inherited.RefindAttribute("fill", InheritableAttributes.Fill, out string sr))
				{
					outFill = oldFill;
				}
				else
				{
					if (sr == null || sr == "none") outFill = null;
					else outFill = new ColorAttribute(elem, inherited, sr, "fill");
				}
				// FillOpacity
				if (!inherited.RefindAttribute("fill-opacity", InheritableAttributes.FillOpacity, out string srOpacity))
				{
					outOpacity = oldOpacity;
				}
				else
				{
					outOpacity = srOpacity == null ? defaultOpacity : SVGUtils.ReadOpacityValue(srOpacity);
				}
				// FillRule
				if (!inherited.RefindAttribute("fill-rule", InheritableAttributes.FillRule, out string ret)) outRule = oldRule;
				else outRule = ret;
			}
			/// <summary>
			/// Stroke counterpart of ParseFillStyles: each property is written only when a value is
			/// found, except line cap and line join, which are assigned directly and may be null.
			/// Lengths and dash arrays are parsed with the document's SVGOptions.
			/// </summary>
			public static void ParseStrokeStyles(SVGElement elem,
					ref ColorAttribute outStroke,
					ref LengthAttribute outWidth,
					ref double outOpacity,
					ref string outLineCap,
					ref string outLineJoin,
					ref double outMiterLimit,
					ref LengthAttribute[] outDashArray,
					ref LengthAttribute outDashOffset)
			{
				SVGOptions options = elem.SVGDoc.SVGOptions;
				// stroke
				string sStroke;
				sStroke = elem.GetAttribute("stroke", InheritableAttributes.Stroke);
				if (sStroke != null && sStroke != "none") outStroke =
						new ColorAttribute(elem, null, sStroke, "stroke");
				// stroke-width
				string sWidth = elem.GetAttribute("stroke-width", InheritableAttributes.StrokeWidth);
				if (sWidth != null) outWidth = LengthAttribute.Parse(sWidth, options);
				// stroke-opacity
				string sOpacity = elem.GetAttribute("stroke-opacity", InheritableAttributes.StrokeOpacity);
				if (sOpacity != null) outOpacity = SVGUtils.ReadOpacityValue(sOpacity);
				// stroke-linecap butt | round | square | inherit
				outLineCap = elem.GetAttribute("stroke-linecap", InheritableAttributes.StrokeLineCap);
				// stroke-linejoin: miter | round | bevel | inherit
				outLineJoin = elem.GetAttribute("stroke-linejoin", InheritableAttributes.StrokeLineJoin);
				// stroke-miterlimit <miterlimit>
				string sMiter = elem.GetAttribute("stroke-miterlimit", InheritableAttributes.StrokeMiterLimit);
				if (sMiter != null)
				{
					outMiterLimit = SVGUtils.ReadDouble(sMiter);
					// A miter limit below 1 is treated as unset: "0.5" gives -1, while "4" gives
					// 4.
					if (outMiterLimit < 1.0) outMiterLimit = -1.0;
				}
				// stroke-dasharray <dasharray> | none | inherit
				string sDashArray = elem.GetAttribute("stroke-dasharray", InheritableAttributes.StrokeDashArray);
				if (sDashArray != null && sDashArray != "none") outDashArray =
						SVGUtils.ReadLengthArray(sDashArray, options);
				// stroke-dashoffset <dashoffset> | inherit
				string sDashOffset = elem.GetAttribute("stroke-dashoffset", InheritableAttributes.StrokeDashOffset);
				if (sDashOffset != null) outDashOffset = LengthAttribute.Parse(sDashOffset, options);
			}
			/// <summary>
			/// Re-resolves the stroke properties with the same keep-old or replace rule as
			/// ReparseFillStyles. A matched null clears width, dash array and dash offset to null,
			/// sets opacity to defaultOpacity and sets the miter limit to -1; "none" also clears
			/// stroke and dash array.
			/// </summary>
			public static void ReparseStrokeStyles(SVGElement elem,
					InheritedAttributes inherited,
					ref ColorAttribute outStroke,
					ref LengthAttribute outWidth,
					ref double outOpacity,
					ref string outLineCap,
					ref string outLineJoin,
					ref double outMiterLimit,
					ref LengthAttribute[] outDashArray,
					ref LengthAttribute outDashOffset,
					ColorAttribute oldStroke,
					LengthAttribute oldWidth,
					double oldOpacity,
					string oldLineCap,
					string oldLineJoin,
					double oldMiterLimit,
					LengthAttribute[] oldDashArray,
					LengthAttribute oldDashOffset,
					double defaultOpacity)
			{
				SVGOptions options = elem.SVGDoc.SVGOptions;
				// stroke
				if (!inherited.RefindAttribute("stroke", InheritableAttributes.Stroke, out string sStroke))
				{
					outStroke = oldStroke;
				}
				else
				{
					if (sStroke == null || sStroke == "none") outStroke = null;
					else outStroke = new ColorAttribute(elem, inherited, sStroke, "stroke");
				}
				// stroke-width
				if (!inherited.RefindAttribute("stroke-width", InheritableAttributes.StrokeWidth, out string sWidth))
				{
					outWidth = oldWidth;
				}
				else
				{
					outWidth = sWidth == null ? null : LengthAttribute.Parse(sWidth, options);
				}
				// stroke-opacity
				if (!inherited.RefindAttribute("stroke-opacity", InheritableAttributes.StrokeOpacity, out string srOpacity))
				{
					outOpacity = oldOpacity;
				}
				else
				{
					outOpacity = srOpacity == null ?
						defaultOpacity :
						SVGUtils.ReadOpacityValue(srOpacity);
				}
				// stroke-linecap butt | round | square | inherit
				if (!inherited.RefindAttribute("stroke-linecap", InheritableAttributes.StrokeLineCap, out string sLineCap)) outLineCap = oldLineCap;
				else outLineCap = sLineCap;
				// stroke-linejoin: miter | round | bevel | inherit
				if (!inherited.RefindAttribute("stroke-linejoin", InheritableAttributes.StrokeLineJoin, out string sLineJoin)) outLineJoin = oldLineJoin;
				else outLineJoin = sLineJoin;
				// stroke-miterlimit <miterlimit>
				if (!inherited.RefindAttribute("stroke-miterlimit", InheritableAttributes.StrokeMiterLimit, out string sMiter)) outMiterLimit = oldMiterLimit;
				else if (sMiter == null) outMiterLimit = -1.0;
				else
				{
					outMiterLimit = SVGUtils.ReadDouble(sMiter);
					// Same range rule as in ParseStrokeStyles: values below 1 collapse to -1.
					if (outMiterLimit < 1.0) outMiterLimit = -1.0;
				}
				// stroke-dasharray <dasharray> | none | inherit
				if (!inherited.RefindAttribute("stroke-dasharray", InheritableAttributes.StrokeDashArray, out string sDashArray))
				{
					outDashArray = oldDashArray;
				}
				else
				{
					if (sDashArray == null || sDashArray == "none") outDashArray = null;
					else outDashArray = SVGUtils.ReadLengthArray(sDashArray, options);
				}
				// stroke-dashoffset <dashoffset> | inherit
				if (!inherited.RefindAttribute("stroke-dashoffset", InheritableAttributes.StrokeDashOffset, out string sDashOffset))
				{
					outDashOffset = oldDashOffset;
				}
				else
				{
					outDashOffset = sDashOffset == null ?
						null :
						LengthAttribute.Parse(sDashOffset, options);
				}
			}
		}

		public Graphics(SVGElement parent, ReparsedStyles styles) : base(parent, styles)
		{
		}

		public Graphics(SVGDoc parent, ReparsedStyles styles) : base(parent, styles)
		{
		}

		/// <summary>
		/// The cast requires mRpStyles to be a Graphics.ReparsedStyles, which the constructors pass
		/// to the base as styles.
		/// </summary>
		public void ParseStyle()
		{
			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			ReparsedStyles.ParseFillStyles(
				this,
				ref rp.Fill,
				ref rp.FillOpacity,
				ref rp.FillRule);
			ReparsedStyles.ParseStrokeStyles(
				this,
				ref rp.Stroke,
				ref rp.StrokeWidth,
				ref rp.StrokeOpacity,
				ref rp.StrokeLineCap,
				ref rp.StrokeLineJoin,
				ref rp.StrokeMiterLimit,
				ref rp.StrokeDashArray,
				ref rp.StrokeDashOffset);
			// Visibility depends on the paints and opacities just read, so it is recomputed last.
			ResetVisibility();
		}
		/// <summary>
		/// Hides the element when it is already hidden or paints nothing visible, and then forces
		/// both opacities to 0, so anything still drawn for it, such as under DrawInvisible, is
		/// transparent. Otherwise mVisible is set back to mOriginalVisible.
		/// </summary>
		private void ResetVisibility()
		{
			if (!mVisible || IsFullyTransparent())
			{
				mVisible = false;

				ReparsedStyles rp = (ReparsedStyles)mRpStyles;
				rp.FillOpacity = 0;
				rp.StrokeOpacity = 0;
			}
			else
			{
				mVisible = mOriginalVisible;
			}
		}
		/// <summary>
		/// True when neither paint can show. A paint counts as visible when its opacity is not 0
		/// (the unset -1 counts), the paint is non-null, and it is either not a solid color or a
		/// solid color with nonzero opacity. Example: fill-opacity 0 with stroke none gives true,
		/// while a gradient fill with unset opacity gives false.
		/// </summary>
		private bool IsFullyTransparent()
		{
			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			if (rp.StrokeOpacity != 0.0)
			{
				ColorAttribute stroke = rp.Stroke;
				if (stroke != null)
				{
					if (!stroke.IsSolidColor || stroke.SolidColor.Opacity != 0.0) return false;
				}
			}
			if (rp.FillOpacity != 0.0)
			{
				ColorAttribute fill = rp.Fill;
				if (fill != null)
				{
					if (!fill.IsSolidColor || fill.SolidColor.Opacity != 0.0) return false;
				}
			}
			return true;
		}
		public override void Read()
		{
			base.Read();
			ParseStyle();
		}
		/// <summary>
		/// Re-resolves every fill and stroke property against the inherited stack, keeping the
		/// oldStyles value wherever RefindAttribute finds no match, then recomputes visibility.
		/// Passing -1 as the default opacity turns a cleared opacity back into unset.
		/// </summary>
		protected override void ReparseStyleInternal(
			InheritedAttributes inherited,
			SVGElement.ReparsedStyles oldStyles)
		{
			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			ReparsedStyles old = (ReparsedStyles)oldStyles;
			ReparsedStyles.ReparseFillStyles(
				this,
				inherited,
				ref rp.Fill,
				ref rp.FillOpacity,
				ref rp.FillRule,
				old.Fill,
				old.FillOpacity,
				old.FillRule,
				-1);
			ReparsedStyles.ReparseStrokeStyles(
				this,
				inherited,
				ref rp.Stroke,
				ref rp.StrokeWidth,
				ref rp.StrokeOpacity,
				ref rp.StrokeLineCap,
				ref rp.StrokeLineJoin,
				ref rp.StrokeMiterLimit,
				ref rp.StrokeDashArray,
				ref rp.StrokeDashOffset,
				old.Stroke,
				old.StrokeWidth,
				old.StrokeOpacity,
				old.StrokeLineCap,
				old.StrokeLineJoin,
				old.StrokeMiterLimit,
				old.StrokeDashArray,
				old.StrokeDashOffset,
				-1);

			ResetVisibility();
		}
		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			// If the current record is still oldStyles, nothing was swapped and there is nothing
			// to undo; otherwise the base restores the record and visibility is recomputed from
			// it.
			if (oldStyles == mRpStyles) return;
			base.UndoReparseStyle(oldStyles);
			ResetVisibility();
		}
		/// <summary>
		/// Sets up both fill and stroke, each with its color.
		/// </summary>
		public PaintOperation SetStyle(PDFContent content)
		{
			return SetStyle(content, PaintOperation.Fill | PaintOperation.Stroke, PaintOperation.Fill | PaintOperation.Stroke);
		}
		/// <summary>
		/// Writes the element's transform, colors, stroke settings and alphas into content, and
		/// returns the paint operations still possible. paintOp picks what to configure; useColor
		/// picks which of those also get a color or shading, so useColor None sets transform and
		/// alpha without colors. Solid-color or shading alphas overwrite rp.FillOpacity and
		/// rp.StrokeOpacity.
		/// </summary>
		public PaintOperation SetStyle(PDFContent content, PaintOperation paintOp, PaintOperation useColor)
		{
			// Nothing is written in this case, not even the transform.
			if (paintOp == PaintOperation.None) return paintOp;

			if (mMatrix != null) content.Transform(mMatrix);

			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			bool useAlpha = false;

			// Fill is colored only when both paintOp and useColor include Fill; for example,
			// paintOp Fill|Stroke with useColor Stroke leaves fill null here.
			ColorAttribute fill =
				((paintOp & useColor & PaintOperation.Fill) == 0) ?
					null : rp.Fill;
			if (fill != null)
			{
				if (fill.IsGradient)
				{
					// Acrobat doesn't like shading patterns on areas with an empty bbox
					bool b = false;
					// A gradient in bounding-box units needs both sides of mBBox above 1e-6. A
					// zero-height box, such as a horizontal line's, skips the shading and drops
					// Fill below.
					if (!fill.Gradient.UseBBoxUnits || (mBBox.Width > 0.000001 && mBBox.Height > 0.000001))
					{
						fill.Gradient.SetTransform(AccMatrix, mBBox);
						b = content.SetShading(fill.Gradient, false,
							ref useAlpha, out ColorAttribute shadingFill, out double shadingAlpha);
						// SetShading may hand back a single color instead of a shading. That color
						// and its alpha are then used as a plain fill, which counts as success
						// whatever SetShading returned.
						if (shadingFill != null)
						{
							rp.FillOpacity = shadingAlpha;
							content.SetNonStrokeColor(shadingFill.Components);
							b = true;
						}
					}
					// With neither a shading nor a substitute color, Fill is removed from the
					// result, so Paint will not fill.
					if (!b)
					{
						paintOp &= ~PaintOperation.Fill;
					}
				}
				else if (fill.IsSolidColor)
				{
					double op = fill.SolidColor.Opacity;
					ColorAttribute solid = fill.SolidColor.Color;
					// A solid color's own opacity replaces the fill-opacity stored in the record.
					rp.FillOpacity = op;
					content.SetNonStrokeColor(solid.Components);
				}
				else
				{
					content.SetNonStrokeColor(fill.Components);
				}
			}
			// Stroke mirrors the fill logic, using SetStrokeColor and passing true to SetShading.
			ColorAttribute stroke =
				((paintOp & useColor & PaintOperation.Stroke) == 0) ?
					null : rp.Stroke;
			if (stroke != null)
			{
				if (stroke.IsGradient)
				{
					// Acrobat doesn't like shading patterns on areas with an empty bbox
					bool b = false;
					if (!stroke.Gradient.UseBBoxUnits || (mBBox.Width > 0.000001 && mBBox.Height > 0.000001))
					{
						stroke.Gradient.SetTransform(AccMatrix, mBBox);
						b = content.SetShading(stroke.Gradient, true,
							ref useAlpha, out ColorAttribute shadingStroke, out double shadingAlpha);
						if (shadingStroke != null)
						{
							rp.StrokeOpacity = shadingAlpha;
							content.SetStrokeColor(shadingStroke.Components);
							b = true;
						}
					}
					if (!b)
					{
						paintOp &= ~PaintOperation.Stroke;
					}
				}
				else if (stroke.IsSolidColor)
				{
					double op = stroke.SolidColor.Opacity;
					ColorAttribute solid = stroke.SolidColor.Color;
					rp.StrokeOpacity = op;
					content.SetStrokeColor(solid.Components);
				}
				else
				{
					content.SetStrokeColor(stroke.Components);
				}
			}
			// Stroke geometry is written only when stroking survived the color setup.
			if ((paintOp & PaintOperation.Stroke) != 0)
			{
				if (rp.StrokeWidth != null)
				{
					double width = rp.StrokeWidth.ToPixels();
					// A zero or negative width leaves the current line width; Paint also skips
					// stroking in that case.
					if (width > 0)
					{
						content.SetLineWidth(width);
					}
				}
				if (rp.StrokeLineCap != null) content.SetLineCap(rp.StrokeLineCap);
				if (rp.StrokeLineJoin != null) content.SetLineJoin(rp.StrokeLineJoin);
				// The unset value -1 fails this test, so the current miter limit is kept.
				if (rp.StrokeMiterLimit > 0) content.SetMiterLimit(rp.StrokeMiterLimit);
				if (rp.StrokeDashArray != null)
				{
					// A dash array with no offset gets an offset of 0, which is also stored back
					// into the record.
					if (rp.StrokeDashOffset == null) rp.StrokeDashOffset = new LengthAttribute(0);
					content.LineDash(rp.StrokeDashArray, rp.StrokeDashOffset);
				}
			}
			// Alphas still at -1 (unset) are not written.
			if ((paintOp & PaintOperation.Fill) != 0 && rp.FillOpacity >= 0)
			{
				content.SetNonStrokeAlpha(rp.FillOpacity);
			}
			if ((paintOp & PaintOperation.Stroke) != 0 && rp.StrokeOpacity >= 0)
			{
				content.SetStrokeAlpha(rp.StrokeOpacity);
			}
			return paintOp;
		}
		/// <summary>
		/// Emits the painting operator for the path built after SetStyle, then restores the
		/// graphics state, closing the SaveState the caller opened before SetStyle. Stroking needs
		/// the Stroke bit, a stroke paint, and a width that is null or positive. Filling needs the
		/// Fill bit and a fill paint.
		/// </summary>
		public void Paint(PDFContent content, PaintOperation paintOp)
		{
			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			bool stroke = (paintOp & PaintOperation.Stroke) != 0 &&
				rp.Stroke != null &&
				(rp.StrokeWidth == null || rp.StrokeWidth.ToPixels() > 0);
			if ((paintOp & PaintOperation.Fill) != 0 && rp.Fill != null)
			{
				// Only an explicit evenodd rule selects the even-odd operators; null or any other
				// value uses nonzero.
				if (rp.FillRule == KW.evenodd)
				{
					if (stroke) content.FillThenStrokeEvenOddRule();
					else content.FillEvenOddRule();
				}
				else
				{
					if (stroke) content.FillThenStroke();
					else content.Fill();
				}
			}
			else if (stroke) content.Stroke();
			else content.PaintNoOp();
			
			content.RestoreState();
		}
	}
}
