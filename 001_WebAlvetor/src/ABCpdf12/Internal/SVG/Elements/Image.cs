/*
 * Turns an SVG image element into a placed PDF image. Read takes the position, the size, the image
 * reference and an opacity, and the opacity is folded into the fill opacity of the element's
 * reparsed styles. ToPDF loads the pixels from a base64 data URI or from a file, and draws only
 * when at least one frame was loaded. To draw, it sets the document rectangle to the SVG box,
 * flips the y axis, adds the image and appends its drawing content. The document rectangle and the
 * graphics state are saved first and restored afterwards, so the surrounding drawing keeps its
 * settings.
 */
using System;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Summary description for Image.
    /// </summary>
    internal sealed class Image : Graphics
    {
        /// <summary>
        /// x and y start at zero, and Read replaces them with whatever SVGUtils.ReadLength returns
        /// for the attributes.
        /// </summary>
        private LengthAttribute x = new LengthAttribute(0);
        private LengthAttribute y = new LengthAttribute(0);

        private LengthAttribute width;
        private LengthAttribute height;
        private string xlink;

        /// <summary>
        /// The constructor calls Read, so the element's attributes are parsed as soon as it is
        /// built.
        /// </summary>
        public Image(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mElementType = "image";
            Read();
        }

        public override void Read()
        {
            base.Read();
            SVGOptions options = SVGDoc.SVGOptions;

            x = SVGUtils.ReadLength(mReader.GetAttribute("x"), options);
            y = SVGUtils.ReadLength(mReader.GetAttribute("y"), options);

            width = SVGUtils.ReadLength(mReader.GetAttribute("width"), options);
            height = SVGUtils.ReadLength(mReader.GetAttribute("height"), options);

            xlink = mReader.GetAttribute(Svgxlink); // this could be data, too...

            // opacity value
            string strOpacity = mReader.GetAttribute("opacity");
            // -1 marks a missing opacity attribute, so the block below is skipped.
            double fOpacity = strOpacity == null ? -1 : SVGUtils.ReadOpacityValue(strOpacity);

            if (fOpacity >= 0)
            {
                ReparsedStyles rp = (ReparsedStyles)mRpStyles;

                // A negative FillOpacity counts as unset and is simply replaced. Otherwise the two
                // values multiply: an existing 0.5 and an opacity of 0.4 give 0.2.
                if (rp.FillOpacity >= 0)
                    rp.FillOpacity *= fOpacity;
                else
                    rp.FillOpacity = fOpacity;
            }
        }

        public sealed override void ToPDF(PDFContent content, SVGParams param, AttributesCollection presentation_attributes)
        {
            // Without an image reference nothing is drawn and the graphics state is left alone.
            if (xlink == null)
                return;

            Doc doc;
            XImage xim = null;

            if (xlink.StartsWith("data:", StringComparison.Ordinal))
            {
                int idx = xlink.IndexOf("base64,", StringComparison.Ordinal);
                if (idx != -1)
                {
                    // Skips the seven characters of the marker, so the substring starts at the
                    // base64 payload.
                    idx += 7;

                    byte[] buffer = Convert.FromBase64String(xlink.Substring(idx));
                    xim = new XImage();
                    xim.SetData(buffer);
                }
            }
            else
            {
                xim = new XImage();

                // A reference that is not an existing file is tried again relative to the
                // directory of the document's FileName. If neither path exists, the XImage stays
                // empty and the FrameCount test below drops it.
                if (SVGUtils.FileExists(xlink))
                    xim.SetFile(xlink);
                else
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(mDoc.FileName);
                    string filename = fi.DirectoryName + "\\" + xlink;
                    if (SVGUtils.FileExists(filename))
                        xim.SetFile(filename);
                }
            }

            if (xim != null && xim.FrameCount > 0)
            {
                SVGElement.ReparsedStyles rp = presentation_attributes == null ? null : ReparseStyle(presentation_attributes);

                doc = content.Doc;

                content.SaveState();

                mBBox = new XRect();

                // The current rectangle is kept as a string and written back at the end, because
                // the placement below overwrites it.
                string rect = doc.Rect.String;

                // setup image rect and positions
                doc.Rect.Left = x.ToPixels(param.BBox.Width);
                // SVG y grows downward, so it is measured down from the media box height: a height
                // of 800 and a y of 100 put the top edge at 700.
                doc.Rect.Top = doc.MediaBox.Height - y.ToPixels(param.BBox.Height);
                doc.Rect.Pin = XRect.Corner.TopLeft;

                doc.Rect.Width = width.ToPixels(param.BBox.Width);
                doc.Rect.Height = height.ToPixels(param.BBox.Height);

                // The element's bounding box is copied from the placed rectangle before any
                // transform is applied.
                mBBox.String = doc.Rect.String;

                if (SetStyle(content, PaintOperation.Fill, PaintOperation.None) != PaintOperation.None)
                {
                    // get rid off the invalid matrix - top and bottom are turned around..
                    content.Transform(1, 0, 0, -1, param.BBox.Left, param.BBox.Height);
                    // The image is added to the document, and its generated drawing data is
                    // fetched by id and appended to this content. SetInfo then records the id on
                    // the current page.
                    int id = content.Doc.AddImage(xim);

                    string data = doc.GetInfo(id, "Image.1.Data");
                    content.AddContent(data);

                    doc.SetInfo(content.Doc.Page, "Image.1.ID", id);
                } // end if

                content.RestoreState();

                doc.Rect.String = rect;
                if (rp != null)
                    UndoReparseStyle(rp);
            } // end if
        }
    }
}
