using System.Drawing;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf14;
using Xunit;

namespace WebAlvetor.Tests
{
	public class RenderJobTests
	{
		// The library is built against the Windows desktop's System.Drawing and the tests against the
		// package, so the bitmap is fetched late-bound. The engine stand-in draws nothing into it: what
		// is checked is what the managed side makes of the settings.
		static Bitmap Render(Doc doc)
		{
			dynamic rendering = doc.Rendering;
			return rendering.GetBitmap();
		}

		[Fact]
		public void APageRendersToABitmapSizedByTheAreaAndResolution()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Rect.String = "0 0 300 200";
				doc.Rendering.DotsPerInchX = 144;
				doc.Rendering.DotsPerInchY = 72;
				using (Bitmap b = Render(doc))
				{
					Assert.Equal(600, b.Width);
					Assert.Equal(200, b.Height);
					Assert.Equal(PixelFormat.Format24bppRgb, b.PixelFormat);
					Assert.Equal(144, b.HorizontalResolution);
					Assert.Equal(72, b.VerticalResolution);
				}
			}
		}

		[Fact]
		public void AlphaTurnedPagesAndOneBitGrayPickTheBitmapShapeAndPalette()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Rect.String = "0 0 300 200";
				doc.Rendering.DotsPerInchX = 72;
				doc.Rendering.DotsPerInchY = 72;
				doc.Rendering.SaveAlpha = true;
				doc.Rendering.AutoRotate = true;
				doc.SetInfo(doc.Page, "/Rotate", 90);
				using (Bitmap b = Render(doc))
				{
					Assert.Equal(new Size(200, 300), b.Size);
					Assert.Equal(PixelFormat.Format32bppArgb, b.PixelFormat);
				}

				doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;
				doc.Rendering.BitsPerChannel = 1;
				using (Bitmap b = Render(doc))
				{
					Assert.Equal(PixelFormat.Format8bppIndexed, b.PixelFormat);
					Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), b.Palette.Entries[0].ToArgb());
					Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), b.Palette.Entries[255].ToArgb());
				}
			}
		}
	}
}
