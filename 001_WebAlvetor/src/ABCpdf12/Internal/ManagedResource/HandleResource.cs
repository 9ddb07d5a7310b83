/*
 * Pairs a disposable resource with an exception stored beside it; Dispose releases the resource
 * only when one is set.
 */
using System;
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
	sealed class HandleResource : IDisposable
	{
		public enum Subtype
		{
			None,
			File
		}
		public IDisposable Res;
		public Exception Exc;
		public HandleResource(IDisposable aRes, Exception aExc)
		{ Res = aRes; Exc = aExc; }
		public void Dispose()
		{
			if (Res != null)
				Res.Dispose();
		}
	}
}
