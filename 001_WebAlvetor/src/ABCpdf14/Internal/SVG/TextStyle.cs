/*
 * Builds the font properties of an SVG text element in two ways. The element constructor reads
 * each property with GetAttribute. An absent value leaves the field initializer (16, weight 400,
 * null or false) in place, except the family, which falls back to options.DefaultFont.
 * ReparseStyle asks the inherited set for each property again. Where RefindAttribute returns true,
 * its value wins, and a null value resets the property. Otherwise the value is copied from the
 * previous style. Both ways share SetDecoration, ReadFontSize and ReadFontWeight, so values are
 * parsed alike.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.SVG.Elements;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// The font properties of a text element or span: read from the element, or, on a reparse, found again
	/// among the inherited attributes, keeping the previous value where an attribute is not inherited.
	/// </summary>
	internal sealed class TextStyle
	{
		/// <summary>
		/// In the unit ReadFontSize returns (pixels), so a default size and a parsed size can be
		/// used alike.
		/// </summary>
		private const double DefaultFontSize = 16.0;
		/// <summary>
		/// Also the fallback when ReadFontWeight cannot parse its text, for example "normal" or
		/// "abc".
		/// </summary>
		private const int NormalWeight = 400;
		/// <summary>
		/// Null only when neither the attribute nor options.DefaultFont gives a name.
		/// </summary>
		public string FontFamily;
		public double FontSize = DefaultFontSize;
		/// <summary>
		/// Left null when nothing sets it; no default is filled in for style or anchor.
		/// </summary>
		public string FontStyle;
		public int FontWeight = NormalWeight;
		public string TextAnchor;
		public bool Underline;
		public bool Strike;
		/// <summary>
		/// Null when there is no rotate attribute; otherwise the numbers read by ReadDoubleArray.
		/// </summary>
		public double[] Rotate;

		public TextStyle(SVGElement elem)
		{
			SVGOptions options = elem.SVGDoc.SVGOptions;
			FontFamily = elem.GetAttribute("font-family", InheritableAttributes.FontFamily) ?? options.DefaultFont;
			string size = elem.GetAttribute("font-size", InheritableAttributes.FontSize);
			// Parsed only when present, so a missing font-size keeps the 16 px initializer.
			if (size != null) FontSize = ReadFontSize(size, options);
			FontStyle = elem.GetAttribute("font-style", InheritableAttributes.FontStyle);
			string weight = elem.GetAttribute("font-weight", InheritableAttributes.FontWeight);
			if (weight != null) FontWeight = ReadFontWeight(weight);
			TextAnchor = elem.GetAttribute("text-anchor", InheritableAttributes.TextAnchor);
			// A missing text-decoration arrives as null, and SetDecoration turns that into both
			// flags false.
			SetDecoration(elem.GetAttribute("text-decoration", InheritableAttributes.TextDecoration));
			string rotate = elem.GetAttribute("rotate", InheritableAttributes.Rotate);
			if (rotate != null) Rotate = SVGUtils.ReadDoubleArray(rotate);
		}

		/// <summary>
		/// Sets no field, so the object keeps the initializer values: FontSize 16, FontWeight 400,
		/// null strings and Rotate, and false flags.
		/// </summary>
		public TextStyle(InheritableAttributes inherited)
		{
		}

		/// <summary>
		/// old must not be null when any attribute is not refound, because its fields are read in
		/// that case.
		/// </summary>
		public void ReparseStyle(SVGElement elem, InheritedAttributes inherited, TextStyle old)
		{
			SVGOptions options = elem.SVGDoc.SVGOptions;
			// ?? binds tighter than ?:, so a refound null family becomes options.DefaultFont, and
			// old.FontFamily is used only when nothing is refound.
			FontFamily = inherited.RefindAttribute("font-family", InheritableAttributes.FontFamily, out string family) ? family ?? options.DefaultFont : old.FontFamily;
			// A refound null size resets to 16 rather than keeping old.FontSize.
			FontSize = inherited.RefindAttribute("font-size", InheritableAttributes.FontSize, out string size) ? (size == null ? DefaultFontSize : ReadFontSize(size, options)) : old.FontSize;
			FontStyle = inherited.RefindAttribute("font-style", InheritableAttributes.FontStyle, out string style) ? style : old.FontStyle;
			FontWeight = inherited.RefindAttribute("font-weight", InheritableAttributes.FontWeight, out string weight) ? (weight == null ? NormalWeight : ReadFontWeight(weight)) : old.FontWeight;
			TextAnchor = inherited.RefindAttribute("text-anchor", InheritableAttributes.TextAnchor, out string anchor) ? anchor : old.TextAnchor;
			// The two flags come from one attribute, so they are taken together: either both are
			// reparsed or both are copied from old.
			if (inherited.RefindAttribute("text-decoration", InheritableAttributes.TextDecoration, out string decoration))
				SetDecoration(decoration);
			else
			{
				Underline = old.Underline;
				Strike = old.Strike;
			}
			// A refound null clears the rotation instead of keeping the old array.
			Rotate = inherited.RefindAttribute("rotate", InheritableAttributes.Rotate, out string rotate) ? (rotate == null ? null : SVGUtils.ReadDoubleArray(rotate)) : old.Rotate;
		}

		private void SetDecoration(string decoration)
		{
			// Ordinal substring tests, so "underline line-through" sets both flags, while
			// "Underline" in capitals sets neither.
			Underline = decoration != null && decoration.Contains("underline");
			Strike = decoration != null && decoration.Contains("line-through");
		}

		private static double ReadFontSize(string s, SVGOptions options)
		{
			// Parse receives the options so that lengths are resolved through them before
			// ToPixels.
			return LengthAttribute.Parse(s, options).ToPixels();
		}

		/// <summary>
		/// A number, or normal (400), bold and bolder (700), lighter (100).
		/// </summary>
		private static int ReadFontWeight(string s)
		{
			// Trim only affects the keyword match; NumberStyles.Integer already allows white space
			// around a number.
			switch (s.Trim())
			{
				case "bold":
				// "bolder" gives 700 whatever the parent weight is.
				case "bolder": return 700;
				case "lighter": return 100;
			}
			// There is no range check, so "950" gives 950 and "-5" gives -5; text that is not an
			// integer gives 400.
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int weight) ? weight : NormalWeight;
		}
	}
}
