/*
 * Holds the settings for importing a document or image, and routes each read to one import module.
 * That module is either ReadModule or, when ReadModule is Default, the one DetectReadModule picks
 * from leading bytes, the file extension and an image probe. The Read overloads clear the Doc and
 * wrap foreign exceptions before calling DoRead. For byte and stream sources, DoRead usually
 * spills the data into a TempFile before calling a module-specific reader. The NewImageFrom
 * methods build an XImage that describes the source without placing it, and AddImageObject later
 * places a chosen frame into a Doc through the same module. mLog is reset by each DoRead and
 * refilled by AddImageObject.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Operations;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>Options used when reading documents and images.</summary>
	[Category("Settings")]
	[Description("Settings for read operations.")]
    public sealed partial class XReadOptions : IDisposable, IEquatable<XReadOptions>
	{
		/// <summary>
		/// Default makes every read entry point run DetectReadModule first; any other value forces
		/// that module with no detection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadModuleType mReadModule;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BookmarkType mBookmarks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentItemType mContentItem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mPassword;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mFileExtension;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mPreserveTransparency;
		/// <summary>
		/// Milliseconds. GetSwfOperation multiplies by 10000 to get ticks, so the default 60000
		/// becomes a 60-second TimeSpan. ReadXpsAnyImage and ReadOpenOfficeImage throw when it is
		/// zero or negative.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mEnableMSOfficeMacros;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mMakeFieldNamesUnique;
		/// <summary>
		/// An import operation supplied by the caller. SWF and XPS reads reuse it instead of making
		/// a fresh one, and throw if its type does not match the module. Dispose releases it even
		/// when the caller assigned it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Operation mOperation;
		/// <summary>
		/// One-based frame to import for SWF. GetSwfOperation raises values below 1 to 1, so 0 and
		/// negatives mean the first frame.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long mFrame;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mOpenOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAddForms;
		/// <summary>
		/// Compared, hashed and copied like the other settings. OptionsWrapper.Parameters still
		/// returns null, so the Office importer never sees this dictionary through the wrapper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mDefaultRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mDefaultFont;
		/// <summary>
		/// Cleared at the start of every DoRead and set by AddImageObject from the Doc's info. An
		/// empty string is stored as null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mLog;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mExtraChecks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mSkipRevisions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ErrorHandlingType mErrorHandling;

		/// <summary>XReadOptions constructor.</summary>
		[Category("Settings")]
		[Description("XReadOptions constructor.")]
		public XReadOptions()
		{
            // Defaults: automatic module detection, a 60-second external timeout, unique form
            // field names, and stopping output at the first error.
            mReadModule = ReadModuleType.Default;
			mTimeout = 60000;
			mMakeFieldNamesUnique = true;

			// The Office parameter dictionary starts filled from a factory. It is therefore
			// non-null on a fresh instance, unlike mParameters.
			mOpenOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
			mDefaultRect = new XRect(am.bkj(1512995476));
			mDefaultFont = am.bkj(1512987112);
			mErrorHandling = ErrorHandlingType.OutputUntilError;
		}

		/// <summary>Dispose of the XReadOptions.</summary>
		[Category("Settings")]
		[Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// Only mOperation is released, and the field is nulled so a second Dispose does
			// nothing. The other settings stay usable after Dispose.
			if (mOperation != null) {
				mOperation.Dispose();
				mOperation = null;
			}
		}

		/// <summary>The module to use.</summary>
		[Category("Settings")]
		[Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			// Read, the NewImageFrom methods and AddImageObject all switch on this value. Change
			// it only between an image's creation and its placement if both should use the same
			// module.
			get { return mReadModule; }
			set { mReadModule = value; }
		}

		/// <summary>Bookmark creation strategy.</summary>
		[Category("Settings")]
		[Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks
		{
			get { return mBookmarks; }
			set { mBookmarks = value; }
		}

		/// <summary>Content items to process.</summary>
		[Category("Settings")]
		[Description("Content items to process.")]
		public ContentItemType ContentItem
		{
			get { return mContentItem; }
			set { mContentItem = value; }
		}

		/// <summary>The error-handling option.</summary>
		[Category("Settings")]
		[Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling
		{
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}

		/// <summary>The password needed to read the source.</summary>
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password
		{
			get { return mPassword; }
			set { mPassword = value; }
		}

		/// <summary>The file extension when the source is specified not with a path or a file name.</summary>
		[Category("Settings")]
		[Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension
		{
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		/// <summary>The import warning and information log.</summary>
		[Category("Settings")]
		[Description("The import warning and information log.")]
		public string Log
		{
			get { return mLog; }
			// Callers can read the log but only this assembly sets it; each DoRead resets it to
			// null.
			internal set { mLog = value; }
		}

		/// <summary>Indicates whether the transparency of raster images should be preserved.</summary>
		[Category("Settings")]
		[Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get { return mPreserveTransparency; }
			set { mPreserveTransparency = value; }
		}

		/// <summary>The timeout for external components.</summary>
		[Category("Settings")]
		[Description("The timeout for external components.")]
		public int Timeout
		{
			// Used both as milliseconds for the SWF operation and as the limit passed to the XPS
			// conversion and the Office importer through OptionsWrapper.
			get { return mTimeout; }
			set { mTimeout = value; }
		}

		/// <summary>Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.</summary>
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}

		/// <summary>Whether the values of form elements with the same name are distinct.</summary>
		[Category("Settings")]
		[Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique
		{
			get { return mMakeFieldNamesUnique; }
			set { mMakeFieldNamesUnique = value; }
		}

		/// <summary>The Operation to use.</summary>
		[Category("Settings")]
		[Description("The Operation to use.")]
		public Operation Operation
		{
            // Setting an Operation of the wrong kind for the chosen module makes SWF and XPS reads
            // throw rather than fall back to a fresh operation.
            get { return mOperation; }
            set { mOperation = value; }
        }

        /// <summary>The frame to be read from a multiple frame image such as a movie.</summary>
		[Category("Settings")]
		[Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
        {
            // Consumed by GetSwfOperation to decide how many leading frames to deny; other modules
            // read it only through OptionsWrapper.
            get { return mFrame; }
            set { mFrame = value; }
        }

		/// <summary>Whether form fields should be live.</summary>
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		public bool AddForms
		{
			get { return mAddForms; }
			set { mAddForms = value; }
		}

		/// <summary>OpenOffice.org PDF conversion control parameters.</summary>
		[Category("Settings")]
		[Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			get { return mOpenOfficeParameters; }
			set { mOpenOfficeParameters = value; }
		}

		/// <summary>The default document size for documents that do not specify a size.</summary>
		[Category("Settings")]
		[Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect
		{
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}

		/// <summary>The font to use for text that does not specify a font.</summary>
		[Category("Settings")]
		[Description("The font to use for text that does not specify a font.")]
		public string DefaultFont
		{
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}

		/// <summary>Perform extra checks when reading, for importing non-compliant PDF documents.</summary>
		[Category("Settings")]
		[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks
		{
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
		}

		/// <summary>Skip back a number of revisions when reading an incrementally saved PDF document.</summary>
		[Category("Settings")]
		[Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
		public int SkipRevisions
		{
			get { return mSkipRevisions; }
			set { mSkipRevisions = value; }
		}

		/// <summary>Clear cached data and terminate worker threads and worker processes for a read module.</summary>
		[Category("Operation")]
		[Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
		public bool ClearCache()
		{
			// Only the MSOffice module has anything to clean up: it shuts down the shared
			// application pool and drops cached Office info. Any other module returns false and
			// does nothing.
			if (mReadModule == ReadModuleType.MSOffice) {
				MSOfficeApplicationPool.Instance.CleanUp();
				MSOfficeUtils.ClearOfficeInfo();
				return true;
			}
			else{
			    return false;
			}
		}

		internal void Read(Doc doc, string path)
		{
			// Clearing before the read means content from an earlier read never mixes with the new
			// one, even when the read then fails.
			try {
				doc.Clear();
				DoRead(doc, path, mReadModule);
			}
            catch (WebAlvetor.ABCpdf14.PDFException) {
                throw;
            }
            catch (System.Exception ex) {
                throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
            } 
		}

		/// <summary>
		/// Same clear-then-wrap pattern as the path overload, over an in-memory buffer.
		/// </summary>
		internal void Read(Doc doc, byte[] data)
		{
			try {
                doc.Clear();
                DoRead(doc, data, mReadModule);
            }
            catch (WebAlvetor.ABCpdf14.PDFException) {
                throw;
            }
            catch (System.Exception ex) {
                throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
            } 
		}

		/// <summary>
		/// Same clear-then-wrap pattern, over a stream whose position marks the start of the
		/// source.
		/// </summary>
		internal void Read(Doc doc, System.IO.Stream stream)
		{
			try {
                doc.Clear();
                DoRead(doc, stream, mReadModule);
            }
            catch (WebAlvetor.ABCpdf14.PDFException) {
                throw;
            }
            catch (System.Exception ex) {
                throw WebAlvetor.ABCpdf14.PDFException.Transcode(ex, false);
            } 
		}

		void DoRead(Doc doc, string path, ReadModuleType mod)
		{
			// The log is reset first so a failed read cannot leave an older import's log behind.
			mLog = null;
			if (path == null) {
				throw new ArgumentNullException(am.bkj(1512670657), am.bkj(1512995452));
			}
            // Detection needs the first 16 bytes to test for PDF and EPS signatures. With a fixed
            // module only one byte is read here.
            byte[] startData = FileUtils.ReadPartialDataFromFile(path, mod == ReadModuleType.Default ? 16 : 1);
            // Detection may decode the file as a bitmap and park the result here. ReadBasicImage
            // then reuses it instead of decoding twice, and the finally block disposes it whatever
            // the outcome.
            ImageHolder holder = default(ImageHolder);
            try {
                if (mod == ReadModuleType.Default) {
                    // agnosticImg false with agnosticPdf true makes the image probe in
                    // DetectReadModule work from the path rather than from the 16-byte buffer.
                    mod = DetectReadModule(path, startData, null, false, true, ref holder);
                }
                switch(mod) {
                    case ReadModuleType.SwfVector: {
                        bool unmanaged;
                        // Passing true as unmanaged makes the event handler dispose every render
                        // and skip the raster settings, and frameIndex is null so no frame index
                        // is tracked.
                        SwfImportOperation op = GetSwfOperation(null, true, out unmanaged);
                        // The operation's own Doc is saved and put back in the finally block, so a
                        // caller-supplied Operation is returned still pointing at its original
                        // Doc.
                        Doc originalDoc = op.Doc;
                        try {
                            doc.Clear();
                            op.Doc = doc;
                            op.Import(path);
                        }
                        finally {
                            op.Doc = originalDoc;
                            // Only an operation created by GetSwfOperation is disposed here; a
                            // caller's Operation stays alive.
                            if (unmanaged) {
                                op.Dispose();
                            }
                        }
                        // After a vector import the drawing rect is reset to the page's media box,
                        // unless no page is current.
                        SetRectToMediaBox(doc);
                        break;
                    }
                    case ReadModuleType.MSOffice:
                        ReadMSOffice(doc, path);
                        break;
                    case ReadModuleType.WordGlue:
                        ReadWordGlue(doc, path);
                        break;
                    case ReadModuleType.Xps:
                        ReadXps(doc, path, true);
                        break;
                    case ReadModuleType.XpsAny:
                        ReadXpsAny(doc, path, true);
                        break;
                    case ReadModuleType.OpenOffice:
                        ReadOpenOffice(doc, path);
                        break;
                    case ReadModuleType.Svg:
                        ReadSvg(doc, path);
                        break;
                    case ReadModuleType.Pdf: {
                        // ReadPDFDoc reports failure as a returned message rather than an
                        // exception; a non-null message is turned into a PDFException here.
                        string problem = doc.ReadPDFDoc(path, mPassword, false, this);
                        if (problem != null) {
                            throw WebAlvetor.ABCpdf14.PDFException.Create(problem);
                        }
                        break;
                    }
                    case ReadModuleType.Eps:
                        doc.ReadEPSDoc(path, null, null, this);
                        break;
                    case ReadModuleType.BasicImage:
                        ReadBasicImage(doc, path, null, null, ref holder);
                        break;
                    default:
                        // Reached only for a module value with no case above.
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
                }
            }
            finally {
                holder.Dispose();
            }
		}

		void DoRead(Doc doc, byte[] data, ReadModuleType mod)
		{
			mLog = null;
			if (data == null) {
				throw new ArgumentNullException(am.bkj(1512670684), am.bkj(1512995390));
			}
            ImageHolder holder = default(ImageHolder);
            try {
                if (mod == ReadModuleType.Default) {
                    // agnosticImg true with agnosticPdf false makes the image probe use the whole
                    // byte array, since there is no path.
                    mod = DetectReadModule(null, data, null, true, false, ref holder);
                }
                switch(mod) {
                    case ReadModuleType.SwfVector: {
                        // The bytes are wrapped in a read-only MemoryStream and sent back through
                        // Read(doc, stream). That clears the Doc again and dispatches on
                        // mReadModule, so under Default detection runs a second time on the
                        // stream.
                        using (var stream = new MemoryStream(data, false)) {
                            Read(doc, stream);
                        }
                        break;
                    }
                    case ReadModuleType.MSOffice: {
                        // These modules take only file paths, so the extension is checked before
                        // it names the temp file, and the temp file is removed when the using
                        // block ends.
                        FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995331));
                        using (var tempFile = TempFile.FromData(mFileExtension, data)) {
                            ReadMSOffice(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.WordGlue: {
                        FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995346));
                        using (var tempFile = TempFile.FromData(mFileExtension, data)) {
                            ReadWordGlue(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.Xps: {
                        // Xps ignores mFileExtension and always names the temp file with one fixed
                        // extension.
                        using (var tempFile = TempFile.FromData(am.bkj(1512967398), data)) {
                            ReadXps(doc, tempFile.Path, true);
                        }
                        break;
                    }
                    case ReadModuleType.XpsAny: {
                        // XpsAny has no fallback extension and throws when none is set.
                        if (mFileExtension == null) {
                            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995821));
                        }
                        using (var tempFile = TempFile.FromData(mFileExtension, data)) {
                            ReadXpsAny(doc, tempFile.Path, true);
                        }
                        break;
                    }
                    case ReadModuleType.OpenOffice: {
                        FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995752));
                        using (var tempFile = TempFile.FromData(mFileExtension, data)) {
                            ReadOpenOffice(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.Svg: {
                        // Svg uses mFileExtension when set and otherwise a fixed fallback
                        // extension for the temp file.
                        using (var tempFile = TempFile.FromData(mFileExtension ?? am.bkj(1512967967), data)) {
                            ReadSvg(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.Pdf: {
                        // PDF is parsed straight from the byte array with no temp file.
                        string problem = doc.ReadPDFDoc(data, mPassword, this);
                        if (problem != null) {
                            throw WebAlvetor.ABCpdf14.PDFException.Create(problem);
                        }
                        break;
                    }
                    case ReadModuleType.Eps:
                        doc.ReadEPSDoc(null, data, null, this);
                        break;
                    case ReadModuleType.BasicImage:
                        ReadBasicImage(doc, null, data, null, ref holder);
                        break;
                    default:
                        // Same catch-all as the path overload for an unhandled module value.
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
                }
            }
            finally {
                holder.Dispose();
            }
		}

		void DoRead(Doc doc, System.IO.Stream stream, ReadModuleType mod)
		{
			mLog = null;
			if (stream == null) {
				throw new ArgumentNullException(am.bkj(1512670635), am.bkj(1512995764));
			}
			// Holds the buffered copy when the input cannot seek, or the PDF copy made below;
			// disposed in the finally block.
			MemStream ms = null;
            ImageHolder holder = default(ImageHolder);
            try {
                byte[] startData = null;
                if (mod == ReadModuleType.Default) {
                    // Detection must peek at the start and rewind, so a non-seekable stream is
                    // first copied into a MemStream and read from there instead.
                    if (!stream.CanSeek) {
                        ms = new MemStream();
                        FileUtils.StreamToStream(stream, ms);
                        ms.Position = 0;
                        stream= ms;
                    }
                    long pos = stream.Position;
                    long len = stream.Length - pos;
                    // Takes up to 16 bytes from the current position. For example 100 bytes left
                    // gives 16, 10 left gives 10, and 0 or a negative count gives an empty buffer.
                    startData = new byte[len >= 16 ? 16 : len <= 0 ? 0 : (int)len];
                    stream.Read(startData, 0, startData.Length);
                    // The position is restored so the chosen module starts reading where the
                    // caller's stream started.
                    stream.Position = pos;
                    // Both agnostic flags are true, so the image probe runs on the stream itself;
                    // a failed probe rewinds it to pos.
                    mod = DetectReadModule(null, startData, stream, true, true, ref holder);
                }
                switch(mod) {
                    case ReadModuleType.SwfVector: {
                        bool unmanaged;
                        SwfImportOperation op = GetSwfOperation(null, true, out unmanaged);
                        Doc originalDoc = op.Doc;
                        try {
                            doc.Clear();
                            op.Doc = doc;
                            // When an extension is set, a URI built from it is passed as the
                            // source name; with no extension the name is null.
                            op.Import(stream, String.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? am.bkj(1512995688) : am.bkj(1512995743)) + mFileExtension)).AbsoluteUri);
                        }
                        finally {
                            op.Doc = originalDoc;
                            if (unmanaged) {
                                op.Dispose();
                            }
                        }
                        SetRectToMediaBox(doc);
                        break;
                    }
                    case ReadModuleType.MSOffice: {
                        FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995331));
                        using (var tempFile = TempFile.FromStream(mFileExtension, stream)) {
                            ReadMSOffice(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.WordGlue: {
                        FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995346));
                        using (var tempFile = TempFile.FromStream(mFileExtension, stream)) {
                            ReadWordGlue(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.Xps: {
                        using (var tempFile = TempFile.FromStream(am.bkj(1512967398), stream)) {
                            ReadXps(doc, tempFile.Path, true);
                        }
                        break;
                    }
                    case ReadModuleType.XpsAny: {
                        if (mFileExtension == null) {
                            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995821));
                        }
                        using (var tempFile = TempFile.FromStream(mFileExtension, stream)) {
                            ReadXpsAny(doc, tempFile.Path, true);
                        }
                        break;
                    }
                    case ReadModuleType.OpenOffice: {
                        FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995752));
                        using (var tempFile = TempFile.FromStream(mFileExtension, stream)) {
                            ReadOpenOffice(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.Svg: {
                        using (var tempFile = TempFile.FromStream(mFileExtension ?? am.bkj(1512967967), stream)) {
                            ReadSvg(doc, tempFile.Path);
                        }
                        break;
                    }
                    case ReadModuleType.Pdf: {
                        // Stays -1 until PdfMaxLen has been read, so the limit is fetched at most
                        // once.
                        long maxLen = -1;
                        if (stream.CanSeek) {
                            // For a seekable stream, a source longer than the document's PDF size
                            // limit is rejected before anything is copied.
                            if (stream.Length - stream.Position > (maxLen = doc.mDoc.PdfMaxLen)) {
                                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995684));
                            }
                        }
                        // Keeps doc reachable until the native mDoc access above has finished.
                        GC.KeepAlive(doc);
                        // A MemStream input, including the buffered copy made for detection, is
                        // handed over as it is; any other stream is copied into a new MemStream
                        // first.
                        MemStream memStream = stream as MemStream;
                        if (memStream == null) {
                            if (ms != null) {
                                ms.Dispose();
                            }
                            try {
                                // A non-seekable stream reports length -1, and Math.Max keeps the
                                // initial capacity at 0 in that case.
                                long length = stream.CanSeek ? stream.Length - stream.Position : -1;
                                ms = new MemStream(Math.Max(0, length));
                                if (maxLen < 0) {
                                    maxLen = doc.mDoc.PdfMaxLen;
                                }
                                GC.KeepAlive(doc);
                                // The copy is capped at maxLen, which covers non-seekable streams
                                // whose size could not be checked up front.
                                FileUtils.StreamToStream(stream, ms, length, maxLen);
                                ms.Position = 0;
                            }
                            catch (WebAlvetor.ABCpdf14.PDFException) {
                                throw;
                            }
                            catch (Exception x) {
                                // Copy failures get the same conversion as the outer Read wrapper,
                                // so only PDFException leaves this block.
                                throw WebAlvetor.ABCpdf14.PDFException.Transcode(x, false);
                            }
                            memStream = ms;
                        }
                        // The second argument tells ReadPDFDoc whether the buffer is this method's
                        // own copy rather than the caller's MemStream.
                        string problem = doc.ReadPDFDoc(memStream, object.ReferenceEquals(memStream, ms), mPassword, this);
                        if (problem != null) {
                            throw WebAlvetor.ABCpdf14.PDFException.Create(problem);
                        }
                        break;
                    }
                    case ReadModuleType.Eps:
                        doc.ReadEPSDoc(null, null, stream, this);
                        break;
                    case ReadModuleType.BasicImage:
                        ReadBasicImage(doc, null, null, stream, ref holder);
                        break;
                    default:
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
                }
            }
            finally {
                // The probe image and any MemStream copy are disposed however the switch ends,
                // including after ReadPDFDoc has used the copy.
                holder.Dispose();
                if (ms != null) {
                    ms.Dispose();
                }
            }
		}

        internal XImage NewImageFromFile(string path)
		{
			// Default may pass a null path on, because XImage.SetFile handles that case itself.
			if (mReadModule != ReadModuleType.Default && path == null) {
				throw new ArgumentNullException(am.bkj(1512670630), am.bkj(1512995452));
			}
			switch(mReadModule) {
				case ReadModuleType.SwfVector: {
					// A caller-supplied Operation must be an SwfImportOperation here, the same
					// check GetSwfOperation makes later.
					if (mOperation != null && mOperation as SwfImportOperation == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995037));
					}
					// The file is opened only to read the SWF header. The image remembers the path
					// so AddImageObject can import from the file later.
					using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
                        XImage image = ReadSwfImage(stream);
                        image.mReadPath = path;
                        return image;
					}
				}
				case ReadModuleType.Xps: {
					if (mOperation != null && mOperation as XpsImportOperation == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994922));
					}
					return ReadXpsImage(path);
				}
				case ReadModuleType.XpsAny: {
					if (mOperation != null && mOperation as XpsImportOperation == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994857));
					}
					return ReadXpsAnyImage(path);
				}
				case ReadModuleType.MSOffice:
					return ReadMSOfficeImage(path);
				case ReadModuleType.WordGlue:
					return ReadWordGlueImage(path);
				case ReadModuleType.OpenOffice:
					return ReadOpenOfficeImage(path);
				case ReadModuleType.Svg:
					return ReadSvgImage(path);
				case ReadModuleType.Pdf:
					return ReadPdfImage(path, false);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
                    // Default, Eps and BasicImage are decoded by XImage itself, which keeps a link
                    // back to these options.
                    XImage reader = new XImage();
                    reader.SetFile(path, this);
                    reader.mReadOptions = this;
                    return reader;
            }
            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
		}
	
        internal XImage NewImageFromData(byte[] data)
		{
			if (mReadModule != ReadModuleType.Default && data == null) {
				throw new ArgumentNullException(am.bkj(1512670653), am.bkj(1512995390));
			}
			switch (mReadModule) {
			    case ReadModuleType.SwfVector: {
                    if (mOperation != null && mOperation as SwfImportOperation == null) {
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995037));
                    }
                    // On success this MemoryStream is not disposed here: it becomes the image's
                    // mReadStream, which AddImageObject imports from later. It is disposed only if
                    // reading the header fails.
                    MemoryStream stream = new MemoryStream(data, false);
                    XImage image;
                    try {
                        image = ReadSwfImage(stream);
                    }
                    catch {
                        stream.Dispose();
                        throw;
                    }
                    image.mReadStream = stream;
                    return image;
			    }
			    case ReadModuleType.Xps: {
                    if (mOperation != null && mOperation as XpsImportOperation == null) {
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994922));
                    }
                    using (TempFile tempFile = TempFile.FromData(am.bkj(1512967398), data)) {
                        XImage image = ReadXpsImage(tempFile.Path);
                        // Detach keeps the temp file alive past the using block, and mOwnPath
                        // makes the image responsible for it, because AddImageObject re-imports
                        // from this path.
                        image.mReadPath = tempFile.Detach();
                        image.mOwnPath = true;
                        return image;
                    }
			    }
                case ReadModuleType.XpsAny: {
                    if (mOperation != null && mOperation as XpsImportOperation == null) {
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994857));
                    }
                    if (mFileExtension == null) {
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995821));
                    }
                    using (TempFile tempFile = TempFile.FromData(mFileExtension, data)) {
                        // ReadXpsAnyImage converts into a separate temp file it keeps, so this
                        // input temp file can be removed when the method returns.
                        return ReadXpsAnyImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.MSOffice: {
                    FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995331));
                    using (TempFile tempFile = TempFile.FromData(mFileExtension, data)) {
                        // The Office, WordGlue and OpenOffice readers load the whole Doc at
                        // creation, so the temp input file is not needed after return.
                        return ReadMSOfficeImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.WordGlue: {
                    FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995346));
                    using (TempFile tempFile = TempFile.FromData(mFileExtension, data)) {
                        return ReadWordGlueImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.OpenOffice: {
                    FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995752));
                    using (TempFile tempFile = TempFile.FromData(mFileExtension, data)) {
                        return ReadOpenOfficeImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.Svg: {
                    using (TempFile tempFile = TempFile.FromData(mFileExtension ?? am.bkj(1512967967), data)) {
                        return ReadSvgImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.Pdf: {
                    using (TempFile tempFile = TempFile.FromData(am.bkj(1512967936), data)) {
                        // The detached path is passed with tempFile true. ReadPdfImage then either
                        // deletes it on failure or hands it to the Doc with SetTempFile.
                        return ReadPdfImage(tempFile.Detach(), true);
                    }
			    }
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
                    XImage reader = new XImage();
                    reader.SetData(data, this);
                    reader.mReadOptions = this;
                    return reader;
            }
            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
		}
	
        internal XImage NewImageFromStream(Stream stream)
		{
			if (mReadModule != ReadModuleType.Default && stream == null) {
				throw new ArgumentNullException(am.bkj(1512670600), am.bkj(1512995764));
			}
			switch (mReadModule) {
				case ReadModuleType.SwfVector: {
					if (mOperation != null && mOperation as SwfImportOperation == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995037));
					}
                    // The caller's stream is kept as the image source without being copied.
                    // ReadSwfImage rewinds it to position 0 first.
                    XImage image = ReadSwfImage(stream);
                    image.mReadStream = stream;
                    return image;
				}
				case ReadModuleType.Xps: {
					if (mOperation != null && mOperation as XpsImportOperation == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994922));
					}
					// Same detach-and-own pattern as the byte overload, with the stream copied
					// into the temp file.
					using (TempFile tempFile = TempFile.FromStream(am.bkj(1512967398), stream)) {
                        XImage image = ReadXpsImage(tempFile.Path);
                        image.mReadPath = tempFile.Detach();
                        image.mOwnPath = true;
                        return image;
                    }
				}
                case ReadModuleType.XpsAny: {
					if (mOperation != null && mOperation as XpsImportOperation == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994857));
					}
                    if (mFileExtension == null) {
                        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995821));
                    }
                    using (TempFile tempFile = TempFile.FromStream(mFileExtension, stream)) {
                        return ReadXpsAnyImage(tempFile.Path);
                    }
				}
				case ReadModuleType.MSOffice: {
                    FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995331));
                    using (TempFile tempFile = TempFile.FromStream(mFileExtension, stream)) {
                        return ReadMSOfficeImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.WordGlue: {
                    FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995346));
                    using (TempFile tempFile = TempFile.FromStream(mFileExtension, stream)) {
                        return ReadWordGlueImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.OpenOffice: {
                    FileUtils.EnsureGoodFileExtension(mFileExtension, am.bkj(1512995752));
                    using (TempFile tempFile = TempFile.FromStream(mFileExtension, stream)) {
                        return ReadOpenOfficeImage(tempFile.Path);
                    }
			    }
				case ReadModuleType.Svg: {
                    using (TempFile tempFile = TempFile.FromStream(mFileExtension ?? am.bkj(1512967967), stream)) {
                        return ReadSvgImage(tempFile.Path);
                    }
				}
				// PDF sources from a stream also go through a detached temp file, which the
				// resulting Doc takes over.
				case ReadModuleType.Pdf: {
                    using (TempFile tempFile = TempFile.FromStream(am.bkj(1512967936), stream)) {
                        return ReadPdfImage(tempFile.Detach(), true);
                    }
				}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
                    XImage reader = new XImage();
                    // Default, Eps and BasicImage hand the stream to XImage, with false as the
                    // third argument where ReadBasicImage passes true.
                    reader.SetStream(stream, this, false);
                    reader.mReadOptions = this;
                    return reader;
			}	
            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
		}
	
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsUnmanaged 
		{
			// True exactly for the modules that XImage decodes itself: Eps, Default and
			// BasicImage.
			get{ return mReadModule == ReadModuleType.Eps || mReadModule == ReadModuleType.Default || mReadModule == ReadModuleType.BasicImage; }
		}

		internal int AddImageObject(Doc doc, XImage image, bool transparent)
		{
            // Returns the object ID given by AddImageObj or AddImageDoc, the last frame index seen
            // for SWF, and 0 for the XPS modules.
            int idx = 0;
			switch (mReadModule) {
			    case ReadModuleType.Default:
			    case ReadModuleType.Eps:
			    case ReadModuleType.BasicImage:
			        idx = doc.AddImageObj(image, transparent);
			        break;
			    case ReadModuleType.SwfVector: {
			    	// A one-element array lets the SWF event handler write the current frame index
			    	// back to this method.
			    	int[] frameIndex = new int[1];
			    	bool toOwn;
			    	// false as unmanaged turns on the raster transform and the page-adding rule in
			    	// the SWF handler.
			    	SwfImportOperation op = GetSwfOperation(frameIndex, false, out toOwn);
			    	Doc originalDoc = op.Doc;
			    	try {
			    		op.Doc = doc;
                        // An image created from a file imports from its path; one created from
                        // bytes or a stream imports from the stream kept on the image.
                        if (image.mReadPath != null) {
			    		    op.Import(image.mReadPath);
			    		}
			    		else {
			    		    op.Import(image.mReadStream, String.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? am.bkj(1512995688) : am.bkj(1512995743)) + mFileExtension)).AbsoluteUri);
			    		}
     			    }
			    	finally {
			    		op.Doc = originalDoc;
			    		if (toOwn) {
			    			op.Dispose();
			    		}
			    	}
			    	idx = frameIndex[0];
			    	break;
			    }
			    case ReadModuleType.Xps:
			        // The XPS source is imported again from the image's path, limited by the page
			        // filter of GetXpsOperation to image.Frame onward, and without clearing doc.
			        ReadXps(doc, image.mReadPath, false, image.Frame);
			        break;
			    case ReadModuleType.XpsAny:
			        ReadXpsAny(doc, image.mReadPath, false, image.Frame);
			        break;
			    case ReadModuleType.OpenOffice:
			    case ReadModuleType.MSOffice: 
			    case ReadModuleType.WordGlue:
			    case ReadModuleType.Pdf:
			    case ReadModuleType.Svg: {
			    	// These modules need the Doc that ImageFromDoc attached; an image built any
			    	// other way is rejected.
			    	if (image.mReadDoc == null) {
			            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995317));
			        }
			        // Pages are copied from the preloaded Doc, with the image's current frame
			        // choosing which page.
			        idx = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
			        break;
			    }
			    default:
			        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995393));
			}
			// The log comes from the Doc's info on the new object under a fixed tag, and an empty
			// result is stored as null.
			mLog = doc.GetInfo(idx, am.bkj(1512967388));
			if (mLog == String.Empty) {
			    mLog = null;
			}
			return idx;
		}

        XImage ReadSwfImage(Stream stream)
        {
            // Rewinds before reading, so an image made from a stream positioned mid-file still
            // parses from its start.
            if (stream.Position != 0) {
                stream.Seek(0, SeekOrigin.Begin);
            }
            SwfHeader swfHeader = new SwfHeader();
            // Only the full header is read, to learn frame count, frame rate and bounds; no frames
            // are imported at this stage.
            using (SwfReader reader = new SwfReader(stream, true)) {
                int remainderPos;
                string swfProblem = reader.ReadFullHeader(ref swfHeader, out remainderPos);
                if (swfProblem != null) {
                    throw WebAlvetor.ABCpdf14.PDFException.Create(swfProblem);
                }
            }
            // The image only describes the SWF source; AddImageObject does the real import later
            // from mReadPath or mReadStream.
            return new XImage() {
                mReadOptions = this,
                mFrameCount = swfHeader.FrameCount,
                mFrameRate = swfHeader.FrameRate.Float,
                mWidth = swfHeader.FrameBounds.Width,
                mHeight = swfHeader.FrameBounds.Height,
                mHRes = 1920.0,
                mVRes = 1920.0,
            };
        }

		XImage ReadXpsImage(string path)
		{
            // state.Image is created before Import so it exists when the ProcessingObject handler
            // on state receives import events.
            XpsImageState state = new XpsImageState();
            bool success = false;
		    Doc doc = null;
		    XpsImportOperation op = null;
		    try {
		    	op = new XpsImportOperation();
		    	op.ProcessingObject += state.OnProcessingObject;
		    	doc = new Doc();
		    	state.Image = new XImage();
                // The import runs into a throwaway Doc only to fill the image; the Doc and the
                // operation are both disposed in the finally block.
                op.Import(doc, path);
		    	success = true;
		    }
		    finally {
                if (op != null) {
                    op.Dispose();
                }
                if (doc != null) {
		    	    doc.Dispose();
		    	}
		    	// If the import fails, the partly filled image is disposed so it does not outlive
		    	// the exception.
		    	if (!success && state.Image != null) {
	               	state.Image.Dispose();
	            }
		    }
            // The path is stored so AddImageObject can import from it again.
            state.Image.mReadOptions = this;
            state.Image.mReadPath = path;
            return state.Image;
		}

		XImage ReadXpsAnyImage(string path)
		{
			// A path ending in the same extension the Xps temp files use is read directly, with no
			// conversion step.
			if (path.EndsWith(am.bkj(1512967398), StringComparison.OrdinalIgnoreCase)) {
		        return ReadXpsImage(path);
		    }
		    // The conversion needs a positive timeout; zero or a negative value throws before any
		    // work starts.
		    if (mTimeout <= 0) {
		        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512980573));
		    }
		    Doc doc = null;
		    TempFile tempFile = new TempFile(am.bkj(1512967398));
		    try {
                doc = new Doc();
                // Converts the source into the temp file using mTimeout, mPassword and the macro
                // setting, then reads that file as XPS.
                XUtils.PrintToXps(doc.mDoc, mTimeout, path, tempFile.Path, am.bkj(1512980541), mPassword, mEnableMSOfficeMacros);
                GC.KeepAlive(doc);
                XImage image = ReadXpsImage(tempFile.Path);
                // Detaching keeps the converted file for AddImageObject. If an exception comes
                // first, the finally block releases the TempFile undetached.
                image.mReadPath = tempFile.Detach();
                image.mOwnPath = true;
                return image;
            }
		    finally {
		        tempFile.Dispose();
		        if (doc != null) {
                    doc.Dispose();
                }
		    }
		}

		XImage ReadOpenOfficeImage(string path)
		{
			// The same positive-timeout rule as ReadXpsAnyImage is checked before the document is
			// loaded.
			if (mTimeout <= 0) {
		        throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512980573));
		    }
		    // The whole document is read now, and its pages become the image's frames through
		    // ImageFromDoc.
		    Doc doc = new Doc();
		    ReadOpenOffice(doc, path);
		    return ImageFromDoc(doc);
		}

		XImage ReadSvgImage(string path)
		{
			Doc doc = new Doc();
			ReadSvg(doc, path);
		    return ImageFromDoc(doc);
		}

		XImage ReadMSOfficeImage(string path)
		{
			Doc doc = new Doc(); 
			ReadMSOffice(doc, path);
		    return ImageFromDoc(doc);
		}

		XImage ReadWordGlueImage(string path)
		{
			Doc doc = new Doc(); 
			ReadWordGlue(doc, path);
		    return ImageFromDoc(doc);
		}

		XImage ReadPdfImage(string path, bool tempFile)
        {
            Doc doc = null;
            try {
                doc = new Doc();
                // A fresh options object carries only the module and password, so the other
                // settings here do not affect this read.
                using (XReadOptions options = new XReadOptions 
                	       { ReadModule = ReadModuleType.Pdf, 
                	         Password = mPassword, 
                	       }) {
                    doc.Read(path, options);
                }
            }
            catch {
            	// On failure a temp source is deleted and the partial Doc disposed before the
            	// exception is rethrown.
            	if (tempFile && File.Exists(path)) {
                    File.Delete(path);
                }
	            if (doc != null) {
	                doc.Dispose();
	            }
	            throw;
            }
            if (tempFile) {
            	// On success the Doc is handed the temp path via SetTempFile; a caller's own file
            	// is never passed to it.
            	doc.SetTempFile(path);
            }
            return ImageFromDoc(doc);
        }

		XImage ImageFromDoc(Doc doc)
	    {
	        // Frames are pages, and the size comes from the current media box at 72 dpi. A 612 by
	        // 792 media box gives a 612 by 792 image at 72 by 72.
	        XImage image = new XImage() { mFrameCount = doc.PageCount };
	        DirectRect rect = doc.MediaBox.DirectRect;
	        image.mWidth = rect.Width;
	        image.mHeight = rect.Height;
	        image.mHRes = 72.0;
	        image.mVRes = 72.0;
	        // The Doc stays attached so AddImageObject can copy pages from it with AddImageDoc.
	        image.mReadDoc = doc;
	        image.mReadOptions = this;
	        return image;
	    }

        static void SetRectToMediaBox(Doc doc)
        {
            // Page 0 means no current page, so there is no media box to copy.
            if (doc.Page == 0) {
                return;
            }
            doc.Rect.SetRect(doc.MediaBox);
        }

        SwfImportOperation GetSwfOperation(int[] frameIndex, bool unmanaged, out bool toOwn)
        {
            // A caller's SwfImportOperation is reused and reported as not owned; an Operation of
            // any other type throws.
            if (mOperation != null) {
                SwfImportOperation op = mOperation as SwfImportOperation;
                if (op == null) {
                    throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995037));
                }
                toOwn = false;
                return op;
            }
            // Counts down the frames to deny. With mFrame 3, the first loaded frame is denied and
            // idx becomes 2, the second is denied and idx becomes 1, and the third is kept.
            long idx = Math.Max(1, mFrame);
            var swfOp = new SwfImportOperation() {
                    Timeout = TimeSpan.FromTicks(mTimeout * (long)10000),
                };
            // One local function handles both ProcessingObject and ProcessedObject and tells them
            // apart by the event argument type. It captures unmanaged, idx and frameIndex.
            void OnSwfObject(object sender, EventArgs e) {
                var imageEvent = e as SwfFrameLoadedEventArgs;
                bool unmanaged2 = unmanaged;
                if (imageEvent != null) {
                    var op2 = (SwfImportOperation)sender;
                    if (!unmanaged2) {
                        // Only for AddImageObject: bitmap filters are always dropped, and the
                        // alpha mask is also dropped unless transparency is to be preserved.
                        op2.RasterTransform = mPreserveTransparency ? SwfVectorRasterHandling.DropBitmapFilters : (SwfVectorRasterHandling.DropBitmapAlphaMask | SwfVectorRasterHandling.DropBitmapFilters);
                    }
                    // Once idx reaches 1, later frames are no longer denied.
                    if (idx > 1) {
                        imageEvent.Deny = (idx-- > 1);
                    }
                    return;
                }
                var swfEvent = e as SwfOperationEventArgs;
                if (swfEvent != null) {
                    var op2 = (SwfImportOperation)sender;
                    if (swfEvent.Event is SwfRenderEvent render) {
                        // With unmanaged true the || stops before frameIndex is read, which
                        // matters because DoRead passes a null frameIndex.
                        render.Dispose = unmanaged || render.FrameIndex >= frameIndex[0];
                        // The latest render's frame index is written back so AddImageObject can
                        // return it.
                        if (frameIndex != null) {
                            frameIndex[0] = render.FrameIndex;
                        }
                        return;
                    }
                    // For AddImageObject only: a page is added for a frame at or beyond the
                    // recorded index, and only while the Doc's value under a fixed tag is at most
                    // 8.0.
                    if (!unmanaged2 && swfEvent.Event is SwfPageEvent page &&
                             op2.Doc.GetDouble(0, am.bkj(1512962567)) <= 8.0 &&
                             page.FrameIndex >= frameIndex[0]) {
                        page.Add = true;
                    }
                }
            }
            swfOp.ProcessingObject += OnSwfObject;
            swfOp.ProcessedObject += OnSwfObject;
            toOwn = true;
            return swfOp;
        }

        XpsImportOperation GetXpsOperation(int page, out bool own)
        {
            // A caller's XpsImportOperation is reused and reported as not owned; any other type
            // throws.
            if (mOperation != null) {
                var op = mOperation as XpsImportOperation;
                if (op == null) {
                    throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512994922));
                }
                own = false;
                return op;
            }
            var xpsOp = new XpsImportOperation() {
                    };
            // Denies leading fixed pages. With page 3, pages one and two are denied and page three
            // is kept; page then reaches 0, so every later page is kept too. A page of 0 or below
            // denies none.
            xpsOp.ProcessingObject += (sender, e) => {
                        	var eventArgs = e as XpsPartEventArgs;
                        	if (eventArgs != null && e.Type == XpsOpEventType.Fixedpage) {
                                eventArgs.Deny = page > 0 && --page > 0;
                            }
                    };
            xpsOp.ProcessedObject += (sender, e) => {
                        var op = (XpsImportOperation)sender;
                        	var eventArgs = e as XpsOperationEventArgs;
                        	if (eventArgs != null) {
                        		var renderEvent = eventArgs.Event as XpsRenderEvent;
                        		if (renderEvent != null) {
                                    // The Doc's page number follows the rendered page when the
                                    // first node of a page is rendered.
                                    if (renderEvent.PageNodeIndex == 0) {
                        			    op.Doc.PageNumber = renderEvent.PageNumber;
                        			}
                        		    // Only the first non-null render log is kept on the operation.
                        		    if (renderEvent.Log != null && op.Log == null) {
                                        op.Log = renderEvent.Log;
                                    }
                        		}
                        	}
                    };
            own = true;
            return xpsOp;
        }

        void ReadXps(Doc doc, string path, bool clear)
        {
            // -1 imports every page and leaves the Doc on page 1 afterwards.
            ReadXps(doc, path, clear, -1);
        }

        void ReadXps(Doc doc, string path, bool clear, int page)
        {
            if (path == null) {
                throw new ArgumentNullException(am.bkj(1512670599), am.bkj(1512995452));
            }
            bool toOwn;
            // The operation is fetched before the try, so a wrong Operation type throws before doc
            // is cleared.
            XpsImportOperation xpsOp = GetXpsOperation(page, out toOwn);
            try {
                if (clear) {
                    doc.Clear();
                }
                xpsOp.Import(doc, path);
            }
            finally {
                if (toOwn) {
                    xpsOp.Dispose();
                }
            }
            // A full import returns to page 1; a page-limited import keeps the page number set by
            // the render handler.
            if (page < 1) {
                doc.PageNumber = 1;
            }
            SetRectToMediaBox(doc);
        }

        void ReadXpsAny(Doc doc, string path, bool clear)
        {
            ReadXpsAny(doc, path, clear, -1);
        }

        void ReadXpsAny(Doc doc, string path, bool clear, int page)
        {
            if (path == null) {
                throw new ArgumentNullException(am.bkj(1512670610), am.bkj(1512995452));
            }
            bool to_own;
            XpsImportOperation xpsOp = GetXpsOperation(page, out to_own);
            // The operation's password is saved and restored in the finally block, so a caller's
            // Operation keeps its own password. mPassword fills in only when it has none.
            string password = xpsOp.Password;
            try {
                if (clear) {
                    doc.Clear();
                }
               	if (String.IsNullOrEmpty(xpsOp.Password)) {
        			xpsOp.Password = mPassword;
        		}
        		// Unlike ReadXps, this path passes mTimeout to ImportAny.
        		xpsOp.ImportAny(doc, path, mTimeout);
            }
            finally {
                xpsOp.Password = password;
                if (to_own) {
                    xpsOp.Dispose();
                }
            }
            if (page < 1) {
                doc.PageNumber = 1;
            }
            SetRectToMediaBox(doc);
        }

        void ReadOpenOffice(Doc doc, string path)
        {
            if (path == null) {
                throw new ArgumentNullException(am.bkj(1512670569), am.bkj(1512995452));
            }
            // The OpenOffice read gets the whole options object, including OpenOfficeParameters
            // and Timeout.
            doc.ReadOfficeDoc(path, false, this);
        }

        void ReadMSOffice(Doc doc, string path)
        {
            // The Office importer works through interfaces, so the Doc and these options are
            // wrapped in adapters that forward to them.
            var wrappedDoc = new DocWrapper(doc);
    		WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.Importer.Import(wrappedDoc, path, new OptionsWrapper(this));
        }

        private void ReadWordGlue(Doc doc, string path)
        {
            if (path == null) {
                throw new ArgumentNullException(am.bkj(1512670564), am.bkj(1512995452));
            }
            doc.Clear();
            // Reincarnate binds the wrapper to doc's native document, and it is disposed in
            // finally however WordGlueUtils.Read ends.
            var reincarnated = new ReincarnatedDoc();
            try {
                reincarnated.Reincarnate(doc.mDoc, null);
                WordGlueUtils.Read(reincarnated, path);
            }
            finally {
                reincarnated.Dispose();
            }
        }

		private void ReadSvg(Doc doc, string path)
		{
			if (path == null) {
                throw new ArgumentNullException(am.bkj(1512670579), am.bkj(1512995452));
            }
            // The default rect and font are applied only here, for SVG sources that set no size or
            // font themselves.
            doc.ReadSVGDoc(path, false, mDefaultRect, mDefaultFont);
		}

        bool ReadBasicImage(Doc doc, string path, byte[] data, Stream stream, ref ImageHolder holder)
        {
            // An image already decoded during detection is reused; otherwise the source is decoded
            // from the first of path, data or stream that is non-null.
            if (holder.Image() == null) {
                bool success = false;
                // Stays -1 unless a seekable stream is given, so only a seekable stream is rewound
                // after a failed probe.
                long pos = -1;
                try {
                    holder.Image(new XImage());
                    if (path != null) {
                        holder.Image().SetFile(path);
                    }
                    else if (data != null) {
                        holder.Image().SetData(data);
                    }
                    else if (stream != null) {
                        if (stream.CanSeek) {
                            pos = stream.Position;
                        }
                        holder.Image().SetStream(stream, null, true);
                    }
                    // A decode that yields no frames counts as failure, just like an exception.
                    if (holder.Image().FrameCount > 0) {
                        success = true;
                    }
                }
                catch {
                    // With a null doc the method is only probing for detection, so decode errors
                    // are swallowed and reported as false. When a real Doc is being filled they
                    // propagate.
                    if (doc != null) {
                        throw;
                    }
                }
                finally {
                    // A failed image is disposed and cleared from holder so detection and the
                    // caller see no image.
                    if (!success && holder.Image() != null) {
                        holder.Image().Dispose();
                        holder.Image(null);
                    }
                }
                // seek back to the original position as we may need to check for other formats
                if (!success && doc == null && pos >= 0) {
                    stream.Position = pos;
                }
            }
            // Page size is pixels times 72 over the normalized resolution. If
            // NormalizeReadResolution returned 300 for a 1200-pixel-wide image, the page would be
            // 1200 × 72 / 300 = 288 points wide.
            if (doc != null && holder.Image() != null) {
                doc.Clear();
                DirectRect rect = doc.MediaBox.DirectRect;
                rect.Width =  holder.Image().Width * 72 / ImageUtils.NormalizeReadResolution(holder.Image().HRes);
                rect.Height = holder.Image().Height * 72 / ImageUtils.NormalizeReadResolution(holder.Image().VRes);
                doc.Rect.String = doc.MediaBox.String;
                // Frames are one-based; each frame gets its own page, and the first page is
                // current again at the end.
                for (int ii = 1, ff = holder.Image().FrameCount; ii <= ff; ii++) {
                    holder.Image().Frame = ii;
                    doc.Page = doc.AddPage();
                    doc.AddImageObject(holder.Image(), mPreserveTransparency);                  
                }
                doc.PageNumber = 1;
            }
            // Callers use the result to learn whether a decodable image exists, whether or not a
            // Doc was filled.
            return holder.Image() != null;
        }

        ReadModuleType DetectReadModule(string path, byte[] data, Stream stream, bool agnosticImg, bool agnosticPdf, ref ImageHolder holder)
        {
            // Signature checks on the leading bytes come first and win over any extension; four
            // bytes or fewer skip them.
            if (data != null && data.Length > 4) {
                if (XUtils.StartsWithPdf(data)) {
                    return ReadModuleType.Pdf;
                }
                if (XUtils.StartsWithEps(data)) {
                    return ReadModuleType.Eps;
                }
            }
            // The extension comes from the path, or else from mFileExtension with one leading dot
            // removed, in lower case. ".DOCX" becomes "docx"; a null or empty mFileExtension stays
            // as it is, and the extension block below is skipped.
            string ext = (path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : String.IsNullOrEmpty(mFileExtension) ? mFileExtension : (mFileExtension[0] == '.' ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant());
            MSOfficeAppType appType = MSOfficeAppType.None;
            bool officeInstalled = false;
            bool openOfficeExt = false;
            bool wordGlueExt = false;
            if (!String.IsNullOrEmpty(ext)) {
                // Fixed extension lists map straight to the PDF, SVG, XPS, SWF and EPS modules
                // before any Office check.
                if (ext == am.bkj(1512984147) || ext == am.bkj(1512995176) || ext == am.bkj(1512995169)) {
                    return ReadModuleType.Pdf;
                }
                if (ext == am.bkj(1512972496) || ext == am.bkj(1512995199)) {
                    return ReadModuleType.Svg;
                }
                if (ext == am.bkj(1512995146)) {
                    return ReadModuleType.Xps;
                }
                if (ext == am.bkj(1512968003)) {
                    return ReadModuleType.SwfVector;
                }
                if (ext == am.bkj(1512995167) || ext == am.bkj(1512995157) || ext == am.bkj(1512968025)) {
                    return ReadModuleType.Eps;
                }
                // An Office extension goes to MSOffice only when the matching application is
                // installed and has the fixed-format add-in.
                appType = MSOfficeUtils.ExtensionToApp(ext);
                if (appType != MSOfficeAppType.None) {
                    officeInstalled = MSOfficeUtils.MSOfficeInstalled(appType);
                    if (officeInstalled && MSOfficeUtils.HasFixedFormatAddIn(appType)) {
                        return ReadModuleType.MSOffice;
                    }
                }
                // The flags below record that an extension belonged to a converter even when that
                // converter is missing; they choose the error message later.
                if (OpenOfficeUtils.IsOpenOfficeExtension(ext)) {
                    openOfficeExt = true;
                    if (OpenOfficeUtils.OpenOfficeInstalled) {
                        return ReadModuleType.OpenOffice;
                    }
                }
                if (WordGlueUtils.IsWordGlueExtension(ext)) {
                    wordGlueExt = true;
                    if (WordGlueUtils.WordGlueInstalled) {
                        return ReadModuleType.WordGlue;
                    }
                }
                // An installed Office application without the add-in falls back to XpsAny
                // conversion.
                if (appType != MSOfficeAppType.None && officeInstalled) {
                    return ReadModuleType.XpsAny;
                }
            }
            // Probes the source as a bitmap, with the agnostic flags choosing which input is used.
            // Every DoRead caller reaches the probe: the path form uses the path, the bytes form
            // uses the array, and the stream form uses the stream.
            if (!agnosticImg || !agnosticPdf || stream != null) {
                if (ReadBasicImage(null, agnosticImg ? null : path, agnosticPdf ? null : data, stream, ref holder)) {
                    return ReadModuleType.BasicImage;
                }
            }
            // Error messages are ranked: a combined message when all three converter families
            // claimed the extension, then Office, OpenOffice and WordGlue on their own.
            if (appType != MSOfficeAppType.None && openOfficeExt && wordGlueExt) {
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512995097));
            }
            if (appType != MSOfficeAppType.None) {
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996567));
            }
            if (openOfficeExt) {
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996492));
            }
            if (wordGlueExt) {
                throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996455));
            }
            // Reads up to 100000 bytes so PDF or EPS markers can be found anywhere in that range.
            // The bytes overload skips the extra reading, since its array is already complete.
            if (agnosticPdf) {
                if (data == null || data.Length < 100000) {
                    try {
                        if (path != null) {
                            data = FileUtils.ReadPartialDataFromFile(path, 100000);
                        }
                        else if (stream != null && stream.CanSeek) {
                            // Continuing the example: with 16 bytes already held and 50000 left,
                            // newLen is 50000, the stream skips 16, the old bytes are copied and
                            // 49984 more are read. The position is then restored.
                            long pos = stream.Position;
                            long len = stream.Length - pos;
                            int newLen = len >= 100000 ? 100000 : len <= 0 ? 0 : (int)len;
                            int start = data == null ? 0 : data.Length;
                            if (start < newLen) {
                                byte[] newData;
                                try {
                                    if (start > 0) {
                                        stream.Seek(start, SeekOrigin.Current);
                                    }
                                    newData = new byte[newLen];
                                    if (start > 0) {
                                        Array.Copy(data, 0, newData, 0, start);
                                    }
                                    stream.Read(newData, start, newLen - start);
                                }
                                finally {
                                    stream.Position = pos;
                                }
                                data = newData;
                            }
                        }
                    }
                    catch {
                    }
                }
            }
            // A marker found anywhere in the scanned data selects PDF before EPS.
            if (data != null && data.Length > 4) {
                if (XUtils.ContainsPdf(data)) {
                    return ReadModuleType.Pdf;
                }
                if (XUtils.ContainsEps(data)) {
                    return ReadModuleType.Eps;
                }
            }
            // Reached when no signature, extension, converter or bitmap decode matched.
            throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996420));
        }

        #region IEquatable<XReadOptions> Members

        /// <summary>Test whether the two XReadOptions are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two XReadOptions are the same.")]
        public bool Equals(XReadOptions other)
        {
            // Every setting takes part in the comparison, including mLog, the two dictionaries and
            // mOperation, each compared with its own Equals.
            if(ReferenceEquals(this, other)) {
                return true;
            }
            return other != null &&
                mAddForms == other.mAddForms &&
                mBookmarks == other.mBookmarks &&
                mContentItem == other.mContentItem &&
                mDefaultFont == other.mDefaultFont &&
                Equals(mDefaultRect, other.mDefaultRect) &&
                mFrame == other.mFrame &&
                mEnableMSOfficeMacros == other.mEnableMSOfficeMacros &&
                Equals(mParameters, other.mParameters) &&
                mErrorHandling == other.mErrorHandling &&
                mExtraChecks == other.mExtraChecks &&
                mFileExtension == other.mFileExtension &&
                mLog == other.mLog &&
                mMakeFieldNamesUnique == other.MakeFieldNamesUnique &&
                Equals(mOpenOfficeParameters, other.mOpenOfficeParameters) &&
                Equals(mOperation, other.mOperation) &&
                mPassword == other.mPassword &&
                mPreserveTransparency == other.mPreserveTransparency &&
                mReadModule == other.mReadModule &&
                mSkipRevisions == other.mSkipRevisions &&
                mTimeout == other.mTimeout;
        }

        #endregion

        #region Object Overrides

        /// <summary>Test whether the two read options are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two read options are the same.")]
        public override bool Equals(object obj)
        {
            // A non-XReadOptions argument becomes null through the as cast and compares unequal.
            return Equals(obj as XReadOptions);
        }

        /// <summary>A hash code for the XReadOption.</summary>
        [Category("Settings")]
        [Description("A hash code for the XReadOption.")]
        public override int GetHashCode()
        {
            // Hashes exactly the fields Equals compares, with 0 for null references, so two
            // instances that compare equal give the same hash.
            int hash = 17;
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mAddForms.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mBookmarks.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mContentItem.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mDefaultFont == null ? 0 : mDefaultFont.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mDefaultRect == null ? 0 : mDefaultRect.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mFrame.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mEnableMSOfficeMacros.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mParameters == null ? 0 : mParameters.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mErrorHandling.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mExtraChecks.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mFileExtension == null ? 0 : mFileExtension.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mLog == null ? 0 : mLog.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mMakeFieldNamesUnique.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mOpenOfficeParameters == null ? 0 : mOpenOfficeParameters.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mOperation == null ? 0 : mOperation.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mPassword == null ? 0 : mPassword.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mPreserveTransparency.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mReadModule.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mSkipRevisions.GetHashCode());
            WebAlvetor.ABCpdf14.Internal.Utilities.CombineHash(ref hash, mTimeout.GetHashCode());
            return hash;
        }

        #endregion

        /// <summary>Creates a deep copy of the current XReadOptions.</summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone()
		{
			// The new instance starts from constructor defaults, which every copied field below
			// then overwrites.
			XReadOptions readOptions = new XReadOptions();

			readOptions.mAddForms = mAddForms;
			readOptions.mBookmarks = mBookmarks;
			readOptions.mContentItem = mContentItem;
			readOptions.mDefaultFont = mDefaultFont;
			// The rect is cloned so changes to the copy do not reach the original.
			readOptions.mDefaultRect = mDefaultRect == null ? null : mDefaultRect.Clone();
			readOptions.mFrame = mFrame;
			readOptions.mEnableMSOfficeMacros = mEnableMSOfficeMacros;
			// Both dictionaries get new containers with the same keys and values, so adding or
			// removing entries in the copy leaves the original unchanged.
			readOptions.mParameters = null;
			if (mParameters != null) {
					readOptions.mParameters = new ListDictionary();
					foreach (DictionaryEntry list in mParameters) {
						readOptions.mParameters.Add(list.Key, list.Value);
					}
			}
			readOptions.mErrorHandling = mErrorHandling;
			readOptions.mExtraChecks = mExtraChecks;
			readOptions.mFileExtension = mFileExtension;
			readOptions.mLog = mLog;
			readOptions.mMakeFieldNamesUnique = mMakeFieldNamesUnique;
			readOptions.mOpenOfficeParameters = null;
			if (mOpenOfficeParameters != null) {
					readOptions.mOpenOfficeParameters = new ListDictionary();
					foreach (DictionaryEntry item in mOpenOfficeParameters) {
						readOptions.mOpenOfficeParameters.Add(item.Key, item.Value);
					}
			}
			readOptions.mPassword = mPassword;
			readOptions.mPreserveTransparency = mPreserveTransparency;
			readOptions.mReadModule = mReadModule;
			readOptions.mSkipRevisions = mSkipRevisions;
			readOptions.mTimeout = mTimeout;
			// mOperation is not copied, so the clone starts with no Operation and disposing it
			// cannot dispose the original's Operation.
			return readOptions;
		}
        		
		[StructLayout(LayoutKind.Auto)]
		partial struct ImageHolder : IDisposable
		{
			/// <summary>
			/// The image decoded during detection, kept so ReadBasicImage can use it without
			/// decoding again.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private XImage mImage;
			
			/// <summary>
			/// Clears the field after disposing, so a second Dispose does nothing. Callers pass the
			/// holder by ref, so they see the cleared state.
			/// </summary>
			public void Dispose()
			{
				if (Image() != null) {
                    Image().Dispose();
                    Image(null);
                }
			}
		}

		private sealed partial class XpsImageState
		{
			/// <summary>
			/// Created before the XPS import starts; it receives the image that ReadXpsImage
			/// returns.
			/// </summary>
			public XImage Image;
		}

		#region MSOffice Helper Classes

        /// <summary>
        /// Adapts Doc to the interface the Office importer expects; every member forwards to the
        /// wrapped Doc.
        /// </summary>
        private sealed class DocWrapper : WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IDoc
        {
            private Doc mDoc;
            
            public DocWrapper(Doc doc)
            {
                mDoc = doc;
            }

            public int Page {
                get { return mDoc.Page; }
                set { mDoc.Page = value; }
            }

            public int Root {
                get { return mDoc.Root; }
            }

            public int PageNumber {
                get { return mDoc.PageNumber; }
                set { mDoc.PageNumber = value; }
            }

            public int PageCount {
                get { return mDoc.PageCount; }
            }

            public WebAlvetor.ABCpdf14.Internal.NRect.D MediaBox {
                // Returns a new rectangle built from the media box's internal rect each time it is
                // read.
                get { return new WebAlvetor.ABCpdf14.Internal.NRect.D(mDoc.MediaBox.mRect); }
            }

            public void Delete(int v)
            {
                mDoc.Delete(v);
            }

            public string ReadPDFDoc(string path, string password, bool keepAnnots, WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions imgOptions)
            {
                // Works only when the options object came from OptionsWrapper, whose BaseOptions
                // is an XReadOptions.
                return mDoc.ReadPDFDoc(path, password, keepAnnots, (XReadOptions)imgOptions.BaseOptions);
            }

            public void ReadXPSDoc(string path, WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions options)
            {
                // The options argument is ignored; the XPS read always gets false as its second
                // argument.
                mDoc.ReadXPSDoc(path, false);
            }

            public string GetInfo(int id, string tag)
            {
                return mDoc.GetInfo(id, tag);
            }

            public int GetInfoInt(int id, string tag)
            {
                return mDoc.GetInfoInt(id, tag);
            }

            public double GetInfoDouble(int id, string tag)
            {
                return mDoc.GetInfoDouble(id, tag);
            }

            public void SetInfo(int id, string tag, string val)
            {
                mDoc.SetInfo(id, tag, val);
            }

            public void SetInfo(int id, string tag, int val)
            {
                mDoc.SetInfo(id, tag, val);
            }

            public void SetInfo(int id, string tag, double val)
            {
                mDoc.SetInfo(id, tag, val);
            }

            public void SetInfo(int id, string tag, System.DateTime val)
            {
                mDoc.SetInfo(id, tag, val);
            }

            public int AddFont(string name)
            {
                return mDoc.AddFont(name);
            }

            public int EmbedFont(string name, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool forceCIDWidths)
            {
                // The language value is cast between the two same-named enum types by number.
                return mDoc.EmbedFont(name, (LanguageType)language, vertical, forceCIDWidths);
            }

            public int AddObject(string data)
            {
                return mDoc.AddObject(data);
            }

            public int AddNewBookmark()
            {
                // A new bookmark is added to the document and its object ID is returned to the
                // importer.
                Bookmark b = Bookmark.Create();
                mDoc.Bookmark.Add(b);
                return b.ID;
            }
        }

        #endregion

        /// <summary>
        /// Gives the Office importer a read-only view of these options; values are read live, so
        /// later changes to the options show through.
        /// </summary>
        sealed class OptionsWrapper : WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions
        {
            private XReadOptions mOptions;
            public OptionsWrapper(XReadOptions options)
            {
                mOptions = options;
            }

            public IDisposable BaseOptions {
                get { return mOptions; }
            }

            public WebAlvetor.ABCpdf14.BookmarkType Bookmarks {
                // Bookmark and content-item values are cast by number into the other namespace's
                // enum types.
                get { return (WebAlvetor.ABCpdf14.BookmarkType)mOptions.Bookmarks; }
            }

            public WebAlvetor.ABCpdf14.ContentItemType ContentItem {
                get { return (WebAlvetor.ABCpdf14.ContentItemType)mOptions.ContentItem; }
            }

            public string Password {
                get { return mOptions.Password; }
            }

            public int Timeout {
                get { return mOptions.Timeout; }
            }

            public bool EnableMSOfficeMacros {
                get { return mOptions.EnableMSOfficeMacros; }
            }
            
            public bool MakeFieldNamesUnique {
                get { return mOptions.MakeFieldNamesUnique; }
            }

            public long Frame {
                get { return mOptions.Frame; }
            }

            public bool AddForms {
                get { return mOptions.AddForms; }
            }

            public Dictionary<string, string> Parameters {
                // Always null, whatever mParameters holds.
                get { return null; }
            }

            public bool UseCommandUris {
                // Always true; no setting controls it.
                get { return true; }
            }
        }
     }
}
