/*
 * Exports document pages as an HTML document. An XmlWriter produces the page markup, and a CSS
 * style file, a script file, embedded font files and image files are written into an output folder
 * beside it. The renderer calls StartDoc once, then StartPage, the Add/Set calls and EndPage for
 * each page, and finally EndDoc. During the Add calls each text, path or image is stored in
 * objects under its hash, and its layout entry gets a composite hash of object hash, style hash
 * and extra info. EndPage walks the layout and uses that composite hash to look objects and styles
 * back up, writing pending paths into canvases ahead of any later text or image. Clip, font, fill
 * and stroke live on graphicsStack and feed the CSS style built for each object.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.HTML {
	// HTML exporter, writes document pages as HTML with style, script and font files
	internal sealed class HTMLExporter<ProxyFactoryT, PathT> : IExporterEx where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new () {
		#region Static Fields
		/// <summary>
		/// Weak reference to the bundled script resource's text, shared by every exporter instance
		/// so later exports can reuse it; AddScripts reloads the resource whenever the target has
		/// been collected.
		/// </summary>
		private static WeakReference<string> cachedScript;
		#endregion
		#region Instance Constructors and Dispose
		public HTMLExporter(ProxyOptions options) {
			proxyOptions = options;
			// Keeps only those of gray, RGB, indexed and their alpha variants that proxyOptions
			// reports as supported; image hashing in AddImage converts against this set.
			supportedColorSpaces = proxyOptions.GetSupportedCSs(ColorSpaces.Gray | ColorSpaces.RGB
				| ColorSpaces.Indexed | ColorSpaces.AGray | ColorSpaces.ARGB
				| ColorSpaces.AIndexed);

			// Page layout is requested because EndPage writes everything from the PageLayout it
			// receives, not from the Add calls directly.
			renderingFlags = ExporterFlags.RequiresPageLayout | ExporterFlags.UseTextAscentDescent;
			embeddedFonts = new Dictionary <string, string> ();
			styles = new Dictionary<string, CssStyle<ProxyFactoryT, PathT>>();
			objects = new Dictionary<string, HashableObject>();
			styleUseCounts = new Dictionary<string, int>();
			imageCache = new ImageCache();
			graphicsStack = new GraphicsStack<ProxyFactoryT, PathT>();
			bidi = new Bidi(Bidi.ConversionType.CharsToGlyphs, Bidi.Direction.LeftToRight);
		}

		/// <summary>
		/// Cleanup only clears proxyOptions, so it stays usable after EndDoc; it is disposed here
		/// alone.
		/// </summary>
		public void Dispose() {
			Cleanup();
			if (proxyOptions != null)
				proxyOptions.Dispose();
		}
		#endregion
		#region Instance Methods
		#region IExporter

		ExporterFlags IExporter.RenderingFlags {
			get {
				return renderingFlags;
			}
		}

		/// <summary>
		/// Start Doc, Write HTML header, open HTML, initialize class attributes
		/// <param name="doc">Doc object of page</param>
		/// <param name="output">writes HTML document to this stream</param>
		/// </summary>
		void IExporter.StartDoc(Doc doc, Stream output) {
			// Order matters: ReadSaveOptions fills outputFolder and title, which the style and
			// script files need; the resolution scale must exist before SetupPage builds page
			// matrices; WriteHtmlHead creates the writer that the two following calls write into.
			saveOptions = doc.SaveOptions;
			ReadSaveOptions(doc, output);
			ComputeResolutionScale(doc);
			WriteHtmlHead(output);
			AddStyleSheetLink();
			AddScripts();
			// Closes the head section opened in WriteHtmlHead; the two elements opened next stay
			// open across all pages and are closed by EndDoc.
			writer.WriteFullEndElement();
			writer.WriteStartElement(am.bkj(1512988512));
			writer.WriteStartElement(am.bkj(1512777000));
			writer.WriteAttributeString(am.bkj(1512776474), am.bkj(1512776998));
		}

		void IExporter.EndDoc() {
			// The three end calls close the two elements opened at the end of StartDoc and then
			// the root element.
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			jsWriter?.Close();
			styleWriter?.Close();
			writer.Close();
			Cleanup();
		}

		/// <summary>
		/// start a new page
		/// <param name="info">info about page bounds and zoom properties</param>
		/// </summary>
		void IExporter.StartPage(PageInfo info) {
			// Object ids restart at 1 each page and the previous page's objects are disposed,
			// because layout hashes only ever refer to the current page. Styles are kept, as they
			// are already written to the style file; only their use counts reset so the default
			// style is chosen per page.
			SetupPage(info);
			objectId = 1;
            foreach (HashableObject hashableObject in objects.Values) {
                IDisposable disposable = hashableObject as IDisposable;
                if (disposable != null)
					disposable.Dispose();
			}
			objects.Clear();
			styleUseCounts.Clear();
			defaultPageStyle = null;
			// pageNumber starts at 0, so the first page is number 1.
			pageNumber++;
			XRect bounds = XRect.FromLbwh(pageRect.Left, pageRect.Bottom, pageRect.Width, pageRect.Height);
			XRect outRect = new XRect();
			info.Update(pageMatrix, bounds, outRect);
			// Flips the y axis so PDF's upward y becomes HTML's downward y: scaling by -1 and
			// moving down by the page height maps y = 0 to the page height and y = height to 0.
			pageMatrix.PostScale(1, -1);
			pageMatrix.PostTranslate(0, pageRect.Height);
			baseMatrix.PostScale(1, -1);
			baseMatrix.PostTranslate(0, pageRect.Height);
			// With a CropBox the page origin is not at zero, so the box's left is taken off and,
			// the y axis being flipped, its bottom is added back.
			if (info.Page.CropBox != null)
				pageMatrix.PostTranslate(-pageRect.Left, pageRect.Bottom);
			// The exporter disposes the PageInfo it was given once the matrices are built.
			info.Dispose();
		}

		void IExporter.EndPage(PageLayout layout) {
			// A caller-supplied ExportArgs takes over writing the separator; otherwise the
			// built-in one is used.
			if (saveOptions.mOptions.ExportArgs != null)
				saveOptions.mOptions.ExportArgs.WritePageSeparator(pageNumber);
			else
				WriteDefaultPageSeparator(pageNumber);
			// Page container whose style attribute is formatted from the page width and height.
			writer.WriteStartElement(am.bkj(1512777000));
			writer.WriteAttributeString(am.bkj(1512776474), string.Format(am.bkj(1512777012), UserNumUtils.MakeString(pageRect.Width), UserNumUtils.MakeString(pageRect.Height)));
			// An empty layout still gets the page container but no inner content block.
			if (layout.HasLayout && layout.Paragraphs.Length != 0) {
				string attr = string.Format(am.bkj(1512790778), UserNumUtils.MakeString(pageRect.Width), UserNumUtils.MakeString(pageRect.Height));
				writer.WriteStartElement(am.bkj(1512777000));
				writer.WriteAttributeString(am.bkj(1512776474), string.Format(am.bkj(1512790746), attr));
				// Gives the content block the class of the page's most used named style, if there
				// is one.
				if (DefaultPageStyle != null)
					writer.WriteAttributeString(am.bkj(1512790672), DefaultPageStyle.ClassName);
				var paths = new List<PathObject<ProxyFactoryT, PathT>>();
				// uint.MaxValue means no path is pending; WriteDrawings lowers it to the smallest
				// pending path id.
				uint nextId = uint.MaxValue;
                // Within a line, drawings are handled before text runs, so images and paths with
                // lower ids can be flushed before the text that follows them.
                foreach (LayoutParagraph paragraph in layout.Paragraphs) {
                    foreach (LayoutLine line in paragraph.TextLines) {
                        if (line.Drawings != null && line.Drawings.Length != 0)
                            WriteDrawings(line, paths, ref nextId);
                        if (line.TextRuns != null && line.TextRuns.Length != 0)
							WriteTextLine(line, paths, ref nextId);
					}
				}
				// Passing uint.MaxValue flushes every path still pending at the end of the page.
				WritePendingPaths(paths, ref nextId, uint.MaxValue);
				writer.WriteFullEndElement();
			}
			writer.WriteFullEndElement();
			// When the script file holds a function for this page, a script element calling it is
			// emitted right after the page container.
			if (jsWriter != null && jsWriter.Functions.ContainsKey(PageNumber)) {
				writer.WriteStartElement(am.bkj(1512790636));
				writer.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790649));
				writer.WriteString(string.Format(am.bkj(1512790595), jsWriter.GetFunctionForPage(PageNumber)));
				writer.WriteFullEndElement();
			}
		}

		/// <summary>
		/// add text object to current output
		/// <param name="text">TextObject containing text and transform information</param>
		/// </summary>
        bool IExporter.AddText(TextObject text) {
            // Each text object takes the next id, which orders it against paths and images when
            // EndPage interleaves them; Dictionary.Add throws if the same hash is added twice.
            var textObject = new HashableTextObject(text, objectId++);
			objects.Add(textObject.Hash, textObject);
			MatrixD matrix = new MatrixD(text.Matrix.mTrans, text.Matrix);
			matrix.PostMultiply(pageMatrix);
			// The text size is the vertical length of the text matrix after the page transform, so
			// the CSS style uses the size in output units.
			double size = matrix.YLen();
			text.AddToLayout(MakeTextHash(textObject.Hash, size));
			return true;
		}

        void IExporter.AddPath(PathObject path) {
            // Only Image and Html5Canvas produce output; any other mode, including None, drops the
            // path.
            XSaveOptions.EmbeddedGraphicsType graphicsType = embeddedGraphics;
            if (graphicsType != XSaveOptions.EmbeddedGraphicsType.Image) {
                if (graphicsType != XSaveOptions.EmbeddedGraphicsType.Html5Canvas)
                    return;
                // In canvas mode every path becomes its own object with its own id, and the
                // returned string carries its placement for the layout hash.
                var pathObject = new PathObject<ProxyFactoryT, PathT>(
                    GetCurrentStyle(), pageMatrix, baseMatrix, objectId++, imageCache);
                string locAlign = pathObject.AddPath(path, null, GetEncodeParam(), CreateEmbeddedImage);
				objects.Add(pathObject.Hash, pathObject);
				path.AddToLayout(MakeObjectHash(pathObject.Hash, locAlign));
            } else {
                // In image mode the path is rasterized; objectId is passed but only consumed if
                // the image turns out to be new.
                var imageObject = new HashableImageObject<ProxyFactoryT, PathT> (
                    GetCurrentStyle(), pageMatrix, objectId, imageCache);
                string locAlign = imageObject.AddPath(proxyOptions, path, CreateEmbeddedImage);
                // An identical earlier image is reused: the new copy is disposed and the stored
                // one is referenced, so one file serves both uses. Only a new image is encoded and
                // embedded.
                if (!objects.TryGetValue(imageObject.Hash, out HashableObject existing))
                {
                    imageObject.Image.Embed(GetEncodeParam());
                    objectId++;
                    objects.Add(imageObject.Hash, imageObject);
                } else {
                    imageObject.Dispose ();
					imageObject = (HashableImageObject<ProxyFactoryT, PathT>) existing;
                }
				path.AddToLayout(MakeObjectHash(imageObject.Hash, locAlign));
			}
		}

		/// <summary>
		/// add raster image to output
		/// <param name="image">bitmap to embed</param>
		/// </summary>
        void IExporter.AddImage(ImageBitmap image) {
			Style<ProxyFactoryT, PathT> style = GetCurrentStyle();
            // The hash is computed before any embedding so repeated bitmaps are detected and
            // stored only once.
            string imageHash = HashableImageBase.MakeBitmapHash(image, supportedColorSpaces, out BitmapProxy.ConvertResult status);
			string locAlign;
			HashableImageObject<ProxyFactoryT, PathT> hashableImage;
			if (!objects.TryGetValue(imageHash, out HashableObject existing)) {
				hashableImage = new HashableImageObject<ProxyFactoryT, PathT> (
					style, pageMatrix, objectId, imageCache);
				locAlign = hashableImage.AddBitmap(image, imageHash, status, CreateEmbeddedImage);
				hashableImage.Image.Embed(GetEncodeParam());
				objectId++;
				objects.Add(hashableImage.Hash, hashableImage);
			} else {
                hashableImage = (HashableImageObject<ProxyFactoryT, PathT>)existing;
				// For a reused image only the placement info for this use is built; WriteDrawings
				// later restores it through DecodeInfo.
				locAlign = hashableImage.CreateInfo(image);
			}
			image.AddToLayout(MakeObjectHash(hashableImage.Hash, locAlign));
		}

		void IExporter.AddClip(ClipRegion clip) {
			graphicsStack.NewClip(new GeometryProxy<ProxyFactoryT, PathT>(clip, null));
		}

		void IExporter.SaveGraphicsState() {
			graphicsStack.Save();
		}

		void IExporter.RestoreGraphicsState() {
			graphicsStack.Restore();
		}

		/// <summary>
		/// Set current font, including size, clipping mode, color, ...
		/// <param name="font">Font used for next text output</param>
		/// <returns>true, if subsequent calls of AddText can be made</returns>
		/// </summary>
		bool IExporter.SetCurrentFont(Font font) {

			// Fonts can only be used through CSS rules, so without a style file, without a full
			// name, or for Type3 fonts the font is refused. Every refusal disposes the font; on
			// success it is handed to graphicsStack.
			if (styleWriter == null || font.FullName == null || font.FontType == Font.TFontType.Type3) {
				font.Dispose();
				return false;
			}

			// With substitution Always the font must be substituted; otherwise conversion is tried
			// first and substitution only if conversion fails.
			if (fontSubstitution == XSaveOptions.FontSubstitutionType.Always) {
				if (!font.Substitute()) {
					font.Dispose();
					return false;
				}
			} else if (!font.Convert() && !font.Substitute()) {
				font.Dispose();
				return false;
			}
			if (!font.LoadMetrics()) {
				font.Dispose();
				return false;
			}

			graphicsStack.NewFont(font);
			// Each font is written out once per document, keyed by FullName; later uses reuse the
			// name stored in embeddedFonts.
			if (font.Stream != null && font.IsEmbeddable && !embeddedFonts.ContainsKey(font.FullName)) {
				// The current count of embedded fonts is part of the name so two fonts with the
				// same family and type still get distinct files; spaces and '+' then become '_'
				// and ToFileName clears characters not allowed in file names.
				string name = string.Format(am.bkj(1512790620), font.FamilyName, font.FontType.ToString(), UserNumUtils.MakeString(embeddedFonts.Count));
				name = name.Replace (' ', '_');
				name = name.Replace ('+', '_');
				name = ToFileName (name);

				// The file extension, and the format named in the CSS rule below, depend on
				// whether the font is TrueType.
				string path = System.IO.Path.Combine (outputFolder, name) + (font.FontType == Font.TFontType.TrueType ? am.bkj(1512790585): am.bkj(1512790562));
				using (FileStream fileStream = new FileStream (path, FileMode.Create, FileAccess.Write))
					FileUtils.StreamToStream (font.Stream, fileStream);
				// Writes the font-face rule for the saved file to the style file, followed by a
				// blank line.
				styleWriter.WriteLine (am.bkj(1512790580));
				styleWriter.WriteLine (string.Format (am.bkj(1512790555), name));
				styleWriter.WriteLine (string.Format (am.bkj(1512791014), name));
				styleWriter.WriteLine (string.Format (am.bkj(1512790988), System.IO.Path.GetFileName (path), font.FontType == Font.TFontType.TrueType ? am.bkj(1512790961) : am.bkj(1512790950)));
				styleWriter.WriteLine (am.bkj(1513013065));
				styleWriter.WriteLine ();
				embeddedFonts.Add (font.FullName, name);
			}
			return true;
		}

		/// <summary>
		/// Shading is not exported.
		/// </summary>
        void IExporter.PaintShade(PatternBitmap shade) {
		}

		/// <summary>
		/// Set current fill or stroke color.
		/// <param name="color">Color used for outlining and filling</param>
		/// </summary>
		void IExporter.SetCurrentColor(Color color) {
			// Colors with any other purpose are ignored.
			switch (color.Purpose) {
			case ColorPurpose.Fill: graphicsStack.NewFill (new ColorProxy (color)); break;
			case ColorPurpose.Stroke: graphicsStack.NewStroke (new ColorProxy (color)); break;
			}
		}

		void IExporter.PushTransparencyGroup(TransparencyGroup group) {
		}

		void IExporter.PopTransparencyGroup(BlendInfo blend) {
		}
		#endregion // IExporter

		#region IExporterEx
		object IExporterEx.Writer {
			get {
				return writer;
			}
		}

		bool IExporterEx.WriteDefaultPageSeparator (uint pageNum) {
			WriteDefaultPageSeparator (pageNum);
			return true;
		}
		#endregion // IExporterEx
		#region Private Methods
		/// <summary>
		/// Releases per-document state and can run twice (EndDoc and then Dispose) because each
		/// step checks for null or is repeatable. The XML writer is only dropped here; EndDoc
		/// closes it before calling Cleanup.
		/// </summary>
		private void Cleanup() {
			if (saveOptions != null) {
				saveOptions = null;
            }
            if (jsWriter != null) {
				jsWriter.Dispose();
				jsWriter = null;
			}
			if (styleWriter != null) {
				styleWriter.Dispose();
				styleWriter = null;
			}
			if (writer != null)
				writer = null;
            if (pageRect != null) {
                pageRect.Dispose();
                pageRect = null;
			}
			if (objects != null) {
                // Same disposal as in StartPage, for the objects of the last page.
                foreach (HashableObject hashableObject in objects.Values) {
                    IDisposable disposable = hashableObject as IDisposable;
                    if (disposable != null)
						disposable.Dispose();
				}
				objects.Clear();
			}
			if (imageCache != null)
				imageCache.Clear();
            if (proxyOptions != null) {
				proxyOptions.Clear();
            }
        }

		/// <summary>
		/// create the XML writer and write the document type and HTML head
		/// </summary>
		private void WriteHtmlHead(Stream output) {
			XmlWriterSettings settings = new XmlWriterSettings();
			// Output is indented.
			settings.Indent = true;
			writer = XmlWriter.Create(output, settings);
			writer.WriteStartDocument();
			writer.WriteDocType(am.bkj(1512878574), am.bkj(1512790912), am.bkj(1512790907), null);
			// Root element written with a namespace, followed by two attributes on it.
			writer.WriteStartElement(am.bkj(1512878574), am.bkj(1512790819));
			writer.WriteAttributeString(am.bkj(1512790790), am.bkj(1512790812), null, am.bkj(1512790251));
			writer.WriteAttributeString(am.bkj(1512790812), am.bkj(1512790251));
			// Opens the head section, which StartDoc closes after the stylesheet link and scripts
			// have been added to it.
			writer.WriteStartElement(am.bkj(1512988543));
			writer.WriteStartElement(am.bkj(1512790240));
			writer.WriteAttributeString(am.bkj(1512790271), am.bkj(1512790220));
			writer.WriteAttributeString(am.bkj(1512790229), am.bkj(1512790183));
			writer.WriteEndElement();
			writer.WriteStartElement(am.bkj(1512867503));
			writer.WriteString(title);
			writer.WriteFullEndElement();
		}

		private void ReadSaveOptions(Doc doc, Stream output) {
			saveQuality = saveOptions.SaveQuality;
			embeddedGraphics = saveOptions.EmbeddedGraphics;
			// Automatic resolves to Html5Canvas. Values other than Image, Html5Canvas and None
			// raise a PDFException; the field is reset to Automatic before the throw.
			if (embeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Automatic) {
				embeddedGraphics = XSaveOptions.EmbeddedGraphicsType.Html5Canvas;
			} else if (embeddedGraphics != XSaveOptions.EmbeddedGraphicsType.Image && embeddedGraphics != XSaveOptions.EmbeddedGraphicsType.Html5Canvas && embeddedGraphics != XSaveOptions.EmbeddedGraphicsType.None) {
				Exception exception = PDFException.Create(string.Format(am.bkj(1512790198), embeddedGraphics.ToString()));
				embeddedGraphics = XSaveOptions.EmbeddedGraphicsType.Automatic;
				throw exception;
			}
			fontSubstitution = saveOptions.FontSubstitution;
            // Automatic font substitution is treated as Always, so by default SetCurrentFont only
            // accepts substituted fonts.
            if (fontSubstitution == XSaveOptions.FontSubstitutionType.Automatic) {
				fontSubstitution = XSaveOptions.FontSubstitutionType.Always;
			}

			// Sets outputFolder and relativePath, which every style, script, font and image file
			// uses; the folder is created if needed.
			string savePath = ExporterUtils.GetRelativeAndAbsoluteSavePath(
				doc, output, out outputFolder, out relativePath);
			ExporterUtils.CheckCreateFolder (outputFolder, true);

			// The document's own title wins; otherwise the save file's name without extension is
			// used, and title stays unset if neither exists.
			if (!ExporterUtils.GetDocumentTitle (doc, out title) && savePath != null)
				title = System.IO.Path.GetFileNameWithoutExtension(savePath);
		}

		/// <summary>
		/// if output folder exists, open a style file for output
		/// </summary>
		private bool OpenStyleFile() {
			// Opened at most once and only when the output folder exists; an existing file is
			// overwritten. A false result later makes SetCurrentFont refuse every font.
			if (outputFolder != null && styleWriter == null && System.IO.Directory.Exists(outputFolder)) {
				string path = System.IO.Path.Combine(outputFolder, GetStyleFileName());
				styleWriter = new StreamWriter(path, false, System.Text.Encoding.UTF8);
			}
			return styleWriter != null;
		}

		/// <summary>
		/// if output folder exists, open a javascript file for output
		/// </summary>
		private bool OpenScriptFile() {
			if (outputFolder != null && jsWriter == null && System.IO.Directory.Exists(outputFolder)) {
				jsWriter = new Javascript (new StreamWriter (System.IO.Path.Combine(outputFolder, GetScriptFileName()), false, System.Text.Encoding.UTF8));
				// In canvas mode the helper functions are written first so the per-page drawing
				// code can rely on them.
				if (embeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Html5Canvas)
					jsWriter.WriteUtilFunctions ();
			}
			return jsWriter != null;
		}

		/// <summary>
		/// Add html style sheet to document
		/// </summary>
		private void AddStyleSheetLink() {
			if (OpenStyleFile()) {
				writer.WriteStartElement(am.bkj(1512790131));
				writer.WriteAttributeString(am.bkj(1512790094), am.bkj(1512790084));
				writer.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790183));
				writer.WriteAttributeString(am.bkj(1512790101), GetRelativePath() + GetStyleFileName());
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Add Javascript to document
		/// </summary>
		private void AddScripts() {
			if (OpenScriptFile()) {
				// The comment names the bundled script's path as seen from the HTML file.
				writer.WriteComment(string.Format (am.bkj(1512790048), GetRelativePath() + am.bkj(1512790526)));
				string value;
				// First use creates the weak reference; later uses reload the resource only if the
				// cached text was collected.
				if (cachedScript == null) {
                    value = LoadResourceText(am.bkj(1512790526));
					cachedScript = new WeakReference<string>(value);
				} else if (!cachedScript.TryGetTarget (out value)) {
                    value = LoadResourceText(am.bkj(1512790526));
					cachedScript.SetTarget (value);
				}
				// A copy of the bundled script is written into the output folder under the
				// resource's name.
				File.WriteAllText (System.IO.Path.Combine(outputFolder, am.bkj(1512790526)), value);
				writer.WriteStartElement(am.bkj(1512790636));
				writer.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790649));
				writer.WriteAttributeString(am.bkj(1512790469), GetRelativePath() + GetScriptFileName());
                // Fixed text is given as content, and WriteFullEndElement closes the element with
                // an explicit end tag.
                writer.WriteString(am.bkj(1512986946));
				writer.WriteFullEndElement();
			}
		}

		/// <summary>
		/// load text from a file included in the assembly resources
		/// </summary>
		/// <returns>resource text string</returns>
		private static string LoadResourceText(string name) {
			// Resources are looked up in the assembly that defines HashableObject.
			using (Stream stream = typeof(HashableObject).Assembly.GetManifestResourceStream(name)) {
				var reader = new StreamReader(stream);
				string result;
				try {
					result = reader.ReadToEnd();
				} finally {
					((IDisposable)reader).Dispose();
				}
				return result;
			}
		}

		public void WriteDefaultPageSeparator(uint pageNum)
		{
			writer.WriteStartElement(am.bkj(1512777000));
			writer.WriteAttributeString(am.bkj(1512776474), am.bkj(1512790483));
			// The first page gets no leading element; later pages get one extra element before the
			// label.
			if (pageNum > 1u) {
				writer.WriteStartElement(am.bkj(1512790432));
				writer.WriteEndElement();
			}
			writer.WriteStartElement(am.bkj(1512988564));
			writer.WriteAttributeString(am.bkj(1512776474), am.bkj(1512790457));
			writer.WriteStartElement(am.bkj(1512790404));
			writer.WriteStartElement(am.bkj(1512790416));
			writer.WriteStartElement(am.bkj(1512790377));
			writer.WriteAttributeString(am.bkj(1512790374), am.bkj(1512790384));
			writer.WriteAttributeString(am.bkj(1512790349), am.bkj(1512790361));
			writer.WriteStartElement(am.bkj(1513045052));
			writer.WriteAttributeString(am.bkj(1512790357), am.bkj(1512790304));
			writer.WriteStartElement(am.bkj(1512982727));
			// The page number is formatted into the innermost element's text; the seven end calls
			// close every element opened above, down to the outer wrapper.
			writer.WriteString(string.Format(am.bkj(1512790283), pageNum));
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
			writer.WriteFullEndElement();
		}

		/// <summary>
		/// compute adjustment for device resolution
		/// </summary>
		private void ComputeResolutionScale(Doc doc) {
			// The scale maps device pixels back to 72 units per inch, e.g. 144 dpi gives 72/144 =
			// 0.5 and 96 dpi gives 0.75. The range test keeps 72/x finite and above the double
			// epsilon; 0 or negative dpi fails it and leaves the scale at 1.
			scaleX = 1;
			double x = doc.Rendering.DotsPerInchX;
			if (x != 72.0 && (x < 1.0 ? x * double.MaxValue > 72.0 : x * 2.220446049250313e-16 < 72.0))
			{
				scaleX = 72.0 / x;
			}
			scaleY = 1;
			double y = doc.Rendering.DotsPerInchY;
			if (y != 72.0 && (y < 1.0 ? y * double.MaxValue > 72.0 : y * 2.220446049250313e-16 < 72.0)) {
				scaleY = 72.0 / y;
			}
		}

		/// <summary>
		/// Start HTML export for this page and initialize variables
		/// <param name="info">bounding rect, rotation and CropBox</param>
		/// </summary>
		private void SetupPage(PageInfo info) {
			var page = info.Page;
			// The CropBox takes precedence over the MediaBox; without either the page cannot be
			// exported.
			XRect box = page.CropBox ?? page.MediaBox;
			if (box == null) {
				throw new InvalidOperationException(am.bkj(1512790298));
			}
			pageRect = new XRect();
			// The visible rectangle is the chosen box narrowed by the TrimBox and ArtBox where
			// present.
			pageRect.SetRect(ExporterUtils.CheckRect(box));
			box = page.TrimBox;
			if (box != null)
				pageRect.Intersect(box);
			box = page.ArtBox;
			if (box != null)
				pageRect.Intersect(box);

			// yLen and xLen keep the unmagnified width and height so the UserUnit ratio can be
			// applied to the matrix below.
			double yLen = pageRect.Width;
			double xLen = pageRect.Height;
			// UserUnit is applied only to a rectangle of positive size; e.g. a width of 600 with
			// UserUnit 2 becomes 1200, and the check below adds a scale of 1200/600 = 2.
			if (pageRect.Width > 0.0 && pageRect.Height > 0.0) {
				double userUnit = page.UserUnit;
				pageRect.Magnify(userUnit, userUnit);
			}
			pageMatrix = new MatrixD(scaleX, 0, 0, scaleY, 0, 0);
			if (yLen != pageRect.Width || xLen != pageRect.Height)
				pageMatrix.PostScale(pageRect.Width / yLen, pageRect.Height / xLen);
			// baseMatrix holds resolution and UserUnit scaling only, without the page's own
			// transform; canvas-mode paths receive both matrices.
			baseMatrix = pageMatrix.Clone();
			var matrix = new MatrixD(info.Matrix.mTrans, info.Matrix);
			matrix.TransformVector(pageRect.Width, pageRect.Height, out double width, out double height);
			PointD offset = info.Matrix.Offset();
			// The translation is replaced by the transformed page size signed like the original
			// offset, e.g. offset.X = 50 and width = 600 give 50 / (50/600) = 600, and offset.X =
			// -50 gives -600; a zero offset stays 0.
			double offsetScaleX = Math.Abs(offset.X / width);
			double offsetScaleY = Math.Abs(offset.Y / height);
			matrix.Matrix20 = ((offsetScaleX != 0.0) ? (offset.X / offsetScaleX) : 0.0);
			matrix.Matrix21 = ((offsetScaleY != 0.0) ? (offset.Y / offsetScaleY) : 0.0);
			pageMatrix.PostMultiply(matrix);
			int rotation = page.Rotation;
			// For quarter-turn rotations width and height are swapped after the matrix is built,
			// so the HTML page has the rotated shape.
			if (rotation == 90 || rotation == 270) {
				yLen = pageRect.Width;
				pageRect.Width = pageRect.Height;
				pageRect.Height = yLen;
			}
			totalHeight += pageRect.Height;
		}

		/// <summary>
		/// Write layout object to output, text case.
		/// <param name="line">a text line object</param>
		/// <param name="paths">paths waiting to be written</param>
		/// <param name="nextId">lowest identifier of the waiting paths</param>
		/// </summary>
        private void WriteTextLine(LayoutLine line, List<PathObject<ProxyFactoryT, PathT>> paths, ref uint nextId) {
            TextLine<ProxyFactoryT, PathT> textLine = null;
			// All runs of the line are converted first because TextLine needs the full set; the
			// finally block disposes runs and line even if writing fails.
			var textRuns = new TextRun<ProxyFactoryT, PathT>[line.TextRuns.Length];
			try {
				for (int i = 0; i < line.TextRuns.Length; i++) {
					textRuns[i] = new TextRun<ProxyFactoryT, PathT>(line.TextRuns[i], this, pageMatrix);
				}
				textLine = new TextLine<ProxyFactoryT, PathT>(this, textRuns);
				// Paths with ids up to this line's id were drawn earlier, so they are written
				// before the text to keep their order.
				WritePendingPaths (paths, ref nextId, textLine.Id);
				textLine.Write();
				// TextLine renders into its own buffer, which is copied raw into the page.
				writer.WriteRaw(textLine.XmlText.ToString());
			} finally {
				DisposeHelper.DisposeOfArray <TextRun<ProxyFactoryT, PathT>> (textRuns);
				if (textLine != null)
					textLine.Dispose();
			}
		}

		/// <summary>
		/// Write layout object to output, write images and collect paths
		/// <param name="line">a layout object</param>
		/// <param name="paths">paths waiting to be written</param>
		/// <param name="nextId">lowest identifier of the waiting paths</param>
		/// </summary>
		private void WriteDrawings(LayoutLine line, List<PathObject<ProxyFactoryT, PathT>> paths, ref uint nextId) {
            foreach (GraphicalLayoutInfo drawing in line.Drawings) {
				// The layout id is the composite hash from MakeObjectHash; only its object part is
				// used to find the stored object.
				HashableObject hashableObject = GetHashableObject(drawing.LayoutID);
				HashableImageObject<ProxyFactoryT, PathT> imageObject = hashableObject as HashableImageObject<ProxyFactoryT, PathT>;
				if (imageObject != null) {
					// A shared image object is rewound to the placement info of this particular
					// use before it is written.
					imageObject.DecodeInfo (GetObjectInfo (drawing.LayoutID));
					WritePendingPaths (paths, ref nextId, imageObject.Id);
					((HTMLImage)imageObject.Image)
						.Write (imageObject, writer, GetRelativePath ());
				} else {
					PathObject<ProxyFactoryT, PathT> pathObject = hashableObject as PathObject<ProxyFactoryT, PathT>;
					if (pathObject != null) {
						// Paths are not written here but collected; nextId tracks the smallest
						// pending id, and an empty list resets it to this path's id whatever stale
						// value it held.
						if (paths.Count <= 0 || pathObject.Id < nextId)
							nextId = pathObject.Id;
						paths.Add (pathObject);
					}
				}
			}
		}

		/// <summary>
		/// Write waiting paths whose identifiers are not above the given one
		/// <param name="paths">a list of paths waiting to be written</param>
		/// <param name="nextId">set to the lowest identifier of the paths left</param>
		/// <param name="upToId">identifier number of next text or image output or max value to write all paths</param>
		/// </summary>
		private void WritePendingPaths(List<PathObject<ProxyFactoryT, PathT>> paths, ref uint nextId, uint upToId) {
			// If even the smallest pending id is above the limit, nothing qualifies; after a full
			// flush nextId is uint.MaxValue, so only another full flush gets past this check.
			if (upToId < nextId)
				return;
			bool needsSort = false;
			uint remainingId = uint.MaxValue;
			int count = 0;
			if (upToId >= uint.MaxValue) {
				count = paths.Count;
				if (count > 1)
					needsSort = true;
			} else {
				// Qualifying paths are swapped to the front of the list while remainingId records
				// the lowest id left behind. For ids [7, 2, 5] and upToId 5 the list becomes [2,
				// 5, 7], count is 2 and remainingId is 7.
				for (int i = 0; i < paths.Count; i++) {
					PathObject<ProxyFactoryT, PathT> pathObject = paths[i];
					if (pathObject.Id <= upToId) {
						if (i != count)
						{
							paths[i] = paths[count];
							paths[count] = pathObject;
						}
						// Sorting is only needed if a qualifying path came after one with a higher
						// id; the full-flush case sorts whenever there are two or more paths.
						if (!needsSort && count > 0 && pathObject.Id < paths[count - 1].Id)
							needsSort = true;
						count++;
					} else if (pathObject.Id < remainingId)
						remainingId = pathObject.Id;
				}
			}
            if (count > 0) {
				if (needsSort)
					paths.Sort (0, count, new PathIdComparer ());
				int start = 0;
				var proxyFactory = new ProxyFactoryT ();
				for (int i = 0; i < count; i++) {
					// Each run of consecutive ids forms one canvas and a gap starts a new one,
					// e.g. ids 3, 4, 5, 8, 9 give two canvases, [3, 4, 5] and [8, 9].
					if (i >= count - 1 || paths[i + 1].Id - paths[i].Id > 1) {
						var canvas = new Canvas<ProxyFactoryT, PathT> (paths,
							start, i + 1 - start, GetRelativePath ());
						canvas.Write (this, proxyFactory);
						start = i + 1;
					}
				}
				// Written paths are removed so the list holds only the later ones, whose lowest id
				// becomes nextId.
				paths.RemoveRange (0, count);
			}
			nextId = remainingId;
		}

		/// <summary>
		/// get the style for text of the given size, writing new styles to the style file
		/// <param name="size">text size</param> 
		/// <returns>the style</returns>
		/// </summary>
		private CssStyle<ProxyFactoryT, PathT> GetTextStyle (double size) {
			// Styles are shared by hash across the whole document; only a new text style is
			// written to the style file, numbered with styleIndex.
			var cssStyle = new CssStyle<ProxyFactoryT, PathT> (graphicsStack.Current, size);
            if (!styles.TryGetValue(cssStyle.Hash, out CssStyle<ProxyFactoryT, PathT> existing))
            {
				styles.Add(cssStyle.Hash, cssStyle);
				cssStyle.Serialize(styleWriter, styleIndex++, this);
				CountStyleUse(cssStyle);
				return cssStyle;
			}
			CountStyleUse(cssStyle);
			return existing;
		}

		/// <summary>
		/// get the style for the current graphics state
		/// </summary>
		private CssStyle<ProxyFactoryT, PathT> GetCurrentStyle () {
			// Unlike GetTextStyle, a new style is stored and counted here but not written to the
			// style file.
			var cssStyle = new CssStyle<ProxyFactoryT, PathT> (graphicsStack.Current);
            if (!styles.TryGetValue(cssStyle.Hash, out CssStyle<ProxyFactoryT, PathT> existing))
            {
				styles.Add (cssStyle.Hash, cssStyle);
				CountStyleUse (cssStyle);
				return cssStyle;
			}
			CountStyleUse(cssStyle);
			return existing;
		}

		/// <summary>
		/// Keep count of style uses by style hash. The most used style with a class name
		/// becomes the default style of the page.
		/// </summary>
		private void CountStyleUse(CssStyle<ProxyFactoryT, PathT> style) {
			int count;
			// Counts live in styleUseCounts, which StartPage clears, so they cover the current
			// page only.
			if (!styleUseCounts.TryGetValue(style.Hash, out count))
			{
				styleUseCounts.Add(style.Hash, 1);
				return;
			}
			styleUseCounts[style.Hash] = count + 1;
		}

		/// <summary>
		/// supply EncodeParam argument used when embedding images
		/// </summary>
		private RenderImage.EncodeParam GetEncodeParam() {
			// saveQuality comes from the save options and starts at 75 until StartDoc reads them.
			return new RenderImage.EncodeParam(proxyOptions, saveQuality, OptionalImageFormats.None);
		}

		/// <summary>
		/// create string for use as hash function in a dictionary
		/// <param name="hash">hash of the text object</param>
		/// <param name="size">text size</param>
		/// <returns>hash string</returns>
		/// </summary>
		private string MakeTextHash(string hash, double size) {
			// The composite hash ties a text object to its size-specific style, so EndPage can
			// recover both from the layout.
			return HashUtils.MakeHash (hash, GetTextStyle (size), null);
		}

		/// <summary>
		/// create string for use as hash function in a dictionary
		/// <param name="hash">hash of the object</param>
		/// <param name="info">object information to add</param>
		/// <returns>hash string</returns>
		/// </summary>
		private string MakeObjectHash(string hash, string info) {
			return HashUtils.MakeHash (hash, GetCurrentStyle(), info);
		}

		public HashableObject GetHashableObject (string inHash) {
			// The object must still be in objects, which holds only the current page's entries;
			// the indexer throws for a missing key.
			string id = HashUtils.GetHashComponent(inHash, 0, 2);
			if (id != null)
				return objects[id];
			return null;
		}
		public CssStyle<ProxyFactoryT, PathT> GetStyle(string inHash) {
			string id = HashUtils.GetHashComponent(inHash, 1, 2);
			if (id != null)
				return styles[id];
			return null;
		}
		public string GetObjectInfo(string inHash) {
			// Returns the extra info part, such as the placement string from AddPath or AddImage.
			return HashUtils.GetHashComponent(inHash, 2, 3);
		}

		/// <summary>
		/// replace characters that cannot stand in a single file name
		/// </summary>
		private static string ToFileName(string name) {
			// Characters invalid in a file name, and both slashes on any platform, become '_',
			// e.g. "a/b" gives "a_b".
			char[] invalid = System.IO.Path.GetInvalidFileNameChars();
			var builder = new StringBuilder(name.Length);
			foreach (char c in name)
				builder.Append(Array.IndexOf(invalid, c) >= 0 || c == '/' || c == '\\' ? '_' : c);
			return builder.ToString();
		}

		/// <summary>
		/// Passed as a callback to path and image objects; every embedded image clips with the
		/// current page matrix and writes its file into the output folder.
		/// </summary>
		private IEmbeddedImage CreateEmbeddedImage(RenderDrawing drawing, string info) {
			drawing.ClipMatrix = pageMatrix;
			return new HTMLImage (drawing, info, outputFolder);
		}

		public uint NextUniqueCounter()
		{
			// Counts across the whole document and is never reset by StartPage; the first call
			// returns 1.
			uint num = uniqueCounter + 1u;
			this.uniqueCounter = num;
			return num;
		}
		#endregion // Private methods
		#endregion // Instance methods

		#region Instance Properties
		/// <summary>
		/// Writer, StyleWriter, JsWriter and BidiConverter are exposed for the text, style and
		/// canvas helpers that receive this exporter.
		/// </summary>
		public XmlWriter Writer {
			get {
				return writer;
			}
		}

		public TextWriter StyleWriter {
			get {
				return styleWriter;
			}
		}

		public Javascript JsWriter {
			get {
				return jsWriter;
			}
		}
		public Bidi BidiConverter {
			get {
				return bidi;
			}
		}

		public uint PageNumber {
			get {
				return pageNumber;
			}
		}

		public Dictionary<string, string> EmbeddedFonts {
			get {
				return embeddedFonts;
			}
		}

		private string GetRelativePath() {
			return relativePath;
		}

		private string GetStyleFileName() {
			// When the title equals the fixed comparison value, a fixed base name replaces it; the
			// extension is appended and the result passed through ToFileName, and
			// GetScriptFileName below follows the same pattern.
			return ToFileName((title == am.bkj(1512791801) ? am.bkj(1512791750) : title) + am.bkj(1512791765));
		}

		private string GetScriptFileName() {
			return ToFileName((title == am.bkj(1512791801) ? am.bkj(1512791712) : title) + am.bkj(1512874153));
		}

		public CssStyle<ProxyFactoryT, PathT> DefaultPageStyle {
			get {
				// Computed once per page and cached; StartPage clears the cache, and EndPage reads
				// it only after all content has been added.
				if (defaultPageStyle != null)
					return defaultPageStyle;
				int num = 0;
                foreach (string str in styleUseCounts.Keys) {
                    // Picks the highest count among styles that have a class name; the strict
                    // comparison means a tie goes to whichever style the dictionary yields first.
                    // Without any named style the result is null.
                    if (styleUseCounts[str] > num) {
                        CssStyle<ProxyFactoryT, PathT> cssStyle = styles[str];
                        if (cssStyle.ClassName != null) {
                            num = styleUseCounts[str];
                            defaultPageStyle = cssStyle;
                        }
                    }
                }
                return defaultPageStyle;
            }
		}
		#endregion // Instance properties
		#region Instance Fields
		private ProxyOptions proxyOptions;
		private ColorSpaces supportedColorSpaces;
		private XSaveOptions saveOptions;
		private ExporterFlags renderingFlags;
		private int saveQuality = 75;
		private XmlWriter writer;
		private TextWriter styleWriter;
		private Javascript jsWriter;
		private Bidi bidi;
		private double scaleX = 1.0d;
		private double scaleY = 1.0d;
		private string outputFolder;
		private string relativePath;
		private string title;
		private XSaveOptions.EmbeddedGraphicsType embeddedGraphics;
		private XSaveOptions.FontSubstitutionType fontSubstitution;
		private Dictionary<string, string> embeddedFonts;
		private Dictionary<string, CssStyle<ProxyFactoryT, PathT>> styles;
		private Dictionary<string, HashableObject> objects;
		private Dictionary<string, int> styleUseCounts;
		private uint pageNumber;
		private MatrixD pageMatrix;
		private MatrixD baseMatrix;
		private XRect pageRect;
		private ImageCache imageCache;
		private double totalHeight;
		/// <summary>
		/// Per-page id in drawing order; it starts at 1 and lets EndPage put paths, text and images
		/// back into sequence.
		/// </summary>
		private uint objectId;
		private CssStyle<ProxyFactoryT, PathT> defaultPageStyle;
		private GraphicsStack<ProxyFactoryT, PathT> graphicsStack;
		/// <summary>
		/// Index of the next text style written to the style file, counted across the whole
		/// document.
		/// </summary>
		private uint styleIndex;
		private uint uniqueCounter;
        #endregion // Instance fields

        /// <summary>
        /// Sorts pending paths by ascending id so consecutive ids can be grouped into one canvas.
        /// </summary>
        private sealed class PathIdComparer : IComparer<PathObject<ProxyFactoryT, PathT>> {
			IComparer<uint> idComparer;
			public PathIdComparer () {
				idComparer = Comparer<uint>.Default;
			}
			public int Compare (PathObject<ProxyFactoryT, PathT> x, PathObject<ProxyFactoryT, PathT> y) {
				return idComparer.Compare (x.Id, y.Id);
			}
		}
	}
}
