using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A graphic layer containing an image.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer
	{
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// PixMap Object containing the bitmap data for the layer.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap
		{
			get
			{
				if (mObjects == null)
				{
					return null;
				}

				// Returns the ID of the layer's XObject; the cast gives null if it is not a
				// PixMap.
				int objId = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0));
				return mObjects[objId] as PixMap;
			}
		}

		internal static new ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{ 
			return MakeArray<ImageLayer>(inIDs, inObjects);
		}
	}
}
