/*
 * Represents a pre-specified graphics state object from the document. It adds nothing beyond
 * construction and an array factory.
 */
using System.ComponentModel;

using O = WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf7.Objects {
	/// <summary>
	/// A pre-specified graphics state.
	/// </summary>
	[Category("Component"), Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject {

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		internal GraphicsState(ABCpdf14.Internal.NIndirectObject inIndirectObject,ObjectSoup objects) : base(inIndirectObject,objects) {
		}

		/// <summary>
		/// The constructor is internal, so outside this assembly instances come from here or from
		/// other internal code. The IDs pass straight to the generic MakeArray.
		/// </summary>
		internal static GraphicsState[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return MakeArray<GraphicsState>(inIDs,inObjects);
		}
	}
}
