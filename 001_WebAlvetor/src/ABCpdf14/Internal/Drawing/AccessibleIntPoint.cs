/*
 * Reads a list of any element type as integer PointVInt values, and the accessor converts each
 * element only when the indexer is called.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct AccessibleIntPoint<PointT> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IPointIntAccessor<PointT> pointAccessor;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<PointT> points;

	public AccessibleIntPoint( IPointIntAccessor<PointT> accessor, IList<PointT> list ) {
		pointAccessor = accessor;
		points = list;
	}

	/// <summary>
	/// Throws NullReferenceException on a default instance, whose list is null.
	/// </summary>
	public int Count {
		get => points.Count;
	}

	public PointVInt this[ int i ] {
		get => pointAccessor.GetItem( points, i );
	}
}
