using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf9.Objects;
namespace WebAlvetor.ABCpdf9{
/// <summary>XRendering Class.</summary>
[Category("Component"), Description("XRendering Class.")]
public class XRendering{
  #region Enums
  /// <summary>The output file type.</summary>
  public enum ColorSpaceType{
    Rgb,
    Gray,
    Cmyk,
    Lab,
    Indexed,
  }
  /// <summary>The tiff compression type.</summary>
  public enum Compression{
    None = 0,
    G3 = 3,
    G4 = 4,
    LZW = 5,
    Jpeg = 7,
    AdobeFlate = 8,
    Flate = 32946,
    PackBits = 32773,
  }
  #endregion
  // Members ***************************************
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal const bool IncludeHeader = true;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Doc mDoc;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly NRenderOpts mOpts;
  // Constructor ****************************************
  internal XRendering(Doc inDoc){
    // All settings below read and write the inner document's render options, so changes are shared
    // with anything else using that document.
    this.mDoc = inDoc;
    // mOpts is fetched once and held, so it always refers to the render options of the document
    // given at construction.
    this.mOpts = mDoc.mDoc.RenderOpts;
    // Each accessor calls GC.KeepAlive(mDoc) after touching the inner object, so the wrapper is
    // not collected mid-call.
    GC.KeepAlive(mDoc);
  }
  // Properties ****************************************
  /// <summary>The output resolution in dots per inch.</summary>
  [Category("Settings"), Description("The output resolution in dots per inch.")]
  public virtual double DotsPerInch{
    get { return XUtils.KeepAlive(mDoc, mOpts.DotsPerInch); }
    set { mOpts.DotsPerInch = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The horizontal output resolution in dots per inch.</summary>
  [Category("Settings"), Description("The horizontal output resolution in dots per inch.")]
  public virtual double DotsPerInchX{
    get { return XUtils.KeepAlive(mDoc, mOpts.DotsPerInchX); }
    set { mOpts.DotsPerInchX = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The vertical output resolution in dots per inch.</summary>
  [Category("Settings"), Description("The vertical output resolution in dots per inch.")]
  public virtual double DotsPerInchY{
    get { return XUtils.KeepAlive(mDoc, mOpts.DotsPerInchY); }
    set { mOpts.DotsPerInchY = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The output colorspace.</summary>
  [Category("Settings"), Description("The output colorspace.")]
  public virtual ColorSpaceType ColorSpace{
    // The case-insensitive parse assumes the engine's colorspace string matches one of the enum
    // names; any other string makes Enum.Parse throw.
    get { return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), ColorSpaceString, true); }
    // The enum name is sent as text, so renaming a member changes the value the engine receives.
    set { ColorSpaceString = value.ToString();}
  }
  private string ColorSpaceString{
    get { return XUtils.KeepAlive(mDoc, mOpts.ColorSpaceString); }
    set { mOpts.ColorSpaceString = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The output bits per color channel.</summary>
  [Category("Settings"), Description("The output bits per color channel.")]
  public virtual int BitsPerChannel{
    get { return XUtils.KeepAlive(mDoc, mOpts.BitsPerChannel); }
    set { mOpts.BitsPerChannel = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The number of colors in the palette for indexed color output.</summary>
  [Category("Settings"), Description("The number of colors in the palette for indexed color output.")]
  public virtual int PaletteSize{
    get { return XUtils.KeepAlive(mDoc, mOpts.PaletteSize); }
    set { mOpts.PaletteSize = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to anti-alias text.</summary>
  [Category("Settings"), Description("Whether to anti-alias text.")]
  public virtual bool AntiAliasText{
    get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasText); }
    set { mOpts.AntiAliasText = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to anti-alias polygons.</summary>
  [Category("Settings"), Description("Whether to anti-alias polygons.")]
  public virtual bool AntiAliasPolygons{
    get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasPolygons); }
    set { mOpts.AntiAliasPolygons = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to anti-alias images.</summary>
  [Category("Settings"), Description("Whether to anti-alias images.")]
  public virtual bool AntiAliasImages{
    get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasImages); }
    set { mOpts.AntiAliasImages = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to apply entire scene anti-aliasing.</summary>
  [Category("Settings"), Description("Whether to apply entire scene anti-aliasing.")]
  public virtual bool AntiAliasScene{
    get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasScene); }
    set { mOpts.AntiAliasScene = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to save the alpha channel.</summary>
  [Category("Settings"), Description("Whether to save the alpha channel.")]
  public virtual bool SaveAlpha{
    get { return XUtils.KeepAlive(mDoc, mOpts.SaveAlpha); }
    set { mOpts.SaveAlpha = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to resize images for vector (emf, ps, etc.) output.</summary>
  [Category("Settings"), Description("Whether to resize images for vector (emf, ps, etc.) output.")]
  public virtual bool ResizeImages{
    get { return XUtils.KeepAlive(mDoc, mOpts.ResizeImages); }
    set { mOpts.ResizeImages = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The output file quality factor for lossy compression (0 to 100).</summary>
  [Category("Settings"), Description("The output file quality factor for lossy compression (0 to 100).")]
  public virtual int SaveQuality{
    get { return XUtils.KeepAlive(mDoc, mOpts.SaveQuality); }
    set { mOpts.SaveQuality = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The type of compression to prefer when saving.</summary>
  [Category("Settings"), Description("The type of compression to prefer when saving.")]
  public virtual Compression SaveCompression{
    // Save compression lives on the document, not on the render options, so it is read and written
    // through mDoc.mDoc.
    get { return (Compression)XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveCompression); }
    // The cast passes the numeric value on unchecked, so the enum values must match the engine's
    // TIFF compression codes.
    set { mDoc.mDoc.SaveCompression = (int)value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The minimum stroked line width for output.</summary>
  [Category("Settings"), Description("The minimum stroked line width for output.")]
  public virtual double MinStrokedLineWidth{
    get { return XUtils.KeepAlive(mDoc, mOpts.MinStrokedLineWidth); }
    set { mOpts.MinStrokedLineWidth = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to append to (rather than overwrite) existing image files.</summary>
  [Category("Settings"), Description("Whether to append to (rather than overwrite) existing image files.")]
  public virtual bool SaveAppend{
    // SaveAppend is also a document-level setting, not a render option.
    get { return XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveAppend); }
    set { mDoc.mDoc.SaveAppend = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The path to the default Gray ICC color profile.</summary>
  [Category("Settings"), Description("The path to the default Gray ICC color profile.")]
  public virtual string IccGray{
    get { return XUtils.KeepAlive(mDoc, mOpts.IccGray); }
    set { mOpts.IccGray = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The path to the default RGB ICC color profile.</summary>
  [Category("Settings"), Description("The path to the default RGB ICC color profile.")]
  public virtual string IccRgb{
    get { return XUtils.KeepAlive(mDoc, mOpts.IccRgb); }
    set { mOpts.IccRgb = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The path to the default CMYK ICC color profile.</summary>
  [Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
  public virtual string IccCmyk{
    get { return XUtils.KeepAlive(mDoc, mOpts.IccCmyk); }
    set { mOpts.IccCmyk = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The path to the Output ICC color profile.</summary>
  [Category("Settings"), Description("The path to the Output ICC color profile.")]
  public virtual string IccOutput{
    get { return XUtils.KeepAlive(mDoc, mOpts.IccOutput); }
    set { mOpts.IccOutput = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to apply overprint.</summary>
  [Category("Settings"), Description("Whether to apply overprint.")]
  public virtual bool Overprint{
    get { return XUtils.KeepAlive(mDoc, mOpts.Overprint); }
    set { mOpts.Overprint = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to render fields and annotations.</summary>
  [Category("Settings"), Description("Whether to render fields and annotations.")]
  public virtual bool DrawAnnotations{
    get { return XUtils.KeepAlive(mDoc, mOpts.DrawAnnotations); }
    set { mOpts.DrawAnnotations = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The named separation.</summary>
  [Category("Settings"), Description("The named separation.")]
  public virtual string NamedSeparation{
    get { return XUtils.KeepAlive(mDoc, mOpts.NamedSeparation); }
    set { mOpts.NamedSeparation = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Halftone type and options.</summary>
  [Category("Settings"), Description("Halftone type and options.")]
  public virtual string DefaultHalftone{
    get { return XUtils.KeepAlive(mDoc, mOpts.DefaultHalftone); }
    set { mOpts.DefaultHalftone = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether to use embedded halftones.</summary>
  [Category("Settings"), Description("Whether to use embedded halftones.")]
  public virtual bool UseEmbeddedHalftone{
    get { return XUtils.KeepAlive(mDoc, mOpts.UseEmbeddedHalftone); }
    set { mOpts.UseEmbeddedHalftone = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Whether pages should be automatically rotated.</summary>
  [Category("Settings"), Description("Whether pages should be automatically rotated.")]
  public virtual bool AutoRotate{
    get { return XUtils.KeepAlive(mDoc, mOpts.AutoRotate); }
    set { mOpts.AutoRotate = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>Number of strips to generate when writing a tiff file.</summary>
  [Category("Settings"), Description("Number of strips to generate when writing a tiff file.")]
  public virtual int NumTiffStrips{
    get { return XUtils.KeepAlive(mDoc, mOpts.NumTiffStrips); }
    set { mOpts.NumTiffStrips = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>The log for the last render.</summary>
  [Category("Settings"), Description("The log for the last render.")]
  public virtual string Log{
    // Read-only; it reflects the most recent render on this document.
    get { return XUtils.KeepAlive(mDoc, mOpts.Log); }
  }
  /// <summary>A collection of TIFF tags that should be written to the output file</summary>
  [Category("Settings"), Description("A collection of TIFF tags that should be written to the output file")]
  public virtual IDictionary<string,string> Metadata{
    // The dictionary is returned as held by the options, not copied, so edits to it show up on the
    // next ApplyMetadata.
    get { IDictionary<string,string> ret = mOpts.Metadata; GC.KeepAlive(mDoc); return ret; }
    set { mOpts.Metadata = value; GC.KeepAlive(mDoc); }
  }
  /// <summary>
  /// Called before each rendered output so the Metadata dictionary reaches the engine.
  /// </summary>
  internal void ApplyMetadata(){
    mOpts.ApplyMetadata();
    GC.KeepAlive(mDoc);
  }
  internal bool GetManaged(string name, out string outText){
    string format = Utilities.FindFileExtension(name);
    // Some extensions are swapped for another before lookup, so two extensions can map to the same
    // text output.
    if(String.Compare(format, am.bkj(1512996768), StringComparison.OrdinalIgnoreCase) == 0){
      format = am.bkj(1512982837);
    }
    WebAlvetor.ABCpdf9.Objects.Page.TextType textType = WebAlvetor.ABCpdf9.Objects.Page.TextType.Text;
    // When the format is not a text type, outText is set to null and false sends the caller down
    // the rendering path.
    if(!WebAlvetor.ABCpdf9.Objects.Page.GetTextType(format, ref textType)){
      outText = null;
      return false;
    }
    // The current DrawAnnotations setting also decides whether annotation text is included in
    // managed text output.
    outText = mDoc.GetText(textType, DrawAnnotations);
    return true;
  }
  // Methods *******************************************
  /// <summary>Renders and saves the current area of the current page as data.</summary>
  [Category("Operation"), Description("Renders and saves the current area of the current page as data.")]
  public virtual byte[] GetData(string name){
    string text;
    // Text formats are produced from extracted text and never rendered, so ApplyMetadata is
    // skipped for them.
    if(GetManaged(name, out text)){
      return Utilities.StringToData(text, true);
    }
    // Metadata must be pushed to the render options before rendering, or the TIFF tags set since
    // the last render are not written.
    ApplyMetadata();
    // The call is made on the inner document, so mDoc is kept alive until it returns.
    byte[] ret = XUtils.RenderGetData(mDoc.mDoc, name);
    GC.KeepAlive(mDoc);
    return ret;
  }
  /// <summary>Renders and saves the current area of the current page to a Bitmap.</summary>
  [Category("Operation"), Description("Renders and saves the current area of the current page to a Bitmap.")]
  public virtual Bitmap GetBitmap(){
    Bitmap ret = XUtils.RenderGetBitmap(mDoc.mDoc);
    GC.KeepAlive(mDoc);
    return ret;
  }
  /// <summary>Renders and saves the current area of the current page as a file.</summary>
  [Category("Operation"), Description("Renders and saves the current area of the current page as a file.")]
  public virtual void Save(string path){
    string text;
    // For text formats the file is created or truncated here directly, and SaveAppend has no
    // effect on this path.
    if(GetManaged(path, out text)){
      // The using block closes the file even if the text write throws.
      using(FileStream stream = File.Create(path)){
        Utilities.StringToStream(text, true, stream);
      }
    }else{
      // Metadata is applied first so the rendered file carries the current tags.
      ApplyMetadata();
      XUtils.RenderSave(mDoc.mDoc, path, false);
      GC.KeepAlive(mDoc);
    }
  }
  /// <summary>Renders and saves the current area of the current page to a stream.</summary>
  [Category("Operation"), Description("Renders and saves the current area of the current page to a stream.")]
  public virtual void Save(string name, Stream stream){
    string text;
    if(GetManaged(name, out text)){
      // The caller's stream is written to but not closed or disposed here.
      Utilities.StringToStream(text, true, stream);
    }else{
      ApplyMetadata();
      // The name only selects the output format; the data goes to the stream.
      XUtils.RenderSave(mDoc.mDoc, name, stream, false);
      GC.KeepAlive(mDoc);
    }
  }
}
}
namespace WebAlvetor.ABCpdf9 {
  /// <summary>XSaveOptions Class.</summary>
  [Category("Component"), Description("XSaveOptions Class.")]
  public class XSaveOptions {
    /// <summary>Specify the type of graphic paths.</summary>
    [Category("Settings"), Description("Specify the type of graphic paths.")]
    public enum EmbeddedGraphicsType{
      /// <summary>Use a sensible default type for the exporter.</summary>
      [Category("Settings"), Description("Use a sensible default type for the exporter.")]
      Automatic = 0,
      /// <summary>Do not embed graphics in the final output.</summary>
      [Category("Settings"), Description("Do not embed graphics in the final output.")]
      None = 1,
      /// <summary>Render graphics using images, valid for MS Word and HTML exporters.</summary>
      [Category("Settings"), Description("Render graphics using images, valid for MS Word and HTML exporters.")]
      Image = 2,
      /// <summary>Render graphics via VML, valid for MS Word exporter.</summary>
      [Category("Settings"), Description("Render graphics via VML, valid for MS Word exporter.")]
      Vml = 3,
      /// <summary>Render graphics via HTML 5 Canvas, valid for HTML exporter.</summary>
      [Category("Settings"), Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
      Html5Canvas = 4,
    }
    /// <summary>The font substitution type.</summary>
    [Category("Settings"), Description("The font substitution type.")]
    public enum FontSubstitutionType{
      /// <summary>Use a sensible default font substituion type.</summary>
      [Category("Settings"), Description("Use a sensible default font substituion type.")]
      Automatic = 0,
      /// <summary>Always substitute fonts with those installed on the machine.</summary>
      [Category("Settings"), Description("Always substitute fonts with those installed on the machine.")]
      Always = 1,
      /// <summary>Only substitute fonts which are missing or could not be converted to open type.</summary>
      [Category("Settings"), Description("Only substitute fonts which are missing or could not be converted to open type.")]
      Missing = 2,
    }
    // Members ***************************************
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Doc mDoc;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NSaveOptions mOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string template;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XSaveTemplateData templateData;
    // Constructor ****************************************
    internal XSaveOptions(Doc inDoc) {
      mDoc = inDoc;
      // Each XSaveOptions owns its own NSaveOptions built on the inner document, so settings are
      // not shared between instances.
      mOptions = new WebAlvetor.ABCpdf14.Internal.NSaveOptions(mDoc.mDoc);
      GC.KeepAlive(mDoc);
    }
    // Properties ****************************************
    /// <summary>Whether to reduce size by remapping objects.</summary>
    [Category("Settings"), Description("Whether to reduce size by remapping objects.")]
    public virtual bool Remap{
      get { return XUtils.KeepAlive(mDoc, mOptions.Remap); }
      set { mOptions.Remap = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>Whether to linearize the output for fast web viewing.</summary>
    [Category("Settings"), Description("Whether to linearize the output for fast web viewing.")]
    public virtual bool Linearize{
      get { return XUtils.KeepAlive(mDoc, mOptions.Linearize); }
      set { mOptions.Linearize = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>Whether to use incremental update to preserve the validity of signature fields.</summary>
    [Category("Settings"), Description("Whether to use incremental update to preserve the validity of signature fields.")]
    public virtual bool Incremental{
      get { return XUtils.KeepAlive(mDoc, mOptions.Incremental); }
      set { mOptions.Incremental = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>Whether to update the file version identifier.</summary>
    [Category("Settings"), Description("Whether to update the file version identifier.")]
    public virtual bool IDUpdate{
      get { return XUtils.KeepAlive(mDoc, mOptions.IDUpdate); }
      set { mOptions.IDUpdate = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>Whether to assign a constant file version identifier.</summary>
    [Category("Settings"), Description("Whether to assign a constant file version identifier.")]
    public virtual bool IDConstant{
      get { return XUtils.KeepAlive(mDoc, mOptions.IDConstant); }
      set { mOptions.IDConstant = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>Whether to assign non-ASCII file identifiers.</summary>
    [Category("Settings"), Description("Whether to assign non-ASCII file identifiers.")]
    public virtual bool IDHexadecimal{
      get { return XUtils.KeepAlive(mDoc, mOptions.IDHexadecimal); }
      set { mOptions.IDHexadecimal = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>The file extension when the target is specified not with a path or a file name.</summary>
    [Category("Settings"), Description("The file extension when the target is specified not with a path or a file name.")]
    public virtual string FileExtension{
      get { return XUtils.KeepAlive(mDoc, mOptions.FileExtension); }
      set { mOptions.FileExtension = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>The path to the template file.</summary>
    [Category("Settings"), Description("The path to the template file.")]
    public virtual string Template{
      // Template and TemplateData are held only in this wrapper and are never passed to mOptions
      // here.
      get { return template; }
      set { template = value; }
    }
    /// <summary>The template data.</summary>
    [Category("Settings"), Description("The template data.")]
    public virtual XSaveTemplateData TemplateData{
      get { return templateData; }
      set { templateData = value; }
    }
    /// <summary>The folder in which additional files are saved (images, fonts, etc).</summary>
    [Category("Settings"), Description("The folder in which additional files are saved (images, fonts, etc).")]
    public string Folder{
      get { return XUtils.KeepAlive(mDoc, mOptions.Folder); }
      set { mOptions.Folder = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>The quality for lossy image compression (0 to 100).</summary>
    [Category("Settings"), Description("The quality for lossy image compression (0 to 100).")]
    public int SaveQuality{
      get { return XUtils.KeepAlive(mDoc, mOptions.SaveQuality); }
      set { mOptions.SaveQuality = value; GC.KeepAlive(mDoc); }
    }
    /// <summary>How to implement paths, valid values depend on exporter format.</summary>
    [Category("Settings"), Description("How to implement paths, valid values depend on exporter format.")]
    public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics{
      // The enum is cast by number, so the member values must stay equal to the engine's
      // EmbeddedGraphicsType values.
      get { WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType ret = mOptions.EmbeddedGraphics; GC.KeepAlive(mDoc); return (XSaveOptions.EmbeddedGraphicsType)ret; }
      set { mOptions.EmbeddedGraphics = (WebAlvetor.ABCpdf14.XSaveOptions.EmbeddedGraphicsType)value; GC.KeepAlive(mDoc); }
    }
    /// <summary>The font substitution type.</summary>
    [Category("Settings"), Description("The font substitution type.")]
    public XSaveOptions.FontSubstitutionType FontSubstitution{
      // Cast by number as well; the values 0 to 2 must match the engine's FontSubstitutionType.
      get { WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType ret = mOptions.FontSubstitution; GC.KeepAlive(mDoc); return (XSaveOptions.FontSubstitutionType)ret; }
      set { mOptions.FontSubstitution = (WebAlvetor.ABCpdf14.XSaveOptions.FontSubstitutionType)value; GC.KeepAlive(mDoc); }
    }
  }
}

namespace WebAlvetor.ABCpdf9 {
  /// <summary>XSaveTemplateData Class.</summary>
  [Category("Component"), Description("XSaveTemplateData Class.")]
  public sealed class XSaveTemplateData {
    /// <summary>The template that specifies one page per frame.</summary>
    [Category("Settings"), Description("The template that specifies one page per frame.")]
    public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";
    // Members ***************************************
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal MSaveTemplateData _data;
    // Constructor ****************************************
    /// <summary>XSaveTemplateData constructor.</summary>
    [Category("Settings"), Description("XSaveTemplateData constructor.")]
    public XSaveTemplateData(){
      // Every instance starts with its own new template data object.
      _data = new MSaveTemplateData();
    }
    // Properties ****************************************
    /// <summary>The measurement horizontal resolution.</summary>
    [Category("Settings"), Description("The measurement horizontal resolution.")]
    public double MeasureDpiX{
      // Read-only; it changes only through SetMeasureResolution.
      get { return _data.MeasureDpiX; }
    }
    /// <summary>The vertical measurement resolution.</summary>
    [Category("Settings"), Description("The vertical measurement resolution.")]
    public double MeasureDpiY{
      get { return _data.MeasureDpiY; }
    }
    /// <summary>The smoothing for displaying images.</summary>
    [Category("Settings"), Description("The smoothing for displaying images.")]
    public RasterSmoothing ImageDisplaySmoothing{
      // The smoothing enum is converted by number in both directions, so the two enums must keep
      // matching values.
      get { return (RasterSmoothing)_data.ImageDisplaySmoothing; }
      set { _data.ImageDisplaySmoothing = (WebAlvetor.ABCpdf14.RasterSmoothing)value; }
    }
    /// <summary>The JPEG quality level.</summary>
    [Category("Settings"), Description("The JPEG quality level.")]
    public int JpegQuality{
      get { return _data.JpegQuality; }
      set { _data.JpegQuality = value; }
    }
    /// <summary>Whether JPEG images are re-encoded in JPEG.</summary>
    [Category("Settings"), Description("Whether JPEG images are re-encoded in JPEG.")]
    public bool ReencodeJpeg{
      get { return _data.ReencodeJpeg; }
      set { _data.ReencodeJpeg = value; }
    }
    // Methods *******************************************
    /// <summary>Sets the measurement resolutions.</summary>
    [Category("Settings"), Description("Sets the measurement resolutions.")]
    public void SetMeasureResolution(double dpi) {
      // A single value sets both measurement resolutions, X and Y.
      _data.SetMeasureResolution(dpi);
    }
    /// <summary>Sets the measurement resolutions.</summary>
    [Category("Settings"), Description("Sets the measurement resolutions.")]
    public void SetMeasureResolution(double dpiX, double dpiY) {
      _data.SetMeasureResolution(dpiX, dpiY);
    }
  }
}
namespace WebAlvetor.ABCpdf9{
/// <summary>XSettings Class.</summary>
[Category("Component"), Description("XSettings Class.")]
public static class XSettings{
  /// <summary>The current license for the software.</summary>
  [Category("Settings"), Description("The current license for the software.")]
  [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
  public static string License{
    // Returns the same text as LicenseDescription; the setter passes the value straight to the
    // engine.
    get { return NSettings.get_License(); }
    set { NSettings.put_License(value); }
  }
  /// <summary>The current feature level for the software.</summary>
  [Category("Settings"), Description("The current feature level for the software.")]
  public static LicenseType LicenseType{
    // The cast is by number, so this LicenseType enum must keep the engine's values.
    get { return (LicenseType)NSettings.LicenseType; }
  }
  /// <summary>The current license for the software.</summary>
  [Category("Settings"), Description("The current license for the software.")]
  public static string LicenseDescription{
    get { return NSettings.get_License(); }
  }
  /// <summary>The current licensee for the software.</summary>
  [Category("Settings"), Description("The current licensee for the software.")]
  public static string Licensee{
    get { return NSettings.get_Licensee(); }
  }
  /// <summary>Whether to log errors in the Application Event Log.</summary>
  [Category("Settings"), Description("Whether to log errors in the Application Event Log.")]
  public static bool LogErrors{
    get { return NSettings.LogErrors; }
    set { NSettings.LogErrors = value; }
  }
  /// <summary>The software version.</summary>
  [Category("Settings"), Description("The software version.")]
  public static int Version{
    // If the native entry point is missing, 0 is returned instead of an exception, so callers must
    // read 0 as an unknown version.
    get { try{ return NSettings.Version; }catch(EntryPointNotFoundException){ } return 0; }
  }
  /// <summary>Register and install trial license.</summary>
  [Category("Settings"), Description("Register and install trial license.")]
  public static void Register(){
    NSettings.Register();
  }
  /// <summary>A trial license key used for remote deployment.</summary>
  [Category("Settings"), Description("A trial license key used for remote deployment.")]
  public static string Key{
    get { return NSettings.get_Key(); }
  }
  /// <summary>Install a license. Return true if license is valid.</summary>
  [Category("Settings"), Description("Install a license. Return true if license is valid.")]
  public static bool InstallLicense(string license) {
    // True only when the install succeeds and the license then checks valid; the second check runs
    // only if the install succeeded.
    return NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid();
  }
  /// <summary>Install a redistribution license. Return true if license is valid.</summary>
  [Category("Settings"), Description("Install a redistribution license. Return true if license is valid.")]
  public static bool InstallRedistributionLicense(string license){
    // Behaves the same as InstallLicense; both install with the system flag off.
    return NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid();
  }
  /// <summary>Install a trial license.</summary>
  [Category("Settings"), Description("Install a trial license.")]
  public static bool InstallTrialLicense(string license){
    // Also requires the installed license to check valid before returning true.
    return NSettings.InstallTrialLicense(license) && NSettings.get_LicenseValid();
  }
  /// <summary>Install a system license. Return true if license is installed.</summary>
  [Category("Settings"), Description("Install a system license. Return true if license is installed.")]
  public static bool InstallSystemLicense(string license){
    // Passing true installs at system level, and the result does not include a validity check,
    // unlike the other install methods.
    return NSettings.InstallLicense(license, true);
  }
  /// <summary>Set the application configuration section.</summary>
  [Category("Settings"), Description("Set the application configuration section.")]
  public static void SetConfigSection(WebAlvetor.ABCpdf14.ConfigSection section) {
    // The section is stored in the shared ConfigSettings instance, so it affects the whole
    // process.
    ConfigSettings.Instance.SetSection(section);
  }
  /// <summary>Whether the current license is valid in this particular process.</summary>
  [Category("Settings"), Description("Whether the current license is valid in this particular process.")]
  public static bool LicenseValid{
    // Validity is queried afresh on every read.
    get { return NSettings.get_LicenseValid(); }
  }
}
}
