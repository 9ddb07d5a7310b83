using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A rendition of a image on a page.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer, IEquatable<ImageLayer>
	{
		#region --- region: construction ------------------------------------------------------

		/// <summary>
		/// Only built internally, around an image layer that already exists on a page.
		/// </summary>
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{ 
		}

        /// <summary>
        /// Test whether the two ImageLayers are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two ImageLayers are the same.")]
        public new bool Equals(ImageLayer other) { return(base.Equals(other)); }

		#endregion

		#region --- region: properties --------------------------------------------------------

        /// <summary>
        /// The PixMap containing the image data.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The PixMap containing the image data.")]
        public virtual PixMap PixMap
        {
			// The native call returns an object ID that is looked up in the soup. The result is
			// null if there is no soup, or if that ID is not a PixMap.
			get { return((mObjects != null) ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.XObject, 0))] as PixMap : null); }
        }

        /// <summary>
        /// The name used to identify the PixMap in the Page resources.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The name used to identify the PixMap in the Page resources.")]
        public string ImageName
        {
            // KeepAlive holds this wrapper until the native string read has finished.
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.ImageName, 0)); }
        }

        /// <summary>
        /// The clipping path to be applied to the image.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The clipping path to be applied to the image.")]
        internal string ClippingPath
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.ClippingPath, 0)); }
            // KeepAlive comes after the native write, so the wrapper stays alive until the write
            // is done.
            set { mIndirectObject.set_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.ClippingPath, 0, value); GC.KeepAlive(this); }
        }

		#endregion

        #region --- region: static ------------------------------------------------------------

        /// <summary>
        /// Turns a list of object IDs into typed wrappers taken from the given soup.
        /// </summary>
        internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<ImageLayer>(inIDs, inObjects); 
        }

        #endregion
    }
}
