/*
 * Wraps a native stream converter that compresses or decompresses byte buffers for the current
 * document. New creates the converter from ManagedInvoke.Data with a type code, a level, flag bits
 * and an options string, and registers the pointer with AddRef. Delete frees it and calls DecRef,
 * so each handle from New needs one Delete. The two Convert overloads reach the same native
 * export: one takes arrays with explicit offsets, and the other takes spans passed by reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NStreamConvert : INOwnedPtr, INPtr
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private nint mPtr;
		
		/// <summary>
		/// A type code for New, passed to the engine unchanged.
		/// </summary>
		public const int Zlib=2053925218;
		/// <summary>
		/// FlagCompress is zero, so compression is simply the absence of FlagDecompress; the flags
		/// are separate bits, so for example FlagDecompress | FlagAdvanced is 3.
		/// </summary>
		public const int FlagCompress=0x00000000;
		public const int FlagDecompress=0x00000001;
		public const int FlagAdvanced=0x00000002;
		
		private NStreamConvert(nint ptr)
		{
			mPtr=ptr;
			
			ManagedInvoke.AddRef(mPtr);
		}

		public bool IsNull {get {return mPtr==System.IntPtr.Zero;}}
		/// <summary>
		/// The options string is marshalled as UTF-16 because of CharSet.Unicode; a zero pointer
		/// from the engine is kept as it is, so check IsNull before use.
		/// </summary>
		public static NStreamConvert New(int type,int level,int flags,string options) {NativeInvoke.NI();return new NStreamConvert(Product.Uses32Bit?NativeMethods.New32(ManagedInvoke.Data,type,level,flags,options):NativeMethods.New64(ManagedInvoke.Data,type,level,flags,options));}
		
		public override bool Equals(object obj) {return obj is NStreamConvert && this==(NStreamConvert)obj;}
		public override int GetHashCode() {return mPtr.GetHashCode();}
		public static bool operator ==(NStreamConvert v0,NStreamConvert v1) {return v0.mPtr==v1.mPtr;}
		public static bool operator !=(NStreamConvert v0, NStreamConvert v1) { return !(v0 == v1); }
		
		/// <summary>
		/// mPtr is not cleared, so the struct must not be used after Delete.
		/// </summary>
		public void Delete()
		{
			if(Product.Uses32Bit) NativeMethods.Delete32(mPtr); else NativeMethods.Delete64(mPtr);
			ManagedInvoke.DecRef(mPtr);
		}
		
		/// <summary>
		/// Reads len bytes from data starting at index and writes at most outSize bytes into
		/// outData starting at outIndex; the engine sets outLen, and its int result is returned
		/// unchanged.
		/// </summary>
		public int Convert(int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen)
		{
			return Product.Uses32Bit ? NativeMethods.ConvertStream32(mPtr,flags,data,index,len,outData,outIndex,outSize,out outLen) : NativeMethods.ConvertStream64(mPtr,flags,data,index,len,outData,outIndex,outSize,out outLen);
		}
		
		public int Convert(int flags, ReadOnlySpan<byte> data, Span<byte> outData, out int outLen)
		{
			// GetReference gives a reference to element zero, which for a default span is a null
			// reference; passing it by ref pins the memory only for the length of the native call.
			ref byte pin=ref MemoryMarshal.GetReference(data);
			ref byte pout=ref MemoryMarshal.GetReference(outData);
			// The offsets are zero because the spans are already sliced, and their lengths stand
			// in for len and outSize.
			return Product.Uses32Bit ? NativeMethods.ConvertStream32(mPtr,flags,ref pin,0,data.Length,ref pout,0,outData.Length,out outLen) : NativeMethods.ConvertStream64(mPtr,flags,ref pin,0,data.Length,ref pout,0,outData.Length,out outLen);
		}
		
		[SuppressUnmanagedCodeSecurity]
		private static class NativeMethods
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NDoc_NewStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint New32(nint doc, int type, int level, int flags, string options);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NDoc_NewStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint New64(nint doc, int type, int level, int flags, string options);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NDoc_DeleteStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern void Delete32(nint convert);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NDoc_DeleteStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern void Delete64(nint convert);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int ConvertStream32(nint convert, int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int ConvertStream64(nint convert, int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen);
			/// <summary>
			/// The ref byte overloads share the export with the array ones, so both Convert methods
			/// reach the same native routine.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int ConvertStream32(nint convert, int flags, ref byte data, int index, int len, ref byte outData, int outIndex, int outSize, out int outLen);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int ConvertStream64(nint convert, int flags, ref byte data, int index, int len, ref byte outData, int outIndex, int outSize, out int outLen);
		}
	}
}
