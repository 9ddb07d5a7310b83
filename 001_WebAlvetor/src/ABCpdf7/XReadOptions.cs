/*
 * Holds the settings for reading a source document (a file path, a byte array or a stream) into a
 * Doc, or for wrapping it in an XImage to place later. Each Read entry point clears the Doc and
 * calls an InternalRead overload. When ReadModule is Default, that overload picks a reader with
 * InternalDetermineFileType, and then dispatches to the PDF, EPS, SVG, Office, XPS or SWF readers,
 * or rasterises a plain image page by page. The NewImageFrom* methods and AddImageObject work as a
 * pair: the first builds an XImage that records the source and these options, and the second
 * imports it into a Doc by the same module. An ImageHolder passed by ref carries an image that was
 * loaded while probing the file type on to the reader, so it is not loaded twice.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Specialized;
using WebAlvetor.ABCpdf7.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Helpers;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Drawing;
using WebAlvetor.FlashEngine;
using W = WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// An <b>XReadOptions</b> object contains settings for read operations.
	/// </summary>
	[Category("Settings")]
	[Description("Settings for read operations.")]
	public sealed class XReadOptions: IDisposable {
		/// <summary>
		/// The backing fields start at the values set by the constructor. Log is written only by
		/// the read methods, and Operation is disposed by Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ReadModuleType meReadModuleType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] string mePassword;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] string mFileExtension;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool mePreserveTransparency;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int meTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool meEnableMSOfficeMacros;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Operation mOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] long meFrame;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ListDictionary mOpenOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XRect mDefaultRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] string mDefaultFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] string mLog;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool mExtraChecks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ErrorHandlingType mErrorHandling;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XReadOptions constructor.")]
		public XReadOptions() {
				// Defaults are auto-detection, a 60000 ms (60 s) timeout for external components,
				// frame 1, a 10 by 10 default rectangle at the origin, Helvetica as the fallback
				// font, and OutputUntilError error handling.
				meReadModuleType = ReadModuleType.Default;
				meTimeout = 60000;
				meFrame = 1;
				mOpenOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
				mDefaultRect = new XRect("left=0 bottom=0 width=10 height=10");
				mDefaultFont = "Helvetica";
				mErrorHandling = ErrorHandlingType.OutputUntilError;
		}

		/// <summary>
		/// Properly dispose of the <b>XReadOptions</b>.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XReadOptions.")]
		public void Dispose() {
			// Any Operation assigned through the property is disposed here, even one the caller
			// created, and then the field is cleared, so a second Dispose does nothing.
			if (mOperation != null) {
				mOperation.Dispose();
				mOperation = null;
			}
		}

		/// <summary>
		/// Gets or sets the module to use.
		/// </summary>
		[Category("Settings")]
		[Description("The module to use.")]
		public ReadModuleType ReadModule {
			get { return meReadModuleType; }
			set { meReadModuleType = value; }
		}

		/// <summary>
		/// Gets or sets the <b>ErrorHandlingType</b> of this <b>XReadOptions</b>.
		/// </summary>
		[Category("Settings")]
		[Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling {
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}

		/// <summary>
		/// If the <b>Read</b> unit needs a password to open the password-protected source file, set this string to the password.
		/// </summary>
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password {
			get { return mePassword; }
			set { mePassword = value; }
		}

		/// <summary>
		/// Gets or sets the file extension for a source being read whose path is not known.
		/// Normally file paths are used to determine a file type, but if the source is specified not with a path or a file name, set this property to the desired extension.
		/// </summary>
		[Category("Settings")]
		[Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension {
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		/// <summary>
		/// Gets the import Log.
		/// </summary>
		[Category("Settings")]
		[Description("The import warning and information log.")]
		public string Log {
			get { return mLog; }
			internal set { mLog = value; }
		}

		/// <summary>
		/// Gets or sets whether the transparency of raster images (such as TIFF and GIF) should be preserved.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency {
			get { return mePreserveTransparency; }
			set { mePreserveTransparency = value; }
		}

		/// <summary>
		/// Gets or sets the timeout in milliseconds for external components.
		/// </summary>
		[Category("Settings")]
		[Description("The timeout for external components.")]
		public int Timeout {
			get { return meTimeout; }
			set { meTimeout = value; }
		}

		/// <summary>
		/// Gets or sets whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return meEnableMSOfficeMacros; }
			set { meEnableMSOfficeMacros = value; }
		}

		/// <summary>
		/// Gets or sets the <b>Operation</b> to use on the PDF while reading.
		/// </summary>
		[Category("Settings")]
		[Description("The Operation to use.")]
		public Operation Operation {
			get { return mOperation; }
			set { mOperation = value; }
		}

		/// <summary>
		/// Read a multiple frame image such as a movie at the given frame.
		/// </summary>
		[Category("Settings")]
		[Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
		{
			get { return meFrame; }
			set { meFrame = value; }
		}

		/// <summary>
		/// OpenOffice.org PDF conversion control parameters.
		/// </summary>
		[Category("Settings")]
		[Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters {
			get { return mOpenOfficeParameters; }
			set { mOpenOfficeParameters = value; }
		}

		/// <summary>
		/// Gets or sets the default document size used for documents that do not specify a size.
		/// </summary>
		[Category("Settings")]
		[Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect {
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}

		/// <summary>
		/// Gets or sets the default document font used for text that does not specify a font.
		/// </summary>
		[Category("Settings")]
		[Description("The font to use for text that does not specify a font.")]
		public string DefaultFont {
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}

		/// <summary>
		/// Performs extra checks when reading a PDF document, for importing non-compliant PDF documents.
		/// </summary>
		[Category("Settings")]
		[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks
		{
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
		}

		//Reader

		/// <summary>
		/// Reads the source document from a local file.
		/// </summary>
		/// <param name="doc"><see cref="Doc" />.</param>
		/// <param name="path">File path to a local file containing a PDF, EPS or image.</param>
		internal void Read(Doc doc, string path) {
			// Each public-facing Read clears the target Doc first. A PDFException is rethrown
			// unchanged, and any other exception is wrapped by Transcode, so callers only ever see
			// PDFException from these entry points.
			try {
				doc.Clear();
				InternalRead(doc, path, meReadModuleType);
			} catch (PDFException) {
				throw;
			} catch (Exception ex) {
				throw W.PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Reads the source document from a byte array.
		/// </summary>
		/// <param name="doc"><see cref="Doc" />.</param>
		/// <param name="data">Byte array holding PDF, EPS or image data.</param>
		internal void Read(Doc doc, byte[] data) {
			try {
				doc.Clear();
				InternalRead(doc, data, meReadModuleType);
			} catch (PDFException) {
				throw;
			} catch (Exception ex) {
				throw W.PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Reads the source document from a Stream.
		/// </summary>
		/// <param name="doc"><see cref="Doc" />.</param>
		/// <param name="stream">Stream holding PDF, EPS or image data.</param>
		internal void Read(Doc doc, Stream stream) {
			try {
				doc.Clear();
				InternalRead(doc, stream, meReadModuleType);
			} catch (PDFException) {
				throw;
			} catch (Exception ex) {
				throw W.PDFException.Transcode(ex, false);
			}
		}

		void InternalRead(Doc aePdf, string path, ReadModuleType eReadModuleType) {
			// Clears the log of the previous read. Only AddImageObject sets it again.
			mLog = null;
			if (path == null)
				throw new ArgumentNullException("path", "The path may not be null.");
			// Reads 16 header bytes when the type must be detected and a single byte otherwise,
			// before any reader runs.
			byte[] data = FileUtils.ReadPartialDataFromFile(path, eReadModuleType == ReadModuleType.Default ? 16 : 1);
			// An ImageHolder that detection filled is handed on to InternalReadClassic for
			// BasicImage and disposed in the finally block whatever the outcome.
			var holder = default(ImageHolder);
			try {
				if (eReadModuleType == ReadModuleType.Default)
					eReadModuleType = InternalDetermineFileType(path, data, null, false, true, ref holder);
				switch (eReadModuleType) {
					case ReadModuleType.SwfVector: {
						bool disposeOperation;
						// Uses the caller's SwfImportOperation if one is set (disposeOperation
						// false), and otherwise a new one that is disposed here.
						var operation = InternalGetSwfOperation(null, true, out disposeOperation);
						var doc = operation.Doc;
						try {
							aePdf.Clear();
							// The operation's own Doc is swapped for the target only for this
							// import and restored in the finally block, so a reused operation
							// keeps its Doc.
							operation.Doc = aePdf;
							operation.Import(path);
						} finally {
							operation.Doc = doc;
							if (disposeOperation)
								operation.Dispose();
						}

						InternalFixUpAfterReading(aePdf);

						break;
					}
					case ReadModuleType.Xps:
						// The three-argument overload runs the XPS importer and clears the Doc.
						// Don't confuse it with the two-argument InternalRead used for OpenOffice.
						InternalRead(aePdf, path, true);
						break;

					case ReadModuleType.XpsAny:
						InternalReadAny(aePdf, path, true);
						break;

					case ReadModuleType.OpenOffice:
						// The two-argument overload hands the file to Doc.ReadOfficeDoc.
						InternalRead(aePdf, path);
						break;

					case ReadModuleType.Svg:
						InternalReadSvg(aePdf, path);
						break;

					case ReadModuleType.Pdf: {
						// ReadPDFDoc reports failure by returning an error string rather than
						// throwing, so a non-null result becomes a PDFException here.
						string error = aePdf.ReadPDFDoc(path, mePassword, false, this);
						if (error != null)
							throw W.PDFException.Create(error);
						break;
					}
					case ReadModuleType.Eps:
						aePdf.ReadEPSDoc(path, null, null, this);
						break;

					case ReadModuleType.BasicImage:
						// When detection already loaded the image into holder, InternalReadClassic
						// reuses it instead of opening the file again.
						InternalReadClassic(aePdf, path, null, null, ref holder);
						break;

					default:
						throw W.PDFException.Create("#1");
				}
			} finally {
				holder.Dispose();
			}
		}

		void InternalRead(Doc aePdf, byte[] data, ReadModuleType eReadModuleType) {
			mLog = null;
			if (data == null)
				throw new ArgumentNullException("data", "The data may not be null.");
			var holder = default(ImageHolder);
			try {
				// Detection for bytes has no path. With throwIfCannotTell true and
				// tryBasicImageLoad false, it probes the image loader with the data itself (see
				// the trace in InternalDetermineFileType).
				switch (eReadModuleType == ReadModuleType.Default ? InternalDetermineFileType(null, data, null, true, false, ref holder) : eReadModuleType) {
					case ReadModuleType.SwfVector:
						// Wraps the bytes in a read-only stream and goes through the public stream
						// Read. That call clears the Doc again and, if ReadModule is Default,
						// detects the type once more on the stream.
						using (var stream = new MemoryStream(data, false))
							Read(aePdf, stream);
						break;
					case ReadModuleType.Xps: {
						// The XPS importer needs a file, so the bytes are written to a temporary
						// .xps file that the using block removes after the import.
						using (var tempFile = TempFile.FromData(".xps", data))
							InternalRead(aePdf, tempFile.Path, true);
						break;
					}
					case ReadModuleType.XpsAny: {
						// XpsAny has no fixed extension, so FileExtension is required to name the
						// temporary file, and a null value is rejected before anything is written.
						if (mFileExtension == null)
							throw W.PDFException.Create(PredefinedString.PValueCannotBeNull("FileExtension"));
						using (var tempFile = TempFile.FromData(mFileExtension, data))
							InternalReadAny(aePdf, tempFile.Path, true);
						break;
					}
					case ReadModuleType.OpenOffice: {
						// OpenOffice also names its temporary file from FileExtension, which
						// EnsureGoodFileExtension checks first.
						FileUtils.EnsureGoodFileExtension(mFileExtension, "FileExtension");
						using (var tempFile = TempFile.FromData(mFileExtension, data))
							InternalRead(aePdf, tempFile.Path);
						break;
					}
					case ReadModuleType.Svg: {
						// SVG falls back to ".svg" when no FileExtension is given.
						using (var tempFile = TempFile.FromData(mFileExtension ?? ".svg", data))
							InternalReadSvg(aePdf, tempFile.Path);
						break;
					}
					case ReadModuleType.Pdf: {

                                        string error = aePdf.ReadPDFDoc(data, mePassword, this);
						if (error != null)
							throw W.PDFException.Create(error);
						break;
					}
					case ReadModuleType.Eps:
						aePdf.ReadEPSDoc(null, data, null, this);
						break;

					case ReadModuleType.BasicImage:
						InternalReadClassic(aePdf, null, data, null, ref holder);
						break;

					default:
						throw W.PDFException.Create("#1");
				}
			} finally {
				holder.Dispose();
			}
		}

		void InternalRead(Doc aePdf, Stream stream, ReadModuleType eReadModuleType) {
			mLog = null;
			if (stream == null)
				throw new ArgumentNullException("stream", "The stream may not be null.");
			MemStream memStream = null;
			var holder = default(ImageHolder);
			try {
				byte[] data = null;
				if (eReadModuleType == ReadModuleType.Default) {
					// Detection has to peek at the header and rewind, so a non-seekable stream is
					// first copied into a MemStream. That copy replaces stream for the rest of the
					// method and is disposed in the finally block.
					if (!stream.CanSeek) {
						memStream = new MemStream();
						FileUtils.StreamToStream(stream, memStream);
						memStream.Position = 0;
						stream = memStream;
					}
					long pos = stream.Position;
					long remainingLen = stream.Length - pos;
					// Buffer length is the bytes left, capped at 16: 100 left gives 16, 10 left
					// gives 10, and 0 or fewer gives an empty array, which detection's length > 4
					// tests skip.
					data = new byte[remainingLen >= 16 ? 16 : (remainingLen <= 0 ? 0 : (int)remainingLen)];
					stream.Read(data, 0, data.Length);
					// Restores the position, so every reader below starts where the caller's
					// stream was.
					stream.Position = pos;
					eReadModuleType = InternalDetermineFileType(null, data, stream, true, true, ref holder);
				}
				switch (eReadModuleType) {
					case ReadModuleType.SwfVector: {
						bool disposeOperation;
						var operation = InternalGetSwfOperation(null, true, out disposeOperation);
						var doc = operation.Doc;
						try {
							aePdf.Clear();
							operation.Doc = aePdf;
							// A null base URI is passed when FileExtension is empty. Otherwise an
							// absolute file URI built from a name ending in FileExtension is
							// passed to Import together with the stream.
							operation.Import(stream, string.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? "install.swf" : "install") + mFileExtension)).AbsoluteUri);
						} finally {
							operation.Doc = doc;
							if (disposeOperation)
								operation.Dispose();
						}

						InternalFixUpAfterReading(aePdf);

						break;
					}
					case ReadModuleType.Xps:
						using (var tempFile = TempFile.FromStream(".xps", stream))
							InternalRead(aePdf, tempFile.Path, true);
						break;
					case ReadModuleType.XpsAny: {
						if (mFileExtension == null)
							throw W.PDFException.Create(PredefinedString.PValueCannotBeNull("FileExtension"));
						using (var tempFile = TempFile.FromStream(mFileExtension, stream))
							InternalReadAny(aePdf, tempFile.Path, true);
						break;
					}
					case ReadModuleType.OpenOffice: {
						FileUtils.EnsureGoodFileExtension(mFileExtension, "FileExtension");
						using (var tempFile = TempFile.FromStream(mFileExtension, stream))
							InternalRead(aePdf, tempFile.Path);
						break;
					}
					case ReadModuleType.Svg: {
						using (var tempFile = TempFile.FromStream(mFileExtension ?? ".svg", stream))
							InternalReadSvg(aePdf, tempFile.Path);
						break;
					}
					case ReadModuleType.Pdf: {
						if (stream.CanSeek) {
							// For a seekable stream, input longer than PdfMaxLen from the current
							// position is refused before any copying.
							if (stream.Length - stream.Position > aePdf.mDoc.PdfMaxLen)
								throw W.PDFException.Create(PredefinedString.PInputPdfTooBigUsePath);
						}
						GC.KeepAlive(aePdf);
						MemStream takenMemStream = stream as MemStream;
						// ReadPDFDoc needs a MemStream. The stream is used directly if it already
						// is one, including the copy made for detection; otherwise it is copied
						// with the known length (-1 when unknown) and PdfMaxLen as the limit.
						if (takenMemStream == null) {
							if (memStream != null)
								memStream.Dispose();

							try {
								long knownRemainingBytes = stream.CanSeek ? stream.Length - stream.Position : -1;
								memStream = new MemStream(Math.Max(0, knownRemainingBytes));
								GC.KeepAlive(aePdf);
								FileUtils.StreamToStream(stream, memStream, knownRemainingBytes, aePdf.mDoc.PdfMaxLen);
								memStream.Position = 0;
							} catch (PDFException) {
								throw;
							} catch (Exception ex) {
								throw W.PDFException.Transcode(ex, false);
							}

							takenMemStream = memStream;
						}

                                                // The second argument is true only when the
                                                // MemStream was created by this method rather than
                                                // supplied by the caller.
                                                string error = aePdf.ReadPDFDoc(takenMemStream, (Object)takenMemStream == (Object)memStream, mePassword, this);
						if (error != null)
							throw W.PDFException.Create(error);
						break;
					}
					case ReadModuleType.Eps:
						// EPS and BasicImage read directly from the stream at its current
						// position.
						aePdf.ReadEPSDoc(null, null, stream, this);
						break;

					case ReadModuleType.BasicImage:
						InternalReadClassic(aePdf, null, null, stream, ref holder);
						break;

					default:
						throw W.PDFException.Create("#1");
				}
			} finally {
				// The holder and any MemStream made here are released on every exit, including
				// after exceptions.
				holder.Dispose();
				if (memStream != null)
					memStream.Dispose();
			}
		}

		internal XImage NewImageFromFile(string path) {
			// The null check is skipped for Default, because the XImage set-up below then handles
			// the argument.
			if (meReadModuleType != ReadModuleType.Default && path == null)
				throw new ArgumentNullException("path", PredefinedString.PPathMayNotBeNull);
			switch(meReadModuleType) {
				case ReadModuleType.SwfVector: {
					// A preset Operation must match the format being read. An XPS operation given
					// for SWF, for example, is refused.
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
						XImage image = InternalNewSwfImage(stream);
						// The FileStream is closed when the using block ends, so AddImageObject
						// later imports from mReadPath, not from a stream.
						image.mReadPath = path;
						return image;
					}
				}
				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					return InternalNewXpsImage(path);

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					return InternalNewImageDocFromXpsAny(path);

				case ReadModuleType.OpenOffice:
					return InternalNewImageFromOfficePath(path);

				case ReadModuleType.Svg:
					return InternalNewImageDocFromSvg(path);

				case ReadModuleType.Pdf:
					return InternalNewImageDocFromPDF(path, false);

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage: {
					XImage ret = new XImage();
					// Default, EPS and plain images defer all parsing to XImage, which keeps this
					// options object for AddImageObject to dispatch on.
					ret.SetFile(path, this);
					ret.mReadOptions = this;
					return ret;
				}

				default:
					throw W.PDFException.Create("#1");
			}
		}

		internal XImage NewImageFromData(byte[] data) {
			if (meReadModuleType != ReadModuleType.Default && data == null)
				throw new ArgumentNullException("data", PredefinedString.PDataMayNotBeNull);
			switch(meReadModuleType) {
				case ReadModuleType.SwfVector: {
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					// The MemoryStream becomes the image's mReadStream and must outlive this
					// method. It is disposed here only if building the image fails.
					var disposeStream = new MemoryStream(data, false);
					try {
						var image = InternalNewSwfImage(disposeStream);
						image.mReadStream = disposeStream;
						return image;
					} catch {
						disposeStream.Dispose();
						throw;
					}
				}
				case ReadModuleType.Xps: {
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					using (var tempFile = TempFile.FromData(".xps", data)) {
						XImage image = InternalNewXpsImage(tempFile.Path);
						// The temporary file is detached and mOwnPath set, so the path stays valid
						// for AddImageObject after the using block.
						image.mReadPath = tempFile.Detach();
						image.mOwnPath = true;

						return image;
					}
				}
				case ReadModuleType.XpsAny: {
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					if (mFileExtension == null)
						throw W.PDFException.Create(PredefinedString.PValueCannotBeNull("FileExtension"));
					using (var tempFile = TempFile.FromData(mFileExtension, data))
						return InternalNewImageDocFromXpsAny(tempFile.Path);
				}
				case ReadModuleType.OpenOffice: {
					FileUtils.EnsureGoodFileExtension(mFileExtension, "FileExtension");
					using (var tempFile = TempFile.FromData(mFileExtension, data))
						return InternalNewImageFromOfficePath(tempFile.Path);
				}
				case ReadModuleType.Svg: {
					using (var tempFile = TempFile.FromData(mFileExtension ?? ".svg", data))
						return InternalNewImageDocFromSvg(tempFile.Path);
				}
				case ReadModuleType.Pdf: {
					// The detached temporary PDF is passed with ownership:
					// InternalNewImageDocFromPDF deletes it on failure and attaches it to the Doc
					// on success.
					using (var tempFile = TempFile.FromData(".pdf", data))
						return InternalNewImageDocFromPDF(tempFile.Detach(), true);
				}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage: {
					XImage ret = new XImage();
					ret.SetData(data, this);
					ret.mReadOptions = this;
					return ret;
				}
				default:
					throw W.PDFException.Create("#1");
			}
		}

		internal XImage NewImageFromStream(Stream stream) {
			if (meReadModuleType != ReadModuleType.Default && stream == null)
				throw new ArgumentNullException("stream", PredefinedString.PStreamMayNotBeNull);
			switch(meReadModuleType) {
				case ReadModuleType.SwfVector: {
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
			
					// The caller's stream is stored on the image and not disposed here, so it must
					// stay open until the image has been added.
					var image = InternalNewSwfImage(stream);
					image.mReadStream = stream;
					return image;
				}
				case ReadModuleType.Xps: {
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					using (var tempFile = TempFile.FromStream(".xps", stream)) {
						XImage image = InternalNewXpsImage(tempFile.Path);
						image.mReadPath = tempFile.Detach();
						image.mOwnPath = true;
						return image;
					}
				}
				case ReadModuleType.XpsAny: {
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
					if (mFileExtension == null)
						throw W.PDFException.Create(PredefinedString.PValueCannotBeNull("FileExtension"));
					using (var tempFile = TempFile.FromStream(mFileExtension, stream))
						return InternalNewImageDocFromXpsAny(tempFile.Path);
				}
				case ReadModuleType.OpenOffice: {
					FileUtils.EnsureGoodFileExtension(mFileExtension, "FileExtension");
					using (var tempFile = TempFile.FromStream(mFileExtension, stream))
						return InternalNewImageFromOfficePath(tempFile.Path);
				}
				case ReadModuleType.Svg: {
					using (var tempFile = TempFile.FromStream(mFileExtension ?? ".svg", stream))
						return InternalNewImageDocFromSvg(tempFile.Path);
				}
				case ReadModuleType.Pdf: {
					using (var tempFile = TempFile.FromStream(".pdf", stream))
						return InternalNewImageDocFromPDF(tempFile.Detach(), true);
				}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage: {
					XImage ret = new XImage();
					ret.SetStream(stream, this, false);
					ret.mReadOptions = this;
					return ret;
				}
				default:
					throw W.PDFException.Create("#1");
			}
		}

		/// <summary>
		/// True for exactly the three module types that NewImageFrom* hand to XImage SetFile,
		/// SetData or SetStream, and that AddImageObject adds with AddImageObj.
		/// </summary>
		internal bool IsUnmanaged { get { return meReadModuleType == ReadModuleType.Eps || meReadModuleType == ReadModuleType.Default || meReadModuleType == ReadModuleType.BasicImage; } }

		internal int AddImageObject(Doc doc, XImage image, bool transparent) {
			// Returns the new object's ID. The Xps and XpsAny branches import pages but leave it
			// at 0.
			int iID = 0;
			switch (meReadModuleType) {
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage: {
					iID = doc.AddImageObj(image, transparent);
					break;
				}
				case ReadModuleType.SwfVector: {
					// A one-element array lets the ProcessedObject handler report the imported
					// object's ID back to this method.
					var IDs = new int[1];
					bool disposeOperation;
					// auxDoc is false here. The IDs array makes the handler skip "Do" operators
					// that name temporary raw dictionaries, so earlier imported image objects are
					// not imported into again.
					var opertion = InternalGetSwfOperation(IDs, false, out disposeOperation);
					var preserveDoc = opertion.Doc;
					try {
						opertion.Doc = doc;
						if (image.mReadPath != null)
							opertion.Import(image.mReadPath);
						else
							opertion.Import(image.mReadStream, string.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? "install.swf" : "install") + mFileExtension)).AbsoluteUri);
					} finally {
						opertion.Doc = preserveDoc;
						if (disposeOperation)
							opertion.Dispose();
					}
					iID = IDs[0];
					break;
				}
				case ReadModuleType.Xps: {
					// Passing image.Frame as the cancel page keeps the page number chosen by the
					// caller; InternalRead resets to page 1 only when the value is below 1.
					InternalRead(doc, image.mReadPath, false, image.Frame);
					break;
				}
				case ReadModuleType.XpsAny: {
					InternalReadAny(doc, image.mReadPath, false, image.Frame);
					break;
				}
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
					if (image.mReadDoc == null)
						throw W.PDFException.Create(PredefinedString.PNullImageReadDoc);
					// Office, PDF and SVG images carry an already-read Doc, and the chosen frame
					// is taken from it as a page.
					iID = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
					break;

				default:
					throw W.PDFException.Create("#1");
			}
			// Warnings recorded on the new object under "ImportWarnings" become the Log, and an
			// empty string is stored as null.
			mLog = doc.GetInfo(iID, "ImportWarnings");
			if (mLog == string.Empty)
				mLog = null;
			return iID;
		}

		XImage InternalNewSwfImage(Stream stream) {
			// Rewinds to the start because the SWF header is read from offset 0, which needs a
			// seekable stream.
			if (stream.Position != 0)
				stream.Seek(0, SeekOrigin.Begin);
			SwfHeader header = default(SwfHeader);
			using (var reader = new SwfReader(stream, true)) {
				int headerSize;
				string error = reader.ReadFullHeader(ref header, out headerSize);
				if (error != null)
					throw W.PDFException.Create(error);
			}

			// Frame count, frame rate and bounds come from the parsed header, and both resolutions
			// are set to a fixed 1920.
			return new XImage {
				mReadOptions = this,
				mFrameCount = header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight = header.FrameBounds.Height,
				mHRes = 1920,
				mVRes = 1920,
			};
		}

		XImage InternalNewXpsImage(string path) {
			XImage image = null;
			Doc doc = null;
			XpsImportOperation operation = null;
			try {
				operation = new XpsImportOperation();
				// The handler reads image at event time. image is assigned before Import runs, so
				// it is not null when the handler fires.
				operation.ProcessingObject += (sender, e) => e.CanceledAtPage = image.mFrameCount + 1;

				doc = new Doc();
				image = new XImage();
				operation.Import(doc, path);
			} catch {
				if (image != null)
					image.Dispose();
				throw;
			} finally {
				if (operation != null)
					operation.Dispose();
				if (doc != null)
					doc.Dispose();
			}
			// The temporary Doc and operation are disposed by now. The image keeps only the path,
			// and AddImageObject imports from it again.
			image.mReadOptions = this;
			image.mReadPath = path;
			return image;
		}

		XImage InternalNewImageDocFromXpsAny(string path) {
			// An .xps path skips conversion and is imported directly.
			if (path.EndsWith(".xps", StringComparison.OrdinalIgnoreCase))
				return InternalNewXpsImage(path);
			// A timeout of zero or less is refused before conversion, since it bounds the external
			// conversion.
			if (meTimeout <= 0)
				throw W.PDFException.Create(PredefinedString.PTraceXpsAtomTimeOutMustBeGreaterThan0);
			Doc doc = null;
			TempFile tempFile = new TempFile(".xps");
			try {
				doc = new Doc();
				// Converts the source into the temporary .xps file, passing the timeout, password
				// and macro setting, and then measures it like a native XPS file.
				XUtils.PrintToXps(doc.mDoc, meTimeout, path, tempFile.Path, PredefinedString.PPdfPrinter, mePassword, meEnableMSOfficeMacros);
				GC.KeepAlive(doc);
				XImage image = InternalNewXpsImage(tempFile.Path);
				// Detaching hands the converted file to the image. The tempFile.Dispose in the
				// finally block only cleans up when an exception prevented the detach.
				image.mReadPath = tempFile.Detach();
				image.mOwnPath = true;
				return image;
			} finally {
				tempFile.Dispose();
				if (doc != null)
					doc.Dispose();
			}
		}

		XImage InternalNewImageFromOfficePath(string path) {
			if (meTimeout <= 0)
				throw W.PDFException.Create(PredefinedString.PTraceXpsAtomTimeOutMustBeGreaterThan0);
			// The Office document is read in full now, and the image takes its page count and
			// MediaBox size at 72 dpi, so sizes are in points.
			Doc doc = new Doc();
			InternalRead(doc, path);
			return new XImage {
				mFrameCount = doc.PageCount,
				mWidth = doc.MediaBox.DirectRect.Width,
				mHeight = doc.MediaBox.DirectRect.Height,
				mHRes = 72,
				mVRes = 72,
				mReadDoc = doc,
				mReadOptions = this,
			};
		}

		XImage InternalNewImageDocFromSvg(string path) {
			Doc doc = new Doc();
			InternalReadSvg(doc, path);
			return new XImage {
				mFrameCount = doc.PageCount,
				mWidth = doc.MediaBox.DirectRect.Width,
				mHeight = doc.MediaBox.DirectRect.Height,
				mHRes = 72,
				mVRes = 72,
				mReadDoc = doc,
				mReadOptions = this,
			};
		}

		XImage InternalNewImageDocFromPDF(string path, bool takeOwnershipOfFile) {
			Doc doc = null;
			try {
				doc = new Doc();
				// A nested options object forces the PDF module and copies only the password.
				// Other settings such as ExtraChecks or Timeout are not carried over.
				using (var options = new XReadOptions()) {
					options.ReadModule = ReadModuleType.Pdf;
					options.Password = mePassword;
					doc.Read(path, options);
				}
			} catch {
				// On failure, an owned temporary file is deleted and the partly built Doc disposed
				// before rethrowing.
				if (takeOwnershipOfFile && File.Exists(path))
					File.Delete(path);
				if (doc !=  null)
					doc.Dispose();
				throw;
			}

			// On success, an owned file is attached to the Doc with SetTempFile and outlives this
			// method.
			if (takeOwnershipOfFile)
				doc.SetTempFile(path);

			return InternalNewImageDocFromPDF(doc);
		}

		XImage InternalNewImageDocFromPDF(Doc doc) { //helper for InternalNewImageDocFromPDF
			XImage image = new XImage {
				mFrameCount = doc.PageCount,
				mWidth = doc.MediaBox.DirectRect.Width,
				mHeight = doc.MediaBox.DirectRect.Height,
				mHRes = 72,
				mVRes = 72,
				mReadDoc = doc,
				mReadOptions = this,
			};
			return image;
		}

                /// <summary>
                /// Does fix up after reading.
                /// </summary>
                /// <param name="aePdf">A PDF <see cref="Doc" />.</param>
		static void InternalFixUpAfterReading(Doc aePdf) {
			// A Doc with no current page is left as is. Otherwise its drawing Rect is set to the
			// MediaBox.
			if (aePdf.Page == 0)
				return;
			aePdf.Rect.SetRect(aePdf.MediaBox);
		}

		SwfImportOperation InternalGetSwfOperation(int[] IDs, bool auxDoc, out bool disposeOperation) {
			long frame = 0;
			if (mOperation != null) {
				var retOp = mOperation as SwfImportOperation;
				if (retOp == null)
					throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
				disposeOperation = false;
				return retOp;
			} else
				frame = Math.Max(1, meFrame);
			// Milliseconds become ticks in long arithmetic: 60000 ms gives 600,000,000 ticks.
			var operation = new SwfImportOperation() { Timeout = TimeSpan.FromTicks(meTimeout * TimeSpan.TicksPerMillisecond) };
			operation.ProcessingObject += (sender, e) => {
				//Prevent import into previously imported image objects
				if (IDs != null && e.Operands.at(0) == "Do" && e.Operands.length == 2) { //it's fastest to do straight atoms comparison
					string atom = e.Operands.StringAt(1);
					if (atom != null && atom.StartsWith(W.PDFRawDictionary.TempRdNameStart, StringComparison.Ordinal))
						e.Prevent = true;
				}

				// Every processed object gets the auxDoc flag and the frame captured above. Full
				// reads pass true and AddImageObject passes false.
				e.AuxDoc = auxDoc;
				e.SetFrame(frame);
			};
			// Records the ID of each processed object into IDs[0]; the last one is kept. IDs may
			// be null, in which case only SelectedID is set.
			operation.ProcessedObject += (sender, e) => {
				e.SelectedID = e.ID;
				if (IDs != null)
					IDs[0] = e.ID;
			};
			disposeOperation = true;
			return operation;
		}

		XpsImportOperation InternalGetXpsOperation(int miCanceledAtPage, out bool disposeOperation) {
			if (mOperation != null) {
				var retOp = mOperation as XpsImportOperation;
				if (retOp == null)
					throw W.PDFException.Create(PredefinedString.PImageOptionsOperationIsNotForTargetFormat);
				disposeOperation = false;
				return retOp;
			}
			XpsImportOperation retOperation = new XpsImportOperation();
			// New operations cancel at the given page; the full-document overloads pass -1. The
			// first page's ID becomes the selected object.
			retOperation.ProcessingObject += (sender, e) => e.CanceledAtPage = miCanceledAtPage;
			retOperation.ProcessedObject += (sender, e) => e.SelectedID = e.FirstPageID;
			disposeOperation = true;
			return retOperation;
		}

		void InternalRead(Doc aePdf, string path, bool clearAePdf) { InternalRead(aePdf, path, clearAePdf, -1); }
		void InternalRead(Doc aePdf, string path, bool clearAePdf, int iCanceledAtPage) {
			if (path == null)
				throw new ArgumentNullException("path", PredefinedString.PPathMayNotBeNull);
			//If clearAePdf is false, the iCanceledAtPage parameter is used only to cancel the export.
			bool disposeOperation;
			var operation = InternalGetXpsOperation(iCanceledAtPage, out disposeOperation);
			try {
				if (clearAePdf)
					aePdf.Clear();
				operation.Import(aePdf, path);
			} finally {
				if (disposeOperation)
					operation.Dispose();
			}
			// When no cancel page was given, the Doc is left on page 1. When a page was requested,
			// the position set by the import is kept.
			if (iCanceledAtPage < 1)
				aePdf.PageNumber = 1;
			InternalFixUpAfterReading(aePdf);
		}

		void InternalReadAny(Doc aePdf, string path, bool clearAePdf) {
			InternalReadAny(aePdf, path, clearAePdf, -1);
		}

		void InternalReadAny(Doc aePdf, string path, bool clearAePdf, int iCanceledAtPage) {
			if (path == null)
				throw new ArgumentNullException("path", PredefinedString.PPathMayNotBeNull);
			bool disposeOperation;
			var operation = InternalGetXpsOperation(iCanceledAtPage, out disposeOperation);
			// The operation's own password is kept and restored in the finally block, so a
			// caller-supplied operation is unchanged afterwards. The options password is used only
			// when the operation has none.
			var prevPassword = operation.Password;
			try {
				if (clearAePdf)
					aePdf.Clear();

				if (string.IsNullOrEmpty(operation.Password))
					operation.Password = mePassword;
				// ImportAny receives the timeout, which bounds the conversion of non-XPS formats.
				operation.ImportAny(aePdf, path, meTimeout);
			} finally {
				operation.Password = prevPassword;
				if (disposeOperation)
					operation.Dispose();
			}
			if (iCanceledAtPage < 1)
				aePdf.PageNumber = 1;
			InternalFixUpAfterReading(aePdf);
		}

                /// <summary>
                /// Read a converted Office document.
                /// </summary>
                /// <param name="aePdf">A PDF <see cref="Doc"/></param>
                /// <param name="path">File path of the file from which to read.</param>
		void InternalRead(Doc aePdf, string path) {
			if (path == null)
				throw new ArgumentNullException("path", PredefinedString.PPathMayNotBeNull);
			aePdf.ReadOfficeDoc(path, false, this);
		}

                /// <summary>
                /// Read SVG document.
                /// </summary>
                /// <param name="aePdf">A PDF <see cref="Doc"/>.</param>
                /// <param name="path">File path of the file from which to read.</param>
		void InternalReadSvg(Doc aePdf, string path) {
			if (path == null)
				throw new ArgumentNullException("path", PredefinedString.PPathMayNotBeNull);
			// SVG content that gives no size or font uses DefaultRect and DefaultFont.
			aePdf.ReadSVGDoc(path, false, mDefaultRect, mDefaultFont);
		}

		bool InternalReadClassic(Doc aePdf, string path, byte[] data, Stream stream, ref ImageHolder holder) {
			// When holder already has an image from detection, loading is skipped and the image is
			// reused.
			if (holder.Image == null) {
				long startStreamPos = -1;
				bool gotIt = false;
				try {
					holder.Image = new XImage();
					if (path != null)
						holder.Image.SetFile(path);
					else if (data != null)
						holder.Image.SetData(data);
					else if (stream != null) {
						// The starting position is saved only for seekable streams, so a failed
						// probe can rewind.
						if (stream.CanSeek)
							startStreamPos = stream.Position;
						holder.Image.SetStream(stream, null, true);
					}
					// An image with no frames counts as not loaded.
					if (holder.Image.FrameCount > 0)
						gotIt = true;
				} catch {
					// In probe mode (aePdf null), load errors are swallowed, so detection can go
					// on to its other tests. In read mode they propagate.
					if (aePdf != null)
						throw;
				} finally {
					// Any image that was not loaded is disposed and cleared, so holder.Image is
					// non-null only on success.
					if (!gotIt && holder.Image != null) {
						holder.Image.Dispose();
						holder.Image = null;
					}
				}
				// After a failed probe, a seekable stream is rewound for the next reader.
				if(!gotIt && aePdf == null && startStreamPos >= 0)
					stream.Position = startStreamPos;
			}
			if (aePdf != null && holder.Image != null) {
				XImage image = holder.Image;
				aePdf.Clear();
				DirectRect mediaRect = aePdf.MediaBox.DirectRect;
				// Page size in points is pixels times 72 divided by the normalised resolution.
				// With a normalised 300 dpi, 1200 by 600 pixels gives 288 by 144 points.
				mediaRect.Width = image.Width * 72 / ImageUtils.NormalizeReadResolution(image.HRes);
				mediaRect.Height = image.Height * 72 / ImageUtils.NormalizeReadResolution(image.VRes);
				aePdf.Rect.String = aePdf.MediaBox.String;
				// Each frame gets its own page, numbered 1 to FrameCount, and is drawn with the
				// PreserveTransparency setting.
				for (int i = 1, len = image.FrameCount; i <= len; i++) {
					image.Frame = i;
					aePdf.Page = aePdf.AddPage();
					aePdf.AddImageObject(image, mePreserveTransparency);
				}
				aePdf.PageNumber = 1;
			}
			// In probe mode the result tells the caller whether the source is a plain image.
			return holder.Image != null;
		}

		ReadModuleType InternalDetermineFileType(string path, byte[] data, Stream stream, bool throwIfCannotTell, bool tryBasicImageLoad, ref ImageHolder holder) {
			// Signatures are tested first and beat the extension, so a PDF saved as .jpg still
			// reads as PDF. Data of 4 bytes or fewer skips this test.
			if (data != null && data.Length > 4) {
				if (XUtils.StartsWithPdf(data))
					return ReadModuleType.Pdf;

				if (XUtils.StartsWithEps(data))
					return ReadModuleType.Eps;
			}

			MSOfficeAppType msOfficeAppType = MSOfficeAppType.None;
			bool hasOpenOfficeExtension = false;

			// The extension comes from the path, or else from FileExtension with any leading dot
			// removed, lowercased: ".SVG" gives "svg". A null or empty FileExtension leaves it
			// empty.
			string extension = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : 
				(string.IsNullOrEmpty(mFileExtension) ? mFileExtension : ((mFileExtension[0] == '.' ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant()));
			if (!string.IsNullOrEmpty(extension)) {
				if (extension == "pdf" || extension == "ai" || extension == "qt")
					return ReadModuleType.Pdf;

				if (extension == "svg" || extension == "svgz")
					return ReadModuleType.Svg;

				if (extension == "xps")
					return ReadModuleType.Xps;

				if (extension == "swf")
					return ReadModuleType.SwfVector;

				if (extension == "ps" || extension == "eps" || extension == "epsf")
					return ReadModuleType.Eps;

				// OpenOffice wins over MS Office when it is installed. Otherwise the MS Office
				// check below still runs, and the OpenOffice flag is kept for the error message.
				if (OpenOfficeUtils.IsOpenOfficeExtension(extension)) {
					hasOpenOfficeExtension = true;
					if (OpenOfficeUtils.OpenOfficeInstalled)
						return ReadModuleType.OpenOffice;
				}

				msOfficeAppType = MSOfficeUtils.ExtensionToApp(extension);
				if (msOfficeAppType != MSOfficeAppType.None && MSOfficeUtils.MSOfficeInstalled(msOfficeAppType))
					return ReadModuleType.XpsAny;
			}

			// The three callers pass this test as follows. Path: false/true, probing with the
			// path. Bytes: true/false, probing with the data. Stream: true/true plus a stream,
			// probing with the stream.
			if (!throwIfCannotTell || !tryBasicImageLoad || stream != null) {
				if (InternalReadClassic(null, throwIfCannotTell ? null : path, tryBasicImageLoad ? null : data, stream, ref holder))
					return ReadModuleType.BasicImage;
			}

			// A known Office extension whose application is missing ends detection with an error
			// naming which suite is needed, before any content scan.
			if (msOfficeAppType != MSOfficeAppType.None && hasOpenOfficeExtension)
				throw W.PDFException.Create(PredefinedString.PBothMsOfficeAndOpenOfficeRequiredButMissing);
			if (msOfficeAppType != MSOfficeAppType.None)
				throw W.PDFException.Create(PredefinedString.PMsOfficeRequiredButMissing);
			if (hasOpenOfficeExtension)
				throw W.PDFException.Create(PredefinedString.POpenOfficeRequiredButMissing);

			try {
				// For a path, up to 100,000 bytes are read for the deeper scan, and read errors
				// are ignored. Bytes and streams keep the data they already have.
				if (path != null)
					data = FileUtils.ReadPartialDataFromFile(path, 100000); //just 100k should be enough
			} catch {
			}

			// Searches for PDF and then EPS content anywhere in the sample, not just at the start.
			// Failing both, detection throws.
			if (data != null && data.Length > 4) {
				if (XUtils.ContainsPdf(data))
					return ReadModuleType.Pdf;

				if (XUtils.ContainsEps(data))
					return ReadModuleType.Eps;
			}

			throw W.PDFException.Create(PredefinedString.PCannotDetermineFileType);
		}

		/// <summary>
		/// Carries an image that detection loaded on to InternalReadClassic. It is passed by ref so
		/// the callee's assignment reaches the caller, and default(ImageHolder) holds no image.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		struct ImageHolder: IDisposable {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] XImage mImage;

			public XImage Image {
				get { return mImage; }
				set { mImage = value; }
			}

			/// <summary>
			/// Disposes and clears the image if there is one, so later calls and the default value
			/// do nothing.
			/// </summary>
			public void Dispose() {
				if (Image != null) {
					Image.Dispose();
					Image = null;
				}
			}
		}
	}
}
