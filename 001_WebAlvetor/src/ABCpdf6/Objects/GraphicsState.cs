using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Represents a stored state of the PDF graphics system.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject
	{
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		internal static new GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{ 
			return MakeArray<GraphicsState>(inIDs, inObjects);
		}
	}
}
