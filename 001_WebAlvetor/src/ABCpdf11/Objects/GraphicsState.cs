using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// Maintains a structure containing the current graphics state.
	/// </summary>
	[Category("Component")]
	[Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject, IEquatable<GraphicsState>
	{
		/// <summary>
		/// Internal; graphics states are only wrapped from existing objects in the soup.
		/// </summary>
		internal GraphicsState(
			WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject,
			WebAlvetor.ABCpdf11.Objects.ObjectSoup inObjects
			) : base(inIndirectObject, inObjects) { }

		#region Equals

		/// <summary>
		/// Given an instance of another PdfGraphicsState, return true if the two objects identify the same underlying graphics state.
		/// </summary>
		/// <param name="other">The other object.</param>
		[Category("Settings"), Description("Test whether the two GraphicsStates are the same.")]
		public bool Equals(GraphicsState other)
		{
			// Equality is by underlying object, the same as for the other wrappers.
			return base.Equals(other);
		}

		#endregion

		/// <summary>
		/// One GraphicsState per ID, in input order.
		/// </summary>
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<GraphicsState>(inIDs, inObjects);
		}
	}
}
