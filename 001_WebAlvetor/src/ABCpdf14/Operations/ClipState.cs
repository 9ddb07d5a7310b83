/*
 * Holds a chain of clip paths in which each state narrows its parent, and answers whether a point
 * lies inside all of them. When every path in the chain is a rectangle, the test uses their
 * intersected rectangle. Otherwise it uses a Region copied from the parent's region and
 * intersected with this path.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Objects;

// clipping state - inheritable and cumulative
namespace WebAlvetor.ABCpdf14.Operations {
	internal sealed class ClipState {
		public ClipState Parent;
		public ClipPath ClipPath;
		public ClipState(ClipState parent) {
			Parent = parent;
		}
		Region _region;
		Region Region {
			get {
				if (_region == null) {
					_region = new Region(Parent == null ? null : Parent.Region);
					if (ClipPath.GraphicsPath != null) _region.Intersect(ClipPath.GraphicsPath);
				}
				return _region;
			}
		}
		bool _rectFound;
		RectV? _rect;
		/// <summary>
		/// Stays null when this path or any ancestor path is not a rectangle, which sends IsVisible
		/// to Region. A rectangle with zero width or height makes IsVisible return false for every
		/// point.
		/// </summary>
		RectV? Rect {
			get {
				if (!_rectFound) {
					if (ClipPath.GraphicsPath != null) {
						if (Parent == null) _rect = ClipPath.GraphicsRect;
						else {
							if (Parent.Rect != null) {
								if (ClipPath.GraphicsRect != null) {
									var r = Parent.Rect.Value;
									r.Intersect(ClipPath.GraphicsRect.Value);
									_rect = r;
								}
							}
						}
						_rectFound = true;
					}
				}
				return _rect;
			}
		}
		public bool IsVisible(PointV pt) {
			// Path points were multiplied by ClipPath.Scale, so the query point is scaled the same
			// way.
			pt.X *= ClipPath.Scale;
			pt.Y *= ClipPath.Scale;
			if (Rect != null) {
				var r = Rect.Value;
				var epsilon = PDFLimits.Epsilon;
				return Math.Abs(r.Width) >= epsilon && Math.Abs(r.Height) >= epsilon && r.Contains(pt);
			}
			return Region == null || Region.IsVisible(pt);
		}
	}
}
