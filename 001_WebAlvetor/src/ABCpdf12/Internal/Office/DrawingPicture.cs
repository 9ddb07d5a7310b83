/*
 * Places one raster image or rasterized path on a Word page as an inline DrawingML picture inside
 * a text box. Content arrives through AddBitmap or AddPath, which hand it to a HashableImageObject
 * along with CreateEmbeddedImage, so the image is held as an EmbeddedImage bound to this drawing.
 * Serialize writes the text box, run, inline extent, document properties and pic:pic element. It
 * reads the relationship id, counter, name and alpha from that EmbeddedImage and the image object.
 * Position and size come from the image rectangle, and Top is converted from bottom-up page
 * coordinates.
 */
using System;
using System.Xml;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.Office {
    internal sealed class DrawingPicture<ProxyFactoryT, PathT> : Drawing<ProxyFactoryT, PathT> where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        #region Constructor / Dispose

        /// <summary>
        /// The image object is built with the page transform and the exporter's image cache, and
        /// the hash is made from its id.
        /// </summary>
        public DrawingPicture(WordExporter<ProxyFactoryT, PathT> exporter, XmlDocument document, uint id) {
            mImage = new HashableImageObject<ProxyFactoryT, PathT>(exporter.CurrentStyle, exporter.WordPage.Transform, id, exporter.Images);
            mDocument = document;
            mExporter = exporter;
            CreateHash(mImage.Id);
        }

        /// <summary>
        /// The drawing owns mImage and disposes it only on explicit disposal; the finalizer path
        /// leaves it alone.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && mImage != null) {
                mImage.Dispose();
                mImage = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods

        IEmbeddedImage CreateEmbeddedImage(RenderDrawing drawing, string ext) {
            return new EmbeddedImage<ProxyFactoryT, PathT>(this, drawing);
        }

        /// <summary>
        /// The hash is updated from the bitmap before the image object stores it.
        /// </summary>
        public override string AddBitmap(ImageBitmap img) {
            mImage.CreateHash(img, false);
            return mImage.AddBitmap(img, new ImageCache.CreateMethod(CreateEmbeddedImage));
        }

        /// <summary>
        /// Paths go to the image object together with the proxy options, instead of being turned
        /// into VML as in DrawingPath.
        /// </summary>
        public override string AddPath(PathObject path, in RenderImage.EncodeParam p) {
            return mImage.AddPath(p.ProxyOptions, path, new ImageCache.CreateMethod(CreateEmbeddedImage));
        }

        public override void DecodeInfo(string info) {
            mImage.DecodeInfo(info);
        }

        /// <summary>
        /// Any exception returns false, including a missing image or a non-EmbeddedImage image read
        /// by RelId or RelationshipId. Elements appended before the failure stay under parent.
        /// </summary>
        public override bool Serialize(XmlElement parent) {
            try {
                OpenXmlFactory factory = new OpenXmlFactory(null);

                // The text box is one point wider than the image, and its style carries the
                // position, so the picture offset written below stays at zero.
                XmlElement para = WordElementBuilder.CreateTextBoxWithTopAlignHack(factory, mDocument, parent, WordElementBuilder.StandardShapeStyle(Left, Top, Width + 1.0, Height, WordElementBuilder.StandardZIndex(mImage.Id)));
                XmlElement r = WordElementBuilder.CreateTextRun(factory, mDocument, para, false);

                XmlElement run10 = factory.NewElement(mDocument, r, factory.NewParam(KW.w_drawing, null, KW.w));
                XmlElement inline10 = null;
                inline10 = factory.NewElementWithAttributes(mDocument, run10, factory.NewParam(KW.wp_inline, null, KW.wp),
                    factory.NewParam(KW.distT, KW.zero),
                    factory.NewParam(KW.distB, KW.zero),
                    factory.NewParam(KW.distL, KW.zero),
                    factory.NewParam(KW.distR, KW.zero));
                // Width and height are converted from points to EMUs through WordCoords, and the
                // same values are repeated in a:ext below.
                factory.NewElementWithAttributes(mDocument, inline10, factory.NewParam(KW.wp_extent, null, KW.wp),
                    factory.NewParam(KW.cx, TextUtils.MakeString((double)WordCoords.ToEMUs(Width))),
                    factory.NewParam(KW.cy, TextUtils.MakeString((double)WordCoords.ToEMUs(Height))));
                factory.NewElementWithAttributes(mDocument, inline10, factory.NewParam(KW.wp_effectExtent, null, KW.wp),
                    factory.NewParam(KW.l, KW.zero),
                    factory.NewParam(KW.t, KW.zero),
                    factory.NewParam(KW.r, KW.zero),
                    factory.NewParam(KW.b, KW.zero));
                // The embedded counter serves as the drawing id here and again in pic:cNvPr, and
                // the image name fills both name and descr.
                factory.NewElementWithAttributes(mDocument, inline10, factory.NewParam(KW.wp_docPr, null, KW.wp),
                    factory.NewParam(KW.id, TextUtils.MakeString(RelId()), null),
                    factory.NewParam(KW.name, Name, null),
                    factory.NewParam(KW.descr, Name, null));

                XmlElement inline10_cNvGraphicFramePr = factory.NewElement(mDocument, inline10, factory.NewParam(KW.wp_cNvGraphicFramePr, null, KW.wp));
                factory.NewElementWithAttributes(mDocument, inline10_cNvGraphicFramePr, factory.NewParam(KW.a_graphicFrameLocks, null, KW.a), factory.NewParam(KW.noChangeAspect, KW.zero));

                XmlElement graphic10 = factory.NewElement(mDocument, inline10, factory.NewParam(KW.a_graphic, null, KW.a));
                XmlElement graphic10_graphicData = factory.NewElementWithAttributes(mDocument, graphic10, factory.NewParam(KW.a_graphicData, null, KW.a), factory.NewParam(KW.uri, KW.pic));

                XmlElement pic10 = factory.NewElement(mDocument, graphic10_graphicData, factory.NewParam(KW.pic_pic, null, KW.pic));
                XmlElement pic10_nvPicPr = factory.NewElement(mDocument, pic10, factory.NewParam(KW.pic_nvPicPr, null, KW.pic));
                factory.NewElementWithAttributes(mDocument, pic10_nvPicPr, factory.NewParam(KW.pic_cNvPr, null, KW.pic), factory.NewParam(KW.id, TextUtils.MakeString(RelId())), factory.NewParam(KW.name, Name));
                factory.NewElement(mDocument, pic10_nvPicPr, factory.NewParam(KW.pic_cNvPicPr, null, KW.pic));

                XmlElement pic10_blipFill = factory.NewElement(mDocument, pic10, factory.NewParam(KW.pic_blipFill, null, KW.pic));
                // Points the picture at its media part through the relationship id set by
                // EmbeddedImage.Embed, which must have run before this.
                XmlElement blip = factory.NewElementWithAttributes(mDocument, pic10_blipFill, factory.NewParam(KW.a_blip, null, KW.a), factory.NewParam(KW.embed, RelationshipId, KW.office_v3), factory.NewParam(KW.cstate, KW.print));
                // Fully opaque images get no alpha element. Otherwise Alpha is scaled to
                // hundred-thousandths, so 0.5 becomes 50000.
                if (Alpha != 1.0) {
                    factory.NewElementWithAttributes(mDocument, blip, factory.NewParam(KW.a_alphaModFix, null, KW.a), factory.NewParam(KW.amt, TextUtils.MakeString((int)Math.Round(Alpha * 100000, 1))));
                }
                XmlElement stretch = factory.NewElement(mDocument, pic10_blipFill, factory.NewParam(KW.a_stretch, null, KW.a));
                factory.NewElement(mDocument, stretch, factory.NewParam(KW.a_fillRect, null, KW.a));

                XmlElement pic10_spPr = factory.NewElement(mDocument, pic10, factory.NewParam(KW.pic_spPr, null, KW.pic));
                XmlElement pic10_spPr_xfrm = factory.NewElementWithAttributes(mDocument, pic10_spPr, factory.NewParam(KW.a_xfrm, null, KW.a));
                factory.NewElementWithAttributes(mDocument, pic10_spPr_xfrm, factory.NewParam(KW.a_off, null, KW.a), factory.NewParam(KW.x, TextUtils.MakeString((double)WordCoords.ToEMUs(0.0))), factory.NewParam(KW.y, TextUtils.MakeString((double)WordCoords.ToEMUs(0.0))));
                factory.NewElementWithAttributes(mDocument, pic10_spPr_xfrm, factory.NewParam(KW.a_ext, null, KW.a), factory.NewParam(KW.cx, TextUtils.MakeString((double)WordCoords.ToEMUs(Width))), factory.NewParam(KW.cy, TextUtils.MakeString((double)WordCoords.ToEMUs(Height))));

                XmlElement prstGeom = factory.NewElementWithAttributes(mDocument, pic10_spPr, factory.NewParam(KW.a_prstGeom, null, KW.a), factory.NewParam(KW.prst, KW.rect));
                factory.NewElement(mDocument, prstGeom, factory.NewParam(KW.a_avLst, null, KW.a));

            }
            catch (System.Exception) {
                return false;
            }
            return true;
        }

        #endregion

        #region Properties

        public override IEmbeddedImage Image {
            get {
                return mImage.Image;
            }
        }

        override public uint Id { get { return mImage.Id; } }
        public override double Left { get { return mImage.RectX; } }
        /// <summary>
        /// Converts bottom-up page coordinates to a top edge measured from the top of the page. On
        /// a 792-point page, an image at RectY 100 with height 50 has Top 642.
        /// </summary>
        public override double Top { get { return Page.Height - (mImage.RectY + mImage.RectHeight); } }
        public override double Width { get { return mImage.RectWidth; } }
        public override double Height { get { return mImage.RectHeight; } }
        public override bool UseFixedPar { get { return false; } }

        #endregion

        #region Implementation

        private string Name {
            get {
                return mImage.Name;
            }
        }

        private double Alpha {
            get {
                return mImage.Alpha;
            }
        }

        /// <summary>
        /// The cast throws if Image is not an EmbeddedImage, and Serialize turns that into a false
        /// result.
        /// </summary>
        private int RelId() {
            return ((EmbeddedImage<ProxyFactoryT, PathT>)mImage.Image).EmbeddedId;
        }

        /// <summary>
        /// Null until the wrapped EmbeddedImage has been embedded, and throws under the same cast
        /// rule as RelId.
        /// </summary>
        private string RelationshipId {
            get {
                return ((EmbeddedImage<ProxyFactoryT, PathT>)mImage.Image).RelationshipId;
            }
        }

        public const string MainNamespace = @"http://schemas.openxmlformats.org/drawingml/2006/main";
        public const string PictureNamespace = @"http://schemas.openxmlformats.org/drawingml/2006/picture";

        #endregion

        #region Private

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private HashableImageObject<ProxyFactoryT, PathT> mImage;

        #endregion
        
    }
}
