/*
 * Parses fill and stroke paint for drawable elements and writes it into PDF content. Parsing reads
 * the presentation attributes into styles, and reparsing resolves each one again, with parent
 * values as fallback. Both end by hiding the element when neither paint can show. At draw time
 * SetStyle writes colors, shadings, line settings and alpha, and reports which paint operations
 * remain possible. Paint then emits the matching operator and restores the graphics state.
 */
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

#nullable disable
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements {
	internal abstract class Graphics : SVGElement {
		public new class ReparsedStyles : SVGElement.ReparsedStyles {
			public ColorAttribute Fill;
			public ColorAttribute Stroke;
			public LengthAttribute StrokeWidth;
			public string FillRule;
			public string StrokeLineCap;
			public string StrokeLineJoin;
			/// <summary>
			/// -1 here and in both opacity fields means unset; SetStyle writes no opacity below 0
			/// and no miter limit of 0 or less.
			/// </summary>
			public double StrokeMiterLimit;
			public LengthAttribute[] StrokeDashArray;
			public LengthAttribute StrokeDashOffset;
			public double FillOpacity;
			public double StrokeOpacity;
			public ReparsedStyles() {
				StrokeMiterLimit = -1;
				FillOpacity = -1;
				StrokeOpacity = -1;
			}
			public override SVGElement.ReparsedStyles Create() { return new Graphics.ReparsedStyles(); }

			/// <summary>
			/// Missing attributes leave each ref value unchanged, except the fill rule, which
			/// becomes null; a fill equal to the keyword string also checked for stroke and dash
			/// array leaves the fill unchanged too.
			/// </summary>
			public static void ParseFillStyles(SVGElement elem, ref ColorAttribute fill, ref double fillOpacity, ref string fillRule) {
				string fillAttr = elem.GetAttribute(ae.amy(-1438965534), InheritableAttributes.Fill);
				if (fillAttr != null && fillAttr != ae.amy(-1438757574))
					fill = new ColorAttribute(elem, null, fillAttr, ae.amy(-1438965534));

				string fillOpacityAttr = elem.GetAttribute(ae.amy(-1438731211), InheritableAttributes.FillOpacity);
				if (fillOpacityAttr != null)
					fillOpacity = SVGUtils.ReadOpacityValue(fillOpacityAttr);
				fillRule = elem.GetAttribute(ae.amy(-1438731232), InheritableAttributes.FillRule);
			}

			/// <summary>
			/// For each property: not found keeps the parent's value; found as null gives no paint,
			/// defFillOpacity or no rule; the keyword string turns the fill off.
			/// </summary>
			public static void ReparseFillStyles(SVGElement elem, InheritedAttributes attr, ref ColorAttribute fill, ref double fillOpacity, ref string fillRule, ColorAttribute parentFill, double parentFillOpacity, string parentFillRule, double defFillOpacity) {
				if (!attr.RefindAttribute(ae.amy(-1438965534), InheritableAttributes.Fill, out string fillAttr))
					fill = parentFill;
				else
					fill = fillAttr == null || fillAttr == ae.amy(-1438757574) ? null : new ColorAttribute(elem, attr, fillAttr, ae.amy(-1438965534));

				if (!attr.RefindAttribute(ae.amy(-1438731211), InheritableAttributes.FillOpacity, out string fillOpacityAttr))
					fillOpacity = parentFillOpacity;
				else
					fillOpacity = fillOpacityAttr == null ? defFillOpacity : SVGUtils.ReadOpacityValue(fillOpacityAttr);
				if (!attr.RefindAttribute(ae.amy(-1438731232), InheritableAttributes.FillRule, out string fillRuleAttr))
					fillRule = parentFillRule;
				else
					fillRule = fillRuleAttr;
			}

			/// <summary>
			/// Follows ParseFillStyles for the stroke: line cap and join are always overwritten,
			/// and lengths are parsed with the document's SVG options.
			/// </summary>
			public static void ParseStrokeStyles(SVGElement elem, ref ColorAttribute stroke, ref LengthAttribute strokeWidth, ref double strokeOpacity, ref string strokeLineCap, ref string strokeLineJoin, ref double strokeMiterLimit, ref LengthAttribute[] strokeDashArray, ref LengthAttribute strokeDashOffset) {
				SVGOptions options = elem.SVGDoc.SVGOptions;
				string strokeAttr = elem.GetAttribute(ae.amy(-1438731137), InheritableAttributes.Stroke);
				if (strokeAttr != null && strokeAttr != ae.amy(-1438757574))
					stroke = new ColorAttribute(elem, null, strokeAttr, ae.amy(-1438731137));

				string strokeWidthAttr = elem.GetAttribute(ae.amy(-1438730261), InheritableAttributes.StrokeWidth);
				if (strokeWidthAttr != null)
					strokeWidth = LengthAttribute.Parse(strokeWidthAttr, options);

				string strokeOpacityAttr = elem.GetAttribute(ae.amy(-1438730242), InheritableAttributes.StrokeOpacity);
				if (strokeOpacityAttr != null)
					strokeOpacity = SVGUtils.ReadOpacityValue(strokeOpacityAttr);

				strokeLineCap = elem.GetAttribute(ae.amy(-1438730323), InheritableAttributes.StrokeLineCap);
				strokeLineJoin = elem.GetAttribute(ae.amy(-1438730317), InheritableAttributes.StrokeLineJoin);

				string strokeMiterLimitAttr = elem.GetAttribute(ae.amy(-1438730298), InheritableAttributes.StrokeMiterLimit);
				if (strokeMiterLimitAttr != null) {
					strokeMiterLimit = SVGUtils.ReadDouble(strokeMiterLimitAttr);
					// Limits below 1 are stored as -1: 0.5 becomes -1, while 4 stays 4.
					if (strokeMiterLimit < 1.0)
						strokeMiterLimit = -1;
				}

				string strokeDashArrayAttr = elem.GetAttribute(ae.amy(-1438731168), InheritableAttributes.StrokeDashArray);
				if (strokeDashArrayAttr != null && strokeDashArrayAttr != ae.amy(-1438757574))
					strokeDashArray = SVGUtils.ReadLengthArray(strokeDashArrayAttr, options);

				string strokeDashOffsetAttr = elem.GetAttribute(ae.amy(-1438730341), InheritableAttributes.StrokeDashOffset);
				if (strokeDashOffsetAttr != null)
					strokeDashOffset = LengthAttribute.Parse(strokeDashOffsetAttr, options);
			}

			/// <summary>
			/// Same rules as ReparseFillStyles; a value found as null gives null paint, width, dash
			/// array and offset, defStrokeOpacity and a miter limit of -1.
			/// </summary>
			public static void ReparseStrokeStyles(SVGElement elem, InheritedAttributes attr, ref ColorAttribute stroke, ref LengthAttribute strokeWidth, ref double strokeOpacity, ref string strokeLineCap, ref string strokeLineJoin, ref double strokeMiterLimit, ref LengthAttribute[] strokeDashArray, ref LengthAttribute strokeDashOffset, ColorAttribute parentStroke, LengthAttribute parentStrokeWidth, double parentStrokeOpacity, string parentStrokeLineCap, string parentStrokeLineJoin, double parentStrokeMiterLimit, LengthAttribute[] parentStrokeDashArray, LengthAttribute parentStrokeDashOffset, double defStrokeOpacity) {
				SVGOptions options = elem.SVGDoc.SVGOptions;
				if (!attr.RefindAttribute(ae.amy(-1438731137), InheritableAttributes.Stroke, out string strokeAttr))
					stroke = parentStroke;
				else
					stroke = strokeAttr == null || strokeAttr == ae.amy(-1438757574) ? null : new ColorAttribute(elem, attr, strokeAttr, ae.amy(-1438731137));

				if (!attr.RefindAttribute(ae.amy(-1438730261), InheritableAttributes.StrokeWidth, out string strokeWidthAttr))
					strokeWidth = parentStrokeWidth;
				else
					strokeWidth = strokeWidthAttr == null ? null : LengthAttribute.Parse(strokeWidthAttr, options);

				if (!attr.RefindAttribute(ae.amy(-1438730242), InheritableAttributes.StrokeOpacity, out string strokeOpacityAttr))
					strokeOpacity = parentStrokeOpacity;
				else
					strokeOpacity = strokeOpacityAttr == null ? defStrokeOpacity : SVGUtils.ReadOpacityValue(strokeOpacityAttr);

				if (!attr.RefindAttribute(ae.amy(-1438730323), InheritableAttributes.StrokeLineCap, out string strokeLineCapAttr))
					strokeLineCap = parentStrokeLineCap;
				else
					strokeLineCap = strokeLineCapAttr;

				if (!attr.RefindAttribute(ae.amy(-1438730317), InheritableAttributes.StrokeLineJoin, out string strokeLineJoinAttr))
					strokeLineJoin = parentStrokeLineJoin;
				else
					strokeLineJoin = strokeLineJoinAttr;

				if (!attr.RefindAttribute(ae.amy(-1438730298), InheritableAttributes.StrokeMiterLimit, out string strokeMiterLimitAttr))
					strokeMiterLimit = parentStrokeMiterLimit;
				else {
					if (strokeMiterLimitAttr == null)
						strokeMiterLimit = -1;
					else {
						strokeMiterLimit = SVGUtils.ReadDouble(strokeMiterLimitAttr);
						if (strokeMiterLimit < 1.0)
							strokeMiterLimit = -1;
					}
				}

				if (!attr.RefindAttribute(ae.amy(-1438731168), InheritableAttributes.StrokeDashArray, out string strokeDashArrayAttr))
					strokeDashArray = parentStrokeDashArray;
				else
					strokeDashArray = strokeDashArrayAttr == null || strokeDashArrayAttr == ae.amy(-1438757574) ? null : SVGUtils.ReadLengthArray(strokeDashArrayAttr, options);

				if (!attr.RefindAttribute(ae.amy(-1438730341), InheritableAttributes.StrokeDashOffset, out string strokeDashOffsetAttr))
					strokeDashOffset = parentStrokeDashOffset;
				else
					strokeDashOffset = strokeDashOffsetAttr == null ? null : LengthAttribute.Parse(strokeDashOffsetAttr, options);
			}
		}

		[System.Flags]
		public enum PaintOperation {
			/// <summary>
			/// Flags combine: Fill | Stroke is 3, and SetStyle clears the bits it cannot set up.
			/// </summary>
			None = 0,
			Fill = 1,
			Stroke = 2
		}

		public Graphics(SVGElement parent, Graphics.ReparsedStyles style) : base(parent, style) { }

		public Graphics(SVGDoc doc, Graphics.ReparsedStyles style) : base(doc, style) { }

		public void ParseStyle() {
			var style = (Graphics.ReparsedStyles)mRpStyles;
			Graphics.ReparsedStyles.ParseFillStyles(this, ref style.Fill, ref style.FillOpacity, ref style.FillRule);
			Graphics.ReparsedStyles.ParseStrokeStyles(this, ref style.Stroke, ref style.StrokeWidth, ref style.StrokeOpacity, ref style.StrokeLineCap, ref style.StrokeLineJoin, ref style.StrokeMiterLimit, ref style.StrokeDashArray, ref style.StrokeDashOffset);
			CheckForZeroOpacity();
		}

		/// <summary>
		/// Runs after each parse, reparse and undo. An element that is already invisible, or whose
		/// paints cannot show, is marked invisible and given zero fill and stroke opacity;
		/// otherwise its visibility is reset to mOriginalVisible.
		/// </summary>
		private void CheckForZeroOpacity() {
			if (!mVisible || ShouldHideElement()) {
				mVisible = false;
				var style = (Graphics.ReparsedStyles)mRpStyles;
				style.FillOpacity = 0;
				style.StrokeOpacity = 0;
			} else
				mVisible = mOriginalVisible;
		}

		/// <summary>
		/// True only when neither paint can show. A paint counts as visible when its opacity is not
		/// 0 and it is not a solid color, or is a solid color with nonzero opacity; the unset -1 is
		/// not 0. Example: no stroke and a solid fill of opacity 0 give true.
		/// </summary>
		private bool ShouldHideElement() {
			var style = (Graphics.ReparsedStyles)mRpStyles;
			if (style.StrokeOpacity != 0.0) {
				ColorAttribute stroke = style.Stroke;
				if (stroke != null) {
					if (!stroke.IsSolidColor || stroke.SolidColor.Opacity != 0.0)
						return false;
				}
			}
			if (style.FillOpacity != 0.0) {
				ColorAttribute fill = style.Fill;
				if (fill != null) {
					if (!fill.IsSolidColor || fill.SolidColor.Opacity != 0.0)
						return false;
				}
			}
			return true;
		}

		public override void Read() {
			base.Read();
			ParseStyle();
		}

		protected override void ReparseStyleInternal(InheritedAttributes attr, SVGElement.ReparsedStyles rpStyle) {
			var style = (Graphics.ReparsedStyles)mRpStyles;
			var parentStyle = (Graphics.ReparsedStyles)rpStyle;
			Graphics.ReparsedStyles.ReparseFillStyles(this, attr, ref style.Fill, ref style.FillOpacity, ref style.FillRule, parentStyle.Fill, parentStyle.FillOpacity, parentStyle.FillRule, -1);
			Graphics.ReparsedStyles.ReparseStrokeStyles(this, attr, ref style.Stroke, ref style.StrokeWidth, ref style.StrokeOpacity, ref style.StrokeLineCap, ref style.StrokeLineJoin, ref style.StrokeMiterLimit, ref style.StrokeDashArray, ref style.StrokeDashOffset, parentStyle.Stroke, parentStyle.StrokeWidth, parentStyle.StrokeOpacity, parentStyle.StrokeLineCap, parentStyle.StrokeLineJoin, parentStyle.StrokeMiterLimit, parentStyle.StrokeDashArray, parentStyle.StrokeDashOffset, -1);
			CheckForZeroOpacity();
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles rpStyle) {
			if (rpStyle == mRpStyles)
				return;
			base.UndoReparseStyle(rpStyle);
			CheckForZeroOpacity();
		}

		/// <summary>
		/// Sets the graphics style attributes.
		/// </summary>
		public Graphics.PaintOperation SetStyle(PDFContent cont) {
			return SetStyle(cont, PaintOperation.Fill | PaintOperation.Stroke, PaintOperation.Fill | PaintOperation.Stroke);
		}

		/// <summary>
		/// Sets up only the operations present in both masks, and returns supportedTypes without
		/// the bits that failed; None returns before mMatrix is applied. Solid and fallback colors
		/// overwrite the stored opacity. Example: Fill | Stroke with a bounding-box gradient fill
		/// on a zero-height box returns Stroke.
		/// </summary>
		public Graphics.PaintOperation SetStyle(PDFContent cont, Graphics.PaintOperation supportedTypes, Graphics.PaintOperation paintType) {
			if (supportedTypes == PaintOperation.None)
				return supportedTypes;
			if (mMatrix != null)
				cont.Transform(mMatrix);
			var style = (Graphics.ReparsedStyles)mRpStyles;
			// Both SetShading calls share this flag through ref, so the stroke call sees what the
			// fill call left in it.
			bool hasStrokeGradient = false;
			ColorAttribute ca = (supportedTypes & paintType & PaintOperation.Fill) == 0 ? null : style.Fill;
			if (ca != null) {
				if (ca.IsGradient) {
					bool doFill = false;
					// Bounding-box gradients on a box no more than 1E-6 wide or high are skipped,
					// since such a box has no area for the gradient to span.
					if (!ca.Gradient.UseBBoxUnits || (mBBox.Width > 1E-6 && mBBox.Height > 1E-6)) {
						ca.Gradient.SetTransform(AccMatrix, mBBox);
						doFill = cont.SetShading(ca.Gradient, false, ref hasStrokeGradient, out ColorAttribute fillShColor, out double fillShAlpha);
						// SetShading may return a single color and alpha instead; the fill is then
						// drawn as that flat color at that alpha.
						if (fillShColor != null) {
							style.FillOpacity = fillShAlpha;
							cont.SetRGBNonStrokeColor(fillShColor.Red, fillShColor.Green, fillShColor.Blue);
							doFill = true;
						}
					}
					// Clearing the bit also stops the fill alpha from being written below.
					if (!doFill)
						supportedTypes &= ~PaintOperation.Fill;
				} else if (ca.IsSolidColor) {
					// A solid color's own opacity replaces FillOpacity; any other paint is written
					// from its RGB and keeps the stored opacity.
					ColorAttribute tempColor = ca.SolidColor.Color;
					style.FillOpacity = ca.SolidColor.Opacity;
					cont.SetRGBNonStrokeColor(tempColor.Red, tempColor.Green, tempColor.Blue);
				} else
					cont.SetRGBNonStrokeColor(ca.Red, ca.Green, ca.Blue);
			}
			// The stroke repeats the fill steps, writing the stroke color and StrokeOpacity.
			ca = (supportedTypes & paintType & PaintOperation.Stroke) == 0 ? null : style.Stroke;
			if (ca != null) {
				if (ca.IsGradient) {
					bool doStroke = false;
					if (!ca.Gradient.UseBBoxUnits || (mBBox.Width > 1E-6 && mBBox.Height > 1E-6)) {
						ca.Gradient.SetTransform(AccMatrix, mBBox);
						doStroke = cont.SetShading(ca.Gradient, true, ref hasStrokeGradient, out ColorAttribute strokeShColor, out double strokeShAlpha);
						if (strokeShColor != null) {
							style.StrokeOpacity = strokeShAlpha;
							cont.SetRGBStrokeColor(strokeShColor.Red, strokeShColor.Green, strokeShColor.Blue);
							doStroke = true;
						}
					}
					if (!doStroke)
						supportedTypes &= ~PaintOperation.Stroke;
				} else if (ca.IsSolidColor) {
					ColorAttribute tempColor = ca.SolidColor.Color;
					style.StrokeOpacity = ca.SolidColor.Opacity;
					cont.SetRGBStrokeColor(tempColor.Red, tempColor.Green, tempColor.Blue);
				} else
					cont.SetRGBStrokeColor(ca.Red, ca.Green, ca.Blue);
			}
			// Line settings are written only when stroking is still possible; a width that
			// converts to 0 or less is skipped.
			if ((supportedTypes & PaintOperation.Stroke) != 0) {
				if (style.StrokeWidth != null) {
					double strokeWidth = style.StrokeWidth.ToPixels();
					if (strokeWidth > 0.0)
						cont.SetLineWidth(strokeWidth);
				}
				if (style.StrokeLineCap != null)
					cont.SetLineCap(style.StrokeLineCap);
				if (style.StrokeLineJoin != null)
					cont.SetLineJoin(style.StrokeLineJoin);
				if (style.StrokeMiterLimit > 0.0)
					cont.SetMiterLimit(style.StrokeMiterLimit);

				if (style.StrokeDashArray != null) {
					// A dash array without an offset gets a zero offset, which is stored in the
					// style for later calls.
					if (style.StrokeDashOffset == null)
						style.StrokeDashOffset = new LengthAttribute(0);
					cont.LineDash(style.StrokeDashArray, style.StrokeDashOffset);
				}
			}
			// An unset opacity of -1 leaves the content's alpha as it was.
			if ((supportedTypes & PaintOperation.Fill) != 0 && style.FillOpacity >= 0.0)
				cont.SetNonStrokeAlpha(style.FillOpacity);
			if ((supportedTypes & PaintOperation.Stroke) != 0 && style.StrokeOpacity >= 0.0)
				cont.SetStrokeAlpha(style.StrokeOpacity);
			return supportedTypes;
		}

		public void Paint(PDFContent cont, Graphics.PaintOperation paintType) {
			var style = (Graphics.ReparsedStyles)mRpStyles;
			// The stroke needs the request bit, a stroke paint and an unset or positive width; a
			// width that converts to 0 turns it off even when a stroke color is set.
			bool hasStroke = (paintType & PaintOperation.Stroke) != 0 && style.Stroke != null && (style.StrokeWidth == null || style.StrokeWidth.ToPixels() > 0.0);
			if ((paintType & PaintOperation.Fill) != 0 && style.Fill != null) {
				// One fill-rule value selects the even-odd operators; any other value, or none,
				// uses the default rule.
				if (style.FillRule == ae.amy(-1438732109)) {
					if (hasStroke)
						cont.FillThenStrokeEvenOddRule();
					else
						cont.FillEvenOddRule();
				} else {
					if (hasStroke)
						cont.FillThenStroke();
					else
						cont.Fill();
				}
			} else if (hasStroke)
				cont.Stroke();
			else
				cont.PaintNoOp();
			// Runs after whichever operator was emitted, PaintNoOp included.
			cont.RestoreState();
		}
	}
}
