/*
 * Exposes a document's rendering settings and renders its current page area to bytes, a Bitmap, a
 * file or a stream. Most properties read and write the options value held in m_options, which the
 * constructor takes from the document's inner mDoc.RenderOpts, while SaveCompression, SaveAppend
 * and UseFontHints go to the document itself. Palette, Backdrop and OpsToIgnore live only in this
 * class and are copied into the options by the render entry points and the Apply methods they call
 * just before each render. Output names whose extension maps to a page text type are answered from
 * the document's own text without calling the renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13
{
    /// <summary>
    /// XRendering Class.
    /// </summary>
    [Category("Component"), Description("XRendering Class.")]
    public class XRendering
    {
        /// <summary>
        /// The owning document. Every accessor passes it to GC.KeepAlive or XUtils.KeepAlive after
        /// touching the options, so the document stays reachable until that access has finished. It
        /// is null after Clear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Doc m_doc;
        /// <summary>
        /// Starts as an empty XPalette, so the black-and-white default in ApplyPalette is used only
        /// when a caller sets Palette to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XPalette m_palette;
        /// <summary>
        /// Rendering options taken from the document's inner object. Most public and internal
        /// properties below are thin wrappers over its members.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private NRenderOpts m_options;

        /// <summary>
        /// Ties this instance to inDoc and reads its render options once here. The options value is
        /// not refreshed later, so every property works on what was taken at construction.
        /// </summary>
        internal XRendering(Doc inDoc)
        {
            m_doc = inDoc;
            m_options = m_doc.mDoc.RenderOpts;
            m_palette = new XPalette();
            GC.KeepAlive(m_doc);
        }
        /// <summary>
        /// Drops the document, the options and the palette. The getters of SaveCompression and
        /// SaveAppend test m_doc for null and return None and false once this has run.
        /// </summary>
        internal void Clear()
        {
            m_doc = null;
            m_options = default(NRenderOpts);
            m_palette = null;
        }

        [Category("Settings"), Description("The output resolution in dots per inch.")]
        public virtual double DotsPerInch
        {
            // Getters in this class pass the option value through XUtils.KeepAlive together with
            // m_doc, and setters write the option first and call GC.KeepAlive afterwards. This
            // keeps the document reachable for the whole access.
            get { return XUtils.KeepAlive(m_doc, m_options.DotsPerInch); }
            set { m_options.DotsPerInch = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("The horizontal output resolution in dots per inch.")]
        public virtual double DotsPerInchX
        {
            get { return XUtils.KeepAlive(m_doc, m_options.DotsPerInchX); }
            set { m_options.DotsPerInchX = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The vertical output resolution in dots per inch.")]
        public virtual double DotsPerInchY
        {
            get { return XUtils.KeepAlive(m_doc, m_options.DotsPerInchY); }
            set { m_options.DotsPerInchY = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The output colorspace.")]
        public virtual ColorSpaceType ColorSpace
        {
            // Reads the stored name and parses it case-insensitively, so "cmyk" and "Cmyk" both
            // give Cmyk. A null name reads as Rgb. A name that is not a member of ColorSpaceType
            // makes Enum.Parse throw.
            get
            {
                string colorSpaceString = ColorSpaceString;
                if (colorSpaceString == null) return ColorSpaceType.Rgb;
                return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), colorSpaceString, true);
            }
            // Stores the enum member's name, for example Indexed becomes "Indexed", which the
            // getter parses back.
            set { ColorSpaceString = value.ToString(); }
        }

        private string ColorSpaceString
        {
            get { return XUtils.KeepAlive(m_doc, m_options.ColorSpaceString); }
            set { m_options.ColorSpaceString = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The output bits per color channel.")]
        public virtual int BitsPerChannel
        {
            get { return XUtils.KeepAlive(m_doc, m_options.BitsPerChannel); }
            set { m_options.BitsPerChannel = value; GC.KeepAlive(m_doc); }
        }

        /// <summary>
        /// Writes straight to the options. ApplyPalette overwrites the same option with
        /// Palette.Size whenever Palette is not null, which is the default state, so a value set
        /// here survives a render only when Palette is null.
        /// </summary>
        [Category("Settings"), Description("The number of colors in the palette for indexed color output."), Obsolete("Use \"doc.Palette = new XPalette(value);\" in preference to this property.")]
        public virtual int PaletteSize
        {
            get { return XUtils.KeepAlive(m_doc, m_options.PaletteSize); }
            set { m_options.PaletteSize = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The number of extra threads (outside the parent thread) the Renderer is allowed to create.")]
        public virtual int ExtraThreads
        {
            get { return XUtils.KeepAlive(m_doc, m_options.ExtraThreads); }
            set { m_options.ExtraThreads = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("Whether to anti-alias text.")]
        public virtual bool AntiAliasText
        {
            get { return XUtils.KeepAlive(m_doc, m_options.AntiAliasText); }
            set { m_options.AntiAliasText = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to anti-alias polygons.")]
        public virtual bool AntiAliasPolygons
        {
            get { return XUtils.KeepAlive(m_doc, m_options.AntiAliasPolygons); }
            set { m_options.AntiAliasPolygons = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("Whether to anti-alias images.")]
        public virtual bool AntiAliasImages
        {
            get { return XUtils.KeepAlive(m_doc, m_options.AntiAliasImages); }
            set { m_options.AntiAliasImages = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to apply entire scene anti-aliasing.")]
        public virtual bool AntiAliasScene
        {
            get { return XUtils.KeepAlive(m_doc, m_options.AntiAliasScene); }
            set { m_options.AntiAliasScene = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("Method of preserving black in color transformations.")]
        public virtual BlackPreservation PreserveKOptions
        {
            // The option is stored as an int and cast to and from BlackPreservation, so Plane
            // round-trips as 2.
            get { return (BlackPreservation)XUtils.KeepAlive(m_doc, m_options.PreserveKOpt); }
            set { m_options.PreserveKOpt = (int)value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Preserve Black in color transformations (see PreserveKOptions).")]
        public virtual bool PreserveK
        {
            get { return XUtils.KeepAlive(m_doc, m_options.PreserveK); }
            set { m_options.PreserveK = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to save the alpha channel.")]
        public virtual bool SaveAlpha
        {
            get { return XUtils.KeepAlive(m_doc, m_options.SaveAlpha); }
            set { m_options.SaveAlpha = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to resize images for vector (emf, ps, etc.) output.")]
        public virtual bool ResizeImages
        {
            get { return XUtils.KeepAlive(m_doc, m_options.ResizeImages); }
            set { m_options.ResizeImages = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The output file quality factor for lossy compression (0 to 100).")]
        public virtual int SaveQuality
        {
            get { return XUtils.KeepAlive(m_doc, m_options.SaveQuality); }
            set { m_options.SaveQuality = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The type of compression to prefer when saving.")]
        public virtual Compression SaveCompression
        {
            // Kept on the document rather than in m_options. With no document the getter returns
            // Compression.None.
            get { if (m_doc == null) return Compression.None; return (XRendering.Compression)XUtils.KeepAlive(m_doc, m_doc.mDoc.SaveCompression); }
            set { m_doc.mDoc.SaveCompression = (int)value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("The minimum stroked line width for output.")]
        public virtual double MinimumLineWidth
        {
            get { return XUtils.KeepAlive(m_doc, m_options.MinStrokedLineWidth); }
            set { m_options.MinStrokedLineWidth = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("The minimum stroked line width for output."), Obsolete("use MinimumLineWidth")]
        public virtual double MinStrokedLineWidth
        {
            get { return XUtils.KeepAlive(m_doc, m_options.MinStrokedLineWidth); }
            set { m_options.MinStrokedLineWidth = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to append to (rather than overwrite) existing image files.")]
        public virtual bool SaveAppend
        {
            // Also kept on the document. With no document the getter returns false.
            get { if (m_doc == null) return false; return XUtils.KeepAlive(m_doc, m_doc.mDoc.SaveAppend); }
            set { m_doc.mDoc.SaveAppend = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The path to the default Gray ICC color profile.")]
        public virtual string IccGray
        {
            get { return XUtils.KeepAlive(m_doc, m_options.IccGray); }
            set { m_options.IccGray = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The path to the default RGB ICC color profile.")]
        public virtual string IccRgb
        {
            get { return XUtils.KeepAlive(m_doc, m_options.IccRgb); }
            set { m_options.IccRgb = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
        public virtual string IccCmyk
        {
            get { return XUtils.KeepAlive(m_doc, m_options.IccCmyk); }
            set { m_options.IccCmyk = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("The path to the Output ICC color profile.")]
        public virtual string IccOutput
        {
            get { return XUtils.KeepAlive(m_doc, m_options.IccOutput); }
            set { m_options.IccOutput = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("Whether to apply overprint.")]
        public virtual bool Overprint
        {
            get { return XUtils.KeepAlive(m_doc, m_options.Overprint); }
            set { m_options.Overprint = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to render fields and annotations.")]
        public virtual bool DrawAnnotations
        {
            get { return XUtils.KeepAlive(m_doc, m_options.DrawAnnotations); }
            set { m_options.DrawAnnotations = value; GC.KeepAlive(m_doc); }
        }
        [Category("Settings"), Description("The named separation.")]
        public virtual string NamedSeparation
        {
            get { return XUtils.KeepAlive(m_doc, m_options.NamedSeparation); }
            set { m_options.NamedSeparation = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Halftone type and options.")]
        public virtual string DefaultHalftone
        {
            get { return XUtils.KeepAlive(m_doc, m_options.DefaultHalftone); }
            set { m_options.DefaultHalftone = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether to use embedded halftones.")]
        public virtual bool UseEmbeddedHalftone
        {
            get { return XUtils.KeepAlive(m_doc, m_options.UseEmbeddedHalftone); }
            set { m_options.UseEmbeddedHalftone = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Whether pages should be automatically rotated.")]
        public virtual bool AutoRotate
        {
            get { return XUtils.KeepAlive(m_doc, m_options.AutoRotate); }
            set { m_options.AutoRotate = value; GC.KeepAlive(m_doc); }
        }

        [Category("Settings"), Description("Number of strips to generate when writing a tiff file.")]
        public virtual int NumTiffStrips
        {
            get { return XUtils.KeepAlive(m_doc, m_options.NumTiffStrips); }
            set { m_options.NumTiffStrips = value; GC.KeepAlive(m_doc); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual bool BigImage
        {
            get { return XUtils.KeepAlive(m_doc, m_options.BigImage); }
            set { m_options.BigImage = value; GC.KeepAlive(m_doc); }
        }


        [Category("Settings"), Description("The log for the last render.")]
        public virtual string Log
        {
            get { return XUtils.KeepAlive(m_doc, m_options.Log); }
        }

        [Category("Settings"), Description("A collection of TIFF tags that should be written to the output file")]
        public virtual IDictionary<string, string> Metadata
        {
            // Reads the dictionary into a local first, so GC.KeepAlive can run before the value is
            // returned.
            get { IDictionary<string, string> metadata = m_options.Metadata; GC.KeepAlive(m_doc); return metadata; }
            set { m_options.Metadata = value; GC.KeepAlive(m_doc); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> m_opsToIgnore;
        /// <summary>
        /// Held only here. GetData, GetBitmap and SaveInternal copy it into the options at the
        /// start of each call, so a change takes effect on the next render.
        /// </summary>
        public IList<string> OpsToIgnore { get { return m_opsToIgnore; } set { m_opsToIgnore = value; } }

        /// <summary>
        /// Plain field access. ApplyPalette turns the palette into the options' encoded form at
        /// render time.
        /// </summary>
        [Category("Settings"), Description("The palette used for reducing colors.")]
        public XPalette Palette { get { return m_palette; } set { m_palette = value; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const bool IncludeHeader = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int Depth { get { return XUtils.KeepAlive(m_doc, m_options.Depth); } set { m_options.Depth = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Author { get { return XUtils.KeepAlive(m_doc, m_options.Author); } set { m_options.Author = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Title { get { return XUtils.KeepAlive(m_doc, m_options.Title); } set { m_options.Title = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Comment { get { return XUtils.KeepAlive(m_doc, m_options.Comment); } set { m_options.Comment = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool Interlace { get { return XUtils.KeepAlive(m_doc, m_options.Interlace); } set { m_options.Interlace = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string TransparentColor { get { return XUtils.KeepAlive(m_doc, m_options.TransparentColor); } set { m_options.TransparentColor = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string TiffCompression { get { return XUtils.KeepAlive(m_doc, m_options.TiffCompression); } set { m_options.TiffCompression = value; GC.KeepAlive(m_doc); } }
        [Category("Settings"), Description("Whether JPEG output should use progressive compression.")]
        public bool Progressive { get { return XUtils.KeepAlive(m_doc, m_options.Progressive); } set { m_options.Progressive = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double EmbedDotsPerInchX { get { return XUtils.KeepAlive(m_doc, m_options.EmbedDotsPerInchX); } set { m_options.EmbedDotsPerInchX = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double EmbedDotsPerInchY { get { return XUtils.KeepAlive(m_doc, m_options.EmbedDotsPerInchY); } set { m_options.EmbedDotsPerInchY = value; GC.KeepAlive(m_doc); } }
        [Category("Settings"), Description("The default rendering intent.")]
        public WebAlvetor.ABCpdf13.Objects.RenderingIntent RenderingIntent { get { return (WebAlvetor.ABCpdf13.Objects.RenderingIntent)XUtils.KeepAlive(m_doc, m_options.RenderingIntent); } set { m_options.RenderingIntent = ((int)value); GC.KeepAlive(m_doc); } }
        [Category("Settings"), Description("Whether to allow the PDF to make changes to the rendering intent.")]
        public bool AllowIntentChanges { get { return XUtils.KeepAlive(m_doc, m_options.AllowIntentChanges); } set { m_options.AllowIntentChanges = value; GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual int FlateCompression { get { return XUtils.KeepAlive(m_doc, m_options.FlateCompression); } set { m_options.FlateCompression = value; GC.KeepAlive(m_doc); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual PngFilter PngFilters { get { return (PngFilter)XUtils.KeepAlive(m_doc, m_options.PngFilters); } set { m_options.PngFilters = ((int)value); GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual CompatibilityType Compatibility { get { return (CompatibilityType)XUtils.KeepAlive(m_doc, m_options.Compatibility); } set { m_options.Compatibility = ((int)value); GC.KeepAlive(m_doc); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual int Type4FunctionCacheSize { get { return XUtils.KeepAlive(m_doc, m_options.Type4FunctionCacheSize); } set { m_options.Type4FunctionCacheSize = value; GC.KeepAlive(m_doc); } }

        /// <summary>
        /// Asks the options to apply their Metadata. It is called from GetData and SaveInternal but
        /// not from GetBitmap.
        /// </summary>
        internal void ApplyMetadata()
        {
            m_options.ApplyMetadata();
            GC.KeepAlive(m_doc);
        }
        /// <summary>
        /// Copies the palette's Dither and Size into the options, then stores the encoded palette.
        /// A null Palette leaves Dither and PaletteSize as they were and encodes a two-color
        /// palette instead.
        /// </summary>
        internal void ApplyPalette()
        {
            XPalette palette = Palette;
            if (palette != null)
            {
                m_options.Dither = palette.Dither;
                m_options.PaletteSize = palette.Size;
            }
            // Palette is read again here rather than using the local, which holds the same value
            // at this point.
            if (Palette == null)
            {
                // default palette   
                palette = new XPalette();
                // The fallback palette fixes black (0,0,0) and white (255,255,255) as its colors.
                palette.FixedColors.Add(XColor.FromRgb(0, 0, 0));
                palette.FixedColors.Add(XColor.FromRgb(255, 255, 255));
            }
            // Both branches reach this step, so the options always get an encoded palette before a
            // render.
            m_options.Palette = palette.Encode();
            GC.KeepAlive(m_doc);
        }
        /// <summary>
        /// Stores the backdrop color's string form. With no Backdrop set, the fixed string "FF" is
        /// stored instead.
        /// </summary>
        internal void ApplyBackdrop()
        {
            if (m_backdrop != null)
            {
                m_options.Backdrop = m_backdrop.String;
            }
            else
            {
                m_options.Backdrop = "FF";
            }
            GC.KeepAlive(m_doc);
        }

        /// <summary>
        /// Returns true and the document's text when the output name's extension names a page text
        /// type. Otherwise it returns false with null text, and the caller renders through the
        /// engine.
        /// </summary>
        internal bool GetManaged(string name, out string outText)
        {
            // render unstructured data that is trivial to get without asking the engine 
            string blob = WebAlvetor.ABCpdf14.Internal.Utilities.FindFileExtension(name);
            // Treats an "htm2" extension (in any letter case) as "htm" before looking up the text
            // type.
            if (string.Compare(blob, "htm2", StringComparison.OrdinalIgnoreCase) == 0) blob = "htm";

            WebAlvetor.ABCpdf13.Objects.Page.TextType textType = WebAlvetor.ABCpdf13.Objects.Page.TextType.Text;
            // GetTextType fills textType only when it recognizes the extension. A false result
            // sends the caller down the render path.
            if (WebAlvetor.ABCpdf13.Objects.Page.GetTextType(blob, ref textType) == false)
            {
                outText = null;
                return false;
            }

            // The DrawAnnotations setting also decides whether annotation text is included in the
            // text output.
            outText = m_doc.GetText(textType, DrawAnnotations);
            return true;
        }

        /// <summary>
        /// Renders and saves the current area of the current page as data.
        /// </summary>
        /// <param name="name">A name which indicates the export format.</param>
        /// <returns>The render result.</returns>
        [Category("Operation"), Description("Renders and saves the current area of the current page as data.")]
        public virtual byte[] GetData(string name)
        {
            // Copied before the text shortcut, so the options carry the current ignore list on
            // both paths.
            m_options.OpsToIgnore = OpsToIgnore;

            string text;
            // Text output is turned into bytes here and returned without applying the palette,
            // metadata or backdrop.
            if (GetManaged(name, out text)) return WebAlvetor.ABCpdf14.Internal.Utilities.StringToData(text, true);

            // Palette, metadata and backdrop must all be in the options before RenderGetData reads
            // them. All three are pushed again on every call.
            ApplyPalette();
            ApplyMetadata();
            ApplyBackdrop();
            byte[] data = XUtils.RenderGetData(m_doc.mDoc, name);
            GC.KeepAlive(m_doc);
            return data;
        }

        /// <summary>
        /// Renders and saves the current area of the current page to a Bitmap.
        /// </summary>
        /// <returns>The rendered bitmap.</returns>
        [Category("Operation"), Description("Renders and saves the current area of the current page to a Bitmap.")]
        public virtual Bitmap GetBitmap()
        {
            // Unlike GetData, there is no text shortcut here, so the name-based text path cannot
            // be reached.
            m_options.OpsToIgnore = OpsToIgnore;

            // Only the palette and backdrop are pushed. Metadata is not applied for bitmap output.
            ApplyPalette();
            ApplyBackdrop();
            Bitmap data = XUtils.RenderGetBitmap(m_doc.mDoc);
            GC.KeepAlive(m_doc);
            return data;
        }

        /// <summary>
        /// Renders and saves the current area of the current page as a file.
        /// </summary>
        /// <param name="path">A path to save to. The file extension determines the export format.</param>
        [Category("Operation"), Description("Renders and saves the current area of the current page as a file.")]
        public virtual void Save(string path)
        {
            // Writes to the file system at path and passes false for adjustOpts.
            SaveInternal(path, false, null, false);
        }

        /// <summary>
        /// Renders and saves the current area of the current page to a stream.
        /// </summary>
        /// <param name="name">A name which indicates the export format.</param>
        /// <param name="stream">The stream to write to.</param>
        [Category("Operation"), Description("Renders and saves the current area of the current page to a stream.")]
        public virtual void Save(string name, System.IO.Stream stream)
        {
            // The name only selects the format. Output goes to the caller's stream, which is not
            // closed here.
            SaveInternal(name, true, stream, false);
        }

        /// <summary>
        /// Shared by both Save overloads. hasStream picks the stream or file form, and adjustOpts
        /// is passed unchanged to XUtils.RenderSave.
        /// </summary>
        internal void SaveInternal(string path, bool hasStream, System.IO.Stream stream, bool adjustOpts)
        {
            m_options.OpsToIgnore = OpsToIgnore;

            string text;
            // Text formats are written directly. With no stream, File.Create creates or overwrites
            // the file at path and disposes it afterwards.
            if (GetManaged(path, out text))
            {
                if (hasStream) WebAlvetor.ABCpdf14.Internal.Utilities.StringToStream(text, true, stream);
                else using (System.IO.Stream stm = System.IO.File.Create(path)) WebAlvetor.ABCpdf14.Internal.Utilities.StringToStream(text, true, stm);
                return;
            }

            // Same order as GetData: palette, metadata, then backdrop, before the renderer is
            // called.
            ApplyPalette();
            ApplyMetadata();
            ApplyBackdrop();

            // The stream form still gets path, which here acts as the format name.
            if (hasStream) XUtils.RenderSave(m_doc.mDoc, path, stream, adjustOpts);
            else XUtils.RenderSave(m_doc.mDoc, path, adjustOpts);
            GC.KeepAlive(m_doc);
        }
        /// <summary>
        /// Null means no backdrop was chosen, and ApplyBackdrop then stores its fixed default.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XColor m_backdrop;
        [Category("Operation"), Description("The background color against which content is rendered.")]
        public XColor Backdrop { get { return m_backdrop; } set { m_backdrop = value; } }
        
        public enum ColorSpaceType
        {
            Rgb,
            Gray,
            Cmyk,
            Lab,
            Indexed
        }
        /// <summary>
        /// Values are cast to and from the int stored on the document by SaveCompression, so each
        /// member's number is what gets stored.
        /// </summary>
        public enum Compression
        {
            None = 0,
            G3 = 3,
            G4 = 4,
            LZW = 5,
            Jpeg = 7,
            AdobeFlate = 8,
            PackBits = 32773,
            Flate = 32946
        }
        /// <summary>
        /// Bit flags. NoFilters (0) is distinct from None (8), which is its own flag bit.
        /// </summary>
        internal enum PngFilter
        {
            NoFilters = 0,
            None = 8,
            Sub = 16,
            Up = 32,
            Avg = 64,
            Paeth = 128,
            /// <summary>
            /// Sub, Up and Avg combine to 16 + 32 + 64 = 112.
            /// </summary>
            FastFilters = Sub | Up | Avg,
            /// <summary>
            /// All five flag bits combine to 8 + 16 + 32 + 64 + 128 = 248.
            /// </summary>
            AllFilters = None | Sub | Up | Avg | Paeth
        }
        /// <summary>
        /// Stored as an int in the options through the internal Compatibility property.
        /// </summary>
        internal enum CompatibilityType
        {
            Traditional = 0,
            Chrome141 = 1,
            Acrobat2025 = 2
        }

        /// <summary>
        /// Stored as a document info integer on object 0 under the key "XRendering_UseFontHints",
        /// not in m_options. It has no null guard and no KeepAlive call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool UseFontHints
        {
            // Any non-zero stored value reads as true. The setter writes only 1 or 0.
            get { return m_doc.GetInfoInt(0, "XRendering_UseFontHints") != 0; }
            set { m_doc.SetInfo(0, "XRendering_UseFontHints", value ? 1 : 0); }
        }

        /// <summary>
        /// The method used for preserving black in color transformations.
        /// </summary>
        public enum BlackPreservation
        {
            /// <summary>
            /// Cast to and from the int option PreserveKOpt by PreserveKOptions, so Off, Intent and
            /// Plane are stored as 0, 1 and 2.
            /// </summary>
            Off = 0,
            Intent = 1,
            Plane = 2
        };
    }
}
