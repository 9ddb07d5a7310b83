using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// Layer containing an image.
	/// </summary>
	[DescriptionAttribute("A rendition of a image on a page.")]
	[Category("Component")]
	public class ImageLayer : Layer, IEquatable<ImageLayer>
	{
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// Test whether the two ImageLayers are the same.
		/// </summary>
		/// <param name="other">The ImageLayer to compare.</param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two ImageLayers are the same.")]
		public bool Equals(ImageLayer other)
		{
			// Equality is the same as Layer equality; the cast adds no ImageLayer-specific test.
			return base.Equals(other as Layer);
		}
		/// <summary>
		/// The PixMap containing the image data.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The PixMap containing the image data.")]
		public virtual PixMap PixMap
		{
			get
			{
				// Reads the XObject ID from the native object and looks it up in the soup. Returns
				// null when there is no soup or when that entry is not a PixMap.
				return mObjects == null ? null : mObjects[(XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0)))] as PixMap;
			}
		}
		/// <summary>
		/// The name used to identify the PixMap in the Page resources.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The name used to identify the PixMap in the Page resources.")]
		internal string ImageName
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0));
			}
		}
		/// <summary>
		/// The clipping path to be applied to the image.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The clipping path to be applied to the image.")]
		internal string ClippingPath
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0));
			}
			set
			{
				// KeepAlive comes after the native write so the finalizer cannot delete the native
				// object while the write is running.
				mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value); GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Hides the base MakeArray. Each ID whose soup entry is not an ImageLayer gives a null
		/// element.
		/// </summary>
		internal new static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
		}
	}
}
