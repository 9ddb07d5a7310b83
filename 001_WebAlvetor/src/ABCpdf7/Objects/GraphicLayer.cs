/*
 * Wraps a layer object from the document as a GraphicLayer. It adds no members beyond the base
 * Layer except an array factory.
 */
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7.Objects {
	/// <summary>
	/// A specific <see cref="Layer"/> as used in the document.
	/// </summary>
	[Category("Component"), Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer {

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		// internal
		internal GraphicLayer(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		// internal
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			// Hands the IDs and soup to the generic IndirectObject factory, with GraphicLayer as
			// the element type.
			return IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
