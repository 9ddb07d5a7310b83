/*
 * Holds one color stop: it reads offset, color and opacity from the reader, or takes them from
 * arguments, and resolves them again against inherited attributes on reparse. Gradient creates
 * stops in Read, reparses them with its own styles and places them at new offsets through
 * ShallowCopy in GetUpdatedStops.
 */
using System;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements {
	internal sealed class GradientStop : SVGElement {
		public sealed class ReparsedStyles : SVGElement.ReparsedStyles {
			public ColorAttribute Color;
			public double Opacity;
			public double Offset;
			public ReparsedStyles() {
				// -1 marks an opacity that was never given.
				Opacity = -1;
			}
			public override SVGElement.ReparsedStyles Create() { return new GradientStop.ReparsedStyles(); }
		}

		/// <summary>
		/// Reads the reader's current element at once and marks the stop as not displayed by
		/// itself.
		/// </summary>
		public GradientStop(SVGDoc doc) : base(doc, new ReparsedStyles()) {
			mDisplayed = false;
			Read();
		}

		public GradientStop(double offset, ColorAttribute color, SVGDoc doc) : base(doc, new ReparsedStyles()) {
			var myRpStyle = (ReparsedStyles)mRpStyles;
			myRpStyle.Offset = offset;
			myRpStyle.Color = color;
		}

		public ColorAttribute Color => ((ReparsedStyles)mRpStyles).Color;

		public double Opacity => ((ReparsedStyles)mRpStyles).Opacity;

		public double Offset => ((ReparsedStyles)mRpStyles).Offset;

		public GradientStop ShallowCopy(double offset) {
			// The clone keeps this stop's fields but takes the styles object from
			// mRpStyles.ShallowCopy, and only that object's Offset is set.
			var duplicate = (GradientStop)MemberwiseClone();
			var rpStyle = (ReparsedStyles)mRpStyles.ShallowCopy();
			duplicate.mRpStyles = rpStyle;
			rpStyle.Offset = offset;
			return duplicate;
		}

		public override void Read() {
			base.Read();
			var style = (ReparsedStyles)mRpStyles;

			string offsetAttr = GetAttribute(ae.amy(-1438724711), InheritableAttributes.Offset);
			if (offsetAttr != null) {
				// A value containing the marker string is stripped of it and divided by 100, so 50
				// becomes 0.5; otherwise the number is used as written. A missing offset leaves 0.
				if (offsetAttr.IndexOf(ae.amy(-1438730928), StringComparison.Ordinal) >= 0)
					style.Offset = SVGUtils.ReadDouble(offsetAttr.Replace(ae.amy(-1438730928), string.Empty)) / 100.0;
				else
					style.Offset = SVGUtils.ReadDouble(offsetAttr);
			}

			string stopColorAttr = GetAttribute(ae.amy(-1438731186), InheritableAttributes.StopColor);
			// A missing color falls back to a fixed default color string.
			style.Color = new ColorAttribute(this, null, stopColorAttr ?? ae.amy(-1438725557), ae.amy(-1438731186));

			string stopOpacityAttr = GetAttribute(ae.amy(-1438732156), InheritableAttributes.StopOpacity);
			if (stopOpacityAttr != null)
				style.Opacity = SVGUtils.ReadOpacityValue(stopOpacityAttr);
		}

		protected override void ReparseStyleInternal(InheritedAttributes attr, SVGElement.ReparsedStyles rpStyle) {
			base.ReparseStyleInternal(attr, rpStyle);
			var style = (ReparsedStyles)mRpStyles;
			var parentStyle = (ReparsedStyles)rpStyle;

			// An attribute that is not found takes the parent's value; one found as null resets to
			// offset 0, the default color string and opacity -1.
			if (!attr.RefindAttribute(ae.amy(-1438724711), InheritableAttributes.Offset, out string offsetAttr))
				style.Offset = parentStyle.Offset;
			else {
				if (offsetAttr == null)
					style.Offset = 0.0;
				else if (offsetAttr.IndexOf(ae.amy(-1438730928), StringComparison.Ordinal) >= 0)
					style.Offset = SVGUtils.ReadDouble(offsetAttr.Replace(ae.amy(-1438730928), string.Empty)) / 100.0;
				else
					style.Offset = SVGUtils.ReadDouble(offsetAttr);
			}

			if (!attr.RefindAttribute(ae.amy(-1438731186), InheritableAttributes.StopColor, out string stopColorAttr))
				style.Color = parentStyle.Color;
			else
				style.Color = new ColorAttribute(this, attr, stopColorAttr ?? ae.amy(-1438725557), ae.amy(-1438731186));

			if (!attr.RefindAttribute(ae.amy(-1438732156), InheritableAttributes.StopOpacity, out string stopOpacityAttr))
				style.Opacity = parentStyle.Opacity;
			else
				style.Opacity = stopOpacityAttr == null ? -1 : SVGUtils.ReadOpacityValue(stopOpacityAttr);
		}

		public sealed override void ToPDF(PDFContent cont, SVGParams p, AttributesCollection c) { }
	}
}
