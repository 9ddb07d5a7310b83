using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations {
    /// <summary>
    /// Represents information about image placement.
    /// </summary>
    public sealed class ImageProperties {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ImageRendition> renditions = new List<ImageRendition>();

        internal ImageProperties(Doc doc, int id) {
            this.doc = doc;
            this.id = id;
        }

        internal ImageRendition Add(int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
            var x = new ImageRendition(this, pageID, streamID, streamOffset, streamLength, matrix);
            renditions.Add(x);
            return x;
        }


        /// <summary>
        /// Internal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc Doc {
            get { return doc; }
        }

        /// <summary>
        /// The image itself.
        /// </summary>
        public PixMap PixMap {
            // Looked up on each read, so it gives null if the object is gone or no longer a
            // PixMap.
            get { return doc.ObjectSoup[id] as PixMap; }
        }

        /// <summary>
        /// A list of ImageRendition objects describing where and how the image is used.
        /// </summary>
        public IList<ImageRendition> Renditions {
            get { return renditions; }
        }

        /// <summary>
        /// The fattest dot-per-inch measurement across all renditions.
        /// </summary>
        public double Dpi {
            // Largest value over all renditions; 0 when the image has no renditions.
            get {
                double largest = 0;
                foreach (ImageRendition rendition in renditions) {
                    if (rendition.Dpi > largest) {
                        largest = rendition.Dpi;
                    }
                }
                return largest;
            }
        }

        /// <summary>
        /// The x-axis dot-per-inch measurement across all renditions.
        /// </summary>
        public double DpiX {
            get {
                double largest = 0;
                foreach (ImageRendition rendition in renditions) {
                    if (rendition.DpiX > largest) {
                        largest = rendition.DpiX;
                    }
                }
                return largest;
            }
        }

        /// <summary>
        /// The y-axis dot-per-inch measurement across all renditions.
        /// </summary>
        public double DpiY {
            get {
                double largest = 0;
                foreach (ImageRendition rendition in renditions) {
                    if (rendition.DpiY > largest) {
                        largest = rendition.DpiY;
                    }
                }
                return largest;
            }
        }

    }

    /// <summary>
    /// Represents information about image placement.
    /// </summary>
    public sealed class ImageRendition {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ImageProperties image;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pageID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int streamID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int streamOffset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int streamLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTransform matrix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double dpiX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double dpiY;

        /// <summary>
        /// Reads PixMap size, so the image must still be in the document when a rendition is built.
        /// </summary>
        internal ImageRendition(ImageProperties image, int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
            this.image = image;
            this.pageID = pageID;
            this.streamID = streamID;
            this.streamOffset = streamOffset;
            this.streamLength = streamLength;
            this.matrix = matrix;

            // The unit square is mapped through the matrix, so these are the drawn width and
            // height in points.
            double xconv = this.matrix.MappedDistance(1, 0);
            double yconv = this.matrix.MappedDistance(0, 1);
            // Pixels over points times 72; a 600 pixel wide image drawn 144 points wide gives 300
            // dpi. A zero-size mapping divides by zero and yields infinity.
            dpiX = Math.Abs(image.PixMap.Width / xconv) * 72;
            dpiY = Math.Abs(image.PixMap.Height / yconv) * 72;
        }

        /// <summary>
        /// The ID of the page on which the image is used.
        /// </summary>
        public int PageID {
            get { return pageID; }
        }

        /// <summary>
        /// The ID of the stream in which the image is used.
        /// </summary>
        public int StreamID {
            get { return streamID; }
        }

        /// <summary>
        /// The stream object in which the image is used.
        /// </summary>
        public StreamObject StreamObject {
            get { return image.Doc.ObjectSoup[this.StreamID] as StreamObject; }
        }

        /// <summary>
        /// The stream offset at which the image is used.
        /// </summary>
        public int StreamOffset {
            get { return streamOffset; }
        }

        /// <summary>
        /// The stream length of the usage instruction.
        /// </summary>
        public int StreamLength {
            get { return streamLength; }
        }

        /// <summary>
        /// The transformation matrix within which the image appears.
        /// </summary>
        public XTransform Matrix {
            get { return matrix; }
        }

        /// <summary>
        /// The pre-image quad in page space.
        /// </summary>
        public XRect BoundingBox {
            get {
                // An image fills the unit square in its own space, so mapping its corners gives
                // the placed area in page space.
                XPoint[] bounds = new XPoint[] { new XPoint(0, 1), new XPoint(1, 1), new XPoint(0, 0), new XPoint(1, 0) };
                matrix.TransformPoints(bounds);
                return XRect.FromPoints(bounds);
            }
        }

        /// <summary>
        /// The fattest dot-per-inch measurement for this rendition.
        /// </summary>
        public double Dpi {
            get { return Math.Max(dpiX, dpiY); }
        }

        /// <summary>
        /// The x-axis dot-per-inch measurement for this rendition.
        /// </summary>
        public double DpiX {
            get { return dpiX; }
        }

        /// <summary>
        /// The y-axis dot-per-inch measurement for this rendition.
        /// </summary>
        public double DpiY {
            get { return dpiY; }
        }

        /// <summary>
        /// Makes this rendition the active one with ABCpdf.
        /// </summary>
        public void Focus() {
            // Page, Rect and Transform are set inside a saver and restored in finally, so the
            // document state is left as it was even on failure.
            TopDownSaver save = new TopDownSaver(image.Doc);
            try {
                image.Doc.Page = pageID;
                image.Doc.Rect.SetRect(0, 0, 1, 1);
                image.Doc.Transform.SetTransform(matrix);
            } finally {
                save.Restore();
            }
        }
    }
}
