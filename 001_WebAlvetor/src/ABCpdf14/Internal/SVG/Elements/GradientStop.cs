/*
 * Holds one gradient stop's offset, colour and opacity inside its ReparsedStyles, so a reparse or
 * undo swaps all three at once. One constructor reads the stop from the document's reader and the
 * other builds it from given values. ShallowCopy gives a stop with a different offset that leaves
 * the original unchanged, which Gradient.GetUpdatedStops uses when it clamps offsets.
 * ReparseStyleInternal rereads each value from inherited attributes and falls back to the previous
 * styles when an attribute is not found again.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// This element defines a color and its position within a gradient. The gradient stop can also 
	/// define a degree of transparency. The gradient stop element is included within a linearGradient or
	/// radialGradient element.
	/// </summary>
	sealed class GradientStop : SVGElement
	{
		public sealed class ReparsedStyles : SVGElement.ReparsedStyles
		{
			public ColorAttribute Color;
			public double Opacity;
			public double Offset;

			public ReparsedStyles()
			{
				// -1 marks the opacity as not set, and ReparseStyleInternal also uses it when the
				// refound value is null.
				Opacity = -1;
			}

			public override SVGElement.ReparsedStyles Create()
			{
				return new GradientStop.ReparsedStyles();
			}
		}


		public GradientStop(SVGDoc parentDoc)
			: base(parentDoc, new ReparsedStyles())
		{
			mDisplayed = false;
			Read();
		}

		/// <summary>
		/// Does not call Read, so opacity stays at -1.
		/// </summary>
		public GradientStop(double offset, ColorAttribute color, SVGDoc doc)
			: base(doc, new ReparsedStyles())
		{
			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;
			rpStyles.Offset = offset;
			rpStyles.Color = color;
		}


		public ColorAttribute Color
		{
			get { return ((ReparsedStyles)mRpStyles).Color; }
		}

		public double Opacity
		{
			get { return ((ReparsedStyles)mRpStyles).Opacity; }
		}

		public double Offset
		{
			get { return ((ReparsedStyles)mRpStyles).Offset; }
		}


		/// <summary>
		/// MemberwiseClone alone would share mRpStyles, so the styles are copied too and only the
		/// copy's offset changes. Fields held by reference, such as Color, stay shared.
		/// </summary>
		public GradientStop ShallowCopy(double offset)
		{
			GradientStop stop = (GradientStop)MemberwiseClone();
			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles.ShallowCopy();
			stop.mRpStyles = rpStyles;

			rpStyles.Offset = offset;

			return stop;
		}


		public override void Read()
		{
			base.Read();

			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;

			string value = GetAttribute(SVGConstants.S_OFFSET, InheritableAttributes.Offset);

			if (value != null)
			{
				// "50%" becomes 0.5, while a plain number is used as it is, with no clamping here.
				if (value.IndexOf(SVGConstants.PERCENT, StringComparison.Ordinal) >= 0)
					rpStyles.Offset = SVGUtils.ReadDouble(value.Replace(SVGConstants.PERCENT, string.Empty)) / 100;
				else
					rpStyles.Offset = SVGUtils.ReadDouble(value);
			}

			value = GetAttribute(SVGConstants.SVG_STOP_COLOR, InheritableAttributes.StopColor);
			// A missing stop-color gives black.
			rpStyles.Color = new ColorAttribute(this, null, value ?? "black", SVGConstants.SVG_STOP_COLOR);

			//read stop opacity
			value = GetAttribute(SVGConstants.S_STOP_OPACITY, InheritableAttributes.StopOpacity);

			if (value != null)
				rpStyles.Opacity = SVGUtils.ReadOpacityValue(value);
		}


		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			base.ReparseStyleInternal(inherited, oldStyles);

			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;
			ReparsedStyles oldRpStyles = (ReparsedStyles)oldStyles;

			//reparse offset
			string value;

			if (!inherited.RefindAttribute(SVGConstants.S_OFFSET, InheritableAttributes.Offset, out value))
			{
				// When the offset attribute is not found again, the previous styles' value is
				// kept. When it is found with a null value, the offset resets to 0.
				rpStyles.Offset = oldRpStyles.Offset;
			}
			else
			{
				if (value == null)
					rpStyles.Offset = 0; //default value for Offset is 0
				else if (value.IndexOf(SVGConstants.PERCENT, StringComparison.Ordinal) >= 0)
					rpStyles.Offset = SVGUtils.ReadDouble(value.Replace(SVGConstants.PERCENT, string.Empty)) / 100;
				else
					rpStyles.Offset = SVGUtils.ReadDouble(value);
			}

			//reparse stop color
			if (!inherited.RefindAttribute(SVGConstants.SVG_STOP_COLOR, InheritableAttributes.StopColor, out value))
			{
				rpStyles.Color = oldRpStyles.Color;
			}
			else
			{
				// A null refound colour falls back to black, as in Read.
				rpStyles.Color = new ColorAttribute(this, inherited, value ?? "black", SVGConstants.SVG_STOP_COLOR);
			}

			//reparse stop Opacity
			if (!inherited.RefindAttribute(SVGConstants.S_STOP_OPACITY, InheritableAttributes.StopOpacity, out value))
			{
				rpStyles.Opacity = oldRpStyles.Opacity;
			}
			else
			{
				rpStyles.Opacity = value == null ? -1 : SVGUtils.ReadOpacityValue(value);
			}
		}


		sealed public override void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes)
		{
		}
	}
}
