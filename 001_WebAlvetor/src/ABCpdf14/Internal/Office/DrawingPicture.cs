/*
 * Places a raster image, or a path rendered to an image, in a Word document as a DrawingML picture
 * anchored inside a text box. The constructor builds a HashableImageObject from the exporter's
 * current style and page transform, and seeds the hash from its id. AddBitmap, AddPath and
 * DecodeInfo feed that object, and makeImage wraps each rendering in an EmbeddedImage. Serialize
 * writes the text box, a run and the wp:anchor tree, whose a:blip points at the embedded image's
 * relationship id. For that reference to be filled in, the image must be an EmbeddedImage that has
 * already been embedded. Dispose releases the image object.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Packaging;
using System.Xml;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;

using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Office {
    internal sealed class DrawingPicture<ProxyFactoryT, PathT> : Drawing<ProxyFactoryT, PathT> where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
        /// <summary>
        /// This object is owned by the drawing; it is disposed and cleared on explicit disposal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashableImageObject<ProxyFactoryT, PathT> mImage;

        public const string MainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
        public const string PictureNamespace = "http://schemas.openxmlformats.org/drawingml/2006/picture";

        /// <summary>
        /// Only the page Transform is passed here, not the external transform that DrawingPath also
        /// uses.
        /// </summary>
        public DrawingPicture(WordExporter<ProxyFactoryT, PathT> inExporter, XmlDocument inDocument, uint inId) {
            mImage = new HashableImageObject<ProxyFactoryT, PathT>(inExporter.CurrentStyle, inExporter.WordPage.Transform, inId, inExporter.Images);
            mDocument = inDocument;
            mExporter = inExporter;
            CreateHash(mImage.Id);
        }

        /// <summary>
        /// mImage is released only when disposing is true; the finalizer path leaves it alone.
        /// Afterwards, every member that reads mImage fails.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if(mImage != null) {
                    mImage.Dispose();
                    mImage = null;
                }
            }
            base.Dispose(disposing);
        }

        [SuppressMessage("", "IDE1006")]
        private IEmbeddedImage makeImage(RenderDrawing drawing, string name) {
            return new EmbeddedImage<ProxyFactoryT, PathT>(this, drawing);
        }

		/// <summary>
		/// The hash is computed first, because MakeBitmapHash also produces the proxy conversion
		/// data that AddBitmap then needs.
		/// </summary>
		public string AddBitmap(ImageBitmap inBitmap, ColorSpaces supportedCSs) {
            BitmapProxy.ConvertResult proxyData;
            string imageHash = HashableImageBase.MakeBitmapHash(inBitmap, supportedCSs, out proxyData);
            return mImage.AddBitmap(inBitmap, imageHash, in proxyData, makeImage);
        }

        /// <summary>
        /// Only the proxy options from param are used. Unlike DrawingPath, no y-flip matrix is
        /// applied, and Top instead converts from the bottom edge.
        /// </summary>
        public override string AddPath(PathObject inPath, in RenderImage.EncodeParam param) {
            return mImage.AddPath(param.ProxyOptions, inPath, makeImage);
        }

        public override void DecodeInfo(string inObjectInfo) {
            mImage.DecodeInfo(inObjectInfo);
        }

		/// <summary>
		/// Any exception, including a failed cast in the id helpers below, makes this return false.
		/// </summary>
		public override bool Serialize(XmlElement inRun) {
            try {
                OpenXmlFactory factory = new OpenXmlFactory(null);
                // The text box is made one unit wider than the image. With Width 200 the box style
                // uses 201, while the extents below use 200.
                XmlElement innerDrawing = WordElementBuilder.CreateTextBoxWithTopAlignHack(factory, mDocument, inRun, WordElementBuilder.StandardShapeStyle(Left, Top, Width + 1, Height, WordElementBuilder.StandardZIndex(mImage.Id)));
                XmlElement innerTextRun = WordElementBuilder.CreateTextRun(factory, mDocument, innerDrawing, false);

                XmlElement drawingElement = factory.NewElement(mDocument, innerTextRun, factory.NewParam("w:drawing", null, "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

                XmlElement anchorElement = null;
                // All four wrap distances are zero, so the anchor adds no spacing around the
                // picture.
                anchorElement = factory.NewElementWithAttributes(mDocument, drawingElement, factory.NewParam("wp:anchor", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"),
                    factory.NewParam("distT", "0"),
                    factory.NewParam("distB", "0"),
                    factory.NewParam("distL", "0"),
                    factory.NewParam("distR", "0")
                );

                // The extent is converted to EMUs and cast to double before formatting. The same
                // values are repeated in a:ext below.
                factory.NewElementWithAttributes(mDocument, anchorElement, factory.NewParam("wp:extent", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"),
                    factory.NewParam("cx", TextUtils.MakeString((double)WordCoords.ToEMUs(Width))),
                    factory.NewParam("cy", TextUtils.MakeString((double)WordCoords.ToEMUs(Height)))
                );

                factory.NewElementWithAttributes(mDocument, anchorElement, factory.NewParam("wp:effectExtent", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"),
                    factory.NewParam("l", "0"),
                    factory.NewParam("t", "0"),
                    factory.NewParam("r", "0"),
                    factory.NewParam("b", "0")
                );

                // docPr and p:cNvPr share the embedded id as their id. The image name is used for
                // both name and description.
                factory.NewElementWithAttributes(mDocument, anchorElement, factory.NewParam("wp:docPr", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"),
                    factory.NewParam("id", TextUtils.MakeString(GetImageID()), null),
                    factory.NewParam("name", GetImageName(), null),
                    factory.NewParam("descr", GetImageName(), null)
                );

                XmlElement graphicFrameConnector = factory.NewElement(mDocument, anchorElement, factory.NewParam("wp:cNvGraphicFramePr", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"));
                factory.NewElementWithAttributes(mDocument, graphicFrameConnector, factory.NewParam("a:graphicFrameLocks", null, "http://schemas.openxmlformats.org/drawingml/2006/main"),
                    factory.NewParam("noChangeAspect", "1")
                );

                XmlElement anchorGraphicDataElement = factory.NewElement(mDocument, anchorElement, factory.NewParam("a:graphic", null, "http://schemas.openxmlformats.org/drawingml/2006/main"));
                XmlElement graphicFrameType = factory.NewElementWithAttributes(mDocument, anchorGraphicDataElement, factory.NewParam("a:graphicData", null, "http://schemas.openxmlformats.org/drawingml/2006/main"),
                    factory.NewParam("uri", "http://schemas.openxmlformats.org/drawingml/2006/picture")
                );

                XmlElement graphicFrameTypePicture = factory.NewElement(mDocument, graphicFrameType, factory.NewParam("p:pic", null, "http://schemas.openxmlformats.org/drawingml/2006/picture"));

                XmlElement picNonVisualDrawingProperties = factory.NewElement(mDocument, graphicFrameTypePicture, factory.NewParam("p:nvPicPr", null, "http://schemas.openxmlformats.org/drawingml/2006/picture"));
                factory.NewElementWithAttributes(mDocument, picNonVisualDrawingProperties, factory.NewParam("p:cNvPr", null, "http://schemas.openxmlformats.org/drawingml/2006/picture"),
                    factory.NewParam("id", TextUtils.MakeString(GetImageID())),
                    factory.NewParam("name", GetImageName()));

                factory.NewElement(mDocument, picNonVisualDrawingProperties, factory.NewParam("p:cNvPicPr", null, "http://schemas.openxmlformats.org/drawingml/2006/picture"));

                XmlElement picImageFill = factory.NewElement(mDocument, graphicFrameTypePicture, factory.NewParam("p:blipFill", null, "http://schemas.openxmlformats.org/drawingml/2006/picture"));

                // r:embed must match the relationship that EmbeddedImage.Embed created on the main
                // document part, otherwise the picture has no target.
                XmlElement picStretch = factory.NewElementWithAttributes(mDocument, picImageFill, factory.NewParam("a:blip", null, "http://schemas.openxmlformats.org/drawingml/2006/main"),
                    factory.NewParam("r:embed", GetImageRelationshipID(), "http://schemas.openxmlformats.org/officeDocument/2006/relationships"),
                    factory.NewParam("cstate", "print")
                );

                // Full opacity writes no alpha element. Otherwise the value is in thousandths of a
                // percent, rounded to one decimal and then truncated by the int cast. For example,
                // 0.5 gives 50000 and 0.333333 gives 33333.
                if (GetAlpha() != 1) {
                    factory.NewElementWithAttributes(mDocument, picStretch, factory.NewParam("a:alpha", null, MainNamespace),
                        factory.NewParam("val", TextUtils.MakeString((int)Math.Round(GetAlpha() * 100000, 1)))
                    );
                }

                // An empty srcRect with a stretch child means the whole image is stretched to fill
                // the frame.
                XmlElement picStretchEdges = factory.NewElement(mDocument, picImageFill, factory.NewParam("a:srcRect", null, "http://schemas.openxmlformats.org/drawingml/2006/main"));
                factory.NewElement(mDocument, picStretchEdges, factory.NewParam("a:stretch", null, "http://schemas.openxmlformats.org/drawingml/2006/main"));

                XmlElement graphicFrameProperties = factory.NewElement(mDocument, graphicFrameTypePicture, factory.NewParam("p:spPr", null, "http://schemas.openxmlformats.org/drawingml/2006/picture"));

                XmlElement advancedGraphicProperties = factory.NewElementWithAttributes(mDocument, graphicFrameProperties, factory.NewParam("a:xfrm", null, "http://schemas.openxmlformats.org/drawingml/2006/main"));

                // The offset is zero inside the frame because the text box style already carries
                // the position.
                factory.NewElementWithAttributes(mDocument, advancedGraphicProperties, factory.NewParam("a:off", null, "http://schemas.openxmlformats.org/drawingml/2006/main"),
                    factory.NewParam("x", TextUtils.MakeString((double)WordCoords.ToEMUs(0))),
                    factory.NewParam("y", TextUtils.MakeString((double)WordCoords.ToEMUs(0)))
                );

                factory.NewElementWithAttributes(mDocument, advancedGraphicProperties, factory.NewParam("a:ext", null, "http://schemas.openxmlformats.org/drawingml/2006/main"),
                    factory.NewParam("cx", TextUtils.MakeString((double)WordCoords.ToEMUs(Width))),
                    factory.NewParam("cy", TextUtils.MakeString((double)WordCoords.ToEMUs(Height)))
                );

                // A rect preset with an empty adjust list gives a plain rectangular outline.
                XmlElement graphicframeshapeProperties = factory.NewElementWithAttributes(mDocument, graphicFrameProperties, factory.NewParam("a:prstGeom", null, "http://schemas.openxmlformats.org/drawingml/2006/main"),
                    factory.NewParam("prst", "rect")
                );

                factory.NewElement(mDocument, graphicframeshapeProperties, factory.NewParam("a:avLst", null, "http://schemas.openxmlformats.org/drawingml/2006/main"));
            } catch (Exception) {
                return false;
            }
            return true;
        }

        public override IEmbeddedImage Image { get { return mImage.Image; } }
        public override uint Id { get { return mImage.Id; } }
        public override double Left { get { return mImage.RectX; } }
        /// <summary>
        /// Converts from a bottom-up origin. With page height 792, RectY 100 and RectHeight 50, Top
        /// is 642.
        /// </summary>
        public override double Top { get { return Page.Height - (mImage.RectY + mImage.RectHeight); } }
        public override double Width { get { return mImage.RectWidth; } }
        public override double Height { get { return mImage.RectHeight; } }
        public override bool UseFixedPar { get { return false; } }
        private string GetImageName() { return mImage.Name; }
        private double GetAlpha() { return mImage.Alpha; }
        /// <summary>
        /// Both casts throw if Image is null or not an EmbeddedImage, and Serialize's catch turns
        /// that into false.
        /// </summary>
        private int GetImageID() { return ((EmbeddedImage<ProxyFactoryT, PathT>)mImage.Image).EmbeddedId; }
        private string GetImageRelationshipID() { return ((EmbeddedImage<ProxyFactoryT, PathT>)mImage.Image).RelationshipId; }
    }
}
