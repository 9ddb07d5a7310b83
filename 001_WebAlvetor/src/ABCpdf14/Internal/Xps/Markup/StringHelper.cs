/*
 * Converts between XPS attribute text and numbers, points, rectangles and lists, always using
 * invariant culture, and replaces characters that XML cannot hold. Doubles are written with up to
 * 15 significant digits, and lists are joined with single spaces.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Xml;

#region StringHelper

internal static class StringHelper {
    public static NumberFormatInfo FormatInfo => NumberFormatInfo.InvariantInfo;

    public static string MakeString(int i) {
        return i.ToString(FormatInfo);
    }

    public static string MakeString(double d) {
        // NaN and infinities are written as 0 instead of their invariant-culture text.
        if (double.IsNaN(d) || double.IsInfinity(d)) d = 0.0;

        return MakeString(d, FormatInfo);
    }

    public static string MakeString(double d, NumberFormatInfo formatInfo) {
        return d.ToString("G15", formatInfo);
    }

    /// <summary>
    /// Rounds to 15 significant digits by formatting and then reparsing: 0.1 + 0.2, stored as
    /// 0.30000000000000004, comes back as 0.3.
    /// </summary>
    public static double Round(double d) {
        var formatInfo = FormatInfo;
        double.TryParse(MakeString(d, formatInfo), NumberStyles.Float, formatInfo, out d);
        return d;
    }

    public static string MakeString(Point p) {
        return MakeString(p.X) + "," + MakeString(p.Y);
    }

    /// <summary>
    /// Each point becomes x,y, and the points are joined by spaces. The trailing space is trimmed,
    /// and an empty sequence yields an empty string.
    /// </summary>
    public static string MakeString(IEnumerable<Point> points) {
        var result = string.Empty;

        foreach (var point in points) result = result + MakeString(point) + " ";

        return result.Trim();
    }

    public static string MakeString(Rect rect) {
        return MakeString(rect.TopLeft) + "," + MakeString(rect.Width) + "," + MakeString(rect.Height);
    }

    public static string MakeString(bool b) {
        // Lowercased because bool.ToString gives True or False, while the markup uses true and
        // false.
        return b.ToString(FormatInfo).ToLowerInvariant();
    }

    public static string MakeString(IEnumerable<int> inList) {
        var result = string.Empty;

        foreach (var i in inList) result = result + MakeString(i) + " ";

        return result.Trim();
    }

    public static string MakeString(IEnumerable<double> inList) {
        var result = string.Empty;

        foreach (var value in inList) result = result + MakeString(value) + " ";

        return result.Trim();
    }

    public static Point MakePoint(string s) {
        var parts = s.Split(',');
        if (parts.Length != 2) throw new ArgumentException(Strings.MakePointInvalidArgument);

        var formatInfo = FormatInfo;
        return new Point(Convert.ToDouble(parts[0], formatInfo), Convert.ToDouble(parts[1], formatInfo));
    }

    public static List<Point> MakePoints(string s) {
        if (s == null || s.Length == 0) throw new ArgumentException(Strings.MakePointsInvalidArgument);

        var points = new List<Point>();

        // Splitting with an empty separator array splits on whitespace, so each space-separated
        // x,y token becomes one point.
        foreach (var pointText in s.Split(Array.Empty<char>())) points.Add(MakePoint(pointText));

        return points;
    }

    public static Rect MakeRect(string s) {
        if (s == null || s.Length == 0) throw new ArgumentException(Strings.MakeRectInvalidArgument);

        var parts = s.Split(',');
        if (parts.Length != 4) throw new ArgumentException(Strings.MakeRectInvalidArgument);

        var formatInfo = FormatInfo;
        return new Rect(Convert.ToDouble(parts[0], formatInfo), Convert.ToDouble(parts[1], formatInfo), Convert.ToDouble(parts[2], formatInfo), Convert.ToDouble(parts[3], formatInfo));
    }

    /// <summary>
    /// The text is copied only when the first bad character is found; otherwise the original string
    /// is returned. Each invalid character or lone surrogate becomes U+FFFD in place. A surrogate
    /// pair that XML rejects collapses to a single U+FFFD, and removedCount tracks how far the
    /// following characters must shift left.
    /// </summary>
    public static string ReplaceInvalidXmlChars(string text) {
        char[] chars = null;
        var removedCount = 0;
        var copyStart = 0;

        for (var index = 0; index < text.Length; ++index)
            if (!XmlConvert.IsXmlChar(text[index])) {
                var isSurrogatePair = char.IsSurrogatePair(text, index);

                if (!isSurrogatePair || !XmlConvert.IsXmlSurrogatePair(text[index + 1], text[index])) {
                    if (chars == null) chars = text.ToCharArray();

                    // Moves the block between the previous replacement and this one left by the
                    // count removed so far, so the output stays contiguous.
                    if (removedCount > 0 && index > copyStart) Array.Copy(chars, copyStart, chars, copyStart - removedCount, index - copyStart);

                    chars[index - removedCount] = '\uFFFD';
                    copyStart = index + 1;
                    if (isSurrogatePair) ++removedCount;
                } else {
                    // A valid surrogate pair is kept as is, and this skips its low half.
                    ++index;
                }
            }

        if (chars == null) return text;

        // Shifts the tail after the last replacement left, and the returned string is shorter than
        // the input by removedCount.
        if (removedCount > 0 && chars.Length > copyStart) Array.Copy(chars, copyStart, chars, copyStart - removedCount, chars.Length - copyStart);

        return new string(chars, 0, chars.Length - removedCount);
    }
}

#endregion
