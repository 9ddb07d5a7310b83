/*
 * ImageLayer is the Layer wrapper the factory creates for image objects. It finds its pixel data
 * by reading an object ID from the native object and resolving that ID in the owning soup.
 * MakeArray maps IDs to ImageLayers with null for mismatches.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System.ComponentModel;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Internal;

	[Category("Component")]
	[Description("A rendition of a image on a page.")]
	public class ImageLayer : WebAlvetor.ABCpdf5.Objects.Layer
	{
		///@cond INTERNAL
		// internal member functions
		// constructors
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		///@endcond

		// public properties
		[Category("Settings")]
		[Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap
		{
			// Reads the XObject property as an ID and looks it up in the soup. The result is null
			// when there is no soup or when the object found is not a PixMap.
			get { if (mObjects != null) {return mObjects[XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap;} return null; }
		}
		///@cond INTERNAL
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
		}
		///@endcond
	}
}
