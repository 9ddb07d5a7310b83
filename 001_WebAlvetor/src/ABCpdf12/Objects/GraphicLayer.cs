/*
 * Types Layer objects built from an existing indirect object and soup, with typed arrays from the
 * generic MakeArray and equality deferred to the base comparison.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	///<summary>
	/// A graphic layer in the pdf.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer, IEquatable<GraphicLayer>
	{
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		/// <summary>
		/// Hides the base MakeArray so callers get GraphicLayer elements.
		/// </summary>
		internal static new GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{ return MakeArray<GraphicLayer>(inIDs, inObjects); }

		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two GraphicLayers are the same.")]
		public bool Equals(GraphicLayer other) { return base.Equals(other); }
	}
}
