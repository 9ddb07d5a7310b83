using System.Collections.Generic;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.BinaryFilter;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The managed rules of the interop core that the jobs rest on: hidden strings, document info
	/// marshalling, native memory streams, text segments and the download filters.
	/// </summary>
	public class InteropTests
	{
		[Fact]
		public void HiddenStringsGiveTheirKeyNotTheText()
		{
			Assert.Equal("1512966322", EncodedStrings.Get(1512966322));
			Assert.Equal("1512992882", StringTable.Get(1512992882));
			Assert.Equal("1512988249", StringTable.Decode(1512988249));
			Assert.Equal("1512792231", EncodedText.Get(1512792231));
			Assert.Equal("string_src_358", XInput.string_src_358);
		}

		[Fact]
		public void DocumentInfoTravelsAsTextThroughTheEngine()
		{
			NDoc doc = NDoc.New();
			try
			{
				doc.SetInfoBool(0, "Flag", true);
				Assert.True(doc.GetInfoBool(0, "Flag"));
				doc.SetInfoBool(0, "Flag", false);
				Assert.False(doc.GetInfoBool(0, "Flag"));
				doc.SetInfo(0, "Count", "42");
				Assert.Equal(42, doc.GetInfoInt(0, "Count"));
			}
			finally
			{
				doc.Delete();
			}
		}

		[Fact]
		public void MemStreamGrowsOnWriteAndReadsBack()
		{
			using (MemStream stream = new MemStream())
			{
				stream.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
				stream.WriteByte(6);
				Assert.Equal(6, stream.Length);
				stream.Seek(-4, SeekOrigin.End);
				byte[] buffer = new byte[10];
				Assert.Equal(4, stream.Read(buffer, 0, buffer.Length));
				Assert.Equal(new byte[] { 3, 4, 5, 6 }, buffer[0..4]);
				stream.SetLength(2);
				stream.Position = 0;
				Assert.Equal(2, stream.Read(buffer, 0, buffer.Length));
			}
		}

		[Fact]
		public void TokenizerKeepsInnerEmptyPartsAndDropsATrailingOne()
		{
			List<string> parts = new List<string>();
			foreach (StringSegment part in new StringTokenizer("a,,b,", new[] { ',' }))
				parts.Add(part);
			Assert.Equal(new[] { "a", "", "b" }, parts);

			StringSegment line = new StringSegment("  /Adobe-Japan1 usecmap  ").Trim();
			Assert.True(line.EndsWith(" usecmap", StringSegment.ComparisonType.Ordinal));
			Assert.Equal("Adobe-Japan1", (string)line.Subsegment(1, line.IndexOf(' ') - 1));
		}

		[Fact]
		public void DownloadFiltersReplaceMatchedRangesAndAppend()
		{
			byte[] data = Encoding.ASCII.GetBytes("<html><head></head></html>");
			IBinaryFilter[] filters =
			{
				new SheetPoisonFilter(),
				new ReplaceRegexFilter(new[] { new System.Text.RegularExpressions.Regex("(<head>)(<)") }, "<head><base href=\"x\"/>"),
			};
			using (MemoryStream output = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(output, Encoding.ASCII, true))
					Writer.WriteWithFilters(writer, data, filters, Encoding.ASCII);
				Assert.Equal("<html><head><base href=\"x\"/>/head></html>=HYPERLINK(\"http:", Encoding.ASCII.GetString(output.ToArray()));
			}
		}

		[Fact]
		public void FontsWithNoMatchFallBackToAStandardFontOfTheirStyle()
		{
			Assert.Equal("Helvetica-BoldOblique", FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames("Arial,BdIt")));
			Assert.Equal("Times-Roman", FontUtils.FindBase14SubstituteFont("TimesNewRoman"));
			Assert.Equal("Courier-Bold", FontUtils.FindBase14SubstituteFont("CourierNew-Bold"));
			Assert.Null(FontUtils.FindBase14SubstituteFont("Wingdings"));
		}

		[Fact]
		public void RunesTellScalarValuesAndSingleChars()
		{
			Assert.False(WRune.IsRune(0xD800));
			Assert.True(WRune.IsRune(0x1F600));
			Assert.False(WRune.IsChar(new WRune('\uD83D', '\uDE00')));
			Assert.True(WRune.ToChar(new WRune('A'), out char ch));
			Assert.Equal('A', ch);
		}
	}
}
