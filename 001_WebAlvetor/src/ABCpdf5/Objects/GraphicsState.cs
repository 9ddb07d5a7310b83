/*
 * GraphicsState wraps a native object the factory identifies as a graphics state. MakeArray maps
 * object IDs to GraphicsState wrappers via the shared helper, leaving null for any ID that
 * resolves to another type.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System.ComponentModel;
	using WebAlvetor.ABCpdf14.Internal;

	[Category("Component")]
	[Description("A pre-specified graphics state.")]
	public class GraphicsState : WebAlvetor.ABCpdf5.Objects.IndirectObject
	{
		///@cond INTERNAL
		// internal member functions
		// constructors
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<GraphicsState>(inIDs, inObjects);
		}
		///@endcond
	}
}
