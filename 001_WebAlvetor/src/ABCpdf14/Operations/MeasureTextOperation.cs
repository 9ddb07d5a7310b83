using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {
    /// <summary>
    /// Measure text within a given font.
    /// </summary>
    public sealed class MeasureTextOperation {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XUtils.MeasureTextParams measureParams;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool preserveSpace;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTextStyle.KerningType kerning;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CharUsageType charUsage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTextStyle.DirectionType direction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTextStyle.TextShaping shaping;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FontObject font;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int lineCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<double> lengths;

/// <summary>/// Initializes a new MeasureTextOperation.
        /// </summary>
        public MeasureTextOperation() {
            // Without a style, measureParams stays at its default value and the other settings
            // keep their type defaults, save kerning.
            kerning = XTextStyle.KerningType.Default;
        }

/// <summary>/// Initializes a new MeasureTextOperation.
        /// </summary>
        /// <param name="style">A <see cref="XTextStyle"/> object.</param>
        public MeasureTextOperation(XTextStyle style) {
            if (style == null) {
                // This overload needs a style; the next one accepts null and uses defaults.
                throw new ArgumentNullException(am.bkj(1512673739));
            }
            measureParams = new XUtils.MeasureTextParams(style.mStyle, style);
            preserveSpace = style.PreserveSpace;
            kerning = style.Kerning;
            charUsage = style.CharUsage;
            direction = style.Direction;
            shaping = style.Shaping;
        }

/// <summary>/// Initializes a new MeasureTextOperation.
        /// </summary>
        /// <param name="style">The initial XTextStyle.</param>
        /// <param name="fontSize">Change the font size.</param>
        /// <param name="charSpacing">Change the character spacing.</param>
        /// <param name="wordSpacing">Change the word spacing.</param>
        /// <param name="italic">Change the italic setting.</param>
        /// <param name="bold">Change the bold setting.</param>
        /// <param name="outline">Change the outline setting.</param>
        public MeasureTextOperation(XTextStyle style, double fontSize, double charSpacing, double wordSpacing, bool italic, bool bold, double outline) {
            measureParams = new XUtils.MeasureTextParams(fontSize, charSpacing, wordSpacing, italic, bold, outline);
            if (style == null) {
                preserveSpace = false;
                kerning = XTextStyle.KerningType.Default;
                charUsage = CharUsageType.Default;
                direction = XTextStyle.DirectionType.Default;
                shaping = XTextStyle.TextShaping.Default;
            } else {
                preserveSpace = style.PreserveSpace;
                kerning = style.Kerning;
                charUsage = style.CharUsage;
                direction = style.Direction;
                shaping = style.Shaping;
            }
        }

        /// <summary>
        /// Current font size.
        /// </summary>
        public double FontSize {
            get { return measureParams.FontSize; }
            set { measureParams.FontSize = value; }
        }

        /// <summary>
        /// Current character spacing.
        /// </summary>
        public double CharSpacing {
            get { return measureParams.CharSpacing; }
            set { measureParams.CharSpacing = value; }
        }

        /// <summary>
        /// Current word spacing.
        /// </summary>
        public double WordSpacing {
            get { return measureParams.WordSpacing; }
            set { measureParams.WordSpacing = value; }
        }

        /// <summary>
        /// Current italic setting.
        /// </summary>
        public bool Italic {
            get { return measureParams.Italic; }
            set { measureParams.Italic = value; }
        }

        /// <summary>
        /// Current bold setting.
        /// </summary>
        public bool Bold {
            get { return measureParams.Bold; }
            set { measureParams.Bold = value; }
        }

        /// <summary>
        /// Current outline setting.
        /// </summary>
        public double Outline {
            get { return measureParams.Outline; }
            set { measureParams.Outline = value; }
        }

        /// <summary>
        /// Current PreserveSpace setting.
        /// </summary>
        public bool PreserveSpace {
            get { return preserveSpace; }
            set { preserveSpace = value; }
        }

        /// <summary>
        /// Current Kerning.
        /// </summary>
        public XTextStyle.KerningType Kerning {
            get { return kerning; }
            set { kerning = value; }
        }

        /// <summary>
        /// Current CharUsage. This one is tricksy, since a document can contain fonts with the same name - but different character usages.  So make sure that it matches up with the font you are measuring, such that the wrong font for the font name isn't chosen.
        /// </summary>
        public CharUsageType CharUsage {
            get { return charUsage; }
            set { charUsage = value; }
        }

        /// <summary>
        /// Current Direction.
        /// </summary>
        public XTextStyle.DirectionType Direction {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// Current shaping type.
        /// </summary>
        public XTextStyle.TextShaping Shaping {
            get { return shaping; }
            set { shaping = value; }
        }

        /// <summary>
        /// Current FontObject.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FontObject Font {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Internal.
        /// </summary>
        public int LineCount {
            get { return lineCount; }
            set { lineCount = value; }
        }

        /// <summary>
        /// Internal.
        /// </summary>
        public IList<double> Lengths {
            get { return lengths; }
            set { lengths = value; }
        }

        /// <summary>
        /// Measure the width of text in points, taking into account margins and all applicable properties.
        /// </summary>
        /// <param name="text">The text you want to measure.</param>
        /// <returns>The width of the text in points.</returns>
        public double MeasureText(string text) {
            return MeasureText(text, false);
        }

        /// <summary>
        /// Measure the width of text in points, taking into account margins and all applicable properties.
        /// </summary>
        /// <param name="text">The text you want to measure.</param>
        /// <param name="html">If the string is to be measured as if it was HTML; otherwise plain text.</param>
        /// <returns>The width of the text in points.</returns>
        public double MeasureText(string text, bool html) {
            // LineCount is reset first so an empty string reports zero lines as well as zero
            // width.
            lineCount = 0;
            if (string.IsNullOrEmpty(text)) {
                return 0;
            }
            if (font == null) {
                throw new ArgumentNullException(am.bkj(1512967825));
            }
            // HTML measuring needs the font to belong to a document.
            if (html && font.Doc == null) {
                throw new ArgumentException(am.bkj(1512673734), am.bkj(1512967825));
            }
            var parameters = new NDoc.MeasureTextParams();
            parameters.Html = html;
            parameters.FontSize = measureParams.FontSize;
            parameters.CharSpacing = measureParams.CharSpacing;
            parameters.WordSpacing = measureParams.WordSpacing;
            parameters.Bold = measureParams.Bold;
            parameters.Italic = measureParams.Italic;
            parameters.Outline = measureParams.Outline;
            parameters.PreserveSpace = this.PreserveSpace;
            parameters.Kerning = (int)Kerning;
            parameters.CharUsage = (int)CharUsage;
            parameters.Direction = (int)Direction;
            parameters.Shaping = (int)Shaping;
            // Lengths, when set, is passed on to receive per-line values; the line count comes
            // back through count.
            double width = NDoc.MeasureText(font.mIndirectObject, text, ref parameters, am.bkj(1513031592), out int count, lengths);
            // Keeps the font reachable until the native call has used its object.
            GC.KeepAlive(font); // Just to be on the safe side.
            lineCount = count;
            return width;
        }

        /// <summary>
        /// Internal.
        /// </summary>
        internal static double MeasureTextInternal(Doc doc, string text, bool html, in XUtils.MeasureTextParams parms, XTextStyle style, int defaultSize1000ths) {
            if (string.IsNullOrEmpty(text)) {
                return 0;
            }
            // Uses the document's current font rather than a font set by the caller.
            var font = doc.ObjectSoup[doc.Font] as FontObject;
            if (font == null) {
                throw new ArgumentException(am.bkj(1512967859), am.bkj(1512967825));
            }
            if (html && font.Doc == null) {
                throw new ArgumentException(am.bkj(1512673734), am.bkj(1512967825));
            }
            var parameters = new NDoc.MeasureTextParams();
            parameters.Html = html;
            parameters.FontSize = parms.FontSize;
            parameters.CharSpacing = parms.CharSpacing;
            parameters.WordSpacing = parms.WordSpacing;
            parameters.Bold = parms.Bold;
            parameters.Italic = parms.Italic;
            parameters.Outline = parms.Outline;
            parameters.PreserveSpace = style.PreserveSpace;
            parameters.Kerning = (int)style.Kerning;
            parameters.CharUsage = (int)style.CharUsage;
            parameters.Direction = (int)style.Direction;
            parameters.Shaping = (int)style.Shaping;
            // Neither line count nor lengths are collected here.
            double width = NDoc.MeasureText(font.mIndirectObject, text, ref parameters, null, out int _, null);
            GC.KeepAlive(font); // Just to be on the safe side.
            return width;
        }
    }
}
