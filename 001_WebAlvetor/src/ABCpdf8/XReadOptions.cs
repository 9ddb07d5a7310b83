/*
 * Reads a file, byte array or stream into a Doc, or wraps it as an XImage for later placement,
 * using the reader named by ReadModule or, when that is Default, one picked from signature bytes,
 * the file extension and an image probe. The three Read overloads clear the target Doc, run the
 * matching DoRead switch, and turn any non-PDFException error into a PDFException. The
 * NewImageFrom* methods return an XImage that points back to these options and keeps a path,
 * stream or intermediate Doc; AddImageObject uses those saved fields to place the image into a
 * target Doc and stores that object's log in Log. A user-set Operation is reused across calls and
 * released by Dispose, while SWF and XPS reads otherwise create and dispose their own operation
 * per call. Log is reset at the start of each DoRead.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Settings for read operations.
	/// </summary>
	/// <remarks>
	/// <para>
	/// XReadOptions determines how an Doc.Read operations should behave. An instance of XReadOptions can be passed to each call of Doc.Read, or an instance can be saved and re-used for multiple operations.</para>
	/// <para>To use XReadOptions, create an instance of the <b>XReadOptions</b> class, set the <b>ReadModule</b> and any other optional properties, then pass the instance to Doc.Read. </para>
	/// <para>When you are finished, dispose of the instance by calling Dispose.</para>
	/// </remarks>
	[Category("Settings")]
	[Description("Settings for read operations.")]
	public sealed partial class XReadOptions : IDisposable
	{
		/// <summary>
		/// XReadOptions constructor.
		/// </summary>
		/// <remarks>
		/// Create a new instance of XReadOptions. Dispose of the instance with the Dispose method.
		/// </remarks>
		[Category("Settings")]
		[Description("XReadOptions constructor.")]
		public XReadOptions()
		{
			// Default makes each DoRead run DetectModule. The timeout is in milliseconds, so 60000
			// is 60 seconds; the Office-based image paths refuse to run when it is zero or
			// negative.
			this.mReadModule = ReadModuleType.Default;
			this.mTimeout = 60000;
			this.mMakeFieldNamesUnique = true;
			this.mOpenOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
			this.mDefaultRect = new XRect(SystemInfo.DefaultRect);
			this.mDefaultFont = SystemInfo.DefaultFont;
			this.mErrorHandling = ErrorHandlingType.OutputUntilError;
		}

		/// <summary>
		/// Dispose of the XReadOptions.
		/// </summary>
		/// <remarks>
		/// Call Dispose when you are finished using the XReadOptions. The Dispose method must be called to ensure that resources such as the specified Operation, if any, are released.
		/// </remarks>
		[Category("Settings")]
		[Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// Only the Operation is released here. Setting it to null makes a second Dispose call
			// do nothing.
			if (this.mOperation != null)
			{
				this.mOperation.Dispose();
				this.mOperation = null;
			}
		}

		/// <summary>
		/// The module to use.
		/// </summary>
		/// <value>
		/// A ReadModuleType, indicating which module to use. If not specified, Default is used.
		/// </value>
		/// <remarks>
		/// If Default is specified, an appropriate module is chosen based on the other parameters.
		/// </remarks>
		[Category("Settings")]
		[Description("The module to use.")]
		public ReadModuleType ReadModule { get { return this.mReadModule; } set { this.mReadModule = value; } }

		/// <summary>
		/// Bookmark creation strategy.
		/// </summary>
		[Category("Settings")]
		[Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks { get { return this.mBookmarks; } set { this.mBookmarks = value; } }

		/// <summary>
		/// Content items to process.
		/// </summary>
		[Category("Settings")]
		[Description("Content items to process.")]
		public ContentItemType ContentItem { get { return this.mContentItem; } set { this.mContentItem = value; } }

		/// <summary>
		/// The error-handling option.
		/// </summary>
		/// <remarks>
		/// The default is OutputUntilError.
		/// </remarks>
		[Category("Settings")]
		[Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling { get { return this.mErrorHandling; } set { this.mErrorHandling = value; } }

		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		/// <value>
		/// A string containing the password.
		/// </value>
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password { get { return this.mPassword; } set { this.mPassword = value; } }

		/// <summary>
		/// The file extension when the source is specified not with a path or a file name.
		/// </summary>
		/// <value>
		/// A string containing the extension, with or without a leading '.'.
		/// </value>
		[Category("Settings")]
		[Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension { get { return this.mFileExtension; } set { this.mFileExtension = value; } }

		/// <summary>
		/// The import warning and information log.
		/// </summary>
		/// <remarks>
		/// If there were no warnings or messages, Log returns null.
		/// </remarks>
		[Category("Settings")]
		[Description("The import warning and information log.")]
		public string Log { get { return this.mLog; } internal set { this.mLog = value; } }

		/// <summary>
		/// Indicates whether the transparency of raster images should be preserved.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency { get { return this.mPreserveTransparency; } set { this.mPreserveTransparency = value; } }

		/// <summary>
		/// The timeout for external components.
		/// </summary>
		/// <remarks>
		/// <para>The Timeout parameter is in milliseconds.</para>
		/// </remarks>
		[Category("Settings")]
		[Description("The timeout for external components.")]
		public int Timeout { get { return this.mTimeout; } set { this.mTimeout = value; } }

		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros { get { return this.mEnableMSOfficeMacros; } set { this.mEnableMSOfficeMacros = value; } }

		/// <summary>
		/// Whether the values of form elements with the same name are distinct.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique { get { return this.mMakeFieldNamesUnique; } set { this.mMakeFieldNamesUnique = value; } }

		/// <summary>
		/// The Operation to use.
		/// </summary>
		/// <value>
		/// Operation of the same type as ReadModule, specifying that operation to use to import the file.
		/// </value>
		[Category("Settings")]
		[Description("The Operation to use.")]
		public Operation Operation { get { return this.mOperation; } set { this.mOperation = value; } }

		/// <summary>
		/// The frame to be read from a multiple frame image such as a movie.
		/// </summary>
		[Category("Settings")]
		[Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame { get { return this.mFrame; } set { this.mFrame = value; } }

		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		public bool AddForms { get { return this.mAddForms; } set { this.mAddForms = value; } }

		/// <summary>
		/// OpenOffice.org PDF conversion control parameters.
		/// </summary>
		[Category("Settings")]
		[Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters { get { return this.mOpenOfficeParameters; } set { this.mOpenOfficeParameters = value; } }

		/// <summary>
		/// The default document size for documents that do not specify a size.
		/// </summary>
		/// <value>
		/// XRect, the default size.
		/// </value>
		[Category("Settings")]
		[Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect { get { return this.mDefaultRect; } set { this.mDefaultRect = value; } }

		/// <summary>
		/// The font to use for text that does not specify a font.
		/// </summary>
		/// <value>
		/// The font to use for text that does not specify a font.
		/// </value>
		[Category("Settings")]
		[Description("The font to use for text that does not specify a font.")]
		public string DefaultFont { get { return this.mDefaultFont; } set { this.mDefaultFont = value; } }

		/// <summary>
		/// Perform extra checks when reading, for importing non-compliant PDF documents.
		/// </summary>
		/// <value>
		/// Boolean, true if extra checks are to be performed.
		/// </value>
		/// <remarks>
		/// <para>The default value is false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks { get { return this.mExtraChecks; } set { this.mExtraChecks = value; } }

		/// <summary>
		/// The Doc is cleared before reading, so its old content is gone even if the read then
		/// fails. PDFException is caught first and rethrown as is, so only other exception types
		/// reach Transcode.
		/// </summary>
		internal void Read(Doc doc, string path)
		{
			try
			{
				doc.Clear();
				this.DoRead(doc, path, this.mReadModule);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Same wrapping as the path overload, for an in-memory source.
		/// </summary>
		internal void Read(Doc doc, byte[] data)
		{
			try
			{
				doc.Clear();
				this.DoRead(doc, data, this.mReadModule);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Same wrapping as the path overload, for a stream source.
		/// </summary>
		internal void Read(Doc doc, Stream stream)
		{
			try
			{
				doc.Clear();
				this.DoRead(doc, stream, this.mReadModule);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		private void DoRead(Doc doc, string path, ReadModuleType ri)
		{
			this.mLog = null;
			if (path == null) throw new ArgumentNullException("path");

			// Sixteen bytes are enough for the PDF and EPS signature checks in DetectModule; only
			// one byte is requested when the module is already chosen.
			var header = FileUtils.ReadPartialDataFromFile(path, ri == ReadModuleType.Default ? 16 : 1);
			// DetectModule may leave an opened XImage in probe when it recognises a raster image,
			// so the BasicImage case reuses it instead of opening the file again; the finally
			// block disposes it on every path.
			var probe = default(ImageProbe);
			try
			{
				// ignorePath is false and ignoreData is true, so the image probe opens the file by
				// path and the 16-byte header is used only for signature checks.
				if (ri == ReadModuleType.Default) ri = DetectModule(path, header, null, false, true, ref probe);

				switch (ri)
				{
					case ReadModuleType.SwfVector:
						// GetSwfImport returns either the caller's Operation (needsTempDoc false)
						// or a new one (true). The operation's Doc is saved and put back in
						// finally so a caller-owned Operation keeps its own Doc, and only an
						// operation made here is disposed.
						var imp = this.GetSwfImport(null, true, out var needsTempDoc);
						var origDoc = imp.Doc;
						try
						{
							doc.Clear();
							imp.Doc = doc;
							imp.Import(path);
						}
						finally
						{
							imp.Doc = origDoc;
							if (needsTempDoc) imp.Dispose();
						}
						// Points the current Rect at the MediaBox if the import left a page
						// selected.
						ResetRect(doc);
						break;
					case ReadModuleType.MSOffice:
						this.ReadMSOffice(doc, path);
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
					case ReadModuleType.Pdf:
						// ReadPDFDoc reports failure as a returned message, not an exception; any
						// non-null message becomes a PDFException.
						var err = doc.ReadPDFDoc(path, this.mPassword, false, this);
						if (err != null) throw PDFException.Create(err);
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(path, null, null, this);
						break;
					case ReadModuleType.BasicImage:
						// With a non-null doc this reuses the probed image if there is one,
						// otherwise opens the file and lets load errors propagate.
						this.TryReadBasicImage(doc, path, (byte[])null, (Stream)null, ref probe);
						break;
					default:
						throw PDFException.Create(SR.MediaType_NotSupported);
				}
			}
			finally
			{
				probe.Dispose();
			}
		}

		private void DoRead(Doc doc, byte[] data, ReadModuleType ri)
		{
			this.mLog = null;
			if (data == null) throw new ArgumentNullException("data");

			var probe = default(ImageProbe);
			try
			{
				// ignorePath is true and ignoreData is false here, so the whole byte array can be
				// probed as an image.
				if (ri == ReadModuleType.Default) ri = DetectModule(null, data, null, true, false, ref probe);

				switch (ri)
				{
					case ReadModuleType.SwfVector:
						// Goes through the public stream reader, which clears the Doc again and,
						// when ReadModule is Default, repeats detection on the stream; with the
						// same FileExtension it arrives at SwfVector again.
						using (var ms = new MemoryStream(data, false)) this.Read(doc, ms);
						break;
					case ReadModuleType.MSOffice:
						// Office readers take a path, so the bytes are written to a temporary file
						// named after FileExtension and the TempFile is disposed once the read
						// returns.
						FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
						using (var tf = TempFile.FromData(this.mFileExtension, data)) this.ReadMSOffice(doc, tf.Path);
						break;
					case ReadModuleType.Xps:
						using (var tf = TempFile.FromData("temp.xps", data)) this.ReadXps(doc, tf.Path, true);
						break;
					case ReadModuleType.XpsAny:
						// XpsAny has no fallback name for its temporary file, so a missing
						// FileExtension fails before anything is written.
						if (this.mFileExtension == null) throw PDFException.Create(SR.XReadOptions_XpsExtensionNeeded);
						using (var tf = TempFile.FromData(this.mFileExtension, data)) this.ReadXpsAny(doc, tf.Path, true);
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
						using (var tf = TempFile.FromData(this.mFileExtension, data)) this.ReadOpenOffice(doc, tf.Path);
						break;
					case ReadModuleType.Svg:
						// Without a FileExtension the temporary file is named temp.svg.
						using (var tf = TempFile.FromData(this.mFileExtension ?? "temp.svg", data)) this.ReadSvg(doc, tf.Path);
						break;
					case ReadModuleType.Pdf:
						var err = doc.ReadPDFDoc(data, this.mPassword, this);
						if (err != null) throw PDFException.Create(err);
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, data, null, this);
						break;
					case ReadModuleType.BasicImage:
						this.TryReadBasicImage(doc, null, data, (Stream)null, ref probe);
						break;
					default:
						throw PDFException.Create(SR.MediaType_NotSupported);
				}
			}
			finally
			{
				probe.Dispose();
			}
		}

		private void DoRead(Doc doc, Stream stream, ReadModuleType ri)
		{
			this.mLog = null;
			if (stream == null) throw new ArgumentNullException("stream");

			MemStream dstream = null;
			var probe = default(ImageProbe);
			try
			{
				byte[] header = null;
				if (ri == ReadModuleType.Default)
				{
					// Detection reads a header and then rewinds, so a stream that cannot seek is
					// first copied whole into a MemStream; dstream is disposed in the outer
					// finally.
					if (!stream.CanSeek)
					{
						dstream = new MemStream();
						FileUtils.StreamToStream(stream, dstream);
						dstream.Position = 0;
						stream = dstream;
					}

					// Header length is whatever remains, capped at 16: at Position 10 and Length
					// 20 it is 10 bytes, at Length 100 it is 16, and with nothing left it is 0.
					long offset = stream.Position;
					long avail = stream.Length - offset;
					header = new byte[avail >= 16 ? 16 : avail <= 0 ? 0 : (int)avail];
					stream.Read(header, 0, header.Length);
					// Rewinds to the starting offset so the chosen reader sees the stream from
					// where the caller left it.
					stream.Position = offset;
					// Both ignore flags are true and the stream is passed, so the image probe
					// reads from the stream itself.
					ri = DetectModule(null, header, stream, true, true, ref probe);
				}

				switch (ri)
				{
					case ReadModuleType.SwfVector:
						var imp = this.GetSwfImport(null, true, out var needsTempDoc);
						var origDoc = imp.Doc;
						try
						{
							doc.Clear();
							imp.Doc = doc;
							// With a FileExtension set, the import gets an absolute URI for a name
							// made of "file" and that extension, adding the dot when missing, so
							// "swf" and ".swf" both give file.swf; with none it gets null.
							imp.Import(stream, String.IsNullOrEmpty(this.mFileExtension) ? null : new Uri(XPath.GetFullPath((this.mFileExtension[0] == '.'? "file" : "file.") + this.mFileExtension)).AbsoluteUri);
						}
						finally
						{
							imp.Doc = origDoc;
							if (needsTempDoc) imp.Dispose();
						}
						ResetRect(doc);
						break;
					case ReadModuleType.MSOffice:
						FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
						using (var tf = TempFile.FromStream(this.mFileExtension, stream))
							this.ReadMSOffice(doc, tf.Path);
						break;
					case ReadModuleType.Xps:
						using (var tf = TempFile.FromStream("temp.xps", stream))
							this.ReadXps(doc, tf.Path, true);
						break;
					case ReadModuleType.XpsAny:
						if (this.mFileExtension == null) throw PDFException.Create(SR.XReadOptions_XpsExtensionNeeded);
						using (var tf = TempFile.FromStream(this.mFileExtension, stream))
							this.ReadXpsAny(doc, tf.Path, true);
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
						using (var tf = TempFile.FromStream(this.mFileExtension, stream))
							this.ReadOpenOffice(doc, tf.Path);
						break;
					case ReadModuleType.Svg:
						using (var tf = TempFile.FromStream(this.mFileExtension ?? "temp.svg", stream))
							this.ReadSvg(doc, tf.Path);
						break;
					case ReadModuleType.Pdf:
						// mx stays -1 until the size limit is fetched. For a seekable stream, more
						// remaining bytes than doc.mDoc.PdfMaxLen fails before any copying; the
						// assignment inside the test stores the limit.
						long mx = -1;
						if (stream.CanSeek)
						{
							var left = stream.Length - stream.Position;
							if (left > (mx = doc.mDoc.PdfMaxLen))
								throw PDFException.Create(SR.XReadOptions_StreamTooBig);
						}

						// Keeps doc reachable after doc.mDoc was read, so the Doc cannot be
						// finalised while its inner object is in use.
						GC.KeepAlive(doc);
						// A MemStream, including a detection copy, is handed over directly; any
						// other stream is copied into a new MemStream first.
						MemStream mdstream = stream as MemStream;
						if (mdstream == null)
						{
							if (dstream != null) dstream.Dispose();
							try
							{
								// Remaining length is known only for seekable streams and is -1
								// otherwise; Math.Max stops a negative value from reaching the
								// MemStream constructor.
								var streamLength = stream.CanSeek ? stream.Length - stream.Position : -1L;
								dstream = new MemStream(Math.Max(0, streamLength));
								// Fetches the limit here when the seek check above did not run,
								// then passes it with the length hint to the copy.
								if (mx < 0) mx = doc.mDoc.PdfMaxLen;
								GC.KeepAlive(doc);
								FileUtils.StreamToStream(stream, dstream, streamLength, mx);
								dstream.Position = 0;
							}
							catch (PDFException)
							{
								throw;
							}
							catch (Exception ex)
							{
								throw PDFException.Transcode(ex, false);
							}
							mdstream = dstream;
						}

						// The second argument says whether mdstream is the MemStream this method
						// owns in dstream rather than the caller's stream.
						var err = doc.ReadPDFDoc(mdstream, ReferenceEquals(mdstream, dstream), this.mPassword, this);
						if (err != null) throw PDFException.Create(err);
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, null, stream, this);
						break;
					case ReadModuleType.BasicImage:
						this.TryReadBasicImage(doc, null, null, stream, ref probe);
						break;
					default:
						throw PDFException.Create(SR.MediaType_NotSupported);
				}
			}
			finally
			{
				probe.Dispose();
				if (dstream != null) dstream.Dispose();
			}
		}

		/// <summary>
		/// Passed by ref so an image set inside TryReadBasicImage is seen by the caller; passed by
		/// value the assignment would be lost. Dispose clears Image, so a second call does nothing.
		/// </summary>
		private struct ImageProbe : IDisposable
		{
			public XImage Image { get; set; }
			public void Dispose()
			{
				if (this.Image != null)
				{
					this.Image.Dispose();
					this.Image = null;
				}
			}
		};

		/// <summary>
		/// Works in two modes: with doc null it only probes and reports whether the source opens as
		/// an image with frames; with a doc it also replaces the Doc's content with one page per
		/// frame. Returns whether an image is held afterwards.
		/// </summary>
		private bool TryReadBasicImage(Doc doc, string path, byte[] data, Stream stream, ref ImageProbe rs)
		{
			// Loading is skipped when an earlier probe already holds an opened image.
			if (rs.Image == null)
			{
				var func = false;
				// sp keeps the stream's start position so a failed probe can rewind; -1 means
				// there is nothing to rewind.
				long sp = -1;
				try
				{
					rs.Image = new XImage();
					if (path != null) rs.Image.SetFile(path);
					else if (data != null) rs.Image.SetData(data);
					else if (stream != null)
					{
						if (stream.CanSeek) sp = stream.Position;
						rs.Image.SetStream(stream, null, true);
					}
					// Success means the image opened and has at least one frame.
					if (rs.Image.FrameCount > 0) func = true;
				}
				catch
				{
					// While probing, load errors are swallowed so detection can move on; while
					// reading into a Doc they propagate.
					if (doc != null) throw;
				}
				finally
				{
					// Any image that did not succeed is disposed here, so Image is null after
					// every failure.
					if (!func && rs.Image != null)
					{
						rs.Image.Dispose();
						rs.Image = null;
					}
				}
				// A failed probe puts a seekable stream back where it was, so later checks and
				// readers start at the same place.
				if (!func && doc == null && sp >= 0) stream.Position = sp;
			}

			if (doc != null && rs.Image != null)
			{
				doc.Clear();
				var dr = doc.MediaBox.DirectRect;
				// Page size in points comes from pixels and the normalised resolution; for example
				// 600 pixels at 300 dpi gives 600 * 72 / 300 = 144 points.
				dr.Width = rs.Image.Width * 72 / ImageUtils.NormalizeReadResolution(rs.Image.HRes);
				dr.Height = rs.Image.Height * 72 / ImageUtils.NormalizeReadResolution(rs.Image.VRes);
				doc.Rect.String = doc.MediaBox.String;
				// Frames are numbered from 1, and each becomes the image on its own new page, so a
				// 3-frame image gives pages 1 to 3.
				for (int i = 1, x = rs.Image.FrameCount; i <= x; ++i)
				{
					rs.Image.Frame = i;
					doc.Page = doc.AddPage();
					doc.AddImageObject(rs.Image, this.mPreserveTransparency);
				}
				// Leaves the first page selected once all frames are added.
				doc.PageNumber = 1;
			}
				
			return rs.Image != null;
		}

		/// <summary>
		/// Checks in order: PDF and EPS signatures at the start of more than 4 bytes, then the
		/// extension, then an image probe, then errors for Office extensions with no converter
		/// installed, and finally a scan for PDF or EPS signatures anywhere in the data. If nothing
		/// matches it throws MediaType_NotSupported.
		/// </summary>
		private ReadModuleType DetectModule(string path, byte[] data, Stream stream, bool ignorePath, bool ignoreData, ref ImageProbe rs)
		{
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data)) return ReadModuleType.Pdf;
				if (XUtils.StartsWithEps(data)) return ReadModuleType.Eps;
			}

			MSOfficeAppType msApp = MSOfficeAppType.None;
			bool msInstalled = false;
			bool openOffice = false;
			// The extension comes from the path when there is one, otherwise from FileExtension
			// with a leading dot removed; both are lower-cased, so ".PDF" becomes "pdf". A null or
			// empty FileExtension passes through unchanged and skips the extension checks.
			var ext = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : String.IsNullOrEmpty(this.mFileExtension) ? this.mFileExtension : (this.mFileExtension[0] == '.' ? this.mFileExtension.Substring(1) : this.mFileExtension).ToLowerInvariant();
			if (!String.IsNullOrEmpty(ext))
			{
				if (ext == "pdf" || ext == "ai" || ext == "epdf") return ReadModuleType.Pdf;
				if (ext == "svg" || ext == "svgz") return ReadModuleType.Svg;
				if (ext == "xps") return ReadModuleType.Xps;
				if (ext == "swf") return ReadModuleType.SwfVector;
				if (ext == "eps" || ext == "ps" || ext == "epsf") return ReadModuleType.Eps;
				// An Office extension picks MSOffice only when that Office application is
				// installed and also has the fixed-format add-in.
				msApp = MSOfficeUtils.ExtensionToApp(ext);
				if (msApp != 0)
				{
					msInstalled = MSOfficeUtils.MSOfficeInstalled(msApp);
					if (msInstalled && MSOfficeUtils.HasFixedFormatAddIn(msApp)) return ReadModuleType.MSOffice;
				}
				if (OpenOfficeUtils.IsOpenOfficeExtension(ext))
				{
					openOffice = true;
					// OpenOffice is chosen only when it is installed.
					if (OpenOfficeUtils.OpenOfficeInstalled) return ReadModuleType.OpenOffice;
				}
				// Office installed without the add-in falls back to XpsAny.
				if (msApp != 0 && msInstalled) return ReadModuleType.XpsAny;
			}

			// The probe runs only when it has something to open: a path or data not marked
			// ignored, or a stream.
			if (!ignorePath || !ignoreData || stream != null)
			{
				if (this.TryReadBasicImage(null, ignorePath ? null : path, ignoreData ? null : data, stream, ref rs)) return ReadModuleType.BasicImage;
			}

			// Reaching here with an Office or OpenOffice extension means no converter could be
			// used, so the matching error is raised instead of trying the byte scan.
			if (msApp != 0 && openOffice) throw PDFException.Create(SR.XReadOptions_OpenOfficeOrMSOfficeNotInstalled);
			if (msApp != 0) throw PDFException.Create(SR.XReadOptions_XpsOutputNoReadSupport);
			if (openOffice) throw PDFException.Create(SR.XReadOptions_OpenOfficeNotInstalled);

			// Read a file if needed
			try
			{
				// For a path, up to 100000 bytes of the file are read for the scan below, and read
				// errors are ignored. For byte input data is the whole array; for stream input it
				// is the header of at most 16 bytes.
				if (path != null) data = FileUtils.ReadPartialDataFromFile(path, 100000);
			}
			catch
			{
			}
			if (data != null && data.Length > 4)
			{
				// These checks search anywhere in the bytes, not only at the start.
				if (XUtils.ContainsPdf(data)) return ReadModuleType.Pdf;
				if (XUtils.ContainsEps(data)) return ReadModuleType.Eps;
			}

			throw PDFException.Create(SR.MediaType_NotSupported);
		}

		internal XImage NewImageFromFile(string path)
		{
			// A null path is let through only for Default, where XImage.SetFile deals with it.
			if (this.mReadModule != ReadModuleType.Default && path == null) throw new ArgumentNullException("path");

			switch (this.mReadModule)
			{
				case ReadModuleType.SwfVector:
					// A caller's Operation must be of the kind the module uses, or the call fails
					// before opening anything.
					if (this.mOperation != null && !(this.mOperation is SwfImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded1);

					// Only the SWF header is read now and the file is closed; the image keeps the
					// path so AddImageObject imports it again from there.
					using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
					{
						var dim = NewSwfImage(fs);
						dim.mReadPath = path;
						return dim;
					}
				case ReadModuleType.Xps:
					if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded2);
					return this.NewXpsImage(path);
				case ReadModuleType.XpsAny:
					if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded3);
					return this.NewXpsAnyImage(path);
				case ReadModuleType.MSOffice:
					return this.NewMSOfficeImage(path);
				case ReadModuleType.OpenOffice:
					return this.NewOpenOfficeImage(path);
				case ReadModuleType.Svg:
					return this.NewSvgImage(path);
				case ReadModuleType.Pdf:
					return NewPdfImage(path, false);
				// These modules are loaded by XImage itself and are the cases IsUnmanaged reports;
				// AddImageObject places them with doc.AddImageObj.
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					var img = new XImage();
					img.SetFile(path, this);
					img.mReadOptions = this;
					return img;
				default:
					throw PDFException.Create(SR.MediaType_NotSupported);
			}
		}

		internal XImage NewImageFromData(byte[] data)
		{
			if (this.mReadModule != ReadModuleType.Default && data == null) throw new ArgumentNullException("data");

			switch (this.mReadModule)
			{
				case ReadModuleType.SwfVector:
					if (this.mOperation != null && !(this.mOperation is SwfImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded1);

					// The MemoryStream stays open in mReadStream for the later import and is
					// disposed here only if the header cannot be read.
					var ms = new MemoryStream(data, false);
					XImage dim;
					try
					{
						dim = this.NewSwfImage(ms);
					}
					catch
					{
						ms.Dispose();
						throw;
					}
					dim.mReadStream = ms;
					return dim;
				case ReadModuleType.Xps:
					if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded2);

					using (var tf = TempFile.FromData("temp.xps", data))
					{
						var xps = this.NewXpsImage(tf.Path);
						// Detach keeps the temporary XPS past the using block, and mOwnPath marks
						// the image as its owner, because AddImageObject imports from this path
						// later.
						xps.mReadPath = tf.Detach();
						xps.mOwnPath = true;
						return xps;
					}
				case ReadModuleType.XpsAny:
					if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded3);

					if (this.mFileExtension == null) throw PDFException.Create(SR.XReadOptions_XpsExtensionNeeded);
					// NewXpsAnyImage converts into its own temporary XPS, so this source file is
					// only needed during the call.
					using (var tf = TempFile.FromData(this.mFileExtension, data))
						return this.NewXpsAnyImage(tf.Path);
				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
					// MSOffice, OpenOffice and SVG are read fully into an intermediate Doc, so
					// their temporary source files are only needed during the call.
					using (var tf = TempFile.FromData(this.mFileExtension, data))
						return this.NewMSOfficeImage(tf.Path);
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
					using (var tf = TempFile.FromData(this.mFileExtension, data))
						return this.NewOpenOfficeImage(tf.Path);
				case ReadModuleType.Svg:
					using (var tf = TempFile.FromData(this.mFileExtension ?? "temp.svg", data))
						return this.NewSvgImage(tf.Path);
				case ReadModuleType.Pdf:
					using (var tf = TempFile.FromData("temp.pdf", data))
						return this.NewPdfImage(tf.Detach(), true);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					var img = new XImage();
					img.SetData(data, this);
					img.mReadOptions = this;
					return img;
				default:
					throw PDFException.Create(SR.MediaType_NotSupported);
			}
		}

		internal XImage NewImageFromStream(Stream stream)
		{
			if (this.mReadModule != ReadModuleType.Default && stream == null) throw new ArgumentNullException("stream");

			switch (this.mReadModule)
			{
				case ReadModuleType.SwfVector:
					if (this.mOperation != null && !(this.mOperation is SwfImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded1);

					// For SWF the caller's stream itself is kept in mReadStream, so it must stay
					// open until AddImageObject imports it.
					var dim = this.NewSwfImage(stream);
					dim.mReadStream = stream;
					return dim;
				case ReadModuleType.Xps:
					if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded2);

					using (var tf = TempFile.FromStream("temp.xps", stream))
					{
						var xps = this.NewXpsImage(tf.Path);
						xps.mReadPath = tf.Detach();
						xps.mOwnPath = true;
						return xps;
					}
				case ReadModuleType.XpsAny:
					if (this.mOperation != null && !(this.mOperation is XpsImportOperation))
						throw PDFException.Create(SR.XReadOptions_OperationNeeded3);

					if (this.mFileExtension == null) throw PDFException.Create(SR.XReadOptions_XpsExtensionNeeded);
					using (var tf = TempFile.FromStream(this.mFileExtension, stream))
						return this.NewXpsAnyImage(tf.Path);
				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
					using (var tf = TempFile.FromStream(this.mFileExtension, stream))
						return this.NewMSOfficeImage(tf.Path);
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(this.mFileExtension, "document.pptx");
					using (var tf = TempFile.FromStream(this.mFileExtension, stream))
						return this.NewOpenOfficeImage(tf.Path);
				case ReadModuleType.Svg:
					using (var tf = TempFile.FromStream(this.mFileExtension ?? "temp.svg", stream))
						return this.NewSvgImage(tf.Path);
				case ReadModuleType.Pdf:
					using (var tf = TempFile.FromStream("temp.pdf", stream))
						return this.NewPdfImage(tf.Detach(), true);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					var img = new XImage();
					img.SetStream(stream, this, false);
					img.mReadOptions = this;
					return img;
				default:
					throw PDFException.Create(SR.MediaType_NotSupported);
			}
		}

		/// <summary>
		/// True for the three modules whose images XImage loads directly rather than through an
		/// import operation or intermediate Doc.
		/// </summary>
		internal bool IsUnmanaged { get { return this.mReadModule == ReadModuleType.Eps || this.mReadModule == ReadModuleType.Default || this.mReadModule == ReadModuleType.BasicImage; } }

		/// <summary>
		/// Places an image made by a NewImageFrom* method into doc using the field that method
		/// saved for the module, and returns the new object's ID. For Xps and XpsAny the pages are
		/// imported straight into doc and the returned ID stays 0.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent)
		{
			var id = 0;
			switch (this.mReadModule)
			{
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					id = doc.AddImageObj(image, transparent);
					break;
				case ReadModuleType.SwfVector:
					// A one-element array that the SWF filter receives as Ids; its first element
					// becomes the returned ID.
					var ids = new int[1];
					var imp = this.GetSwfImport(ids, false, out var needsTempDoc);
					var origDoc = imp.Doc;
					try
					{
						imp.Doc = doc;
						if (image.mReadPath != null) imp.Import(image.mReadPath);
						else imp.Import(image.mReadStream, String.IsNullOrEmpty(this.mFileExtension) ? null : new Uri(XPath.GetFullPath((this.mFileExtension[0] == '.' ? "file" : "file.") + this.mFileExtension)).AbsoluteUri);
					}
					finally
					{
						imp.Doc = origDoc;
						if (needsTempDoc) imp.Dispose();
					}
					id = ids[0];
					break;
				case ReadModuleType.Xps:
					// image.Frame is passed as the filter ID, selecting which page to import.
					this.ReadXps(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.XpsAny:
					this.ReadXpsAny(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
				case ReadModuleType.MSOffice:
					// Document-based modules need the intermediate Doc built by NewDocImage;
					// image.Frame picks the page to add.
					if (image.mReadDoc == null) throw PDFException.Create(SR.XReadOptions_ImageNotRead);
					id = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
					break;
				default:
					throw PDFException.Create(SR.MediaType_NotSupported);
			}
			// Log takes the new object's ABCLog entry; an empty string is turned into null so Log
			// stays null when there were no messages.
			this.mLog = doc.GetInfo(id, "ABCLog");
			if (this.mLog == string.Empty) this.mLog = null;
			return id;
		}

		private XImage NewSwfImage(Stream stream)
		{
			// Header parsing starts at byte 0, so a stream not already there must support seeking.
			if (stream.Position != 0) stream.Seek(0, SeekOrigin.Begin);

			var hdr = new SwfHeader();
			using (var rd = new SwfReader(stream, true))
			{
				var err = rd.ReadFullHeader(ref hdr, out _);
				if (err != null) throw PDFException.Create(err);
			}

			// Frame count, frame rate and size are taken from the SWF header; the image holds no
			// content until AddImageObject imports it.
			var dim = new XImage
			{
				mReadOptions = this,
				mFrameCount = hdr.FrameCount,
				mFrameRate = hdr.FrameRate.Float,
				mWidth = hdr.FrameBounds.Width,
				mHeight = hdr.FrameBounds.Height,
				mHRes = 1920,
				mVRes = 1920,
			};
			return dim;
		}

		/// <summary>
		/// Imports the XPS into a throwaway Doc while capture's handler fills capture.Image from
		/// the processed objects. The operation and Doc are disposed on every path; on failure the
		/// partly filled image is disposed too.
		/// </summary>
		private XImage NewXpsImage(string path)
		{
			var capture = new XpsImageCapture();
			Doc doc = null;
			XpsImportOperation op = null;
			try
			{
				op = new XpsImportOperation();
				op.ProcessingObject += capture.OnProcessingObject;
				doc = new Doc();
				capture.Image = new XImage();
				op.Import(doc, path);
			}
			catch
			{
				if (capture.Image != null) capture.Image.Dispose();
				throw;
			}
			finally
			{
				if (op != null) op.Dispose();
				if (doc != null) doc.Dispose();
			}

			capture.Image.mReadOptions = this;
			capture.Image.mReadPath = path;
			return capture.Image;
		}

		private XImage NewXpsAnyImage(string path)
		{
			// A path ending in temp.xps is read directly as XPS with no conversion.
			if (path.EndsWith("temp.xps", StringComparison.OrdinalIgnoreCase)) return this.NewXpsImage(path);

			if (this.mTimeout <= 0) throw PDFException.Create(SR.Timeout_NeededToUseOffice);
			Doc doc = null;
			TempFile tf = null;
			// On success the converted file's path is detached into the image and marked owned; tf
			// is disposed in finally either way.
			tf = new TempFile("temp.xps");
			try
			{
				doc = new Doc();
				// KeepAlive after the call keeps doc reachable while doc.mDoc is in use by the
				// conversion.
				XUtils.PrintToXps(doc.mDoc, this.mTimeout, path, tf.Path, "temp.xps", this.mPassword, this.mEnableMSOfficeMacros);
				GC.KeepAlive(doc);
				var rs = this.NewXpsImage(tf.Path);
				rs.mReadPath = tf.Detach();
				rs.mOwnPath = true;
				return rs;
			}
			finally
			{
				tf.Dispose();
				if (doc != null) doc.Dispose();
			}
		}

		/// <summary>
		/// The filled Doc is handed to the image through NewDocImage and is not disposed here.
		/// </summary>
		private XImage NewOpenOfficeImage(string path)
		{
			if (this.mTimeout <= 0) throw PDFException.Create(SR.Timeout_NeededToUseOffice);
			Doc doc = new Doc();
			this.ReadOpenOffice(doc, path);
			return this.NewDocImage(doc);
		}

		private XImage NewSvgImage(string path)
		{
			var doc = new Doc();
			this.ReadSvg(doc, path);
			return this.NewDocImage(doc);
		}

		private XImage NewMSOfficeImage(string path)
		{
			var doc = new Doc();
			this.ReadMSOffice(doc, path);
			return this.NewDocImage(doc);
		}

		/// <summary>
		/// Reads with a separate XReadOptions limited to the Pdf module and this password; no other
		/// setting of this instance is used for that read. With clear true the path is a temporary
		/// file that is deleted on failure or given to the Doc with SetTempFile.
		/// </summary>
		private XImage NewPdfImage(string path, bool clear)
		{
			Doc doc = null;
			try
			{
				doc = new Doc();
				using (var ro = new XReadOptions())
				{
					ro.ReadModule = ReadModuleType.Pdf;
					ro.Password = this.mPassword;
					doc.Read(path, ro);
				}
			}
			catch
			{
				if (clear && File.Exists(path)) File.Delete(path);
				if (doc != null) doc.Dispose();
				throw;
			}
			if (clear) doc.SetTempFile(path);
			return this.NewDocImage(doc);
		}

		/// <summary>
		/// Frame count is the page count, and size is the MediaBox at 72 dpi, so the pixel size
		/// equals the size in points.
		/// </summary>
		private XImage NewDocImage(Doc doc)
		{
			var img = new XImage() { mFrameCount = doc.PageCount };
			var r = doc.MediaBox.DirectRect;
			img.mWidth = r.Width;
			img.mHeight = r.Height;
			img.mHRes = 72;
			img.mVRes = 72;
			img.mReadDoc = doc;
			img.mReadOptions = this;
			return img;
		}

		private static void ResetRect(Doc doc)
		{
			// Page 0 means no page is selected, so there is no rect to reset.
			if (doc.Page == 0) return;
			doc.Rect.SetRect(doc.MediaBox);
		}

		/// <summary>
		/// With a caller's Operation the filter is never attached, so Frame, NeedObject and Ids
		/// have no effect on it. temp is true only for an operation made here, which the caller
		/// must dispose.
		/// </summary>
		private SwfImportOperation GetSwfImport(int[] ids, bool needObject, out bool temp)
		{
			var filter = new SwfImportFilter { NeedObject = needObject, Owner = this, Ids = ids };
			if (this.mOperation != null)
			{
				var imp = this.mOperation as SwfImportOperation;
				if (imp == null) throw PDFException.Create(SR.XReadOptions_OperationNeeded1);
				temp = false;
				return imp;
			}

			// Frame is at least 1, so 0 or a negative value selects frame 1.
			filter.Frame = Math.Max(1, this.mFrame);
			// Milliseconds become ticks; the default 60000 ms times 10000 ticks per millisecond is
			// 600,000,000 ticks, or 60 seconds.
			SwfImportOperation rs = new SwfImportOperation { Timeout = TimeSpan.FromTicks(this.mTimeout * TimeSpan.TicksPerMillisecond) };
			rs.ProcessingObject += filter.OnProcessingObject;
			rs.ProcessedObject += filter.OnProcessedObject;
			temp = true;
			return rs;
		}

		/// <summary>
		/// Same pattern as GetSwfImport: a caller's XpsImportOperation is returned without the
		/// filter; otherwise a new one is wired to the filter and OnXpsProcessedObject and marked
		/// temporary.
		/// </summary>
		private XpsImportOperation GetXpsImport(int id, out bool temp)
		{
			var filter = new XpsImportFilter { ID = id };
			if (this.mOperation != null)
			{
				var imp = this.mOperation as XpsImportOperation;
				if (imp == null) throw PDFException.Create(SR.XReadOptions_OperationNeeded2);
				temp = false;
				return imp;
			}
			var rs = new XpsImportOperation();
			rs.ProcessingObject += filter.OnProcessingObject;
			rs.ProcessedObject += OnXpsProcessedObject;
			temp = true;
			return rs;
		}

		private void ReadXps(Doc doc, string path, bool clear)
		{
			// -1 means no single page is targeted.
			this.ReadXps(doc, path, clear, -1);
		}

		private void ReadXps(Doc doc, string path, bool clear, int id)
		{
			if (path == null) throw new ArgumentNullException("path");

			XpsImportOperation imp = GetXpsImport(id, out var needsTempOp);
			try
			{
				if (clear) doc.Clear();
				imp.Import(doc, path);
			}
			finally
			{
				if (needsTempOp) imp.Dispose();
			}
			// Only a whole-document read (id below 1) resets the current page to 1.
			if (id < 1) doc.PageNumber = 1;
			ResetRect(doc);
		}

		private void ReadXpsAny(Doc doc, string path, bool clear)
		{
			this.ReadXpsAny(doc, path, clear, -1);
		}

		private void ReadXpsAny(Doc doc, string path, bool clear, int id)
		{
			if (path == null) throw new ArgumentNullException("path");

			XpsImportOperation imp = GetXpsImport(id, out var needsTempOp);
			// An empty Password on the operation is filled from this instance for the call, and
			// the original value is put back in finally so a caller's operation keeps its own
			// setting.
			var pwd = imp.Password;
			try
			{
				if (clear) doc.Clear();
				if (string.IsNullOrEmpty(imp.Password)) imp.Password = this.mPassword;
				imp.ImportAny(doc, path, this.mTimeout);
			}
			finally
			{
				imp.Password = pwd;
				if (needsTempOp) imp.Dispose();
			}
			if (id < 1) doc.PageNumber = 1;
			ResetRect(doc);
		}

		private void ReadOpenOffice(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException("path");
			doc.ReadOfficeDoc(path, false, this);
		}

		private void ReadMSOffice(Doc doc, string path)
		{
			// Wraps the Doc and these options in the adapters below so the shared Office importer
			// can work on them.
			MSOfficeDetails.Importer.Import(new MSDoc(doc), path, new MSOpts(this));
		}

		private void ReadSvg(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException("path");
			doc.ReadSVGDoc(path, false, this.mDefaultRect, this.mDefaultFont);
		}

		/// <summary>
		/// Adapter that forwards each member to the wrapped Doc. MediaBox is returned as a new
		/// NRect.D built from the MediaBox rect, and ReadXPSDoc does not pass the options on.
		/// </summary>
		private sealed class MSDoc : MSOfficeDetails.IDoc
		{
			private Doc mDoc;
			public MSDoc(Doc doc) { this.mDoc = doc; }
			public int Page { get { return this.mDoc.Page; } set { this.mDoc.Page = value; } }
			public int Root { get { return this.mDoc.Root; } }
			public int PageNumber { get { return this.mDoc.PageNumber; } set { this.mDoc.PageNumber = value; } }
			public int PageCount { get { return this.mDoc.PageCount; } }
			public NRect.D MediaBox { get { return new NRect.D(this.mDoc.MediaBox.mRect); } }
			public void Delete(int id) { this.mDoc.Delete(id); }
			/// <summary>
			/// options.BaseOptions is cast back to XReadOptions, which holds when the options come
			/// from MSOpts.
			/// </summary>
			public string ReadPDFDoc(string path, string password, bool makeLive, MSOfficeDetails.IReadOptions options) { return this.mDoc.ReadPDFDoc(path, password, makeLive, (XReadOptions)options.BaseOptions); }
			public void ReadXPSDoc(string path, MSOfficeDetails.IReadOptions options) { this.mDoc.ReadXPSDoc(path, false); }
			public string GetInfo(int id, string tag) { return this.mDoc.GetInfo(id, tag); }
			public int GetInfoInt(int id, string tag) { return this.mDoc.GetInfoInt(id, tag); }
			public double GetInfoDouble(int id, string tag) { return this.mDoc.GetInfoDouble(id, tag); }
			public void SetInfo(int id, string tag, string val) { this.mDoc.SetInfo(id, tag, val); }
			public void SetInfo(int id, string tag, int val) { this.mDoc.SetInfo(id, tag, val); }
			public void SetInfo(int id, string tag, double val) { this.mDoc.SetInfo(id, tag, val); }
			public void SetInfo(int id, string tag, DateTime val) { this.mDoc.SetInfo(id, tag, val); }
			public int AddFont(string face) { return this.mDoc.AddFont(face); }
			/// <summary>
			/// Casts between the two LanguageType enums, so it relies on both using the same
			/// underlying values.
			/// </summary>
			public int EmbedFont(string face, WebAlvetor.ABCpdf14.LanguageType lt, bool bold, bool italic) { return this.mDoc.EmbedFont(face, (LanguageType)lt, bold, italic); }
			public int AddObject(string str) { return this.mDoc.AddObject(str); }
			/// <summary>
			/// Creates a bookmark, adds it to the Doc's bookmark list, and returns its ID.
			/// </summary>
			public int AddNewBookmark() { var b = Bookmark.Create(); this.mDoc.Bookmark.Add(b); return b.ID; }
		}

		/// <summary>
		/// Read-only view over the wrapped XReadOptions; each property reads the current value at
		/// the time of access, so later changes show through. Bookmark and content-item values are
		/// cast to the other namespace's enums, Parameters is always null and UseCommandUris is
		/// always true.
		/// </summary>
		private sealed class MSOpts : MSOfficeDetails.IReadOptions
		{
			private XReadOptions ro;
			public MSOpts(XReadOptions read) { this.ro = read; }
			public IDisposable BaseOptions { get { return this.ro; } }
			public WebAlvetor.ABCpdf14.BookmarkType Bookmarks { get { return (WebAlvetor.ABCpdf14.BookmarkType)this.ro.Bookmarks; } }
			public WebAlvetor.ABCpdf14.ContentItemType ContentItem { get { return (WebAlvetor.ABCpdf14.ContentItemType)this.ro.ContentItem; } }
			public string Password { get { return this.ro.Password; } }
			public int Timeout { get { return this.ro.Timeout; } }
			public bool EnableMSOfficeMacros { get { return this.ro.EnableMSOfficeMacros; } }
			public bool MakeFieldNamesUnique { get { return this.ro.MakeFieldNamesUnique; } }
			public long Frame { get { return this.ro.Frame; } }
			public bool AddForms { get { return this.ro.AddForms; } }
			public Dictionary<string, string> Parameters { get { return null; } }
			public bool UseCommandUris { get { return true; } }
		}

		private sealed partial class XpsImportFilter
		{
			/// <summary>
			/// -1 from the three-argument ReadXps and ReadXpsAny overloads, or the image frame when
			/// called from AddImageObject.
			/// </summary>
			public int ID;
		}

		private sealed partial class SwfImportFilter
		{
			/// <summary>
			/// Set to at least 1 when the filter is attached to a new SWF operation; Ids holds the
			/// one-element array from AddImageObject or null for a full read.
			/// </summary>
			public long Frame;
			public bool NeedObject;
			public XReadOptions Owner;
			public int[] Ids;
		}

		private sealed partial class XpsImageCapture
		{
			/// <summary>
			/// Filled by the capture handler during NewXpsImage and returned as the new image.
			/// </summary>
			public XImage Image;
		}

		/// <summary>
		/// Backing fields are hidden from the debugger; the public properties above show the same
		/// values.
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
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mEnableMSOfficeMacros;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mMakeFieldNamesUnique;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Operation mOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long mFrame;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mOpenOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAddForms;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mDefaultRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mDefaultFont;
		/// <summary>
		/// Cleared at the start of each DoRead and set by AddImageObject; null means no messages.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mLog;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mExtraChecks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ErrorHandlingType mErrorHandling;
	}
}
