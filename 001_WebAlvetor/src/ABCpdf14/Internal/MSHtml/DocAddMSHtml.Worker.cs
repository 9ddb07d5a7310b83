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
	}
}
