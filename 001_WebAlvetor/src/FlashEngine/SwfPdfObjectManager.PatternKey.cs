/*
 * PatternKey extends the pattern function key with a placement matrix. Its comparer orders by
 * style index and ratio exactly, then defers to the CompareClose methods of the matrix and colour
 * transform in that order.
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
	/// A PatternKey is used to find pattern-related data that has been created beforehand.
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	public struct PatternKey
	{
		public int StyleId;
		public ushort Ratio;
		public MatrixD Matrix;
		public ColorMatrixD ColorTransform;

		public PatternKey( int styleId, ushort ratio, MatrixD matrix, ColorMatrixD colorTransform )
		{
			StyleId = styleId;
			Ratio = ratio;
			Matrix = matrix;
			ColorTransform = colorTransform;
		}

		public static IComparer<PatternKey> NewApproximateComparer( )
		{
			return new ApproximateKeyComparer( );
		}

		/// <summary>
		/// Drops the matrix, so patterns that differ only in placement map to one pattern function
		/// key.
		/// </summary>
		public PatternFunctionKey FunctionKey
		{
			get { return new PatternFunctionKey( StyleId, Ratio, ColorTransform ); }
		}

		internal sealed class ApproximateKeyComparer : IComparer<PatternKey>
		{
			public int Compare( PatternKey a, PatternKey b )
			{
				if ( a.StyleId != b.StyleId ) return ( a.StyleId < b.StyleId ? -1 : 1 );
				if ( a.Ratio != b.Ratio ) return ( a.Ratio < b.Ratio ? -1 : 1 );
				int compare = MatrixD.CompareClose( a.Matrix, b.Matrix );
				// A nonzero matrix result decides the order before the colour transform is looked
				// at.
				if ( compare != 0 ) return compare;
				return ColorMatrixD.CompareClose( a.ColorTransform, b.ColorTransform );
			}
		}
	}
}
