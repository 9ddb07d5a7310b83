/*
 * Forwards validation and PDF/A conformity flag queries to a native library through P/Invoke. Each
 * public method checks Product.Uses32Bit to choose between the 32-bit and 64-bit DLL exports of
 * the same entry point. It passes ManagedInvoke.Data as the first native argument and returns the
 * native int result unchanged. Callers supply a long[] buffer and a count for the native code to
 * work with.
 */
namespace WebAlvetor.ABCpdf12.Internal { 
	using System; 
	using System.Runtime.InteropServices; 
	using WebAlvetor.ABCpdf12; 
	using WebAlvetor.ABCpdf12.Objects; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject.DXF; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject.OBJ; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject.SVG; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject.Postscript; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject.EpsBin; 
	using WebAlvetor.ABCpdf12.Toolkits; 
	using WebAlvetor.ABCpdf12.Exporters.PdfInfoObject;
	using WebAlvetor.ABCpdf12.Internal.PdfA;
	using WebAlvetor.ABCpdf12.Internal.Pdf;
	
	/// <summary>
	/// SuppressUnmanagedCodeSecurity removes the per-call stack walk for unmanaged code permission
	/// on these imports, so callers are not checked at each P/Invoke.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static class NValidation { 
		/// <summary>
		/// Each export is declared twice with the same EntryPoint, once for each DLL bitness. Only
		/// the import matching the running process can be called, because a process cannot load a
		/// DLL of the other bitness.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NValidation_GetValidationFlags")] 
		private static extern int GetValidationFlags32(IntPtr inst, int size, long[] flags, int count); 
		[DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NValidation_GetValidationFlags")] 
		private static extern int GetValidationFlags64(IntPtr inst, int size, long[] flags, int count); 
		[DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NValidation_GetConformityFlags")] 
		private static extern int GetConformityFlags32(IntPtr inst, int first, int second, long[] flags, int count); 
		[DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NValidation_GetConformityFlags")] 
		private static extern int GetConformityFlags64(IntPtr inst, int first, int second, long[] flags, int count); 
		[DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NValidation_GetConformityFlag")] 
		private static extern int GetConformityFlag32(IntPtr inst, int name, long[] flags, int count); 
		[DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NValidation_GetConformityFlag")] 
		private static extern int GetConformityFlag64(IntPtr inst, int name, long[] flags, int count); 

		/// <summary>
		/// A long[] is blittable, so the marshaller pins it for the call and the native side works
		/// on the caller's array directly. The count argument is passed through without any check
		/// against flags.Length.
		/// </summary>
		public static int GetValidationFlags(int size, long[] flags, int count) { return Product.Uses32Bit ? GetValidationFlags32(ManagedInvoke.Data, size, flags, count) : GetValidationFlags64(ManagedInvoke.Data, size, flags, count); } 
		/// <summary>
		/// The first and second arguments are passed to the native export as given. The same
		/// pattern of bitness switch and instance handle applies as in GetValidationFlags.
		/// </summary>
		public static int GetConformityFlags(int first, int second, long[] flags, int count) { return Product.Uses32Bit ? GetConformityFlags32(ManagedInvoke.Data, first, second, flags, count) : GetConformityFlags64(ManagedInvoke.Data, first, second, flags, count); } 
		/// <summary>
		/// The enum is cast to int, so the native side receives the underlying numeric value of
		/// PdfAConformityName.
		/// </summary>
		public static int GetConformityFlag(PdfAConformityName name, long[] flags, int count) { return Product.Uses32Bit ? GetConformityFlag32(ManagedInvoke.Data, (int)name, flags, count) : GetConformityFlag64(ManagedInvoke.Data, (int)name, flags, count); } 
	}
}
