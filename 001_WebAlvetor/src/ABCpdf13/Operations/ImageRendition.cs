using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Details of an PDF image rendition.
    /// </summary>
    public sealed class ImageRendition {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ImageProperties _image;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _pageID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _streamID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _streamOffset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _streamLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XTransform _matrix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double _dpiX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double _dpiY;
        #endregion

        #region Constructor
        /// <summary>
        /// Computing the DPI reads image.PixMap, so the image object must still be in the Doc when
        /// the rendition is built.
        /// </summary>
        internal ImageRendition(ImageProperties image, int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
            _image = image;
            _pageID = pageID;
            _streamID = streamID;
            _streamOffset = streamOffset;
            _streamLength = streamLength;
            _matrix = matrix;

            // The length of a unit vector after mapping gives the size on the page, in points, of
            // the whole image along that axis.
            double dx = _matrix.MappedDistance(1.0, 0.0);
            double dy = _matrix.MappedDistance(0.0, 1.0);
            // Pixels divided by points, times 72, gives DPI. For example, 300 pixels drawn 72
            // points wide gives 300 DPI. A zero scale makes this Infinity.
            _dpiX = Math.Abs(image.PixMap.Width / dx) * 72.0;
            _dpiY = Math.Abs(image.PixMap.Height / dy) * 72.0;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Page where rendition is used.
        /// </summary>
        public int PageID { get { return _pageID; } }

        /// <summary>
        /// Stream where rendition is used.
        /// </summary>
        public int StreamID { get { return _streamID; } }

        /// <summary>
        /// StreamObject where rendition is used.
        /// </summary>
        public StreamObject StreamObject { get { return _image.Doc.ObjectSoup[_streamID] as StreamObject; } }

        /// <summary>
        /// Offset in stream of invocation.
        /// </summary>
        public int StreamOffset { get { return _streamOffset; } }

        /// <summary>
        /// Length in stream of invocation.
        /// </summary>
        public int StreamLength { get { return _streamLength; } }

        /// <summary>
        /// Matrix as used on the page.
        /// </summary>
        public XTransform Matrix { get { return _matrix; } }

        /// <summary>
        /// Get the bounding box of the image.
        /// </summary>
        public XRect BoundingBox {
            get {
                // Image space is always the unit square. Mapping its corners through the CTM gives
                // the bounds on the page, including any rotation.
                XPoint[] pts = new XPoint[] {
                    new XPoint(0.0, 1.0),
                    new XPoint(1.0, 1.0),
                    new XPoint(0.0, 0.0),
                    new XPoint(1.0, 0.0) };
                _matrix.TransformPoints(pts);
                return XRect.FromPoints(pts);
            }
        }

        /// <summary>
        /// Maximum resolution of image. Is the larger of DpiX and DpiY.
        /// </summary>
        public double Dpi { get { return Math.Max(_dpiX, _dpiY); } }

        /// <summary>
        /// Horizontal resolution of image.
        /// </summary>
        public double DpiX { get { return _dpiX; } }

        /// <summary>
        /// Vertical resolution of image.
        /// </summary>
        public double DpiY { get { return _dpiY; } }
        #endregion

        #region Methods
        /// <summary>
        /// Set purpose-specific Doc properties to focus on the image rendition. This will change the current Doc page as well as Rect and Transform.
        /// </summary>
        public void Focus() {
            // The saver puts back the page, rect and transform in the finally block. After this
            // method returns, the Doc is as it was before the call.
            TopDownSaver state = new TopDownSaver(_image.Doc);
            try {
                _image.Doc.Page = _pageID;
                _image.Doc.Rect.SetRect(0.0, 0.0, 1.0, 1.0);
                _image.Doc.Transform.SetTransform(_matrix);
            } finally {
                state.Restore();
            }
        }
        #endregion
    }
}
