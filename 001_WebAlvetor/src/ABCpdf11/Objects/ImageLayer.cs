using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    #region ImageLayer

	/// <summary>
	/// A rendition of a image on a page.
	/// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A rendition of a image on a page.")]
    public class ImageLayer : WebAlvetor.ABCpdf11.Objects.Layer, System.IEquatable<ImageLayer>
    {
		internal ImageLayer(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf11.Objects.ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// Test whether the two ImageLayers are the same.
		/// </summary>
		/// <returns> Whether the two objects are equal. */
		/// </returns>
		/// <param name="other"> The ImageLayer to compare with. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two ImageLayers are the same.")]
        public bool Equals(ImageLayer other)
        {
            return base.Equals(other);
        }

		/// <summary>
		/// The PixMap containing the image data.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The PixMap containing the image data.")]
        public virtual PixMap PixMap
		{
			get
			{
                // The layer stores only the XObject ID; the PixMap is looked up in the soup, so
                // this is null when the layer has no soup or the ID is not a PixMap.
                if (mObjects != null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap;
                return null;
            }
		}

		/// <summary>
		/// The name used to identify the PixMap in the Page resources.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The name used to identify the PixMap in the Page resources.")]
        public String ImageName
        {
            get 
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0));
            }
        }

		/// <summary>
		/// The clipping path to be applied to the image.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The clipping path to be applied to the image.")]
        internal String ClippingPath
        {
            get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0));
            }
            set {
                // The KeepAlive below stops the GC from finalizing this wrapper, and so deleting
                // the native object, while the native setter is still running.
                mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value);

                System.GC.KeepAlive(this);
            }
        }

        internal static ImageLayer[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
		{
			// Entries whose ID resolves to null or to another type come back as null; the array
			// length always equals the number of IDs.
			return IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
		}
    }
    #endregion
}
