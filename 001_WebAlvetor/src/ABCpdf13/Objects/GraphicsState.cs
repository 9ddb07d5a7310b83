/*
 * Represents a pre-specified graphics state stored as an indirect object in an ObjectSoup. It adds
 * only typed equality and an ID-to-array helper to IndirectObject.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A pre-specified graphics state.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject, IEquatable<GraphicsState>
	{
		#region --- region: construction ------------------------------------------------------

        /// <summary>
        /// Internal, so only the library creates these, from an existing native object and its
        /// owning soup; there is no extra setup.
        /// </summary>
        internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{ 
		}

        /// <summary>
        /// Test whether the two GraphicsStates are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two GraphicsStates are the same.")]
        public new bool Equals(GraphicsState other) { return(base.Equals(other)); }

        internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Uses the generic MakeArray with GraphicsState as the type argument, so the given IDs
            // yield a GraphicsState array.
            return MakeArray<GraphicsState>(inIDs, inObjects); 
        }

		#endregion
	}
}
