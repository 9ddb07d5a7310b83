/*
 * Turns a laid-out document into a WordprocessingML package written to a stream. StartDoc opens
 * the package, creates the main-document and font-table parts with their relationships, and builds
 * the in-memory w:document/w:body tree. Between StartPage and EndPage, text, paths and images are
 * registered in a per-page dictionary keyed by hash. Each is handed back to the layout as a
 * combined key of object hash, style hash and extra content info, which GetHashableObject,
 * GetStyle and GetObjectInfo split apart again. EndPage turns the layout's paragraphs into XML,
 * and EndDoc serializes the last page, writes both parts and closes the package.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal.Office
{
    internal sealed class WordExporter : IExporter, IDisposable
    {
        /// <summary>
        /// Namespace URIs. NameSpaceManager binds them to prefixes, and StartDoc writes some of
        /// them as attributes on the document root.
        /// </summary>
        public const string MainXmlNS = "http://www.w3.org/XML/1998/namespace";
        public const string CompatibilityNS = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        public const string OfficeNS = "urn:schemas-microsoft-com:office:office";
        public const string RelationshipsNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        public const string MathNS = "http://schemas.openxmlformats.org/officeDocument/2006/math";
        public const string VmlNS = "urn:schemas-microsoft-com:vml";
        public const string WordDrawingNS = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        public const string WordNS = "urn:schemas-microsoft-com:office:word";
        public const string WordprocessingNS = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public const string WordmlNamespace = "http://schemas.microsoft.com/office/word/2006/wordml";

        /// <summary>
        /// Save options from the Doc passed to StartDoc. InitializeOptions resolves them into
        /// m_embeddedGraphics and m_fontSubstitution.
        /// </summary>
        private XSaveOptions m_options;
        private ExporterFlags m_flags;
        private Package m_xmlPackage;
        /// <summary>
        /// Next page number. It starts at 1 in StartDoc and is post-incremented for each WordPage
        /// created.
        /// </summary>
        private int m_pagesWritten;
        private XSaveOptions.EmbeddedGraphicsType m_embeddedGraphics;
        private XSaveOptions.FontSubstitutionType m_fontSubstitution;
        /// <summary>
        /// The page being built. It is serialized and replaced by the next StartPage, or by EndDoc
        /// for the final page.
        /// </summary>
        private WordPage m_currentPage;
        private PackagePart m_mainDocumentPart;
        private PackagePart m_fontTablePackagePart;
        private XmlDocument m_document;
        private XmlElement m_body;
        private OpenXmlFactory m_factory;
        private FontTable m_fontTable;
        private XmlNamespaceManager m_nameSpaceManager;
        private GraphicsStack m_graphics;
        /// <summary>
        /// Per-page objects keyed by object hash. They are disposed and cleared at every StartPage,
        /// in EndDoc and in Dispose.
        /// </summary>
        private Dictionary<string, HashableObject> m_hashableObjects;
        /// <summary>
        /// Styles keyed by style hash. Nothing in this class clears them, so they persist across
        /// pages.
        /// </summary>
        private Dictionary<string, Style> m_styles;
        /// <summary>
        /// Per-page object id. It is reset to 1 in StartPage, incremented for every text object,
        /// and incremented for a drawing only when that drawing is new.
        /// </summary>
        private uint m_id;
        private ImageCache m_images;
        /// <summary>
        /// Shared counter behind every relationship id. NextRelIdCounter pre-increments it, so the
        /// first id is 1.
        /// </summary>
        private int m_relationshipIdCounter;
        private CompressionOption m_compressionOption;
        /// <summary>
        /// Scale factors default to 1 until StartDoc fills them from
        /// ExporterUtils.CalculateDocScale.
        /// </summary>
        private double m_xScale = 1d;
        private double m_yScale = 1d;

        public WordExporter()
        { m_flags = ExporterFlags.RequiresPageLayout | ExporterFlags.UseTextAscentDescent; m_graphics = new GraphicsStack(); m_hashableObjects = new Dictionary<string, HashableObject>(); m_styles = new Dictionary<string, Style>(); m_images = new ImageCache(); m_compressionOption = CompressionOption.Normal; }

        /// <summary>
        /// Releases resources without writing any XML into the parts. Fields that EndDoc has
        /// already nulled are skipped, so calling it after EndDoc only clears the collections
        /// again.
        /// </summary>
        public void Dispose()
        {
            if (m_currentPage != null)
            { m_currentPage.Dispose(); m_currentPage = null; }
            if (m_fontTable != null)
            { m_fontTable.Dispose(); m_fontTable = null; }
            // Closing here leaves the parts with whatever content they already have, because
            // WriteToPart is not called.
            if (m_xmlPackage != null)
            { m_xmlPackage.Close(); m_xmlPackage = null; }
            foreach (HashableObject hashableObject in m_hashableObjects.Values)
            {
                IDisposable disposable = hashableObject as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            m_hashableObjects.Clear();
            m_images.Clear();
        }

        WebAlvetor.ABCpdf12.Exporters.ExporterFlags WebAlvetor.ABCpdf12.Exporters.IExporter.RenderingFlags
        { get { return m_flags; } }

        /// <summary>
        /// Must run before any page call. Every later method relies on the package, parts,
        /// document, factory and font table created here.
        /// </summary>
        void WebAlvetor.ABCpdf12.Exporters.IExporter.StartDoc(Doc doc, System.IO.Stream stream)
        {
            m_options = doc.SaveOptions; InitializeOptions();
            ExporterUtils.CalculateDocScale(doc, out m_xScale, out m_yScale);
            // The stream is opened with FileMode.OpenOrCreate, and page numbering starts at 1.
            m_pagesWritten = 1; m_xmlPackage = Package.Open(stream, FileMode.OpenOrCreate);
            Uri mainDocumentPartUri = new Uri("/word/document.xml", UriKind.Relative);
            m_mainDocumentPart = m_xmlPackage.CreatePart(mainDocumentPartUri, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml", m_compressionOption);
            // With a fresh counter this yields "R" plus 16 hex digits. For example, counter 1
            // gives R0000000000000001.
            string id = string.Format("R{0:X016}", NextRelIdCounter());
            // Substring(1) drops the leading slash, so the package-level relationship targets
            // "word/document.xml" relative to the package root.
            m_xmlPackage.CreateRelationship(new Uri(mainDocumentPartUri.ToString().Substring(1), UriKind.Relative),
               TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument",
               id);
            m_fontTablePackagePart = m_xmlPackage.CreatePart(new Uri("/word/fontTable.xml", UriKind.Relative),
               "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml", m_compressionOption);
            // Draws from the same counter as the package relationship, so in a fresh exporter this
            // id is "rId2".
            m_mainDocumentPart.CreateRelationship(new Uri("/word/fontTable.xml", UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable",
               "rId" + NextRelIdCounter().ToString());
            // Getting NameSpaceManager here creates the namespace manager. EndDoc later reads
            // m_nameSpaceManager.NameTable directly, so that read depends on this call having
            // happened.
            m_document = new XmlDocument(NameSpaceManager.NameTable); const string prefix = "w";
            XmlElement root = m_document.CreateElement(prefix, "document", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.WordprocessingNS);
            root.SetAttribute("lang", MainXmlNS);
            root.SetAttribute("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            root.SetAttribute("o", "urn:schemas-microsoft-com:office:office");
            root.SetAttribute("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            root.SetAttribute("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            root.SetAttribute("v", "urn:schemas-microsoft-com:vml");
            root.SetAttribute("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            root.SetAttribute("w10", "urn:schemas-microsoft-com:office:word");
            m_document.AppendChild(root);
            m_body = m_document.CreateElement(prefix, "body", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.WordprocessingNS);
            root.AppendChild(m_body); m_factory = new OpenXmlFactory(WebAlvetor.ABCpdf12.Internal.Office.WordExporter.WordprocessingNS);
            m_fontTable = new FontTable(this);
        }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.EndDoc()
        {
            // Only the final page is given the body as its Parent before serializing. StartPage
            // serializes earlier pages with whatever Parent EndPage left.
            if (m_currentPage != null)
            { m_currentPage.Parent = m_body; m_currentPage.Serialize(m_factory, Document); m_currentPage.Dispose(); m_currentPage = null; }
            if (m_fontTable != null)
            { m_fontTable.Dispose(); m_fontTable = null; }
            // The main part receives the accumulated document. The font-table part receives a
            // newly built document from NewDocument rather than anything read from m_fontTable,
            // which has already been disposed at this point.
            if (m_xmlPackage != null)
            { WriteToPart(m_document, m_mainDocumentPart); WriteToPart(WebAlvetor.ABCpdf12.Internal.Office.WordExporter.NewDocument(m_nameSpaceManager.NameTable, m_factory), m_fontTablePackagePart); m_xmlPackage.Close(); m_xmlPackage = null; }
            foreach (HashableObject hashableObject in m_hashableObjects.Values)
            {
                IDisposable disposable = hashableObject as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            m_hashableObjects.Clear();
            m_images.Clear();
        }
        /// <summary>
        /// Flushes the previous page before starting a new one. It also resets the per-page id and
        /// drops all cached objects, so hashes are never looked up across pages.
        /// </summary>
        void WebAlvetor.ABCpdf12.Exporters.IExporter.StartPage(WebAlvetor.ABCpdf12.Exporters.PageInfo pi)
        {
            if (m_currentPage != null)
            { m_currentPage.Serialize(m_factory, Document); m_currentPage.Dispose(); m_currentPage = null; }
            m_id = 1;
            foreach (HashableObject hashableObject in m_hashableObjects.Values)
            {
                IDisposable disposable = hashableObject as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            m_hashableObjects.Clear();
            m_currentPage = new WebAlvetor.ABCpdf12.Internal.Office.WordPage(pi, m_pagesWritten++, m_xScale, m_yScale);
            // The PageInfo is disposed right after WordPage's constructor has used it, so the
            // caller must not reuse it.
            pi.Dispose();
        }
        /// <summary>
        /// Turns the page's layout into paragraphs. If the layout has none, it returns early, the
        /// page's Parent stays unchanged, and no paragraph XML is produced.
        /// </summary>
        void WebAlvetor.ABCpdf12.Exporters.IExporter.EndPage(WebAlvetor.ABCpdf12.Exporters.PageLayout pl)
        {
            if (!pl.HasLayout) return;
            m_currentPage.SetLayout(pl);
            // Sized for every layout paragraph. Only the first parCount slots get filled, because
            // off-page paragraphs are skipped.
            WebAlvetor.ABCpdf12.Internal.Office.WordParagraph[] pars = new WebAlvetor.ABCpdf12.Internal.Office.WordParagraph[pl.Paragraphs.Length];
            WebAlvetor.ABCpdf12.Internal.Office.WordParagraph par = null; WebAlvetor.ABCpdf12.Internal.Office.WordParagraph prev = null; int parCount = 0;
            try
            {
                for (int parId = 0; parId < pl.Paragraphs.Length; ++parId)
                {
                    // Each paragraph tests its own Top/Bottom and Left/Right spans against the
                    // page height and width, using IsLengthOutsidePage.
                    par = new WebAlvetor.ABCpdf12.Internal.Office.WordParagraph(this, pl.Paragraphs[parId], pl);
                    // kick out anything that can't appear in the visible portion of the document
                    if (IsLengthOutsidePage(par.Top, par.Bottom, m_currentPage.Height) || IsLengthOutsidePage(par.Left, par.Right, m_currentPage.Width))
                        par.Dispose();
                    else
                    {
                        // track this paragraph
                        pars[parCount] = par;
                        parCount++;
                        // track how they're connected
                        if (!par.Fixed)
                        {
                            // Only consecutive non-fixed paragraphs in the same column are
                            // chained. A column change breaks the chain, but the new paragraph
                            // still becomes prev. Fixed paragraphs are neither linked nor made
                            // prev.
                            if (prev != null && prev.Column == par.Column)
                            {
                                par.Previous = prev; prev.Next = par;
                            }
                            prev = par;
                        }
                    }
                }
                // clear out this pointer - it's either same as pars[parCount-1], or not added at all
                par = null;
                if (parCount > 0)
                {
                    // put these paragraphs around the layout
                    WebAlvetor.ABCpdf12.Internal.Office.WordParagraph.PageContext context;
                    // One context is passed by reference through all the Serialize calls, so state
                    // set by one paragraph is seen by the next, in layout order.
                    context = new WebAlvetor.ABCpdf12.Internal.Office.WordParagraph.PageContext();
                    for (int parId = 0; parId < parCount; ++parId)
                        pars[parId].Serialize(m_factory, ref context);
                    prev = pars[parCount - 1];
                }
                else
                {
                    // When every paragraph was discarded, an empty paragraph built from the layout
                    // supplies the elements. It stays in par, so the finally block disposes it.
                    par = new WebAlvetor.ABCpdf12.Internal.Office.WordParagraph(this, pl);
                    prev = par;
                    prev.CreateParagraphElements(m_factory);
                }
                // The page's Parent becomes the last paragraph's LastParPr. StartPage or EndDoc
                // then serializes the page with this Parent.
                m_currentPage.Parent = prev.LastParPr;
            }
            finally
            {
                // Disposes the placeholder paragraph and every kept paragraph, whether or not
                // serialization threw. Discarded paragraphs were already disposed inside the loop.
                if (par != null) par.Dispose();
                for (int parId = 0; parId < parCount; ++parId)
                    pars[parId].Dispose();
            }
        }

        /// <summary>
        /// Text is never de-duplicated. Each call gets a new id, and Dictionary.Add throws if a
        /// hash is ever repeated within a page.
        /// </summary>
        bool WebAlvetor.ABCpdf12.Exporters.IExporter.AddText(WebAlvetor.ABCpdf12.Exporters.TextObject to)
        {
            HashableTextObject textObject = new WebAlvetor.ABCpdf12.Internal.Office.HashableTextObject(to, m_id++);
            m_hashableObjects.Add(textObject.Hash, textObject);
            to.AddToLayout(CombineHashAndStyle(textObject.Hash,
            null));
            return true;
        }

        /// <summary>
        /// The drawing kind follows EmbeddedGraphics. With None, the method returns before touching
        /// the layout, so the path is dropped.
        /// </summary>
        void WebAlvetor.ABCpdf12.Exporters.IExporter.AddPath(WebAlvetor.ABCpdf12.Exporters.PathObject po)
        {
            WebAlvetor.ABCpdf12.Internal.Office.Drawing drawing = null;
            switch (EmbeddedGraphics)
            {
                case XSaveOptions.EmbeddedGraphicsType.Image: drawing = new WebAlvetor.ABCpdf12.Internal.Office.DrawingPicture(this, Document, m_id); break;
                case XSaveOptions.EmbeddedGraphicsType.Vml: drawing = new WebAlvetor.ABCpdf12.Internal.Office.DrawingPath(this, Document, m_id); break;
                default: return;
            }
            // The path is added before the lookup, so the hash that is checked is the one after
            // AddPath.
            string contentRefInfo = drawing.AddPath(po);
            HashableObject cachedDrawing;
            // On a hash match, the new drawing is disposed and the cached one is referenced. The
            // image is embedded and the id advanced only on the first occurrence.
            if (!m_hashableObjects.TryGetValue(drawing.Hash, out cachedDrawing))
            {
                if (drawing.Image != null) drawing.Image.Embed();
                m_id++; m_hashableObjects.Add(drawing.Hash, drawing);
            }
            else { drawing.Dispose(); drawing = (Drawing)cachedDrawing; }
            po.AddToLayout(CombineHashAndStyle(drawing.Hash, contentRefInfo));
        }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.AddImage(WebAlvetor.ABCpdf12.Exporters.ImageBitmap ib)
        {
            // Unlike AddPath, the lookup uses the drawing's hash before any bitmap is added. On a
            // hit, AddBitmap runs on the cached drawing to obtain the content info.
            WebAlvetor.ABCpdf12.Internal.Office.DrawingPicture drawing = new WebAlvetor.ABCpdf12.Internal.Office.DrawingPicture(this, Document, m_id);
            string contentRefInfo; HashableObject cachedDrawing;
            if (!m_hashableObjects.TryGetValue(drawing.Hash, out cachedDrawing))
            {
                contentRefInfo = drawing.AddBitmap(ib);
                if (drawing.Image != null) drawing.Image.Embed();
                m_id++; m_hashableObjects.Add(drawing.Hash, drawing);
            }
            else
            {
                drawing.Dispose(); drawing = (DrawingPicture)cachedDrawing;
                contentRefInfo = drawing.AddBitmap(ib);
            }
            ib.AddToLayout(CombineHashAndStyle(drawing.Hash, contentRefInfo));
        }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.AddClip(WebAlvetor.ABCpdf12.Exporters.ClipRegion cr)
        {
            m_graphics.NewClip(new WebAlvetor.ABCpdf12.Internal.Office.ProxyObjects.GeometryProxy(cr));
        }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.SaveGraphicsState()
        { m_graphics.Save(); }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.RestoreGraphicsState()
        { m_graphics.Restore(); }

        /// <summary>
        /// If the font table returns null, the font is disposed and false is returned without
        /// changing the graphics state. Otherwise the font returned by AddFont, not necessarily fo,
        /// becomes current.
        /// </summary>
        bool WebAlvetor.ABCpdf12.Exporters.IExporter.SetCurrentFont(WebAlvetor.ABCpdf12.Exporters.Font fo)
        { WebAlvetor.ABCpdf12.Exporters.Font mfont = m_fontTable.AddFont(m_factory, fo); if (mfont == null) { fo.Dispose(); return false; } m_graphics.NewFont(mfont); return true; }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.PaintShade(WebAlvetor.ABCpdf12.Exporters.PatternBitmap pb)
        { }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.SetCurrentColor(WebAlvetor.ABCpdf12.Exporters.Color color)
        {
            // Only Fill and Stroke purposes update the graphics state. Any other purpose is
            // ignored.
            if (color.Purpose == ColorPurpose.Fill)
                m_graphics.NewFill(new WebAlvetor.ABCpdf12.Internal.Office.ProxyObjects.ColorProxy(color));
            else if (color.Purpose == ColorPurpose.Stroke)
                m_graphics.NewStroke(new WebAlvetor.ABCpdf12.Internal.Office.ProxyObjects.ColorProxy(color));
        }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.PushTransparencyGroup(WebAlvetor.ABCpdf12.Exporters.TransparencyGroup tg)
        { }

        void WebAlvetor.ABCpdf12.Exporters.IExporter.PopTransparencyGroup(WebAlvetor.ABCpdf12.Exporters.BlendInfo bi)
        { }

        /// <summary>
        /// Resolves the Auto values. Auto graphics becomes Vml, and Auto font substitution becomes
        /// Missing. Image, Vml and None pass through unchanged, and any other graphics value throws
        /// a PDFException.
        /// </summary>
        private void InitializeOptions()
        {
            if (m_options.EmbeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Auto)
                m_embeddedGraphics = XSaveOptions.EmbeddedGraphicsType.Vml;
            else
            {
                switch (m_options.EmbeddedGraphics)
                {
                    case XSaveOptions.EmbeddedGraphicsType.Image:
                    case XSaveOptions.EmbeddedGraphicsType.Vml:
                    case XSaveOptions.EmbeddedGraphicsType.None:
                        m_embeddedGraphics = m_options.EmbeddedGraphics; break;
                    default: throw PDFException.Create(string.Format("Unsupported EmbeddedGraphic {0}", m_options.EmbeddedGraphics.ToString()));
                }
            }
            m_fontSubstitution = m_options.FontSubstitution == XSaveOptions.FontSubstitutionType.Auto ? XSaveOptions.FontSubstitutionType.Missing : m_options.FontSubstitution;
        }

        /// <summary>
        /// Builds a fonts element containing one font element with a family child whose val is
        /// "auto", pitch "variable" and charset "0". It shares the given name table.
        /// </summary>
        static private XmlDocument NewDocument(XmlNameTable nameTable, WebAlvetor.ABCpdf12.Internal.Office.OpenXmlFactory factory)
        {
            XmlDocument newDoc = new XmlDocument(nameTable);
            newDoc.AppendChild(factory.NewElement(newDoc, null, factory.NewParam("fonts")))
                  .AppendChild(factory.NewElement(newDoc, null, factory.NewParam("font")))
                  .AppendChild(factory.NewElementWithAttributes(newDoc, null, factory.NewParam("family"), new WebAlvetor.ABCpdf12.Internal.Office.OpenXmlFactory.XmlParam[] { factory.NewParam("val", "auto"), factory.NewParam("pitch", "variable"), factory.NewParam("charset", "0") }));
            return newDoc;
        }

        /// <summary>
        /// FileMode.Create replaces any earlier content of the part. The XmlWriter is disposed
        /// before the StreamWriter, so its output is flushed into the part stream before that
        /// stream closes.
        /// </summary>
        public void WriteToPart(XmlDocument document, PackagePart part)
        {
            using (StreamWriter writer = new StreamWriter(part.GetStream(FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8))
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Indent = false; settings.NewLineOnAttributes = false;
                using (XmlWriter writer2 = XmlWriter.Create(writer, settings))
                {
                    document.WriteTo(writer2);
                    writer2.Flush();
                }
            }
        }

        /// <summary>
        /// Returns true when span a..b cannot be seen within 0..l. For example, with l=100: (-5,0)
        /// is outside because it ends at zero; (100,120) is outside because it starts at l; (50,60)
        /// is kept; and the empty span (0,0) is kept because a&lt;b fails.
        /// </summary>
        static private bool IsLengthOutsidePage(double a, double b, double l)
        {
            return (b < 0 || a > l || (a < b && (b <= 0 || a >= l)));
        }

        /// <summary>
        /// De-duplicates styles by hash. The first Style registered for a hash is returned for all
        /// later equal styles, so callers share one instance.
        /// </summary>
        public Style AddStyle()
        {
            Style style = CurrentStyle, s;
            if (!m_styles.TryGetValue(style.Hash, out s)) { m_styles.Add(style.Hash, style); return style; }
            return s;
        }

        /// <summary>
        /// Builds a new Style from the top of the graphics stack on every access.
        /// </summary>
        public Style CurrentStyle
        { get { return new Style(m_graphics.Current); } }

        /// <summary>
        /// The result goes to AddToLayout. Its components are read back by GetHashableObject
        /// (component 0), GetStyle (component 1) and GetObjectInfo (component 2).
        /// </summary>
        private string CombineHashAndStyle(string objectHash, string contentRefInfo)
        {
            return HashUtils.MakeHash(objectHash, AddStyle(), contentRefInfo);
        }

        public HashableObject GetHashableObject(string hash)
        {
            // A null component gives null. A component that is missing from the dictionary makes
            // the indexer throw KeyNotFoundException.
            string component = HashUtils.GetHashComponent(hash, 0, 2);
            return component != null ? m_hashableObjects[component] : null;
        }

        public Style GetStyle(string hash)
        {
            string component = HashUtils.GetHashComponent(hash, 1, 2);
            return component != null ? m_styles[component] : null;
        }

        public string GetObjectInfo(string hash)
        { return HashUtils.GetHashComponent(hash, 2, 3); }

        public WordPage WordPage
        { get { return m_currentPage; } }

        public XmlDocument Document
        { get { return m_document; } }

        public XmlElement Body
        { get { return m_body; } }

        public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics
        { get { return m_embeddedGraphics; } }

        public XSaveOptions.FontSubstitutionType FontSubstitution
        { get { return m_fontSubstitution; } }

        public Package XmlPackage
        { get { return m_xmlPackage; } }

        public PackagePart MainDocumentPart
        { get { return m_mainDocumentPart; } }

        public ImageCache Images
        { get { return m_images; } }

        public CompressionOption Compression
        { get { return m_compressionOption; } }

        public FontTable FontTable
        { get { return m_fontTable; } }

        public int NextRelIdCounter()
        { return ++m_relationshipIdCounter; }

        /// <summary>
        /// Created on first access with a new NameTable, which both XML documents share. The "cp"
        /// prefix here differs from the "mc" attribute written on the root in StartDoc.
        /// </summary>
        public XmlNamespaceManager NameSpaceManager
        {
            get
            {
                if (m_nameSpaceManager == null)
                {
                    System.Xml.NameTable nt = new System.Xml.NameTable();
                    m_nameSpaceManager = new XmlNamespaceManager(nt);
                    m_nameSpaceManager.AddNamespace("xml", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.MainXmlNS);
                    m_nameSpaceManager.AddNamespace("cp", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.CompatibilityNS);
                    m_nameSpaceManager.AddNamespace("o", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.OfficeNS);
                    m_nameSpaceManager.AddNamespace("r", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.RelationshipsNS);
                    m_nameSpaceManager.AddNamespace("m", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.MathNS);
                    m_nameSpaceManager.AddNamespace("v", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.VmlNS);
                    m_nameSpaceManager.AddNamespace("wp", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.WordDrawingNS);
                    m_nameSpaceManager.AddNamespace("w", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.WordprocessingNS);
                    m_nameSpaceManager.AddNamespace("w10", WebAlvetor.ABCpdf12.Internal.Office.WordExporter.WordNS);
                }
                return m_nameSpaceManager;
            }
        }
    }

}
