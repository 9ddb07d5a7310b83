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
			Assert.Equal(GroupLabel.Other, LabelsEnumUtils.ToGroupLabel("List"));
			Assert.Equal(GroupLabel.Other, LabelsEnumUtils.ToGroupLabel(""));
		}
	}
}
