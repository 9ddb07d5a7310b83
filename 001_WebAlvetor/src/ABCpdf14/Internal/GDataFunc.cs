/*
 * Wraps one pointer in a single-field sequential struct; IsNull reports whether it is zero.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct GDataFunc
	{
		internal IntPtr P;

		public GDataFunc(IntPtr p)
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
