/*
 * Tracks nested clipping as a chain of states, each intersecting its parent's clip with its own
 * ClipPath, and answers whether a point stays visible. IsVisible scales the point by 100 to match
 * ClipPath.Scale coordinates. It then uses the intersected rectangle when every path in the chain
 * is a plain rectangle, and the full region otherwise. Both results are built lazily on first use
 * and cached.
 */
namespace WebAlvetor.ABCpdf13.Operations
{
    using System;
    using WebAlvetor.ABCpdf14.Internal.Drawing;
    using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;

    internal sealed class ClipState
    {
        private GraphicsPath _gp;
        private Region _gr;
        private bool _gi;
        /// <summary>
        /// _gi records that _gj has been worked out, since a null _gj is also a valid cached
        /// result.
        /// </summary>
        private RectV? _gj;
        public ClipState Parent;
        public ClipPath ClipPath;


        public ClipState(ClipState parent)
        {
            this.Parent = parent;
        }


        public bool IsVisible(PointV pt)
        {
            pt.X *= 100.0;
            pt.Y *= 100.0;
            if (this.GraphicsRect.HasValue)
            {
                var r = this.GraphicsRect.Value;
                var eps = WebAlvetor.ABCpdf13.Atoms.PDFLimits.Epsilon;
                // A rectangle narrower or shorter than Epsilon hides every point.
                return
                    Math.Abs(r.Width) >= eps &&
                    Math.Abs(r.Height) >= eps &&
                    r.Contains(pt);
            }
            return
                this.GraphicsRegion == null ||
                this.GraphicsRegion.IsVisible(pt);
        }


        private Region GraphicsRegion
        {
            get
            {
                if (_gr == null)
                {
                    // Each region starts from the parent's, so nested clips accumulate; a path
                    // that failed to parse leaves the inherited region unchanged.
                    _gr = new Region(this.Parent == null ?
                        null : this.Parent.GraphicsRegion);
                    if (this.ClipPath.GraphicsPath != null)
                    {
                        _gr.Intersect(this.ClipPath.GraphicsPath);
                    }
                }
                return _gr;
            }
        }


        private RectV? GraphicsRect
        {
            get
            {
                // The result is cached only once the path exists; it stays null when the parent or
                // this path is not rectangular, which sends IsVisible to the region.
                if (!_gi && this.ClipPath.GraphicsPath != null)
                {
                    if (this.Parent == null)
                    {
                        _gj = this.ClipPath.GraphicsRect;
                    }
                    else if (this.Parent.GraphicsRect.HasValue)
                    {
                        if (this.ClipPath.GraphicsRect.HasValue)
                        {
                            RectV r = this.Parent.GraphicsRect.Value;
                            r.Intersect(this.ClipPath.GraphicsRect.Value);
                            _gj = r;
                        }
                    }
                    _gi = true;
                }
                return _gj;
            }
        }
    }
}
