/*
 * Custom marshaler that reads native strings stored as a 32-bit character count followed by that
 * many UTF-16 characters. A zero pointer becomes null and a count of zero or less becomes an empty
 * string, so null and empty stay distinct. Only native-to-managed marshalling is supported.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {

internal sealed class StrNullfulMarshaler : ICustomMarshaler
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static StrNullfulMarshaler? mInstance;

	public StrNullfulMarshaler()
	{
	}

	/// <summary>
	/// The cookie is ignored and every caller shares one instance.
	/// </summary>
	public static ICustomMarshaler GetInstance(string cookie)
	{
		if (mInstance == null)
		{
			mInstance = new StrNullfulMarshaler();
		}
		return mInstance;
	}

	public object? MarshalNativeToManaged(IntPtr data)
	{
		if (data == IntPtr.Zero)
		{
			return null;
		}
		int length = Marshal.ReadInt32(data);
		if (length <= 0)
		{
			return string.Empty;
		}
		// Skips the 4-byte count; for example, a count of 3 reads three characters starting 4
		// bytes after data.
		return Marshal.PtrToStringUni(IntPtr.Add(data, 4), length);
	}

	public int GetNativeDataSize()
	{
		// -1 marks the native size as variable.
		return -1;
	}

	public void CleanUpManagedData(object obj)
	{
	}

	/// <summary>
	/// The engine owns the length-prefixed text; MarshalNativeToManaged copies it, so nothing is freed here.
	/// </summary>
	public void CleanUpNativeData(IntPtr data)
	{
	}

	public IntPtr MarshalManagedToNative(object obj)
	{
		throw new NotSupportedException();
	}
}

}
