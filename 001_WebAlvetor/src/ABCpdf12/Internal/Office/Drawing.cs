/*
 * Defines the base for drawings placed on a Word page during export, and the wrapper that writes
 * one rendered image into the output package. Derived drawings receive the exporter and XML
 * document in their constructors. They take content through AddPath or AddBitmap and write markup
 * through Serialize, while Page and Exporter read through the shared mExporter field.
 * EmbeddedImage renders its RenderDrawing once, stores the bytes as a media part under /word/media
 * and links it from the main document part, then exposes the relationship id and counter for
 * markup to reference.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Packaging;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;


namespace WebAlvetor.ABCpdf12.Internal.Office {
    #region Drawing Class
    /// <summary>
    /// Derived classes must set mExporter and mDocument in their constructors, because Page,
    /// Exporter and serialization read them with no null check.
    /// </summary>
    internal abstract class Drawing<ProxyFactoryT, PathT> : HashableObject, IDisposable where ProxyFactoryT: ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new() {
        #region Constructor / Dispose

        protected Drawing() {
        }

        /// <summary>
        /// The finalizer passes false so overrides skip releasing managed members, which may
        /// already have been finalized.
        /// </summary>
        ~Drawing() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides release their own resources and then call this base. It holds nothing itself,
        /// and KeepAlive keeps the object reachable until the call has run.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            GC.KeepAlive(this);
        }

        #endregion

        #region Public Methods

        public abstract string AddPath(PathObject path, in RenderImage.EncodeParam p);
        /// <summary>
        /// Only drawings that hold raster images override this; the default rejects bitmaps with
        /// NotSupportedException.
        /// </summary>
        public virtual string AddBitmap(ImageBitmap image) {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Implementations append their markup under parent and report false, rather than throwing,
        /// when the markup cannot be built.
        /// </summary>
        public abstract bool Serialize(XmlElement parent);
        
        public virtual void DecodeInfo(string info) { }

        #endregion

        #region Parameters

        /// <summary>
        /// Null unless a derived drawing wraps an embedded image.
        /// </summary>
        public virtual IEmbeddedImage Image { get { return null; } }

        #endregion

        #region Properties

        public WordPage Page { get { return mExporter.WordPage; } }
        public WordExporter<ProxyFactoryT, PathT> Exporter { get { return mExporter; } }
        public abstract uint Id { get; }
        public abstract double Left { get; }
        public abstract double Top { get; }
        public abstract double Width { get; }
        public abstract double Height { get; }
        public virtual bool UseFixedPar { get { return false; } }

        #endregion

        #region Protected

        protected WordExporter<ProxyFactoryT, PathT> mExporter;
        protected XmlDocument mDocument;
        protected const int ZOrderingBase = 25160000;
        protected const int ZOrderingInterval = 1024;

        #endregion
    }
    #endregion

    #region Embedded Image
    internal sealed class EmbeddedImage<ProxyFactoryT, PathT> : IEmbeddedImage, IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new() {
        #region Constructor

        /// <summary>
        /// Takes ownership of the RenderDrawing, so Dispose releases it. The render is clipped with
        /// the page transform and flipped in Y before any rendering happens.
        /// </summary>
        public EmbeddedImage(Drawing<ProxyFactoryT, PathT> drawing, RenderDrawing image) {
            mDrawing = drawing;
            mRender = image;
            mRender.ClipMatrix = drawing.Page.Transform;
            mRender.FlipY = true;
            mOwnsRender = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs at most once, because a non-null relationship id marks the image as already written
        /// and later calls reuse the same part. For counter 5 and a png extension, the id is rId5,
        /// the part is /word/media/image_5.png and the relationship target is media/image_5.png.
        /// </summary>
        public void Embed(in RenderImage.EncodeParam p) {
            if (mRelId != null) return;
            mEmbedId = mDrawing.Exporter.NextRelIdCounter();
            mRelId = String.Format("rId{0}", mEmbedId);
            using (RenderImage image = mRender.Render(p.ProxyOptions, false)) {
                string fn = String.Format("/word/media/image_{0}.{1}", mEmbedId, image.GetFileExtension(in p));
                mPart = mDrawing.Exporter.XmlPackage.CreatePart(new Uri(fn, UriKind.Relative), image.GetContentType(in p));
                // Substring(6) removes the leading /word/, so the target is relative to the folder
                // that holds the main document part.
                System.Uri pkUri = new Uri(fn.Substring(6), UriKind.Relative);
                mDrawing.Exporter.MainDocumentPart.CreateRelationship(pkUri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", mRelId);
                // FileMode.Create starts the part stream empty before the encoded bytes are
                // written.
                using (Stream writer = mPart.GetStream(FileMode.Create, FileAccess.ReadWrite)) {
                    image.Write(writer, in p);
                }
            }
        }

        #endregion

        void IEmbeddedImage.Embed(in RenderImage.EncodeParam o) {
            Embed(in o);
        }

        #region Properties

        public double Width { get { return mRender.Width; } }

        public double Height { get { return mRender.Height; } }

        void IEmbeddedImage.SetView(double x, double y, double w, double h) {

        }


        #endregion

        #region Properties

        /// <summary>
        /// A second call finds mRender null and does nothing. A render this object does not own is
        /// left for its owner to release.
        /// </summary>
        public void Dispose() {
            if (mRender != null) {
                if (mOwnsRender) mRender.Dispose();
                mRender = null;
            }
        }

        #endregion
        /// <summary>
        /// Null until Embed has run, so markup that references the image must be built after
        /// embedding.
        /// </summary>
        public string RelationshipId {
            get {
                return mRelId;
            }
        }


        /// <summary>
        /// Zero until Embed assigns the exporter's next counter value.
        /// </summary>
        public int EmbeddedId {
            get {
                return mEmbedId;
            }
        }

        #region Implementation

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PackagePart mPart;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static int mId;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int mEmbedId;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string mRelId;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Drawing<ProxyFactoryT, PathT> mDrawing;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RenderDrawing mRender;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mOwnsRender;

        #endregion
    }
    #endregion
}
