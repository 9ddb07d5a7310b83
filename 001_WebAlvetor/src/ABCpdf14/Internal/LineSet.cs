/*
 * Geometry subclass whose constructor sets its geometry type to lines.
 */
using System.Security;
namespace WebAlvetor.ABCpdf14.Internal
{
	sealed internal class LineSet : GeometryBase
	{
		public LineSet() 
		{
			GeometryType = WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType.Lines;
		}
	}
}
