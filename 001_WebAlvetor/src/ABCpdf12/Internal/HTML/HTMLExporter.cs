/*
 * Converts rendered PDF pages into an XHTML-style document written through an XmlWriter, with a
 * side folder holding a CSS file, a JavaScript file, embedded font files and images. StartDoc
 * writes the document head and opens the body. For each page, StartPage sets up the coordinate
 * matrices, and the Add* and state callbacks register text, paths and images under hash keys,
 * returning layout ids that encode object, style and extra info. EndPage then walks the resulting
 * layout, decodes those ids, and writes text lines, images and canvas groups in drawing order.
 * EndDoc closes the open elements and the writers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Internal.ProxyObjects;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.HTML
{
    internal sealed class HTMLExporter<ProxyFactoryT, PathT> : IExporterEx, IExporter, IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        #region Constructors

        /// <summary>
        /// Takes ownership of proxyOptions, which Dispose disposes. The rendering flags ask the
        /// renderer to build a page layout and to use text ascent and descent. EndPage depends on
        /// that layout.
        /// </summary>
        public HTMLExporter(ProxyObjects.ProxyOptions proxyOptions)
        {
            this.mProxyOptions = proxyOptions;
            // RequiresPageLayout matters because EndPage reads layout.Paragraphs to decide what to
            // write and in what order.
            this.mRenderingFlags = ExporterFlags.RequiresPageLayout
                                 | ExporterFlags.UseTextAscentDescent;
            this.mEmbeddedFonts = new Dictionary<string, string>();
            this.mStyles = new Dictionary<string, CssStyle<ProxyFactoryT, PathT>>();
            this.mObjects = new Dictionary<string, HashableObject>();
            this.mStyleUseCounts = new Dictionary<string, int>();
            this.mImageCache = new ImageCache();
            this.mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>();
            this.mBidiConverter = new Bidi(Bidi.ConversionType.CharsToGlyphs, Bidi.Direction.LeftToRight);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Cleanup releases the writers and objects left from any unfinished document. The proxy
        /// options are only cleared by Cleanup, so they are disposed here and nowhere else.
        /// </summary>
        public void Dispose()
        {
            this.Cleanup();
            if (this.mProxyOptions != null)
            {
                this.mProxyOptions.Dispose();
            }
        }

        #endregion

        #region IExporter members

        ExporterFlags IExporter.RenderingFlags
        {
            get { return this.mRenderingFlags; }
        }

        /// <summary>
        /// The order matters. Resolution must be known before any page builds its matrix, and
        /// SetupStreams must create the XmlWriter before the style and script elements are written
        /// into the head.
        /// </summary>
        void IExporter.StartDoc(Doc doc, Stream outputStream)
        {
            this.mSaveOptions = doc.SaveOptions;
            this.SetupSaveOptions(doc, outputStream);
            this.SetupResolution(doc);
            this.SetupStreams(outputStream);
            this.WriteInlineStyles();
            this.WriteJs();
            // Closes the element opened second in SetupStreams, which holds the style and script
            // references. The two elements opened next stay open until EndDoc.
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteStartElement(Res.were__);
            this.mXmlWriter.WriteStartElement(Res.were_eee);
            this.mXmlWriter.WriteAttributeString(Res.weee_ve, Res.weee_e);
        }

        void IExporter.EndDoc()
        {
            // The three end calls close the two elements opened at the end of StartDoc and then
            // the root element opened in SetupStreams.
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
  
            // The side writers are closed before the XML writer. Cleanup then disposes them and
            // sets all writer fields to null, so a second EndDoc or a later Dispose finds nothing
            // left to close.
            if (this.mJs != null)
            {
                this.mJs.Close();
            }
            if (this.mStyleWriter != null)
            {
                this.mStyleWriter.Close();
            }
            this.mXmlWriter.Close();
            this.Cleanup();
        }

        /// <summary>
        /// Resets per-page state. Object ids restart at 1 on every page, so ids only order items
        /// within one page. The previous page's hashed objects are disposed, and style use counts
        /// are cleared so DefaultPageStyle is recomputed per page. The styles dictionary itself is
        /// kept for the whole document.
        /// </summary>
        void IExporter.StartPage(PageInfo pageInfo)
        {    
            this.SetupPage(pageInfo);
            this.mCurrentImageIndex = 1;
            foreach (HashableObject hashObj in this.mObjects.Values)
            {
                IDisposable disposable = hashObj as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            this.mObjects.Clear();
            this.mStyleUseCounts.Clear();
            this.mDefaultPageStyle = null;
            this.mPageNumber++;

            // pageInfo.Update receives the output bounds and fills mMatrix with the page transform
            // before the y axis is flipped.
            XRect actual = XRect.FromLbwh(this.mBounds.Left, this.mBounds.Bottom, this.mBounds.Width, this.mBounds.Height);
            XRect expected = new XRect();
            pageInfo.Update(this.mMatrix, actual, expected);
            // Flips PDF's bottom-up y axis to HTML's top-down axis. For a page 792 high, y=0 maps
            // to 792 and y=792 maps to 0. The layout matrix gets the same flip so both stay in the
            // same space.
            this.mMatrix.PostScale(1, -1);
            this.mMatrix.PostTranslate(0, this.mBounds.Height);
            this.mLayoutMatrix.PostScale(1, -1);
            this.mLayoutMatrix.PostTranslate(0, this.mBounds.Height);
            // With a crop box, the matrix is shifted further by the crop box's left and bottom so
            // its corner sits at the origin.
            if (pageInfo.Page.CropBox != null)
            {
                this.mMatrix.PostTranslate(-this.mBounds.Left, this.mBounds.Bottom);
            }
            // StartPage owns pageInfo and disposes it here, so callers must not use it afterwards.
            pageInfo.Dispose();
        }

        void IExporter.EndPage(PageLayout layout)
        {
            // A caller-supplied ExportArgs replaces the built-in page separator.
            if (this.mSaveOptions.mOptions.ExportArgs != null)
            {
                this.mSaveOptions.mOptions.ExportArgs.WritePageSeparator(this.mPageNumber);
            }
            else
            {
                this.WriteDefaultPageSeparator(this.mPageNumber);
            }

            this.mXmlWriter.WriteStartElement(Res.were_eee);
            // The outer page element gets a size attribute formatted from the page width and
            // height after any rotation swap in SetupPage.
            this.mXmlWriter.WriteAttributeString(Res.weee_ve, String.Format(Res.weee_ei, UserNumUtils.MakeString(this.mBounds.Width), UserNumUtils.MakeString(this.mBounds.Height)));

            // Content is only written when the renderer produced a layout with at least one
            // paragraph. Otherwise the page element stays empty.
            if (layout.HasLayout && layout.Paragraphs.Length > 0)
            {
                string transform = String.Format(Res.weee_ii, UserNumUtils.MakeString(this.mBounds.Width), UserNumUtils.MakeString(this.mBounds.Height));
                this.mXmlWriter.WriteStartElement(Res.were_eee);
                this.mXmlWriter.WriteAttributeString(Res.weee_ve, String.Format(Res.weee_ie, transform));

                // The most-used style on this page is set as the class of the content element.
                if (this.DefaultPageStyle != null)
                {
                    this.mXmlWriter.WriteAttributeString(Res.weee_ee, this.DefaultPageStyle.ClassName);
                }

                List<PathObject<ProxyFactoryT, PathT>> pathObjs = new List<PathObject<ProxyFactoryT, PathT>>();
                // graphicDepth holds the smallest id of a path waiting in pathObjs. uint.MaxValue
                // means none is waiting, so the first WritePaths calls return at once.
                uint graphicDepth = uint.MaxValue;
                foreach (LayoutParagraph paragraph in layout.Paragraphs)
                {
                    foreach (LayoutLine line in paragraph.TextLines)
                    {
                        if (line.Drawings != null && line.Drawings.Length > 0)
                        {
                            // Drawings on a line are handled before its text runs. Images are
                            // written directly and canvas paths are queued in pathObjs.
                            this.WritePath(line, pathObjs, ref graphicDepth);
                        }
                        if (line.TextRuns != null && line.TextRuns.Length > 0)
                        {
                            this.WriteLine(line, pathObjs, ref graphicDepth);
                        }
                    }
                }
                // Passing uint.MaxValue as the limit writes every path still queued after the last
                // line.
                this.WritePaths(pathObjs, ref graphicDepth, uint.MaxValue);
                this.mXmlWriter.WriteFullEndElement();
            }

            this.mXmlWriter.WriteFullEndElement();

            // Writes the page's JavaScript function only when the script writer recorded one under
            // this page number.
            if (this.mJs != null && this.mJs.Functions.ContainsKey(this.PageNumber))
            {
                this.mXmlWriter.WriteStartElement(Res.weere_);
                this.mXmlWriter.WriteAttributeString(Res.were_e_, Res.werer);
                this.mXmlWriter.WriteString(String.Format(Res.rerew, this.mJs.GetFunctionForPage(this.PageNumber)));
                this.mXmlWriter.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Each text object gets a new id from mCurrentImageIndex, which places it in the page's
        /// drawing order. Dictionary.Add throws if two objects produce the same hash on one page.
        /// </summary>
        bool IExporter.AddText(TextObject obj)
        {
            HashableTextObject hashObj = new HashableTextObject(obj, this.mCurrentImageIndex++);
            this.mObjects.Add(hashObj.Hash, hashObj);

            // The object's matrix is combined with the page matrix. The vertical length of the
            // result is used as the text size and passed to MakeStyle as the line height. A
            // 12-point font scaled by 0.5 gives 6.
            MatrixD objMatrix = new MatrixD(obj.Matrix.mTrans, obj.Matrix);
            objMatrix.PostMultiply(this.mMatrix);

            double size = objMatrix.YLen();

            obj.AddToLayout(this.MakeMap(hashObj.Hash, size));
            return true;
        }

        /// <summary>
        /// With EmbeddedGraphicsType.None, paths are dropped and nothing is added to the layout.
        /// </summary>
        void IExporter.AddPath(PathObject obj)
        {
            if (this.mGraphicsType != XSaveOptions.EmbeddedGraphicsType.None)
            {
                if (this.mGraphicsType == XSaveOptions.EmbeddedGraphicsType.Image)
                {
                    // The new object takes the current index without advancing it. The index
                    // advances only if the path's hash is new, so repeated identical graphics
                    // share one id and one embedded image.
                    HashableImageObject<ProxyFactoryT, PathT> hashObj = new HashableImageObject<ProxyFactoryT, PathT>(this.MakeStyle(), this.mMatrix, this.mCurrentImageIndex, this.mImageCache);
                    // infoStr comes from this call on the new object. It is still used when the
                    // cached duplicate replaces the object below.
                    string infoStr = hashObj.AddPath(this.mProxyOptions, obj, this.CreateImage);
                    HashableObject existingObj;
                    if (!this.mObjects.TryGetValue(hashObj.Hash, out existingObj))
                    {
                        IEmbeddedImage image = hashObj.Image;
                        RenderImage.EncodeParam encodeParam = this.MakeEncodeParam();
                        image.Embed(in encodeParam);
                        this.mCurrentImageIndex++;
                        this.mObjects.Add(hashObj.Hash, hashObj);
                    }
                    else
                    {
                        // The duplicate is disposed and the cached object is used instead, so its
                        // image is embedded only once per page.
                        hashObj.Dispose();
                        hashObj = (HashableImageObject<ProxyFactoryT, PathT>)existingObj;
                    }
                    obj.AddToLayout(this.MakeMap(hashObj.Hash, infoStr));
                }
                else if (this.mGraphicsType == XSaveOptions.EmbeddedGraphicsType.Html5Canvas)
                {
                    // Canvas paths are not deduplicated. Each gets its own id, and EndPage groups
                    // paths with consecutive ids into one canvas.
                    PathObject<ProxyFactoryT, PathT> hashObj = new PathObject<ProxyFactoryT, PathT>(this.MakeStyle(), this.mMatrix, this.mLayoutMatrix, this.mCurrentImageIndex++, this.mImageCache);
                    string layoutStr = hashObj.AddPath(obj, null, this.MakeEncodeParam(), this.CreateImage);
                    this.mObjects.Add(hashObj.Hash, hashObj);
                    obj.AddToLayout(this.MakeMap(hashObj.Hash, layoutStr));
                }
            }
        }

        /// <summary>
        /// Hashes the bitmap first so a duplicate can be found before it is decoded and embedded.
        /// Only new bitmaps go through AddBitmap and Embed and advance the index.
        /// </summary>
        void IExporter.AddImage(ImageBitmap image)
        {
            HashableImageObject<ProxyFactoryT, PathT> hashObj = new HashableImageObject<ProxyFactoryT, PathT>(this.MakeStyle(), this.mMatrix, this.mCurrentImageIndex, this.mImageCache);
            hashObj.CreateHash(image, false);

            string infoStr;
            HashableObject existingObj;
            if (!this.mObjects.TryGetValue(hashObj.Hash, out existingObj))
            {
                infoStr = hashObj.AddBitmap(image, this.CreateImage);
                IEmbeddedImage embImg = hashObj.Image;
                RenderImage.EncodeParam encodeParam = this.MakeEncodeParam();
                embImg.Embed(in encodeParam);
                this.mCurrentImageIndex++;
                this.mObjects.Add(hashObj.Hash, hashObj);
            }
            else
            {
                hashObj.Dispose();
                hashObj = (HashableImageObject<ProxyFactoryT, PathT>)existingObj;
                // A reused image still needs placement info for this occurrence, so CreateInfo
                // rebuilds it from the current bitmap.
                infoStr = hashObj.CreateInfo(image);
            }

            image.AddToLayout(this.MakeMap(hashObj.Hash, infoStr));
        }

        /// <summary>
        /// The clip joins the current graphics state. Later MakeStyle calls read it through
        /// mGraphicsStack.Current.
        /// </summary>
        void IExporter.AddClip(ClipRegion region)
        {
            this.mGraphicsStack.NewClip(new GeometryProxy<ProxyFactoryT, PathT>(region, null));
        }

        void IExporter.SaveGraphicsState()
        {
            this.mGraphicsStack.Save();
        }

        void IExporter.RestoreGraphicsState()
        {
            this.mGraphicsStack.Restore();
        }

        /// <summary>
        /// Returning false rejects the font. The font is disposed on every false path, and on
        /// success it is handed to the graphics stack. Fonts are rejected when there is no CSS file
        /// to write to, when the font has no full name, or when it is Type3.
        /// </summary>
        bool IExporter.SetCurrentFont(Font font)
        {
            if (this.mStyleWriter == null || font.FullName == null || font.FontType == Font.TFontType.Type3)
            {
                font.Dispose();
                return false;
            }

            // In Always mode, only substitution is tried. In other modes the original is converted
            // first, and substitution is the fallback when conversion fails.
            if (this.mFontSubstitution == XSaveOptions.FontSubstitutionType.Always)
            {
                if (!font.Substitute())
                {
                    font.Dispose();
                    return false;
                }
            }
            else
            {
                if (!font.Convert())
                {
                    if (!font.Substitute())
                    {
                        font.Dispose();
                        return false;
                    }
                }
            }

            // Metrics are needed before the font can become current. Without them the font is
            // rejected even after a successful conversion or substitution.
            if (!font.LoadMetrics())
            {
                font.Dispose();
                return false;
            }
            this.mGraphicsStack.NewFont(font);

            // A font file and its CSS block are written once per full font name in the document.
            // Later uses find the name in mEmbeddedFonts and skip this block.
            if (font.Stream != null && font.IsEmbeddable && !this.mEmbeddedFonts.ContainsKey(font.FullName))
            {
                // The name is formatted from the family name, the font type and the count of fonts
                // embedded so far. The count keeps names distinct when families repeat. Spaces,
                // plus signs and any character invalid in a file name are then replaced with
                // underscores.
                string fontName = String.Format(Res.were_rti, font.FamilyName, font.FontType.ToString(), UserNumUtils.MakeString(this.mEmbeddedFonts.Count));
                fontName = fontName.Replace(' ', '_');
                fontName = fontName.Replace('+', '_');
                fontName = String.Join("_", fontName.Split(System.IO.Path.GetInvalidFileNameChars()));
                // The extension and the CSS format string depend only on whether the font is
                // TrueType.
                string fontFile = System.IO.Path.Combine(this.mFolderSavePath, fontName) + (font.FontType == Font.TFontType.TrueType ? Res.were_ire : Res.weere);
                using (FileStream fs = new FileStream(fontFile, FileMode.Create, FileAccess.Write))
                {
                    FileUtils.StreamToStream(font.Stream, fs);
                }
                this.mStyleWriter.WriteLine(Res.werew_i);
                this.mStyleWriter.WriteLine(String.Format(Res.werei_i, fontName));
                this.mStyleWriter.WriteLine(String.Format(Res.werer_i, fontName));
                this.mStyleWriter.WriteLine(String.Format(Res.weree_i, System.IO.Path.GetFileName(fontFile), (font.FontType == Font.TFontType.TrueType ? Res.wer__i : Res.werew_rw)));
                this.mStyleWriter.WriteLine(Res.werw_ii);
                this.mStyleWriter.WriteLine();
                // The full name maps to the sanitized embedded name, which other code reads
                // through the EmbeddedFonts property.
                this.mEmbeddedFonts.Add(font.FullName, fontName);
            }

            return true;
        }

        void IExporter.PaintShade(PatternBitmap shade)
        {
        }

        /// <summary>
        /// Only fill and stroke colors change the graphics state. Colors with any other purpose are
        /// ignored.
        /// </summary>
        void IExporter.SetCurrentColor(Color color)
        {
            if (color.Purpose == ColorPurpose.Fill)
            {
                this.mGraphicsStack.NewFill(new ColorProxy(color));
            }
            else if (color.Purpose == ColorPurpose.Stroke)
            {
                this.mGraphicsStack.NewStroke(new ColorProxy(color));
            }
        }

        void IExporter.PushTransparencyGroup(TransparencyGroup group)
        {
        }

        void IExporter.PopTransparencyGroup(BlendInfo info)
        {
        }
        #endregion

        #region IExporterEx members

        object IExporterEx.Writer
        {
            get { return this.mXmlWriter; }
        }

        /// <summary>
        /// Lets external page-separator code fall back to the built-in separator. The return value
        /// is always true.
        /// </summary>
        bool IExporterEx.WriteDefaultPageSeparator(uint pageNum)
        {
            this.WriteDefaultPageSeparator(pageNum);
            return true;
        }

        #endregion

        #region Setup

        /// <summary>
        /// Safe to call more than once because each field is checked and set to null after release.
        /// The XML writer is only set to null here, so EndDoc must close it first. Styles and
        /// embedded-font names are kept.
        /// </summary>
        private void Cleanup()
        {
            if (this.mSaveOptions != null)
            {
                this.mSaveOptions = null;
            }
            if (this.mJs != null)
            {
                this.mJs.Dispose();
                this.mJs = null;
            }
            if (this.mStyleWriter != null)
            {
                this.mStyleWriter.Dispose();
                this.mStyleWriter = null;
            }
            if (this.mXmlWriter != null)
            {
                this.mXmlWriter = null;
            }
            if (this.mBounds != null)
            {
                this.mBounds.Dispose();
                this.mBounds = null;
            }
            // Hashed objects may hold embedded images or other resources, so each disposable one
            // is disposed before the dictionary is cleared.
            if (this.mObjects != null)
            {
                foreach (HashableObject hashObj in this.mObjects.Values)
                {
                    IDisposable disposable = hashObj as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                this.mObjects.Clear();
            }
            if (this.mImageCache != null)
            {
                this.mImageCache.Clear();
            }
            if (this.mProxyOptions != null)
            {
                this.mProxyOptions.Clear();
            }
        }

        /// <summary>
        /// Creates the indented XML writer over the caller's stream. It writes the declaration, the
        /// doctype, the root element with its namespace attributes, and opens the head-like element
        /// that StartDoc closes. A title element holds mDocTitle.
        /// </summary>
        private void SetupStreams(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            this.mXmlWriter = XmlWriter.Create(stream, settings);
            this.mXmlWriter.WriteStartDocument();
            this.mXmlWriter.WriteDocType(Res.weveere_eew, Res.were_ier, Res.werwv_, null);
            this.mXmlWriter.WriteStartElement(Res.weveere_eew, Res.werww_);
            this.mXmlWriter.WriteAttributeString(Res.weww_ve, Res.wev_ee_, null, Res.werev_rwni);
            this.mXmlWriter.WriteAttributeString(Res.wev_ee_, Res.werev_rwni);
            this.mXmlWriter.WriteStartElement(Res.werev_ev);
            this.mXmlWriter.WriteStartElement(Res.wevve_ii);
            this.mXmlWriter.WriteAttributeString(Res.weppp_i, Res.wevve_ei);
            this.mXmlWriter.WriteAttributeString(Res.wevve_ie, Res.wear_whi);
            this.mXmlWriter.WriteEndElement();
            this.mXmlWriter.WriteStartElement(Res.werelay);
            this.mXmlWriter.WriteString(this.mDocTitle);
            this.mXmlWriter.WriteFullEndElement();
        }

        /// <summary>
        /// Must run before SetupStreams and the file-name properties, which read mDocTitle and the
        /// folder paths set here.
        /// </summary>
        private void SetupSaveOptions(Doc doc, Stream outputStream)
        {
            this.mSaveQuality = this.mSaveOptions.SaveQuality;

            // set mGraphicsType
            this.mGraphicsType = this.mSaveOptions.EmbeddedGraphics;
            // An unset, default graphics type means canvas output.
            if (this.mGraphicsType == default(XSaveOptions.EmbeddedGraphicsType))
            {
                this.mGraphicsType = XSaveOptions.EmbeddedGraphicsType.Html5Canvas;
            }
            else if (!(this.mGraphicsType == XSaveOptions.EmbeddedGraphicsType.Image || 
                       this.mGraphicsType == XSaveOptions.EmbeddedGraphicsType.Html5Canvas ||
                       this.mGraphicsType == XSaveOptions.EmbeddedGraphicsType.None))
            {
                // Any type other than Image, Html5Canvas or None is rejected. The field is set to
                // Automatic before the exception is thrown.
                Exception ex = PDFException.Create(String.Format(Res.Error_InvalidParameter, this.mGraphicsType.ToString()));
                this.mGraphicsType = XSaveOptions.EmbeddedGraphicsType.Automatic;
                throw ex;
            }

            // set mFontSubstitution
            this.mFontSubstitution = this.mSaveOptions.FontSubstitution;
            // An unset substitution mode means Always, which SetCurrentFont treats as
            // substitute-only.
            if (this.mFontSubstitution == default(XSaveOptions.FontSubstitutionType))
            {
                this.mFontSubstitution = XSaveOptions.FontSubstitutionType.Always;
            }

            // set mFolderSavePath and mFolderSavePathRelative
            string absolutePath;
            // Works out the absolute folder for side files and the relative prefix used in links.
            // It returns the output's absolute path, which is null when none is known.
            absolutePath = ExporterUtils.GetRelativeAndAbsoluteSavePath(doc, outputStream, out this.mFolderSavePath, out this.mFolderSavePathRelative);
            ExporterUtils.CheckCreateFolder(this.mFolderSavePath, true);

            // set mDocTitle
            if (!ExporterUtils.GetDocumentTitle(doc, out this.mDocTitle))
            {
                if (absolutePath != null)
                {
                    this.mDocTitle = System.IO.Path.GetFileNameWithoutExtension(absolutePath);
                }
            }
        }

        /// <summary>
        /// Creates the CSS file once, overwriting any existing file, and only when the save folder
        /// exists. The boolean result tells callers whether style output is possible.
        /// </summary>
        private bool SetupStyleWriter()
        {
            if (this.mFolderSavePath != null & this.mStyleWriter == null)
            {
                if (Directory.Exists(this.mFolderSavePath))
                {
                    string pathRelativeFile = System.IO.Path.Combine(this.mFolderSavePath, this.FileNameInlineCss);
                    this.mStyleWriter = new StreamWriter(pathRelativeFile, false, System.Text.Encoding.UTF8);
                }
            }
            return (this.mStyleWriter != null);
        }

        /// <summary>
        /// Same pattern as SetupStyleWriter for the JavaScript file. Canvas mode also needs the
        /// helper functions, so they are written at creation.
        /// </summary>
        private bool SetupJsWriter()
        {
            if (this.mFolderSavePath != null && this.mJs == null)
            {
                if (Directory.Exists(this.mFolderSavePath))
                {
                    this.mJs = new Javascript(new StreamWriter(System.IO.Path.Combine(this.mFolderSavePath, this.FileNameInlineJs), false, System.Text.Encoding.UTF8));

                    if (this.mGraphicsType == XSaveOptions.EmbeddedGraphicsType.Html5Canvas)
                    {
                        this.mJs.WriteUtilFunctions();
                    }
                }
            }
            return (this.mJs != null);
        }
        #endregion

        #region Top-Level Tags
        /// <summary>
        /// The head references the CSS file only when it could be created. The reference is the
        /// relative folder prefix plus the file name.
        /// </summary>
        private void WriteInlineStyles()
        {
            if (this.SetupStyleWriter())
            {
                this.mXmlWriter.WriteStartElement(Res.were_evvrr);
                this.mXmlWriter.WriteAttributeString(Res.werevr_, Res.werevr_i);
                this.mXmlWriter.WriteAttributeString(Res.were_e_, Res.wear_whi);
                this.mXmlWriter.WriteAttributeString(Res.weeers, this.mFolderSavePathRelative + this.FileNameInlineCss);
                this.mXmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// When a script file exists, this copies an embedded resource script into the save folder,
        /// adds a comment pointing to it, and writes an element that references the per-document
        /// JavaScript file.
        /// </summary>
        private void WriteJs()
        {
            if (this.SetupJsWriter())
            {
                this.mXmlWriter.WriteComment(String.Format(Res.werers, (this.mFolderSavePathRelative + Res.rereee)));
                System.IO.File.WriteAllText(System.IO.Path.Combine(this.mFolderSavePath, Res.rereee), GetResource(Res.rereee));
                this.mXmlWriter.WriteStartElement(Res.weere_);
                this.mXmlWriter.WriteAttributeString(Res.were_e_, Res.werer);
                this.mXmlWriter.WriteAttributeString(Res.rerepro, this.mFolderSavePathRelative + this.FileNameInlineJs);
                this.mXmlWriter.WriteString(Res.wewee_);
                this.mXmlWriter.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Reads a text resource from the assembly that holds HashableObject.
        /// GetManifestResourceStream returns null for an unknown name, and the StreamReader
        /// constructor then throws.
        /// </summary>
        private static string GetResource(string resourceName)
        {
            using (Stream stream = typeof(HashableObject).Assembly.GetManifestResourceStream(resourceName))
            using (StreamReader streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Writes the built-in separator with the page number as text. Pages after the first get an
        /// extra empty element first. The seven end calls close the seven elements opened here.
        /// </summary>
        public void WriteDefaultPageSeparator(uint pageNum)
        {
            this.mXmlWriter.WriteStartElement(Res.were_eee);
            this.mXmlWriter.WriteAttributeString(Res.weee_ve, Res.werwrr);
            if (pageNum > 1)
            {
                this.mXmlWriter.WriteStartElement(Res.wreerr);
                this.mXmlWriter.WriteEndElement();
            }
            this.mXmlWriter.WriteStartElement(Res.were_waw);
            this.mXmlWriter.WriteAttributeString(Res.weee_ve, Res.werewr);
            this.mXmlWriter.WriteStartElement(Res.werewe);
            this.mXmlWriter.WriteStartElement(Res.werewaw);
            this.mXmlWriter.WriteStartElement(Res.werewaww);
            this.mXmlWriter.WriteAttributeString(Res.weewaw, Res.werere);
            this.mXmlWriter.WriteAttributeString(Res.weree, Res.werco);
            this.mXmlWriter.WriteStartElement(Res.weecneg);
            this.mXmlWriter.WriteAttributeString(Res.wewwww, Res.weewa_i);
            this.mXmlWriter.WriteStartElement(Res.were_raw);
            this.mXmlWriter.WriteString(String.Format(Res.werei, pageNum));
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
            this.mXmlWriter.WriteFullEndElement();
        }

        /// <summary>
        /// Converts the render resolution to a scale factor relative to 72 dpi. A value of exactly
        /// 72, or a value that fails the range check, leaves a factor of 1.
        /// </summary>
        private void SetupResolution(Doc doc)
        {
            // Set mResolutionX
            this.mResolutionX = 1;
            double resMaxX = doc.Rendering.DotsPerInchX;
            if (resMaxX != 72)
            {
                // For values below 1, the product with double.MaxValue must exceed 72, which rules
                // out zero and negative values and avoids dividing by zero. For values of 1 or
                // more, the second test passes for ordinary values. For example, 144 dpi gives a
                // factor of 72/144 = 0.5.
                if (resMaxX < 1 ? (resMaxX * double.MaxValue) > 72 : (resMaxX * 2.220446049250313e-16) < 72)
                {
                    this.mResolutionX = (72 / resMaxX);
                }
            }
            //Set mResolutionY 
            this.mResolutionY = 1;
            double resMaxY = doc.Rendering.DotsPerInchY;
            if (resMaxY != 72)
            {
                if (resMaxY < 1 ? (resMaxY * double.MaxValue) > 72 : (resMaxY * 2.220446049250313e-16) < 72)
                {
                    this.mResolutionY = (72 / resMaxY);
                }
            }
        }

        /// <summary>
        /// Computes the page's output bounds and base matrices. It throws when the page has neither
        /// a crop box nor a media box.
        /// </summary>
        private void SetupPage(PageInfo pageInfo)
        {
            XRect bounds;
            Page page = pageInfo.Page;
            bounds = (XRect)((page.CropBox != null) ? page.CropBox : page.MediaBox);
            if (bounds == null)
            {
                throw new InvalidOperationException(Res.Error_MissingRequiredInfo);
            }

            this.mBounds = new XRect();
            // The visible area starts as the crop box, or the media box if there is none, and is
            // then narrowed by the trim box and the art box when present.
            this.mBounds.SetRect(ExporterUtils.CheckRect(bounds));
            bounds = page.TrimBox;
            if (bounds != null)
            {
                this.mBounds.Intersect(bounds);
            }

            bounds = page.ArtBox;
            if (bounds != null)
            {
                this.mBounds.Intersect(bounds);
            }

            double beforeWid = this.mBounds.Width;
            double beforeHgt = this.mBounds.Height;

            // UserUnit scaling is skipped for empty or degenerate bounds so the ratio below is
            // never taken from a zero size.
            if ((this.mBounds.Width > 0) && (this.mBounds.Height > 0))
            {
                double userUnit = page.UserUnit;
                this.mBounds.Magnify(userUnit, userUnit);
            }

            this.mMatrix = new MatrixD(this.mResolutionX, 0, 0, this.mResolutionY, 0d, 0d);
            // Carries any UserUnit growth into the matrix. With a UserUnit of 2, a width of 612
            // becomes 1224 and x is scaled by 1224/612 = 2.
            if (beforeWid != this.mBounds.Width || beforeHgt != this.mBounds.Height)
            {
                this.mMatrix.PostScale(this.mBounds.Width / beforeWid, this.mBounds.Height / beforeHgt);
            }
            // The layout matrix is copied before rotation is applied, so it keeps resolution and
            // user-unit scaling but no page rotation. StartPage later adds the y flip to both
            // matrices.
            this.mLayoutMatrix = this.mMatrix.Clone();

            MatrixD rotMat = new MatrixD(pageInfo.Matrix.mTrans, pageInfo.Matrix);
            double nWid;
            double nHgt;
            rotMat.TransformVector(this.mBounds.Width, this.mBounds.Height, out nWid, out nHgt);
            PointD off = pageInfo.Matrix.Offset();
            double xMove = Math.Abs(off.X / nWid);
            double yMove = Math.Abs(off.Y / nHgt);
            // Replaces the rotation's translation with the rotated page size, keeping the sign of
            // the original offset, while a zero offset stays zero. For example, an offset of 612
            // with a rotated width of -612 gives xMove 1 and a translation of 612.
            rotMat.Matrix20 = xMove != 0 ? (off.X / xMove) : 0;
            rotMat.Matrix21 = yMove != 0 ? (off.Y / yMove) : 0;
            this.mMatrix.PostMultiply(rotMat);
            int rotation = page.Rotation;
            // For quarter-turn rotations the output width and height are swapped. EndPage's size
            // attributes therefore describe the rotated page.
            if (rotation == 90 || rotation == 270)
            {
                double swap = this.mBounds.Width;
                this.mBounds.Width = this.mBounds.Height;
                this.mBounds.Height = swap;
            }

            // A running total of page heights across the document.
            this.mMaxBoundsY += this.mBounds.Height;
        }
        #endregion

        #region Layout
        /// <summary>
        /// Builds a line from its runs and flushes every queued path whose id is at most the line's
        /// id, so graphics painted earlier appear first. The line's markup is then written raw. The
        /// runs and the line are disposed in finally, even when writing throws.
        /// </summary>
        private void WriteLine(LayoutLine lineBreak, List<PathObject<ProxyFactoryT, PathT>> pathObjs, ref uint graphicDepth)
        {
            TextLine<ProxyFactoryT, PathT> textLine = null;
            TextRun<ProxyFactoryT, PathT>[] runObjs = new TextRun<ProxyFactoryT, PathT>[lineBreak.TextRuns.Length];
            try
            {
                for (int i = 0; i < lineBreak.TextRuns.Length; i++)
                {
                    runObjs[i] = new TextRun<ProxyFactoryT, PathT>(lineBreak.TextRuns[i], this, this.mMatrix);
                }
                textLine = new TextLine<ProxyFactoryT, PathT>(this, runObjs);
                this.WritePaths(pathObjs, ref graphicDepth, textLine.Id);
                textLine.Write();
                this.mXmlWriter.WriteRaw(textLine.XmlText.ToString());
            }
            finally
            {
                DisposeHelper.DisposeOfArray(runObjs);
                if (textLine != null)
                {
                    textLine.Dispose();
                }
            }
        }

        /// <summary>
        /// Images are written in place after earlier paths are flushed. Canvas paths are only
        /// queued, and graphicDepth is lowered to the smallest queued id so the next flush knows
        /// when it has work to do.
        /// </summary>
        private void WritePath(LayoutLine lineBreak, List<PathObject<ProxyFactoryT, PathT>> pathObjs, ref uint graphicDepth)
        {
            foreach (GraphicalLayoutInfo drawing in lineBreak.Drawings)
            {
                HashableObject hashObj = this.GetHashableObject(drawing.LayoutID);
                HashableImageObject<ProxyFactoryT, PathT> drawingObject = hashObj as HashableImageObject<ProxyFactoryT, PathT>;
                if (drawingObject != null)
                {
                    drawingObject.DecodeInfo(this.GetObjectInfo(drawing.LayoutID));
                    this.WritePaths(pathObjs, ref graphicDepth, drawingObject.Id);
                    ((HTMLImage)drawingObject.Image).Write(drawingObject, this.mXmlWriter, this.mFolderSavePathRelative);
                }
                else
                {
                    PathObject<ProxyFactoryT, PathT> pathObject = hashObj as PathObject<ProxyFactoryT, PathT>;
                    if (pathObject != null)
                    {
                        // When the queue is empty, the first path's id becomes the depth even if
                        // it is larger than the stale value left by an earlier flush.
                        if (pathObjs.Count <= 0 || pathObject.Id < graphicDepth)
                        {
                            graphicDepth = pathObject.Id;
                        }
                        pathObjs.Add(pathObject);
                    }
                }
            }
        }

        /// <summary>
        /// Writes queued paths with ids up to stopLimit and removes them from the list. It returns
        /// at once when no queued id is that small. On return, nextGraphicDepth holds the smallest
        /// id left in the queue, or uint.MaxValue when the queue is empty.
        /// </summary>
        private void WritePaths(List<PathObject<ProxyFactoryT, PathT>> pathObjs, ref uint nextGraphicDepth, uint stopLimit)
        {
            if (stopLimit < nextGraphicDepth)
            {
                return;
            }

            int lastPathObjIdx = 0;
            int pathCanvasBreakIdx = 0;
            bool needsSorting = false;
            uint newNextGraphicDepth = uint.MaxValue;
            // A limit of uint.MaxValue selects the whole queue. Sorting is needed only when there
            // are at least two paths.
            if (stopLimit >= uint.MaxValue)
            {
                lastPathObjIdx = pathObjs.Count;
                if (lastPathObjIdx > 1)
                {
                    needsSorting = true;
                }
            }
            else
            {
                // Partitions the list in place so qualifying paths sit at the front. It notes
                // whether they are out of id order and tracks the smallest id left behind.
                for (int i = 0; i < pathObjs.Count; i++)
                {
                    PathObject<ProxyFactoryT, PathT> pathTemp = pathObjs[i];
                    if (pathTemp.Id <= stopLimit)
                    {
                        if (i != lastPathObjIdx)
                        {
                            pathObjs[i] = pathObjs[lastPathObjIdx];
                            pathObjs[lastPathObjIdx] = pathTemp;
                        }
                        if (!needsSorting && lastPathObjIdx > 0 && (pathTemp.Id < pathObjs[lastPathObjIdx - 1].Id))
                        {
                            needsSorting = true;
                        }
                        lastPathObjIdx++;
                    }
                    else if (pathTemp.Id < newNextGraphicDepth)
                    {
                        newNextGraphicDepth = pathTemp.Id;
                    }
                }
            }
            if (lastPathObjIdx > 0)
            {
                if (needsSorting)
                {
                    pathObjs.Sort(0, lastPathObjIdx, new PathGroupComparer());
                }
                ProxyFactoryT pathFactory = new ProxyFactoryT();
                for (int i = 0; i < lastPathObjIdx; i++)
                {
                    // Splits the sorted prefix into canvases at gaps in the ids. For example, ids
                    // 3, 4, 5 and 8 give one canvas for 3 to 5 and another for 8, because a
                    // non-path item painted at 6 or 7 lies between them.
                    if (i >= lastPathObjIdx - 1 || (pathObjs[i + 1].Id - pathObjs[i].Id > 1))
                    {
                        Canvas<ProxyFactoryT, PathT> canvas = new Canvas<ProxyFactoryT, PathT>(pathObjs, pathCanvasBreakIdx, i + 1 - pathCanvasBreakIdx, this.mFolderSavePathRelative);
                        canvas.Write(this);
                        pathCanvasBreakIdx = i + 1;
                    }
                }
                pathObjs.RemoveRange(0, lastPathObjIdx);
            }
            nextGraphicDepth = newNextGraphicDepth;
        }

        /// <summary>
        /// Styles are shared by hash across the whole document. Only the first occurrence is
        /// serialized into the CSS file, with the next class counter. Every call, new or repeated,
        /// counts as one use for this page.
        /// </summary>
        private CssStyle<ProxyFactoryT, PathT> MakeStyle(double lineHeight)
        {
            CssStyle<ProxyFactoryT, PathT> style = new CssStyle<ProxyFactoryT, PathT>(this.mGraphicsStack.Current, lineHeight);
            CssStyle<ProxyFactoryT, PathT> existingStyle;
            if (!this.mStyles.TryGetValue(style.Hash, out existingStyle))
            {
                this.mStyles.Add(style.Hash, style);
                style.Serialize(this.mStyleWriter, this.mCssClassCounter++, this);
                this.TrackUseage(style);
                return style;
            }
            this.TrackUseage(style);
            return existingStyle;
        }

        /// <summary>
        /// The variant without a line height registers and counts the style but writes no CSS. Its
        /// ClassName is therefore only set if it was serialized elsewhere, which matters for
        /// DefaultPageStyle.
        /// </summary>
        private CssStyle<ProxyFactoryT, PathT> MakeStyle()
        {
            CssStyle<ProxyFactoryT, PathT> style = new CssStyle<ProxyFactoryT, PathT>(this.mGraphicsStack.Current);
            CssStyle<ProxyFactoryT, PathT> existingStyle;
            if (!this.mStyles.TryGetValue(style.Hash, out existingStyle))
            {
                this.mStyles.Add(style.Hash, style);
                this.TrackUseage(style);
                return style;
            }
            this.TrackUseage(style);
            return existingStyle;
        }

        private void TrackUseage(CssStyle<ProxyFactoryT, PathT> style)
        {
            int oldCount;
            if (!this.mStyleUseCounts.TryGetValue(style.Hash, out oldCount))
            {
                this.mStyleUseCounts.Add(style.Hash, 1);
            }
            else
            {
                this.mStyleUseCounts[style.Hash] = oldCount + 1;
            }
        }

        /// <summary>
        /// Every embedded image uses the proxy options and the save quality taken from the save
        /// options.
        /// </summary>
        private RenderImage.EncodeParam MakeEncodeParam()
        {
            return new RenderImage.EncodeParam(this.mProxyOptions, this.mSaveQuality, OptionalImageFormats.None);
        }

        /// <summary>
        /// Builds the layout id handed to the renderer from the object hash and the style, with no
        /// info part. The Get* methods below split this id back into its parts.
        /// </summary>
        private string MakeMap(string hash, double lineHeight)
        {
            CssStyle<ProxyFactoryT, PathT> style = this.MakeStyle(lineHeight);
            return HashUtils.MakeHash(hash, style, null);
        }

        private string MakeMap(string hash, string info)
        {
            CssStyle<ProxyFactoryT, PathT> style = this.MakeStyle();
            return HashUtils.MakeHash(hash, style, info);
        }

        #region Retrieving Layout Items

        /// <summary>
        /// Component 0 of the layout id is the object hash. The dictionary indexer throws if the
        /// object was not registered on the current page.
        /// </summary>
        public HashableObject GetHashableObject(string layoutId)
        {
            string objectId = HashUtils.GetHashComponent(layoutId, 0, 2);
            if (objectId != null)
            {
                return this.mObjects[objectId];
            }
            return null;
        }

        public CssStyle<ProxyFactoryT, PathT> GetStyle(string layoutId)
        {
            // Component 1 is the style hash, which is looked up in the document-wide style
            // dictionary.
            string styleId = HashUtils.GetHashComponent(layoutId, 1, 2);
            if (styleId != null)
            {
                return this.mStyles[styleId];
            }
            return null;
        }

        /// <summary>
        /// Component 2 is the extra info string, such as image placement, that MakeMap appended.
        /// </summary>
        public string GetObjectInfo(string layoutId)
        {
            return HashUtils.GetHashComponent(layoutId, 2, 3);
        }
        #endregion

        /// <summary>
        /// Passed as a factory to the hashable objects. The drawing is clipped with the current
        /// page matrix, and the image is created to write into the save folder.
        /// </summary>
        private IEmbeddedImage CreateImage(RenderDrawing drawing, string infoString)
        {
            drawing.ClipMatrix = this.mMatrix;
            return new HTMLImage(drawing, infoString, this.mFolderSavePath);
        }

        /// <summary>
        /// Pre-increments, so the first value is 1. The counter is never reset, so values are
        /// unique across the whole document.
        /// </summary>
        public uint NextUniqueCounter()
        {
            return ++this.mNextUniqueCounter;
        }
        #endregion
        
        #region Lower-Level Tags
        /// <summary>
        /// Gets the output file XML writer
        /// </summary>
        /// <returns>Returns the XmlWriter object of the opened document file</returns>
        public XmlWriter Writer
        {
            get { return this.mXmlWriter; }
        }
        /// <summary>
        /// Gets the CSS inline object the text writer
        /// </summary>
        /// <returns>Returns the TextWriter Object of the inline css</returns>
        public TextWriter StyleWriter
        {
            get { return this.mStyleWriter; }
        }

        /// <summary>
        /// Gets the JavaScript parent class
        /// </summary>
        /// <returns>Javascript class</returns>
        public Javascript JsWriter
        {
            get { return this.mJs; }
        }

        /// <summary>
        /// Gets the Bidi text class
        /// </summary>
        /// <returns>Bidi text class</returns>
        public Bidi BidiConverter
        {
            get { return this.mBidiConverter; }
        }
      
        /// <summary>
        /// Gets the current page number
        /// </summary>
        /// <returns>The number of pages started thus far</returns>
        public uint PageNumber
        {
            get { return this.mPageNumber; }
        }

        /// <summary>
        /// Gets a Dictionary of embedded font names
        /// </summary>
        /// <returns>System.Generic.Dictionary: key = full font name, value = embedded font name</returns>
        public Dictionary<string, string> EmbeddedFonts
        {
            get { return this.mEmbeddedFonts; }
        }

        private string XmlTitleValue
        {
            get { return this.mDocTitle; }            
        }

        private string RelativePath
        {
            get { return this.mFolderSavePathRelative; }
        }

        private string FileNameInlineCss
        {
            // When the title equals a reserved value, a fixed base name is used instead. The CSS
            // suffix is then appended.
            get { return (this.mDocTitle == Res.wewe_ ? Res.wee_ie_ew : this.mDocTitle) + Res.wewe_wi; }
        }

        private string FileNameInlineJs
        {
            // Uses the same title-or-fixed-name rule as the CSS file name, with the JavaScript
            // suffix.
            get { return (this.mDocTitle == Res.wewe_ ? Res.wewe_ei : this.mDocTitle) + Res.weew_ee; }
        }

        #endregion
        
        /// <summary>
        /// Picks the style used most on the current page, skipping styles without a class name. On
        /// a tie the style found first keeps the place because the count must be strictly greater.
        /// The result is cached until StartPage resets it.
        /// </summary>
        public CssStyle<ProxyFactoryT, PathT> DefaultPageStyle
        {
            get
            {
                if (this.mDefaultPageStyle != null)
                {
                    return this.mDefaultPageStyle;
                }

                int styleCount = 0;
                foreach(string hash in this.mStyleUseCounts.Keys)
                {
                    if (this.mStyleUseCounts[hash] > styleCount)
                    {
                        CssStyle<ProxyFactoryT, PathT> stl = this.mStyles[hash];
                        if (stl.ClassName != null)
                        {
                            styleCount = this.mStyleUseCounts[hash];
                            this.mDefaultPageStyle = stl;
                        }
                    }
                }
                return this.mDefaultPageStyle;
            }
        }

        /// <summary>
        /// Orders queued paths by ascending id, which matches the order in which they were
        /// registered on the page.
        /// </summary>
        private sealed class PathGroupComparer : IComparer<PathObject<ProxyFactoryT, PathT>>
        {
            public int Compare(PathObject<ProxyFactoryT, PathT> x, PathObject<ProxyFactoryT, PathT> y)
            {
                return this.mIdComparer.Compare(x.Id, y.Id);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IComparer<uint> mIdComparer = Comparer<uint>.Default;
        }

        #region Private Variables
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProxyOptions mProxyOptions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XSaveOptions mSaveOptions = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ExporterFlags mRenderingFlags;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XmlWriter mXmlWriter = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextWriter mStyleWriter = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Javascript mJs = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Bidi mBidiConverter = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mFolderSavePath = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mFolderSavePathRelative = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mDocTitle = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XSaveOptions.EmbeddedGraphicsType mGraphicsType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XSaveOptions.FontSubstitutionType mFontSubstitution;
        /// <summary>
        /// The default is overwritten by SetupSaveOptions before any image is encoded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mSaveQuality = 75;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> mEmbeddedFonts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, CssStyle<ProxyFactoryT, PathT>> mStyles;
        /// <summary>
        /// Per-page registry keyed by object hash. It is cleared and disposed at each StartPage and
        /// in Cleanup.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, HashableObject> mObjects;
        /// <summary>
        /// Per-page use counts keyed by style hash. DefaultPageStyle reads them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, int> mStyleUseCounts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint mPageNumber = 0;
        /// <summary>
        /// Maps page space to output space, including resolution, user unit, rotation and the y
        /// flip.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixD mMatrix = null;
        /// <summary>
        /// Same as mMatrix but without page rotation. Canvas path objects receive it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixD mLayoutMatrix = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect mBounds = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ImageCache mImageCache;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double mResolutionX = 1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double mResolutionY = 1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double mMaxBoundsY = 0;
        /// <summary>
        /// The next drawing-order id on the current page. StartPage resets it to 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint mCurrentImageIndex = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CssStyle<ProxyFactoryT, PathT> mDefaultPageStyle = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GraphicsStack<ProxyFactoryT, PathT> mGraphicsStack;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint mCssClassCounter = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint mNextUniqueCounter = 0;
        #endregion
    }
}
