/*
 * Resolves an SVG paint or color string into one of three results: a referenced Gradient, a
 * referenced SolidColor, or a Components array of values in the range 0 to 1. The constructor runs
 * Parse, which may split off an embedded color function and hands the text to SetColor. SetColor
 * tries, in order, a url() reference with fallback text, the currentColor and inherit keywords,
 * hex notation, functional forms through FindValues, color spaces it rejects with
 * NotImplementedException, and finally a table of named colors. When nothing matches, Components
 * keeps its initial three zeros.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal.SVG.Elements;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes
{
    internal sealed class ColorAttribute
    {

        /// <summary>
        /// Starts as three zeros; FindValues can replace it with an array of one or four entries,
        /// which HexString rejects.
        /// </summary>
        private double[] COMPONENTS = new double[3];

        /// <summary>
        /// At most one of mGradient and mSolidColor is set, and only through a url() reference;
        /// when either is set, Components keeps its initial zeros.
        /// </summary>
        private Gradient mGradient = null;

        private SolidColor mSolidColor = null;

        private SVGElement parent;
        private InheritedAttributes attr;
        private String attributeName;

        /// <summary>
        /// SetColor refers to these entries by position when it rejects unsupported color spaces,
        /// so their order matters.
        /// </summary>
        private readonly string[] prefixes = { "oklch(", "oklab(", "hsla(", "srgb(", "rgba(", "color(display-p3", "color(rec2020", "color(rec2100" };

        /// <summary>
        /// All parsing happens in this constructor; afterwards only the Components setter changes
        /// the result.
        /// </summary>
        public ColorAttribute(SVGElement parent, InheritedAttributes inherited, string s, string attributeName)
        {
            this.parent = parent;
            this.attr = inherited;
            this.attributeName = attributeName;
            this.Parse(s);
        }

        public double[] Components
        {
            get { return COMPONENTS; }
            set { COMPONENTS = value; }
        }

        public Gradient Gradient
        {
            get { return mGradient; }

        }

        public bool IsGradient
        {
            get { return mGradient != null; }
        }

        public SolidColor SolidColor
        {
            get { return mSolidColor; }
        }

        public bool IsSolidColor
        {
            get { return mSolidColor != null; }
        }

        public string HexString
        {
            get
            {
                if (Components.Length != 3)
                {
                    // Each 0 to 1 component is scaled to 0 to 255 with Convert.ToInt32, which
                    // rounds halves to even, e.g. 0.5 gives 127.5 and then 128.
                    throw new InvalidOperationException(CSBAid.Get31092());
                }
                return String.Format(CSBAid.Get31093(), Convert.ToInt32(Components[0] * 255.0), Convert.ToInt32(Components[1] * 255.0), Convert.ToInt32(Components[2] * 255.0));
            }
        }

        /// <summary>
        /// Clamps into 0 to 1, e.g. 1.2 gives 1 and -0.3 gives 0.
        /// </summary>
        private double MakeValidColorValue(double a)
        {
            if (a > 1)
            {
                return 1;
            }
            else if (a < 0)
            {
                return 0;
            }

            return a;
        }

        /// <summary>
        /// Looks in the inherited attribute set when one was supplied, otherwise asks the parent
        /// element; this overload searches by the inheritable attribute kind.
        /// </summary>
        private string GetAttribute(string s, InheritableAttributes i)
        {
            if (attr != null)
            {
                String v;
                attr.RefindAttribute(s, i, out v);
                return v;
            }
            else
            {
                return parent.GetAttribute(s, i);
            }
        }

        /// <summary>
        /// Positional form of the lookup: k is the starting index and l is passed by ref to the
        /// inherited set or the parent.
        /// </summary>
        private string GetAttribute(string s, int k, ref int l)
        {
            if (attr != null)
            {
                return attr.FindAttribute(s, k, ref l);
            }
            else
            {
                return parent.GetAttribute(s, k, ref l);
            }
        }

        /// <summary>
        /// Only the first prefix in array order that occurs after position 0 is considered. The
        /// text from that prefix on is tried first; if that throws, the text before it is used
        /// instead. A prefix at position 0 is not split off, and the whole string goes to SetColor.
        /// </summary>
        private void Parse(string s)
        {
            s = s.Trim();

            foreach (string prefix in prefixes)
            {
                int i = s.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
                if (i > 0)
                {
                    try {
                        SetColor(s.Substring(i));
                    }
                    catch {
                        SetColor(s.Substring(0, i));
                    }
                    return;
                }
            }
            SetColor(s);
        }

        private void SetColor(string val)
        {
            // Trim it here.
            val = val.Trim();

            //    http://www.w3.org/TR/SVG/types.html#DataTypeColor /* spec */
            string hexVal = null;
            string fallback;
            double[] components = null;
            int i;
            SVGElement obj;
            int j;
            double r, g, b;


            // Try a gradient reference first ("url(xx) fallback")
            // Use it if it's a valid non-empty URL with a known reference.
            if (val.StartsWith("url(", StringComparison.Ordinal))
            {
                // The id is taken from index 5 up to the first ')', skipping "url(" and the
                // character after it, e.g. "url(#g1) red" gives i = 7 and the id "g1". A ')'
                // before index 5, as in "url()", leaves the color unset.
                i = val.IndexOf(')', StringComparison.Ordinal);

                if (i < 5) return;

                string refId = val.Substring(5, i - 5);
                // Without a parent the reference is not looked up, and only the fallback text
                // after ')' is used.
                if (parent != null)
                {
                    // An unknown id throws instead of using the fallback; a referenced element
                    // that is neither a Gradient nor a SolidColor falls through to the fallback
                    // text.
                    if (!parent.SVGDoc.ReferencedObjects.TryGetValue(refId, out obj))
                    {
                        throw PDFException.Create(CSBAid.Get31067() + val);
                    }
                    else if (obj is Gradient)
                    {
                        mGradient = obj as Gradient;
                        return;
                    }
                    else if (obj is SolidColor)
                    {
                        mSolidColor = obj as SolidColor;
                        return;
                    }
                }

                // Otherwise, see if there's a fallback string.
                val = val.Substring(i + 1); // Remove the portion up to the parentheses.
                val = val.Trim();
            }

            // "currentColor="
            // "inherit="
            if (parent != null)
            {
                // currentColor reads the color attribute and repeats the positional lookup while
                // the result is still "inherit". inherit reads this attribute's own name through
                // the positional lookup from index j - 1 = -1. A null result leaves the color
                // unset, and without a parent these keywords are not resolved here.
                if (val == "currentColor" || val == "inherit")
                {
                    fallback = null;
                    j = 0;
                    if (val == "currentColor")
                    {
                        fallback = GetAttribute(SVGConstants.ATTR_COLOR, InheritableAttributes.Color);
                        while (fallback == "inherit")
                        {
                            fallback = GetAttribute(SVGConstants.ATTR_COLOR, j - 1, ref j);
                        }
                    }
                    else if (val == "inherit")
                    {
                        fallback = GetAttribute(attributeName, j - 1, ref j);
                    }

                    if (fallback != null)
                        val = fallback;
                    else
                        return;
                }
            }

            // hexColor = #XXXYYY or rgb(XX,YY,ZZ) or rgb(XX%,YY%,ZZ%) or rgba(XX,YY,ZZ,A) or rgba(XX,YY,ZZ,A%).
            if (val.StartsWith("#", StringComparison.Ordinal))
            {
                hexVal = val.Remove(0, 1);  // Removed the '#' prefix.
                hexVal = hexVal.Trim(); // should not be needed.

                // Shorthand digits are divided by 15, so "F" gives 1.0 and "8" gives 8/15, about
                // 0.533, the same as the doubled digit 0x88/255.
                if (hexVal.Length == 3)
                {  // Shorthand notation for Hex Value ("#ABC" == "#AABBCC")
                    try
                    {
                        r = ToInt(hexVal, 0, 1) / 15.0;
                        g = ToInt(hexVal, 1, 1) / 15.0;
                        b = ToInt(hexVal, 2, 1) / 15.0;
                    }
                    catch
                    {
                        throw PDFException.Create(CSBAid.Get31062());
                    }
                }
                else if (hexVal.Length == 6)
                {
                    try
                    {
                        r = ToInt(hexVal, 0, 2) / 255.0;
                        g = ToInt(hexVal, 2, 2) / 255.0;
                        b = ToInt(hexVal, 4, 2) / 255.0;
                    }
                    catch
                    {
                        // Unlike the shorthand case, a six-digit value with bad digits leaves the
                        // color unset instead of throwing, and any other length, such as eight
                        // digits, is ignored.
                        return;
                    }
                }
                else
                {
                    return;
                }
                Components = new double[] { r, g, b };
                return;
            }

            // Try to set component values.
            if (FindValues(val, CSBAid.Get31088(), 3, 255, out components))
            { // rgb(ddd, ddd, ddd)
                // The first form expects three values and divides plain numbers by 255. A matching
                // prefix with malformed content throws from ContinueFindValues instead of moving
                // on to the next form.
                Components = components;
                return;
            }
            // The remaining forms divide plain numbers by 1, so the numbers are taken as fractions
            // already, and they expect one, three and four values; a fourth value is kept as the
            // last entry of Components.
            if (FindValues(val, CSBAid.Get31097(), 1, 1, out components))
            {
                Components = components;
                return;
            }
            if (FindValues(val, CSBAid.Get31099(), 3, 1, out components))
            {
                Components = components;
                return;
            }
            if (FindValues(val, CSBAid.Get31098(), 4, 1, out components))
            {
                Components = components;
                return;
            }

            // Color spaces that are not converted into RGB.
            if (val.StartsWith(prefixes[0], StringComparison.OrdinalIgnoreCase))
            {
                // These color spaces are recognized only so they can be rejected; the exception
                // reaches Parse, which falls back to the text before the function when the
                // function followed other text.
                throw new NotImplementedException(CSBAid.Get31073());
            }
            else if (val.StartsWith(prefixes[3], StringComparison.OrdinalIgnoreCase))
            {
                throw new NotImplementedException(CSBAid.Get31064());
            }
            else if (val.StartsWith(prefixes[1], StringComparison.OrdinalIgnoreCase))
            {
                throw new NotImplementedException(CSBAid.Get31071());
            }
            else if (val.StartsWith(prefixes[2], StringComparison.OrdinalIgnoreCase))
            {
                throw new NotImplementedException(CSBAid.Get31075());
            }
            else if (val.StartsWith(prefixes[7], StringComparison.OrdinalIgnoreCase))
            {
                throw new NotImplementedException(CSBAid.Get31078());
            }
            else if (val.StartsWith(prefixes[5], StringComparison.OrdinalIgnoreCase) || val.StartsWith(prefixes[6], StringComparison.OrdinalIgnoreCase))
            {
                throw new NotImplementedException(val);
            }

            // Named colors are matched case-insensitively against fixed resource strings, each
            // mapped to 0 to 255 channel values that SetColor(int, int, int) divides by 255; an
            // unknown name leaves Components unchanged.
            val = val.ToLowerInvariant();
            if (val == CSBAid.Get31050())
                SetColor(0, 255, 255);
            else if (val == CSBAid.Get31085())
                SetColor(0, 0, 0);
            else if (val == CSBAid.Get31086())
                SetColor(0, 0, 255);
            else if (val == CSBAid.Get31107())
                SetColor(255, 0, 255);
            else if (val == CSBAid.Get31068())
                SetColor(128, 128, 128);
            else if (val == CSBAid.Get31063())
                SetColor(0, 128, 0);
            else if (val == CSBAid.Get31060())
                SetColor(0, 255, 0);
            else if (val == CSBAid.Get31065())
                SetColor(128, 0, 0);
            else if (val == CSBAid.Get31090())
                SetColor(0, 0, 128);
            else if (val == CSBAid.Get31083())
                SetColor(128, 128, 0);
            else if (val == CSBAid.Get31082())
                SetColor(128, 0, 128);
            else if (val == CSBAid.Get31087())
                SetColor(255, 0, 0);
            else if (val == CSBAid.Get31061())
                SetColor(192, 192, 192);
            else if (val == CSBAid.Get31101())
                SetColor(0, 128, 128);
            else if (val == CSBAid.Get31048())
                SetColor(255, 255, 255);
            else if (val == CSBAid.Get31059())
                SetColor(255, 255, 0);
        }

        // Returns false if the value does not start with the prefix.
        private bool FindValues(string val, string prefix, int expComponents, double scale, out double[] components)
        {
            if (!val.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                components = null;
                return false;
            }
            return ContinueFindValues(val, prefix, expComponents, scale, out components);
        }
 
        private bool ContinueFindValues(string val, string prefix, int expComponents, double scale, out double[] components)
        {
            // Strips the prefix and requires a trailing ')', e.g. "f(1,2,3)" with the prefix "f("
            // leaves "1,2,3"; a missing ')' throws.
            string substr = val.Remove(0, prefix.Length);
            if (substr[substr.Length - 1] == ')')
            {
                substr = substr.Remove(substr.Length - 1, 1);
            }
            else
            {
                throw PDFException.Create(CSBAid.Get31062());
            }
            
            // Only commas separate values, so space-separated values form a single segment and
            // fail the count check.
            string[] segs = substr.Split(',');
            if (segs.Length != expComponents)
            {
                throw PDFException.Create(CSBAid.Get31076());
            }

            components = new double[expComponents];
            for (int i = 0; i < expComponents; ++i)
            {
                segs[i] = segs[i].Trim();
                // A '%' anywhere in a segment switches the divisor to 100, e.g. "50%" gives 0.5
                // while "128" with scale 255 gives about 0.502. Results are clamped to 0 to 1, and
                // double.Parse throws on text that is not a number.
                int k = segs[i].IndexOf('%');
                if (k != -1)
                {
                    segs[i] = segs[i].Remove(k, 1);
                    components[i] = MakeValidColorValue(double.Parse(segs[i], NumberFormatInfo.InvariantInfo) / 100.0);
                }
                else
                {
                    components[i] = MakeValidColorValue(double.Parse(segs[i], NumberFormatInfo.InvariantInfo) / scale);
                }
            }
            return true;
        }

        private static int ToInt(string hex, int startIndex, int length)
        {
            // Accepts hex digits in either case and throws FormatException on other characters,
            // which the hex branch of SetColor catches.
            return Int32.Parse(hex.Substring(startIndex, length),
                System.Globalization.NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo);
        }

        private void SetColor(int r, int g, int b)
        {
            Components = new double[] { r / 255.0, g / 255.0, b / 255.0 };
        }
    }
}
