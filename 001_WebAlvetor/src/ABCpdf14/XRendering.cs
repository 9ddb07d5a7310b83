using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// XRendering Class.
	/// </summary>
	[ComVisible(true), Guid("DD4338DB-931D-4AD1-90B0-5B87FFB8AEAE")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(Internal.IXRendering))]
	[ProgId("ABCpdf14.XRendering")]
	[Description("XRendering Class.")]
	[Category("Component")]
	public class XRendering : Internal.IXRendering
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal const bool IncludeHeader = true;
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		IList<string> opsToIgnore;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        Dictionary<string, string> fontSubstitutions;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Doc doc;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		XPalette palette;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor backdrop;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Internal.NRenderOpts opts;

		/// <summary>
		/// Caches the document's RenderOpts handle. Every setting below reads and writes through
		/// opts, which is only valid while the document it came from is alive.
		/// </summary>
		internal XRendering(Doc inDoc)
		{
			doc = inDoc;
			opts = doc.mDoc.RenderOpts;
			palette = new();
			// The GC.KeepAlive(doc) calls here and in every accessor below keep the owning Doc
			// reachable until the native opts call has finished. Without them the document could
			// be finalized while its native render options are still in use.
			GC.KeepAlive(doc);
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Internal.IComFactory Internal.IXRendering.ComFactory => ComFactory.Instance;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		string Internal.IXRendering.ColorSpace { get => this.ColorSpaceString; set => this.ColorSpaceString = value; }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		int Internal.IXRendering.SaveCompression { get => (int)SaveCompression; set => SaveCompression = (XRendering.Compression)value; }

		Object Internal.IXRendering.GetData(String path) => GetData(path);

		/// <summary>
		/// Detaches this object from its document. After this call, most accessors dereference a
		/// default opts or a null doc. SaveCompression and SaveAppend are the exceptions: their
		/// getters check for a null doc and return defaults.
		/// </summary>
		internal void Clear()
		{
			doc = null;
			opts = default;
			palette = null;
		}

		/// <summary>
		/// The output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The output resolution in dots per inch.")]
		virtual public double DotsPerInch
		{
			get => XUtils.KeepAlive(doc, opts.DotsPerInch);
			set { opts.DotsPerInch = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The horizontal output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal output resolution in dots per inch.")]
		virtual public double DotsPerInchX
		{
			get => XUtils.KeepAlive(doc, opts.DotsPerInchX);
			set { opts.DotsPerInchX = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The vertical output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The vertical output resolution in dots per inch.")]
		virtual public double DotsPerInchY
		{
			get => XUtils.KeepAlive(doc, opts.DotsPerInchY);
			set { opts.DotsPerInchY = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The output colorspace.
		/// </summary>
		[Category("Settings")]
		[Description("The output colorspace.")]
		virtual public ColorSpaceType ColorSpace
		{
			// A null colorspace string is reported as Rgb. Any other string is parsed
			// case-insensitively by name, so a string that matches no ColorSpaceType member makes
			// Enum.Parse throw.
			get
			{
				string simpleName = ColorSpaceString;
				return simpleName == null ? ColorSpaceType.Rgb : (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), simpleName, true);
			}
			set { ColorSpaceString = value.ToString(); }
		}
		private String ColorSpaceString
		{
			get => XUtils.KeepAlive(doc, opts.ColorSpaceString);
			set { opts.ColorSpaceString = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The output bits per color channel.
		/// </summary>
		[Category("Settings")]
		[Description("The output bits per color channel.")]
		virtual public int BitsPerChannel
		{
			get => XUtils.KeepAlive(doc, opts.BitsPerChannel);
			set { opts.BitsPerChannel = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The number of colors in the palette for indexed color output.
		/// </summary>
		[Category("Settings")]
		[Description("The number of colors in the palette for indexed color output.")]
		[Obsolete("Use \"doc.Palette = new XPalette(value);\" in preference to this property.", false)]
		virtual public int PaletteSize
		{
			get => XUtils.KeepAlive(doc, opts.PaletteSize);
			set { opts.PaletteSize = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The number of extra threads (outside the parent thread) the Renderer is allowed to create.
		/// </summary>
		[Category("Settings")]
		[Description("The number of extra threads (outside the parent thread) the Renderer is allowed to create.")]
		virtual public int ExtraThreads
		{
			get => XUtils.KeepAlive(doc, opts.ExtraThreads);
			set { opts.ExtraThreads = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to anti-alias text.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias text.")]
		virtual public bool AntiAliasText
		{
			get => XUtils.KeepAlive(doc, opts.AntiAliasText);
			set { opts.AntiAliasText = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to anti-alias polygons.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias polygons.")]
		virtual public bool AntiAliasPolygons
		{
			get => XUtils.KeepAlive(doc, opts.AntiAliasPolygons);
			set { opts.AntiAliasPolygons = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to anti-alias images.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias images.")]
		virtual public bool AntiAliasImages
		{
			get => XUtils.KeepAlive(doc, opts.AntiAliasImages);
			set { opts.AntiAliasImages = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to apply entire scene anti-aliasing.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply entire scene anti-aliasing.")]
		virtual public bool AntiAliasScene
		{
			get => XUtils.KeepAlive(doc, opts.AntiAliasScene);
			set { opts.AntiAliasScene = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Method of preserving black in color transformations.
		/// </summary>
		[Category("Settings")]
		[Description("Method of preserving black in color transformations.")]
		virtual public BlackPreservation PreserveKOptions
		{
			get => (BlackPreservation)XUtils.KeepAlive(doc, opts.PreserveKOpt);
			set { opts.PreserveKOpt = (int)value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Preserve Black in color transformations (see PreserveKOptions).
		/// </summary>
		[Category("Settings")]
		[Description("Preserve Black in color transformations (see PreserveKOptions).")]
		virtual public bool PreserveK
		{
			get => XUtils.KeepAlive(doc, opts.PreserveK);
			set { opts.PreserveK = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to save the alpha channel.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to save the alpha channel.")]
		virtual public bool SaveAlpha
		{
			get => XUtils.KeepAlive(doc, opts.SaveAlpha);
			set { opts.SaveAlpha = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to resize images for vector (emf, ps, etc.) output.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to resize images for vector (emf, ps, etc.) output.")]
		virtual public bool ResizeImages
		{
			get => XUtils.KeepAlive(doc, opts.ResizeImages);
			set { opts.ResizeImages = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The output file quality factor for lossy compression (0 to 100).
		/// </summary>
		[Category("Settings")]
		[Description("The output file quality factor for lossy compression (0 to 100).")]
		virtual public int SaveQuality
		{
			get => XUtils.KeepAlive(doc, opts.SaveQuality);
			set { opts.SaveQuality = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The type of compression to prefer when saving.
		/// </summary>
		[Category("Settings")]
		[Description("The type of compression to prefer when saving.")]
		virtual public Compression SaveCompression
		{
			// Unlike most settings, SaveCompression and SaveAppend live on the document itself
			// rather than in opts. Their getters tolerate a cleared object, but their setters do
			// not.
			get => doc == null ? Compression.None : (Compression)XUtils.KeepAlive(doc, doc.mDoc.SaveCompression);
			set { doc.mDoc.SaveCompression = (int)value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The minimum stroked line width for output.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum stroked line width for output.")]
		virtual public double MinimumLineWidth
		{
			get => XUtils.KeepAlive(doc, opts.MinStrokedLineWidth);
			set { opts.MinStrokedLineWidth = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The minimum stroked line width for output.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum stroked line width for output.")]
		[Obsolete("use MinimumLineWidth", false)]
		virtual public double MinStrokedLineWidth
		{
			get => XUtils.KeepAlive(doc, opts.MinStrokedLineWidth);
			set { opts.MinStrokedLineWidth = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to append to (rather than overwrite) existing image files.")]
		virtual public bool SaveAppend
		{
			get => doc == null ? false : XUtils.KeepAlive(doc, doc.mDoc.SaveAppend);
			set { doc.mDoc.SaveAppend = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		virtual public String IccGray
		{
			get => XUtils.KeepAlive(doc, opts.IccGray);
			set { opts.IccGray = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		virtual public String IccRgb
		{
			get => XUtils.KeepAlive(doc, opts.IccRgb);
			set { opts.IccRgb = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		virtual public String IccCmyk
		{
			get => XUtils.KeepAlive(doc, opts.IccCmyk);
			set { opts.IccCmyk = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The path to the Output ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the Output ICC color profile.")]
		virtual public String IccOutput
		{
			get => XUtils.KeepAlive(doc, opts.IccOutput);
			set { opts.IccOutput = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply overprint.")]
		virtual public bool Overprint
		{
			get => XUtils.KeepAlive(doc, opts.Overprint);
			set { opts.Overprint = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to render fields and annotations.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to render fields and annotations.")]
		virtual public bool DrawAnnotations
		{
			get => XUtils.KeepAlive(doc, opts.DrawAnnotations);
			set { opts.DrawAnnotations = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The named separation.
		/// </summary>
		[Category("Settings")]
		[Description("The named separation.")]
		virtual public String NamedSeparation
		{
			get => XUtils.KeepAlive(doc, opts.NamedSeparation);
			set { opts.NamedSeparation = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Halftone type and options.
		/// </summary>
		[Category("Settings")]
		[Description("Halftone type and options.")]
		virtual public String DefaultHalftone
		{
			get => XUtils.KeepAlive(doc, opts.DefaultHalftone);
			set { opts.DefaultHalftone = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to use embedded halftones.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use embedded halftones.")]
		virtual public bool UseEmbeddedHalftone
		{
			get => XUtils.KeepAlive(doc, opts.UseEmbeddedHalftone);
			set { opts.UseEmbeddedHalftone = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether pages should be automatically rotated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether pages should be automatically rotated.")]
		virtual public bool AutoRotate
		{
			get => XUtils.KeepAlive(doc, opts.AutoRotate);
			set { opts.AutoRotate = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Number of strips to generate when writing a tiff file.
		/// </summary>
		[Category("Settings")]
		[Description("Number of strips to generate when writing a tiff file.")]
		virtual public int NumTiffStrips
		{
			get => XUtils.KeepAlive(doc, opts.NumTiffStrips);
			set { opts.NumTiffStrips = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to use large image output or not.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use large image output or not.")]
		virtual public bool BigImage
		{
			get => XUtils.KeepAlive(doc, opts.BigImage);
			set { opts.BigImage = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The log for the last render.
		/// </summary>
		[Category("Settings")]
		[Description("The log for the last render.")]
		virtual public String Log => XUtils.KeepAlive(doc, opts.Log);

		/// <summary>
		/// A collection of TIFF tags that should be written to the output file
		/// </summary>
		[Category("Settings")]
		[Description("A collection of TIFF tags that should be written to the output file")]
		virtual public IDictionary<String, String> Metadata
		{
			// This returns the dictionary held by opts as it stands. ApplyMetadata is what
			// transfers the entries into the render options at render time.
			get { var result = opts.Metadata; GC.KeepAlive(doc); return result; }
			set { opts.Metadata = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// A list of operators that should be ignored during rendering/saving.
		/// </summary>
		public IList<string> OpsToIgnore { get => opsToIgnore; set => opsToIgnore = value; }

		/// <summary>
		/// The palette used for reducing colors.
		/// </summary>
		[Category("Settings")]
		[Description("The palette used for reducing colors.")]
		public XPalette Palette { get => palette; set => palette = value; }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Int32 Depth
		{
			get => XUtils.KeepAlive(doc, opts.Depth);
			set { opts.Depth = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal String Author
		{
			get => XUtils.KeepAlive(doc, opts.Author);
			set { opts.Author = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal String Title
		{
			get => XUtils.KeepAlive(doc, opts.Title);
			set { opts.Title = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal String Comment
		{
			get => XUtils.KeepAlive(doc, opts.Comment);
			set { opts.Comment = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Boolean Interlace
		{
			get => XUtils.KeepAlive(doc, opts.Interlace);
			set { opts.Interlace = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal String TransparentColor
		{
			get => XUtils.KeepAlive(doc, opts.TransparentColor);
			set { opts.TransparentColor = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal String TiffCompression
		{
			get => XUtils.KeepAlive(doc, opts.TiffCompression);
			set { opts.TiffCompression = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether JPEG output should use progressive compression.
		/// </summary>
		[Category("Settings")]
		[Description("Whether JPEG output should use progressive compression.")]
		public Boolean Progressive
		{
			get => XUtils.KeepAlive(doc, opts.Progressive);
			set { opts.Progressive = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Double EmbedDotsPerInchX
		{
			get => XUtils.KeepAlive(doc, opts.EmbedDotsPerInchX);
			set { opts.EmbedDotsPerInchX = value; GC.KeepAlive(doc); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Double EmbedDotsPerInchY
		{
			get => XUtils.KeepAlive(doc, opts.EmbedDotsPerInchY);
			set { opts.EmbedDotsPerInchY = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The default rendering intent.
		/// </summary>
		[Category("Settings")]
		[Description("The default rendering intent.")]
		public Objects.RenderingIntent RenderingIntent
		{
			get => (Objects.RenderingIntent)XUtils.KeepAlive(doc, opts.RenderingIntent);
			set { opts.RenderingIntent = (int)value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// Whether to allow the PDF to make changes to the rendering intent.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to allow the PDF to make changes to the rendering intent.")]
		public Boolean AllowIntentChanges
		{
			get => XUtils.KeepAlive(doc, opts.AllowIntentChanges);
			set { opts.AllowIntentChanges = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The level of compression to apply when using Flate compression.
		/// </summary>
		[Category("Settings")]
		[Description("The level of compression to apply when using Flate compression.")]
		virtual public int FlateCompression
		{
			get => XUtils.KeepAlive(doc, opts.FlateCompression);
			set { opts.FlateCompression = value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The types of PNG filters to use.
		/// </summary>
		[Category("Settings")]
		[Description("The types of PNG filters to use.")]
		virtual public PngFilter PngFilters
		{
			get => (PngFilter)XUtils.KeepAlive(doc, opts.PngFilters);
			set { opts.PngFilters = (int)value; GC.KeepAlive(doc); }
		}

		/// <summary>
		/// The rendering behavior that should be simulated.
		/// </summary>
		[Category("Settings")]
		[Description("The rendering behavior that should be simulated.")]
		virtual public CompatibilityType Compatibility
		{
			get => (CompatibilityType)XUtils.KeepAlive(doc, opts.Compatibility);
			set { opts.Compatibility = (int)value; GC.KeepAlive(doc); }
		}


        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal virtual int Type4FunctionCacheSize
        {
            get => XUtils.KeepAlive(doc, opts.Type4FunctionCacheSize);
            set { opts.Type4FunctionCacheSize = value; GC.KeepAlive(doc); }
        }

		internal void ApplyMetadata()
		{
			opts.ApplyMetadata();
			GC.KeepAlive(doc);
		}

		/// <summary>
		/// Builds the palette passed to the renderer. A user palette supplies Dither and
		/// PaletteSize as well as the encoded colors. With no palette set, only the encoded colors
		/// are replaced, by a two-entry black and white palette; Dither and PaletteSize keep
		/// whatever opts already held, such as a value set through the obsolete PaletteSize
		/// property.
		/// </summary>
		internal void ApplyPalette()
		{
			var pl = Palette;
			if (pl != null)
			{
				opts.Dither = pl.Dither;
				opts.PaletteSize = pl.Size;
			}
			// Palette is read a second time here instead of reusing pl, so the fallback applies
			// only when the property itself is null.
			if (Palette == null)
			{
				pl = new XPalette();
				pl.FixedColors.Add(XColor.FromRgb(0, 0, 0));
				pl.FixedColors.Add(XColor.FromRgb(255, 255, 255));
			}
			// The palette is always encoded and assigned, so opts.Palette is overwritten on every
			// render call, even when no palette was configured.
			opts.Palette = pl.Encode();
			GC.KeepAlive(doc);
		}

		/// <summary>
		/// A null Backdrop is sent as "white", so the renderer always receives an explicit
		/// backdrop.
		/// </summary>
		internal void ApplyBackdrop()
		{
			if (backdrop != null)
				opts.Backdrop = backdrop.String;
			else
				opts.Backdrop = "white";
			GC.KeepAlive(doc);
		}

        /// <summary>
        /// Serializes FontSubstitutions into "from=to" lines ending in a newline, for example
        /// {"Arial":"Helvetica"} becomes "Arial=Helvetica\n". A null or empty dictionary yields an
        /// empty string, which still overwrites any earlier substitution list in opts.
        /// </summary>
        internal void ApplyFontSub()
        {
            var fsBuilder = new StringBuilder();
            if (FontSubstitutions != null)
            {
                foreach (var item in FontSubstitutions)
                {
                    // "=" separates key from value in the serialized form, so it is rejected on
                    // either side. The throw happens part way through the loop, before opts is
                    // assigned, so the previous substitutions stay in effect.
                    if (item.Key.Contains("="))
                    {
                        throw new ArgumentException($"Substitution \"{item.Key}\" cannot include \"=\"");
                    }
                    // A null value would throw NullReferenceException here rather than
                    // ArgumentException, because Contains is called on it directly.
                    if (item.Value.Contains("="))
                    {
                        throw new ArgumentException($"Substitution \"{item.Value}\" cannot include \"=\"");
                    }

                    fsBuilder.Append($"{item.Key}={item.Value}\n");
                }
            }

            opts.FontSubstitutions = fsBuilder.ToString();
            GC.KeepAlive(doc);
        }

		/// <summary>
		/// Returns true when the extension names a text format that the document can produce
		/// itself. In that case the native renderer is skipped entirely and outText holds the page
		/// text, extracted with the current DrawAnnotations setting. ".xaml" is treated as ".xps"
		/// before the lookup. For unknown extensions it returns false with outText null.
		/// </summary>
		internal Boolean GetManaged(String name, out String outText)
		{
			String ext = Utilities.FindFileExtension(name);
			if (String.Compare(ext, ".xaml", StringComparison.OrdinalIgnoreCase) == 0)
				ext = ".xps";
			Objects.Page.TextType tt = Objects.Page.TextType.Text;
			if (!Objects.Page.GetTextType(ext, ref tt))
			{
				outText = null;
				return false;
			}
			outText = doc.GetText(tt, DrawAnnotations);
			return true;
		}

		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as data.")]
		virtual public Byte[] GetData(String name)
		{
			// OpsToIgnore is copied into opts before the managed-text check, so text output and
			// rendered output see the same list.
			opts.OpsToIgnore = OpsToIgnore;
			if (GetManaged(name, out var text))
				return Utilities.StringToData(text, true);

			// These Apply steps push the managed-side state (palette, TIFF metadata, backdrop and
			// font substitutions) into opts just before the native call. Settings changed after
			// this point are not seen by this render.
			ApplyPalette();
			ApplyMetadata();
			ApplyBackdrop();
            ApplyFontSub();
			Byte[] result = XUtils.RenderGetData(doc.mDoc, name);
			GC.KeepAlive(doc);
			return result;
		}

		/// <summary>
		/// Renders and saves the current area of the current page to a Bitmap.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page to a Bitmap.")]
		virtual public Bitmap GetBitmap()
		{
			opts.OpsToIgnore = OpsToIgnore;
			// Unlike GetData and SaveInternal, this path does not call ApplyMetadata, so the
			// bitmap render uses whatever metadata opts already holds. There is also no
			// text-format shortcut here, since a Bitmap is always rendered natively.
			ApplyPalette();
			ApplyBackdrop();
            ApplyFontSub();
			Bitmap result = XUtils.RenderGetBitmap(doc.mDoc);
			GC.KeepAlive(doc);
			return result;
		}

		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as a file.")]
		virtual public void Save(String path)
		{
			SaveInternal(path, false, null, false);
		}

		/// <summary>
		/// Renders and saves the current area of the current page to a stream.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page to a stream.")]
		virtual public void Save(String name, Stream stream)
		{
			SaveInternal(name, true, stream, false);
		}

		/// <summary>
		/// Shared by both Save overloads. When hasStream is false, path is both the output file and
		/// the format name, and stream is ignored. When it is true, path only selects the format by
		/// its extension. adjustOpts is passed through to XUtils.RenderSave unchanged; both public
		/// overloads pass false.
		/// </summary>
		internal void SaveInternal(String path, Boolean hasStream, Stream stream, Boolean adjustOpts)
		{
			opts.OpsToIgnore = OpsToIgnore;
			if (GetManaged(path, out var text))
			{
				if (hasStream)
					Utilities.StringToStream(text, true, stream);
				else
					using (stream = File.Create(path)) Utilities.StringToStream(text, true, stream);
				return;
			}

			ApplyPalette();
			ApplyMetadata();
			ApplyBackdrop();
            ApplyFontSub();

			if (hasStream)
				XUtils.RenderSave(doc.mDoc, path, stream, adjustOpts);
			else
				XUtils.RenderSave(doc.mDoc, path, adjustOpts);
			GC.KeepAlive(doc);
		}

		/// <summary>
		/// The background color against which content is rendered.
		/// </summary>
		[Category("Operation")]
		[Description("The background color against which content is rendered.")]
		public XColor Backdrop { get => backdrop; set => backdrop = value; }

		/// <summary>
		/// Whether to use font hinting instructions
		/// </summary>
		[Category("Operation")]
		[Description("Whether to use font hinting instructions")]
		public bool UseFontHints
		{
			// Stored as the document info integer "FullHinting" on object 0. Any nonzero value
			// reads as true, and setting the property writes 1 or 0.
			get => doc.GetInfoInt(0, "FullHinting") != 0;
			set => doc.SetInfo(0, "FullHinting", value ? 1 : 0);
		}

        public Dictionary<string, string> FontSubstitutions { get => fontSubstitutions; set => fontSubstitutions = value; }

        /// <summary>
        /// Black preservation options
        /// </summary>
        public enum BlackPreservation
		{
			Off = 0,
			Intent = 1,
			Plane = 2,
		}

		/// <summary>
		/// Colorspaces accepted for rendering
		/// </summary>
		public enum ColorSpaceType
		{
			Rgb = 0,
			Gray = 1,
			Cmyk = 2,
			Lab = 3,
			Indexed = 4,
		}

		/// <summary>
		/// Compatibility options for reader rendering simulation
		/// </summary>
		public enum CompatibilityType
		{
			Traditional = 0,
			Chrome141 = 1,
			Acrobat2025 = 2,
		}

		/// <summary>
		/// Output file compression types
		/// </summary>
		public enum Compression
		{
			None = 0,
			G3 = 3,
			G4 = 4,
			LZW = 5,
			Jpeg = 7,
			AdobeFlate = 8,
			/// <summary>
			/// The hex and decimal values shown in the comment are the same number. The numeric
			/// values of this enum are cast directly to and from int when stored in the document's
			/// SaveCompression.
			/// </summary>
			Flate = 0x80B2, // 32946
			PackBits = 0x8005, // 32773
		}

		/// <summary>
		/// PNG filter options
		/// </summary>
		[Flags]
		public enum PngFilter
		{
			/// <summary>
			/// NoFilters is 0, whereas None is a distinct flag (8). FastFilters combines 8|16|32 =
			/// 56, and AllFilters combines 8|16|32|64|128 = 248.
			/// </summary>
			NoFilters = 0,
			None = 8,
			Sub = 16,
			Up = 32,
			Avg = 64,
			Paeth = 128,
			FastFilters = (None | Sub | Up),
			AllFilters = (None | Sub | Up | Avg | Paeth),
		}
	}
}
