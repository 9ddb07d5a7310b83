/*
 * Geometry subclass whose constructor only sets its geometry type to lines.
 */
namespace WebAlvetor.ABCpdf12.Internal {
	using WebAlvetor.ABCpdf12.Exporters;

	sealed internal class LineSet : GeometryBase {
		public LineSet() {
			base.GeometryType = PathObject.GeometryType.Lines;
		}
	}
}
