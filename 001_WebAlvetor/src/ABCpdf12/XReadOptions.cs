/*
 * Reads documents and images into a Doc, choosing a format-specific reader from a ReadModuleType
 * that is either set by the caller or detected from the source. The Read overloads for path, byte
 * array and stream wrap their work in the generic Read, which clears the Doc, runs a format
 * delegate, turns other exceptions into PDFException and releases the result image. When the
 * module is Default, GetReadModule and TryGetReadModule pick one from leading signature bytes, the
 * file extension, installed converters, an image probe and a longer sample, in that order. The
 * NewImageFrom methods build an XImage for later placement and write the detected module back into
 * mReadModule, because AddImageObject switches on that field when the image is finally added to a
 * Doc. Two nested adapters expose these options and a Doc to the MSOffice importer.
 */
namespace WebAlvetor.ABCpdf12
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using WebAlvetor.FlashEngine;
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf12.Operations;
    using WebAlvetor.ABCpdf12.Objects;
    using MSOfficeDetails = WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

    /// <summary>
    /// Settings for read operations.
    /// </summary>
    [Category("Settings")]
    [Description("Settings for read operations.")]
    public sealed partial class XReadOptions : IDisposable, IEquatable<XReadOptions>
    {
        /// <summary>
        /// Holds the module chosen by the caller; the Read overloads copy it into a local before
        /// detection, but the NewImageFrom methods overwrite it with the detected module.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ReadModuleType mReadModule;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BookmarkType mBookmarks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ContentItemType mContentItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mPassword;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mFileExtension;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mPreserveTransparency;
        /// <summary>
        /// Milliseconds: CreateSwfImporter multiplies it by 10000 to make TimeSpan ticks, and
        /// ReadXpsAnyImage and ReadOfficeConvertAsImage refuse values of zero or below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int mTimeout;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mEnableMSOfficeMacros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mMakeFieldNamesUnique;
        /// <summary>
        /// A caller-supplied import operation; when set, SWF and XPS reads reuse it instead of
        /// building their own, and Dispose disposes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Operation mOperation;
        /// <summary>
        /// The requested frame; CreateSwfImporter raises zero or negative values to 1 before
        /// counting frames.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        long mFrame;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ListDictionary mOpenOfficeParameters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<string, string> mMSOfficeParameters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mAddForms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mAddLinks;
        /// <summary>
        /// Compared, hashed and copied by Clone, but not set anywhere in the code shown here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ListDictionary mExtraParameters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XRect mDefaultRect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mShrinkToFit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mDefaultFont;
        /// <summary>
        /// Reset to null at the start of each read, and filled by AddImageObject from the log info
        /// of the added object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mLog;
        /// <summary>
        /// Backs both Repair and the obsolete ExtraChecks, so the two properties always hold the
        /// same value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mRepair;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int mSkipRevisions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mOpenPortfolios;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double mDotsPerInch;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorHandlingType mErrorHandling;
        /// <summary>
        /// When true, ReadImageFile loads the image without adding pages, and the generic Read
        /// passes the flag to DisposeImage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mImageDelayLoad;

        /// <summary>
        /// XReadOptions constructor.
        /// </summary>
        [Category("Settings")]
        [Description("XReadOptions constructor.")]
        public XReadOptions()
        {
            // Default makes every read run format detection unless the caller picks a module.
            this.mReadModule = ReadModuleType.Default;
            // 60000 milliseconds; CreateSwfImporter turns this into 600,000,000 ticks, a 60 second
            // TimeSpan.
            this.mTimeout = 60000;
            this.mMakeFieldNamesUnique = true;
            // Starts from the shared default conversion parameters; Clone copies its entries into
            // a new ListDictionary.
            this.mOpenOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
            // An empty dictionary, so Clone and the MSOffice adapter never see a null here unless
            // a caller assigns one.
            this.mMSOfficeParameters = new Dictionary<string, string>();
            // The default page rectangle is parsed from a stored rectangle string; ReadRtf takes
            // its page size from it and ReadSvgDoc passes it through.
            this.mDefaultRect = new XRect(EncryptedStrings.Get(1512995476));
            this.mShrinkToFit = true;
            this.mDefaultFont = EncryptedStrings.Get(1512987112);
            this.mOpenPortfolios = true;
            // Only passed to the SVG reader; image pages take their size from each image's own
            // resolution instead.
            this.mDotsPerInch = 96.0;
            this.mErrorHandling = ErrorHandlingType.OutputUntilError;
        }

        /// <summary>
        /// Dispose of the XReadOptions.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XReadOptions.")]
        public void Dispose()
        {
            // An operation assigned through the Operation property is disposed here, so the
            // options own it; clearing the field makes a second Dispose do nothing.
            if (this.mOperation != null)
            {
                this.mOperation.Dispose();
                this.mOperation = null;
            }
        }

        /// <summary>
        /// The module to use.
        /// </summary>
        [Category("Settings")]
        [Description("The module to use.")]
        public ReadModuleType ReadModule
        {
            // Read only when a read starts; a Default value triggers detection, and the
            // NewImageFrom methods replace it with the detected module.
            get { return this.mReadModule; }
            set { this.mReadModule = value; }
        }

        /// <summary>
        /// Bookmark creation strategy.
        /// </summary>
        [Category("Settings")]
        [Description("Bookmark creation strategy.")]
        public BookmarkType Bookmarks
        {
            get { return this.mBookmarks; }
            set { this.mBookmarks = value; }
        }

        /// <summary>
        /// Content items to process.
        /// </summary>
        [Category("Settings")]
        [Description("Content items to process.")]
        public ContentItemType ContentItem
        {
            // Passed to the MSOffice adapter, which casts it to the enum of the same name in the
            // other namespace.
            get { return this.mContentItem; }
            set { this.mContentItem = value; }
        }

        /// <summary>
        /// The error-handling option.
        /// </summary>
        [Category("Settings")]
        [Description("The error-handling option.")]
        public ErrorHandlingType ErrorHandling
        {
            get { return this.mErrorHandling; }
            set { this.mErrorHandling = value; }
        }

        /// <summary>
        /// The password needed to read the source.
        /// </summary>
        [Category("Settings")]
        [Description("The password needed to read the source.")]
        public string Password
        {
            // Used for PDF reads, for XpsAny imports when the operation has no password of its
            // own, and when printing other files to XPS.
            get { return this.mPassword; }
            set { this.mPassword = value; }
        }

        /// <summary>
        /// The file extension when the source is specified not with a path or a file name.
        /// </summary>
        [Category("Settings")]
        [Description("The file extension when the source is specified not with a path or a file name.")]
        public string FileExtension
        {
            // Used as the source extension for byte and stream reads; the MSOffice, WordGlue and
            // OpenOffice paths check it first, XpsAny throws when it is null, and SVG falls back
            // to a stored extension.
            get { return this.mFileExtension; }
            set { this.mFileExtension = value; }
        }

        /// <summary>
        /// The import warning and information log.
        /// </summary>
        [Category("Settings")]
        [Description("The import warning and information log.")]
        public string Log
        {
            get { return this.mLog; }
            // Set internally only; each read clears it first, so it reflects the last read or
            // AddImageObject call.
            internal set { this.mLog = value; }
        }

        /// <summary>
        /// Indicates whether the transparency of raster images should be preserved.
        /// </summary>
        [Category("Settings")]
        [Description("Indicates whether the transparency of raster images should be preserved.")]
        public bool PreserveTransparency
        {
            // Passed to AddImageObject for every frame that ReadImageFile places on a page.
            get { return this.mPreserveTransparency; }
            set { this.mPreserveTransparency = value; }
        }

        /// <summary>
        /// The timeout for external components.
        /// </summary>
        [Category("Settings")]
        [Description("The timeout for external components.")]
        public int Timeout
        {
            // Also gives the budget for RTF conversion, XpsAny imports and printing to XPS.
            get { return this.mTimeout; }
            set { this.mTimeout = value; }
        }

        /// <summary>
        /// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
        public bool EnableMSOfficeMacros
        {
            get { return this.mEnableMSOfficeMacros; }
            set { this.mEnableMSOfficeMacros = value; }
        }

        /// <summary>
        /// Whether the values of form elements with the same name are distinct.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the values of form elements with the same name are distinct.")]
        public bool MakeFieldNamesUnique
        {
            // Defaults to true and reaches the MSOffice importer through ReadOptionsForMSOffice.
            get { return this.mMakeFieldNamesUnique; }
            set { this.mMakeFieldNamesUnique = value; }
        }

        /// <summary>
        /// The Operation to use.
        /// </summary>
        [Category("Settings")]
        [Description("The Operation to use.")]
        public Operation Operation
        {
            get { return this.mOperation; }
            // Assigning a second operation does not dispose the first; only the one held when
            // Dispose runs is released.
            set { this.mOperation = value; }
        }

        /// <summary>
        /// The frame to be read from a multiple frame image such as a movie.
        /// </summary>
        [Category("Settings")]
        [Description("The frame to be read from a multiple frame image such as a movie.")]
        public long Frame
        {
            get { return this.mFrame; }
            // Read by CreateSwfImporter and the MSOffice adapter; XPS and image reads use their
            // own frame arguments.
            set { this.mFrame = value; }
        }

        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [Category("Settings")]
        [Description("Whether form fields should be live.")]
        public bool AddForms
        {
            get { return this.mAddForms; }
            set { this.mAddForms = value; }
        }

        /// <summary>
        /// Whether links should be live.
        /// </summary>
        [Category("Settings")]
        [Description("Whether links should be live.")]
        public bool AddLinks
        {
            // Turns on annotation flag value 3 for XPS imports, otherwise 0.
            get { return this.mAddLinks; }
            set { this.mAddLinks = value; }
        }

        /// <summary>
        /// OpenOffice.org PDF conversion control parameters.
        /// </summary>
        [Category("Settings")]
        [Description("OpenOffice.org PDF conversion control parameters.")]
        public ListDictionary OpenOfficeParameters
        {
            get { return this.mOpenOfficeParameters; }
            // The instance itself is compared by Equals, so a new dictionary with the same entries
            // counts as different options.
            set { this.mOpenOfficeParameters = value; }
        }

        /// <summary>
        /// MS Office PDF conversion control parameters.
        /// </summary>
        [Category("Settings")]
        [Description("MS Office PDF conversion control parameters.")]
        public Dictionary<string, string> MSOfficeParameters
        {
            get { return this.mMSOfficeParameters; }
            set { this.mMSOfficeParameters = value; }
        }

        /// <summary>
        /// The default document size for documents that do not specify a size.
        /// </summary>
        [Category("Settings")]
        [Description("The default document size for documents that do not specify a size.")]
        public XRect DefaultRect
        {
            get { return this.mDefaultRect; }
            // ReadRtf uses its size for the page size of the converted document, and ReadSvgDoc
            // passes it on.
            set { this.mDefaultRect = value; }
        }

        /// <summary>
        /// Whether to try and determine the document size based on the size of the content.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to try and determine the document size based on the size of the content.")]
        public bool ShrinkToFit
        {
            get { return this.mShrinkToFit; }
            // Passed to the SVG reader together with DefaultRect, DefaultFont and DotsPerInch.
            set { this.mShrinkToFit = value; }
        }

        /// <summary>
        /// The font to use for text that does not specify a font.
        /// </summary>
        [Category("Settings")]
        [Description("The font to use for text that does not specify a font.")]
        public string DefaultFont
        {
            get { return this.mDefaultFont; }
            set { this.mDefaultFont = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ImageDelayLoad
        {
            // Hidden from the debugger and internal only; see the field for its effect on
            // ReadImageFile.
            get { return this.mImageDelayLoad; }
            set { this.mImageDelayLoad = value; }
        }

        /// <summary>
        /// Perform extra checks when reading, for importing non-compliant PDF documents.
        /// </summary>
        [Obsolete("Use 'Repair' instead.")]
        [Category("Settings")]
        [Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
        public bool ExtraChecks
        {
            // Reads and writes the same field as Repair.
            get { return this.mRepair; }
            set { this.mRepair = value; }
        }

        /// <summary>
        /// As far as possible, silently repair corrupt PDF documents during the read process.
        /// </summary>
        [Category("Settings")]
        [Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
        public bool Repair
        {
            get { return this.mRepair; }
            set { this.mRepair = value; }
        }

        /// <summary>
        /// Skip back a number of revisions when reading an incrementally saved PDF document.
        /// </summary>
        [Category("Settings")]
        [Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
        public int SkipRevisions
        {
            get { return this.mSkipRevisions; }
            // Stored and compared here, with no other use in the code shown.
            set { this.mSkipRevisions = value; }
        }

        /// <summary>
        /// Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
        public bool OpenPortfolios
        {
            get { return this.mOpenPortfolios; }
            // When true, FixUp replaces a PDF portfolio with its default embedded document after
            // the read.
            set { this.mOpenPortfolios = value; }
        }

        /// <summary>
        /// The default resolution to use for the import.
        /// </summary>
        [Category("Settings")]
        [Description("The default resolution to use for the import.")]
        public double DotsPerInch
        {
            get { return this.mDotsPerInch; }
            // Passed to ReadSVGDoc as the resolution for SVG content.
            set { this.mDotsPerInch = value; }
        }

        /// <summary>
        /// Clear cached data and terminate worker threads and worker processes for a read module.
        /// </summary>
        [Category("Operation")]
        [Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
        public bool ClearCache()
        {
            // Only the MSOffice module has cached state to release; for every other module,
            // Default included, nothing is done and false is returned.
            if (this.mReadModule == ReadModuleType.MSOffice)
            {
                // The application pool cleanup runs before the cached install information is
                // cleared, so the next detection queries the installation again.
                MSOfficeApplicationPool.Instance.CleanUp();
                MSOfficeUtils.ClearOfficeInfo();
                return true;
            }
            return false;
        }

        internal void Read(Doc doc, string path)
        {
            // A throwaway result object for callers that do not need the detected module or
            // extension; it is disposed whether or not the read succeeds.
            XReadResult xReadResult = new XReadResult(96.0, 96.0);
            try
            {
                this.Read(doc, path, xReadResult);
            }
            finally
            {
                ((IDisposable)xReadResult).Dispose();
            }
        }

        internal void Read(Doc doc, byte[] data)
        {
            // Same as the path overload: a local result is created, used and disposed in finally.
            XReadResult xReadResult = new XReadResult(96.0, 96.0);
            try
            {
                this.Read(doc, data, xReadResult);
            }
            finally
            {
                ((IDisposable)xReadResult).Dispose();
            }
        }

        internal void Read(Doc doc, Stream stream)
        {
            // Same as the path overload, for streams.
            XReadResult xReadResult = new XReadResult(96.0, 96.0);
            try
            {
                this.Read(doc, stream, xReadResult);
            }
            finally
            {
                ((IDisposable)xReadResult).Dispose();
            }
        }

        internal void Read(Doc doc, string path, XReadResult result)
        {
            // The lambda is the format reader; the generic Read clears the Doc, converts
            // exceptions and releases the result image around it.
            this.Read(doc, path, result, delegate(Doc readDoc, string readPath, XReadResult readResult)
            {
                // A local copy lets detection resolve Default without changing mReadModule, so
                // later reads with these options detect again.
                ReadModuleType moduleType = this.mReadModule;
                this.mLog = null;
                if (readPath == null)
                {
                    throw new ArgumentNullException(EncryptedStrings.Get(1513037209), EncryptedStrings.Get(1512995452));
                }
                // Path.GetExtension keeps the dot, so "Report.PDF" gives ".pdf"; a signature match
                // in TryGetReadModule may overwrite this value.
                readResult.ActualFileExtension = Path.GetExtension(readPath).ToLowerInvariant();
                // Detection needs a 32-byte sample; with a fixed module only 1 byte is requested,
                // since the sample is not used.
                int count = moduleType == ReadModuleType.Default ? 32 : 1;
                byte[] data = FileUtils.ReadPartialDataFromFile(readPath, count);
                if (moduleType == ReadModuleType.Default)
                {
                    // The path is complete and the data is only a sample, so detection may probe
                    // the file itself as an image and may reread a longer sample from the path.
                    moduleType = this.GetReadModule(readPath, data, null, false, true, readResult);
                }
                switch (moduleType)
                {
                    case ReadModuleType.SwfVector:
                        {
                            bool swfOwned;
                            // Reuses a caller-supplied SwfImportOperation, or builds a new one
                            // that this branch then owns and disposes.
                            SwfImportOperation operation = this.CreateSwfImporter(null, true, out swfOwned);
                            // The operation's own Doc is saved so it can be put back, leaving a
                            // caller-supplied operation as it was found.
                            Doc operationDoc = operation.Doc;
                            try
                            {
                                // The Doc is cleared again because the import writes into it
                                // directly.
                                readDoc.Clear();
                                operation.Doc = readDoc;
                                operation.Import(readPath);
                            }
                            finally
                            {
                                // Restoring the Doc in finally keeps the caller's operation
                                // pointing at its own Doc even if the import throws.
                                operation.Doc = operationDoc;
                                if (swfOwned)
                                {
                                    operation.Dispose();
                                }
                            }
                            // After the import the current rectangle is reset to the media box of
                            // the current page, if there is one.
                            XReadOptions.ClearPageSize(readDoc);
                            break;
                        }
                    case ReadModuleType.MSOffice:
                        {
                            this.ReadMSOfficeDoc(readDoc, readPath);
                            break;
                        }
                    case ReadModuleType.WordGlue:
                        {
                            this.ReadWordGlueFile(readDoc, readPath);
                            break;
                        }
                    case ReadModuleType.RichTextFormat:
                        {
                            this.ReadRtf(readDoc, readPath);
                            break;
                        }
                    case ReadModuleType.Xps:
                        {
                            this.ReadXpsFile(readDoc, readPath, true);
                            break;
                        }
                    case ReadModuleType.XpsAny:
                        {
                            this.ReadXpsAnyFile(readDoc, readPath, true);
                            break;
                        }
                    case ReadModuleType.OpenOffice:
                        {
                            this.OfficeConvert(readDoc, readPath);
                            break;
                        }
                    case ReadModuleType.Svg:
                        {
                            this.ReadSvgDoc(readDoc, readPath);
                            break;
                        }
                    case ReadModuleType.Pdf:
                        {
                            // ReadPDFDoc reports failure by returning a message rather than
                            // throwing; null means success.
                            string message = readDoc.ReadPDFDoc(readPath, this.mPassword, false, this);
                            if (message != null)
                            {
                                throw PDFException.Create(message);
                            }
                            // FixUp runs only after a successful read, so a portfolio is opened
                            // only when the outer PDF parsed.
                            this.FixUp(readDoc);
                            break;
                        }
                    case ReadModuleType.Eps:
                        {
                            readDoc.ReadEPSDoc(readPath, null, null, this, readResult);
                            break;
                        }
                    case ReadModuleType.BasicImage:
                    case ReadModuleType.Tiff:
                    case ReadModuleType.Photoshop:
                    case ReadModuleType.Jpeg2000:
                    case ReadModuleType.EmfVector:
                    case ReadModuleType.WebP:
                        {
                            // The six raster and EMF modules share one reader; if detection
                            // already loaded the image into readResult, ReadImageFile reuses it
                            // rather than loading again.
                            this.ReadImageFile(readDoc, readPath, null, null, moduleType, readResult);
                            break;
                        }
                    default:
                        {
                            // Reached only by module values not listed above; Default never gets
                            // here because it was resolved earlier.
                            throw PDFException.Create(EncryptedStrings.Get(1512995393));
                        }
                }
                // Recorded only after the reader returns, so a failed read leaves ActualReadModule
                // unset.
                readResult.ActualReadModule = moduleType;
            });
        }

        internal void Read(Doc doc, byte[] data, XReadResult result)
        {
            this.Read(doc, data, result, delegate(Doc readDoc, byte[] readData, XReadResult readResult)
            {
                string text3;
                ReadModuleType moduleType = this.mReadModule;
                // Cleared so a stale log from a previous read is not reported for this one.
                this.mLog = null;
                if (readData == null)
                {
                    throw new ArgumentNullException(EncryptedStrings.Get(1513037155), EncryptedStrings.Get(1512995390));
                }
                // Byte arrays carry no name, so the caller's FileExtension stands in; it may be
                // null.
                readResult.ActualFileExtension = this.mFileExtension;
                if (moduleType == ReadModuleType.Default)
                {
                    // The whole array is available, so detection may probe it as an image, but
                    // there is no path to read a longer sample from.
                    moduleType = this.GetReadModule(null, readData, null, true, false, readResult);
                }
                switch (moduleType)
                {
                    case ReadModuleType.SwfVector:
                        {
                            // A read-only MemoryStream over the array lets the stream overload do
                            // the SWF import; that call builds its own result and detects again if
                            // mReadModule is Default.
                            MemoryStream stream = new MemoryStream(readData, false);
                            try
                            {
                                this.Read(readDoc, stream);
                            }
                            finally
                            {
                                ((IDisposable)stream).Dispose();
                            }
                            break;
                        }
                    case ReadModuleType.MSOffice:
                        {
                            // The MSOffice importer needs a file on disk, so the bytes are written
                            // to a temporary file carrying the caller's extension, which must pass
                            // the check first.
                            FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995331));
                            TempFile tempFile3 = TempFile.FromData(this.mFileExtension, readData);
                            try
                            {
                                this.ReadMSOfficeDoc(readDoc, tempFile3.Path);
                            }
                            finally
                            {
                                // The temporary file is released in finally whether or not the
                                // import succeeds.
                                if (tempFile3 != null)
                                {
                                    ((IDisposable)tempFile3).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.WordGlue:
                        {
                            FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995346));
                            TempFile tempFile4 = TempFile.FromData(this.mFileExtension, readData);
                            try
                            {
                                this.ReadWordGlueFile(readDoc, tempFile4.Path);
                            }
                            finally
                            {
                                if (tempFile4 != null)
                                {
                                    ((IDisposable)tempFile4).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.RichTextFormat:
                        {
                            // RTF is converted from the bytes directly; no temporary file is
                            // needed here.
                            this.ReadRtf(readDoc, readData);
                            break;
                        }
                    case ReadModuleType.Xps:
                        {
                            // The byte overload of ReadXpsFile writes its own temporary file with
                            // a stored XPS extension.
                            this.ReadXpsFile(readDoc, readData, true);
                            break;
                        }
                    case ReadModuleType.XpsAny:
                        {
                            // XpsAny picks a converter from the file extension, so without one the
                            // read cannot continue.
                            if (this.mFileExtension == null)
                            {
                                throw PDFException.Create(EncryptedStrings.Get(1512995821));
                            }
                            TempFile tempFile5 = TempFile.FromData(this.mFileExtension, readData);
                            try
                            {
                                this.ReadXpsAnyFile(readDoc, tempFile5.Path, true);
                            }
                            finally
                            {
                                if (tempFile5 != null)
                                {
                                    ((IDisposable)tempFile5).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.OpenOffice:
                        {
                            FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995752));
                            TempFile tempFile6 = TempFile.FromData(this.mFileExtension, readData);
                            try
                            {
                                this.OfficeConvert(readDoc, tempFile6.Path);
                            }
                            finally
                            {
                                if (tempFile6 != null)
                                {
                                    ((IDisposable)tempFile6).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.Svg:
                        {
                            // When no extension was given, a stored SVG extension names the
                            // temporary file.
                            TempFile tempFile7 = TempFile.FromData(this.mFileExtension ?? EncryptedStrings.Get(1512967967), readData);
                            try
                            {
                                this.ReadSvgDoc(readDoc, tempFile7.Path);
                            }
                            finally
                            {
                                if (tempFile7 != null)
                                {
                                    ((IDisposable)tempFile7).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.Pdf:
                        {
                            // The byte overload of ReadPDFDoc reads from the array; a returned
                            // message means failure.
                            text3 = readDoc.ReadPDFDoc(readData, this.mPassword, this);
                            if (text3 != null)
                            {
                                throw PDFException.Create(text3);
                            }
                            this.FixUp(readDoc);
                            break;
                        }
                    case ReadModuleType.Eps:
                        {
                            // EPS reads take path, data or stream in fixed positions; only the
                            // data slot is filled here.
                            readDoc.ReadEPSDoc(null, readData, null, this, readResult);
                            break;
                        }
                    case ReadModuleType.BasicImage:
                    case ReadModuleType.Tiff:
                    case ReadModuleType.Photoshop:
                    case ReadModuleType.Jpeg2000:
                    case ReadModuleType.EmfVector:
                    case ReadModuleType.WebP:
                        {
                            // Only the data argument is set, so ReadImageFile loads with SetData.
                            this.ReadImageFile(readDoc, null, readData, null, moduleType, readResult);
                            break;
                        }
                    default:
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995393));
                        }
                }
                readResult.ActualReadModule = moduleType;
            });
        }

        internal void Read(Doc doc, Stream stream, XReadResult result)
        {
            this.Read(doc, stream, result, delegate(Doc readDoc, Stream readStream, XReadResult readResult)
            {
                // Holds any copy of the source made here; it becomes the working stream and may be
                // reused by the PDF branch.
                MemStream tempStream = null;
                ReadModuleType moduleType = this.mReadModule;
                this.mLog = null;
                if (readStream == null)
                {
                    throw new ArgumentNullException(EncryptedStrings.Get(1513037173), EncryptedStrings.Get(1512995764));
                }
                readResult.ActualFileExtension = this.mFileExtension;
                tempStream = null;
                byte[] data = null;
                long position;
                long resultLen;
                if (moduleType == ReadModuleType.Default)
                {
                    // A non-null result replaces the caller's stream, so the peek and rewind below
                    // and every reader after them use that copy.
                    tempStream = FileUtils.CopyIfNotSeekable(readStream);
                    if (tempStream != null)
                    {
                        readStream = tempStream;
                    }
                    // The current position, not zero, marks the start of the content, so a stream
                    // handed over mid-way reads from that point.
                    position = readStream.Position;
                    resultLen = readStream.Length - position;
                    // Reads up to 32 bytes: 10 bytes left gives a 10-byte sample, and a stream
                    // already at its end gives an empty one.
                    var count = resultLen >= 32L ? 32 : resultLen <= 0L ? 0 : (int)resultLen;
                    data = new byte[count];
                    readStream.Read(data, 0, data.Length);
                    // Rewinding puts the stream back at its content start, so the chosen reader
                    // sees the bytes that were sampled.
                    readStream.Position = position;
                    // Both path and data are incomplete, but the stream is passed, so detection
                    // can still probe it as an image or read a longer sample.
                    moduleType = this.GetReadModule(null, data, readStream, true, true, readResult);
                }
                switch (moduleType)
                {
                    case ReadModuleType.SwfVector:
                        {
                            bool swfOwned;
                            // Owned and reused exactly as in the path overload; the Doc is swapped
                            // in and restored in finally.
                            SwfImportOperation swfOperation = this.CreateSwfImporter(null, true, out swfOwned);
                            Doc operationDoc = swfOperation.Doc;
                            try
                            {
                                readDoc.Clear();
                                swfOperation.Doc = readDoc;
                                // The import gets a base URI only when an extension is known: a
                                // stored prefix, chosen by whether the extension starts with a
                                // dot, is joined to it and made absolute.
                                swfOperation.Import(readStream, string.IsNullOrEmpty(this.mFileExtension) ? null : new Uri(XPath.GetFullPath((this.mFileExtension[0] == '.' ? EncryptedStrings.Get(1512995688) : EncryptedStrings.Get(1512995743)) + this.mFileExtension)).AbsoluteUri);
                            }
                            finally
                            {
                                swfOperation.Doc = operationDoc;
                                if (swfOwned)
                                {
                                    swfOperation.Dispose();
                                }
                            }
                            XReadOptions.ClearPageSize(readDoc);
                            break;
                        }
                    case ReadModuleType.MSOffice:
                        {
                            FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995331));
                            // The stream is copied into a temporary file because the MSOffice
                            // importer reads from a path.
                            TempFile tempFile3 = TempFile.FromStream(this.mFileExtension, readStream);
                            try
                            {
                                this.ReadMSOfficeDoc(readDoc, tempFile3.Path);
                            }
                            finally
                            {
                                if (tempFile3 != null)
                                {
                                    ((IDisposable)tempFile3).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.WordGlue:
                        {
                            FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995346));
                            TempFile tempFile4 = TempFile.FromStream(this.mFileExtension, readStream);
                            try
                            {
                                this.ReadWordGlueFile(readDoc, tempFile4.Path);
                            }
                            finally
                            {
                                if (tempFile4 != null)
                                {
                                    ((IDisposable)tempFile4).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.RichTextFormat:
                        {
                            // RTF conversion reads the stream directly.
                            this.ReadRtf(readDoc, readStream);
                            break;
                        }
                    case ReadModuleType.Xps:
                        {
                            // The stream overload of ReadXpsFile copies it into its own temporary
                            // XPS file.
                            this.ReadXpsFile(readDoc, readStream, true);
                            break;
                        }
                    case ReadModuleType.XpsAny:
                        {
                            if (this.mFileExtension == null)
                            {
                                throw PDFException.Create(EncryptedStrings.Get(1512995821));
                            }
                            TempFile tempFile5 = TempFile.FromStream(this.mFileExtension, readStream);
                            try
                            {
                                this.ReadXpsAnyFile(readDoc, tempFile5.Path, true);
                            }
                            finally
                            {
                                if (tempFile5 != null)
                                {
                                    ((IDisposable)tempFile5).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.OpenOffice:
                        {
                            FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995752));
                            TempFile tempFile6 = TempFile.FromStream(this.mFileExtension, readStream);
                            try
                            {
                                this.OfficeConvert(readDoc, tempFile6.Path);
                            }
                            finally
                            {
                                if (tempFile6 != null)
                                {
                                    ((IDisposable)tempFile6).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.Svg:
                        {
                            TempFile tempFile7 = TempFile.FromStream(this.mFileExtension ?? EncryptedStrings.Get(1512967967), readStream);
                            try
                            {
                                this.ReadSvgDoc(readDoc, tempFile7.Path);
                            }
                            finally
                            {
                                if (tempFile7 != null)
                                {
                                    ((IDisposable)tempFile7).Dispose();
                                }
                            }
                            break;
                        }
                    case ReadModuleType.Pdf:
                        {
                            // -1 marks that the length limit has not been fetched yet; it is
                            // filled only when a check needs it.
                            long maxLength = -1L;
                            if (readStream.CanSeek)
                            {
                                // For seekable streams the remaining length is checked against the
                                // Doc's PDF size limit before any copying starts.
                                if (readStream.Length - readStream.Position > (maxLength = readDoc.mDoc.PdfMaxLen))
                                {
                                    throw PDFException.Create(EncryptedStrings.Get(1512995684));
                                }
                            }
                            // Keeps readDoc alive until the limit has been read from its inner
                            // mDoc.
                            GC.KeepAlive(readDoc);
                            // A stream that is already a MemStream, such as the copy from
                            // detection, is read in place without a second copy.
                            MemStream memStream = readStream as MemStream;
                            if (memStream == null)
                            {
                                // Any earlier copy is disposed before a new one replaces it.
                                if (tempStream != null)
                                {
                                    tempStream.Dispose();
                                }
                                try
                                {
                                    // A non-seekable stream has no known length, so -1 is passed
                                    // on and the initial capacity falls to Math.Max(0, -1) = 0.
                                    resultLen = readStream.CanSeek ? readStream.Length - readStream.Position : -1L;
                                    tempStream = new MemStream(Math.Max(0L, resultLen));
                                    if (maxLength < 0L)
                                    {
                                        maxLength = readDoc.mDoc.PdfMaxLen;
                                    }
                                    GC.KeepAlive(readDoc);
                                    // The copy is given both the expected length and the size
                                    // limit, so an unseekable stream cannot copy past the limit
                                    // unchecked.
                                    FileUtils.StreamToStream(readStream, tempStream, resultLen, maxLength);
                                    tempStream.Position = 0L;
                                }
                                catch (PDFException)
                                {
                                    // PDFException passes through unchanged; other failures are
                                    // wrapped by Transcode so callers see one exception type.
                                    throw;
                                }
                                catch (Exception x)
                                {
                                    throw PDFException.Transcode(x, false);
                                }
                                // From here the read uses the copy, which the flag below marks as
                                // created here.
                                memStream = tempStream;
                            }
                            // The flag is true only when the MemStream read is the copy made in
                            // this method, telling ReadPDFDoc it is not the caller's stream.
                            string text3 = readDoc.ReadPDFDoc(memStream, object.ReferenceEquals(memStream, tempStream), this.mPassword, this);
                            if (text3 != null)
                            {
                                throw PDFException.Create(text3);
                            }
                            this.FixUp(readDoc);
                            break;
                        }
                    case ReadModuleType.Eps:
                        {
                            // Only the stream slot is filled for the EPS reader.
                            readDoc.ReadEPSDoc(null, null, readStream, this, readResult);
                            break;
                        }
                    case ReadModuleType.BasicImage:
                    case ReadModuleType.Tiff:
                    case ReadModuleType.Photoshop:
                    case ReadModuleType.Jpeg2000:
                    case ReadModuleType.EmfVector:
                    case ReadModuleType.WebP:
                        {
                            // ReadImageFile records the stream position and loads with SetStream.
                            this.ReadImageFile(readDoc, null, null, readStream, moduleType, readResult);
                            break;
                        }
                    default:
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995393));
                        }
                }
                readResult.ActualReadModule = moduleType;
            });
        }

        /// <summary>
        /// Shared frame for all three Read overloads: the Doc is cleared before the reader runs,
        /// and the result image is released afterwards whatever happens.
        /// </summary>
        void Read<T>(Doc doc, T source, XReadResult result, Action<Doc, T, XReadResult> reader)
        {
            try
            {
                doc.Clear();
                reader.Invoke(doc, source, result);
            }
            catch (PDFException)
            {
                // PDFException is rethrown as is so its message and stack are kept.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is converted so callers only need to catch PDFException.
                throw PDFException.Transcode(ex, false);
            }
            finally
            {
                // Runs on success and failure alike; with ImageDelayLoad set, DisposeImage is told
                // to treat the loaded image accordingly.
                result.DisposeImage(this.ImageDelayLoad);
            }
        }

        /// <summary>
        /// Builds an XImage for later placement by AddImageObject instead of filling a Doc;
        /// detection works as in the path Read overload.
        /// </summary>
        internal XImage NewImageFromFile(string path, XReadResult result)
        {
            ReadModuleType moduleType = this.mReadModule;
            this.mLog = null;
            if (path == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037204), EncryptedStrings.Get(1512995452));
            }
            result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
            var count = moduleType == ReadModuleType.Default ? 32 : 1;
            byte[] data = FileUtils.ReadPartialDataFromFile(path, count);
            if (moduleType == ReadModuleType.Default)
            {
                moduleType = this.GetReadModule(path, data, null, false, true, result);
            }
            // The detected module is stored in the options, because AddImageObject switches on
            // mReadModule and must match how the image was built.
            this.mReadModule = moduleType;
            switch (moduleType)
            {
                case ReadModuleType.SwfVector:
                    {
                        // A caller-supplied operation of another kind cannot import SWF, so the
                        // read fails before opening the file.
                        if (this.mOperation != null && !(this.mOperation is SwfImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995037));
                        }
                        // Only the header is read here; the stream is closed on return and the
                        // stored path lets AddImageObject import the file later.
                        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            XImage xImage = this.ReadSwfImage(stream);
                            xImage.mReadPath = path;
                            return xImage;
                        }
                    }
                case ReadModuleType.Xps:
                    {
                        if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512994922));
                        }
                        // The XPS file stays at the caller's path, which ReadXpsImage records for
                        // AddImageObject.
                        return this.ReadXpsImage(path);
                    }
                case ReadModuleType.XpsAny:
                    {
                        if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512994857));
                        }
                        return this.ReadXpsAnyImage(path);
                    }
                case ReadModuleType.MSOffice:
                    {
                        return this.ReadMSOfficeAsImage(path);
                    }
                case ReadModuleType.WordGlue:
                    {
                        return this.ReadWordGlueAsImage(path);
                    }
                case ReadModuleType.RichTextFormat:
                    {
                        // RTF is converted into a fresh Doc, which the returned image then holds.
                        return this.ReadDocAsImage(this.ReadRtf(new Doc(), path));
                    }
                case ReadModuleType.OpenOffice:
                    {
                        return this.ReadOfficeConvertAsImage(path);
                    }
                case ReadModuleType.Svg:
                    {
                        return this.ReadSvgAsImage(path);
                    }
                case ReadModuleType.Pdf:
                    {
                        // The caller's file is not owned, so false stops ReadFilePdfAsImage from
                        // deleting it.
                        return this.ReadFilePdfAsImage(path, false);
                    }
                case ReadModuleType.Default:
                case ReadModuleType.Eps:
                case ReadModuleType.BasicImage:
                case ReadModuleType.Tiff:
                case ReadModuleType.Photoshop:
                case ReadModuleType.Jpeg2000:
                case ReadModuleType.EmfVector:
                case ReadModuleType.WebP:
                    {
                        // Default is listed but cannot arrive here after detection; the image
                        // reads itself through ReadImage with these options.
                        return this.ReadAsImage(path, (image, source, options) => image.ReadImage(source, options));
                    }
                default:
                    {
                        throw PDFException.Create(EncryptedStrings.Get(1512995393));
                    }
            }
        }

        /// <summary>
        /// Byte-array version of NewImageFromFile; formats that need a file are written to
        /// temporary files, and some of those are handed to the image.
        /// </summary>
        internal XImage NewImageFromData(byte[] data, XReadResult result)
        {
            XImage xImage;
            ReadModuleType moduleType = this.mReadModule;
            this.mLog = null;
            if (data == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037182), EncryptedStrings.Get(1512995390));
            }
            result.ActualFileExtension = this.mFileExtension;
            if (moduleType == ReadModuleType.Default)
            {
                // The whole array is available for probing, as in the byte Read overload.
                moduleType = this.GetReadModule(null, data, null, true, false, result);
            }
            this.mReadModule = moduleType;
            switch (moduleType)
            {
                case ReadModuleType.SwfVector:
                    {
                        if (this.mOperation != null && !(this.mOperation is SwfImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995037));
                        }
                        // The MemoryStream stays open on success because the image keeps it for
                        // the later SWF import; it is disposed only if reading the header fails.
                        MemoryStream stream = new MemoryStream(data, false);
                        try
                        {
                            XImage xImage2 = this.ReadSwfImage(stream);
                            xImage2.mReadStream = stream;
                            return xImage2;
                        }
                        catch
                        {
                            stream.Dispose();
                            throw;
                        }
                    }
                case ReadModuleType.Xps:
                    {
                        if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512994922));
                        }
                        // The bytes go into a temporary file with a stored XPS extension, since
                        // the XPS importer reads from a path.
                        TempFile tempFile2 = TempFile.FromData(EncryptedStrings.Get(1512967398), data);
                        try
                        {
                            XImage xImage3 = this.ReadXpsImage(tempFile2.Path);
                            // Detach hands the file to the image, which marks it as owned, so
                            // disposing tempFile2 below leaves the file for AddImageObject.
                            xImage3.mReadPath = tempFile2.Detach();
                            xImage3.mOwnPath = true;
                            xImage = xImage3;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.XpsAny:
                    {
                        if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512994857));
                        }
                        if (this.mFileExtension == null)
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995821));
                        }
                        // This temporary file lives only for the call and is disposed in finally.
                        TempFile tempFile3 = TempFile.FromData(this.mFileExtension, data);
                        try
                        {
                            xImage = this.ReadXpsAnyImage(tempFile3.Path);
                        }
                        finally
                        {
                            if (tempFile3 != null)
                            {
                                ((IDisposable)tempFile3).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.MSOffice:
                    {
                        FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995331));
                        TempFile tempFile4 = TempFile.FromData(this.mFileExtension, data);
                        try
                        {
                            xImage = this.ReadMSOfficeAsImage(tempFile4.Path);
                        }
                        finally
                        {
                            if (tempFile4 != null)
                            {
                                ((IDisposable)tempFile4).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.WordGlue:
                    {
                        FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995346));
                        TempFile tempFile5 = TempFile.FromData(this.mFileExtension, data);
                        try
                        {
                            xImage = this.ReadWordGlueAsImage(tempFile5.Path);
                        }
                        finally
                        {
                            if (tempFile5 != null)
                            {
                                ((IDisposable)tempFile5).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.RichTextFormat:
                    {
                        // The RTF bytes are converted into a fresh Doc that the image holds.
                        return this.ReadDocAsImage(this.ReadRtf(new Doc(), data));
                    }
                case ReadModuleType.OpenOffice:
                    {
                        FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995752));
                        TempFile tempFile6 = TempFile.FromData(this.mFileExtension, data);
                        try
                        {
                            xImage = this.ReadOfficeConvertAsImage(tempFile6.Path);
                        }
                        finally
                        {
                            if (tempFile6 != null)
                            {
                                ((IDisposable)tempFile6).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.Svg:
                    {
                        TempFile tempFile7 = TempFile.FromData(this.mFileExtension ?? EncryptedStrings.Get(1512967967), data);
                        try
                        {
                            xImage = this.ReadSvgAsImage(tempFile7.Path);
                        }
                        finally
                        {
                            if (tempFile7 != null)
                            {
                                ((IDisposable)tempFile7).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.Pdf:
                    {
                        // The PDF bytes are written to a temporary file with a stored PDF
                        // extension.
                        TempFile tempFile8 = TempFile.FromData(EncryptedStrings.Get(1512967936), data);
                        try
                        {
                            // Detach passes ownership to ReadFilePdfAsImage, which deletes the
                            // file on failure or gives it to the Doc with SetTempFile.
                            xImage = this.ReadFilePdfAsImage(tempFile8.Detach(), true);
                        }
                        finally
                        {
                            if (tempFile8 != null)
                            {
                                ((IDisposable)tempFile8).Dispose();
                            }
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
                    {
                        // Raster and EPS bytes are read by the image itself.
                        return this.ReadAsImage(data, (image, source, options) => image.ReadImage(source, options));
                    }
                default:
                    {
                        throw PDFException.Create(EncryptedStrings.Get(1512995393));
                    }
            }
            return xImage;
        }

        /// <summary>
        /// Stream version of NewImageFromFile; a SWF image keeps the stream, so the caller must
        /// leave it open until AddImageObject runs.
        /// </summary>
        internal XImage NewImageFromStream(Stream stream, XReadResult result)
        {
            XImage xImage;
            ReadModuleType moduleType = this.mReadModule;
            this.mLog = null;
            if (stream == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037120), EncryptedStrings.Get(1512995764));
            }
            result.ActualFileExtension = this.mFileExtension;
            byte[] data;
            TempFile tempFile2;
            MemStream tempStream = null;
            data = null;
            long position;
            long len;
            if (moduleType == ReadModuleType.Default)
            {
                // As in the stream Read overload, a returned copy replaces the stream for
                // detection and for the image built below.
                tempStream = FileUtils.CopyIfNotSeekable(stream);
                if (tempStream != null)
                {
                    stream = tempStream;
                }
                position = stream.Position;
                len = stream.Length - position;
                // Up to 32 bytes are sampled and the stream is rewound, the same rule as in the
                // stream Read overload.
                var count = len >= 32L ? 32 : len <= 0L ? 0 : (int)len;
                data = new byte[count];
                stream.Read(data, 0, data.Length);
                stream.Position = position;
                moduleType = this.GetReadModule(null, data, stream, true, true, result);
            }
            this.mReadModule = moduleType;
            switch (moduleType)
            {
                case ReadModuleType.SwfVector:
                    {
                        if (this.mOperation != null && !(this.mOperation is SwfImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995037));
                        }
                        XImage xImage2 = this.ReadSwfImage(stream);
                        // The stream, which may be the copy made above, is kept for the later SWF
                        // import in AddImageObject.
                        xImage2.mReadStream = stream;
                        return xImage2;
                    }
                case ReadModuleType.Xps:
                    {
                        if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512994922));
                        }
                        tempFile2 = TempFile.FromStream(EncryptedStrings.Get(1512967398), stream);
                        try
                        {
                            XImage xImage3 = this.ReadXpsImage(tempFile2.Path);
                            // The temporary XPS file is detached and owned by the image, as in the
                            // byte overload.
                            xImage3.mReadPath = tempFile2.Detach();
                            xImage3.mOwnPath = true;
                            xImage = xImage3;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.XpsAny:
                    {
                        if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512994857));
                        }
                        if (this.mFileExtension == null)
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995821));
                        }
                        tempFile2 = TempFile.FromStream(this.mFileExtension, stream);
                        try
                        {
                            xImage = this.ReadXpsAnyImage(tempFile2.Path);
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                        break;
                    }
                case ReadModuleType.MSOffice:
                    {
                        FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995331));
                        tempFile2 = TempFile.FromStream(this.mFileExtension, stream);
                        try
                        {
                            xImage = this.ReadMSOfficeAsImage(tempFile2.Path);
                            // Leaving with break still runs the finally, so the temporary file is
                            // released after conversion.
                            break;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                    }
                case ReadModuleType.WordGlue:
                    {
                        FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995346));
                        tempFile2 = TempFile.FromStream(this.mFileExtension, stream);
                        try
                        {
                            xImage = this.ReadWordGlueAsImage(tempFile2.Path);
                            break;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                    }
                case ReadModuleType.RichTextFormat:
                    {
                        // RTF is converted from the stream into a fresh Doc held by the image.
                        return this.ReadDocAsImage(this.ReadRtf(new Doc(), stream));
                    }
                case ReadModuleType.OpenOffice:
                    {
                        FileUtils.EnsureGoodFileExtension(this.mFileExtension, EncryptedStrings.Get(1512995752));
                        tempFile2 = TempFile.FromStream(this.mFileExtension, stream);
                        try
                        {
                            xImage = this.ReadOfficeConvertAsImage(tempFile2.Path);
                            break;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                    }
                case ReadModuleType.Svg:
                    {
                        tempFile2 = TempFile.FromStream(this.mFileExtension ?? EncryptedStrings.Get(1512967967), stream);
                        try
                        {
                            xImage = this.ReadSvgAsImage(tempFile2.Path);
                            break;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                    }
                case ReadModuleType.Pdf:
                    {
                        tempFile2 = TempFile.FromStream(EncryptedStrings.Get(1512967936), stream);
                        try
                        {
                            // Detached before the call so ReadFilePdfAsImage owns the file,
                            // exactly as in the byte overload.
                            xImage = this.ReadFilePdfAsImage(tempFile2.Detach(), true);
                            break;
                        }
                        finally
                        {
                            if (tempFile2 != null)
                            {
                                ((IDisposable)tempFile2).Dispose();
                            }
                        }
                    }
                case ReadModuleType.Default:
                case ReadModuleType.Eps:
                case ReadModuleType.BasicImage:
                case ReadModuleType.Tiff:
                case ReadModuleType.Photoshop:
                case ReadModuleType.Jpeg2000:
                case ReadModuleType.EmfVector:
                case ReadModuleType.WebP:
                    {
                        // Raster and EPS streams are read by the image itself.
                        return this.ReadAsImage(stream, (image, source, options) => image.ReadImage(source, options));
                    }
                default:
                    {
                        throw PDFException.Create(EncryptedStrings.Get(1512995393));
                    }
            }
            return xImage;
        }

        /// <summary>
        /// Runs the given read action on a new XImage, then attaches these options so
        /// AddImageObject can later place it with the same settings.
        /// </summary>
        XImage ReadAsImage<T>(T data, Action<XImage, T, XReadOptions> action)
        {
            XImage image = new XImage();
            action.Invoke(image, data, this);
            image.mReadOptions = this;
            return image;
        }

        /// <summary>
        /// Replaces a PDF portfolio with one of its embedded documents when OpenPortfolios is set;
        /// a PDF without the default-name entry is left as read.
        /// </summary>
        void FixUp(Doc doc)
        {
            if (this.OpenPortfolios)
            {
                // The catalog entry read under a stored key names the portfolio's default
                // document; an empty or missing value means the PDF is treated as ordinary.
                string defaultName = doc.GetInfo(doc.Root, EncryptedStrings.Get(1512995661));
                if (string.IsNullOrEmpty(defaultName))
                {
                    return;
                }
                IDictionary<string, FileSpecification> dictionary = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
                FileSpecification file = null;
                // When the named entry is missing, the embedded files are ordered by
                // CompareEmbeddedFiles and the first one is used instead.
                if (!dictionary.TryGetValue(defaultName, out file))
                {
                    List<KeyValuePair<string, FileSpecification>> list = new List<KeyValuePair<string, FileSpecification>>(dictionary);
                    list.Sort(CompareEmbeddedFiles);
                    if (list.Count == 0)
                    {
                        // A portfolio with no embedded files becomes an empty document with one
                        // blank page.
                        doc.Clear();
                        doc.Page = doc.AddPage();
                        return;
                    }
                    file = list[0].Value;
                }
                // Embedded data must decompress before it can be read; failure raises an error.
                if (!file.EmbeddedFile.Decompress())
                {
                    throw PDFException.Create(EncryptedStrings.Get(1512995624));
                }
                try
                {
                    // Reading the embedded document with these same options clears the Doc first
                    // and runs FixUp again, so a nested portfolio is opened in turn.
                    doc.Read(file.EmbeddedFile.GetData(), this);
                }
                catch (Exception x)
                {
                    // Any read failure is wrapped with a fixed message and the original kept as
                    // the inner exception.
                    throw PDFException.Create(EncryptedStrings.Get(1512995601), x);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsUnmanaged
        {
            get
            {
                // True for Default, Eps and the six raster and EMF modules, the same set
                // AddImageObject places with AddImageObj.
                return this.mReadModule == ReadModuleType.Eps || this.mReadModule == ReadModuleType.Default || this.mReadModule == ReadModuleType.BasicImage || this.mReadModule == ReadModuleType.Tiff || this.mReadModule == ReadModuleType.Photoshop || this.mReadModule == ReadModuleType.Jpeg2000 || this.mReadModule == ReadModuleType.EmfVector || this.mReadModule == ReadModuleType.WebP;
            }
        }

        /// <summary>
        /// Places an XImage from NewImageFrom into a Doc, choosing the path by mReadModule, which
        /// those methods set to the detected module; the returned id is 0 where a branch sets none.
        /// </summary>
        internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress, bool formXObjectOnly)
        {
            int result = 0;
            ReadModuleType moduleType = this.mReadModule;
            switch (moduleType)
            {
                case ReadModuleType.Default:
                case ReadModuleType.Eps:
                case ReadModuleType.BasicImage:
                case ReadModuleType.Tiff:
                case ReadModuleType.Photoshop:
                case ReadModuleType.Jpeg2000:
                case ReadModuleType.EmfVector:
                case ReadModuleType.WebP:
                    {
                        // Images read by the image itself are added as an image object by the Doc.
                        result = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
                        break;
                    }
                case ReadModuleType.SwfVector:
                    {
                        // A one-element array lets the SWF event handlers report the id of the
                        // added object back to this method.
                        int[] ret = new int[1];
                        bool swfOwned;
                        // With no caller-supplied operation, a new importer is built that does not
                        // support read-as-image mode and reports through ret.
                        SwfImportOperation swfOperation = this.CreateSwfImporter(ret, false, out swfOwned);
                        Doc operationDoc = swfOperation.Doc;
                        try
                        {
                            swfOperation.Doc = doc;
                            // A file-based image re-imports from its path; otherwise the stream
                            // kept by NewImageFrom is used, which must still be open.
                            if (image.mReadPath != null)
                            {
                                swfOperation.Import(image.mReadPath);
                            }
                            else
                            {
                                swfOperation.Import(image.mReadStream, string.IsNullOrEmpty(this.mFileExtension) ? null : new Uri(XPath.GetFullPath((this.mFileExtension[0] == '.' ? EncryptedStrings.Get(1512995688) : EncryptedStrings.Get(1512995743)) + this.mFileExtension)).AbsoluteUri);
                            }
                        }
                        finally
                        {
                            swfOperation.Doc = operationDoc;
                            if (swfOwned)
                            {
                                swfOperation.Dispose();
                            }
                        }
                        // Holds whatever id the handlers stored, or 0 if none did.
                        result = ret[0];
                        break;
                    }
                case ReadModuleType.Xps:
                    {
                        // XPS content is imported into the Doc for the image's current frame
                        // without clearing it; no object id is returned for these branches.
                        this.ReadXpsFile(doc, image.mReadPath, false, image.Frame);
                        break;
                    }
                case ReadModuleType.XpsAny:
                    {
                        this.ReadXpsAnyFile(doc, image.mReadPath, false, image.Frame);
                        break;
                    }
                case ReadModuleType.OpenOffice:
                case ReadModuleType.Pdf:
                case ReadModuleType.Svg:
                case ReadModuleType.MSOffice:
                case ReadModuleType.WordGlue:
                case ReadModuleType.RichTextFormat:
                    {
                        // These modules keep a whole rendered Doc on the image; without one there
                        // is nothing to place.
                        if (image.mReadDoc == null)
                        {
                            throw PDFException.Create(EncryptedStrings.Get(1512995317));
                        }
                        // A selection with area clips what is copied; an empty one passes null so
                        // the whole page is used.
                        XRect rect = image.Selection.HasArea ? image.Selection : null;
                        result = doc.AddImageDoc(image.mReadDoc, image.Frame, rect);
                        break;
                    }
                default:
                    {
                        throw PDFException.Create(EncryptedStrings.Get(1512995393));
                    }
            }
            // The log info of the added object becomes the Log property; an empty log is stored as
            // null so callers test only for null.
            this.mLog = doc.GetInfo(result, EncryptedStrings.Get(1512967388));
            if (this.mLog == string.Empty)
            {
                this.mLog = null;
            }
            return result;
        }

        /// <summary>
        /// Reads only the SWF header to describe the movie; the content is imported later by
        /// AddImageObject.
        /// </summary>
        XImage ReadSwfImage(Stream stream)
        {
            // The header sits at the start, so the stream is moved back to 0 when it is elsewhere.
            if (stream.Position != 0L)
            {
                stream.Seek(0L, SeekOrigin.Begin);
            }
            SwfHeader header = default(SwfHeader);
            SwfReader swfReader = new SwfReader(stream, true);
            try
            {
                int num;
                // A non-null return is an error message, which is raised as a PDFException.
                string swfError = swfReader.ReadFullHeader(ref header, out num);
                if (swfError != null)
                {
                    throw PDFException.Create(swfError);
                }
            }
            finally
            {
                ((IDisposable)swfReader).Dispose();
            }
            // Frame count, frame rate and frame bounds come from the header; both resolution
            // fields are set to 1920.0.
            return new XImage
            {
                mReadOptions = this,
                mFrameCount = header.FrameCount,
                mFrameRate = header.FrameRate.Float,
                mWidth = header.FrameBounds.Width,
                mHeight = header.FrameBounds.Height,
                mHRes = 1920.0,
                mVRes = 1920.0
            };
        }

        /// <summary>
        /// Imports the XPS file into a throwaway Doc only so the ProcessingObject handler can fill
        /// the XImage; the Doc is discarded and the path is kept for later import.
        /// </summary>
        XImage ReadXpsImage(string path)
        {
            XImage image = null;
            Doc doc = null;
            XpsImportOperation xpsOperation = null;
            try
            {
                xpsOperation = new XpsImportOperation();
                // Annotation flags follow AddLinks: 3 when set, otherwise 0.
                xpsOperation.AddAnnotations = (XpsImportOperation.AnnotationFlags)(this.mAddLinks ? 3 : 0);
                // The lambda reads the image variable when the event fires, so it sees the XImage
                // created on the next lines, before Import runs.
                xpsOperation.ProcessingObject += (sender, e) => OnXpsImageObject(image, sender, e);
                doc = new Doc();
                image = new XImage();
                xpsOperation.Import(doc, path);
            }
            catch
            {
                // A half-built image is disposed before the exception continues, so a failed read
                // leaves no image behind.
                if (image != null)
                {
                    image.Dispose();
                }
                throw;
            }
            finally
            {
                // The operation and the throwaway Doc are always released; only the image
                // survives.
                if (xpsOperation != null)
                {
                    xpsOperation.Dispose();
                }
                if (doc != null)
                {
                    doc.Dispose();
                }
            }
            image.mReadOptions = this;
            image.mReadPath = path;
            return image;
        }

        XImage ReadXpsAnyImage(string path)
        {
            // Files with either of two stored XPS extensions are read directly without conversion.
            if (Utilities.HasFileExtension(path, new string[]
            {
                EncryptedStrings.Get(1512967398),
                EncryptedStrings.Get(1512967421)
            }))
            {
                return this.ReadXpsImage(path);
            }
            // Conversion relies on an external print step, so a timeout of zero or less is
            // refused.
            if (this.mTimeout <= 0)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512980573));
            }
            using (Doc doc = new Doc())
            using (TempFile tempFile = new TempFile(EncryptedStrings.Get(1512967398)))
            {
                // Prints the source to XPS in the temporary file, bounded by the timeout and given
                // the password and macro setting.
                XUtils.PrintToXps(doc.mDoc, this.mTimeout, path, tempFile.Path, EncryptedStrings.Get(1512980541), this.mPassword, this.mEnableMSOfficeMacros);
                // Keeps doc alive until PrintToXps has finished with its inner mDoc.
                GC.KeepAlive(doc);
                XImage xImage = this.ReadXpsImage(tempFile.Path);
                // The converted XPS file is detached to the image so it outlives this using block.
                xImage.mReadPath = tempFile.Detach();
                xImage.mOwnPath = true;
                return xImage;
            }
        }

        /// <summary>
        /// Converts the file into a new Doc, which is not disposed here because the returned image
        /// holds it.
        /// </summary>
        XImage ReadOfficeConvertAsImage(string path)
        {
            if (this.mTimeout <= 0)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512980573));
            }
            Doc doc = new Doc();
            this.OfficeConvert(doc, path);
            return this.ReadDocAsImage(doc);
        }

        /// <summary>
        /// Renders the SVG into a new Doc that becomes the image's source document.
        /// </summary>
        XImage ReadSvgAsImage(string path)
        {
            Doc doc = new Doc();
            this.ReadSvgDoc(doc, path);
            return this.ReadDocAsImage(doc);
        }

        /// <summary>
        /// The MSOffice import fills a new Doc that the returned image keeps.
        /// </summary>
        XImage ReadMSOfficeAsImage(string path)
        {
            Doc doc = new Doc();
            this.ReadMSOfficeDoc(doc, path);
            return this.ReadDocAsImage(doc);
        }

        /// <summary>
        /// The WordGlue read fills a new Doc that the returned image keeps.
        /// </summary>
        XImage ReadWordGlueAsImage(string path)
        {
            Doc doc = new Doc();
            this.ReadWordGlueFile(doc, path);
            return this.ReadDocAsImage(doc);
        }

        /// <summary>
        /// Reads the PDF with separate options that set only the module and the password, so the
        /// other settings of this instance do not apply to this read.
        /// </summary>
        XImage ReadFilePdfAsImage(string path, bool ownPath)
        {
            Doc doc = null;
            try
            {
                doc = new Doc();
                using (XReadOptions xReadOptions = new XReadOptions())
                {
                    xReadOptions.ReadModule = ReadModuleType.Pdf;
                    xReadOptions.Password = this.mPassword;
                    doc.Read(path, xReadOptions);
                }
            }
            catch
            {
                // When the file belongs to this call, a failed read deletes it so no temporary
                // file is left.
                if (ownPath && File.Exists(path))
                {
                    File.Delete(path);
                }
                if (doc != null)
                {
                    doc.Dispose();
                }
                throw;
            }
            if (ownPath)
            {
                // On success an owned file is handed to the Doc with SetTempFile.
                doc.SetTempFile(path);
            }
            return this.ReadDocAsImage(doc);
        }

        /// <summary>
        /// Wraps a rendered Doc as an XImage: one frame per page and the current media box as size
        /// at 72 dots per inch.
        /// </summary>
        XImage ReadDocAsImage(Doc doc)
        {
            XImage xImage = new XImage();
            // A 3-page Doc gives an image with 3 frames for AddImageObject to choose from.
            xImage.mFrameCount = doc.PageCount;
            DirectRect directRect = doc.MediaBox.DirectRect;
            xImage.mWidth = directRect.Width;
            xImage.mHeight = directRect.Height;
            xImage.mHRes = 72.0;
            xImage.mVRes = 72.0;
            xImage.mReadDoc = doc;
            xImage.mReadOptions = this;
            // The selection starts as the whole page, so AddImageObject copies the full page
            // unless a caller narrows it.
            xImage.Selection.SetRect(0.0, 0.0, xImage.mWidth, xImage.mHeight);
            return xImage;
        }

        /// <summary>
        /// Resets the drawing rectangle to the media box of the current page after an import; with
        /// no current page nothing is changed.
        /// </summary>
        static void ClearPageSize(Doc aDoc)
        {
            if (aDoc.Page == 0)
            {
                return;
            }
            aDoc.Rect.SetRect(aDoc.MediaBox);
        }

        /// <summary>
        /// Returns the caller's SWF operation, unowned, or a new one with frame-tracking handlers
        /// that the caller must dispose when swfOwned is true.
        /// </summary>
        SwfImportOperation CreateSwfImporter(int[] aId, bool supportReadAsImage, out bool swfOwned)
        {
            if (this.mOperation != null)
            {
                SwfImportOperation swfOperation = this.mOperation as SwfImportOperation;
                if (swfOperation == null)
                {
                    // A caller-supplied operation of another kind cannot import SWF.
                    throw PDFException.Create(EncryptedStrings.Get(1512995037));
                }
                swfOwned = false;
                return swfOperation;
            }
            else
            {
                // Frames count from 1, so a Frame of 0 or less starts at 1; a Frame of 5 starts at
                // 5.
                long currentFrame = Math.Max(1L, this.mFrame);
                SwfImportOperation swfOperation = new SwfImportOperation()
                {
                    Timeout = new TimeSpan(this.mTimeout * 10000L)
                };
                // Both handlers get the same captured currentFrame by reference, so a change made
                // while processing is seen while finishing the same object.
                swfOperation.ProcessingObject += (sender, e) => this.OnSwfProcessingObject(ref currentFrame, supportReadAsImage, aId, sender, e);
                swfOperation.ProcessedObject += (sender, e) => this.OnSwfProcessedObject(ref currentFrame, supportReadAsImage, aId, sender, e);
                swfOwned = true;
                return swfOperation;
            }
        }

        /// <summary>
        /// The XPS counterpart of CreateSwfImporter: a caller's XpsImportOperation is reused
        /// unowned, or a new one is built for the given frame.
        /// </summary>
        XpsImportOperation CreateXpsImporter(int frame, out bool xpsOwned)
        {
            if (this.mOperation != null)
            {
                XpsImportOperation xpsOperation = this.mOperation as XpsImportOperation;
                if (xpsOperation == null)
                {
                    throw PDFException.Create(EncryptedStrings.Get(1512994922));
                }
                xpsOwned = false;
                return xpsOperation;
            }
            else
            {
                XpsImportOperation xpsOperation = new XpsImportOperation()
                {
                    AddAnnotations = (XpsImportOperation.AnnotationFlags)(this.mAddLinks ? 3 : 0)
                };
                // The frame is captured by value; -1 from the shorter ReadXpsFile overloads stands
                // for the whole document.
                xpsOperation.ProcessingObject += (sender, e) => OnXpsProcessingObject(frame, sender, e);
                xpsOperation.ProcessedObject += OnXpsProcessedObject;
                xpsOwned = true;
                return xpsOperation;
            }
        }

        /// <summary>
        /// Reads every page, marked by the frame value -1.
        /// </summary>
        void ReadXpsFile(Doc doc, string inputFilePath, bool clearBeforeRead)
        {
            this.ReadXpsFile(doc, inputFilePath, clearBeforeRead, -1);
        }

        void ReadXpsFile(Doc doc, Stream stream, bool clearBeforeRead)
        {
            // The stream is copied to a temporary XPS file that is removed once the import
            // finishes.
            using (TempFile tempFile = TempFile.FromStream(EncryptedStrings.Get(1512967398), stream))
            {
                this.ReadXpsFile(doc, tempFile.Path, true);
            }
        }

        void ReadXpsFile(Doc doc, byte[] data, bool clearBeforeRead)
        {
            // The bytes are written to a temporary XPS file that is removed once the import
            // finishes.
            using (TempFile tempFile = TempFile.FromData(EncryptedStrings.Get(1512967398), data))
            {
                this.ReadXpsFile(doc, tempFile.Path, true);
            }
        }

        void ReadXpsFile(Doc doc, string inputFilePath, bool clearBeforeRead, int frame)
        {
            if (inputFilePath == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037151), EncryptedStrings.Get(1512995452));
            }
            bool xpsOwned;
            XpsImportOperation xpsOperation = this.CreateXpsImporter(frame, out xpsOwned);
            try
            {
                // Clearing is optional so AddImageObject can import one frame into a Doc that
                // already has content.
                if (clearBeforeRead)
                {
                    doc.Clear();
                }
                xpsOperation.Import(doc, inputFilePath);
            }
            finally
            {
                // Only an operation built here is disposed; a caller-supplied one stays usable.
                if (xpsOwned)
                {
                    xpsOperation.Dispose();
                }
            }
            // A whole-document read leaves the first page current; a single-frame read keeps the
            // page the import ended on.
            if (frame < 1)
            {
                doc.PageNumber = 1;
            }
            XReadOptions.ClearPageSize(doc);
        }

        void ReadXpsAnyFile(Doc doc, string inputFilePath, bool clearBeforeRead)
        {
            this.ReadXpsAnyFile(doc, inputFilePath, clearBeforeRead, -1);
        }

        /// <summary>
        /// Imports any file the XPS importer can convert, limited by mTimeout, with the same frame
        /// and clearing rules as ReadXpsFile.
        /// </summary>
        void ReadXpsAnyFile(Doc doc, string inputFilePath, bool clearBeforeRead, int frame)
        {
            if (inputFilePath == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037098), EncryptedStrings.Get(1512995452));
            }
            bool xpsOwned;
            XpsImportOperation xpsOperation = this.CreateXpsImporter(frame, out xpsOwned);
            // The operation's own password is saved so a caller-supplied operation gets it back
            // afterwards.
            string password = xpsOperation.Password;
            try
            {
                if (clearBeforeRead)
                {
                    doc.Clear();
                }
                // This instance's password is used only when the operation has none of its own.
                if (string.IsNullOrEmpty(xpsOperation.Password))
                {
                    xpsOperation.Password = this.mPassword;
                }
                xpsOperation.ImportAny(doc, inputFilePath, this.mTimeout);
            }
            finally
            {
                // Restored in finally, so the borrowed password never stays on the caller's
                // operation.
                xpsOperation.Password = password;
                if (xpsOwned)
                {
                    xpsOperation.Dispose();
                }
            }
            if (frame < 1)
            {
                doc.PageNumber = 1;
            }
            XReadOptions.ClearPageSize(doc);
        }

        void OfficeConvert(Doc doc, string officeFilePath)
        {
            if (officeFilePath == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037089), EncryptedStrings.Get(1512995452));
            }
            // The Doc does the conversion itself, taking its settings from these options.
            doc.ReadOfficeDoc(officeFilePath, false, this);
        }

        void ReadMSOfficeDoc(Doc doc, string inputFilePath)
        {
            // The Doc and these options are wrapped in adapter classes so the MSOffice importer
            // works through its own interfaces.
            MSOfficeDetails.Importer.Import(new XReadOptions.DocForMSOffice(doc), inputFilePath, new XReadOptions.ReadOptionsForMSOffice(this));
        }

        /// <summary>
        /// Converts RTF to XPS data in a task bounded by mTimeout, then reads that data as XPS; the
        /// page size comes from DefaultRect.
        /// </summary>
        private Doc ReadRtf(Doc doc, string inputFilePath)
        {
            var result = ImportRtfTask.Run(new ImportRtfTaskParameters(this.mDefaultRect.DirectRect.GetSize()).SetSource(inputFilePath), this.mTimeout);
            // The converted data goes through the XPS byte reader, which clears the Doc and writes
            // a temporary XPS file.
            this.ReadXpsFile(doc, result.Data, true);
            // Returns the Doc so NewImageFrom can pass it straight to ReadDocAsImage.
            return doc;
        }

        /// <summary>
        /// Same as the path overload, with the RTF taken from a stream.
        /// </summary>
        private Doc ReadRtf(Doc doc, Stream stream)
        {
            var result = ImportRtfTask.Run(new ImportRtfTaskParameters(this.mDefaultRect.DirectRect.GetSize()).SetSource(stream), this.mTimeout);
            this.ReadXpsFile(doc, result.Data, true);
            return doc;
        }

        /// <summary>
        /// Same as the path overload, with the RTF taken from a byte array.
        /// </summary>
        private Doc ReadRtf(Doc doc, byte[] data)
        {
            var result = ImportRtfTask.Run(new ImportRtfTaskParameters(this.mDefaultRect.DirectRect.GetSize()).SetSource(data), this.mTimeout);
            this.ReadXpsFile(doc, result.Data, true);
            return doc;
        }

        void ReadWordGlueFile(Doc doc, string inputFilePath)
        {
            if (inputFilePath == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037116), EncryptedStrings.Get(1512995452));
            }
            // The Doc is cleared first because the WordGlue read writes into its inner mDoc
            // through the wrapper.
            doc.Clear();
            ReincarnatedDoc reincarnated = new ReincarnatedDoc();
            try
            {
                // The wrapper is bound to the Doc's inner mDoc before reading and disposed in
                // finally, whether or not the read succeeds.
                reincarnated.Reincarnate(doc.mDoc, null);
                WordGlueUtils.Read(reincarnated, inputFilePath);
            }
            finally
            {
                ((IDisposable)reincarnated).Dispose();
            }
        }

        void ReadSvgDoc(Doc doc, string inputFilePath)
        {
            if (inputFilePath == null)
            {
                throw new ArgumentNullException(EncryptedStrings.Get(1513037067), EncryptedStrings.Get(1512995452));
            }
            // The SVG reader gets the default page, shrink-to-fit flag, default font and
            // resolution from these options.
            doc.ReadSVGDoc(inputFilePath, false, this.mDefaultRect, this.mShrinkToFit, this.mDefaultFont, this.mDotsPerInch);
        }

        /// <summary>
        /// Loads an image into result.Image and, when a Doc is given, adds one page per frame; with
        /// a null Doc it is a probe for TryGetReadModule and returns false on failure instead of
        /// throwing.
        /// </summary>
        bool ReadImageFile(Doc doc, string path, byte[] data, Stream stream, ReadModuleType? readModule, XReadResult result)
        {
            bool loaded = false;
            long streamPosition = -1L;
            readModule = null;
            // An image already loaded into this result by a probe is reused, so detection and
            // reading load it only once.
            if (result.Image == null)
            {
                try
                {
                    result.Image = new XImage();
                    if (readModule.HasValue)
                    {
                        this.mReadModule = readModule.Value;
                    }
                    if (path != null)
                    {
                        result.Image.SetFile(path, null);
                    }
                    else if (data != null)
                    {
                        result.Image.SetData(data, null);
                    }
                    else if (stream != null)
                    {
                        if (stream.CanSeek)
                        {
                            // The start position is kept only for seekable streams, so a failed
                            // probe can rewind them.
                            streamPosition = stream.Position;
                        }
                        result.Image.SetStream(stream, null, true);
                    }
                    // A load counts only when at least one frame was found; otherwise the image is
                    // dropped in finally.
                    if (result.Image.FrameCount > 0)
                    {
                        loaded = true;
                    }
                }
                catch
                {
                    // Failures propagate only when a Doc is being filled; a probe swallows them
                    // and reports false.
                    if (doc != null)
                    {
                        throw;
                    }
                }
                finally
                {
                    // A failed or empty load never leaves a half-built image in the result.
                    if (!loaded && result.Image != null)
                    {
                        result.Image.Dispose();
                        result.Image = null;
                    }
                }
                // After a failed probe the stream goes back to where it started, so the next
                // detection step reads the same bytes.
                if (!loaded && doc == null && streamPosition >= 0L)
                {
                    stream.Position = streamPosition;
                }
            }
            // With ImageDelayLoad set the image stays loaded in the result but no pages are
            // created.
            if (doc != null && result.Image != null && !this.ImageDelayLoad)
            {
                doc.Clear();
                for (int frame = 1, count = result.Image.FrameCount; frame <= count; frame++)
                {
                    result.Image.Frame = frame;
                    // Pixels become points at 72 per inch: a 1200 by 900 frame whose normalised
                    // resolution is 300 gives a 288 by 216 point page.
                    double width = result.Image.Width * 72 / ImageUtils.NormalizeReadResolution(result.Image.HRes);
                    double height = result.Image.Height * 72 / ImageUtils.NormalizeReadResolution(result.Image.VRes);
                    doc.MediaBox.SetSides(0, 0, width, height);
                    // The drawing rectangle is set to the page's media box before the page is
                    // added, so the image fills the whole page.
                    doc.Rect.String = doc.MediaBox.String;
                    doc.Page = doc.AddPage();
                    doc.AddImageObject(result.Image, this.mPreserveTransparency);
                }
                // After all frames are placed the first page is made current.
                doc.PageNumber = 1;
                doc.Rect.String = doc.MediaBox.String;
            }
            return (result.Image != null);
        }

        /// <summary>
        /// Like TryGetReadModule, but raises an error when no module can be chosen.
        /// </summary>
        internal ReadModuleType GetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
        {
            ReadModuleType? readModule = this.TryGetReadModule(path, data, stream, pathIsIncomplete, dataIsIncomplete, result);
            if (!readModule.HasValue)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512996420));
            }
            return readModule.Value;
        }

        /// <summary>
        /// Picks a read module from a byte sample, extension and installed converters; returns null
        /// when nothing matches, but throws when a known document extension has no installed
        /// converter.
        /// </summary>
        internal ReadModuleType? TryGetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
        {
            // True when the path's extension belongs to one of the image decoders counted by
            // ImageExtensions; it keeps TIFF and WebP signatures from overriding such an
            // extension.
            bool hasImageExtension = ImageExtensions(path);
            // Signatures are tested only when more than 4 bytes were read; each match also fixes
            // ActualFileExtension to a stored value.
            if (data != null && data.Length > 4)
            {
                if (XUtils.StartsWithPdf(data))
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1512967936);
                    return ReadModuleType.Pdf;
                }
                if (XUtils.StartsWithEps(data))
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513025567);
                    return ReadModuleType.Eps;
                }
                if (XUtils.StartsWithRtf(data))
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513026026);
                    return ReadModuleType.RichTextFormat;
                }
                if (XUtils.StartsWithJpeg(data))
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513026017);
                    return ReadModuleType.BasicImage;
                }
                if (XUtils.StartsWithPsd(data))
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513026044);
                    return ReadModuleType.Photoshop;
                }
                // A file whose extension already names an accepted image decoder skips the TIFF
                // and WebP signatures and is later read as BasicImage.
                if (XUtils.StartsWithTiff(data) && !hasImageExtension)
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513025995);
                    return ReadModuleType.Tiff;
                }
                if (XUtils.StartsWithWebP(data) && !hasImageExtension)
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513037062);
                    return ReadModuleType.WebP;
                }
                if (XUtils.StartsWithJpeg2000(data))
                {
                    result.ActualFileExtension = EncryptedStrings.Get(1513037074);
                    return ReadModuleType.Jpeg2000;
                }
            }
            MSOfficeAppType officeType = MSOfficeAppType.None;
            bool officeInstalled = false;
            bool openOfficeExtension = false;
            bool wordGlueExtension = false;
            // The path's extension is found and lowercased; otherwise FileExtension is used with
            // any leading dot removed, so ".Abc" becomes "abc"; an empty or null extension passes
            // through as given.
            string resultExtension = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(this.mFileExtension) ? this.mFileExtension : (this.mFileExtension[0] == '.' ? this.mFileExtension.Substring(1) : this.mFileExtension).ToLowerInvariant();
            if (!string.IsNullOrEmpty(resultExtension))
            {
                // Each group of stored extensions maps to one module; the first matching group
                // wins.
                if (resultExtension == EncryptedStrings.Get(1512984147) || resultExtension == EncryptedStrings.Get(1512995176) || resultExtension == EncryptedStrings.Get(1512995169))
                {
                    return ReadModuleType.Pdf;
                }
                if (resultExtension == EncryptedStrings.Get(1512972496) || resultExtension == EncryptedStrings.Get(1512995199))
                {
                    return ReadModuleType.Svg;
                }
                if (resultExtension == EncryptedStrings.Get(1512995146) || resultExtension == EncryptedStrings.Get(1512995136))
                {
                    return ReadModuleType.Xps;
                }
                if (resultExtension == EncryptedStrings.Get(1512968003))
                {
                    return ReadModuleType.SwfVector;
                }
                if (resultExtension == EncryptedStrings.Get(1512995167) || resultExtension == EncryptedStrings.Get(1512995157) || resultExtension == EncryptedStrings.Get(1512968025))
                {
                    return ReadModuleType.Eps;
                }
                if (resultExtension == EncryptedStrings.Get(1512995104) || resultExtension == EncryptedStrings.Get(1512995134))
                {
                    return ReadModuleType.Tiff;
                }
                if (resultExtension == EncryptedStrings.Get(1512995125))
                {
                    return ReadModuleType.Photoshop;
                }
                if (resultExtension == EncryptedStrings.Get(1512995075) || resultExtension == EncryptedStrings.Get(1513025990))
                {
                    return ReadModuleType.RichTextFormat;
                }
                // For extensions belonging to an MSOffice application, the direct module is chosen
                // only when that application and its fixed-format add-in are both installed.
                officeType = MSOfficeUtils.ExtensionToApp(resultExtension);
                if (officeType != MSOfficeAppType.None)
                {
                    officeInstalled = MSOfficeUtils.MSOfficeInstalled(officeType);
                    if (officeInstalled && MSOfficeUtils.HasFixedFormatAddIn(officeType))
                    {
                        return ReadModuleType.MSOffice;
                    }
                }
                // The flag records the extension even if the converter is missing, so the right
                // error can be raised further down.
                if (OpenOfficeUtils.IsOpenOfficeExtension(resultExtension))
                {
                    openOfficeExtension = true;
                    if (OpenOfficeUtils.OpenOfficeInstalled)
                    {
                        return ReadModuleType.OpenOffice;
                    }
                }
                if (WordGlueUtils.IsWordGlueExtension(resultExtension))
                {
                    wordGlueExtension = true;
                    if (WordGlueUtils.WordGlueInstalled)
                    {
                        return ReadModuleType.WordGlue;
                    }
                }
                // An installed MSOffice application without the add-in still reads the file by
                // printing it to XPS.
                if (officeType != MSOfficeAppType.None && officeInstalled)
                {
                    return ReadModuleType.XpsAny;
                }
                // An image decoder extension that matched nothing earlier is read as a plain
                // image.
                if (hasImageExtension)
                {
                    return ReadModuleType.BasicImage;
                }
            }
            // A probe is attempted when a full path, full data or a stream is available;
            // incomplete path or data arguments are replaced by null.
            if (!pathIsIncomplete || !dataIsIncomplete || stream != null)
            {
                // A successful probe leaves the image in result, where the BasicImage read later
                // reuses it.
                if (this.ReadImageFile(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, ReadModuleType.BasicImage, result))
                {
                    return ReadModuleType.BasicImage;
                }
            }
            // An extension claimed by all three converter families, none of them usable, gets its
            // own combined error.
            if (officeType != MSOfficeAppType.None && openOfficeExtension && wordGlueExtension)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512995097));
            }
            // Otherwise the first family that claimed the extension decides the error message.
            if (officeType != MSOfficeAppType.None)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512996567));
            }
            if (openOfficeExtension)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512996492));
            }
            if (wordGlueExtension)
            {
                throw PDFException.Create(EncryptedStrings.Get(1512996455));
            }
            // When only a short sample is held, up to 100000 bytes are read so the signature tests
            // below can look further into the content.
            if (dataIsIncomplete && (data == null || data.Length < 100000))
            {
                try
                {
                    if (path != null)
                    {
                        // A path allows a fresh read of up to 100000 bytes from the start of the
                        // file.
                        data = FileUtils.ReadPartialDataFromFile(path, 100000);
                    }
                    else if (stream != null && stream.CanSeek)
                    {
                        long position = stream.Position;
                        long resultLen = stream.Length - position;
                        // The longer sample is capped at 100000 bytes or what remains, whichever
                        // is smaller.
                        var count2 = resultLen >= 100000L ? 100000 : resultLen <= 0L ? 0 : (int)resultLen;
                        // The bytes already sampled are kept: with 32 held and 5000 left, the
                        // stream skips 32, reads 4968 more into offset 32, and the sample becomes
                        // 5000 bytes.
                        int position2 = data == null ? 0 : data.Length;
                        if (position2 < count2)
                        {
                            try
                            {
                                if (position2 > 0)
                                {
                                    stream.Seek(position2, SeekOrigin.Current);
                                }
                                byte[] dataTemp = new byte[count2];
                                if (position2 > 0)
                                {
                                    Array.Copy(data, 0, dataTemp, 0, position2);
                                }
                                stream.Read(dataTemp, position2, count2 - position2);
                                data = dataTemp;
                            }
                            finally
                            {
                                // The stream is always returned to its content start, so the
                                // reader chosen later sees it unchanged.
                                stream.Position = position;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Any failure above leaves the earlier sample in place; the signatures are then
            // checked again on the longer sample.
            if (data != null)
            {
                if (data.Length > 4)
                {
                    if (XUtils.StartsWithPdf(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1512967936);
                        return ReadModuleType.Pdf;
                    }
                    if (XUtils.StartsWithEps(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513025567);
                        return ReadModuleType.Eps;
                    }
                    if (XUtils.StartsWithPsd(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513026044);
                        return ReadModuleType.Photoshop;
                    }
                    if (XUtils.StartsWithTiff(data) && !hasImageExtension)
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513025995);
                        return ReadModuleType.Tiff;
                    }
                    if (XUtils.StartsWithJpeg2000(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513037074);
                        return ReadModuleType.Jpeg2000;
                    }
                    if (XUtils.StartsWithRtf(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513026026);
                        return ReadModuleType.RichTextFormat;
                    }
                    if (XUtils.StartsWithJpeg(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513026017);
                        return ReadModuleType.BasicImage;
                    }
                    // As a last resort the sample is searched for PDF or EPS markers anywhere in
                    // it, not just at the start.
                    if (XUtils.ContainsPdf(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1512967936);
                        return ReadModuleType.Pdf;
                    }
                    if (XUtils.ContainsEps(data))
                    {
                        result.ActualFileExtension = EncryptedStrings.Get(1513025567);
                        return ReadModuleType.Eps;
                    }
                }
            }
            // No signature or extension matched; GetReadModule turns this into an error.
            return null;
        }

        /// <summary>
        /// Reports whether the path's extension is accepted by an image decoder outside an excluded
        /// set; a null path gives false.
        /// </summary>
        static bool ImageExtensions(string path)
        {
            if (path == null)
            {
                return false;
            }
            // The extension is used as Path.GetExtension returns it, with its dot and without case
            // folding here.
            string extension = Path.GetExtension(path);
            foreach (XSettings.Codec codec in XSettings.WicDecoders)
            {
                // Decoders whose names begin with any of seven stored prefixes are skipped; any
                // remaining decoder listing the extension makes the result true.
                if (!codec.Name.StartsWith(EncryptedStrings.Get(1513034473)) && !codec.Name.StartsWith(EncryptedStrings.Get(1513034471)) && !codec.Name.StartsWith(EncryptedStrings.Get(1513034493)) && !codec.Name.StartsWith(EncryptedStrings.Get(1513034443)) && !codec.Name.StartsWith(EncryptedStrings.Get(1513034433)) && !codec.Name.StartsWith(EncryptedStrings.Get(1513034460)) && !codec.Name.StartsWith(EncryptedStrings.Get(1513034410)) && codec.Extensions.Contains(extension))
                {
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
        public bool Equals(XReadOptions other)
        {
            // Reference types are compared with object.Equals; Dictionary does not override
            // Equals, so the MSOffice parameters match only when both options share the same
            // instance, and a Clone, which copies them into a new dictionary, does not compare
            // equal to its source.
            return ReferenceEquals(this, other) || (other != null && this.mAddForms == other.mAddForms && this.mAddLinks == other.mAddLinks && this.mBookmarks == other.mBookmarks && this.mContentItem == other.mContentItem && this.mDefaultFont == other.mDefaultFont && object.Equals(this.mDefaultRect, other.mDefaultRect) && this.mFrame == other.mFrame && this.mEnableMSOfficeMacros == other.mEnableMSOfficeMacros && object.Equals(this.mExtraParameters, other.mExtraParameters) && this.mErrorHandling == other.mErrorHandling && this.mRepair == other.mRepair && this.mFileExtension == other.mFileExtension && this.mLog == other.mLog && this.mMakeFieldNamesUnique == other.MakeFieldNamesUnique && object.Equals(this.mOpenOfficeParameters, other.mOpenOfficeParameters) && object.Equals(this.mMSOfficeParameters, other.mMSOfficeParameters) && object.Equals(this.mOperation, other.mOperation) && this.mPassword == other.mPassword && this.mPreserveTransparency == other.mPreserveTransparency && this.mReadModule == other.mReadModule && this.mSkipRevisions == other.mSkipRevisions && this.mTimeout == other.mTimeout);
        }

        /// <summary>
        /// Test whether the two read options are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two read options are the same.")]
        public override bool Equals(object obj)
        {
            // Objects of any other type become null through the as cast and compare unequal.
            return this.Equals(obj as XReadOptions);
        }

        /// <summary>
        /// A hash code for the XReadOption.
        /// </summary>
        [Category("Settings")]
        [Description("A hash code for the XReadOption.")]
        public override int GetHashCode()
        {
            // Starts at 17 and folds in each field that Equals compares, with null references
            // counting as 0, so equal options give equal hash codes.
            int num = 17;
            Utilities.CombineHash(ref num, this.mAddForms.GetHashCode());
            Utilities.CombineHash(ref num, this.mAddLinks.GetHashCode());
            Utilities.CombineHash(ref num, this.mBookmarks.GetHashCode());
            Utilities.CombineHash(ref num, this.mContentItem.GetHashCode());
            Utilities.CombineHash(ref num, (this.mDefaultFont == null) ? 0 : this.mDefaultFont.GetHashCode());
            Utilities.CombineHash(ref num, (this.mDefaultRect == null) ? 0 : this.mDefaultRect.GetHashCode());
            Utilities.CombineHash(ref num, this.mFrame.GetHashCode());
            Utilities.CombineHash(ref num, this.mEnableMSOfficeMacros.GetHashCode());
            // Collections hash by reference here, matching the reference comparison in Equals.
            Utilities.CombineHash(ref num, (this.mExtraParameters == null) ? 0 : this.mExtraParameters.GetHashCode());
            Utilities.CombineHash(ref num, this.mErrorHandling.GetHashCode());
            Utilities.CombineHash(ref num, this.mRepair.GetHashCode());
            Utilities.CombineHash(ref num, (this.mFileExtension == null) ? 0 : this.mFileExtension.GetHashCode());
            Utilities.CombineHash(ref num, (this.mLog == null) ? 0 : this.mLog.GetHashCode());
            Utilities.CombineHash(ref num, this.mMakeFieldNamesUnique.GetHashCode());
            Utilities.CombineHash(ref num, (this.mOpenOfficeParameters == null) ? 0 : this.mOpenOfficeParameters.GetHashCode());
            Utilities.CombineHash(ref num, (this.mMSOfficeParameters == null) ? 0 : this.mMSOfficeParameters.GetHashCode());
            Utilities.CombineHash(ref num, (this.mOperation == null) ? 0 : this.mOperation.GetHashCode());
            Utilities.CombineHash(ref num, (this.mPassword == null) ? 0 : this.mPassword.GetHashCode());
            Utilities.CombineHash(ref num, this.mPreserveTransparency.GetHashCode());
            Utilities.CombineHash(ref num, this.mReadModule.GetHashCode());
            Utilities.CombineHash(ref num, this.mSkipRevisions.GetHashCode());
            Utilities.CombineHash(ref num, this.mTimeout.GetHashCode());
            return num;
        }

        /// <summary>
        /// Creates a deep copy of the current XReadOptions.
        /// </summary>
        [Category("Settings")]
        [Description("Creates a deep copy of the current XReadOptions.")]
        public XReadOptions Clone()
        {
            // The new instance begins with constructor defaults, which remain for any field not
            // assigned below.
            XReadOptions other = new XReadOptions();
            other.mAddForms = mAddForms;
            other.mAddLinks = mAddLinks;
            other.mBookmarks = mBookmarks;
            other.mContentItem = mContentItem;
            other.mDefaultFont = mDefaultFont;
            // The rectangle is cloned so changing it on the copy does not affect the source.
            other.mDefaultRect = mDefaultRect == null ? null : mDefaultRect.Clone();
            other.mFrame = mFrame;
            other.mEnableMSOfficeMacros = mEnableMSOfficeMacros;
            other.mExtraParameters = null;
            if (mExtraParameters != null)
            {
                // A new ListDictionary receives the same keys and values; the entries themselves
                // are not copied.
                other.mExtraParameters = new ListDictionary();
                foreach (DictionaryEntry entry in mExtraParameters)
                {
                    other.mExtraParameters.Add(entry.Key, entry.Value);
                }
            }
            other.mErrorHandling = mErrorHandling;
            other.mRepair = mRepair;
            other.mFileExtension = mFileExtension;
            other.mLog = mLog;
            other.mMakeFieldNamesUnique = MakeFieldNamesUnique;
            // The constructor's default parameter list is replaced by a copy of this instance's
            // list, or by null when this instance has none.
            other.mOpenOfficeParameters = null;
            if (mOpenOfficeParameters != null)
            {
                other.mOpenOfficeParameters = new ListDictionary();
                foreach (DictionaryEntry entry in mOpenOfficeParameters)
                {
                    other.mOpenOfficeParameters.Add(entry.Key, entry.Value);
                }
            }
            // The constructor's empty dictionary is replaced by an entry-by-entry copy, or by
            // null.
            other.mMSOfficeParameters = null;
            if (mMSOfficeParameters != null)
            {
                other.mMSOfficeParameters = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> entry in mMSOfficeParameters)
                {
                    other.mMSOfficeParameters.Add(entry.Key, entry.Value);
                }
            }
            other.mPassword = mPassword;
            other.mPreserveTransparency = mPreserveTransparency;
            other.mReadModule = mReadModule;
            other.mSkipRevisions = mSkipRevisions;
            other.mTimeout = mTimeout;
            return other;
        }

        /// <summary>
        /// Presents these options to the MSOffice importer through its interface, reading every
        /// value live from the wrapped XReadOptions.
        /// </summary>
        private sealed class ReadOptionsForMSOffice : MSOfficeDetails.IReadOptions
        {
            XReadOptions options;

            public ReadOptionsForMSOffice(XReadOptions options)
            {
                this.options = options;
            }

            public IDisposable BaseOptions
            {
                // Returns the wrapped options themselves; DocForMSOffice.ReadPDFDoc casts this
                // back to XReadOptions.
                get { return this.options; }
            }

            public WebAlvetor.ABCpdf14.BookmarkType Bookmarks
            {
                // The enum is cast by its underlying value to the type of the same name in the
                // other namespace.
                get { return (WebAlvetor.ABCpdf14.BookmarkType)this.options.Bookmarks; }
            }

            public WebAlvetor.ABCpdf14.ContentItemType ContentItem
            {
                get { return (WebAlvetor.ABCpdf14.ContentItemType)this.options.ContentItem; }
            }

            public string Password
            {
                get { return this.options.Password; }
            }

            public int Timeout
            {
                get { return this.options.Timeout; }
            }

            public bool EnableMSOfficeMacros
            {
                get { return this.options.EnableMSOfficeMacros; }
            }

            public bool MakeFieldNamesUnique
            {
                get { return this.options.MakeFieldNamesUnique; }
            }

            public long Frame
            {
                get { return this.options.Frame; }
            }

            public bool AddForms
            {
                get { return this.options.AddForms; }
            }

            public Dictionary<string, string> Parameters
            {
                get { return this.options.MSOfficeParameters; }
            }

            public bool UseCommandUris
            {
                // Always true, with no matching setting on XReadOptions.
                get { return true; }
            }
        }

        /// <summary>
        /// Presents a Doc to the MSOffice importer through its interface; each member forwards to
        /// the wrapped Doc.
        /// </summary>
        internal sealed class DocForMSOffice : MSOfficeDetails.IDoc
        {
            Doc doc;
            public DocForMSOffice(Doc doc)
            {
                this.doc = doc;
            }

            public int Page
            {
                get { return this.doc.Page; }
                set { this.doc.Page = value; }
            }

            public int Root
            {
                get { return this.doc.Root; }
            }

            public int PageNumber
            {
                get { return this.doc.PageNumber; }
                set { this.doc.PageNumber = value; }
            }

            public int PageCount
            {
                get { return this.doc.PageCount; }
            }

            public NRect.D MediaBox
            {
                // A new value is built from the media box's inner rectangle on every call, so
                // changes to it do not reach the Doc.
                get { return new NRect.D(this.doc.MediaBox.mRect); }
            }

            public void Delete(int id)
            {
                this.doc.Delete(id);
            }

            public string ReadPDFDoc(string path, string password, bool isTempFile, MSOfficeDetails.IReadOptions options)
            {
                // Recovers the XReadOptions from BaseOptions so the PDF read uses the caller's
                // settings; a returned message signals failure.
                return this.doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions);
            }

            public void ReadXPSDoc(string path, MSOfficeDetails.IReadOptions options)
            {
                // The options argument is not passed on; the XPS read gets false as its second
                // argument.
                this.doc.ReadXPSDoc(path, false);
            }

            public string GetInfo(int id, string type)
            {
                return this.doc.GetInfo(id, type);
            }

            public int GetInfoInt(int id, string type)
            {
                return this.doc.GetInfoInt(id, type);
            }

            public double GetInfoDouble(int id, string type)
            {
                return this.doc.GetInfoDouble(id, type);
            }

            public void SetInfo(int id, string type, string info)
            {
                this.doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, int info)
            {
                this.doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, double info)
            {
                this.doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, DateTime info)
            {
                this.doc.SetInfo(id, type, info);
            }

            public int AddFont(string font)
            {
                return this.doc.AddFont(font);
            }

            public int EmbedFont(string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset)
            {
                // The language value is cast between the two namespaces' LanguageType enums by its
                // underlying number.
                return this.doc.EmbedFont(font, (LanguageType)language, vertical, subset);
            }

            public int AddObject(string obj)
            {
                return this.doc.AddObject(obj);
            }

            public int AddNewBookmark()
            {
                // Creates a bookmark, adds it to the Doc's bookmark list and returns its id for
                // the importer to refer to.
                Bookmark bookmark = Bookmark.Create();
                doc.Bookmark.Add(bookmark);
                return bookmark.ID;
            }
        }
    }
}
