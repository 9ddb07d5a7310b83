/*
 * Adapts a list of any element type to read-only PointV access: the supplied accessor converts one
 * element per indexer call, and Count is taken straight from the list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct AccessiblePoint<PointT> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IPointAccessor<PointT> pointAccessor;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<PointT> points;

	public AccessiblePoint( IPointAccessor<PointT> accessor, IList<PointT> list ) {
		pointAccessor = accessor;
		points = list;
	}

	public int Count {
		get => points.Count;
	}

	public PointV this[ int i ] {
		get => pointAccessor.GetItem( points, i );
	}
}
