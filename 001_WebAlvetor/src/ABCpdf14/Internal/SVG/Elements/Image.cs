/*
 * Image places a raster image from an xlink:href in the PDF. The source can be a base64 data URI,
 * a file path, or a path relative to the SVG file. Read takes position, size and uri, and folds
 * the element's opacity into the fill opacity. ToPDF loads the image, positions it through
 * doc.Rect, applies transform and alpha through SetStyle, and adds it as an XObject.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Image : Graphics
	{
		private LengthAttribute mX = new LengthAttribute(0);
		private LengthAttribute mY = new LengthAttribute(0);
		private LengthAttribute mWidth, mHeight;
		private string mUri;

		public Image(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			mElementType = KW.image;
			Read();
		}
		public override void Read()
		{
			base.Read();
			SVGOptions options = SVGDoc.SVGOptions;

			// Position and size are taken from the x, y, width and height attributes, each parsed
			// by SVGUtils.ReadLength.
			mX = SVGUtils.ReadLength(mReader.GetAttribute("x"), options);
			mY = SVGUtils.ReadLength(mReader.GetAttribute("y"), options);
			mWidth = SVGUtils.ReadLength(mReader.GetAttribute("width"), options);
			mHeight = SVGUtils.ReadLength(mReader.GetAttribute("height"), options);
			mUri = mReader.GetAttribute("xlink:href");
			var opacity = mReader.GetAttribute("opacity");
			double opacityVal = opacity == null ? -1 : SVGUtils.ReadOpacityValue(opacity);
			// base.Read has already parsed fill-opacity, so opacity multiplies it: 0.5 and 0.4
			// give 0.2, and an unset -1 is simply replaced by 0.4.
			if (opacityVal >= 0)
			{
				var rp = (ReparsedStyles)mRpStyles;
				if (rp.FillOpacity >= 0) rp.FillOpacity *= opacityVal;
				else rp.FillOpacity = opacityVal;
			}
		}
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			// Without an href there is nothing to draw.
			if (mUri == null) return;

            Doc doc;
			XImage image = null;
            if (mUri.StartsWith("data:", StringComparison.Ordinal))
            {
                // For "data:image/png;base64,AAAA", the marker is found at 14, and adding its 8
                // characters gives 22, the start of the payload. Data URIs without the marker
                // leave image null, so nothing is drawn.
                int i = mUri.IndexOf(";base64,", StringComparison.Ordinal);
                if (i != -1)
                {
                    i += 8;
                    byte[] bits = Convert.FromBase64String(mUri.Substring(i));
                    image = new XImage();
                    image.SetData(bits);
                }
            }
            else
            {
                // load image from given path
                image = new XImage();
                // The href is tried as given first, then against the directory of the SVG file; if
                // neither exists, the XImage stays without data.
                if (SVGUtils.FileExists(mUri))
                {
                    image.SetFile(mUri);
                }
                else
                {
                    // otherwise try the path relative to the document
                    FileInfo fi = new FileInfo(mDoc.FileName);
                    string p2 = fi.DirectoryName + System.IO.Path.DirectorySeparatorChar + mUri;
                    if (SVGUtils.FileExists(p2)) image.SetFile(p2);
                }
            }
            // Drawing proceeds only when the image reports at least one frame.
            if (image != null && image.FrameCount > 0) {
				SVGElement.ReparsedStyles oldStyle = attributes == null ? null : ReparseStyle(attributes);

				doc = content.Doc;
				content.SaveState();
				mBBox = new XRect();

				// doc.Rect is used here to position the image, so its previous value is saved as a
				// string and put back at the end.
				string rectString = doc.Rect.String;
				// SVG is y-down, so pin to top left
				doc.Rect.Left = mX.ToPixels(p.BBox.Width);
				doc.Rect.Top = doc.MediaBox.Height - mY.ToPixels(p.BBox.Height);
				doc.Rect.Pin = XRect.Corner.TopLeft;
				doc.Rect.Width = mWidth.ToPixels(p.BBox.Width);
				doc.Rect.Height = mHeight.ToPixels(p.BBox.Height);
				mBBox.String = doc.Rect.String;

				// Because useColor is None, no color is set here; only the transform and the fill
				// alpha from opacity are applied.
				PaintOperation paintOp = SetStyle(content, PaintOperation.Fill, PaintOperation.None);

				if (paintOp != PaintOperation.None)
				{
					// Images are drawn flipped in pdf
					content.Transform(1, 0, 0, -1, p.BBox.Left, p.BBox.Height);
					// The placement string the doc reports under "CM" for the new image goes into
					// the content, and the image is registered as an XObject of the current page.
					int imageId = content.Doc.AddImage(image);
					string cm = doc.GetInfo(imageId, "CM");
					content.AddContent(cm);
					doc.SetInfo(content.Doc.Page, "XObject", imageId);
				}

				content.RestoreState();
				doc.Rect.String = rectString;

				if (oldStyle != null) UndoReparseStyle(oldStyle);
			}
		}
	}
}
