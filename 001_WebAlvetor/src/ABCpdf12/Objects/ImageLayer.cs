/*
 * Wraps an indirect object as an image rendered on a page, exposing its PixMap, resource name and
 * clipping path. Each getter reads the value from mIndirectObject on every access rather than
 * caching it.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.XUtils;
using static WebAlvetor.ABCpdf14.Internal.NObjectType;
using static WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf12.Objects
{
	[Category("Component")]
	[Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer, IEquatable<ImageLayer>
	{
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		[Category("Settings")]
		[Description("Test whether the two ImageLayers are the same.")]
		public bool Equals(ImageLayer other) { return base.Equals(other); }

		[Category("Settings")]
		[Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap
		{
			get
			{
				// The XObject property yields an object ID that indexes the soup. The result is
				// null if that entry is not a PixMap, and also when the layer has no soup.
				if (mObjects != null) return mObjects[KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap;
				return null;
			}
		}

		[Category("Settings")]
		[Description("The name used to identify the PixMap in the Page resources.")]
		public string ImageName { get { return KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0)); } }

		[Category("Settings")]
		[Description("The clipping path to be applied to the image.")]
		internal string ClippingPath
		{
			get { return KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0)); }
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value);
				// Keeps this wrapper reachable until the native setter has returned.
				GC.KeepAlive(this);
			}
		}

		internal new static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<ImageLayer>(inIDs, inObjects); }
	}
}
