using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.XUtils;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Operation to estimate the width of a given string while formatting.
    /// </summary>
    internal sealed class MeasureTextOperation : WebAlvetor.ABCpdf14.Internal.XUtils.IMeasureTextStyleParams {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MeasureTextParams _parms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _preserveSpace;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTextStyle.KerningType _kerning;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CharUsageType _charUsage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTextStyle.DirectionType _direction;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FontObject _fontObj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _lineCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<double> _lengths;


        /// <summary>
        /// MeasureTextOperation constructor.
        /// </summary>
        public MeasureTextOperation() {
            _kerning = XTextStyle.KerningType.Default;
        }
        /// <summary>
        /// MeasureTextOperation constructor with a XTextStyle.
        /// </summary>
        public MeasureTextOperation(XTextStyle style) {
            if (style == null) throw new ArgumentNullException("style");

            _parms = new MeasureTextParams(style.mStyle, style);
            _preserveSpace = style.PreserveSpace;
            _kerning = style.Kerning;
            _charUsage = style.CharUsage;
            _direction = style.Direction;
        }
        /// <summary>
        /// MeasureTextOperation constructor with a variety of parameters.
        /// </summary>
        public MeasureTextOperation(XTextStyle style, double fontSize, double charSpacing, double wordSpacing, bool italic, bool bold, double outline) {
            _parms = new MeasureTextParams(fontSize, charSpacing, wordSpacing, italic, bold, outline);
            if (style == null) {
                _preserveSpace = false;
                _kerning = XTextStyle.KerningType.Default;
                _charUsage = CharUsageType.Default;
                _direction = XTextStyle.DirectionType.Default;
            }
            else {
                _preserveSpace = style.PreserveSpace;
                _kerning = style.Kerning;
                _charUsage = style.CharUsage;
                _direction = style.Direction;
            }
        }

        /// <summary>
        /// Font size in Doc units.
        /// </summary>
        public double FontSize {
            get { return _parms.FontSize; }
            set { _parms.FontSize = value; }
        }
        /// <summary>
        /// Character spacing to apply in text space units.
        /// </summary>
        public double CharSpacing {
            get { return _parms.CharSpacing; }
            set { _parms.CharSpacing = value; }
        }
        /// <summary>
        /// Word spacing to apply in text space units.
        /// </summary>
        public double WordSpacing {
            get { return _parms.WordSpacing; }
            set { _parms.WordSpacing = value; }
        }
        /// <summary>
        /// Simulate italics using synthesized oblique.
        /// </summary>
        public bool Italic {
            get { return _parms.Italic; }
            set { _parms.Italic = value; }
        }
        /// <summary>
        /// Simulate bold using stroking.
        /// </summary>
        public bool Bold {
            get { return _parms.Bold; }
            set { _parms.Bold = value; }
        }
        /// <summary>
        /// Simulate outline using stroking. Value is the scaling factor against the font size.
        /// </summary>
        public double Outline {
            get { return _parms.Outline; }
            set { _parms.Outline = value; }
        }

        /// <summary>
        /// Respect spaces at the ends of lines when measuring text.
        /// </summary>
        public bool PreserveSpace {
            get { return _preserveSpace; }
            set { _preserveSpace = value; }
        }

        /// <summary>
        /// Kerning applied to text.
        /// </summary>
        public XTextStyle.KerningType Kerning {
            get { return _kerning; }
            set { _kerning = value; }
        }

        /// <summary>
        /// Character usage used by text.
        /// </summary>
        public CharUsageType CharUsage {
            get { return _charUsage; }
            set { _charUsage = value; }
        }

        /// <summary>
        /// Text direction used by text.
        /// </summary>
        public XTextStyle.DirectionType Direction {
            get { return _direction; }
            set { _direction = value; }
        }

        WebAlvetor.ABCpdf14.XTextStyle.KerningType IMeasureTextStyleParams.Kerning => (WebAlvetor.ABCpdf14.XTextStyle.KerningType)_kerning;

        WebAlvetor.ABCpdf14.CharUsageType IMeasureTextStyleParams.CharUsage => (WebAlvetor.ABCpdf14.CharUsageType)_charUsage;

        WebAlvetor.ABCpdf14.XTextStyle.DirectionType IMeasureTextStyleParams.Direction => (WebAlvetor.ABCpdf14.XTextStyle.DirectionType)_direction;

        /// <summary>
        /// FontObject to use when measuring text width.
        /// </summary>
        public FontObject Font {
            get { return _fontObj; }
            set { _fontObj = value; }
        }
        /// <summary>
        /// The number of lines measured by the last call to MeasureText.
        /// </summary>
        public int LineCount {
            get { return _lineCount; }
            set { _lineCount = value; }
        }
        /// <summary>
        /// The cumulative lengths of the input separated by indices.
        /// </summary>
        public IList<double> Lengths {
            get { return _lengths; }
            set { _lengths = value; }
        }

        /// <summary>
        /// Estimate the width of a given string while formatting, returning 0.0d if string is null or empty.
        /// Throws an exception when Font is not supplied.
        /// </summary>
        public double MeasureText(string text) {
            // LineCount is reset before the empty check, so an empty input reports 0 lines.
            _lineCount = 0;
            
            if (string.IsNullOrEmpty(text)) {
                return 0.0d;
            }

            // Font is checked only after the empty-text early return, so null or empty text never
            // throws.
            if (_fontObj == null) throw new ArgumentNullException(ABCpdf13Operations.String1682632438);

            MetricsSource source = new MetricsSource() { _font = _fontObj };
            int linesMeasured;
            // Passing -1 and this as the style params means the size and style come from this
            // object. Lengths is filled only if the caller set it.
            double res = XUtils.MeasureText<MetricsSource, WRune, WTuple<WRune, WRune>>(_fontObj.mIndirectObject, ref source, text, _parms, this, -1, null, out linesMeasured, _lengths);
            // Keeps the FontObject alive until the call that uses its internal object has
            // returned.
            GC.KeepAlive(_fontObj);
            _lineCount = linesMeasured;
            return res;
        }

        /// <summary>
        /// This measures with the Doc's current font. The default size is given in thousandths of a
        /// unit.
        /// </summary>
        internal static double MeasureTextInternal(Doc doc, string text, in MeasureTextParams parms, int defaultSize1000ths) {
            if (string.IsNullOrEmpty(text)) {
                return 0.0d;
            }

            WebAlvetor.ABCpdf13.Objects.FontObject fo = doc.ObjectSoup[doc.Font] as WebAlvetor.ABCpdf13.Objects.FontObject;
            if (fo == null) throw new ArgumentException(ABCpdf13Operations.String1682632401, ABCpdf13Operations.String1682632438); // "The set Font does not exist", "Font"

            MetricsSource source = new MetricsSource() { _font = fo };
            int linesMeasured;
            double res = XUtils.MeasureText<MetricsSource, WRune, WTuple<WRune, WRune>>(fo.mIndirectObject, ref source, text, parms, null, defaultSize1000ths, null, out linesMeasured, null);
            GC.KeepAlive(fo);
            return res;
        }

        private struct MetricsSource : IFontMetricsSource<WRune, WTuple<WRune, WRune>> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FontObject _font;
            IRuneConvert<WRune> IFontMetricsSource<WRune, WTuple<WRune, WRune>>.RuneConvert => _font.mMetrics;
            IDictionary<WRune, int> IFontMetricsSource<WRune, WTuple<WRune, WRune>>.Widths {
                // Metrics and kernings are loaded lazily, on first access.
                get { _font.LoadMetrics(); return _font.mMetrics.mWidths; }
            }
            IDictionary<WTuple<WRune, WRune>, int> IFontMetricsSource<WRune, WTuple<WRune, WRune>>.Kernings {
                get { _font.LoadKernings(); return _font.mMetrics.mKernings; }
            }
            int IFontMetricsSource<WRune, WTuple<WRune, WRune>>.DefaultWidth => _font.DefaultWidth;
            WTuple<WRune, WRune> IFontMetricsSource<WRune, WTuple<WRune, WRune>>.ToRunePair(WRune wx, WRune wy) => new WTuple<WRune, WRune>(wx, wy);
        }

    }
}
