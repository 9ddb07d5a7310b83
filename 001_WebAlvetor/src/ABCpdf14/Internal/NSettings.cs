/*


 DANGER

 This namespace is internal and subject to change at any time.


*/

using WebAlvetor.TaskGarden;
using System;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

#pragma warning disable IDE1006 // Naming Styles

namespace WebAlvetor.ABCpdf14.Internal {
    /// <summary>Provides access to global settings.</summary><remarks>All methods and properties are static.</remarks>
    [SecuritySafeCritical]
    static partial class NSettings {
        /// <summary>
        /// Holds the native entry points. Each export is declared twice, once bound to the 32-bit
        /// DLL and once to the 64-bit DLL, and the wrappers below choose between them by
        /// Product.Uses32Bit. A DllImport is only resolved on its first call, so only the DLL on
        /// the branch actually taken gets loaded. SuppressUnmanagedCodeSecurity lets these calls
        /// skip the runtime's unmanaged-code permission stack walk on each call.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        static class Api {
            /// <summary>
            /// CharSet.Unicode sends string parameters as UTF-16. ExactSpelling stops the runtime
            /// from probing for A or W suffixed names, so the export must carry exactly the
            /// declared name. SetLastError makes the marshaller save the Win32 error after the
            /// call, so Marshal.GetLastWin32Error can read it.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_get_Version();
            /// <summary>
            /// C# cannot hold two methods with the same name and parameters. Each 64-bit twin
            /// therefore takes an X64 suffix, and EntryPoint maps it back to the same export name
            /// in the 64-bit DLL. Any new export needs both declarations, kept with identical
            /// signatures.
            /// </summary>
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_Version", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_get_VersionX64();
            /// <summary>
            /// Both structs are passed by reference but marked In, so the engine reads their
            /// contents and any change it makes is not copied back. The BStr out parameter is
            /// turned into a managed string from the BSTR the engine hands back, and the marshaller
            /// then frees that BSTR.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr NSettings_InitializeCoreEngine(int appDomainId, [In]ref ManagedMethodList methods, [In]ref StructSizeList structSizes, [MarshalAs(UnmanagedType.BStr)]out string unexpectedMethod);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_InitializeCoreEngine", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr NSettings_InitializeCoreEngineX64(int appDomainId, [In]ref ManagedMethodList methods, [In]ref StructSizeList structSizes, [MarshalAs(UnmanagedType.BStr)]out string unexpectedMethod);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern void NSettings_FinalizeCoreEngine(int appDomainId, IntPtr invoke);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_FinalizeCoreEngine", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern void NSettings_FinalizeCoreEngineX64(int appDomainId, IntPtr invoke);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_AddRefCoreEngine(IntPtr pNSettings, bool addRef);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_AddRefCoreEngine", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_AddRefCoreEngineX64(IntPtr pNSettings, bool addRef);
            /// <summary>
            /// A BStr return is converted to a managed string and the native BSTR is then freed by
            /// the marshaller, so the engine must allocate it as a BSTR. A null BSTR arrives as
            /// null.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_License(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_License", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_LicenseX64(IntPtr pNSettings);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern void NSettings_put_License(IntPtr pNSettings, string val);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_put_License", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern void NSettings_put_LicenseX64(IntPtr pNSettings, string val);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_Licensee(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_Licensee", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_LicenseeX64(IntPtr pNSettings);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_get_LicenseType(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_LicenseType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_get_LicenseTypeX64(IntPtr pNSettings);
            /// <summary>
            /// A bool return or parameter with no MarshalAs is marshalled as a 4-byte Win32 BOOL,
            /// so any nonzero value reads as true.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_get_LogErrors(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_LogErrors", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_get_LogErrorsX64(IntPtr pNSettings);
            /// <summary>
            /// This setter answers a string rather than void, and the LogErrors property below
            /// treats any non-null answer as an error message.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_put_LogErrors(IntPtr pNSettings, bool val);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_put_LogErrors", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_put_LogErrorsX64(IntPtr pNSettings, bool val);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_Register(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_Register", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_RegisterX64(IntPtr pNSettings);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_Key(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_Key", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_KeyX64(IntPtr pNSettings);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_TempDir(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_TempDir", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_get_TempDirX64(IntPtr pNSettings);
            /// <summary>
            /// Two overloads bind to this one export. This form lets a caller send IntPtr.Zero as
            /// the third argument, where the string form below sends a UTF-16 string for
            /// SetPrefString to write.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_GetPrefString(IntPtr pNSettings, string name, IntPtr pDefaultValue);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_GetPrefString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_GetPrefStringX64(IntPtr pNSettings, string name, IntPtr pDefaultValue);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_GetPrefString(IntPtr pNSettings, string name, string defaultValue);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_GetPrefString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_GetPrefStringX64(IntPtr pNSettings, string name, string defaultValue);
            /// <summary>
            /// As with GetPrefString, the IntPtr form exists so that IntPtr.Zero can be sent as the
            /// third argument.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_GetPrefInt(IntPtr pNSettings, string name, IntPtr pDefaultValue);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_GetPrefInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_GetPrefIntX64(IntPtr pNSettings, string name, IntPtr pDefaultValue);
            /// <summary>
            /// An In ref int sends a pointer to the caller's value, and any change the engine makes
            /// is not copied back.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_GetPrefInt(IntPtr pNSettings, string name, [In]ref int defaultValue);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_GetPrefInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_GetPrefIntX64(IntPtr pNSettings, string name, [In]ref int defaultValue);
            /// <summary>
            /// The four ref ints go across as pointers that the engine may write through. The bool
            /// answer is passed back unchanged by the wrappers.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_GetFileVersion(IntPtr pNSettings, string path, ref int major, ref int minor, ref int build, ref int rev);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_GetFileVersion", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_GetFileVersionX64(IntPtr pNSettings, string path, ref int major, ref int minor, ref int build, ref int rev);
            /// <summary>
            /// status comes back as a BSTR, which the marshaller turns into a string and then
            /// frees.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_FileSignatureOK(IntPtr pNSettings, string filePath, [MarshalAs(UnmanagedType.BStr)] out string status);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_FileSignatureOK", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_FileSignatureOKX64(IntPtr pNSettings, string filePath, [MarshalAs(UnmanagedType.BStr)] out string status);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_InstallLicense(IntPtr pNSettings, string filePath, bool forceActivate);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_InstallLicense", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_InstallLicenseX64(IntPtr pNSettings, string filePath, bool forceActivate);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_InstallTrialLicense(IntPtr pNSettings, string filePath);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_InstallTrialLicense", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_InstallTrialLicenseX64(IntPtr pNSettings, string filePath);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_get_LicenseValid(IntPtr pNSettings);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_get_LicenseValid", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_get_LicenseValidX64(IntPtr pNSettings);
            /// <summary>
            /// Unlike its neighbours this pair has no SetLastError, so Marshal.GetLastWin32Error
            /// read after it does not reflect this call.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
            public static extern int NSettings_ConfigureMSHtml(IntPtr pNSettings, int version, [MarshalAs(UnmanagedType.BStr)] out string message);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_ConfigureMSHtml", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
            public static extern int NSettings_ConfigureMSHtmlX64(IntPtr pNSettings, int version, [MarshalAs(UnmanagedType.BStr)] out string message);
            /// <summary>
            /// The byte array goes across as a pointer to its elements together with len, and the
            /// engine has no other way to learn the array's size. len must therefore not exceed
            /// buffer.Length. A null array is sent as a null pointer.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_GetEmbeddedFile(IntPtr pNSettings, string filePath, string entryName, Byte[] buffer, int len);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_GetEmbeddedFile", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern int NSettings_GetEmbeddedFileX64(IntPtr pNSettings, string filePath, string entryName, Byte[] buffer, int len);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_SetPrecision(IntPtr pNSettings, int fractionalDigits);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_SetPrecision", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            public static extern bool NSettings_SetPrecisionX64(IntPtr pNSettings, int fractionalDigits);
            [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_ExpandEnvironmentString(IntPtr pNSettings, string input);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NSettings_ExpandEnvironmentString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NSettings_ExpandEnvironmentStringX64(IntPtr pNSettings, string input);
        }

