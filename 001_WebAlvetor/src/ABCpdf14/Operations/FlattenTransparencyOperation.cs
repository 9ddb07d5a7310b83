using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Flatten the transparency of the contents of a page or document.
	/// </summary>
	[Category("Component"), Description("Replace transparent overlaps with opaque results of transparent object interactions.")]
	public sealed class FlattenTransparencyOperation : Operation
	{
		/// <summary>
		/// The rasterized resolution.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double dotsPerInch = 72;

		/// <summary>
		/// The alpha of the backdrop.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double alpha = 1;

		/// <summary>
		/// The compositing color space.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRendering.ColorSpaceType colorSpace = XRendering.ColorSpaceType.Rgb;

		/// <summary>
		/// The path to the default gray ICC profile.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string iccGray = NSettings.CreateIccGray();

		/// <summary>
		/// The path to the default RGB ICC profile.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string iccRgb = NSettings.CreateIccRgb();

		/// <summary>
		/// The path to the default CMYK ICC profile.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string iccCmyk = NSettings.CreateIccCmyk();

		/// <summary>
		/// The log message.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string log;

		/// <summary>
		/// Anti-alias text.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool antiAliasText = true;

		/// <summary>
		/// Anti-alias polygons.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool antiAliasPoly = false;

		/// <summary>
		/// Whether to flatten annotations.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool convertAnnotations = true;

		/// <summary>
		/// Evaluate the similarity affect of flattening.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SimilarityAlgorithm similarityMetric;

		/// <summary>
		/// The before and after similarity for the operation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Page, float[]> similarity = new Dictionary<Page, float[]>();

		/// <summary>
		/// FlattenTransOperation constructor.
		/// </summary>
		[Category("Settings"), Description("FlattenTransOperation constructor.")]
		public FlattenTransparencyOperation()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotations are to be flattened.
		/// </summary>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be flattened.")]
		public bool ConvertAnnotations
		{
			get { return convertAnnotations; }
			set { convertAnnotations = value; }
		}

		/// <summary>
		/// Gets or sets the rasterized resolution in dpi.
		/// </summary>
		[Category("Settings"), Description("The rasterized resolution in dots per inch.")]
		public double DotsPerInch
		{
			get	{ return dotsPerInch; }
			set	{ dotsPerInch = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is anti-aliased when rasterized.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias rasterized text.")]
		public bool AntiAliasText
		{
			get	{ return antiAliasText; }
			set	{ antiAliasText = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether polygons are anti-aliased when rasterized.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias rasterized polygons.")]
		public bool AntiAliasPoly
		{
			get	{ return antiAliasPoly; }
			set	{ antiAliasPoly = value; }
		}

		/// <summary>
		/// Gets or sets the intermediate raster ColorSpace.
		/// </summary>
		[Category("Settings"), Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
		public XRendering.ColorSpaceType ColorSpace
		{
			get	{ return colorSpace; }
			set { colorSpace = value; }
		}

		/// <summary>
		/// Gets the log message from the operation.
		/// </summary>
		[Category("Settings"), Description("Log message with details on the previous Flattening operation")]
		public string Log
		{
			get { return log; }
		}

		/// <summary>
		/// Gets or sets the alpha of the background.
		/// </summary>
		[Category("Settings"), Description("The alpha of the backdrop, range 0..1 (default 1)")]
		public double Alpha
		{
			get
			{
				return alpha;
			}
			set
			{
				if (!(value >= 0) || !(value <= 1))
				{
					throw PDFException.Create("Value for 'Alpha' must be in the range 0..1.");
				}
				alpha = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to the default Gray ICC profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default Gray ICC color profile.")]
		public string IccGray
		{
			get	{ return iccGray; }
			set	{ iccGray = value; }
		}

		/// <summary>
		/// Gets or sets the path to the default RGB ICC profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default RGB ICC color profile.")]
		public string IccRgb
		{
			get	{ return iccRgb; }
			set { iccRgb = value; }
		}

		/// <summary>
		/// Gets or sets the path to the default CMYK ICC profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk
		{
			get	{ return iccCmyk; }
			set { iccCmyk = value; }
		}

		/// <summary>
		/// Gets or sets the similarity algorithm to use when the similarity metric of the operation is requested.
		/// </summary>
		[Category("Settings"), Description("In addition to flattening, compute the confidence of the Flattening operation")]
		public SimilarityAlgorithm SimilarityMetric
		{
			get { return similarityMetric; }
			set { similarityMetric = value; }
		}

		/// <summary>
		/// Get the before and after similarity metric for the operation.
		/// </summary>
		[Category("Settings"), Description("The before and after similarity for the completed Flattening operation.")]
		public Dictionary<Page, float[]> Similarity
		{
			get { return similarity; }
			set { similarity = value; }
		}

		/// <summary>
		/// Flatten the transparency in a document.
		/// </summary>
		/// <param name="doc">The <see cref="Doc"/>.</param>
		[Category("Operation"), Description("Flatten the transparency in a document.")]
		public void Flatten(Doc doc)
		{
			Flatten(doc.ObjectSoup.Catalog.Pages);
		}

		/// <summary>
		/// Flattens a page.
		/// </summary>
		/// <param name="page">The <see cref="Page"/>.</param>
		[Category("Operation"), Description("Flattens a page.")]
		public void Flatten(Page page)
		{
			CheckPro();

			if (page.mObjects == null)
				throw PDFException.Create(R.EoUpdateErrorS);

			string parameters = GetParameters();
			string result = page.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, parameters);
			Similarity[page] = ParseResult(result);

			GC.KeepAlive(page);
		}

		/// <summary>
		/// Flattens the transparency in the pages referenced by a Pages IndirectObject.
		/// </summary>
		/// <param name="pages">The <see cref="Pages"/> instance.</param>
		[Category("Operation"), Description("Flattens the transparency in the pages referenced by a Pages IndirectObject.")]
		public void Flatten(Pages pages)
		{
			CheckPro();

			List<Page> a_page = pages.GetDescendantPageList();
			if (a_page.Count <= 0)
				return;

			// check for empty pages
			foreach (Page page in a_page)
				if (page.mObjects == null)
					throw PDFException.Create(R.EoUpdateErrorS);

			string parameters = GetParameters();

			// finally, transform each valid page
			foreach (Page page in a_page)
			{
				var oObjects = page.mObjects;

				string result = page.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, parameters);
				Similarity[page] = ParseResult(result);

				GC.KeepAlive(page);
			}
		}

		private static void CheckPro()
		{
#if !DEBUG
			if (!NSettings.LicenseIsPro())
			{
				throw PDFException.Create("The FlattenTransparencyOperation requires ABCpdf64.NET Pro and is not supported by the current license.");
			}
#endif
		}

		private float[] ParseResult(string result)
		{
			if (result == null)
			{
				return null;
			}

			CultureInfo culture = CultureInfo.InvariantCulture;

			// Split on delimiter
			float[] values = null;
			string[] items = result.Split('|');
			int count = items.Length - 1;
			if (count > 0)
			{
				// Create an array and parse the values
				values = new float[count];
				if (count > 0)
				{
					for (int i = 0; i < count; i++)
					{
						values[i] = float.Parse(items[i], culture);
					}
				}
			}

			// Get log...
			string log = items[count];
			if (log != R.EoNoErrorS)
			{
				this.log += log;
			}

			return values;
		}

		private string GetParameters()
		{
			int metric = (int)SimilarityMetric;
			if (metric < 0 || metric > 2)
			{
				throw new ArgumentOutOfRangeException("SimilarityMetric");
			}

			IFormatProvider culture = CultureInfo.InvariantCulture;
			return
				dotsPerInch.ToString(culture) + "|" +
				iccGray + "|" +
				iccRgb + "|" +
				iccCmyk + "|" +
				colorSpace.ToString() + "|" +
				alpha.ToString(culture) + "|" +
				(antiAliasText ? "1" : "0") + "|" +
				(antiAliasPoly ? "1" : "0") + "|" +
				(convertAnnotations ? "1" : "0") + "|" +
				metric.ToString(culture) + "|2.1";
		}
	}
}
