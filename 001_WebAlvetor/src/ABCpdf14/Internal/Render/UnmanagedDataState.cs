/*
 * Value snapshot of an unmanaged data pointer, its byte length and a read position, saved and
 * restored through DataState.
 */
using System;
using System.Runtime.InteropServices;
namespace WebAlvetor.ABCpdf14.Internal.Render
{
	[StructLayout(LayoutKind.Auto)]
	internal struct UnmanagedDataState
	{
		public IntPtr Data;
		public uint Length;
		public uint Position;
		public UnmanagedDataState(IntPtr data, uint length, uint position)
		{
			Data = data;
			Length = length;
			Position = position;
		}
	}
}
