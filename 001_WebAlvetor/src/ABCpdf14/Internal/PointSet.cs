/*
 * A geometry whose type is fixed to points when it is constructed.
 */
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class PointSet : GeometryBase {
		public PointSet() {
			GeometryType = PathObject.GeometryType.Points;
		}
	}

}
