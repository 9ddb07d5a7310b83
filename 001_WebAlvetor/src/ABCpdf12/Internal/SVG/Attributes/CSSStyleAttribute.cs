/*
 * Parses two kinds of SVG attribute text. CSSStyleAttribute splits an inline style string into a
 * dictionary of names and values. ColorAttribute turns a paint value either into red, green and
 * blue components from 0 to 1 or into a reference to a gradient or solid-color element of the
 * owning document. Its constructor stores the element, the inherited attributes and the default
 * property name before it calls SetValue, because SetValue's inheritance lookups read those
 * fields. SetValue tries a reference first, then the two inheritance markers, then the hex,
 * functional and named forms.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.SVG.Elements;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Attributes {
	
	/// <summary>
	/// CSSStyle
	/// </summary>
	internal class CSSStyleAttribute {

		protected Dictionary<string, string> mAttributes = new Dictionary<string, string>();

		/// <summary>
		/// CSSStyle default constructor
		/// </summary>
		public CSSStyleAttribute(string value) {
			// Each token is split on every colon, so only pairs with exactly one colon are kept;
			// the empty token after a trailing semicolon, or a value holding a second colon, is
			// dropped. Names and values are trimmed, and a repeated name keeps its last value.
			string[] tokens = value.Split(';');
			foreach (string token in tokens) {
				string[] keys = token.Trim().Split(':');
                if (keys.Length == 2) {
                    mAttributes[keys[0].Trim()] = keys[1].Trim();
                }
			}
		}

		/// <summary>
		/// The lookup is case-sensitive and returns null for a missing name.
		/// </summary>
		public string GetAttribute(string name) {
            mAttributes.TryGetValue(name, out string val);
            return val;
		}

		/// <summary>
		/// Get Attributes
		/// </summary>
		public Dictionary<string, string> Attributes {
			get { return mAttributes; }
		}

	}

	/// <summary>
	/// SVG Core Attribute: ColorAttribute
	/// </summary>
	internal sealed class ColorAttribute {

		// ColorAttribute Members
		private double mRed;
		private double mGreen;
		private double mBlue;
		/// <summary>
		/// At most one of mGradient and mSolidColor is set, and only by a resolved reference; when
		/// either is set, the red, green and blue fields keep their default zero.
		/// </summary>
		private Gradient mGradient;
		private SolidColor mSolidColor;
		private readonly SVGElement mElement;
		private readonly InheritedAttributes mInheritedAttributes;
		private readonly string mDefaultProperty;

		/// <summary>
		/// ColorAttribute Constructor
		/// </summary>
		/// <param name="element">Parent Element</param>
		/// <param name="value">Attribute value</param>
		public ColorAttribute(SVGElement element, InheritedAttributes inheritedAttributes, String value, string defaultProperty) {
			mElement = element;
			mInheritedAttributes = inheritedAttributes;
			mDefaultProperty = defaultProperty;
			SetValue(value);
		}

		/// <summary>
		/// Gradient color
		/// </summary>
		public Gradient Gradient {
			get { return mGradient; }
		}

		public bool IsGradient {
			get { return mGradient != null; }
		}

        /// <summary>
        /// Solid color
        /// </summary>
        public SolidColor SolidColor {
			get { return mSolidColor; }
		}

		public bool IsSolidColor {
			get { return mSolidColor != null; }
		}

		/// <summary>
		/// Red color component
		/// </summary>
		public double Red {
			get { return mRed; }
		}

		/// <summary>
		/// Green color component
		/// </summary>
		public double Green {
			get { return mGreen; }
		}

		/// <summary>
		/// Blue color component
		/// </summary>
		public double Blue {
			get { return mBlue; }
		}

		/// <summary>
		/// Color
		/// </summary>
		public System.Drawing.Color Color {
			// Each component is scaled by 255 and rounded by Convert.ToInt32, which rounds halves
			// to even: 0.5 gives 127.5, which becomes 128.
			get { return System.Drawing.Color.FromArgb(Convert.ToInt32(mRed * 255), Convert.ToInt32(mGreen * 255), Convert.ToInt32(mBlue * 255)); }
		}

		/// <summary>
		/// Color in hex string format
		/// </summary>
		public string HexString {
			get { return String.Format(ae.amy(-1438725466), Convert.ToInt32(mRed * 255), Convert.ToInt32(mGreen * 255), Convert.ToInt32(mBlue * 255)); }
		}

		/// <summary>
		/// Method to limit color values to 0-1
		/// </summary>
		/// <param name="clr"></param>
		/// <returns></returns>
		private double LimitColorValue(double clr) {
			// Keeps functional-form results in range: 300 gives 300/255 ≈ 1.18, which is clamped
			// to 1.0.
			if (clr > 1.0) {
				return 1.0;
			}
			if (clr < 0.0) {
				return 0.0;
			}
			return clr;
		}

		/// <summary>
		/// Both overloads search the inherited attributes when they were supplied and the element
		/// otherwise. The indexed form reports where the value was found, so the caller can resume
		/// the search from there.
		/// </summary>
		private string FindAttribute(string attrName, InheritableAttributes inheritable) {
			if (mInheritedAttributes == null) {
				return mElement.GetAttribute(attrName, inheritable);
			} else {
				mInheritedAttributes.RefindAttribute(attrName, inheritable, out string val);
				return val;
			}
		}
		private string FindAttribute(string attrName, int startChildIndex, ref int foundIndex) {
			if (mInheritedAttributes != null) {
				return mInheritedAttributes.FindAttribute(attrName, startChildIndex, ref foundIndex);
			} else {
				return mElement.GetAttribute(attrName, startChildIndex, ref foundIndex);
			}
		}

		/// <summary>
		/// Private method to set attribute value
		/// </summary>
		/// <param name="value">Attribute value</param>
		private void SetValue(string value) {
			value = value.Trim();
			if (value.StartsWith(ae.amy(-1438965662), StringComparison.Ordinal)) {
				int endBracket = value.IndexOf(ae.amy(-1438964842), StringComparison.Ordinal);
				// An end marker that is missing or lies before index 5 leaves no color at all: the
				// components stay zero and no element is referenced.
				if (endBracket < 5) {
					return;
				}

				string color = value.Substring(5, endBracket - 5);
				if (mElement != null) {
					// When there is an owning element, a key that is not among the document's
					// referenced objects throws.
					if (!mElement.SVGDoc.ReferencedObjects.TryGetValue(color, out SVGElement colorElem)) {
						throw PDFException.Create(ae.amy(-1438725412) + value);
					}

					// A referenced element that is neither kind, or the lack of an owning element,
					// falls through, and the text after the end marker is then parsed as a
					// fallback color.
					if (colorElem is Gradient) {
						mGradient = colorElem as Gradient;
						return;
					}
					if (colorElem is SolidColor) {
						mSolidColor = colorElem as SolidColor;
						return;
					}
				}

				value = value.Substring(endBracket + 1);
				value = value.Trim();

			}
			// for inherit value, find color from parent node
			if (mElement != null) {
				// The two marker values are resolved only when there is an owning element. The
				// first reads the color attribute, and while that yields the second marker it
				// searches again, starting one index before the last hit. The first retry starts
				// at -1 because the first lookup never sets foundIndex.
				if (value == ae.amy(-1438725610) || value == ae.amy(-1438725627)) {
					string colorStr = null;
					int foundIndex = 0;
					if (value == ae.amy(-1438725610)) {
						colorStr = FindAttribute(ae.amy(-1438725577), InheritableAttributes.Color);
						while (colorStr == ae.amy(-1438725627)) {
							colorStr = FindAttribute(ae.amy(-1438725577), foundIndex - 1, ref foundIndex);
						}
					} else if (value == ae.amy(-1438725627)) {
						// The second marker looks up the property name given to the constructor,
						// starting at index -1.
						colorStr = FindAttribute(mDefaultProperty, foundIndex - 1, ref foundIndex);
					}
                    // If nothing is found, the components stay zero and no further parsing
                    // happens.
                    if (colorStr != null) {
                        value = colorStr;
                    } else {
                        return;
                    }
                }
			}

			// hex color
			if (value.StartsWith(ae.amy(-1438673426), StringComparison.Ordinal)) {
				string hexvalue = value.Remove(0, 1);
				hexvalue = hexvalue.Trim();
				// Each digit is divided by 15, so f gives 1.0 and 8 gives about 0.533; a digit
				// that fails to parse is rethrown as a PDFException.
				if (hexvalue.Length == 3) {
					// hex value is of format #dde for example
					try {
						mRed = int.Parse(hexvalue[0].ToString(), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo) / 15.0;
						mGreen = int.Parse(hexvalue[1].ToString(), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo) / 15.0;
						mBlue = int.Parse(hexvalue[2].ToString(), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo) / 15.0;
					} catch {
						throw PDFException.Create(ae.amy(-1438725573));
					}
				} else if (hexvalue.Length == 6) {
					// hex value is of format #ffeedd for example
					try {
						// Each pair is divided by 255, so 80 gives 128/255 ≈ 0.502. A failed parse
						// is swallowed and keeps whichever components were set before it, for
						// example red alone when the green pair is invalid.
						mRed = int.Parse(new string(new[] { hexvalue[0], hexvalue[1] }), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo) / 255.0;
						mGreen = int.Parse(new string(new[] { hexvalue[2], hexvalue[3] }), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo) / 255.0;
						mBlue = int.Parse(new string(new[] { hexvalue[4], hexvalue[5] }), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo) / 255.0;
					} catch {
					}
				} else {
					// Lengths other than 3 and 6 leave all components at zero.
					return;
				}
				// rgb color
			} else if (value.StartsWith(ae.amy(-1438965321), StringComparison.Ordinal)) {
				// Four prefix characters are removed. The rest must end in a closing parenthesis
				// and hold exactly three comma-separated parts, or a PDFException is thrown.
				string rgbvalue = value.Remove(0, 4);
				if (rgbvalue[rgbvalue.Length - 1] == ')') {
					rgbvalue = rgbvalue.Remove(rgbvalue.Length - 1, 1);
				} else {
					throw PDFException.Create(ae.amy(-1438725573));
				}

				string[] rgbvaluearray = rgbvalue.Split(',');
                if (rgbvaluearray.Length != 3) {
                    throw PDFException.Create(ae.amy(-1438725573));
                }

                string val;
				double[] rgbdouble = new double[3];
				for (int i = 0; i < 3; ++i) {
					rgbvaluearray[i] = rgbvaluearray[i].Trim();

					// A part with a percent sign is read as a percentage, so 50% gives 0.5; any
					// other part is read on the 0-255 scale, so 128 gives about 0.502. Both kinds
					// are clamped, and an unparsable number throws from double.Parse.
					int percentIndex = rgbvaluearray[i].IndexOf('%');
					if (percentIndex != -1) {
						val = rgbvaluearray[i].Remove(percentIndex, 1);
						rgbdouble[i] = LimitColorValue(double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo) / 100.0f);
						continue;
					}

					rgbdouble[i] = LimitColorValue(double.Parse(rgbvaluearray[i], System.Globalization.NumberFormatInfo.InvariantInfo) / 255.0f);
				}

				mRed = rgbdouble[0];
				mGreen = rgbdouble[1];
				mBlue = rgbdouble[2];
			} else {
				// Predefined value
				value = value.ToLowerInvariant();
				// The name is lowercased first, so matching ignores case, and each case also
				// checks the exact string. The table holds components on the 0-255 scale, which
				// are divided by 255 afterwards, so 128 becomes about 0.502. An unlisted name
				// leaves all three components at zero.
				switch (ay.ComputeStringHash(value)) {

					case 18738364 when value == ae.amy(-1438730860):
						mRed = 0.0f;
						mGreen = 128.0f;
						mBlue = 0.0f;
						break;
					case 65090618 when value == ae.amy(-1438725534):
						mRed = 255.0f;
						mGreen = 0.0f;
						mBlue = 255.0f;
						break;
					case 96429129 when value == ae.amy(-1438730758):
						mRed = 255.0f;
						mGreen = 255.0f;
						mBlue = 0.0f;
						break;
					case 132336572 when value == ae.amy(-1438730856):
						mRed = 0.0f;
						mGreen = 255.0f;
						mBlue = 0.0f;
						break;
					case 1089765596 when value == ae.amy(-1438730788):
						mRed = 255.0f;
						mGreen = 0.0f;
						mBlue = 0.0f;
						break;
					case 1110921109 when value == ae.amy(-1438725564):
						mRed = 0.0f;
						mGreen = 255.0f;
						mBlue = 255.0f;
						break;
					case 1452231588 when value == ae.amy(-1438725557):
						mRed = 0.0f;
						mGreen = 0.0f;
						mBlue = 0.0f;
						break;
					case 1848823029 when value == ae.amy(-1438730865):
						mRed = 128.0f;
						mGreen = 0.0f;
						mBlue = 0.0f;
						break;
					case 2197550541 when value == ae.amy(-1438725505):
						mRed = 0.0f;
						mGreen = 0.0f;
						mBlue = 255.0f;
						break;
					case 2203898828 when value == ae.amy(-1438730841):
						mRed = 128.0f;
						mGreen = 128.0f;
						mBlue = 0.0f;
						break;
					case 2590900991 when value == ae.amy(-1438730837):
						mRed = 128.0f;
						mGreen = 0.0f;
						mBlue = 128.0f;
						break;
					case 2701128145 when value == ae.amy(-1438730832):
						mRed = 0.0f;
						mGreen = 0.0f;
						mBlue = 128.0f;
						break;
					case 2751299231 when value == ae.amy(-1438730761):
						mRed = 0.0f;
						mGreen = 128.0f;
						mBlue = 128.0f;
						break;
					case 3042244896 when value == ae.amy(-1438730814):
						mRed = 192.0f;
						mGreen = 192.0f;
						mBlue = 192.0f;
						break;
					case 3130700698 when value == ae.amy(-1438756604):
						mRed = 128.0f;
						mGreen = 128.0f;
						mBlue = 128.0f;
						break;
					case 3724674918 when value == ae.amy(-1438934017):
						mRed = 255.0f;
						mGreen = 255.0f;
						mBlue = 255.0f;
						break;
				}

				mRed /= 255.0f;
				mGreen /= 255.0f;
				mBlue /= 255.0f;
			}
		}



	}
} // End of namespace WebAlvetor.ABCpdf12.Internal.SVG.Attributes
