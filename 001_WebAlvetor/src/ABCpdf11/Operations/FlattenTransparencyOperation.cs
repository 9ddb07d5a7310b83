using System;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Replace transparent overlaps with opaque results of transparent object interactions.
	/// </summary>
	[Category("Component")]
	[Description("Replace transparent overlaps with opaque results of transparent object interactions.")]
	public sealed class FlattenTransparencyOperation : Operation {
        #region Constructors

        /// <summary>
        /// Create an FlattenTransOperation object.
        /// </summary>  
		[Category("Settings")]
		[Description("FlattenTransOperation constructor.")]
		public FlattenTransparencyOperation() {
            // The default is 72 dpi, which is one device pixel per PDF point.
            _dotsPerInch = 72.0;
            _alpha = 1.0;
            _colorSpace = XRendering.ColorSpaceType.Rgb;
            _iccGray = am.bkj(1512972774);
            _iccRgb = am.bkj(1512972774);
            _iccCmyk = am.bkj(1512972774);
            _antiAliasText = true;
            _convertAnnotations = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether annotations are to be flattened.
        /// </summary>  
		[Category("Settings")]
		[Description("Gets or sets a value indicating whether annotations are to be flattened.")]
		public bool ConvertAnnotations {
            get { return _convertAnnotations; }
            set { _convertAnnotations = value; }
        }

        /// <summary>
        /// The rasterized resolution in dots per inch.
        /// </summary>  
		[Category("Settings")]
		[Description("The rasterized resolution in dots per inch.")]
		public double DotsPerInch {
            get { return _dotsPerInch; }
            set { _dotsPerInch = value; }
        }

        /// <summary>
        /// Whether to anti-alias rasterized text.
        /// </summary>  
		[Category("Settings")]
		[Description("Whether to anti-alias rasterized text.")]
		public bool AntiAliasText {
            get { return _antiAliasText; }
            set { _antiAliasText = value; }
        }

        /// <summary>
        /// Whether to anti-alias rasterized polygons.
        /// </summary>  
		[Category("Settings")]
		[Description("Whether to anti-alias rasterized polygons.")]
		public bool AntiAliasPoly {
            get { return _antiAliasPoly; }
            set { _antiAliasPoly = value; }
        }

        /// <summary>
        /// Compositing ColorSpace (Gray (Grey), RGB, CMYK)
        /// </summary>  
		[Category("Settings")]
		[Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
		public XRendering.ColorSpaceType ColorSpace {
            get { return _colorSpace; }
            set { _colorSpace = value; }
        }

        /// <summary>
        /// Log message with details on the previous Flattening operation
        /// </summary>  
		[Category("Settings")]
		[Description("Log message with details on the previous Flattening operation")]
		public string Log {
            get { return _log; }
        }

        /// <summary>
        /// The alpha of the backdrop, range 0..1 (default 1)
        /// </summary>  
		[Category("Settings")]
		[Description("The alpha of the backdrop, range 0..1 (default 1)")]
		public double Alpha {
            get { return _alpha; }
		    set {
				// Written as negated comparisons so that NaN is rejected along with values outside
				// 0..1.
				if (!(value >= 0.0) || !(value <= 1.0))
                    throw PDFException.Create(am.bkj(1512972785));
				_alpha = value;
			}
		}
        #endregion
        #region ICC Properties

        /// <summary>
        /// The path to the default Gray ICC color profile.
        /// </summary>
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
        public string IccGray {
            get { return _iccGray; }
            set { 
					_iccGray = value; 
			}
        }
        /// <summary>
        /// The path to the default RGB ICC color profile.
        /// </summary>
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public string IccRgb {
            get { return _iccRgb; }
            set { 
					_iccRgb = value; 
			}
        }
        /// <summary>
        /// The path to the default CMYK ICC color profile.
        /// </summary>
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk {
            get { return _iccCmyk; }
            set { 
					_iccCmyk = value; 
			}
        }
        #endregion
		#region DevelopmentCode

		/// <summary>
		/// Flatten the transparency in a document.
		/// </summary>  
		[Category("Operation")]
		[Description("Flatten the transparency in a document.")]
		public void Flatten(Doc doc) {
            // Flattens every page that descends from the catalog's page tree.
            Flatten(doc.ObjectSoup.Catalog.Pages);
		}

        /// <summary>
        /// Flattens a page.
        /// </summary>
		[Category("Operation")]
		[Description("Flattens a page.")]
		public void Flatten(Page page) {
			// Throws unless the licence is Pro, before any page is touched.
			AssertPro();

			if (page.mObjects == null) throw PDFException.Create(am.bkj(1512978040));
			string data = GetOpString();
            // The log is appended to and never cleared, so it builds up across calls on the same
            // instance.
            _log += page.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, data);
			// Keeps the page alive until the native call has returned.
			GC.KeepAlive(page);
		}

        /// <summary>
        /// Flattens the transparency in the pages referenced by a Pages IndirectObject.
        /// </summary>
		[Category("Operation")]
		[Description("Flattens the transparency in the pages referenced by a Pages IndirectObject.")]
		public void Flatten(Pages pages) {
			AssertPro();

            // first get descendant pages ..
			System.Collections.Generic.List<Page> l = pages.GetDescendantPageList();
			// An empty page tree is a no-op and does not throw.
			if (l.Count <= 0) return;

			// check availablility ..
			foreach (Page p in l) if (p.mObjects == null) throw PDFException.Create(am.bkj(1512978040));

			// flatten pages ..
			string data = GetOpString();
            foreach (Page p in l)
            {
                _log += p.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, data);
			    GC.KeepAlive(p);
			}
		}
        #region Private Methods

		private static void AssertPro() {
            if (NSettings.LicenseIsPro() == false)
                throw PDFException.Create(am.bkj(1512972731));
		}

        /// <summary>
        /// Fields are joined in a fixed order: dpi, the three ICC paths, colour space, alpha and
        /// the three flags. Numbers use the invariant culture so the decimal separator does not
        /// depend on the locale.
        /// </summary>
        private string GetOpString()
        {
            IFormatProvider cultureInfo = CultureInfo.InvariantCulture;
            string opString =
                _dotsPerInch.ToString(cultureInfo) + am.bkj(1512972593) +
                _iccGray + am.bkj(1512972593) +
                _iccRgb + am.bkj(1512972593) +
                _iccCmyk + am.bkj(1512972593) +
                _colorSpace.ToString() + am.bkj(1512972593) +
                _alpha.ToString(cultureInfo) + am.bkj(1512972593) +
                (_antiAliasText ? am.bkj(1512979699) : am.bkj(1512972553)) + am.bkj(1512972593) +
                (_antiAliasPoly ? am.bkj(1512979699) : am.bkj(1512972553)) + am.bkj(1512972593) +
                (_convertAnnotations ? am.bkj(1512979699) : am.bkj(1512972553));
            return opString;
        }
        #endregion
		#endregion
		#region Data

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] double _dotsPerInch;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] double _alpha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] XRendering.ColorSpaceType _colorSpace;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string _iccGray;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string _iccRgb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string _iccCmyk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string _log;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool _antiAliasText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool _antiAliasPoly;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool _convertAnnotations;
        #endregion
	}
}
