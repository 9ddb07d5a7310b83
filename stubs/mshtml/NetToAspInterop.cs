// Stand-in for the MSHtml (Internet Explorer) renderer that the MSHtml helper process hosts
// (DocAddMSHtml's pool calls it in that process): the renderer is a host program outside this code
// base, which can't be had here. It renders no page and writes no output file; it reports the engine
// as not available, and the caller reports the failure.
using System;

namespace WebAlvetor.ABCpdf14.Internal.MSHtml
{
	internal sealed partial class DocAddMSHtml
	{
		sealed partial class NetToAspInterop
		{
			public void __n8b7da2e7f57eba6a8decde06(string url, string html, bool paged, int width, bool disableCache, byte[] options, int stride, string outputPDFFile)
			{
				throw new NotSupportedException("The MSHtml engine is not available.");
			}
		}
	}
}
