using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Function reference that does not occupy any extra space.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct GFunc
	{
		public IntPtr P;

		public GFunc(IntPtr p)
		{
			P = p;
		}

		public bool IsNull
		{
			get
			{
				return (P == IntPtr.Zero);
			}
		}
	}
}
