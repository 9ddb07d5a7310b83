/*
 * Converts an SVG file into one PDF page. ToPDF opens the file, or unzips it into memory when its
 * name has a certain suffix, and builds an XmlReader from the SVGOptions settings. ReadRoot then
 * creates the SVGRoot while that reader is still open; elements use ParseContent to turn child XML
 * nodes into SVGElement objects. After the reader is closed, the root draws into a PDFContent
 * under a y-flipping matrix. The same file also holds the option bag, the BBox carrier passed to
 * drawing, string-parsing helpers and a fill-style holder.
 */
namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	using WebAlvetor.FlashEngine;
	using System;
	using System.IO;
	using System.Xml;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Internal.SVG.Elements;
	using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
	using Path = WebAlvetor.ABCpdf14.Internal.SVG.Elements.Path;
	using Pattern = WebAlvetor.ABCpdf14.Internal.SVG.Elements.Pattern;
	using Image = WebAlvetor.ABCpdf14.Internal.SVG.Elements.Image;
	internal sealed class SVGDoc
	{
		public readonly Dictionary<string, SVGElement> ReferencedObjects = new Dictionary<string, SVGElement>();
		private XmlReader mReader;
		private SVGOptions mOptions;
		private XRect mDocRect;
		private AttributesCollection mAttributes;
		private string mFileName;
		private SVGRoot mRoot;
		private MatrixD mMatrix;
		/// <summary>
		/// Filled from two sources: matching processing instructions before the root element (given
		/// the file name) and a particular element met inside content.
		/// </summary>
		internal readonly CSSClassCollection mCSSClasses;
		public SVGDoc(string fileName)
		{
			mOptions = new SVGOptions();
			mAttributes = new AttributesCollection(this);
			mFileName = fileName;
			mCSSClasses = new CSSClassCollection();
		}
		internal XmlReader XmlReader
		{
			get
			{
				return mReader;
			}
		}
		public SVGOptions SVGOptions
		{
			get
			{
				return mOptions;
			}
		}
		public XRect DocRect
		{
			get
			{
				return mDocRect;
			}
			set
			{
				mDocRect = value;
			}
		}
		public string FileName
		{
			get
			{
				return mFileName;
			}
		}
		public MatrixD SVGMatrix
		{
			get
			{
				return mMatrix;
			}
		}
		public AttributesCollection Attributes
		{
			get
			{
				return mAttributes;
			}
		}
		private void ReadRoot()
		{
			// Reads past the prolog until the first element node, collecting CSS classes from one
			// kind of processing instruction on the way.
			while (mReader.NodeType != XmlNodeType.Element)
			{
				mReader.Read();
				if (mReader.NodeType == XmlNodeType.ProcessingInstruction && mReader.Name == am.bkj(1512584946))
				{
					mCSSClasses.AddClasses(mReader, mFileName);
				}
			}
			// The first element's local name must match one of two accepted names; otherwise the
			// document is rejected before any SVGRoot is built.
			if (mReader.LocalName != am.bkj(1512972496) && mReader.LocalName != am.bkj(1512580723))
			{
				throw PDFException.Create(am.bkj(1512580685));
			}
			mRoot = new SVGRoot(this);
		}
		/// <summary>
		/// Reads the children of the current element into elements, stopping at the end tag whose
		/// local name equals rootElement. Other end tags are stepped over, so that only the
		/// matching name ends the loop.
		/// </summary>
		internal void ParseContent(string rootElement, SVGElement curObject, List<SVGElement> elements)
		{
			// Returns the reader from any attribute back to the element node; an empty element, or
			// a read that hits the end of the stream, yields no children.
			mReader.MoveToElement();
			if (mReader.IsEmptyElement || !mReader.Read())
			{
				return;
			}
			while (true)
			{
				if (mReader.NodeType == XmlNodeType.EndElement)
				{
					if (!(mReader.LocalName == rootElement))
					{
						if (mReader.Read())
						{
							continue;
						}
					}
					return;
				}
				SVGElement element = null;
				// Matching uses LocalName, so a namespace prefix on a tag does not change which
				// element type is built.
				string name = mReader.LocalName;
				if (name == "a")
				{
					element = new Link(curObject);
				}
				else if (name == "g")
				{
					element = new Group(curObject);
				}
				else if (name == am.bkj(1513076693))
				{
					element = new Circle(curObject);
				}
				else if (name == am.bkj(1512583076))
				{
					element = new Switch(curObject);
				}
				else if (name == am.bkj(1512984192))
				{
					element = new Defs(curObject);
				}
				else if (name == am.bkj(1512805054))
				{
					element = new Line(curObject);
				}
				else if (name == am.bkj(1512805894))
				{
					element = new Path(curObject);
				}
				else if (name == am.bkj(1512808127))
				{
					element = new Rect(curObject);
				}
				else if (name == am.bkj(1512982837))
				{
					element = Text.New(curObject);
				}
				else if (name == am.bkj(1512584421))
				{
					element = new Ellipse(curObject);
				}
				else if (name == am.bkj(1512829408))
				{
					element = new Pattern(curObject);
				}
				else if (name == am.bkj(1512584665))
				{
					element = new Polygon(curObject);
				}
				else if (name == am.bkj(1512866262))
				{
					element = new Image(curObject);
				}
				else if (name == am.bkj(1512580648))
				{
					// Gradients also get a parent id that Gradient.GetParentId reads from the
					// current node before the gradient is constructed.
					element = new LinearGradient(Gradient.GetParentId(mReader, this), curObject);
				}
				else if (name == am.bkj(1512580669))
				{
					element = new RadialGradient(Gradient.GetParentId(mReader, this), curObject);
				}
				else if (name == am.bkj(1512584619))
				{
					element = new Polyline(curObject);
				}
				else if (name == am.bkj(1512583042))
				{
					element = new TextArea(curObject);
				}
				else if (name == am.bkj(1512972496))
				{
					element = new SVGRoot(curObject);
				}
				else if (name == am.bkj(1512582986))
				{
					element = new Use(curObject);
				}
				else if (name == am.bkj(1512580614))
				{
					element = new SolidColor(curObject);
				}
				else if (name == am.bkj(1512776474))
				{
					mCSSClasses.AddClasses(mReader);
					if (!mReader.Read())
					{
						return;
					}
					continue;
				}
				else if (name == am.bkj(1512984248))
				{
					// Skip drops this node's whole subtree, unlike the fallback below.
					mReader.Skip();
					continue;
				}
				else
				{
					// Unrecognised nodes, including text, advance by one node only, so the
					// children of an unknown element are still visited and parsed under curObject.
					if (!mReader.Read())
					{
						return;
					}
					continue;
				}
				if (element != null)
				{
					// Every recognised element is constructed, but only those reporting Displayed
					// are added to the output list.
					if (element.Displayed)
					{
						elements.Add(element);
					}
					if (!mReader.Read())
					{
						return;
					}
				}
			}
		}
		/// <summary>
		/// Names ending with the checked suffix, in any case, are decompressed fully into a
		/// MemoryStream; any other name is opened directly as a file.
		/// </summary>
		private static Stream OpenStream(string fileName)
		{
			if (fileName.EndsWith(am.bkj(1512967402), StringComparison.OrdinalIgnoreCase))
			{
				return new MemoryStream(ZipUtility.UnZip(fileName));
			}
			return File.OpenRead(fileName);
		}
		/// <summary>
		/// DTDs are parsed, but the resolver below answers them with empty streams. Validation is
		/// off when skipDTDs is true, which is the default in SVGOptions. Each prefix-to-URI pair
		/// in namespaces is preloaded, so a document can use those prefixes without declaring them.
		/// </summary>
		private static XmlReader CreateReader(Stream stream, bool skipDTDs, Dictionary<string, string> namespaces)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;
			settings.XmlResolver = new EmptyEntityResolver();
			if (skipDTDs)
			{
				settings.ValidationType = ValidationType.None;
			}
			else
			{
				settings.ValidationType = ValidationType.DTD;
			}
			XmlParserContext context = null;
			if (namespaces != null)
			{
				XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());
				foreach (KeyValuePair<string, string> pair in namespaces)
				{
					manager.AddNamespace(pair.Key, pair.Value);
				}
				context = new XmlParserContext(null, manager, null, XmlSpace.None);
			}
			return XmlReader.Create(stream, settings, context);
		}
		public void ToPDF(Doc doc)
		{
			try
			{
				// The stream and reader exist only during ReadRoot, so all XML reading must happen
				// inside SVGRoot construction; afterwards mReader is null.
				using (Stream stream = OpenStream(mFileName))
				{
					mReader = CreateReader(stream, this.SVGOptions.SkipDTDs, this.SVGOptions.XmlNamespaces);
					this.ReadRoot();
				}
			}
			finally
			{
				// Closes the reader even when parsing throws, and clears it so later access cannot
				// use a closed reader.
				if (mReader != null)
				{
					this.mReader.Close();
					mReader = null;
				}
			}
			if (mRoot == null)
			{
				throw PDFException.Create(am.bkj(1512580631));
			}
			// The page size comes from mDocRect, so it must be set by the time parsing ends.
			doc.MediaBox.Width = mDocRect.Width;
			doc.MediaBox.Height = mDocRect.Height;
			doc.Page = doc.AddPage();
			XRect viewBox = new XRect(mRoot.ViewBox.ToString());
			// The root's view box is scaled to fit wholly inside the media box, centered, and that
			// rectangle becomes both page info and the drawing rectangle.
			viewBox.FitIn(doc.MediaBox, ContentAlign.Center, ContentScaleMode.ShowAll);
			doc.SetInfo(doc.Page, am.bkj(1513015292), viewBox.ToString());
			doc.Rect.String = viewBox.ToString();
			PDFContent content = new PDFContent(doc);
			// Flips the y axis and moves the origin: a point (x, y) maps to (x + Left, Height -
			// y). With Height 100, an SVG y of 10 lands at PDF y 90, since SVG y grows downward
			// and PDF y upward.
			mMatrix = new MatrixD(1d, 0d, 0d, -1d, mDocRect.Left, mDocRect.Height);
			content.Transform(mMatrix);
			SVGParams svgParams = new SVGParams();
			// The starting bounding box is the document size, handed to the root as the context
			// for drawing.
			svgParams.BBox.Width = mDocRect.Width;
			svgParams.BBox.Height = mDocRect.Height;
			mRoot.ToPDF(content, svgParams, null);
			content.AddToDoc();
		}
		private sealed class EmptyEntityResolver : XmlUrlResolver
		{
			public EmptyEntityResolver()
			{
			}
			/// <summary>
			/// Any entity with a non-null absolute URI resolves to an empty stream, so external
			/// DTDs and entities contribute no content.
			/// </summary>
			public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
			{
				if (absoluteUri != null && absoluteUri.AbsoluteUri != null)
				{
					return new MemoryStream();
				}
				return base.GetEntity(absoluteUri, role, ofObjectToReturn);
			}
		}
	}
	internal class SVGOptions
	{
		protected bool mShrinkToFit;
		protected bool mDrawInvisible;
		protected XRect mDefaultDocumentRect = new XRect();
		protected string mDefaultFont = am.bkj(1512987112);
		protected double mDefaultDpi = 96.0;
		protected Dictionary<string, string> mXmlNamespaces = new Dictionary<string, string>();
		/// <summary>
		/// True by default, which makes CreateReader use ValidationType.None.
		/// </summary>
		protected bool mbSkipDTDs = true;
		public SVGOptions()
		{
			mDefaultDocumentRect.String =am.bkj(1512995476);
			// One namespace prefix is predeclared for every reader these options create.
			mXmlNamespaces[am.bkj(1512581079)] = am.bkj(1512581027);
		}
		public XRect DefaultDocumentRect
		{
			get
			{
				return mDefaultDocumentRect;
			}
		}
		internal bool ShrinkToFit
		{
			get
			{
				return mShrinkToFit;
			}
			set
			{
				mShrinkToFit = value;
			}
		}
		public string DefaultFont
		{
			get
			{
				return mDefaultFont;
			}
			set
			{
				mDefaultFont = value;
			}
		}
		public double DefaultDpi
		{
			get
			{
				return mDefaultDpi;
			}
			set
			{
				mDefaultDpi = value;
			}
		}
		public Dictionary<string, string> XmlNamespaces
		{
			get
			{
				return mXmlNamespaces;
			}
		}
		public bool SkipDTDs
		{
			get
			{
				return mbSkipDTDs;
			}
			set
			{
				mbSkipDTDs = value;
			}
		}
		public bool DrawInvisible
		{
			get
			{
				return mDrawInvisible;
			}
			set
			{
				mDrawInvisible = value;
			}
		}
	}
	internal sealed class SVGParams
	{
		public XRect BBox = new XRect();
		public SVGParams()
		{
		}
	}
	internal static class SVGUtils
	{
		/// <summary>
		/// Pairs consecutive non-empty tokens into points, skipping empty tokens from repeated
		/// separators. Tokens A B C D give two points, A with B and C with D; an odd trailing token
		/// is dropped because no partner follows.
		/// </summary>
		public static List<XPoint> ParsePointsList(string s)
		{
			string[] parts = s.Split(am.bkj(1512580998).ToCharArray());
			List<XPoint> points = new List<XPoint>();
			for (int v = 0; v < parts.Length; v++)
			{
				XPoint point = new XPoint();
				for (; v < parts.Length && parts[v].Length == 0; ++v)
				{
				}
				if (v == parts.Length)
				{
					return points;
				}
				// Post-increment takes the first coordinate and moves on; the outer loop's
				// increment then passes the second one.
				string text =parts[v++];
				for (; v < parts.Length && parts[v].Length == 0; ++v)
				{
				}
				if (v == parts.Length)
				{
					return points;
				}
				text = String.Concat( text,am.bkj(1512986946),parts[v]);
				point.String = text;
				points.Add(point);
			}
			return points;
		}
		/// <summary>
		/// When the marker appears after at least one character, the part before it is divided by
		/// 100: a prefix of 50 gives 0.5. A marker at index 0 falls through to parsing the whole
		/// string.
		/// </summary>
		public static double ReadOpacityValue(string s)
		{
			int i = s.IndexOf(am.bkj(1512583378),StringComparison.Ordinal);
			if (i > 0)
			{
				return ReadDouble(s.Substring(0, i))/100.0;
			}
			return ReadDouble(s);
		}
		public static double ReadDouble(string s)
		{
			// Uses invariant formatting so a period is always the decimal separator; malformed
			// text throws instead of returning a default.
			return Double.Parse(s, System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// Only null yields defaultValue; an empty or malformed string still throws.
		/// </summary>
		public static double ReadDouble(string s, double defaultValue)
		{
			if (s == null)
			{
				return defaultValue;
			}
			return ReadDouble(s);
		}
		/// <summary>
		/// Counts the non-empty tokens first so the array is sized exactly, then fills it in a
		/// second pass in source order.
		/// </summary>
		public static double[] ReadDoubleArray(string s)
		{
			string[] parts = s.Split(am.bkj(1512580998).ToCharArray());
			int i, j;
			int length = 0;
			for (j = 0; j < parts.Length; ++j)
			{
				if (parts[j].Length > 0)
				{
					++length;
				}
			}
			double[] list = new double[length];
			int num = 0;
			for (i = 0; i < parts.Length; ++i)
			{
				if (parts[i].Length > 0)
				{
					list[num++] = ReadDouble(parts[i]);
				}
			}
			return list;
		}
		public static LengthAttribute[] ReadLengthArray(string s, SVGOptions opts)
		{
			string[] parts = s.Split(am.bkj(1512580998).ToCharArray());
			int i, j;
			int length = 0;
			for (j = 0; j < parts.Length; ++j)
			{
				if (parts[j] != string.Empty)
				{
					++length;
				}
			}
			int num;
			LengthAttribute[] list = new LengthAttribute[length];
			num = 0;
			for (i = 0; i < parts.Length; ++i)
			{
				if (parts[i] != string.Empty)
				{
					list[num] = LengthAttribute.Parse(parts[i], opts);
					++num;
				}
			}
			return list;
		}
		public static LengthAttribute ReadLength(string s, SVGOptions opts)
		{
			if (s != null)
			{
				return LengthAttribute.Parse(s, opts);
			}
			// A missing value reads as a zero length rather than null.
			return new LengthAttribute(0);
		}
		public static bool FileExists(string path)
		{
			// Any exception from the check, such as a malformed path, is reported as false.
			try
			{
				return File.Exists(path);
			}
			catch {}
			return false;
		}
	}
	internal sealed class Style
	{
		private double mDefaultFillOpacity = 1.0;
		public string FillRule;
		public ColorAttribute Fill;
		public double FillOpacity;
		/// <summary>
		/// Takes fill color, opacity and rule from the parent; opacity starts at 1.0 before parsing
		/// may change it.
		/// </summary>
		public Style(Graphics parent)
		{
			FillOpacity = mDefaultFillOpacity;
			Graphics.ReparsedStyles.ParseFillStyles(parent, ref Fill, ref FillOpacity, ref FillRule);
		}
		/// <summary>
		/// Ignores attributes; only the default opacity of 1.0 is set, and Fill stays null.
		/// </summary>
		public Style(InheritableAttributes attributes)
		{
			FillOpacity = mDefaultFillOpacity;
		}
		/// <summary>
		/// Recomputes the fill values from the parent and inherited attributes, with the previous
		/// style's values and the default opacity passed alongside.
		/// </summary>
		public void ReparseStyle(Graphics parent, InheritedAttributes inherited, Style oldStyles)
		{
			Graphics.ReparsedStyles.ReparseFillStyles(parent, inherited, ref Fill, ref FillOpacity, ref FillRule, oldStyles.Fill, oldStyles.FillOpacity, oldStyles.FillRule, mDefaultFillOpacity);
		}
		public void SetFillStyle(PDFContent content)
		{
			// A null Fill leaves the current non-stroke color as it is; a negative opacity
			// likewise skips setting alpha.
			if (Fill != null)
			{
				content.SetNonStrokeColor(Fill.Components);
			}
			if (FillOpacity >= 0)
			{
				content.SetNonStrokeAlpha(FillOpacity);
			}
		}
	}
}
