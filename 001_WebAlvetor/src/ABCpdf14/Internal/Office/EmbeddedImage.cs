/*
 * Wraps a RenderDrawing and writes it into the Word package once, as a media part linked from the
 * main document by an image relationship. The constructor points the renderer's clip matrix at the
 * parent page's transform, turns on the vertical flip and takes ownership of the renderer. Embed
 * reserves a relationship number from the exporter, renders the image and creates both the part
 * and the relationship, then writes the bytes. RelationshipId and EmbeddedId hold their values
 * only after Embed has run. Dispose releases the renderer if it is owned.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Packaging;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Office {
    internal sealed class EmbeddedImage<ProxyFactoryT, PathT> : IEmbeddedImage, IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PackagePart mContentPart;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int free;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mEmbeddedID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string partID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Drawing<ProxyFactoryT, PathT> mParent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RenderDrawing mRenderer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mRenderingOwner;

        public EmbeddedImage(Drawing<ProxyFactoryT, PathT> parent, RenderDrawing drawing) {
            mParent = parent;
            mRenderer = drawing;
            mRenderer.ClipMatrix = parent.Page.Transform;
            mRenderer.FlipY = true;
            mRenderingOwner = true;
        }

		/// <summary>
		/// A non-null partID marks the image as embedded, so repeated calls do nothing. With
		/// counter value 5, the id is "rId5" and the part path is "/word/media/image5." plus the
		/// extension reported by the rendering. Substring(6) strips "/word/", leaving a target
		/// relative to the main document part.
		/// </summary>
		public void Embed(in RenderImage.EncodeParam param) {
            if (partID != null) {
                return;
            }

			mEmbeddedID = mParent.Exporter.NextRelIdCounter();
			partID = string.Format("rId{0:d0}", mEmbeddedID);
			using (RenderImage data = mRenderer.Render(param.ProxyOptions, false)) {
                String path = String.Format("/word/media/image{0:d0}.{1:s}", mEmbeddedID, data.GetFileExtension(in param));
                mContentPart = mParent.Exporter.XmlPackage.CreatePart(new Uri(path, UriKind.Relative), data.GetContentType(in param));
                mParent.Exporter.MainDocumentPart.CreateRelationship(new Uri(path.Substring(6), UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", partID);
                // FileMode.Create gives the new part an empty stream before the rendered data is
                // written into it.
                using (System.IO.Stream stream = mContentPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)) {
					data.Write(stream, in param);
				}
			}
		}

		public double Width { get { return mRenderer.Width; } }
        public double Height { get { return mRenderer.Height; } }

        [SuppressMessage("Style", "IDE1006")]
        void IEmbeddedImage.SetView(double a, double b, double c, double d) { }

        /// <summary>
        /// Clearing mRenderer makes a second call a no-op. After disposal, Width and Height can no
        /// longer be read.
        /// </summary>
        public void Dispose() {
            if (mRenderer != null) {
                if (mRenderingOwner) {
                    mRenderer.Dispose();
                }
                mRenderer = null;
            }
        }

		public string RelationshipId { get { return partID; } }
        public int EmbeddedId { get { return mEmbeddedID; } }

		void IEmbeddedImage.Embed(in RenderImage.EncodeParam a) => Embed(in a);
	}
}
