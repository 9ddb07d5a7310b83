/*
 * Wraps static members of Marshal, GC, GCHandle, Environment and Type in one-line forwarding
 * methods, so the rest of the assembly reaches unmanaged memory, pinning and the process
 * environment through one class. Each method passes its arguments unchanged to the framework call
 * and returns its result. The exceptions are the float and double helpers, which move the value
 * through its raw integer bits, and the two factories at the end, which build a PtrStream over a
 * native buffer. Allocation and release come in pairs the caller must match: AllocHGlobal with
 * FreeHGlobal, StringToBSTR with FreeBSTR, and a GCHandle with its Free.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	[SecuritySafeCritical]
	static class SafeUtils
	{
		/// <summary>
		/// Bytes per UTF-16 code unit as marshaled by the Unicode string helpers; a pointer offset
		/// of n characters is n * Marshal_WCharSize bytes, so the third character sits at byte
		/// offset 4.
		/// </summary>
		public const int Marshal_WCharSize = 2;

        /// <summary>
        /// Returns the error code set by the last platform-invoke call that requested SetLastError;
        /// read it straight after that call, before other interop can replace it.
        /// </summary>
        public static int Marshal_GetLastWin32Error()
        {
            return Marshal.GetLastWin32Error();
        }

        /// <summary>
        /// Turns the last Win32 error into an HRESULT, which Marshal_GetExceptionForHR can then map
        /// to an exception object.
        /// </summary>
        public static int Marshal_GetHRForLastWin32Error()
        {
            return Marshal.GetHRForLastWin32Error();
        }

        /// <summary>
        /// The exception is returned, not thrown; the caller decides whether to throw it.
        /// </summary>
        public static Exception Marshal_GetExceptionForHR(int error)
        {
            return Marshal.GetExceptionForHR(error);
        }

        /// <summary>
        /// Decrements the runtime-callable wrapper's reference count and returns the new count;
        /// zero means the wrapper has released its COM object.
        /// </summary>
        public static int Marshal_ReleaseComObject(object obj)
        {
            return Marshal.ReleaseComObject(obj);
        }

        /// <summary>
        /// Overwrites the unmanaged Unicode copy with zeros before freeing it; use it for pointers
        /// from Marshal_SecureStringToCoTaskMemUnicode.
        /// </summary>
        public static void ZeroFreeCoTaskMemUnicode(IntPtr p)
        {
            Marshal.ZeroFreeCoTaskMemUnicode(p);
        }

        /// <summary>
        /// Decrypts the secure string into unmanaged task memory as UTF-16; the caller owns the
        /// pointer and should release it with ZeroFreeCoTaskMemUnicode.
        /// </summary>
        public static IntPtr Marshal_SecureStringToCoTaskMemUnicode(System.Security.SecureString s)
        {
            return Marshal.SecureStringToCoTaskMemUnicode(s);
        }

        /// <summary>
        /// cb is a byte count; the block is not initialized and must be released with
        /// Marshal_FreeHGlobal.
        /// </summary>
        public static IntPtr Marshal_AllocHGlobal (int cb)
        {
            return Marshal.AllocHGlobal(cb);
        }

        public static void Marshal_FreeHGlobal(IntPtr hglobal)
        {
            Marshal.FreeHGlobal(hglobal);
        }

        /// <summary>
        /// Copies the string into a new HGlobal block as ANSI text; release the result with
        /// Marshal_FreeHGlobal.
        /// </summary>
        public static IntPtr Marshal_StringToHGlobalAnsi(string s)
        {
            return Marshal.StringToHGlobalAnsi(s);
        }

        /// <summary>
        /// Reads up to the first null byte; the overload with len reads exactly len bytes instead.
        /// </summary>
        public static string Marshal_PtrToStringAnsi(IntPtr p)
        {
            return Marshal.PtrToStringAnsi(p);
        }

        public static string Marshal_PtrToStringAnsi(IntPtr p, int len)
        {
            return Marshal.PtrToStringAnsi(p, len);
        }

        /// <summary>
        /// Reads UTF-16 characters up to a null terminator; with len, it reads len characters,
        /// which is len * Marshal_WCharSize bytes.
        /// </summary>
        public static string Marshal_PtrToStringUni(IntPtr p)
        {
            return Marshal.PtrToStringUni(p);
        }

		public static string Marshal_PtrToStringUni(IntPtr p, int len)
        {
            return Marshal.PtrToStringUni(p, len);
        }

        /// <summary>
        /// Decodes UTF-8 bytes up to a null terminator; the len overload takes a byte count, not a
        /// character count.
        /// </summary>
        public static string Marshal_PtrToStringUTF8(IntPtr p)
        {
            return Marshal.PtrToStringUTF8(p);
        }

        public static string Marshal_PtrToStringUTF8(IntPtr p, int len)
        {
            return Marshal.PtrToStringUTF8(p, len);
        }

        /// <summary>
        /// Allocates a BSTR copy of the string; the caller must release it through
        /// Marshal_FreeMarshalStr.
        /// </summary>
        public static IntPtr Marshal_StringToMarshalStr(string s)
        {
            return Marshal.StringToBSTR(s);
        }

        public static void Marshal_FreeMarshalStr(IntPtr p)
        {
            Marshal.FreeBSTR(p);
        }

        /// <summary>
        /// Wraps a native function pointer in a delegate of the given delegate type, whose
        /// signature must match the native function.
        /// </summary>
        public static Delegate Marshal_GetDelegateForFunctionPointer(IntPtr p, Type type)
        {
            return Marshal.GetDelegateForFunctionPointer(p, type);
        }

        public static DelegateT Marshal_GetDelegateForFunctionPointer<DelegateT>(IntPtr p) where DelegateT :class
        {
            return Marshal.GetDelegateForFunctionPointer<DelegateT>(p);
        }

        /// <summary>
        /// The pointer stays valid only while the delegate is alive, so the caller must keep a
        /// reference to it for as long as native code may call through the pointer.
        /// </summary>
        public static IntPtr Marshal_GetFunctionPointerForDelegate (Delegate method)
        {
            return Marshal.GetFunctionPointerForDelegate(method);
        }

        /// <summary>
        /// Creates a new object of the given type from the unmanaged layout at p; that memory must
        /// match the layout StructureToPtr would write.
        /// </summary>
        public static object Marshal_PtrToStructure(IntPtr p, Type type)
        {
            return Marshal.PtrToStructure(p, type);
        }

        /// <summary>
        /// With deleteOld true, fields already at p that own memory, such as marshaled strings, are
        /// freed before being overwritten; pass false when p holds uninitialized memory.
        /// </summary>
        public static void Marshal_StructureToPtr(object structure, IntPtr p, bool deleteOld)
        {
            Marshal.StructureToPtr(structure, p, deleteOld);
        }

        /// <summary>
        /// In every overload with an offset, offset counts bytes from p, not elements.
        /// </summary>
        public static byte Marshal_ReadByte (IntPtr p)
        {
            return Marshal.ReadByte(p);
        }

        public static byte Marshal_ReadByte (IntPtr p, int offset)
        {
            return Marshal.ReadByte(p, offset);
        }

        /// <summary>
        /// Reads the 16-bit code unit at p + offset and reinterprets it as a char, so an offset of
        /// 2 * Marshal_WCharSize reads the third character.
        /// </summary>
        public static char Marshal_ReadChar (IntPtr p, int offset)
        {
            return (char)Marshal.ReadInt16(p, offset);
        }

        public static short Marshal_ReadInt16 (IntPtr p)
        {
            return Marshal.ReadInt16(p);
        }

        public static short Marshal_ReadInt16 (IntPtr p, int offset)
        {
            return Marshal.ReadInt16(p, offset);
        }

        public static int Marshal_ReadInt32 (IntPtr p)
        {
            return Marshal.ReadInt32(p) ;
        }

        public static int Marshal_ReadInt32 (IntPtr p, int offset)
        {
            return Marshal.ReadInt32(p, offset);
        }

        public static long Marshal_ReadInt64 (IntPtr p)
        {
            return Marshal.ReadInt64(p);
        }

        public static long Marshal_ReadInt64 (IntPtr p, int offset)
        {
            return Marshal.ReadInt64(p, offset);
        }

        /// <summary>
        /// Reads eight bytes as a long and reinterprets the bits as a double, so no numeric
        /// conversion takes place.
        /// </summary>
        public static double Marshal_ReadDouble (IntPtr p, int offset)
		{
			return BitConverter.Int64BitsToDouble(Marshal.ReadInt64 (p, offset));
		}

        /// <summary>
        /// Reads a pointer-sized value: four bytes in a 32-bit process, eight in a 64-bit one.
        /// </summary>
        public static IntPtr Marshal_ReadIntPtr (IntPtr p)
        {
            return Marshal.ReadIntPtr(p);
        }

        public static IntPtr Marshal_ReadIntPtr (IntPtr p, int offset)
        {
            return Marshal.ReadIntPtr(p, offset);
        }

        public static void Marshal_WriteByte (IntPtr p, byte v)
        {
            Marshal.WriteByte (p, v);
        }

        public static void Marshal_WriteByte (IntPtr p, int offset, byte v)
        {
            Marshal.WriteByte (p, offset, v);
        }

        public static void Marshal_WriteInt16 (IntPtr p, short v)
        {
            Marshal.WriteInt16 (p, v);
        }

        public static void Marshal_WriteInt16 (IntPtr p, int offset, short v)
        {
            Marshal.WriteInt16 (p, offset, v);
        }

        /// <summary>
        /// Writes the char as its 16-bit code unit, the reverse of Marshal_ReadChar.
        /// </summary>
        public static void Marshal_WriteInt16 (IntPtr p, int offset, char v)
        {
            Marshal.WriteInt16 (p, offset, v);
        }

        public static void Marshal_WriteInt32 (IntPtr p, int v)
        {
            Marshal.WriteInt32 (p, v);
        }

        public static void Marshal_WriteInt32 (IntPtr p, int offset, int v)
        {
            Marshal.WriteInt32 (p, offset, v);
        }

        public static void Marshal_WriteInt64 (IntPtr p, long v)
        {
            Marshal.WriteInt64 (p, v);
        }

        public static void Marshal_WriteInt64(IntPtr p, int offset, long v)
        {
            Marshal.WriteInt64(p, offset, v);
        }

        /// <summary>
        /// Stores the float's IEEE bit pattern as a 32-bit integer, so native code reading a float
        /// at p gets the same value.
        /// </summary>
        public static void Marshal_WriteSingle(IntPtr p, float v)
        {
            Marshal.WriteInt32(p, BitConverter.SingleToInt32Bits(v));
        }

        public static void Marshal_WriteSingle(IntPtr p, int offset, float v)
        {
            Marshal.WriteInt32(p, offset, BitConverter.SingleToInt32Bits(v));
        }

        /// <summary>
        /// The 64-bit bit pattern of the double is written, matching what Marshal_ReadDouble reads
        /// back.
        /// </summary>
        public static void Marshal_WriteDouble (IntPtr p, double v)
        {
            Marshal.WriteInt64 (p, BitConverter.DoubleToInt64Bits (v));
        }

        public static void Marshal_WriteDouble (IntPtr p, int offset, double v)
		{
			Marshal.WriteInt64 (p, offset, BitConverter.DoubleToInt64Bits (v));
		}

        public static void Marshal_WriteIntPtr (IntPtr p, IntPtr v)
        {
            Marshal.WriteIntPtr (p, v);
        }

        public static void Marshal_WriteIntPtr (IntPtr p, int offset, IntPtr v)
        {
            Marshal.WriteIntPtr (p, offset, v);
        }

        /// <summary>
        /// Copies length elements starting at source[index] into unmanaged memory; the destination
        /// must hold at least length bytes.
        /// </summary>
        public static void Marshal_Copy (byte[] source, int index, IntPtr dest, int length)
        {
            Marshal.Copy (source, index, dest, length);
        }

        /// <summary>
        /// Copies pointer-sized elements, so length entries take length * IntPtr.Size bytes at
        /// dest.
        /// </summary>
        public static void Marshal_Copy(IntPtr[] source, int index, IntPtr dest, int length)
        {
            Marshal.Copy(source, index, dest, length);
        }

        /// <summary>
        /// Copies from unmanaged memory into dest starting at dest[index]; in these overloads
        /// length counts elements, so the int[] form reads length * 4 bytes.
        /// </summary>
        public static void Marshal_Copy (IntPtr source, byte[] dest, int index, int length)
        {
            Marshal.Copy (source, dest, index, length);
        }

        public static void Marshal_Copy (IntPtr source, char[] dest, int index, int length)
        {
            Marshal.Copy (source, dest, index, length);
        }

        public static void Marshal_Copy (IntPtr source, int[] dest, int index, int length)
        {
            Marshal.Copy (source, dest, index, length);
        }

        public static void Marshal_Copy(IntPtr source, IntPtr[] dest, int index, int length)
        {
            Marshal.Copy(source, dest, index, length);
        }

        public static void Marshal_Copy (IntPtr source, float[] dest, int index, int length)
        {
            Marshal.Copy (source, dest, index, length);
        }

        public static void Marshal_Copy (IntPtr source, double[] dest, int index, int length)
        {
            Marshal.Copy (source, dest, index, length);
        }

		/// <summary>
		/// Looks up a registered COM type by its ProgID; the result is null when the ProgID is not
		/// registered.
		/// </summary>
		public static Type Type_GetTypeFromProgID (string progID)
		{
			return Type.GetTypeFromProgID (progID);
		}

		/// <summary>
		/// Tells the collector about unmanaged memory held by managed objects so it collects them
		/// sooner; each added size should later be removed with the same amount through
		/// GC_RemoveMemoryPressure.
		/// </summary>
		public static void GC_AddMemoryPressure (long size)
		{
			GC.AddMemoryPressure(size);
		}

		public static void GC_RemoveMemoryPressure (long size)
		{
			GC.RemoveMemoryPressure (size);
		}

        /// <summary>
        /// A Pinned handle fixes v in place until GCHandle_Free is called, so its address can be
        /// passed to native code; every Alloc needs a matching Free or the handle leaks.
        /// </summary>
        public static GCHandle GCHandle_Alloc(object v, GCHandleType type)
        {
            return GCHandle.Alloc(v, type);
        }

        /// <summary>
        /// handle is passed by ref because GCHandle is a struct; freeing a copy would leave the
        /// caller's copy still reporting IsAllocated.
        /// </summary>
        public static void GCHandle_Free(ref GCHandle handle)
        {
            handle.Free();
        }

        /// <summary>
        /// Valid only for a Pinned handle; the address stays fixed until the handle is freed.
        /// </summary>
        public static IntPtr GCHandle_AddrOfPinnedObject(ref GCHandle handle)
        {
            return handle.AddrOfPinnedObject();
        }

        public static object GCHandle_GetTarget(ref GCHandle handle)
        {
            return handle.Target;
        }

        public static void GCHandle_SetTarget(ref GCHandle handle, object v)
        {
            handle.Target = v;
        }

        /// <summary>
        /// Rebuilds a handle from the IntPtr form that GCHandle.ToIntPtr produces.
        /// </summary>
        public static GCHandle GCHandle_FromIntPtr(IntPtr v)
        {
            return GCHandle.FromIntPtr(v);
        }

		/// <summary>
		/// Returns null when the variable is not set in the current process.
		/// </summary>
		public static string GetEnvironmentVariable (string envVar)
		{
			return Environment.GetEnvironmentVariable (envVar);
		}

		/// <summary>
		/// Changes the variable for the current process only; a null or empty v removes it.
		/// </summary>
		public static void SetEnvironmentVariable (string envVar, string v)
		{
			Environment.SetEnvironmentVariable (envVar, v);
		}

		/// <summary>
		/// Replaces each %NAME% in s with that variable's value; names with no value are left as
		/// written.
		/// </summary>
		public static string ExpandEnvironmentVariables (string envVar, string s)
		{
			return Environment.ExpandEnvironmentVariables (s);
		}

		/// <summary>
		/// Returns an empty string when the special folder does not exist on this system.
		/// </summary>
		public static string Environment_GetFolderPath (Environment.SpecialFolder folder)
		{
			return Environment.GetFolderPath (folder);
		}

		/// <summary>
		/// The two factories differ only in the FileAccess mode they hand to PtrStream: Read here,
		/// Write below.
		/// </summary>
		public static PtrStream NewReadPtrStream(IntPtr p, long len)
		{
			return new PtrStream (p, len, FileAccess.Read);
		}

		public static PtrStream NewWritePtrStream(IntPtr p, long len)
		{
			return new PtrStream (p, len, FileAccess.Write);
		}
			
	}
}
