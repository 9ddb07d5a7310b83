/*
 * Turns a rendered document into a WordprocessingML package written to a stream. The caller drives
 * it through IExporter: StartDoc, then for each page StartPage, the Add, Set and graphics-state
 * calls and EndPage, then EndDoc. Each drawn item is stored in a per-page dictionary under its
 * hash. The layout receives a combined key made of that hash, the interned style built from the
 * graphics stack, and extra XML, which GetHashableObject, GetStyle and GetObjectInfo split apart
 * again. A page's section properties are serialized only when the next page starts or the document
 * ends, under the element EndPage made the page's parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	/// <summary>
	/// Class that handles the creation of MS Word XML format
	/// </summary>
	internal sealed class WordExporter<ProxyFactoryT, PathT> : WordExporterBase, Exporters.IExporter, IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		/// <summary>
		/// CTOR
		/// </summary>
		public WordExporter(ProxyObjects.ProxyOptions options)
		{
			// The options object is owned from here on, and Dispose disposes it.
			this.mopt = options;
			// These flags are what IExporter.RenderingFlags reports to the caller.
			this.mflags = Exporters.ExporterFlags.RequiresPageLayout | Exporters.ExporterFlags.UseTextAscentDescent;
			this.mgstack = new GraphicsStack<ProxyFactoryT, PathT>();
			this.mdo = new Dictionary<string, HashableObject>();
			this.mstyles = new Dictionary<string, Style<ProxyFactoryT, PathT>>();
			this.mimagecache = new ImageCache();
			// Every part created in StartDoc uses this setting, and nothing in this class changes
			// it afterwards.
			this.mcomp = CompressionOption.NotCompressed;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			// EndDoc nulls the page, font table and package, so after it these steps are skipped;
			// calling Dispose without EndDoc closes the package with whatever parts exist.
			if (this.mpage != null)
			{
				this.mpage.Dispose();
				this.mpage = null;
			}
			if (this.mfonttable != null)
			{
				this.mfonttable.Dispose();
				this.mfonttable = null;
			}
			if (this.mpackage != null)
			{
				this.mpackage.Close();
				this.mpackage = null;
			}
			if (this.mdo != null)
			{
				// Only stored objects that implement IDisposable are released; the rest are just
				// dropped by Clear.
				foreach (HashableObject ho in this.mdo.Values)
				{
					var d = ho as IDisposable;
					if (d != null)
					{
						d.Dispose();
					}
				}
				this.mdo.Clear();
			}
			if (this.mimagecache != null)
			{
				this.mimagecache.Clear();
			}
			if (this.mopt != null)
			{
				this.mopt.Dispose();
			}
		}

		/// <summary>
		/// Rendering flags
		/// </summary>
		Exporters.ExporterFlags IExporter.RenderingFlags
		{
			get { return this.mflags; }
		}

		/// <summary>
		/// Start document
		/// </summary>
		void IExporter.StartDoc(Doc doc, Stream outputStream)
		{
			// SetMembers reads these options and throws on an unsupported embedded graphics type,
			// so it runs before the package is opened.
			this.msaveoptions = doc.SaveOptions;
			this.SetMembers();
			// The scale factors are handed to every WordPage to build its transform.
			ExporterUtils.CalculateDocScale(doc, out this.mscalex, out this.mscaley);
			// golden rules
			this.mpagecount = 1;
			// The package stays open on the caller's stream until EndDoc or Dispose closes it.
			this.mpackage = Package.Open(outputStream, FileMode.OpenOrCreate);
			string mdp = "/word/document.xml";
			string mime = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
			this.mmainpart = this.mpackage.CreatePart(new Uri(mdp, UriKind.Relative), mime, this.Compression);
			// NextRelIdCounter pre-increments from zero, so this relationship is rId1 and the font
			// table's is rId2.
			string id = string.Format("rId{0}", this.NextRelIdCounter());
			// Substring(1) drops the leading slash, so the package-level target is
			// "word/document.xml".
			this.mpackage.CreateRelationship(new Uri(mdp.Substring(1), UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument", id);
			this.mpartfonttable = this.mpackage.CreatePart(new Uri("/word/fontTable.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml", this.Compression);
			// The font table relationship belongs to the main document part, not to the package.
			this.mmainpart.CreateRelationship(new Uri("/word/fontTable.xml", UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable", "rId" + this.NextRelIdCounter().ToString());
			// Document
			this.mdoc = new XmlDocument(this.NameSpaceManager.NameTable);
			// The extra prefixes are declared once on the root element.
			XmlElement elemDocument = this.mdoc.CreateElement("w:document", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			elemDocument.SetAttribute("xmlns:sv", "http://schemas.microsoft.com/office/2006/xmlPackage");
			elemDocument.SetAttribute("xmlns:wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
			elemDocument.SetAttribute("xmlns:wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
			elemDocument.SetAttribute("xmlns:wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
			elemDocument.SetAttribute("xmlns:wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
			elemDocument.SetAttribute("xmlns:w14", "http://schemas.microsoft.com/office/word/2010/wordml");
			elemDocument.SetAttribute("xmlns:v", "urn:schemas-microsoft-com:vml");
			elemDocument.SetAttribute("xmlns:wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
			this.mdoc.AppendChild(elemDocument);
			this.mbody = this.mdoc.CreateElement("w:body", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			elemDocument.AppendChild(this.mbody);
			this.mfactory = new OpenXmlFactory("http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			this.mfonttable = new FontTable<ProxyFactoryT, PathT>(this);
		}

		/// <summary>
		/// End document
		/// </summary>
		void IExporter.EndDoc()
		{
			// The last page's section properties go directly under w:body, where WordprocessingML
			// puts the final section; earlier pages were parented by EndPage inside their last
			// paragraph's properties.
			if (this.mpage != null)
			{
				this.mpage.Parent = this.mbody;
				this.mpage.Serialize(this.mfactory, this.Document);
				this.mpage.Dispose();
				this.mpage = null;
			}
			if (this.mfonttable != null)
			{
				// The font table object is released before the parts are written; the font table
				// part receives the fixed document from CreateFontTable.
				this.mfonttable.Dispose();
				this.mfonttable = null;
			}
			if (this.mpackage != null)
			{
				// Writing happens only while the package is still open, that is, after StartDoc
				// and before any Dispose.
				this.WriteToPart(this.mdoc, this.mmainpart);
				// create things
				XmlDocument fonttable = WordExporter<ProxyFactoryT, PathT>.CreateFontTable(this.mns.NameTable, this.mfactory);
				//write things
				this.WriteToPart(fonttable, this.mpartfonttable);
				// Closing the package flushes all parts into the output stream.
				this.mpackage.Close();
				this.mpackage = null;
			}
			foreach (HashableObject ho in this.mdo.Values)
			{
				var d = ho as IDisposable;
				if (d != null)
				{
					d.Dispose();
				}
			}
			this.mdo.Clear();
			this.mimagecache.Clear();
		}

		/// <summary>
		/// Start page
		/// </summary>
		void IExporter.StartPage(PageInfo pageInfo)
		{
			// Serializes the previous page now that EndPage has set its parent to the last
			// paragraph's properties.
			if (this.mpage != null)
			{
				this.mpage.Serialize(this.mfactory, this.Document);
				this.mpage.Dispose();
				this.mpage = null;
			}
			// new page
			this.mcount = 1;
			foreach (HashableObject ho in this.mdo.Values)
			{
				var d = ho as IDisposable;
				if (d != null)
				{
					d.Dispose();
				}
			}
			this.mdo.Clear();
			// Post-increment: the first page gets 1, the next 2.
			this.mpage = new WordPage(pageInfo, this.mpagecount++, this.mscalex, this.mscaley);
			// The page info is disposed here. WordPage's constructor has already pushed the
			// transform and boxes back into it through Update, and the caller must not use it
			// afterwards.
			pageInfo.Dispose();
		}

		/// <summary>
		/// End page
		/// </summary>
		void IExporter.EndPage(PageLayout layout)
		{
			// Without a layout no paragraphs are produced and the page's parent is left unset.
			if (layout.HasLayout == false) { return; }
			// The columns are taken from the layout and the margins fixed before any paragraph is
			// built.
			this.mpage.SetLayout(layout);
			// Sized for every paragraph, but only the first count slots are filled, since off-page
			// paragraphs are skipped.
			var paragraphs = new WordParagraph<ProxyFactoryT, PathT>[layout.Paragraphs.Length];
			WordParagraph<ProxyFactoryT, PathT> em = null;
			WordParagraph<ProxyFactoryT, PathT> lastpara = null;
			int count = 0;
			try
			{
				for (int i = 0; i < layout.Paragraphs.Length; i++)
				{
					em = new WordParagraph<ProxyFactoryT, PathT>(this, layout.Paragraphs[i], layout);
					// check para is within the page, if not do not serialized
					if (WordExporter<ProxyFactoryT, PathT>.Subset(em.Top, em.Bottom, this.mpage.Height) ||
						WordExporter<ProxyFactoryT, PathT>.Subset(em.Left, em.Right, this.mpage.Width))
					{
						// Subset flagged the vertical or horizontal extent against the page size.
						// For example, with a page height of 792, Top 800 and Bottom 700 give x >
						// z, so the paragraph is disposed and skipped.
						em.Dispose();
						continue;
					}
					paragraphs[count] = em;
					count++;
					// Only flowing paragraphs are chained through Previous and Next; fixed ones
					// are serialized but left out of the chain, and a column change starts a new
					// chain.
					if (em.Fixed == false)
					{
						// check to see if the paragraphs are linked, often a new column doesnt need a link.
						if (lastpara != null && lastpara.Column == em.Column)
						{
							em.Previous = lastpara;
							lastpara.Next = em;
						}
						lastpara = em;
					}
				}
				// em now points at a paragraph that is either stored or already disposed, so
				// clearing it keeps finally from disposing it again.
				em = null;
				if (count > 0)
				{
					// One PageContext is passed by ref through every paragraph, so values such as
					// the column break count carry from one paragraph to the next.
					WordParagraph<ProxyFactoryT, PathT>.PageContext pc = new WordParagraph<ProxyFactoryT, PathT>.PageContext();
					for (int i = 0; i < count; i++)
					{
						paragraphs[i].Serialize(this.mfactory, ref pc);
					}
					lastpara = paragraphs[count - 1];
				}
				else
				{
					// With no kept paragraphs, an empty one is built so the page still has a
					// paragraph properties element to hold its section break.
					em = new WordParagraph<ProxyFactoryT, PathT>(this, layout);
					lastpara = em;
					lastpara.CreateParagraphElements(this.mfactory);
				}
				// This page's section properties are written into the last paragraph's properties
				// when the next StartPage or EndDoc serializes the page.
				this.mpage.Parent = lastpara.LastParPr;
			}
			finally
			{
				// Disposes the placeholder paragraph or one left in em by an exception; the stored
				// paragraphs are disposed by the loop below on success as well.
				if (em != null)
				{
					em.Dispose();
				}
				for (int i = 0; i < count; i++)
				{
					paragraphs[i].Dispose();
				}
			}
		}

		/// <summary>
		/// AddText
		/// </summary>
		bool IExporter.AddText(TextObject to)
		{
			// The object takes the current counter value, which then advances. Dictionary.Add
			// throws if the hash is already present, whereas AddPath and AddImage look the hash up
			// first and reuse.
			HashableTextObject hto = new HashableTextObject(to, this.mcount++);
			this.mdo.Add(hto.Hash, hto);
			// The layout gets the combined key of the text hash and the current style, with no
			// extra XML.
			to.AddToLayout(this.CalculateShapeHash(hto.Hash, null));
			return true;
		}

		/// <summary>
		/// Add a path
		/// </summary>
		void IExporter.AddPath(PathObject po)
		{
			Drawing<ProxyFactoryT, PathT> draw;
			// None, or any unlisted value, drops the path without adding anything to the layout.
			switch (this.EmbeddedGraphics)
			{
				case XSaveOptions.EmbeddedGraphicsType.Vml:
					draw = new DrawingPath<ProxyFactoryT, PathT>(this, this.Document, this.mcount);
					break;
				case XSaveOptions.EmbeddedGraphicsType.Image:
					draw = new DrawingPicture<ProxyFactoryT, PathT>(this, this.Document, this.mcount);
					break;
				case XSaveOptions.EmbeddedGraphicsType.None:
				default:
					return;
			}
			string otherXml;
			RenderImage.EncodeParam imageEncode = this.GetEncodeParameters();
			// The extra XML comes from this new drawing even when the drawing is then discarded in
			// favour of an identical stored one.
			otherXml = draw.AddPath(po, imageEncode);
			
			HashableObject existing;
			// A new hash embeds the image (only pictures have one), advances the counter and keeps
			// the drawing. A repeat disposes the new drawing and reuses the stored one without
			// advancing the counter, so the next object gets the same id.
			if (this.mdo.TryGetValue(draw.Hash, out existing) == false)
			{
				if (draw.Image != null)
				{
					draw.Image.Embed(imageEncode);
				}

				this.mcount++;
				this.mdo.Add(draw.Hash, draw);
			}
			else
			{
				draw.Dispose();
				draw = (Drawing<ProxyFactoryT, PathT>)existing;
			}
			po.AddToLayout(this.CalculateShapeHash(draw.Hash, otherXml));
		}

		/// <summary>
		/// Add an image
		/// </summary>
		void IExporter.AddImage(ImageBitmap ibi)
		{
			DrawingPicture<ProxyFactoryT, PathT> draw = new DrawingPicture<ProxyFactoryT, PathT>(this, this.Document, this.mcount);
			string otherXml;
			HashableObject existing;
			// The lookup uses the hash the drawing has straight after construction, before
			// AddBitmap; on a hit, AddBitmap runs on the stored drawing to produce this use's
			// extra XML.
			if (this.mdo.TryGetValue(draw.Hash, out existing) == false)
			{
				otherXml = draw.AddBitmap(ibi);
				if (draw.Image != null)
				{
					RenderImage.EncodeParam encode = this.GetEncodeParameters();
					draw.Image.Embed(in encode);
				}

				this.mcount++;
				this.mdo.Add(draw.Hash, draw);
			}
			else
			{
				draw.Dispose();
				draw = (DrawingPicture<ProxyFactoryT, PathT>)existing;
				otherXml = draw.AddBitmap(ibi);
			}
			ibi.AddToLayout(this.CalculateShapeHash(draw.Hash, otherXml));
		}

		/// <summary>
		/// Add a clip
		/// </summary>
		void IExporter.AddClip(ClipRegion cr)
		{
			// Clips, saves, restores, fonts and colours all change the graphics stack, whose
			// current state becomes the style of the next object added.
			this.mgstack.NewClip(new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(cr, null));
		}

		/// <summary>
		/// Need to save the graphics state
		/// </summary>
		void IExporter.SaveGraphicsState()
		{
			this.mgstack.Save();
		}

		/// <summary>
		/// Restore the graphics state
		/// </summary>
		void IExporter.RestoreGraphicsState()
		{
			this.mgstack.Restore();
		}

		/// <summary>
		/// SetCurrentFont
		/// </summary>
		bool IExporter.SetCurrentFont(Font font)
		{
			// The font table may return a different Font than the one passed, and that returned
			// object is what goes on the stack.
			Font addFont = this.mfonttable.AddFont(this.mfactory, font);
			if (addFont == null)
			{
				// On rejection the font is disposed here, and false tells the caller the font was
				// not set.
				font.Dispose();
				return false;
			}
			this.mgstack.NewFont(addFont);
			return true;
		}

		/// <summary>
		/// Render a shade
		/// </summary>
		void IExporter.PaintShade(PatternBitmap shade)
		{
			// no support.
		}


		/// <summary>
		/// Set the current color
		/// </summary>
		void IExporter.SetCurrentColor(Color color)
		{
			// Colours with any other purpose are ignored.
			if (color.Purpose == ColorPurpose.Fill)
			{
				this.mgstack.NewFill(new ProxyObjects.ColorProxy(color));
			}
			else if (color.Purpose == ColorPurpose.Stroke)
			{
				this.mgstack.NewStroke(new ProxyObjects.ColorProxy(color));
			}
		}

		/// <summary>
		/// Start transparency group - not handled here
		/// </summary>
		void IExporter.PushTransparencyGroup(TransparencyGroup transparencyGroup)
		{
		}

		/// <summary>
		/// End transparency group - not handed here
		/// </summary>
		void IExporter.PopTransparencyGroup(BlendInfo blendInfo)
		{
		}

		/// <summary>
		/// Set members
		/// </summary>
		void SetMembers()
		{
			// The quality replaces the field's default of 75 and feeds every image encoding
			// through GetEncodeParameters.
			this.mimagequal = this.msaveoptions.SaveQuality;
			this.memb = this.msaveoptions.EmbeddedGraphics;
			// Automatic resolves to Vml, and Image, Vml and None pass through. Any other value
			// throws after the field is reset to Automatic.
			if (this.memb == XSaveOptions.EmbeddedGraphicsType.Automatic)
			{
				this.memb = XSaveOptions.EmbeddedGraphicsType.Vml;
			}
			else if (this.memb != XSaveOptions.EmbeddedGraphicsType.Image &&
					 this.memb != XSaveOptions.EmbeddedGraphicsType.Vml &&
					 this.memb != XSaveOptions.EmbeddedGraphicsType.None)
			{
				Exception e = PDFException.Create(string.Format("EmbeddedFills '{0}'.", this.memb.ToString()));
				this.memb = XSaveOptions.EmbeddedGraphicsType.Automatic;
				throw e;
			}
			this.mfonsub = this.msaveoptions.FontSubstitution;
			// Automatic font substitution resolves to Missing.
			if (this.mfonsub == XSaveOptions.FontSubstitutionType.Automatic)
			{
				this.mfonsub = XSaveOptions.FontSubstitutionType.Missing;
			}
		}

		/// <summary>
		/// Create empty font table
		/// </summary>
		static XmlDocument CreateFontTable(XmlNameTable tbl, OpenXmlFactory fact)
		{
			XmlDocument doc = new XmlDocument(tbl);
			// Each AppendChild returns the appended node, so fonts contains defaultFonts, which
			// contains one font element with a fixed name, charset and family.
			doc.AppendChild(fact.NewElement(doc, null, fact.NewParam("fonts"))).
				AppendChild(fact.NewElement(doc, null, fact.NewParam("defaultFonts"))).
				AppendChild(fact.NewElementWithAttributes(doc, null, fact.NewParam("font"),
				new OpenXmlFactory.XmlParam[] {
				fact.NewParam("wordml:w:val", "Times New Roman"),
				fact.NewParam("wordml:w:charset", "00"),
				fact.NewParam("wordml:w:family", "Roman")}));
			return doc;
		}

		/// <summary>
		/// Write content to linked package parts
		/// </summary>
		public void WriteToPart(XmlDocument doc, PackagePart part)
		{
			using StreamWriter sw = new StreamWriter(part.GetStream(FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8);
			// The part stream is opened with FileMode.Create, so earlier content is replaced. The
			// output is UTF-8 without indentation, and the using declarations dispose the
			// XmlWriter before the StreamWriter.
			XmlWriterSettings settings = new XmlWriterSettings() { Indent = false, NewLineOnAttributes = false };
			using XmlWriter xw = XmlWriter.Create(sw, settings);
			doc.WriteTo(xw);
			xw.Flush();
		}

		/// <summary>
		/// Are two values either side of a third?
		/// </summary>
		static bool Subset(double x, double y, double z)
		{
			// True marks the extent as off the page. Taking (Top, Bottom, size): (500, 100, 792)
			// fails all three tests and is kept; (800, 700, 792) is caught by x > z; (300, -10,
			// 792) by y < 0; (-5, 0, 792) by the last clause, since x < y and y <= 0.
			return (y < 0) || (x > z) || (x < y && (y <= 0 || x >= z));
		}

		/// <summary>
		/// Add a style
		/// </summary>
		public Style<ProxyFactoryT, PathT> AddStyle()
		{
			// Styles are interned by hash: the first instance with a given hash is kept and
			// returned for every later equal style, so GetStyle can find it from a shape key.
			Style<ProxyFactoryT, PathT> s = this.CurrentStyle;
			Style<ProxyFactoryT, PathT> existing;
			if (this.mstyles.TryGetValue(s.Hash, out existing) == false)
			{
				this.mstyles.Add(s.Hash, s);
				return s;
			}
			else
			{
				return existing;
			}
		}

		/// <summary>
		/// CurrentStyle
		/// </summary>
		public Style<ProxyFactoryT, PathT> CurrentStyle
		{
			get
			{
				// Every read builds a new Style from the stack's current state; AddStyle swaps it
				// for the interned instance.
				return new Style<ProxyFactoryT, PathT>(this.mgstack.Current);
			}
		}

		#region Helper Methods
		/// <summary>
		/// GetEncodeParameters
		/// </summary>
		RenderImage.EncodeParam GetEncodeParameters()
		{
			// Built fresh on each call from the options, the saved quality and no optional
			// formats.
			return new RenderImage.EncodeParam(this.mopt, this.mimagequal, OptionalImageFormats.None);
		}

		/// <summary>
		/// CalculateShapeHash
		/// </summary>
		string CalculateShapeHash(string ownHash, string otherInfo)
		{
			// The components are the object hash, the interned style and the extra XML, in that
			// order; the getters below read them back by position.
			return HashUtils.MakeHash(ownHash, this.AddStyle(), otherInfo);
		}

		/// <summary>
		/// Get HashableObject with hash
		/// </summary>
		public HashableObject GetHashableObject(string hash)
		{
			string specific = HashUtils.GetHashComponent(hash, 0, 2);
			// A null component gives null. A component missing from the dictionary makes the
			// indexer throw, as happens for keys made on an earlier page.
			return specific != null ? this.mdo[specific] : null;
		}

		/// <summary>
		/// Get style with hash
		/// </summary>
		public Style<ProxyFactoryT, PathT> GetStyle(string hash)
		{
			string specific = HashUtils.GetHashComponent(hash, 1, 2);
			return specific != null ? this.mstyles[specific] : null;
		}

		/// <summary>
		/// Get general properties with hash
		/// </summary>
		public string GetObjectInfo(string hash)
		{
			return HashUtils.GetHashComponent(hash, 2, 3);
		}
		/// <summary>
		/// WordPage
		/// </summary>
		public WordPage WordPage
		{
			get { return this.mpage; }
		}
		/// <summary>
		/// Document
		/// </summary>
		public XmlDocument Document
		{
			get { return this.mdoc; }
		}
		/// <summary>
		/// Document.Body
		/// </summary>
		public XmlElement Body
		{
			get { return this.mbody; }
		}
		/// <summary>
		/// memb
		/// </summary>
		public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics
		{
			get { return this.memb; }
		}
		/// <summary>
		/// mfonsub
		/// </summary>
		public XSaveOptions.FontSubstitutionType FontSubstitution
		{
			get { return this.mfonsub; }
		}
		/// <summary>
		/// mpackage
		/// </summary>
		public Package XmlPackage
		{
			get { return this.mpackage; }
		}
		/// <summary>
		/// mmainpart
		/// </summary>
		public PackagePart MainDocumentPart
		{
			get { return this.mmainpart; }
		}
		/// <summary>
		/// mimagecache
		/// </summary>
		public ImageCache Images
		{
			get { return this.mimagecache; }
		}
		/// <summary>
		/// mcomp
		/// </summary>
		public CompressionOption Compression
		{
			get { return this.mcomp; }
		}
		/// <summary>
		/// Font table
		/// </summary>
		public FontTable<ProxyFactoryT, PathT> FontTable
		{
			get { return this.mfonttable; }
		}
		/// <summary>
		/// Next ID
		/// </summary>
		public int NextRelIdCounter()
		{
			// Pre-increments from zero and is never reset, so ids stay unique across the whole
			// package: rId1, rId2 and so on.
			return ++this.mrid;
		}
		/// <summary>
		/// NameSpaceManager
		/// </summary>
		public XmlNamespaceManager NameSpaceManager
		{
			get
			{
				// Created lazily on first read and then kept; StartDoc triggers the creation, so
				// EndDoc's direct use of mns finds it set.
				if (this.mns == null)
				{
					NameTable nt = new NameTable();
					this.mns = new XmlNamespaceManager(nt);
					this.mns.AddNamespace("sv", "http://schemas.microsoft.com/office/2006/xmlPackage");
					this.mns.AddNamespace("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
					this.mns.AddNamespace("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
					this.mns.AddNamespace("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
					this.mns.AddNamespace("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
					this.mns.AddNamespace("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
					this.mns.AddNamespace("v", "urn:schemas-microsoft-com:vml");
					this.mns.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					this.mns.AddNamespace("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
				}
				return this.mns;
			}
		}
		#endregion
		#region Fields Required by an Exporter
		/// <summary>
		/// mopt
		/// </summary>
		private ProxyObjects.ProxyOptions mopt;
		/// <summary>
		/// msaveoptions
		/// </summary>
		private XSaveOptions msaveoptions;
		/// <summary>
		/// mflags
		/// </summary>
		private ExporterFlags mflags;
		/// <summary>
		/// mpackage
		/// </summary>
		private Package mpackage;
		/// <summary>
		/// mpagecount
		/// </summary>
		private int mpagecount;
		/// <summary>
		/// memb
		/// </summary>
		private XSaveOptions.EmbeddedGraphicsType memb;
		/// <summary>
		/// mfonsub
		/// </summary>
		private XSaveOptions.FontSubstitutionType mfonsub;
		/// <summary>
		/// mpage
		/// </summary>
		private WordPage mpage;
		/// <summary>
		/// mmainpart
		/// </summary>
		private PackagePart mmainpart;
		/// <summary>
		/// mpartfonttable
		/// </summary>
		private PackagePart mpartfonttable;
		/// <summary>
		/// mdoc
		/// </summary>
		private XmlDocument mdoc;
		/// <summary>
		/// mbody
		/// </summary>
		private XmlElement mbody;
		/// <summary>
		/// mfactory
		/// </summary>
		private OpenXmlFactory mfactory;
		/// <summary>
		/// mfonttable
		/// </summary>
		private FontTable<ProxyFactoryT, PathT> mfonttable;
		/// <summary>
		/// mscalex
		/// </summary>
		private double mscalex = 1;
		/// <summary>
		/// mscaley
		/// </summary>
		private double mscaley = 1;
		/// <summary>
		/// mns
		/// </summary>
		private XmlNamespaceManager mns;
		#endregion
		#region Fields Specific to this Exporter
		/// <summary>
		/// mgstack
		/// </summary>
		private GraphicsStack<ProxyFactoryT, PathT> mgstack;
		/// <summary>
		/// mdo
		/// </summary>
		private Dictionary<string, HashableObject> mdo;
		/// <summary>
		/// mstyles
		/// </summary>
		private Dictionary<string, Style<ProxyFactoryT, PathT>> mstyles;
		/// <summary>
		/// mcount
		/// </summary>
		private uint mcount;
		/// <summary>
		/// mimagequal
		/// </summary>
		private int mimagequal = 75;
		/// <summary>
		/// mimagecache
		/// </summary>
		private ImageCache mimagecache;
		/// <summary>
		/// mrid
		/// </summary>
		private int mrid;
		/// <summary>
		/// mcomp
		/// </summary>
		private CompressionOption mcomp;
		#endregion
	}
}
