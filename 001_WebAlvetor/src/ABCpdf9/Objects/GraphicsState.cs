/*
 * Wraps a native indirect object holding a pre-specified graphics state; beyond its constructor it
 * adds only a helper that turns object IDs into a GraphicsState array.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// A pre-specified graphics state.
	/// </summary>
	[Category("Component"),Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject
	{
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{}

		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<GraphicsState>(inIDs, inObjects);
		}
	}
}
