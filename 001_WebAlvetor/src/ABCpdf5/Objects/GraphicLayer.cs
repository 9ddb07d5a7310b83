/*
 * GraphicLayer is the Layer wrapper the factory picks for graphic objects. MakeArray maps object
 * IDs to GraphicLayers through the shared generic helper, leaving null for any ID whose object is
 * a different type.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System.ComponentModel;
	using WebAlvetor.ABCpdf14.Internal;

	[Category("Component")]
	[Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : WebAlvetor.ABCpdf5.Objects.Layer
	{
		///@cond INTERNAL
		// internal member functions
		// constructors
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
		}
		///@endcond
	}
}
