/*
 * Loads a source (file path, byte array or stream) into a Doc, or wraps it in an XImage, using the
 * format reader these settings select. When ReadModule is Default, GetReadModule picks the reader
 * from leading bytes, the file extension, a trial image decode and a longer byte sample. The
 * choice then goes to PDF, EPS, raster, XPS, SWF, SVG, RTF or office-conversion helpers. The
 * private Read overloads pass PDFException through unchanged and transcode any other exception.
 * The NewImageFrom* methods store the detected module back into readModule, and AddImageObject
 * later branches on that same value. One instance therefore carries state from a NewImage call to
 * the AddImageObject call that draws the image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace WebAlvetor.ABCpdf11 {
	/// <summary>
	/// Provides settings for reading resources of all supported types into a Doc.
	/// </summary>
	[Category("Settings"), Description("Settings for read operations.")]
	public sealed partial class XReadOptions : IDisposable, IEquatable<XReadOptions> {
		/// <summary>
		/// Reader to use; Default means detect it. NewImageFrom* overwrite it with the detected
		/// module, so IsUnmanaged, ClearCache and AddImageObject see the concrete reader
		/// afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadModuleType readModule;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BookmarkType bookmarks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentItemType contentItem;
		/// <summary>
		/// Passed to PDF reads, to the XpsAny conversion and, through ReadOptionsForMSOffice, to
		/// the MSOffice importer.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string password;
		/// <summary>
		/// For byte and stream sources this stands in for a path's extension: it seeds
		/// ActualFileExtension, feeds detection, names temp files and builds the base URI for SWF
		/// stream imports.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string fileExtension;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool preserveTransparency;
		/// <summary>
		/// Milliseconds; the constructor sets 60000. UseSwf turns it into a TimeSpan, and
		/// NewXpsAnyImage and NewOpenOfficeImage reject values of zero or less before converting.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int timeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool enableMSOfficeMacros;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool makeFieldNamesUnique;
		/// <summary>
		/// Optional caller-supplied import operation. SWF and XPS paths require the matching
		/// operation type and throw otherwise. Dispose disposes it, so these options end its
		/// lifetime.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf11.Operations.Operation operation;
		/// <summary>
		/// UseSwf raises values below 1 to 1 before handing it to the frame filter;
		/// ReadOptionsForMSOffice also exposes it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long frame;
		/// <summary>
		/// Starts from the default parameter set built in the constructor; Clone copies its entries
		/// into a new ListDictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary openOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, string> msOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool addForms;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool addLinks;
		/// <summary>
		/// Compared in Equals, hashed, and copied entry by entry in Clone.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary extraParameters;
		/// <summary>
		/// Its size is the page size for RTF conversion, and it is passed unchanged to SVG reads.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect defaultRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool shrinkToFit;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string defaultFont;
		/// <summary>
		/// Set to null at the start of every Read and NewImage call; AddImageObject fills it from
		/// the added object's Log info, turning an empty string into null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string log;
		/// <summary>
		/// Backs both Repair and the obsolete ExtraChecks property, so setting either changes the
		/// other.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool repair;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int skipRevisions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool openPortfolios;
		/// <summary>
		/// In this file it is passed only to ReadSVGDoc.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double dotsPerInch;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ErrorHandlingType errorHandling;
		/// <summary>
		/// When true, ReadImage decodes the image but does not add pages, and the Read overloads
		/// pass it to DisposeImage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool imageDelayLoad;
		/// <summary>
		/// XReadOptions constructor.
		/// </summary>
		[Category("Settings"), Description("XReadOptions constructor.")]
		public XReadOptions() {
			// Defaults that differ from zero values: detection on, a 60 s timeout, unique field
			// names, portfolios opened and 96 dpi.
			this.readModule = ReadModuleType.Default;
			this.timeout = 60000;
			this.makeFieldNamesUnique = true;
			this.openOfficeParameters = WebAlvetor.ABCpdf14.Internal.OfficeConversionParameters.NewDefaultParameters();
			this.msOfficeParameters = new Dictionary<string, string>();
			// Default rectangle and font come from AppContext data slots, so their values depend
			// on what the host put in those slots.
			this.defaultRect = new XRect((string)AppContext.GetData("appData1"));
			this.shrinkToFit = true;
			this.defaultFont = (string)AppContext.GetData("appData0");
			this.openPortfolios = true;
			this.dotsPerInch = 96.0;
			this.errorHandling = ErrorHandlingType.OutputUntilError;
		}
		/// <summary>
		/// Dispose of the XReadOptions.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XReadOptions.")]
		public void Dispose() {
			// Only the operation holds a disposable resource here; nulling the field makes a
			// second Dispose call do nothing.
			if (this.operation != null) {
				this.operation.Dispose();
				this.operation = null;
			}
		}
		/// <summary>
		/// The module to use.
		/// </summary>
		[Category("Settings"), Description("The module to use.")]
		public ReadModuleType ReadModule {
			get { return this.readModule; }
			set { this.readModule = value; }
		}
		/// <summary>
		/// Bookmark creation strategy.
		/// </summary>
		[Category("Settings"), Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks {
			get { return this.bookmarks; }
			set { this.bookmarks = value; }
		}
		/// <summary>
		/// Content items to process.
		/// </summary>
		[Category("Settings"), Description("Content items to process.")]
		public ContentItemType ContentItem {
			get { return this.contentItem; }
			set { this.contentItem = value; }
		}
		/// <summary>
		/// The error-handling option.
		/// </summary>
		[Category("Settings"), Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling {
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}
		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[Category("Settings"), Description("The password needed to read the source.")]
		public string Password {
			get { return this.password; }
			set { this.password = value; }
		}
		/// <summary>
		/// The file extension when the source is specified not with a path or a file name.
		/// </summary>
		[Category("Settings"), Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension {
			get { return this.fileExtension; }
			set { this.fileExtension = value; }
		}
		/// <summary>
		/// The import warning and information log.
		/// </summary>
		[Category("Settings"), Description("The import warning and information log.")]
		public string Log {
			get { return this.log; }
			// Only code in this assembly can write the log; callers just read what the last read
			// or AddImageObject left.
			internal set { this.log = value; }
		}
		/// <summary>
		/// Indicates whether the transparency of raster images should be preserved.
		/// </summary>
		[Category("Settings"), Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency {
			get { return this.preserveTransparency; }
			set { this.preserveTransparency = value; }
		}
		/// <summary>
		/// The timeout for external components.
		/// </summary>
		[Category("Settings"), Description("The timeout for external components.")]
		public int Timeout {
			get { return this.timeout; }
			set { this.timeout = value; }
		}
		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros {
			get { return this.enableMSOfficeMacros; }
			set { this.enableMSOfficeMacros = value; }
		}
		/// <summary>
		/// Whether the values of form elements with the same name are distinct.
		/// </summary>
		[Category("Settings"), Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique {
			get { return this.makeFieldNamesUnique; }
			set { this.makeFieldNamesUnique = value; }
		}
		/// <summary>
		/// The Operation to use.
		/// </summary>
		[Category("Settings"), Description("The Operation to use.")]
		public WebAlvetor.ABCpdf11.Operations.Operation Operation {
			get { return this.operation; }
			set { this.operation = value; }
		}
		/// <summary>
		/// The frame to be read from a multiple frame image such as a movie.
		/// </summary>
		[Category("Settings"), Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame {
			get { return this.frame; }
			set { this.frame = value; }
		}
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings"), Description("Whether form fields should be live.")]
		public bool AddForms {
			get { return this.addForms; }
			set { this.addForms = value; }
		}
		/// <summary>
		/// Whether links should be live.
		/// </summary>
		[Category("Settings"), Description("Whether links should be live.")]
		public bool AddLinks {
			get { return this.addLinks; }
			set { this.addLinks = value; }
		}
		/// <summary>
		/// OpenOffice.org PDF conversion control parameters.
		/// </summary>
		[Category("Settings"), Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters {
			get { return this.openOfficeParameters; }
			set { this.openOfficeParameters = value; }
		}
		/// <summary>
		/// MS Office PDF conversion control parameters.
		/// </summary>
		[Category("Settings"), Description("MS Office PDF conversion control parameters.")]
		public Dictionary<string, string> MSOfficeParameters {
			get { return this.msOfficeParameters; }
			set { this.msOfficeParameters = value; }
		}
		/// <summary>
		/// The default document size for documents that do not specify a size.
		/// </summary>
		[Category("Settings"), Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect {
			get { return this.defaultRect; }
			set { this.defaultRect = value; }
		}
		/// <summary>
		/// Whether to try and determine the document size based on the size of the content.
		/// </summary>
		[Category("Settings"), Description("Whether to try and determine the document size based on the size of the content.")]
		public bool ShrinkToFit {
			get { return this.shrinkToFit; }
			set { this.shrinkToFit = value; }
		}
		/// <summary>
		/// The font to use for text that does not specify a font.
		/// </summary>
		[Category("Settings"), Description("The font to use for text that does not specify a font.")]
		public string DefaultFont {
			get { return this.defaultFont; }
			set { this.defaultFont = value; }
		}
		/// <summary>
		/// Internal switch, hidden from debuggers, read by ReadImage and the private Read
		/// overloads.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool ImageDelayLoad {
			get { return this.imageDelayLoad; }
			set { this.imageDelayLoad = value; }
		}
		/// <summary>
		/// Perform extra checks when reading, for importing non-compliant PDF documents.
		/// </summary>
		[Category("Settings"), Description("Perform extra checks when reading, for importing non-compliant PDF documents."), Obsolete("Use 'Repair' instead.")]
		public bool ExtraChecks {
			// Obsolete alias that reads and writes the same field as Repair.
			get { return this.repair; }
			set { this.repair = value; }
		}
		/// <summary>
		/// As far as possible, silently repair corrupt PDF documents during the read process.
		/// </summary>
		[Category("Settings"), Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
		public bool Repair {
			get { return this.repair; }
			set { this.repair = value; }
		}
		/// <summary>
		/// Skip back a number of revisions when reading an incrementally saved PDF document.
		/// </summary>
		[Category("Settings"), Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
		public int SkipRevisions {
			get { return this.skipRevisions; }
			set { this.skipRevisions = value; }
		}
		/// <summary>
		/// Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
		/// </summary>
		[Category("Settings"), Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
		public bool OpenPortfolios {
			get { return this.openPortfolios; }
			set { this.openPortfolios = value; }
		}
		/// <summary>
		/// The default resolution to use for the import.
		/// </summary>
		[Category("Settings"), Description("The default resolution to use for the import.")]
		public double DotsPerInch {
			get { return this.dotsPerInch; }
			set { this.dotsPerInch = value; }
		}
		/// <summary>
		/// Clear cached data and terminate worker threads and worker processes for a read module.
		/// </summary>
		[Category("Operation"), Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
		public bool ClearCache() {
			// Only the MSOffice module has a cache to clear here. Every other value, including
			// Default, returns false and does nothing. A NewImage call may have replaced Default
			// with the detected module first.
			switch (this.readModule) {
				case ReadModuleType.MSOffice:
					WebAlvetor.ABCpdf14.Internal.MSOfficeApplicationPool.Instance.CleanUp();
					WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.ClearOfficeInfo();
					return true;
			}
			return false;
		}
		/// <summary>
		/// The XReadResult lives for a single read and is disposed even when the read throws; the
		/// three public-facing overloads differ only in source type.
		/// </summary>
		internal void Read(Doc doc, string path) {
			var result = new XReadResult();
			try {
				Read(doc, path, result); // catch and transcode
			}
			finally {
				((IDisposable)result).Dispose();
			}
		}
		internal void Read(Doc doc, byte[] data) {
			var result = new XReadResult();
			try {
				Read(doc, data, result); // catch and transcode
			}
			finally {
				((IDisposable)result).Dispose();
			}
		}
		internal void Read(Doc doc, Stream stream) {
			var result = new XReadResult();
			try {
				Read(doc, stream, result); // catch and transcode
			}
			finally {
				((IDisposable)result).Dispose();
			}
		}
		/// <summary>
		/// The doc is cleared before the source is opened, so its old content is gone even if
		/// reading then fails. PDFException is rethrown as is, and any other exception is
		/// transcoded so callers see one exception family. The finally block releases a cached
		/// decode image unless delayed loading needs it.
		/// </summary>
		private void Read(Doc doc, string path, XReadResult result) {
			try {
				doc.Clear();
				ReadFromPath(doc, path, result);
			}
			catch (WebAlvetor.ABCpdf14.PDFException) {
				throw;
			}
			catch (Exception ex) {
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
			}
			finally {
				result.DisposeImage(this.ImageDelayLoad);
			}
		}
		private void Read(Doc doc, byte[] data, XReadResult result) {
			try {
				doc.Clear();
				ReadFromData(doc, data, result);
			}
			catch (WebAlvetor.ABCpdf14.PDFException) {
				throw;
			}
			catch (Exception ex) {
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
			}
			finally {
				result.DisposeImage(this.ImageDelayLoad);
			}
		}
		private void Read(Doc doc, Stream stream, XReadResult result) {
			try {
				doc.Clear();
				ReadFromStream(doc, stream, result);
			}
			catch (WebAlvetor.ABCpdf14.PDFException) {
				throw;
			}
			catch (Exception ex) {
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
			}
			finally {
				result.DisposeImage(this.ImageDelayLoad);
			}
		}
		/// <summary>
		/// The module is copied into a local, so path reads never change the readModule setting;
		/// contrast NewImageFromFile.
		/// </summary>
		private void ReadFromPath(Doc doc, string path, XReadResult result) {
			var RM = this.readModule;
			this.log = null;
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.Read");
			// Lower-cased extension with its dot, e.g. "C:\\In\\Report.PDF" gives ".pdf";
			// GetReadModule may overwrite it when it recognises a byte signature.
			result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
			// A 32-byte prefix is read only when detection is needed; with an explicit module a
			// single byte is read.
			byte[] partialData = WebAlvetor.ABCpdf14.Internal.FileUtils.ReadPartialDataFromFile(path, (RM == ReadModuleType.Default) ? 32 : 1);
			if (RM == ReadModuleType.Default) {
				// pathIsIncomplete is false because the path names the whole file, which lets
				// GetReadModule try a full image decode from it; dataIsIncomplete is true because
				// only the prefix was read.
				RM = this.GetReadModule(path, partialData, null, false, true, result);
			}
			switch (RM) {
			// The import operation may be the caller's own. Its Doc is pointed at the target only
			// for this import and then restored, and it is disposed only when UseSwf created it.
			case ReadModuleType.SwfVector:
				Doc docOld;
				bool needsDisposing;
				var importSWF = this.UseSwf((int[])null, true, out needsDisposing);
				docOld = importSWF.Doc;
				try {
					doc.Clear();
					importSWF.Doc = doc;
					importSWF.Import(path);
				} finally {
					importSWF.Doc = docOld;
					if (needsDisposing)
						importSWF.Dispose();
				}
				// SWF import leaves Rect unchanged, so it is reset to the imported page's
				// MediaBox.
				SetRectToMediaBox(doc);
				break;
			case ReadModuleType.MSOffice:
				this.ReadMSOffice(doc, path);
				break;
			case ReadModuleType.WordGlue:
				this.ReadWordGlue(doc, path);
				break;
			case ReadModuleType.RichTextFormat:
				this.ReadRtf(doc, path);
				break;
			case ReadModuleType.Xps:
				this.ReadXps(doc, path, true);
				break;
			case ReadModuleType.XpsAny:
				this.ReadXpsAny(doc, path, true);
				break;
			case ReadModuleType.OpenOffice:
				this.ReadOpenOffice(doc, path);
				break;
			case ReadModuleType.Svg:
				this.ReadSvg(doc, path);
				break;
			// ReadPDFDoc reports failure as a returned message instead of throwing, so a non-null
			// message is turned into a PDFException here.
			case ReadModuleType.Pdf:
				string error;
				error = doc.ReadPDFDoc(path, this.password, false, this);
				if (error != null)
					throw WebAlvetor.ABCpdf14.PDFException.Create(error);
				// This can replace the loaded portfolio with its default embedded document.
				this.ApplyOpenPortfolios(doc);
				break;
			case ReadModuleType.Eps:
				doc.ReadEPSDoc(path, null, null, this);
				break;
			// Detection may already have decoded the image into result.Image through ReadImage;
			// ReadImage reuses it instead of decoding again.
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				this.ReadImage(doc, path, null, null, result);
				break;
			// Reached only for module values without a reader in this switch.
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
			// Recorded only after the reader returns without throwing.
			result.ActualReadModule = RM;
		}
		/// <summary>
		/// Works like ReadFromPath but builds an XImage. It also writes the detected module into
		/// readModule, so the later AddImageObject call takes the matching branch, and these
		/// options no longer say Default afterwards.
		/// </summary>
		internal XImage NewImageFromFile(string path, XReadResult result) {
			var RM = this.readModule;
			this.log = null;
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.NewImage");
			result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
			byte[] partialData = WebAlvetor.ABCpdf14.Internal.FileUtils.ReadPartialDataFromFile(path, (RM == ReadModuleType.Default) ? 32 : 1);
			if (RM == ReadModuleType.Default) {
				RM = this.GetReadModule(path, partialData, null, false, true, result);
			}
			this.readModule = RM;
			switch (RM) {
			case ReadModuleType.SwfVector:
				{
					// A caller-supplied operation of the wrong kind is rejected before any file is
					// opened.
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.SwfImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_98");
					// The stream is opened only to read the SWF header and is closed on return;
					// the image keeps the path so AddImageObject can import the file again.
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
						XImage image = this.NewSwfImage(stream);
						image.mReadPath = path;
						return image;
					}
				}
			case ReadModuleType.Xps:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.XpsImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_312");
					return this.NewXpsImage(path);
				}
			case ReadModuleType.XpsAny:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.XpsImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_301");
					return this.NewXpsAnyImage(path);
				}
			case ReadModuleType.MSOffice:
				return this.NewMSOfficeImage(path);
			case ReadModuleType.WordGlue:
				return this.NewWordGlueImage(path);
			case ReadModuleType.RichTextFormat:
				// RTF is converted at once into a new Doc, which the image wraps.
				return this.NewImageFromDoc(this.ReadRtf(new Doc(), path));
			case ReadModuleType.OpenOffice:
				return this.NewOpenOfficeImage(path);
			case ReadModuleType.Svg:
				return this.NewSvgImage(path);
			case ReadModuleType.Pdf:
				return this.NewPdfImage(path, false);
			// These modules decode through XImage itself; keeping the options on the image lets it
			// call back into AddImageObject.
			case ReadModuleType.Default:
			case ReadModuleType.Eps:
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				XImage image = new XImage();
				image.SetFile(path, this);
				image.mReadOptions = this;
				return image;
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
		}
		/// <summary>
		/// Byte sources have no path, so the extension comes only from fileExtension. The full
		/// array is passed as complete data, which lets GetReadModule try an image decode on all of
		/// it.
		/// </summary>
		private void ReadFromData(Doc doc, byte[] data, XReadResult result) {
			var RM = this.readModule;
			this.log = null;
			if (data == null)
				throw new ArgumentNullException("data", "XReadOptions.Read");
			result.ActualFileExtension = this.fileExtension;
			if (RM == ReadModuleType.Default) {
				RM = this.GetReadModule(null, data, null, true, false, result);
			}
			switch (RM) {
			// The bytes are wrapped in a read-only MemoryStream and handed to the stream Read
			// overload, which clears the doc again and uses its own XReadResult; this result still
			// records SwfVector below.
			case ReadModuleType.SwfVector:
				using (MemoryStream stream = new MemoryStream(data, false)) {
					this.Read(doc, stream);
				}
				break;
			case ReadModuleType.MSOffice:
				{
					// The extension is checked before the temp file is named with it; the temp
					// file is deleted when the using block ends, after conversion.
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.MSOffice");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						this.ReadMSOffice(doc, temp.Path);
				}
				break;
			case ReadModuleType.WordGlue:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.WordGlue");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						this.ReadWordGlue(doc, temp.Path);
				}
				break;
			case ReadModuleType.RichTextFormat:
				this.ReadRtf(doc, data);
				break;
			case ReadModuleType.Xps:
				this.ReadXps(doc, data, true);
				break;
			case ReadModuleType.XpsAny:
				{
					// The XpsAny conversion needs a real extension on its temp file, so a missing
					// one fails early.
					if (this.fileExtension == null)
						throw WebAlvetor.ABCpdf14.PDFException.Create("Can't infer the file type for XPS conversion.");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						this.ReadXpsAny(doc, temp.Path, true);
				}
				break;
			case ReadModuleType.OpenOffice:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, string.Format(CultureInfo.InvariantCulture, "ReadModuleType.{0}", ReadModuleType.OpenOffice));
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						this.ReadOpenOffice(doc, temp.Path);
				}
				break;
			case ReadModuleType.Svg:
				{
					// With no extension set, the temp file takes a fallback extension from an
					// AppContext data slot.
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension ?? (string)AppContext.GetData("appData2"), data))
						this.ReadSvg(doc, temp.Path);
				}
				break;
			case ReadModuleType.Pdf:
				{
					string error;
					// PDF bytes are read directly, with no temp file.
					error = doc.ReadPDFDoc(data, this.password, this);
					if (error != null)
						throw WebAlvetor.ABCpdf14.PDFException.Create(error);
					this.ApplyOpenPortfolios(doc);
				}
				break;
			case ReadModuleType.Eps:
				doc.ReadEPSDoc(null, data, null, this);
				break;
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				this.ReadImage(doc, null, data, null, result);
				break;
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
			result.ActualReadModule = RM;
		}
		/// <summary>
		/// Works like ReadFromData but builds an XImage, and writes the detected module back into
		/// readModule for AddImageObject.
		/// </summary>
		internal XImage NewImageFromData(byte[] data, XReadResult result) {
			XImage image;
			var RM = this.readModule;
			this.log = null;
			if (data == null)
				throw new ArgumentNullException("data", "XReadOptions.NewImage");
			result.ActualFileExtension = this.fileExtension;
			if (RM == ReadModuleType.Default) {
				RM = this.GetReadModule(null, data, null, true, false, result);
			}
			this.readModule = RM;
			switch (RM) {
			case ReadModuleType.SwfVector:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.SwfImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_98");
					// On success the MemoryStream is not disposed here: the image keeps it in
					// mReadStream so AddImageObject can import from it later. It is disposed only
					// if header parsing throws.
					var memStream = new MemoryStream(data, false);
					XImage tmpImage;
					try {
						tmpImage = this.NewSwfImage(memStream);
					}
					catch {
						memStream.Dispose();
						throw;
					}
					tmpImage.mReadStream = memStream;
					return tmpImage;
				}
			case ReadModuleType.Xps:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.XpsImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_312");
					// Detaching keeps the temp XPS file after the using block, and mOwnPath marks
					// the image as its owner, because AddImageObject reads the XPS from mReadPath
					// later.
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(".xps", data)) {
						image = this.NewXpsImage(temp.Path);
						image.mReadPath = temp.Detach();
						image.mOwnPath = true;
					}
				}
				break;
			case ReadModuleType.XpsAny:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.XpsImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_301");
					if (this.fileExtension == null)
						throw WebAlvetor.ABCpdf14.PDFException.Create("Can't infer the file type for XPS conversion.");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data)) {
						image = this.NewXpsAnyImage(temp.Path);
						// NewXpsAnyImage usually returns an image pointing at its own converted
						// file. The input temp file is detached only when the image still refers
						// to it; otherwise it is deleted here.
						if (image.mReadPath == temp.Path) {
							image.mReadPath = temp.Detach();
							image.mOwnPath = true;
						}
					}
				}
				break;
			case ReadModuleType.MSOffice:
				{
					// The office file is fully converted into a Doc inside the using block, so its
					// temp file can be deleted straight after.
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.MSOffice");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						image = this.NewMSOfficeImage(temp.Path);
				}
				break;
			case ReadModuleType.WordGlue:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.WordGlue");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						image = this.NewWordGlueImage(temp.Path);
				}
				break;
			case ReadModuleType.RichTextFormat:
				return this.NewImageFromDoc(this.ReadRtf(new Doc(), data));
			case ReadModuleType.OpenOffice:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, string.Format(CultureInfo.InvariantCulture, "ReadModuleType.{0}", ReadModuleType.OpenOffice));
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension, data))
						image = this.NewOpenOfficeImage(temp.Path);
				}
				break;
			case ReadModuleType.Svg:
				{
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(this.fileExtension ?? (string)AppContext.GetData("appData2"), data))
						image = this.NewSvgImage(temp.Path);
				}
				break;
			case ReadModuleType.Pdf:
				{
					// The detached PDF path goes to NewPdfImage with pathIsTemp set, so the file
					// is handed to the Doc on success or deleted on failure.
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(".pdf", data))
						image = this.NewPdfImage(temp.Detach(), true);
				}
				break;
			case ReadModuleType.Default:
			case ReadModuleType.Eps:
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				// Raster and EPS bytes go straight to XImage, which keeps these options for
				// AddImageObject.
				XImage image2 = new XImage();
				image2.SetData(data, this);
				image2.mReadOptions = this;
				return image2;
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
			return image;
		}
		/// <summary>
		/// Stream version of ReadFromData. memStreamOwn holds any MemStream this method creates so
		/// it can tell that copy from the caller's stream.
		/// </summary>
		private void ReadFromStream(Doc doc, Stream stream, XReadResult result) {
			WebAlvetor.ABCpdf14.Internal.MemStream memStreamOwn;
			var RM = this.readModule;
			this.log = null;
			if (stream == null)
				throw new ArgumentNullException("stream", "XReadOptions.Read");
			result.ActualFileExtension = this.fileExtension;
			memStreamOwn = null;
			byte[] buffer = null;
			long startPosition, remain;
			if (RM == ReadModuleType.Default) {
				// Detection must peek and then rewind, so a stream that cannot seek is copied
				// whole into a MemStream, which replaces it from here on.
				if (!stream.CanSeek) {
					memStreamOwn = new WebAlvetor.ABCpdf14.Internal.MemStream();
					WebAlvetor.ABCpdf14.Internal.FileUtils.StreamToStream(stream, memStreamOwn);
					memStreamOwn.Position = 0;
					stream = memStreamOwn;
				}
				startPosition = stream.Position;
				remain = stream.Length - startPosition;
				// The peek size is capped at 32 bytes: 10 bytes remaining gives a 10-byte buffer,
				// 1000 gives 32, and a position past the end gives 0.
				buffer = new byte[remain >= 32 ? 32 : remain <= 0 ? 0 : (int)remain];
				stream.Read(buffer, 0, buffer.Length);
				// Restoring the position means the chosen reader sees the content from its start,
				// whatever Read returned.
				stream.Position = startPosition;
				// No path and only a prefix, but the stream is passed, so GetReadModule can still
				// try a full image decode from it.
				RM = this.GetReadModule(null, buffer, stream, true, true, result);
			}
			switch (RM) {
			case ReadModuleType.SwfVector:
				Doc docOld;
				bool needsDisposing;
				var importSWF = this.UseSwf(null, true, out needsDisposing);
				docOld = importSWF.Doc;
				try {
					doc.Clear();
					importSWF.Doc = doc;
					importSWF.Import(stream, string.IsNullOrEmpty(this.fileExtension) ? null : new Uri(WebAlvetor.ABCpdf14.Internal.XPath.GetFullPath(((this.fileExtension[0] == '.' ? "http://localhost/document" : "http://localhost/") + this.fileExtension))).AbsoluteUri);
				} finally {
					importSWF.Doc = docOld;
					if (needsDisposing)
						importSWF.Dispose();
				}
				SetRectToMediaBox(doc);
				break;
			case ReadModuleType.MSOffice:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.MSOffice");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						this.ReadMSOffice(doc, temp.Path);
				}
				break;
			case ReadModuleType.WordGlue:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.WordGlue");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						this.ReadWordGlue(doc, temp.Path);
				}
				break;
			case ReadModuleType.RichTextFormat:
				this.ReadRtf(doc, stream);
				break;
			case ReadModuleType.Xps:
				this.ReadXps(doc, stream, true);
				break;
			case ReadModuleType.XpsAny:
				{
					if (this.fileExtension == null)
						throw WebAlvetor.ABCpdf14.PDFException.Create("Can't infer the file type for XPS conversion.");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						this.ReadXpsAny(doc, temp.Path, true);
				}
				break;
			case ReadModuleType.OpenOffice:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, string.Format(CultureInfo.InvariantCulture, "ReadModuleType.{0}", ReadModuleType.OpenOffice));
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						this.ReadOpenOffice(doc, temp.Path);
				}
				break;
			case ReadModuleType.Svg:
				{
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension ?? (string)AppContext.GetData("appData2"), stream))
						this.ReadSvg(doc, temp.Path);
				}
				break;
			// startPosition is reused as a byte limit. For a seekable stream it takes PdfMaxLen
			// and longer content is rejected at once; otherwise it stays -1 and gets filled before
			// copying.
			case ReadModuleType.Pdf:
				string error;
				startPosition = -1;
				if (stream.CanSeek) {
					remain = stream.Length - stream.Position;
					if (remain > (startPosition = doc.mDoc.PdfMaxLen))
						throw WebAlvetor.ABCpdf14.PDFException.Create("Stream is too long.");
				}
				// Keeps the Doc reachable until its inner mDoc has been used, so the wrapper
				// cannot be finalised in the middle of the call.
				GC.KeepAlive(doc);
				// A MemStream, whether the caller's or the detection copy, is read in place; any
				// other stream is copied into a new MemStream first.
				var memStream = stream as WebAlvetor.ABCpdf14.Internal.MemStream;
				if (memStream == null) {
					if (memStreamOwn != null)
						memStreamOwn.Dispose();
					try {
						// -1 marks an unknown length for a stream that cannot seek; Math.Max keeps
						// the initial capacity at 0 in that case. The copy is bounded by the
						// PdfMaxLen limit.
						long mySeekableLength = stream.CanSeek ? stream.Length - stream.Position : -1;
						memStreamOwn = new WebAlvetor.ABCpdf14.Internal.MemStream(Math.Max(0, mySeekableLength));
						if (startPosition < 0)
							startPosition = doc.mDoc.PdfMaxLen;
						GC.KeepAlive(doc);
						WebAlvetor.ABCpdf14.Internal.FileUtils.StreamToStream(stream, memStreamOwn, mySeekableLength, startPosition);
						memStreamOwn.Position = 0;
					}
					catch (WebAlvetor.ABCpdf14.PDFException) {
						throw;
					}
					catch (Exception ex) {
						throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
					}
					memStream = memStreamOwn;
				}
				// The second argument tells ReadPDFDoc whether the MemStream was created here
				// rather than supplied by the caller.
				error = doc.ReadPDFDoc(memStream, ((object)memStream == (object)memStreamOwn), this.password, this);
				if (error != null)
					throw WebAlvetor.ABCpdf14.PDFException.Create(error);
				this.ApplyOpenPortfolios(doc);
				break;
			case ReadModuleType.Eps:
				doc.ReadEPSDoc(null, null, stream, this);
				break;
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				this.ReadImage(doc, null, null, stream, result);
				break;
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
			result.ActualReadModule = RM;
		}
		/// <summary>
		/// Stream version of NewImageFromData, with the same prefix detection and write-back of the
		/// detected module.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream, XReadResult result) {
			XImage image;
			var RM = this.readModule;
			this.log = null;
			if (stream == null)
				throw new ArgumentNullException("stream", "XReadOptions.NewImage");
			result.ActualFileExtension = this.fileExtension;
			WebAlvetor.ABCpdf14.Internal.MemStream memStreamOwn = null;
			byte[] buffer = null;
			if (RM == ReadModuleType.Default) {
				if (!stream.CanSeek) {
					memStreamOwn = new WebAlvetor.ABCpdf14.Internal.MemStream();
					WebAlvetor.ABCpdf14.Internal.FileUtils.StreamToStream(stream, memStreamOwn);
					memStreamOwn.Position = 0;
					stream = memStreamOwn;
				}
				long startPosition = stream.Position;
				long remain = stream.Length - startPosition;
				buffer = new byte[remain >= 32 ? 32 : remain <= 0 ? 0 : (int)remain];
				stream.Read(buffer, 0, buffer.Length);
				stream.Position = startPosition;
				RM = this.GetReadModule(null, buffer, stream, true, true, result);
			}
			this.readModule = RM;
			switch (RM) {
			case ReadModuleType.SwfVector:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.SwfImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_98");
					// The image keeps a reference to the stream, which is either the caller's or
					// the detection copy. NewSwfImage seeks it to absolute position 0, not to the
					// caller's starting position.
					XImage tmpImage = this.NewSwfImage(stream);
					tmpImage.mReadStream = stream;
					return tmpImage;
				}
			case ReadModuleType.Xps:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.XpsImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_312");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(".xps", stream)) {
						image = this.NewXpsImage(temp.Path);
						image.mReadPath = temp.Detach();
						image.mOwnPath = true;
					}
				}
				break;
			case ReadModuleType.XpsAny:
				{
					if (this.operation != null && !(this.operation is WebAlvetor.ABCpdf11.Operations.XpsImportOperation))
						throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_301");
					if (this.fileExtension == null)
						throw WebAlvetor.ABCpdf14.PDFException.Create("Can't infer the file type for XPS conversion.");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						image = this.NewXpsAnyImage(temp.Path);
				}
				break;
			case ReadModuleType.MSOffice:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.MSOffice");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						image = this.NewMSOfficeImage(temp.Path);
				}
				break;
			case ReadModuleType.WordGlue:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, "ReadModuleType.WordGlue");
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						image = this.NewWordGlueImage(temp.Path);
				}
				break;
			case ReadModuleType.RichTextFormat:
				return this.NewImageFromDoc(this.ReadRtf(new Doc(), stream));
			case ReadModuleType.OpenOffice:
				{
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(this.fileExtension, string.Format(CultureInfo.InvariantCulture, "ReadModuleType.{0}", ReadModuleType.OpenOffice));
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension, stream))
						image = this.NewOpenOfficeImage(temp.Path);
				}
				break;
			case ReadModuleType.Svg:
				{
					using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(this.fileExtension ?? (string)AppContext.GetData("appData2"), stream))
						image = this.NewSvgImage(temp.Path);
				}
				break;
			case ReadModuleType.Pdf:
				// The PDF is spooled to a detached temp file, which NewPdfImage then hands to the
				// Doc or deletes.
				using (var temp = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(".pdf", stream))
					image = this.NewPdfImage(temp.Detach(), true);
				break;
			case ReadModuleType.Default:
			case ReadModuleType.Eps:
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				XImage image2 = new XImage();
				image2.SetStream(stream, this, false);
				image2.mReadOptions = this;
				return image2;
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
			return image;
		}
		/// <summary>
		/// Portfolio handling. The name of the portfolio's default document comes from the
		/// catalog's Collection/D entry. If that name is not among the embedded files, the file
		/// with the lowest name wins, compared ordinally ignoring case: "b.pdf" and "A.pdf" give
		/// "A.pdf". A portfolio with no embedded files leaves the doc with one blank page.
		/// </summary>
		private void ApplyOpenPortfolios(Doc doc) {
			if (!this.OpenPortfolios)
				return;
			// No Collection/D entry means the PDF is not treated as a portfolio and is left as
			// loaded.
			string pdfDefaultDocumentKey = doc.GetInfo(doc.Root, "Collection/D");
			if (string.IsNullOrEmpty(pdfDefaultDocumentKey))
				return;
			IDictionary<string, WebAlvetor.ABCpdf11.Objects.FileSpecification> files;
			files = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
			WebAlvetor.ABCpdf11.Objects.FileSpecification file;
			if (!files.TryGetValue(pdfDefaultDocumentKey, out file)) {
				var pdfSorted = new List<KeyValuePair<string, WebAlvetor.ABCpdf11.Objects.FileSpecification>>(files);
				pdfSorted.Sort((x, y) => string.Compare(x.Key, y.Key, StringComparison.OrdinalIgnoreCase));
				if (pdfSorted.Count == 0) {
					doc.Clear();
					doc.Page = doc.AddPage();
					return;
				}
				file = pdfSorted[0].Value;
			}
			if (!file.EmbeddedFile.Decompress())
				throw WebAlvetor.ABCpdf14.PDFException.Create("Cannot decompress embedded file.");
			try {
				// The entry is read back with these same options, so an entry that is itself a
				// portfolio is opened in turn; any failure is wrapped with the original exception
				// kept as inner.
				doc.Read(file.EmbeddedFile.GetData(), this);
			}
			catch (Exception ex) {
				throw WebAlvetor.ABCpdf14.PDFException.Create("ReadOptions.OpenPortfolios failed on PDF portfolio entry.", ex);
			}
		}
		/// <summary>
		/// True for exactly the modules that AddImageObject hands straight to Doc.AddImageObj, the
		/// first case group there.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsUnmanaged {
			get {
				return
				(this.readModule == ReadModuleType.Eps) ||
				(this.readModule == ReadModuleType.Default) ||
				(this.readModule == ReadModuleType.BasicImage) ||
				(this.readModule == ReadModuleType.Tiff) ||
				(this.readModule == ReadModuleType.Photoshop) ||
				(this.readModule == ReadModuleType.Jpeg2000) ||
				(this.readModule == ReadModuleType.EmfVector);
			}
		}
		/// <summary>
		/// Draws an XImage built by a NewImageFrom* call into a doc, branching on readModule as
		/// those calls left it. Returns the new object's ID; the Xps and XpsAny branches never
		/// assign one, so they return 0.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress, bool formXObjectOnly) {
			var RM = this.readModule;
			int objectId = 0;
			switch (RM) {
			case ReadModuleType.Default:
			case ReadModuleType.Eps:
			case ReadModuleType.BasicImage:
			case ReadModuleType.Tiff:
			case ReadModuleType.Photoshop:
			case ReadModuleType.Jpeg2000:
			case ReadModuleType.EmfVector:
				objectId = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
				break;
			case ReadModuleType.SwfVector:
				// One-element array through which the SWF frame filter reports the ID of the
				// object it created; ownsFrame is false here, unlike whole-document SWF reads.
				int[] fr = new int[1];
				Doc docOld;
				bool needsDisposing;
				var importSWF = this.UseSwf(fr, false, out needsDisposing);
				docOld = importSWF.Doc;
				try {
					importSWF.Doc = doc;
					// Path-backed SWF images are imported again from the file, stream-backed ones
					// from the kept stream with the same base-URI rule as ReadFromStream.
					if (image.mReadPath != null)
						importSWF.Import(image.mReadPath);
					else
						importSWF.Import(image.mReadStream, string.IsNullOrEmpty(this.fileExtension) ? null : new Uri(WebAlvetor.ABCpdf14.Internal.XPath.GetFullPath(((this.fileExtension[0] == '.' ? "http://localhost/document" : "http://localhost/") + this.fileExtension))).AbsoluteUri);
				} finally {
					importSWF.Doc = docOld;
					if (needsDisposing)
						importSWF.Dispose();
				}
				objectId = fr[0];
				break;
			case ReadModuleType.Xps:
				this.ReadXps(doc, image.mReadPath, false, image.Frame);
				break;
			case ReadModuleType.XpsAny:
				this.ReadXpsAny(doc, image.mReadPath, false, image.Frame);
				break;
			case ReadModuleType.OpenOffice:
			case ReadModuleType.Pdf:
			case ReadModuleType.Svg:
			case ReadModuleType.MSOffice:
			case ReadModuleType.WordGlue:
			case ReadModuleType.RichTextFormat:
				// Doc-backed modules need the private Doc set by NewImageFromDoc; the selection is
				// passed only when it has area, otherwise the whole frame is used.
				if (image.mReadDoc == null)
					throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_348");
				XRect selection = image.Selection.HasArea ? image.Selection : null;
				objectId = doc.AddImageDoc(image.mReadDoc, image.Frame, selection);
				break;
			default:
				throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_343");
			}
			// The log is taken from the object just added, which is object 0 after the Xps
			// branches.
			this.log = doc.GetInfo(objectId, WebAlvetor.ABCpdf14.Internal.InfoType.Log);
			if (this.log == string.Empty)
				this.log = null;
			return objectId;
		}
		/// <summary>
		/// Reads only the SWF header to size the image; the stream is rewound to position 0 first
		/// and the reader is disposed even if parsing fails. Frame count, frame rate and frame
		/// bounds come from the header, and resolution is fixed at 1920 in both directions.
		/// </summary>
		private XImage NewSwfImage(Stream stream) {
			if (stream.Position != 0)
				stream.Seek(0, SeekOrigin.Begin);
			WebAlvetor.FlashEngine.SwfHeader header;
			header = new WebAlvetor.FlashEngine.SwfHeader();
			WebAlvetor.FlashEngine.SwfReader reader = new WebAlvetor.FlashEngine.SwfReader(stream, true);
			try {
				int firstTag;
				var error = reader.ReadFullHeader(ref header, out firstTag);
				if (error != null)
					throw WebAlvetor.ABCpdf14.PDFException.Create(error);
			}
			finally {
				((IDisposable)reader).Dispose();
			}
			return new XImage() {
				mReadOptions = this,
				mFrameCount = header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight = header.FrameBounds.Height,
				mHRes = 1920.0,
				mVRes = 1920.0,
			};
		}
		/// <summary>
		/// Imports the XPS into a throwaway Doc while the ProcessingObject handler fills
		/// capture.Image, which must exist before Import starts. On failure the partial image is
		/// disposed; the operation and temporary Doc are always disposed. The returned image keeps
		/// the path so AddImageObject can import the XPS again.
		/// </summary>
		private XImage NewXpsImage(string path) {
			var capture = new XpsImageCapture();
			capture.Image = null;
			Doc doc2 = null;
			Operations.XpsImportOperation op = null;
			try {
				op = new WebAlvetor.ABCpdf11.Operations.XpsImportOperation();
				// Annotation flags depend on addLinks alone; the same value is set in UseXps.
				op.AddAnnotations = (Operations.XpsImportOperation.AnnotationFlags)(this.addLinks ? 3 : 0);
				op.ProcessingObject += capture.OnProcessingObject;
				doc2 = new Doc();
				capture.Image = new XImage();
				op.Import(doc2, path);
			}
			catch {
				if (capture.Image != null)
					capture.Image.Dispose();
				throw;
			}
			finally {
				if (op != null)
					op.Dispose();
				if (doc2 != null)
					doc2.Dispose();
			}
			capture.Image.mReadOptions = this;
			capture.Image.mReadPath = path;
			return capture.Image;
		}
		/// <summary>
		/// Files already carrying ".xps" or the extension from AppContext slot "appData3" are read
		/// directly. Anything else is printed to a temp XPS by an external conversion bounded by
		/// timeout, and that temp file is detached so the image can own it.
		/// </summary>
		private XImage NewXpsAnyImage(string path) {
			if (WebAlvetor.ABCpdf14.Internal.Utilities.HasFileExtension(path, ".xps", (string)AppContext.GetData("appData3")))
				return this.NewXpsImage(path);
			if (this.timeout <= 0)
				throw WebAlvetor.ABCpdf14.PDFException.Create("Timeout is too short for a conversion.");
			Doc pdfDoc = null;
			using (WebAlvetor.ABCpdf14.Internal.TempFile pdfTempFile = new WebAlvetor.ABCpdf14.Internal.TempFile(".xps")) {
				try {
					pdfDoc = new Doc();
					WebAlvetor.ABCpdf14.Internal.XUtils.PrintToXps(pdfDoc.mDoc, this.timeout, path, pdfTempFile.Path, "Default", this.password, this.enableMSOfficeMacros);
					// pdfDoc exists only to supply mDoc to PrintToXps; KeepAlive stops it being
					// finalised during that call.
					GC.KeepAlive(pdfDoc);
					XImage image = this.NewXpsImage(pdfTempFile.Path);
					image.mReadPath = pdfTempFile.Detach();
					image.mOwnPath = true;
					return image;
				}
				finally {
					if (pdfDoc != null)
						pdfDoc.Dispose();
				}
			}
		}
		/// <summary>
		/// Office, SVG and WordGlue sources are converted in full into a private Doc at once, which
		/// the image then wraps.
		/// </summary>
		private XImage NewOpenOfficeImage(string path) {
			if (this.timeout <= 0)
				throw WebAlvetor.ABCpdf14.PDFException.Create("Timeout is too short for a conversion.");
			Doc doc = new Doc();
			this.ReadOpenOffice(doc, path);
			return this.NewImageFromDoc(doc);
		}
		private XImage NewSvgImage(string path) {
			Doc doc = new Doc();
			this.ReadSvg(doc, path);
			return this.NewImageFromDoc(doc);
		}
		private XImage NewMSOfficeImage(string path) {
			Doc doc = new Doc();
			this.ReadMSOffice(doc, path);
			return this.NewImageFromDoc(doc);
		}
		private XImage NewWordGlueImage(string path) {
			Doc doc = new Doc();
			this.ReadWordGlue(doc, path);
			return this.NewImageFromDoc(doc);
		}
		/// <summary>
		/// A fresh options object is used, so only the Pdf module and password carry over and every
		/// other setting is a constructor default. On failure a temp file is deleted and the Doc
		/// disposed; on success SetTempFile hands the temp file to the Doc.
		/// </summary>
		private XImage NewPdfImage(string path, bool pathIsTemp) {
			Doc doc = null;
			try {
				doc = new Doc();
				var readOptions = new XReadOptions();
				try {
					readOptions.ReadModule = ReadModuleType.Pdf;
					readOptions.Password = this.password;
					doc.Read(path, readOptions);
				} finally {
					((IDisposable)readOptions).Dispose();
				}
			}
			catch {
				if (pathIsTemp && File.Exists(path))
					File.Delete(path);
				if (doc != null)
					doc.Dispose();
				throw;
			}
			if (pathIsTemp)
				doc.SetTempFile(path);
			return this.NewImageFromDoc(doc);
		}
		/// <summary>
		/// The image mirrors the Doc: one frame per page, size from the current MediaBox in points,
		/// and 72 dpi so pixels equal points. A 612×792 box gives width 612 and height 792, and the
		/// selection covers all of it.
		/// </summary>
		private XImage NewImageFromDoc(Doc doc) {
			XImage image = new XImage();
			image.mFrameCount = doc.PageCount;
			WebAlvetor.ABCpdf14.Internal.DirectRect mb = doc.MediaBox.DirectRect;
			image.mWidth = mb.Width;
			image.mHeight = mb.Height;
			image.mHRes = 72.0;
			image.mVRes = 72.0;
			image.mReadDoc = doc;
			image.mReadOptions = this;
			image.Selection.SetRect(0, 0, image.mWidth, image.mHeight);
			return image;
		}
		/// <summary>
		/// With no current page (Page 0) there is no MediaBox to copy, so Rect is left as it is.
		/// </summary>
		private static void SetRectToMediaBox(Doc doc) {
			if (doc.Page == 0)
				return;
			doc.Rect.SetRect(doc.MediaBox);
		}
		/// <summary>
		/// A caller-supplied SwfImportOperation is returned without the filter's handlers attached
		/// and is not disposed by callers. A new one gets the filter, the frame raised to at least
		/// 1 (0 becomes 1), and a timeout converted from milliseconds to ticks: 60000 ms gives
		/// 600,000,000 ticks, i.e. 60 s.
		/// </summary>
		private WebAlvetor.ABCpdf11.Operations.SwfImportOperation UseSwf(int[] frame, bool ownsFrame, out bool needsDisposing) {
			var filter = new SwfFrameFilter();
			filter.OwnsFrame = ownsFrame;
			filter.Options = this;
			filter.FrameIds = frame;
			if (this.operation != null) {
				var op2 = this.operation as WebAlvetor.ABCpdf11.Operations.SwfImportOperation;
				if (op2 == null)
					throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_98");
				needsDisposing = false;
				return op2;
			}
			filter.Frame = Math.Max(1, this.frame);
			var op = new WebAlvetor.ABCpdf11.Operations.SwfImportOperation() {
				Timeout = new TimeSpan(this.timeout * TimeSpan.TicksPerMillisecond)
			};
			op.ProcessingObject += filter.OnProcessingObject;
			op.ProcessedObject += filter.OnProcessedObject;
			needsDisposing = true;
			return op;
		}
		/// <summary>
		/// Same pattern as UseSwf. The filter and the ProcessedObject handler, which sets Abort on
		/// every processed object, are attached only to an operation created here.
		/// </summary>
		private WebAlvetor.ABCpdf11.Operations.XpsImportOperation UseXps(int frame, out bool needsDisposing) {
			var filter = new XpsPageFilter();
			filter.Frame = frame;
			if (this.operation != null) {
				var xpsOp = this.operation as WebAlvetor.ABCpdf11.Operations.XpsImportOperation;
				if (xpsOp == null)
					throw WebAlvetor.ABCpdf14.PDFException.Create("ABCPDF_INT_REG_312");
				needsDisposing = false;
				return xpsOp;
			}
			var op = new WebAlvetor.ABCpdf11.Operations.XpsImportOperation() {
				AddAnnotations = (Operations.XpsImportOperation.AnnotationFlags)(this.addLinks ? 3 : 0),
			};
			op.ProcessingObject += filter.OnProcessingObject;
			op.ProcessedObject += (ignored, e) => e.Abort = true;
			needsDisposing = true;
			return op;
		}
		/// <summary>
		/// Frame -1 selects no single page; ReadXps then moves the doc back to page 1.
		/// </summary>
		private void ReadXps(Doc doc, string path, bool clear) {
			this.ReadXps(doc, path, clear, -1);
		}
		/// <summary>
		/// Stream and byte sources are spooled to a temp .xps file deleted after the read.
		/// </summary>
		private void ReadXps(Doc doc, Stream stream, bool clear) {
			using (WebAlvetor.ABCpdf14.Internal.TempFile te = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(".xps", stream)) {
				this.ReadXps(doc, te.Path, true);
			}
		}
		private void ReadXps(Doc doc, byte[] data, bool clear) {
			using (WebAlvetor.ABCpdf14.Internal.TempFile te = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(".xps", data)) {
				this.ReadXps(doc, te.Path, true);
			}
		}
		private void ReadXps(Doc doc, string path, bool clear, int frame) {
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.ReadXPS");
			bool needsDisposing;
			var importXPS = this.UseXps(frame, out needsDisposing);
			try {
				if (clear)
					doc.Clear();
				importXPS.Import(doc, path);
			}
			finally {
				if (needsDisposing)
					importXPS.Dispose();
			}
			// For whole-document reads (frame below 1) the current page is reset to the first; a
			// single-frame read leaves the page where the import put it.
			if (frame < 1)
				doc.PageNumber = 1;
			SetRectToMediaBox(doc);
		}
		private void ReadXpsAny(Doc doc, string path, bool clear) {
			this.ReadXpsAny(doc, path, clear, -1);
		}
		/// <summary>
		/// The password is filled from these options only when the operation has none. The
		/// operation's own value is restored in finally, so a caller's operation is left as it was.
		/// </summary>
		private void ReadXpsAny(Doc doc, string path, bool clear, int frame) {
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.ReadXPS");
			bool needsDisposing;
			var importXPS = this.UseXps(frame, out needsDisposing);
			var password = importXPS.Password;
			try {
				if (clear)
					doc.Clear();
				if (string.IsNullOrEmpty(importXPS.Password))
					importXPS.Password = this.password;
				importXPS.ImportAny(doc, path, this.timeout);
			}
			finally {
				importXPS.Password = password;
				if (needsDisposing)
					importXPS.Dispose();
			}
			if (frame < 1)
				doc.PageNumber = 1;
			SetRectToMediaBox(doc);
		}
		private void ReadOpenOffice(Doc doc, string path) {
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.ReadOfficeFile");
			doc.ReadOfficeDoc(path, false, this);
		}
		private void ReadMSOffice(Doc doc, string path) {
			// Adapters expose this Doc and these options through the interfaces the MSOffice
			// importer expects.
			WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.Importer.Import(new DocForMSOffice(doc), path, new ReadOptionsForMSOffice(this));
		}
		private Doc ReadRtf(Doc doc, string path) {
			// RTF is converted to XPS bytes by an external task bounded by timeout, on a page the
			// size of defaultRect. The bytes are then read through the XPS path, and the doc is
			// returned so NewImage callers can wrap it.
			WebAlvetor.ABCpdf14.Internal.ImportRtfTaskParameters parameters = new WebAlvetor.ABCpdf14.Internal.ImportRtfTaskParameters(this.defaultRect.DirectRect.GetSize());
			byte[] result = WebAlvetor.ABCpdf14.Internal.ImportRtfTask.Run(parameters.SetSource(path), this.timeout).Data;
			this.ReadXps(doc, result, true);
			return doc;
		}
		private Doc ReadRtf(Doc doc, Stream stream) {
			WebAlvetor.ABCpdf14.Internal.ImportRtfTaskParameters parameters = new WebAlvetor.ABCpdf14.Internal.ImportRtfTaskParameters(this.defaultRect.DirectRect.GetSize());
			byte[] result = WebAlvetor.ABCpdf14.Internal.ImportRtfTask.Run(parameters.SetSource(stream), this.timeout).Data;
			this.ReadXps(doc, result, true);
			return doc;
		}
		private Doc ReadRtf(Doc doc, byte[] data) {
			WebAlvetor.ABCpdf14.Internal.ImportRtfTaskParameters parameters = new WebAlvetor.ABCpdf14.Internal.ImportRtfTaskParameters(this.defaultRect.DirectRect.GetSize());
			byte[] result = WebAlvetor.ABCpdf14.Internal.ImportRtfTask.Run(parameters.SetSource(data), this.timeout).Data;
			this.ReadXps(doc, result, true);
			return doc;
		}
		private void ReadWordGlue(Doc doc, string path) {
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.ReadWordGlueFile");
			doc.Clear();
			// WordGlue writes into a reincarnated wrapper around the doc's inner mDoc, disposed
			// once the read is done.
			var reincarnatedDoc = new WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc();
			try {
				reincarnatedDoc.Reincarnate(doc.mDoc, null);
				WebAlvetor.ABCpdf14.Internal.WordGlueUtils.Read(reincarnatedDoc, path);
			}
			finally {
				((IDisposable)reincarnatedDoc).Dispose();
			}
		}
		private void ReadSvg(Doc doc, string path) {
			if (path == null)
				throw new ArgumentNullException("path", "XReadOptions.ReadSVGFile");
			// Only SVG reads use defaultRect, shrinkToFit, defaultFont and dotsPerInch together.
			doc.ReadSVGDoc(path, false, this.defaultRect, this.shrinkToFit, this.defaultFont, this.dotsPerInch);
		}
		/// <summary>
		/// Two modes. With a null doc it is a probe from GetReadModule: decode failures are
		/// swallowed and a seekable stream is rewound. With a doc, failures propagate and the
		/// decoded frames are added as pages. A decoded image is cached in result.Image, so the
		/// later read reuses the probe's work. Returns whether an image is available.
		/// </summary>
		private bool ReadImage(Doc doc, string path, byte[] data, Stream stream, XReadResult result) {
			if (result.Image == null) {
				bool ok = false;
				long startPosition = -1;
				try {
					result.Image = new XImage();
					if (path != null)
						result.Image.SetFile(path);
					else if (data != null)
						result.Image.SetData(data);
					else if (stream != null) {
						if (stream.CanSeek)
							startPosition = stream.Position;
						result.Image.SetStream(stream, null, true);
					}
					// A decode that yields no frames counts as failure, and the image is discarded
					// in finally.
					if (result.Image.FrameCount > 0)
						ok = true;
				}
				catch {
					if (doc != null)
						throw;
				}
				finally {
					if (!ok && result.Image != null) {
						result.Image.Dispose();
						result.Image = null;
					}
				}
				// Only a failed probe rewinds the stream, so detection can try other formats from
				// the original position.
				if (!ok && doc == null && startPosition >= 0)
					stream.Position = startPosition;
			}
			// Each frame becomes one page sized in points from pixels and normalised resolution:
			// 1200 px at a normalised 300 dpi gives 1200 × 72 / 300 = 288 pt. Rect follows the
			// MediaBox, so each image fills its page.
			if (doc != null && result.Image != null && !ImageDelayLoad) {
				doc.Clear();
				for (int i = 1, count = result.Image.FrameCount ; i <= count ; ++i) {
					result.Image.Frame = i;
					double width = result.Image.Width * 72 / ABCpdf14.Internal.ImageUtils.NormalizeReadResolution(result.Image.HRes);
					double height = result.Image.Height * 72 / ABCpdf14.Internal.ImageUtils.NormalizeReadResolution(result.Image.VRes);
					doc.MediaBox.SetSides(0, 0, width, height);
					doc.Rect.String = doc.MediaBox.String;
					doc.Page = doc.AddPage();
					doc.AddImageObject(result.Image, this.preserveTransparency);
				}
				// Ends on the first page with Rect matching its box.
				doc.PageNumber = 1;
				doc.Rect.String = doc.MediaBox.String;
			}
			return (result.Image != null);
		}
		/// <summary>
		/// The type of file suggested for the source of a read. Determines how the source is read.
		/// </summary>
		internal ReadModuleType GetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result) {
			// Detection order: strong signatures in the prefix, then the extension, then a full
			// image decode when complete input is available, then errors for office formats with
			// no installed converter, then a second signature pass over up to 100000 bytes. Input
			// matching none of these throws.
			string fileExt;
			bool skipTiff = SkipTiff(path);
			// Signature tests need more than 4 bytes; shorter input falls through to extension
			// checks.
			if (data != null && data.Length > 4) {
				if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithPdf(data)) {
					result.ActualFileExtension = ".pdf";
					return ReadModuleType.Pdf;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithEps(data)) {
					result.ActualFileExtension = ".eps";
					return ReadModuleType.Eps;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithRtf(data)) {
					result.ActualFileExtension = ".rtf";
					return ReadModuleType.RichTextFormat;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithJpeg(data)) {
					result.ActualFileExtension = ".jpg";
					return ReadModuleType.BasicImage;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithPsd(data)) {
					result.ActualFileExtension = ".psd";
					return ReadModuleType.Photoshop;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithTiff(data) && !skipTiff) {
					result.ActualFileExtension = ".tif";
					return ReadModuleType.Tiff;
				}
			}
			WebAlvetor.ABCpdf14.Internal.MSOfficeAppType msOfficeApp = WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None;
			bool msOfficeInstalled = false, openOfficeOnly = false, wordGlueOnly = false;
			// The extension is normalised without a dot and in lower case: a path "a.DOCX" or a
			// fileExtension ".Docx" both give "docx". With no path and an empty fileExtension,
			// extension checks are skipped.
			fileExt = path != null ? WebAlvetor.ABCpdf14.Internal.Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(this.fileExtension) ? this.fileExtension : (this.fileExtension[0] == '.' ? this.fileExtension.Substring(1) : this.fileExtension).ToLowerInvariant();
			if (!string.IsNullOrEmpty(fileExt)) {
				if (fileExt == "pdf" || fileExt == "ai" || fileExt == "epsf") {
					return ReadModuleType.Pdf;
				}
				else if (fileExt == "svg" || fileExt == "svgz") {
					return ReadModuleType.Svg;
				}
				else if (fileExt == "xps" || fileExt == "oxps") {
					return ReadModuleType.Xps;
				}
				else if (fileExt == "swf") {
					return ReadModuleType.SwfVector;
				}
				else if (fileExt == "eps" || fileExt == "epi" || fileExt == "ps") {
					return ReadModuleType.Eps;
				}
				else if (fileExt == "tif" || fileExt == "tiff") {
					return ReadModuleType.Tiff;
				}
				else if (fileExt == "psd") {
					return ReadModuleType.Photoshop;
				}
				else if (fileExt == "rtf" || fileExt == "rtx") {
					return ReadModuleType.RichTextFormat;
				}
				else {
					// Office formats try the MSOffice module with its fixed-format add-in first,
					// then OpenOffice, then WordGlue, then XpsAny when MS Office is installed
					// without the add-in. The flags remember which families claimed the extension,
					// for the error messages below.
					msOfficeApp = WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.ExtensionToApp(fileExt);
					if (msOfficeApp != WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None) {
						msOfficeInstalled = WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.MSOfficeInstalled(msOfficeApp);
						if (msOfficeInstalled && WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.HasFixedFormatAddIn(msOfficeApp))
							return ReadModuleType.MSOffice;
					}
					if (WebAlvetor.ABCpdf14.Internal.OpenOfficeUtils.IsOpenOfficeExtension(fileExt)) {
						openOfficeOnly = true;
						if (WebAlvetor.ABCpdf14.Internal.OpenOfficeUtils.OpenOfficeInstalled)
							return ReadModuleType.OpenOffice;
					}
					if (WebAlvetor.ABCpdf14.Internal.WordGlueUtils.IsWordGlueExtension(fileExt)) {
						wordGlueOnly = true;
						if (WebAlvetor.ABCpdf14.Internal.WordGlueUtils.WordGlueInstalled)
							return ReadModuleType.WordGlue;
					}
					if (msOfficeApp != WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None && msOfficeInstalled)
						return ReadModuleType.XpsAny;
					if (skipTiff)
						return ReadModuleType.BasicImage;
				}
			}
			// A full decode is tried only with a complete path, complete data or a stream, e.g.
			// ReadFromPath's real file or ReadFromData's whole array. It never runs on a bare
			// 32-byte prefix.
			if (! pathIsIncomplete || ! dataIsIncomplete || stream != null) {
				if (ReadImage(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, result))
					return ReadModuleType.BasicImage;
			}
			// These errors fire only when the extension named an office format and no installed
			// component took it.
			if (msOfficeApp != WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None && openOfficeOnly && wordGlueOnly)
				throw WebAlvetor.ABCpdf14.PDFException.Create("Can't infer the file type for conversion from explicit information provided.");
			else if (msOfficeApp != WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None)
				throw WebAlvetor.ABCpdf14.PDFException.Create("Required MS Office component not installed.");
			else if (openOfficeOnly)
				throw WebAlvetor.ABCpdf14.PDFException.Create("Required OpenOffice component not installed.");
			else if (wordGlueOnly)
				throw WebAlvetor.ABCpdf14.PDFException.Create("Required WordGlue component not installed.");
			// A short prefix is grown to at most 100000 bytes. With 250000 bytes remaining and 32
			// already read, the stream skips 32 bytes, reads the next 99968 after the copied 32,
			// and is then rewound; read errors are ignored.
			if (dataIsIncomplete) {
				if (data == null || data.Length < 100000) {
					try {
						if (path != null) {
							data = WebAlvetor.ABCpdf14.Internal.FileUtils.ReadPartialDataFromFile(path, 100000);
						}
						else if (stream != null && stream.CanSeek) {
							long startPosition = stream.Position;
							long remain = stream.Length - startPosition;
							int chunkSize = remain >= 100000 ? 100000 : remain <= 0 ? 0 : (int)remain;
							var chunkCount = data == null ? 0 : data.Length;
							if (chunkCount < chunkSize) {
								try {
									if (chunkCount > 0)
										stream.Seek(chunkCount, SeekOrigin.Current);
									byte[] buffer = new byte[chunkSize];
									if (chunkCount > 0)
										Array.Copy(data, 0, buffer, 0, chunkCount);
									stream.Read(buffer, chunkCount, chunkSize - chunkCount);
									data = buffer;
								}
								finally {
									stream.Position = startPosition;
								}
							}
						}
					}
					catch {}
				}
			}
			// The second pass adds PNG and "contains" checks for PDF and EPS markers that are not
			// at offset 0, which need the larger sample.
			if (data != null && data.Length > 4) {
				if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithPdf(data)) {
					result.ActualFileExtension = ".pdf";
					return ReadModuleType.Pdf;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithEps(data)) {
					result.ActualFileExtension = ".eps";
					return ReadModuleType.Eps;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithPsd(data)) {
					result.ActualFileExtension = ".psd";
					return ReadModuleType.Photoshop;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithTiff(data) && !skipTiff) {
					result.ActualFileExtension = ".tif";
					return ReadModuleType.Tiff;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithRtf(data)) {
					result.ActualFileExtension = ".rtf";
					return ReadModuleType.RichTextFormat;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithJpeg(data)) {
					result.ActualFileExtension = ".jpg";
					return ReadModuleType.BasicImage;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithPng(data)) {
					result.ActualFileExtension = ".png";
					return ReadModuleType.BasicImage;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.ContainsPdf(data)) {
					result.ActualFileExtension = ".pdf";
					return ReadModuleType.Pdf;
				}
				else if (WebAlvetor.ABCpdf14.Internal.XUtils.ContainsEps(data)) {
					result.ActualFileExtension = ".eps";
					return ReadModuleType.Eps;
				}
			}
			throw WebAlvetor.ABCpdf14.PDFException.Create("Source type could not be determined.");
		}
		private static bool SkipTiff(string path) {
			return false;
		}
		/// <summary>
		/// Test whether the two read options are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two XReadOptions are the same.")]
		public bool Equals(XReadOptions other) {
			// Field-by-field comparison; reference equality short-circuits, and collections and
			// the operation are compared with object.Equals.
			if ((object)this == (object)other)
				return true;
			if (other == null)
				return false;
			return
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
			this.timeout == other.timeout;
		}
		/// <summary>
		/// Test whether the two read options are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two read options are the same.")]
		public override bool Equals(object obj) {
			// Any object that is not an XReadOptions, or is null, compares unequal through the
			// typed overload.
			return Equals(obj as XReadOptions);
		}
		/// <summary>
		/// A hash code for the XReadOption.
		/// </summary>
		[Category("Settings"), Description("A hash code for the XReadOption.")]
		public override int GetHashCode() {
			// Seeds with 17 and folds in the same fields that Equals compares, with null reference
			// fields adding 0, so equal options hash alike.
			int n = 17;
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.addForms.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.addLinks.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.bookmarks.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.contentItem.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.defaultFont == null ? 0 : this.defaultFont.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.defaultRect == null ? 0 : this.defaultRect.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.frame.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.enableMSOfficeMacros.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.extraParameters == null ? 0 : this.extraParameters.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.errorHandling.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.repair.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.fileExtension == null ? 0 : this.fileExtension.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.log == null ? 0 : this.log.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.makeFieldNamesUnique.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.openOfficeParameters == null ? 0 : this.openOfficeParameters.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.msOfficeParameters == null ? 0 : this.msOfficeParameters.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.operation == null ? 0 : this.operation.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.password == null ? 0 : this.password.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.preserveTransparency.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.readModule.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.skipRevisions.GetHashCode());
			WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref n, this.timeout.GetHashCode());
			return n;
		}
		/// <summary>
		/// Creates a deep copy of the current XReadOptions.
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone() {
			// Copies settings into a new instance. Parameter dictionaries are rebuilt entry by
			// entry and the rectangle is cloned, so later changes to either copy's collections do
			// not reach the other.
			XReadOptions object2 = new XReadOptions();
			object2.addForms = this.addForms;
			object2.addLinks = this.addLinks;
			object2.bookmarks = this.bookmarks;
			object2.contentItem = this.contentItem;
			object2.defaultFont = this.defaultFont;
			object2.defaultRect = this.defaultRect == null ? null : this.defaultRect.Clone();
			object2.frame = this.frame;
			object2.enableMSOfficeMacros = this.enableMSOfficeMacros;
			object2.extraParameters = null;
			if (this.extraParameters != null) {
				object2.extraParameters = new ListDictionary();
				foreach (DictionaryEntry x in this.extraParameters) {
					object2.extraParameters.Add(x.Key, x.Value);
				}
			}
			object2.errorHandling = this.errorHandling;
			object2.repair = this.repair;
			object2.fileExtension = this.fileExtension;
			object2.log = this.log;
			object2.makeFieldNamesUnique = this.makeFieldNamesUnique;
			object2.openOfficeParameters = null;
			if (this.openOfficeParameters != null) {
				object2.openOfficeParameters = new ListDictionary();
				foreach (DictionaryEntry x in this.openOfficeParameters) {
					object2.openOfficeParameters.Add(x.Key, x.Value);
				}
			}
			object2.msOfficeParameters = null;
			if (this.msOfficeParameters != null) {
				object2.msOfficeParameters = new Dictionary<string, string>();
				foreach (var x in this.msOfficeParameters) {
					object2.msOfficeParameters.Add(x.Key, x.Value);
				}
			}
			object2.password = this.password;
			object2.preserveTransparency = this.preserveTransparency;
			object2.readModule = this.readModule;
			object2.skipRevisions = this.skipRevisions;
			object2.timeout = this.timeout;
			object2.shrinkToFit = this.shrinkToFit;
			object2.openPortfolios = this.openPortfolios;
			object2.dotsPerInch = this.dotsPerInch;
			return object2;
		}
		private sealed partial class XpsPageFilter {
			/// <summary>
			/// Page selected for XPS import; -1 asks for every page.
			/// </summary>
			public int Frame;
		}
		/// <summary>
		/// Exposes these options through the MSOffice importer's interface. Enum values are cast
		/// across namespaces by numeric value, and command URIs are always enabled.
		/// </summary>
		private sealed class ReadOptionsForMSOffice : WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions {
			private XReadOptions options;
			public ReadOptionsForMSOffice(XReadOptions options) {
				this.options = options;
			}
			/// <summary>
			/// Returns the owning options, which DocForMSOffice.ReadPDFDoc casts back to
			/// XReadOptions.
			/// </summary>
			public System.IDisposable BaseOptions {
				get { return this.options; }
			}
			public WebAlvetor.ABCpdf14.BookmarkType Bookmarks {
				get { return (WebAlvetor.ABCpdf14.BookmarkType)this.options.Bookmarks; }
			}
			public WebAlvetor.ABCpdf14.ContentItemType ContentItem {
				get { return (WebAlvetor.ABCpdf14.ContentItemType)this.options.ContentItem; }
			}
			public string Password {
				get { return this.options.Password; }
			}
			public int Timeout {
				get { return this.options.Timeout; }
			}
			public bool EnableMSOfficeMacros {
				get { return this.options.EnableMSOfficeMacros; }
			}
			public bool MakeFieldNamesUnique {
				get { return this.options.MakeFieldNamesUnique; }
			}
			public long Frame {
				get { return this.options.Frame; }
			}
			public bool AddForms {
				get { return this.options.AddForms; }
			}
			public Dictionary<string, string> Parameters {
				get { return this.options.MSOfficeParameters; }
			}
			public bool UseCommandUris {
				get { return true; }
			}
		}
		private sealed partial class SwfFrameFilter {
			/// <summary>
			/// Frame to keep and whether the filter owns it; FrameIds, when given, receives the
			/// created object's ID for AddImageObject.
			/// </summary>
			public long Frame;
			public bool OwnsFrame;
			public XReadOptions Options;
			public int[] FrameIds;
		}
		private sealed partial class XpsImageCapture {
			/// <summary>
			/// Filled by the XPS import's ProcessingObject handler in NewXpsImage.
			/// </summary>
			public XImage Image;
		}
		/// <summary>
		/// Passes the MSOffice importer's document calls through to the wrapped Doc.
		/// </summary>
		internal sealed class DocForMSOffice : WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IDoc {
			private Doc doc;
			public DocForMSOffice(Doc doc) {
				this.doc = doc;
			}
			public int Page {
				get { return this.doc.Page; }
				set { this.doc.Page = value; }
			}
			public int Root {
				get { return this.doc.Root; }
			}
			public int PageNumber {
				get { return this.doc.PageNumber; }
				set { this.doc.PageNumber = value; }
			}
			public int PageCount {
				get { return this.doc.PageCount; }
			}
			public WebAlvetor.ABCpdf14.Internal.NRect.D MediaBox {
				// Returns a new NRect.D built from the MediaBox's inner rectangle.
				get { return new ABCpdf14.Internal.NRect.D(this.doc.MediaBox.mRect); }
			}
			public void Delete(int id) {
				this.doc.Delete(id);
			}
			public string ReadPDFDoc(string path, string password, bool isTempFile, WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions options) {
				return this.doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions);
			}
			public void ReadXPSDoc(string path, WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions options) {
				this.doc.ReadXPSDoc(path, false);
			}
			public string GetInfo(int id, string type) {
				return this.doc.GetInfo(id, type);
			}
			public int GetInfoInt(int id, string type) {
				return this.doc.GetInfoInt(id, type);
			}
			public double GetInfoDouble(int id, string type) {
				return this.doc.GetInfoDouble(id, type);
			}
			public void SetInfo(int id, string type, string info) {
				this.doc.SetInfo(id, type, info);
			}
			public void SetInfo(int id, string type, int info) {
				this.doc.SetInfo(id, type, info);
			}
			public void SetInfo(int id, string type, double info) {
				this.doc.SetInfo(id, type, info);
			}
			public void SetInfo(int id, string type, DateTime info) {
				this.doc.SetInfo(id, type, info);
			}
			public int AddFont(string font) {
				return this.doc.AddFont(font);
			}
			public int EmbedFont(string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset) {
				return this.doc.EmbedFont(font, (LanguageType)language, vertical, subset);
			}
			public int AddObject(string obj) {
				return this.doc.AddObject(obj);
			}
			/// <summary>
			/// Creates a bookmark, appends it to the document's bookmark list, and returns its
			/// object ID.
			/// </summary>
			public int AddNewBookmark() {
				var bookmark = WebAlvetor.ABCpdf11.Objects.Bookmark.Create();
				this.doc.Bookmark.Add(bookmark);
				return bookmark.ID;
			}
		}
	}
}
