/*
 * Turns one vector path from the exporter into a VML shape inside a Word run. The constructor
 * wraps a PathObject built from the exporter's current style, page transforms and image list.
 * AddPath feeds paths into that object through a y-flipping transform, and hands it ImageFactory
 * to wrap bitmaps as EmbeddedImage. Serialize later writes a run, pict and shape element whose
 * path string, fill, stroke and empty text box all come from that object. GetPath caches the
 * converted geometry, so paths added after the first successful conversion do not change the
 * written path.
 */
using ProxyObjects = WebAlvetor.ABCpdf12.Exporters.Internal.ProxyObjects;
using Kernel = WebAlvetor.ABCpdf12.Kernel;
using WebAlvetor.ABCpdf12.Atoms;
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Media;
using System.Drawing;
using System.Text;
using WebAlvetor.ABCpdf12.Internal.System.Windows.Media.Imaging;
using System.Windows.Media.Imaging;
using System.Xml;
using System.IO.Packaging;
using System.Reflection.Emit;
using System.Linq;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Internal.Office;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	internal sealed class DrawingPath : Drawing
	{
		public const string MainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		public const string PictureNamespace = "http://schemas.openxmlformats.org/drawingml/2006/picture";
		public const string VmlNameSpace = "urn:schemas-microsoft-com:vml";

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PathObject mPath;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string? mGeomentry;
		
		public DrawingPath(WordExporter exporter, XmlDocument document, uint id)
		{
			mPath = new PathObject(exporter.CurrentStyle, exporter.WordPage.Transform, exporter.WordPage.ExternalTransform, id, exporter.Images);
			mExporter = exporter;
			mDocument = document;
			// Hash is the path id rendered as text through TextUtils.MakeString.
			Hash = TextUtils.MakeString((double)mPath.Id);
		}
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}										

		public override bool Serialize(XmlElement placeHolder, Style style) {
			// A null path means no geometry has been added; Serialize then writes nothing and
			// reports false.
			string? path = GetPath();
			if (path == null) {
				return false;
			}
			try {
				OpenXmlFactory xml = new OpenXmlFactory(null);

				XmlElement run = xml.NewElement(mDocument, placeHolder, xml.NewParam("r"));
				
				XmlElement pict = xml.NewElement(mDocument, run, xml.NewParam("pict"));
				// coordsize and coordorigin use the same factor of 20 that GetPath applies to the
				// geometry, so path coordinates line up with the shape's coordinate space; the
				// z-index is derived from the path id.
				XmlElement shape = xml.NewElementWithAttributes(mDocument, pict, xml.NewParam("shape"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("style", WordElementBuilder.StandardShapeStyle(Left, Top, Width, Height, WordElementBuilder.StandardZIndex(mPath.Id))),
					xml.NewParam("filled", mPath.Filled ? "true" : "false"),
					xml.NewParam("stroked", mPath.Stroked ? "true" : "false"),
					xml.NewParam("coordsize", mPath.GetSize(20, 20)),
					xml.NewParam("coordorigin", mPath.GetCoordOrigin(20, 20)),
					xml.NewParam("path", path),
				});

				// Fill
				if (mPath.Filled) {
					// Opacity goes on the fill child, while the colour is set as fillcolor on the
					// shape itself.
					XmlElement fill = xml.NewElementWithAttributes(mDocument, shape, xml.NewParam("fill"), new OpenXmlFactory.XmlParam[] {
						xml.NewParam("opacity", TextUtils.MakeString(mPath.Opacity)),
					});

					if (mPath.Fill != null) {
						shape.SetAttributeNode(xml.NewAttribute(mDocument, "fillcolor", "#" + TextUtils.MakeString(mPath.Fill.Color)));
					}
					if (mPath.FillPattern != null) {
						// The cast throws InvalidCastException if the pattern is another
						// IEmbeddedImage type; the catch below turns that into a false result.
						EmbeddedImage image = (EmbeddedImage)mPath.FillPattern;
						// Links the tiled pattern image by its relationship id and titles it with
						// its embedded id, e.g. EmbeddedId 5 gives Image5.
						fill.SetAttributeNode(xml.NewAttribute(mDocument, "r:id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", image.RelationshipId));
						fill.SetAttributeNode(xml.NewAttribute(mDocument, "o:title", "urn:schemas-microsoft-com:office:office", string.Format("Image{0}", image.EmbeddedId)));
						fill.SetAttributeNode(xml.NewAttribute(mDocument, "recolor", "t"));
						fill.SetAttributeNode(xml.NewAttribute(mDocument, "type", "tile"));
					}
				}

				// Stroke
				if (mPath.Stroked) {
					XmlElement stroke = xml.NewElementWithAttributes(mDocument, shape, xml.NewParam("stroke"), new OpenXmlFactory.XmlParam[] {
						xml.NewParam("joinstyle", WordLineJoin()),
						xml.NewParam("miterlimit", TextUtils.MakeString(mPath.StrokeInfo.MiterLimit)),
						xml.NewParam("endcap", WordLineCap()),
						xml.NewParam("dashstyle", WordDashArray()),
						xml.NewParam("opacity", TextUtils.MakeString(mPath.Opacity)),
					});

					// Line width is written with an explicit pt suffix, e.g. 1.5 becomes 1.5pt.
					shape.SetAttributeNode(xml.NewAttribute(mDocument, "strokeweight", TextUtils.MakeString(mPath.LineWidth) + "pt"));
					if (mPath.Stroke != null) {
						shape.SetAttributeNode(xml.NewAttribute(mDocument, "strokecolor", "#" + TextUtils.MakeString(mPath.Stroke.Color)));
					}
					if (mPath.StrokePattern != null) {
						// Same cast and tiled-image linking as the fill pattern, applied to the
						// stroke element.
						EmbeddedImage image = (EmbeddedImage)mPath.StrokePattern;
						stroke.SetAttributeNode(xml.NewAttribute(mDocument, "r:id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", image.RelationshipId));
						stroke.SetAttributeNode(xml.NewAttribute(mDocument, "o:title", "urn:schemas-microsoft-com:office:office", string.Format("Image{0}", image.EmbeddedId)));
						stroke.SetAttributeNode(xml.NewAttribute(mDocument, "recolor", "t"));
						stroke.SetAttributeNode(xml.NewAttribute(mDocument, "type", "tile"));
					}
				}

				// Margins
				XmlElement textbox = xml.NewElementWithAttributes(mDocument, shape, xml.NewParam("textbox"), new OpenXmlFactory.XmlParam[] {
					xml.NewParam("inset", "0,0,0,0"),
					xml.NewParam("style", "mso-fit-shape-to-text:t")
				});
				xml.NewElement(mDocument, textbox, xml.NewParam("txbxContent"));
			} catch (Exception) {
				// Any exception while building elements is swallowed and reported as false.
				return false;
			}
			return true;
		}

		/// <summary>
		/// The extension argument is ignored; each bitmap becomes an EmbeddedImage that owns its
		/// own TransformedImage.
		/// </summary>
		private IEmbeddedImage? ImageFactory(BitmapSource bitmap, string extension, Style style, XTransform xform, bool isSharedCMYK) {
			return new EmbeddedImage(this, xform, style, bitmap, isSharedCMYK);
		}

		public override string? AddPath(WebAlvetor.ABCpdf12.Exporters.PathObject path) {
			// Flips the y axis so that y' = page height - y: on a page 792 high, a point at y =
			// 100 maps to 692. The transform is disposed even if AddPath throws.
			XTransform xform = new XTransform(1, 0, 0, -1, 0, mExporter.WordPage.Height);
			try {
				return mPath.AddPath(path, xform, ImageFactory);
			} finally {
				xform.Dispose();
			}
		}

		private string? GetPath() {
			// Converts only once, scaling the geometry by 20 on both axes to match Serialize. If
			// no geometry exists yet, null is returned and nothing is cached, so a later call can
			// still convert.
			if (mGeomentry == null && mPath.Geometry != null) {
				XTransform xform = new XTransform(20, 0, 0, 20, 0, 0);
				try {
					mGeomentry = ProxyObjects.GeometryProxy.CreateVMLPath(mPath.Geometry.Geometry, xform);
				} finally {
					xform.Dispose();
				}
			}
			return mGeomentry;
		}

		private string WordLineJoin() {
			// Any join value outside the three handled cases falls back to miter.
			switch (mPath.StrokeInfo.LineJoin) {
				case WebAlvetor.ABCpdf12.Exporters.PathObject.LineJoinType.Bevel:
					return "bevel";
				case WebAlvetor.ABCpdf12.Exporters.PathObject.LineJoinType.Miter:
					return "miter";
				case WebAlvetor.ABCpdf12.Exporters.PathObject.LineJoinType.Round:
					return "round";
			}
			return "miter";
		}

		private string WordLineCap() {
			// Butt caps are written as flat and square caps as sq; unhandled values fall back to
			// flat.
			switch (mPath.StrokeInfo.LineCap) {
				case WebAlvetor.ABCpdf12.Exporters.PathObject.LineCapType.Butt:
					return "flat";
				case WebAlvetor.ABCpdf12.Exporters.PathObject.LineCapType.Square:
					return "sq";
				case WebAlvetor.ABCpdf12.Exporters.PathObject.LineCapType.Round:
					return "round";
			}
			return "flat";
		}

		private string WordDashArray() {
			WebAlvetor.ABCpdf12.Exporters.StrokeInfo stroke = mPath.StrokeInfo;
			// An empty dash array, like any positive dash phase below, gives a solid line.
			if (stroke.DashArray.Length == 0) {
				return "solid";
			}
			StringBuilder array = new StringBuilder();
			if (stroke.DashPhase > 0.0) {
				return "solid";
			}
			for (int i = 0; i != stroke.DashArray.Length; ++i) {
				// Each entry is expressed in multiples of the line width, rounded to a whole
				// number and followed by a space: dashes 6 and 2 at width 2 give "3 1 ".
				array.Append(TextUtils.MakeString(Math.Round(stroke.DashArray[i] / stroke.LineWidth, 0)));
				array.Append(' ');
			}
			// An odd-length array gets its first entry repeated to make the count even, e.g. 3, 1,
			// 2 at width 1 yields "3 1 2 3".
			if (stroke.DashArray.Length % 2 != 0) {
				array.Append(TextUtils.MakeString(Math.Round(stroke.DashArray[0] / stroke.LineWidth, 0)));
			}
			return array.ToString();
		}

		public override string ToString() { return mPath.ToString(); }
		public override uint Id { get { return mPath.Id; } }
		public override double Left { get { return mPath.Rect.Left; } }
		/// <summary>
		/// Top reads Rect.Bottom rather than Rect.Top; paths reach mPath through the y-flipping
		/// transform in AddPath, whereas DrawingPicture converts its Top with Page.Height.
		/// </summary>
		public override double Top { get { return mPath.Rect.Bottom; } }
		public override double Width { get { return mPath.Rect.Width; } }
		public override double Height { get { return mPath.Rect.Height; } }
	}
}
