/*
 * Builds and converts the exceptions the library throws. Each static factory method creates a
 * default Options value and delegates to it. Options chooses between PDFException and plain
 * exception types, tidies the message, and derives an inner exception from an HRESULT or from the
 * message text when none is given. It logs the full message when XSettings.LogErrors is set and
 * NoLog is false. A static StringBuilder, once assigned, collects the text of exceptions made by
 * Create(msg, inner) and of those wrapped by Transcode.
 */
using System;
using System.Collections;
using System.Security.Permissions;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security;
using System.Text;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
#pragma warning disable 1591

	/// <summary>
	/// An exception specifically for ABCpdf errors.
	/// </summary>
    [Serializable]
    public sealed class PDFException : Exception
    {
        #region Fields

        /// <summary>
        /// Process-wide switch read by Transcode. When true, a caller's request to avoid
        /// PDFException is dropped before Options sees it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static bool _preferred = false;
        /// <summary>
        /// GetObjectData and the serialization constructor store this value under the same key,
        /// taken from nameof. Both must keep reading this field for the value to round-trip.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _retryTask;

        #endregion

        #region Lifetime

        private PDFException() : base()
        {
        }
        private PDFException(string message) : base(message)
        {
        }
        private PDFException(string message, Exception inner) : base(message, inner)
        {
        }
        [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
        internal PDFException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the entry written by GetObjectData. A stream lacking that entry makes GetInt32
            // throw SerializationException.
            _retryTask = info.GetInt32(nameof(_retryTask));
        }

        #endregion

        #region Properties

        public static bool Preferred
        {
            get 
            { 
                return _preferred; 
            }
            set
            {
                _preferred = value;
            }
        }

        #region Serialization

        [SecurityCritical]
        [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(_retryTask), _retryTask);
        }

        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int RetryTask
        {
            get 
            {
                return _retryTask;
            }
            set 
            {
                _retryTask = value;
            }
        }

        /// <summary>
        /// Hides Exception.HResult only to make the setter internal, where Options.Create assigns
        /// the caller's HRESULT. Code holding the object typed as Exception reads the same
        /// underlying value.
        /// </summary>
        public new int HResult
        {
            get
            {
                return base.HResult;
            }
            internal set
            {
                base.HResult = value;
            }
        }

        #endregion

        #region Support
        
        /// <summary>
        /// Native callback that turns the HRESULT carried in the context pointer into text.
        /// Win32Exception supplies the system message. An empty message, or one ending with its own
        /// code, yields MinusOnePtr instead of a string. Any other message goes to
        /// NDoc.GenericStrCallback.
        /// </summary>
        internal static IntPtr GetErrorMessage(IntPtr context, GStrFunc func, IntPtr parameters)
        {
            int hResult = (int)context.ToInt64();
            var msg = new Win32Exception(hResult).Message;
            if (!string.IsNullOrEmpty(msg))
            {
                // The closing parenthesis must lie within the last four characters. For hResult 5,
                // codeStr is "00000005", and a message ending "(0x00000005)" passes both ordinal
                // checks. The comparison is case-sensitive, and codeStr is lower-case hex.
                var ex = msg.LastIndexOf(')');
                var endLength = ex;
                if (ex >= 4 && endLength >= msg.Length - 4)
                {
                    var end = endLength;
                    var codeStr = hResult.ToString("x8");
                    if (end >= codeStr.Length + 3 && string.CompareOrdinal(msg, endLength - codeStr.Length, codeStr, 0, codeStr.Length) == 0
                        && string.CompareOrdinal(msg, endLength - codeStr.Length - 3, "(0x", 0, 3) == 0)
                    {
                        return Utilities.MinusOnePtr;
                    }
                }
            }
            else
            {
                return Utilities.MinusOnePtr;
            }
            return NDoc.GenericStrCallback(func, parameters, msg);
        }
        /// <summary>
        /// Returns ex unchanged or wrapped in a PDFException. The avoid request only holds while
        /// Preferred is false.
        /// </summary>
        internal static Exception Transcode(Exception ex, bool avoidPDFExceptions = false)
        {
            var opt = new Options();
            return opt.Transcode(ex, avoidPDFExceptions && !PDFException.Preferred);
        }
        internal static Exception Create(string msg)
        {
            var opt = new Options();
            return opt.Create(msg);
        }
        /// <summary>
        /// A message followed by the name of what it is about.
        /// </summary>
        internal static Exception Create(string msg, string arg)
        {
            return Create(msg + ": " + arg);
        }
        internal static Exception Create(string msg, Exception inner)
        {
            var opt = new Options();
            return opt.Create(msg, inner);
        }
        internal static Exception Create(string msg, int hresult, Exception inner)
        {
            var opt = new Options();
            return opt.Create(msg, hresult, inner);
        }
        /// <summary>
        /// Joins the messages of e and at most 19 inner exceptions, skipping empty ones and putting
        /// a space before each message after the first exception. Each exception's Data entries
        /// follow its message. An outer "Load failed." wrapping "Not found." gives "Load failed.
        /// Not found.".
        /// </summary>
        internal static string GetFullMessage(Exception e)
        {
            var ex = new StringBuilder();
            for (var j = 0; j < 20; j++)
            {
                if (e == null)
                {
                    break;
                }
                if (e.Message.Length > 0)
                {
                    if (j != 0)
                    {
                        ex.Append(' ');
                    }
                    ex.Append(e.Message);
                }
                if (e != null && e.Data.Count > 0)
                {
                    ex.Append("\r\nException.Data=[ ");
                    foreach (DictionaryEntry k in e.Data)
                    {
                        ex.Append($"{k.Key}=");
                        if (k.Value == null)
                        {
                            ex.Append("null");
                        }
                        else
                        {
                            if (k.Value is string val)
                            {
                                ex.Append($"\"{val}\"");
                            }
                            else if (k.Value is byte[] val2)
                            {
                                ex.Append($"byte[]{Convert.ToBase64String(val2)}");
                            }
                            else
                            {
                                ex.Append($"unknown{k.Value.GetType()}");
                            }
                        }
                        ex.Append(' ');
                    }
                }
                e = e.InnerException;
            }
            return ex.ToString();
        }
        internal static int GetHRForException(Exception exc)
        {
            return exc.HResult;
        }
        #endregion
        /// <summary>
        /// A fresh default value is made per call, so NoLog is false. DebugLog is static and
        /// shared; while it is null, AppendLog and TidyUp do nothing.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct Options
		{
            public bool NoLog;
            public static StringBuilder DebugLog;

            /// <summary>
            /// Below namespace number 14, read from the call stack, the avoid request is ignored.
            /// An unconverted exception is logged but not added to DebugLog. An existing
            /// PDFException is returned as is, without logging.
            /// </summary>
            public Exception Transcode(Exception ex, bool avoidPDFExceptions)
			{
				if (avoidPDFExceptions && GetNamespaceVersion() < 14)
				{
					avoidPDFExceptions = false;
				}
				if (avoidPDFExceptions || !UseAppExceptions())
				{
					if (!NoLog && XSettings.LogErrors)
					{
						Log.Error(GetFullMessage(ex));
					}
					return ex;
				}
				PDFException pdfEx = ex as PDFException;
				if (pdfEx != null)
				{
					return pdfEx;
				}
				pdfEx = new PDFException(ex.Message, ex);
				if (!NoLog && XSettings.LogErrors)
				{
					Log.Error(GetFullMessage(pdfEx));
				}
				AppendLog(pdfEx);
				return pdfEx;
			}
            /// <summary>
            /// Rebuilds a PDFException with prefix before its message, keeping its HResult and
            /// inner exception. Any other exception becomes the inner exception of a new one
            /// carrying message.
            /// </summary>
            public Exception Transcode(string message, string prefix, Exception ex)
            {
				PDFException pdfEx = ex as PDFException;
				if (pdfEx != null)
				{
					return Create(prefix + pdfEx.Message, pdfEx.HResult, pdfEx.InnerException);
				}
                return Create(message, ex);
            }
			public Exception Create(string msg)
			{
				// Uses the HRESULT of the last Win32 error as read by SafeUtils, so it reflects
				// whatever native call last set that error on this thread.
				return Create(msg, SafeUtils.Marshal_GetHRForLastWin32Error(), null); 
			}

			/// <summary>
			/// msg must not be null, since VetMessage trims it. When no inner exception is passed,
			/// one is sought in the message text.
			/// </summary>
			public Exception Create(string msg, Exception inner)
			{
				if (inner == null)
				{
					inner = GetInnerException(msg);
				}
				msg = VetMessage(msg);
				Exception ex = UseAppExceptions() ? new PDFException(msg, inner) : new Exception(msg, inner);
				if (!NoLog && XSettings.LogErrors)
				{
					Log.Error(GetFullMessage(ex));
				}
				AppendLog(ex);
				return ex;
			}
			/// <summary>
			/// When UseAppExceptions holds, the result comes from Create(msg, inner) and then takes
			/// hresult. Otherwise a failing HRESULT with a nonzero code gives ExternalException,
			/// and anything else gives a plain Exception; neither goes to DebugLog.
			/// </summary>
			public Exception Create(string msg, int hresult, Exception inner)
			{
				if (inner == null)
				{
					inner = GetInnerException(hresult);
				}
				Exception e;
				if (UseAppExceptions())
				{
					e = Create(msg, inner);
					if (e is PDFException)
					{
						((PDFException)e).HResult = hresult;
					}
					return e;
				}
				if (Internal.HResult.Failed(hresult) && Internal.HResult.GetCode(hresult) != 0)
				{
					e = new System.Runtime.InteropServices.ExternalException(msg, hresult);
				}
				else
				{
					e = new Exception(msg);
				}
				if (!NoLog && XSettings.LogErrors)
				{
					Log.Error(GetFullMessage(e));
				}
				return e;
			}

			/// <summary>
			/// A COMException from Marshal.GetExceptionForHR is discarded and null returned. Other
			/// types pass through, as does null for a success code.
			/// </summary>
			private static Exception GetInnerException(int hresult)
			{
				Exception ex = SafeUtils.Marshal_GetExceptionForHR(hresult);
				if (!(ex is COMException))
				{
					return ex;
				}
				return null;
			}
			/// <summary>
			/// Looks for ": Exception from HRESULT:" and then a hexadecimal value of at least eight
			/// digits. Any step that fails returns null.
			/// </summary>
			private static Exception GetInnerException(string msg)
			{
				if (string.IsNullOrEmpty(msg))
				{
					return null;
				}

				var err = msg.IndexOf(": Exception from HRESULT:", StringComparison.Ordinal);
				if (err < 0)
				{
					return null;
				}

				var rx = new Regex(@":\s*0x([0-9a-fA-F]{8,})");
				var match = rx.Match(msg, err);
				if (!match.Success || match.Groups.Count < 3)
				{
					return null;
				}

				if (!int.TryParse(match.Groups[2].Value, out var winErr) || winErr == 0)
				{
					return null;
				}

				return GetInnerException(Internal.HResult.FromWin32(winErr));
			}
            private static Exception GetInnerException(Exception ex, string message, Exception inner)
            {
                if (ex != null)
                {
                    Type type = ex.GetType();
                    if (inner != null)
                    {
                        var cInfo = type.GetConstructor(new Type[] { typeof(string), typeof(Exception) });
                        if (cInfo != null)
                        {
                            return (Exception)cInfo.Invoke(new object[] { message, inner });
                        }
                    }
                    else
                    {
                        var cInfo = type.GetConstructor(new Type[] { typeof(string) });
                        if (cInfo != null)
                        {
                            return (Exception)cInfo.Invoke(new object[] { message });
                        }
                    }
                }
                return new Exception(message, inner);
            }

			public bool UseAppExceptions()
			{
				return true;
			}

			public int GetNamespaceVersion()
			{
				// Walks the call stack for the first type under the ABCpdf prefix but outside the
				// Python bridge and reads the number after the prefix. For example,
				// "WebAlvetor.ABCpdf14.Doc" gives 14. If none is found, 0 is returned.
				StackTrace st = new StackTrace(false);
				var prefix = "WebAlvetor.ABCpdf";
				var python = "WebAlvetor.PythonNet";
				foreach (var frame in st.GetFrames())
				{
					var method = frame.GetMethod();
					if (method != null)
					{
						Type declaringType = method.DeclaringType;
						if (!((declaringType == null)))
						{
							string t = declaringType.FullName;
							if (t != null && !t.StartsWith(python) && t.StartsWith(prefix))
							{
								t = t.Substring(prefix.Length);
								var dot = t.IndexOf('.');
								if (dot > 0)
								{
									t = t.Substring(0, dot);
									if (int.TryParse(t, out var version))
									{
										return version;
									}
								}
							}
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// Trims the text and adds a full stop unless it ends in '.', '!' or '?'. " Failed "
			/// becomes "Failed.", "Done!" stays, and an empty string stays empty.
			/// </summary>
			internal static string VetMessage(string text)
			{
				text = text.Trim();
				if (text.Length > 0)
				{
					char last = text[text.Length - 1];
					if (last != '.' && last != '!' && last != '?')
					{
						text += ".";
					}
				}
				return text;
			}
			/// <summary>
			/// TidyUp takes the same lock again, which Monitor allows on this thread, so trimming
			/// and appending form one step for other threads.
			/// </summary>
			internal static void AppendLog(Exception ex)
			{
				if (DebugLog == null || ex == null)
				{
					return;
				}
				lock (DebugLog)
				{
					TidyUp();
					DebugLog.AppendLine("==============================");
					DebugLog.AppendLine(GetFullMessage(ex));
					DebugLog.AppendLine("__________________________________________________________");
				}
			}
			/// <summary>
			/// Once the log passes 1,048,576 characters, the first 524,288 are dropped and the rest
			/// follows a separator and a note. A log of 1,100,000 characters keeps its last
			/// 575,712.
			/// </summary>
			public static void TidyUp()
			{
				if (DebugLog == null)
				{
					return;
				}
				lock (DebugLog)
				{
					var defaultLogSize = 1024 * 1024;
					if (DebugLog.Length > defaultLogSize)
					{
						var gettingMessyText = DebugLog.ToString();
						var limitStart = defaultLogSize / 2;
						var remainingText = gettingMessyText.Substring(limitStart);
						DebugLog.Clear();
						DebugLog.AppendLine("__________________________________________________________");
						DebugLog.Append("ABCpdf log tidied up. Remaining text:");
						DebugLog.Append(remainingText);
					}
				}
			}
		}
	}	// end of PDFException

#pragma warning restore 1591

}
