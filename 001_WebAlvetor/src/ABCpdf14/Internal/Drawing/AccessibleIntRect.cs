/*
 * Exposes a list of any element type as RectVInt values: Count comes from the list, and each
 * indexed read asks the accessor to convert that element.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct AccessibleIntRect<RectT> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IRectIntAccessor<RectT> rectAccessor;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<RectT> rects;

	/// <summary>
	/// Only the list reference is stored, so later changes to the list are seen by later reads.
	/// </summary>
	public AccessibleIntRect( IRectIntAccessor<RectT> accessor, IList<RectT> list ) {
		rectAccessor = accessor;
		rects = list;
	}

	public int Count {
		get => rects.Count;
	}

	public RectVInt this[ int i ] {
		get => rectAccessor.GetItem( rects, i );
	}
}
