/*
 * Layer is the StreamObject wrapper the factory uses for layer and Gecko objects, and the base of
 * the image, graphic and view layers. Rect parses the native bounds string into an XRect, and
 * MakeArray maps IDs to layers.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System.ComponentModel;
	using WebAlvetor.ABCpdf14.Internal;

	[Category("Component")]
	[Description("A layer of visible content.")]
	public class Layer : WebAlvetor.ABCpdf5.Objects.StreamObject
	{
		///@cond INTERNAL
		// internal member functions
		// constructors
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		///@endcond
	

		// public properties
		[Category("Settings")]
		[Description("The rect defining the bounds of the visible content.")]
		public XRect Rect
		{
			// Reads the native Rect property string on every call and parses it into a new XRect,
			// so no value is cached.
			get { return new XRect(XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
		}
		///@cond INTERNAL
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<Layer>(inIDs, inObjects);
		}
		///@endcond
	}
}
