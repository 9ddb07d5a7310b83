/*
 * Formats numbers, matrices, rectangles and colours as compact invariant-culture strings and
 * parses doubles the same way, so the output never depends on the thread's culture. Doubles get a
 * precision chosen by their magnitude, and composite values are joined with commas.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System.ComponentModel;
    using System.Globalization;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.FlashEngine;

    internal static class TextUtils
    {
        /// <summary>
        /// The invariant culture makes '.' the decimal separator; malformed text throws just as
        /// double.Parse does.
        /// </summary>
        public static double ParseDouble(string s)
        {
            return double.Parse(s, NumberFormatInfo.InvariantInfo);
        }

        public static string MakeString(int i)
        {
            return i.ToString(NumberFormatInfo.InvariantInfo);
        }

        public static string MakeString(double d)
        {
            // Magnitudes of 100 or more keep exactly two decimals: 123.456 gives "123.46".
            if (d >= 100 || d <= -100)
                return d.ToString("F2", NumberFormatInfo.InvariantInfo);

            // Below 1 the leading zero is dropped and one to four decimals are kept, so 0.5 gives
            // ".5" and -0.25 gives "-.25"; from 1 up to 100, one to three decimals are kept, so
            // 3.14159 gives "3.142" and 2 gives "2.0".
            if (d < 1 && d > -1)
                return d.ToString(".0###", NumberFormatInfo.InvariantInfo);
            else
                return d.ToString("0.0##", NumberFormatInfo.InvariantInfo);
        }

        public static string MakeString(MatrixV m)
        {
            return MakeString(m.M00) + "," + MakeString(m.M01) + "," + MakeString(m.M10) + "," +
                MakeString(m.M11) + "," + MakeString(m.M20) + "," + MakeString(m.M21);
        }

        public static string MakeStringLtrb(RectV r)
        {
            // Writes left, top, right, bottom: X 10, Y 20, Width 30, Height 5 gives
            // "10.0,20.0,40.0,25.0".
            return MakeString(r.X) + "," + MakeString(r.Y) + "," + MakeString(r.X + r.Width) + "," + MakeString(r.Y + r.Height);
        }

        public static string MakeString(ColorV c)
        {
            switch (c.ColorSpace)
            {
                case BasicColorSpace.DeviceRgb:
                    return MakeString(c.ScR) + "," + MakeString(c.ScG) + "," + MakeString(c.ScB);

                case BasicColorSpace.DeviceGray:
                    return MakeString(c.ScK);

                // CMYK reuses ScR, ScG and ScB for the first three components and ScK for the
                // fourth; any other colour space throws.
                case BasicColorSpace.DeviceCmyk:
                    return MakeString(c.ScR) + "," + MakeString(c.ScG) + "," + MakeString(c.ScB) + "," + MakeString(c.ScK);
            }
            throw new InvalidEnumArgumentException();
        }

        public static string MakeString(BasicColorSpace c)
        {
            switch (c)
            {
                case BasicColorSpace.DeviceRgb: return "RGB";
                case BasicColorSpace.DeviceGray: return "Gray";
                case BasicColorSpace.DeviceCmyk: return "CMYK";
            }
            throw new InvalidEnumArgumentException();
        }

        public static string MakeStringHex(int i)
        {   // assumes 0 <= i < 256
            // Lowercase with at least two digits: 10 gives "0a", while 256 would give three
            // digits, "100".
            return i.ToString("x2", NumberFormatInfo.InvariantInfo);
        }

        public static string MakeStringHex(byte b)
        {
            return b.ToString("x2", NumberFormatInfo.InvariantInfo);
        }
    }
}
