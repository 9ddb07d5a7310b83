/*
 * Checks interop helpers one rule at a time: string lookups, segment tokenizing and trimming,
 * filters applied while writing downloaded bytes, rune classification, PDF date parsing, field and
 * command-line escaping, and extraction of MHT archives to files. The archive tests write a
 * multipart file into a fresh temporary directory and run MhtDeconstructor on it. They then read
 * the extracted files back, and the directory is deleted even when an assertion fails.
 */
using System;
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
	/// The managed rules of the interop core that the jobs rest on: hidden strings, text segments,
	/// the download filters and code points.
	/// </summary>
	public class InteropTests
	{
		[Fact]
		public void HiddenStringsGiveTheirKeyNotTheText()
		{
			// Each lookup must return its numeric key as decimal text, and the field must hold its
			// own name.
			Assert.Equal("1512966322", EncodedStrings.Get(1512966322));
			Assert.Equal("1512992882", StringTable.Get(1512992882));
			Assert.Equal("1512988249", StringTable.Decode(1512988249));
			Assert.Equal("1512792231", EncodedText.Get(1512792231));
			Assert.Equal("string_src_358", XInput.string_src_358);
		}

		[Fact]
		public void TokenizerKeepsInnerEmptyPartsAndDropsATrailingOne()
		{
			List<string> parts = new List<string>();
			// The empty part between the two commas is kept and the one after the final comma is
			// dropped, giving three parts.
			foreach (StringSegment part in new StringTokenizer("a,,b,", new[] { ',' }))
				parts.Add(part);
			Assert.Equal(new[] { "a", "", "b" }, parts);

			StringSegment line = new StringSegment("  /Adobe-Japan1 usecmap  ").Trim();
			Assert.True(line.EndsWith(" usecmap", StringSegment.ComparisonType.Ordinal));
			// After Trim the segment starts with the slash. Subsegment(1, IndexOf(' ') - 1) skips
			// the slash and stops before the space: with the space at index 13 it takes 12
			// characters.
			Assert.Equal("Adobe-Japan1", (string)line.Subsegment(1, line.IndexOf(' ') - 1));
		}

		[Fact]
		public void DownloadFiltersReplaceMatchedRangesAndAppend()
		{
			byte[] data = Encoding.ASCII.GetBytes("<html><head></head></html>");
			// The regex match spans <head> and the following <, and the whole match is replaced.
			// As a result the < of </head> is absent from the output, and the expected text also
			// ends with bytes added after the input.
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
		public void RunesTellScalarValuesAndSingleChars()
		{
			// 0xD800 is a lone surrogate and so not a scalar value. 0x1F600 lies above the BMP and
			// is one, but as a surrogate pair it is not a single char.
			Assert.False(WRune.IsRune(0xD800));
			Assert.True(WRune.IsRune(0x1F600));
			Assert.False(WRune.IsChar(new WRune('\uD83D', '\uDE00')));
			Assert.True(WRune.ToChar(new WRune('A'), out char ch));
			Assert.Equal('A', ch);
		}

		[Fact]
		public void APdfDateWithAZeroOffsetAfterItsZIsTheSameInstantAsOneEndingInZ()
		{
			DateTime plain = Utilities.ParsePdfDate("20240315102030Z", false);
			// The first parse must give a non-default value, so the equality below cannot pass
			// with both parses returning the default.
			Assert.NotEqual(new DateTime(), plain);
			Assert.Equal(plain, Utilities.ParsePdfDate("20240315102030Z00'00'", false));
		}

		[Fact]
		public void AnEscapedFieldHoldingTheSeparatorComesBackWhole()
		{
			char[] escArr = null;
			// The separator inside the first field is escaped, so splitting on | afterwards yields
			// two whole fields. escArr is passed by reference to both calls.
			string fields = Utilities.EscapeString("a|b.icc", '|', ref escArr) + "|" + Utilities.EscapeString("c.icc", '|', ref escArr);
			Assert.Equal(new[] { "a|b.icc", "c.icc" }, Utilities.UnescapeStringToStringArray(fields, "|"));
		}

		[Fact]
		public void AQuoteInsideACommandLineArgumentIsWrittenOnceEscaped()
		{
			// Each inner quote is written as a backslash-quote once, and the whole argument, which
			// contains spaces, is wrapped in quotes.
			Assert.Equal("\"say \\\"hi\\\" now\"", Utilities.EscapeCommandLineArgWindows("say \"hi\" now", false));
		}

		[Fact]
		public void AnArchivedPageTakesItsCssUrlToALocalPartWhole()
		{
			// A fresh GUID-named temporary directory keeps concurrent or repeated runs from seeing
			// each other's files.
			string dir = Path.Combine(Path.GetTempPath(), "mht-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string mht = Path.Combine(dir, "page.mht");
				File.WriteAllText(mht, "MIME-Version: 1.0\nContent-Type: multipart/related; boundary=\"B\"\n\n"
					+ "--B\nContent-Type: text/html\nContent-Location: http://example.com/dir/page.htm\n\n"
					+ "<html><head><style>body { background: url(\"img/bg.png\") }</style></head></html>\n"
					+ "--B\nContent-Type: image/png\nContent-Location: http://example.com/dir/img/bg.png\n\nPNG\n--B--\n");
				MhtDeconstructor mhtDeconstructor = new MhtDeconstructor();
				mhtDeconstructor.Deconstruct(mht, Path.Combine(dir, "out.htm"), false, false);
				// The expected link is the file URI of out_files, then the platform separator,
				// then bg.png. The url() in the extracted page must contain it in quotes.
				string link = new Uri(Path.Combine(dir, "out_files")).ToString() + Path.DirectorySeparatorChar + "bg.png";
				Assert.Contains("url(\"" + link + "\")", File.ReadAllText(mhtDeconstructor.HtmPath));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void AnArchivedStyleSheetWithARelativeLocationIsSaved()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mht-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string mht = Path.Combine(dir, "page.mht");
				// Both parts have relative Content-Location values here, and the style sheet must
				// still be written under out_files with its text intact.
				File.WriteAllText(mht, "MIME-Version: 1.0\nContent-Type: multipart/related; boundary=\"B\"\n\n"
					+ "--B\nContent-Type: text/html\nContent-Location: page.htm\n\n<html><head><link href=\"style.css\" rel=\"stylesheet\"></head></html>\n"
					+ "--B\nContent-Type: text/css\nContent-Location: style.css\n\np { color: red }\n--B--\n");
				new MhtDeconstructor().Deconstruct(mht, Path.Combine(dir, "out.htm"), false, false);
				Assert.Contains("p { color: red }", File.ReadAllText(Path.Combine(dir, "out_files", "style.css")));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
