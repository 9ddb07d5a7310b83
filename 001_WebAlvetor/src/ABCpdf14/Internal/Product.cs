/*
 * Compile-time constants for the Windows build: the native calling convention and string
 * marshalling, path separators, and names of the native libraries for each bitness. It also holds
 * helper executable names and the install and temp folder names for the bundled HTML rendering
 * engines, plus assembly identity strings for optional plugins. Most names are built by
 * concatenating shared constants, so they stay consistent with Name and the file suffixes.
 * Uses32Bit is the only value computed at run time.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static class Product {
        /// <summary>
        /// Native exports use the cdecl convention, and strings are marshalled as BSTRs.
        /// </summary>
        public const CallingConvention DllApi = CallingConvention.Cdecl;
            public const UnmanagedType MarshalStr = UnmanagedType.BStr;
        /// <summary>
        /// Windows separators: a backslash inside paths and a semicolon between the paths in a
        /// list.
        /// </summary>
        public const char DirSepCh = '\\';
        public const string DirSep = "\\";
        public const string PathSep = ";";
        private const string ExeNameSuffix = ".exe";
        private const string DllNameSuffix = ".dll";
        private const string DllNamePrefix = "";
        private const string DllNameSuffix32 = "32" + DllNameSuffix;
        private const string DllNameSuffix64 = "64" + DllNameSuffix;
        /// <summary>
        /// True when pointers are 4 bytes, meaning a 32-bit process, and false in a 64-bit process.
        /// </summary>
        public static bool Uses32Bit { get { return IntPtr.Size == 4; } }

        public const string Name = "ABCpdf";
        public const string NameWithMajorVersion = Name + "14";
        public const string ConfigSection = NameWithMajorVersion;
        public const string ComProgId = NameWithMajorVersion;

        /// <summary>
        /// Built from DllNamePrefix, NameWithMajorVersion, a hyphen and the bitness suffix, which
        /// is "32" or "64" followed by ".dll".
        /// </summary>
        public const string DllName32 = DllNamePrefix + NameWithMajorVersion + "-" + DllNameSuffix32;
        public const string DllName64 = DllNamePrefix + NameWithMajorVersion + "-" + DllNameSuffix64;
        public const string ChakraCoreDllName32 = "ChakraCore" + "32" + DllNameSuffix;
        public const string ChakraCoreDllName64 = "ChakraCore" + "64" + DllNameSuffix;
        /// <summary>
        /// A private hyphen-terminated prefix; the 32-bit and 64-bit names add the same bitness
        /// suffixes as the main library.
        /// </summary>
        private const string D3DDllName = "3DGlue" + "14" + "-";
        public const string D3DDllName32 = D3DDllName + DllNameSuffix32;
        public const string D3DDllName64 = D3DDllName + DllNameSuffix64;

        public const string LicenseProMessageSuffix = " You can purchase a Professional license from the WebAlvetor web site.";


        /// <summary>
        /// Web requests identify themselves with the bare Name constant.
        /// </summary>
        public const string WebRequestUserAgent = Product.Name;

        /// <summary>
        /// A distinguished-name fragment that starts with "CN=" and ends with a comma.
        /// </summary>
        public const string SignatureAttribute = "CN=Pelrarix Ltd,";

        /// <summary>
        /// Helper processes communicate over standard streams by default. TaskGardenIPCForWinXP
        /// selects named pipes.
        /// </summary>
        internal const WebAlvetor.TaskGarden.InterProcessCommunication TaskGardenIPC = WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
        internal const WebAlvetor.TaskGarden.InterProcessCommunication TaskGardenIPCForWinXP = WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;


        public const string MSHtmlTempFolder = "MSHtml";
        public const string MSHtmlWPExe = "MSHtml" + "WP" + ExeNameSuffix;

        public const string ABCGeckoExeName = "ABCGeckoWP" + ExeNameSuffix;
        public const CallingConvention ABCGeckoExeApi = CallingConvention.Winapi;
        /// <summary>
        /// Evaluates to 14 * 1000 + 100 + 1 = 14101.
        /// </summary>
        public const int ABCGeckoVersion = 14 * 1000 + 100 + 1;
        public const string ABCGeckoInstallDir = "ABCGecko";
        public const string ABCGeckoTempFolder = "ABCGecko";

        public const string XULRunnerDir = "XULRunner38_0";
        public const string XULModuleName = "xul";

        public const string GeckoUserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:38.0) Gecko/20100101 Firefox/38.0";

        public const int ABCChromeVersion = 5000;

        // WKHTMLTOPDF
        public const int WkHtmlToPdfVersion = 12 * 100 + 6 * 10;
        /// <summary>
        /// WkHtmlToPdfVersion above evaluates to 12 * 100 + 6 * 10 = 1260, and this constant to 3 *
        /// 1000 + 1 = 3001.
        /// </summary>
        public const int FireShieldDllVersion = 3 * 1000 + 1;


        public const string ABCWebKitExeName = "wkhtmltopdf" + ExeNameSuffix;
        public const string FireShieldDllName = "FireShield" + DllNameSuffix;
        public const string ABCWebKitInstallDir = "ABCWebKit";
        public const string ABCWebKitTempFolder = "ABCWebKit";



		// ------------------------------------------------------------ //

		public const string ABCChrome65ExeName = "ABCChrome65" + ExeNameSuffix;
		/// <summary>
		/// Each engine executable name pairs with an install directory of the same base name below.
		/// All of them share the single temp folder ABCChromeTempFolder.
		/// </summary>
		public const string ABCChrome86ExeName = "ABCChrome86" + ExeNameSuffix;
		public const string ABCChrome117ExeName = "ABCChrome117" + ExeNameSuffix;
		public const string ABCChrome123ExeName = "ABCChrome123" + ExeNameSuffix;
		public const string ABCChrome146ExeName = "ABCChrome146" + ExeNameSuffix;

        public const string ABCChrome65InstallDir = "ABCChrome65";
        public const string ABCChrome86InstallDir = "ABCChrome86";
        public const string ABCChrome117InstallDir = "ABCChrome117";
        public const string ABCChrome123InstallDir = "ABCChrome123";
        public const string ABCChrome146InstallDir = "ABCChrome146";

		public const string ABCChromeTempFolder = "ABCChrome";


		// ------------------------------------------------------------ //

        public const string WordGlueAsmPublicKey2 = "PublicKeyToken=64185f48e9c192e4";
        /// <summary>
        /// Path relative to a program folder, "WebAlvetor\WordGlue .NET\WordGlue.dll".
        /// </summary>
        public const string WordGlueProgramPath2 = "WebAlvetor" + "\\" + "WordGlue .NET" + "\\" + "WordGlue" + DllNameSuffix;
        /// <summary>
        /// The trailing dot lets a type name be appended directly to form a fully qualified name.
        /// </summary>
        public const string WordGlueNamespace2 = "WebAlvetor.WordGlue.";

        /// <summary>
        /// A second plugin identity with its own public key token, program path and namespace
        /// prefix, parallel to the set above.
        /// </summary>
        public const string WordGlueAsmPublicKey3 = "PublicKeyToken=9d0efb1565e79d9e";
        public const string WordGlueProgramPath3 = "WebAlvetor" + "\\" + "WordGlue .NET 3.0" + "\\" + "WordGlue3.dll";
        public const string WordGlueNamespace3 = "WebAlvetor.WordGlue3.";

        public const string PythonNetInformationalVersion = "3.0.5";
		/// <summary>
		/// With Name this gives "WebAlvetor.ABCpdf.PythonNET.runtime.".
		/// </summary>
		public const string PythonNetRuntimeResNamePrefix = "WebAlvetor." + Name + ".PythonNET" + ".runtime.";
		/// <summary>
		/// Unlike PythonNetRuntimeResNamePrefix, this namespace has no trailing dot and does not
		/// include Name.
		/// </summary>
		public const string PythonNetNamespace = "WebAlvetor" + ".PythonNet";
	}
}
