/*
 * Checks SVG attribute parsing on the attribute objects directly: hex colours in short and long
 * form, lengths and their unit conversions, a transform string that opens with a bracket, and a
 * colour list whose first entry serves as the fallback.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.SVG;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using Xunit;

namespace WebAlvetor.Tests
{
	public class SvgRulesTests
	{
		[Fact]
		public void HexColoursReadInShortAndLongFormAndABadShortFormIsRefused()
		{
			// Each short-form digit d scales to d / 15, so F gives 1, 8 gives 8/15 and 0 gives 0,
			// compared to nine decimal places.
			double[] shortForm = new ColorAttribute(null, null, "#F80", "fill").Components;
			Assert.Equal(1, shortForm[0], 9);
			Assert.Equal(8 / 15.0, shortForm[1], 9);
			Assert.Equal(0, shortForm[2], 9);

			// Surrounding spaces are trimmed. Hex 80 is 128, so the green component is 128/255.
			double[] longForm = new ColorAttribute(null, null, " #ff8000 ", "fill").Components;
			Assert.Equal(1, longForm[0], 9);
			Assert.Equal(128 / 255.0, longForm[1], 9);
			Assert.Equal(0, longForm[2], 9);

			Assert.ThrowsAny<PDFException>(() => new ColorAttribute(null, null, "#FGH", "fill"));
		}

		[Fact]
		public void LengthsReadTheirNumberAndConvertByResolutionOrReference()
		{
			SVGOptions options = new SVGOptions { DefaultDpi = 96 };
			LengthAttribute plain = new LengthAttribute(" 12.5 ", options);
			Assert.Equal(12.5, plain.Value, 9);
			Assert.Equal(SvgUnitType.Pixel, plain.Type);

			// At 96 dpi, 2 inches give 192 pixels, and 2.54 cm (one inch) gives 96. A percentage
			// needs a reference length: 50% of 200 is 100.
			Assert.Equal(192, new LengthAttribute(2, SvgUnitType.Inch, options).ToPixels(), 9);
			Assert.Equal(96, new LengthAttribute(2.54, SvgUnitType.Cm, options).ToPixels(), 9);
			Assert.Equal(100, new LengthAttribute(50, SvgUnitType.Percentage, options).ToPixels(200), 9);
			Assert.Throws<ArgumentException>(() => new LengthAttribute("wide", options));
		}

		[Fact]
		public void ATransformThatStartsWithABracketIsReadToTheEnd()
		{
			// The read runs on a task with a five second wait, so a read that never finishes fails
			// the test instead of hanging the run.
			var read = System.Threading.Tasks.Task.Run(() => TransformAttribute.GetMatrix("(1 2)"));
			Assert.True(read.Wait(5000), "the transform was still being read after five seconds");
			Assert.True(read.Result.IsIdentity);
		}

		[Fact]
		public void AColourBeforeAWideGamutColourIsUsedAsItsFallback()
		{
			// Both wide-gamut forms must leave the leading hex colour's components in place.
			foreach (string value in new[] { "#ff8000 color(display-p3 0 1 0)", "#ff8000 color(rec2020 0 1 0)" })
			{
				double[] fallback = new ColorAttribute(null, null, value, "fill").Components;
				Assert.Equal(1, fallback[0], 9);
				Assert.Equal(128 / 255.0, fallback[1], 9);
				Assert.Equal(0, fallback[2], 9);
			}
		}
	}
}
