/*
 * Reads one parameter record from an unmanaged array whose elements are size bytes apart. Each
 * element holds a name pointer, then a value pointer, then an int conversion code, and each is
 * read only if size is large enough to hold it.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct HtmlParameterStruct
	{
		public int State;
		public int Index;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Name;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Value;
		public int Conversion;

		public static HtmlParameterStruct FromSourcePtr(int size, System.IntPtr p, int index)
		{
			HtmlParameterStruct result = default(HtmlParameterStruct);
			result.State = 0;
			result.Index = index;
			int offset = 0;
			int ptrSize = Marshal.SizeOf(typeof(System.IntPtr));
			// Fields that a smaller size doesn't cover keep their default values.
			if (size < offset + ptrSize)
			{
				return result;
			}
			// Start of the element, e.g. index 2 with size 24 gives byte 48; with 8-byte pointers
			// the name is read at 48, the value at 56 and the conversion at 64.
			int mult = index * size;
			result.Name = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(p, mult + offset));
			offset += ptrSize;
			if (size < offset + ptrSize)
			{
				return result;
			}
			result.Value = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(p, mult + offset));
			offset += ptrSize;
			int intSize = Marshal.SizeOf(typeof(int));
			if (size < offset + intSize)
			{
				return result;
			}
			result.Conversion = SafeUtils.Marshal_ReadInt32(p, mult + offset);
			return result;
		}
	}
}
