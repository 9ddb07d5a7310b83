/*
 * Adapts a list of any element type to read-only RectV access: each indexer call has the accessor
 * convert one element, and Count is the list's count.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct AccessibleRect<RectT> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IRectAccessor<RectT> rectAccessor;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<RectT> rects;

	public AccessibleRect( IRectAccessor<RectT> accessor, IList<RectT> list ) {
		rectAccessor = accessor;
		rects = list;
	}

	public int Count {
		get => rects.Count;
	}

	public RectV this[ int i ] {
		get => rectAccessor.GetItem( rects, i );
	}
}
