/*
 * Marks a geometry as a set of points by setting its type once in the constructor.
 */
namespace WebAlvetor.ABCpdf12.Internal;

internal sealed class PointSet : GeometryBase
{
	public PointSet()
	{
		GeometryType = Exporters.PathObject.GeometryType.Points;
	}
}
