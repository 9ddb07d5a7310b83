using System;

namespace WebAlvetor.ABCpdf14.Internal.MSHtml
{
	internal sealed partial class DocAddMSHtml
	{
		sealed partial class Param
		{
			/// <summary>Whether the helper wrote a non-empty output file.</summary>
			public Boolean RunCheckFile()
			{
				System.IO.FileInfo file = new System.IO.FileInfo(Path);
				return file.Exists && file.Length > 0;
			}
		}

		sealed partial class NetToAspInterop
		{
			/// <summary>
			/// Stand-in for the MSHtml (Internet Explorer) renderer that the helper process hosts: that
			/// engine is outside code that is not part of this code base, so no page is rendered and
			/// no output file is written; the caller reports the failure.
			/// </summary>
			public void __n8b7da2e7f57eba6a8decde06(string url, string html, bool paged, int width, bool disableCache, byte[] options, int stride, string outputPDFFile)
			{
				throw new NotSupportedException("The MSHtml engine is not available.");
			}
		}
	}
}
