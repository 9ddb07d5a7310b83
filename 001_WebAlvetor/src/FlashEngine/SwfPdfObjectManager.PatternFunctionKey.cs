/*
 * PatternFunctionKey identifies a fill style by its index in a style list, together with a morph
 * ratio and a colour transform. Its comparer checks style index, then ratio, both exactly, and
 * only then defers to ColorMatrixD.CompareClose.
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
	/// A PatternFunctionKey is used to find pattern-related data that has been created beforehand.
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	public struct PatternFunctionKey
	{
		public int StyleId;
		public ushort Ratio;
		public ColorMatrixD ColorTransform;

		public PatternFunctionKey( int styleId, ushort ratio, ColorMatrixD colorTransform )
		{
			StyleId = styleId;
			Ratio = ratio;
			ColorTransform = colorTransform;
		}

		public static IComparer<PatternFunctionKey> NewApproximateComparer( )
		{
			return new ApproximateKeyComparer( );
		}

		internal sealed class ApproximateKeyComparer : IComparer<PatternFunctionKey>
		{
			public int Compare( PatternFunctionKey a, PatternFunctionKey b )
			{
				if ( a.StyleId != b.StyleId ) return ( a.StyleId < b.StyleId ? -1 : 1 );
				// Ratio is compared exactly, so two morph ratios of one style never share an entry
				// even when their colour transforms match.
				if ( a.Ratio != b.Ratio ) return ( a.Ratio < b.Ratio ? -1 : 1 );
				return ColorMatrixD.CompareClose( a.ColorTransform, b.ColorTransform );
			}
		}
	}
}
