/*
 * Converts a document into an XPS package by acting as an IExporter. StartDoc opens a package on
 * the output stream and creates one fixed document. Each StartPage/EndPage pair writes one
 * FixedPage, and between them the Add*, Set* and clip/state calls turn text, paths, images, shades
 * and colours into XPS markup elements. Geometry passes through two matrices. The page matrix is
 * scaled by the document scale, and the item matrix also turns 72-per-inch points into 96-per-inch
 * XPS units and flips Y. Each element goes to the top open transparency group if there is one,
 * else into the current clip canvas, else straight to the page's XML writer. Fonts, images and ICC
 * colour contexts are shared across pages through XpsDocumentResources; embedded font data is
 * written only in EndDoc, which also disposes the exporter.
 */
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Internal.Windows;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;

using Path = WebAlvetor.ABCpdf14.Internal.Xps.Markup.Path;
using BlendMode = WebAlvetor.ABCpdf14.Exporters.BlendMode;
using TextObject = WebAlvetor.ABCpdf14.Exporters.TextObject;
using GraphicsState = WebAlvetor.ABCpdf14.Internal.Render.GraphicsState;
using IccProfile = WebAlvetor.ABCpdf14.Exporters.IccProfile;

namespace WebAlvetor.ABCpdf14.Internal.Xps
{
    /// <summary>
    /// Holds all state for converting one document; EndDoc ends by calling Dispose, which closes
    /// the package, so an instance converts one document only.
    /// </summary>
    [SecuritySafeCritical]
    internal sealed class XpsDocumentExporter : IExporter, IDisposable
    {
        #region State

        /// <summary>
        /// Options given to the constructor; they decide which colour-space families are supported,
        /// and Dispose disposes them along with the exporter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProxyOptions _options;
        /// <summary>
        /// The subset of the eight requested colour-space families that the options support; images
        /// and colours outside it are converted by BitmapProxy.ConvertIfNeeded before encoding.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorSpaces _colorSpaces;
        /// <summary>
        /// Value reported through IExporter.RenderingFlags; it is fixed in the constructor and
        /// never changed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ExporterFlags _renderingFlags;
        /// <summary>
        /// Makes Dispose a no-op after its first full run.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _disposed;
        /// <summary>
        /// Map that owns the colour pipe built lazily by Pipe; it is deleted and replaced at the
        /// end of every page and on Dispose, because the pipe is obtained from the current page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NColorPipeMap _colorPipeMap;
        /// <summary>
        /// Cached pipe returned by Pipe and used for blend-mode colour maths; reset together with
        /// the map so no stale pipe outlives its map.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NColorPipe _colorPipe;
        /// <summary>
        /// The page detached from the PageInfo in StartPage; kept until EndPage for rotation, page
        /// boxes, link annotations and the colour pipe.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Page _page;

        /// <summary>
        /// Package opened on the caller's output stream in StartDoc; closed and nulled in Dispose.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Package _package;
        /// <summary>
        /// XpsDocument over the package, created once by CreateDocument and closed in EndDoc.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XpsDocument _document;
        /// <summary>
        /// Writers for the single document sequence and its single fixed document; both are
        /// committed in EndDoc after all resources are committed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IXpsFixedDocumentSequenceWriter _seqWriter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IXpsFixedDocumentWriter _docWriter;
        /// <summary>
        /// Writer for the page currently open; replaced in each StartPage and committed in EndPage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IXpsFixedPageWriter _pageWriter;
        /// <summary>
        /// A fresh GUID makes this URI unique per exporter; the package is registered in
        /// PackageStore under it so XpsDocument can address it, and Dispose removes it again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Uri _packageUri = new Uri(string.Format(am.bkj(1512662315), Guid.NewGuid()));
        /// <summary>
        /// Document-wide store of fonts, images and colour contexts; it tracks which resources each
        /// page uses through BeginPage/EndPage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XpsDocumentResources _resources = new XpsDocumentResources();
        /// <summary>
        /// Graphics stack for the page itself; it is used whenever no transparency group is open.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XpsGraphicsStack _graphicsStack = new XpsGraphicsStack();
        /// <summary>
        /// Transparency groups that are open; while any exists, elements and graphics-state changes
        /// go to the top group instead of the page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Stack<XpsTransparency> _tStack = new Stack<XpsTransparency>();
        /// <summary>
        /// Groups kept as soft masks, keyed by soft-mask ID, so later elements with that ID take an
        /// opacity mask from them; cleared at the end of each page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, XpsTransparency> _tSoft = new SortedDictionary<int, XpsTransparency>();
        /// <summary>
        /// Overwritten from the document's save options in StartDoc; it picks the lossy encoder
        /// quality for images that are not lossless.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _saveQuality = 75;
        /// <summary>
        /// Document scale factors from ExporterUtils.CalculateDocScale, pre-applied to every page
        /// matrix in SetPageTransform.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _docScaleX = 1.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _docScaleY = 1.0;
        /// <summary>
        /// Page matrix with the document scale, still in points; only stroke thickness is measured
        /// against it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Markup.Matrix _pageXpsXform = new Markup.Matrix();
        /// <summary>
        /// Maps item coordinates to XPS page units: page matrix, then the 96/72 scale, the Y flip,
        /// the bleed-height shift and, for bleed pages, the content offset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Markup.Matrix _itemXpsXform = new Markup.Matrix();
        /// <summary>
        /// Fonts by full name; a null value records a font that could neither be converted nor
        /// substituted, so later requests for it fail at once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
        /// <summary>
        /// Maps a SHA-1 of an image's pixel buffer to the name it was first seen under; the
        /// comparer compares array contents, so identical pixels share one image resource.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<byte[], string> _images = new Dictionary<byte[], string>(new ByteArrayComparer());

        /// <summary>
        /// Per-page resource dictionary for brushes; created in StartPage after the page writer and
        /// committed in EndPage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XpsPageResourceDictionary _pageDictionary;
        /// <summary>
        /// Set from document info in StartDoc; it sends RGB or gray images that have alpha and
        /// quality below 100 to the WDP encoder instead of PNG.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _saveJpegAsPng;
        /// <summary>
        /// True for pages rotated 90 or 270 degrees; CalculatePageBox then swaps width and height.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _landscape;
        /// <summary>
        /// Media box in 96-per-inch units; its height is the Y-flip base for all item coordinates.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Rect _rBleedBox;
        /// <summary>
        /// Crop (or media) box intersected with trim and art boxes, in 96-per-inch units.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Rect _rPageBox;
        /// <summary>
        /// Crop box in 96-per-inch units, or the bleed box when the crop box is missing or empty;
        /// it sets the FixedPage width and height.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Rect _rContentBox;
        /// <summary>
        /// Crop (or media) box intersected with trim and art boxes, kept in PDF points; AddClip
        /// compares clip bounds against it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect _pdfContent;
        /// <summary>
        /// Shift taken out of the item matrix when the bleed and content boxes differ, so the
        /// content box origin lands at the FixedPage origin.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _offX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _offY;

        /// <summary>
        /// Stores the options and asks them which of gray, RGB, CMYK, indexed and their alpha
        /// variants are supported; nothing is opened until StartDoc.
        /// </summary>
        public XpsDocumentExporter(ProxyOptions options)
        {
            _options = options;
            _colorSpaces = _options.GetSupportedCSs(ColorSpaces.Gray | ColorSpaces.RGB | ColorSpaces.CMYK | ColorSpaces.Indexed |
                ColorSpaces.AGray | ColorSpaces.ARGB | ColorSpaces.ACMYK | ColorSpaces.AIndexed);
            _renderingFlags = ExporterFlags.TransferPageData | ExporterFlags.AllowVerticalTextRuns | ExporterFlags.IgnorePatternAlpha;
        }

        /// <summary>
        /// Releases, in order, the colour pipe, open groups, soft masks, page dictionary, package,
        /// PackageStore entry, fonts, current page and options; later calls return at once.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;

            #region Color Pipe

            // The cached pipe is replaced before its map is deleted so nothing keeps pointing into
            // the deleted map.
            if (!_colorPipeMap.IsNull)
            {
                _colorPipe = new NColorPipe();
                _colorPipeMap.Delete();
                _colorPipeMap = new NColorPipeMap();
            }
            while (_tStack.Count > 0) _tStack.Pop().Dispose();

            #endregion            
            #region State

            // Soft-mask groups may still be held if disposal happens before EndPage.
            DisposeTransparencySoftMasks();
            if (_pageDictionary != null)
            {
                _pageDictionary.Dispose();
                _pageDictionary = null;
            }
            // Closing the package ends its use of the output stream; EndDoc has already closed the
            // XpsDocument over it.
            if (_package != null)
            {
                _package.Close();
                _package = null;
            }
            // Any failure while unregistering the package is ignored so the rest of disposal still
            // runs.
            try { PackageStore.RemovePackage(PackageUri); }
            catch { }
            // Disposes every cached font, including ones whose data was never written; null
            // entries mark failed fonts.
            foreach (Font font in _fonts.Values) if (font != null) font.Dispose();
            _fonts.Clear();

            // The detached page is disposed here too in case EndPage was never reached.
            DisposePage(_page);

            _page = null;

            #endregion

            // The options were handed over in the constructor and are disposed with the exporter.
            if (_options != null) _options.Dispose();

            _disposed = true;
        }

        ExporterFlags IExporter.RenderingFlags
        {
            get { return _renderingFlags; }
        }

