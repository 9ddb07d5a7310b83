/*
 * Collects every recorded use of one image object, identified by its ID in the document. Each
 * rendition is added through Add, and creating a rendition reads the PixMap's size to compute its
 * resolution. The Dpi properties report the maximum over all renditions and are 0 when there are
 * none. PixMap is looked up in the object soup on every access and is null if the ID no longer
 * refers to a PixMap.
 */
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Details of a PDF image.
    /// </summary>
    public sealed class ImageProperties {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Doc _doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<ImageRendition> _renditions = new List<ImageRendition>();
        #endregion

        #region Constructor
        internal ImageProperties(Doc doc, int id) {
            _doc = doc;
            _id = id;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The rendition's constructor divides the PixMap's size by the drawn size, so _id must
        /// refer to a PixMap when this is called.
        /// </summary>
        internal ImageRendition Add(int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
            ImageRendition res = new ImageRendition(this, pageID, streamID, streamOffset, streamLength, matrix);
            _renditions.Add(res);
            return res;
        }
        #endregion

        #region Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc Doc { get { return _doc; } }

        /// <summary>
        /// PixMap of image.
        /// </summary>
        public PixMap PixMap { get { return _doc.ObjectSoup[_id] as PixMap; } }

        /// <summary>
        /// Renditions of image.
        /// </summary>
        public IList<ImageRendition> Renditions { get { return _renditions; } }

        /// <summary>
        /// Maximum Dpi of image. Is the larger of DpiX and DpiY.
        /// </summary>
        public double Dpi {
            get {
                // Starts at 0, so an image with no renditions reports 0. Renditions at 150 and 300
                // dpi give 300, which equals the larger of DpiX and DpiY.
                double res = 0.0;
                foreach (ImageRendition ir in _renditions) {
                    if (ir.Dpi > res) res = ir.Dpi;
                }
                return res;
            }
        }

        /// <summary>
        /// Maximum horizontal Dpi of image.
        /// </summary>
        public double DpiX {
            get {
                // Each axis is maximised on its own, so DpiX and DpiY may come from different
                // renditions.
                double res = 0.0;
                foreach (ImageRendition ir in _renditions) {
                    if (ir.DpiX > res) res = ir.DpiX;
                }
                return res;
            }
        }

        /// <summary>
        /// Maximum vertical Dpi of image.
        /// </summary>
        public double DpiY {
            get {
                double res = 0.0;
                foreach (ImageRendition ir in _renditions) {
                    if (ir.DpiY > res) res = ir.DpiY;
                }
                return res;
            }
        }
        #endregion
    }
}
