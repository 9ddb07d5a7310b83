/*
 * Wraps a native indirect object as a graphic layer; MakeArray resolves IDs through the soup,
 * giving null for entries that are not GraphicLayers, or null overall for null input.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Represents a graphic layer.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer
	{
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		internal static new GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{  
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
