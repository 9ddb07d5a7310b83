using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// This class represents an existing Layer in a PDF document. You cannot create PdfGraphicLayers directly.
    /// </summary>
    [Category("Component")]
    [Description("A specific GraphicLayer as used in the document.")]
    public class GraphicLayer : Layer, IEquatable<GraphicLayer>
    {
        /// <summary>
        /// Internal so that instances are only made by the object soup, which wraps an existing
        /// indirect object in the document.
        /// </summary>
        internal GraphicLayer(
        	WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject,
        	WebAlvetor.ABCpdf11.Objects.ObjectSoup inObjects
        ) : base(inIndirectObject, inObjects) { }

		#region Equals

        /// <summary>
        /// Given an instance of another PdfGraphicLayer, return true if the two objects identify the same underlying graphic layer.
        /// </summary>
        /// <param name="other">The other object.</param>
        [Category("Settings"), Description("Test whether the two GraphicLayers are the same.")]
        public bool Equals(WebAlvetor.ABCpdf11.Objects.GraphicLayer other)
        { 
        	// Identity is decided by the base class, so two wrappers of the same underlying layer
        	// compare equal even if they are distinct instances.
        	return base.Equals(other);
        }

		#endregion

        /// <summary>
        /// Wraps each ID in the soup as a GraphicLayer, in the same order as the IDs given.
        /// </summary>
        internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
        }
    }
}
