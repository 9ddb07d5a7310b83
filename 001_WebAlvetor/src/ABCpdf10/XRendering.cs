using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf10 {
	/// <summary>
	/// XRendering Class.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <see cref="XRendering"/> contains settings used to control <see cref="Doc"/> rendering.
	/// </para>
	/// <para>
	/// To control how a <see cref="Doc"/> will be rendered set its <see cref="Doc.Rendering">Rendering</see> property to an instance of an <see cref="XRendering"/>. 
	/// Once you are done, simply call <see cref="GetData">GetData</see>, <see cref="GetBitmap">GetBitmap</see> or <see cref="Save">Save</see>.
	/// </para>
	/// </remarks>
	/// <example type="2d">Rendering a Web page as an image: 
	/// <code slang="cs">Doc theDoc = new Doc();
	/// theDoc.MediaBox.String = "0 0 595 842";
	/// theDoc.HtmlOptions.Timeout = 12000;
	/// theDoc.AddImageUrl("http://www.site.example/");
	/// theDoc.Rendering.DotsPerInchX = 2;
	/// theDoc.Rendering.DotsPerInchY = 2;
	/// theDoc.Rendering.BitsPerChannel = 8;
	/// theDoc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb;
	/// theDoc.Rendering.Save(Server.MapPath("convert.gif"));
	/// theDoc.Clear();
	/// </code>
	/// <code slang="vb">Dim theDoc As New Doc()
	/// theDoc.MediaBox.String = "0 0 595 842"
	/// theDoc.HtmlOptions.Timeout = 12000
	/// theDoc.AddImageUrl("http://www.site.example/")
	/// theDoc.Rendering.DotsPerInchX = 2
	/// theDoc.Rendering.DotsPerInchY = 2
	/// theDoc.Rendering.BitsPerChannel = 8
	/// theDoc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb
	/// theDoc.Rendering.Save(Server.MapPath("convert.gif"))
	/// theDoc.Clear()
	/// </code>
	/// </example>
	[Category("Component"), Description("XRendering Class.")]
	public class XRendering
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal const bool IncludeHeader = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc thisDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf14.Internal.NRenderOpts opts;

		/// <summary>
		/// The constructor shares the render options held by the document rather than copying them,
		/// so every setter here changes how that document renders.
		/// </summary>
		internal XRendering(Doc inDoc)
		{ thisDoc = inDoc; opts = thisDoc.mDoc.RenderOpts; GC.KeepAlive(thisDoc);} 

/// <summary>
/// The color space type for rendering, or output image.
/// </summary>
    public enum ColorSpaceType {
/// <summary>
/// RGB.
/// </summary>
      Rgb,
/// <summary>
/// Gray.
/// </summary>
      Gray,
/// <summary>
/// CMYK.
/// </summary>
      Cmyk,
/// <summary>
/// LAB.
/// </summary>
      Lab,
/// <summary>
/// Indexed.
/// </summary>
      Indexed
    }

/// <summary>
/// Type of compression to use for an image.
/// </summary>
    public enum Compression {
/// <summary>
/// No compression.
/// </summary>
      None = 0,
/// <summary>
/// CCITT G3.
/// </summary>
      G3 = 3,
/// <summary>
/// CCITT G4.
/// </summary>
      G4 = 4,
/// <summary>
/// LZW.
/// </summary>
      LZW = 5,
/// <summary>
/// DCT (jpeg).
/// </summary>
      Jpeg = 7,
/// <summary>
/// Adobe Flate (deflate).
/// </summary>
      AdobeFlate = 8,
/// <summary>
/// Flate (deflate).
/// </summary>
      Flate = 32946,
/// <summary>
/// Pack Bits.
/// </summary>
      PackBits = 32773
    }
		/// <overloads>Sets the resolution.</overloads>
		/// <summary>
		/// Gets and sets the output resolution in both x and y.
		/// </summary>
		[Category("Settings"),Description("The output resolution in dots per inch.")]		
		public virtual double DotsPerInch { 
			// Each getter reads through XUtils.KeepAlive with the document, and each setter ends
			// with GC.KeepAlive, so the document stays reachable until the native options call has
			// returned.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.DotsPerInch);} 
			set { opts.DotsPerInch = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the output resolution in x.
		/// </summary>
		[Category("Settings"),Description("The horizontal output resolution in dots per inch.")]		
		public virtual double DotsPerInchX { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.DotsPerInchX);} 
			set { opts.DotsPerInchX = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the output resolution in y.
		/// </summary>
		[Category("Settings"),Description("The vertical output resolution in dots per inch.")]		
		public virtual double DotsPerInchY { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.DotsPerInchY);}
			set { opts.DotsPerInchY = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the colorspace.
		/// </summary>
		[Category("Settings"),Description("The output colorspace.")]		
		public virtual ColorSpaceType ColorSpace { 
			// The stored color space is a string. It is parsed back case-insensitively, so a
			// stored value such as "rgb" still maps to Rgb. A string that matches no member makes
			// Enum.Parse throw.
			get { return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType),colorSpace(),true);} 
			// The enum member's name is stored as given, for example "Cmyk", which is the form the
			// getter parses back.
			set { colorSpace(value.ToString()); }
		}

		/// <summary>
		/// The string form lets the getter and setter share one path to the options, each keeping
		/// the document alive around the access.
		/// </summary>
		private string colorSpace()
		{
			return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.ColorSpaceString);
		}
		private void colorSpace(string value)
		{
			opts.ColorSpaceString = value;
			GC.KeepAlive(thisDoc);
		}

		/// <summary>
		/// Gets and sets the output bits per channel, which may be 1, 4, 8, or 16.
		/// </summary>
		[Category("Settings"),Description("The output bits per color channel.")]		
		public virtual int BitsPerChannel { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.BitsPerChannel);}
			set { opts.BitsPerChannel = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the palette size for indexed color output, which may be 2 to 256.
		/// </summary>
		[Category("Settings"),Description("The number of colors in the palette for indexed color output.")]		
		public virtual int PaletteSize { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.PaletteSize);}
			set { opts.PaletteSize = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether text is anti-aliased.
		/// </summary>
		[Category("Settings"),Description("Whether to anti-alias text.")]		
		public virtual bool AntiAliasText { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.AntiAliasText);}
			set { opts.AntiAliasText = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether polygons are anti-aliased.
		/// </summary>
		[Category("Settings"),Description("Whether to anti-alias polygons.")]		
		public virtual bool AntiAliasPolygons { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.AntiAliasPolygons);}
			set { opts.AntiAliasPolygons = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether images are anti-aliased.
		/// </summary>
		[Category("Settings"),Description("Whether to anti-alias images.")]		
		public virtual bool AntiAliasImages { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.AntiAliasImages);}
			set { opts.AntiAliasImages = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether the entire scene is anti-aliased.
		/// </summary>
		[Category("Settings"),Description("Whether to apply entire scene anti-aliasing.")]		
		public virtual bool AntiAliasScene { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.AntiAliasScene);}
			set { opts.AntiAliasScene = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether an alpha channel is rendered.
		/// </summary>
		[Category("Settings"),Description("Whether to save the alpha channel.")]		
		public virtual bool SaveAlpha { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.SaveAlpha);}
			set { opts.SaveAlpha = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether to resize embedded images for vector output.
		/// </summary>
		[Category("Settings"),Description("Whether to resize images for vector (emf, ps, etc.) output.")]		
		public virtual bool ResizeImages { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.ResizeImages);}
			set { opts.ResizeImages = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the lossy compression quality factor, which is a number from 0 to 100, where 100 indicates
		/// a high quality compression and 0 a low quality.
		/// </summary>
		[Category("Settings"),Description("The output file quality factor for lossy compression (0 to 100).")]		
		public virtual int SaveQuality { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.SaveQuality);}
			set { opts.SaveQuality = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the type of compression to prefer.
		/// </summary>
		[Category("Settings"),Description("The type of compression to prefer when saving.")]		
		public virtual Compression SaveCompression { 
			// Compression is kept on the document itself rather than on the render options. The
			// integer is cast straight to the enum, so an unlisted value comes back as a bare
			// number.
			get { return (Compression)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, thisDoc.mDoc.SaveCompression);} 
			set { thisDoc.mDoc.SaveCompression = (int)value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the minimum permissible stroked line width for output.
		/// </summary>
		[Category("Settings"),Description("The minimum stroked line width for output.")]		
		public virtual double MinimumLineWidth { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.MinStrokedLineWidth);}
			set { opts.MinStrokedLineWidth = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the minimum permissible stroked line width for output.
		/// </summary>
		[Category("Settings"),Description("The minimum stroked line width for output.")]		
		[Obsolete("use MinimumLineWidth")] public virtual double MinStrokedLineWidth { 
			// This is an obsolete alias that reads and writes the same MinStrokedLineWidth option
			// as MinimumLineWidth.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.MinStrokedLineWidth);}
			set { opts.MinStrokedLineWidth = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether to append to existing image files.
		/// </summary>
		[Category("Settings"),Description("Whether to append to (rather than overwrite) existing image files.")]		
		public virtual bool SaveAppend { 
			// The append flag also lives on the document rather than on the render options.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, thisDoc.mDoc.SaveAppend);}
			set { thisDoc.mDoc.SaveAppend = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the default Gray ICC color profile path.
		/// </summary>
		[Category("Settings"),Description("The path to the default Gray ICC color profile.")]		
		public virtual string IccGray { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.IccGray);} 
			set { opts.IccGray = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the default RGB ICC color profile path.
		/// </summary>
		[Category("Settings"),Description("The path to the default RGB ICC color profile.")]		
		public virtual string IccRgb { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.IccRgb);} 
			set { opts.IccRgb = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the default CMYK ICC color profile path.
		/// </summary>
		[Category("Settings"),Description("The path to the default CMYK ICC color profile.")]		
		public virtual string IccCmyk { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.IccCmyk);} 
			set { opts.IccCmyk = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the output ICC color profile path.
		/// </summary>
		[Category("Settings"),Description("The path to the Output ICC color profile.")]		
		public virtual string IccOutput { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.IccOutput);} 
			set { opts.IccOutput = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether overprint is applied.
		/// </summary>
		[Category("Settings"),Description("Whether to apply overprint.")]		
		public virtual bool Overprint { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.Overprint);}
			set { opts.Overprint = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether fields and annotations are rendered.
		/// </summary>
		[Category("Settings"),Description("Whether to render fields and annotations.")]		
		public virtual bool DrawAnnotations { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.DrawAnnotations);}
			set { opts.DrawAnnotations = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the named separation.
		/// </summary>
		[Category("Settings"),Description("The named separation.")]		
		public virtual string NamedSeparation { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.NamedSeparation);} 
			set { opts.NamedSeparation = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets halftone type and options.
		/// </summary>
		[Category("Settings"),Description("Halftone type and options.")]		
		public virtual string  DefaultHalftone { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.DefaultHalftone);} 
			set { opts.DefaultHalftone = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether to use any halftones embedded in the PDF.
		/// </summary>
		[Category("Settings"),Description("Whether to use embedded halftones.")]		
		public virtual bool UseEmbeddedHalftone { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.UseEmbeddedHalftone);}
			set { opts.UseEmbeddedHalftone = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets whether to respect the rotation setting associated with a page.
		/// </summary>
		[Category("Settings"),Description("Whether pages should be automatically rotated.")]		
		public virtual bool AutoRotate { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.AutoRotate);} 
			set { opts.AutoRotate = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets and sets the desired number of strips to generate when writing a tiff file.
		/// </summary>
		[Category("Settings"),Description("Number of strips to generate when writing a tiff file.")]		
		public virtual int NumTiffStrips { 
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.NumTiffStrips);} 
			set { opts.NumTiffStrips = value; GC.KeepAlive(thisDoc);} 
		}
		/// <summary>
		/// Gets the log for the last render.
		/// </summary>
		[Category("Settings"),Description("The log for the last render.")]		
		public virtual string Log { 
			// Log is read-only and reflects only the most recent render.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(thisDoc, opts.Log);}
		}
		/// <summary>
		/// Gets and sets a DICT of key/value pairs to be sent to the TIFF encoder while writing.
		/// </summary>
		[Category("Settings"),Description("A collection of TIFF tags that should be written to the output file")]		
		public virtual System.Collections.Generic.IDictionary<string,string> Metadata { 
			// The dictionary is returned as held by the options. It takes effect only when
			// ApplyMetadata runs, and that happens before each native render or save.
			get { var ret = opts.Metadata; GC.KeepAlive(thisDoc); return ret;} 
			set { opts.Metadata = value; GC.KeepAlive(thisDoc); } 
		}

		internal void ApplyMetadata()
		{
			opts.ApplyMetadata(); GC.KeepAlive(thisDoc);
		}

    /// <summary>
    /// Returns true when the target format is text that is produced by managed code, not by the
    /// renderer. In that case outText holds the page text. Otherwise outText is null.
    /// </summary>
    internal bool GetManaged(string name, out string outText) {
      string ext = WebAlvetor.ABCpdf14.Internal.Utilities.FindFileExtension(name);
      // A ".prn" target is treated as a ".txt" target, so a printer-named file gets plain text.
      if (string.Compare(ext,".prn",StringComparison.OrdinalIgnoreCase) == 0)
        ext = ".txt";
      WebAlvetor.ABCpdf10.Objects.Page.TextType type = WebAlvetor.ABCpdf10.Objects.Page.TextType.Text;
      // When the extension is not a text type, the caller falls through to image rendering.
      if (!WebAlvetor.ABCpdf10.Objects.Page.GetTextType(ext,ref type))
      {
        outText = null; return false;
      }
      else
      {
        // The DrawAnnotations setting decides whether annotation text is included in the extracted
        // text.
        outText = thisDoc.GetText(type,DrawAnnotations);
        return true;
      }
    }

		/// <overloads>Renders and saves the current area of the current page.</overloads>
		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		/// <param name="name">A file name or extension, used to determine 
		/// format (e.g. "page1.jpg", ".png" or ".tiff").</param>
		/// <returns>Rendered page image data.</returns>
		/// <exception cref="PdfException">If the specified page is invalid.</exception>
		/// <exception cref="PdfException">If the extension is not recognized.</exception>
		[Category("Operation"), Description("Renders and saves the current area of the current page as data.")]
		public virtual byte[] GetData(string name)
		{
      string text;
      // Text formats skip metadata and native rendering entirely.
      if (GetManaged(name,out text)) {
        return WebAlvetor.ABCpdf14.Internal.Utilities.StringToData(text,true);
      } else {
			  // Metadata is pushed into the options before rendering so that the encoder sees it.
			  ApplyMetadata();
			  byte[] ret = WebAlvetor.ABCpdf14.Internal.XUtils.RenderGetData(thisDoc.mDoc,name);
			  GC.KeepAlive(thisDoc);
			  return ret;
      }
		}
		/// <summary>
		/// Renders and saves the current area of the current page to a Bitmap.
		/// </summary>
		/// <returns>A new Bitmap.</returns>
		/// <exception cref="PdfException">If the specified page is invalid.</exception>
		[Category("Operation"), Description("Renders and saves the current area of the current page to a Bitmap.")]
		public virtual Bitmap GetBitmap()
		{
			Bitmap  ret = WebAlvetor.ABCpdf14.Internal.XUtils.RenderGetBitmap(thisDoc.mDoc); GC.KeepAlive(thisDoc); return ret;
		}
		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		/// <param name="path">The file name, used to determine format (e.g. "page1.jpg", ".png" or ".tiff").</param>
		/// <exception cref="PdfException">If the file cannot be created.</exception>
		/// <exception cref="PdfException">If the specified page is invalid.</exception>
		[Category("Operation"), Description("Renders and saves the current area of the current page as a file.")]
		public virtual void Save(string path)
		{
      // Without a stream, the path both names the format and is the file that gets written.
      SaveInternal(path,false,null,false);
		}
		/// <summary>
		/// Renders and saves the current area of the current page to a stream.
		/// </summary>
		/// <param name="name">The stream name, used to determine format (e.g. "image.jpg", ".png" or ".tif").</param>
		/// <param name="stream">The destination stream.</param>
		/// <exception cref="PdfException">If the specified page is invalid.</exception>
		[Category("Operation"), Description("Renders and saves the current area of the current page to a stream.")]
		public virtual void Save(string name, Stream stream)
		{
      SaveInternal(name,true,stream,false);
		}

    /// <summary>
    /// The hasStream flag, not a null check, picks the target. With hasStream true, a null stream
    /// is passed on as is.
    /// </summary>
    internal void SaveInternal(string path, bool hasStream, Stream stream, bool adjustOpts) {
      string data;
      if (GetManaged(path,out data)) {
        if (hasStream) {
          // The caller's stream is written to but not disposed here.
          WebAlvetor.ABCpdf14.Internal.Utilities.StringToStream(data,true,stream);
        } else {
          // File.Create overwrites any existing file. The stream parameter is reused for the new
          // file, which is disposed when the block ends.
          using (stream = File.Create(path)) {
            WebAlvetor.ABCpdf14.Internal.Utilities.StringToStream(data,true,stream);
          }
        }
      } else {
        // The metadata step must come before RenderSave so that TIFF tags reach the encoder.
        ApplyMetadata();
        if (hasStream)
          WebAlvetor.ABCpdf14.Internal.XUtils.RenderSave(thisDoc.mDoc,path,stream,adjustOpts);
        else
          WebAlvetor.ABCpdf14.Internal.XUtils.RenderSave(thisDoc.mDoc,path,adjustOpts);
        GC.KeepAlive(thisDoc);
      }
		}
	}
}
