/*
 * Chains clip states through Parent so that each point test applies every clip from the root down.
 * IsVisible scales the point by ClipPath.Scale and uses an intersected rectangle when every path
 * in the chain is a rectangle. Otherwise it falls back to a cached Region, built from the parent's
 * region intersected with this path.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;

namespace WebAlvetor.ABCpdf12.Operations {
	internal sealed class ClipState {
		// normally a linked list, so null is the end
		public ClipState Parent;
		public ClipPath ClipPath;
		private Region _region;
		private bool _calcedRect;
		private RectV? _rect;

		public ClipState(ClipState parent) {
			Parent = parent;
		}

		public bool IsVisible(PointV pt) {
			pt.X *= ClipPath.Scale;
			pt.Y *= ClipPath.Scale;
			var r = GetClipRect();
			if (r != null) {
				RectV r1 = r.Value;
				double err = PDFLimits.Epsilon;
				// A rectangle narrower or shorter than Epsilon hides every point.
				if (Math.Abs(r1.Width) < err || Math.Abs(r1.Height) < err) return false;
				return r1.Contains(pt);
			}
			var region = GetRegion();
			return (region == null || region.IsVisible(pt));
		}

		private Region GetRegion() {
			if (_region == null) {
				if (Parent == null) {
					_region = new Region();
				}
				else {
					_region = Parent.GetRegion().Clone();
				}
				if (ClipPath.GraphicsPath != null)
					_region.Intersect(ClipPath.GraphicsPath);
			}
			return _region;
		}

		private RectV? GetClipRect() {
			// The result is marked as computed only once a path exists; a null parent rectangle or
			// a non-rectangular path leaves it null, which forces the region test.
			if (!_calcedRect) {
				if (ClipPath.GraphicsPath != null) {
					if (Parent == null) {
						_rect = ClipPath.GraphicsRect;
					}
					else if (Parent.GetClipRect() != null) {
						if (ClipPath.GraphicsRect != null) {
							var p = Parent.GetClipRect().Value;
							var c = ClipPath.GraphicsRect.Value;
							p.Intersect(c);
							_rect = p;
						}
					}
					_calcedRect = true;
				}
			}
			return _rect;
		}
	}
}
