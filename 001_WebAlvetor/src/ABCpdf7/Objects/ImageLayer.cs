/*
 * Represents an image drawn on a page as a Layer and exposes the PixMap that holds its pixel data.
 * The getter reads the XObject ID from the native object and looks that ID up in the layer's soup.
 */
using System.ComponentModel;

using X = WebAlvetor.ABCpdf14.Internal.XUtils;

using O = WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf7.Objects {
	/// <summary>
	/// A rendition of a image on a page.
	/// </summary>
	[Category("Component"), Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer {

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		// internal
		internal ImageLayer(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		//-----------------------------------------------------------------------
		// public
		//-----------------------------------------------------------------------

		#region Public

		/// <summary>
		/// The PixMap containing the image data.
		/// </summary>
		[Category("Settings"), Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap {
			get {
				// Returns null when the layer has no soup. It also returns null when the object at
				// that ID is not a PixMap, because the as cast yields null on a type mismatch.
				// KeepAlive holds this wrapper until the native read returns.
				return mObjects == null ? null : mObjects[X.KeepAlive(this, mIndirectObject.get_PropInt32(O.XObject, 0))] as PixMap;
			}
		}

		#endregion

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		// internal
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
		}
	}
}
