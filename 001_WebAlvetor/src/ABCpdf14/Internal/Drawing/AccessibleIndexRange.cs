/*
 * Reads a list of any element type as IndexRange values through an accessor that converts one
 * element per indexer call.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct AccessibleIndexRange<RangeT> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IIndexRangeAccessor<RangeT> rangeAccessor;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<RangeT> ranges;

	public AccessibleIndexRange( IIndexRangeAccessor<RangeT> accessor, IList<RangeT> list ) {
		rangeAccessor = accessor;
		ranges = list;
	}

	/// <summary>
	/// A default instance has a null list, so check this before Count or the indexer, which
	/// dereference it.
	/// </summary>
	public bool IsNull {
		get => ranges == null;
	}

	public int Count {
		get => ranges.Count;
	}

	public IndexRange this[ int i ] {
		get => rangeAccessor.GetItem( ranges, i );
	}
}
