/*
 * Chains clip states so that each one's region is its parent's region intersected with its own
 * clip path, computed once on first use and then cached. Visibility tests scale the point by
 * ClipPath.Scale to match the path coordinates, and ClipPath must be set before the first test.
 */
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf10.Operations
{
    internal sealed class ClipState
    {
        public ClipState Parent;
        public ClipPath ClipPath;
        Region mRegion;

        public ClipState(ClipState parent)
{
            Parent = parent;
        }

        public bool IsVisible(PointV pt)
        {
            Region r = GetRegion();
            if (r == null)
            {
                return true;
            }
            pt.X *= ClipPath.Scale;
            pt.Y *= ClipPath.Scale;
            return r.IsVisible(pt);
        }

        Region GetRegion()
        {
            if (mRegion == null)
            {
                if (Parent == null)
                {
                    mRegion = new Region();
                }
                else
                {
                    // The clone keeps the intersection from changing the parent's cached region.
                    mRegion = Parent.GetRegion().Clone();
                }
                if (ClipPath.GraphicsPath != null)
                {
                    mRegion.Intersect(ClipPath.GraphicsPath);
                }
            }
            return mRegion;
        }
    }
}
