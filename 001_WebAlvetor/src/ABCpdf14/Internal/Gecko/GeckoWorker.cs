/*
 * Declares delegate types for native callbacks and two helper classes that turn the strings those
 * callbacks pass in into managed strings, plus serializable option classes and a flag enum. ErrStr
 * collects error text across repeated callbacks, joining successive non-empty messages with a
 * separator string. ReturnStr keeps only the most recent returned string: its value is cleared
 * each time the delegate is requested and is handed over, then cleared again, by Release.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.FlashEngine;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
    internal sealed partial class GeckoWorker : IGeckoWorker, IDisposable
    {
        public delegate void ReturnString(IntPtr context,IntPtr s,int len);
        public delegate void ErrString(IntPtr context,IntPtr s);
        public delegate int ABCGecko_DataCallback(IntPtr context,IntPtr data0, int len0,IntPtr data1, int len1);

        internal sealed class ErrStr
        {
            public string V;
            public ErrStr()
            {

            }
            /// <summary>
            /// Converts the UTF-8 pointer to a string. While V is null or empty the new text
            /// replaces it; after that only non-empty messages are appended, each after the
            /// separator.
            /// </summary>
            public void Error(IntPtr context,IntPtr s)
            {
                var errStr = Utilities.PtrToStringUTF8(s);
                if (string.IsNullOrEmpty(V))
                {
                    V = errStr;
                }
                else if (!string.IsNullOrEmpty(errStr))
                {
                    V = V + am.bkj(1512986946) + errStr;
                }
            }
            public ErrString GetDelegate()
            {
                return Error;
            }
        }
        internal sealed class ReturnStr
        {
            public string V;
            ReturnString pGetAsStringFunc;
            public ReturnStr()
            {

            }
            /// <summary>
            /// A null pointer yields null; a negative length uses the overload without a length,
            /// and any other length reads exactly that many UTF-16 characters.
            /// </summary>
            public void Return(IntPtr context,IntPtr s,int len)
            {
                V = s == IntPtr.Zero ? null : len < 0 ? SafeUtils.Marshal_PtrToStringUni(s) : SafeUtils.Marshal_PtrToStringUni(s, len);
            }
            /// <summary>
            /// Clears V first so a value from an earlier call cannot be read when the callback is
            /// never invoked. The delegate is created once and cached in a field, so every request
            /// returns the same instance, which stays referenced by this object.
            /// </summary>
            public ReturnString GetDelegate()
            {
                V = null;
                if(pGetAsStringFunc==null)
                    pGetAsStringFunc = Return;
                return pGetAsStringFunc;
            }
            /// <summary>
            /// Hands the string to the caller and clears V, so a second Release without another
            /// callback returns null.
            /// </summary>
            public string Release()
            {
                string r = this.V;
                this.V = null;
                return r;
            }
        }

        [Serializable]
        public class BaseOptions
        {               
            public bool LogError;

            public string ProfileBase;
            public string InstallDir;
            public string XULRunnerDir;
            public string GeckoPrefFile;
        }

        [Serializable]
        public sealed class AddImageUrlOptions : BaseOptions
        {
            public byte[] Options;
        }

        [Flags]
        public enum GeckoCheckOptions
        {
            None = 0,
            IsLoaded = 1,
            NonMSBinary = 2,
            MSBinary = 4,
            Image = 8,
            Media = 16,
            JavaScript = 32,
            CSS = 64,
            XML = 128,
            DTD = 256,
            Text = 2048,
            Other = 32768,
            /// <summary>
            /// All combines every category flag but excludes None and IsLoaded.
            /// </summary>
            All = NonMSBinary | MSBinary | Image | Media | JavaScript | CSS | XML | DTD | Text | Other
        }

    }

}
