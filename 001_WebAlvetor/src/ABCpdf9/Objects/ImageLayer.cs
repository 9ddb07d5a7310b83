/*
 * Exposes an image layer whose PixMap is looked up in the owning object soup by the XObject ID
 * that the native object reports.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// A rendition of a image on a page.
	/// </summary>
	[Category("Component"),Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer
	{
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{}
		
		internal static new ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<ImageLayer>(inIDs, inObjects);
		}

		/// <summary>The PixMap containing the image data.</summary>
		[Category("Settings"),Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap
		{
			get
			{
				// Gives null when there is no soup or when the entry at that ID is not a PixMap;
				// KeepAlive keeps this wrapper alive during the native read.
				return (mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))]) as PixMap;
			}
		}
	}
}
