using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf14.Internal;
#if !MACCATALYST
using System.Windows;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
#endif
using System.Windows.Xps.Packaging;
#if WPF
using WebAlvetor.ABCpdf14.Rendering;
#endif

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Operation for flattening transparent items in a document to enhance compatibility with earlier versions of Acrobat/PDF.
    /// <para>Operation parameters:</para>
    /// <para>Alpha backdrop (default 1)</para>
    /// <para>Color space to use for composition (Gray, RGB, CMYK)</para>
    /// <para>Flatten annotations (yes/no)</para>
    /// <para>Log of the last Flatten action</para>
    /// <para>DotsPerInch = resolution of flattened pixels</para>
    /// <para>AntiAliasText = whether to anti-alias rasterized text</para>
    /// <para>AntiAliasPoly = whether to anti-alias rasterized polygons</para>
    /// </summary>
    [Category("Component"), Description("Replace transparent overlaps with opaque results of transparent object interactions.")]
    public sealed class FlattenTransparencyOperation : Operation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double                  mDotsPerInch;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double                  mAlpha;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XRendering.ColorSpaceType   mCompositingColorSpace;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mIccGray;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mIccRgb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mIccCmyk;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string                  mLog;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool                    mAntiAliasText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool                    mAntiAliasPoly;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool                    mConvertAnnotations;

		/// <summary>
		/// FlattenTransOperation constructor.
		/// </summary>
		[Category("Settings"), Description("FlattenTransOperation constructor.")]
        public FlattenTransparencyOperation()
            : base()
		{
			mDotsPerInch = 72;
			mAlpha = 1;
			mCompositingColorSpace = XRendering.ColorSpaceType.Rgb;
			mIccGray = Doc.kDefaultIccGray;
			mIccRgb = Doc.kDefaultIccRgb;
			mIccCmyk = Doc.kDefaultIccCmyk;
			mAntiAliasText = true;
			mConvertAnnotations = true;
		}

		/// <summary>
        /// Gets or sets a value indicating whether annotations are to be flattened.
		/// <para>Flatten annotations or not (true/false).</para>
		/// </summary>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be flattened.")]
		public bool ConvertAnnotations
		{
			get { return mConvertAnnotations; }
			set { mConvertAnnotations = value; }
		}

		/// <summary>
		/// The rasterized resolution in dots per inch.
		/// <para>Rasterization resolution in dpi.</para>
		/// </summary>
		[Category("Settings"), Description("The rasterized resolution in dots per inch.")]
		public double DotsPerInch
		{
			get { return mDotsPerInch; }
			set { mDotsPerInch = value; }
		}

		/// <summary>
		/// Whether to anti-alias rasterized text. Recommended because without this the text is typically highly aliased.
		/// <para>Whether to anti-alias text.</para>
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias rasterized text.")]
		public bool AntiAliasText
		{
			get { return mAntiAliasText; }
			set { mAntiAliasText = value; }
		}

		/// <summary>
		/// Whether to anti-alias rasterized polygons. Not usually needed.
		/// <para>Whether to anti-alias polygons.</para>
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias rasterized polygons.")]
		public bool AntiAliasPoly
		{
			get { return mAntiAliasPoly; }
			set { mAntiAliasPoly = value; }
		}

		/// <summary>
		/// Compositing ColorSpace (Gray (Grey), RGB, CMYK)
		/// <para>Compositing ColorSpace (Gray (Grey), RGB, CMYK).</para>
		/// </summary>
		[Category("Settings"), Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
		public XRendering.ColorSpaceType ColorSpace
		{
			get { return mCompositingColorSpace; }
			set { mCompositingColorSpace = value; }
		}

		/// <summary>
		/// Log message with details on the previous Flattening operation
		/// <para>Log message with details on the previous Flattening operation</para>
		/// </summary>
		[Category("Settings"), Description("Log message with details on the previous Flattening operation")]
		public string Log
		{
			get { return mLog; }
		}

		/// <summary>
		/// The alpha of the backdrop, range 0..1 (default 1)
		/// </summary>
		[Category("Settings"), Description("The alpha of the backdrop, range 0..1 (default 1)")]
		public double Alpha
		{
			get { return mAlpha; }
			set 
			{ 
				if (!(value >= 0) || !(value <= 1)) throw PDFException.Create("alpha out of bounds (should be 0..1)"); 
				mAlpha = value; 
			}
		}

		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default Gray ICC color profile.")]
		public string IccGray
		{
			get { return mIccGray; }
			set { mIccGray = value; }
		}

		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default RGB ICC color profile.")]
		public string IccRgb
		{
			get { return mIccRgb; }
			set { mIccRgb = value; }
		}

		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk
		{
			get { return mIccCmyk; }
			set { mIccCmyk = value; }
		}

		/// <summary>
		/// Flatten the transparency in a document.
		/// </summary>
		[Category("Operation"), Description("Flatten the transparency in a document.")]
        public void Flatten(Doc doc)
        {
			Flatten(doc.ObjectSoup.Catalog.Pages);
        }

		/// <summary>
		/// Flattens a page.
		/// </summary>
		[Category("Operation"), Description("Flattens a page.")]
        public void Flatten(Page page)
        {
			CheckLicensed();
			if (page.mObjects == null) throw PDFException.Create("ID specified is not in Soup and not a Page");

			string cpar = MakeFlattenParameterString();

			mLog += page.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.FlattenTransparency, 0, 0, cpar);

			GC.KeepAlive(page);
		}

		/// <summary>
		/// Flattens the transparency in the pages referenced by a Pages IndirectObject.
		/// </summary>
		[Category("Operation"), Description("Flattens the transparency in the pages referenced by a Pages IndirectObject.")]
        public void Flatten(Pages pages)
        {
			CheckLicensed();
			List<Page> pl = pages.GetDescendantPageList();
			if (pl.Count <= 0) return;

			foreach (Page page in pl)
			{
				if (page.mObjects == null) throw PDFException.Create("ID specified is not in Soup and not a Page");
			}

			string cpar = MakeFlattenParameterString();

			foreach (Page page in pl)
			{
				var pageObjects = page.mObjects;

				mLog += page.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.FlattenTransparency, 0, 0, cpar);

				GC.KeepAlive(page);
			}
		}

		private static void CheckLicensed()
		{
			if (!NSettings.LicenseIsPro()) throw PDFException.Create("Must be PRO licensed.");
		}

		private string MakeFlattenParameterString()
		{
			IFormatProvider fp = System.Globalization.CultureInfo.InvariantCulture;
			return mDotsPerInch.ToString(fp) + "," + mIccGray + "," + mIccRgb + "," + mIccCmyk + "," + mCompositingColorSpace.ToString() + "," + mAlpha.ToString(fp) + "," + (mAntiAliasText ? "true" : "false") + "," + (mAntiAliasPoly ? "true" : "false") + "," + (mConvertAnnotations ? "true" : "false");
		}
	}

}
