/*
 * Pairs an ICC profile name with its data stream; the caller fills both fields, and Dispose
 * disposes the stream if it is set.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class IccProfile : IDisposable
	{
		public Stream Stream;
		public String Name;

		public IccProfile()
		{
		}

		public void Dispose()
		{
			if (Stream != null)
			{
				Stream.Dispose();
			}
		}
	}
}
