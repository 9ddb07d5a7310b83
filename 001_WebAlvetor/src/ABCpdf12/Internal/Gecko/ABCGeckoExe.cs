/*
 * Binds a set of native entry points from one startup string and exposes them as managed calls.
 * The constructor parses that string into an error-buffer pointer and size, a required version, a
 * lookup function pointer and an instance handle. It wraps the lookup pointer as _DetectXULRunner
 * and then asks it for each remaining entry point by numeric ID. The other delegates can only be
 * obtained through the lookup delegate, so it must be set before InitDelegate runs. String results
 * come back through GeckoWorker callback objects, and their V value is read after the native call
 * returns.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.Gecko
{
    internal sealed partial class ABCGeckoExe
    {
        /// <summary>
        /// This delegate has two roles. With Lookup.Function it returns a function pointer for an
        /// ID. With Lookup.Argument it returns either an argument count or, through the
        /// ReturnString callback, one argument. A non-null error, marshaled from a BSTR, means the
        /// call failed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate IntPtr ABCGecko_DetectXULRunner_Delegate(IntPtr instance, Lookup lookup, int id, GeckoWorker.ReturnString value, IntPtr userdata, [MarshalAs(UnmanagedType.BStr)] out string error);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate GeckoResult ABCGecko_PreInit_Delegate(out int major, out int minor, out int micro, out int build, GeckoWorker.ErrString error, IntPtr userdata);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate GeckoResult ABCGecko_AddImageUrlEx_V1_Delegate([MarshalAs(UnmanagedType.LPWStr)] String url, double width, double height, byte[] options, uint options_size, GeckoWorker.ABCGecko_DataCallback callback, IntPtr callback_userdata, GeckoWorker.ErrString error, IntPtr err_userdata);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate GeckoResult ABCGecko_RetireXULRunner_V1_Delegate();
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate void ABCGecko_GetProfileBase_V2_Delegate(GeckoWorker.ReturnString out_value, IntPtr out_userdata);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate void ABCGecko_GetXULRunnerDirectory_V2_Delegate(GeckoWorker.ReturnString out_value, IntPtr out_userdata);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate void ABCGecko_GetPrefFile_V3_Delegate(GeckoWorker.ReturnString out_value, IntPtr out_userdata);
        /// <summary>
        /// The native side returns a one-byte boolean, so the return value is marshaled as U1
        /// instead of the default four-byte Win32 BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        [return: MarshalAs(UnmanagedType.U1)]
        private delegate Boolean ABCGecko_CanDetectPrinters_V1_Delegate();
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate GeckoResult ABCGecko_SetProfileBase_V2_Delegate([MarshalAs(UnmanagedType.LPWStr)] String in_value);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate GeckoResult ABCGecko_SetXULRunnerDirectory_V2_Delegate([MarshalAs(UnmanagedType.LPWStr)] String in_value);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate GeckoResult ABCGecko_SetPrefFile_V3_Delegate([MarshalAs(UnmanagedType.LPWStr)] String in_value);

        /// <summary>
        /// The caller passes this by ref to the constructor and reads the error buffer pointer and
        /// its size after construction.
        /// </summary>
        public struct ErrorHandler
        {
            public IntPtr Err;
            public Int32 ErrSize;
        }

        ABCGecko_DetectXULRunner_Delegate _DetectXULRunner;
        IntPtr _hExe;
        ABCGecko_PreInit_Delegate _PreInit;
        ABCGecko_AddImageUrlEx_V1_Delegate _AddImageUrlEx;
        ABCGecko_RetireXULRunner_V1_Delegate _RetireXULRunner;
        ABCGecko_GetProfileBase_V2_Delegate _GetProfileBase;
        ABCGecko_SetProfileBase_V2_Delegate _SetProfileBase;
        ABCGecko_GetXULRunnerDirectory_V2_Delegate _GetXULRunnerDirectory;
        ABCGecko_SetXULRunnerDirectory_V2_Delegate _SetXULRunnerDirectory;
        ABCGecko_GetPrefFile_V3_Delegate _GetPrefFile;
        ABCGecko_SetPrefFile_V3_Delegate _SetPrefFile;
        ABCGecko_CanDetectPrinters_V1_Delegate _CanDetectPrinters;

        /// <summary>
        /// buffer has the form "errAddr errSize|version|lookupAddr|instanceAddr". Each part is
        /// checked in that order, and the first bad part throws.
        /// </summary>
        public ABCGeckoExe(string buffer, ref ErrorHandler errHandler)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(StringTable.Get(-1439095050));
            }

            // Extract the error buffer
            int iBar = buffer.IndexOf('|');
            // The space must come before the first bar. If iBar is 0 or less (no bar, or a bar at
            // the very start), iSpace stays -1 and the check below fails.
            int iSpace = iBar <= 0 ? -1 : buffer.IndexOf(' ', 0, iBar);
            IntPtr tmp;
            if (iSpace < 0 || !Utilities.ParseAddress(buffer, 0, iSpace, out tmp))
            {
                throw new ArgumentException(StringTable.Get(-1439095043));
            }
            if (tmp == IntPtr.Zero)
            {
                throw new ArgumentNullException(StringTable.Get(-1439095064));
            }

            // Extract the error buffer size
            if (!Utilities.TryParseInt32(buffer.Substring(iSpace + 1, iBar - (iSpace + 1)), out errHandler.ErrSize))
            {
                throw new ArgumentException(StringTable.Get(-1439095266));
            }

            // The size is parsed straight into errHandler.ErrSize and must then lie within 64 to
            // 32768 inclusive, so 63 or 32769 throws. Err is only assigned after this range check
            // passes.
            if (errHandler.ErrSize < 64 || errHandler.ErrSize > 32768)
            {
                throw new ArgumentException(StringTable.Get(-1439095242));
            }

            errHandler.Err = tmp;

            // Extract the supported version
            iSpace = buffer.IndexOf('|', iBar = iBar + 1);
            int version = 0;
            // iBar now points just past the first bar and iSpace at the second bar, so the version
            // is the text between them.
            if (iSpace < 0 || !Utilities.TryParseInt32(buffer.Substring(iBar, iSpace - iBar), out version))
            {
                throw new ArgumentException(StringTable.Get(-1439095250));
            }


            // Only an exact match with 12510 is accepted. The exception message includes both the
            // received value and the expected value.
            if (version != 12510)
            {
                throw new ArgumentException(StringTable.Get(-1439095177) + version.ToString() + StringTable.Get(-1439095191) + 12510.ToString() + StringTable.Get(-1439096441));
            }

            // Extract the lookup function
            iBar = buffer.IndexOf('|', iSpace = iSpace + 1);
            // The roles of the two indexes swap here: iSpace marks the start of the lookup address
            // and iBar the third bar that ends it.
            if (!Utilities.ParseAddress(buffer, iSpace, iBar - iSpace, out tmp))
            {
                throw new ArgumentException(StringTable.Get(-1439096436));
            }
            if (tmp == IntPtr.Zero)
            {
                throw new ArgumentNullException(StringTable.Get(-1439096415));
            }

            // Extract the instance handle
            iSpace = iBar + 1;
            // The instance handle runs from just after the third bar to the end of the string.
            // Unlike the lookup pointer, it is not checked for zero.
            if (!Utilities.ParseAddress(buffer, iSpace, buffer.Length - iSpace, out _hExe))
            {
                throw new ArgumentException(StringTable.Get(-1439096365));
            }

            // Create the DetectXULRunner delegate
            _DetectXULRunner = (ABCGecko_DetectXULRunner_Delegate)(object)SafeUtils.Marshal_GetDelegateForFunctionPointer(tmp, typeof(ABCGecko_DetectXULRunner_Delegate));

            // Grab the other functions
            InitDelegate(out _PreInit, 2);
            // IDs 2 to 11 are requested in sequence. Any lookup that reports an error or returns a
            // null pointer throws, so construction fails as a whole.
            InitDelegate(out _AddImageUrlEx, 3);
            InitDelegate(out _RetireXULRunner, 4);
            InitDelegate(out _GetProfileBase, 5);
            InitDelegate(out _SetProfileBase, 6);
            InitDelegate(out _GetXULRunnerDirectory, 7);
            InitDelegate(out _SetXULRunnerDirectory, 8);
            InitDelegate(out _GetPrefFile, 9);
            InitDelegate(out _SetPrefFile, 10);
            InitDelegate(out _CanDetectPrinters, 11);
        }


        /// <summary>
        /// Exceptions built from native error text are created with logging switched off.
        /// </summary>
        PDFException.Options ExCreateOptions()
        {
            return new PDFException.Options { NoLog = true };
        }

        /// <summary>
        /// Calls the lookup with Lookup.Function and the given ID, then wraps the returned pointer
        /// as delegate type T. T must be one of the delegate types above with a signature that
        /// matches the native function.
        /// </summary>
        private void InitDelegate<T>(out T obj, Int32 id) where T : class
        {
            string error = null;
            IntPtr tmp = _DetectXULRunner(this._hExe, Lookup.Function, id, null, IntPtr.Zero, out error);
            // Error text is checked before the pointer, so an error takes precedence even when a
            // pointer came back.
            if (error != null)
            {
                throw ExCreateOptions().Create(error);
            }
            if (tmp == IntPtr.Zero)
            {
                throw new ArgumentNullException(StringTable.Get(-1439096331));
            }

            // Create the delegate
            obj = (T)(object)SafeUtils.Marshal_GetDelegateForFunctionPointer(tmp, typeof(T));
        }

        /// <summary>
        /// The first call, with index -1, returns the argument count carried in the pointer value.
        /// Each argument is then fetched by index into a single reused ReturnStr. A count of 0
        /// yields an empty array.
        /// </summary>
        public string[] GetArgs()
        {
            string error = null;
            IntPtr tmp = _DetectXULRunner(_hExe, Lookup.Argument, -1, null, IntPtr.Zero, out error);
            string[] args = null;
            if (error == null)
            {
                GeckoWorker.ReturnStr buffer = new GeckoWorker.ReturnStr();
                args = new string[tmp.ToInt32()];
                int i;
                for (i = 0; i < args.Length; i++)
                {
                    tmp = _DetectXULRunner(_hExe, Lookup.Argument, i, buffer.GetDelegate(), IntPtr.Zero, out error);
                    // An error stops the loop and is thrown below, so a partly filled array is
                    // never returned.
                    if (error != null)
                    {
                        break;
                    }
                    if (buffer.V == null)
                    {
                        throw new ArgumentNullException(StringTable.Get(-1439096328));
                    }
                    args[i] = buffer.V;
                }
            }
            if (error != null)
            {
                throw ExCreateOptions().Create(error);
            }
            return args;
        }

        /// <summary>
        /// PreInit fills the four version parts. Any error text the native side delivers through
        /// the ErrStr callback is passed back alongside the result code.
        /// </summary>
        public GeckoResult GetXULVersion(out int major, out int minor, out int micro, out int build, out string error)
        {
            GeckoWorker.ErrStr strError = new GeckoWorker.ErrStr();
            GeckoResult ret = _PreInit(out major, out minor, out micro, out build, strError.GetDelegate(), IntPtr.Zero);
            error = strError.V;
            return ret;
        }

        /// <summary>
        /// options must not be null, because its Length is passed as the size argument. The data
        /// callback and its userdata go to the native side unchanged, while error text is collected
        /// through a separate ErrStr callback.
        /// </summary>
        public GeckoResult AddImageUrl(string url, double width, double height, byte[] options, GeckoWorker.ABCGecko_DataCallback callback, IntPtr callback_userdata, out string error)
        {
            GeckoWorker.ErrStr strError = new GeckoWorker.ErrStr();
            GeckoResult ret = _AddImageUrlEx(url, width, height, options, (uint)options.Length, callback, callback_userdata, strError.GetDelegate(), IntPtr.Zero);
            error = strError.V;
            return ret;
        }

        /// <summary>
        /// Returns the native result code directly; no error text is collected.
        /// </summary>
        public GeckoResult Retire()
        {
            return _RetireXULRunner();
        }

        /// <summary>
        /// Each getter passes a fresh ReturnStr callback with zero userdata and returns whatever V
        /// holds afterwards. Each setter passes its string straight through and returns the native
        /// result code.
        /// </summary>
        public string GetProfileBase()
        {
            GeckoWorker.ReturnStr ret = new GeckoWorker.ReturnStr();
            _GetProfileBase(ret.GetDelegate(), IntPtr.Zero);
            return ret.V;
        }

        public GeckoResult SetProfileBase(string value)
        {
            return _SetProfileBase(value);
        }

        public string GetXULRunnerDirectory()
        {
            GeckoWorker.ReturnStr ret = new GeckoWorker.ReturnStr();
            _GetXULRunnerDirectory(ret.GetDelegate(), IntPtr.Zero);
            return ret.V;
        }

        public GeckoResult SetXULRunnerDirectory(string value)
        {
            return _SetXULRunnerDirectory(value);
        }

        public string GetPrefFile()
        {
            GeckoWorker.ReturnStr ret = new GeckoWorker.ReturnStr();
            _GetPrefFile(ret.GetDelegate(), IntPtr.Zero);
            return ret.V;
        }

        public GeckoResult SetPrefFile(string value)
        {
            return _SetPrefFile(value);
        }
        public bool CanDetectPrinters()
        {
            return _CanDetectPrinters();
        }
    }
}
