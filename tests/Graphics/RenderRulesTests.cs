using WebAlvetor.ABCpdf14.Internal.Render;
using Xunit;

namespace WebAlvetor.Tests
{
	public class RenderRulesTests
	{
		[Fact]
		public void ASubsetTagIsStrippedFromAFontNameAndAPlainNameIsKept()
		{
			Assert.True(ContentProcessor.FontNameIsSubset("ABCDEF+Helvetica"));
			Assert.Equal("Helvetica", ContentProcessor.GetNonSubsetFontName("ABCDEF+Helvetica"));
			Assert.False(ContentProcessor.FontNameIsSubset("Helvetica"));
			Assert.Equal("Helvetica", ContentProcessor.GetNonSubsetFontName("Helvetica"));
		}
	}
}
