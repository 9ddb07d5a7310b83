using System;
using System.Globalization;
using WebAlvetor.ABCpdf12.Internal.SVG.Types;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Attributes {
	/// <summary>
	/// SVG Core Attribute: Length.
	/// </summary>
	internal sealed class LengthAttribute {

		private SvgUnitType mType;
		private double mValue;
		private SVGOptions mOptions;

		private LengthAttribute() {
		}

		/// <summary>
		/// Initializes a new instance of the LengthAttribute with the specified value.
		/// </summary>
		/// <param name="value">Height Attribute</param>
		public LengthAttribute(double value) {
			mValue = value;
			mType = SvgUnitType.Pixel;
		}

		/// <summary>
		/// Initializes a new instance of the LengthAttribute with the specified value.
		/// </summary>
		/// <param name="value">Height Attribute</param>
		public LengthAttribute(int value) {
			mValue = value;
			mType = SvgUnitType.Pixel;
		}

		/// <summary>
		/// Initializes a new instance of the LengthAttribute with the specified value.
		/// </summary>
		/// <param name="value">Height Attribute</param>
		public LengthAttribute(string value, SVGOptions options)
			: this(value, SvgUnitType.Pixel, options) {
		}

		/// <summary>
		/// Initializes a new instance of the LengthAttribute with the specified value.
		/// </summary>
		/// <param name="value">Height Attribute</param>
		public LengthAttribute(double value, SvgUnitType unitType, SVGOptions options) {
			mValue = value;
			mType = unitType;
			mOptions = options;
		}

		/// <summary>
		/// Initializes a new instance of the LengthAttribute with the specified value.
		/// </summary>
		/// <param name="value">Height Attribute</param>
		internal LengthAttribute(string value, SvgUnitType unitType, SVGOptions options) {
			mOptions = options;
			if (value != null) {
				string valuestr = value.Trim();
				// An empty or keyword value gives unit type 0, which IsEmpty treats as an empty
				// length.
				if (valuestr.Length == 0 || valuestr == ae.amy(-1438757574)) {
					mValue = 0.0;
					mType = 0;
					return;
				}

				int idx;
				int last = -1;

				int valueLength = valuestr.Length;

				// Tracks the last numeric character anywhere in the text, so everything after it
				// is taken as the unit suffix.
				for (idx = 0; idx < valueLength; ++idx) {
					char current = valuestr[idx];
					if (char.IsDigit(valuestr, idx) || current == '-' || current == '.' || current == '+') {
						last = idx;
					}
				}

				// Text with no digit, sign or point at all cannot hold a number.
				if (last < 0) {
					throw new ArgumentException(ae.amy(-1438730769) + value);
				}

				last++;
				if (last < valueLength) {
					string type = valuestr.Substring(last).Trim();
					// An unknown suffix maps to pixels rather than failing.
					mType = GetType(type.ToLowerInvariant());
					mValue = 0.0;
				}
				else {
					// A bare number takes the caller's default unit.
					mType = unitType;
				}


				// Digits after a unit letter move the split point, so such text fails to parse
				// here.
				if (!double.TryParse(valuestr.Substring(0, last), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out mValue)) {
					throw new FormatException(ae.amy(-1438730981) + value);
				}
			}
		}

		/// <summary>
		/// Parse a string.
		/// </summary>
		/// <param name="value">The string to parse.</param>
		/// <returns>A new LengthAttribute instance containing the parsed value.</returns>
		public static LengthAttribute Parse(string value, SVGOptions options) {
			return new LengthAttribute(value, options);
		}

		// Method to convert unit from string to UnitType
		private static SvgUnitType GetType(string val) {
			if (val == null || val.Length == 0) {
				return SvgUnitType.Pixel;
			}
			switch (ay.ComputeStringHash(val)) {

				case 1498310325 when val == ae.amy(-1438730956):
					return SvgUnitType.Pixel;
				case 1565420801 when val == ae.amy(-1438937627):
					return SvgUnitType.Point;
				case 1313756516 when val == ae.amy(-1438730947):
					return SvgUnitType.Pica;
				case 1094220446 when val == ae.amy(-1438730974):
					return SvgUnitType.Inch;
				case 1613635087 when val == ae.amy(-1438730965):
					return SvgUnitType.Mm;
				case 1680451373 when val == ae.amy(-1438949111):
					return SvgUnitType.Cm;
				case 537692064 when val == ae.amy(-1438730928):
					return SvgUnitType.Percentage;
				default:
					return SvgUnitType.Pixel;
			}

		}


		// Method to get the unit type
		private string GetUnitString(SvgUnitType type) {
			switch (type) {
				case SvgUnitType.Pixel:
					return ae.amy(-1438730956);
				case SvgUnitType.Point:
					return ae.amy(-1438937627);
				case SvgUnitType.Pica:
					return ae.amy(-1438730947);
				case SvgUnitType.Inch:
					return ae.amy(-1438730974);
				case SvgUnitType.Mm:
					return ae.amy(-1438730965);
				case SvgUnitType.Cm:
					return ae.amy(-1438949111);
				case SvgUnitType.Percentage:
					return ae.amy(-1438730928);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this is an empty length.
		/// </summary>
		/// <returns>True if it is empty else false.</returns>
		public bool IsEmpty {
			// Unit type 0 marks an empty length; Type reports it as pixels.
			get { return mType == 0; }
		}

		/// <summary>
		/// Gets the type of the length.
		/// </summary>
		/// <returns>The length type.</returns>
		public SvgUnitType Type {
			get {
				if (!IsEmpty) {
					return mType;
				} else {
					return SvgUnitType.Pixel;
				}
			}
		}

		/// <summary>
		/// Gets the value of the length.
		/// </summary>
		/// <returns>The length value.</returns>
		public double Value {
			get { return mValue; }
		}

		public static bool operator ==(LengthAttribute attr1, LengthAttribute attr2) {
			if ((object)attr1 != null && (object)attr2 != null && attr1.mType == attr2.mType && attr1.mValue == attr2.mValue) {
				return true;
			}
            if ((object)attr1 == null && (object)attr2 == null) {
                return true;
            }
            return false;
		}
		public static bool operator !=(LengthAttribute attr1, LengthAttribute attr2) {
			return !(attr1 == attr2);
		}

		public static implicit operator LengthAttribute(int value) {
			return new LengthAttribute(value);
		}

		public override bool Equals(Object obj) {
			LengthAttribute attr = obj as LengthAttribute;
			if (attr != null && mType == attr.mType && mValue == attr.mValue) {
				return true;
			}
			return false;
		}

		public override int GetHashCode() {
			// Shifting the type before combining keeps two lengths with equal values but different
			// units from sharing a hash code more often.
			return mType.GetHashCode() << 2 | mValue.GetHashCode();
		}

		/// <summary>
		/// Returns the string representation of the object.
		/// </summary>
		/// <returns>The string representation of the object.</returns>
		public override string ToString() {
			if (IsEmpty) {
				return string.Empty;
			} else {
				// Uses the invariant culture, so the decimal separator matches the form used for
				// parsing.
				return mValue.ToString(CultureInfo.InvariantCulture) + GetUnitString(mType);
			}
		}

		public double ToPixels() {
			switch (Type) {
				case SvgUnitType.Empty:
					return Value;
				case SvgUnitType.Pixel:
					return Value;

				case SvgUnitType.Inch:
					// Physical units scale by the options DPI; at 96 DPI, 1in is 96px, 2.54cm is
					// 96px and 72pt is 96px.
					return Value * mOptions.DefaultDpi;
				case SvgUnitType.Cm:
					// Lengths built from a number without options have a null options object, so
					// only pixel or empty types are usable there.
					return Value * mOptions.DefaultDpi / 2.54;
				case SvgUnitType.Mm:
					return Value * mOptions.DefaultDpi / 25.4;
				case SvgUnitType.Pica:
					// One pica is a sixth of an inch, so 6pc at 96 DPI gives 96px.
					return Value * mOptions.DefaultDpi / 6.0f;
				case SvgUnitType.Point:
					return Value * mOptions.DefaultDpi / 72.0f;
				default:
					// Percentages reach here and give 0; use the overload that takes a base.
					return 0.0f;
			}
		}

		public double ToPixels(double percentBase) {
			if (Type == SvgUnitType.Percentage) {
				// For example 50% of a 200px base gives 100px.
				return percentBase * Value / 100.0f;
			} else {
				return ToPixels();
			}
		}
	}
} // End of namespace 
