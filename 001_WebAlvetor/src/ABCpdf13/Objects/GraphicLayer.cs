/*
 * Wraps a native indirect object held in an ObjectSoup as a GraphicLayer. It adds only typed
 * equality and a helper that builds GraphicLayer arrays from object IDs; all other behaviour is
 * inherited from Layer.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A specific GraphicLayer as used in the document.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A specific GraphicLayer as used in the document.")]
    public class GraphicLayer : Layer, IEquatable<GraphicLayer>
    {
        #region --- region: construction ------------------------------------------------------

        /// <summary>
        /// Internal, so only the library creates these, from a native object and the soup that owns
        /// it; nothing is added to Layer's setup.
        /// </summary>
        internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{ 
		}

        /// <summary>
        /// Test whether the two GraphicLayers are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two GraphicLayers are the same.")]
        public new bool Equals(GraphicLayer other) { return(base.Equals(other)); }

        internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Uses the generic MakeArray with GraphicLayer as the type argument, so the IDs yield
            // a GraphicLayer array.
            return MakeArray<GraphicLayer>(inIDs, inObjects); 
        }

		#endregion
    }
}
