/*
 * Connects managed code to a native Gecko process and uses it to place rendered HTML in a
 * document. ABCGeckoExe parses a pipe-separated startup argument into an error buffer, a version,
 * a lookup function and a context. It then asks that lookup function for each native entry point
 * by index and wraps each one as a delegate. DocAddGecko may first save HTML or download a page to
 * a temp file, then reads page size and options from the document and drives a GeckoRpc render
 * with retries before attaching the image. GeckoError turns a result code plus optional native
 * error text into a message.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf14.Internal.BinaryFilter;

namespace WebAlvetor.ABCpdf14.Internal.Gecko {
	/// <summary>
	/// Wraps the native Gecko functions, which are obtained through a single lookup function.
	/// </summary>
	internal sealed partial class ABCGeckoExe {
		/// <summary>
		/// Each delegate type below matches a native entry point, and the constructor fills each
		/// field through GetFunction, so none is usable before construction succeeds.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate GeckoResult GetXULVersionProc(out int p0, out int p1, out int p2, out int p3, GeckoWorker.ErrString p4, IntPtr p5);
		private GetXULVersionProc getXULVersion;
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate GeckoResult AddImageUrlProc([MarshalAs(UnmanagedType.LPWStr)]string p0, double p1, double p2, byte[] p3, uint p4, GeckoWorker.ABCGecko_DataCallback p5, IntPtr p6, GeckoWorker.ErrString p7, IntPtr p8);
		private AddImageUrlProc addImageUrl;
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate GeckoResult RetireProc();
		private RetireProc retire;
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate void GetStringProc(GeckoWorker.ReturnString p0, IntPtr p1);
		private GetStringProc getProfileBase;
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate GeckoResult SetStringProc([MarshalAs(UnmanagedType.LPWStr)]string p0);
		private SetStringProc setProfileBase;
		/// <summary>
		/// These share the string getter and setter signatures declared above and are looked up as
		/// indices 7 to 10.
		/// </summary>
		private GetStringProc getXULRunnerDirectory;
		private SetStringProc setXULRunnerDirectory;
		private GetStringProc getPrefFile;
		private SetStringProc setPrefFile;
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		[return: MarshalAs(UnmanagedType.U1)]
		private delegate bool BoolProc();
		private BoolProc canDetectPrinters;

		/// <summary>
		/// Err is the native address of an error buffer and ErrSize its capacity; the constructor
		/// fills both and accepts a size only from 64 to 0x8000.
		/// </summary>
		public struct ErrorHandler {
			public IntPtr Err;
			public int ErrSize;
		}

		/// <summary>
		/// The single native lookup entry point: the request kind picks the action, and the context
		/// parsed from the argument is passed on every call.
		/// </summary>
		private GetFunctionProc getFunction;
		private IntPtr context;
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate IntPtr GetFunctionProc(IntPtr p0, GetFunctionRequest p1, int p2, GeckoWorker.ReturnString p3, IntPtr p4, [MarshalAs(UnmanagedType.BStr)]out string p5);


		/// <summary>
		/// Expected layout is "errAddress errSize|version|lookupAddress|context". The text before
		/// the first '|' holds the address and size split by a space, and the version must equal
		/// 14101. The error and lookup addresses must be nonzero, and the context is the remainder
		/// after the fourth field.
		/// </summary>
		public ABCGeckoExe(string arg, ref ErrorHandler errHandler) {
			if (arg == null)
				throw new ArgumentNullException(am.bkj(1512876198));
			//	Parsing string
			int cut = arg.IndexOf('|');
			// The space is searched only inside the first field; if there is no '|', or it is at
			// index 0, com stays -1 and the argument is rejected.
			int com = cut <= 0 ? -1 : arg.IndexOf(' ', 0, cut);
			IntPtr ptr;
			if (com < 0 || !Utilities.ParseAddress(arg, 0, com, out ptr))
				throw new ArgumentException(am.bkj(1512876221));
			if (ptr == IntPtr.Zero)
				throw new ArgumentNullException(am.bkj(1512876160));
			// The size is the text between the space and the first '|'.
			if (!Utilities.TryParseInt32(arg.Substring(com + 1, cut - (com + 1)), out errHandler.ErrSize))
				throw new ArgumentException(am.bkj(1512876190));
			if (errHandler.ErrSize < 64 || errHandler.ErrSize > 0x8000)
				throw new ArgumentException(am.bkj(1512876134));
			errHandler.Err = ptr;
			// Without a second '|', next is negative and parsing stops before Substring runs.
			int next = arg.IndexOf('|', cut + 1);
			int vers = 0;
			if (next < 0 || !Utilities.TryParseInt32(arg.Substring(cut + 1, next - (cut + 1)), out vers))
				throw new ArgumentException(am.bkj(1512876110));
			if (vers != 14101)
				throw new ArgumentException(am.bkj(1512876071) + vers + am.bkj(1512876033) + 14101 + am.bkj(1512876055));
			cut = arg.IndexOf('|', next + 1);
			if (!Utilities.ParseAddress(arg, next + 1, cut - (next + 1), out ptr))
				throw new ArgumentException(am.bkj(1512876524));
			if (ptr == IntPtr.Zero)
				throw new ArgumentNullException(am.bkj(1512876489));
			int pos = cut + 1;
			if (!Utilities.ParseAddress(arg, pos, arg.Length - pos, out this.context))
				throw new ArgumentException(am.bkj(1512876507));
			//	Create the GetDelegate
			this.getFunction = (GetFunctionProc)SafeUtils.Marshal_GetDelegateForFunctionPointer(ptr, typeof(GetFunctionProc));
			//	Create all the subsequent delegates using the GetDelegate
			GetFunction(out this.getXULVersion, 2); GetFunction(out this.addImageUrl, 3); GetFunction(out this.retire, 4); GetFunction(out this.getProfileBase, 5);
			// Indices 2 to 11 select the native functions; getFunction must already be set, since
			// every lookup goes through it.
			GetFunction(out this.setProfileBase, 6); GetFunction(out this.getXULRunnerDirectory, 7); GetFunction(out this.setXULRunnerDirectory, 8); GetFunction(out this.getPrefFile, 9);
			GetFunction(out this.setPrefFile, 10); GetFunction(out this.canDetectPrinters, 11);
		}

		/// <summary>
		/// Exceptions built from native error text use these options, so they are not logged.
		/// </summary>
		private PDFException.Options NoLogOptions() {
			return new PDFException.Options() { NoLog = true };
		}

		/// <summary>
		/// Native error text is checked before the returned pointer, so a reported error wins over
		/// a null result; a null pointer with no error still throws.
		/// </summary>
		private void GetFunction<T>(out T func, int index) where T : class {
			string err;
			IntPtr ret = this.getFunction(this.context, GetFunctionRequest.GetFunction, index, null, IntPtr.Zero, out err);
			if (err != null)
				throw NoLogOptions().Create(err);
			if (ret == IntPtr.Zero)
				throw new ArgumentNullException(am.bkj(1512876453));
			func = (T)(object)SafeUtils.Marshal_GetDelegateForFunctionPointer(ret, typeof(T));
		}
		#region Raw
		/// <summary>
		/// A first call with index -1 returns the argument count as the pointer value. Each
		/// argument is then fetched by index through a ReturnStr callback. Any native error throws,
		/// and so does a null argument; a count of zero gives an empty array.
		/// </summary>
		public string[] GetArgs() {
			string err;
			IntPtr result = getFunction(context, GetFunctionRequest.GetArguments, -1, null, IntPtr.Zero, out err);
			string[] res = null;
			if (err == null) {
				var returnString = new GeckoWorker.ReturnStr();
				res = new string[result.ToInt32()];
				for (int i = 0; i < res.Length; i++) {
					result = getFunction(context, GetFunctionRequest.GetArguments, i, returnString.GetDelegate(), IntPtr.Zero, out err);
					if (err != null) break;
					if (returnString.V == null) throw new ArgumentNullException(am.bkj(1512876464));
					res[i] = returnString.V;
				}
			}
			if (err != null)
				throw NoLogOptions().Create(err);
			return res;
		}
		/// <summary>
		/// Native error text comes back through the ErrStr callback and is handed out as outErr
		/// rather than thrown; the caller decides what the code means.
		/// </summary>
		public GeckoResult GetXULVersion(out int major, out int minor, out int build, out int rev, out string outErr) {
			GeckoWorker.ErrStr errHandler = new GeckoWorker.ErrStr();
			GeckoResult result = getXULVersion(out major, out minor, out build, out rev, errHandler.GetDelegate(), IntPtr.Zero);
			outErr = errHandler.V;
			return result;
		}
		/// <summary>
		/// options must not be null, because its length is passed alongside it.
		/// </summary>
		public GeckoResult AddImageUrl(string url, double pageWidthMm, double pageHeightMm, byte[] options, GeckoWorker.ABCGecko_DataCallback onData, IntPtr onDataContext, out string outErr) {
			GeckoWorker.ErrStr errHandler = new GeckoWorker.ErrStr();
			GeckoResult result = addImageUrl(url, pageWidthMm, pageHeightMm, options, (uint)options.Length, onData, onDataContext, errHandler.GetDelegate(), IntPtr.Zero);
			outErr = errHandler.V;
			return result;
		}
		public GeckoResult Retire() { return retire(); }
		/// <summary>
		/// The native side delivers the string through the callback; the result is whatever it
		/// reported, and null if it never called back.
		/// </summary>
		public string GetProfileBase() {
			var returnString = new GeckoWorker.ReturnStr();
			getProfileBase(returnString.GetDelegate(), IntPtr.Zero);
			return returnString.V;
		}
		public GeckoResult SetProfileBase(string v) { return setProfileBase(v); }
		public string GetXULRunnerDirectory() {
			var returnString = new GeckoWorker.ReturnStr();
			getXULRunnerDirectory(returnString.GetDelegate(), IntPtr.Zero);
			return returnString.V;
		}
		public GeckoResult SetXULRunnerDirectory(string v) { return setXULRunnerDirectory(v); }
		public string GetPrefFile() {
			var returnString = new GeckoWorker.ReturnStr();
			getPrefFile(returnString.GetDelegate(), IntPtr.Zero);
			return returnString.V;
		}
		public GeckoResult SetPrefFile(string v) { return setPrefFile(v); }
		public bool CanDetectPrinters() { return canDetectPrinters(); }
		#endregion
	}

	internal sealed partial class DocAddGecko {
		private NDoc doc;
		private NHtmlOptions htmlOptions;
		private HtmlManagedOptions managedOptions;
		private int browserWidth;
		private Exception exception;
		/// <summary>
		/// A width of zero means the render width is derived from the media type in AddUrl.
		/// </summary>
		public DocAddGecko(NDoc doc, HtmlManagedOptions managedOptions, int width) {
			this.doc = doc;
			this.htmlOptions = new NHtmlOptions(this.doc);
			this.managedOptions = managedOptions;
			this.browserWidth = width;
		}

		public Exception Exception {
			get { return this.exception; }
		}
		/// <summary>
		/// The writer is disposed before AddUrl runs, so the file is complete on disk; the temp
		/// file is removed once AddUrl returns.
		/// </summary>
		public int AddHtml(string html) {
			using (var f = new TempFile(am.bkj(1512876431))) {
				using (var sw = new StreamWriter((Stream)f.GetFileStream(), Encoding.UTF8))
					sw.Write(html);
				return AddUrl(new Uri(f.Path).AbsoluteUri);
			}
		}
		private sealed partial class PageInfo {
			/// <summary>
			/// Filled by the ReadData callback during the first AddImageUrlGecko call, then used to
			/// size and configure the render.
			/// </summary>
			public byte[] Options;
			public double Width;
			public double Height;
		}
		/// <summary>
		/// Returns the new item index, or 0 on failure, with the reason stored in Exception rather
		/// than thrown.
		/// </summary>
		public int AddUrl(string url) {
			if (string.IsNullOrEmpty(url)) {
				this.exception = PDFException.Create(am.bkj(1512876443));
				return 0;
			}
			double width;
			// Widths become points at 72 per 96 pixels, so a browser width of 800 turns into 600.
			if (this.browserWidth == 0) {
				switch ((MediaType)this.htmlOptions.Media) {
					case MediaType.Print:
						// Print media uses the document rectangle width, which is already in
						// points.
						width = new NRect.D(this.doc.Rect).Width;
						break;
					case MediaType.Screen:
						width = this.htmlOptions.InitialWidth * 72.0 / 96.0;
						break;
					default:
						this.exception = PDFException.Create(am.bkj(1512876386));
						return 0;
				}
			} else {
				width = this.browserWidth * 72.0 / 96.0;
			}
			//Check for and load custom headers
			string customHeaders = this.htmlOptions.HttpAdditionalHeaders;
			//Check for type of media
			var mediaType = (MediaType)this.htmlOptions.Media;
			//Download the page first for screen media, HTTP POST or custom headers
			System.Net.HttpStatusCode status = 0;
			TempFile file = null;
			GeckoRpc synchroniser = null;
			GeckoRpc.AddUrlProgress progress = null;
			try {
				// Screen media, a request method of 1 and custom headers all need a local copy, so
				// the page is downloaded first.
				if (mediaType == MediaType.Screen || this.htmlOptions.RequestMethod == 1 || ABCWebClient.HasHeaders(customHeaders)) {
					file = new TempFile(am.bkj(1512876431));
					using (var httpclient = new ABCWebClient(this.htmlOptions, am.bkj(1512876365), customHeaders)) {
						using (var s = new System.IO.FileStream(file.Path, System.IO.FileMode.OpenOrCreate)) {
							// Only screen media passes the download through SheetPoisonFilter.
							httpclient.DownloadHtmlToFile(url, s, mediaType == MediaType.Screen ? new IBinaryFilter[] { new SheetPoisonFilter() } : null);
						}
						var response = httpclient.Response as System.Net.HttpWebResponse;
						if (response != null)
							status = response.StatusCode;
					}
					url = new Uri(file.Path).AbsoluteUri; //Its an absolute URI to allow for spaces in file names, this makes sure its escapes
				}
				PageInfo data = new PageInfo();
				data.Height = data.Width = 0;
				data.Options = null;
				string err = null;
				NDoc result = this.doc;
				// This first call passes only the width and lets data.ReadData report the page
				// width, height and options that the render needs.
				result.AddImageUrlGecko(width, 0, null, -201504, new ManagedDelegate(data.ReadData), IntPtr.Zero, out err);

				int itemIndex = 0;
				if (err == null) {
					//	Create the proxy target (on its own thread)
					double pos_w = data.Width * 127.0 / 360.0 + 0.001;
					double pos_h = data.Height * 127.0 / 360.0 + 0.001;
					bool loading = this.doc.GetInfoBool(0, am.bkj(1512876316));
					synchroniser = new GeckoRpc(this.htmlOptions, this.managedOptions);
					progress = new GeckoRpc.AddUrlProgress(synchroniser, url, data.Options, pos_w, pos_h);
					progress.Start(loading);
					//	Wait till render completes
					int retry = this.managedOptions != null ? this.managedOptions.PoolRetryCount : 3;
					// Each pass takes any exception from the synchroniser and, if there is none,
					// replaces the previously added item with a fresh image. It stops on success
					// or when retries run out; otherwise it tries progress.Retry, then continues
					// if the synchroniser failed, and otherwise restarts the render.
					while (true) {
						this.exception = synchroniser.Exception;
						if (this.exception == null) {
							err = null;
							//	Remove the item we're replacing
							if (itemIndex != 0)
								this.doc.DeleteItem(itemIndex);
							//	Connect the image to the page
							try { itemIndex = this.doc.AddImageUrlGecko(data.Width, data.Height, data.Options, (int)status, new ManagedDelegate(progress.ReadData), IntPtr.Zero, out err); } catch (Exception ex) { this.exception = ex; }
						}
						//	Leave the loop if something finished
						if ((err == null && this.exception == null) || retry-- <= 0)
							break;
						//	Attempt to retry
						if (progress.Retry()) continue;
						//	If there was an exception on Retry, then the progress object is irrelevant
						if (synchroniser.Exception != null) continue;
						//	Otherwise restart the render
						if (err != am.bkj(1512877798)) break;
						// A full restart happens only for that specific error text; the old
						// progress is completed as unsuccessful and disposed before a new one
						// starts.
						progress.Complete(false); progress.Dispose();
						progress = new GeckoRpc.AddUrlProgress(synchroniser, url, data.Options, pos_w, pos_h);
						progress.Start(loading);
					}
					//	We're done with synchronisation
					progress.Complete(true); progress.Dispose(); progress = null;
				}
				//	If error remains at this point then it's a real error and we fail.
				if (err != null && (synchroniser == null || synchroniser.Exception == null || err != am.bkj(1512877760)))
					this.exception = PDFException.Create(err, synchroniser == null ? null : synchroniser.Exception);
				else if (synchroniser.Exception != null && (err != null || this.exception != null))
					this.exception = synchroniser.Exception;
				// itemIndex is returned even when an error was recorded above, so callers should
				// check Exception as well.
				return itemIndex;
			} finally {
				// THIS CODE WILL ENSURE TEMP FILE IS ALWAYS DELETED
				if (file != null)
					file.Dispose();
				// Still set only if the loop was left by an exception, since the normal path
				// disposes it and clears it.
				if (progress != null)
					progress.Dispose();
			}
		}
	}

	/// <summary>
	/// This class maps a result code to an error message.
	/// </summary>
	internal static class GeckoError {
		/// <summary>
		/// Whether the result code shows success.
		/// </summary>
		public static bool Succeeded(GeckoResult result) {
			// Only OK counts as success.
			return result == GeckoResult.OK;
		}
		/// <summary>
		/// Known codes map to a fixed message, and any native text is appended after a separator.
		/// For codes outside the switch, the native text alone is returned, or a default message if
		/// there is none.
		/// </summary>
		public static string GetResultMessage(GeckoResult result, string err, GeckoWorker.BaseOptions options) {
			string code = null;
			switch (result) {
				case GeckoResult.OK:
					code = am.bkj(1512877730);
					break;
				case GeckoResult.Fail:
					code = am.bkj(1512877722);
					break;
				case GeckoResult.Retiring:
					code = am.bkj(1512877681);
					break;
				case GeckoResult.PageLoadFailed:
					code = am.bkj(1512877611);
					break;
				case GeckoResult.TimedOut:
					code = am.bkj(1512878015);
					break;
				case GeckoResult.Crashed:
					code = am.bkj(1512877978);
					break;
				// The message depends on whether a Gecko preference file was configured.
				case GeckoResult.InitFailed:
					// The Mozilla initialisation failed
					if (options == null || string.IsNullOrEmpty(options.GeckoPrefFile)) {
						code = am.bkj(1512877918);
					} else {
						code = am.bkj(1512877225);
					}
					break;
				case GeckoResult.RenderFailed:
					code = am.bkj(1512877075);
					break;
				case GeckoResult.RenderTerminated:
					code = am.bkj(1512877517);
					break;
			}
			// A code message is returned alone when err is null or empty.
			if (code != null) {
				if (!string.IsNullOrEmpty(err))
					return code + am.bkj(1512986946) + err;
				return code;
			}
			if (!string.IsNullOrEmpty(err))
				return err;
			// No known code and no native text remain, so a generic message is returned.
			return am.bkj(1512877492);
		}
	}
}
