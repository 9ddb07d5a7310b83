/*
 * Wraps a pointer to a native engine object in a value type and forwards each operation on it to
 * the native library through platform invoke. Every wrapper reads Product.Uses32Bit and calls the
 * entry point of the same name in either NativeMethods32 or NativeMethods64, so both declaration
 * lists must keep the same signatures. Handles made by the single-pointer constructor are counted
 * with ManagedInvoke.AddRef, and Delete releases the native object and then drops that count.
 * NewFromString, NewFromTypeCode, Clone and Transcode all go through that constructor, so each
 * handle they return is balanced by one Delete. Results come back as plain values, engine strings,
 * out buffers, or new wrappers such as NAtom, NFont, NRenderOpts and DecompressedStream. Many
 * calls, mostly the ones that create or change something, run NativeInvoke.NI before entering
 * native code.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf14.Internal {
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NIndirectObject : INOwnedPtr, INPtr {
		/// <summary>
		/// Holds the entry points in the 32-bit native library; the method list mirrors
		/// NativeMethods64 one for one, so a signature changed in one class must be changed in the
		/// other.
		/// </summary>
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static class NativeMethods32 {
			/// <summary>
			/// All imports in this class share the same settings. They use the cdecl calling
			/// convention and marshal strings as UTF-16. ExactSpelling makes the runtime look up
			/// only the literal entry point name, with no A or W suffix. SetLastError keeps the
			/// native error code for Marshal.GetLastWin32Error. FreeData is called with the shared
			/// ManagedInvoke.Data pointer as This, not with an object handle.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_FreeData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_FreeData(IntPtr This,IntPtr data);
			/// <summary>
			/// NewFromString and NewFromTypeCode are also called with ManagedInvoke.Data as This.
			/// The pointer they answer is a new native object, which the static wrappers below wrap
			/// and reference-count.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_NewFromString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_NewFromString(IntPtr This,string val);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_NewFromTypeCode",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_NewFromTypeCode(IntPtr This,int type);
			/// <summary>
			/// NThing_Delete is reached only through the Delete wrapper, which follows it with
			/// ManagedInvoke.DecRef.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Delete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_Delete(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_UnwrappedObject",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_get_UnwrappedObject(IntPtr This);
			/// <summary>
			/// deep is passed as an int. DataEquals always passes 1 and reads any nonzero answer as
			/// equal.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Compare",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_Compare(IntPtr This,IntPtr other,int deep);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Clone",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_Clone(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Transcode",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_Transcode(IntPtr This);
			/// <summary>
			/// ID and Gen are read-only ints. No wrapper in this file caches them, so each read
			/// calls into the native library.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_ID",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_ID(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Gen",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Gen(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Version",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Version(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_Version",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_Version(IntPtr This,int val);
			/// <summary>
			/// A bool return with no MarshalAs is marshaled as a four-byte Win32 BOOL, so the
			/// native side must answer an int-sized value; the same holds for every bool-returning
			/// import here. The two ref ints are passed by address and can be written in place.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_AdbeExtLevel",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_AdbeExtLevel(IntPtr This,ref int outBaseVers,ref int outExtLevel);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_AdbeExtLevel",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_AdbeExtLevel(IntPtr This,int baseVers,int extLevel);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Alive",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Alive(IntPtr This);
			/// <summary>
			/// The type code comes back as a 64-bit value even from the 32-bit library. TypeEx
			/// passes it unchanged to the ObjectTypeEx constructor.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Type",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern Int64 NThing_get_Type(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Hash",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Hash(IntPtr This);
			/// <summary>
			/// The atom getter and setter exchange raw pointers; the managed side wraps or unwraps
			/// them through NAtom.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Atom",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_get_Atom(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_Atom",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_Atom(IntPtr This,IntPtr val);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_CopyData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_CopyData(IntPtr This,IntPtr other);
			/// <summary>
			/// With MarshalAs BStr on the return, the marshaler turns the returned BSTR into a
			/// managed string and then frees it, so the native side must allocate a real BSTR. The
			/// delegate is marshaled to a native function pointer that the engine can call back
			/// into while this call runs.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_GetInfo(IntPtr This,string type,ManagedResource.ManagedResourceManager.InvokeDelegate invokeDel);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_SetInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_SetInfo(IntPtr This,string type,string value);
			/// <summary>
			/// type and index together pick the property slot. The Int32, String and Data accessors
			/// all address slots the same way.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_PropInt32",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_PropInt32(IntPtr This,int type,int index);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropInt32",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropInt32(IntPtr This,int type,int index,int val);
			/// <summary>
			/// get_PropCompressibleString supplies a writeStream callback, which receives data
			/// through WriteStreamDelegate. get_PropString passes null for it instead. Both
			/// wrappers pass IntPtr.Zero for context.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_get_PropString(IntPtr This,int type,int index,int id,WebAlvetor.ABCpdf14.Internal.NIndirectObject.WriteStreamDelegate writeStream,IntPtr context);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropString(IntPtr This,int type,int index,string val);
			/// <summary>
			/// The engine hands back an address and a byte length through the out parameters.
			/// Managed code receives only the pointer, not a copy of the bytes.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_get_PropData(IntPtr This,int type,int index,int id,out IntPtr outData,out int outLen);
			/// <summary>
			/// Two overloads bind to the same NThing_set_PropData entry point. This one marshals a
			/// managed byte array. The next one passes an unmanaged address as it stands. len is a
			/// separate argument in both.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropData(IntPtr This,int type,int index,byte[] data,int len);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropData(IntPtr This,int type,int index,IntPtr data,int len);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_InvokeMethod",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_InvokeMethod(IntPtr This,int id,int arrayType,int arrayIndex,string opt);
			/// <summary>
			/// marshal and result are raw pointers. The wrapper takes result from an NRender
			/// through its P property, and compressLen is passed through untouched.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_EnumeratePageContent",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_EnumeratePageContent(IntPtr This,ManagedDelegate del,IntPtr marshal,IntPtr result,int compressLen);
			/// <summary>
			/// Two overloads share the NThing_GetStreamRawData entry point. This one receives the
			/// buffer and its owning filter through out pointers. The next one takes two plain
			/// pointers, which TestStreamRawData sets to zero. Both answer an unsigned 32-bit
			/// count.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern UInt32 NThing_GetStreamRawData(IntPtr This,out IntPtr outBuffer,out IntPtr outPtrOwnerFilter);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern UInt32 NThing_GetStreamRawData(IntPtr This,IntPtr writeObj,IntPtr writeStartPoint);
			/// <summary>
			/// Here This is a stream atom pointer rather than an object handle, as the static
			/// ClearDecompressedStreamAndDelete wrapper shows.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_ClearDecompressedStreamAndDelete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_ClearDecompressedStreamAndDelete(IntPtr This,bool release);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_ClearStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_ClearStreamRawData(IntPtr This);
			/// <summary>
			/// outName arrives as a BSTR, which the marshaler converts to a managed string and
			/// frees. outFlags and outWeight are plain ints.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetFontInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_GetFontInfo(IntPtr This,IntPtr fontObj,IntPtr fontAtom,int flags,out int outFlags,out int outWeight,[MarshalAs(UnmanagedType.BStr)] out string outName);
			/// <summary>
			/// Each page box getter writes into a rectangle the caller already holds, given by
			/// address as NRect.P, and answers a BOOL.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_MediaBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_MediaBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_CropBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_CropBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_TrimBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_TrimBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_ArtBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_ArtBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_BleedBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_BleedBox(IntPtr This,IntPtr outRect);
			/// <summary>
			/// brute and level are passed through unchanged from CompressFlate.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_CompressFlate",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_CompressFlate(IntPtr This,bool brute,int level);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_UserUnit",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern double NThing_get_UserUnit(IntPtr This);
			/// <summary>
			/// RenderInit answers a pointer that the wrapper wraps as NRenderOpts. RenderData,
			/// RenderSave, GetRenderBitmapInfo and RenderBitmap take that object's pointer as their
			/// context argument.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderInit",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_RenderInit(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderSave",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderSave(IntPtr This,string fileName,IntPtr context);
			/// <summary>
			/// RenderData answers a status string. It gives the rendered output back as a length, a
			/// data pointer and a separate handle.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderData(IntPtr This,string ext,IntPtr context,out int outLen,out IntPtr outData,out IntPtr outHandle);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetRenderBitmapInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_GetRenderBitmapInfo(IntPtr This,IntPtr context,out int outWidth,out int outHeight,out int outDepth);
			/// <summary>
			/// RenderBitmap writes into the buffer at outData, which belongs to the caller. width,
			/// depth and flags are plain ints.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderBitmap",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderBitmap(IntPtr This,string explicitRenderConfig,IntPtr context,int gsHandle,int width,int depth,int flags,IntPtr outData);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetRenderBitmapInfoDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_GetRenderBitmapInfoDL(IntPtr This,IntPtr context,IntPtr dlHandle,out int outWidth,out int outHeight,out int outDepth);
			/// <summary>
			/// The display-list imports exchange opaque handles as IntPtr. RenderCaptureDL returns
			/// its handle through an out parameter.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderCaptureDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderCaptureDL(IntPtr This,IntPtr context,out IntPtr outHandle);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderDisposeDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderDisposeDL(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderBitmapFromDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderBitmapFromDL(IntPtr This,string explicitRenderConfig,IntPtr context,IntPtr gsHandle,int width,int depth,int flags,int useBBox,IntPtr outData);
			/// <summary>
			/// The base font comes back as a raw pointer, which BaseFont wraps in a new NFont on
			/// every read.
			/// </summary>
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_BaseFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_get_BaseFont(IntPtr This);
			[DllImport("ABCpdf14-32.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Vertical",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_Vertical(IntPtr This);
		}
		/// <summary>
		/// Holds the entry points in the 64-bit native library, matching NativeMethods32 one for one.
		/// </summary>
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static class NativeMethods64 {
			/// <summary>
			/// The runtime loads a DllImport library only when one of its methods is first called.
			/// As long as every call goes through the Product.Uses32Bit check, the library for the
			/// other bitness is never loaded in this process.
			/// </summary>
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_FreeData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_FreeData(IntPtr This,IntPtr data);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_NewFromString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_NewFromString(IntPtr This,string val);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_NewFromTypeCode",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_NewFromTypeCode(IntPtr This,int type);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Delete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_Delete(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_UnwrappedObject",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_get_UnwrappedObject(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Compare",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_Compare(IntPtr This,IntPtr other,int deep);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Clone",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_Clone(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_Transcode",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_Transcode(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_ID",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_ID(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Gen",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Gen(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Version",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Version(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_Version",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_Version(IntPtr This,int val);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_AdbeExtLevel",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_AdbeExtLevel(IntPtr This,ref int outBaseVers,ref int outExtLevel);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_AdbeExtLevel",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_AdbeExtLevel(IntPtr This,int baseVers,int extLevel);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Alive",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Alive(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Type",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern Int64 NThing_get_Type(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Hash",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_Hash(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Atom",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_get_Atom(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_Atom",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_Atom(IntPtr This,IntPtr val);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_CopyData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_CopyData(IntPtr This,IntPtr other);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_GetInfo(IntPtr This,string type,ManagedResource.ManagedResourceManager.InvokeDelegate invokeDel);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_SetInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_SetInfo(IntPtr This,string type,string value);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_PropInt32",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int NThing_get_PropInt32(IntPtr This,int type,int index);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropInt32",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropInt32(IntPtr This,int type,int index,int val);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_get_PropString(IntPtr This,int type,int index,int id,WebAlvetor.ABCpdf14.Internal.NIndirectObject.WriteStreamDelegate writeStream,IntPtr context);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropString(IntPtr This,int type,int index,string val);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_get_PropData(IntPtr This,int type,int index,int id,out IntPtr outData,out int outLen);
			/// <summary>
			/// As in the 32-bit class, these two overloads share one entry point and differ only in
			/// how the data argument is marshaled.
			/// </summary>
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropData(IntPtr This,int type,int index,byte[] data,int len);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_set_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_set_PropData(IntPtr This,int type,int index,IntPtr data,int len);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_InvokeMethod",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_InvokeMethod(IntPtr This,int id,int arrayType,int arrayIndex,string opt);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_EnumeratePageContent",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_EnumeratePageContent(IntPtr This,ManagedDelegate del,IntPtr marshal,IntPtr result,int compressLen);
			/// <summary>
			/// Out-pointer and plain-pointer overloads of the same entry point, matching the 32-bit
			/// pair.
			/// </summary>
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern UInt32 NThing_GetStreamRawData(IntPtr This,out IntPtr outBuffer,out IntPtr outPtrOwnerFilter);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern UInt32 NThing_GetStreamRawData(IntPtr This,IntPtr writeObj,IntPtr writeStartPoint);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_ClearDecompressedStreamAndDelete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_ClearDecompressedStreamAndDelete(IntPtr This,bool release);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_ClearStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_ClearStreamRawData(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetFontInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void NThing_GetFontInfo(IntPtr This,IntPtr fontObj,IntPtr fontAtom,int flags,out int outFlags,out int outWeight,[MarshalAs(UnmanagedType.BStr)] out string outName);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_MediaBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_MediaBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_CropBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_CropBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_TrimBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_TrimBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_ArtBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_ArtBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_BleedBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_BleedBox(IntPtr This,IntPtr outRect);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_CompressFlate",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_CompressFlate(IntPtr This,bool brute,int level);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_UserUnit",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern double NThing_get_UserUnit(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderInit",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_RenderInit(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderSave",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderSave(IntPtr This,string fileName,IntPtr context);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderData(IntPtr This,string ext,IntPtr context,out int outLen,out IntPtr outData,out IntPtr outHandle);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetRenderBitmapInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_GetRenderBitmapInfo(IntPtr This,IntPtr context,out int outWidth,out int outHeight,out int outDepth);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderBitmap",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderBitmap(IntPtr This,string explicitRenderConfig,IntPtr context,int gsHandle,int width,int depth,int flags,IntPtr outData);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_GetRenderBitmapInfoDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_GetRenderBitmapInfoDL(IntPtr This,IntPtr context,IntPtr dlHandle,out int outWidth,out int outHeight,out int outDepth);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderCaptureDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderCaptureDL(IntPtr This,IntPtr context,out IntPtr outHandle);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderDisposeDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderDisposeDL(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_RenderBitmapFromDL",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)][return:MarshalAs(UnmanagedType.BStr)]
			public static extern string NThing_RenderBitmapFromDL(IntPtr This,string explicitRenderConfig,IntPtr context,IntPtr gsHandle,int width,int depth,int flags,int useBBox,IntPtr outData);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_BaseFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern IntPtr NThing_get_BaseFont(IntPtr This);
			[DllImport("ABCpdf14-64.dll",CallingConvention=CallingConvention.Cdecl,EntryPoint="NThing_get_Vertical",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern bool NThing_get_Vertical(IntPtr This);
		}
	
		/// <summary>
		/// Frees a data block through the engine. It passes the shared ManagedInvoke.Data pointer
		/// and no object handle, which is why it is static and needs no NIndirectObject instance.
		/// </summary>
		public static void FreeData(IntPtr data){
			NativeInvoke.NI();
			if(Product.Uses32Bit)NativeMethods32.NThing_FreeData(ManagedInvoke.Data,data);else NativeMethods64.NThing_FreeData(ManagedInvoke.Data,data);
		}

		/// <summary>
		/// Callback type handed to NThing_get_PropString. It receives a pointer, a 64-bit length,
		/// an int and the context pointer, and its int result goes back to the engine.
		/// get_PropCompressibleString binds it to CompressibleString.Writer.Write.
		/// </summary>
		public delegate int WriteStreamDelegate(IntPtr data,long len,int v,IntPtr context);

		/// <summary>
		/// The raw native handle, hidden from the debugger's variable view. A default
		/// NIndirectObject holds IntPtr.Zero here, which IsNull reports.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr ptr;
		/// <summary>
		/// Wraps p and adds one managed reference with ManagedInvoke.AddRef, which Delete later
		/// removes with DecRef. Every factory and copy method in this file builds its result
		/// through this constructor, so each result is counted.
		/// </summary>
		internal NIndirectObject(IntPtr p){ptr=p;ManagedInvoke.AddRef(ptr);}
		
		// If you use this constructor, you are responsible for balancing the ref count.
		internal NIndirectObject(bool ownPtr,IntPtr p){ptr=p;}

		/// <summary>
		/// IsNull tests only the stored handle and makes no native call. Whether the engine object
		/// still lives is reported separately by Alive.
		/// </summary>
		public bool IsNull { get {return ptr==IntPtr.Zero;}}
		/// <summary>
		/// Compares against Utilities.MinusOnePtr. IsNull is false for this value, so a caller that
		/// must reject both has to test each.
		/// </summary>
		public bool IsMinusOne { get {return ptr==Utilities.MinusOnePtr;}}
		public string AddressString { get {return Utilities.GetAddressString(ptr);}}
		internal IntPtr P { get {return ptr;}}
		/// <summary>
		/// Equality is by handle: two wrappers are equal exactly when their ptr values match, so a
		/// copy of the struct equals the original. An object of any other type, or null, gives
		/// false. To compare the underlying engine objects instead, use NativeSame.
		/// </summary>
		public override bool Equals(object obj) {return (obj is NIndirectObject) && (this==(NIndirectObject)obj);}
		/// <summary>
		/// Hashes the handle alone, so the hash agrees with == and Equals.
		/// </summary>
		public override int GetHashCode() {return ptr.GetHashCode();}
		public static bool operator==(NIndirectObject v0,NIndirectObject v1){return (v0.ptr==v1.ptr);}
		public static bool operator !=(NIndirectObject v0, NIndirectObject v1) { return !(v0 == v1); }
		/// <summary>
		/// Two null handles count as the same, and a null handle paired with a non-null one as
		/// different. Otherwise the engine is asked for each side's unwrapped object and those
		/// pointers are compared. For example, handles 0x10 and 0x20 that both unwrap to 0x99 are
		/// NativeSame but not ==.
		/// </summary>
		public static bool NativeSame(NIndirectObject v0,NIndirectObject v1){return v0.IsNull?v1.IsNull:!v1.IsNull && v0.UnwrappedObject==v1.UnwrappedObject;}
		/// <summary>
		/// Deletes the native object first and only then drops the managed reference with DecRef.
		/// The struct keeps its ptr value, so this value and any copies still hold the old handle
		/// afterwards.
		/// </summary>
		public void Delete(){if(Product.Uses32Bit)NativeMethods32.NThing_Delete(ptr);else NativeMethods64.NThing_Delete(ptr);ManagedInvoke.DecRef(ptr);}
		/// <summary>
		/// Answers a raw pointer with no wrapper and no reference counting. In this file only
		/// NativeSame uses it.
		/// </summary>
		public IntPtr UnwrappedObject { get {return Product.Uses32Bit?NativeMethods32.NThing_get_UnwrappedObject(ptr):NativeMethods64.NThing_get_UnwrappedObject(ptr);}}
		public int ID { get {return Product.Uses32Bit?NativeMethods32.NThing_get_ID(ptr):NativeMethods64.NThing_get_ID(ptr);}}
		public int Gen { get {return Product.Uses32Bit?NativeMethods32.NThing_get_Gen(ptr):NativeMethods64.NThing_get_Gen(ptr);}}
		/// <summary>
		/// Version reads and writes straight through to the engine; nothing is checked or cached on
		/// the managed side.
		/// </summary>
		public int Version { get {return Product.Uses32Bit?NativeMethods32.NThing_get_Version(ptr):NativeMethods64.NThing_get_Version(ptr);} set {if(Product.Uses32Bit)NativeMethods32.NThing_set_Version(ptr,value);else NativeMethods64.NThing_set_Version(ptr,value);}}
		/// <summary>
		/// outBaseVers and outExtLevel go by reference and carry the engine's values back. The BOOL
		/// answer is returned unchanged, and set_AdbeExtLevel writes the same pair.
		/// </summary>
		public bool get_AdbeExtLevel(ref int outBaseVers,ref int outExtLevel) {return Product.Uses32Bit?NativeMethods32.NThing_get_AdbeExtLevel(ptr,ref outBaseVers,ref outExtLevel):NativeMethods64.NThing_get_AdbeExtLevel(ptr,ref outBaseVers,ref outExtLevel);}
		public void set_AdbeExtLevel(int baseVers,int extLevel) {if(Product.Uses32Bit)NativeMethods32.NThing_set_AdbeExtLevel(ptr,baseVers,extLevel);else NativeMethods64.NThing_set_AdbeExtLevel(ptr,baseVers,extLevel);}
		/// <summary>
		/// Alive is the engine's int, returned with no conversion to bool.
		/// </summary>
		public int Alive { get {return Product.Uses32Bit?NativeMethods32.NThing_get_Alive(ptr):NativeMethods64.NThing_get_Alive(ptr);}}
		/// <summary>
		/// Every read makes a new call and a new ObjectTypeEx from the 64-bit type code.
		/// </summary>
		public ObjectTypeEx TypeEx { get {return new ObjectTypeEx(Product.Uses32Bit?NativeMethods32.NThing_get_Type(ptr):NativeMethods64.NThing_get_Type(ptr));}}
		public int Hash { get {return Product.Uses32Bit?NativeMethods32.NThing_get_Hash(ptr):NativeMethods64.NThing_get_Hash(ptr);}}
		/// <summary>
		/// Passes the atom's raw pointer. Only the pointer is given to the engine; no managed
		/// reference count changes here.
		/// </summary>
		public void set_Atom(NAtom atom) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_set_Atom(ptr,atom.P);else NativeMethods64.NThing_set_Atom(ptr,atom.P);}

		/// <summary>
		/// SetInfo sends a type and value string pair. GetInfo reads values back and also takes a
		/// managed callback.
		/// </summary>
		public void SetInfo(string type,string value){NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_SetInfo(ptr,type,value);else NativeMethods64.NThing_SetInfo(ptr,type,value);}
	
		/// <summary>
		/// Writes an int into the slot chosen by type and index. set_PropBool stores its value
		/// through this method.
		/// </summary>
		public void set_PropInt32(int type,int index,int val) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_set_PropInt32(ptr,type,index,val);else NativeMethods64.NThing_set_PropInt32(ptr,type,index,val);}
		/// <summary>
		/// Any nonzero stored int reads as true. For example, 1 and -1 both give true and 0 gives
		/// false, so a value written by set_PropBool(true) reads back as true.
		/// </summary>
		public bool get_PropBool(int type,int index) {return get_PropInt32(type,index)!=0;}
		public void set_PropBool(int type,int index,bool val) {set_PropInt32(type,index,(val?1:0));}
		/// <summary>
		/// Streams a property value into a CompressibleString.Writer created with compressLen. The
		/// writer's Write method is handed to the engine as the callback, and the string the engine
		/// returns is ignored. After the call the writer is flushed, and NewCompressibleString
		/// builds the result. The using block disposes the writer after the result is taken, and
		/// also when the native call throws.
		/// </summary>
		public CompressibleString get_PropCompressibleString(int type,int index,int id,int compressLen) {						
			using(CompressibleString.Writer writer=new CompressibleString.Writer(compressLen)){								
				NativeInvoke.NI();
				if(Product.Uses32Bit)NativeMethods32.NThing_get_PropString(ptr,type,index,id,new WriteStreamDelegate(writer.Write),IntPtr.Zero);else NativeMethods64.NThing_get_PropString(ptr,type,index,id,new WriteStreamDelegate(writer.Write),IntPtr.Zero);
				// Flush has to come before NewCompressibleString so that everything passed to
				// Write is part of the string that is built.
				writer.Flush();
				return writer.NewCompressibleString();
			}
		}
		/// <summary>
		/// The string is marshaled as UTF-16. No writer is involved when setting.
		/// </summary>
		public void set_PropString(int type,int index,string val) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_set_PropString(ptr,type,index,val);else NativeMethods64.NThing_set_PropString(ptr,type,index,val);}
		/// <summary>
		/// Always passes 0 as the id argument. The data pointer and length come straight from the
		/// engine, with no copy into managed memory.
		/// </summary>
		public void get_PropData(int type,int index,out IntPtr outData,out int outLen) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_get_PropData(ptr,type,index,0,out outData,out outLen);else NativeMethods64.NThing_get_PropData(ptr,type,index,0,out outData,out outLen);}
		/// <summary>
		/// len is passed separately from the array and is not checked against data.Length here.
		/// </summary>
		public void set_PropData(int type,int index,byte[] data,int len) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_set_PropData(ptr,type,index,data,len);else NativeMethods64.NThing_set_PropData(ptr,type,index,data,len);}
		/// <summary>
		/// Passes an unmanaged address as it stands; the caller must keep those len bytes valid for
		/// the call.
		/// </summary>
		public void set_PropData(int type,int index,IntPtr data,int len) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_set_PropData(ptr,type,index,data,len);else NativeMethods64.NThing_set_PropData(ptr,type,index,data,len);}

		/// <summary>
		/// Creates the object in the shared ManagedInvoke.Data context. The returned handle carries
		/// a managed reference, so it needs a matching Delete.
		/// </summary>
		public static NIndirectObject NewFromString(string val){NativeInvoke.NI();return new NIndirectObject(Product.Uses32Bit?NativeMethods32.NThing_NewFromString(ManagedInvoke.Data,val):NativeMethods64.NThing_NewFromString(ManagedInvoke.Data,val));}
		/// <summary>
		/// The ObjectType enum is cast to int for the native call. As with NewFromString, the
		/// result is a counted handle.
		/// </summary>
		public static NIndirectObject NewFromTypeCode(ObjectType type){NativeInvoke.NI();return new NIndirectObject(Product.Uses32Bit?NativeMethods32.NThing_NewFromTypeCode(ManagedInvoke.Data,(int)type):NativeMethods64.NThing_NewFromTypeCode(ManagedInvoke.Data,(int)type));}
		/// <summary>
		/// Clone and Transcode each return a new counted handle, separate from this one, which must
		/// be deleted on its own.
		/// </summary>
		public NIndirectObject Clone(){NativeInvoke.NI();return new NIndirectObject(Product.Uses32Bit?NativeMethods32.NThing_Clone(ptr):NativeMethods64.NThing_Clone(ptr));}
		public NIndirectObject Transcode(){NativeInvoke.NI();return new NIndirectObject(Product.Uses32Bit?NativeMethods32.NThing_Transcode(ptr):NativeMethods64.NThing_Transcode(ptr));}
		/// <summary>
		/// Compares the data of the two objects, not their handles.
		/// </summary>
		public bool DataEquals(NIndirectObject other){return (Product.Uses32Bit?NativeMethods32.NThing_Compare(ptr,other.ptr,1):NativeMethods64.NThing_Compare(ptr,other.ptr,1))!=0;}
		/// <summary>
		/// Wraps the returned pointer in a new NAtom without touching reference counts.
		/// </summary>
		public NAtom get_Atom(){return new NAtom(Product.Uses32Bit?NativeMethods32.NThing_get_Atom(ptr):NativeMethods64.NThing_get_Atom(ptr));}
		/// <summary>
		/// Copies the data of other into this object; the engine answers 0 on success.
		/// </summary>
		public bool CopyData(NIndirectObject other){NativeInvoke.NI();return (Product.Uses32Bit?NativeMethods32.NThing_CopyData(ptr,other.ptr):NativeMethods64.NThing_CopyData(ptr,other.ptr))==0;}
		/// <summary>
		/// The delegate is passed for the length of the call, so the engine can invoke managed code
		/// before the string is returned.
		/// </summary>
		public string GetInfo(string type,ManagedResource.ManagedResourceManager.InvokeDelegate invokeDel){return Product.Uses32Bit?NativeMethods32.NThing_GetInfo(ptr,type,invokeDel):NativeMethods64.NThing_GetInfo(ptr,type,invokeDel);}
		/// <summary>
		/// Returns the raw int from the slot; get_PropBool builds on this.
		/// </summary>
		public int get_PropInt32(int type,int index){return Product.Uses32Bit?NativeMethods32.NThing_get_PropInt32(ptr,type,index):NativeMethods64.NThing_get_PropInt32(ptr,type,index);}
		/// <summary>
		/// With no writer the engine answers the whole value as one string.
		/// </summary>
		public string get_PropString(int type,int index){return Product.Uses32Bit?NativeMethods32.NThing_get_PropString(ptr,type,index,0,null,IntPtr.Zero):NativeMethods64.NThing_get_PropString(ptr,type,index,0,null,IntPtr.Zero);}
		/// <summary>
		/// The method to run is chosen by id. arrayType, arrayIndex and opt are passed through, and
		/// the engine's answer comes back as a string.
		/// </summary>
		public string InvokeMethod(int id,int arrayType,int arrayIndex,string opt){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_InvokeMethod(ptr,id,arrayType,arrayIndex,opt):NativeMethods64.NThing_InvokeMethod(ptr,id,arrayType,arrayIndex,opt);}
		/// <summary>
		/// Takes the target NRender by its raw pointer. The ManagedDelegate is marshaled as a
		/// callback for the length of the call, and the result string comes from the engine.
		/// </summary>
		public string EnumeratePageContent(ManagedDelegate del,IntPtr marshal,NRender result,int compressLen){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_EnumeratePageContent(ptr,del,marshal,result.P,compressLen):NativeMethods64.NThing_EnumeratePageContent(ptr,del,marshal,result.P,compressLen);}
		/// <summary>
		/// The engine answers the size and hands out the bytes with the filter that owns them; the
		/// DecompressedStream gives both back when it is disposed.
		/// </summary>
		public DecompressedStream GetStreamRawData(bool release){NativeInvoke.NI();IntPtr data,owner;uint size=Product.Uses32Bit?NativeMethods32.NThing_GetStreamRawData(ptr,out data,out owner):NativeMethods64.NThing_GetStreamRawData(ptr,out data,out owner);return new DecompressedStream(new NAtom(owner),data,size,release);}
		/// <summary>
		/// Asks only whether the raw data can be had, without writing it anywhere.
		/// </summary>
		public bool TestStreamRawData(){return (Product.Uses32Bit?NativeMethods32.NThing_GetStreamRawData(ptr,IntPtr.Zero,IntPtr.Zero):NativeMethods64.NThing_GetStreamRawData(ptr,IntPtr.Zero,IntPtr.Zero))!=0;}
		/// <summary>
		/// Returns the engine's BOOL. outRect is changed in place through its P pointer, because
		/// NRect is handed over by address. The crop, trim, art and bleed getters below follow the
		/// same pattern.
		/// </summary>
		public bool get_MediaBox(NRect outRect){return Product.Uses32Bit?NativeMethods32.NThing_get_MediaBox(ptr,outRect.P):NativeMethods64.NThing_get_MediaBox(ptr,outRect.P);}
		public bool get_CropBox(NRect outRect){return Product.Uses32Bit?NativeMethods32.NThing_get_CropBox(ptr,outRect.P):NativeMethods64.NThing_get_CropBox(ptr,outRect.P);}
		public bool get_TrimBox(NRect outRect){return Product.Uses32Bit?NativeMethods32.NThing_get_TrimBox(ptr,outRect.P):NativeMethods64.NThing_get_TrimBox(ptr,outRect.P);}
		public bool get_ArtBox(NRect outRect){return Product.Uses32Bit?NativeMethods32.NThing_get_ArtBox(ptr,outRect.P):NativeMethods64.NThing_get_ArtBox(ptr,outRect.P);}
		public bool get_BleedBox(NRect outRect){return Product.Uses32Bit?NativeMethods32.NThing_get_BleedBox(ptr,outRect.P):NativeMethods64.NThing_get_BleedBox(ptr,outRect.P);}
		/// <summary>
		/// Recompresses through the engine with the given brute and level arguments and returns its
		/// BOOL answer.
		/// </summary>
		public bool CompressFlate(bool brute,int level){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_CompressFlate(ptr,brute,level):NativeMethods64.NThing_CompressFlate(ptr,brute,level);}
		/// <summary>
		/// The engine's double is returned as it stands, with no conversion.
		/// </summary>
		public double UserUnit { get {return Product.Uses32Bit?NativeMethods32.NThing_get_UserUnit(ptr):NativeMethods64.NThing_get_UserUnit(ptr);}}
		/// <summary>
		/// Creates the render options object. Its pointer is the context for the render calls that
		/// follow.
		/// </summary>
		public NRenderOpts RenderInit(){NativeInvoke.NI();return new NRenderOpts(Product.Uses32Bit?NativeMethods32.NThing_RenderInit(ptr):NativeMethods64.NThing_RenderInit(ptr));}
		/// <summary>
		/// The rendered output comes back through three out values: length, data pointer and
		/// handle. The status string is the method's result.
		/// </summary>
		public string RenderData(string ext,NRenderOpts context,out int outLen,out IntPtr outData,out IntPtr outHandle){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_RenderData(ptr,ext,context.P,out outLen,out outData,out outHandle):NativeMethods64.NThing_RenderData(ptr,ext,context.P,out outLen,out outData,out outHandle);}
		/// <summary>
		/// Passes fileName and the options pointer to the engine and returns its status string.
		/// </summary>
		public string RenderSave(string fileName,NRenderOpts context){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_RenderSave(ptr,fileName,context.P):NativeMethods64.NThing_RenderSave(ptr,fileName,context.P);}
		/// <summary>
		/// Reports width, height and depth through out ints, alongside a status string.
		/// </summary>
		public string GetRenderBitmapInfo(NRenderOpts context,out int outWidth,out int outHeight,out int outDepth){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_GetRenderBitmapInfo(ptr,context.P,out outWidth,out outHeight,out outDepth):NativeMethods64.NThing_GetRenderBitmapInfo(ptr,context.P,out outWidth,out outHeight,out outDepth);}
		/// <summary>
		/// gsHandle, width, depth and flags are ints passed through unchanged. The engine writes
		/// the pixels to outData, which the caller supplies.
		/// </summary>
		public string RenderBitmap(string explicitRenderConfig,NRenderOpts context,int gsHandle,int width,int depth,int flags,IntPtr outData){NativeInvoke.NI();return Product.Uses32Bit?NativeMethods32.NThing_RenderBitmap(ptr,explicitRenderConfig,context.P,gsHandle,width,depth,flags,outData):NativeMethods64.NThing_RenderBitmap(ptr,explicitRenderConfig,context.P,gsHandle,width,depth,flags,outData);}
		/// <summary>
		/// Each read makes a new NFont around the pointer the engine returns.
		/// </summary>
		public NFont BaseFont { get {return new NFont(Product.Uses32Bit?NativeMethods32.NThing_get_BaseFont(ptr):NativeMethods64.NThing_get_BaseFont(ptr));}}
		/// <summary>
		/// The engine's BOOL is returned as a managed bool.
		/// </summary>
		public bool Vertical { get {return Product.Uses32Bit?NativeMethods32.NThing_get_Vertical(ptr):NativeMethods64.NThing_get_Vertical(ptr);}}

		/// <summary>
		/// Static because it acts on a stream atom rather than on this object. release is passed
		/// through unchanged.
		/// </summary>
		public static void ClearDecompressedStreamAndDelete(NAtom stream,bool release){NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_ClearDecompressedStreamAndDelete(stream.P,release);else NativeMethods64.NThing_ClearDecompressedStreamAndDelete(stream.P,release);}
		/// <summary>
		/// Acts on this object's handle and takes no other argument.
		/// </summary>
		public void ClearStreamRawData(){NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_ClearStreamRawData(ptr);else NativeMethods64.NThing_ClearStreamRawData(ptr);}

		/// <summary>
		/// This handle, fontObj's raw handle and the atom's pointer are all passed directly, with
		/// no reference-count changes. Flags, weight and the name string come back through out
		/// parameters.
		/// </summary>
		public void GetFontInfo(NIndirectObject fontObj,NAtom fontAtom,int flags,out int outFlags,out int outWeight,out string outName) {NativeInvoke.NI();if(Product.Uses32Bit)NativeMethods32.NThing_GetFontInfo(ptr,fontObj.ptr,fontAtom.P,flags,out outFlags,out outWeight,out outName);else NativeMethods64.NThing_GetFontInfo(ptr,fontObj.ptr,fontAtom.P,flags,out outFlags,out outWeight,out outName);}
	}
}
