/*
 * Base for visual definition tags, which report bounds and answer hit tests for a given ratio and
 * context. The protected helpers work on an integer rectangle: they transform it by a matrix or
 * test a point or rectangle against it.
 */
namespace WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
#region SwfVisualTag class
/*
Purpose: SWF visual definition tag.
*/
internal abstract class SwfVisualTag:SwfDefinitionTag {
	#region Public:

	#region Virtual methods:
public abstract RefRectD GetBounds (SwfContext context, ushort ratio, MatrixD matrix);
public abstract bool HitTest (SwfContext context, ushort ratio, double x, double y);
public abstract bool HitTest (SwfContext context, ushort ratio, RefRectD rect);
	#endregion

	#endregion

	#region Protected:

	#region Constructors:
protected SwfVisualTag () {}
	#endregion

	#region Methods:
protected RefRectD GetBounds (RectI bounds, MatrixD matrix) {
	if (matrix == null) return new RefRectD (bounds);
	// A null matrix returns the bounds unchanged, and a matrix that is not well invertible gives
	// null instead of bounds.
	if (!matrix.IsVeryInvertible) return null;
	RefRectD rect = new RefRectD ();
	matrix.GetRectBounds (bounds.X, bounds.Y, bounds.Width, bounds.Height,
		out rect.X, out rect.Y, out rect.Width, out rect.Height);
	return rect;
}

protected bool HitTest (RectI bounds, double x, double y) {
	// Half-open test: with Left 0 and Right 10, x = 0 hits and x = 10 misses.
	return ( x >= bounds.Left && x < bounds.Right
		  && y >= bounds.Top  && y < bounds.Bottom );
}

protected bool HitTest (RectI bounds, RefRectD rect) {
	double rl = rect.X,
	       rr = rect.X + rect.Width;
	// Swapping the edges handles a negative width or height. The overlap test below is strict, so
	// rectangles that only touch do not hit.
	if (rl > rr) {double d = rl; rl = rr; rr = d;}
	double rt = rect.Y,
	       rb = rect.Y + rect.Height;
	if (rt > rb) {double d = rt; rt = rb; rb = d;}

	return ( rl < bounds.Right  &&
	         rr > bounds.Left   &&
	         rt < bounds.Bottom &&
	         rb > bounds.Top    );
}
	#endregion

	#endregion
}
#endregion
