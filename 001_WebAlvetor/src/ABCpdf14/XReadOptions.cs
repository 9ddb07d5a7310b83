/*
 * Imports documents and images into a Doc, and builds XImage placeholders for later embedding, all
 * driven by one set of read settings. The public Read overloads pass through DoRead, which clears
 * the Doc, wraps foreign exceptions and disposes the result image. DoRead then calls a per-input
 * _Read that resolves a Default module with TryGetReadModule and dispatches on the module to a
 * format reader. The NewImageFrom* methods run the same detection but write the detected module
 * back into readModule. AddImageObject and IsUnmanaged later read readModule to decide how the
 * placeholder image is embedded, so that order of calls matters. Equals, GetHashCode and Clone
 * compare, hash and copy the stored settings, and the two nested adapters expose these options and
 * a Doc to the Office import code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14 {
  /// <summary>
  /// Settings for read operations.
  /// </summary>
  [Category("Settings")]
  [Description("Settings for read operations.")]
  public sealed class XReadOptions : IDisposable, IEquatable<XReadOptions> {
    /// <summary>
    /// Configured module; Default makes each read detect the format. NewImageFromFile,
    /// NewImageFromData and NewImageFromStream overwrite it with the detected module. After that,
    /// later reads through this object skip detection, and AddImageObject and IsUnmanaged use the
    /// stored value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ReadModuleType readModule;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private BookmarkType bookmarks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ContentItemType contentItem;

    /// <summary>
    /// Passed to PDF reads, to the PDF reopened by _ReadConvertedImage, to the print-to-XPS
    /// conversion, and to XpsAny imports when the operation has no password of its own.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string password;
    /// <summary>
    /// Used only for byte-array and stream input, where there is no path. It supplies the extension
    /// for detection, the name of temporary files, and the base URI for SWF imports.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string fileExtension;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool preserveTransparency;

    /// <summary>
    /// Milliseconds: _PrepareSwfOperation converts it with TicksPerMillisecond. Converted-image
    /// reads reject zero or negative values.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int timeout;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool enableMSOfficeMacros;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool makeFieldNamesUnique;
    /// <summary>
    /// Optional caller-supplied import operation. _PrepareSwfOperation and _PrepareXPSOperation
    /// reuse it without disposing it, but Dispose on this object does dispose it. It must match the
    /// module in use, or reads throw InappropriateOperationForModule.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Operation operation;

    /// <summary>
    /// SWF frame to import. _PrepareSwfOperation clamps it with Math.Max(1, frame), so 0 or a
    /// negative value selects frame 1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long frame;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ListDictionary openOfficeParameters;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<string, string> msOfficeParameters;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool addForms;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool addLinks;

    /// <summary>
    /// Touched only by Equals, GetHashCode and Clone within this class.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ListDictionary extraParameters;

    /// <summary>
    /// Page size for SVG reads and for the RTF conversion page. When it is set to null,
    /// _CreateDefaultMSOfficeImportRtfParameters falls back to an "auto" PDFRect.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XRect defaultRect = new XRect("auto");

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool shrinkToFit;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string defaultFont;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string log;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool repair;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int skipRevisions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool openPortfolios;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double dotsPerInch;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ErrorHandlingType errorHandling;

    /// <summary>
    /// When true, an "swf" extension maps to FlashNative instead of SwfVector in TryGetReadModule.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool preferFlashOverVectorSWFModule;

    /// <summary>
    /// Starts true. It reaches the Office import as UseCommandUris through MSOfficeReadOptions.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool richConversion = true;

    /// <summary>
    /// When set, _TryDoRead loads the image but does not expand its frames into pages. DoRead also
    /// passes this value to the result's DisposeImage.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool imageDelayLoad;

    /// <summary>
    /// XReadOptions constructor.
    /// </summary>
    [Category("Settings")]
    [Description("XReadOptions constructor.")]
    public XReadOptions() {
      // Default means the first read detects the format from bytes and extension. richConversion
      // and defaultRect get their defaults at their declarations.
      readModule = ReadModuleType.Default;
      // 60000 milliseconds, that is 60 seconds, for external converters and SWF imports.
      timeout = 60000;
      makeFieldNamesUnique = true;
      // Each instance gets its own dictionaries, so changing one options object's parameters does
      // not affect another's.
      openOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
      msOfficeParameters = new Dictionary<string, string>();
      shrinkToFit = true;
      defaultFont = "auto";
      openPortfolios = true;
      dotsPerInch = 96;
      errorHandling = ErrorHandlingType.OutputUntilError;
    }

    /// <summary>
    /// Whether to prefer the native Flash module over the vector SWF module.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool PreferFlashOverVectorSWFModule {
      // Read by TryGetReadModule only when the extension is "swf".
      get { return preferFlashOverVectorSWFModule; }
      set { preferFlashOverVectorSWFModule = value; }
    }

    /// <summary>
    /// Dispose of the XReadOptions.
    /// </summary>
    [Category("Settings")]
    [Description("Dispose of the XReadOptions.")]
    public void Dispose() {
      // Dispose also releases an Operation the caller assigned, so assigning one hands its
      // disposal to this object. Clearing the field makes a second Dispose call do nothing.
      if (operation != null) {
        operation.Dispose();
        operation = null;
      }
    }

    /// <summary>
    /// The module to use.
    /// </summary>
    [Category("Settings")]
    [Description("The module to use.")]
    public ReadModuleType ReadModule {
      // Writing Default here restores automatic detection after a NewImageFrom* call has stored a
      // concrete module.
      get { return readModule; }
      set { readModule = value; }
    }

    /// <summary>
    /// Bookmark creation strategy.
    /// </summary>
    [Category("Settings")]
    [Description("Bookmark creation strategy.")]
    public BookmarkType Bookmarks {
      get { return bookmarks; }
      set { bookmarks = value; }
    }

    /// <summary>
    /// Content items to process.
    /// </summary>
    [Category("Settings")]
    [Description("Content items to process.")]
    public ContentItemType ContentItem {
      get { return contentItem; }
      set { contentItem = value; }
    }

    /// <summary>
    /// The error-handling option.
    /// </summary>
    [Category("Settings")]
    [Description("The error-handling option.")]
    public ErrorHandlingType ErrorHandling {
      // Stored, compared, hashed and copied here; the readers that act on it are outside this
      // class.
      get { return errorHandling; }
      set { errorHandling = value; }
    }

    /// <summary>
    /// The password needed to read the source.
    /// </summary>
    [Category("Settings")]
    [Description("The password needed to read the source.")]
    public string Password {
      get { return password; }
      set { password = value; }
    }

    /// <summary>
    /// The file extension when the source is specified not with a path or a file name.
    /// </summary>
    [Category("Settings")]
    [Description("The file extension when the source is specified not with a path or a file name.")]
    public string FileExtension {
      get { return fileExtension; }
      set { fileExtension = value; }
    }

    /// <summary>
    /// The import warning and information log.
    /// </summary>
    [Category("Settings")]
    [Description("The import warning and information log.")]
    public string Log {
      // Cleared at the start of every read and NewImageFrom* call. AddImageObject sets it from the
      // added object's "Log" info, turning an empty string into null.
      get { return log; }
      internal set { log = value; }
    }

    /// <summary>
    /// Indicates whether the transparency of raster images should be preserved.
    /// </summary>
    [Category("Settings")]
    [Description("Indicates whether the transparency of raster images should be preserved.")]
    public bool PreserveTransparency {
      get { return preserveTransparency; }
      set { preserveTransparency = value; }
    }

    /// <summary>
    /// The timeout for external components.
    /// </summary>
    [Category("Settings")]
    [Description("The timeout for external components.")]
    public int Timeout {
      // In milliseconds. Zero or less makes _ReadConvertedImage and
      // _ReadConvertedImageForOpenOffice throw before converting.
      get { return timeout; }
      set { timeout = value; }
    }

    /// <summary>
    /// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
    /// </summary>
    /// 
    /// <remarks>
    /// Please note that macros can be enabled only if macro security is set to low or medium or if the code is signed by a trusted source. 
    /// Also, if the security is set to medium, you will have to press a confirmation button for each file.
    /// </remarks>
    [Category("Settings")]
    [Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
    public bool EnableMSOfficeMacros {
      get { return enableMSOfficeMacros; }
      set { enableMSOfficeMacros = value; }
    }

    /// <summary>
    /// Whether the values of form elements with the same name are distinct.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the values of form elements with the same name are distinct.")]
    public bool MakeFieldNamesUnique {
      get { return makeFieldNamesUnique; }
      set { makeFieldNamesUnique = value; }
    }

    /// <summary>
    /// The Operation to use.
    /// </summary>
    [Category("Settings")]
    [Description("The Operation to use.")]
    public Operation Operation {
      // The setter does not dispose a previous operation. Whatever is assigned last is what
      // Dispose releases.
      get { return operation; }
      set { operation = value; }
    }

    /// <summary>
    /// The frame to be read from a multiple frame image such as a movie.
    /// </summary>
    [Category("Settings")]
    [Description("The frame to be read from a multiple frame image such as a movie.")]
    public long Frame {
      // Only SWF imports read this, through the clamp in _PrepareSwfOperation. Image frames chosen
      // at embedding time come from XImage.Frame instead.
      get { return frame; }
      set { frame = value; }
    }

    /// <summary>
    /// Whether form fields should be live.
    /// </summary>
    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    public bool AddForms {
      get { return addForms; }
      set { addForms = value; }
    }

    /// <summary>
    /// Whether links should be live.
    /// </summary>
    [Category("Settings")]
    [Description("Whether links should be live.")]
    public bool AddLinks {
      get { return addLinks; }
      set { addLinks = value; }
    }

    /// <summary>
    /// OpenOffice.org PDF conversion control parameters.
    /// </summary>
    [Category("Settings")]
    [Description("OpenOffice.org PDF conversion control parameters.")]
    public ListDictionary OpenOfficeParameters {
      get { return openOfficeParameters; }
      set { openOfficeParameters = value; }
    }

    /// <summary>
    /// MS Office PDF conversion control parameters.
    /// </summary>
    [Category("Settings")]
    [Description("MS Office PDF conversion control parameters.")]
    public Dictionary<string, string> MSOfficeParameters {
      get { return msOfficeParameters; }
      set { msOfficeParameters = value; }
    }

    /// <summary>
    /// Whether to do rich conversion of documents.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to do rich conversion of documents.")]
    public bool RichConversion {
      get { return richConversion; }
      set { richConversion = value; }
    }

    /// <summary>
    /// The default document size for documents that do not specify a size.
    /// </summary>
    [Category("Settings")]
    [Description("The default document size for documents that do not specify a size.")]
    public XRect DefaultRect {
      get { return defaultRect; }
      set { defaultRect = value; }
    }

    /// <summary>
    /// Whether to try and determine the document size based on the size of the content.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to try and determine the document size based on the size of the content.")]
    public bool ShrinkToFit {
      get { return shrinkToFit; }
      set { shrinkToFit = value; }
    }

    /// <summary>
    /// The font to use for text that does not specify a font.
    /// </summary>
    [Category("Settings")]
    [Description("The font to use for text that does not specify a font.")]
    public string DefaultFont {
      get { return defaultFont; }
      set { defaultFont = value; }
    }

    /// <summary>
    /// Set this to prevent images with multiple frames from being exploded into multiple pages.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool ImageDelayLoad {
      get { return imageDelayLoad; }
      set { imageDelayLoad = value; }
    }

    /// <summary>
    /// Perform extra checks when reading, for importing non-compliant PDF documents.
    /// </summary>
    [Category("Settings")]
    [Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
    [Obsolete("Use 'Repair' instead.")]
    public bool ExtraChecks {
      // Shares the repair field with Repair, so setting either property changes both.
      get { return repair; }
      set { repair = value; }
    }

    /// <summary>
    /// As far as possible, silently repair corrupt PDF documents during the read process.
    /// </summary>
    [Category("Settings")]
    [Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
    public bool Repair {
      get { return repair; }
      set { repair = value; }
    }

    /// <summary>
    /// Skip back a number of revisions when reading an incrementally saved PDF document.
    /// </summary>
    [Category("Settings")]
    [Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
    public int SkipRevisions {
      get { return skipRevisions; }
      set { skipRevisions = value; }
    }

    /// <summary>
    /// Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
    public bool OpenPortfolios {
      // When true, ReadPortfolio replaces a PDF portfolio with its default embedded document after
      // a PDF read.
      get { return openPortfolios; }
      set { openPortfolios = value; }
    }

    /// <summary>
    /// The default resolution to use for the import.
    /// </summary>
    [Category("Settings")]
    [Description("The default resolution to use for the import.")]
    public double DotsPerInch {
      get { return dotsPerInch; }
      set { dotsPerInch = value; }
    }

    /// <summary>
    /// Clear cached data and terminate worker threads and worker processes for a read module.
    /// </summary>
    [Category("Operation")]
    [Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
    public bool ClearCache() {
      // Acts only when readModule is MSOffice; with Default or any other module nothing is cleared
      // and false is returned. After a NewImageFrom* call, readModule holds the detected module,
      // which decides the outcome here.
      if (readModule == ReadModuleType.MSOffice) {
        MSOfficeApplicationPool.Instance.CleanUp();
        MSOfficeUtils.ClearOfficeInfo();
        return true;
      }

      return false;
    }

    internal void Read(Doc doc, string path) {
      // The three single-argument overloads wrap the read with a temporary XReadResult. That
      // result is disposed even when the read throws, so callers that don't need the result leak
      // nothing.
      XReadResult tr = new XReadResult(96, 96);
      try {
        Read(doc, path, tr);
      }
      finally {
        ((IDisposable)tr).Dispose();
      }
    }

    internal void Read(Doc doc, byte[] data) {
      XReadResult tr = new XReadResult(96, 96);
      try {
        Read(doc, data, tr);
      }
      finally {
        ((IDisposable)tr).Dispose();
      }
    }

    internal void Read(Doc doc, Stream stream) {
      XReadResult tr = new XReadResult(96, 96);
      try {
        Read(doc, stream, tr);
      }
      finally {
        ((IDisposable)tr).Dispose();
      }
    }

    internal void Read(Doc doc, string path, XReadResult result) {
      // The method group _Read binds to the overload whose second parameter matches T, here the
      // string-path one.
      DoRead<string>(doc, path, result, _Read);
    }

    internal void Read(Doc doc, byte[] data, XReadResult result) {
      DoRead<byte[]>(doc, data, result, _Read);
    }

    internal void Read(Doc doc, Stream stream, XReadResult result) {
      DoRead<Stream>(doc, stream, result, _Read);
    }

    // NOTE: Common flow control for Read* methods.
    private void DoRead<T>(Doc docOut, T inputData, XReadResult tr, Action<Doc, T, XReadResult> action) {
      try {
        // The Doc is emptied before any reader runs, so every module starts from a blank document.
        docOut.Clear();
        action(docOut, inputData, tr);
      }
      catch (PDFException) {
        // PDFException passes through unchanged; any other exception is converted by Transcode, so
        // callers see only PDFException.
        throw;
      }
      catch (Exception ex) {
        throw PDFException.Transcode(ex, true);
      }
      finally {
        // Runs whether the read succeeded or failed, handing the delay-load flag to the result
        // image's disposal.
        tr.DisposeImage(ImageDelayLoad);
      }
    }

    private void _Read(Doc doc, string path, XReadResult tr) {
      // Works on a local copy, so a Default setting stays Default in the field and every call
      // through _Read detects again.
      ReadModuleType originalModule = readModule;

      log = null;

      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      // Lower-cased, so "Report.PDF" records ".pdf". Detection may overwrite this with the
      // extension matching the content it sniffs.
      tr.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();

      // Reads 256 bytes to sniff the format when detecting, otherwise a single byte. The path is
      // passed as complete and the data as partial, so the probe in TryGetReadModule uses the
      // path.
      byte[] data = FileUtils.ReadPartialDataFromFile(path, originalModule == ReadModuleType.Default ? 256 : 1);

      if (originalModule == ReadModuleType.Default) {
        originalModule = GetReadModule(path, data, null, false, true, tr);
      }

      switch (originalModule) {
        // The SWF operation is prepared with setDoc true, so its handler adds a placeholder object
        // for the first frame that matches.
        case ReadModuleType.SwfVector: {
          bool needDispose;
          SwfImportOperation oper = _PrepareSwfOperation(null, true, out needDispose);

          // The Doc to use is on the Doc property, we exchange this
          // on the operation to trick it into working with the Doc
          // we want to work with.
          Doc swd = oper.Doc;
          try {
            doc.Clear();
            oper.Doc = doc;
            oper.Import(path);
          }
          finally {
            // Restoring the operation's own Doc keeps a caller-supplied operation usable for its
            // own purposes after this read.
            oper.Doc = swd;

            // Only an operation created by _PrepareSwfOperation is disposed here; a caller's
            // operation stays alive.
            if (needDispose) {
              oper.Dispose();
            }
          }

          // Aligns the Doc's Rect with the MediaBox of the current page, if the import left one
          // selected.
          _EvaluateMediaBox(doc);
          break;
        }

        case ReadModuleType.MSOffice: {
          ReadOffice(doc, path);
          break;
        }

        case ReadModuleType.WordGlue: {
          ReadWordGlue(doc, path);
          break;
        }

        case ReadModuleType.RichTextFormat: {
          _ReadConvertedDocForRTF(doc, path);
          break;
        }

        case ReadModuleType.Xps: {
          ReadXPS(doc, path, true);
          break;
        }

        case ReadModuleType.XpsAny: {
          ReadXPSAny(doc, path, true);
          break;
        }

        case ReadModuleType.OpenOffice: {
          ReadOpenOffice(doc, path);
          break;
        }

        case ReadModuleType.Svg: {
          ReadSVG(doc, path);
          break;
        }

        case ReadModuleType.Pdf: {
          // ReadPDFDoc returns an error message, or null on success; the false argument marks the
          // path as not a temporary file.
          string error = doc.ReadPDFDoc(path, password, false, this);
          if (error != null) {
            throw PDFException.Create(error);
          }

          // May replace the Doc's content with the default document embedded in a portfolio.
          ReadPortfolio(doc);
          break;
        }

        case ReadModuleType.Eps: {
          doc.ReadEPSDoc(path, null, null, this, tr);
          break;
        }

        // These image modules go through _TryDoRead, which turns each frame into a page sized from
        // its pixel dimensions and resolution. If detection already probed the file into tr.Image,
        // that image is reused.
        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          _TryDoRead(doc, path, null, null, originalModule, tr);
          break;
        }

        // Reached only when readModule holds a value not handled above.
        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      // Recorded only after a successful dispatch; a throwing reader leaves the result's module
      // unset by this method.
      tr.ActualReadModule = originalModule;
    }

    /// <summary>
    /// Builds an XImage describing the source without adding it to a Doc; AddImageObject embeds it
    /// later. Detection works as in _Read for a path.
    /// </summary>
    internal XImage NewImageFromFile(string path, XReadResult result) {
      ReadModuleType originalModule = readModule;

      log = null;

      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();

      byte[] data = FileUtils.ReadPartialDataFromFile(path, originalModule == ReadModuleType.Default ? 256 : 1);

      if (originalModule == ReadModuleType.Default) {
        originalModule = GetReadModule(path, data, null, false, true, result);
      }

      // Stores the detected module in the field. The _CopyInput lambda, AddImageObject and
      // IsUnmanaged rely on this, and later reads through this object no longer auto-detect.
      readModule = originalModule;

      XImage ret;

      switch (originalModule) {
        case ReadModuleType.SwfVector: {
          // A caller-supplied operation must be an SwfImportOperation, because AddImageObject will
          // import the SWF through it.
          if (operation != null && !(operation is SwfImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          // The stream is opened only to read the SWF header and is closed afterwards. The image
          // keeps the path so AddImageObject can import the file again.
          using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
            XImage img = _ReadComplexImage(fs);
            img.mReadPath = path;
            ret = img;
          }

          break;
        }

        case ReadModuleType.Xps: {
          if (operation != null && !(operation is XpsImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          // Imports the XPS into a scratch Doc only to capture its page count and size; the image
          // keeps the path.
          return _ReadComplexImage(path);
        }

        case ReadModuleType.XpsAny: {
          if (operation != null && !(operation is XpsImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          // XPS-family files are read directly; anything else is first printed to a temporary XPS
          // that the image then owns.
          return _ReadConvertedImage(path);
        }

        case ReadModuleType.MSOffice: {
          // The file goes through the Office importer into a new Doc, and the image wraps that
          // Doc.
          return _ReadConvertedImageForRTF(path);
        }

        case ReadModuleType.WordGlue: {
          return _ReadConvertedImageForWordGlue(path);
        }

        case ReadModuleType.RichTextFormat: {
          // The RTF is converted into a fresh Doc, which the returned image keeps as its source.
          return _ReadConvertedImage(_ReadConvertedDocForRTF(new Doc(), path));
        }

        case ReadModuleType.OpenOffice: {
          return _ReadConvertedImageForOpenOffice(path);
        }

        case ReadModuleType.Svg: {
          return _ReadConvertedImageForSVG(path);
        }

        case ReadModuleType.Pdf: {
          // False: the path belongs to the caller, so it is neither deleted on failure nor handed
          // to the Doc as a temporary file.
          return _ReadConvertedImage(path, false);
        }

        case ReadModuleType.Default:
        case ReadModuleType.Eps:
        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          // No data is read here; the image only records the module and this options object, and
          // the pixel work happens when it is embedded.
          return _CopyInput(path, (img, input, opts) => img.mReadModule = opts.readModule);
        }

        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      return ret;
    }

    private void _Read(Doc doc, byte[] data, XReadResult tr) {
      ReadModuleType originalModule = readModule;

      log = null;

      if (data == null) {
        throw new ArgumentNullException("data", "data cannot be null");
      }

      // May be null for byte input. Detection may replace it with the extension of the content it
      // sniffs.
      tr.ActualFileExtension = fileExtension;

      if (originalModule == ReadModuleType.Default) {
        // There is no path, so the path counts as incomplete and the data as complete, which lets
        // the image probe use the whole array.
        originalModule = GetReadModule(null, data, null, true, false, tr);
      }

      switch (originalModule) {
        case ReadModuleType.SwfVector: {
          // Re-enters the stream Read, which clears the Doc again and, if the field still holds
          // Default, detects again on the stream.
          using (MemoryStream ms = new MemoryStream(data, false)) {
            Read(doc, ms);
          }

          break;
        }

        case ReadModuleType.MSOffice: {
          // The Office and OpenOffice converters pick the file type from the temporary file's
          // name, so the extension is validated first.
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          // The temporary file exists only for the read and is disposed as the using block ends.
          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ReadOffice(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.WordGlue: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ReadWordGlue(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.RichTextFormat: {
          _ReadConvertedDocForRTF(doc, data);
          break;
        }

        case ReadModuleType.Xps: {
          ReadXPS(doc, data, true);
          break;
        }

        case ReadModuleType.XpsAny: {
          // The temporary file needs a name extension for the converter, and no default is
          // available for this module.
          if (fileExtension == null) {
            throw PDFException.Create("An unambiguous content type was not found while trying to read the document");
          }

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ReadXPSAny(doc, tf.Path, true);
          }
          break;
        }

        case ReadModuleType.OpenOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ReadOpenOffice(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.Svg: {
          // With no extension given, ".svg" is used so the SVG reader receives a suitably named
          // file.
          using (TempFile tf = TempFile.FromData(fileExtension ?? ".svg", data)) {
            ReadSVG(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.Pdf: {
          // PDF bytes are read in memory, without a temporary file.
          string error = doc.ReadPDFDoc(data, password, this);
          if (error != null) {
            throw PDFException.Create(error);
          }

          ReadPortfolio(doc);
          break;
        }

        case ReadModuleType.Eps: {
          doc.ReadEPSDoc(null, data, null, this, tr);
          break;
        }

        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          _TryDoRead(doc, null, data, null, originalModule, tr);
          break;
        }

        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      tr.ActualReadModule = originalModule;
    }

    /// <summary>
    /// Same flow as NewImageFromFile for a byte array. Modules that need a file on disk write one
    /// and, where the image must reopen it later, detach it so it outlives this call.
    /// </summary>
    internal XImage NewImageFromData(byte[] data, XReadResult result) {
      XImage ret;

      ReadModuleType originalModule = readModule;

      log = null;

      if (data == null) {
        throw new ArgumentNullException("data", "data cannot be null");
      }

      result.ActualFileExtension = fileExtension;

      if (originalModule == ReadModuleType.Default) {
        originalModule = GetReadModule(null, data, null, true, false, result);
      }

      readModule = originalModule;

      switch (originalModule) {
        case ReadModuleType.SwfVector: {
          if (operation != null && !(operation is SwfImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          // The MemoryStream is not disposed on success because the image keeps it for
          // AddImageObject's later import. It is disposed here only if the header read fails.
          MemoryStream ms = new MemoryStream(data, false);
          try {
            XImage img = _ReadComplexImage(ms);
            img.mReadStream = ms;
            return img;
          }
          catch {
            ms.Dispose();
            throw;
          }
        }

        case ReadModuleType.Xps: {
          if (operation != null && !(operation is XpsImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          using (TempFile tf = TempFile.FromData(".xps", data)) {
            XImage img = _ReadComplexImage(tf.Path);
            // Detach takes the file out of the using block's cleanup, and mOwnPath makes the image
            // responsible for it.
            img.mReadPath = tf.Detach();
            img.mOwnPath = true;
            ret = img;
          }

          break;
        }

        case ReadModuleType.XpsAny: {
          if (operation != null && !(operation is XpsImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          if (fileExtension == null) {
            throw PDFException.Create("An unambiguous content type was not found while trying to read the document");
          }

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ret = _ReadConvertedImage(tf.Path);
            // An XPS extension reads the temporary file itself, which the image then owns.
            if (ret.mReadPath == tf.Path) {
              ret.mReadPath = tf.Detach();
              ret.mOwnPath = true;
            }
          }

          break;
        }

        case ReadModuleType.MSOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            // The converted Doc is held by the image, so the temporary input file can be removed
            // when the block ends.
            ret = _ReadConvertedImageForRTF(tf.Path);
          }

          break;
        }

        case ReadModuleType.WordGlue: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ret = _ReadConvertedImageForWordGlue(tf.Path);
          }

          break;
        }

        case ReadModuleType.RichTextFormat: {
          return _ReadConvertedImage(_ReadConvertedDocForRTF(new Doc(), data));
        }

        case ReadModuleType.OpenOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromData(fileExtension, data)) {
            ret = _ReadConvertedImageForOpenOffice(tf.Path);
          }

          break;
        }

        case ReadModuleType.Svg: {
          using (TempFile tf = TempFile.FromData(fileExtension ?? ".svg", data)) {
            ret = _ReadConvertedImageForSVG(tf.Path);
          }

          break;
        }

        case ReadModuleType.Pdf: {
          using (TempFile tf = TempFile.FromData(".pdf", data)) {
            // The detached file goes to _ReadConvertedImage with true, which deletes it on failure
            // or passes it to the Doc via SetTempFile on success.
            ret = _ReadConvertedImage(tf.Detach(), true);
          }

          break;
        }

        case ReadModuleType.Default:
        case ReadModuleType.Eps:
        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          return _CopyInput(data, (img, input, opts) => img.mReadModule = opts.readModule);
        }

        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      return ret;
    }

    private void _Read(Doc doc, Stream stream, XReadResult tr) {
      ReadModuleType originalModule = readModule;

      log = null;

      if (stream == null) {
        throw new ArgumentNullException("stream", "stream cannot be null");
      }

      tr.ActualFileExtension = fileExtension;

      // Holds a seekable copy of the stream when detection needs one; the PDF branch reuses this
      // variable.
      MemStream msSafe = null;

      if (originalModule == ReadModuleType.Default) {
        // Detection must read ahead and rewind, so a non-seekable stream is copied and the copy is
        // used from here on.
        msSafe = FileUtils.CopyIfNotSeekable(stream);
        if (msSafe != null) {
          stream = msSafe;
        }

        // Reads at most 256 bytes from the current position. For example, 100 bytes left gives a
        // 100-byte array, and 0 or fewer gives an empty array.
        long doStream = stream.Position;
        long doLen2 = stream.Length - doStream;
        int div = (int)(doLen2 >= 256 ? 256 : doLen2 <= 0 ? 0 : doLen2);
        byte[] data = new byte[div];
        stream.Read(data, 0, data.Length);

        // Rewinds so the chosen reader starts at the same position the caller handed in.
        stream.Position = doStream;
        originalModule = GetReadModule(null, data, stream, true, true, tr);
      }

      switch (originalModule) {
        case ReadModuleType.SwfVector: {
          bool needDispose;
          SwfImportOperation oper = _PrepareSwfOperation(null, true, out needDispose);

          // The Doc to use is on the Doc property, we exchange this
          // on the operation to trick it into working with the Doc
          // we want to work with.
          Doc swd = oper.Doc;
          try {
            doc.Clear();
            oper.Doc = doc;
            // Builds a base URI from the extension: "swf" or ".swf" both become "file.swf", made
            // absolute by XPath.GetFullPath and turned into a URI. With no extension, no base URI
            // is passed.
            oper.Import(stream, string.IsNullOrEmpty(fileExtension) ? null : new Uri(XPath.GetFullPath(fileExtension[0] == '.' ? "file" + fileExtension : "file." + fileExtension)).AbsoluteUri);
          }
          finally {
            oper.Doc = swd;

            if (needDispose) {
              oper.Dispose();
            }
          }

          _EvaluateMediaBox(doc);
          break;
        }

        case ReadModuleType.MSOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ReadOffice(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.WordGlue: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ReadWordGlue(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.RichTextFormat: {
          _ReadConvertedDocForRTF(doc, stream);
          break;
        }

        case ReadModuleType.Xps: {
          ReadXPS(doc, stream, true);
          break;
        }

        case ReadModuleType.XpsAny: {
          if (fileExtension == null) {
            throw PDFException.Create("An unambiguous content type was not found while trying to read the document");
          }

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ReadXPSAny(doc, tf.Path, true);
          }

          break;
        }

        case ReadModuleType.OpenOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ReadOpenOffice(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.Svg: {
          using (TempFile tf = TempFile.FromStream(fileExtension ?? ".svg", stream)) {
            ReadSVG(doc, tf.Path);
          }

          break;
        }

        case ReadModuleType.Pdf: {
          // A value of -1 means the size limit has not been fetched yet. Seekable streams are
          // checked before any copying, and the limit is fetched in the same condition.
          long maxLen = -1;
          if (stream.CanSeek) {
            if (stream.Length - stream.Position > (maxLen = doc.mDoc.PdfMaxLen)) {
              throw PDFException.Create(DocRes.ReadOptions.PdfStreamSizeExceedsMaximum);
            }
          }

          // Keeps the Doc reachable until after its native document has been used in the check
          // above.
          GC.KeepAlive(doc);

          // A MemStream is read directly; any other stream is first copied into a MemStream.
          MemStream ms = stream as MemStream;
          if (ms == null) {
            if (msSafe != null) {
              msSafe.Dispose();
            }

            try {
              // A non-seekable stream has unknown length, shown by -1. The initial capacity is
              // clamped to 0 in that case.
              long svLen = stream.CanSeek ? (long)(stream.Length - stream.Position) : -1;

              msSafe = new MemStream(Math.Max(0, svLen));

              if (maxLen < 0) {
                maxLen = doc.mDoc.PdfMaxLen;
              }

              GC.KeepAlive(doc);
              // Copies the remaining stream into the buffer, passing the expected length and the
              // size limit fetched above.
              FileUtils.StreamToStream(stream, msSafe, svLen, maxLen);
              msSafe.Position = 0;
            }
            catch (PDFException) {
              throw;
            }
            catch (Exception ex) {
              throw PDFException.Transcode(ex, true);
            }

            ms = msSafe;
          }

          // The second argument is true when the MemStream is the copy made here rather than the
          // caller's own stream.
          string error = doc.ReadPDFDoc(ms, ReferenceEquals(ms, msSafe), password, this);
          if (error != null) {
            throw PDFException.Create(error);
          }

          ReadPortfolio(doc);
          break;
        }

        case ReadModuleType.Eps: {
          doc.ReadEPSDoc(null, null, stream, this, tr);
          break;
        }

        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          _TryDoRead(doc, null, null, stream, originalModule, tr);
          break;
        }

        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      tr.ActualReadModule = originalModule;
    }

    /// <summary>
    /// Same flow as NewImageFromFile for a stream. SWF images keep a reference to the stream, while
    /// other file-based modules copy it to a temporary file first.
    /// </summary>
    internal XImage NewImageFromStream(Stream stream, XReadResult result) {
      XImage ret;

      ReadModuleType originalModule = readModule;

      log = null;

      if (stream == null) {
        throw new ArgumentNullException("stream", "stream cannot be null");
      }

      result.ActualFileExtension = fileExtension;

      MemStream ms = null;

      if (originalModule == ReadModuleType.Default) {
        ms = FileUtils.CopyIfNotSeekable(stream);
        if (ms != null) {
          stream = ms;
        }

        long doStream = stream.Position;
        long doLen2 = stream.Length - doStream;
        int div = (int)(doLen2 >= 256 ? 256 : doLen2 <= 0 ? 0 : doLen2);
        byte[] data = new byte[div];
        stream.Read(data, 0, data.Length);

        stream.Position = doStream;
        originalModule = GetReadModule(null, data, stream, true, true, result);
      }

      readModule = originalModule;

      switch (originalModule) {
        case ReadModuleType.SwfVector: {
          if (operation != null && !(operation is SwfImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          // The image keeps this stream, either the caller's or the detection copy, so it must
          // stay open until AddImageObject has run.
          XImage img = _ReadComplexImage(stream);
          img.mReadStream = stream;
          return img;
        }

        case ReadModuleType.Xps: {
          if (operation != null && !(operation is XpsImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          // The stream is copied to a temporary XPS file, which the image then owns after Detach.
          using (TempFile tf = TempFile.FromStream(".xps", stream)) {
            XImage img = _ReadComplexImage(tf.Path);
            img.mReadPath = tf.Detach();
            img.mOwnPath = true;
            ret = img;
          }

          break;
        }

        case ReadModuleType.XpsAny: {
          if (operation != null && !(operation is XpsImportOperation)) {
            throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
          }

          if (fileExtension == null) {
            throw PDFException.Create("An unambiguous content type was not found while trying to read the document");
          }

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ret = _ReadConvertedImage(tf.Path);
            // An XPS extension reads the temporary file itself, which the image then owns.
            if (ret.mReadPath == tf.Path) {
              ret.mReadPath = tf.Detach();
              ret.mOwnPath = true;
            }
          }

          break;
        }

        case ReadModuleType.MSOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ret = _ReadConvertedImageForRTF(tf.Path);
          }

          break;
        }

        case ReadModuleType.WordGlue: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ret = _ReadConvertedImageForWordGlue(tf.Path);
          }

          break;
        }

        case ReadModuleType.RichTextFormat: {
          return _ReadConvertedImage(_ReadConvertedDocForRTF(new Doc(), stream));
        }

        case ReadModuleType.OpenOffice: {
          FileUtils.EnsureGoodFileExtension(fileExtension, "fileExtension");

          using (TempFile tf = TempFile.FromStream(fileExtension, stream)) {
            ret = _ReadConvertedImageForOpenOffice(tf.Path);
          }

          break;
        }

        case ReadModuleType.Svg: {
          using (TempFile tf = TempFile.FromStream(fileExtension ?? ".svg", stream)) {
            ret = _ReadConvertedImageForSVG(tf.Path);
          }

          break;
        }

        case ReadModuleType.Pdf: {
          using (TempFile tf = TempFile.FromStream(".pdf", stream)) {
            ret = _ReadConvertedImage(tf.Detach(), true);
          }

          break;
        }

        case ReadModuleType.Default:
        case ReadModuleType.Eps:
        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          return _CopyInput(stream, (img, input, opts) => img.mReadModule = opts.readModule);
        }

        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      return ret;
    }

    /// <summary>
    /// Creates an empty XImage, lets the action fill it from the input and options, then ties the
    /// image to this options object.
    /// </summary>
    private XImage _CopyInput<T>(T input, Action<XImage, T, XReadOptions> action) {
      XImage ret = new XImage();
      action(ret, input, this);
      ret.mReadOptions = this;
      return ret;
    }

    /// <summary>
    /// Runs after a PDF read. It looks up the "DefaultDocument" name in the catalog's embedded
    /// files and re-reads the Doc from that file.
    /// </summary>
    private void ReadPortfolio(Doc doc) {
      if (!OpenPortfolios) {
        return;
      }

      // An empty or missing name means the PDF is not treated as a portfolio, and the Doc is left
      // as read.
      string defDoc = doc.GetInfo(doc.Root, "DefaultDocument");

      if (string.IsNullOrEmpty(defDoc)) {
        return;
      }

      IDictionary<string, FileSpecification> ef = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
      FileSpecification fs = null;

      // If the named file is missing, the embedded file whose key sorts first by ordinal
      // comparison is used. For keys "b.pdf" and "A.pdf" that is "A.pdf", because upper case sorts
      // before lower case.
      if (!ef.TryGetValue(defDoc, out fs)) {
        List<KeyValuePair<string, FileSpecification>> efv = new List<KeyValuePair<string, FileSpecification>>(ef);

        efv.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));

        // With no embedded files at all, the Doc is reset to a single blank page.
        if (efv.Count == 0) {
          doc.Clear();
          doc.Page = doc.AddPage();

          return;
        }

        fs = efv[0].Value;
      }

      if (!fs.EmbeddedFile.Decompress()) {
        throw PDFException.Create("Could not decompress default document of PDF portfolio.");
      }

      try {
        // Reads with these same options, so the embedded file gets its own detection and, if it is
        // itself a portfolio, its own ReadPortfolio pass.
        doc.Read(fs.EmbeddedFile.GetData(), this);
      }
      catch (Exception ex) {
        throw PDFException.Create("Could not read default document of PDF portfolio.", ex);
      }
    }

    /// <summary>
    /// Whether to use low-level unmanaged surface to render the image returned by this instance of XReadOptions.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsUnmanaged {
      // True for Default, Eps and the raster and metafile modules; false for the SWF, XPS, Office,
      // OpenOffice, WordGlue, RTF, SVG, PDF and FlashNative modules.
      get { return readModule == ReadModuleType.Eps || readModule == ReadModuleType.Default || readModule == ReadModuleType.BasicImage || readModule == ReadModuleType.Tiff || readModule == ReadModuleType.Photoshop || readModule == ReadModuleType.Jpeg2000 || readModule == ReadModuleType.EmfVector || readModule == ReadModuleType.WebP || readModule == ReadModuleType.Png || readModule == ReadModuleType.Gif || readModule == ReadModuleType.Jpeg || readModule == ReadModuleType.Bmp; }
    }

    /// <summary>
    /// Embeds an XImage built by a NewImageFrom* call. It switches on the module stored in the
    /// field by that call and returns the new object's id. The Xps and XpsAny branches add pages
    /// instead and return 0.
    /// </summary>
    internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress, bool formXObjectOnly) {
      SwfImportOperation oper;

      int id = 0;
      switch (readModule) {
        case ReadModuleType.Default:
        case ReadModuleType.Eps:
        case ReadModuleType.BasicImage:
        case ReadModuleType.Tiff:
        case ReadModuleType.Photoshop:
        case ReadModuleType.Jpeg2000:
        case ReadModuleType.EmfVector:
        case ReadModuleType.WebP:
        case ReadModuleType.Png:
        case ReadModuleType.Gif:
        case ReadModuleType.Jpeg:
        case ReadModuleType.Bmp:
        case ReadModuleType.FlashNative: {
          id = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
          break;
        }

        case ReadModuleType.SwfVector: {
          // A one-element array that the SWF event handler fills with the placeholder id, since
          // the handler cannot return a value.
          int[] preAllocatedId = new int[1];
          // With setDoc true, the handler adds a placeholder object to the Doc swapped in below
          // when the selected frame is processed.
          oper = _PrepareSwfOperation(preAllocatedId, true, out bool needDispose);

          Doc origDoc = oper.Doc;
          try {
            oper.Doc = doc;
            // Images from a file keep a path; images from bytes or a stream keep a stream, which
            // is imported with a base URI built from the extension.
            if (image.mReadPath != null) {
              oper.Import(image.mReadPath);
            } else {
              oper.Import(image.mReadStream, string.IsNullOrEmpty(fileExtension) ? null : new Uri(XPath.GetFullPath(fileExtension[0] == '.' ? "file" + fileExtension : "file." + fileExtension)).AbsoluteUri);
            }
          }
          finally {
            oper.Doc = origDoc;

            if (needDispose) {
              oper.Dispose();
            }
          }

          // Still 0 if no frame matched the selected frame number.
          id = preAllocatedId[0];
          break;
        }

        case ReadModuleType.Xps: {
          // Imports only the page equal to the image's Frame into the Doc, without clearing it; id
          // stays 0.
          ReadXPS(doc, image.mReadPath, false, image.Frame);
          break;
        }

        case ReadModuleType.XpsAny: {
          ReadXPSAny(doc, image.mReadPath, false, image.Frame);
          break;
        }

        case ReadModuleType.OpenOffice:
        case ReadModuleType.Pdf:
        case ReadModuleType.Svg:
        case ReadModuleType.MSOffice:
        case ReadModuleType.WordGlue:
        case ReadModuleType.RichTextFormat: {
          // These modules need the Doc that the NewImageFrom* call converted the source into.
          if (image.mReadDoc == null) {
            throw PDFException.Create(DocRes.ReadOptions.ImageCouldNotBeLoaded);
          }

          // A selection with no area is passed as null, so the whole page is used.
          XRect sel = image.Selection.HasArea ? image.Selection : null;
          id = doc.AddImageDoc(image.mReadDoc, image.Frame, sel);
          break;
        }

        default: {
          throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
        }
      }

      // Refreshes Log from the added object, so it reflects only the most recent embedding.
      log = doc.GetInfo(id, "Log");

      if (log == string.Empty) {
        log = null;
      }

      return id;
    }

    /// <summary>
    /// Reads only the SWF header from the start of the stream. It fills frame count, frame rate and
    /// frame size, and sets fixed resolution values.
    /// </summary>
    private XImage _ReadComplexImage(Stream def) {
      Debug.Assert(def != null);

      // Rewinds because the header must be read from the stream's beginning, whatever position the
      // caller left.
      if (def.Position != 0) {
        def.Seek(0, SeekOrigin.Begin);
      }

      SwfHeader sh = new SwfHeader();

      using (SwfReader r = new SwfReader(def, true)) {
        if (r.ReadFullHeader(ref sh, out _) is string err) {
          throw PDFException.Create(err);
        }
      }

      return new XImage {
        mReadOptions = this,
        mFrameCount = sh.FrameCount,
        mFrameRate = sh.FrameRate.Float,
        mWidth = sh.FrameBounds.Width,
        mHeight = sh.FrameBounds.Height,
        mHRes = 1920,
        mVRes = 1920
      };
    }

    /// <summary>
    /// Imports the whole XPS into a throwaway Doc only to capture its page count and size through
    /// the event. The operation and scratch Doc are disposed before returning.
    /// </summary>
    private XImage _ReadComplexImage(string path) {
      XpsImportOperation operation = null;
      Doc scratchDoc = null;

      // NOTE: image MUST NOT be disposed, it is returned.
      XImage image = null;

      try {
        // Created here, not through _PrepareXPSOperation, so a caller's Operation is never
        // involved in this measurement.
        operation = new XpsImportOperation {
          AddAnnotations = addLinks ? XpsImportOperation.AnnotationFlags.Link | XpsImportOperation.AnnotationFlags.WidgetAnnotation : 0,
        };

        // The handler fills in image, which is assigned before Import starts, so the handler never
        // sees a null image.
        operation.ProcessingObject += (sender, e) => {
          // Record the page count and size of the document on the image.
          image.mFrameCount = e.Info.PageCount.GetValueOrDefault();
          // Missing values become 0, and each processed object overwrites the fields, so the last
          // event's values remain.
          image.mWidth = e.Info.Width.GetValueOrDefault();
          image.mHeight = e.Info.Height.GetValueOrDefault();
          image.mHRes = 72;
          image.mVRes = 72;
        };

        scratchDoc = new Doc();

        // Created just before Import so that no event can reach the handler while image is null.
        image = new XImage();
        operation.Import(scratchDoc, path);
      }
      catch {
        // On exception, dispose of the image.
        if (image != null) {
          image.Dispose();
        }

        throw;
      }
      finally {
        if (operation != null) {
          operation.Dispose();
        }

        if (scratchDoc != null) {
          scratchDoc.Dispose();
        }
      }

      // Set only after a successful import, so a failed import leaves nothing to clean but the
      // disposed image.
      image.mReadOptions = this;
      image.mReadPath = path;

      return image;
    }

    /// <summary>
    /// XPS and OXPS files are read directly. Other files are printed to a temporary XPS, whose
    /// ownership passes to the returned image.
    /// </summary>
    private XImage _ReadConvertedImage(string path) {
      if (Utilities.HasFileExtension(path, ".xps", ".oxps")) {
        return _ReadComplexImage(path);
      }

      if (timeout <= 0) {
        throw PDFException.Create("Timeout must be set when reading images from converted sources.");
      }

      Doc into = null;
      TempFile tempXps = new TempFile(".xps");

      try {
        into = new Doc();

        // Converts the source file into the temporary XPS path with the configured timeout,
        // password and macro setting.
        XUtils.PrintToXps(into.mDoc, timeout, path, tempXps.Path, ".xps", password, enableMSOfficeMacros);
        GC.KeepAlive(into);

        XImage image = _ReadComplexImage(tempXps.Path);
        // Detach stops the finally block's Dispose from removing the file, which the image now
        // owns.
        image.mReadPath = tempXps.Detach();
        image.mOwnPath = true;

        return image;
      }
      finally {
        // If successfully transferred, there will be nothing to delete.
        tempXps.Dispose();

        if (into != null) {
          into.Dispose();
        }
      }
    }

    private XImage _ReadConvertedImageForOpenOffice(string path) {
      if (timeout <= 0) {
        throw PDFException.Create("Timeout must be set when reading images from converted sources.");
      }

      // The filled Doc is not disposed here: the returned image keeps it as its source.
      Doc into = new Doc();
      ReadOpenOffice(into, path);
      return _ReadConvertedImage(into);
    }

    private XImage _ReadConvertedImageForSVG(string path) {
      Doc into = new Doc();
      ReadSVG(into, path);
      return _ReadConvertedImage(into);
    }

    private XImage _ReadConvertedImageForRTF(string path) {
      Doc into = new Doc();
      ReadOffice(into, path);
      return _ReadConvertedImage(into);
    }

    private XImage _ReadConvertedImageForWordGlue(string path) {
      Doc into = new Doc();
      ReadWordGlue(into, path);
      return _ReadConvertedImage(into);
    }

    /// <summary>
    /// Opens a PDF into a new Doc for an image. When tempFile is true the path is a file this class
    /// created, so it is deleted on failure or handed to the Doc on success.
    /// </summary>
    private XImage _ReadConvertedImage(string path, bool tempFile) {
      Doc into = null;

      try {
        into = new Doc();
        // A fresh options object carries only the Pdf module and the password, so other settings
        // here, such as Repair or OpenPortfolios, keep their defaults for this read.
        XReadOptions opt = new XReadOptions();
        try {
          opt.ReadModule = ReadModuleType.Pdf;
          opt.Password = password;
          into.Read(path, opt);
        }
        finally {
          opt.Dispose();
        }
      }
      catch {
        if (tempFile) {
          if (File.Exists(path)) {
            File.Delete(path);
          }
        }

        if (into != null) {
          into.Dispose();
        }

        throw;
      }

      if (tempFile) {
        // From here on the Doc is responsible for the temporary PDF file.
        into.SetTempFile(path);
      }

      return _ReadConvertedImage(into);
    }

    /// <summary>
    /// Wraps a filled Doc as an image measured in points. For example, a 612 by 792 MediaBox gives
    /// width 612 and height 792 at resolution 72, that is 8.5 by 11 inches. The selection starts as
    /// the full page.
    /// </summary>
    private XImage _ReadConvertedImage(Doc src) {
      XImage ret = new XImage {
        mFrameCount = src.PageCount,
      };

      DirectRect rcSrc = src.MediaBox.DirectRect;
      ret.mWidth = rcSrc.Width;
      ret.mHeight = rcSrc.Height;
      ret.mHRes = 72;
      ret.mVRes = 72;
      ret.mReadDoc = src;
      ret.mReadOptions = this;
      ret.Selection.SetRect(0, 0, ret.mWidth, ret.mHeight);

      return ret;
    }

    private static void _EvaluateMediaBox(Doc doc) {
      // Zero means no current page, so there is no MediaBox to copy.
      if (doc.Page == 0) {
        return;
      }

      doc.Rect.SetRect(doc.MediaBox);
    }

    /// <summary>
    /// Returns the caller's SwfImportOperation unchanged when one is set; the caller must not
    /// dispose it. Otherwise it builds one that imports only the selected frame and, when setDoc is
    /// true, first adds a sized placeholder object.
    /// </summary>
    private SwfImportOperation _PrepareSwfOperation(int[] preAllocatedId, bool setDoc, out bool needDispose) {
      if (operation != null) {
        SwfImportOperation ret = operation as SwfImportOperation;
        if (ret == null) {
          throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
        }
        else {
          needDispose = false;
        }

        return ret;
      }

      // Frame numbers start at 1, so frame 0 gives 1 and frame 3 gives 3.
      long tf = Math.Max(1, frame);
      // Captured by the handler and cleared after the first matching event, so only one
      // placeholder is added.
      bool preProcess = setDoc;

      SwfImportOperation oper = new SwfImportOperation {
        Timeout = TimeSpan.FromTicks(timeout * TimeSpan.TicksPerMillisecond)
      };

      oper.ProcessingObject += (sender, e) => {
        // Cancels every object that does not belong to the selected frame.
        if (e.Info.FrameNumber != tf) {
          e.Cancel = true;
          return;
        }

        if (preProcess) {
          // In case of New*, we need to assure the new image has the info it needs before handing it out to the world, this is the way.

          int tid = -1;

          bool locDispose;
          // This is a recursive call with setDoc false. It returns a new operation without
          // preprocessing, whose Doc is not set. The object is added to this operation's Doc:
          // during a Read or an AddImage, this is the Doc that was swapped in, so the placeholder
          // lands in the target document.
          SwfImportOperation loc = _PrepareSwfOperation(preAllocatedId, false, out locDispose);

          try {
            Doc doc = oper.Doc;
            // The placeholder goes into whatever Doc the operation holds when the event fires,
            // which is the target Doc swapped in by Read or AddImageObject.
            int id = doc.Add();
            tid = id;

            doc.SetInfo(id, "Width", e.Info.Width.GetValueOrDefault());
            doc.SetInfo(id, "Height", e.Info.Height.GetValueOrDefault());
            // The frame info carries no resolution, so the placeholder records ImageRes and is
            // never given a zero resolution.
            doc.SetInfo(id, "ImageRes", 1);

            // Placeholder info is written before the frame content, so a NewImage caller can read
            // Width and Height at once.
            doc.SetInfo(id, "RefNum", -1);
          }
          finally {
            if (locDispose) {
              loc.Dispose();
            }
          }

          // Reports the id to AddImageObject; during a Read no array is passed and the id is
          // dropped.
          if (preAllocatedId != null) {
            preAllocatedId[0] = tid;
          }

          preProcess = false;
        }
      };

      needDispose = true;
      return oper;
    }

    /// <summary>
    /// Reuses a caller's XpsImportOperation, which the caller must not dispose. Otherwise it builds
    /// one that keeps only page frame when frame is positive, and keeps all pages when frame is 0
    /// or -1.
    /// </summary>
    private XpsImportOperation _PrepareXPSOperation(int frame, out bool needDispose) {
      if (operation != null) {
        XpsImportOperation ret = operation as XpsImportOperation;
        if (ret == null) {
          throw PDFException.Create(DocRes.ReadOptions.InappropriateOperationForModule);
        }
        else {
          needDispose = false;
        }

        return ret;
      }

      // With AddLinks set, link and widget annotations are imported; otherwise no annotation flags
      // are set.
      XpsImportOperation oper = new XpsImportOperation {
        AddAnnotations = addLinks ? XpsImportOperation.AnnotationFlags.Link | XpsImportOperation.AnnotationFlags.WidgetAnnotation : 0
      };

      oper.ProcessingObject += (sender, e) => {
        if (frame > 0 && e.Info.PageNumber != frame) {
          e.Cancel = true;
        }
      };

      needDispose = true;
      return oper;
    }

    private void ReadXPS(Doc doc, string path, bool clear) {
      ReadXPS(doc, path, clear, -1);
    }

    private void ReadXPS(Doc doc, Stream stream, bool clear) {
      using (TempFile tf = TempFile.FromStream(".xps", stream)) {
        ReadXPS(doc, tf.Path, true);
      }
    }

    private void ReadXPS(Doc doc, byte[] data, bool clear) {
      using (TempFile tf = TempFile.FromData(".xps", data)) {
        ReadXPS(doc, tf.Path, true);
      }
    }

    /// <summary>
    /// Imports an XPS file into the Doc, optionally clearing it first. A positive frame imports
    /// only that page.
    /// </summary>
    private void ReadXPS(Doc doc, string path, bool clear, int frame) {
      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      bool needDispose;
      XpsImportOperation oper = _PrepareXPSOperation(frame, out needDispose);

      try {
        if (clear) {
          doc.Clear();
        }

        oper.Import(doc, path);
      }
      finally {
        if (needDispose) {
          oper.Dispose();
        }
      }

      // After a full import the first page is selected; a single-frame import leaves the current
      // page as the importer set it.
      if (frame < 1) {
        doc.PageNumber = 1;
      }
      _EvaluateMediaBox(doc);
    }

    private void ReadXPSAny(Doc doc, string path, bool clear) {
      ReadXPSAny(doc, path, clear, -1);
    }

    private void ReadXPSAny(Doc doc, string path, bool clear, int frame) {
      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      bool needDispose;
      XpsImportOperation oper = _PrepareXPSOperation(frame, out needDispose);

      // The operation's own password is saved and restored, so a caller-supplied operation is
      // unchanged after the call.
      string svPassword = oper.Password;

      try {
        if (clear) {
          doc.Clear();
        }

        // Fills in this object's password only when the operation has none, so an explicit
        // operation password wins.
        if (string.IsNullOrEmpty(oper.Password)) {
          oper.Password = password;
        }

        // Converts any supported source through the timeout-bounded import rather than reading XPS
        // only.
        oper.ImportAny(doc, path, timeout);
      }
      finally {
        oper.Password = svPassword;

        if (needDispose) {
          oper.Dispose();
        }
      }

      if (frame < 1) {
        doc.PageNumber = 1;
      }
      _EvaluateMediaBox(doc);
    }

    private void ReadOpenOffice(Doc doc, string path) {
      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      doc.ReadOfficeDoc(path, false, this);
    }

    private void ReadOffice(Doc doc, string path) {
      // The Office importer works through the two adapters, which forward Doc calls and option
      // values to the real objects.
      Importer.Import(new DocForMSOffice(doc), path, new MSOfficeReadOptions(this));
    }

    private ImportRtfTaskParameters _CreateDefaultMSOfficeImportRtfParameters() {
      double width, height;

      // With a null DefaultRect the page size comes from an "auto" PDFRect; otherwise from
      // DefaultRect's width and height.
      if (defaultRect == null) {
        PDFRect rtf = new PDFRect("auto");
        width = rtf.Width;
        height = rtf.Height;
      }
      else {
        SizeD sd = defaultRect.DirectRect.GetSize();
        width = sd.Width;
        height = sd.Height;
      }

      ImportRtfTaskParameters prs = new ImportRtfTaskParameters(width, height);
      return prs;
    }

    private Doc _ReadConvertedDocForRTF(Doc doc, string path) {
      ImportRtfTaskParameters prs = _CreateDefaultMSOfficeImportRtfParameters();
      // The RTF task produces XPS bytes, which ReadXPS writes to a temporary file and imports with
      // the Doc cleared.
      ReadXPS(doc, ImportRtfTask.Run(prs.SetSource(path), timeout).Data, true);
      return doc;
    }

    private Doc _ReadConvertedDocForRTF(Doc doc, Stream stream) {
      ImportRtfTaskParameters prs = _CreateDefaultMSOfficeImportRtfParameters();
      ReadXPS(doc, ImportRtfTask.Run(prs.SetSource(stream), timeout).Data, true);
      return doc;
    }

    private Doc _ReadConvertedDocForRTF(Doc doc, byte[] data) {
      ImportRtfTaskParameters prs = _CreateDefaultMSOfficeImportRtfParameters();
      ReadXPS(doc, ImportRtfTask.Run(prs.SetSource(data), timeout).Data, true);
      return doc;
    }

    private void ReadWordGlue(Doc doc, string path) {
      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      // Cleared here because WordGlue input can arrive without going through DoRead, for example
      // from the image paths.
      doc.Clear();
      WordGlueUtils.Read(doc, path);
    }

    private void ReadSVG(Doc doc, string path) {
      if (path == null) {
        throw new ArgumentNullException("path", "path cannot be null");
      }

      // The SVG reader gets the page size, shrink-to-fit, default font and resolution settings
      // from this object.
      doc.ReadSVGDoc(
        path,
        false,
        defaultRect,
        shrinkToFit,
        defaultFont,
        dotsPerInch
      );
    }

    /// <summary>
    /// With a Doc, this loads the input as an image and lays out one page per frame. With a null
    /// Doc it is a probe for detection: errors are swallowed, a stream's position is restored on
    /// failure, and the result only reports whether an image loaded.
    /// </summary>
    private bool _TryDoRead(Doc doc, string path, byte[] data, Stream stream, ReadModuleType? hint, XReadResult tr) {
      Debug.Assert(!(path != null && data != null && stream != null));

      XReadOptions xroToUse = null;

      // An image left in the result by a successful detection probe is reused, so the file is not
      // decoded twice.
      if (tr.Image == null) {
        bool success = false;
        long origPos = -1;
        try {
          tr.Image = new XImage();

          if (path != null) {
            tr.Image.SetFileUnmanaged(path, xroToUse);
          }
          else if (data != null) {
            tr.Image.SetDataUnmanaged(data, xroToUse);
          }
          else if (stream != null) {
            if (stream.CanSeek) {
              origPos = stream.Position;
            }
            // The stream position is saved first so a failed probe can rewind for the next
            // detection step.
            tr.Image.SetStreamUnmanaged(stream, xroToUse, true);
          }

          // Loading counts as success only if at least one frame was found.
          if (tr.Image.FrameCount > 0) {
            success = true;
          }
        }
        catch {
          // In probe mode the exception is swallowed and the method simply returns false.
          if (doc != null) {
            throw;
          }
        }
        finally {
          // Any partly loaded image is disposed and cleared, so a later call starts fresh.
          if (!success) {
            if (tr.Image != null) {
              tr.Image.Dispose();
              tr.Image = null;
            }
          }
        }

        if (!success) {
          if (doc == null && origPos >= 0) {
            stream.Position = origPos;
          }
        }
      }

      // Skipped under ImageDelayLoad, which keeps the image in the result without laying out
      // pages.
      if (doc != null && tr.Image != null && !ImageDelayLoad) {
        doc.Clear();

        for (int fr = 1, frs = tr.Image.FrameCount; fr <= frs; ++fr) {
          tr.Image.Frame = fr;

          double orig;
          double scaled;
          double xTargetDim = tr.Image.Width;
          double xTargetRez = tr.Image.HRes;
          double normXTargetRez = ImageUtils.NormalizeReadResolution(xTargetRez);
          // Pixels are converted to points at 72 per inch. For example, 1200 pixels at a
          // normalized 300 gives 1200 * 72 / 300 = 288 points.
          scaled = xTargetDim * 72d / normXTargetRez;
          orig = scaled;

          double yTargetDim = tr.Image.Height;
          double yTargetRez = tr.Image.VRes;
          double normYTargetRez = ImageUtils.NormalizeReadResolution(yTargetRez);
          scaled = yTargetDim * 72d / normYTargetRez;

          // Each page gets a MediaBox from its frame's size before the frame image is added onto
          // it.
          doc.MediaBox.SetSides(0, 0, orig, scaled);
          doc.Rect.String = doc.MediaBox.String;
          doc.Page = doc.AddPage();
          doc.AddImageObject(tr.Image, preserveTransparency);
        }

        // Selects the first page and matches Rect to its MediaBox for the caller.
        doc.PageNumber = 1;
        doc.Rect.String = doc.MediaBox.String;
      }

      return tr.Image != null;
    }

    /// <summary>
    /// Same detection as TryGetReadModule but throws UnknownImportModule when nothing matches, so
    /// callers always get a concrete module.
    /// </summary>
    internal ReadModuleType GetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result) {
      ReadModuleType? rt = TryGetReadModule(path, data, stream, pathIsIncomplete, dataIsIncomplete, result);
      if (rt == null) {
        throw PDFException.Create(DocRes.ReadOptions.UnknownImportModule);
      }
      return rt.Value;
    }

    /// <summary>
    /// Tries, in order: signatures in the first bytes; the extension; installed converters for
    /// office formats; a probe that opens the input as an image; errors for recognised formats
    /// whose converter is missing; and signatures in up to 100000 bytes. Returns null if nothing
    /// matches.
    /// </summary>
    internal ReadModuleType? TryGetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result) {
      // True when an unusual image decoder claims the extension. TIFF and WebP signatures are then
      // skipped, so the extension check returns BasicImage.
      bool isAtomicImage = IsPathAtomicImage(path);

      if (data != null) {
        // Signatures need more than 4 bytes; a 4-byte input skips straight to the extension
        // checks.
        if (data.Length > 4) {
          if (XUtils.StartsWithPdf(data)) {
            result.ActualFileExtension = ".pdf";
            return ReadModuleType.Pdf;
          }

          if (XUtils.StartsWithEps(data)) {
            result.ActualFileExtension = ".eps";
            return ReadModuleType.Eps;
          }

          if (XUtils.StartsWithRtf(data)) {
            result.ActualFileExtension = ".rtf";
            return ReadModuleType.RichTextFormat;
          }

          if (XUtils.StartsWithPsd(data)) {
            result.ActualFileExtension = ".psd";
            return ReadModuleType.Photoshop;
          }

          if (XUtils.StartsWithTiff(data) && !isAtomicImage) {
            result.ActualFileExtension = ".tif";
            return ReadModuleType.Tiff;
          }

          if (XUtils.StartsWithWebP(data) && !isAtomicImage) {
            result.ActualFileExtension = ".webp";
            return ReadModuleType.WebP;
          }

          if (XUtils.StartsWithJpeg2000(data)) {
            result.ActualFileExtension = ".jp2";
            return ReadModuleType.Jpeg2000;
          }

          if (XUtils.StartsWithPng(data)) {
            result.ActualFileExtension = ".png";
            return ReadModuleType.Png;
          }

          if (XUtils.StartsWithGif(data)) {
            result.ActualFileExtension = ".gif";
            return ReadModuleType.Gif;
          }

          if (XUtils.StartsWithJpeg(data)) {
            result.ActualFileExtension = ".jpg";
            return ReadModuleType.Jpeg;
          }

          if (XUtils.StartsWithBmp(data)) {
            result.ActualFileExtension = ".bmp";
            return ReadModuleType.Bmp;
          }

          if (XUtils.StartsWithEMF(data)) {
            result.ActualFileExtension = ".emf";
            return ReadModuleType.BasicImage;
          }

          if (XUtils.StartsWithWMF(data)) {
            result.ActualFileExtension = ".wmf";
            return ReadModuleType.BasicImage;
          }
        }
      }

      MSOfficeAppType msApp = MSOfficeAppType.None;

      bool msOfficeInstalled = false;
      bool openOfficeExt = false;
      bool wordGlueExt = false;

      // A path gives its lower-cased extension. Otherwise fileExtension is used without its
      // leading dot, so ".PDF" becomes "pdf", and a null or empty value stays as it is.
      string inKx = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(fileExtension) ? fileExtension : (fileExtension[0] == '.' ? fileExtension.Substring(1) : fileExtension).ToLowerInvariant();

      if (!string.IsNullOrEmpty(inKx)) {
        if (inKx == "pdf" || inKx == "spdf" || inKx == "fdf") {
          return ReadModuleType.Pdf;
        }

        if (inKx == "svg" || inKx == "svgz") {
          return ReadModuleType.Svg;
        }

        if (inKx == "xaml" || inKx == "xps") {
          return ReadModuleType.Xps;
        }

        if (inKx == "swf") {
          return PreferFlashOverVectorSWFModule ? ReadModuleType.FlashNative : ReadModuleType.SwfVector;
        }

        if (inKx == "ps" || inKx == "eps" || inKx == "ai") {
          return ReadModuleType.Eps;
        }

        if (inKx == "tif" || inKx == "tiff") {
          return ReadModuleType.Tiff;
        }

        if (inKx == "png") {
          return ReadModuleType.Png;
        }

        if (inKx == "gif") {
          return ReadModuleType.Gif;
        }

        if (inKx == "jpg" || inKx == "jpeg" || inKx == "jpe" || inKx == "jif" || inKx == "jfif" || inKx == "jfi") {
          return ReadModuleType.Jpeg;
        }

        if (inKx == "bmp" || inKx == "dib") {
          return ReadModuleType.Bmp;
        }

        if (inKx == "psd") {
          return ReadModuleType.Photoshop;
        }

        if (inKx == "rtf" || inKx == "rtfd") {
          return ReadModuleType.RichTextFormat;
        }

        // An Office extension maps to MSOffice only when the matching application and its
        // fixed-format add-in are both present. With the application but no add-in, later checks
        // can still choose XpsAny.
        msApp = MSOfficeUtils.ExtensionToApp(inKx);
        if (msApp != MSOfficeAppType.None) {
          msOfficeInstalled = MSOfficeUtils.MSOfficeInstalled(msApp);

          if (msOfficeInstalled && MSOfficeUtils.HasFixedFormatAddIn(msApp)) {
            return ReadModuleType.MSOffice;
          }
        }

        // OpenOffice is tried before WordGlue; each flag records that the extension was recognised
        // even if the tool is missing.
        if (OpenOfficeUtils.IsOpenOfficeExtension(inKx)) {
          openOfficeExt = true;

          if (OpenOfficeUtils.OpenOfficeInstalled) {
            return ReadModuleType.OpenOffice;
          }
        }

        if (WordGlueUtils.IsWordGlueExtension(inKx)) {
          wordGlueExt = true;

          if (WordGlueUtils.WordGlueInstalled) {
            return ReadModuleType.WordGlue;
          }
        }

        if (msApp != MSOfficeAppType.None && msOfficeInstalled) {
          return ReadModuleType.XpsAny;
        }

        if (isAtomicImage) {
          return ReadModuleType.BasicImage;
        }
      }

      // If we can't determine the read module from the file extension, try
      // to just open the file as an image regardless of the extension first.
      if ((!pathIsIncomplete || !dataIsIncomplete) || stream != null) {
        if (_TryDoRead(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, ReadModuleType.BasicImage, result)) {
          return ReadModuleType.BasicImage;
        }
      }

      // An extension claimed by all three converters is ambiguous. Otherwise the error names the
      // first converter, in this order, that would have handled it.
      if (msApp != MSOfficeAppType.None && openOfficeExt && wordGlueExt) {
        throw PDFException.Create("The specified import source is ambiguous (NBC M100.604.1)");
      }
      else if (msApp != MSOfficeAppType.None) {
        throw PDFException.Create(DocRes.ReadOptions.MSOfficeNotInstalled);
      }
      else if (openOfficeExt) {
        throw PDFException.Create(DocRes.ReadOptions.OpenOfficeNotInstalled);
      }
      else if (wordGlueExt) {
        throw PDFException.Create(DocRes.ReadOptions.WordGlueNotInstalled);
      }

      // Extends partial data to at least 100000 bytes for the later checks. For a seekable stream
      // it keeps the bytes already read and fetches the rest, then rewinds.
      if (dataIsIncomplete) {
        if (data == null || data.Length < 100000) {
          try {
            if (path != null) {
              data = FileUtils.ReadPartialDataFromFile(path, 100000);
            }
            else if (stream != null && stream.CanSeek) {
              long doStream = stream.Position;
              long doLen2 = stream.Length - doStream;
              // For example, with 256 bytes already read and 5000 left, div is 5000; the stream
              // skips 256 bytes and reads 4744 more.
              int div = (int)(doLen2 >= 100000 ? 100000 : doLen2 <= 0 ? 0 : doLen2);

              int curDataLen = data == null ? 0 : data.Length;

              if (curDataLen < div) {
                try {
                  if (curDataLen > 0) {
                    stream.Seek(curDataLen, SeekOrigin.Current);
                  }

                  byte[] newData = new byte[div];

                  if (curDataLen > 0) {
                    Array.Copy(data, 0, newData, 0, curDataLen);
                  }

                  stream.Read(newData, curDataLen, div - curDataLen);

                  data = newData;
                }
                finally {
                  stream.Position = doStream;
                }
              }
            }
          }
          catch {
            // Read errors are ignored; detection continues with the data available.
          }
        }
      }

      // A second signature pass over the longer data, ending with checks for PDF or EPS markers
      // anywhere in the buffer rather than only at the start.
      if (data != null) {
        if (data.Length > 4) {
          if (XUtils.StartsWithPdf(data)) {
            result.ActualFileExtension = ".pdf";
            return ReadModuleType.Pdf;
          }

          if (XUtils.StartsWithEps(data)) {
            result.ActualFileExtension = ".eps";
            return ReadModuleType.Eps;
          }

          if (XUtils.StartsWithPsd(data)) {
            result.ActualFileExtension = ".psd";
            return ReadModuleType.Photoshop;
          }

          if (XUtils.StartsWithTiff(data) && !isAtomicImage) {
            result.ActualFileExtension = ".tif";
            return ReadModuleType.Tiff;
          }

          if (XUtils.StartsWithJpeg2000(data)) {
            result.ActualFileExtension = ".jp2";
            return ReadModuleType.Jpeg2000;
          }

          if (XUtils.StartsWithRtf(data)) {
            result.ActualFileExtension = ".rtf";
            return ReadModuleType.RichTextFormat;
          }

          if (XUtils.StartsWithPng(data)) {
            result.ActualFileExtension = ".png";
            return ReadModuleType.Png;
          }

          if (XUtils.StartsWithGif(data)) {
            result.ActualFileExtension = ".gif";
            return ReadModuleType.Gif;
          }

          if (XUtils.StartsWithJpeg(data)) {
            result.ActualFileExtension = ".jpg";
            return ReadModuleType.Jpeg;
          }

          if (XUtils.StartsWithBmp(data)) {
            result.ActualFileExtension = ".bmp";
            return ReadModuleType.Bmp;
          }

          if (XUtils.ContainsPdf(data)) {
            result.ActualFileExtension = ".pdf";
            return ReadModuleType.Pdf;
          }

          if (XUtils.ContainsEps(data)) {
            result.ActualFileExtension = ".eps";
            return ReadModuleType.Eps;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Path.GetExtension keeps the dot, so the decoder's extension list is searched for a value
    /// such as ".heic". Common decoder families are excluded by name.
    /// </summary>
    private static bool IsPathAtomicImage(string path) {
      if (path == null) {
        return false;
      }

      string ext = Path.GetExtension(path);

      foreach (XSettings.Codec codec in XSettings.WicDecoders) {
        string cdName = codec.Name.ToUpperInvariant();
        if (
          !(
            cdName.StartsWith("PNG") ||
            cdName.StartsWith("GIF") ||
            cdName.StartsWith("JPEG") ||
            cdName.StartsWith("BMP") ||
            cdName.StartsWith("ICO") ||
            cdName.StartsWith("HD-PHOTO") ||
            cdName.StartsWith("TIFF") ||
            cdName.Contains("DDS")
          ) &&
          codec.Extensions.Contains(ext)
        ) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Test whether the two XReadOptions are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two XReadOptions are the same.")]
    public bool Equals(XReadOptions other) {
      // Compares the listed fields only. ShrinkToFit, OpenPortfolios, DotsPerInch, RichConversion
      // and the internal flags are not compared. The parameter dictionaries and the operation
      // compare by reference, so separate dictionaries with the same entries count as different.
      if (ReferenceEquals(this, other)) {
        return true;
      }

      return
        other != null && (
        this.addForms == other.addForms &&
        this.addLinks == other.addLinks &&
        this.bookmarks == other.bookmarks &&
        this.contentItem == other.contentItem &&
        this.defaultFont == other.defaultFont &&
        object.Equals(this.defaultRect, other.defaultRect) &&
        this.frame == other.frame &&
        this.enableMSOfficeMacros == other.enableMSOfficeMacros &&
        object.Equals(this.extraParameters, other.extraParameters) &&
        this.errorHandling == other.errorHandling &&
        this.repair == other.repair &&
        this.fileExtension == other.fileExtension &&
        this.log == other.log &&
        this.makeFieldNamesUnique == other.MakeFieldNamesUnique &&
        object.Equals(this.openOfficeParameters, other.openOfficeParameters) &&
        object.Equals(this.msOfficeParameters, other.msOfficeParameters) &&
        object.Equals(this.operation, other.operation) &&
        this.password == other.password &&
        this.preserveTransparency == other.preserveTransparency &&
        this.readModule == other.readModule &&
        this.skipRevisions == other.skipRevisions &&
        this.timeout == other.timeout
        );
    }

    /// <summary>
    /// Test whether the two read options are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two read options are the same.")]
    public override bool Equals(object obj) {
      // A null or non-XReadOptions argument becomes null through the as cast, which the typed
      // Equals treats as unequal.
      return Equals(obj as XReadOptions);
    }

    /// <summary>
    /// A hash code for the XReadOption.
    /// </summary>
    [Category("Settings")]
    [Description("A hash code for the XReadOption.")]
    public override int GetHashCode() {
      // Hashes exactly the fields Equals compares, starting from 17, so equal options give equal
      // hash codes.
      int ret = 17;
      Utilities.CombineHash(ref ret, this.addForms.GetHashCode());
      Utilities.CombineHash(ref ret, this.addLinks.GetHashCode());
      Utilities.CombineHash(ref ret, this.bookmarks.GetHashCode());
      Utilities.CombineHash(ref ret, this.contentItem.GetHashCode());
      Utilities.CombineHash(ref ret, this.defaultFont == null ? 0 : this.defaultFont.GetHashCode());
      Utilities.CombineHash(ref ret, this.defaultRect == null ? 0 : this.defaultRect.GetHashCode());
      Utilities.CombineHash(ref ret, this.frame.GetHashCode());
      Utilities.CombineHash(ref ret, this.enableMSOfficeMacros.GetHashCode());
      Utilities.CombineHash(ref ret, this.extraParameters == null ? 0 : this.extraParameters.GetHashCode());
      Utilities.CombineHash(ref ret, this.errorHandling.GetHashCode());
      Utilities.CombineHash(ref ret, this.repair.GetHashCode());
      Utilities.CombineHash(ref ret, this.fileExtension == null ? 0 : this.fileExtension.GetHashCode());
      Utilities.CombineHash(ref ret, this.log == null ? 0 : this.log.GetHashCode());
      Utilities.CombineHash(ref ret, this.makeFieldNamesUnique.GetHashCode());
      Utilities.CombineHash(ref ret, this.openOfficeParameters == null ? 0 : this.openOfficeParameters.GetHashCode());
      Utilities.CombineHash(ref ret, this.msOfficeParameters == null ? 0 : this.msOfficeParameters.GetHashCode());
      Utilities.CombineHash(ref ret, this.operation == null ? 0 : this.operation.GetHashCode());
      Utilities.CombineHash(ref ret, this.password == null ? 0 : this.password.GetHashCode());
      Utilities.CombineHash(ref ret, this.preserveTransparency.GetHashCode());
      Utilities.CombineHash(ref ret, this.readModule.GetHashCode());
      Utilities.CombineHash(ref ret, this.skipRevisions.GetHashCode());
      Utilities.CombineHash(ref ret, this.timeout.GetHashCode());
      return ret;
    }

    /// <summary>
    /// Creates a deep copy of the current XReadOptions.
    /// </summary>
    [Category("Settings")]
    [Description("Creates a deep copy of the current XReadOptions.")]
    public XReadOptions Clone() {
      // Dictionaries are rebuilt entry by entry and DefaultRect is cloned, so changing the clone's
      // collections does not touch this object. The Operation is not carried over, so disposing
      // the clone leaves this object's operation alone.
      XReadOptions ret = new XReadOptions {
        addForms = this.addForms,
        addLinks = this.addLinks,
        bookmarks = this.bookmarks,
        contentItem = this.contentItem,
        defaultFont = this.defaultFont,
        defaultRect = this.defaultRect == null ? null : defaultRect.Clone(),
        frame = this.frame,
        enableMSOfficeMacros = this.enableMSOfficeMacros,
        extraParameters = null
      };

      if (this.extraParameters != null) {
        ret.extraParameters = new ListDictionary();
        foreach (DictionaryEntry entry in this.extraParameters) {
          ret.extraParameters.Add(entry.Key, entry.Value);
        }
      }

      ret.errorHandling = errorHandling;
      ret.repair = this.repair;
      ret.fileExtension = this.fileExtension;
      ret.log = this.log;
      ret.makeFieldNamesUnique = this.makeFieldNamesUnique;
      ret.openOfficeParameters = null;

      if (this.openOfficeParameters != null) {
        ret.openOfficeParameters = new ListDictionary();
        foreach (DictionaryEntry entry in this.openOfficeParameters) {
          ret.openOfficeParameters.Add(entry.Key, entry.Value);
        }
      }

      ret.msOfficeParameters = null;

      if (this.msOfficeParameters != null) {
        ret.msOfficeParameters = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> entry in this.msOfficeParameters) {
          ret.msOfficeParameters.Add(entry.Key, entry.Value);
        }
      }

      ret.password = this.password;
      ret.preserveTransparency = this.preserveTransparency;
      ret.readModule = this.readModule;
      ret.skipRevisions = this.skipRevisions;
      ret.timeout = this.timeout;
      ret.shrinkToFit = this.shrinkToFit;
      ret.openPortfolios = this.openPortfolios;
      ret.dotsPerInch = this.dotsPerInch;
      ret.richConversion = this.richConversion;

      return ret;
    }

    /// <summary>
    /// Exposes these options to the Office importer through IReadOptions. Each property reads the
    /// live value, so changes made after construction are visible.
    /// </summary>
    private sealed class MSOfficeReadOptions : IReadOptions {
      private XReadOptions options;

      public MSOfficeReadOptions(XReadOptions options) {
        this.options = options;
      }

      public IDisposable BaseOptions {
        // The Office importer passes this back to DocForMSOffice.ReadPDFDoc, which casts it to
        // XReadOptions.
        get { return options; }
      }

      public BookmarkType Bookmarks {
        get { return options.Bookmarks; }
      }

      public ContentItemType ContentItem {
        get { return options.ContentItem; }
      }

      public string Password {
        get { return options.Password; }
      }

      public int Timeout {
        get { return options.Timeout; }
      }

      public bool EnableMSOfficeMacros {
        get { return options.EnableMSOfficeMacros; }
      }

      public bool MakeFieldNamesUnique {
        get { return options.MakeFieldNamesUnique; }
      }

      public long Frame {
        get { return options.Frame; }
      }

      public bool AddForms {
        get { return options.AddForms; }
      }

      public Dictionary<string, string> Parameters {
        get { return options.MSOfficeParameters; }
      }

      public bool UseCommandUris {
        // The Office importer's UseCommandUris setting is taken from RichConversion.
        get { return options.RichConversion; }
      }
    }

    /// <summary>
    /// Gives the Office importer the Doc operations it needs through IDoc, forwarding each call to
    /// the wrapped Doc.
    /// </summary>
    internal sealed class DocForMSOffice : Internal.MSOfficeDetails.IDoc {
      private Doc doc;

      public DocForMSOffice(Doc doc) {
        this.doc = doc;
      }

      public int Page {
        get { return doc.Page; }
        set { doc.Page = value; }
      }

      public int Root {
        get { return doc.Root; }
      }

      public int PageNumber {
        get { return doc.PageNumber; }
        set { doc.PageNumber = value; }
      }

      public int PageCount {
        get { return doc.PageCount; }
      }

      public NRect.D MediaBox {
        // Returns a new NRect.D built from the MediaBox rectangle, so changing it does not move
        // the page.
        get { return new NRect.D(doc.MediaBox.mRect); }
      }

      public void Delete(int id) {
        doc.Delete(id);
      }

      public string ReadPDFDoc(string path, string password, bool isTempFile, IReadOptions options) {
        // Recovers the XReadOptions behind the IReadOptions so the PDF read uses the same
        // settings.
        return doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions);
      }

      public void ReadXPSDoc(string path, IReadOptions options) {
        doc.ReadXPSDoc(path, false);
      }

      public string GetInfo(int id, string type) {
        return doc.GetInfo(id, type);
      }

      public int GetInfoInt(int id, string type) {
        return doc.GetInfoInt(id, type);
      }

      public double GetInfoDouble(int id, string type) {
        return doc.GetInfoDouble(id, type);
      }

      public void SetInfo(int id, string type, string info) {
        doc.SetInfo(id, type, info);
      }

      public void SetInfo(int id, string type, int info) {
        doc.SetInfo(id, type, info);
      }

      public void SetInfo(int id, string type, double info) {
        doc.SetInfo(id, type, info);
      }

      public void SetInfo(int id, string type, DateTime info) {
        doc.SetInfo(id, type, info);
      }

      public int AddFont(string font) {
        return doc.AddFont(font);
      }

      public int EmbedFont(string font, LanguageType language, bool vertical, bool subset) {
        return doc.EmbedFont(font, language, vertical, subset);
      }

      public int AddObject(string obj) {
        return doc.AddObject(obj);
      }

      public int AddNewBookmark() {
        // Creates a bookmark, attaches it to the Doc's outline and returns its object id for the
        // importer to fill in.
        Bookmark bm = Bookmark.Create();
        doc.Bookmark.Add(bm);
        return bm.ID;
      }
    }
  }
}