        /// <summary>
        /// Reads save quality, the JPEG-as-PNG flag and the document scale before any page starts,
        /// then opens the package with OpenOrCreate and builds the document writers.
        /// </summary>
        void IExporter.StartDoc(Doc data, Stream output)
        {
            _saveQuality = data.SaveOptions.SaveQuality;
            // Any nonzero value of this document info entry turns the flag on.
            _saveJpegAsPng = data.GetInfoInt(0, am.bkj(1512662278)) != 0;
            ExporterUtils.CalculateDocScale(data, out _docScaleX, out _docScaleY);
            // CreateDocument only builds writers when a package exists and no document has been
            // made yet.
            _package = Package.Open(output, FileMode.OpenOrCreate);
            CreateDocument();
        }

        /// <summary>
        /// Order matters: font data must reach the resources before CommitAll, resources before the
        /// document writers, and the document must close before Dispose closes the package.
        /// </summary>
        [SecuritySafeCritical]
        void IExporter.EndDoc()
        {
            // Writes the data of every usable cached font; it does not dispose them.
            DisposeFonts();
            _resources.CommitAll();
            _docWriter.Commit();
            _seqWriter.Commit();
            _document.Close();
            Dispose();
        }

        /// <summary>
        /// Starts a FixedPage: takes over the page, works out its boxes, writes the root element
        /// with size and bleed attributes, then sets up the page dictionary, transforms and base
        /// graphics state.
        /// </summary>
        [SecuritySafeCritical]
        void IExporter.StartPage(PageInfo page)
        {
            // Drops any page left from a page that was not ended.
            DisposePage(_page);
            _page = page.DetachPage();

            _resources.BeginPage();

            // Landscape must be known before CalculatePageBoxes, which swaps box sizes for 90 and
            // 270 degrees.
            int rotation = _page.Rotation;
            _landscape = rotation == 90 || rotation == 270;
            CalculatePageBoxes();

            _pageWriter = _docWriter.AddFixedPage();

            _pageWriter.XmlWriter.WriteStartElement(am.bkj(1512676079), am.bkj(1512676095));
            // The FixedPage size comes from the content box, not the media box.
            _pageWriter.XmlWriter.WriteAttributeString(am.bkj(1512975010), StringHelper.MakeString(_rContentBox.Width));
            _pageWriter.XmlWriter.WriteAttributeString(am.bkj(1512975038), StringHelper.MakeString(_rContentBox.Height));
            // Bleed attributes are written only when the boxes differ and the content box lies
            // inside the bleed box; e.g. content at 12,12 sized 600x800 with a 624x824 bleed box
            // gives -12,-12,624,824 and a content size of 600x800.
            if (_rBleedBox.Size != _rContentBox.Size)
            {
                double loX = -StringHelper.Round(_rContentBox.X);
                double loY = -StringHelper.Round(_rContentBox.Y);
                double raWidth = StringHelper.Round(_rBleedBox.Width);
                double raHeight = StringHelper.Round(_rBleedBox.Height);
                double rbWidth = StringHelper.Round(_rContentBox.Width);
                double rbHeight = StringHelper.Round(_rContentBox.Height);
                // The test is made on rounded values so it agrees with the numbers written to the
                // attributes.
                if (loX < 0 && loY < 0 && raWidth + loX > rbWidth && raHeight + loY > rbHeight)
                {
                    _pageWriter.XmlWriter.WriteAttributeString
                        (am.bkj(1512991371),
                         string.Format(am.bkj(1512676014), StringHelper.MakeString(loX), StringHelper.MakeString(loY), StringHelper.MakeString(raWidth), StringHelper.MakeString(raHeight)));
                    _pageWriter.XmlWriter.WriteAttributeString
                        (am.bkj(1512676016),
                         string.Format(am.bkj(1512675969), StringHelper.MakeString(rbWidth), StringHelper.MakeString(rbHeight)));
                }
            }
            _pageWriter.XmlWriter.WriteAttributeString(am.bkj(1512790790), am.bkj(1512790812), null, am.bkj(1513052672));

            // The dictionary is bound to this page writer, so it must be created after
            // AddFixedPage.
            _pageDictionary = new XpsPageResourceDictionary(_pageWriter);
            // Needs the boxes from CalculatePageBoxes, since the item matrix uses the bleed height
            // and content offsets.
            SetPageTransform(page.Matrix);
            // Base state for the page; EndPage pops it with FinalRestore.
            PageOrGroupGraphicsStack.Save();

            // The PageInfo is updated and disposed here; the page detached from it stays in _page
            // until EndPage.
            page.Update();
            page.Dispose();
        }

        /// <summary>
        /// Finishes the page: adds link areas, writes what the graphics stack still holds, closes
        /// the root element, commits the dictionary before the page writer, flushes the package and
        /// drops page-bound state.
        /// </summary>
        [SecuritySafeCritical]
        void IExporter.EndPage(PageLayout layout)
        {
            // Links are added before FinalRestore so they join the page content and are written
            // with it.
            PushHyperlinks();

            Canvas mainCanvas = PageOrGroupGraphicsStack.FinalRestore();
            if (mainCanvas != null) mainCanvas.Add(_resources, _pageWriter.XmlWriter);

            _pageWriter.XmlWriter.WriteEndElement();

            // The dictionary must be committed while the page writer is still open.
            _pageDictionary.Commit();
            _pageDictionary = null;
            _pageWriter.Commit();

            _resources.EndPage();

            _package.Flush();

            // The colour pipe came from this page, so it is dropped before the page is disposed.
            if (!_colorPipeMap.IsNull)
            {
                _colorPipe = new NColorPipe();
                _colorPipeMap.Delete();
                _colorPipeMap = new NColorPipeMap();
            }
            DisposePage(_page);
            _page = null;

            DisposeTransparencySoftMasks();
        }

        /// <summary>
        /// Emits a Glyphs element for a text run at font size 1; the real size, position and
        /// direction come from the render transform built from the text matrix.
        /// </summary>
        [SecuritySafeCritical]
        bool IExporter.AddText(TextObject text)
        {
            // A run with no characters and no glyph indexes draws nothing and counts as handled.
            if (text.Text.Length == 0 && text.Indexes.Length == 0) return true;

            string name = PageOrGroupGraphicsStack.FontName;
            // With no current font, from SetCurrentFont failing or never being called, the text is
            // reported as not handled.
            if (name == null) return false;

            Glyphs glyphs = new Glyphs(name, 1.0);
            // Vertical text is rotated 90 degrees before the item matrix and marked sideways.
            glyphs.RenderTransform = PreTransform(text.Matrix, text.IsVertical ? 90 : 0);            
            glyphs.IsSideways = text.IsVertical;
            glyphs.UnicodeString = text.Text;
            glyphs.Widths = text.Widths;
            glyphs.Advances = text.Advances;
            glyphs.AddOffsets = text.AddOffsets;
            glyphs.Indexes = text.Indexes;
            glyphs.Clusters = text.Clusters;
            glyphs.Origin = new Point(0, 0);
            glyphs.Fill = PageOrGroupGraphicsStack.Fill;

            Font font;
            // Only substituted fonts get their widths rescaled to the original run's spacing.
            if (_fonts.TryGetValue(name, out font) && font != null && font.IsSubstituted)
            {
                ResizeSubstitutedGlyphs(glyphs, font, text);
            }
            double alpha = text.Alpha;
            // With a solid fill the alpha is moved into the brush colour and the element opacity
            // stays 1; other brushes keep alpha as element opacity.
            SolidColorBrush solidBrush = glyphs.Fill as SolidColorBrush;
            if (solidBrush != null)
            {
                solidBrush.color.Alpha = alpha;
                alpha = 1;
            }
            // Glyphs pass false for transparencyAvailable, so a soft mask is requested in that
            // form.
            PostTransform(glyphs, alpha, text.SoftMaskID, false);
            PostTransform(glyphs);

            // Records that this page uses the font so the resource gets linked to the page.
            _resources.AddResource(_pageWriter, name);
            return true;
        }

        /// <summary>
        /// Tessellates the path into lines and Béziers with vertex flags, converts it to XPS path
        /// data, sets fill, stroke and stroke style, folds in blend and alpha, and routes the
        /// element.
        /// </summary>
        void IExporter.AddPath(PathObject path)
        {
            var settings = new PathObject.TessellationSettings(PathObject.GeometryType.Lines, PathObject.TessellationFlags.UseVertexFlags, 0);
            PathTessellation tesselation = path.GenerateTessellation(settings);
            // Nothing is emitted for an empty tessellation.
            if (tesselation.Type == PathObject.GeometryType.None) return;

            Path p = new Path();

            // Stroked paths use their line matrix combined with the item matrix, so stroke width
            // and dashes are applied in that space; fills use the item matrix alone.
            if (path.StrokeInfo != null)
            {
                PreTransform(path.StrokeInfo, p);
                p.AbbreviatedData = PreTransform(tesselation, ToItemMatrix(path.StrokeInfo.LineMatrix));
            }
            else
                p.AbbreviatedData = PreTransform(tesselation, _itemXpsXform);

            if (path.Fill != null) p.Fill = PreTransform(path.Fill, BrushPurpose.Fill);
            if (path.Stroke != null) p.Stroke = PreTransform(path.Stroke, BrushPurpose.Stroke);

            // May replace a solid fill or stroke with a blend-adjusted colour and returns the
            // opacity to use.
            double alpha = PreTransform(p, path.BlendInfo);

            SolidColorBrush f = p.Fill as SolidColorBrush;
            SolidColorBrush s = p.Stroke as SolidColorBrush;
            // The test holds only when each brush is null or solid; then alpha goes into the
            // colours. E.g. a solid fill with an image stroke fails it, the solid colour becomes
            // opaque and the element opacity carries alpha.
            if (f == p.Fill && s == p.Stroke)
            {
                if (f != null) f.color.Alpha = alpha;
                if (s != null) s.color.Alpha = alpha;
                alpha = 1;
            }
            else
            {
                if (f != null) f.color.Alpha = 1;
                if (s != null) s.color.Alpha = 1;
            }

            PostTransform(p, alpha, path.SoftMaskID, true);
            PostTransform(p);
        }

