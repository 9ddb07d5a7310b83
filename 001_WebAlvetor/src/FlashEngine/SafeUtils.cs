/*
 * Forwards each call, with unchanged arguments, to the method of the same name on the SafeUtils
 * class in another internal namespace, and returns its result. No checks or logic are added here.
 * Callers in this namespace can read and write bytes and integers at a pointer plus an offset, or
 * copy between managed byte arrays and unmanaged memory, without naming that other class.
 */
using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// This class contains "safe" nullable versions of methods in Marshal.
	/// </summary>
	internal static class SafeUtils
	{
		public static byte Marshal_ReadByte(IntPtr p)
		{
			return WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_ReadByte(p);
		}

		public static byte Marshal_ReadByte(IntPtr p, int offset)
		{
			return WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_ReadByte(p, offset);
		}

		public static int Marshal_ReadInt32(IntPtr p, int offset)
		{
			return WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_ReadInt32(p, offset);
		}

		public static long Marshal_ReadInt64(IntPtr p, int offset)
		{
			return WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_ReadInt64(p, offset);
		}
		
		public static void Marshal_WriteByte(IntPtr p, int offset, byte v)
		{
			WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_WriteByte(p, offset, v);
		}

		public static void Marshal_WriteInt16(IntPtr p, int offset, short v)
		{
			WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_WriteInt16(p, offset, v);
		}

		public static void Marshal_Copy(byte[] source, int index, IntPtr dest, int length)
		{
			WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_Copy(source, index, dest, length);
		}

		public static void Marshal_Copy(IntPtr source, byte[] dest, int index, int length)
		{
			WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_Copy(source, dest, index, length);
		}
	}
}
