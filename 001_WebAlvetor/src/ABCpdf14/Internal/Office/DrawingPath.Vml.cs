using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Office {

    internal sealed partial class DrawingPath<ProxyFactoryT, PathT> {
        private string mVmlTag;

        /// <summary>
        /// The VML path of the geometry, made once through the proxy factory and scaled by 20 to whole
        /// twentieths of a point (the coordsize scale). Null when the path has no geometry.
        /// </summary>
        private string GetVmlTag() {
            if (mVmlTag == null && mPath.Geometry != null)
                mVmlTag = new ProxyFactoryT().OfficeDrawingCreateVMLPath(mPath.Geometry.Geometry, new MatrixD(20, 0, 0, 20, 0, 0));
            return mVmlTag;
        }
    }
}
