/*
 * Reads a list of any element type as ColorV values by handing the list and index to an accessor
 * on each read, without building a converted copy.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

[StructLayout( LayoutKind.Auto )]
internal struct AccessibleColor<ColorT> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IColorAccessor<ColorT> colorAccessor;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<ColorT> colors;

	public AccessibleColor( IColorAccessor<ColorT> accessor, IList<ColorT> list ) {
		colorAccessor = accessor;
		colors = list;
	}

	public int Count {
		get => colors.Count;
	}

	/// <summary>
	/// The element is converted anew on every call and nothing is cached.
	/// </summary>
	public ColorV this[ int i ] {
		get => colorAccessor.GetItem( colors, i );
	}
}