        /// <summary>
        /// Encodes the image once per resource name, adds a CMYK colour context when needed, builds
        /// a rectangle filled with an image brush and, for stencils, turns the image into an
        /// opacity mask over the stencil brush.
        /// </summary>
        [SecuritySafeCritical]
        void IExporter.AddImage(ImageBitmap image)
        {
            BitmapPixels pixelsToEncode = null;
            // Scan masking is turned off before the pixels are read.
            image.DisableScanMasking();
            string name = image.Name;
            // Names with this prefix are keyed by pixel content: the first name seen for a SHA-1
            // is reused by every later image with identical pixels.
            if (image.Name.StartsWith(am.bkj(1512675991), StringComparison.Ordinal))
            {
                pixelsToEncode = image.Pixels;
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(pixelsToEncode.Buffer);
                    string sRet;
                    if (!_images.TryGetValue(hash, out sRet)) _images.Add(hash, name);
                    else name = sRet;
                    // Stencil uses swap the first 11 characters for a different prefix, so a
                    // stencil and a plain use of the same pixels get separate resources.
                    if (image.StencilFillBrush != null) name = am.bkj(1512675941) + name.Substring(11);
                }
            }
            else if (image.StencilFillBrush != null) 
                name = am.bkj(1512975231) + name;

            ColorSpaceType csType;
            // If a resource with this name exists, only the colour-space type is needed; otherwise
            // the pixels are converted if needed and encoded.
            if (_resources.AddExistingResource(_pageWriter, name))
            {
                csType = image.ColorSpace.ColorSpaceType;
            }
            else
            {
                BitmapProxy.ConvertResult convRes
                    = BitmapProxy.ConvertIfNeeded(_colorSpaces, image.ColorSpace, image);
                csType = convRes.ColorSpace;

                // After conversion the encoder reads image.Pixels again instead of the buffer that
                // was hashed.
                if (convRes.Converted) pixelsToEncode = null;

                // Lossless images are encoded at quality 100, which gives PNG or lossless WDP;
                // others use the document save quality.
                bool lossless    = BitmapProxy.IsLossless(image);
                int imageQuality = lossless ? 100 : _saveQuality;

                XpsImageType imageType;
                var encoder = PreTransform(
                    pixelsToEncode ?? image.Pixels, convRes.Palette,
                    image.Width, image.Height, ref csType, image.Name, 96, image.IsMask, image.StencilFillBrush != null, 
                    lossless, imageQuality, out imageType);

                _resources.AddImage(_pageWriter, name, imageType, encoder);
            }

            string colorKey = string.Empty;
            // CMYK images need an ICC colour context; without a profile this throws, and the
            // profile name becomes the brush's colour profile.
            if (csType == ColorSpaceType.DeviceCMYK)
            {
                using (IccProfile profile = image.ColorSpace.GetIccProfile())
                {
                    if (profile == null) throw new InvalidOperationException(am.bkj(1512675919));
                    colorKey = profile.Name;
                    _resources.AddColorContext(_pageWriter, profile.Name, profile.Stream);
                }
            }

            // Stencils painted with a non-solid brush have their corners transformed and get an
            // unshared image brush; see the image path builder.
            bool forceScale = image.StencilFillBrush != null && image.StencilFillBrush.TypeOfBrush != BrushInfo.BrushType.Solid;
            Path p = PreTransform(image.Transform, image.Width, image.Height, name, 96, colorKey, forceScale, 1);

            // The image brush becomes the opacity mask and the stencil brush the fill; alpha from
            // the stencil blend goes into a solid colour when possible. Images with embedded alpha
            // get no extra opacity or soft mask.
            if (image.StencilFillBrush != null) 
            {
                p.OpacityMask = p.Fill;
                p.Fill = PreTransform(image.StencilFillBrush, BrushPurpose.Fill);
                double alpha = PreTransform(p, image.StencilBlendInfo);
                SolidColorBrush solidBrush = p.Fill as SolidColorBrush;
                if (solidBrush != null)
                {
                    solidBrush.color.Alpha = alpha;
                    alpha = 1;
                }
                PostTransform(p, alpha, 0, false);
            }
            else if (!image.HasEmbeddedAlpha) PostTransform(p, image.Alpha, image.SoftMaskID, false);

