/*
 * Writes rendered PDF pages out as a Word document inside an Open Packaging package. StartDoc has
 * to come first: it creates the package, the main part, the style part and the XML document with
 * its body. Each StartPage serialises the page before it and clears the per-page object cache.
 * Between StartPage and EndPage, text, paths and images are registered under hash keys, and the
 * layout gets back composite hashes built from the object hash, the current style and optional
 * bits. EndPage turns the layout into paragraphs, EndDoc writes both parts and closes the package,
 * and the graphics stack supplies the style snapshots used for hashing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.IO.Packaging;
using System.Text;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Office {

internal sealed class WordExporter<ProxyFactoryT, PathT> : WordExporterBase, IExporter, IDisposable
	where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new() {

	#region Construction

	public WordExporter(ProxyObjects.ProxyOptions options) {
		m_options = options;
		// Bitmaps are later matched against only these gray, RGB and indexed colour spaces, with
		// or without alpha, through AddBitmap.
		m_colorspaces = m_options.GetSupportedCSs(ColorSpaces.Gray | ColorSpaces.RGB | ColorSpaces.Indexed | ColorSpaces.AGray | ColorSpaces.ARGB | ColorSpaces.AIndexed);
		m_flags = ExporterFlags.RequiresPageLayout | ExporterFlags.UseTextAscentDescent;

		m_stock = new GraphicsStack<ProxyFactoryT, PathT>();
		// Holds the drawings and text objects of the current page, keyed by hash; StartPage and
		// EndDoc dispose and clear it.
		m_hash_obj = new Dictionary<string, HashableObject>();
		// Holds the deduplicated styles; it is never cleared, so styles stay shared across all
		// pages.
		m_hash_style = new Dictionary<string, Style<ProxyFactoryT, PathT>>();

		m_images = new ImageCache();
		m_compressionOption = CompressionOption.Normal;
	}

	private ProxyObjects.ProxyOptions m_options;
	private ProxyObjects.ColorSpaces m_colorspaces;
	private int m_saveQuality = 75;

	private XSaveOptions m_saveOptions;
	private ExporterFlags m_flags;

	private double m_dXScale = 1.0;
	private double m_dYScale = 1.0;

	private WordPage m_page;
	private int m_nPageCounter;
	private Package m_xml_package;
	private PackagePart m_part_main;
	private PackagePart m_part_style;
	private XmlDocument m_xml_document;
	private XmlElement m_xml_body;
	private OpenXmlFactory m_xml_factory;
	private XSaveOptions.EmbeddedGraphicsType m_naEmbeddedGraphices;
	private XSaveOptions.FontSubstitutionType m_naSubstituteFonts;
	private FontTable<ProxyFactoryT, PathT> m_fonttable;
	private XmlNamespaceManager m_ns_mgr;

	private GraphicsStack<ProxyFactoryT, PathT> m_stock;
	private Dictionary<string, HashableObject> m_hash_obj;
	private Dictionary<string, Style<ProxyFactoryT, PathT>> m_hash_style;
	private uint m_nObjIDCounter;

	private ImageCache m_images;
	private int m_nRelIDCounter;
	private CompressionOption m_compressionOption;

	public void Dispose() {
		// The page and font table are disposed before the package is closed, and the cached
		// objects after it.
		if (null != m_page) { m_page.Dispose(); m_page = null; }
		if (null != m_fonttable) { m_fonttable.Dispose(); m_fonttable = null; }

		if (null != m_xml_package) { m_xml_package.Close(); m_xml_package = null; }
		if (null != m_hash_obj) {
			foreach (HashableObject ob in m_hash_obj.Values) { IDisposable disp = ob as IDisposable; if (null != disp) { disp.Dispose(); } }
			m_hash_obj.Clear();
		}
		if (null != m_images) { m_images.Clear(); }
		// The exporter disposes the options it was given, so the caller must not reuse them.
		if (null != m_options) { m_options.Dispose(); }
	}

	#endregion // Construction

	#region IExporter implementation

	ExporterFlags IExporter.RenderingFlags { get { return m_flags; } }

	void IExporter.StartDoc(Doc readOnlyDoc, Stream output) {
		m_saveOptions = readOnlyDoc.SaveOptions;
		ProcessOptions();
		ExporterUtils.CalculateDocScale(readOnlyDoc, out m_dXScale, out m_dYScale);
		m_nPageCounter = 1;

		// OpenOrCreate on the output stream means the package is built directly in the stream the
		// caller supplied.
		m_xml_package = Package.Open(output, FileMode.OpenOrCreate);
		string ext_path_mp = KnownStrings.WordPathMain;
		string part_mp = KnownStrings.WordPartMain;
		m_part_main = m_xml_package.CreatePart(new Uri(ext_path_mp, UriKind.Relative), part_mp, Compression);
		// NextRelIdCounter pre-increments from zero, so this relationship gets number 1 and the
		// style relationship below gets 2.
		string rel_id_mp = string.Format(KnownStrings.WordRelIDFormat, NextRelIdCounter());
		// The part is created from the full path, while the package relationship target drops its
		// first character.
		m_xml_package.CreateRelationship(new Uri(ext_path_mp.Substring(1), UriKind.Relative), TargetMode.Internal, KnownStrings.WordTypeMain, rel_id_mp);

		m_part_style = m_xml_package.CreatePart(new Uri(KnownStrings.WordPathStyle, UriKind.Relative), KnownStrings.WordPartStyle, Compression);
		m_part_main.CreateRelationship(new Uri(KnownStrings.WordPathRelStyle, UriKind.Relative), TargetMode.Internal, KnownStrings.WordTypeStyle, KnownStrings.WordRelIDPrefix + NextRelIdCounter().ToString());

		// Reading NameSpaceManager here creates m_ns_mgr lazily; EndDoc later relies on it already
		// existing when it reads its NameTable.
		m_xml_document = new XmlDocument(NameSpaceManager.NameTable);

		XmlElement documentElement = m_xml_document.CreateElement(KnownStrings.EltDocument, KnownStrings.WordNsName);
		documentElement.SetAttribute(KnownStrings.XmlnsAttr, KnownStrings.WordNsVA);
		documentElement.SetAttribute(KnownStrings.XmlnsVmlOffice, KnownStrings.NSOfficeUrn);
		documentElement.SetAttribute(KnownStrings.XmlnsVml, KnownStrings.NSOfficeVectorUrn);
		documentElement.SetAttribute(KnownStrings.XmlnsVmlW10, KnownStrings.NSOfficeWordUrn);
		documentElement.SetAttribute(KnownStrings.XmlnsOmml, KnownStrings.NSOfficeMathUrn);
		documentElement.SetAttribute(KnownStrings.XmlnsMce, KnownStrings.NSMceUrn);
		documentElement.SetAttribute(KnownStrings.XmlnsWp, KnownStrings.NSOfficePicUrn);
		documentElement.SetAttribute(KnownStrings.XmlnsMva, KnownStrings.NSWordMVUrn);
		m_xml_document.AppendChild(documentElement);

		m_xml_body = m_xml_document.CreateElement(KnownStrings.WordEltBody, KnownStrings.WordNsName);
		documentElement.AppendChild(m_xml_body);
		m_xml_factory = new OpenXmlFactory(KnownStrings.WordNsName);

		m_fonttable = new FontTable<ProxyFactoryT, PathT>(this);
	}

	void IExporter.EndDoc() {
		// The last page is never followed by a StartPage, so it is serialised here, directly under
		// the body element.
		if (null != m_page) {
			m_page.Parent = m_xml_body;
			m_page.Serialize(m_xml_factory, Document);
			m_page.Dispose();
			m_page = null;
		}
		if (null != m_fonttable) { m_fonttable.Dispose(); m_fonttable = null; }

		if (null != m_xml_package) {
			// Both parts are written only after every page has been serialised into
			// m_xml_document, and the package closes only after that.
			WriteToPart(m_xml_document, m_part_main);

			WriteToPart(BuildDocStyles(m_ns_mgr.NameTable, m_xml_factory), m_part_style);
			m_xml_package.Close(); m_xml_package = null;
		}
		foreach (HashableObject ob in m_hash_obj.Values) { IDisposable disp = ob as IDisposable; if (null != disp) { disp.Dispose(); } }
		m_hash_obj.Clear();
		m_images.Clear();
	}

	void IExporter.StartPage(PageInfo pageInfo) {
		if (null != m_page) {
			// The previous page is serialised under the Parent set by its EndPage before a new
			// page replaces it.
			m_page.Serialize(m_xml_factory, Document);
			m_page.Dispose();
			m_page = null;
		}
		// Object IDs restart at 1 and the cache is emptied, so drawings are deduplicated only
		// within one page.
		m_nObjIDCounter = 1;
		foreach (HashableObject ob in m_hash_obj.Values) { IDisposable disp = ob as IDisposable; if (null != disp) { disp.Dispose(); } }
		m_hash_obj.Clear();
		// m_nPageCounter is post-incremented, so the first page is numbered 1; pageInfo is
		// disposed as soon as the page is built from it.
		m_page = new WordPage(pageInfo, m_nPageCounter++, m_dXScale, m_dYScale);
		pageInfo.Dispose();
	}

	void IExporter.EndPage(PageLayout layout) {
		// Without a layout the page gets no paragraphs and its Parent stays unchanged.
		if (layout.HasLayout == false) { return; }
		m_page.SetLayout(layout);
		// The array is sized for every layout paragraph, but only the first nLayoutParagraphs
		// entries get filled.
		WordParagraph<ProxyFactoryT, PathT>[] paragraphs = new WordParagraph<ProxyFactoryT, PathT>[layout.Paragraphs.Length];
		WordParagraph<ProxyFactoryT, PathT> refparagraph = null, parent = null;
		int nLayoutParagraphs = 0;
		try {
			for (int i = 0; i < layout.Paragraphs.Length; i++) {
				refparagraph = new WordParagraph<ProxyFactoryT, PathT>(this, layout.Paragraphs[i], layout);

				// Drops paragraphs that lie outside the page vertically or horizontally; for
				// example Top 800, Bottom 700 against a Height of 792 fails because Top exceeds
				// the height, while Left 600, Right 700 against a Width of 600 fails because Left
				// is below Right and Left reaches the width.
				if (CheckXPosition(refparagraph.Top, refparagraph.Bottom, m_page.Height) ||
					CheckXPosition(refparagraph.Left, refparagraph.Right, m_page.Width) ) {
					refparagraph.Dispose();
				} else {
					paragraphs[nLayoutParagraphs] = refparagraph;
					nLayoutParagraphs += 1;
					// Fixed paragraphs are never chained, but a non-fixed paragraph is linked to
					// the previous non-fixed one when both share a column, and parent always
					// tracks the latest non-fixed paragraph.
					if (false == refparagraph.Fixed) {
						if (null != parent && parent.Column == refparagraph.Column) {
							refparagraph.Previous = parent;
							parent.Next = refparagraph;
						}
						parent = refparagraph;
					}
				}
			}
			// Cleared so the finally block does not dispose a paragraph that is already owned by
			// the array.
			refparagraph = null;

			if (nLayoutParagraphs > 0) { // processed valid layout
				// The context is passed by reference, so state carries from each paragraph to the
				// next in layout order.
				WordParagraphBase.PageContext pageContext = new WordParagraphBase.PageContext();
				for (int i = 0; i < nLayoutParagraphs; i++) {
					paragraphs[i].Serialize(m_xml_factory, ref pageContext);
				}
				parent = paragraphs[nLayoutParagraphs - 1];
			} else { // nothing to display, but make page element
				// An empty layout still needs a paragraph to hold the page element; refparagraph
				// keeps it so the finally block disposes it.
				refparagraph = new WordParagraph<ProxyFactoryT, PathT>(this, layout);
				parent = refparagraph;
				parent.CreateParagraphElements(m_xml_factory);
			}
			// The page later serialises under the last paragraph's properties element, which is
			// read here before the paragraphs are disposed.
			m_page.Parent = parent.LastParPr;
		} finally {
			if (null != refparagraph) { refparagraph.Dispose(); }
			for (int i = 0; i < nLayoutParagraphs; i++) { paragraphs[i].Dispose(); }
		}
	}

	bool IExporter.AddText(TextObject text) {
		// Dictionary.Add throws if the hash is already present; text is always accepted and true
		// is returned.
		HashableTextObject htext = new HashableTextObject(text, m_nObjIDCounter++);
		m_hash_obj.Add(htext.Hash, htext);

		// Text carries no extra bits, so only the object hash and the current style go into the
		// key.
		text.AddToLayout(MakeHash(htext.Hash, null));
		return true;
	}

	void IExporter.AddPath(PathObject path) {
		Drawing<ProxyFactoryT, PathT> drawing;
		// Image and Vml are the only modes that produce a drawing; None returns here, so the path
		// is never added to the layout.
		switch (m_naEmbeddedGraphices) {
			case XSaveOptions.EmbeddedGraphicsType.Image: drawing = new DrawingPicture<ProxyFactoryT, PathT>(this, Document, m_nObjIDCounter); break;
			case XSaveOptions.EmbeddedGraphicsType.Vml: drawing = new DrawingPath<ProxyFactoryT, PathT>(this, Document, m_nObjIDCounter); break;
			default: return; // disabled
		}
		string strBits;
		RenderImage.EncodeParam param = BuildEncoderParam();
		strBits = drawing.AddPath(path, in param);

		HashableObject exists;
		// A drawing whose hash is already cached is discarded in favour of the cached one. Only
		// new drawings embed their image and use up an object ID, but the bits from the new
		// drawing are still used for the layout key.
		if (false == m_hash_obj.TryGetValue(drawing.Hash, out exists)) {
			if (null != drawing.Image) {
				drawing.Image.Embed(in param);
			}
			m_nObjIDCounter++;
			m_hash_obj.Add(drawing.Hash, drawing);
		} else {
			drawing.Dispose();
			drawing = (Drawing<ProxyFactoryT, PathT>)exists;
		}
		path.AddToLayout(MakeHash(drawing.Hash, strBits));
	}

	void IExporter.AddImage(ImageBitmap image) {
		DrawingPicture<ProxyFactoryT, PathT> drawing = new DrawingPicture<ProxyFactoryT, PathT>(this, Document, m_nObjIDCounter);
		string strBits;
		HashableObject exists;
		// The lookup runs before AddBitmap, so it uses the hash the freshly built drawing reports;
		// on a hit the bitmap is added to the cached drawing instead.
		if (false == m_hash_obj.TryGetValue(drawing.Hash, out exists)) {
			strBits = drawing.AddBitmap(image, m_colorspaces);

			if (null != drawing.Image) {
				IEmbeddedImage im = drawing.Image;
				RenderImage.EncodeParam param = BuildEncoderParam();
				im.Embed(in param);
			}
			m_nObjIDCounter++;
			m_hash_obj.Add(drawing.Hash, drawing);
		} else {
			drawing.Dispose();
			drawing = (DrawingPicture<ProxyFactoryT, PathT>)exists;
			strBits = drawing.AddBitmap(image, m_colorspaces);
		}

		image.AddToLayout(MakeHash(drawing.Hash, strBits));
	}

	void IExporter.AddClip(ClipRegion clip) {
		m_stock.NewClip(new GeometryProxy<ProxyFactoryT, PathT>(clip, null));
	}

	void IExporter.SaveGraphicsState() {
		m_stock.Save();
	}

	void IExporter.RestoreGraphicsState() {
		m_stock.Restore();
	}

	bool IExporter.SetCurrentFont(Font font) {
		Font unified = m_fonttable.AddFont(m_xml_factory, font);
		// A font the font table cannot unify is disposed, and false tells the caller it was
		// refused.
		if (unified == null) { font.Dispose(); return false; }

		m_stock.NewFont(unified);
		return true;
	}

	void IExporter.PaintShade(PatternBitmap pattern) {
	}

	void IExporter.SetCurrentColor(Color color) {
		// Only fill and stroke colours change the graphics state; a colour with any other purpose
		// is ignored.
		if (color.Purpose == ColorPurpose.Fill) {
			m_stock.NewFill(new ProxyObjects.ColorProxy(color));
		} else if (color.Purpose == ColorPurpose.Stroke) {
			m_stock.NewStroke(new ProxyObjects.ColorProxy(color));
		}
	}

	void IExporter.PushTransparencyGroup(TransparencyGroup info) {
	}

	void IExporter.PopTransparencyGroup(BlendInfo info) {
	}

	#endregion // IExporter

	#region Output Control

	private void ProcessOptions() {
		m_saveQuality = m_saveOptions.SaveQuality;
		m_naEmbeddedGraphices = m_saveOptions.EmbeddedGraphics;

		// Zero means unset and defaults to Vml. Any value other than Image, Vml or None raises an
		// error after the field is reset to Automatic.
		if (0 == m_naEmbeddedGraphices) {
			m_naEmbeddedGraphices = XSaveOptions.EmbeddedGraphicsType.Vml;
		} else if (XSaveOptions.EmbeddedGraphicsType.Image != m_naEmbeddedGraphices && XSaveOptions.EmbeddedGraphicsType.Vml != m_naEmbeddedGraphices && XSaveOptions.EmbeddedGraphicsType.None != m_naEmbeddedGraphices) {
			var ex = PDFException.Create(String.Format(KnownStrings.ERREmbeddedGraphicsType, m_naEmbeddedGraphices.ToString()));
			m_naEmbeddedGraphices = XSaveOptions.EmbeddedGraphicsType.Automatic;
			throw ex;
		}

		m_naSubstituteFonts = m_saveOptions.FontSubstitution;
		// An unset font substitution defaults to Missing.
		if (0 == m_naSubstituteFonts) { m_naSubstituteFonts = XSaveOptions.FontSubstitutionType.Missing; }
	}

	private static XmlDocument BuildDocStyles(XmlNameTable nameTable, OpenXmlFactory xml_factory) {
		XmlDocument styleDocument = new XmlDocument(nameTable);
		// Each AppendChild returns the node it appended, so styles, defaults and the document
		// default end up nested inside one another, with the literal size and language attributes
		// on the innermost element.
		styleDocument.
			AppendChild(xml_factory.NewElement(styleDocument, null, xml_factory.NewParam(KnownStrings.EltStyles))).
			AppendChild(xml_factory.NewElement(styleDocument, null, xml_factory.NewParam(KnownStrings.EltDefaults))).
			AppendChild(xml_factory.NewElementWithAttributes(styleDocument, null, xml_factory.NewParam(KnownStrings.EltDocDefault),
				xml_factory.NewParam(KnownStrings.SPrefixAttribute, KnownStrings.EltRunPropertiesDefault),
				xml_factory.NewParam(KnownStrings.WideningFontSize, "2"),
				xml_factory.NewParam(KnownStrings.WideningLanguage, "en-US")));
		return styleDocument;
	}

	public void WriteToPart(XmlDocument inDocument, PackagePart inPart) {
		// FileMode.Create replaces any earlier content of the part; the XML is written as UTF-8
		// without indentation and flushed before the writers close.
		using (StreamWriter writer = new StreamWriter(inPart.GetStream(FileMode.Create, FileAccess.Write), Encoding.UTF8)) {
			XmlWriterSettings info_writer = new XmlWriterSettings();
			info_writer.Indent = false;
			info_writer.NewLineOnAttributes = false;
			using (XmlWriter xmlWriter = XmlWriter.Create(writer, info_writer)) {
				inDocument.WriteTo(xmlWriter);
				xmlWriter.Flush();
			}
		}
	}

	private static bool CheckXPosition(double pPrevPos, double pXPos, double pMax) {
		// Returns true when the extent must be dropped: the end is negative, the start is past the
		// maximum, or the start is below the end while the end is at most zero or the start is at
		// least the maximum.
		return (pXPos < 0)
			|| (pPrevPos > pMax)
			|| (pPrevPos < pXPos && (pXPos <= 0 || pPrevPos >= pMax));
	}

	#endregion // output control

	#region objects and styles management

	public Style<ProxyFactoryT, PathT> AddStyle() {
		// Snapshots the current graphics state and keeps the first style seen for each hash, so
		// equal styles resolve to one shared instance.
		Style<ProxyFactoryT, PathT> style = CurrentStyle;
		if (false == m_hash_style.TryGetValue(style.Hash, out Style<ProxyFactoryT, PathT> exists)) {
			m_hash_style.Add(style.Hash, style);
			return style;
		} else {
			return exists;
		}
	}

	public Style<ProxyFactoryT, PathT> CurrentStyle {
		get { return new Style<ProxyFactoryT, PathT>(m_stock.Current); }
	}

	private RenderImage.EncodeParam BuildEncoderParam() {
		return new RenderImage.EncodeParam(m_options, m_saveQuality, OptionalImageFormats.None);
	}

	private string MakeHash(string pathHash, string bits) { return HashUtils.MakeHash(pathHash, AddStyle(), bits); }

	public HashableObject GetHashableObject(string inHash) {
		// Component 0 keys the object cache; a null component gives null, but a key missing from
		// the cache makes the indexer throw.
		string key = HashUtils.GetHashComponent(inHash, 0, 2);
		return null != key ? m_hash_obj[key] : null;
	}

	public Style<ProxyFactoryT, PathT> GetStyle(string inHash) {
		// Component 1 keys the style table, the same way component 0 keys the objects.
		string key = HashUtils.GetHashComponent(inHash, 1, 2);
		return null != key ? m_hash_style[key] : null;
	}

	public string GetObjectInfo(string inHash) {
		return HashUtils.GetHashComponent(inHash, 2, 3);
	}

	#endregion // objects management

	public WordPage WordPage { get { return m_page; } }
	public XmlDocument Document { get { return m_xml_document; } }
	public XmlElement Body { get { return m_xml_body; } }
	public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics { get { return m_naEmbeddedGraphices; } }
	public XSaveOptions.FontSubstitutionType FontSubstitution { get { return m_naSubstituteFonts; } }
	public Package XmlPackage { get { return m_xml_package; } }
	public PackagePart MainDocumentPart { get { return m_part_main; } }
	public ImageCache Images { get { return m_images; } }
	public int NextRelIdCounter() { return ++m_nRelIDCounter; }
	public CompressionOption Compression { get { return m_compressionOption; } }

	public FontTable<ProxyFactoryT, PathT> FontTable { get { return m_fonttable; } }

	public XmlNamespaceManager NameSpaceManager {
		get {
			// Built only once, with its own name table, which the main document and the style
			// document both share.
			if (null == m_ns_mgr) {
				var nameTable = new NameTable();

				// initialize 
				m_ns_mgr = new XmlNamespaceManager(nameTable);

				// These prefixes mirror the xmlns attributes that StartDoc puts on the document
				// element, with the main Word namespace added.
				m_ns_mgr.AddNamespace(KnownStrings.NsAttr, KnownStrings.WordNsVA);
				m_ns_mgr.AddNamespace(KnownStrings.NsVmlOffice, KnownStrings.NSOfficeUrn);
				m_ns_mgr.AddNamespace(KnownStrings.NsVml, KnownStrings.NSOfficeVectorUrn);
				m_ns_mgr.AddNamespace(KnownStrings.NsVmlW10, KnownStrings.NSOfficeWordUrn);
				m_ns_mgr.AddNamespace(KnownStrings.NsOmml, KnownStrings.NSOfficeMathUrn);
				m_ns_mgr.AddNamespace(KnownStrings.NsMce, KnownStrings.NSMceUrn);
				m_ns_mgr.AddNamespace(KnownStrings.NsWp, KnownStrings.NSOfficePicUrn);
				m_ns_mgr.AddNamespace(KnownStrings.NsW, KnownStrings.WordNsName);
				m_ns_mgr.AddNamespace(KnownStrings.NsMva, KnownStrings.NSWordMVUrn);
			}
			return m_ns_mgr;
		}
	}
}
}
