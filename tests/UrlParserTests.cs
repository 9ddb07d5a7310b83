/*
 * Checks that only the first question mark splits off the query, and that a URL with no question
 * mark keeps its whole text and has an empty query.
 */
using WebAlvetor.ABCpdf14.Internal;
using Xunit;

namespace WebAlvetor.Tests
{
	public class UrlParserTests
	{
		[Fact]
		public void QuerySplitsAtFirstQuestionMark()
		{
			Assert.Equal("b=1?c", UrlParser.GetQueryParams("http://h/a?b=1?c"));
			Assert.Equal("http://h/a", UrlParser.RemoveQueryParams("http://h/a?b=1?c"));
			Assert.Equal(string.Empty, UrlParser.GetQueryParams("http://h/a"));
			Assert.Equal("http://h/a", UrlParser.RemoveQueryParams("http://h/a"));
		}
	}
}
