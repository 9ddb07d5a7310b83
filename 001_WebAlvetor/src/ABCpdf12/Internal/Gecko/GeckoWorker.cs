/*
 * Declares the interop pieces the Gecko worker uses with native code: content-check flags,
 * callback delegate signatures, two collectors that turn native string pointers into managed
 * strings, and serializable option classes. ErrStr gathers UTF-8 error text, while ReturnStr holds
 * the latest UTF-16 result until Release takes it.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.Gecko
{
    internal sealed partial class GeckoWorker : IGeckoWorker, IDisposable
    {
        [Flags]
        public enum GeckoCheckOptions : int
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
            /// All sums every flag above except IsLoaded: 2+4+8+16+32+64+128+256+2048+32768 =
            /// 35326, one less than the 35327 total.
            /// </summary>
            All = 35326
        }

        public delegate void ErrString( nint cookie, nint m );
        public delegate int ABCGecko_DataCallback( nint cookie, nint buf, int bufsize, nint content, int contentleng );

        internal sealed class ErrStr
        {
            public string V;
            public void Error( nint a, nint b )
            {
                string vn = Utilities.PtrToStringA( b, Encoding.UTF8 );
                // The first message becomes V. Later non-empty messages are appended after a
                // newline, and empty ones are skipped, so "a" then "" then "b" yields "a\nb".
                if ( string.IsNullOrEmpty( V ) ) V = vn;
                else if ( !string.IsNullOrEmpty( vn ) ) V += "\n" + vn;
            }
            public ErrString GetDelegate()
            {
                return new ErrString( Error );
            }
        }

        public delegate void ReturnString( nint cookie, nint m, int p );
        internal sealed class ReturnStr
        {
            public string V;
            private ReturnString returnStr;
            public void Return( nint a, nint m, int p )
            {
                // A zero pointer gives null. A negative length reads up to the terminating null
                // character. Otherwise exactly p UTF-16 characters are read.
                V = m==IntPtr.Zero?null:p<0?SafeUtils.Marshal_PtrToStringUni( m ):SafeUtils.Marshal_PtrToStringUni( m, p );
            }
            public ReturnString GetDelegate()
            {
                V = null;
                // The delegate is created once and kept in a field, so every call hands out the
                // same instance, and it stays reachable as long as this ReturnStr is.
                if ( returnStr == null ) returnStr = new ReturnString( Return );
                return returnStr;
            }
            /// <summary>
            /// Returns the stored string and clears it, so a second Release without a new callback
            /// returns null.
            /// </summary>
            public string Release()
            {
                string r = V;
                V = null;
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
    }
}
