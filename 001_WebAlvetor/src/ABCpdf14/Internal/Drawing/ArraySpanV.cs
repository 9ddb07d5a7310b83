/*
 * A mutable view of Count elements of List starting at offset I; the one-argument constructor
 * spans the whole array.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct ArraySpanV<T> {

	public readonly T[] List;
	public int I;
	public int Count;

	public ArraySpanV( T[] list ) : this( list, 0, list.Length ) {
	}

	public ArraySpanV( T[] list, int i, int count ) {
		List = list;
		I = i;
		Count = count;
	}

}
