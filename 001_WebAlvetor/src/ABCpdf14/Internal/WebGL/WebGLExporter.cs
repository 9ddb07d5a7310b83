/*
 * Turns a rendered document into an interactive WebGL viewer: an indented XML page written to the
 * output stream, plus script, style and texture files in an asset folder. The renderer drives it
 * through IExporter. StartDoc sets up paths, the asset manager and the writer, and each StartPage
 * adds a page mesh. AddPath and AddImage add geometry and images for rendered pages, using colors
 * and clips tracked on a graphics stack, while text, fonts, shades and transparency groups are
 * declined or ignored. Nothing reaches the page until EndDoc, which emits the whole document in
 * one pass from the gathered meshes. StartDoc must come first, since the asset manager, writer and
 * page list are created only there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;


namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    //===============================================================================

    internal sealed class WebGLExporter<ProxyFactoryT, PathT> : IExporter, IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        //===============================================================================

        public WebGLExporter(ProxyOptions options, WebGLSettings settings = null)
        {
            // The options object is used for image encoding and disposed in Dispose, so this
            // exporter takes ownership of it.
            m_ProxyOptions = options;
            // Keeps only the part of RGB and ARGB that the options report as supported; AddImage
            // passes this on to the asset manager.
            m_ColorSpaceSupport = m_ProxyOptions.GetSupportedCSs(ColorSpaces.RGB | ColorSpaces.ARGB);
            // A null settings argument gets the defaults set in the WebGLSettings constructor.
            m_ExportSettings = settings ?? new WebGLSettings();
            m_GraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>();

            // The only flag reported to the renderer through RenderingFlags.
            m_ExporterFlags = ExporterFlags.UseTextAscentDescent;
            m_DocData = new DocData(8.0);
            m_PageData = new PageData();
            // Starts in the skipping state, so geometry sent before the first StartPage is
            // dropped.
            m_DoSkipPage = true;
        }

        //===============================================================================

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        //===============================================================================

        void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both owned resources are released only on the disposing path; the null checks
                // cover disposal before StartDoc has created the asset manager.
                if (m_AssetManager != null) m_AssetManager.Dispose();
                if (m_ProxyOptions != null) m_ProxyOptions.Dispose();
            }

            // Keeps this instance reachable until the cleanup above has finished.
            GC.KeepAlive(this);
        }

        //===============================================================================
        // // IExporter implementation.
        //===============================================================================

        ExporterFlags IExporter.RenderingFlags
        {
            get
            {
                return m_ExporterFlags;
            }
        }

        //===============================================================================

        void IExporter.StartDoc(Doc doc, Stream stream)
        {
            // Stored for JsonImageEncodeParams, replacing the field's default of 75 for every
            // texture encoded later.
            quality = doc.SaveOptions.SaveQuality;

            // Fills both asset folder paths: files are written under the full one, and the page
            // references them through the relative one. The returned stream path may be null,
            // which the title fallback below checks.
            string fullDocStreamPath = ExporterUtils.GetRelativeAndAbsoluteSavePath(doc, stream, out m_AssetFolderFullPath, out m_AssetFolderRelativePath);

            // Asset files are written during EndDoc, so the folder must exist before then.
            ExporterUtils.CheckCreateFolder(m_AssetFolderFullPath, true);

            // A document title wins; the output file name without extension is used only when no
            // title is found and a save path exists.
            if (!ExporterUtils.GetDocumentTitle(doc, out m_DocName))
            {
                if (fullDocStreamPath != null)
                {
                    // No valid document name available, this should default
                    // to the name of the output file.
                    m_DocName = Path.GetFileNameWithoutExtension(fullDocStreamPath);
                }
            }

            double scaleX = 1.0, scaleY = 1.0;
            // CalculateDocScale overwrites the 1.0 starting values; the results stay on m_PageData
            // and later become ScaleX and ScaleY of the main script.
            ExporterUtils.CalculateDocScale(doc, out scaleX, out scaleY);

            m_PageData.ScaleX = scaleX;
            m_PageData.ScaleY = scaleY;

            // The texture id and variable use the same am.bkj arguments as WriteMainScript, so the
            // asset manager and the main script agree on them. The texture folder falls back to
            // the parent of the asset folder when the configured one is null or missing;
            // Directory.Exists is false for the default empty string, so that parent is the
            // default.
            var settings = new WebGLAssetManager<ProxyFactoryT,PathT>.Settings()
            {
                TextureID = am.bkj(1512644461),
                TextureVariable = am.bkj(1512644476),
                AssetFolder = m_AssetFolderFullPath,
                AssetFolderRelative = m_AssetFolderRelativePath,
                TextureFolder = m_ExportSettings.TextureFolder != null && Directory.Exists(m_ExportSettings.TextureFolder) ? m_ExportSettings.TextureFolder : Directory.GetParent(m_AssetFolderFullPath).FullName,
                UseFallbackDiffuseMap = m_ExportSettings.UseFallbackTexture,
                UseFallbackNormalMap = true,
                EnableLighting = true,
                AllowMeshConsolidation = true,
            };

            m_AssetManager = new WebGLAssetManager<ProxyFactoryT, PathT>(in settings);

            // Must run before any StartPage, which reads HasDiffuseTexture to choose a textured or
            // a plain colored page mesh.
            m_AssetManager.CheckForDiffuseTexture();

            var writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;

            // CloseOutput is left at its default of false, so closing the writer in EndDoc leaves
            // the caller's stream open.
            m_XmlWriter = XmlWriter.Create(stream, writerSettings);

            // An empty list means every page is rendered; page numbers placed here limit StartPage
            // to those pages.
            m_PageToRender = new List<int>();
        }

        //===============================================================================

        void IExporter.EndDoc()
        {
            // Page calls only collect content in the asset manager, so the whole output is
            // produced here at the end.
            CreateDocument();

            if (m_XmlWriter != null)
            {
                // Closing flushes the buffered XML to the stream.
                m_XmlWriter.Close();
                m_XmlWriter = null;
            }
        }

        //===============================================================================

        void IExporter.StartPage(PageInfo pageInfo)
        {
            // The counter advances for every page, skipped or not, so numbers checked against
            // m_PageToRender count skipped pages too.
            m_DocData.IncrementPage();

            // Outside this branch, every AddPath and AddImage is dropped until the next StartPage.
            if (m_PageToRender.Count == 0 || m_PageToRender.Contains(m_DocData.CurrentPage))
            {
                // Loads the page box and transform from the page info, passing a fixed factor.
                m_PageData.SetFromPage(pageInfo, 1.3333333333333333);

                var boundingBox = XRect.FromLbwh(m_PageData.PageBox.Left, m_PageData.PageBox.Bottom, m_PageData.PageBox.Width, m_PageData.PageBox.Height);
                var margins = new XRect();
                // Hands the transform and a box at the page box's left and bottom, with zero
                // margins, back to the page info before the flip below.
                pageInfo.Update(m_PageData.Transform, boundingBox, margins);

                m_PageData.FlipVertically();

                // Only pages with a crop box get the extra translation by the page box's left and
                // bottom, applied after the flip.
                if (pageInfo.Page.CropBox != null)
                {
                    m_PageData.Transform.PostTranslate(m_PageData.PageBox.Left, m_PageData.PageBox.Bottom);
                }

                // Registers the page box with the document data, whose totals later size the
                // viewport and the far clip in WriteSettingsScript and WriteMainScript.
                m_DocData.AddNewPageBox(m_PageData.PageBox);

                // Page bounds keep the page size but sit at origin zero; every mesh on this page
                // is built against them together with the page offset.
                m_PageBounds = new XRect();
                m_PageBounds.Width = m_PageData.PageBox.Width;
                m_PageBounds.Height = m_PageData.PageBox.Height;

                // A textured page needs both the setting and a diffuse texture found by
                // CheckForDiffuseTexture in StartDoc; otherwise the page is a mesh in PageColor.
                if (m_ExportSettings.UsePageTexture && m_AssetManager.HasDiffuseTexture)
                {
                    m_AssetManager.AddPageMeshTexture(m_PageBounds, m_ExportSettings.UseNormalMaps, m_DocData.CurrentPageOffset);
                }
                else
                {
                    m_AssetManager.AddPageMeshColor(m_PageBounds, m_ExportSettings.PageColor, m_ExportSettings.UseNormalMaps, m_DocData.CurrentPageOffset);
                }

                m_DoSkipPage = false;
            }
            else
            {
                m_DoSkipPage = true;
            }

            // The page info is disposed on both branches, so callers must not use it after this
            // call returns.
            pageInfo.Dispose();
        }

        //===============================================================================

        void IExporter.EndPage(PageLayout layout)
        {
            
        }

        //===============================================================================

        bool IExporter.AddText(TextObject text)
        {
            // Every text object is declined.
            return false;
        }

        //===============================================================================

        void IExporter.AddPath(PathObject path)
        {
            if (m_DoSkipPage == false)
            {
                // Requests a triangle tessellation with all flags and a zero final argument.
                var settings = new PathObject.TessellationSettings(PathObject.GeometryType.Triangles, PathObject.TessellationFlags.All, 0);
                var tessellation = path.GenerateTessellation(settings);

                // The color comes from the graphics stack, fill for filled paths and stroke
                // otherwise, as set earlier by SetCurrentColor.
                var color = new VertexColor(path.IsFill ? m_GraphicsStack.Current.Fill.Color : m_GraphicsStack.Current.Stroke.Color);

                PatternBitmap pattern = null;

                // When both fill and stroke use pattern brushes the fill pattern wins; with
                // neither, pattern stays null.
                if (path.IsFill && path.Fill.TypeOfBrush == BrushInfo.BrushType.Pattern)
                {
                    pattern = path.Fill.Pattern;
                }
                else if (path.IsStroke && path.Stroke.TypeOfBrush == BrushInfo.BrushType.Pattern)
                {
                    pattern = path.Stroke.Pattern;
                }

                // Tessellation, state, bounds, transform, blend and page offset go to the asset
                // manager, which keeps them until EndDoc writes the meshes.
                m_AssetManager.Add2DGeometry(tessellation, m_GraphicsStack.Current, m_PageBounds, m_PageData.Transform, color, path.BlendInfo, pattern, m_DocData.CurrentPageOffset, m_ExportSettings.UseNormalMaps);
            }
        }

        //===============================================================================

        void IExporter.AddImage(ImageBitmap i)
        {
            if (m_DoSkipPage == false)
            {
                // Images use the same transform, state, bounds and offset as paths, plus the
                // supported color spaces from the constructor.
                m_AssetManager.AddImage(i, m_ColorSpaceSupport, m_PageData.Transform, m_GraphicsStack.Current, m_PageBounds, m_DocData.CurrentPageOffset, m_ExportSettings.UseNormalMaps);
            }
        }

        //===============================================================================

        void IExporter.AddClip(ClipRegion cr)
        {
            // Clips, saves and restores are not gated by m_DoSkipPage, so the graphics stack stays
            // balanced across skipped pages.
            m_GraphicsStack.NewClip(new GeometryProxy<ProxyFactoryT, PathT>(cr, null));
        }

        //===============================================================================

        void IExporter.SaveGraphicsState()
        {
            m_GraphicsStack.Save();
        }

        //===============================================================================

        void IExporter.RestoreGraphicsState()
        {
            m_GraphicsStack.Restore();
        }

        //===============================================================================

        bool IExporter.SetCurrentFont(Font font)
        {
            // Every font is declined, in line with AddText.
            return false;
        }

        //===============================================================================

        void IExporter.PaintShade(PatternBitmap pattern)
        {
            // Ignore
        }

        //===============================================================================

        void IExporter.SetCurrentColor(Color color)
        {
            // Colors with any other purpose leave the stack unchanged.
            if (color.Purpose == ColorPurpose.Fill)
            {
                m_GraphicsStack.NewFill(new ColorProxy(color));
            }
            else if (color.Purpose == ColorPurpose.Stroke)
            {
                m_GraphicsStack.NewStroke(new ColorProxy(color));
            }
        }

        //===============================================================================

        void IExporter.PushTransparencyGroup(TransparencyGroup g)
        {
            // Ignore
        }

        //===============================================================================

        void IExporter.PopTransparencyGroup(BlendInfo info)
        {
            // Ignore
        }

        //===============================================================================

        void CreateDocument()
        {
            var timeStopwatch = Stopwatch.StartNew();

            // Nesting is root element, then a first child holding metadata, title, style and
            // scripts, then a second child holding the canvas and optional hidden images; each
            // WriteFullEndElement closes the most recently opened one.
            m_XmlWriter.WriteStartDocument();
            m_XmlWriter.WriteDocType(am.bkj(1512878574), am.bkj(1512790912), am.bkj(1512790907), null);
            m_XmlWriter.WriteStartElement(am.bkj(1512878574), am.bkj(1512790819));
            m_XmlWriter.WriteAttributeString(am.bkj(1512790790), am.bkj(1512790812), null, am.bkj(1512790251));
            m_XmlWriter.WriteAttributeString(am.bkj(1512790812), am.bkj(1512790251));

            m_XmlWriter.WriteStartElement(am.bkj(1512988543));

            m_XmlWriter.WriteStartElement(am.bkj(1512790240));
            m_XmlWriter.WriteAttributeString(am.bkj(1512790271), am.bkj(1512790220));
            m_XmlWriter.WriteAttributeString(am.bkj(1512790229), am.bkj(1512795422));
            m_XmlWriter.WriteEndElement();

            // The title is closed with WriteFullEndElement, so a null or empty document name still
            // yields an explicit end tag.
            m_XmlWriter.WriteStartElement(am.bkj(1512867503));
            m_XmlWriter.WriteString(m_DocName);
            m_XmlWriter.WriteFullEndElement();

            // The settings, geometry and optional texture scripts are placed before the main
            // script, which is configured with their ids.
            WriteCanvasCSS();
            WriteGLMatrixScript();
            WriteViewControllerScript();
            WriteSettingsScript();
            WriteCoreScript();

            // Textures go either into a script here or as hidden images in the second section,
            // never both.
            if (m_ExportSettings.TexturesAsHiddenImages == false)
            {
                WriteTexturesScript();
            }

            WriteMainScript();

            // Closes the first child element.
            m_XmlWriter.WriteFullEndElement();

            // Fills the am.bkj format string with the background's red, green and blue; alpha is
            // not used.
            string background = string.Format(am.bkj(1512586578), m_ExportSettings.BackgroundColor.R, m_ExportSettings.BackgroundColor.G, m_ExportSettings.BackgroundColor.B);

            m_XmlWriter.WriteStartElement(am.bkj(1512988512));
            m_XmlWriter.WriteAttributeString(am.bkj(1512644445), am.bkj(1512644419));
            m_XmlWriter.WriteAttributeString(am.bkj(1512790374), background);

            // The canvas id and the CanvasName in WriteMainScript come from the same am.bkj
            // argument.
            WriteCanvasHTML();

            if (m_ExportSettings.TexturesAsHiddenImages)
            {
                WriteHiddenTextureImagesHTML();
            }

            // Closes the second section, then the root.
            m_XmlWriter.WriteFullEndElement();
            m_XmlWriter.WriteFullEndElement();

            timeStopwatch.Stop();
        }

        //===============================================================================

        void WriteCanvasHTML()
        {
            // Written with an explicit end tag although it has no content.
            m_XmlWriter.WriteStartElement(am.bkj(1512776457));
            m_XmlWriter.WriteAttributeString(am.bkj(1512984203), am.bkj(1512644398));
            m_XmlWriter.WriteFullEndElement();
        }

        //===============================================================================

        RenderImage.EncodeParam JsonImageEncodeParams(TextureImageType type)
        {
            // PNG maps to PNG media and any other type to JPEG; both use the save quality read in
            // StartDoc.
            return new RenderImage.EncodeParam(m_ProxyOptions, type == TextureImageType.Png ? MediaImageType.Png : MediaImageType.Jpeg, quality);
        }

        //===============================================================================

        void WriteTexturesScript()
        {
            var encodeParam = JsonImageEncodeParams(TextureImageType.Png);

            // EmbedContent decides whether the texture JSON is inline; the encoding is fixed to
            // PNG.
            m_AssetManager.WriteTexturesAsJson(m_XmlWriter, m_ExportSettings.EmbedContent, in encodeParam, TextureImageType.Png);
        }

        //===============================================================================

        void WriteHiddenTextureImagesHTML()
        {
            var encodeParam = JsonImageEncodeParams(TextureImageType.Png);

            // Hidden images are always PNG, unlike the JPEG textures used by WriteOutObjFiles.
            m_AssetManager.WriteTexturesAsHiddenImages(m_XmlWriter, in encodeParam, TextureImageType.Png);
        }

        //===============================================================================

        void WriteCanvasCSS()
        {
            // Builds two rule blocks in memory, each a selector line and three declaration lines
            // in braces, so the same text can be embedded or saved as a file.
            var content = new StringBuilder();

            var indent = Indent.Default;

            // Embedded rules start on a new line and are indented two levels deeper to nest under
            // their element; the file copy starts at the default indent.
            if (m_ExportSettings.EmbedContent)
            {
                content.Append(indent.LineDelimiter);
                indent.More(2);
            }

            content.Append(indent.String).Append(am.bkj(1512988512)).Append(indent.LineDelimiter);
            content.Append(indent.OpenBlock(1, '{')).Append(indent.String).Append(am.bkj(1512644415)).Append(indent.LineDelimiter);
            content.Append(indent.String).Append(am.bkj(1512644364)).Append(indent.LineDelimiter);
            content.Append(indent.String).Append(am.bkj(1512644381)).Append(indent.LineDelimiter);
            content.Append(indent.CloseBlock(1, '}'));

            content.Append(indent.String).Append(am.bkj(1512776457)).Append(indent.LineDelimiter);
            content.Append(indent.OpenBlock(1, '{')).Append(indent.String).Append(am.bkj(1512643813)).Append(indent.LineDelimiter);
            content.Append(indent.String).Append(am.bkj(1512643785)).Append(indent.LineDelimiter);
            content.Append(indent.String).Append(am.bkj(1512643794)).Append(indent.LineDelimiter);
            content.Append(indent.CloseBlock(1, '}'));

            if (m_ExportSettings.EmbedContent)
            {
                // A raw write keeps the braces and line breaks exactly as built.
                m_XmlWriter.WriteStartElement(am.bkj(1512776474));
                m_XmlWriter.WriteRaw(content.ToString());
                m_XmlWriter.WriteFullEndElement();
            }
            else
            {
                // The name is the document name plus a fixed suffix, so two exports with the same
                // name into one folder share this file.
                string filename = m_DocName + am.bkj(1512791765);

                // The reference joins the relative folder with Path.Combine, while the file itself
                // goes to the full folder.
                m_XmlWriter.WriteStartElement(am.bkj(1512790131));
                m_XmlWriter.WriteAttributeString(am.bkj(1512790094), am.bkj(1512790084));
                m_XmlWriter.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790183));
                m_XmlWriter.WriteAttributeString(am.bkj(1512790101), Path.Combine(m_AssetFolderRelativePath, filename));
                m_XmlWriter.WriteFullEndElement();

                using (var writer = new StreamWriter(Path.Combine(m_AssetFolderFullPath, filename)))
                {
                    writer.Write(content.ToString());
                    writer.Close();
                }
            }
        }

        //===============================================================================

        void WriteGLMatrixScript()
        {
            // Only a reference goes into the page; CreateGLMatrixJS writes the script file to the
            // asset folder on every export.
            m_XmlWriter.WriteStartElement(am.bkj(1512790636));
            m_XmlWriter.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790649));
            m_XmlWriter.WriteAttributeString(am.bkj(1512790469), Path.Combine(m_AssetFolderRelativePath, CreateGLMatrixJS.Filename));
            m_XmlWriter.WriteFullEndElement();

            CreateGLMatrixJS.WriteGLMatrixScript(m_AssetFolderFullPath);
        }

        //===============================================================================

        void WriteViewControllerScript()
        {
            m_XmlWriter.WriteStartElement(am.bkj(1512790636));
            m_XmlWriter.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790649));
            // This reference joins folder and file name by plain concatenation, so the relative
            // folder must already end with a separator to form a path.
            m_XmlWriter.WriteAttributeString(am.bkj(1512790469), m_AssetFolderRelativePath + CreateViewControllerJS.Filename);
            m_XmlWriter.WriteFullEndElement();

            CreateViewControllerJS.WriteViewControllerScript(m_AssetFolderFullPath);
        }

        //===============================================================================

        void WriteSettingsScript()
        {
            m_XmlWriter.WriteStartElement(am.bkj(1512790636));
            m_XmlWriter.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790649));
            // The same plain concatenation applies here.
            m_XmlWriter.WriteAttributeString(am.bkj(1512790469), m_AssetFolderRelativePath + CreateSettingsJS.Filename);
            m_XmlWriter.WriteFullEndElement();

            // Every value is copied from the export settings except the clip planes from the asset
            // manager; FarClip depends on the total height of all page boxes, so this must run
            // after all pages.
            var backgroundColor = new VertexColor(m_ExportSettings.BackgroundColor);
            var settingsData = new CreateSettingsJS.Settings(in backgroundColor);
            settingsData.EnableTransparency = m_ExportSettings.EnableTransparency;
            settingsData.OrthoView = m_ExportSettings.OrthoView;
            settingsData.FieldOfView = m_ExportSettings.FieldOfView;
            settingsData.NearClip = m_AssetManager.NearClip;
            settingsData.FarClip = m_AssetManager.CalculateFarClip(m_DocData.TotalHeight);
            settingsData.ViewDistance = m_ExportSettings.ViewDistance;
            settingsData.DynamicView = m_ExportSettings.DynamicView;
            settingsData.MouseWheelZoom = m_ExportSettings.MouseWheelZoom;
            settingsData.MouseWheelIncrement = m_ExportSettings.MouseWheelIncrement;
            settingsData.MoveKey = m_ExportSettings.MoveKey;
            settingsData.ZoomKey = m_ExportSettings.ZoomKey;
            settingsData.ResetKey = m_ExportSettings.ResetKey;
            settingsData.ModelRotateKey = m_ExportSettings.ModelRotateKey;
            settingsData.ShowAxis = m_ExportSettings.ShowAxis;
            settingsData.AxisScale = m_ExportSettings.AxisScale;
            settingsData.ShowGrid = m_ExportSettings.ShowGrid;
            settingsData.GridScale = m_ExportSettings.GridScale;
            settingsData.GridColor = new VertexColor(m_ExportSettings.GridColor);

            // The settings script is always a separate file, also when EmbedContent is set.
            CreateSettingsJS.WriteSettingsScript(m_AssetFolderFullPath, in settingsData);
        }

        //===============================================================================

        void WriteCoreScript()
        {
            var content = new StringBuilder();

            if (m_ExportSettings.EmbedContent)
            {
                // Embedded geometry is serialized with indent 2 into an inline script whose id
                // matches GeometryID in WriteMainScript through the same am.bkj argument.
                m_AssetManager.WriteAllMeshesAsJSON(m_DocData, content, am.bkj(1512789503), 2);

                m_XmlWriter.WriteStartElement(am.bkj(1512790636));
                m_XmlWriter.WriteAttributeString(am.bkj(1513038877), am.bkj(1513030350));
                m_XmlWriter.WriteAttributeString(am.bkj(1512984203), am.bkj(1512643748));
                m_XmlWriter.WriteRaw(content.ToString());
                m_XmlWriter.WriteFullEndElement();
            }
            else
            {
                // External geometry uses indent 0 and a different am.bkj argument, and is wrapped
                // in a fixed prefix and suffix before saving.
                m_AssetManager.WriteAllMeshesAsJSON(m_DocData, content, am.bkj(1512644128), 0);

                string filename = am.bkj(1512643767);

                // Opening with append false replaces any file left from an earlier export.
                using (var writer = new StreamWriter(Path.Combine(m_AssetFolderFullPath, filename), false))
                {
                    var contentreader = am.bkj(1512643741) + content.ToString() + am.bkj(1512644100);
                    writer.Write(contentreader);
                    writer.Close();
                }

                string relativePath = Path.Combine(m_AssetFolderRelativePath, filename);

                m_XmlWriter.WriteStartElement(am.bkj(1512790636));
                m_XmlWriter.WriteAttributeString(am.bkj(1513038877), am.bkj(1512790649));
                m_XmlWriter.WriteAttributeString(am.bkj(1512790469), relativePath);
                m_XmlWriter.WriteFullEndElement();
            }
        }

        //===============================================================================

        void WriteMainScript()
        {
            // The viewport starts at zero and covers the combined width and height of all page
            // boxes.
            XRect viewport = XRect.FromLbwh(0, 0, m_DocData.TotalWidth, m_DocData.TotalHeight);

            // Canvas, geometry and texture names must match those in WriteCanvasHTML,
            // WriteCoreScript and StartDoc, which is why the same am.bkj arguments recur.
            var settings = new WebGLMainScript.Settings(m_AssetFolderFullPath, m_AssetFolderRelativePath);
            settings.CanvasName = am.bkj(1512644398);
            settings.GeometryID = am.bkj(1512643748);
            settings.GeometryVariable = am.bkj(1512643704);
            settings.EmbeddedGeometry = m_ExportSettings.EmbedContent;
            settings.TexturesAsHiddenImages = m_ExportSettings.TexturesAsHiddenImages;
            // EmbedContent governs geometry, JSON textures and shaders together.
            settings.EmbeddedJSONTextures = m_ExportSettings.EmbedContent;
            settings.EmbeddedShaders = m_ExportSettings.EmbedContent;
            settings.ShadersID = am.bkj(1512643663);
            settings.ShadersVariable = am.bkj(1512643673);
            settings.TextureID = am.bkj(1512644461);
            settings.TextureVariable = am.bkj(1512644476);
            settings.MainFunctionName = am.bkj(1512643631);
            // Depth test, orthographic projection and dynamic view are fixed off here whatever
            // OrthoView and DynamicView say; those settings go only to the settings script.
            settings.EnableDepthTest = false;
            settings.Viewport = viewport;
            settings.ScaleX = m_PageData.ScaleX;
            settings.ScaleY = m_PageData.ScaleY;
            settings.NearClip = m_AssetManager.NearClip;
            settings.FarClip = m_AssetManager.CalculateFarClip(m_DocData.TotalHeight);
            // The camera sits at twice the near clip; a near clip of 5 places it at Z 10.
            settings.CameraPositionZ = settings.NearClip * 2.0;
            settings.OrthoProjection = false;
            settings.DynamicView = false;

            m_MainScript = new WebGLMainScript(m_XmlWriter, m_AssetManager.ShaderManager, in settings);

            // Writes through the shared writer while the first section is still open, so the main
            // script lands inside it.
            m_MainScript.WriteAllContents();
        }

        //===============================================================================

        void WriteOutObjFiles()
        {
            // Writes a material file and a mesh file into the asset folder, both named from the
            // document name plus fixed suffixes, with JPEG textures.
            var objectName = m_DocName + am.bkj(1512643642);

            var imageParam = JsonImageEncodeParams(TextureImageType.Jpeg);
            m_AssetManager.WriteAllMaterialsAsMTL(Path.Combine(m_AssetFolderFullPath, objectName), in imageParam, TextureImageType.Jpeg);

            // The mesh text opens with fixed header lines that name the material file, then the
            // meshes are appended.
            var objData = new StringBuilder(am.bkj(1512643633));
            objData.Append(am.bkj(1512643611)).Append(objectName).Append(am.bkj(1512644340));
            objData.Append(am.bkj(1512643605)).Append(am.bkj(1512644094));

            m_AssetManager.WriteAllMeshesAsOBJ(objData);

            var objFilename = m_DocName + am.bkj(1512644035);
            // WriteAllText replaces any existing file.
            File.WriteAllText(Path.Combine(m_AssetFolderFullPath, objFilename), objData.ToString());
        }

        //===============================================================================
        // // // Data fields.
        //===============================================================================

        ProxyOptions m_ProxyOptions;
        ColorSpaces m_ColorSpaceSupport;

        /// <summary>
        /// Default only; StartDoc replaces it with the document's save quality.
        /// </summary>
        int quality = 75;

        WebGLSettings m_ExportSettings;
        string m_DocName;
        string m_AssetFolderRelativePath;
        string m_AssetFolderFullPath;

        WebGLMainScript m_MainScript;
        /// <summary>
        /// Opened in StartDoc over the caller's stream, closed and cleared in EndDoc.
        /// </summary>
        XmlWriter m_XmlWriter;

        /// <summary>
        /// Tracks fill, stroke and clip across save and restore calls, independent of page
        /// skipping.
        /// </summary>
        GraphicsStack<ProxyFactoryT, PathT> m_GraphicsStack;
        ExporterFlags m_ExporterFlags;

        /// <summary>
        /// Counts pages and accumulates page boxes, offsets and totals across the whole document.
        /// </summary>
        DocData m_DocData;
        /// <summary>
        /// Reloaded for each rendered page; its transform and scale are read by AddPath, AddImage
        /// and WriteMainScript.
        /// </summary>
        PageData m_PageData;

        /// <summary>
        /// Page-sized rectangle at origin zero for the current rendered page.
        /// </summary>
        XRect m_PageBounds;
        /// <summary>
        /// Holds the content gathered from StartDoc until EndDoc writes it; owned and disposed by
        /// this exporter.
        /// </summary>
        WebGLAssetManager<ProxyFactoryT, PathT> m_AssetManager;

        List<int> m_PageToRender;
        /// <summary>
        /// True outside a rendered page; AddPath and AddImage check it.
        /// </summary>
        bool m_DoSkipPage;

        //===============================================================================

        public sealed class WebGLSettings
        {
            public WebGLSettings()
            {
                // Used only for pages that do not get the diffuse texture.
                PageColor = Argb.FromArgb(255, 255, 255, 255);
                UsePageTexture = true;
                UseNormalMaps = true;
                // Becomes the asset manager's fallback diffuse map option, while the fallback
                // normal map is always on.
                UseFallbackTexture = false;
                // Opaque, with red, green and blue each 51.
                BackgroundColor = Argb.FromArgb(255, 51, 51, 51);
                EmbedContent = false;
                TexturesAsHiddenImages = false;
                EnableTransparency = true;
                OrthoView = false;
                FieldOfView = 45.0;
                ViewDistance = 1200.0;
                DynamicView = true;
                MouseWheelZoom = true;
                MouseWheelIncrement = 50.0;
                // Key bindings come from am.bkj arguments; the zoom key is empty by default.
                MoveKey = am.bkj(1513010950);
                ZoomKey = string.Empty;
                ResetKey = am.bkj(1512644484);
                ModelRotateKey = am.bkj(1512644499);
                ShowAxis = false;
                AxisScale = 300.0;
                ShowGrid = false;
                GridScale = 1000.0;
                GridColor = Argb.FromArgb(255, 200, 200, 200);
                // The empty default makes StartDoc use the parent of the asset folder.
                TextureFolder = string.Empty;
            }

            /// <summary>
            /// Plain public fields, read by StartDoc, StartPage, AddPath, AddImage and the script
            /// writers.
            /// </summary>
            public Argb PageColor;
            public bool UsePageTexture;
            public bool UseFallbackTexture;
            public bool UseNormalMaps;
            public Argb BackgroundColor;
            /// <summary>
            /// When set, style, geometry, JSON textures and shaders are inlined; the matrix, view
            /// controller and settings scripts are files either way.
            /// </summary>
            public bool EmbedContent;
            public bool TexturesAsHiddenImages;
            public bool EnableTransparency;
            public bool OrthoView;
            public double FieldOfView;
            public double ViewDistance;
            public bool DynamicView;
            public bool MouseWheelZoom;
            public double MouseWheelIncrement;
            public string MoveKey;
            public string ZoomKey;
            public string ResetKey;
            public string ModelRotateKey;
            public bool ShowAxis;
            public double AxisScale;
            public bool ShowGrid;
            public double GridScale;
            public Argb GridColor;
            public string TextureFolder;
        }
    }

    //===============================================================================
}
