/*
 * Flattens transparency on pages by passing a settings line to a native method on each page's
 * indirect object. The public properties hold the settings. CollateData joins them into one line
 * with Constants.TokenSep, in a fixed order, writing numbers in invariant culture. Every Flatten
 * overload checks the license first. Flatten(Doc) forwards the catalog's pages to Flatten(Pages),
 * which validates all descendant pages before flattening any of them. The text each call returns
 * is appended to Log, and whatever ParseResult returns is stored in Similarity under that page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Deltas;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// Replaces transparent overlaps with opaque results of transparent object interactions.
    /// </summary>
	[Category("Component"), Description("Replace transparent overlaps with opaque results of transparent object interactions.")]
    public sealed class FlattenTransparencyOperation : Operation
    {
        #region privates
        /// <summary>
        /// Rasterizing resolution; it defaults to 72.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _dpi;
        /// <summary>
        /// Backdrop alpha, kept within 0..1 by the Alpha setter; it defaults to 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _alpha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRendering.ColorSpaceType _colorspace;
        /// <summary>
        /// ICC profile paths; each starts as Constants.Empty and is written into the settings line
        /// as it stands.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccGray, _iccRgb, _iccCmyk;
        /// <summary>
        /// Collects the text returned for each flattened page; it stays null until the first
        /// non-null result.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _logBuilder;
        /// <summary>
        /// The constructor sets _aatext and _annots to true; _aapoly is left false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _aapoly, _aatext, _annots;
        /// <summary>
        /// Sent as its integer value; CollateData accepts only 0, 1 or 2.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SimilarityAlgorithm _similarityMetric;
        /// <summary>
        /// Holds the ParseResult value for each page; flattening a page again overwrites its entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<Page, float[]> _similarityMaps = new Dictionary<Page, float[]>();
        #endregion

        #region constructor

        /// <summary>
        /// FlattenTransOperation constructor.
        /// </summary>
        [Category("Settings"), Description("FlattenTransOperation constructor.")]
        public FlattenTransparencyOperation()
        {
            _dpi = 72.0;
            _alpha = 1.0;
            _colorspace = XRendering.ColorSpaceType.Rgb;
            _iccGray = Constants.Empty;
            _iccRgb = Constants.Empty;
            _iccCmyk = Constants.Empty;
            _aatext = true;
            _annots = true;
        }

        #endregion

        #region public interface

        /// <summary>
        /// Gets or sets a value indicating whether annotations are to be flattened.
        /// </summary>
        [Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be flattened.")]
        public bool ConvertAnnotations
        {
            get { return _annots; }
            set { _annots = value; }
        }

        /// <summary>
        /// The rasterized resolution in dots per inch.
        /// </summary>
        [Category("Settings"), Description("The rasterized resolution in dots per inch.")]
        public double DotsPerInch
        {
            get { return _dpi; }
            set { _dpi = value; }
        }

        /// <summary>
        /// Whether to anti-alias rasterized text.
        /// </summary>
        [Category("Settings"), Description("Whether to anti-alias rasterized text.")]
        public bool AntiAliasText
        {
            get { return _aatext; }
            set { _aatext = value; }
        }

        /// <summary>
        /// Whether to anti-alias rasterized polygons.
        /// </summary>
        [Category("Settings"), Description("Whether to anti-alias rasterized polygons.")]
        public bool AntiAliasPoly
        {
            get { return _aapoly; }
            set { _aapoly = value; }
        }

        /// <summary>
        /// Compositing ColorSpace (Gray (Grey), RGB, CMYK)
        /// </summary>
        [Category("Settings"), Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
        public XRendering.ColorSpaceType ColorSpace
        {
            get { return _colorspace; }
            set { _colorspace = value; }
        }

        /// <summary>
        /// Log message with details on the previous Flattening operation
        /// </summary>
        [Category("Settings"), Description("Log message with details on the previous Flattening operation")]
        public string Log
        {
            get { return _logBuilder; }
        }

        /// <summary>
        /// The alpha of the backdrop, range 0..1 (default 1)
        /// </summary>
        [Category("Settings"), Description("The alpha of the backdrop, range 0..1 (default 1)")]
        public double Alpha
        {
            get { return _alpha; }
            set
            {
                // The negated comparisons also reject NaN, for which both comparisons are false,
                // along with values such as -0.1 or 1.5.
                if (!(value >= 0) || !(value <= 1))
                    throw ABCpdf14.PDFException.Create(Constants.Errors.XRendering_DPIScaleOutOfRange);

                _alpha = value;
            }
        }

        /// <summary>
        /// The path to the default Gray ICC color profile.
        /// </summary>
        [Category("Settings"), Description("The path to the default Gray ICC color profile.")]
        public string IccGray
        {
            get { return _iccGray; }
            set { _iccGray = value; }
        }

        /// <summary>
        /// The path to the default RGB ICC color profile.
        /// </summary>
        [Category("Settings"), Description("The path to the default RGB ICC color profile.")]
        public string IccRgb
        {
            get { return _iccRgb; }
            set { _iccRgb = value; }
        }

        /// <summary>
        /// The path to the default CMYK ICC color profile.
        /// </summary>
        [Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
        public string IccCmyk
        {
            get { return _iccCmyk; }
            set { _iccCmyk = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SimilarityAlgorithm SimilarityMetric
        {
            get { return _similarityMetric; }
            set { _similarityMetric = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Dictionary<Page, float[]> Similarity
        {
            get { return _similarityMaps; }
            set { _similarityMaps = value; }
        }
        
        #endregion

        #region public methods

        /// <summary>
        /// Flatten the transparency in a document.
        /// </summary>
        [Category("Operation"), Description("Flatten the transparency in a document.")]
        public void Flatten(Doc doc)
        {
            // Flattens every page under the catalog's page tree.
            Flatten(doc.ObjectSoup.Catalog.Pages);
        }

        /// <summary>
        /// Flattens a page.
        /// </summary>
        [Category("Operation"), Description("Flattens a page.")]
        public void Flatten(Page page)
        {
            DoChecks();

            // A page without loaded objects is rejected before any settings line is built.
            if (page.mObjects == null)
                throw ABCpdf14.PDFException.Create(Constants.Errors.XRendering_NoPageObj);

            string dataString = CollateData();
            // The native call receives the full settings line, and its text result goes to
            // ParseResult.
            string textData = page.mIndirectObject.InvokeMethod(ABCpdf14.Internal.XMethod.FlattenTransparency, 0, 0, dataString);
            Similarity[page] = ParseResult(textData);
            // Keeps page reachable until the native call on its indirect object has returned.
            GC.KeepAlive(page);
        }


        /// <summary>
        /// Flattens the transparency in the pages referenced by a Pages IndirectObject.
        /// </summary>
        [Category("Operation"), Description("Flattens the transparency in the pages referenced by a Pages IndirectObject.")]
        public void Flatten(Pages pages)
        {
            DoChecks();

            var pagesList = pages.GetDescendantPageList();
            // An empty page list returns after the license check but before CollateData, so an
            // out-of-range SimilarityMetric is not reported.
            if (pagesList.Count <= 0)
                return;

            // All pages are checked before any is flattened, so a single page without objects
            // stops the whole call with no page changed.
            foreach (Page page in pagesList)
            {
                if (page.mObjects == null)
                    throw ABCpdf14.PDFException.Create(Constants.Errors.XRendering_NoPageObj);
            }

            // Built once and reused for every page, so all pages see the same settings.
            string dataString = CollateData();

            foreach (Page page in pagesList)
            {
                string textData = page.mIndirectObject.InvokeMethod(ABCpdf14.Internal.XMethod.FlattenTransparency, 0, 0, dataString);
                Similarity[page] = ParseResult(textData);
                GC.KeepAlive(page);
            }
        }

        #endregion

        #region private methods

        private static void DoChecks()
        {
            if (!ABCpdf14.Internal.NSettings.LicenseIsPro())
                throw ABCpdf14.PDFException.Create(Constants.Errors.XRendering_WrongVersion);
        }

        private float[] ParseResult(string textData)
        {
            if (textData == null)
                return null;
            
            // The text is appended rather than replaced, so text from several pages or calls
            // builds up in Log.
            _logBuilder += textData;
            return null;
        }

        private string CollateData()
        {
            // Example: a metric whose integer value is 3 or -1 throws here; the default enum value
            // casts to 0.
            int metricNum = (int)SimilarityMetric;
            if (metricNum < 0 || metricNum > 2)
                throw new ArgumentOutOfRangeException(Constants.Errors.XFlattenTransparency_SimilarityMetricOutOfRange);

            IFormatProvider ifp = CultureInfo.InvariantCulture;
            // With default settings the line holds, in order: 72, the three ICC paths, Rgb, 1, the
            // True token, the False token, the True token and 0, followed by Constants.N.
            // Invariant culture keeps a dpi of 72.5 written with a period whatever the machine's
            // culture.
            return _dpi.ToString(ifp)
                + Constants.TokenSep + _iccGray
                + Constants.TokenSep + _iccRgb
                + Constants.TokenSep + _iccCmyk
                + Constants.TokenSep + _colorspace.ToString()
                + Constants.TokenSep + _alpha.ToString(ifp)
                + Constants.TokenSep + (_aatext ? Constants.True : Constants.False)
                + Constants.TokenSep + (_aapoly ? Constants.True : Constants.False)
                + Constants.TokenSep + (_annots ? Constants.True : Constants.False)
                + Constants.TokenSep + metricNum.ToString(ifp)
                + Constants.N;
        }

        #endregion
    }
}
