/*
 * Wraps the rendition of an image on a page. PixMap follows the layer's XObject reference to the
 * image data.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Component</summary>
	[ Category( "Component" ), Description( "A rendition of a image on a page." )]
	public class ImageLayer : Layer
	{
		internal ImageLayer( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ), Description( "The PixMap containing the image data." )]
		public virtual PixMap PixMap
		{
			get
			{
				// The XObject ID is looked up in the soup. The result is null when there is no
				// soup or when the object found is not a PixMap.
				return mObjects == null ? null : mObjects[ XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.XObject, 0 ) ) ] as PixMap;
			}
		}
		internal static ImageLayer[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return IndirectObject.MakeArray<ImageLayer>( inIDs, inObjects );
		}
	}
}
