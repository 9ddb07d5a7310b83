/*
 * Reads a document from a file path, a byte array or a stream into a Doc, or wraps it as an
 * XImage, using the settings this object holds. Each Doc read clears the Doc and resolves
 * ReadModuleType.Default to a concrete module: TryGetReadModule looks at magic bytes and the file
 * extension, and can also try loading the source as an image. It then sends the source to the
 * importer for that module. Sources without a path are often written to a TempFile, because the
 * Office, SVG and XPS-any importers take paths. The NewImageFrom methods build an XImage that
 * holds a path, stream or converted Doc, and they store the detected module in m_readModule.
 * AddImageObject later switches on m_readModule, so the same options object must be used to add
 * that image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf14;
using am = WebAlvetor.ABCpdf13.am;
using IO = System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13
{
    /// <summary>
    /// The read options for a Doc.
    /// </summary>
    [Category("Settings"), Description("Settings for read operations.")]
    public sealed class XReadOptions : IDisposable, IEquatable<XReadOptions>
    {
        /// <summary>
        /// Default means "detect". The NewImageFrom methods overwrite this field with the detected
        /// module, so IsUnmanaged and AddImageObject then see the concrete module rather than
        /// Default.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ReadModuleType m_readModule;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private BookmarkType m_bookmarks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ContentItemType m_contentItem;
        /// <summary>
        /// Passed to PDF reads, to printing non-XPS sources to XPS, and to XPS-any imports when the
        /// operation has no password of its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_password;
        /// <summary>
        /// Used when there is no path to supply an extension: for detection, for naming temporary
        /// files and for building a base URI for SWF imports. It may be given with or without a
        /// leading dot; TryGetReadModule strips the dot and lower-cases it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_fileExtension;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_preserveTransparency;
        /// <summary>
        /// Milliseconds. It is converted to TimeSpan ticks by multiplying by 10000, so the default
        /// of 60000 gives 600,000,000 ticks, which is 60 seconds. A value of zero or less makes the
        /// XpsAny and OpenOffice image paths throw before any conversion starts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int m_timeout;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_enableMSOfficeMacros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_makeFieldNamesUnique;
        /// <summary>
        /// When null, each import creates its own SWF or XPS operation and disposes it afterwards.
        /// When set, it must be the operation type the module expects or a PDFException is thrown.
        /// It is reused across imports and disposed only by Dispose.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Operation m_operation;
        /// <summary>
        /// Only the SWF path reads this value, and it is clamped to at least 1, so the default of 0
        /// selects frame 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long m_frame;
        /// <summary>
        /// Starts as a fresh default parameter list for each instance; Clone copies its entries
        /// into a new list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ListDictionary m_openOfficeParameters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<string, string> m_msOfficeParameters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_addForms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_addLinks;
        /// <summary>
        /// Compared in Equals, mixed into GetHashCode and copied entry by entry in Clone.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ListDictionary m_extraParameters;
        /// <summary>
        /// Null until the DefaultRect getter creates it. GetDefaultImportRtfTaskParameters reads
        /// the field directly, and SVG import receives it as it stands, so neither forces the lazy
        /// creation.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XRect m_defaultRect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_shrinkToFit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_defaultFont;
        /// <summary>
        /// Cleared at the start of every read and of every NewImageFrom call. It is set from the
        /// added object's info by AddImageObject, with an empty string stored as null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_log;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_repair;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int m_skipRevisions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_openPortfolios;
        /// <summary>
        /// Default resolution of 96 for the import; only the SVG import receives it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double m_defaultDotsPerInch;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ErrorHandlingType m_errorHandling;
        /// <summary>
        /// When true, ReadImage keeps the loaded image in the XReadResult without building pages.
        /// Read passes this flag to result.DisposeImage on every exit path.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_imageDelayLoad;
        /// <summary>
        /// Defaults to true. The Office importer sees it as UseCommandUris through the nested
        /// ReadOptions wrapper.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_richConversion = true;

        /// <summary>
        /// XReadOptions constructor.
        /// </summary>
        [Category("Settings"), Description("XReadOptions constructor.")]
        public XReadOptions()
        {
            // Defaults: detection, a 60-second timeout, unique field names, shrink-to-fit, opening
            // portfolios, 96 dpi and output until error. The SVG default font comes from a
            // built-in string.
            m_readModule = ReadModuleType.Default;
            m_timeout = 60000;
            m_makeFieldNamesUnique = true;
            m_openOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
            m_msOfficeParameters = new Dictionary<string, string>();
            m_shrinkToFit = true;
            m_defaultFont = am.bkj(1512987112);
            m_openPortfolios = true;
            m_defaultDotsPerInch = 96;
            m_errorHandling = ErrorHandlingType.OutputUntilError;
        }

        /// <summary>
        /// When true, a SWF extension makes detection return Default instead of SwfVector. The read
        /// switches then have no case for that result and throw.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool PreferFlashOverVectorSWFModule { set; get; }

        /// <summary>
        /// Dispose of the XReadOptions.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XReadOptions.")]
        public void Dispose()
        {
            // Disposes whatever Operation was assigned, including one supplied by the caller, and
            // clears the field so a second Dispose does nothing.
            if (m_operation != null)
            {
                m_operation.Dispose();
                m_operation = null;
            }
        }

        /// <summary>
        /// The module to use.
        /// </summary>
        [Category("Settings"), Description("The module to use.")]
        public ReadModuleType ReadModule
        {
            set { m_readModule = value; }
            get { return m_readModule; }
        }

        /// <summary>
        /// Bookmark creation strategy.
        /// </summary>
        [Category("Settings"), Description("Bookmark creation strategy.")]
        public BookmarkType Bookmarks
        {
            set { m_bookmarks = value; }
            get { return m_bookmarks; }
        }

        /// <summary>
        /// Content items to process.
        /// </summary>
        [Category("Settings"), Description("Content items to process.")]
        public ContentItemType ContentItem
        {
            set { m_contentItem = value; }
            get { return m_contentItem; }
        }

        /// <summary>
        /// The error-handling option.
        /// </summary>
        [Category("Settings"), Description("The error-handling option.")]
        public ErrorHandlingType ErrorHandling
        {
            set { m_errorHandling = value; }
            get { return m_errorHandling; }
        }

        /// <summary>
        /// The password needed to read the source.
        /// </summary>
        [Category("Settings"), Description("The password needed to read the source.")]
        public string Password
        {
            set { m_password = value; }
            get { return m_password; }
        }

        /// <summary>
        /// The file extension when the source is specified not with a path or a file name.
        /// </summary>
        [Category("Settings"), Description("The file extension when the source is specified not with a path or a file name.")]
        public string FileExtension
        {
            set { m_fileExtension = value; }
            get { return m_fileExtension; }
        }

        /// <summary>
        /// The import warning and information log.
        /// </summary>
        [Category("Settings"), Description("The import warning and information log.")]
        public string Log
        {
            // Only internal code sets the log; callers read it after a read or an image addition.
            internal set { m_log = value; }
            get { return m_log; }
        }

        /// <summary>
        /// Indicates whether the transparency of raster images should be preserved.
        /// </summary>
        [Category("Settings"), Description("Indicates whether the transparency of raster images should be preserved.")]
        public bool PreserveTransparency
        {
            set { m_preserveTransparency = value; }
            get { return m_preserveTransparency; }
        }

        /// <summary>
        /// The timeout for external components.
        /// </summary>
        [Category("Settings"), Description("The timeout for external components.")]
        public int Timeout
        {
            set { m_timeout = value; }
            get { return m_timeout; }
        }

        /// <summary>
        /// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
        /// </summary>
        [Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
        public bool EnableMSOfficeMacros
        {
            set { m_enableMSOfficeMacros = value; }
            get { return m_enableMSOfficeMacros; }
        }

        /// <summary>
        /// Whether the values of form elements with the same name are distinct.
        /// </summary>
        [Category("Settings"), Description("Whether the values of form elements with the same name are distinct.")]
        public bool MakeFieldNamesUnique
        {
            set { m_makeFieldNamesUnique = value; }
            get { return m_makeFieldNamesUnique; }
        }

        /// <summary>
        /// The Operation to use.
        /// </summary>
        [Category("Settings"), Description("The Operation to use.")]
        public Operation Operation
        {
            // A supplied operation is borrowed by imports and not disposed by them, but Dispose on
            // these options disposes it.
            set { m_operation = value; }
            get { return m_operation; }
        }

        /// <summary>
        /// The frame to be read from a multiple frame image such as a movie.
        /// </summary>
        [Category("Settings"), Description("The frame to be read from a multiple frame image such as a movie.")]
        public long Frame
        {
            set { m_frame = value; }
            get { return m_frame; }
        }

        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [Category("Settings"), Description("Whether form fields should be live.")]
        public bool AddForms
        {
            set { m_addForms = value; }
            get { return m_addForms; }
        }

        /// <summary>
        /// Whether links should be live.
        /// </summary>
        [Category("Settings"), Description("Whether links should be live.")]
        public bool AddLinks
        {
            set { m_addLinks = value; }
            get { return m_addLinks; }
        }

        /// <summary>
        /// OpenOffice.org PDF conversion control parameters.
        /// </summary>
        [Category("Settings"), Description("OpenOffice.org PDF conversion control parameters.")]
        public ListDictionary OpenOfficeParameters
        {
            set { m_openOfficeParameters = value; }
            get { return m_openOfficeParameters; }
        }

        /// <summary>
        /// MS Office PDF conversion control parameters.
        /// </summary>
        [Category("Settings"), Description("MS Office PDF conversion control parameters.")]
        public Dictionary<string, string> MSOfficeParameters
        {
            set { m_msOfficeParameters = value; }
            get { return m_msOfficeParameters; }
        }

        /// <summary>
        /// Whether to do rich conversion of documents.
        /// </summary>
        [Category("Settings"), Description("Whether to do rich conversion of documents.")]
        public bool RichConversion
        {
            set { m_richConversion = value; }
            get { return m_richConversion; }
        }

        /// <summary>
        /// The default document size for documents that do not specify a size.
        /// </summary>
        [Category("Settings"), Description("The default document size for documents that do not specify a size.")]
        public XRect DefaultRect
        {
            set { m_defaultRect = value; }
            // Builds the rect from a built-in size string on first read and caches it. After the
            // getter has run, the field is no longer null, so Equals and GetHashCode treat the
            // object differently.
            get { return m_defaultRect ?? (m_defaultRect = new XRect(am.bkj(1512995476))); }
        }

        /// <summary>
        /// Whether to try and determine the document size based on the size of the content.
        /// </summary>
        [Category("Settings"), Description("Whether to try and determine the document size based on the size of the content.")]
        public bool ShrinkToFit
        {
            set { m_shrinkToFit = value; }
            get { return m_shrinkToFit; }
        }

        /// <summary>
        /// The font to use for text that does not specify a font.
        /// </summary>
        [Category("Settings"), Description("The font to use for text that does not specify a font.")]
        public string DefaultFont
        {
            set { m_defaultFont = value; }
            get { return m_defaultFont; }
        }

        /// <summary>
        /// Read by ReadImage, which skips building pages when this is set, and by Read, which hands
        /// it to result.DisposeImage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ImageDelayLoad
        {
            set { m_imageDelayLoad = value; }
            get { return m_imageDelayLoad; }
        }

        /// <summary>
        /// Perform extra checks when reading, for importing non-compliant PDF documents.
        /// </summary>
        [Category("Settings"), Description("Perform extra checks when reading, for importing non-compliant PDF documents."), Obsolete("Use 'Repair' instead.")]
        public bool ExtraChecks
        {
            // Shares m_repair with Repair, so either property reads and writes the same value.
            set { m_repair = value; }
            get { return m_repair; }
        }

        /// <summary>
        /// As far as possible, silently repair corrupt PDF documents during the read process.
        /// </summary>
        [Category("Settings"), Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
        public bool Repair
        {
            set { m_repair = value; }
            get { return m_repair; }
        }

        /// <summary>
        /// Skip back a number of revisions when reading an incrementally saved PDF document.
        /// </summary>
        [Category("Settings"), Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
        public int SkipRevisions
        {
            set { m_skipRevisions = value; }
            get { return m_skipRevisions; }
        }

        /// <summary>
        /// Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
        /// </summary>
        [Category("Settings"), Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
        public bool OpenPortfolios
        {
            set { m_openPortfolios = value; }
            get { return m_openPortfolios; }
        }

        /// <summary>
        /// The default resolution to use for the import.
        /// </summary>
        [Category("Settings"), Description("The default resolution to use for the import.")]
        public double DotsPerInch
        {
            set { m_defaultDotsPerInch = value; }
            get { return m_defaultDotsPerInch; }
        }

        /// <summary>
        /// Clear cached data and terminate worker threads and worker processes for a read module.
        /// </summary>
        [Category("Operation"), Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
        public bool ClearCache()
        {
            // Only the MSOffice module has anything to clear. It cleans up the shared application
            // pool and the cached Office information, then returns true. Every other module
            // returns false without doing anything.
            if (m_readModule == ReadModuleType.MSOffice)
            {
                MSOfficeApplicationPool.Instance.CleanUp();
                MSOfficeUtils.ClearOfficeInfo();

                return true;
            }

            return false;
        }

        #region Internal

        #region Read

        /// <summary>
        /// The three convenience overloads each create an XReadResult with 96 by 96 resolution.
        /// They dispose it when the read finishes, so callers never see the detection result.
        /// </summary>
        internal void Read(Doc doc, string path)
        {
            using (var result = new XReadResult(96, 96))
            {
                Read(doc, path, result);
            }
        }

        internal void Read(Doc doc, byte[] data)
        {
            using (var result = new XReadResult(96, 96))
            {
                Read(doc, data, result);
            }
        }

        internal void Read(Doc doc, IO.Stream stream)
        {
            using (var result = new XReadResult(96, 96))
            {
                Read(doc, stream, result);
            }
        }

        /// <summary>
        /// Each overload passes its matching ReadFrom method to the generic Read, which adds the
        /// clearing and exception handling around it.
        /// </summary>
        internal void Read(Doc doc, string path, XReadResult result)
        {
            Read(doc, path, result, ReadFromFile);
        }

        internal void Read(Doc doc, byte[] data, XReadResult result)
        {
            Read(doc, data, result, ReadFromData);
        }

        internal void Read(Doc doc, IO.Stream stream, XReadResult result)
        {
            Read(doc, stream, result, ReadFromStream);
        }

        /// <summary>
        /// Clears the Doc before any module runs, so a failed read leaves it empty rather than
        /// holding the old content. A PDFException passes through unchanged; any other exception is
        /// turned into one by PDFException.Transcode.
        /// </summary>
        private void Read<T>(Doc doc, T source, XReadResult result, Action<Doc, T, XReadResult> readAction)
        {
            try
            {
                doc.Clear();

                readAction(doc, source, result);
            }
            catch (PDFException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw PDFException.Transcode(ex, false);
            }
            finally
            {
                // Runs on success and on failure, so an image that detection or ReadImage left in
                // the result is dealt with according to ImageDelayLoad.
                result.DisposeImage(ImageDelayLoad);
            }
        }

        private void ReadFromFile(Doc doc, string path, XReadResult result)
        {
            // Works on a local copy, so the detected module is not stored back into m_readModule.
            // Compare NewImageFromFile, which stores it.
            ReadModuleType readModuleType = m_readModule;

            m_log = null;

            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513041974), am.bkj(1512995452));
            }
            else
            {
                // Path.GetExtension keeps the dot, so a path ending in "Report.PDF" records
                // ".pdf". Detection may later overwrite this with the extension implied by the
                // content.
                result.ActualFileExtension = IO.Path.GetExtension(path).ToLowerInvariant();
            }

            // Reads a 256-byte prefix when the module must be detected; with an explicit module
            // only 1 byte is read.
            var header = FileUtils.ReadPartialDataFromFile(path, readModuleType == ReadModuleType.Default ? 256 : 1);

            if (readModuleType == ReadModuleType.Default)
            {
                // The path is complete (pathIsIncomplete is false) but the header is only a prefix
                // (dataIsIncomplete is true). Detection may therefore load the whole file as an
                // image, or read up to 100000 bytes for a second magic scan.
                readModuleType = GetReadModule(path, header, null, false, true, result);
            }

            switch (readModuleType)
            {
                // Points the operation at the target Doc for the import, then restores its own Doc
                // in finally, so a caller-supplied operation is left as it was found. The
                // operation is disposed only when it was created here (own is true).
                case ReadModuleType.SwfVector:
                    bool own;
                    var importOp = NewSwfOperation(null, true, out own);
                    var swfDoc = importOp.Doc;

                    try
                    {
                        doc.Clear();

                        importOp.Doc = doc;
                        importOp.Import(path);
                    }
                    finally
                    {
                        importOp.Doc = swfDoc;

                        if (own)
                        {
                            importOp.Dispose();
                        }
                    }

                    PostImport(doc);
                    break;
                case ReadModuleType.MSOffice:
                    ImportMSOfficeDocument(doc, path);
                    break;
                case ReadModuleType.WordGlue:
                    ImportWordGlueDocument(doc, path);
                    break;
                case ReadModuleType.RichTextFormat:
                    ImportRtfDocument(doc, path);
                    break;
                case ReadModuleType.Xps:
                    ImportXpsFile(doc, path, true);
                    break;
                case ReadModuleType.XpsAny:
                    ImportXpsAnyFile(doc, path, true);
                    break;
                case ReadModuleType.OpenOffice:
                    ImportOpenOfficeDocument(doc, path);
                    break;
                case ReadModuleType.Svg:
                    ImportSvgDocument(doc, path);
                    break;
                case ReadModuleType.Pdf:
                    // ReadPDFDoc reports failure by returning an error string, which is turned
                    // into a PDFException; null means success.
                    string error = doc.ReadPDFDoc(path, m_password, false, this);

                    if (error != null)
                    {
                        throw PDFException.Create(error);
                    }

                    // May replace the Doc's content with the default embedded file when the PDF is
                    // a portfolio.
                    OpenPortfolio(doc);
                    break;
                case ReadModuleType.Eps:
                    doc.ReadEPSDoc(path, null, null, this, result);
                    break;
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
                    // All the image-like modules share one loader. If detection already loaded the
                    // image into result.Image, it is reused rather than loaded again.
                    ReadImage(doc, path, null, null, readModuleType, result);
                    break;
                default:
                    // Reached by any module not listed above, including Default when detection
                    // returns it for a SWF extension.
                    throw PDFException.Create(am.bkj(1512995393));
            }

            // Recorded only when the import finished without throwing.
            result.ActualReadModule = readModuleType;
        }

        /// <summary>
        /// Returns an XImage for later placement rather than filling a Doc. The detected module is
        /// written to m_readModule so that AddImageObject and IsUnmanaged later dispatch on it.
        /// </summary>
        internal XImage NewImageFromFile(string path, XReadResult result)
        {
            var readModuleType = m_readModule;

            m_log = null;

            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513041933), am.bkj(1512995452));
            }
            else
            {
                result.ActualFileExtension = IO.Path.GetExtension(path).ToLowerInvariant();
            }

            var header = FileUtils.ReadPartialDataFromFile(path, readModuleType == ReadModuleType.Default ? 256 : 1);

            if (readModuleType == ReadModuleType.Default)
            {
                readModuleType = GetReadModule(path, header, null, false, true, result);
            }

            m_readModule = readModuleType;

            switch (readModuleType)
            {
                case ReadModuleType.SwfVector:
                    // A supplied operation must be the SWF kind. The check fails early here rather
                    // than when AddImageObject runs the import.
                    if (m_operation != null && !(m_operation is SwfImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512995037));
                    }

                    // The file is opened only to read the SWF header for frame count and size. The
                    // image keeps the path, and AddImageObject imports from it later.
                    using (var stream = new IO.FileStream(path, IO.FileMode.Open, IO.FileAccess.Read))
                    {
                        var image2 = ReadImage(stream);
                        image2.mReadPath = path;

                        return image2;
                    }
                case ReadModuleType.Xps:
                    if (m_operation != null && !(m_operation is XpsImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512994922));
                    }

                    // ReadImage runs a full XPS import into a throwaway Doc to check the file and
                    // keeps only the path. The caller's file is not owned, so mOwnPath stays
                    // unset.
                    return ReadImage(path);
                case ReadModuleType.XpsAny:
                    if (m_operation != null && !(m_operation is XpsImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512994857));
                    }

                    return ReadImageFromAny(path);
                case ReadModuleType.MSOffice:
                    return ImportMSOfficeDocumentForAny(path);
                case ReadModuleType.WordGlue:
                    return ImportWordGlueDocumentForAny(path);
                case ReadModuleType.RichTextFormat:
                    // RTF is converted at once into a new Doc through XPS, and the image holds
                    // that Doc as mReadDoc.
                    return ImportDocument(ImportRtfDocument(new Doc(), path));
                case ReadModuleType.OpenOffice:
                    return ImportOpenOfficeDocumentForAny(path);
                case ReadModuleType.Svg:
                    return ImportSvgDocumentForAny(path);
                case ReadModuleType.Pdf:
                    // Passing false for delete means the caller's PDF file is never deleted or
                    // handed to the Doc as a temporary file.
                    return ReadImageFromPDF(path, false);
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
                    // Default also reaches this branch: XImage.SetFile loads the file with these
                    // options, and the result becomes the image.
                    return ReadImageFromSource(path, (image, value, options) => image.SetFile(value, options));
                default:
                    throw PDFException.Create(am.bkj(1512995393));
            }
        }

        /// <summary>
        /// Same flow as ReadFromFile, except that the caller's FileExtension stands in for the path
        /// extension. Detection sees the whole byte array (dataIsIncomplete is false).
        /// </summary>
        private void ReadFromData(Doc doc, byte[] data, XReadResult result)
        {
            var readModuleType = m_readModule;

            m_log = null;

            if (data == null)
            {
                throw new ArgumentNullException(am.bkj(1513041944), am.bkj(1512995390));
            }
            else
            {
                result.ActualFileExtension = m_fileExtension;
            }

            if (readModuleType == ReadModuleType.Default)
            {
                // No path exists, but data is the full content, so the image probe inside
                // detection can load from the array itself.
                readModuleType = GetReadModule(null, data, null, true, false, result);
            }

            switch (readModuleType)
            {
                // Wraps the bytes in a read-only MemoryStream and runs the stream read. That read
                // uses its own XReadResult and clears the Doc again, and when ReadModule is
                // Default it detects the module a second time from the stream.
                case ReadModuleType.SwfVector:
                    using (var stream = new IO.MemoryStream(data, false))
                    {
                        Read(doc, stream);
                    }
                    break;
                case ReadModuleType.MSOffice:
                    // These importers need a file with a usable extension. The bytes are written
                    // to a TempFile named with it, and the TempFile is disposed after the import.
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995331));
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        ImportMSOfficeDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.WordGlue:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995346));
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        ImportWordGlueDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.RichTextFormat:
                    ImportRtfDocument(doc, data);
                    break;
                case ReadModuleType.Xps:
                    ImportXpsFile(doc, data, true);
                    break;
                case ReadModuleType.XpsAny:
                    // XPS-any conversion depends on the extension to know what the source is, so
                    // data without one is refused.
                    if (m_fileExtension == null)
                    {
                        throw PDFException.Create(am.bkj(1512995821));
                    }
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        ImportXpsAnyFile(doc, temp.Path, true);
                    }
                    break;
                case ReadModuleType.OpenOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995752));
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        ImportOpenOfficeDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.Svg:
                    // SVG falls back to a built-in extension when FileExtension is null.
                    using (var temp = TempFile.FromData(m_fileExtension ?? am.bkj(1512967967), data))
                    {
                        ImportSvgDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.Pdf:
                    // PDF bytes are read in memory, with no temporary file.
                    string error = doc.ReadPDFDoc(data, m_password, this);

                    if (error != null)
                    {
                        throw PDFException.Create(error);
                    }

                    OpenPortfolio(doc);
                    break;
                case ReadModuleType.Eps:
                    doc.ReadEPSDoc(null, data, null, this, result);
                    break;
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
                    ReadImage(doc, null, data, null, readModuleType, result);
                    break;
                default:
                    throw PDFException.Create(am.bkj(1512995393));
            }

            result.ActualReadModule = readModuleType;
        }

        /// <summary>
        /// Produces an image like NewImageFromFile, but from bytes. Any temporary file the image
        /// must keep is detached from its TempFile and marked owned through mOwnPath.
        /// </summary>
        internal XImage NewImageFromData(byte[] data, XReadResult result)
        {
            XImage res;
            var readModuleType = m_readModule;

            m_log = null;

            if (data == null)
            {
                throw new ArgumentNullException(am.bkj(1513041943), am.bkj(1512995390));
            }
            else
            {
                result.ActualFileExtension = m_fileExtension;
            }

            if (readModuleType == ReadModuleType.Default)
            {
                readModuleType = GetReadModule(null, data, null, true, false, result);
            }

            m_readModule = readModuleType;

            switch (readModuleType)
            {
                case ReadModuleType.SwfVector:
                    if (m_operation != null && !(m_operation is SwfImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512995037));
                    }

                    // The MemoryStream is stored in mReadStream for AddImageObject's later SWF
                    // import. It is disposed here only when reading the header fails.
                    var memStream = new IO.MemoryStream(data, false);

                    try
                    {
                        var image = ReadImage(memStream);

                        image.mReadStream = memStream;

                        return image;
                    }
                    catch
                    {
                        memStream.Dispose();

                        throw;
                    }
                case ReadModuleType.Xps:
                    if (m_operation != null && !(m_operation is XpsImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512994922));
                    }

                    // Detach hands the written XPS file to the image, so it survives the using
                    // block and the image becomes responsible for it (mOwnPath is true).
                    using (var temp = TempFile.FromData(am.bkj(1512967398), data))
                    {
                        var image = ReadImage(temp.Path);

                        image.mReadPath = temp.Detach();
                        image.mOwnPath = true;

                        res = image;
                    }
                    break;
                case ReadModuleType.XpsAny:
                    if (m_operation != null && !(m_operation is XpsImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512994857));
                    }
                    if (m_fileExtension == null)
                    {
                        throw PDFException.Create(am.bkj(1512995821));
                    }
                    // ReadImageFromAny copies a non-XPS source into its own detached XPS file. An
                    // XPS source is read in place, so its temporary file is detached and kept.
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        res = ReadImageFromAny(temp.Path);
                        if (!res.mOwnPath)
                        {
                            res.mReadPath = temp.Detach();
                            res.mOwnPath = true;
                        }
                    }
                    break;
                case ReadModuleType.MSOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995331));
                    // The Office conversion finishes inside the using block and the image holds
                    // the resulting Doc, so the temporary source file can be disposed straight
                    // away.
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        res = ImportMSOfficeDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.WordGlue:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995346));
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        res = ImportWordGlueDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.RichTextFormat:
                    return ImportDocument(ImportRtfDocument(new Doc(), data));
                case ReadModuleType.OpenOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995752));
                    using (var temp = TempFile.FromData(m_fileExtension, data))
                    {
                        res = ImportOpenOfficeDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.Svg:
                    using (var temp = TempFile.FromData(m_fileExtension ?? am.bkj(1512967967), data))
                    {
                        res = ImportSvgDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.Pdf:
                    // The temporary PDF is detached first and passed with delete set to true.
                    // ReadImageFromPDF then either deletes it on failure or registers it with the
                    // Doc through SetTempFile.
                    using (var temp = TempFile.FromData(am.bkj(1512967936), data))
                    {
                        res = ReadImageFromPDF(temp.Detach(), true);
                    }
                    break;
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
                    // Same catch-all as NewImageFromFile, but the image loads from the byte array
                    // through XImage.SetData.
                    return ReadImageFromSource(data, (image, value, options) => image.SetData(value, options));
                default:
                    throw PDFException.Create(am.bkj(1512995393));
            }
            return res;
        }

        /// <summary>
        /// Reads from the stream's current position. When the module must be detected, a
        /// non-seekable stream is first copied into a MemStream so a header can be peeked and the
        /// position restored.
        /// </summary>
        private void ReadFromStream(Doc doc, IO.Stream stream, XReadResult result)
        {
            MemStream memStream = null;
            var readModuleType = m_readModule;

            m_log = null;

            if (stream == null)
            {
                throw new ArgumentNullException(am.bkj(1513042402), am.bkj(1512995764));
            }
            else
            {
                result.ActualFileExtension = m_fileExtension;
            }

            if (readModuleType == ReadModuleType.Default)
            {
                memStream = FileUtils.CopyIfNotSeekable(stream);

                if (memStream != null)
                {
                    stream = memStream;
                }

                var pos = stream.Position;

                var count = stream.Length - pos;

                // The header is 256 bytes or whatever remains, whichever is less, and never
                // negative. With 100 bytes left it is 100 bytes long; with 10000 left it is 256.
                var header = new byte[count >= 256 ? 256 : count <= 0 ? 0 : (int)count];

                stream.Read(header, 0, header.Length);

                // Rewinds to where the content starts, so the chosen importer reads the whole
                // remaining content and not just what follows the header.
                stream.Position = pos;

                // Both flags mark the path and the header as incomplete, but the stream itself is
                // passed, so detection can still load an image from it or read more bytes.
                readModuleType = GetReadModule(null, header, stream, true, true, result);
            }

            switch (readModuleType)
            {
                case ReadModuleType.SwfVector:
                    bool own;
                    var importOp = NewSwfOperation(null, true, out own);
                    var swfDoc = importOp.Doc;

                    try
                    {
                        doc.Clear();

                        importOp.Doc = doc;
                        // Without a FileExtension no base URI is given. Otherwise a full path is
                        // built from a prefix chosen by whether the extension starts with '.',
                        // plus the extension, and its absolute URI is passed to the import.
                        importOp.Import(stream, string.IsNullOrEmpty(m_fileExtension) ? null : new Uri(XPath.GetFullPath((m_fileExtension[0] == '.' ? am.bkj(1512995688) : am.bkj(1512995743)) + m_fileExtension)).AbsoluteUri);
                    }
                    finally
                    {
                        importOp.Doc = swfDoc;

                        if (own)
                        {
                            importOp.Dispose();
                        }
                    }

                    PostImport(doc);
                    break;
                case ReadModuleType.MSOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995331));
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        ImportMSOfficeDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.WordGlue:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995346));
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        ImportWordGlueDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.RichTextFormat:
                    ImportRtfDocument(doc, stream);
                    break;
                case ReadModuleType.Xps:
                    ImportXpsFile(doc, stream, true);
                    break;
                case ReadModuleType.XpsAny:
                    if (m_fileExtension == null)
                    {
                        throw PDFException.Create(am.bkj(1512995821));
                    }
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        ImportXpsAnyFile(doc, temp.Path, true);
                    }
                    break;
                case ReadModuleType.OpenOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995752));
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        ImportOpenOfficeDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.Svg:
                    using (var temp = TempFile.FromStream(m_fileExtension ?? am.bkj(1512967967), stream))
                    {
                        ImportSvgDocument(doc, temp.Path);
                    }
                    break;
                case ReadModuleType.Pdf:
                    // When the length is known, the bytes remaining are checked against the Doc's
                    // PdfMaxLen before anything is copied. size stays -1 for non-seekable streams
                    // and is filled in just before the copy.
                    long size = -1;
                    if (stream.CanSeek)
                    {
                        long count1 = stream.Length - stream.Position;
                        if (count1 > (size = doc.mDoc.PdfMaxLen))
                        {
                            throw PDFException.Create(am.bkj(1512995684));
                        }
                    }
                    // Keeps the Doc reachable until after its internal mDoc has been used, so it
                    // cannot be finalized during the call.
                    GC.KeepAlive(doc);

                    // A stream that is already a MemStream, including the copy made by
                    // CopyIfNotSeekable, is used directly. Any other stream is copied into a new
                    // MemStream limited to PdfMaxLen.
                    var memStreamCheck = stream as MemStream;

                    if (memStreamCheck == null)
                    {
                        if (memStream != null)
                        {
                            memStream.Dispose();
                        }

                        try
                        {
                            // cap is the number of remaining bytes, or -1 when unknown. The
                            // initial capacity is clamped to 0 in that case, and the copy is
                            // bounded by size.
                            var cap = stream.CanSeek ? (stream.Length - stream.Position) : -1;

                            memStream = new MemStream(Math.Max(0, cap));

                            if (size < 0)
                            {
                                size = doc.mDoc.PdfMaxLen;
                            }
                            GC.KeepAlive(doc);

                            FileUtils.StreamToStream(stream, memStream, cap, size);

                            // Rewinds the copy so the PDF parser starts at its first byte.
                            memStream.Position = 0;
                        }
                        catch (PDFException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            throw PDFException.Transcode(ex, false);
                        }
                        memStreamCheck = memStream;
                    }

                    // The second argument tells ReadPDFDoc whether the buffer is the MemStream
                    // created in this method rather than a stream the caller passed in.
                    var error = doc.ReadPDFDoc(memStreamCheck, memStreamCheck == memStream, m_password, this);

                    if (error != null)
                    {
                        throw PDFException.Create(error);
                    }

                    OpenPortfolio(doc);
                    break;
                case ReadModuleType.Eps:
                    doc.ReadEPSDoc(null, null, stream, this, result);
                    break;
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
                    // Image modules read from the stream. A seekable stream that fails during a
                    // detection probe has already had its position restored by ReadImage.
                    ReadImage(doc, null, null, stream, readModuleType, result);
                    break;
                default:
                    throw PDFException.Create(am.bkj(1512995393));
            }

            result.ActualReadModule = readModuleType;
        }

        /// <summary>
        /// Stream version of NewImageFromData. For SWF the image keeps the stream itself, which may
        /// be the caller's stream or the seekable copy, so it must stay open until the image is
        /// added.
        /// </summary>
        internal XImage NewImageFromStream(IO.Stream stream, XReadResult result)
        {
            XImage res;
            var readModuleType = m_readModule;

            m_log = null;

            if (stream == null)
            {
                throw new ArgumentNullException(am.bkj(1513042425), am.bkj(1512995764));
            }
            else
            {
                result.ActualFileExtension = m_fileExtension;
            }

            MemStream memStream = null;
            byte[] header = null;

            if (readModuleType == ReadModuleType.Default)
            {
                memStream = FileUtils.CopyIfNotSeekable(stream);

                if (memStream != null)
                {
                    stream = memStream;
                }

                var pos = stream.Position;

                var count = stream.Length - pos;

                header = new byte[count >= 256 ? 256 : count <= 0 ? 0 : (int)count];

                stream.Read(header, 0, header.Length);

                stream.Position = pos;

                readModuleType = GetReadModule(null, header, stream, true, true, result);
            }

            m_readModule = readModuleType;

            switch (readModuleType)
            {
                case ReadModuleType.SwfVector:
                    if (m_operation != null && !(m_operation is SwfImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512995037));
                    }
                    // ReadImage seeks the stream to position 0 before parsing the SWF header, and
                    // AddImageObject later imports from the same stream.
                    var image = ReadImage(stream);
                    image.mReadStream = stream;

                    return image;
                case ReadModuleType.Xps:
                    if (m_operation != null && !(m_operation is XpsImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512994922));
                    }
                    // The stream is written to a TempFile with the built-in XPS extension, then
                    // detached so the image owns the file.
                    using (var temp = TempFile.FromStream(am.bkj(1512967398), stream))
                    {
                        var image2 = ReadImage(temp.Path);

                        image2.mReadPath = temp.Detach();
                        image2.mOwnPath = true;

                        res = image2;
                    }
                    break;
                case ReadModuleType.XpsAny:
                    if (m_operation != null && !(m_operation is XpsImportOperation))
                    {
                        throw PDFException.Create(am.bkj(1512994857));
                    }
                    if (m_fileExtension == null)
                    {
                        throw PDFException.Create(am.bkj(1512995821));
                    }
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        res = ReadImageFromAny(temp.Path);
                        if (!res.mOwnPath)
                        {
                            res.mReadPath = temp.Detach();
                            res.mOwnPath = true;
                        }
                    }
                    break;
                case ReadModuleType.MSOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995331));
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        res = ImportMSOfficeDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.WordGlue:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995346));
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        res = ImportWordGlueDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.RichTextFormat:
                    return ImportDocument(ImportRtfDocument(new Doc(), stream));
                case ReadModuleType.OpenOffice:
                    FileUtils.EnsureGoodFileExtension(m_fileExtension, am.bkj(1512995752));
                    using (var temp = TempFile.FromStream(m_fileExtension, stream))
                    {
                        res = ImportOpenOfficeDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.Svg:
                    using (var temp = TempFile.FromStream(m_fileExtension ?? am.bkj(1512967967), stream))
                    {
                        res = ImportSvgDocumentForAny(temp.Path);
                    }
                    break;
                case ReadModuleType.Pdf:
                    using (var temp = TempFile.FromStream(am.bkj(1512967936), stream))
                    {
                        // Same hand-off as the byte-array case: the file is detached, then either
                        // deleted on failure or given to the Doc as its temp file.
                        res = ReadImageFromPDF(temp.Detach(), true);
                    }
                    break;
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
                    // Same catch-all as NewImageFromFile, but the image loads from the stream
                    // through XImage.SetStream.
                    return ReadImageFromSource(stream, (image, value, options) => image.SetStream(value, options));
                default:
                    throw PDFException.Create(am.bkj(1512995393));
            }
            return res;
        }

        /// <summary>
        /// The setter loads the source with these options. The options are then recorded on the
        /// image so that later additions use the same settings.
        /// </summary>
        private XImage ReadImageFromSource<T>(T source, Action<XImage, T, XReadOptions> setImage)
        {
            var image = new XImage();

            setImage(image, source, this);

            image.mReadOptions = this;

            return image;
        }

        /// <summary>
        /// When OpenPortfolios is set, a name is read through GetInfo on the Doc's root. An empty
        /// name means the PDF is left as it is. Otherwise the embedded file with that name is
        /// chosen. If the name is not found, the first name in sorted order is used: with "b.pdf"
        /// and "a.docx", "a.docx" wins.
        /// </summary>
        private void OpenPortfolio(Doc doc)
        {
            if (m_openPortfolios)
            {
                var name = doc.GetInfo(doc.Root, am.bkj(1512995661));

                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                var names = doc.ObjectSoup.Catalog.GetEmbeddedFiles();

                FileSpecification fileSpec = null;

                if (!names.TryGetValue(name, out fileSpec))
                {
                    var list = new List<KeyValuePair<string, FileSpecification>>(names);

                    list.Sort((i, o) => i.Key.CompareTo(o.Key));

                    // A portfolio with no embedded files becomes a Doc holding a single blank
                    // page.
                    if (list.Count == 0)
                    {
                        doc.Clear();

                        doc.Page = doc.AddPage();

                        return;
                    }

                    fileSpec = list[0].Value;
                }

                // The embedded stream must decompress before its bytes can be read again.
                if (!fileSpec.EmbeddedFile.Decompress())
                {
                    throw PDFException.Create(am.bkj(1512995624));
                }

                try
                {
                    // Reads the embedded bytes into the same Doc with these same options. This
                    // clears the Doc, detects the module when ReadModule is Default, and can open
                    // a nested portfolio in turn.
                    doc.Read(fileSpec.EmbeddedFile.GetData(), this);
                }
                catch (Exception ex)
                {
                    // Any failure reading the embedded file, including a PDFException, is wrapped
                    // in a new PDFException with the original as inner exception.
                    throw PDFException.Create(am.bkj(1512995601), ex);
                }
            }
        }

        #endregion

        #region Image addition

        /// <summary>
        /// True for exactly the modules that AddImageObject passes to doc.AddImageObj, with Default
        /// among them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsUnmanaged
        {
            get { return m_readModule == ReadModuleType.Eps || m_readModule == ReadModuleType.Default || m_readModule == ReadModuleType.BasicImage || m_readModule == ReadModuleType.Tiff || m_readModule == ReadModuleType.Photoshop || m_readModule == ReadModuleType.Jpeg2000 || m_readModule == ReadModuleType.EmfVector || m_readModule == ReadModuleType.WebP || m_readModule == ReadModuleType.Png || m_readModule == ReadModuleType.Gif || m_readModule == ReadModuleType.Jpeg || m_readModule == ReadModuleType.Bmp; }
        }

        /// <summary>
        /// Adds a previously created image to the Doc using the module stored in m_readModule,
        /// which must be the one that created the image. It returns the value used to look up the
        /// log. For SWF that value is the number of frames begun during the import; for XPS it
        /// stays 0.
        /// </summary>
        internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress, bool formXObjectOnly)
        {
            int objectId = 0;

            switch (m_readModule)
            {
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
                    objectId = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
                    break;
                case ReadModuleType.SwfVector:
                    var count = new int[1];
                    bool own;
                    // waitForCompletion is false here, so the target frame's ProcessingObject
                    // handler is set to false, and the counter array collects frame-begin events.
                    var importOp = NewSwfOperation(count, false, out own);
                    var swfDoc = importOp.Doc;

                    try
                    {
                        importOp.Doc = doc;
                        // An image built from a file keeps a path; one built from data or a stream
                        // keeps the stream. The path is used first when present.
                        if (image.mReadPath != null)
                        {
                            importOp.Import(image.mReadPath);
                        }
                        else
                        {
                            importOp.Import(image.mReadStream, string.IsNullOrEmpty(m_fileExtension) ? null : new Uri(XPath.GetFullPath((m_fileExtension[0] == '.' ? am.bkj(1512995688) : am.bkj(1512995743)) + m_fileExtension)).AbsoluteUri);
                        }
                    }
                    finally
                    {
                        importOp.Doc = swfDoc;

                        if (own)
                        {
                            importOp.Dispose();
                        }
                    }

                    objectId = count[0];
                    break;
                case ReadModuleType.Xps:
                    ImportXpsFile(doc, image.mReadPath, false, image.Frame);
                    break;
                case ReadModuleType.XpsAny:
                    ImportXpsAnyFile(doc, image.mReadPath, false, image.Frame);
                    break;
                case ReadModuleType.OpenOffice:
                case ReadModuleType.Pdf:
                case ReadModuleType.Svg:
                case ReadModuleType.MSOffice:
                case ReadModuleType.WordGlue:
                case ReadModuleType.RichTextFormat:
                    // Document-based modules store the converted Doc in the image, so one created
                    // by some other means cannot be added this way.
                    if (image.mReadDoc == null)
                    {
                        throw PDFException.Create(am.bkj(1512995317));
                    }

                    // A selection with no area is passed as null, meaning the whole frame is used.
                    var selection = image.Selection.HasArea ? image.Selection : null;

                    objectId = doc.AddImageDoc(image.mReadDoc, image.Frame, selection);
                    break;
                default:
                    throw PDFException.Create(am.bkj(1512995393));
            }

            // The log is read from the returned object's info, and an empty string is normalised
            // to null.
            m_log = doc.GetInfo(objectId, am.bkj(1512967388));

            if (m_log == string.Empty)
            {
                m_log = null;
            }

            return objectId;
        }

        #endregion

        #region Image reading

        /// <summary>
        /// Parses only the SWF header to fill in frame count, frame rate and frame size. A header
        /// error is raised as a PDFException, and the content is not imported here.
        /// </summary>
        private XImage ReadImage(IO.Stream stream)
        {
            if (stream.Position != 0)
            {
                stream.Seek(0, IO.SeekOrigin.Begin);
            }

            var header = new FlashEngine.SwfHeader();

            using (var reader = new FlashEngine.SwfReader(stream, true))
            {
                int dummy;

                string error = reader.ReadFullHeader(ref header, out dummy);

                if (error != null)
                {
                    throw PDFException.Create(error);
                }
            }

            return new XImage
            {
                mReadOptions = this,
                mFrameCount = header.FrameCount,
                mFrameRate = header.FrameRate.Float,
                mWidth = header.FrameBounds.Width,
                mHeight = header.FrameBounds.Height,
                mHRes = 1920,
                mVRes = 1920
            };
        }

        /// <summary>
        /// Imports the XPS file into a throwaway Doc to prove it can be read, then disposes both
        /// the Doc and the operation. The image keeps only the path. If the import fails, the
        /// partly built image is disposed and the exception rethrown.
        /// </summary>
        private XImage ReadImage(string path)
        {
            XImage dest = null;
            Doc xpsDoc = null;

            XpsImportOperation xpsImportOp = null;

            try
            {
                xpsImportOp = new XpsImportOperation();

                // AddLinks alone decides the annotations: when it is true, both the form and link
                // flags are set; otherwise neither is.
                xpsImportOp.AddAnnotations =
                    m_addLinks ? XpsImportOperation.AnnotationFlags.AddForms | XpsImportOperation.AnnotationFlags.AddLinks : 0;

                // Turns off every flag on each object the XPS import processes.
                xpsImportOp.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e)
                {
                    e.Database = false;
                    e.Device = false;
                    e.Document = false;
                    e.Page = false;
                    e.Job = false;
                    e.NoViewer = false;
                };

                xpsDoc = new Doc();
                dest = new XImage();
                xpsImportOp.Import(xpsDoc, path);
            }
            catch
            {
                if (dest != null)
                {
                    dest.Dispose();
                }

                throw;
            }
            finally
            {
                if (xpsImportOp != null)
                {
                    xpsImportOp.Dispose();
                }
                if (xpsDoc != null)
                {
                    xpsDoc.Dispose();
                }
            }

            dest.mReadOptions = this;
            dest.mReadPath = path;

            return dest;
        }

        private XImage ReadImageFromAny(string path)
        {

            // Sources with either of the two XPS extensions are read directly. Anything else must
            // be printed to XPS, which needs a positive timeout.
            if (Utilities.HasFileExtension(path, new[] { am.bkj(1512967398), am.bkj(1512967421) }))
            {
                return ReadImage(path);
            }
            else if (m_timeout <= 0)
            {
                throw PDFException.Create(am.bkj(1512980573));
            }

            Doc doc = null;
            var temp = new TempFile(am.bkj(1512967398));

            try
            {
                doc = new Doc();
                // Prints the source to the temporary XPS file within m_timeout, passing the
                // password and the macro setting. The new Doc supplies the native document for
                // this call.
                XUtils.PrintToXps(doc.mDoc, m_timeout, path, temp.Path, am.bkj(1512980541), m_password, m_enableMSOfficeMacros);
                GC.KeepAlive(doc);
                var image = ReadImage(temp.Path);

                // The image takes the temporary XPS file before the TempFile is disposed in
                // finally.
                image.mReadPath = temp.Detach();
                image.mOwnPath = true;

                return image;
            }
            finally
            {
                temp.Dispose();

                if (doc != null)
                {
                    doc.Dispose();
                }
            }
        }

        /// <summary>
        /// Refuses a zero or negative timeout before starting the conversion, then wraps the
        /// converted Doc as an image.
        /// </summary>
        private XImage ImportOpenOfficeDocumentForAny(string path)
        {
            if (m_timeout <= 0)
            {
                throw PDFException.Create(am.bkj(1512980573));
            }

            var doc = new Doc();

            ImportOpenOfficeDocument(doc, path);

            return ImportDocument(doc);
        }

        /// <summary>
        /// SVG, MSOffice and WordGlue each convert into a new Doc that the returned image keeps as
        /// mReadDoc.
        /// </summary>
        private XImage ImportSvgDocumentForAny(string path)
        {
            var doc = new Doc();

            ImportSvgDocument(doc, path);

            return ImportDocument(doc);
        }

        private XImage ImportMSOfficeDocumentForAny(string path)
        {
            var doc = new Doc();

            ImportMSOfficeDocument(doc, path);

            return ImportDocument(doc);
        }

        private XImage ImportWordGlueDocumentForAny(string path)
        {
            var doc = new Doc();

            ImportWordGlueDocument(doc, path);

            return ImportDocument(doc);
        }

        /// <summary>
        /// Reads the PDF with fresh options that carry only the Pdf module and the password; no
        /// other setting from these options is passed on. When delete is true, a failed read
        /// deletes the file.
        /// </summary>
        private XImage ReadImageFromPDF(string path, bool delete)
        {
            Doc doc = null;

            try
            {
                doc = new Doc();

                using (var options = new XReadOptions())
                {
                    options.ReadModule = ReadModuleType.Pdf;
                    options.Password = m_password;

                    doc.Read(path, options);
                }
            }
            catch
            {
                if (delete && IO.File.Exists(path))
                {
                    IO.File.Delete(path);
                }

                if (doc != null)
                {
                    doc.Dispose();
                }

                throw;
            }

            if (delete)
            {
                // On success a file passed with delete set is registered as the Doc's temporary
                // file.
                doc.SetTempFile(path);
            }

            return ImportDocument(doc);
        }

        /// <summary>
        /// Wraps a converted Doc as an image with one frame per page. The size is the current
        /// MediaBox in points with both resolutions set to 72, so a 612 by 792 box gives a 612 by
        /// 792 image at 72 dpi. The selection covers the whole frame.
        /// </summary>
        private XImage ImportDocument(Doc doc)
        {
            var image = new XImage();

            image.mFrameCount = doc.PageCount;

            var mediaBox = doc.MediaBox.DirectRect;

            image.mWidth = mediaBox.Width;
            image.mHeight = mediaBox.Height;
            image.mHRes = 72;
            image.mVRes = 72;
            image.mReadDoc = doc;
            image.mReadOptions = this;

            image.Selection.SetRect(0, 0, image.mWidth, image.mHeight);

            return image;
        }

        /// <summary>
        /// A Doc with no current page (Page is 0) is left alone. Otherwise the drawing Rect is set
        /// to the page's MediaBox.
        /// </summary>
        private static void PostImport(Doc doc)
        {
            if (doc.Page == 0)
            {
                return;
            }

            doc.Rect.SetRect(doc.MediaBox);
        }

        #endregion

        #region Operation

        /// <summary>
        /// Returns the caller's SWF operation (own is false) or a new one (own is true) built with
        /// m_timeout and event handlers that import only one frame. A caller's operation gets none
        /// of these handlers, so Frame and Timeout do not affect it.
        /// </summary>
        private SwfImportOperation NewSwfOperation(int[] count, bool waitForCompletion, out bool own)
        {
            // Frame numbers start at 1, so a Frame of 0 or below selects frame 1 and a Frame of 5
            // selects frame 5.
            var frameToBeImported = Math.Max(1, m_frame);

            if (m_operation == null)
            {
                var op = new SwfImportOperation { Timeout = TimeSpan.FromTicks((long)m_timeout * 10000) };

                op.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e)
                {
                    // Objects in the target frame are handled, with Handler set to
                    // waitForCompletion. Objects in any other frame are marked as handled and
                    // cancelled, which skips them.
                    if (e.FrameNumber == frameToBeImported)
                    {
                        e.Handler = waitForCompletion;
                        e.HasHandler = true;
                    }
                    else
                    {
                        e.Handler = false;
                        e.HasHandler = true;
                        e.Cancel = true;
                    }
                };

                op.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs e)
                {
                    // Each FrameBegin increments count[0] when a counter was supplied. The
                    // FrameEnd of the target frame cancels further processing, so later frames are
                    // not read.
                    switch (e.Status)
                    {
                        case SwfProcessedStatus.FrameBegin:
                            if (count != null)
                            {
                                ++count[0];
                            }
                            break;
                        case SwfProcessedStatus.FrameEnd:
                            if (e.FrameNumber == frameToBeImported)
                            {
                                e.Cancel = true;
                            }
                            break;
                    }
                };

                own = true;

                return op;
            }
            else
            {
                var imp = m_operation as SwfImportOperation;

                if (imp == null)
                {
                    throw PDFException.Create(am.bkj(1512995037));
                }

                own = false;

                return imp;
            }
        }

        /// <summary>
        /// Returns the caller's XPS operation (own is false) or a new one (own is true) whose
        /// handler marks every processed object as handled, with annotation flags taken from
        /// AddLinks.
        /// </summary>
        private XpsImportOperation NewXpsOperation(int frameToBeImported, out bool own)
        {
            if (m_operation == null)
            {
                var op = new XpsImportOperation();
                op.AddAnnotations =
                    m_addLinks ? XpsImportOperation.AnnotationFlags.AddForms | XpsImportOperation.AnnotationFlags.AddLinks : 0;

                op.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e)
                {
                    e.Handler = true;
                };
                op.ProcessedObject += delegate {};
                own = true;

                return op;
            }
            else
            {
                var imp = m_operation as XpsImportOperation;

                if (imp == null)
                {
                    throw PDFException.Create(am.bkj(1512994922));
                }

                own = false;

                return imp;
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// A frame of -1 means the whole XPS document is imported and the Doc is left on page 1.
        /// </summary>
        private void ImportXpsFile(Doc doc, string path, bool clear)
        {
            ImportXpsFile(doc, path, clear, -1);
        }

        /// <summary>
        /// The stream and byte-array forms write the content to a temporary file with the built-in
        /// XPS extension and import it with clearing.
        /// </summary>
        private void ImportXpsFile(Doc doc, IO.Stream stream, bool clear)
        {
            using (var temp = TempFile.FromStream(am.bkj(1512967398), stream))
            {
                ImportXpsFile(doc, temp.Path, true);
            }
        }

        private void ImportXpsFile(Doc doc, byte[] data, bool clear)
        {
            using (var temp = TempFile.FromData(am.bkj(1512967398), data))
            {
                ImportXpsFile(doc, temp.Path, true);
            }
        }

        /// <summary>
        /// After the import, a frame number below 1 resets PageNumber to 1. PostImport then fits
        /// the Rect to that page.
        /// </summary>
        private void ImportXpsFile(Doc doc, string path, bool clear, int frameToBeImported)
        {
            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513042420), am.bkj(1512995452));
            }

            bool own;
            var xpsImportOp = NewXpsOperation(frameToBeImported, out own);

            try
            {
                if (clear)
                {
                    doc.Clear();
                }

                xpsImportOp.Import(doc, path);
            }
            finally
            {
                if (own)
                {
                    xpsImportOp.Dispose();
                }
            }

            if (frameToBeImported < 1)
            {
                doc.PageNumber = 1;
            }

            PostImport(doc);
        }

        private void ImportXpsAnyFile(Doc doc, string path, bool clear)
        {
            ImportXpsAnyFile(doc, path, clear, -1);
        }

        /// <summary>
        /// Works like ImportXpsFile but converts any supported source within m_timeout. When the
        /// operation has no password, m_password is lent to it for this import only; the original
        /// is restored in finally, so a caller-supplied operation is left unchanged.
        /// </summary>
        private void ImportXpsAnyFile(Doc doc, string path, bool clear, int frameToBeImported)
        {
            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513042371), am.bkj(1512995452));
            }

            bool own;
            var xpsImportOp = NewXpsOperation(frameToBeImported, out own);

            string savedPassword = xpsImportOp.Password;

            try
            {
                if (clear)
                {
                    doc.Clear();
                }

                if (string.IsNullOrEmpty(xpsImportOp.Password))
                {
                    xpsImportOp.Password = m_password;
                }

                xpsImportOp.ImportAny(doc, path, m_timeout);
            }
            finally
            {
                xpsImportOp.Password = savedPassword;

                if (own)
                {
                    xpsImportOp.Dispose();
                }
            }

            if (frameToBeImported < 1)
            {
                doc.PageNumber = 1;
            }

            PostImport(doc);
        }

        private void ImportOpenOfficeDocument(Doc doc, string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513042398), am.bkj(1512995452));
            }

            // Passes false and these options to the Doc's Office reader.
            doc.ReadOfficeDoc(path, false, this);
        }

        private void ImportMSOfficeDocument(Doc doc, string path)
        {
            // The importer works through the IDoc and IReadOptions interfaces, so the Doc and
            // these options are wrapped in the two nested adapter classes.
            WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.Importer.Import(new DocForMSOffice(doc), path, new ReadOptions(this));
        }

        /// <summary>
        /// Gives the RTF converter a page size. It uses the DefaultRect field if set, otherwise the
        /// same built-in size string the DefaultRect getter would use, and does not create the
        /// cached rect.
        /// </summary>
        private ImportRtfTaskParameters GetDefaultImportRtfTaskParameters()
        {
            double width;
            double height;

            if (m_defaultRect == null)
            {
                var defaultRect = new PDFRect(am.bkj(1512995476));
                width = defaultRect.Width;
                height = defaultRect.Height;
            }
            else
            {
                var size = m_defaultRect.DirectRect.GetSize();
                width = size.Width;
                height = size.Height;
            }

            return new ImportRtfTaskParameters(width, height);
        }

        private Doc ImportRtfDocument(Doc doc, string path)
        {
            ImportRtfTaskParameters importParameters = GetDefaultImportRtfTaskParameters();

            // The RTF converter produces XPS bytes within m_timeout. Those bytes are written to a
            // temporary XPS file and imported with clearing, and the same Doc is returned for
            // chaining.
            ImportXpsFile(doc, ImportRtfTask.Run(importParameters.SetSource(path), m_timeout).Data, true);

            return doc;
        }

        private Doc ImportRtfDocument(Doc doc, IO.Stream stream)
        {
            ImportRtfTaskParameters importParameters = GetDefaultImportRtfTaskParameters();

            ImportXpsFile(doc, ImportRtfTask.Run(importParameters.SetSource(stream), m_timeout).Data, true);

            return doc;
        }

        private Doc ImportRtfDocument(Doc doc, byte[] data)
        {
            ImportRtfTaskParameters importParameters = GetDefaultImportRtfTaskParameters();

            ImportXpsFile(doc, ImportRtfTask.Run(importParameters.SetSource(data), m_timeout).Data, true);

            return doc;
        }

        /// <summary>
        /// Clears the Doc, then lets the reader fill the Doc's native document through a
        /// ReincarnatedDoc wrapper that is disposed when reading ends.
        /// </summary>
        private void ImportWordGlueDocument(Doc doc, string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513042389), am.bkj(1512995452));
            }

            doc.Clear();

            using (var intDoc = new ReincarnatedDoc())
            {
                intDoc.Reincarnate(doc.mDoc, null);

                WordGlueUtils.Read(intDoc, path);
            }
        }

        private void ImportSvgDocument(Doc doc, string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(am.bkj(1513042336), am.bkj(1512995452));
            }

            // SVG reading is the only import that gets DefaultRect, ShrinkToFit, DefaultFont and
            // DotsPerInch. DefaultRect may be passed as null.
            doc.ReadSVGDoc(path, false, m_defaultRect, m_shrinkToFit, m_defaultFont, m_defaultDotsPerInch);
        }

        #endregion

        /// <summary>
        /// Serves two callers. With doc null it is a detection probe: load errors are swallowed, a
        /// seekable stream is put back, and the return value says whether an image with frames
        /// loaded. With a Doc, errors propagate and each frame becomes a page.
        /// </summary>
        private bool ReadImage(Doc doc, string path, byte[] data, IO.Stream stream, ReadModuleType? readModuleType, XReadResult result)
        {
            XReadOptions imageOptions = null;
            readModuleType = default(ReadModuleType?);

            // An image already left in the result, for example by a successful detection probe, is
            // reused without loading again.
            if (result.Image == null)
            {
                var loadedOK = false;
                var streamPosition = -1L;

                try
                {
                    result.Image = new XImage();

                    if (readModuleType.HasValue)
                    {
                        m_readModule = readModuleType.Value;
                    }

                    if (path != null)
                    {
                        result.Image.SetFileUnmanaged(path, imageOptions);
                    }
                    else if (data != null)
                    {
                        result.Image.SetDataUnmanaged(data, imageOptions);
                    }
                    else if (stream != null)
                    {
                        // Remembers where a seekable stream was so a failed probe can rewind it.
                        if (stream.CanSeek)
                        {
                            streamPosition = stream.Position;
                        }
                        result.Image.SetStreamUnmanaged(stream, imageOptions, true);
                    }

                    // A load that yields no frames counts as a failure.
                    if (result.Image.FrameCount > 0)
                    {
                        loadedOK = true;
                    }
                }
                catch
                {
                    // Only a probe (doc is null) swallows the exception; a real read rethrows it.
                    if (doc != null)
                    {
                        throw;
                    }
                }
                finally
                {
                    // A failed or empty load leaves no image behind in the result.
                    if (!loadedOK && result.Image != null)
                    {
                        result.Image.Dispose();
                        result.Image = null;
                    }
                }

                if (!loadedOK && doc == null && streamPosition >= 0)
                {
                    stream.Position = streamPosition;
                }
            }

            // With ImageDelayLoad set, the image stays in the result and no pages are built.
            if (doc != null && result.Image != null && !ImageDelayLoad)
            {
                doc.Clear();

                for (int i = 1, count = result.Image.FrameCount; i <= count; ++i)
                {
                    result.Image.Frame = i;

                    // Pixel size is converted to points through the normalized resolution: if that
                    // is 300, a 1200-pixel width becomes 288 points.
                    var w = (result.Image.Width * 72) / ImageUtils.NormalizeReadResolution(result.Image.HRes);
                    var h = (result.Image.Height * 72) / ImageUtils.NormalizeReadResolution(result.Image.VRes);

                    // The MediaBox is set before AddPage so the new page takes the frame's size.
                    // The Rect is matched to it so the image fills the page.
                    doc.MediaBox.SetSides(0, 0, w, h);
                    doc.Rect.String = doc.MediaBox.String;

                    doc.Page = doc.AddPage();
                    doc.AddImageObject(result.Image, m_preserveTransparency);
                }

                // The Doc ends on page 1 with the Rect fitted to that page.
                doc.PageNumber = 1;
                doc.Rect.String = doc.MediaBox.String;
            }

            // True whenever the result holds an image, including one that was already there on
            // entry.
            return result.Image != null;
        }

        #region Common

        /// <summary>
        /// Same as TryGetReadModule, but a source that cannot be identified becomes a PDFException.
        /// </summary>
        internal ReadModuleType GetReadModule(string path, byte[] data, IO.Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
        {
            var readModuleType = TryGetReadModule(path, data, stream, pathIsIncomplete, dataIsIncomplete, result);

            if (readModuleType == null)
            {
                throw PDFException.Create(am.bkj(1512996420));
            }

            return readModuleType.Value;
        }

        /// <summary>
        /// Checks in this order: magic bytes in the header; the file extension, including Office
        /// handling based on what is installed; a trial image load; errors for Office-type
        /// extensions no converter could take; then a second magic scan over up to 100000 bytes.
        /// Each magic match also records the implied extension in result.
        /// </summary>
        internal ReadModuleType? TryGetReadModule(string path, byte[] data, IO.Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
        {
            var isTiffPage = IsTiffFile(path);

            // The header needs more than 4 bytes for the magic checks. TIFF and WebP magic are
            // ignored when the path's extension belongs to an image decoder in the WicDecoders
            // list.
            if (data != null && data.Length > 4)
            {
                if (XUtils.StartsWithPdf(data))
                {
                    result.ActualFileExtension = am.bkj(1512967936);

                    return ReadModuleType.Pdf;
                }
                if (XUtils.StartsWithEps(data))
                {
                    result.ActualFileExtension = am.bkj(1513025567);

                    return ReadModuleType.Eps;
                }
                if (XUtils.StartsWithRtf(data))
                {
                    result.ActualFileExtension = am.bkj(1513026026);

                    return ReadModuleType.RichTextFormat;
                }
                if (XUtils.StartsWithPsd(data))
                {
                    result.ActualFileExtension = am.bkj(1513026044);

                    return ReadModuleType.Photoshop;
                }
                if (XUtils.StartsWithTiff(data) && !isTiffPage)
                {
                    result.ActualFileExtension = am.bkj(1513025995);

                    return ReadModuleType.Tiff;
                }
                if (XUtils.StartsWithWebP(data) && !isTiffPage)
                {
                    result.ActualFileExtension = am.bkj(1513037062);

                    return ReadModuleType.WebP;
                }
                if (XUtils.StartsWithJpeg2000(data))
                {
                    result.ActualFileExtension = am.bkj(1513037074);

                    return ReadModuleType.Jpeg2000;
                }
                if (XUtils.StartsWithPng(data))
                {
                    result.ActualFileExtension = am.bkj(1513026012);

                    return ReadModuleType.Png;
                }
                if (XUtils.StartsWithGif(data))
                {
                    result.ActualFileExtension = am.bkj(1513042367);

                    return ReadModuleType.Gif;
                }
                if (XUtils.StartsWithJpeg(data))
                {
                    result.ActualFileExtension = am.bkj(1513026017);

                    return ReadModuleType.Jpeg;
                }
                if (XUtils.StartsWithBmp(data))
                {
                    result.ActualFileExtension = am.bkj(1513042314);

                    return ReadModuleType.Bmp;
                }
                if (XUtils.StartsWithEMF(data))
                {
                    result.ActualFileExtension = am.bkj(1513042305);

                    return ReadModuleType.BasicImage;
                }
                if (XUtils.StartsWithWMF(data))
                {
                    result.ActualFileExtension = am.bkj(1513042332);

                    return ReadModuleType.BasicImage;
                }
            }

            var appType = MSOfficeAppType.None;
            var hasOpenOffice = false;
            var hasWordGlue = false;
            var hasOld = false;

            // The extension comes from the path, or else from FileExtension with one leading dot
            // removed, lower-cased: ".DOCX" becomes "docx". A null or empty FileExtension is kept
            // as it is, which skips the extension checks.
            var fileExtension = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(m_fileExtension) ? m_fileExtension : (m_fileExtension[0] == '.' ? m_fileExtension.Substring(1) : m_fileExtension).ToLowerInvariant();

            if (!string.IsNullOrEmpty(fileExtension))
            {
                if (fileExtension == am.bkj(1512984147) || fileExtension == am.bkj(1512995176) || fileExtension == am.bkj(1512995169))
                {
                    return ReadModuleType.Pdf;
                }
                if (fileExtension == am.bkj(1512972496) || fileExtension == am.bkj(1512995199))
                {
                    return ReadModuleType.Svg;
                }
                if (fileExtension == am.bkj(1512995146) || fileExtension == am.bkj(1512995136))
                {
                    return ReadModuleType.Xps;
                }
                if (fileExtension == am.bkj(1512968003))
                {
                    return PreferFlashOverVectorSWFModule ? ReadModuleType.Default : ReadModuleType.SwfVector;
                }
                if (fileExtension == am.bkj(1512995167) || fileExtension == am.bkj(1512995157) || fileExtension == am.bkj(1512968025))
                {
                    return ReadModuleType.Eps;
                }
                if (fileExtension == am.bkj(1512995104) || fileExtension == am.bkj(1512995134))
                {
                    return ReadModuleType.Tiff;
                }
                if (fileExtension == am.bkj(1513042283))
                {
                    return ReadModuleType.Png;
                }
                if (fileExtension == am.bkj(1513042273))
                {
                    return ReadModuleType.Gif;
                }
                if (fileExtension == am.bkj(1513042303) || fileExtension == am.bkj(1513042293) || fileExtension == am.bkj(1513042240) || fileExtension == am.bkj(1513042270) || fileExtension == am.bkj(1513042260) || fileExtension == am.bkj(1513042211))
                {
                    return ReadModuleType.Jpeg;
                }
                if (fileExtension == am.bkj(1513042233) || fileExtension == am.bkj(1513042231))
                {
                    return ReadModuleType.Bmp;
                }
                if (fileExtension == am.bkj(1512995125))
                {
                    return ReadModuleType.Photoshop;
                }
                if (fileExtension == am.bkj(1512995075) || fileExtension == am.bkj(1513025990))
                {
                    return ReadModuleType.RichTextFormat;
                }

                // For an Office extension: the MSOffice module is chosen when the matching
                // application is installed with the fixed-format add-in. Otherwise OpenOffice or
                // WordGlue is chosen if installed. If the application is installed without the
                // add-in, XpsAny is used.
                appType = MSOfficeUtils.ExtensionToApp(fileExtension);

                if (appType != MSOfficeAppType.None)
                {
                    hasOld = MSOfficeUtils.MSOfficeInstalled(appType);
                    if (hasOld && MSOfficeUtils.HasFixedFormatAddIn(appType))
                    {
                        return ReadModuleType.MSOffice;
                    }
                }
                if (OpenOfficeUtils.IsOpenOfficeExtension(fileExtension))
                {
                    hasOpenOffice = true;
                    if (OpenOfficeUtils.OpenOfficeInstalled)
                    {
                        return ReadModuleType.OpenOffice;
                    }
                }
                if (WordGlueUtils.IsWordGlueExtension(fileExtension))
                {
                    hasWordGlue = true;
                    if (WordGlueUtils.WordGlueInstalled)
                    {
                        return ReadModuleType.WordGlue;
                    }
                }
                if (appType != MSOfficeAppType.None && hasOld)
                {
                    return ReadModuleType.XpsAny;
                }
                if (isTiffPage)
                {
                    return ReadModuleType.BasicImage;
                }
            }

            // The trial load runs only when it has something complete to load: the full path, the
            // full data or the stream. Incomplete inputs are passed as null so a header prefix is
            // never mistaken for the whole image.
            if (!pathIsIncomplete || !dataIsIncomplete || stream != null)
            {
                if (ReadImage(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, ReadModuleType.BasicImage, result))
                {
                    return ReadModuleType.BasicImage;
                }
            }

            // Reached only when the trial load failed. Office-type extensions that no installed
            // converter handled raise an error chosen by which kinds matched.
            if (appType != MSOfficeAppType.None && hasOpenOffice && hasWordGlue)
            {
                throw PDFException.Create(am.bkj(1512995097));
            }
            else if (appType != MSOfficeAppType.None)
            {
                throw PDFException.Create(am.bkj(1512996567));
            }
            else if (hasOpenOffice)
            {
                throw PDFException.Create(am.bkj(1512996492));
            }
            else if (hasWordGlue)
            {
                throw PDFException.Create(am.bkj(1512996455));
            }

            // A header prefix shorter than 100000 bytes is extended before the second scan. A path
            // is re-read from disk. A seekable stream keeps the bytes already read, reads the rest
            // into a larger buffer and then restores its position.
            if (dataIsIncomplete)
            {
                if (data == null || data.Length < 100000)
                {
                    try
                    {
                        if (path != null)
                        {
                            data = FileUtils.ReadPartialDataFromFile(path, 100000);
                        }
                        else if (stream != null && stream.CanSeek)
                        {
                            var pos = stream.Position;

                            var count = stream.Length - pos;

                            // With 50000 bytes left and a 256-byte header, probe is 50000. The
                            // stream skips 256 bytes and reads the other 49744 into the buffer
                            // after the copied header.
                            var probe = count >= 100000 ? 100000 : count <= 0 ? 0 : (int)count;

                            var oldRead = data == null ? 0 : data.Length;

                            if (oldRead < probe)
                            {
                                try
                                {
                                    if (oldRead > 0)
                                    {
                                        stream.Seek(oldRead, IO.SeekOrigin.Current);
                                    }

                                    var buffer = new byte[probe];

                                    if (oldRead > 0)
                                    {
                                        Array.Copy(data, 0, buffer, 0, oldRead);
                                    }

                                    stream.Read(buffer, oldRead, probe - oldRead);

                                    data = buffer;
                                }
                                finally
                                {
                                    stream.Position = pos;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The second scan differs from the first: RTF is checked after JPEG 2000, WebP, EMF
            // and WMF are not checked, and PDF or EPS markers found anywhere in the buffer also
            // count.
            if (data != null && data.Length > 4)
            {
                if (XUtils.StartsWithPdf(data))
                {
                    result.ActualFileExtension = am.bkj(1512967936);

                    return ReadModuleType.Pdf;
                }
                if (XUtils.StartsWithEps(data))
                {
                    result.ActualFileExtension = am.bkj(1513025567);

                    return ReadModuleType.Eps;
                }
                if (XUtils.StartsWithPsd(data))
                {
                    result.ActualFileExtension = am.bkj(1513026044);

                    return ReadModuleType.Photoshop;
                }
                if (XUtils.StartsWithTiff(data) && !isTiffPage)
                {
                    result.ActualFileExtension = am.bkj(1513025995);

                    return ReadModuleType.Tiff;
                }
                if (XUtils.StartsWithJpeg2000(data))
                {
                    result.ActualFileExtension = am.bkj(1513037074);

                    return ReadModuleType.Jpeg2000;
                }
                if (XUtils.StartsWithRtf(data))
                {
                    result.ActualFileExtension = am.bkj(1513026026);

                    return ReadModuleType.RichTextFormat;
                }
                if (XUtils.StartsWithPng(data))
                {
                    result.ActualFileExtension = am.bkj(1513026012);

                    return ReadModuleType.Png;
                }
                if (XUtils.StartsWithGif(data))
                {
                    result.ActualFileExtension = am.bkj(1513042367);

                    return ReadModuleType.Gif;
                }
                if (XUtils.StartsWithJpeg(data))
                {
                    result.ActualFileExtension = am.bkj(1513026017);

                    return ReadModuleType.Jpeg;
                }
                if (XUtils.StartsWithBmp(data))
                {
                    result.ActualFileExtension = am.bkj(1513042314);

                    return ReadModuleType.Bmp;
                }
                if (XUtils.ContainsPdf(data))
                {
                    result.ActualFileExtension = am.bkj(1512967936);

                    return ReadModuleType.Pdf;
                }
                if (XUtils.ContainsEps(data))
                {
                    result.ActualFileExtension = am.bkj(1513025567);

                    return ReadModuleType.Eps;
                }
            }

            // Null means nothing matched; GetReadModule turns it into an exception.
            return null;
        }

        /// <summary>
        /// A null path gives false, so data and stream sources never count. Path.GetExtension keeps
        /// the dot, so the extension is matched in that form against each decoder's extension list.
        /// </summary>
        private static bool IsTiffFile(string path)
        {
            if (path == null)
            {
                return false;
            }

            var extension = IO.Path.GetExtension(path);

            foreach (var oo in XSettings.WicDecoders)
            {
                var name = oo.Name.ToUpperInvariant();
                // Decoders whose upper-cased names start with any of these prefixes or contain
                // this substring are skipped. The first remaining decoder that lists the extension
                // makes the result true.
                if (name.StartsWith(am.bkj(1513034473)) || name.StartsWith(am.bkj(1513034471)) || name.StartsWith(am.bkj(1513034493)) || name.StartsWith(am.bkj(1513034443)) || name.StartsWith(am.bkj(1513034433)) || name.StartsWith(am.bkj(1513034460)) || name.StartsWith(am.bkj(1513034410)) || name.Contains(am.bkj(1513042189)))
                {
                    continue;
                }

                if (oo.Extensions.Contains(extension))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Same reference, or the same values in the compared fields. Strings compare with ==, and
        /// reference fields go through object.Equals, so dictionaries and the Operation compare by
        /// their own Equals.
        /// </summary>
        [Category("Settings"), Description("Test whether the two XReadOptions are the same.")]
        public bool Equals(XReadOptions other)
        {
            return object.ReferenceEquals(this, other) || other != null && m_addForms == other.m_addForms && m_addLinks == other.m_addLinks && m_bookmarks == other.m_bookmarks && m_contentItem == other.m_contentItem && m_defaultFont == other.m_defaultFont && object.Equals(m_defaultRect, other.m_defaultRect) && m_frame == other.m_frame && m_enableMSOfficeMacros == other.m_enableMSOfficeMacros && object.Equals(m_extraParameters, other.m_extraParameters) && m_errorHandling == other.m_errorHandling && m_repair == other.m_repair && m_fileExtension == other.m_fileExtension && m_log == other.m_log && m_makeFieldNamesUnique == other.MakeFieldNamesUnique && object.Equals(m_openOfficeParameters, other.m_openOfficeParameters) && object.Equals(m_msOfficeParameters, other.m_msOfficeParameters) && object.Equals(m_operation, other.m_operation) && m_password == other.m_password && m_preserveTransparency == other.m_preserveTransparency && m_readModule == other.m_readModule && m_skipRevisions == other.m_skipRevisions && m_timeout == other.m_timeout;
        }

        [Category("Settings"), Description("Test whether the two read options are the same.")]
        public override bool Equals(object obj)
        {
            return this.Equals(obj as XReadOptions);
        }

        /// <summary>
        /// Starts at 17 and combines each field compared by Equals in the same order, with 0 for a
        /// null field.
        /// </summary>
        [Category("Settings"), Description("A hash code for the XReadOption.")]
        public override int GetHashCode()
        {
            var hashCode = 17;
            Utilities.CombineHash(ref hashCode, m_addForms.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_addLinks.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_bookmarks.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_contentItem.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_defaultFont == null ? 0 : m_defaultFont.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_defaultRect == null ? 0 : m_defaultRect.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_frame.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_enableMSOfficeMacros.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_extraParameters == null ? 0 : m_extraParameters.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_errorHandling.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_repair.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_fileExtension == null ? 0 : m_fileExtension.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_log == null ? 0 : m_log.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_makeFieldNamesUnique.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_openOfficeParameters == null ? 0 : m_openOfficeParameters.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_msOfficeParameters == null ? 0 : m_msOfficeParameters.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_operation == null ? 0 : m_operation.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_password == null ? 0 : m_password.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_preserveTransparency.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_readModule.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_skipRevisions.GetHashCode());
            Utilities.CombineHash(ref hashCode, m_timeout.GetHashCode());
            return hashCode;
        }

        /// <summary>
        /// Starts from a newly constructed instance, so any field not copied below keeps its
        /// constructor default; Operation, for one, stays null. The parameter dictionaries are
        /// rebuilt entry by entry, so changing the clone's entries leaves the original unchanged,
        /// though the values themselves are shared.
        /// </summary>
        [Category("Settings"), Description("Creates a deep copy of the current XReadOptions.")]
        public XReadOptions Clone()
        {
            var res = new XReadOptions();
            res.m_addForms = m_addForms;
            res.m_addLinks = m_addLinks;
            res.m_bookmarks = m_bookmarks;
            res.m_contentItem = m_contentItem;
            res.m_defaultFont = m_defaultFont;
            res.m_defaultRect = m_defaultRect == null ? null : m_defaultRect.Clone();
            res.m_frame = m_frame;
            res.m_enableMSOfficeMacros = m_enableMSOfficeMacros;
            // Nulled first so that a null dictionary in the source stays null in the clone instead
            // of keeping the constructor's default.
            res.m_extraParameters = null;

            if (m_extraParameters != null)
            {
                res.m_extraParameters = new ListDictionary();

                foreach (DictionaryEntry entry in m_extraParameters)
                {
                    res.m_extraParameters.Add(entry.Key, entry.Value);
                }
            }

            res.m_errorHandling = m_errorHandling;
            res.m_repair = m_repair;
            res.m_fileExtension = m_fileExtension;
            res.m_log = m_log;
            res.m_makeFieldNamesUnique = m_makeFieldNamesUnique;
            res.m_openOfficeParameters = null;

            if (m_openOfficeParameters != null)
            {
                res.m_openOfficeParameters = new ListDictionary();

                foreach (DictionaryEntry entry in m_openOfficeParameters)
                {
                    res.m_openOfficeParameters.Add(entry.Key, entry.Value);
                }
            }

            res.m_msOfficeParameters = null;

            if (m_msOfficeParameters != null)
            {
                res.m_msOfficeParameters = new Dictionary<string, string>();

                foreach (var entry in m_msOfficeParameters)
                {
                    res.m_msOfficeParameters.Add(entry.Key, entry.Value);
                }
            }

            res.m_password = m_password;
            res.m_preserveTransparency = m_preserveTransparency;
            res.m_readModule = m_readModule;
            res.m_skipRevisions = m_skipRevisions;
            res.m_timeout = m_timeout;
            res.m_shrinkToFit = m_shrinkToFit;
            res.m_openPortfolios = m_openPortfolios;
            res.m_defaultDotsPerInch = m_defaultDotsPerInch;
            res.m_richConversion = m_richConversion;

            return res;
        }

        #region DocForMSOffice

        /// <summary>
        /// Lets the Office importer work on a Doc through IDoc by forwarding each member to the
        /// wrapped Doc. The MediaBox is returned as a new NRect.D built from the current rect.
        /// </summary>
        internal sealed class DocForMSOffice : IDoc
        {
            private Doc m_doc;

            public DocForMSOffice(Doc doc)
            {
                m_doc = doc;
            }

            public int Page
            {
                get
                {
                    return m_doc.Page;
                }
                set
                {
                    m_doc.Page = value;
                }
            }

            public int Root
            {
                get { return m_doc.Root; }
            }

            public int PageNumber
            {
                get
                {
                    return m_doc.PageNumber;
                }
                set
                {
                    m_doc.PageNumber = value;
                }
            }

            public int PageCount
            {
                get { return m_doc.PageCount; }
            }

            public NRect.D MediaBox
            {
                get { return new NRect.D(m_doc.MediaBox.mRect); }
            }

            public void Delete(int id)
            {
                m_doc.Delete(id);
            }

            public string ReadPDFDoc(string path, string password, bool isTempFile, IReadOptions options)
            {
                // The options must expose an XReadOptions as BaseOptions, as the nested
                // ReadOptions does; otherwise the cast throws.
                return m_doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions);
            }

            public void ReadXPSDoc(string path, IReadOptions options)
            {
                m_doc.ReadXPSDoc(path, false);
            }

            public string GetInfo(int id, string type)
            {
                return m_doc.GetInfo(id, type);
            }

            public int GetInfoInt(int id, string type)
            {
                return m_doc.GetInfoInt(id, type);
            }

            public double GetInfoDouble(int id, string type)
            {
                return m_doc.GetInfoDouble(id, type);
            }

            public void SetInfo(int id, string type, string info)
            {
                m_doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, int info)
            {
                m_doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, double info)
            {
                m_doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, DateTime info)
            {
                m_doc.SetInfo(id, type, info);
            }

            public int AddFont(string font)
            {
                return m_doc.AddFont(font);
            }

            public int EmbedFont(string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset)
            {
                // Converts between the two LanguageType enums by numeric value.
                return m_doc.EmbedFont(font, (LanguageType)language, vertical, subset);
            }

            public int AddObject(string obj)
            {
                return m_doc.AddObject(obj);
            }

            /// <summary>
            /// Creates a bookmark, adds it to the Doc and returns its object ID.
            /// </summary>
            public int AddNewBookmark()
            {
                var bm = Bookmark.Create();
                m_doc.Bookmark.Add(bm);

                return bm.ID;
            }
        }

        #endregion

        #region ReadOptions

        /// <summary>
        /// A read-only view of the options for the Office importer. Enum values are cast
        /// numerically, Parameters returns the live MSOfficeParameters dictionary, and
        /// RichConversion is exposed as UseCommandUris.
        /// </summary>
        private sealed class ReadOptions : IReadOptions
        {
            private XReadOptions m_baseOptions;

            public ReadOptions(XReadOptions options)
            {
                m_baseOptions = options;
            }

            public IDisposable BaseOptions
            {
                // Returns the wrapped XReadOptions itself; DocForMSOffice.ReadPDFDoc casts it
                // back.
                get { return m_baseOptions; }
            }

            public WebAlvetor.ABCpdf14.BookmarkType Bookmarks
            {
                get { return (WebAlvetor.ABCpdf14.BookmarkType)m_baseOptions.Bookmarks; }
            }

            public WebAlvetor.ABCpdf14.ContentItemType ContentItem
            {
                get { return (WebAlvetor.ABCpdf14.ContentItemType)m_baseOptions.ContentItem; }
            }

            public string Password
            {
                get { return m_baseOptions.Password; }
            }

            public int Timeout
            {
                get { return m_baseOptions.Timeout; }
            }

            public bool EnableMSOfficeMacros
            {
                get { return m_baseOptions.EnableMSOfficeMacros; }
            }

            public bool MakeFieldNamesUnique
            {
                get { return m_baseOptions.MakeFieldNamesUnique; }
            }

            public long Frame
            {
                get { return m_baseOptions.Frame; }
            }

            public bool AddForms
            {
                get { return m_baseOptions.AddForms; }
            }

            public Dictionary<string, string> Parameters
            {
                get { return m_baseOptions.MSOfficeParameters; }
            }

            public bool UseCommandUris
            {
                get { return m_baseOptions.RichConversion; }
            }
        }

        #endregion

        #endregion
    }
}
