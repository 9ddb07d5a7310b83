/*
 * ClipKey pairs a definition tag index with a morph ratio. KeyComparer orders keys by index and
 * then by ratio, so they can order a SortedDictionary of clips, and keys equal in both compare as
 * 0 and find the same entry.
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
	/// A ClipKey is used to find clip data that has been created beforehand.
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	public struct ClipKey
	{
		public int TagId;
		public ushort Ratio;

		public ClipKey( int tagId, ushort ratio )
		{
			TagId = tagId;
			Ratio = ratio;
		}

		public static IComparer<ClipKey> NewComparer( )
		{
			return new KeyComparer( );
		}

		internal sealed class KeyComparer : IComparer<ClipKey>
		{
			public int Compare( ClipKey a, ClipKey b )
			{
				if ( a.TagId != b.TagId ) return ( a.TagId < b.TagId ? -1 : 1 );
				if ( a.Ratio != b.Ratio ) return ( a.Ratio < b.Ratio ? -1 : 1 );
				return 0;
			}
		}
	}
}
