/*
 * Wraps one native handle, held in a single pointer field, and forwards each operation to an entry
 * point in either the 32-bit or the 64-bit ABCpdf13 library, choosing on every call by
 * Product.Uses32Bit. The private NativeMethods class declares every entry point twice, once per
 * library, and each wrapper member calls the matching pair. Lifetime goes through ManagedInvoke:
 * the pointer-only constructor passes the handle to AddRef, and Delete calls the native delete
 * entry point and then DecRef. Buffers the library hands back by pointer, as in CopyRawData and
 * RawDataLength, go to FreeData after use. Callback-based reads stream into a CompressibleString
 * writer.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf13.Internal.ManagedResource;
using System.Security;

namespace WebAlvetor.ABCpdf13.Internal
{
	#region NIndirectObject
	[StructLayout(LayoutKind.Auto)]	[System.Security.SecuritySafeCritical]	internal partial struct NIndirectObject : INOwnedPtr, INPtr
	{
		//
		// Native layout
		//
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;
		
		//
		// Declarations
		//
		
		#region PInvokes        
        [System.Runtime.Versioning.ResourceExposure(System.Runtime.Versioning.ResourceScope.Machine)]
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            //
            // Methods
            //

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_FreeData")]
            public static extern void w(IntPtr w, IntPtr Q);
			/// <summary>
			/// Each 32-bit binding is followed by a 64-bit binding of the same entry point under
			/// another method name, so both can sit in one class. Many entry points share names
			/// such as w and Q and are told apart only by their parameter lists, so a changed
			/// parameter type can silently bind a call to a different entry point. With
			/// SetLastError=true the marshaller records the last Win32 error after each call.
			/// ExactSpelling stops the runtime from probing A or W suffixed names.
			/// </summary>
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_FreeData")]
            public static extern void Q(IntPtr w, IntPtr Q);

			/// <summary>
			/// A string argument marked LPWStr reaches native code as a pointer to a UTF-16 buffer
			/// that the marshaller owns for the length of the call only. Native code must copy it
			/// if it needs the text afterwards.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_NewFromString")]
			public static extern IntPtr w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_NewFromString")]
			public static extern IntPtr Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_NewFromTypeCode")]
			public static extern IntPtr w(IntPtr w, Int32 Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_NewFromTypeCode")]
			public static extern IntPtr Q(IntPtr w, Int32 Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Delete")]
			public static extern void w(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Delete")]
			public static extern void Q(IntPtr w);

			/// <summary>
			/// The managed UnwrappedObject property reads through this pair, and NativeSame
			/// compares two handles by the pointers it returns rather than by the handles
			/// themselves.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_UnwrappedObject")]
            public static extern IntPtr c(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_UnwrappedObject")]
			public static extern IntPtr p(IntPtr w);

            [DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Compare")]
            public static extern Int32 w(IntPtr w, IntPtr Q, Int32 q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Compare")]
			public static extern Int32 Q(IntPtr w, IntPtr Q, Int32 q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Clone")]
			public static extern IntPtr T(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Clone")]
			public static extern IntPtr o(IntPtr w);
			
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Transcode")]
			public static extern IntPtr s(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_Transcode")]
			public static extern IntPtr E(IntPtr w);


			/// <summary>
			/// The Int32 results of this and the following get_ID, get_Gen, get_Version and
			/// get_Alive bindings are passed back unchanged by the wrapper properties further down,
			/// with no mapping or range check in managed code.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_ID")]
            public static extern Int32 k(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_ID")]
			public static extern Int32 W(IntPtr w);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Gen")]
            public static extern Int32 A(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Gen")]
			public static extern Int32 H(IntPtr w);

            [DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Version")]
            public static extern Int32 y(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Version")]
			public static extern Int32 P(IntPtr w);
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_Version")]
			public static extern void q(IntPtr w, Int32 Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_Version")]
			public static extern void D(IntPtr w, Int32 Q);

			/// <summary>
			/// The two Int32 values are passed by reference, so the native side reads the caller's
			/// current values and can overwrite them. The bool return uses the default P/Invoke
			/// marshalling of a 4-byte Win32 BOOL.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_AdbeExtLevel")]
			public static extern bool w(IntPtr w, ref Int32 Q, ref Int32 q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_AdbeExtLevel")]
			public static extern bool Q(IntPtr w, ref Int32 Q, ref Int32 q);
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_AdbeExtLevel")]
			public static extern void w(IntPtr w, Int32 Q, Int32 q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_AdbeExtLevel")]
			public static extern void Q(IntPtr w, Int32 Q, Int32 q);
			

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Alive")]
			public static extern Int32 z(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Alive")]
			public static extern Int32 O(IntPtr w);

			/// <summary>
			/// This is the only getter here that returns a 64-bit integer. TypeEx wraps the whole
			/// value in ObjectTypeEx without truncating it to 32 bits.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Type")]
            public static extern Int64 h(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Type")]
			public static extern Int64 e(IntPtr w);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Hash")]
            public static extern Int32 X(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Hash")]
			public static extern Int32 m(IntPtr w);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Atom")]
            public static extern IntPtr d(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Atom")]
			public static extern IntPtr v(IntPtr w);
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_Atom")]
			public static extern void q(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_Atom")]
			public static extern void D(IntPtr w, IntPtr Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_CopyData")]
            public static extern Int32 c(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_CopyData")]
			public static extern Int32 p(IntPtr w, IntPtr Q);
            
			/// <summary>
			/// For a return marked BStr, the marshaller builds a managed string from the returned
			/// BSTR and then frees the native copy, so callers never handle the BSTR themselves.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetInfo")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, ManagedResourceManager.InvokeDelegate q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetInfo")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, ManagedResourceManager.InvokeDelegate q);
            
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_SetInfo")]
			public static extern void w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, [MarshalAs(UnmanagedType.LPWStr)] string q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_SetInfo")]
			public static extern void Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, [MarshalAs(UnmanagedType.LPWStr)] string q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_PropInt32")]
            public static extern Int32 q(IntPtr w, Int32 Q, Int32 q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_PropInt32")]
			public static extern Int32 D(IntPtr w, Int32 Q, Int32 q);
			
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropInt32")]
			public static extern void w(IntPtr w, Int32 Q, Int32 q, Int32 D);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropInt32")]
			public static extern void Q(IntPtr w, Int32 Q, Int32 q, Int32 D);
			
			/// <summary>
			/// The callback parameter takes a WriteStreamDelegate and the final IntPtr is passed
			/// through as its context. get_PropCompressibleString ignores the string this binding
			/// returns and keeps only what arrives through the callback.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_PropString")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string w(IntPtr w, Int32 Q, Int32 q, Int32 D, NIndirectObject.WriteStreamDelegate c, IntPtr p);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_PropString")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, Int32 Q, Int32 q, Int32 D, NIndirectObject.WriteStreamDelegate c, IntPtr p);
			
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropString")]
			public static extern void w(IntPtr w, Int32 Q, Int32 q, [MarshalAs(UnmanagedType.LPWStr)] string D);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropString")]
			public static extern void Q(IntPtr w, Int32 Q, Int32 q, [MarshalAs(UnmanagedType.LPWStr)] string D);

			/// <summary>
			/// The data pointer and the length come back as out arguments. get_PropData returns
			/// them to its caller as they are, so that caller takes charge of the buffer.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_PropData")]
            public static extern void w(IntPtr w, Int32 Q, Int32 q, Int32 D, out IntPtr c, out Int32 p);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_PropData")]
			public static extern void Q(IntPtr w, Int32 Q, Int32 q, Int32 D, out IntPtr c, out Int32 p);
			
			/// <summary>
			/// The byte[] overload and the IntPtr overload at 174 bind the same set_PropData entry
			/// point. The explicit Int32 length travels apart from the array, so it is not tied to
			/// data.Length.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropData")]
			public static extern void w(IntPtr w, Int32 Q, Int32 q, byte[] D, Int32 c);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropData")]
			public static extern void Q(IntPtr w, Int32 Q, Int32 q, byte[] D, Int32 c);
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropData")]
			public static extern void w(IntPtr w, Int32 Q, Int32 q, IntPtr D, Int32 c);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_set_PropData")]
			public static extern void Q(IntPtr w, Int32 Q, Int32 q, IntPtr D, Int32 c);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_InvokeMethod")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string w(IntPtr w, Int32 Q, Int32 q, Int32 D, [MarshalAs(UnmanagedType.LPWStr)] string c);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_InvokeMethod")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, Int32 Q, Int32 q, Int32 D, [MarshalAs(UnmanagedType.LPWStr)] string c);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_EnumeratePageContent")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string w(IntPtr w, ManagedDelegate Q, IntPtr q, IntPtr D, Int32 c);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_EnumeratePageContent")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, ManagedDelegate Q, IntPtr q, IntPtr D, Int32 c);

			/// <summary>
			/// Two shapes of the same GetStreamRawData entry point exist: this one receives the
			/// data pointer and the length through out arguments, and the one at 197 takes plain
			/// IntPtr values in those two places. CopyRawData and RawDataLength use only the out
			/// form.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetStreamRawData")]
			public static extern UInt32 w(IntPtr w, out IntPtr Q, out IntPtr q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetStreamRawData")]
			public static extern UInt32 Q(IntPtr w, out IntPtr Q, out IntPtr q);
            [DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetStreamRawData")]
            public static extern UInt32 w(IntPtr w, IntPtr Q, IntPtr q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetStreamRawData")]
			public static extern UInt32 Q(IntPtr w, IntPtr Q, IntPtr q);

			/// <summary>
			/// This pair is called with the pointer of an NAtom, not with this struct's ptr,
			/// through the static ClearDecompressedStreamAndDelete wrapper.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_ClearDecompressedStreamAndDelete")]
			public static extern void w(IntPtr w, bool Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_ClearDecompressedStreamAndDelete")]
			public static extern void Q(IntPtr w, bool Q);
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_ClearStreamRawData")]
			public static extern void q(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_ClearStreamRawData")]
			public static extern void D(IntPtr w);

			/// <summary>
			/// The font object and the atom go in as raw pointers. The flags, weight and name come
			/// back as out arguments, and the name is marshalled from a BSTR that the marshaller
			/// frees.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetFontInfo")]
			public static extern void w(IntPtr w, IntPtr Q, IntPtr q, Int32 D, out Int32 c, out Int32 p, [MarshalAs(UnmanagedType.BStr)] out string T);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetFontInfo")]
			public static extern void Q(IntPtr w, IntPtr Q, IntPtr q, Int32 D, out Int32 c, out Int32 p, [MarshalAs(UnmanagedType.BStr)] out string T);

			/// <summary>
			/// The MediaBox, CropBox, TrimBox, ArtBox and BleedBox getters each take a second
			/// IntPtr and return a bool. None of them is wrapped by a managed member in this
			/// struct.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_MediaBox")]
			public static extern bool T(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_MediaBox")]
			public static extern bool o(IntPtr w, IntPtr Q);


			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_CropBox")]
            public static extern bool s(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_CropBox")]
			public static extern bool E(IntPtr w, IntPtr Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_TrimBox")]
			public static extern bool d(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_TrimBox")]
			public static extern bool v(IntPtr w, IntPtr Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_ArtBox")]
			public static extern bool l(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_ArtBox")]
			public static extern bool t(IntPtr w, IntPtr Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_BleedBox")]
			public static extern bool F(IntPtr w, IntPtr Q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_BleedBox")]
			public static extern bool j(IntPtr w, IntPtr Q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_CompressFlate")]
			public static extern bool w(IntPtr w, bool Q, Int32 q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_CompressFlate")]
			public static extern bool Q(IntPtr w, bool Q, Int32 q);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_UserUnit")]
            public static extern Double V(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_UserUnit")]
			public static extern Double n(IntPtr w);

			/// <summary>
			/// The rendering bindings from here on mostly return a BSTR string, which the wrappers
			/// pass back unchanged. Sizes and pointers come out through out arguments.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderInit")]
            public static extern IntPtr l(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderInit")]
			public static extern IntPtr t(IntPtr w);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderSave")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderSave")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q);

            [DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderData")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q, out int D, out IntPtr c, out IntPtr p);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderData")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q, out int D, out IntPtr c, out IntPtr p);

            [DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetRenderBitmapInfo")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, IntPtr Q, out int q, out int D, out int c);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetRenderBitmapInfo")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, IntPtr Q, out int q, out int D, out int c);
            [DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderBitmap")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q, int D, int c, int p, int T, IntPtr o);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderBitmap")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q, int D, int c, int p, int T, IntPtr o);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetRenderBitmapInfoDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, IntPtr Q, IntPtr q, out int D, out int c, out int p);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_GetRenderBitmapInfoDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, IntPtr Q, IntPtr q, out int D, out int c, out int p);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderCaptureDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, IntPtr Q, out IntPtr q);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderCaptureDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, IntPtr Q, out IntPtr q);

			/// <summary>
			/// RenderDisposeDL takes only the handle, so any display list it clears must be tied to
			/// the handle on the native side. The managed wrapper passes no list pointer.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderDisposeDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string R(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderDisposeDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Y(IntPtr w);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderBitmapFromDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string w(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q, IntPtr D, int c, int p, int T, int o, IntPtr s);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_RenderBitmapFromDL")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Q(IntPtr w, [MarshalAs(UnmanagedType.LPWStr)] string Q, IntPtr q, IntPtr D, int c, int p, int T, int o, IntPtr s);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_BaseFont")]
			public static extern IntPtr F(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_BaseFont")]
			public static extern IntPtr j(IntPtr w);

			[DllImport("ABCpdf13-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Vertical")]
			public static extern bool r(IntPtr w);
			[DllImport("ABCpdf13-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl, EntryPoint="NThing_get_Vertical")]
			public static extern bool a(IntPtr w);
        }
        #endregion

		/// <summary>
		/// The callback signature that native code uses to push data to managed code: a data
		/// pointer, a 64-bit length, an Int32 and the caller's context pointer. It returns Int32 to
		/// the native side. get_PropCompressibleString binds it to a CompressibleString writer.
		/// </summary>
		public delegate Int32 WriteStreamDelegate(IntPtr data, Int64 len, Int32 v, IntPtr context);
			
		//
		// Constructors
		//

		internal NIndirectObject(IntPtr p)
		{
			// Storing the pointer before AddRef means the struct already holds the handle when the
			// reference call runs. Every copy of this struct shares the same pointer value.
			this.ptr = p;
			// Clone and Transcode build their results through this constructor, so each handle
			// they return also goes through AddRef.
			ManagedInvoke.AddRef(ptr);
		}
			
		/// <summary>
		/// Unlike the single-argument constructor, this overload stores the pointer without calling
		/// ManagedInvoke.AddRef. Delete still calls DecRef, so the caller must pick the overload
		/// that matches how the handle's count is balanced.
		/// </summary>
		internal NIndirectObject(bool ownPtr, IntPtr p)
		{
			this.ptr = p;
		}
			
		//
		// Static Methods
		//

		public static void FreeData(IntPtr data)
		{
			// FreeData is static because it acts on a buffer pointer, not on a handle.
			// ManagedInvoke.Data is passed as the first argument in both branches.
			NativeInvoke.NI();
			
			// The same branch shape repeats in nearly every member below. Adding an entry point
			// means adding both bindings and both branches.
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ManagedInvoke.Data, data);
			}
			else
			{
				NativeMethods.Q(ManagedInvoke.Data, data);
			}
		}
		
		//
		// Properties
		//

		public bool IsNull
		{
			// A zero pointer is the only null state. Most wrappers here pass ptr to native code
			// without checking it first.
			get
			{
				return ptr == IntPtr.Zero;
			}
		}
		
		public bool IsMinusOne 
		{
			get
			{
				// Compared against Utilities.MinusOnePtr, a distinct sentinel from IntPtr.Zero. A
				// handle can be minus one without being null, so IsNull and IsMinusOne can both be
				// false but never both true.
				return ptr == Utilities.MinusOnePtr;
			}
		}
		
		public string AddressString
		{
			get
			{
				// The formatting is left to Utilities.GetAddressString. Only the pointer value is
				// given, not the referenced object.
				return Utilities.GetAddressString(ptr);
			}
		}
		
		/// <summary>
		/// Gives the raw handle to other internal wrappers that pass it on to native calls. Reading
		/// it does not touch the reference count.
		/// </summary>
		internal IntPtr P
		{
			get
			{
				return ptr;
			}
		}
		
		//
		// Methods
		//

		public override bool Equals(object obj)
		{
			// The type test runs first, so null and boxed values of other types return false
			// before the unboxing cast. Equal structs must hold the identical pointer.
			return obj is NIndirectObject && (NIndirectObject)this == (NIndirectObject)obj;
		}
		
		public override int GetHashCode()
		{
			// Hashes the same field that == compares, so two equal values always hash the same.
			return ptr.GetHashCode();
		}

		public static bool operator ==(NIndirectObject v0, NIndirectObject v1)
		{
			// Compares handle identity only. Two different handles that wrap one native object are
			// unequal here; NativeSame covers that case.
			return v0.ptr == v1.ptr;
		}

		// Semantic comparator: handles null pointers and compares the underlying native objects
		public static bool NativeSame(NIndirectObject v0, NIndirectObject v1)
		{
			// Trace of the cases: both null gives true; v0 null and v1 not null gives false; v0
			// not null and v1 null gives false; both not null compares the two UnwrappedObject
			// pointers, so two distinct handles that return the same unwrapped pointer count as
			// the same. Two native calls are made only in that last case.
			if (!v0.IsNull)
				return !v1.IsNull &&
					v0.UnwrappedObject == v1.UnwrappedObject;
			else
				return v1.IsNull;
		}

		/// <summary>
		/// After Delete, other copies of this struct still hold the same pointer value, because
		/// copying a struct copies the field. Using such a copy afterwards passes on the pointer
		/// that was just deleted and released.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr);
			}
			else
			{
				NativeMethods.Q(ptr);
			}

			// DecRef runs after the native delete call returns, using the pointer value that the
			// struct still holds.
			ManagedInvoke.DecRef(ptr);
		}
		
        public IntPtr UnwrappedObject
        {
			get
			{
				// Returns a raw IntPtr, not a wrapped struct, so no AddRef is done on the result.
				if (Product.Uses32Bit)
				{
					return NativeMethods.c(ptr);
				}
				else
				{
					return NativeMethods.p(ptr);
				}
			}
        }
        
         /// <summary>
         /// Like Gen, Version, Alive and Hash, this getter returns the native Int32 as it comes,
         /// with no mapping, caching or range check in managed code.
         /// </summary>
         public Int32 ID
        {
			get
			{
				if (Product.Uses32Bit)
				{
					return NativeMethods.k(ptr);
				}
				else
				{
					return NativeMethods.W(ptr);
				}
			}
        }
        
		public Int32 Gen
        {
			get
			{
				if (Product.Uses32Bit)
				{
					return NativeMethods.A(ptr);
				}
				else
				{
					return NativeMethods.H(ptr);
				}
			}
        }
        
		public Int32 Version
        {
			get
			{
				if (Product.Uses32Bit)
				{
					return NativeMethods.y(ptr);
				}
				else
				{
					return NativeMethods.P(ptr);
				}
			}
			// The setter passes value straight through. Any check of the number is left to the
			// native side.
			set
			{
				if (Product.Uses32Bit)
				{
					NativeMethods.q(ptr, value);
				}
				else
				{
					NativeMethods.D(ptr, value);
				}
			}
        }
        
         /// <summary>
         /// The caller's two ints go in by reference and may be overwritten. The bool result comes
         /// from the native call, so callers should check it before trusting the values.
         /// </summary>
         public bool get_AdbeExtLevel(ref Int32 outBaseVers, ref Int32 outExtLevel)
        {
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, ref outBaseVers, ref outExtLevel);
			}
			else
			{
				return NativeMethods.Q(ptr, ref outBaseVers, ref outExtLevel);
			}
        }
        
        /// <summary>
        /// Writes the base version and the extension level together in one native call.
        /// </summary>
        public void set_AdbeExtLevel(Int32 baseVers, Int32 extLevel)
        {
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, baseVers, extLevel);
			}
			else
			{
				NativeMethods.Q(ptr, baseVers, extLevel);
			}
        }
        
		public Int32 Alive
        {
			get
			{
				if (Product.Uses32Bit)
				{
					return NativeMethods.z(ptr);
				}
				else
				{
					return NativeMethods.O(ptr);
				}
			}
        }
        
		public ObjectTypeEx TypeEx
        {
			get
			{
				// The conditional chooses the 64-bit library binding only when Uses32Bit is false.
				// In both cases the full Int64 is passed into the ObjectTypeEx constructor.
				return new ObjectTypeEx(Product.Uses32Bit ? NativeMethods.h(ptr) : NativeMethods.e(ptr));
			}
        }
        
        public Int32 Hash
        {
			get
			{
				if (Product.Uses32Bit)
				{
					return NativeMethods.X(ptr);
				}
				else
				{
					return NativeMethods.m(ptr);
				}
			}
        }
        
        /// <summary>
        /// Only the atom's pointer, read through atom.P, crosses to native code. The NAtom value
        /// itself is not kept by this struct.
        /// </summary>
        public void set_Atom(NAtom atom)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.q(ptr, atom.P);
			}
			else
			{
				NativeMethods.D(ptr, atom.P);
			}
        }
        
        /// <summary>
        /// Both strings are marshalled as UTF-16 pointers that live only for the call.
        /// </summary>
        public void SetInfo(String type, String value)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, type, value);
			}
			else
			{
				NativeMethods.Q(ptr, type, value);
			}
		}

        /// <summary>
        /// The same type and index pair addresses the property in get_PropBool and set_PropBool,
        /// which build on the Int32 form.
        /// </summary>
        public void set_PropInt32(Int32 type, Int32 index, Int32 val)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, type, index, val);
			}
			else
			{
				NativeMethods.Q(ptr, type, index, val);
			}
		}
		
        public bool get_PropBool(Int32 type, Int32 index)
        {
			// Any nonzero value counts as true, so a stored 2 or -1 reads back as true; only 0
			// gives false.
			return get_PropInt32(type, index) != 0;
		}

        public void set_PropBool(Int32 type, Int32 index, bool val)
        {
			// Always writes exactly 1 or 0. After set_PropBool(t, i, true), get_PropBool(t, i)
			// sees 1 and returns true.
			set_PropInt32(type, index, val ? 1 : 0);
		}
		
        public CompressibleString get_PropCompressibleString(Int32 type, Int32 index, Int32 id, Int32 compressLen)
        {
			// The using block disposes the writer only after NewCompressibleString has built the
			// result, so the result is taken from a live writer. Disposal also runs if the native
			// call throws. compressLen is passed only to the writer.
			using (CompressibleString.Writer writer = new CompressibleString.Writer(compressLen))
			{
				NativeInvoke.NI();			
				
				if (Product.Uses32Bit)
				{
					// The delegate is built inline and handed to native code. The marshaller keeps
					// it reachable only for this call, so native code must not keep the callback
					// once it returns. IntPtr.Zero is the context value. The BSTR result is
					// discarded.
					NativeMethods.w(ptr, type, index, id, new NIndirectObject.WriteStreamDelegate(writer.Write), IntPtr.Zero);
				}
				else
				{
					NativeMethods.Q(ptr, type, index, id, new NIndirectObject.WriteStreamDelegate(writer.Write), IntPtr.Zero);
				}
				
				// Flush comes before NewCompressibleString so that anything still held by the
				// writer is in the built result.
				writer.Flush();
				return writer.NewCompressibleString();
			}
		}

        /// <summary>
        /// The string is passed as a UTF-16 pointer for the length of the call.
        /// </summary>
        public void set_PropString(Int32 type, Int32 index, String val)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, type, index, val);
			}
			else
			{
				NativeMethods.Q(ptr, type, index, val);
			}
		}

		/// <summary>
		/// The fourth argument is fixed at 0 here. The caller gets back the raw pointer and the
		/// length as given by native code and must deal with the buffer itself.
		/// </summary>
		public void get_PropData(Int32 type, Int32 index, out IntPtr outData, out Int32 outLen)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, type, index, 0, out outData, out outLen);
			}
			else
			{
				NativeMethods.Q(ptr, type, index, 0, out outData, out outLen);
			}
		}

		/// <summary>
		/// The array is handed to native code for the call and len is passed apart from it. For
		/// example, a 10-byte array with len 4 sends those same 10 bytes with a length of 4.
		/// </summary>
		public void set_PropData(Int32 type, Int32 index, Byte[] data, Int32 len)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, type, index, data, len);
			}
			else
			{
				NativeMethods.Q(ptr, type, index, data, len);
			}
		}

		/// <summary>
		/// Same entry point as the byte[] overload, but the caller supplies a raw pointer. The
		/// memory must stay valid for the whole call.
		/// </summary>
		public void set_PropData(Int32 type, Int32 index, IntPtr data, Int32 len)
        {
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, type, index, data, len);
			}
			else
			{
				NativeMethods.Q(ptr, type, index, data, len);
			}
		}

		public NIndirectObject Transcode
        {
			get
			{
				NativeInvoke.NI();
				// The returned pointer goes through the single-argument constructor, so it is
				// passed to AddRef. A zero pointer would also be wrapped; callers can test IsNull.
				return new NIndirectObject(Product.Uses32Bit ? NativeMethods.s(ptr) : NativeMethods.E(ptr));
			}
		}

		public NIndirectObject Clone
        {
			get
			{
				NativeInvoke.NI();
				// A property, yet each read makes a fresh native call and a fresh AddRef, so
				// reading Clone twice gives two handles to balance.
				return new NIndirectObject(Product.Uses32Bit ? NativeMethods.T(ptr) : NativeMethods.o(ptr));
			}
		}

		/// <summary>
		/// The bool is turned into 1 or 0 because the native parameter is an Int32. The delegate,
		/// the batch pointer and the atom pointer of outer pass through unchanged, and the string
		/// result is returned as it comes.
		/// </summary>
		public string EnumeratePageContent(ManagedDelegate managedDelegate, IntPtr batch, NAtom outer, bool optimse)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, managedDelegate, batch, outer.P, optimse ? 1 : 0);
			}
			else
			{
				return NativeMethods.Q(ptr, managedDelegate, batch, outer.P, optimse ? 1 : 0);
			}
		}

		/// <summary>
		/// Marked SecurityCritical, so it is excluded from the SecuritySafeCritical rule that
		/// covers the rest of the struct.
		/// </summary>
		[SecurityCritical]
		public UInt32 RawDataLength
		{
			get
			{
				System.IntPtr length;
				System.IntPtr p;
				UInt32 result;
				// Only the entry point's UInt32 return value leaves this getter. The data pointer
				// is only released, and the length written to the out argument is not used here.
				if (Product.Uses32Bit)
				{
					result = NativeMethods.w(ptr, out p, out length);
				}
				else
				{
					result = NativeMethods.Q(ptr, out p, out length);
				}
				// FreeData runs on the returned pointer on every normal path. No native read of
				// the buffer happens in managed code here.
				NIndirectObject.FreeData(p);
				return result;
			}
		}
		
		/// <summary>
		/// Copies the stream's raw bytes into a new managed array and frees the native buffer. The
		/// UInt32 returned by the native call is not used; the result is the copied length.
		/// </summary>
		public UInt32 CopyRawData(ref Byte[] data)
		{
			IntPtr length;
			IntPtr p;
			
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(ptr, out p, out length);
			}
			else
			{
				NativeMethods.Q(ptr, out p, out length);
			}

			try
			{
				// The length comes back as an IntPtr and is widened to Int64 before the array is
				// made, so a 64-bit length is not cut to 32 bits. A length of 0 gives an empty
				// array.
				Byte[] tmp = new Byte[length.ToInt64()];
				// Copies tmp.Length bytes from p. With a length of 0 nothing is read, so the empty
				// result does not depend on p.
				System.Runtime.InteropServices.Marshal.Copy(p, tmp, 0, tmp.Length);
				// data is assigned only after the copy succeeds. If allocation or copy throws, the
				// caller's array is left as it was.
				data = tmp;
				// For a 1024-byte stream this returns 1024, the same as data.Length. The cast to
				// uint cannot go negative because array lengths are never negative.
				return (uint)tmp.Length;
			}
			finally
			{
				// The finally block frees the native buffer whether the copy succeeds or throws.
				NIndirectObject.FreeData(p);
			}
		}
		
		/// <summary>
		/// Static: it acts on the stream atom's pointer and ignores any struct handle. release is
		/// passed to native code as a bool.
		/// </summary>
		public static void ClearDecompressedStreamAndDelete(NAtom stream, bool release)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.w(stream.P, release);
			}
			else
			{
				NativeMethods.Q(stream.P, release);
			}
		}

		/// <summary>
		/// Acts on this handle's stream only. No data is returned.
		/// </summary>
		public void ClearStreamRawData()
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				NativeMethods.q(ptr);
			}
			else
			{
				NativeMethods.D(ptr);
			}
		}

		public void GetFontInfo(NIndirectObject fontObj, NAtom fontAtom, Int32 flags, 
			out Int32 outFlags, out Int32 outWeight, out String outName)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				// fontObj.ptr is read directly, which works because private fields are visible to
				// other instances of the same struct. Its reference count is not touched.
				NativeMethods.w(ptr, fontObj.ptr, fontAtom.P, flags, out outFlags, out outWeight, out outName);
			}
			else
			{
				NativeMethods.Q(ptr, fontObj.ptr, fontAtom.P, flags, out outFlags, out outWeight, out outName);
			}
		}

		public bool CompressFlate(bool b, Int32 level)
		{
			NativeInvoke.NI();
			// The level and the bool go through unchanged, and the native bool result is returned
			// so callers can tell whether the step succeeded.
			return Product.Uses32Bit ? NativeMethods.w(ptr, b, level) : NativeMethods.Q(ptr, b, level);
		}

		public double UserUnit
		{
			get
			{
				// Returns the native double as it comes, with no default or range check in managed
				// code.
				return Product.Uses32Bit ? NativeMethods.V(ptr) : NativeMethods.n(ptr);
			}
		}

		public IntPtr RenderInit()
		{
			NativeInvoke.NI();
			// Returns a raw pointer that callers pass back as the data argument of RenderSave and
			// RenderData.
			return Product.Uses32Bit ? NativeMethods.l(ptr) : NativeMethods.t(ptr);
		}
		
		/// <summary>
		/// fName is marshalled as UTF-16. The string result is the native BSTR converted to managed
		/// text.
		/// </summary>
		public string RenderSave(string fName, IntPtr data)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, fName, data);
			}
			else
			{
				return NativeMethods.Q(ptr, fName, data);
			}
		}

		/// <summary>
		/// size, dataBuf and customFont come back as out arguments, so the caller handles those
		/// pointers. The returned string comes from the native BSTR.
		/// </summary>
		public string RenderData(string type, IntPtr data, out int size, out IntPtr dataBuf, out IntPtr customFont)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, type, data, out size, out dataBuf, out customFont);
			}
			else
			{
				return NativeMethods.Q(ptr, type, data, out size, out dataBuf, out customFont);
			}
		}

		/// <summary>
		/// format is passed as a raw pointer. The width, height and bit depth are filled by native
		/// code.
		/// </summary>
		public string GetRenderBitmapInfo(IntPtr format, out int width, out int height, out int bitDepth)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, format, out width, out height, out bitDepth);
			}
			else
			{
				return NativeMethods.Q(ptr, format, out width, out height, out bitDepth);
			}
		}

		/// <summary>
		/// Every size argument goes through unchanged. buffer must point to memory that fits width,
		/// height and bytesPerLine as the caller has set them.
		/// </summary>
		public string RenderBitmap(String type, IntPtr format, int width, int height, int bytesPerLine, int palette, IntPtr buffer)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, type, format, width, height, bytesPerLine, palette, buffer);
			}
			else
			{
				return NativeMethods.Q(ptr, type, format, width, height, bytesPerLine, palette, buffer);
			}
		}

		/// <summary>
		/// Same pattern as GetRenderBitmapInfo, but with a display list pointer dl added. The third
		/// output is step rather than a bit depth.
		/// </summary>
		public string GetRenderBitmapInfoDL(IntPtr dl, IntPtr format, out int width, out int height, out int step)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, dl, format, out width, out height, out step);
			}
			else
			{
				return NativeMethods.Q(ptr, dl, format, out width, out height, out step);
			}
		}

		/// <summary>
		/// Takes only the handle. The result is the native BSTR as managed text.
		/// </summary>
		public string RenderDisposeDL()
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.R(ptr);
			}
			else
			{
				return NativeMethods.Y(ptr);
			}
		}

		/// <summary>
		/// Like RenderBitmap but reads from the display list dl, with step in place of
		/// bytesPerLine. All the arguments go through unchanged.
		/// </summary>
		public string RenderBitmapFromDL(String type, IntPtr format, IntPtr dl, int width, int height, int step, int palette, IntPtr buffer)
		{
			NativeInvoke.NI();
			
			if (Product.Uses32Bit)
			{
				return NativeMethods.w(ptr, type, format, dl, width, height, step, palette, buffer);
			}
			else
			{
				return NativeMethods.Q(ptr, type, format, dl, width, height, step, palette, buffer);
			}
		}

		public NAtom BaseFont
		{
			get
			{
				NativeInvoke.NI();
				// The native pointer is wrapped in a new NAtom. Any reference handling for it
				// depends on the NAtom constructor.
				return new NAtom(Product.Uses32Bit ? NativeMethods.F(ptr) : NativeMethods.j(ptr));
			}
		}

		/// <summary>
		/// Is this font vertical.
		/// </summary>
		public bool IsFontVertical
		{
			get
			{
				NativeInvoke.NI();
				// Returns the native bool from the r or a binding unchanged. Each read is a fresh
				// native call.
				return Product.Uses32Bit ? NativeMethods.r(ptr) : NativeMethods.a(ptr);
			}
		}
	}
	#endregion
}
