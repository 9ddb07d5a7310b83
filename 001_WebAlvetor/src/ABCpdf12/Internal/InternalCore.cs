/*
 * Connects managed code to the native PDF engine for rendering, error reporting, page geometry,
 * extraction flags and path export. OperationSentry packs a callback into a parameter string and
 * runs a native render or save. It keeps the callback reachable until the call returns and turns
 * any returned error text into a PDFException; output to a stream goes through a temporary file.
 * PDFException and its nested Options build, wrap and log exceptions, and can copy them into a
 * shared debug log with a size cap. PageData derives a page box and transform from a page's crop
 * or media box, user unit, page matrix and rotation, and PageTextParams packs extraction choices
 * into a bit field. PathObject turns a tessellated path into transformed geometry plus fill and
 * stroke data, sharing pattern tiles through an image cache.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32.SafeHandles;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;

namespace WebAlvetor.ABCpdf12.Internal
{
    #region OperationSentry
    /// <summary>
    /// Internal structure wraps a render callback and passes it to the native render and save operations.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct OperationSentry
    {
        // DECLARATIONS ---------------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] OperationCallbackDelegate mCallback;

        // CONSTRUCTORS ---------------------------------------------------------------------------
        public OperationSentry(OperationCallbackDelegate callback)
        {
            // Only the delegate is stored and the struct has no other state, so copies of the
            // struct share the same callback.
            mCallback = callback;
        }

        // METHODS --------------------------------------------------------------------------------
        public string GetCallbackDataString()
        {
            // The callback reaches native code only as the string Utilities.GetFuncPtrString
            // produces for it, which is why KeepAlive has to follow each native call that uses
            // this string.
            return Utilities.GetFuncPtrString(mCallback);
        }

        /// <summary>
        /// Builds the native parameter list by appending cb and a keys to the path: a path p gives
        /// p, then "&amp;cb=" and the callback string, then "&amp;a=" with the a value left empty.
        /// </summary>
        public string GetParameterString(string filepath)
        {
            return filepath + "&cb=" + GetCallbackDataString() + "&a=";
        }

        /// <summary>
        /// Same as the one-argument form, but inserts an aa key carrying the string for handler
        /// between cb and a; RenderSave passes null here when prepare is false.
        /// </summary>
        public string GetParameterString(string filepath, ManagedDelegate handler)
        {
            return filepath + "&cb=" + GetCallbackDataString() + "&aa=" + Utilities.GetFuncPtrString(handler) + "&a=";
        }

        /// <summary>
        /// Marks the callback as reachable up to this point. The native call receives only a
        /// string, so nothing else would keep the delegate alive while that call is still running.
        /// </summary>
        public void KeepAlive()
        {
            GC.KeepAlive(mCallback);
        }

        /// <summary>
        /// Shared by both RenderSave overloads. The path first goes through XPath.DemandWrite,
        /// which takes it by ref and so may change it, before the parameter list is built from it.
        /// A null or empty result from the native call means success; any other text becomes a
        /// thrown PDFException.
        /// </summary>
        private void RenderSaveCore(NIndirectObject obj, NRenderOpts opts, string filepath, ManagedDelegate handler)
        {
            XPath.DemandWrite(ref filepath);
            string plist = GetParameterString(filepath, handler);
            string errors = obj.RenderSave(plist, opts);
            // Both the handler and the callback must stay reachable until RenderSave returns, so
            // these calls come after it and before the error check.
            GC.KeepAlive(handler);
            KeepAlive();

            if (String.IsNullOrEmpty(errors) == false)
            {
                throw PDFException.Create(errors);
            }
        }

        public void RenderSave(NIndirectObject obj, NRenderOpts opts, string filepath, bool prepare)
        {
            // With prepare false no handler is passed; otherwise the shared PrepareAlwaysMethod is
            // used.
            RenderSaveCore(obj, opts, filepath, prepare == false ? null : XUtils.RenderPreparer.PrepareAlwaysMethod);
        }

        /// <summary>
        /// Renders into a temporary file whose extension comes from filetype, then copies that file
        /// into output. For example "x.png" gives a ".png" temp file, while a bare "png" gives no
        /// extension because Path.GetExtension needs a dot. PDFExceptions pass through unchanged,
        /// any other failure is transcoded, and the temp file is disposed on every path.
        /// </summary>
        public void RenderSave(NIndirectObject obj, NRenderOpts opts, string filetype, Stream output, bool prepare)
        {
            TempFile temp = null;
            try
            {
                temp = new TempFile(Path.GetExtension(filetype));
                // The preparer gets both the output stream and the temp path, so it can act on
                // output before the copy below.
                XUtils.RenderPreparer preparer = prepare == false ? null : new XUtils.RenderPreparer(output, temp.Path);

                RenderSaveCore(obj, opts, temp.Path, preparer == null ? null : preparer.PrepareMethod);

                using (FileStream file = new FileStream(temp.Path, FileMode.Open, FileAccess.Read))
                {
                    // When the preparer reports that it prepared output, the earlier contents are
                    // discarded so the copy starts from an empty stream; otherwise output is not
                    // truncated first.
                    if (preparer != null && preparer.Prepared == true)
                    {
                        output.SetLength(0);
                    }

                    // The temp file is opened read-only only after the native side has returned
                    // from writing it.
                    FileUtils.StreamToStream(file, output);
                }
            }
            catch (PDFException)
            {
                // Rethrown as is, so native error text is not wrapped a second time by the general
                // catch below.
                throw;
            }
            catch (Exception ex)
            {
                throw PDFException.Transcode(ex);
            }
            finally
            {
                // temp stays null when the TempFile constructor throws, so disposal is skipped in
                // that case.
                if (temp != null)
                    temp.Dispose();
            }
        }

        /// <summary>
        /// Makes two native calls: the first reports width, height and pixel format, and the second
        /// writes pixels of that size straight into the locked bitmap buffer. Once the bitmap
        /// exists, any failure disposes it before the exception leaves, so callers receive either a
        /// finished bitmap they own or an exception.
        /// </summary>
        public Bitmap RenderGetBitmap(NIndirectObject obj, NRenderOpts opts)
        {
            int x, y, pixelFormat;
            string errors = obj.GetRenderBitmapInfo(opts, out pixelFormat, out x, out y);

            if (String.IsNullOrEmpty(errors) == false)
            {
                throw PDFException.Create(errors);
            }

            Bitmap bitmap = null;

            try
            {
                // Bitmap throws for a non-positive size or an unsupported format; the catch below
                // turns that into a PDFException.
                bitmap = new Bitmap(x, y, (PixelFormat)pixelFormat);
                // BITMAP_ALLOCATION takes the file path position in the parameter list, since the
                // output here goes into locked memory rather than a file.
                string plist = GetParameterString(Internal.Utilities.BITMAP_ALLOCATION);
                BitmapData data = null;
                try
                {
                    // The native renderer receives the format, width, height, stride and Scan0 of
                    // this exact lock, so rows are written with the bitmap's real stride.
                    data = bitmap.LockBits(new Rectangle(0, 0, x, y), ImageLockMode.WriteOnly, (PixelFormat)pixelFormat);
                    errors = obj.RenderBitmap(plist, opts, (int)data.PixelFormat, data.Width, data.Height, data.Stride, data.Scan0);
                }
                finally
                {
                    // Unlocks even when RenderBitmap throws; data is still null if LockBits itself
                    // failed, so nothing is unlocked then.
                    if (data != null)
                    {
                        bitmap.UnlockBits(data);
                    }
                }

                KeepAlive();

                if (String.IsNullOrEmpty(errors) == false)
                {
                    throw PDFException.Create(errors);
                }

                // Runs only after a render with no error text.
                XUtils.RenderUpdatePalette(bitmap);
            }
            catch (Exception ex)
            {
                // Disposes the partly built bitmap first, then keeps PDFExceptions as they are and
                // transcodes anything else.
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
                if (ex is PDFException)
                {
                    throw;
                }
                throw PDFException.Transcode(ex);
            }

            return bitmap;
        }
    }
    #endregion

    #region PDFException
    /// <summary>
    /// The private constructors mean instances come only from the static factories below, which go
    /// through Options for message tidying, logging and HResult. RetryTask is the one extra field
    /// and is serialized under the key "A".
    /// </summary>
    [Serializable()]
    public sealed class PDFException : System.ApplicationException
    {
        // DECLARATIONS ---------------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mRetryTask;

        // CONSTRUCTORS ---------------------------------------------------------------------------
        private PDFException() : base()
        {
        }
        private PDFException(string message) : base(message)
        {
        }
        private PDFException(string message, Exception ex) : base(message, ex)
        {
        }

        // CONSTRUCTORS - SERIALIZATION -----------------------------------------------------------
        internal PDFException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // Reads back the value GetObjectData wrote under the same key; the two keys must
            // change together, or GetInt32 fails during deserialization.
            mRetryTask = info.GetInt32("A");
        }
        [System.Security.SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("A", mRetryTask);
        }

        // PROPERTIES -----------------------------------------------------------------------------
        internal int RetryTask { get { return mRetryTask; } set { mRetryTask = value; } }

        // METHODS --------------------------------------------------------------------------------
        #region Throw, GetErrorMessage, Transcode, CreateSimple, Create
        internal static void Throw(string msg, int hr)
        {
            // A null msg falls back to a fixed wrapper message. The exception is built from msg
            // and hr with no inner exception and is always thrown, never returned.
            Options options = new Options();
            throw options.Create(msg ?? "ABCpdf.NET Wrapper Error", hr, null);
        }
        /// <summary>
        /// Native callback that supplies the system text for an error code. It returns MinusOnePtr
        /// when Win32Exception gives no text, or when that text only ends with the code itself:
        /// "(0x", the code in uppercase hex and a ')' among the last four characters. Any other
        /// text is handed back through NDoc.GenericStrCallback. For example code 5 formats as
        /// "0005", so a message ending "(0x0005)" counts as carrying no specific text.
        /// </summary>
        internal static IntPtr GetErrorMessage(IntPtr hr, GStrFunc fx, IntPtr a)
        {//returns MinusOnePtr where there is no specific error message
            int errorCode = (int)hr.ToInt64();
            string message = new System.ComponentModel.Win32Exception(errorCode).Message;

            if (string.IsNullOrEmpty(message))
                return Utilities.MinusOnePtr;

            int endIndex = message.LastIndexOf(')');
            if (endIndex >= 4 && endIndex >= message.Length - 4)
            {
                // X4 pads to at least four digits, so 5 becomes "0005", while a negative code
                // prints all eight digits.
                string httpStatus = errorCode.ToString("X4");
                // The length test keeps both CompareOrdinal offsets at zero or above. The two
                // comparisons then check the hex digits just before ')' and "(0x" just before
                // those digits.
                if (endIndex >= httpStatus.Length + 3 && string.CompareOrdinal(message, endIndex - httpStatus.Length, httpStatus, 0, httpStatus.Length) == 0 && string.CompareOrdinal(message, endIndex - httpStatus.Length - 3, "(0x", 0, 3) == 0)
                {
                    return Utilities.MinusOnePtr;
                }
            }

            return NDoc.GenericStrCallback(fx, a, message);
        }
        /// <summary>
        /// Each static factory here makes a fresh Options whose NoLog is false, so every exception
        /// built through these factories is logged when XSettings.LogErrors is set.
        /// </summary>
        internal static Exception Transcode(Exception src)
        {
            Options options = new Options();
            return options.Transcode(src);
        }
        internal static Exception Transcode(string msg, string msgtarget, Exception ex)
        {
            Options options = new Options();
            return options.Transcode(msg, msgtarget, ex);
        }
        internal static Exception TranscodeTarget(string msg, string msgtarget, Exception ex)
        {
            Options options = new Options();
            return options.TranscodeTarget(msg, msgtarget, ex);
        }
        /// <summary>
        /// With no inner exception given, the HResult comes from the last Win32 error through
        /// Options.Create(string).
        /// </summary>
        internal static Exception Create(string msg)
        {
            Options options = new Options();
            return options.Create(msg);
        }
        internal static Exception Create(string msg, Exception ex)
        {
            Options options = new Options();
            return options.Create(msg, ex);
        }
        internal static Exception Create(string msg, int hr, Exception ex)
        {
            Options options = new Options();
            return options.Create(msg, hr, ex);
        }
        #endregion

        // INTERNAL METHODS -----------------------------------------------------------------------
        #region GetFullMessage, GetHRForException
        internal static string GetFullMessage(Exception ex)
        {
            // Walks the exception and up to 19 inner exceptions, joining non-empty messages with
            // single spaces. For a level with Data entries it adds " [" and then a key=>value pair
            // per entry, each followed by a space. A null value prints as null, a string in single
            // quotes, a byte array as [base64] plus Base64 text, and any other value as ? and its
            // type name. For example "Failed" with Data page="3" gives "Failed [page=>'3' ".
            StringBuilder fullTexts = new StringBuilder();
            for (int i = 0; i < 20; ++i)
            {
                if (ex == null)
                    break;
                if (ex.Message.Length > 0)
                {
                    if (i != 0)
                        fullTexts.Append(' ');
                    fullTexts.Append(ex.Message);
                }
                if (ex != null && ex.Data.Count > 0)
                {
                    fullTexts.Append(" [");
                    foreach (DictionaryEntry de in ex.Data)
                    {
                        fullTexts.Append($"{(de.Key.ToString())}=>");
                        if (de.Value == null)
                            fullTexts.Append("null");
                        else if (de.Value is string ss)
                            fullTexts.Append($"'{ss}'");
                        else if (de.Value is byte[] bb)
                            fullTexts.Append($"[base64]{Convert.ToBase64String(bb)}");
                        else
                            fullTexts.Append($"?{de.Value.GetType().ToString()}");

                        fullTexts.Append(' ');
                    }
                }
                // A null inner exception ends the loop at the top of the next pass; the 20-pass
                // cap bounds the output for long chains.
                ex = ex.InnerException;
            }
            return fullTexts.ToString();
        }
        internal static int GetHRForException(Exception ex)
        {
            // Returns the exception's own HResult without mapping; for a PDFException this is the
            // value set by Options.Create(string, int, Exception).
            return ex.HResult;
        }
        #endregion

        // DELEGATES ------------------------------------------------------------------------------
        internal delegate void ThrowDelegate([MarshalAs(UnmanagedType.LPWStr)] string msg, int hr);

        // STRUCTURES -----------------------------------------------------------------------------
        // provides two version of exception creation, one for the supplied exception and one for the hr or last win32 error
        [StructLayout(LayoutKind.Auto)]
        internal struct Options
        {
            // DECLARATIONS -----------------------------------------------------------------------
            public bool NoLog;
            /// <summary>
            /// Shared by all Options values and threads, and writers lock on the builder itself.
            /// While it is null, AppendLog and TidyUp do nothing.
            /// </summary>
            public static StringBuilder DebugLog;

            // METHODS ----------------------------------------------------------------------------
            [return: NotNullIfNotNull("src")]
            public Exception Transcode(Exception src)
            {
                // UseAppExceptions returns true, so execution continues past this block. A
                // PDFException comes back unchanged; anything else is wrapped with the same
                // message and the source as its inner exception, logged unless NoLog is set, and
                // appended to DebugLog.
                if (UseAppExceptions() == false)
                {
                    if (NoLog == false && XSettings.LogErrors)
                        Log.Error(GetFullMessage(src));
                    return src;
                }

                PDFException dest = src as PDFException;
                if (dest != null)
                    return dest;

                dest = new PDFException(src.Message, src);
                if (NoLog == false && XSettings.LogErrors)
                {
                    Log.Error(GetFullMessage(dest));
                }
                AppendLog(dest);
                return dest;
            }
            /// <summary>
            /// When ex is a PDFException, the result is a new exception whose message is msgtarget
            /// followed by ex's message, keeping ex's HResult and inner exception. Any other ex,
            /// null included, becomes the inner exception of a new exception built from msg.
            /// </summary>
            public Exception Transcode(string msg, string msgtarget, Exception ex)
            {
                PDFException txe = ex as PDFException;
                if (txe == null)
                    return Create(msg, ex);
                else
                    return Create(msgtarget + txe.Message, txe.HResult, txe.InnerException);
            }
            /// <summary>
            /// Like Transcode, but first unwraps one level of TargetInvocationException,
            /// TargetParameterCountException or TargetException that has an inner exception. This
            /// way an error thrown inside a method called through reflection keeps its own message
            /// and HResult. ex must not be null, since its InnerException is read before any null
            /// check.
            /// </summary>
            public Exception TranscodeTarget(string msg, string msgtarget, Exception ex)
            {
                PDFException txe = ex as PDFException;

                if (txe == null && ex.InnerException != null && (ex is TargetInvocationException || ex is TargetParameterCountException || ex is TargetException))
                {
                    ex = ex.InnerException;
                    txe = ex as PDFException;
                }

                if (txe == null)
                    return Create(msg, ex);
                else
                    return Create(msgtarget + txe.Message, txe.HResult, txe.InnerException);
            }
            /// <summary>
            /// Takes the HResult from the last Win32 error, so it must run before any other call
            /// that could overwrite that error code.
            /// </summary>
            public Exception Create(string msg)
            {
                return Create(msg, SafeUtils.Marshal_GetHRForLastWin32Error(), null);
            }
            /// <summary>
            /// With no inner exception, it first tries to derive one from a "(0x...)" code in msg
            /// and, if that works, recurses with it as the inner exception. The message is then
            /// tidied by VetMessage and wrapped in a PDFException, because UseAppExceptions returns
            /// true. The result is logged unless NoLog is set and appended to DebugLog.
            /// </summary>
            public Exception Create(string msg, Exception ex)
            {
                // with no exception involved we check if we can create something useful from last win32 error code
                if (ex == null)
                {
                    Exception win32Exception = GetExceptionForHR(msg);
                    if (win32Exception != null)
                        return Create(msg, win32Exception);
                }

                // now we have an exception involved (or a lack of it if we couldn't get something useful above)
                msg = VetMessage(msg);
                Exception dest = UseAppExceptions() ? new PDFException(msg, ex) : new Exception(msg, ex);
                if (NoLog == false && XSettings.LogErrors)
                {
                    Log.Error(GetFullMessage(dest));
                }

                AppendLog(dest);
                return dest;
            }
            /// <summary>
            /// With no exception supplied, one is derived from hr; COMException results come back
            /// as null, which lets Create(string, Exception) still try the code in the message. The
            /// resulting PDFException then takes hr as its HResult, replacing any value the inner
            /// exception implied.
            /// </summary>
            public Exception Create(string msg, int hr, Exception exATH)
            {
                // provide an exception for the hr unless the caller supplied one explicitly
                if (exATH == null)
                    exATH = GetExceptionForHR(hr);

                // retain or augment the hr according to the exception type
                if (UseAppExceptions())
                {
                    Exception dest = Create(msg, exATH);
                    if (dest is PDFException)
                        ((PDFException)dest).HResult = hr;
                    return dest;
                }

                // On the branch where UseAppExceptions is false, a negative hr with a non-zero low
                // word becomes an ExternalException carrying hr, and anything else becomes a plain
                // Exception. For example 0x80070005 qualifies (negative, low word 5), while 0 and
                // 0x80070000 do not.
                Exception destATH = (hr < 0) && (hr & 0xffff) > 0 ? new ExternalException(msg, hr) : new Exception(msg);

                if (NoLog == false && XSettings.LogErrors)
                {
                    Log.Error(GetFullMessage(destATH));
                }
                return destATH;
            }
            /// <summary>
            /// A COMException result is turned into null, so callers get an exception only when the
            /// code maps to some other exception type.
            /// </summary>
            private static Exception GetExceptionForHR(int hr)
            {
                Exception ex = SafeUtils.Marshal_GetExceptionForHR(hr);
                if (ex is System.Runtime.InteropServices.COMException)
                    return null;
                return ex;
            }
            /// <summary>
            /// Returns null for an empty message, for one without "(0x", or when int.TryParse
            /// rejects the hex group of the first parenthesised match at or after that position.
            /// Otherwise the parsed value goes through HResult.FromWin32 before the lookup.
            /// </summary>
            private static Exception GetExceptionForHR(string msg)
            {
                if (String.IsNullOrEmpty(msg))
                    return null;

                // pick out (0x12345678) from message
                int pos = msg.IndexOf("(0x", StringComparison.Ordinal);
                if (pos < 0)
                    return null;

                System.Text.RegularExpressions.Regex regexHR = new System.Text.RegularExpressions.Regex(@"\((0x[0-9a-fA-F]+)\)");
                if (!int.TryParse(regexHR.Match(msg, pos).Groups[1].Value, out var hr))
                    return null;

                return GetExceptionForHR(Internal.HResult.FromWin32(hr));
            }
            /// <summary>
            /// Returns true, so every Options method takes its PDFException path.
            /// </summary>
            public bool UseAppExceptions()
            {
                return true;
            }
            /// <summary>
            /// Trims the message and adds a full stop unless it already ends in '.', '!' or '?'.
            /// For example "  Page missing " becomes "Page missing.", and an all-space message
            /// becomes empty with no full stop.
            /// </summary>
            internal static string VetMessage(string msg)
            {
                msg = msg.Trim();
                if (msg.Length > 0)
                {
                    char end = msg[msg.Length - 1];
                    if (end != '.' && end != '!' && end != '?')
                        msg += ".";
                }
                return msg;
            }
            /// <summary>
            /// Writes the full message chain between fixed EXCEPTION: and EXCEPTION END lines,
            /// calling TidyUp first so an oversized log is trimmed before it grows further.
            /// </summary>
            internal static void AppendLog(Exception ex)
            {
                if (DebugLog == null || ex == null)
                    return;

                TidyUp();
                lock (DebugLog)
                {
                    DebugLog.AppendLine("EXCEPTION:");
                    DebugLog.AppendLine(PDFException.GetFullMessage(ex));
                    DebugLog.AppendLine("EXCEPTION END");
                }
            }
            /// <summary>
            /// Once the log passes 1,048,576 characters, it keeps only the text from character
            /// 524,288 onward, placed after two header lines. For example a log of 1,200,000
            /// characters keeps its last 675,712, and the cut can fall mid-line. The length test
            /// and the rewrite happen under one lock, so AppendLog's writes cannot interleave with
            /// them.
            /// </summary>
            public static void TidyUp()
            {
                //exceeding one megabyte, trim off the earlier half for memory
                if (DebugLog == null)
                    return;

                lock (DebugLog)
                {
                    if (DebugLog.Length > 1024 * 1024)
                    {
                        string lastHalf = DebugLog.ToString().Substring(512 * 1024);
                        DebugLog.Clear();
                        DebugLog.AppendLine("ABCpdf.NET log (earlier half truncated):");
                        DebugLog.Append("Log truncated. ");
                        DebugLog.Append(lastHalf);
                    }
                }
            }

        }
    }
    #endregion

    #region PageData
    /// <summary>
    /// Holds the page box of a page together with the transforms derived from it.
    /// </summary>
    internal sealed class PageData
    {
        // returns the pagebox rect passed by setFromPage but with no transform application
        private XRect mRect;
        /// <summary>
        /// Before SetFromPage this is null; that method replaces it with a fresh XRect and then
        /// edits it in place.
        /// </summary>
        public XRect PageBox { get { return mRect; } }
        private void PageBox_Set(XRect rect) { mRect = rect; }

        // returns the transformed pagebox rect passed by setFromPage with matrix application
        private WebAlvetor.FlashEngine.MatrixD mTransform;
        /// <summary>
        /// Rebuilt by SetFromPage from scale, user unit and page matrix, and changed in place by
        /// FlipVertically.
        /// </summary>
        public WebAlvetor.FlashEngine.MatrixD Transform { get { return mTransform; } }
        private void Transform_Set(WebAlvetor.FlashEngine.MatrixD transform) { mTransform = transform; }
        //
        private WebAlvetor.FlashEngine.MatrixD mExternalTransform;
        /// <summary>
        /// A copy of Transform taken in SetFromPage after scaling and user unit but before the page
        /// matrix, so it holds only the scaling part.
        /// </summary>
        public WebAlvetor.FlashEngine.MatrixD ExternalTransform { get { return mExternalTransform; } }
        private void ExternalTransform_Set(WebAlvetor.FlashEngine.MatrixD transform) { mExternalTransform = transform; }
        //
        private double mScaleX;
        /// <summary>
        /// Defaults to 1. SetFromPage uses ScaleX for both diagonal entries of its starting
        /// transform, so it must be set before that call.
        /// </summary>
        public double ScaleX { get { return mScaleX; } set { mScaleX = value; } }
        private double mScaleY;
        public double ScaleY { get { return mScaleY; } set { mScaleY = value; } }

        // returns whether the transformed rect is flipped i.g. a in the matrix (does not consider mat[1] times y skews)
        private bool mIsFlipped;
        /// <summary>
        /// Each FlipVertically call toggles this, so two flips return it to false.
        /// </summary>
        public bool IsFlipped { get { return mIsFlipped; } }
        private void IsFlipped_Set(bool flipped) { mIsFlipped = flipped; }

        /// <summary>
        /// Starts unscaled and unflipped; PageBox and both transforms stay null until SetFromPage
        /// runs.
        /// </summary>
        public PageData()
        {
            ScaleX = ScaleY = 1.0;
            IsFlipped_Set(false);
        }

        /// <summary>
        /// The box is the crop box, or the media box when there is no crop box. It is magnified by
        /// scale, then by the user unit when its size is positive. Transform starts as a uniform
        /// scale, takes on any size change and is copied to ExternalTransform, then takes the page
        /// matrix with its offset rounded to the box extent. A quarter-turn rotation swaps the
        /// box's axes at the end. Throws when both boxes are missing; otherwise returns true.
        /// </summary>
        public bool SetFromPage(WebAlvetor.ABCpdf12.Exporters.PageInfo page, double scale = 1.0)
        {
            WebAlvetor.ABCpdf12.Objects.Page page_obj = page.Page;

            XRect rect = page_obj.CropBox ?? page_obj.MediaBox;
            if (rect == null)
            {
                throw new InvalidOperationException("PageInfo has an invalid 'Page'");
            }

            // always initialize to zero
            PageBox_Set(new XRect());

            // set the page box rect for the pages crop or media box
            PageBox.SetRect(ExporterUtils.CheckRect(rect));

            // optional scaling, applied early
            if (scale != 1.0)
                PageBox.Magnify(scale, scale);

            // get the initial width and height
            double width = PageBox.Width;
            // Recorded after the optional scale but before the user unit, so the later ratio
            // reflects only the user unit change.
            double height = PageBox.Height;

            // apply the user unit only to page boxes with a positive size
            if (PageBox.Width > 0 && PageBox.Height > 0)
            {
                // Skipping zero-size boxes also keeps the ratio check from dividing by zero, since
                // width and height then stay unchanged.
                double userUnit = page_obj.UserUnit;
                PageBox.Magnify(userUnit, userUnit);
            }

            // A uniform scale of ScaleX times scale, which is the identity with the defaults and
            // scale 1. If the user unit changes the size, the ratio is post-scaled in below: a 612
            // by 792 box with user unit 2 grows to 1224 by 1584, giving a post-scale of 2 on each
            // axis.
            Transform_Set(new WebAlvetor.FlashEngine.MatrixD(ScaleX * scale, 0, 0, ScaleX * scale, 0, 0));

            // update the transform if user unit / magnification caused change
            if (width != PageBox.Width || height != PageBox.Height)
                Transform.PostScale(PageBox.Width / width, PageBox.Height / height);

            // keep an external reference to our scaling and a stored copy for the non-external scaling we are going to apply below
            ExternalTransform_Set(Transform.Clone());

            // create the matrix from the page matrix so we can apply the 'page rotation'
            WebAlvetor.FlashEngine.MatrixD matrix = new WebAlvetor.FlashEngine.MatrixD(page.Matrix.mTrans, page.Matrix);

            // adjust some entries of the rotation component for precision
            double llx, lly, urx, ury;
            // Maps the box extent through the page matrix; urx and ury are reused here as the
            // transformed width and height, and the rotation branch overwrites them later.
            matrix.TransformVector(PageBox.Width, PageBox.Height, out urx, out ury);
            WebAlvetor.FlashEngine.PointD topLeft = page.Matrix.Offset();
            // Each translation entry is replaced by the transformed extent carrying the offset's
            // sign: topLeft.X divided by |topLeft.X / urx| equals |urx| with topLeft.X's sign. For
            // example an offset of 791.9998 with urx 792 becomes exactly 792, and a zero offset
            // stays 0.
            double roundedLLX = Math.Abs(topLeft.X / urx);
            double roundedLLY = Math.Abs(topLeft.Y / ury);
            matrix.Matrix20 = roundedLLX != 0 ? topLeft.X / roundedLLX : 0;
            matrix.Matrix21 = roundedLLY != 0 ? topLeft.Y / roundedLLY : 0;

            // The adjusted page matrix is applied after the scaling, and ExternalTransform does
            // not include it.
            Transform.PostMultiply(matrix);

            // Only 90 and 270 swap the axes; other values leave the box as is. For example (0, 0,
            // 612, 792) becomes (0, 0, 792, 612). The swap comes after Transform is built, so the
            // transform uses the unswapped size.
            int rotation = page_obj.Rotation;
            // For a quarter turn the box's x and y are swapped.
            if (rotation == 90 || rotation == 270)
            {
                DirectRect dr = PageBox.DirectRect;
                llx = 0.0;
                lly = 0.0;
                urx = 0.0;
                ury = 0.0;
                dr.GetRect(ref llx, ref lly, ref urx, ref ury);
                dr.SetRect(lly, llx, ury, urx);
            }

            return true;
        }
        /// <summary>
        /// Toggles IsFlipped and mirrors y about the box height, mapping y to Height minus y: with
        /// a height of 792, y 0 goes to 792 and 792 goes to 0. It reads the current PageBox, so it
        /// must follow SetFromPage.
        /// </summary>
        public void FlipVertically()
        {
            IsFlipped_Set(!IsFlipped);
            Transform.PostScale(1, -1);
            Transform.PostTranslate(0, PageBox.Height);
        }
    }
    #endregion

    #region PageTextParams
    /// <summary>
    /// Internal struct looks after supply extract parameters to native implementation from flags
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct PageTextParams
    {
        /// <summary>
        /// Bit field of AvailableData values passed to the native extractor; each bool property
        /// below reads or writes one bit of it.
        /// </summary>
        public int Flags;
        /// <summary>
        /// Flags is cleared first because a struct constructor must assign every field before
        /// property setters can run on this. The five options then set or clear their bits, and all
        /// other bits stay off.
        /// </summary>
        public PageTextParams(bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
        {
            Flags = 0;
            IncludeAnnotations = includeAnnotations;
            IncludePaths = includePaths;
            IncludeText = includeText;
            IncludeImages = includeImages;
            IncludeColors = includeColors;
        }
        /// <summary>
        /// Adds the minimum line width and auto-rotate bits on top of the five-option constructor.
        /// </summary>
        public PageTextParams(bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate) :
            this(includeAnnotations, includePaths, includeText, includeImages, includeColors)
        {
            UseMinimumLineWidth = useMinimumLineWidth;
            AutoRotate = autoRotate;
        }

        /// <summary>
        /// Sets the bit when enabled and clears it otherwise, leaving all other bits untouched, so
        /// the setters can run in any order.
        /// </summary>
        private void Flag_Set(int flag, bool enabled)
        {
            if (enabled)
                Flags |= flag;
            else
                Flags &= ~flag;
        }

        public bool IncludeAnnotations { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_ANNOTATIONS) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_ANNOTATIONS, value); } }
        public bool IncludePaths { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_PATHS) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_PATHS, value); } }
        public bool IncludeText { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_TEXT) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_TEXT, value); } }
        public bool IncludeImages { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_IMAGES) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_IMAGES, value); } }
        public bool IncludeColors { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_COLORS) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_COLORS, value); } }
        public bool ExcludeInlineImageOperators { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_IGNORE_INLINE_IMAGE_EI) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_IGNORE_INLINE_IMAGE_EI, value); } }
        public bool ExcludeNonClippingPathOperators { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_IGNORE_NON_CLIP_PATH_OPERATOR) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_IGNORE_NON_CLIP_PATH_OPERATOR, value); } }
        public bool UseMinimumLineWidth { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_CLIP_MINIMUM_LINE_WIDTH) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_CLIP_MINIMUM_LINE_WIDTH, value); } }
        public bool AutoRotate { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_AUTO_ROTATE) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_AUTO_ROTATE, value); } }
        public bool DoNotConvertToRGB { get { return (Flags & (int)WebAlvetor.FlashEngine.AvailableData.AD_DO_NOT_RGB) != 0; } set { Flag_Set((int)WebAlvetor.FlashEngine.AvailableData.AD_DO_NOT_RGB, value); } }
    }
    #endregion

    #region PathObject
    /// <summary>
    /// Holds the export form of one path. AddPath tessellates the path, composes the matrices and
    /// computes the bounding rect. It then builds geometry relative to that rect, clipped when the
    /// style has a clip, and resolves fill and stroke to colors or cached pattern images. The
    /// getters are meaningful only after AddPath, and hashing and ToString depend on the id alone.
    /// </summary>
    internal sealed class PathObject<ProxyFactoryT, PathT> : HashableObject where ProxyFactoryT : WebAlvetor.ABCpdf12.ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        //INPUT - from PathObject
        private Style<ProxyFactoryT, PathT> mStyle;
        /// <summary>
        /// Kept as given: AddPath multiplies it into a clone of the caller's matrix, and clones it
        /// before any use that could change it.
        /// </summary>
        private WebAlvetor.FlashEngine.MatrixD mPathMatrix;
        /// <summary>
        /// RenderPattern reads this both as part of the cache key and as the base of the tile's
        /// drawing matrix.
        /// </summary>
        private WebAlvetor.FlashEngine.MatrixD mPageMatrix;
        //OUTPUT - internal
        private bool mEvenOdd;
        /// <summary>
        /// Stays null if AddPath returns early, for an empty tessellation or a path entirely
        /// outside the clip.
        /// </summary>
        private WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> mGeometry;
        /// <summary>
        /// Bounds of the transformed path, widened by the line width when stroked; geometry
        /// coordinates are relative to its X and Y.
        /// </summary>
        private WebAlvetor.FlashEngine.RectD mRect;
        private WebAlvetor.FlashEngine.MatrixD mMatrix;
        /// <summary>
        /// Fill and stroke each end up as a color, a pattern image, or neither; Filled and Stroked
        /// test both forms.
        /// </summary>
        private System.Nullable<WebAlvetor.FlashEngine.Argb> mFillArgb;
        private IEmbeddedImage mFillPattern;
        private System.Nullable<WebAlvetor.FlashEngine.Argb> mStrokeArgb;
        private IEmbeddedImage mStrokePattern;
        private WebAlvetor.ABCpdf12.Exporters.StrokeInfo mStrokeInfo;
        /// <summary>
        /// Taken from path.Alpha when the path has a fill or a stroke; otherwise it stays 0.
        /// </summary>
        private double mOpacity;
        /// <summary>
        /// The stroke width after transformation; stays 0 unless the path is stroked.
        /// </summary>
        private double mLineWidth;
        private uint mId;
        /// <summary>
        /// Shared across PathObjects so that identical pattern tiles are rendered and embedded
        /// once.
        /// </summary>
        private ImageCache mImageCache;

        /// <summary>
        /// CreateHash(mId) fixes the hash from the id only, so two objects with the same id hash
        /// and print alike whatever their content.
        /// </summary>
        public PathObject(Style<ProxyFactoryT, PathT> style, WebAlvetor.FlashEngine.MatrixD pathMatrix, WebAlvetor.FlashEngine.MatrixD pageMatrix, uint id, ImageCache imageCache)
        {
            mStyle = style;
            mPathMatrix = pathMatrix;
            mPageMatrix = pageMatrix;
            mId = id;
            CreateHash(mId);
            mImageCache = imageCache;
        }
        /// <summary>
        /// Valid after AddPath, and holds the transformed width rather than the path's own.
        /// </summary>
        public double LineWidth { get { return mLineWidth; } }
        /// <summary>
        /// True when AddPath left a stroke color with a value or a stroke pattern.
        /// </summary>
        public bool Stroked { get { return mStrokeArgb.HasValue || mStrokePattern != null; } }
        public bool Filled { get { return mFillArgb.HasValue || mFillPattern != null; } }
        /// <summary>
        /// Geometry is already shifted to the rect origin, so the origin is "0 0" whatever x and y
        /// are.
        /// </summary>
        public string GetCoordOrigin(int x, int y)
        {
            return "0 0";
        }
        /// <summary>
        /// Multiplies the rect's width by x and its height by y and joins the two numbers with a
        /// space; a 10 by 20 rect with x and y of 100 gives 1000 and 2000.
        /// </summary>
        public string GetSize(int x, int y)
        {
            return TextUtils.MakeString(mRect.Width * x) + " " + TextUtils.MakeString(mRect.Height * y);
        }
        /// <summary>
        /// Returns string.Empty when the tessellation is empty and null in every other case. That
        /// includes a path entirely outside the clip, which returns before geometry, fill or stroke
        /// are set.
        /// </summary>
        public string AddPath(WebAlvetor.ABCpdf12.Exporters.PathObject path, WebAlvetor.FlashEngine.MatrixD matrix, in RenderImage.EncodeParam encodeParam, ImageCache.CreateMethod createImage)
        {
            const WebAlvetor.ABCpdf12.Exporters.PathObject.TessellationFlags options = WebAlvetor.ABCpdf12.Exporters.PathObject.TessellationFlags.UseVertexFlags;

            // get the tessellation of the path
            WebAlvetor.ABCpdf12.Exporters.PathObject.TessellationSettings tessparams =
                new WebAlvetor.ABCpdf12.Exporters.PathObject.TessellationSettings(
                    WebAlvetor.ABCpdf12.Exporters.PathObject.GeometryType.Lines, options, 0);
            WebAlvetor.ABCpdf12.Exporters.PathTessellation tesslation = path.GenerateTessellation(tessparams);

            if (tesslation.Type == WebAlvetor.ABCpdf12.Exporters.Defs.CoordType.Empty)
                return string.Empty;

            // if a transform matrix is supplied it is the transform of the supplying caller, so multiply by the internal matrix
            if (matrix == null)
            {
                // With no caller matrix, the path matrix alone is used. With one, a clone of it is
                // multiplied by a non-identity path matrix, so the caller's matrix is not altered.
                matrix = mPathMatrix;
            }
            else if (mPathMatrix.IsIdentity == false)
            {
                matrix = matrix.Clone();
                matrix.Multiply(mPathMatrix);
            }
            mMatrix = matrix;

            // multiply in any path matrix - always multiply a new matrix so we don't temper with the path's matrix
            if (path.StrokeInfo != null && path.StrokeInfo.LineMatrix.IsIdentity == false)
            {
                // The stroke's line matrix goes into a clone, so neither the caller's matrix nor
                // the path matrix changes.
                mMatrix = mMatrix.Clone();
                mMatrix.Multiply(path.StrokeInfo.LineMatrix.mTrans, path.StrokeInfo.LineMatrix);
            }
            else if ((object)mMatrix == (object)mPathMatrix)
            {
                // clone so that the path's own matrix is not shared
                mMatrix = mMatrix.Clone();
            }

            mEvenOdd = tesslation.EvenOdd;

            // transform all the points and then create a rectangle and from it define the path appearance rectangle
            double x = 0.0, y = 0.0, r = 0.0, b = 0.0;
            // The tessellation bounds are pushed through the full matrix, and the result fills X,
            // Y, Width and Height of mRect.
            tesslation.Bounds.DirectRect.GetRect(ref x, ref y, ref r, ref b);
            mMatrix.GetRectBounds(x, y, r, b, out mRect.X, out mRect.Y, out mRect.Width, out mRect.Height);

            //expand the path appearance rectangle to allow for stroke width
            if (path.Stroke != null)
            {
                // Widens the rect by the untransformed line width on every side: a box at (10, 10)
                // sized 100 by 50 with width 2 becomes (8, 8) sized 104 by 54. This reads
                // path.StrokeInfo, which must be present whenever a stroke is.
                double lineWidth = path.StrokeInfo.LineWidth;
                mRect.X -= lineWidth;
                mRect.Y -= lineWidth;
                mRect.Width += 2 * lineWidth;
                mRect.Height += 2 * lineWidth;
            }

            // check for clipping
            if (mStyle.Clip != null)
            {
                // The clip is transformed by matrix, which excludes the stroke's line matrix,
                // while the path geometry uses mMatrix.
                PathT clipGeo = mStyle.Clip.TransformedGeometry(matrix);
                ProxyFactoryT factory = new ProxyFactoryT();
                WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> geo = new WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(tesslation, mMatrix);
                MediaIntersectionDetail intersect = factory.FillContainsWithDetail(clipGeo, geo.Geometry);

                // A path entirely outside the clip adds nothing, so AddPath stops before fill and
                // stroke are resolved.
                if (intersect == MediaIntersectionDetail.Empty)
                    return null;

                // When the clip fully contains the path, no intersection is computed. Either way
                // the geometry is translated by the negated rect origin, so it sits relative to
                // mRect.
                if (intersect == MediaIntersectionDetail.FullyContains)
                    mGeometry = new WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(geo, new WebAlvetor.FlashEngine.MatrixD(1, 0, 0, 1, -mRect.X, -mRect.Y));
                else
                {
                    factory.Intersect(geo, clipGeo);
                    mGeometry = new WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(geo, new WebAlvetor.FlashEngine.MatrixD(1, 0, 0, 1, -mRect.X, -mRect.Y));
                }
            }
            else
            {
                // Without a clip, each point goes through TransformToRect, which makes the same
                // origin shift point by point.
                mGeometry = new WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(tesslation, mMatrix, new WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxyBase.PointCallback(TransformToRect));
            }

            // check for fill
            if (path.Fill != null)
            {
                // Pattern brushes become a cached embedded image; any other brush takes the
                // style's fill color.
                if (path.Fill.TypeOfBrush == WebAlvetor.ABCpdf12.Exporters.BrushInfo.BrushType.Pattern)
                    mFillPattern = RenderPattern(path.Fill.Pattern, in encodeParam, createImage);
                else
                    mFillArgb = mStyle.Fill;

                mOpacity = path.Alpha;
            }

            // check for stroke
            if (path.Stroke != null)
            {
                if (path.Stroke.TypeOfBrush == WebAlvetor.ABCpdf12.Exporters.BrushInfo.BrushType.Pattern)
                    mStrokePattern = RenderPattern(path.Stroke.Pattern, in encodeParam, createImage);
                else
                    mStrokeArgb = mStyle.Stroke;

                // The stroke also takes its opacity from path.Alpha, so fill and stroke share one
                // value.
                mOpacity = path.Alpha;

                mStrokeInfo = path.StrokeInfo;

                // A lineWidth square from the origin is mapped through mMatrix, and the absolute
                // width and height of the result are averaged. For example a matrix scaling x by 2
                // and y by 3 turns a width of 1 into 2.5.
                WebAlvetor.FlashEngine.RectD lineDiag = new WebAlvetor.FlashEngine.RectD();

                // transform a test line from 0, 0 to lineWidth, lineWidth to get the sense to scale the line
                mMatrix.GetRectBounds(0, 0, mStrokeInfo.LineWidth, mStrokeInfo.LineWidth, out lineDiag.X, out lineDiag.Y, out lineDiag.Width, out lineDiag.Height);

                // the transformation of line is taken as the average of the length of test line's width and height
                mLineWidth = (Math.Abs(lineDiag.Width) + Math.Abs(lineDiag.Height)) / 2;
            }

            return null;
        }
        /// <summary>
        /// Returns the embedded image for a pattern tile, rendering and embedding it only on a
        /// cache miss. The key combines a hash of the pixel buffer with the tile's offset, its view
        /// rectangle and all six page matrix entries. The same pixels at another offset or under
        /// another page matrix therefore get their own image.
        /// </summary>
        private IEmbeddedImage RenderPattern(WebAlvetor.ABCpdf12.Exporters.PatternBitmap bmp, in RenderImage.EncodeParam encodeParam, ImageCache.CreateMethod createImage)
        {
            // lookup image cache (like ArgbReference); the tile carries its offset, view and page
            // matrix, so they are part of the key
            string hash = Internal.HashableObject.MakeHash(bmp.Pixels.Buffer)
                + "_" + TextUtils.MakeString(bmp.Left) + "_" + TextUtils.MakeString(bmp.Top)
                + "_" + TextUtils.MakeString(bmp.ViewX) + "_" + TextUtils.MakeString(bmp.ViewY)
                + "_" + TextUtils.MakeString(bmp.ViewWidth) + "_" + TextUtils.MakeString(bmp.ViewHeight)
                + "_" + TextUtils.MakeString(mPageMatrix.Matrix00) + "_" + TextUtils.MakeString(mPageMatrix.Matrix01)
                + "_" + TextUtils.MakeString(mPageMatrix.Matrix10) + "_" + TextUtils.MakeString(mPageMatrix.Matrix11)
                + "_" + TextUtils.MakeString(mPageMatrix.Matrix20) + "_" + TextUtils.MakeString(mPageMatrix.Matrix21);

            // either create image ref, embed image ref and add to cache or retrieve from cache
            IEmbeddedImage img = mImageCache.Get(hash);
            if (img == null)
            {
                // not saved, so save

                // make up a tile
                ProxyFactoryT factory = new ProxyFactoryT();

                // On a miss, the tile is drawn at its pixel size with this path's style and placed
                // by the page matrix shifted by the tile's left and top. It is then made
                // transparent and handed to createImage under the same key.
                WebAlvetor.ABCpdf12.ProxyObjects.ImageInputParam imgparam = WebAlvetor.ABCpdf12.ProxyObjects.BitmapProxy.GetImageInputParam(bmp);
                ImageInput inp = factory.NewImageInput(in imgparam);

                try
                {
                    RenderDrawingClipped<PathT> drawing = factory.DrawImage(inp, new WebAlvetor.FlashEngine.RectD(0, 0, inp.PixelWidth, inp.PixelHeight));
                    drawing.SetStyle<ProxyFactoryT>(mStyle);
                    drawing.Matrix = mPageMatrix.Clone();
                    drawing.Matrix.Translate(bmp.Left, bmp.Top);
                    drawing.MakeTransparent();

                    img = createImage(drawing, hash);
                }
                finally
                {
                    // The image input is disposed after createImage returns, or when anything in
                    // the block throws.
                    if (inp != null)
                        inp.Dispose();
                }

                // set required size 
                img.SetView(bmp.ViewX, bmp.ViewY, bmp.ViewWidth, bmp.ViewHeight);
                // in-document image
                img.Embed(in encodeParam);

                // add to cache
                mImageCache.Add(hash, img);
            }

            return img;
        }
        /// <summary>
        /// Transforms a point by the given matrix and subtracts mRect's origin, so a point that
        /// maps to (mRect.X, mRect.Y) becomes (0, 0).
        /// </summary>
        private WebAlvetor.FlashEngine.PointD TransformToRect(WebAlvetor.FlashEngine.PointD p1, WebAlvetor.FlashEngine.MatrixD matrix1)
        {
            double x2, y2;
            matrix1.TransformPoint(p1.X, p1.Y, out x2, out y2);
            x2 -= mRect.X;
            y2 -= mRect.Y;
            return new WebAlvetor.FlashEngine.PointD(x2, y2);
        }
        //Force an equality that doesn't rely on a reference
        public override string ToString()
        {
            return Hash;
        }

        public Style<ProxyFactoryT, PathT> Style { get { return mStyle; } }
        public bool EvenOdd { get { return mEvenOdd; } }
        public WebAlvetor.ABCpdf12.ProxyObjects.GeometryProxy<ProxyFactoryT, PathT> Geometry { get { return mGeometry; } }
        public WebAlvetor.FlashEngine.RectD Rect { get { return mRect; } }
        public WebAlvetor.FlashEngine.MatrixD Matrix { get { return mMatrix; } }
        public System.Nullable<WebAlvetor.FlashEngine.Argb> FillColor { get { return mFillArgb; } }
        public IEmbeddedImage FillPattern { get { return mFillPattern; } }
        public System.Nullable<WebAlvetor.FlashEngine.Argb> StrokeColor { get { return mStrokeArgb; } }
        public IEmbeddedImage StrokePattern { get { return mStrokePattern; } }
        public WebAlvetor.ABCpdf12.Exporters.StrokeInfo StrokeInfo { get { return mStrokeInfo; } }
        public double Opacity { get { return mOpacity; } }
        public uint Id { get { return mId; } }
    }
    #endregion
}
