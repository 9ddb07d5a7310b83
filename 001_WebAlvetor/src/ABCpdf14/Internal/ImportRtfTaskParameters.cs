/*
 * Carries the page size in points, a source given as either a file path or bytes, an optional
 * destination path, and the running converter so that another thread can abort it.
 */
using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ImportRtfTaskParameters
	{
		public double PageWidthPoints = 595.2239999999999d, PageHeightPoints = 841.8240000000001d;
		public string SrcPath, DstPath;
		public byte[] SrcData;
		
		public ImportRtf Task;
		
		public ImportRtfTaskParameters(double width, double height)
		{
			PageWidthPoints = width;
			PageHeightPoints = height;
		}
		public ImportRtfTaskParameters(FlashEngine.SizeD size) : this(size.Width, size.Height) {}

		/// <summary>
		/// Each SetSource overload clears the other kind of source. The stream overload copies from
		/// the stream's current position to its end into a byte array.
		/// </summary>
		public ImportRtfTaskParameters SetSource(string path)
		{
			SrcPath = path;
			SrcData = null;
			return this;
		}
		public ImportRtfTaskParameters SetSource(byte[] data)
		{
			SrcPath = null;
			SrcData = data;
			return this;
		}
		public ImportRtfTaskParameters SetSource(Stream stream)
		{
			using (var memStream = new MemoryStream())
			{
				stream.CopyTo(memStream);
				SetSource(memStream.ToArray());
			}
			return this;
		}

		public void Abort()
		{
			ImportRtf a = Task;
			if (a != null) a.Abort();
		}
	}
}
