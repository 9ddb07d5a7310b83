/*
 * Turns a rendered document into an HTML page that draws its pages as 3D geometry in a canvas. The
 * renderer drives the exporter through the IExporter callbacks: StartDoc sets up folders, naming,
 * scaling and the asset manager, StartPage adds a page mesh, and AddPath and AddImage feed
 * geometry for selected pages into the asset manager. Graphics state (fill, stroke, clip) is
 * tracked on a stack that the save and restore callbacks maintain and that each draw call reads.
 * Nothing is written to the output stream until EndDoc. EndDoc writes the whole page at once and
 * places stylesheets, scripts, meshes and textures either inline or as files in the asset folder.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// Collects per-page geometry during rendering and emits it in one pass at the end, so StartDoc
    /// must run before any page callback; it creates the asset manager, the page selection list and
    /// the XML writer that the later callbacks use.
    /// </summary>
    internal sealed class WebGLExporter<ProxyFactoryT, PathT> : IExporter, IDisposable
        where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        #region Public class

        /// <summary>
        /// Option bag with defaults set in the constructor; the exporter reads it at StartDoc, on
        /// each page and while writing the HTML.
        /// </summary>
        public sealed class WebGLSettings
        {

            #region Public Properties
            //
            // General settings
            //
            public Argb PageColor
            {
                get { return m_PageColor; }
                set { m_PageColor = value; }
            }
            /// <summary>
            /// Takes effect only when the asset manager reports a diffuse texture at StartPage;
            /// otherwise the page mesh is drawn in PageColor.
            /// </summary>
            public bool UsePageTexture
            {
                get { return m_UsePageTexture; }
                set { m_UsePageTexture = value; }
            }
            /// <summary>
            /// Passed to the asset manager as its fallback diffuse map switch; the fallback normal
            /// map is always enabled regardless of this value.
            /// </summary>
            public bool UseFallbackTexture
            {
                get { return m_UseFallbackTexture; }
                set { m_UseFallbackTexture = value; }
            }
            public bool UseNormalMaps
            {
                // Forwarded to every page mesh, path and image added to the asset manager.
                get { return m_UseNormalMaps; }
                set { m_UseNormalMaps = value; }
            }
            public Argb BackgroundColor
            {
                get { return m_BackgroundColor; }
                set { m_BackgroundColor = value; }
            }
            //
            // Data embedding settings
            //
            public bool EmbedContent
            {
                // When true, styles, mesh JSON, JSON textures and shaders go inline in the HTML;
                // when false, styles and meshes are written as files in the asset folder and
                // referenced by link or src.
                get { return m_EmbedContent; }
                set { m_EmbedContent = value; }
            }
            /// <summary>
            /// Selects where textures are written: false puts them in the head as JSON before the
            /// core script, true puts them in the body after the canvas.
            /// </summary>
            public bool TexturesAsHiddenImages
            {
                get { return m_TexturesAsHiddenImages; }
                set { m_TexturesAsHiddenImages = value; }
            }
            //
            // View settings
            //
            public bool EnableTransparency
            {
                // This and the view, control and guide settings below are copied only into the
                // settings script; the core script is still given fixed values for its own ortho
                // and dynamic-view flags.
                get { return m_EnableTransparency; }
                set { m_EnableTransparency = value; }
            }
            public bool OrthoView
            {
                get { return m_OrthoView; }
                set { m_OrthoView = value; }
            }
            public double FieldOfView
            {
                get { return m_FieldOfView; }
                set { m_FieldOfView = value; }
            }
            public double ViewDistance
            {
                get { return m_ViewDistance; }
                set { m_ViewDistance = value; }
            }
            //
            // Controls
            //
            public bool DynamicView
            {
                get { return m_DynamicView; }
                set { m_DynamicView = value; }
            }
            public bool MouseWheelZoom
            {
                get { return m_MouseWheelZoom; }
                set { m_MouseWheelZoom = value; }
            }
            public double MouseWheelIncrement
            {
                get { return m_MouseWheelIncrement; }
                set { m_MouseWheelIncrement = value; }
            }
            public string MoveKey
            {
                get { return m_MoveKey; }
                set { m_MoveKey = value; }
            }
            public string ZoomKey
            {
                get { return m_ZoomKey; }
                set { m_ZoomKey = value; }
            }
            public string ResetKey
            {
                get { return m_ResetKey; }
                set { m_ResetKey = value; }
            }
            public string ModelRotateKey
            {
                get { return m_ModelRotateKey; }
                set { m_ModelRotateKey = value; }
            }
            //
            // Guides
            //
            public bool ShowAxis
            {
                get { return m_ShowAxis; }
                set { m_ShowAxis = value; }
            }
            public double AxisScale
            {
                get { return m_AxisScale; }
                set { m_AxisScale = value; }
            }
            public bool ShowGrid
            {
                get { return m_ShowGrid; }
                set { m_ShowGrid = value; }
            }
            public double GridScale
            {
                get { return m_GridScale; }
                set { m_GridScale = value; }
            }
            public Argb GridColor
            {
                get { return m_GridColor; }
                set { m_GridColor = value; }
            }
            //
            // Texture settings
            //
            public string TextureFolder
            {
                // Used only when non-null and naming an existing directory; otherwise StartDoc
                // falls back to the parent directory of the asset folder.
                get { return m_TextureFolder; }
                set { m_TextureFolder = value; }
            }
            #endregion
            #region Private Data Members

            private Argb   m_PageColor;
            private bool   m_UsePageTexture;
            private bool   m_UseFallbackTexture;
            private bool   m_UseNormalMaps;
            private Argb   m_BackgroundColor;
            private bool   m_EmbedContent;
            private bool   m_TexturesAsHiddenImages;
            private bool   m_EnableTransparency;
            private bool   m_OrthoView;
            private double m_FieldOfView;
            private double m_ViewDistance;
            private bool   m_DynamicView;
            private bool   m_MouseWheelZoom;
            private double m_MouseWheelIncrement;
            private string m_MoveKey;
            private string m_ZoomKey;
            private string m_ResetKey;
            private string m_ModelRotateKey;
            private bool   m_ShowAxis;
            private double m_AxisScale;
            private bool   m_ShowGrid;
            private double m_GridScale;
            private Argb   m_GridColor;
            private string m_TextureFolder;

            #endregion
            #region Public Constructor

            /// <summary>
            /// Defaults give an opaque white page on an opaque dark grey background, perspective
            /// view, mouse zoom, and hidden axis and grid.
            /// </summary>
            public WebGLSettings()
            {
                this.PageColor               = Argb.FromArgb(255, 255, 255, 255);
                this.UsePageTexture          = true;
                this.UseNormalMaps           = true;
                this.UseFallbackTexture      = false;
                this.BackgroundColor         = Argb.FromArgb(255, 51, 51, 51);
                this.EmbedContent            = false;
                this.TexturesAsHiddenImages  = false;
                this.EnableTransparency      = true;
                this.OrthoView               = false;
                this.FieldOfView             = 45;
                this.ViewDistance            = 1200;
                this.DynamicView             = true;
                this.MouseWheelZoom          = true;
                this.MouseWheelIncrement     = 50;
                this.MoveKey                 = "Move_Key";
                this.ZoomKey                 = String.Empty;
                this.ResetKey                = "Reset_Key";
                this.ModelRotateKey          = "Model_Key";
                this.ShowAxis                = false;
                this.AxisScale               = 300;
                this.ShowGrid                = false;
                this.GridScale               = 1000;
                this.GridColor               = Argb.FromArgb(255, 200, 200, 200);
                this.TextureFolder           = String.Empty;
            }
            #endregion
        }
        #endregion
        #region Private Data Members

        #region Support settings/properties

        /// <summary>
        /// Starts at 75 and is replaced by the document's save quality in StartDoc; it becomes the
        /// encode quality for texture images.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private  int                              m_OutputQuality          = 75;
        #endregion
        #region Exporter settings/properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProxyOptions                      m_Options;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebGLSettings                     m_Settings;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string                            m_AssetFolder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string                            m_AssetFolderRelative;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string                            m_DocumentName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebGLMainScript                   m_MainScript;
        #endregion
        #region Internal export graphics

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XmlWriter                         m_XmlWriter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GraphicsStack<ProxyFactoryT, PathT> m_GraphicsStack;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ExporterFlags                     m_RenderingFlags;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DocData                           m_DocData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageData                          m_PageData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect                             m_PageView;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebGLAssetManager<ProxyFactoryT, PathT> m_AssetManager;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int>                         m_PageSelection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool                              m_SkipCurrentPage;
        #endregion
        #endregion
        #region Public Constructor and methods

        /// <summary>
        /// The exporter takes ownership of options and disposes them in Dispose; the rendering
        /// flags are fixed to ask for text ascent and descent.
        /// </summary>
        public WebGLExporter(ProxyOptions options, WebGLSettings settings = null)
        {
            m_Options        = options;
            // A null settings argument gets the defaults.
            m_Settings       = settings ?? new WebGLSettings();
            m_GraphicsStack  = new GraphicsStack<ProxyFactoryT, PathT>();
            m_RenderingFlags = ExporterFlags.UseTextAscentDescent;
            m_DocData        = new DocData(8.0);
            m_PageData       = new PageData();
            m_SkipCurrentPage= true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the asset manager and the options only when called from Dispose; both checks
        /// allow Dispose before StartDoc has created the asset manager.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_AssetManager != null)
                {
                    m_AssetManager.Dispose();
                }
                if (m_Options != null)
                {
                    m_Options.Dispose();
                }
            }
            // Keeps the object reachable until the disposal above has finished.
            GC.KeepAlive(this);
        }
        #endregion
        #region IExporter interface

        ExporterFlags IExporter.RenderingFlags
        {
            get { return m_RenderingFlags; }
        }

        /// <summary>
        /// The order matters: the save paths must be known before the folder is created and before
        /// the asset manager is configured with them, and the diffuse texture check must come
        /// before StartPage reads its result.
        /// </summary>
        void IExporter.StartDoc(Doc doc, Stream stream)
        {
            m_OutputQuality = doc.SaveOptions.SaveQuality;
            string filename = ExporterUtils.GetRelativeAndAbsoluteSavePath(doc, stream, out m_AssetFolderRelative, out m_AssetFolder);
            // Creates the on-disk asset folder up front so every later file write has a target.
            ExporterUtils.CheckCreateFolder(m_AssetFolderRelative, true);

            // Falls back to the file name only when no title is found; with neither, the name
            // stays null and asset files get bare extensions.
            if (ExporterUtils.GetDocumentTitle(doc, out m_DocumentName) == false)
            {
                if (filename != null)
                {
                    m_DocumentName = System.IO.Path.GetFileNameWithoutExtension(filename);
                }
            }

            double scaleX;
            double scaleY;
            // Scale is kept on the page data so the core script can receive it at EndDoc.
            ExporterUtils.CalculateDocScale(doc, out scaleX, out scaleY);
            m_PageData.ScaleX = scaleX;
            m_PageData.ScaleY = scaleY;

            {
                WebGLAssetManager<ProxyFactoryT, PathT>.Settings settings = default;
                settings.TextureID            = "abcpdfJSON";
                settings.TextureVariable      = "abcpdfJSONImage";
                settings.AssetFolder          = m_AssetFolderRelative;
                settings.AssetFolderRelative  = m_AssetFolder;
                // A missing or null configured folder falls back to the parent directory of the
                // asset folder.
                settings.TextureFolder        = m_Settings.TextureFolder != null && Directory.Exists(m_Settings.TextureFolder) ? m_Settings.TextureFolder : System.IO.Directory.GetParent(m_AssetFolderRelative).FullName;
                settings.UseFallbackDiffuseMap= m_Settings.UseFallbackTexture;
                settings.UseFallbackNormalMap = true;
                settings.EnableLighting       = true;
                settings.AllowMeshConsolidation = true;
                m_AssetManager                = new WebGLAssetManager<ProxyFactoryT, PathT>(settings);
            }

            // Its result, HasDiffuseTexture, decides in StartPage between textured and
            // plain-colour page meshes.
            m_AssetManager.CheckForDiffuseTexture();

            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            // The writer only wraps the stream here; the whole HTML is written in EndDoc.
            m_XmlWriter = XmlWriter.Create(stream, writerSettings);

            m_PageSelection = new List<int>();
        }

        /// <summary>
        /// Writes the whole HTML page, then closes the writer, which flushes it; with default
        /// writer settings the caller's stream itself is not closed.
        /// </summary>
        void IExporter.EndDoc()
        {
            WritePageExportToStream();

            if (m_XmlWriter != null)
            {
                m_XmlWriter.Close();
                m_XmlWriter = null;
            }
        }

        /// <summary>
        /// The page counter advances even for skipped pages, so selection numbers match the
        /// document's page numbers.
        /// </summary>
        void IExporter.StartPage(PageInfo page)
        {
            m_DocData.IncrementPage();

            if (m_PageSelection.Count == 0 || m_PageSelection.Contains(m_DocData.CurrentPage))
            {
                m_PageData.SetFromPage(page, 1.3333333333333333);

                // The bounds are the page box, updated together with the page transform and an
                // empty clip rectangle.
                XRect rcBounds = XRect.FromLbwh(m_PageData.PageBox.Left, m_PageData.PageBox.Bottom, m_PageData.PageBox.Width, m_PageData.PageBox.Height);
                {
                    XRect rcClip = new XRect();
                    page.Update(m_PageData.Transform, rcBounds, rcClip);
                }

                m_PageData.FlipVertically();
                // Pages with a crop box get an extra translation by the box's left and bottom,
                // after the vertical flip.
                if (page.Page.CropBox != null)
                {
                    m_PageData.Transform.PostTranslate(m_PageData.PageBox.Left, m_PageData.PageBox.Bottom);
                }

                // Registering the box is what gives this page its offset; CurrentPageOffset then
                // places all geometry of the page, and the running totals size the viewport.
                m_DocData.AddNewPageBox(m_PageData.PageBox);

                m_PageView = new XRect();
                m_PageView.Width = m_PageData.PageBox.Width;
                m_PageView.Height = m_PageData.PageBox.Height;

                // A textured page mesh needs both the setting and a diffuse texture found at
                // StartDoc; otherwise a plain mesh in PageColor is added.
                if (m_Settings.UsePageTexture == true && m_AssetManager.HasDiffuseTexture == true)
                {
                    m_AssetManager.AddPageMeshTexture(m_PageView, m_Settings.UseNormalMaps, m_DocData.CurrentPageOffset);
                }
                else
                {
                    m_AssetManager.AddPageMeshColor(m_PageView, m_Settings.PageColor, m_Settings.UseNormalMaps, m_DocData.CurrentPageOffset);
                }

                m_SkipCurrentPage = false;
            }
            else
            {
                m_SkipCurrentPage = true;
            }
            Debug.Assert(page.IsDisposed == false);
            // The page is disposed on both branches, so it must not be used after this call.
            page.Dispose();
        }

        /// <summary>
        /// No per-page finishing is needed because geometry is handed to the asset manager as it
        /// arrives.
        /// </summary>
        void IExporter.EndPage(PageLayout layout)
        {
        }

        /// <summary>
        /// Returns false for every text object; no text geometry is produced here.
        /// </summary>
        bool IExporter.AddText(TextObject textObject)
        {
            return false;
        }

        /// <summary>
        /// Tessellates the path into triangles and passes them, the current graphics state and the
        /// page placement to the asset manager; paths on skipped pages are dropped.
        /// </summary>
        void IExporter.AddPath(PathObject pathObject)
        {
            if (m_SkipCurrentPage == false)
            {
                // Requests triangles with all tessellation flags and a subdivision of zero.
                PathObject.TessellationSettings settings = new PathObject.TessellationSettings(PathObject.GeometryType.Triangles, PathObject.TessellationFlags.All, /* subdivision */ 0);
                PathTessellation path = pathObject.GenerateTessellation(settings);

                // Prefer fill color, but use Stroke color as fallback
                VertexColor color = new VertexColor(pathObject.IsFill ? m_GraphicsStack.Current.Fill.Color : m_GraphicsStack.Current.Stroke.Color);
                // A fill pattern wins; a stroke pattern is used only when the path has no fill or
                // its fill is not a pattern. For example, a solid fill with a pattern stroke keeps
                // the fill colour but passes the stroke pattern.
                PatternBitmap patternBitmap = null;
                if (pathObject.IsFill && pathObject.Fill.TypeOfBrush == BrushInfo.BrushType.Pattern )
                {
                    patternBitmap = pathObject.Fill.Pattern;
                }
                else if (pathObject.IsStroke && pathObject.Stroke.TypeOfBrush == BrushInfo.BrushType.Pattern)
                {
                    patternBitmap = pathObject.Stroke.Pattern;
                }

                m_AssetManager.Add2DGeometry(path, m_GraphicsStack.Current, m_PageView, m_PageData.Transform, color, pathObject.BlendInfo, patternBitmap, m_DocData.CurrentPageOffset, m_Settings.UseNormalMaps);
            }
        }

        /// <summary>
        /// Images on skipped pages are dropped; otherwise they are placed with the page transform
        /// and offset.
        /// </summary>
        void IExporter.AddImage(ImageBitmap bitmap)
        {
            if (m_SkipCurrentPage == false)
            {
                m_AssetManager.AddImage(bitmap, m_PageData.Transform, m_GraphicsStack.Current, m_PageView, m_DocData.CurrentPageOffset, m_Settings.UseNormalMaps);
            }
        }

        /// <summary>
        /// Clips are tracked even on skipped pages so the graphics stack stays consistent across
        /// save and restore.
        /// </summary>
        void IExporter.AddClip(ClipRegion clip)
        {
            m_GraphicsStack.NewClip(new GeometryProxy<ProxyFactoryT, PathT>(clip, (MatrixD)null));
        }

        void IExporter.SaveGraphicsState()
        {
            m_GraphicsStack.Save();
        }

        void IExporter.RestoreGraphicsState()
        {
            m_GraphicsStack.Restore();
        }

        /// <summary>
        /// Fonts are never taken up; returns false for any font.
        /// </summary>
        bool IExporter.SetCurrentFont(Font text)
        {
            return false;
        }

        /// <summary>
        /// Shadings are ignored.
        /// </summary>
        void IExporter.PaintShade(PatternBitmap pattern)
        {
        }

        /// <summary>
        /// Colours whose purpose is neither fill nor stroke leave the stack unchanged.
        /// </summary>
        void IExporter.SetCurrentColor(Color color)
        {
            if (color.Purpose == ColorPurpose.Fill)
            {
                m_GraphicsStack.NewFill(new ColorProxy(color));
            }
            else if (color.Purpose == ColorPurpose.Stroke)
            {
                m_GraphicsStack.NewStroke(new ColorProxy(color));
            }
        }

        /// <summary>
        /// Transparency groups are ignored; blending reaches the asset manager only through each
        /// path's BlendInfo.
        /// </summary>
        void IExporter.PushTransparencyGroup(TransparencyGroup group)
        {
        }

        void IExporter.PopTransparencyGroup(BlendInfo info)
        {
        }
        #endregion
        #region Internal XML Methods

        /// <summary>
        /// Builds the page in a fixed order: head with compatibility meta, title and styles, then
        /// the matrix, view controller, settings and mesh scripts, JSON textures when chosen, and
        /// the core script last so the data it names by ID and variable has already been written.
        /// The body's onload call and the canvas id must match the main function and canvas names
        /// given to the core script.
        /// </summary>
        private void WritePageExportToStream()
        {
            Stopwatch sw = Stopwatch.StartNew();

            m_XmlWriter.WriteStartDocument();
            m_XmlWriter.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Strict//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd", null);
            m_XmlWriter.WriteStartElement("html", "http://www.w3.org/1999/xhtml");
            m_XmlWriter.WriteAttributeString("xml", "lang", "http://www.w3.org/XML/1998/namespace", "en");
            m_XmlWriter.WriteAttributeString("lang", "en");

            m_XmlWriter.WriteStartElement("head");

            //<meta http-equiv="X-UA-Compatible" content="IE=edge"> 
            m_XmlWriter.WriteStartElement("meta");
            m_XmlWriter.WriteAttributeString("http-equiv", "X-UA-Compatible");
            m_XmlWriter.WriteAttributeString("content", "IE=edge");
            m_XmlWriter.WriteEndElement();

            m_XmlWriter.WriteStartElement("title");
            m_XmlWriter.WriteString(m_DocumentName);
            m_XmlWriter.WriteFullEndElement();

            WriteStylesToStream();

            // Export the scripts
            WriteMatrixScriptToStream();
            WriteViewControllerScriptToStream();
            WriteSettingsScriptToStream();
            WriteMeshScriptToStream();

            if (m_Settings.TexturesAsHiddenImages == false)
            {
                WriteTexturesToStream_AsJSON();
            }

            WriteCoreScriptToStream();

            // End of Head
            m_XmlWriter.WriteFullEndElement();

            // Only RGB is used; the default background (255, 51, 51, 51) gives rgb(51,51,51).
            string strBackgroundColor = String.Format("rgb({0},{1},{2})", m_Settings.BackgroundColor.R, m_Settings.BackgroundColor.G, m_Settings.BackgroundColor.B);
            string strCanvasName = "abcpdfCanvasName";

            m_XmlWriter.WriteStartElement("body");
            m_XmlWriter.WriteAttributeString("onload", "abcpdfMain();");
            m_XmlWriter.WriteAttributeString("bgcolor", strBackgroundColor);

            // Canvas
            m_XmlWriter.WriteStartElement("canvas");
            m_XmlWriter.WriteAttributeString("id", "abcpdfCanvasName");
            m_XmlWriter.WriteFullEndElement();

            // Hidden images go after the canvas inside the body.
            if (m_Settings.TexturesAsHiddenImages == true)
            {
                WriteTexturesToStream_AsHiddenImages();
            }
            // End of Body
            m_XmlWriter.WriteFullEndElement();

            // End of HTML
            m_XmlWriter.WriteFullEndElement();

            sw.Stop();
        }

        /// <summary>
        /// Builds the body and canvas rules once; when embedding, a leading line break and two
        /// extra indent levels are added so the rules sit nested inside the style element.
        /// </summary>
        private void WriteStylesToStream()
        {
            StringBuilder strStyles = new StringBuilder();
            Indent indent = new Indent(4, Environment.NewLine);
            if (m_Settings.EmbedContent == true)
            {
                strStyles.Append(indent.LineDelimiter);
                indent.More(2);
            }

            strStyles.Append(indent.String).Append("body").Append(indent.LineDelimiter);
            strStyles.Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("margin:0;").Append(indent.LineDelimiter);
            strStyles.Append(indent.String).Append("padding:0;").Append(indent.LineDelimiter);
            strStyles.Append(indent.String).Append("padding:2px;").Append(indent.LineDelimiter);
            strStyles.Append(indent.CloseBlock(1, '}')).Append(indent.String).Append("canvas").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            strStyles.Append(indent.String).Append("margin:0;").Append(indent.LineDelimiter);
            strStyles.Append(indent.String).Append("padding:0;").Append(indent.LineDelimiter);
            strStyles.Append(indent.String).Append("display:block;").Append(indent.LineDelimiter);
            strStyles.Append(indent.CloseBlock(1, '}'));

            if (m_Settings.EmbedContent == true)
            {
                m_XmlWriter.WriteStartElement("style");
                m_XmlWriter.WriteRaw(strStyles.ToString());
                m_XmlWriter.WriteFullEndElement();
            }
            else
            {
                // With a null document name the base name is null and the file becomes just .css.
                string stylesFilename = GetAssetBaseName(m_DocumentName) + ".css";

                // Reference the style sheet file
                m_XmlWriter.WriteStartElement("link");
                m_XmlWriter.WriteAttributeString("rel", "stylesheet");
                m_XmlWriter.WriteAttributeString("type", "text/css");
                // The link points through the HTML folder string while the file itself is written
                // under the on-disk asset folder below.
                m_XmlWriter.WriteAttributeString("href", Path.Combine(m_AssetFolder, stylesFilename));
                m_XmlWriter.WriteFullEndElement();

                // Creates or overwrites the stylesheet file.
                using (StreamWriter sw = new StreamWriter(Path.Combine(m_AssetFolderRelative, stylesFilename)))
                {
                    sw.Write(strStyles.ToString());
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Replaces each invalid file-name character and both directory separators with an
        /// underscore, so "Plans/Draft" becomes "Plans_Draft"; null comes back as null.
        /// </summary>
        private static string GetAssetBaseName(string name)
        {
            if (name == null)
            {
                return name;
            }
            StringBuilder sb = new StringBuilder(name);
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                sb.Replace(c, '_');
            }
            sb.Replace(Path.DirectorySeparatorChar, '_').Replace(Path.AltDirectorySeparatorChar, '_');
            return sb.ToString();
        }

        /// <summary>
        /// Picks PNG or JPEG for the encoder and applies the output quality from StartDoc.
        /// </summary>
        private RenderImage.EncodeParam GetJSONEncodeParam(TextureImageType asType)
        {
            bool                     isPng  = (asType == TextureImageType.Png);
            MediaImageType           format = isPng ? MediaImageType.Png : MediaImageType.Jpeg;
            RenderImage.EncodeParam  encParam = new RenderImage.EncodeParam(m_Options, format, m_OutputQuality);
            return encParam;
        }

        /// <summary>
        /// Textures are always encoded as PNG on this path.
        /// </summary>
        private void WriteTexturesToStream_AsJSON()
        {
            RenderImage.EncodeParam encParam = GetJSONEncodeParam(TextureImageType.Png);
            m_AssetManager.WriteTexturesAsJson(m_XmlWriter, m_Settings.EmbedContent, in encParam, TextureImageType.Png);
        }

        private void WriteTexturesToStream_AsHiddenImages()
        {
            RenderImage.EncodeParam encParam = GetJSONEncodeParam(TextureImageType.Png);
            m_AssetManager.WriteTexturesAsHiddenImages(m_XmlWriter, in encParam, TextureImageType.Png);
        }

        /// <summary>
        /// Embedded meshes go into a JSON script element whose id the core script looks up, written
        /// with a separator and indent; otherwise compact JSON is assigned to the global variable
        /// the core script expects and saved as a script file that is referenced by src.
        /// </summary>
        private void WriteMeshScriptToStream()
        {
            StringBuilder strMeshes = new StringBuilder();
            if (m_Settings.EmbedContent == true)
            {
                m_AssetManager.WriteAllMeshesAsJSON(m_DocData, strMeshes, ", ", 2);

                m_XmlWriter.WriteStartElement("script");
                m_XmlWriter.WriteAttributeString("type", "application/json");
                m_XmlWriter.WriteAttributeString("id", "abcpdfJSON");
                m_XmlWriter.WriteRaw(strMeshes.ToString());
                m_XmlWriter.WriteFullEndElement();
            }
            else
            {
                m_AssetManager.WriteAllMeshesAsJSON(m_DocData, strMeshes, "", 0);

                string meshFilename = "abcpdfGeometry.js";
                using (StreamWriter sw = new StreamWriter(Path.Combine(m_AssetFolderRelative, meshFilename)))
                {
                    string strScript = "var abcpdfJSONGeometry=" + strMeshes.ToString() + ";";
                    sw.Write(strScript);
                    sw.Close();
                }

                // Reference the JavaScript file
                m_XmlWriter.WriteStartElement("script");
                m_XmlWriter.WriteAttributeString("type", "text/javascript");
                m_XmlWriter.WriteAttributeString("src", Path.Combine(m_AssetFolder, meshFilename));
                m_XmlWriter.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Adds the reference and then writes the matrix library file into the asset folder.
        /// </summary>
        private void WriteMatrixScriptToStream()
        {
            m_XmlWriter.WriteStartElement("script");
            m_XmlWriter.WriteAttributeString("type", "text/javascript");
            m_XmlWriter.WriteAttributeString("src", Path.Combine(m_AssetFolder, CreateGLMatrixJS.Filename));
            m_XmlWriter.WriteFullEndElement();

            CreateGLMatrixJS.WriteGLMatrixScript(m_AssetFolderRelative);
        }

        /// <summary>
        /// Adds the reference and then writes the view controller file into the asset folder.
        /// </summary>
        private void WriteViewControllerScriptToStream()
        {
            m_XmlWriter.WriteStartElement("script");
            m_XmlWriter.WriteAttributeString("type", "text/javascript");
            m_XmlWriter.WriteAttributeString("src", m_AssetFolder + CreateViewControllerJS.Filename);
            m_XmlWriter.WriteFullEndElement();

            CreateViewControllerJS.WriteViewControllerScript(m_AssetFolderRelative);
        }

        /// <summary>
        /// Copies the view, control and guide options into the settings script; near clip comes
        /// from the asset manager and far clip is derived from the total height of all pages.
        /// </summary>
        private void WriteSettingsScriptToStream()
        {
            m_XmlWriter.WriteStartElement("script");
            m_XmlWriter.WriteAttributeString("type", "text/javascript");
            m_XmlWriter.WriteAttributeString("src", m_AssetFolder + CreateSettingsJS.Filename);
            m_XmlWriter.WriteFullEndElement();

            CreateSettingsJS.Settings settings     = new CreateSettingsJS.Settings();
            settings.BackgroundColor  = new VertexColor(m_Settings.BackgroundColor);
            settings.EnableTransparency = m_Settings.EnableTransparency;
            settings.OrthoView        = m_Settings.OrthoView;
            settings.FieldOfView      = m_Settings.FieldOfView;
            settings.NearClip         = m_AssetManager.NearClip;
            settings.FarClip          = m_AssetManager.CalculateFarClip(m_DocData.TotalHeight);
            settings.ViewDistance     = m_Settings.ViewDistance;
            settings.DynamicView      = m_Settings.DynamicView;
            settings.MouseWheelZoom   = m_Settings.MouseWheelZoom;
            settings.MouseWheelIncrement  = m_Settings.MouseWheelIncrement;
            settings.MoveKey          = m_Settings.MoveKey;
            settings.ZoomKey          = m_Settings.ZoomKey;
            settings.ResetKey         = m_Settings.ResetKey;
            settings.ModelRotateKey   = m_Settings.ModelRotateKey;
            settings.ShowAxis         = m_Settings.ShowAxis;
            settings.AxisScale        = m_Settings.AxisScale;
            settings.ShowGrid         = m_Settings.ShowGrid;
            settings.GridScale        = m_Settings.GridScale;
            settings.GridColor        = new VertexColor(m_Settings.GridColor);

            CreateSettingsJS.WriteSettingsScript(m_AssetFolderRelative, settings);
        }

        /// <summary>
        /// The viewport spans all pages laid out together, using DocData's totals.
        /// </summary>
        private void WriteCoreScriptToStream()
        {
            XRect viewport = XRect.FromLbwh(0, 0, m_DocData.TotalWidth, m_DocData.TotalHeight);

            WebGLMainScript.Settings settings       = new WebGLMainScript.Settings();
            settings.AssetFolder          = m_AssetFolderRelative;
            settings.AssetFolderRelative  = m_AssetFolder;
            settings.CanvasName           = "abcpdfCanvasName";
            settings.GeometryID           = "abcpdfJSON";
            settings.GeometryVariable     = "abcpdfJSONGeometry";
            settings.EmbeddedGeometry     = m_Settings.EmbedContent;
            settings.TexturesAsHiddenImages = m_Settings.TexturesAsHiddenImages;
            settings.EmbeddedJSONTextures = m_Settings.EmbedContent;
            settings.EmbeddedShaders      = m_Settings.EmbedContent;
            settings.ShadersID            = "abcpdfShaders";
            settings.ShadersVariable      = "abcpdfShaderSource";
            settings.TextureID            = "abcpdfJSON";
            settings.TextureVariable      = "abcpdfJSONImage";
            settings.MainFunctionName     = "abcpdfMain";
            settings.EnableDepthTest      = false;
            settings.Viewport             = viewport;
            settings.ScaleX               = m_PageData.ScaleX;
            settings.ScaleY               = m_PageData.ScaleY;
            settings.NearClip             = m_AssetManager.NearClip;
            settings.FarClip              = m_AssetManager.CalculateFarClip(m_DocData.TotalHeight);
            // The camera starts at twice the near clip distance; a near clip of 10 would put it at
            // 20.
            settings.CameraPositionZ      = settings.NearClip * 2;
            settings.OrthoProjection      = false;
            settings.DynamicView          = false;

            // The main script writes through the same XML writer, so its output lands inside the
            // head at this point.
            m_MainScript  = new WebGLMainScript(m_XmlWriter, m_AssetManager.ShaderManager, settings);
            m_MainScript.WriteAllContents();
        }

        /// <summary>
        /// Writes the materials to an MTL file with JPEG textures, then an OBJ file whose mtllib
        /// line names that MTL, both named after the document and placed in the on-disk asset
        /// folder.
        /// </summary>
        private void WriteMaterialAsOBJ()
        {
            //
            // Write first Material libraryin one MTL
            //
            string mtlFileName     = GetAssetBaseName(m_DocumentName) + ".mtl";
            string mtlFileFullpath = Path.Combine(m_AssetFolderRelative, mtlFileName);
            m_AssetManager.WriteAllMaterialsAsMTL(mtlFileFullpath, GetJSONEncodeParam(TextureImageType.Jpeg), TextureImageType.Jpeg);

            //
            // Write meshes in one OBJ
            //
            StringBuilder sb = new StringBuilder("# ABCpdf WebGLExporter Sample OBJ File");
            // The mtllib line must carry the same file name as the MTL written above for OBJ
            // readers to find the materials.
            sb.Append($"{Environment.NewLine}" + "mtllib ").Append(mtlFileName).Append($"{Environment.NewLine}");
            sb.Append($"{Environment.NewLine}" + "# List of geometric vertices, with (x,y,z[,w]) coordinates " +
                $"w is optional and defaults to 1.0." + $"{Environment.NewLine}");
            m_AssetManager.WriteAllMeshesAsOBJ(sb);

            string objFilename = GetAssetBaseName(m_DocumentName) + ".obj";
            File.WriteAllText(Path.Combine(m_AssetFolderRelative, objFilename), sb.ToString());
        }
        #endregion
    }
}
