/*
 * Routes managed calls into a native engine library and picks a 32-bit or a 64-bit DLL each time.
 * The nested Imports class declares each native entry point twice under the same exported symbol,
 * once per DLL. Each wrapper tests Product.Uses32Bit to choose which one to call, so through these
 * wrappers a process only binds to the DLL that matches the flag. Calls that take a handle pass
 * ManagedInvoke.Data as `raw`. Several wrappers call NativeInvoke.NI first, and most place the
 * native call inside a non-inlined local function.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Internal
{
	[SecuritySafeCritical]
	static partial class NSettings
	{
		/// <summary>
		/// SuppressUnmanagedCodeSecurity tells the runtime to skip the unmanaged-code permission
		/// stack walk on each call through these imports.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		static class Imports
		{
			/// <summary>
			/// These are file names that the runtime resolves only when an import bound to them is
			/// first called. An unused library is therefore never loaded.
			/// </summary>
			const string Lib32 = "ABCpdf13-32.dll";
			const string Lib64 = "ABCpdf13-64.dll";

			/// <summary>
			/// Every pair below shares one EntryPoint string, so the 32- and 64-bit declarations
			/// must keep identical signatures. SetLastError saves the native error code, which
			/// Marshal.GetLastWin32Error then reads.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_get_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int Version32();
			[DllImport(Lib64, EntryPoint = "NSettings_get_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int Version64();
			/// <summary>
			/// `in` passes both structs by reference, so the native side gets pointers to the
			/// caller's copies. The error text comes back as a BSTR that the marshaler turns into a
			/// string and frees.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern nint InitializeCoreEngine32(int appDomainId, in ManagedMethodList managedMethodList, in StructSizeList structSizeList, [MarshalAs(UnmanagedType.BStr)] out string errMsg);
			[DllImport(Lib64, EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern nint InitializeCoreEngine64(int appDomainId, in ManagedMethodList managedMethodList, in StructSizeList structSizeList, [MarshalAs(UnmanagedType.BStr)] out string errMsg);
			/// <summary>
			/// The `invoke` argument is an nint, which is the same type InitializeCoreEngine
			/// returns.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_FinalizeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void FinalizeCoreEngine32(int appDomainId, nint invoke);
			[DllImport(Lib64, EntryPoint = "NSettings_FinalizeCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void FinalizeCoreEngine64(int appDomainId, nint invoke);
			/// <summary>
			/// A C# bool parameter marshals by default as a 4-byte Win32 BOOL, where 0 means false
			/// and 1 means true.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_AddRefCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int AddRefCoreEngine32(nint raw, bool net);
			[DllImport(Lib64, EntryPoint = "NSettings_AddRefCoreEngine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int AddRefCoreEngine64(nint raw, bool net);
			/// <summary>
			/// For every import marked return BStr, the marshaler copies the returned BSTR into a
			/// managed string and frees the native copy. A null BSTR comes back as null.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicense32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicense64(nint raw);
			[DllImport(Lib32, EntryPoint = "NSettings_put_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutLicense32(nint raw, string val);
			[DllImport(Lib64, EntryPoint = "NSettings_put_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutLicense64(nint raw, string val);
			[DllImport(Lib32, EntryPoint = "NSettings_get_Licensee", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicensee32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_Licensee", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetLicensee64(nint raw);
			[DllImport(Lib32, EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetLicenseType32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetLicenseType64(nint raw);
			/// <summary>
			/// A bool return is read as a 4-byte BOOL, so any nonzero value becomes true.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool GetLogErrors32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool GetLogErrors64(nint raw);
			/// <summary>
			/// This setter also returns a BSTR, which the marshaler converts to a managed string.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string PutLogErrors32(nint raw, bool val);
			[DllImport(Lib64, EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string PutLogErrors64(nint raw, bool val);
			[DllImport(Lib32, EntryPoint = "NSettings_Register", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int Register32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_Register", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int Register64(nint raw);
			[DllImport(Lib32, EntryPoint = "NSettings_get_Key", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetKey32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_Key", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetKey64(nint raw);
			[DllImport(Lib32, EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetTempDir32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetTempDir64(nint raw);
			/// <summary>
			/// This overload passes defaultVal as a raw pointer-sized value, so a caller can pass
			/// zero. The string overload that follows binds to the same symbol and passes a pointer
			/// to a UTF-16 string instead.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPrefString32(nint raw, string name, nint defaultVal);
			[DllImport(Lib64, EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPrefString64(nint raw, string name, nint defaultVal);
			/// <summary>
			/// CharSet.Unicode marshals both string arguments as null-terminated UTF-16 pointers.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPrefString32(nint raw, string name, string defaultVal);
			[DllImport(Lib64, EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPrefString64(nint raw, string name, string defaultVal);
			/// <summary>
			/// This overload also passes the default as a raw pointer-sized value, which lets a
			/// caller send zero instead of an int's address.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetPrefInt32(nint raw, string name, nint defaultVal);
			[DllImport(Lib64, EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetPrefInt64(nint raw, string name, nint defaultVal);
			/// <summary>
			/// `in int` passes the address of the caller's int, so the native side receives a
			/// pointer here as well, not the value itself.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetPrefInt32(nint raw, string name, in int defaultVal);
			[DllImport(Lib64, EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetPrefInt64(nint raw, string name, in int defaultVal);
			/// <summary>
			/// Each ref int becomes a pointer to the caller's variable, so the native call can
			/// overwrite major, minor, build and rev. It can also read their incoming values.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_GetFileVersion", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool GetFileVersion32(nint raw, string path, ref int major, ref int minor, ref int build, ref int rev);
			[DllImport(Lib64, EntryPoint = "NSettings_GetFileVersion", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool GetFileVersion64(nint raw, string path, ref int major, ref int minor, ref int build, ref int rev);
			/// <summary>
			/// The signer text is an out BSTR that the marshaler converts and frees, separately
			/// from the bool result.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_FileSignatureOK", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool FileSignatureOK32(nint raw, string path, [MarshalAs(UnmanagedType.BStr)] out string signer);
			[DllImport(Lib64, EntryPoint = "NSettings_FileSignatureOK", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool FileSignatureOK64(nint raw, string path, [MarshalAs(UnmanagedType.BStr)] out string signer);
			[DllImport(Lib32, EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool InstallLicense32(nint raw, string licenseCode, bool allowAnyEmbeddedKey);
			[DllImport(Lib64, EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool InstallLicense64(nint raw, string licenseCode, bool allowAnyEmbeddedKey);
			[DllImport(Lib32, EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool InstallTrialLicense32(nint raw, string licenseCode);
			[DllImport(Lib64, EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool InstallTrialLicense64(nint raw, string licenseCode);
			[DllImport(Lib32, EntryPoint = "NSettings_get_LicenseValid", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool GetLicenseValid32(nint raw);
			[DllImport(Lib64, EntryPoint = "NSettings_get_LicenseValid", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool GetLicenseValid64(nint raw);
			/// <summary>
			/// Unlike the other imports, these two omit SetLastError, so Marshal.GetLastWin32Error
			/// does not reflect this call.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_ConfigureMSHtml", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
			public static extern int ConfigureMSHtml32(nint raw, int requiredVersion, [MarshalAs(UnmanagedType.BStr)] out string newPpv);
			[DllImport(Lib64, EntryPoint = "NSettings_ConfigureMSHtml", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
			public static extern int ConfigureMSHtml64(nint raw, int requiredVersion, [MarshalAs(UnmanagedType.BStr)] out string newPpv);
			/// <summary>
			/// The caller owns `buffer`, which is pinned or copied for the call. bufferSize is
			/// passed separately, so the native side knows the array's length only from this
			/// argument.
			/// </summary>
			[DllImport(Lib32, EntryPoint = "NSettings_GetEmbeddedFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetEmbeddedFile32(nint raw, string sourcePath, string name, byte[] buffer, int bufferSize);
			[DllImport(Lib64, EntryPoint = "NSettings_GetEmbeddedFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetEmbeddedFile64(nint raw, string sourcePath, string name, byte[] buffer, int bufferSize);
			[DllImport(Lib32, EntryPoint = "NSettings_SetPrecision", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool SetPrecision32(nint raw, int fractionalDigits);
			[DllImport(Lib64, EntryPoint = "NSettings_SetPrecision", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern bool SetPrecision64(nint raw, int fractionalDigits);
			[DllImport(Lib32, EntryPoint = "NSettings_ExpandEnvironmentString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string ExpandEnvironmentString32(nint raw, string val);
			[DllImport(Lib64, EntryPoint = "NSettings_ExpandEnvironmentString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string ExpandEnvironmentString64(nint raw, string val);
		}
		
		/// <summary>
		/// The getter chooses Version32 or Version64 from Product.Uses32Bit on every read and does
		/// not cache the result.
		/// </summary>
		public static int Version
		{
			get
			{
				// NoInlining keeps r as its own method, so the JIT does not merge the native call
				// into the property getter.
				[MethodImpl(MethodImplOptions.NoInlining)]
				int r()
				{
					if (Product.Uses32Bit)
						return Imports.Version32();
					else
						return Imports.Version64();
				}
				return r();
			}
		}
		
		/// <summary>
		/// This wrapper forwards appDomainId and invoke unchanged to the DLL that matches the
		/// bitness flag.
		/// </summary>
		public static void FinalizeCoreEngine(int appDomainId, nint invoke)
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			void r()
			{
				// NativeInvoke.NI runs before the native call here and in put_License, but not in
				// Version, GetFileVersion or SetPrecision.
				NativeInvoke.NI();
				if (Product.Uses32Bit)
					Imports.FinalizeCoreEngine32(appDomainId, invoke);
				else
					Imports.FinalizeCoreEngine64(appDomainId, invoke);
			}
			r();
		}
		
		/// <summary>
		/// This wrapper forwards the string to the native license setter on the handle from
		/// ManagedInvoke.Data, after calling NativeInvoke.NI. A null val marshals as a null
		/// pointer.
		/// </summary>
		public static void put_License(string val)
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			void r()
			{
				NativeInvoke.NI();
				if (Product.Uses32Bit)
					Imports.PutLicense32(ManagedInvoke.Data, val);
				else
					Imports.PutLicense64(ManagedInvoke.Data, val);
			}
			r();
		}
		
		/// <summary>
		/// Returns true only when the license type is Professional or TimePeriod, and false for
		/// every other value.
		/// </summary>
		public static bool LicenseIsPro()
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			bool r()
			{
				// Inside this class, the bare name LicenseType in an expression binds to the
				// class's own LicenseType member, whose value is cast to the enum here. In the
				// cast, the name is in a type position, so it resolves to the enum type.
				LicenseType t = (LicenseType)LicenseType;
				// The enum values are fully qualified because a simple LicenseType.Professional
				// would first find the class member of that name rather than the enum.
				return t == WebAlvetor.ABCpdf13.LicenseType.Professional || t == WebAlvetor.ABCpdf13.LicenseType.TimePeriod;
			}
			return r();
		}
		
		/// <summary>
		/// Maps an integer preference to an inter-process channel and falls back to an OS-based
		/// choice for any value other than 1 or 2.
		/// </summary>
		public static WebAlvetor.TaskGarden.InterProcessCommunication TaskGardenIPC
		{
			get
			{
				// The preference name comes from am.aze, and the single-argument GetPrefInt reads
				// its integer value.
				int ipc = GetPrefInt(am.aze(806717690));
				switch (ipc)
				{
					case 1: return WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;
					case 2: return WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
					// Any other value, such as 0 or 3, falls through to this branch. It starts
					// from StandardStreams and changes to NamedPipe only for older NT versions.
					default:
						WebAlvetor.TaskGarden.InterProcessCommunication unchecked_ipc = WebAlvetor.TaskGarden.InterProcessCommunication.StandardStreams;
						try
						{
							// Environment.OSVersion is read inside try, so any exception it throws
							// is swallowed and the result stays StandardStreams.
							OperatingSystem os = Environment.OSVersion;
							// For example, a Win32NT platform with major version 5 gives
							// NamedPipe. Major version 6 or higher, or a non-NT platform, keeps
							// StandardStreams.
							if (os.Platform == PlatformID.Win32NT && os.Version.Major < 6)
								unchecked_ipc = WebAlvetor.TaskGarden.InterProcessCommunication.NamedPipe;
						}
						catch
						{
						}
						return unchecked_ipc;
				}
			}
		}

		/// <summary>
		/// This wrapper calls the import directly, with no local function and no NativeInvoke.NI.
		/// It returns the native bool and leaves the version numbers in the caller's ref variables.
		/// </summary>
		public static bool GetFileVersion(string path, ref int major, ref int minor, ref int build, ref int rev)
		{
			if (Product.Uses32Bit)
				return Imports.GetFileVersion32(ManagedInvoke.Data, path, ref major, ref minor, ref build, ref rev);
			else
				return Imports.GetFileVersion64(ManagedInvoke.Data, path, ref major, ref minor, ref build, ref rev);
		}

		/// <summary>
		/// This wrapper passes fractionalDigits through unchecked and returns the native bool
		/// result from the DLL that matches the bitness flag.
		/// </summary>
		public static bool SetPrecision(int fractionalDigits)
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			bool r()
			{
				if (Product.Uses32Bit)
					return Imports.SetPrecision32(ManagedInvoke.Data, fractionalDigits);
				else
					return Imports.SetPrecision64(ManagedInvoke.Data, fractionalDigits);
			}
			return r();
		}
	}
}
