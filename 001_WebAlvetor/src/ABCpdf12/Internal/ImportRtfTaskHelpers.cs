/*
 * Carries the input and output of an RTF conversion between the caller and the worker thread. The
 * parameters hold one source, either a path or bytes, plus an optional destination path and the
 * page size in points. The return holds the XPS bytes when no destination path was given, plus the
 * process's private memory size measured after the conversion.
 */
#region Using directives

using System;
using System.IO;

using ae = WebAlvetor.ABCpdf12.Internal.StringObfuscator;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	[Serializable]
	internal sealed class ImportRtfTaskParameters
	{
		public string SrcPath;
		public byte[] SrcData;
		public string DstPath;

		public Internal.ImportRtf Task;

		public double PageWidthPoints = 595.2239999999999;
		public double PageHeightPoints = 841.8240000000001;

		public ImportRtfTaskParameters(double width, double height)
		{
			PageWidthPoints = width;
			PageHeightPoints = height;
		}

		public ImportRtfTaskParameters SetSource(string src)
		{
			SrcPath = src;
			SrcData = null;
			return this;
		}

		public ImportRtfTaskParameters SetSource(byte[] src)
		{
			SrcPath = null;
			SrcData = src;
			return this;
		}

		public ImportRtfTaskParameters SetSource(Stream src)
		{
			using(var stream = new MemoryStream())
			{
				src.CopyTo(stream);
				SetSource(stream.ToArray());
			}

			return this;
		}

		public void Abort()
		{
			Internal.ImportRtf task = Task;
			if (task != null) task.Abort();
		}
	}

	[Serializable]
	internal sealed class ImportRtfTaskReturn
	{
		public byte[] Data;
		public long PrivateBytes;

		public ImportRtfTaskReturn()
		{
		}

		public Stream GetStream()
		{
			return Data == null ? null : new MemoryStream(Data);
		}
	}
}
