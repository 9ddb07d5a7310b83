/*
 * Places one raster image in a Word document as an inline DrawingML picture wrapped in a
 * positioned text box. The constructor builds a HashableImageObject from the exporter's current
 * style, page transform and image list. The AddBitmap overloads hash the bitmap and then add it,
 * AddPath and DecodeInfo pass straight through, and ImageFactory wraps incoming bitmaps in
 * EmbeddedImage. Serialize writes the text box, run, drawing, inline, graphic and pic elements,
 * reading size, name, alpha and relationship id back from the image object. The image must be an
 * EmbeddedImage by then, or the casts in EmbeddedId and RelationshipId throw and Serialize returns
 * false.
 */
using ProxyObjects = WebAlvetor.ABCpdf12.Exporters.Internal.ProxyObjects;
using Kernel = WebAlvetor.ABCpdf12.Kernel;
using WebAlvetor.ABCpdf12.Atoms;
using System;
using System.Diagnostics;
using System.Reflection.Emit;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media.Converters;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Drawing;
using System.Windows.Automation;
using System.Xml.Schema;
using System.Windows.Media.Media3D;
using WebAlvetor.ABCpdf12.Internal.System.Windows.Media.Imaging;
using System.Xml;
using System.IO.Packaging;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Internal.Office;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	internal sealed class DrawingPicture : Drawing
	{
		public const string MainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		public const string PictureNamespace = "http://schemas.openxmlformats.org/drawingml/2006/picture";

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashableImageObject? mImage;
		
		public DrawingPicture(WordExporter exporter, XmlDocument document, uint id) {
			mImage = new HashableImageObject(exporter.CurrentStyle, exporter.WordPage.Transform, id, exporter.Images);
			mDocument = document;
			mExporter = exporter;
			// Hash is the image id rendered as text.
			Hash = TextUtils.MakeString((double)mImage.Id);
		}

		protected override void Dispose(bool disposing) {
			// Only an explicit dispose releases the image, and the null assignment makes a
			// repeated call a no-op for it.
			if (disposing && mImage != null) {
				mImage.Dispose();
				mImage = null;
			}
			base.Dispose(disposing);
		}

		private IEmbeddedImage? ImageFactory(BitmapSource bitmap, string extension, Style style, XTransform xform, bool isSharedMYK) {
			return new EmbeddedImage(this, xform, style, bitmap, isSharedMYK);
		}

		public override string? AddBitmap(WebAlvetor.ABCpdf12.Exporters.ImageBitmap bitmap) {
			// The hash is computed from the bitmap before the bitmap is added; the other overload
			// does the same.
			mImage!.CreateHash(bitmap);
			return mImage.AddBitmap(bitmap, ImageFactory);
		}

		public override string? AddBitmap(WebAlvetor.ABCpdf12.Exporters.Bitmap bitmap) {
			mImage!.CreateHash(bitmap);
			return mImage.AddBitmap(bitmap, ImageFactory);
		}

		public override string? AddPath(WebAlvetor.ABCpdf12.Exporters.PathObject path) {
			return mImage!.AddPath(path, ImageFactory);
		}

		public override void DecodeInfo(string info) {
			mImage!.DecodeInfo(info);
		}

		public override bool Serialize(XmlElement placeHolder, Style style) {
			try {
				OpenXmlFactory xml = new OpenXmlFactory(null);

				// The text box is positioned at Left and Top and made one unit wider than the
				// image, with a z-index derived from the image id. The run created inside it
				// becomes the parent of the drawing.
				XmlElement run = WordElementBuilder.CreateTextBoxWithTopAlignHack(xml, mDocument, placeHolder, WordElementBuilder.StandardShapeStyle(Left, Top, Width + 1, Height, WordElementBuilder.StandardZIndex(mImage!.Id)));
				run = WordElementBuilder.CreateTextRun(xml, mDocument, run, false);
				
				XmlElement shape = xml.NewElement(mDocument, run, xml.NewParam("drawing"));

				XmlElement inline = null!;
				// Inline placement with zero distance from the surrounding text on every side.
				inline = xml.NewElementWithAttributes(mDocument, shape, xml.NewParam("inline"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("distT", "0"),
					xml.NewParam("distB", "0"),
					xml.NewParam("distL", "0"),
					xml.NewParam("distR", "0")
				});

				// Extent is the image size converted by WordCoords.ToEMUs; the same values are
				// repeated in the shape transform below.
				xml.NewElementWithAttributes(mDocument, inline, xml.NewParam("extent"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("cx", TextUtils.MakeString(WordCoords.ToEMUs(Width))),
					xml.NewParam("cy", TextUtils.MakeString(WordCoords.ToEMUs(Height))),
				});				
					
				xml.NewElementWithAttributes(mDocument, inline, xml.NewParam("effectExtent"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("l", "0"),
					xml.NewParam("t", "0"),
					xml.NewParam("r", "0"),
					xml.NewParam("b", "0")
				});

				// docPr takes its id from the embedded image id and uses the image name for both
				// name and title.
				xml.NewElementWithAttributes(mDocument, inline, xml.NewParam("docPr"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("id", TextUtils.MakeString(EmbeddedId)),
					xml.NewParam("name", Name!),
					xml.NewParam("title", Name!)
				});
				
				XmlElement graphic = xml.NewElement(mDocument, inline, xml.NewParam("graphic"));
				XmlElement graphicData = xml.NewElement(mDocument, graphic, xml.NewParam("graphicData", DrawingPicture.MainNamespace));
				XmlElement drawingPicture = xml.NewElementWithAttributes(mDocument, graphicData, xml.NewParam("pic", DrawingPicture.PictureNamespace), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("name", Name!),
					xml.NewParam("blip", DrawingPicture.PictureNamespace)
				});
				XmlElement blipFill = xml.NewElement(mDocument, drawingPicture, xml.NewParam("blipFill", DrawingPicture.PictureNamespace));
				// embed points at the image part through the relationship id that
				// EmbeddedImage.Embed assigns.
				XmlElement blip = xml.NewElementWithAttributes(mDocument, blipFill, xml.NewParam("blip", DrawingPicture.MainNamespace), new OpenXmlFactory.XmlParam[] { xml.NewParam("embed", RelationshipId, "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), });
				// alphaModFix is written only when Alpha is not 1; amt is in hundred-thousandths,
				// so Alpha 0.5 gives 50000 and 0.25 gives 25000.
				if (Alpha != 1)
					xml.NewElementWithAttributes(mDocument, blip, xml.NewParam("alphaModFix", DrawingPicture.MainNamespace), new OpenXmlFactory.XmlParam[] { xml.NewParam("amt", TextUtils.MakeString((int)Math.Round(Alpha * 100000))) });
				// stretch with fillRect scales the picture to fill the whole extent.
				XmlElement stretch = xml.NewElement(mDocument, blipFill, xml.NewParam("stretch"));
				xml.NewElement(mDocument, stretch, xml.NewParam("fillRect"));

				XmlElement shapeProps = xml.NewElement(mDocument, drawingPicture, xml.NewParam("spPr", DrawingPicture.PictureNamespace));
				XmlElement xfrm = xml.NewElementWithAttributes(mDocument, shapeProps, xml.NewParam("xfrm"), new OpenXmlFactory.XmlParam[] {});
				// The offset inside the picture is always zero, so placement rests entirely on the
				// surrounding text box.
				xml.NewElementWithAttributes(mDocument, xfrm, xml.NewParam("off"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("x", TextUtils.MakeString(WordCoords.ToEMUs(0.0))),
					xml.NewParam("y", TextUtils.MakeString(WordCoords.ToEMUs(0.0)))
				});
				xml.NewElementWithAttributes(mDocument, xfrm, xml.NewParam("ext"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("cx", TextUtils.MakeString(WordCoords.ToEMUs(Width))),
					xml.NewParam("cy", TextUtils.MakeString(WordCoords.ToEMUs(Height))),
				});
				// A plain rectangle preset geometry with an empty adjustment list.
				XmlElement prstGeom = xml.NewElementWithAttributes(mDocument, shapeProps, xml.NewParam("prstGeom"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("prst", "rect")
				});
				xml.NewElement(mDocument, prstGeom, xml.NewParam("avLst"));

			} catch (Exception) {
				// Any failure, including the casts in EmbeddedId and RelationshipId, becomes a
				// false result.
				return false;
			}
			return true;
		}

		public override IEmbeddedImage Image {
			get { return mImage!.Image; }
		}

		public override uint Id { get { return mImage!.Id; } }
		
		private XRect Rect {
			get {
				return mImage!.Rect;
			}
		}

		public override double Left { get { return Rect.Left; } }
		/// <summary>
		/// Converts the bottom-up rectangle to a top-down offset: with a page height of 792 and
		/// Rect.Top 700, Top is 92.
		/// </summary>
		public override double Top { get { return Page.Height - Rect.Top; } }
		public override double Width { get { return Rect.Width; } }
		public override double Height { get { return Rect.Height; } }
		public override bool UseFixedPar { get { return false; } }
		
		private string? Name {
			get {
				return mImage!.Name;
			}
		}
		
		private double Alpha {
			get {
				return mImage!.Alpha;
			}
		}

		private int EmbeddedId {
			get {
				// The cast throws InvalidCastException if the image is not an EmbeddedImage.
				return ((EmbeddedImage)mImage!.Image).EmbeddedId;
			}
		}

		private string RelationshipId {
			get {
				// The null-forgiving operator hides that RelationshipId stays null until Embed has
				// run on the image.
				return ((EmbeddedImage)mImage!.Image).RelationshipId!;
			}
		}
	}
}
