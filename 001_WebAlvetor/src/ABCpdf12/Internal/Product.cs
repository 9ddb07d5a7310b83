/*
 * Compile-time constants shared across the library: product naming, the names of native libraries
 * and helper executables in 32- and 64-bit forms, install and temporary folder names, user-agent
 * strings, interop calling conventions and the TaskGarden IPC modes. Uses32Bit reports from the
 * pointer size whether the process is 32-bit.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal;

[EditorBrowsable(EditorBrowsableState.Never)]
internal static class Product
{
    /// <summary>
    /// Native exports use the cdecl convention, and strings are marshalled as BSTR.
    /// </summary>
    public const CallingConvention DllApi = CallingConvention.Cdecl;

    public const UnmanagedType MarshalStr = UnmanagedType.BStr;

    /// <summary>
    /// Windows path separator, a single backslash.
    /// </summary>
    public const string DirSep = "\\";

    private const string ExeNameSuffix = ".exe";

    private const string DllNameSuffix = ".dll";

    /// <summary>
    /// The empty prefix and the -32 and -64 suffixes build the bitness-specific file names; for
    /// example, DllName64 is NameWithMajorVersion plus "-64.dll".
    /// </summary>
    private const string DllNamePrefix = "";

    private const string DllNameSuffix32 = "-32.dll";

    private const string DllNameSuffix64 = "-64.dll";

    public const string Name = "ABCpdf";

    public const string NameWithMajorVersion = "ABCpdf12";

    public const string ConfigSection = "ABCpdf12.Section";

    public const string ComProgId = "ABCpdf12";

    public const string DllName32 = "ABCpdf12-32.dll";

    public const string DllName64 = "ABCpdf12-64.dll";

    private const string D3DDllName = "3DGlue";

    public const string D3DDllName32 = "3DGlue12-32.dll";

    public const string D3DDllName64 = "3DGlue12-64.dll";

    public const string LicenseProMessageSuffix = " You can purchase a Professional license from the WebAlvetor web site.";

    public const string WebRequestUserAgent = "ABCpdf";

    /// <summary>
    /// A distinguished-name fragment that starts with a common-name attribute and ends with a
    /// comma.
    /// </summary>
    public const string SignatureAttribute = "CN=Pelrarix Ltd,";

    /// <summary>
    /// Standard streams are the default IPC mode; the WinXP variant uses a named pipe.
    /// </summary>
    internal const TaskGarden.InterProcessCommunication TaskGardenIPC = TaskGarden.InterProcessCommunication.StandardStreams;

    internal const TaskGarden.InterProcessCommunication TaskGardenIPCForWinXP = TaskGarden.InterProcessCommunication.NamedPipe;

    public const string MSHtmlTempFolder = "MSHtml";

    public const string MSHtmlWPExe = "MSHtmlWP.exe";

    public const string ABCGeckoExeName = "ABCGeckoWP.exe";

    public const CallingConvention ABCGeckoExeApi = CallingConvention.Winapi;

    public const int ABCGeckoVersion = 12510;

    public const string ABCGeckoInstallDir = "ABCGecko";

    public const string ABCGeckoTempFolder = "ABCGecko";

    public const string XULRunnerDir = "XULRunner38_0";

    public const string XULModuleName = "xul";

    public const string GeckoUserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:38.0) Gecko/20100101 Firefox/38.0";

    public const int ABCChromeVersion = 5000;

    public const int WkHtmlToPdfVersion = 1260;

    public const int FireShieldDllVersion = 3001;

    public const string ABCWebKitExeName = "wkhtmltopdf.exe";

    public const string FireShieldDllName = "FireShield.dll";

    public const string ABCWebKitInstallDir = "ABCWebKit";

    public const string ABCWebKitTempFolder = "ABCWebKit";

    public const string ABCChrome65ExeName = "ABCChrome65.exe";

    public const string ABCChrome86ExeName = "ABCChrome86.exe";

    public const string ABCChrome113ExeName = "ABCChrome113.exe";

    public const string ABCChrome65InstallDir = "ABCChrome65";

    public const string ABCChrome86InstallDir = "ABCChrome86";

    public const string ABCChrome113InstallDir = "ABCChrome113";

    public const string ABCChromeTempFolder = "ABCChrome";

    /// <summary>
    /// Because the assembly name includes a public key token, only an assembly signed with the
    /// matching key satisfies it.
    /// </summary>
    public const string WordGlueAsmName2 = "WordGlue, PublicKeyToken=64185f48e9c192e4";

    public const string WordGlueProgramPath2 = "WebAlvetor\\WordGlue .NET\\WordGlue.dll";

    public const string WordGlueNamespace2 = "WebAlvetor.WordGlue.";

    public const string WordGlueAsmName3 = "WordGlue3, PublicKeyToken=9d0efb1565e79d9e";

    public const string WordGlueProgramPath3 = "WebAlvetor\\WordGlue .NET 3.0\\WordGlue3.dll";

    public const string WordGlueNamespace3 = "WebAlvetor.WordGlue3.";

    /// <summary>
    /// IntPtr is 4 bytes only in a 32-bit process, so this is also true under WOW64 on a 64-bit
    /// system.
    /// </summary>
    public static bool Uses32Bit => IntPtr.Size == 4;
}
