/*
 * Holds an SVG length as a number and a unit, and converts it to pixels through the options'
 * DefaultDpi or, for percentages, a reference length. The string constructor finds the last
 * character that looks numeric, parses everything up to it as the number and maps the rest to a
 * unit through GetType. GetType turns unknown units into Pixel, and text with no suffix gets the
 * default unit passed in. A unit value of 0 marks an empty length: IsEmpty reports it, Type shows
 * it as Pixel and ToString prints an empty string. Equality compares both the unit and the value.
 */
using WebAlvetor.FlashEngine;

using System;
using System.Globalization;


namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes
{
    internal sealed class LengthAttribute
    {
        private SvgUnitType mUnits;
        private double mValue;
        /// <summary>
        /// Only the constructors that take options set this; ToPixels reads DefaultDpi from it for
        /// absolute units.
        /// </summary>
        private SVGOptions SVGOptions;

        private LengthAttribute() { }

        public LengthAttribute(double value)
        {
            mValue = value;
            mUnits = SvgUnitType.Pixel;
        }

        public LengthAttribute(int value)
        {
            mValue = value;
            mUnits = SvgUnitType.Pixel;
        }

        public LengthAttribute(string value, SVGOptions opts) : this( value, SvgUnitType.Pixel, opts) { }

        public LengthAttribute(double value, SvgUnitType type, SVGOptions opts)
        {
            mValue = value;
            mUnits = type;
            SVGOptions = opts;
        }

        internal LengthAttribute(String value, SvgUnitType defaultType, SVGOptions opts)
        {
            SVGOptions = opts;
            if (value != null)
            {
                String trimmedValue = value.Trim();
                int valueLength = trimmedValue.Length;

                // Empty text, or text equal to one fixed resource string, gives an empty length
                // with value 0 and unit 0.
                if ( valueLength == 0 || trimmedValue == CSBAid.Get31047() )
                {
                    mValue = 0;
                    mUnits = 0;
                    return;
                }
                
                int lastDigitIndex = -1;
                int i;

                // The scan covers the whole string, so lastDigitIndex ends on the last digit, sign
                // or dot, e.g. "12.5mm" gives 3, the number "12.5" and the unit "mm".
                for ( i = 0; i < valueLength; ++i )
                {
                    char ch = trimmedValue[i];
                    if (Char.IsDigit(trimmedValue, i) || ch == '-' || ch == '.' || ch == '+')
                    {
                        lastDigitIndex = i;
                    }
                }
                
                // Text with no numeric character at all throws ArgumentException.
                if ( lastDigitIndex < 0)
                {
                    throw new ArgumentException(CSBAid.Get31070() + value);
                }

                lastDigitIndex += 1;

                if (lastDigitIndex < valueLength)
                {
                    String units = trimmedValue.Substring(lastDigitIndex).Trim();
                    mUnits = GetType(units.ToLowerInvariant());
                    mValue = 0;
                }
                else
                {
                    mUnits = defaultType;
                }

                // Parsed with invariant number info, so a dot is always the decimal separator; a
                // failed parse throws FormatException quoting the original text.
                if (!double.TryParse(trimmedValue.Substring(0, lastDigitIndex), NumberStyles.Float,
                     NumberFormatInfo.InvariantInfo, out mValue))
                {

                    throw new FormatException(CSBAid.Get31074() + value);
                }
            }
        }

        public static LengthAttribute Parse(string s, SVGOptions opts)
        {
            return new LengthAttribute(s, opts);
        }

       /// <summary>
       /// The caller lowercases the unit before the comparison; null, empty and unrecognized units
       /// all become Pixel.
       /// </summary>
       private static SvgUnitType GetType(String type)
        {
            if (type == null || type.Length == 0)
            {
                return SvgUnitType.Pixel;
            }

            if (type == CSBAid.Get31044())
                return SvgUnitType.Pixel;
            if (type == CSBAid.Get31102())
                return SvgUnitType.Point;
            if (type == CSBAid.Get31057())
                return SvgUnitType.Pica;
            if (type == CSBAid.Get31066())
                return SvgUnitType.Inch;
            if (type == CSBAid.Get31084())
                return SvgUnitType.Mm;
            if (type == CSBAid.Get31103())
                return SvgUnitType.Cm;
            if (type == CSBAid.Get31029())
                return SvgUnitType.Percentage;

            return SvgUnitType.Pixel;
        }

        /// <summary>
        /// Reverse of GetType, used by ToString; units outside the table, including the empty one,
        /// get no suffix.
        /// </summary>
        private string GetSuffix(SvgUnitType type)
        {
            switch (type)
            {
                case SvgUnitType.Pixel: return CSBAid.Get31044();
                case SvgUnitType.Point: return CSBAid.Get31102();
                case SvgUnitType.Pica: return CSBAid.Get31057();
                case SvgUnitType.Inch: return CSBAid.Get31066();
                case SvgUnitType.Mm: return CSBAid.Get31084();
                case SvgUnitType.Cm: return CSBAid.Get31103();
                case SvgUnitType.Percentage: return CSBAid.Get31029();
                default: return String.Empty;
            }
        }

        public bool IsEmpty
        {
            get { return mUnits == 0; }
        }

        public SvgUnitType Type
        {
            // An empty length reports Pixel, so ToPixels returns its Value of 0.
            get { return IsEmpty ? SvgUnitType.Pixel : mUnits; }
        }

        public double Value
        {
            get { return mValue; }
        }

        public static bool operator ==(LengthAttribute left, LengthAttribute right)
        {
            // The casts to Object keep the null checks from recursing into this operator.
            if ((Object)left == null)
            {
                return (Object)right == null;
            }

            return (Object)right != null ? left.mUnits == right.mUnits && left.mValue == right.mValue : false;
        }

        public static bool operator !=(LengthAttribute left, LengthAttribute right)
        {
            return !(left == right);
        }

        public static implicit operator LengthAttribute(int n)
        {
            return (new LengthAttribute(n));
        }

        public override bool Equals(Object obj)
        {
            LengthAttribute attr = obj as LengthAttribute;
            return (attr != null) && ( mUnits == attr.mUnits) && ( mValue == attr.mValue);
        }

        public override int GetHashCode()
        {
            // Equal lengths share unit and value, so they always hash alike; the unit's hash is
            // shifted left by two and ORed with the value's hash.
            return mUnits.GetHashCode() << 2 | mValue.GetHashCode();
        }

        public override string ToString()
        {
            if (IsEmpty) return String.Empty;

            // Uses the invariant culture to format the number, so the decimal separator matches
            // the parsed text.
            return mValue.ToString(CultureInfo.InvariantCulture) + GetSuffix(mUnits);
        }

        /// <summary>
        /// Absolute units convert through DefaultDpi per inch, e.g. at 96 dpi 12pt is 12 * 96 / 72
        /// = 16 px and 2.54cm is 96 px; Percentage falls to the default branch and gives 0 here.
        /// </summary>
        public double ToPixels()
        {
            switch (Type)
            {
                case SvgUnitType.Empty:
                    return Value;
                case SvgUnitType.Pixel:
                    return Value;
                case SvgUnitType.Inch:
                    return Value * SVGOptions.DefaultDpi;
                case SvgUnitType.Cm:
                    return Value * SVGOptions.DefaultDpi / 2.54;
                case SvgUnitType.Mm:
                    return Value * SVGOptions.DefaultDpi / 25.4;
                case SvgUnitType.Pica:
                    return Value * SVGOptions.DefaultDpi / 6.0;
                case SvgUnitType.Point:
                    return Value * SVGOptions.DefaultDpi / 72.0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Percentages resolve against the given length, e.g. 50% of 400 is 200; every other unit
        /// ignores the argument.
        /// </summary>
        public double ToPixels(double length)
        {
            if (Type == SvgUnitType.Percentage)
            {
                return (length * Value / 100.0);
            }
            return ToPixels();
        }
    }
}
