using System.IO;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;
using Xunit;
using M = WebAlvetor.Tests.SwfTestMovie;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The two SWF jobs: importing a movie into a document and exporting a page as a movie.
	/// </summary>
	public class SwfJobTests
	{
		/// <summary>
		/// A red square, a blue one-glyph text and a green square inside a sprite named "g", whose
		/// frame action hides the sprite.
		/// </summary>
		static byte[] ShapeTextActionMovie()
		{
			byte[] font = M.B(0x10); // glyph shape: 1 fill bit, 0 line bits
			byte[] glyph = M.RectangleRecords(0, -800, 600, 800, false);
			var text = new M.Bits().Put(0, 1).Put(300, 10).ToArray(); // glyph 0, advance 300
			return new M()
				.Tag(9, M.B(255, 255, 255))
				// DefineShape 1: red square; 1 solid fill style, no line styles.
				.Tag(2, M.U16(1), M.Rect(0, 2000, 0, 2000), M.B(1, 0x00, 255, 0, 0, 0, 0x10), M.RectangleRecords(0, 0, 2000, 2000, true))
				// DefineFont 2: one square glyph; DefineText 3: it in blue.
				.Tag(10, M.U16(2), M.U16(2), font, glyph)
				.Tag(11, M.U16(3), M.Rect(0, 400, -400, 0), M.Translate(0, 0), M.B(1, 10),
					M.B(0x8F), M.U16(2), M.B(0, 0, 255), M.U16(3000), M.U16(4000), M.U16(400), M.B(1), text, M.B(0))
				// DefineShape 4: green square; DefineSprite 5: it, one frame.
				.Tag(2, M.U16(4), M.Rect(0, 1000, 0, 1000), M.B(1, 0x00, 0, 255, 0, 0, 0x10), M.RectangleRecords(0, 0, 1000, 1000, true))
				.Tag(39, M.U16(5), M.U16(1), M.TagBytes(26, M.B(0x06), M.U16(1), M.U16(4), M.Translate(0, 0)), M.TagBytes(1), M.TagBytes(0))
				.Tag(26, M.B(0x06), M.U16(1), M.U16(1), M.Translate(0, 0))
				.Tag(26, M.B(0x06), M.U16(2), M.U16(3), M.Translate(0, 0))
				.Tag(26, M.B(0x26), M.U16(3), M.U16(5), M.Translate(4000, 4000), M.Str("g"))
				// setProperty("g", _visible, 0)
				.DoAction(M.PushString("g"), M.PushInt(7), M.PushInt(0), M.B(0x23))
				.Tag(1)
				.ToArray();
		}

		[Fact]
		public void ImportRendersShapesAndTextAfterTheFrameActions()
		{
			var doc = new Doc();
			doc.Rect.String = "0 0 612 792"; // the stand-in engine gives a new document no size
			var operation = new SwfImportOperation { Doc = doc };
			IndirectObject frame = null;
			operation.ProcessedObject += (sender, e) => { if (e.Object != null) frame = e.Object; };

			operation.Import(new MemoryStream(ShapeTextActionMovie()), null);

			string content = Assert.IsAssignableFrom<StreamObject>(frame).GetText();
			Assert.Matches(new Regex(@"\b1 0 0 rg\b"), content);
			Assert.Matches(new Regex(@"\b0 0 1 rg\b"), content);
			Assert.DoesNotMatch(new Regex(@"\b0 1 0 rg\b"), content);
			Assert.Matches(new Regex(@"\bf\*?\b"), content);
		}

		[Fact]
		public void AddImageOfAMovieReturnsThePlaceholderOfItsFrame()
		{
			var doc = new Doc();
			doc.Page = doc.AddPage();
			doc.Rect.String = "0 0 612 792"; // the stand-in engine gives a new document no size

			int id = doc.AddImage(XImage.FromData(ShapeTextActionMovie(), new XReadOptions { FileExtension = "swf" }));

			Assert.NotEqual(0, id);
			Assert.Equal("11000", doc.GetInfo(id, "Width")); // the stage size, in twips
			Assert.Equal("8000", doc.GetInfo(id, "Height"));
		}

		[Fact]
		public void ExportedPageReadsBackAsAMovie()
		{
			var doc = new Doc();
			doc.Page = doc.AddPage();
			doc.Rect.String = "0 0 612 792"; // the stand-in engine gives a new document no size
			var stream = new MemoryStream();

			SwfUtils.SaveAsSwf(doc, stream, null, null, out string error);

			Assert.Null(error);
			SwfMovie movie = SwfMovie.FromStream(new MemoryStream(stream.ToArray()), null, out string message);
			Assert.Null(message);
			Assert.Equal(1, movie.FrameCount);
			Assert.True(movie.FrameBounds.Width > 0 && movie.FrameBounds.Height > 0);
			Assert.Equal((uint)stream.Length, movie.ByteCount);
		}
	}
}
