namespace WebAlvetor.ABCpdf12
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Collections;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf12.Objects;


    /// <summary>
    /// Rendering Class.
    /// </summary>
    [Description("XRendering Class."), Category("Component")]
    public class XRendering
    {
        #region Fields

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private IList<string> OpsIgnoringOpsToIgnoreType;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const bool IncludeHeader = true;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Doc home;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private XPalette mPalette;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private XColor mBackdrop;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private NRenderOpts mopt;

        #endregion

        #region Constructors

        /// <param name="inDoc">
        /// A <see cref="Doc"/> object to attach to.
        /// </param>
        internal XRendering(Doc inDoc)
        {
            home = inDoc;
            // The options object is captured once here. Every setting below reads and writes this
            // shared instance, so changes made through the Doc's own options are seen here too.
            mopt = home.mDoc.RenderOpts;
            // Starts with a non-null palette. A caller can still set Palette to null later, and
            // ApplyPalette handles that case.
            mPalette = new XPalette();
            // Keeps the owning Doc reachable until its render options have been captured, so it
            // cannot be finalized while the constructor is still using it.
            GC.KeepAlive(home);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The output resolution in dots per inch.
        /// </summary>
        [Description("The output resolution in dots per inch."), Category("Settings")]
        public virtual double DotsPerInch
        {
            // Each accessor calls GC.KeepAlive(home) after touching mopt. This keeps the Doc
            // reachable until the call ends, so it is not collected while its options are in use.
            // Keep the call after the access in every accessor below.
            get { double r = mopt.DotsPerInch; GC.KeepAlive(home); return r; }
            set { mopt.DotsPerInch = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The horizontal output resolution in dots per inch.
        /// </summary>
        [Description("The horizontal output resolution in dots per inch."), Category("Settings")]
        public virtual double DotsPerInchX
        {
            get { double r = mopt.DotsPerInchX; GC.KeepAlive(home); return r; }
            set { mopt.DotsPerInchX = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The vertical output resolution in dots per inch.
        /// </summary>
        [Description("The vertical output resolution in dots per inch."), Category("Settings")]
        public virtual double DotsPerInchY
        {
            get { double r = mopt.DotsPerInchY; GC.KeepAlive(home); return r; }
            set { mopt.DotsPerInchY = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The output colorspace.
        /// </summary>
        public enum ColorSpaceType
        {
            Rgb = 0,
            Gray = 1,
            Cmyk = 2,
            Lab = 3,
            Indexed = 4
        }

        /// <summary>
        /// The output colorspace.
        /// </summary>
        [Description("The output colorspace."), Category("Settings")]
        public virtual ColorSpaceType ColorSpace
        {
            // Parses the stored string case-insensitively, so "rgb" and "Rgb" both map to Rgb. A
            // stored name that matches no member makes Enum.Parse throw instead of returning a
            // default.
            get { return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), ColorSpaceString, true); }
            // Stores the member name, such as "Cmyk", rather than the numeric value, so the
            // getter's parse must see the same names.
            set { ColorSpaceString = value.ToString(); }
        }

        /// <summary>
        /// The string form is what the options object holds. ColorSpace is only a typed view over
        /// it.
        /// </summary>
        private string ColorSpaceString
        {
            get { string r = mopt.ColorSpaceString; GC.KeepAlive(home); return r; }
            set { mopt.ColorSpaceString = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The output bits per color channel.
        /// </summary>
        [Description("The output bits per color channel."), Category("Settings")]
        public virtual int BitsPerChannel
        {
            get { int r = mopt.BitsPerChannel; GC.KeepAlive(home); return r; }
            set { mopt.BitsPerChannel = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The number of colors in the palette for indexed color output.
        /// </summary>
        [Description("The number of colors in the palette for indexed color output."), Category("Settings")]
        [Obsolete("Use \"doc.Palette = new XPalette(value);\" in preference to this property.")]
        public virtual int PaletteSize
        {
            get { int r = mopt.PaletteSize; GC.KeepAlive(home); return r; }
            set { mopt.PaletteSize = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The number of extra threads (outside the parent thread) the Renderer is allowed to create.
        /// </summary>
        [Description("The number of extra threads (outside the parent thread) the Renderer is allowed to create."), Category("Settings")]
        public virtual int ExtraThreads
        {
            get { int r = mopt.ExtraThreads; GC.KeepAlive(home); return r; }
            set { mopt.ExtraThreads = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to anti-alias text.
        /// </summary>
        [Description("Whether to anti-alias text."), Category("Settings")]
        public virtual bool AntiAliasText
        {
            get { bool r = mopt.AntiAliasText; GC.KeepAlive(home); return r; }
            set { mopt.AntiAliasText = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to anti-alias polygons.
        /// </summary>
        [Description("Whether to anti-alias polygons."), Category("Settings")]
        public virtual bool AntiAliasPolygons
        {
            get { bool r = mopt.AntiAliasPolygons; GC.KeepAlive(home); return r; }
            set { mopt.AntiAliasPolygons = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to anti-alias images.
        /// </summary>
        [Description("Whether to anti-alias images."), Category("Settings")]
        public virtual bool AntiAliasImages
        {
            get { bool r = mopt.AntiAliasImages; GC.KeepAlive(home); return r; }
            set { mopt.AntiAliasImages = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to apply entire scene anti-aliasing.
        /// </summary>
        [Description("Whether to apply entire scene anti-aliasing."), Category("Settings")]
        public virtual bool AntiAliasScene
        {
            get { bool r = mopt.AntiAliasScene; GC.KeepAlive(home); return r; }
            set { mopt.AntiAliasScene = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Method of preserving black in color transformations.
        /// </summary>
        public enum BlackPreservation
        {
            Off = 0,
            Intent = 1,
            Plane = 2
        }

        /// <summary>
        /// Method of preserving black in color transformations.
        /// </summary>
        [Description("Method of preserving black in color transformations."), Category("Settings")]
        public virtual BlackPreservation PreserveKOptions
        {
            // The stored integer is cast without checking, so a value outside 0 to 2 comes back as
            // an unnamed BlackPreservation value.
            get { int r = mopt.PreserveKOpt; GC.KeepAlive(home); return (BlackPreservation)r; }
            set { mopt.PreserveKOpt = (int)value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Preserve Black in color transformations (see PreserveKOptions).
        /// </summary>
        [Description("Preserve Black in color transformations (see PreserveKOptions)."), Category("Settings")]
        public virtual bool PreserveK
        {
            get { bool r = mopt.PreserveK; GC.KeepAlive(home); return r; }
            set { mopt.PreserveK = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to save the alpha channel.
        /// </summary>
        [Description("Whether to save the alpha channel."), Category("Settings")]
        public virtual bool SaveAlpha
        {
            get { bool r = mopt.SaveAlpha; GC.KeepAlive(home); return r; }
            set { mopt.SaveAlpha = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to resize images for vector (emf, ps, etc.) output.
        /// </summary>
        [Description("Whether to resize images for vector (emf, ps, etc.) output."), Category("Settings")]
        public virtual bool ResizeImages
        {
            get { bool r = mopt.ResizeImages; GC.KeepAlive(home); return r; }
            set { mopt.ResizeImages = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The output file quality factor for lossy compression (0 to 100).
        /// </summary>
        [Description("The output file quality factor for lossy compression (0 to 100)."), Category("Settings")]
        public virtual int SaveQuality
        {
            get { int r = mopt.SaveQuality; GC.KeepAlive(home); return r; }
            set { mopt.SaveQuality = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The type of compression to prefer when saving.
        /// </summary>
        public enum Compression
        {
            None = 0,
            G3 = 3,
            G4 = 4,
            LZW = 5,
            Jpeg = 7,
            AdobeFlate = 8,
            Flate = 32946,
            PackBits = 32773
        }

        /// <summary>
        /// The type of compression to prefer when saving.
        /// </summary>
        [Description("The type of compression to prefer when saving."), Category("Settings")]
        public virtual Compression SaveCompression
        {
            // Unlike most settings, compression lives on the document itself rather than on the
            // render options. The enum value is passed through as its number, for example Flate
            // becomes 32946.
            get { int r = home.mDoc.SaveCompression; GC.KeepAlive(home); return (Compression)r; }
            set { home.mDoc.SaveCompression = (int)value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The minimum stroked line width for output.
        /// </summary>
        [Description("The minimum stroked line width for output."), Category("Settings")]
        public virtual double MinimumLineWidth
        {
            get { double r = mopt.MinStrokedLineWidth; GC.KeepAlive(home); return r; }
            set { mopt.MinStrokedLineWidth = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The minimum stroked line width for output.
        /// </summary>
        [Description("The minimum stroked line width for output."), Category("Settings")]
        [Obsolete("use MinimumLineWidth")]
        public virtual double MinStrokedLineWidth
        {
            // Shares storage with MinimumLineWidth, so setting either one changes both.
            get { double r = mopt.MinStrokedLineWidth; GC.KeepAlive(home); return r; }
            set { mopt.MinStrokedLineWidth = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to append to (rather than overwrite) existing image files.
        /// </summary>
        [Description("Whether to append to (rather than overwrite) existing image files."), Category("Settings")]
        public virtual bool SaveAppend
        {
            // Also stored on the document rather than on the render options.
            get { bool r = home.mDoc.SaveAppend; GC.KeepAlive(home); return r; }
            set { home.mDoc.SaveAppend = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The path to the default Gray ICC color profile.
        /// </summary>
        [Description("The path to the default Gray ICC color profile."), Category("Settings")]
        public virtual string IccGray
        {
            get { string r = mopt.IccGray; GC.KeepAlive(home); return r; }
            set { mopt.IccGray = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The path to the default RGB ICC color profile.
        /// </summary>
        [Description("The path to the default RGB ICC color profile."), Category("Settings")]
        public virtual string IccRgb
        {
            get { string r = mopt.IccRgb; GC.KeepAlive(home); return r; }
            set { mopt.IccRgb = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The path to the default CMYK ICC color profile.
        /// </summary>
        [Description("The path to the default CMYK ICC color profile."), Category("Settings")]
        public virtual string IccCmyk
        {
            get { string r = mopt.IccCmyk; GC.KeepAlive(home); return r; }
            set { mopt.IccCmyk = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The path to the Output ICC color profile.
        /// </summary>
        [Description("The path to the Output ICC color profile."), Category("Settings")]
        public virtual string IccOutput
        {
            get { string r = mopt.IccOutput; GC.KeepAlive(home); return r; }
            set { mopt.IccOutput = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to apply overprint.
        /// </summary>
        [Description("Whether to apply overprint."), Category("Settings")]
        public virtual bool Overprint
        {
            get { bool r = mopt.Overprint; GC.KeepAlive(home); return r; }
            set { mopt.Overprint = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to render fields and annotations.
        /// </summary>
        [Description("Whether to render fields and annotations."), Category("Settings")]
        public virtual bool DrawAnnotations
        {
            get { bool r = mopt.DrawAnnotations; GC.KeepAlive(home); return r; }
            set { mopt.DrawAnnotations = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The named separation.
        /// </summary>
        [Description("The named separation."), Category("Settings")]
        public virtual string NamedSeparation
        {
            get { string r = mopt.NamedSeparation; GC.KeepAlive(home); return r; }
            set { mopt.NamedSeparation = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Halftone type and options.
        /// </summary>
        [Description("Halftone type and options."), Category("Settings")]
        public virtual string DefaultHalftone
        {
            get { string r = mopt.DefaultHalftone; GC.KeepAlive(home); return r; }
            set { mopt.DefaultHalftone = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to use embedded halftones.
        /// </summary>
        [Description("Whether to use embedded halftones."), Category("Settings")]
        public virtual bool UseEmbeddedHalftone
        {
            get { bool r = mopt.UseEmbeddedHalftone; GC.KeepAlive(home); return r; }
            set { mopt.UseEmbeddedHalftone = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether pages should be automatically rotated.
        /// </summary>
        [Description("Whether pages should be automatically rotated."), Category("Settings")]
        public virtual bool AutoRotate
        {
            get { bool r = mopt.AutoRotate; GC.KeepAlive(home); return r; }
            set { mopt.AutoRotate = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Number of strips to generate when writing a tiff file.
        /// </summary>
        [Description("Number of strips to generate when writing a tiff file."), Category("Settings")]
        public virtual int NumTiffStrips
        {
            get { int r = mopt.NumTiffStrips; GC.KeepAlive(home); return r; }
            set { mopt.NumTiffStrips = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The log for the last render.
        /// </summary>
        [Description("The log for the last render."), Category("Settings")]
        public virtual string Log
        {
            // Read-only. It reflects whatever the most recent render wrote.
            get { string r = mopt.Log; GC.KeepAlive(home); return r; }
        }

        /// <summary>
        /// A collection of TIFF tags that should be written to the output file
        /// </summary>
        [Description("A collection of TIFF tags that should be written to the output file"), Category("Settings")]
        public virtual System.Collections.Generic.IDictionary<string, string> Metadata
        {
            get { System.Collections.Generic.IDictionary<string, string> r = mopt.Metadata; GC.KeepAlive(home); return r; }
            set { mopt.Metadata = value; GC.KeepAlive(home); }
        }

        #endregion

        #region Properties Hidden From Scripting Layers

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal IList<string> OpsToIgnore
        {
            // Only stored here. It reaches the renderer when a GetData, GetBitmap or Save call
            // copies it into mopt.
            get { return OpsIgnoringOpsToIgnoreType; }
            set { OpsIgnoringOpsToIgnoreType = value; }
        }

        /// <summary>
        /// The palette used for reducing colors.
        /// </summary>
        [Description("The palette used for reducing colors."), Category("Settings")]
        public XPalette Palette
        {
            get { return mPalette; }
            // Null is accepted. ApplyPalette then falls back to a black-and-white palette.
            set { mPalette = value; }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal int Depth
        {
            get { int r = mopt.Depth; GC.KeepAlive(home); return r; }
            set { mopt.Depth = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal string Author
        {
            get { string r = mopt.Author; GC.KeepAlive(home); return r; }
            set { mopt.Author = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal string Title
        {
            get { string r = mopt.Title; GC.KeepAlive(home); return r; }
            set { mopt.Title = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal string Comment
        {
            get { string r = mopt.Comment; GC.KeepAlive(home); return r; }
            set { mopt.Comment = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal bool Interlace
        {
            get { bool r = mopt.Interlace; GC.KeepAlive(home); return r; }
            set { mopt.Interlace = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal string TransparentColor
        {
            get { string r = mopt.TransparentColor; GC.KeepAlive(home); return r; }
            set { mopt.TransparentColor = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Private.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal string TiffCompression
        {
            get { string r = mopt.TiffCompression; GC.KeepAlive(home); return r; }
            set { mopt.TiffCompression = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether JPEG output should use progressive compression.
        /// </summary>
        [Description("Whether JPEG output should use progressive compression."), Category("Settings")]
        public bool Progressive
        {
            get { bool r = mopt.Progressive; GC.KeepAlive(home); return r; }
            set { mopt.Progressive = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The x-axis resolution that embedded images are rendered at.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal double EmbedDotsPerInchX
        {
            get { double r = mopt.EmbedDotsPerInchX; GC.KeepAlive(home); return r; }
            set { mopt.EmbedDotsPerInchX = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The y-axis resolution that embedded images are rendered at.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal double EmbedDotsPerInchY
        {
            get { double r = mopt.EmbedDotsPerInchY; GC.KeepAlive(home); return r; }
            set { mopt.EmbedDotsPerInchY = value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// The default rendering intent.
        /// </summary>
        [Description("The default rendering intent."), Category("Settings")]
        public RenderingIntent RenderingIntent
        {
            get { int r = mopt.RenderingIntent; GC.KeepAlive(home); return (RenderingIntent)r; }
            set { mopt.RenderingIntent = (int)value; GC.KeepAlive(home); }
        }

        /// <summary>
        /// Whether to allow the PDF to make changes to the rendering intent.
        /// </summary>
        [Description("Whether to allow the PDF to make changes to the rendering intent."), Category("Settings")]
        public bool AllowIntentChanges
        {
            get { bool r = mopt.AllowIntentChanges; GC.KeepAlive(home); return r; }
            set { mopt.AllowIntentChanges = value; GC.KeepAlive(home); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Pushes the Metadata dictionary into the options. The data and save paths call it before
        /// rendering, but GetBitmap does not.
        /// </summary>
        internal void ApplyMetadata()
        {
            mopt.ApplyMetadata();
            GC.KeepAlive(home);
        }

        /// <summary>
        /// Copies the palette into the render options in the encoded form the renderer reads. It
        /// must run before every raster render.
        /// </summary>
        internal void ApplyPalette()
        {
            XPalette p = Palette;
            if (p != null)
            {
                // Dither and size are copied only from a caller-supplied palette. When the palette
                // is null, they keep their previous values.
                mopt.Dither = p.Dither;
                mopt.PaletteSize = p.Size;
            }
            // With no palette set, a two-color palette of black (0,0,0) and white (255,255,255) is
            // encoded instead. This means an encoded palette is always written.
            if (Palette == null)
            {
                p = new XPalette();
                p.FixedColors.Add(XColor.FromRgb(0, 0, 0));
                p.FixedColors.Add(XColor.FromRgb(255, 255, 255));
            }
            mopt.Palette = p.Encode();
            GC.KeepAlive(home);
        }

        internal void ApplyBackdrop()
        {
            // A null backdrop is sent as an empty string, so a backdrop left over from an earlier
            // render is cleared.
            if (mBackdrop != null)
                mopt.Backdrop = mBackdrop.String;
            else
                mopt.Backdrop = "";
            GC.KeepAlive(home);
        }

        /// <summary>
        /// Decides from the file extension whether the output is text, which is produced here
        /// instead of by the renderer. It returns false with outText set to null for any extension
        /// that is not a text type.
        /// </summary>
        internal bool GetManaged(string name, out string outText)
        {
            string ext;
            ext = Utilities.FindFileExtension(name);
            // ".pcl5" is treated as ".pcl" before the lookup, so both spellings select the same
            // text type. The comparison ignores case.
            if (string.Compare(ext, ".pcl5", StringComparison.OrdinalIgnoreCase) == 0) ext = ".pcl";
            Page.TextType tt = Page.TextType.Text;
            if (!Page.GetTextType(ext, ref tt))
            {
                outText = null;
                return false;
            }
            // Text export follows the DrawAnnotations setting, just as rendering does.
            outText = home.GetText(tt, DrawAnnotations);
            return true;
        }

        /// <summary>
        /// Renders and saves the current area of the current page as data.
        /// </summary>
        /// <param name="name">
        /// Additional information about the requested data type e.g. ".png".
        /// </param>
        /// <returns>
        /// Returns a <see cref="byte"/>[] object.
        /// </returns>
        [Description("Renders and saves the current area of the current page as data."), Category("Operation")]
        public virtual byte[] GetData(string name)
        {
            // OpsToIgnore is copied before the text check, so it is set on the options even when
            // no render happens.
            mopt.OpsToIgnore = OpsToIgnore;
            string txt;
            if (GetManaged(name, out txt))
            {
                // Text output skips palette, metadata and backdrop, because none of them affect
                // text.
                return Utilities.StringToData(txt, true);
            }
            // Palette, metadata and backdrop are all applied before RenderGetData, because the
            // renderer reads them from mopt at render time.
            ApplyPalette();
            ApplyMetadata();
            ApplyBackdrop();
            var r = XUtils.RenderGetData(home.mDoc, name);
            GC.KeepAlive(home);
            return r;
        }

        /// <summary>
        /// Renders and saves the current area of the current page to a Bitmap.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="System.Drawing.Bitmap"/> object.
        /// </returns>
        [Description("Renders and saves the current area of the current page to a Bitmap."), Category("Operation")]
        public virtual System.Drawing.Bitmap GetBitmap()
        {
            // Unlike GetData and Save, this applies no metadata and never takes the text path. The
            // result is always a rendered bitmap.
            mopt.OpsToIgnore = OpsToIgnore;
            ApplyPalette();
            ApplyBackdrop();
            var r = XUtils.RenderGetBitmap(home.mDoc);
            GC.KeepAlive(home);
            return r;
        }

        /// <summary>
        /// Renders and saves the current area of the current page as a file.
        /// </summary>
        /// <param name="path">
        /// The file path for the rendered page.
        /// </param>
        [Description("Renders and saves the current area of the current page as a file."), Category("Operation")]
        public virtual void Save(string path)
        {
            // With no stream, the path is both the output file and the source of the format
            // extension.
            SaveInternal(path, false, null, false);
        }

        /// <summary>
        /// Renders and saves the current area of the current page to a stream.
        /// </summary>
        /// <param name="name">
        /// Additional information about the requested data type e.g. ".png".
        /// </param>
        ///<param name="stream">
        ///The output stream to save to.
        ///</param>
        [Description("Renders and saves the current area of the current page to a stream."), Category("Operation")]
        public virtual void Save(string name, System.IO.Stream stream)
        {
            // Here name only selects the format by extension. Nothing is written to a file at that
            // path.
            SaveInternal(name, true, stream, false);
        }

        /// <summary>
        /// hasStream chooses between writing to the given stream and creating the file at path.
        /// adjustOpts is passed to the renderer unchanged.
        /// </summary>
        internal void SaveInternal(string path, bool hasStream, System.IO.Stream stream, bool adjustOpts)
        {
            mopt.OpsToIgnore = OpsToIgnore;
            string txt;
            if (GetManaged(path, out txt))
            {
                // A caller's stream is written but not disposed. In the file branch, File.Create
                // overwrites any existing file, and the using block closes it.
                if (hasStream) Utilities.StringToStream(txt, true, stream);
                else using (stream = System.IO.File.Create(path)) Utilities.StringToStream(txt, true, stream);
            }
            else
            {
                // Same order as GetData: palette, metadata and backdrop are all applied to mopt
                // before RenderSave reads them.
                ApplyPalette();
                ApplyMetadata();
                ApplyBackdrop();
                if (hasStream) XUtils.RenderSave(home.mDoc, path, stream, adjustOpts);
                else XUtils.RenderSave(home.mDoc, path, adjustOpts);
                GC.KeepAlive(home);
            }
        }
        #endregion

        #region Backdrop

        /// <summary>
        /// The background color against which content is rendered.
        /// </summary>
        [Description("The background color against which content is rendered."), Category("Operation")]
        public XColor Backdrop
        {
            // May be null. ApplyBackdrop turns null into an empty backdrop string.
            get { return mBackdrop; }
            set { mBackdrop = value; }
        }
        #endregion
    }
}
