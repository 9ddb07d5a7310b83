/*
 * Holds the XPS bytes, which stay null when output went to a file, and the process private memory
 * size.
 */
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ImportRtfTaskReturn
	{
		public byte[] Data;
		public long PrivateBytes;
		
		public Stream GetStream()
		{
			if (Data == null) return null;
			return new MemoryStream(Data);
		}
	}
}
