using System.IO;
using System.IO.Compression;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// Reads a compressed SVG file (svgz, gzip) whole into memory.
	/// </summary>
	internal static class ZipUtility
	{
		public static byte[] UnZip(string fileName)
		{
			using (FileStream file = File.OpenRead(fileName))
			using (GZipStream zip = new GZipStream(file, CompressionMode.Decompress))
			using (MemoryStream data = new MemoryStream())
			{
				zip.CopyTo(data);
				return data.ToArray();
			}
		}
	}
}
