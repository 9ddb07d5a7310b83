/*
 * ImageKey pairs a definition tag index with a colour transform. Its comparer orders by index
 * first, and only for equal indexes falls back to ColorMatrixD.CompareClose, so within one image
 * tag the colour transform alone decides order and whether two keys find the same entry.
 */
namespace WebAlvetor.FlashEngine;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

internal partial class SwfPdfObjectManager
{
	/// <summary>
	/// An ImageKey is used to find image data that has been created beforehand.
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	public struct ImageKey
	{
		public int TagId;
		public ColorMatrixD ColorTransform;

		public ImageKey( int tagId, ColorMatrixD colorTransform )
		{
			TagId = tagId;
			ColorTransform = colorTransform;
		}

		public static IComparer<ImageKey> NewApproximateComparer( )
		{
			return new ApproximateKeyComparer( );
		}

		internal sealed class ApproximateKeyComparer : IComparer<ImageKey>
		{
			public int Compare( ImageKey a, ImageKey b )
			{
				if ( a.TagId != b.TagId ) return ( a.TagId < b.TagId ? -1 : 1 );
				return ColorMatrixD.CompareClose( a.ColorTransform, b.ColorTransform );
			}
		}
	}
}
