/*
 * Tests that layout-engine group labels map to the GroupLabel enum, and that XUtils.IsPdf decides
 * on a file from its header bytes, falling back to its extension.
 */
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using Xunit;

namespace WebAlvetor.Tests
{
	public class LayoutLabelsTests
	{
		[Fact]
		public void GroupLabelsFromTheLayoutEngineMapExactlyAndUnknownOnesBecomeOther()
		{
			Assert.Equal(GroupLabel.List, LabelsEnumUtils.ToGroupLabel("list"));
			Assert.Equal(GroupLabel.OrderedList, LabelsEnumUtils.ToGroupLabel("ordered_list"));
			Assert.Equal(GroupLabel.Unspecified, LabelsEnumUtils.ToGroupLabel("unspecified"));
			// Matching is case-sensitive: "List" and the empty string both fall to Other.
			Assert.Equal(GroupLabel.Other, LabelsEnumUtils.ToGroupLabel("List"));
			Assert.Equal(GroupLabel.Other, LabelsEnumUtils.ToGroupLabel(""));
		}

		[Fact]
		public void TheTaggerTakesAFileAsPdfByItsHeaderOrElseByItsExtension()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			try
			{
				// Writes each sample into the temp directory. The finally block below deletes the
				// directory recursively.
				string File(string name, byte[] data)
				{
					string path = Path.Combine(dir, name);
					System.IO.File.WriteAllBytes(path, data);
					return path;
				}
				// This header comes after leading whitespace, so it counts only for a file named
				// .pdf. A header at the very start counts even under .txt, while PNG bytes named
				// .pdf are refused.
				byte[] late = System.Text.Encoding.ASCII.GetBytes("\r\n  %PDF-1.7\n");
				Assert.True(XUtils.IsPdf(File("late.pdf", late)));
				Assert.False(XUtils.IsPdf(File("late.txt", late)));
				Assert.True(XUtils.IsPdf(File("header.txt", System.Text.Encoding.ASCII.GetBytes("%PDF-1.7\n"))));
				Assert.False(XUtils.IsPdf(File("picture.pdf", new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A })));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