        /// <summary>Gets the ABCpdf API version number.</summary>
        static public int Version {
            // Takes no settings handle and calls no EnsureLoaded; it reads the number straight
            // from whichever DLL matches the process bitness.
            get {
                if (Product.Uses32Bit)
                    return Api.NSettings_get_Version();
                else
                    return Api.NSettings_get_VersionX64();
            }
        }
        /// <summary>
        /// NativeInvoke.EnsureLoaded runs before either export is reached. appDomainId and the
        /// invoke pointer are handed on unchanged.
        /// </summary>
        static public void FinalizeCoreEngine(int appDomainId, IntPtr invoke) {
            NativeInvoke.EnsureLoaded();
            if (Product.Uses32Bit)
                Api.NSettings_FinalizeCoreEngine(appDomainId, invoke);
            else
                Api.NSettings_FinalizeCoreEngineX64(appDomainId, invoke);
        }
        /// <summary>Sets the license string.</summary>
        static public void put_License(string val) {
            // Like FinalizeCoreEngine, this calls NativeInvoke.EnsureLoaded before the export. The
            // license string and the ManagedInvoke.Data handle go through unchanged.
            NativeInvoke.EnsureLoaded();
            if (Product.Uses32Bit)
                Api.NSettings_put_License(ManagedInvoke.Data, val);
            else
                Api.NSettings_put_LicenseX64(ManagedInvoke.Data, val);
        }
        /// <summary>
        /// Starts the engine with the managed callbacks and the struct sizes it checks against; a
        /// rejected entry is named in unexpectedMethod.
        /// </summary>
        static public IntPtr InitializeCoreEngine(int appDomainId, ref ManagedMethodList methods, ref StructSizeList structSizes, out string unexpectedMethod) {
            // Unlike FinalizeCoreEngine, there is no EnsureLoaded call here. The returned IntPtr
            // and unexpectedMethod come straight from the engine. Because the imports mark both
            // structs In, what the caller holds after the call is exactly what it passed in.
            if (Product.Uses32Bit)
                return Api.NSettings_InitializeCoreEngine(appDomainId, ref methods, ref structSizes, out unexpectedMethod);
            return Api.NSettings_InitializeCoreEngineX64(appDomainId, ref methods, ref structSizes, out unexpectedMethod);
        }
        /// <summary>
        /// Unlike most wrappers here, the caller supplies the settings handle rather than
        /// ManagedInvoke.Data, and the engine's int answer is returned as it is.
        /// </summary>
        static public int AddRefCoreEngine(IntPtr pNSettings, bool addRef) {
            return Product.Uses32Bit ? Api.NSettings_AddRefCoreEngine(pNSettings, addRef) : Api.NSettings_AddRefCoreEngineX64(pNSettings, addRef);
        }
        /// <summary>
        /// Every wrapper from here down passes ManagedInvoke.Data as the pNSettings handle. The
        /// member is read fresh on each call, so all of them see whatever it holds at that moment.
        /// </summary>
        static public string get_License() {
            return Product.Uses32Bit ? Api.NSettings_get_License(ManagedInvoke.Data) : Api.NSettings_get_LicenseX64(ManagedInvoke.Data);
        }
        static public string get_Licensee() {
            return Product.Uses32Bit ? Api.NSettings_get_Licensee(ManagedInvoke.Data) : Api.NSettings_get_LicenseeX64(ManagedInvoke.Data);
        }
        /// <summary>The raw licence type; XSettings casts it to the public LicenseType.</summary>
        static public int LicenseType {
            // The int is returned unconverted; LicenseIsPro below performs the same cast to the
            // public enum.
            get { return Product.Uses32Bit ? Api.NSettings_get_LicenseType(ManagedInvoke.Data) : Api.NSettings_get_LicenseTypeX64(ManagedInvoke.Data); }
        }
        static public bool get_LicenseValid() {
            // The engine's bool answer is returned with no caching, so each call asks the engine
            // again.
            return Product.Uses32Bit ? Api.NSettings_get_LicenseValid(ManagedInvoke.Data) : Api.NSettings_get_LicenseValidX64(ManagedInvoke.Data);
        }
        static public bool InstallLicense(string license, bool forceActivate) {
            // The license argument is sent as the export's filePath parameter. forceActivate and
            // the bool result pass straight through.
            return Product.Uses32Bit ? Api.NSettings_InstallLicense(ManagedInvoke.Data, license, forceActivate) : Api.NSettings_InstallLicenseX64(ManagedInvoke.Data, license, forceActivate);
        }
        static public bool InstallTrialLicense(string license) {
            // Same shape as InstallLicense but with no activation flag. The string goes in as the
            // export's filePath, and the bool answer is returned.
            return Product.Uses32Bit ? Api.NSettings_InstallTrialLicense(ManagedInvoke.Data, license) : Api.NSettings_InstallTrialLicenseX64(ManagedInvoke.Data, license);
        }
        /// <summary>
        /// The native setter answers an error message, or null on success; a message is thrown.
        /// </summary>
        static public bool LogErrors {
            get { return Product.Uses32Bit ? Api.NSettings_get_LogErrors(ManagedInvoke.Data) : Api.NSettings_get_LogErrorsX64(ManagedInvoke.Data); }
            set {
                // The native call is made before the check, so the engine has already been asked
                // to apply the new value whatever message it then returns.
                string msg = Product.Uses32Bit ? Api.NSettings_put_LogErrors(ManagedInvoke.Data, value) : Api.NSettings_put_LogErrorsX64(ManagedInvoke.Data, value);
                if (msg != null)
                    throw PDFException.Create(msg);
            }
        }
        static public int Register() {
            // The int result comes straight from the engine and is not interpreted here.
            return Product.Uses32Bit ? Api.NSettings_Register(ManagedInvoke.Data) : Api.NSettings_RegisterX64(ManagedInvoke.Data);
        }
        static public string get_Key() {
            // Reads the string through a BStr return, so a null answer from the engine arrives as
            // null.
            return Product.Uses32Bit ? Api.NSettings_get_Key(ManagedInvoke.Data) : Api.NSettings_get_KeyX64(ManagedInvoke.Data);
        }
        static public string TempDir {
            // Read-only here: there is no setter, and each read asks the engine again.
            get { return Product.Uses32Bit ? Api.NSettings_get_TempDir(ManagedInvoke.Data) : Api.NSettings_get_TempDirX64(ManagedInvoke.Data); }
        }
        /// <summary>
        /// One export reads and writes a preference: a null value pointer reads it.
        /// </summary>
        static public string GetPrefString(string name) {
            // IntPtr.Zero selects the read form of the shared export. The answer is returned as it
            // is, including null.
            return Product.Uses32Bit ? Api.NSettings_GetPrefString(ManagedInvoke.Data, name, IntPtr.Zero) : Api.NSettings_GetPrefStringX64(ManagedInvoke.Data, name, IntPtr.Zero);
        }
        /// <summary>
        /// Writes the preference; a null value is sent as an empty string so that it is not taken
        /// for a read. A non-empty answer is an error message and is thrown.
        /// </summary>
        static public void SetPrefString(string name, string value) {
            string ret = Product.Uses32Bit ? Api.NSettings_GetPrefString(ManagedInvoke.Data, name, value ?? string.Empty) : Api.NSettings_GetPrefStringX64(ManagedInvoke.Data, name, value ?? string.Empty);
            // IsNullOrEmpty counts both a null answer and an empty answer as success, so only a
            // string with content becomes a PDFException.
            if (!string.IsNullOrEmpty(ret))
                throw PDFException.Create(ret);
        }
        static public int GetPrefInt(string name) {
            // Reads an int preference through the IntPtr overload with a null default pointer,
            // following the same read convention as GetPrefString. No int setter is offered in
            // this class.
            return Product.Uses32Bit ? Api.NSettings_GetPrefInt(ManagedInvoke.Data, name, IntPtr.Zero) : Api.NSettings_GetPrefIntX64(ManagedInvoke.Data, name, IntPtr.Zero);
        }
        static public bool FileSignatureOK(string filePath, ref string status) {
            // Clearing status first means it stays null if the call throws before the engine
            // answers, for example when the DLL cannot be loaded. On a normal return, the out
            // parameter overwrites it.
            status = null;
            return Product.Uses32Bit ? Api.NSettings_FileSignatureOK(ManagedInvoke.Data, filePath, out status) : Api.NSettings_FileSignatureOKX64(ManagedInvoke.Data, filePath, out status);
        }
        static public int ConfigureMSHtml(int version, out string message) {
            // message is assigned by the marshaller on every normal return, and the int result is
            // handed back unchanged.
            return Product.Uses32Bit ? Api.NSettings_ConfigureMSHtml(ManagedInvoke.Data, version, out message) : Api.NSettings_ConfigureMSHtmlX64(ManagedInvoke.Data, version, out message);
        }
        /// <summary>
        /// With no buffer only the size is answered; a negative size means there is no such file.
        /// </summary>
        /// <summary>
        /// The default profiles of the operations that convert colour. No profile file is made
        /// here: an empty path leaves the engine on its own built-in profile for that space.
        /// </summary>
        static public string CreateIccGray() { return string.Empty; }
        static public string CreateIccRgb() { return string.Empty; }
        static public string CreateIccCmyk() { return string.Empty; }
        /// <summary>
        /// Returns the engine's count unchanged. The caller must keep len within buffer.Length, as
        /// noted on the import.
        /// </summary>
        static public int GetEmbeddedFile(string filePath, string entryName, byte[] buffer, int len) {
            return Product.Uses32Bit ? Api.NSettings_GetEmbeddedFile(ManagedInvoke.Data, filePath, entryName, buffer, len) : Api.NSettings_GetEmbeddedFileX64(ManagedInvoke.Data, filePath, entryName, buffer, len);
        }
        static public bool LicenseIsPro() {
            // Casts the raw int to the public LicenseType enum. If the engine answers the value of
            // Professional or TimePeriod the result is true. Any other value, including one that
            // matches no enum member, falls to default and gives false.
            switch ((LicenseType)LicenseType) {
                case WebAlvetor.ABCpdf14.LicenseType.Professional:
                case WebAlvetor.ABCpdf14.LicenseType.TimePeriod:
                    return true;
                default:
                    return false;
            }
        }

