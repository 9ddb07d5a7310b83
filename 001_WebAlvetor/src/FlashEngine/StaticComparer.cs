using System;

namespace WebAlvetor.FlashEngine
{
	internal static class StaticComparer
	{
		/// <summary>
		/// The public method from Comparer(Of IntPtr) doesn't inline if it
		/// doesn't need to. Implement our own private Compare to inline.
		/// </summary>
		public static int CompareIntPtr(IntPtr v0, IntPtr v1)
		{
			// IntPtr.Size is fixed for the process, so only one branch ever runs. The comparison
			// is signed, so addresses with the top bit set order before smaller ones.
			if (IntPtr.Size <= sizeof(int))
			{
				int i0 = v0.ToInt32();
				int i1 = v1.ToInt32();
				if (i0 < i1)
					return -1;
				return (i0 > i1) ? 1 : 0;
			}
			else
			{
				long i0 = v0.ToInt64();
				long i1 = v1.ToInt64();
				if (i0 < i1)
					return -1;
				return (i0 > i1) ? 1 : 0;
			}
		}
	}
}
