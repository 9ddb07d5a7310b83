/*
 * Wraps a native indirect object as a graphic layer, adding only a typed array helper over object
 * IDs on top of Layer.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// A specific GraphicLayer as used in the document.
	/// </summary>
	[Category("Component"),Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer
	{
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{}
		
		/// <summary>
		/// Declared new to hide Layer.MakeArray, so callers get GraphicLayer elements.
		/// </summary>
		internal static new GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