        static public WebAlvetor.TaskGarden.InterProcessCommunication TaskGardenIPC {
            get {
                // The preference picks the channel: 1 gives named pipes and 2 gives standard
                // streams. Any other number falls to the default branch, which decides from the
                // operating system.
                switch (NSettings.GetPrefInt(EncodedStrings.Get(1512806502))) { //Software\Webalvetor\ABCpdf14\TaskGardenIPC
                    case 1: return WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;
                    case 2: return WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
                    default:
                        // Standard streams is the fallback unless the platform is Win32NT with a
                        // major version below 6, in which case named pipes are used. Example:
                        // version 5.1 gives NamedPipe, and version 10.0 gives StandardStreams.
                        WebAlvetor.TaskGarden.InterProcessCommunication ipc = WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
                        // Any exception while reading OSVersion is swallowed, which leaves the
                        // StandardStreams fallback in place.
                        try {
                            OperatingSystem ver = System.Environment.OSVersion;
                            if (ver.Platform == PlatformID.Win32NT && ver.Version.Major < 6)
                                ipc = WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;
                        } catch { }
                        return ipc;
                }
            }
        }
        static public bool GetFileVersion(string path, ref int major, ref int minor, ref int build, ref int rev) {
            // C# requires the caller to assign all four ref ints before the call. Whatever the
            // engine writes into them is visible to the caller afterwards, and its bool answer is
            // handed back as is.
            if (Product.Uses32Bit)
                return Api.NSettings_GetFileVersion(ManagedInvoke.Data, path, ref major, ref minor, ref build, ref rev);
            else
                return Api.NSettings_GetFileVersionX64(ManagedInvoke.Data, path, ref major, ref minor, ref build, ref rev);
        }
        static public bool SetPrecision(int fractionalDigits) {
            // fractionalDigits goes to the engine unchecked, so any range rule belongs to the
            // engine. Its bool answer is returned.
            if (Product.Uses32Bit)
                return Api.NSettings_SetPrecision(ManagedInvoke.Data, fractionalDigits);
            else
                return Api.NSettings_SetPrecisionX64(ManagedInvoke.Data, fractionalDigits);
        }
    }
}

#pragma warning restore IDE1006 // Naming Styles
