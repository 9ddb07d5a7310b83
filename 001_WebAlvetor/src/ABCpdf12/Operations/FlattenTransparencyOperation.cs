using System;
using System.ComponentModel;
using System.Globalization;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations {
	/// <summary>
	/// Class for flattening transparencies.
	/// </summary>
	[Category("Component"), Description("Replace transparent overlaps with opaque results of transparent object interactions.")]
	public sealed class FlattenTransparencyOperation : Operation {
		/// <summary>
		/// These backing fields are hidden from the debugger; the public properties show the same
		/// values.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double _dotsPerInch;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double _alpha;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRendering.ColorSpaceType _colorSpace;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _iccgray;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _iccrgb;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _icccmyk;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _log;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _antiAliasText;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _antiAliasPoly;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _convertAnnotations;

		/// <summary>
		/// Flatten constructor.
		/// </summary>
		[Category("Settings"), Description("FlattenTransOperation constructor.")]
		public FlattenTransparencyOperation() {
			// Defaults are 72 dpi, an opaque backdrop (alpha 1), RGB compositing, anti-aliased
			// text and converted annotations. Polygon anti-aliasing stays false by default. All
			// three profile paths share one default value.
			_dotsPerInch = 72.0;
			_alpha = 1;
			_colorSpace = XRendering.ColorSpaceType.Rgb;
			_iccgray = am.bkj(1512972774);
			_iccrgb = am.bkj(1512972774);
			_icccmyk = am.bkj(1512972774);
			_antiAliasText = true;
			_convertAnnotations = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotations are to be flattened.
		/// </summary>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be flattened.")]
		public bool ConvertAnnotations {
			get { return _convertAnnotations; }
			set { _convertAnnotations = value; }
		}

		/// <summary>
		/// Gets or sets the resolution in dots per inch for rasterized output.
		/// </summary>
		[Category("Settings"), Description("The rasterized resolution in dots per inch.")]
		public double DotsPerInch {
			get { return _dotsPerInch; }
			set { _dotsPerInch = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is to be anti-aliased when rasterized.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias rasterized text.")]
		public bool AntiAliasText {
			get { return _antiAliasText; }
			set { _antiAliasText = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether vector graphics are to be anti-aliased when rasterized.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias rasterized polygons.")]
		public bool AntiAliasPoly {
			get { return _antiAliasPoly; }
			set { _antiAliasPoly = value; }
		}

		/// <summary>
		/// Gets or sets the color space used for compositing.
		/// </summary>
		[Category("Settings"), Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
		public XRendering.ColorSpaceType ColorSpace {
			get { return _colorSpace; }
			set { _colorSpace = value; }
		}

		/// <summary>
		/// Gets the log messages associated with the FlattenTransparency operation.
		/// </summary>
		[Category("Settings"), Description("Log message with details on the previous Flattening operation")]
		public string Log {
			// Each Flatten call appends to this, and nothing resets it. Reusing one instance
			// therefore accumulates output from every earlier call.
			get { return _log; }
		}

		/// <summary>
		/// Gets or sets the alpha assumed for the backdrop.
		/// </summary>
		[Category("Settings"), Description("The alpha of the backdrop, range 0..1 (default 1)")]
		public double Alpha {
			get { return _alpha; }
			set {
				// Written in negated form so that NaN is rejected as well as values outside 0..1,
				// since NaN fails both comparisons.
				if (!(value >= 0) || !(value <= 1)) {
					throw PDFException.Create(am.bkj(1512972785));
				}
				_alpha = value;
			}
		}

		/// <summary>
		/// Gets or sets the filename of ICC profile used gray.
		/// </summary>
		[Category("Settings"), Description("The path to the default Gray ICC color profile.")]
		public string IccGray {
			get { return _iccgray; }
			set { _iccgray = value; }
		}

		/// <summary>
		/// Gets or sets the filename of ICC profile used for rgb.
		/// </summary>
		[Category("Settings"), Description("The path to the default RGB ICC color profile.")]
		public string IccRgb {
			get { return _iccrgb; }
			set { _iccrgb = value; }
		}

		/// <summary>
		/// Gets or sets the filename of ICC profile used for cmyk.
		/// </summary>
		[Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk {
			get { return _icccmyk; }
			set { _icccmyk = value; }
		}

		/// <summary>
		/// Reduces the opacity of objects so the final document contains no PDF transparencies.
		/// </summary>
		/// <param name="doc">The object holding the PDF graphical objects.</param>
		[Category("Operation"), Description("Flatten the transparency in a document.")]
		public void Flatten(Doc doc) {
			// Flattens every page reachable from the catalog's page tree.
			Flatten(doc.ObjectSoup.Catalog.Pages);
		}

		/// <summary>
		/// Reduces the opacity of page objects so the final page contains no PDF transparencies.
		/// </summary>
		/// <param name="page">The page object holding PDF graphical objects.</param>
		[Category("Operation"), Description("Flattens a page.")]
		public void Flatten(Page page) {
			// The license check comes first, so an unlicensed call fails before any page is
			// touched.
			CheckPro();
			if (page.mObjects == null) {
				throw PDFException.Create(am.bkj(1512978040));
			}
			string args = GetFlattenArgs();
			// Keeps the page reachable until the native call has returned, so it is not collected
			// while that call runs.
			_log += page.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, args);
			GC.KeepAlive(page);
		}

		/// <summary>
		/// Reduces the opacity of page objects so the final pages contain no PDF transparencies.
		/// </summary>
		/// <param name="pages">The pages objects containing the page objects.</param>
		[Category("Operation"), Description("Flattens the transparency in the pages referenced by a Pages IndirectObject.")]
		public void Flatten(Pages pages) {
			CheckPro();
			// Every page is validated before any is flattened. A bad page therefore throws while
			// the document is still unmodified. An empty tree returns without error.
			System.Collections.Generic.List<Page> descendants = pages.GetDescendantPageList();
			if (descendants.Count <= 0) {
				// Nothing to do.
				return;
			}
			foreach (Page p in descendants) {
				if (p.mObjects == null) {
					throw PDFException.Create(am.bkj(1512978040));
				}
			}

			// The argument string is built once and shared by all pages, so every page gets the
			// same settings.
			string args = GetFlattenArgs();
			foreach (Page p in descendants) {
				_log += p.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, args);
				GC.KeepAlive(p);
			}
		}

		private static void CheckPro() {
			if (!NSettings.LicenseIsPro()) {
				throw PDFException.Create(am.bkj(1512972731));
			}
		}

		/// <summary>
		/// Builds a delimited string whose field order is fixed: dpi, gray, rgb and cmyk profiles,
		/// colour space, alpha, then the three flags. The receiver reads the fields by position.
		/// Numbers use the invariant culture, so 150.5 is written as "150.5" even under a culture
		/// that uses a comma separator.
		/// </summary>
		private string GetFlattenArgs() {
			string res = DotsPerInch.ToString(CultureInfo.InvariantCulture) + am.bkj(1512972593) +
				IccGray + am.bkj(1512972593) + IccRgb + am.bkj(1512972593) + IccCmyk + am.bkj(1512972593) +
				ColorSpace.ToString() + am.bkj(1512972593) + Alpha.ToString(CultureInfo.InvariantCulture) + am.bkj(1512972593) +
				(_antiAliasText ? am.bkj(1512979699) : am.bkj(1512972553)) + am.bkj(1512972593) +
				(_antiAliasPoly ? am.bkj(1512979699) : am.bkj(1512972553)) + am.bkj(1512972593) +
				(ConvertAnnotations ? am.bkj(1512979699) : am.bkj(1512972553));
			return res;
		}
	}
}