            PostTransform(p);
        }

        /// <summary>
        /// Converts the clip region to XPS clip path data and pushes a clip canvas, so later
        /// elements are nested in it until the state is restored.
        /// </summary>
        void IExporter.AddClip(ClipRegion clip)
        {
            // A four-point clip whose bounds cover the whole PDF content box clips nothing visible
            // and is skipped; e.g. a 0,0 to 612,792 rectangle on a page with the same content box.
            if (clip.Points.Length == 4)
            {
                // Check for simple rect
                double l = clip.Points[0].X, r = l;
                double t = clip.Points[0].Y, b = t;
                for (int p = 1; p < clip.Points.Length; ++p)
                {
                    PointF pt = clip.Points[p];
                    if (pt.X < l) l = pt.X;
                    if (pt.X > r) r = pt.X;
                    if (pt.Y < t) t = pt.Y;
                    if (pt.Y > b) b = pt.Y;
                }
                // PDF Y grows upward, so the clip's smallest Y is compared with the content bottom
                // and its largest with the top.
                if (l <= _pdfContent.Left && r >= _pdfContent.Right && t <= _pdfContent.Bottom && b >= _pdfContent.Top) return; 
            }

            string c = PreTransform(clip, _itemXpsXform);
            // An empty path string, as from a clip with no points, adds no canvas.
            if (string.IsNullOrEmpty(c)) return;

            Canvas clipCanvas = new Canvas();
            clipCanvas.AbbreviatedClip = c;
            PageOrGroupGraphicsStack.NewClip(clipCanvas);
        }

        void IExporter.SaveGraphicsState()
        {
            PageOrGroupGraphicsStack.Save();
        }

        /// <summary>
        /// When Restore hands back a finished canvas, it is written to the page XML at once.
        /// </summary>
        [SecuritySafeCritical]
        void IExporter.RestoreGraphicsState()
        {
            Canvas restoreCanvas = PageOrGroupGraphicsStack.Restore();
            if (restoreCanvas != null) restoreCanvas.Add(_resources, _pageWriter.XmlWriter);
        }

        /// <summary>
        /// Accepts a font only if it has a full name, is not Type3, and, when OpenType, has an
        /// embeddable stream; rejected or duplicate instances are disposed.
        /// </summary>
        [SecuritySafeCritical]
        bool IExporter.SetCurrentFont(Font font)
        {
            if (font.FullName == null ||
                font.FontType == Font.TFontType.Type3 ||
                (font.FontType == Font.TFontType.OpenType && 
                 (font.Stream == null || !font.IsEmbeddable)))
            {
                font.Dispose();
                return false;
            }

            Font existingFont;
            // The first request for a name tries conversion, then substitution; success caches and
            // registers the font, and failure caches null so later requests fail fast.
            if (!_fonts.TryGetValue(font.FullName, out existingFont))
            {
                if (font.Convert() || font.Substitute())
                {
                    existingFont = font;
                    _resources.AddFont(_pageWriter, font.FullName);
                }
                _fonts.Add(font.FullName, existingFont);
            }
            // When another instance of the same name is already cached, the new one is disposed
            // and the cached one is used; a cached null means failure.
            if (!ReferenceEquals(existingFont, font))
            {
                font.Dispose();
                if (existingFont == null) return false;
            }                

            // Later Glyphs take their font name from the current stack.
            PageOrGroupGraphicsStack.FontName = font.FullName;
            return true;
        }

        /// <summary>
        /// Moves the shade's transform by its left and top minus height so the bitmap sits at its
        /// lower-left corner, then encodes and draws it unmasked with no edge padding.
        /// </summary>
        void IExporter.PaintShade(PatternBitmap bitmap)
        {
            bitmap.Transform.Translate(bitmap.Left, bitmap.Top - bitmap.Height);
            PreTransform(bitmap, false, true, 0);
        }

        /// <summary>
        /// Turns the colour into a solid brush; keyed colours (CMYK or ICC) are shared through the
        /// page dictionary once per key, then the brush becomes the fill, stroke or both as the
        /// purpose flags say.
        /// </summary>
        void IExporter.SetCurrentColor(WebAlvetor.ABCpdf14.Exporters.Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(PreTransform(color));
            if (brush.color.Key != null)
            {
                brush.Key = brush.color.Key;
                if (!_pageDictionary.Contains(brush.Key)) _pageDictionary.Add(_resources, brush);
            }
            if ((color.Purpose & ColorPurpose.Fill) == ColorPurpose.Fill) PageOrGroupGraphicsStack.NewFillBrush(brush);
            if ((color.Purpose & ColorPurpose.Stroke) == ColorPurpose.Stroke) PageOrGroupGraphicsStack.NewStrokeBrush(brush);
        }

        /// <summary>
        /// Later elements and state changes go to this group until it is popped.
        /// </summary>
        void IExporter.PushTransparencyGroup(TransparencyGroup group)
        {
            _tStack.Push(new XpsTransparency(group, this));
        }

        /// <summary>
        /// Closes the top group: a new soft mask with content is kept for later elements; a group
        /// without a soft mask is drawn with its blend opacity; any other group is just disposed.
        /// </summary>
        void IExporter.PopTransparencyGroup(BlendInfo a)
        {
            if (_tStack.Count > 0)
            {
                bool disposeTransparency = true;
                XpsTransparency tg = _tStack.Pop();
                try
                {
                    // If the transparency group has a soft mask, the XPS markup has to be the opacity mask of two canvases
                    // instead of a single, solid colored canvas, as it would be drawn when drawing directly to the page.
                    // This means we have to postpone the creation of the stack of markup until we know where to use it.
                    // The soft mask markup can be created here.                    
                    if (tg.PdfGroup.SoftMaskID >= 0)
                    {
                        // A soft-mask ID already stored, or a group with no elements, is not kept
                        // and is disposed in the finally block.
                        if (!_tSoft.ContainsKey(tg.PdfGroup.SoftMaskID) && tg.TopCanvas.Elements.Count > 0)
                        {
                            tg.CreateSoftMask(a);
                            _tSoft.Add(tg.PdfGroup.SoftMaskID, tg);
                            disposeTransparency = false;
                            return;
                        }
                    }
                    else
                    {
                        // The group's blend opacity comes from its top path; the result goes to
                        // the page-level stack's clip or the page writer, not to any enclosing
                        // group.
                        PostTransform(tg.TopCanvas, PreTransform(tg.TopPath, a), a.SoftMaskID, true);
                        PostTransformForTG(tg.TopCanvas);
                    }
                }
                finally
                {
                    if (disposeTransparency) tg.Dispose();
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Disposes every kept soft-mask group and empties the map; run at the end of each page and
        /// on Dispose.
        /// </summary>
        private void DisposeTransparencySoftMasks()
        {
            foreach (XpsTransparency xpsTG in _tSoft.Values) xpsTG.Dispose();
            _tSoft.Clear();
        }

        /// <summary>
        /// Runs only once per package: it registers the package under PackageUri before XpsDocument
        /// is constructed with that URI, then adds one sequence and one fixed document.
        /// </summary>
        internal void CreateDocument()
        {
            if (_package != null && _document == null)
            {
                PackageStore.AddPackage(PackageUri, _package);
                _document = new XpsDocument(_package, CompressionOption.Normal, PackageUri.AbsoluteUri);
                _seqWriter = _document.AddFixedDocumentSequence();
                _docWriter = _seqWriter.AddFixedDocument();
            }
        }

        /// <summary>
        /// Writes the data of each cached usable font into the document resources; null entries are
        /// skipped.
        /// </summary>
        private void DisposeFonts()
        {
            foreach (Font font in _fonts.Values)
            {
                if (font != null) AddFont(font);
            }
        }

        /// <summary>
        /// Converted fonts and embeddable OpenType streams are written as they are; otherwise a
        /// substitute font file on disk is written subset if possible, else whole. A font with
        /// neither writes nothing.
        /// </summary>
        private void AddFont(Font font)
        {
            if (font.IsConverted || (font.FontType == Font.TFontType.OpenType && font.Stream != null && font.IsEmbeddable))
            {
                _resources.WriteFont(font.FullName, font.Stream);
                return;
            }

            if (font.SubstituteFont != null && File.Exists(font.SubstituteFont))
            {
                if (font.Subset()) _resources.WriteFont(font.FullName, font.Stream);
                else using (Stream fs = font.NewSubstituteFontStream()) _resources.WriteFont(font.FullName, fs);
            }
        }

        /// <summary>
        /// Reads the page boxes, replacing an invalid media box with a default one, and fills the
        /// bleed, content and page rects plus the PDF-space content rect.
        /// </summary>
        private void CalculatePageBoxes()
        {

            XRect ptMediaBox = ExporterUtils.CheckRect(_page.MediaBox);
            XRect ptCropBox  = ExporterUtils.CheckRect(_page.CropBox);
            XRect ptTrimBox  = ExporterUtils.CheckRect(_page.TrimBox);
            XRect ptArtBox   = ExporterUtils.CheckRect(_page.ArtBox);


            if (ptMediaBox == null) ptMediaBox  = new XRect(am.bkj(1512675903));
            // CalculatePageBox leaves the target unchanged for a missing or empty box, so a bad
            // crop box leaves the content box equal to the bleed box.
            CalculatePageBox(ptMediaBox, ptMediaBox.Height, ref _rBleedBox);
            _rContentBox = _rBleedBox;
            CalculatePageBox(ptCropBox, ptMediaBox.Height, ref _rContentBox);

            // The PDF-space rect starts from the crop box, or the media box, and is narrowed by
            // the trim and art boxes when they exist.
            _pdfContent = new XRect(ptCropBox == null ? ptMediaBox.String : ptCropBox.String);
            if (ptTrimBox != null) _pdfContent.Intersect(ptTrimBox);
            if (ptArtBox  != null) _pdfContent.Intersect(ptArtBox);
            CalculatePageBox(_pdfContent, ptMediaBox.Height, ref _rPageBox);
      }

        /// <summary>
        /// Builds the page and item matrices. With an identity page matrix, scale 1 and a 1056-high
        /// bleed box, the item point 0,0 maps to 0,1056 and 0,792 maps to 0,0.
        /// </summary>
        private void SetPageTransform(XTransform t)
        {
            _pageXpsXform = new Markup.Matrix(t.Elements);
            _pageXpsXform.PreScale(_docScaleX, _docScaleY);
            _itemXpsXform = new Markup.Matrix(_pageXpsXform);
            _itemXpsXform.Scale((double)96 / 72, (double)96 / 72);
            _itemXpsXform.Scale(1.0, -1.0);
            _itemXpsXform.Translate(0, _rBleedBox.Height);

            // For bleed pages the item matrix is shifted by the content box position less the
            // media box origin in pixels, with the axes swapped for landscape pages.
            if (_rBleedBox.Size != _rContentBox.Size)
            {
                if (_landscape)
                {
                    _offX = _rContentBox.Y + (double)96 / 72 * _page.MediaBox.Left;
                    _offY = _rContentBox.X - (double)96 / 72 * _page.MediaBox.Bottom;
                }
                else
                {
                    _offX = _rContentBox.X - (double)96 / 72 * _page.MediaBox.Left;
                    _offY = _rContentBox.Y + (double)96 / 72 * _page.MediaBox.Bottom;
                }
                _itemXpsXform.Translate(-_offX, -_offY);
            }
        }

        /// <summary>
        /// Converts a PDF box to a 96-per-inch rect flipped against pageHeight; returns false and
        /// leaves result unchanged for a null or non-positive box. E.g. 0 0 612 792 with UserUnit 1
        /// gives 0,0 816x1056, or 1056x816 if landscape.
        /// </summary>
        private bool CalculatePageBox(XRect r, double pageHeight, ref Rect result)
        {
            if (r != null)
            {
                if (r.Width > 0 && r.Height > 0)
                {
                    double userUnit = _page.UserUnit;
                    double w = r.Width * userUnit;
                    double h = r.Height * userUnit;
                    double w2 = _landscape ? h : w;
                    double h2 = _landscape ? w : h;
                    result = new Rect(PageAdjustToPix(r.Left * userUnit), PageAdjustToPix(pageHeight - r.Top * userUnit), PageAdjustToPix(w2), PageAdjustToPix(h2));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects link annotations whose action resolves to a non-empty URI, then adds an
        /// invisible rectangle path with NavigateUri for each one.
        /// </summary>
        private void PushHyperlinks()
        {
            List<XRect> lsLink = new List<XRect>(); ;
            List<string> lsUrl = new List<string>();
            try
            {
                foreach (Objects.Annotation anno in _page.GetAnnotations())
                {
                    // Skips null entries and annotations whose subtype is not this one.
                    if (anno == null || anno.SubType != am.bkj(1512976252)) continue;

                    Atom a = anno.Resolve(Atom.GetItem(anno.Atom, am.bkj(1512987307)));
                    string uri = Atom.GetText(anno.Resolve(Atom.GetItem(a, am.bkj(1512993118))));
                    if (!string.IsNullOrEmpty(uri))
                    {
                        lsLink.Add(anno.Rect);
                        lsUrl.Add(uri);
                    }
                }
            }
            catch { }
            finally
            {
                for (int i = 0; i < lsLink.Count; i++)
                {
                    Path p = new Path();
                    p.NavigateUri = lsUrl[i];
                    // The rectangle starts at the annotation's top-left corner mapped by the item
                    // matrix and is traced with the width and height converted to pixels.
                    p.AbbreviatedData = am.bkj(1512675853) + StringHelper.MakeString(PreTransform(lsLink[i].Left, lsLink[i].Top)) +
                        am.bkj(1512675867) + StringHelper.MakeString(PageAdjustToPix(lsLink[i].Width)) + am.bkj(1512675857) + StringHelper.MakeString(PageAdjustToPix(lsLink[i].Height)) +
                        am.bkj(1512675867) + StringHelper.MakeString(-PageAdjustToPix(lsLink[i].Width)) + am.bkj(1512667258);
                    // A fully transparent fill gives the link area geometry without painting
                    // anything.
                    p.Fill = new SolidColorBrush(Argb.FromArgb(0, 0, 0, 0)); 
                    PostTransform(p);
                }
            }
        }

        /// <summary>
        /// Returns the overlap of a and b without changing a; WPF's Rect.Intersect gives Rect.Empty
        /// when they do not overlap.
        /// </summary>
        private Rect ClipRect(Rect a, Rect b)
        {
            Rect c = new Rect(a.TopLeft, a.Size);
            c.Intersect(b);
            return c;
        }

        /// <summary>
        /// Flips a pixel Y value against the bleed box height.
        /// </summary>
        private double PageFlipY(double yPos)
        {
            return _rBleedBox.Height - yPos;
        }

        /// <summary>
        /// Converts points to XPS units: 72 becomes 96.
        /// </summary>
        private double PageAdjustToPix(double a)
        {
            return a * 96 / 72;
        }

        /// <summary>
        /// Maps a point by the item matrix as a row vector: x' = m11·x + m21·y + tx, y' = m12·x +
        /// m22·y + ty.
        /// </summary>
        private Point PreTransform(double x, double y)
        {
            return new Point(_itemXpsXform.m11 * x + _itemXpsXform.m21 * y + _itemXpsXform.tx, _itemXpsXform.m12 * x + _itemXpsXform.m22 * y + _itemXpsXform.ty);
        }

        private Point PreTransform(double x, double y, Markup.Matrix m)
        {
            return new Point(m.m11 * x + m.m21 * y + m.tx, m.m12 * x + m.m22 * y + m.ty);
        }

        /// <summary>
        /// Routes a finished element to the top transparency group, else the current clip canvas,
        /// else writes it to the page at once.
        /// </summary>
        private void PostTransform(Element element)
        {
            if (_tStack.Count > 0)
            {
                _tStack.Peek().Add(element);
            }
            else if (PageOrGroupGraphicsStack.Clip != null)
            {
                PageOrGroupGraphicsStack.Clip.Elements.Add(element);
            }
            else
            {
                element.Add(_resources, _pageWriter.XmlWriter);
            }
            return;
        }

        /// <summary>
        /// Routes a popped group's canvas using the page-level stack only, skipping any enclosing
        /// group.
        /// </summary>
        private void PostTransformForTG(Element element)
        {
            if (_graphicsStack.Clip != null)
            {
                _graphicsStack.Clip.Elements.Add(element);
            }
            else
            {
                element.Add(_resources, _pageWriter.XmlWriter);
            }
            return;
        }

        /// <summary>
        /// Returns null for a null transform; TransformPoint then leaves points unmapped, and the
        /// image path sets that null as its transform.
        /// </summary>
        private Markup.Matrix ToItemMatrix(XTransform transform)
        {
            if (transform != null)
            {
                Markup.Matrix m = new Markup.Matrix(transform.Elements);
                m.Multiply(_itemXpsXform);
                return m;
            }
            return null;
        }

        /// <summary>
        /// Builds a glyph render transform: flips Y first so glyphs are upright in XPS's Y-down
        /// space, applies an optional rotation in degrees, then the item matrix. A null transform
        /// gives a plain flip.
        /// </summary>
        private Markup.Matrix PreTransform(XTransform transform, double rotate)
        {
            Markup.Matrix m;
            if (transform == null) m = new Markup.Matrix(1, 0, 0, -1, 0, 0);
            else
            {
                m = new Markup.Matrix(transform.Elements);
                m.PreScale(1, -1);
            }
            if (rotate != 0) m.PreRotate(rotate * (Math.PI / 180));
            m.Multiply(_itemXpsXform);
            return m;
        }

        /// <summary>
        /// Rescales a substituted font's advance widths, run by run, so each run spans the same
        /// distance as the original widths; any missing data leaves the widths untouched.
        /// </summary>
        private static void ResizeSubstitutedGlyphs(Glyphs g, Font f, TextObject text)
        {
            int[] widths = f.SubstituteWidths;
            if (widths == null) return;

            #region Check Arrays

            // Needs exactly one width per character, and at least one character.
            if (g.UnicodeString.Length != g.Widths.Length) return;

            int uLen = g.UnicodeString.Length;
            if (uLen <= 0) return;

            #endregion

            // Spacing is turned into thousandths of text space; e.g. CharSpacing 0.5 with a
            // horizontal scale of 10 gives 50.
            double addCharSpace = text.CharSpacing / text.Matrix.Elements[0] * 1000.0;
            double addWordSpace = text.WordSpacing / text.Matrix.Elements[0] * 1000.0;

            #region Check Addition

            // Large character spacing is kept only when the run is all spaces; large word spacing
            // leaves any run that has a space untouched.
            if (addCharSpace > 10 || addCharSpace < -10)
            {
                string uStr = g.UnicodeString;
                for (int n1 = 0; n1 < uStr.Length; n1++) if (uStr[n1] != ' ') return;
            }
            if (addWordSpace > 10 || addWordSpace < -10)
            {
                string uStr = g.UnicodeString;
                for (int n1 = 0; n1 < uStr.Length; n1++) if (uStr[n1] == ' ') return;
            }

            #endregion

            #region Fill Array

            int aLen = g.Advances == null ? 0 : g.Advances.Length;
            double[] nWidths = new double[uLen];
            for (int n1 = 0; n1 < uLen; ++n1)
            {
                char c = g.UnicodeString[n1];
                // Widths are looked up by character code; a code beyond the table or a negative
                // width aborts without changes.
                double w = c < widths.Length ? widths[c] : -1;
                if (w < 0) return; // No values
                w += c == ' ' ? addWordSpace : addCharSpace; // Add any space
                // Thousandths of an em become the hundredths used by XPS glyph widths.
                nWidths[n1] = (double)w / (double)10.0;
            }

            #endregion

            #region Adjust Glyphs

            // Runs end at a nonzero advance offset or at the end of the string; widths from n3 up
            // to n2-1 exclusive are scaled by sumX/sumW. E.g. original 60+60 against substitute
            // 50+50 gives a scale of 1.2.
            int n2, n3;
            double sumX = 0, sumW = 0, a;
            for (n2 = 0, n3 = 0; n2 < uLen + 1; n2++)
            {
                a = n2 < aLen ? g.Advances[n2] : 0;
                if (a > 0.01 || a < -0.01 || n2 == uLen)
                {
                    if (sumW > 0.01)
                    {
                        // Work out X scale
                        int n4;
                        double scaleX = sumX / sumW;
                        for (n4 = n3; n4 < n2 - 1; n4++) g.Widths[n4] = scaleX * nWidths[n4];
                        sumW = sumX = 0;
                        n3 = n2;
                    }
                }
                if (n2 < uLen)
                {
                    sumX += g.Widths[n2];
                    sumW += nWidths[n2];
                }
            }

            #endregion
        }

        /// <summary>
        /// A soft mask stored under the element's mask ID wins over plain alpha; alpha of exactly 1
        /// leaves Opacity unset.
        /// </summary>
        private void PostTransform(Element element, double alpha, int mask, bool transparencyAvailable)
        {
            XpsTransparency xpsTG = null;
            if (mask >= 0 && _tSoft.TryGetValue(mask, out xpsTG)) element.OpacityMask = xpsTG.SoftMask(transparencyAvailable);
            else if (alpha != 1) element.Opacity = alpha;
        }

        /// <summary>
        /// Copies stroke style onto the path. Thickness is the line width times the square root of
        /// the matrix determinant, in pixels; e.g. width 2 with a uniform scale of 3 gives 6pt,
        /// which is 8 units.
        /// </summary>
        private void PreTransform(StrokeInfo req, Path canvasPath)
        {
            Markup.Matrix strokeMatrix = new Markup.Matrix(req.LineMatrix.Elements);
            strokeMatrix.Multiply(_pageXpsXform);
            double baseMatrixSize = Math.Sqrt(Math.Abs(strokeMatrix.m11 * strokeMatrix.m22 - strokeMatrix.m12 * strokeMatrix.m21));

            canvasPath.StrokeThickness = PageAdjustToPix(req.LineWidth * baseMatrixSize);
            canvasPath.StrokeMiterLimit = req.MiterLimit;
            canvasPath.StrokeStartLineCap = PreTransform(req.LineCap);
            canvasPath.StrokeEndLineCap = PreTransform(req.LineCap);
            canvasPath.StrokeLineJoin = PreTransform(req.LineJoin);
            // XPS dashes are multiples of thickness, so entries and phase are divided by the line
            // width; an odd-length array is padded by repeating its first entry, e.g. [3] at width
            // 1 becomes [3,3].
            if (req.DashArray.Length > 0)
            {
                int len = req.DashArray.Length;
                canvasPath.StrokeDashArray = new double[len + len % 2];
                for (int n1 = 0; n1 < len; n1++)
                {
                    double d = req.DashArray[n1];
                    canvasPath.StrokeDashArray[n1] = req.LineWidth != 0 ? d / req.LineWidth : d;
                }
                if ((len) < canvasPath.StrokeDashArray.Length) canvasPath.StrokeDashArray[len] = canvasPath.StrokeDashArray[0];
                double p = req.DashPhase / req.LineWidth;
                // A zero line width makes the phase infinite or NaN, which becomes 0.
                canvasPath.StrokeDashOffset = (double.IsInfinity(p) || double.IsNaN(p)) ? 0.0 : p;
                canvasPath.StrokeDashCap = PreTransform(req.LineCap);
            }
            else if (canvasPath.StrokeThickness < 0.1)
            {
                canvasPath.StrokeDashArray = new double[] { 1, 0 };
                canvasPath.StrokeDashOffset = -2;
            }
        }

        /// <summary>
        /// Maps PDF line caps to XPS caps; any other value throws.
        /// </summary>
        private Path.ELineCap PreTransform(PathObject.LineCapType a)
        {
            switch (a)
            {
                case PathObject.LineCapType.Butt: return Path.ELineCap.Flat;
                case PathObject.LineCapType.Round: return Path.ELineCap.Round;
                case PathObject.LineCapType.Square: return Path.ELineCap.Square;
                default: throw new InvalidOperationException(am.bkj(1512676335));
            }
        }

        /// <summary>
        /// Maps PDF line joins to XPS joins; any other value throws.
        /// </summary>
        private Path.ELineJoin PreTransform(PathObject.LineJoinType a)
        {
            switch (a)
            {
                case PathObject.LineJoinType.Bevel: return Path.ELineJoin.Bevel;
                case PathObject.LineJoinType.Miter: return Path.ELineJoin.Miter;
                case PathObject.LineJoinType.Round: return Path.ELineJoin.Round;
                default: throw new InvalidOperationException(am.bkj(1512676299));
            }
        }

        /// <summary>
        /// Turns a clip region into XPS path data with m mapping points. A subpath of lines
        /// visiting at most two distinct formatted points is collapsed to an open line from its
        /// start to its second point.
        /// </summary>
        private string PreTransform(ClipRegion r, Markup.Matrix m)
        {

            // Convert the clip region into a path, transform it into path syntax &
            //  remove any point duplication.
            int n1, n2;
            int ptlen = r.Points.Length;
            // An empty region gives an empty string, which AddClip treats as no clip.
            if (ptlen <= 0) return string.Empty;
            string[] s = new string[ptlen];
            var t = new ClipRegion.PointType[ptlen];
            bool[] closed = new bool[ptlen];
            for (n1 = 0; n1 < r.Points.Length; n1++)
            {
                // Points are compared by their formatted strings, so points that format the same
                // count as duplicates.
                Point p = TransformPoint((double)r.Points[n1].X, (double)r.Points[n1].Y, m);
                s[n1] = StringHelper.MakeString(p);
                t[n1] = r.PointTypes[n1] & ~ClipRegion.PointType.Closed;
                closed[n1] = (r.PointTypes[n1] & ClipRegion.PointType.Closed) != 0;
            }

            int count = 0;
            string first = null;
            string second = null;
            bool collapse = true;
            for (n1 = 0; n1 < ptlen; n1++)
            {
                if (t[n1] == ClipRegion.PointType.Start)
                {
                    count = 1;
                    first = s[n1];
                    second = null;
                    collapse = true;
                }
                else if (t[n1] == ClipRegion.PointType.Line)
                {
                    if (collapse)
                    {
                        count++;
                        if (s[n1] != first)
                        {
                            if (second == null) second = s[n1];
                            if (s[n1] != second) collapse = false;
                        }
                    }
                }
                else if (t[n1] == ClipRegion.PointType.Bezier)
                {
                    collapse = false;
                    n1 += 2;
                }
                // E.g. start A, lines to B, A, B, closed: count is 4, the four slots are cleared,
                // A and B are put back, and the close is dropped.
                if (collapse && closed[n1] && first != null)
                {
                    for (n2 = 0; n2 < count; n2++) s[n1 - n2] = null;
                    s[n1 - count + 1] = first;
                    s[n1] = second != null ? second : first;
                    closed[n1] = false;
                }
            }

            StringBuilder ss = new StringBuilder();
            // The prefix is written only for the nonzero fill rule; without it the even-odd
            // default applies.
            if (!r.EvenOdd) ss.Append(am.bkj(1512667287));

            for (n1 = 0; n1 < ptlen; n1++)
            {
                if (s[n1] != null)
                {
                    if (t[n1] == ClipRegion.PointType.Start)
                    {
                        if (ss.Length > 0) ss.Append(' ');
                        ss.Append(am.bkj(1512667245)).Append(s[n1]);
                    }
                    else if (t[n1] == ClipRegion.PointType.Line)
                    {
                        ss.Append(am.bkj(1512667208)).Append(s[n1]);
                    }
                    else if (t[n1] == ClipRegion.PointType.Bezier)
                    {
                        ss.Append(am.bkj(1512667231)).Append(s[n1]).Append(' ').Append(s[n1 + 1]).Append(' ').Append(s[n1 + 2]);
                        n1 += 2;
                    }
                    if (closed[n1]) ss.Append(am.bkj(1512667258));
                }
            }
            return ss.ToString();
        }

        /// <summary>
        /// Turns a tessellation into XPS path data; mismatched flag and vertex counts give an empty
        /// string. The low seven flag bits give the point type; the closed bit is tested
        /// separately.
        /// </summary>
        private string PreTransform(PathTessellation pt, Markup.Matrix m)
        {
            if (pt.Flags.Length != pt.Vertices.Length) return string.Empty;
            StringBuilder ss = new StringBuilder();
            if (!pt.EvenOdd) ss.Append(am.bkj(1512667287));
            int n3 = 0;
            for (int n1 = 0; n1 < pt.Vertices.Length; n1++)
            {
                ClipRegion.PointType t = (ClipRegion.PointType)(pt.Flags[n1] & 0x7F);
                if (t == ClipRegion.PointType.Start)
                {
                    Point p = TransformPoint(pt.Vertices[n1].X, pt.Vertices[n1].Y, m);
                    if (ss.Length > 0) ss.Append(' ');
                    ss.Append(am.bkj(1512667245)).Append(StringHelper.MakeString(p));
                    n3 = 0;
                }
                else if (t == ClipRegion.PointType.Line)
                {
                    Point p = TransformPoint(pt.Vertices[n1].X, pt.Vertices[n1].Y, m);
                    ss.Append(am.bkj(1512667208)).Append(StringHelper.MakeString(p));
                    n3++;
                }
                else if (t == ClipRegion.PointType.Bezier)
                {
                    var p0 = TransformPoint(pt.Vertices[n1 + 0].X, pt.Vertices[n1 + 0].Y, m);
                    var p1 = TransformPoint(pt.Vertices[n1 + 1].X, pt.Vertices[n1 + 1].Y, m);
                    var p2 = TransformPoint(pt.Vertices[n1 + 2].X, pt.Vertices[n1 + 2].Y, m);
                    ss.Append(am.bkj(1512667231)).Append(StringHelper.MakeString(p0)).Append(' ').Append(StringHelper.MakeString(p1)).Append(' ').Append(StringHelper.MakeString(p2));
                    n1 += 2;
                    n3 += 2;
                }
                // A subpath is closed only after at least two segments since its start, so a
                // closed single line stays open.
                if ((pt.Flags[n1] & (int)ClipRegion.PointType.Closed) != 0)
                {
                    if (n3 > 1) ss.Append(am.bkj(1512667258));
                    n3 = 0;
                }
            }
            return ss.ToString();
        }

        /// <summary>
        /// A null matrix leaves the point unmapped.
        /// </summary>
        private Point TransformPoint(double x, double y, Markup.Matrix matrix)
        {
            return matrix == null ? new Point(x, y) : PreTransform(x, y, matrix);
        }

        /// <summary>
        /// Solid requests return the current stack brush for the purpose; pattern requests encode
        /// the pattern image and return an image brush shared by name on this page. Any other brush
        /// type gives null.
        /// </summary>
        private Brush PreTransform(BrushInfo req, BrushPurpose auto)
        {
            if (req.TypeOfBrush == BrushInfo.BrushType.Solid)
            {
                if (auto == BrushPurpose.Fill) return PageOrGroupGraphicsStack.Fill;
                else if (auto == BrushPurpose.Stroke) return PageOrGroupGraphicsStack.Stroke;
                else throw new InvalidOperationException(am.bkj(1512676308));
            }
            else if (req.TypeOfBrush == BrushInfo.BrushType.Pattern && req.Pattern != null)
            {
                double imgWidth = req.Pattern.Width;
                double imgHeight = req.Pattern.Height;
                // Flip makes the encoder read the flipped pixel buffer.
                req.Pattern.Pixels.Flip = true;
                PreTransform(req.Pattern, false, false, 1);

                Element imageCrop;
                if (_pageDictionary.TryGetValue(req.Pattern.Name, out imageCrop))
                {
                    return imageCrop as ImageBrush;
                }
                else
                {
                    Rect idim1 = new Rect(0, 0, imgWidth, imgHeight);
                    // The viewport places the pattern at its left and top in pixels, Y-flipped, at
                    // its image size.
                    Rect idim2 = new Rect(PageAdjustToPix(req.Pattern.Left), PageFlipY(PageAdjustToPix(req.Pattern.Top)), PageAdjustToPix(imgWidth), PageAdjustToPix(imgHeight));
                    ImageBrush brush = new ImageBrush(req.Pattern.Name, idim1, idim2);
                    brush.Key = req.Pattern.Name;
                    _pageDictionary.Add(_resources, brush);
                    return brush;
                }
            }
            return null;
        }

        /// <summary>
        /// Approximates a PDF blend mode with a new solid scRGB colour and an opacity; Normal, a
        /// null path or a non-solid brush return bi.Alpha with no change.
        /// </summary>
        private double PreTransform(Path p, BlendInfo bi)
        {
            if (bi.BlendingMode == BlendMode.Normal || p == null) return bi.Alpha;

            double retAlpha = bi.Alpha;
            SolidColorBrush b = (p.Fill != null ? p.Fill : p.Stroke) as SolidColorBrush;
            if (b == null) return bi.Alpha;
            Markup.Color orig = b.color;

            GetCmykToRgbPipeMethod del = Pipe;
            double l = orig.GetLuminosity(del);
            double[] rgb = orig.GetRgbChannels(del);
            // c starts as opaque alpha plus the original RGB, so modes that only set an opacity
            // keep the colour unchanged.
            double[] c = new double[rgb.Length + 1];
            c[0] = 1;
            c[1] = rgb[0];
            c[2] = rgb[1];
            c[3] = rgb[2];

            switch (bi.BlendingMode)
            {
                // Opacity is 1 minus luminosity; for luminosity 0.6 it is 0.4, a channel of 0.8
                // becomes (0.4-0.2)/0.8 = 0.25, and 0.5 becomes 0.
                case BlendMode.Multiply:
                case BlendMode.Darken:
                    retAlpha = 1 - l;
                    if (retAlpha > 0)
                    {
                        int i = 1;
                        foreach (double d in rgb)
                        {
                            double v = retAlpha - (1 - d);
                            c[i++] = (v <= 0) ? 0 : v / (2 * retAlpha);
                        }
                    }
                    break;
                // Opacity is the luminosity; for 0.4, a channel of 0.2 becomes 0.6/0.8 = 0.75, and
                // sums above 1 give 1.
                case BlendMode.Screen:
                case BlendMode.Lighten:
                    retAlpha = l;
                    if (retAlpha > 0)
                    {
                        int i = 1;
                        foreach (double d in rgb)
                        {
                            double v = retAlpha + d;
                            c[i++] = (v > 1) ? 1 : v / (2 * retAlpha);;
                        }
                    }
                    break;
                case BlendMode.ColorBurn:
                    {
                        // Each channel maps to 1 at or below 0.5, else 1/d - 1, e.g. 0.8 gives
                        // 0.25; opacity is the luminosity of these values and channels are clamped
                        // to 0..1.
                        double[] cb = new double[] {
                        rgb[0] <= 0.5 ? 1 : 1 / rgb[0] - 1,
                        rgb[1] <= 0.5 ? 1 : 1 / rgb[1] - 1,
                        rgb[2] <= 0.5 ? 1 : 1 / rgb[2] - 1
                    };
                        retAlpha = Markup.Color.GetLuminosity(cb);
                        if (retAlpha > 0)
                        {
                            int i = 1;
                            foreach (double d in cb)
                            {
                                double v = retAlpha - d;
                                c[i] = v / (2 * retAlpha);

                                if (c[i] > 1) c[i] = 1;
                                else if (c[i] < 0) c[i] = 0;

                                i++;
                            }
                        }
                    }
                    break;
                case BlendMode.ColorDodge:
                    {
                        // Each channel maps to 1 at or above 0.5, else d/(1-d), e.g. 0.2 gives
                        // 0.25; opacity is the luminosity of these values.
                        double[] cd = new double[] {
                        rgb[0] >= 0.5 ? 1 : rgb[0] / (1 - rgb[0]),
                        rgb[1] >= 0.5 ? 1 : rgb[1] / (1 - rgb[1]),
                        rgb[2] >= 0.5 ? 1 : rgb[2] / (1 - rgb[2])
                    };
                        retAlpha = Markup.Color.GetLuminosity(cd);
                        if (retAlpha > 0)
                        {
                            int i = 1;
                            foreach (double d in cd)
                            {
                                double v = retAlpha - d;
                                c[i++] = v <= 0 ? 1 : 1 - v / (2 * retAlpha);
                            }
                        }
                    }
                    break;
                case BlendMode.SoftLight:
                    retAlpha = 0.5;
                    break;
                case BlendMode.HardLight:
                    // At or below 0.5 luminosity this follows the Multiply mapping with opacity
                    // 1-2l, clamped to 0..1.
                    if (l <= 0.5)
                    {
                        retAlpha = Math.Max(0, Math.Min(1, 1 - 2 * l));
                        if (retAlpha > 0)
                        {
                            int i = 1;
                            foreach (double d in rgb)
                            {
                                double v = retAlpha - (1 - d);
                                c[i++] = (v <= 0) ? 0 : v / (2 * retAlpha);
                            }
                        }
                    }
                    else
                    {
                        // Above 0.5 the screen half mirrors the multiply half: opacity is
                        // 1 - 2*(1-l), and a channel at or above that opacity becomes 1.
                        retAlpha = Math.Max(0, Math.Min(1, 1 - 2 * (1 - l)));
                        if (retAlpha > 0)
                        {
                            int i = 1;
                            foreach (double d in rgb)
                            {
                                double v = retAlpha - d;
                                c[i++] = (v <= 0) ? 1 : 1 - v / (2 * retAlpha);
                            }
                        }
                    }
                    break;
                case BlendMode.Difference:
                    retAlpha = 0.5;
                    break;
                case BlendMode.Exclusion:
                    // Opacity is twice the luminosity, capped at 1; channels follow the Screen
                    // mapping.
                    retAlpha = Math.Min(1, 2 * l);
                    if (retAlpha > 0)
                    {
                        int i = 1;
                        foreach (double d in rgb)
                        {
                            double v = retAlpha + d;
                            c[i++] = (v > 1) ? 1 : v / (2 * retAlpha);;
                        }
                    }
                    break;
                case BlendMode.Overlay:
                    retAlpha = 0.5;
                    break;
                case BlendMode.Hue:
                    // Hue, Saturation, Color and Luminosity only recolour, keeping opacity at
                    // bi.Alpha.
                    Markup.Color shl = orig.SetSat(del, 0).SetLum(del, 0.5);
                    int i1 = 1;
                    foreach (double d in shl.GetRgbChannels(del)) c[i1++] = d;
                    break;
                case BlendMode.Saturation:
                    Markup.Color sss = orig.SetSat(del, orig.GetSaturation(del)).SetLum(del, 0.5);
                    int i2 = 1;
                    foreach (double d in sss.GetRgbChannels(del)) c[i2++] = d;
                    break;
                case BlendMode.Color:
                    Markup.Color scl = orig.SetLum(del, 0.5);
                    int i3 = 1;
                    foreach (double d in scl.GetRgbChannels(del)) c[i3++] = d;
                    break;
                case BlendMode.Luminosity:
                    Markup.Color sll = orig.SetLum(del, l);
                    int i4 = 1;
                    foreach (double d in sll.GetRgbChannels(del)) c[i4++] = d;
                    break;
                default:
                    retAlpha = 0.5;
                    break;
            }

            // The colour is built as scRGB and replaces the fill if there is one, else the stroke.
            b = new SolidColorBrush(Markup.Color.New(c, null, Markup.Color.TColorType.scRGB));
            if (p.Fill != null) p.Fill = b; else p.Stroke = b;

            return retAlpha;
        }

        /// <summary>
        /// Encodes a pattern or shade image once per document name, passing 100 as quality; when
        /// transform is set, it also draws the image with its own transform.
        /// </summary>
        private void PreTransform(PatternBitmap bitmap, bool enableMask, bool transform, double rotationDeg)
        {

            if (!_resources.AddExistingResource(_pageWriter, bitmap.Name))
            {
                ColorSpaceType csType = bitmap.ColorSpaceType;
                XpsImageType imageType;
                var encoder = PreTransform(bitmap.Pixels, bitmap.GetPaletteRGBA(), bitmap.Width, bitmap.Height, ref csType, bitmap.Name, 96, enableMask, false, BitmapProxy.IsLossless(bitmap), 100, out imageType);
                _resources.AddImage(_pageWriter, bitmap.Name, imageType, encoder);
            }
            if (transform)
            {
                Element p = PreTransform(bitmap.Transform, bitmap.Width, bitmap.Height, bitmap.Name, 96, string.Empty, false, rotationDeg);
                PostTransform(p);
            }
        }

        /// <summary>
        /// Builds a BitmapSource from the pixels, reading the flipped buffer when Flip is set,
        /// optionally turns it into alpha, then picks an encoder and adds it as the single frame.
        /// </summary>
        private BitmapEncoder PreTransform(BitmapPixels inputPixels, PaletteRGBA palette, int width, int height, ref ColorSpaceType colorSpaceType, string bName, double resolution, bool mask, bool prescale, bool lossless, int quality, out XpsImageType imageType)
        {
            BitmapSource bitmap;
            bool hasAlpha = inputPixels.HasAlpha;
            ImageInputParam ii = new ImageInputParam(width, height, resolution, colorSpaceType, hasAlpha, lossless, palette, inputPixels.Flip ? inputPixels.FlippedBuffer : inputPixels.Buffer, inputPixels.Stride);
            bitmap = WindowsMediaProxyFactory.NewBitmapSource(in ii);

            // For stencils the image's luminosity becomes alpha, so the result is RGB with alpha
            // and can act as an opacity mask.
            if (prescale)
            {
                System.Windows.Media.PixelFormat pixelFormat;
                int stride;
                byte[] s = XpsTransparency.CreateLuminosityToAlphaBitmapData(bitmap, out pixelFormat, out stride);
                bitmap = BitmapSource.Create(width, height, resolution, resolution, pixelFormat, null, s, stride);
                colorSpaceType = ColorSpaceType.DeviceRGB;
                hasAlpha = true;
            }
            BitmapEncoder be = PreTransform(mask, bitmap.Palette, quality, colorSpaceType, hasAlpha, out imageType);
            be.Frames.Add(BitmapFrame.Create(bitmap));
            return be;
        }

        /// <summary>
        /// Builds a rectangle path from 0,0 to the image size, with rotationDeg added to the corner
        /// coordinates and twice to the viewport size. Callers pass 1 for images and 0 for shades.
        /// </summary>
        private Path PreTransform(XTransform transform, double x, double y, string name, double resolution, string profile, bool forceScale, double rotationDeg)
        {
            double imgWidth = x;
            double imgHeight = y;
            Path pout = new Path();
            Markup.Matrix m = ToItemMatrix(transform);

            Point p00 = new Point(0, 0);
            Point p10 = new Point(imgWidth + rotationDeg, 0);
            Point p01 = new Point(0, imgHeight + rotationDeg);
            Point p11 = new Point(imgWidth + rotationDeg, imgHeight + rotationDeg);

            // Under forceScale the corners are mapped into page space and the unshared brush
            // carries the matrix; otherwise one brush per name is shared on the page and the path
            // carries the render transform.
            if (forceScale && m != null)
            {
                p00 = PreTransform(p00.X, p00.Y, m);
                p10 = PreTransform(p10.X, p10.Y, m);
                p01 = PreTransform(p01.X, p01.Y, m);
                p11 = PreTransform(p11.X, p11.Y, m);
            }

            pout.AbbreviatedData = am.bkj(1512667245) + StringHelper.MakeString(p00) +
                                 am.bkj(1512667208) + StringHelper.MakeString(p10) +
                                 am.bkj(1512667208) + StringHelper.MakeString(p11) +
                                 am.bkj(1512667208) + StringHelper.MakeString(p01) +
                                 am.bkj(1512667258);

            Element pcrop;

            if (forceScale || !_pageDictionary.TryGetValue(name, out pcrop))
            {
                Rect idim1 = new Rect(0, 0, imgWidth, imgHeight);
                Rect idim2 = new Rect(0, 0, imgWidth + rotationDeg + rotationDeg, imgHeight + rotationDeg + rotationDeg);
                ImageBrush brush = new ImageBrush(name, idim1, idim2);
                if (profile.Length > 0) brush.ColorProfile = profile;
                if (!forceScale)
                {
                    brush.Key = name;
                    _pageDictionary.Add(_resources, brush);
                }
                pcrop = brush;
            }
            pout.Fill = pcrop as Brush;

            if (!forceScale) pout.RenderTransform = m;
            else if (!(pout.Fill is SolidColorBrush)) pout.Fill.Transform = m;
            return pout;
        }

        /// <summary>
        /// Picks an encoder: masks use PNG, paletted images TIFF, and RGB or gray images use JPEG
        /// without alpha below 100, else PNG unless the JPEG-as-PNG flag is set. All else uses WDP,
        /// lossless at 100.
        /// </summary>
        private BitmapEncoder PreTransform(bool isMask, BitmapPalette p, int saveQuality, ColorSpaceType cs, bool alpha, out XpsImageType imageType)
        {
            if (isMask)
            {
                imageType = XpsImageType.PngImageType;
                return new PngBitmapEncoder();
            }

            if (p != null)
            {
                imageType = XpsImageType.TiffImageType;
                return new TiffBitmapEncoder();
            }

            if (cs == ColorSpaceType.DeviceRGB || cs == ColorSpaceType.DeviceGray)
            {
                if (!alpha && saveQuality < 100)
                {
                    JpegBitmapEncoder be = new JpegBitmapEncoder();
                    be.QualityLevel = saveQuality;
                    imageType = XpsImageType.JpegImageType;
                    return be;
                }
                if (saveQuality >= 100)
                {
                    imageType = XpsImageType.PngImageType;
                    return new PngBitmapEncoder();
                }
                if (!_saveJpegAsPng)
                {
                    imageType = XpsImageType.PngImageType;
                    return new PngBitmapEncoder();
                }
            }
            WmpBitmapEncoder wbe = new WmpBitmapEncoder();
            // E.g. quality 75 gives (19050+49)/100 = 190, so QualityLevel is 65; quality 99 gives
            // 4, and quality 0 gives 255.
            if (saveQuality >= 100) wbe.Lossless = true; else wbe.QualityLevel = (byte)(255 - ((saveQuality * 254 + 49) / 100));
            imageType = XpsImageType.WdpImageType;
            return wbe;
        }

        /// <summary>
        /// Converts an exporter colour to markup. CMYK and ICC colours carry a profile and get a
        /// key, which SetCurrentColor uses to share brushes; RGB and gray become 0..255 values with
        /// alpha first.
        /// </summary>
        private Markup.Color PreTransform(WebAlvetor.ABCpdf14.Exporters.Color bc)
        {

            Markup.Color c;
            // Separation is dropped from the allowed set so spot colours are always converted to
            // another family.
            BitmapProxy.ConvertResult cvRet = BitmapProxy.ConvertIfNeeded(_colorSpaces & ~ColorSpaces.Separation, bc.ColorSpace, null);
            switch (cvRet.ColorSpace)
            {
                case ColorSpaceType.DeviceCMYK:
                    c = PreTransform(bc, Markup.Color.TColorType.CMYK);
                    c.Key       = c.GenerateKey();
                    break;
                case ColorSpaceType.DeviceRGB:
                    double[] rgb = bc.Components;
                    double[] rgbS = new double[rgb.Length + 1];
                    int i = 0;
                    rgbS[i++] = bc.Transparency.Alpha * 255;
                    foreach (double d in rgb) rgbS[i++] = d * 255;
                    c = Markup.Color.New(rgbS);
                    break;
                case ColorSpaceType.DeviceGray:
                    double[] g = bc.Components;
                    // Gray is copied into all three RGB channels.
                    double[] gS = new double[] { bc.Transparency.Alpha * 255, g[0] * 255, g[0] * 255, g[0] * 255 };
                    c = Markup.Color.New(gS);
                    break;
                case ColorSpaceType.ICCBased:
                    c = PreTransform(bc, Markup.Color.TColorType.NChannel);
                    c.Key       = c.GenerateKey();
                    break;
                default:
                    throw new InvalidOperationException(am.bkj(1512676234) + cvRet.ColorSpace.ToString());
            }

            return c;
        }

        /// <summary>
        /// Builds a profile-tagged colour with alpha first, in 0..1, then at least three channels
        /// padded with zeros; e.g. a single 0.4 gives [alpha, 0.4, 0, 0]. A missing ICC profile
        /// throws.
        /// </summary>
        private Markup.Color PreTransform(WebAlvetor.ABCpdf14.Exporters.Color c, Markup.Color.TColorType type)
        {

            string colorProfile;
            using (IccProfile iccColor = c.ColorSpace.GetIccProfile())
            {
                if (iccColor == null)
                    throw new InvalidOperationException(am.bkj(1512676218) + c.ColorSpace.ColorSpaceType.ToString());
                // The profile is registered as a colour context before its name is stored in the
                // colour.
                _resources.AddColorContext(_pageWriter, iccColor.Name, iccColor.Stream);
                colorProfile = iccColor.Name;
            }

            double[] org    = c.Components;
            int channels    = org.Length > 3 ? org.Length : 3;
            double[] c4     = new double[channels + 1];
            c4[0] = c.Transparency.Alpha;
            for (int n1 = 1; n1 <= channels; n1++) c4[n1] = (n1 - 1 < org.Length) ? org[n1 - 1] : 0;
            return Markup.Color.New(c4, colorProfile, type);
        }

        /// <summary>
        /// Replaces the page's indirect object with a default value before disposing the page.
        /// </summary>
        private static void DisposePage(Page p)
        {
            if (p != null)
            {
                p.mIndirectObject = new NIndirectObject();
                p.Dispose();
            }
        }

        /// <summary>
        /// Returns the cached pipe, or builds one from the current page with default device CMYK
        /// and RGB settings. If the map cannot be created, a default pipe is returned and nothing
        /// is cached.
        /// </summary>
        private NColorPipe Pipe()
        {
            if (!_colorPipe.IsNull) return _colorPipe;
            if (_colorPipeMap.IsNull && _page != null)
            {
                _colorPipeMap = NColorPipeMap.New();
                if (_colorPipeMap.IsNull) return new NColorPipe();
                string pipeSettings = RecolorOperation.EncodePipeParameters(null, null, null, null, 1, 0);
                _colorPipe = _page.GetColorPipe(_colorPipeMap, pipeSettings, GraphicsState.DefaultDeviceCmyk, GraphicsState.DefaultDeviceRgb);
            }
            return _colorPipe;
        }

        #endregion

        #region Properties

        public Package ThePackage { get { return _package; } }
        public Uri PackageUri { get { return _packageUri; } }
        public XpsDocument Document { get { return _document; } }
        public XpsDocumentResources Resources { get { return _resources; } }
        public IXpsFixedDocumentSequenceWriter DocumentSequenceWriter { get { return _seqWriter; } }
        public IXpsFixedDocumentWriter FixedDocumentWriter { get { return _docWriter; } }
        public IXpsFixedPageWriter FixedPageWriter { get { return _pageWriter; } }
        /// <summary>
        /// The top transparency group's stack while groups are open, else the page stack; most
        /// drawing and state calls go through this.
        /// </summary>
        public XpsGraphicsStack PageOrGroupGraphicsStack { get { return _tStack.Count > 0 ? _tStack.Peek().GraphicsStack : _graphicsStack; } }
        public XpsGraphicsStack GraphicsStack { get { return _graphicsStack; } }
        public XpsPageResourceDictionary PageDictionary { get { return _pageDictionary; } }
        public bool Landscape { get { return _landscape; } }
        public Rect BleedBox { get { return _rBleedBox; } }
        /// <summary>
        /// Returns _rContentBox, the crop-based rect that sets the FixedPage size.
        /// </summary>
        public Rect PageBox { get { return _rContentBox; } }
        /// <summary>
        /// Returns _rPageBox, the crop, trim and art intersection in XPS units.
        /// </summary>
        public Rect ContentBox { get { return _rPageBox; } }
        public XRect PdfContent { get { return _pdfContent; } }
        #endregion
    }
}
