/*
 * Exposes a native library's settings, licensing, preference and engine-lifetime exports as static
 * members. Each export is declared twice, once for the 32-bit DLL and once for the 64-bit DLL
 * under the same entry-point name. Every public member checks Product.Uses32Bit and forwards to
 * the matching NativeMethods declaration. A DllImport library is loaded only when one of its
 * methods is first invoked, so the DLL on the unused branch is not loaded by these calls. Apart
 * from Version and the three core-engine calls, each call passes ManagedInvoke.Data as its first
 * argument. String results arrive as BSTRs, and two setters turn returned text into a
 * PDFException.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// SecuritySafeCritical lets security-transparent callers use these members even though every
	/// one of them ends in unmanaged code.
	/// </summary>
	[SecuritySafeCritical]
	static class NSettings
	{
		/// <summary>
		/// Holds the raw P/Invoke declarations in 32/64 pairs that share entry point, Cdecl
		/// convention and UTF-16 string marshalling. The class is private, so code outside it
		/// always reaches them through the wrappers below, which pick the variant.
		/// </summary>
		static private class NativeMethods
		{
			/// <summary>
			/// SuppressUnmanagedCodeSecurity removes the runtime's unmanaged-code permission stack
			/// walk from each call; every import in this class carries the same attribute.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_Version", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetVersion32();
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_Version", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetVersion64();
			/// <summary>
			/// Both structures go by [In] ref, so the native side receives a pointer to each rather
			/// than a copy of its fields on the stack.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_InitializeCoreEngine", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern IntPtr InitializeCoreEngine32(Int32 version, [In] ref ManagedMethodList methods, [In] ref StructSizeList sizes);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_InitializeCoreEngine", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern IntPtr InitializeCoreEngine64(Int32 version, [In] ref ManagedMethodList methods, [In] ref StructSizeList sizes);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_FinalizeCoreEngine", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern void FinalizeCoreEngine32(Int32 version, IntPtr engine);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_FinalizeCoreEngine", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern void FinalizeCoreEngine64(Int32 version, IntPtr engine);
			/// <summary>
			/// The Boolean parameter uses the default interop marshalling, a 4-byte Win32 BOOL,
			/// which the native signature has to match; the same holds for every Boolean parameter
			/// and return value here.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_AddRefCoreEngine", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 AddRefCoreEngine32(IntPtr engine, Boolean isLicensed);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_AddRefCoreEngine", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 AddRefCoreEngine64(IntPtr engine, Boolean isLicensed);
			/// <summary>
			/// MarshalAs BStr on the return makes the marshaller read a BSTR, build a managed
			/// string from it and free the native allocation; a null BSTR comes back as null.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_License", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicense32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_License", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicense64(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_put_License", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern void PutLicense32(IntPtr data, string license);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_put_License", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern void PutLicense64(IntPtr data, string license);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_Licensee", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicensee32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_Licensee", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicensee64(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_LicenseType", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetLicenseType32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_LicenseType", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetLicenseType64(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_LogErrors", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean GetLogErrors32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_LogErrors", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean GetLogErrors64(IntPtr data);
			/// <summary>
			/// The put export returns a BSTR rather than void; the LogErrors setter treats any
			/// non-null result as error text.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_put_LogErrors", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string PutLogErrors32(IntPtr data, Boolean logErrors);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_put_LogErrors", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string PutLogErrors64(IntPtr data, Boolean logErrors);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_Register", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 Register32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_Register", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 Register64(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_Key", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetKey32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_Key", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetKey64(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_TempDir", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetTempDir32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_TempDir", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetTempDir64(IntPtr data);

			/// <summary>
			/// The third argument is a raw pointer; the GetPrefString wrapper always passes
			/// IntPtr.Zero for it.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_GetPrefString", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPrefString32(IntPtr data, string key, IntPtr value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_GetPrefString", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPrefString64(IntPtr data, string key, IntPtr value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_GetPrefString", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string SetPrefString32(IntPtr data, string key, string value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_GetPrefString", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string SetPrefString64(IntPtr data, string key, string value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_GetPrefInt", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetPrefInt32(IntPtr data, string key, IntPtr value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_GetPrefInt", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetPrefInt64(IntPtr data, string key, IntPtr value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_GetPrefInt", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 SetPrefInt32(IntPtr data, string key, [In] ref Int32 value);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_GetPrefInt", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 SetPrefInt64(IntPtr data, string key, [In] ref Int32 value);
			/// <summary>
			/// The four ref Int32 arguments are passed as pointers, so the native side can both
			/// read the caller's values and write new ones straight into the caller's variables.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_GetFileVersion", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean GetFileVersion32(IntPtr data, string path, ref Int32 version, ref Int32 sp, ref Int32 flags, ref Int32 isCore);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_GetFileVersion", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean GetFileVersion64(IntPtr data, string path, ref Int32 version, ref Int32 sp, ref Int32 flags, ref Int32 isCore);

			/// <summary>
			/// infoText is an out BSTR: nothing is sent in, and whatever the native side writes is
			/// converted to a string and freed by the marshaller.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_FileSignatureOK", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean FileSignatureOK32(IntPtr data, string path, [MarshalAs(UnmanagedType.BStr)] out string infoText);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_FileSignatureOK", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean FileSignatureOK64(IntPtr data, string path, [MarshalAs(UnmanagedType.BStr)] out string infoText);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_InstallLicense", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean InstallLicense32(IntPtr data, string license, Boolean rebuildPrefs);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_InstallLicense", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean InstallLicense64(IntPtr data, string license, Boolean rebuildPrefs);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_InstallTrialLicense", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean InstallTrialLicense32(IntPtr data, string expiration);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_InstallTrialLicense", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean InstallTrialLicense64(IntPtr data, string expiration);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_get_LicenseValid", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean GetLicenseValid32(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_get_LicenseValid", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean GetLicenseValid64(IntPtr data);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_ConfigureMSHtml", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 ConfigureMSHtml32(IntPtr data, Int32 version, [MarshalAs(UnmanagedType.BStr)] out string debugInfo);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_ConfigureMSHtml", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 ConfigureMSHtml64(IntPtr data, Int32 version, [MarshalAs(UnmanagedType.BStr)] out string debugInfo);

			/// <summary>
			/// A byte array is blittable, so it is pinned and passed as a pointer to its first
			/// element, and native writes land directly in the caller's array. bufLen travels
			/// separately because the native side never sees the array's real length.
			/// </summary>
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_GetEmbeddedFile", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetEmbeddedFile32(IntPtr data, string file, string name, byte[] buf, Int32 bufLen);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_GetEmbeddedFile", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Int32 GetEmbeddedFile64(IntPtr data, string file, string name, byte[] buf, Int32 bufLen);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NSettings_SetPrecision", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean SetPrecision32(IntPtr data, Int32 precision);
			[SuppressUnmanagedCodeSecurityAttribute]
			[DllImport("ABCpdf12-64.dll", EntryPoint = "NSettings_SetPrecision", SetLastError = true, CharSet = CharSet.Unicode, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
			public static extern Boolean SetPrecision64(IntPtr data, Int32 precision);
		}
		/// <summary>
		/// Returns the native library's version integer. Unlike most members here it passes no
		/// ManagedInvoke.Data.
		/// </summary>
		public static Int32 Version
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetVersion32() : NativeMethods.GetVersion64();
			}
		}
		/// <summary>
		/// Passes the version and pointers to the caller's method list and structure size list to
		/// the native initializer, and returns the IntPtr it produces unchanged.
		/// </summary>
		public static IntPtr InitializeCoreEngine(Int32 version, ref ManagedMethodList p, ref StructSizeList i)
		{
			return Product.Uses32Bit ? NativeMethods.InitializeCoreEngine32(version, ref p, ref i) : NativeMethods.InitializeCoreEngine64(version, ref p, ref i);
		}
		/// <summary>
		/// Written as if/else rather than a conditional expression because both imports return
		/// void. It forwards the version and engine pointer unchanged.
		/// </summary>
		public static void FinalizeCoreEngine(Int32 version, IntPtr engine)
		{
			if (Product.Uses32Bit)
			{
				NativeMethods.FinalizeCoreEngine32(version, engine);
			}
			else
			{
				NativeMethods.FinalizeCoreEngine64(version, engine);
			}
		}
		/// <summary>
		/// Forwards the engine pointer and the licensed flag and returns the native Int32 without
		/// interpreting it.
		/// </summary>
		public static Int32 AddRefCoreEngine(IntPtr engine, Boolean isLicensed)
		{
			return Product.Uses32Bit ? NativeMethods.AddRefCoreEngine32(engine, isLicensed) : NativeMethods.AddRefCoreEngine64(engine, isLicensed);
		}
		/// <summary>
		/// The getter decodes the native BSTR. The setter sends value as a UTF-16 string and,
		/// unlike LogErrors and SetPrefString, checks no result.
		/// </summary>
		public static string License
		{
			get { return Product.Uses32Bit ? NativeMethods.GetLicense32(ManagedInvoke.Data) : NativeMethods.GetLicense64(ManagedInvoke.Data); }
			set { if (Product.Uses32Bit) NativeMethods.PutLicense32(ManagedInvoke.Data, value); else NativeMethods.PutLicense64(ManagedInvoke.Data, value); }
		}
		public static string Licensee
		{
			get { return Product.Uses32Bit ? NativeMethods.GetLicensee32(ManagedInvoke.Data) : NativeMethods.GetLicensee64(ManagedInvoke.Data); }
		}
		/// <summary>
		/// Raw integer from the native side; LicenseIsPro casts it to the LicenseType enum.
		/// </summary>
		public static int LicenseType
		{
			get { return Product.Uses32Bit ? NativeMethods.GetLicenseType32(ManagedInvoke.Data) : NativeMethods.GetLicenseType64(ManagedInvoke.Data); }
		}
		public static bool LogErrors
		{
			get { return Product.Uses32Bit ? NativeMethods.GetLogErrors32(ManagedInvoke.Data) : NativeMethods.GetLogErrors64(ManagedInvoke.Data); }
			// The native put returns a message string. Any non-null message, even an empty one, is
			// thrown as a PDFException, so a rejected change surfaces as an exception rather than
			// as a value.
			set { string msg = Product.Uses32Bit ? NativeMethods.PutLogErrors32(ManagedInvoke.Data, value) : NativeMethods.PutLogErrors64(ManagedInvoke.Data, value); if (msg != null) throw PDFException.Create(msg); }
		}
		/// <summary>
		/// Reads LicenseType once and accepts only Professional and TimePeriod. Any other integer,
		/// including one the enum does not define, yields false.
		/// </summary>
		public static bool LicenseIsPro()
		{
			LicenseType lt = (LicenseType)LicenseType;
			// The enum needs its full namespace here because in expression context the simple name
			// LicenseType binds to this class's int property, which has no Professional member.
			return lt == WebAlvetor.ABCpdf12.LicenseType.Professional || lt == WebAlvetor.ABCpdf12.LicenseType.TimePeriod;
		}
		/// <summary>
		/// Picks the TaskGarden inter-process communication mode from an integer preference read
		/// through GetPrefInt. A stored 1 selects NamedPipe and a stored 2 selects StandardStreams.
		/// </summary>
		public static WebAlvetor.TaskGarden.InterProcessCommunication TaskGardenIPC
		{
			get
			{
				switch (NSettings.GetPrefInt(ae.amy(-1438749973)))
				{
					case 1:
						return WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;
					case 2:
						return WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
					default:
						{
							// Any other value falls back to StandardStreams, except on Windows
							// NT-family systems with a major version below 6 (before Windows
							// Vista), which get NamedPipe. Example: a value of 0 on version 5.1
							// gives NamedPipe, and on 10.0 it gives StandardStreams.
							WebAlvetor.TaskGarden.InterProcessCommunication ipc = WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
							// Any exception while reading the OS version is swallowed, leaving the
							// StandardStreams default in place instead of escaping the property
							// getter.
							try
							{
								var os = Environment.OSVersion;
								if (os.Platform == PlatformID.Win32NT && os.Version.Major < 6)
								{
									ipc = WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;
								}
							}
							catch { }
							return ipc;
						}
				}
			}
		}
		/// <summary>
		/// Returns the native Int32 unchanged; nothing on the managed side interprets it.
		/// </summary>
		public static int Register()
		{
			return Product.Uses32Bit ? NativeMethods.Register32(ManagedInvoke.Data) : NativeMethods.Register64(ManagedInvoke.Data);
		}
		/// <summary>
		/// Key and TempDir are plain native string reads and may be null if the native side returns
		/// a null BSTR.
		/// </summary>
		public static string Key
		{
			get { return Product.Uses32Bit ? NativeMethods.GetKey32(ManagedInvoke.Data) : NativeMethods.GetKey64(ManagedInvoke.Data); }
		}
		public static string TempDir
		{
			get { return Product.Uses32Bit ? NativeMethods.GetTempDir32(ManagedInvoke.Data) : NativeMethods.GetTempDir64(ManagedInvoke.Data); }
		}
		/// <summary>
		/// Looks up a string preference by key, always passing IntPtr.Zero as the third native
		/// argument. The result is the decoded BSTR, which may be null.
		/// </summary>
		public static string GetPrefString(string key)
		{
			return Product.Uses32Bit ? NativeMethods.GetPrefString32(ManagedInvoke.Data, key, IntPtr.Zero) : NativeMethods.GetPrefString64(ManagedInvoke.Data, key, IntPtr.Zero);
		}
		/// <summary>
		/// A null val is sent as an empty string, so the native side always receives a real string
		/// pointer.
		/// </summary>
		public static bool SetPrefString(string key, string val)
		{
			string ret = Product.Uses32Bit ? NativeMethods.SetPrefString32(ManagedInvoke.Data, key, val != null ? val : string.Empty) : NativeMethods.SetPrefString64(ManagedInvoke.Data, key, val != null ? val : string.Empty);
			// Three outcomes: non-empty returned text is thrown as a PDFException, an empty string
			// returns true and a null string returns false.
			if (!string.IsNullOrEmpty(ret)) throw PDFException.Create(ret);
			return ret != null;
		}
		/// <summary>
		/// Reads an integer preference by key, passing IntPtr.Zero as the third argument, and
		/// returns the native Int32 as is.
		/// </summary>
		public static int GetPrefInt(string key)
		{
			return Product.Uses32Bit ? NativeMethods.GetPrefInt32(ManagedInvoke.Data, key, IntPtr.Zero) : NativeMethods.GetPrefInt64(ManagedInvoke.Data, key, IntPtr.Zero);
		}
		public static bool SetPrefInt(string key, int val)
		{
			// val goes by reference because the import takes a pointer to it. Any non-zero native
			// result maps to true, so 1 or -1 give true and only 0 gives false.
			return (Product.Uses32Bit ? NativeMethods.SetPrefInt32(ManagedInvoke.Data, key, ref val) : NativeMethods.SetPrefInt64(ManagedInvoke.Data, key, ref val)) != 0;
		}
		/// <summary>
		/// The caller's four variables are handed to the native side by pointer, and the native
		/// Boolean is returned unchanged.
		/// </summary>
		public static bool GetFileVersion(string path, ref int version, ref int sp, ref int flags, ref int isCore)
		{
			return Product.Uses32Bit ? NativeMethods.GetFileVersion32(ManagedInvoke.Data, path, ref version, ref sp, ref flags, ref isCore) : NativeMethods.GetFileVersion64(ManagedInvoke.Data, path, ref version, ref sp, ref flags, ref isCore);
		}
		/// <summary>
		/// infoText is ref here but out in the import, so the caller's incoming value is never
		/// sent. It is cleared, then replaced by whatever BSTR the native side writes, possibly
		/// null.
		/// </summary>
		public static bool FileSignatureOK(string path, ref string infoText)
		{
			infoText = null;
			return  Product.Uses32Bit ? NativeMethods.FileSignatureOK32(ManagedInvoke.Data, path, out infoText) : NativeMethods.FileSignatureOK64(ManagedInvoke.Data, path, out infoText);
		}
		/// <summary>
		/// Forwards the license text and the rebuildPrefs flag and returns the native Boolean; the
		/// managed side does no parsing or validation.
		/// </summary>
		public static bool InstallLicense(string license, bool rebuildPrefs)
		{
			return Product.Uses32Bit ? NativeMethods.InstallLicense32(ManagedInvoke.Data, license, rebuildPrefs) : NativeMethods.InstallLicense64(ManagedInvoke.Data, license, rebuildPrefs);
		}
		/// <summary>
		/// The expiration string is passed through exactly as given; nothing here parses or checks
		/// its format.
		/// </summary>
		public static bool InstallTrialLicense(string expiration)
		{
			return Product.Uses32Bit ? NativeMethods.InstallTrialLicense32(ManagedInvoke.Data, expiration) : NativeMethods.InstallTrialLicense64(ManagedInvoke.Data, expiration);
		}
		/// <summary>
		/// Read-only native Boolean, fetched fresh on every access rather than cached.
		/// </summary>
		public static bool LicenseValid
		{
			get { return Product.Uses32Bit ? NativeMethods.GetLicenseValid32(ManagedInvoke.Data) : NativeMethods.GetLicenseValid64(ManagedInvoke.Data); }
		}
		/// <summary>
		/// Returns the native Int32 unchanged and sets debugInfo to whatever text the native side
		/// writes, which may be null.
		/// </summary>
		public static int ConfigureMSHtml(int version, out string debugInfo)
		{
			debugInfo = null;
			return Product.Uses32Bit ? NativeMethods.ConfigureMSHtml32(ManagedInvoke.Data, version, out debugInfo) : NativeMethods.ConfigureMSHtml64(ManagedInvoke.Data, version, out debugInfo);
		}
		/// <summary>
		/// Passes file, name, the caller's buffer and bufLen to the native side and returns its
		/// Int32 unchanged. The buffer is written in place, and bufLen should not exceed
		/// buf.Length, since the native side sees only a pointer and this count.
		/// </summary>
		public static int GetEmbeddedFile(string file, string name, byte[] buf, int bufLen)
		{
			return Product.Uses32Bit ? NativeMethods.GetEmbeddedFile32(ManagedInvoke.Data, file, name, buf, bufLen) : NativeMethods.GetEmbeddedFile64(ManagedInvoke.Data, file, name, buf, bufLen);
		}
		/// <summary>
		/// Forwards precision unchecked and returns the native Boolean, so any range rules for the
		/// value are enforced only on the native side.
		/// </summary>
		public static bool SetPrecision(int precision)
		{
			return Product.Uses32Bit ? NativeMethods.SetPrecision32(ManagedInvoke.Data, precision) : NativeMethods.SetPrecision64(ManagedInvoke.Data, precision);
		}
	}
}
