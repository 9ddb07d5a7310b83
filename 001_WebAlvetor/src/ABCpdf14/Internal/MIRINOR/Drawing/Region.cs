using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    /// <summary>
    /// An area in the manner of System.Drawing.Region: the intersection of the paths given to
    /// Intersect, or the whole plane while there are none.
    /// </summary>
    internal sealed class Region
    {
        private readonly List<GraphicsPath> paths = new List<GraphicsPath>();

        /// <summary>
        /// A copy of the given region, or the whole plane for null.
        /// </summary>
        public Region(Region region)
        {
            if (region != null)
                paths.AddRange(region.paths);
        }

        public void Intersect(GraphicsPath path)
        {
            paths.Add(path);
        }

        public bool IsVisible(PointV pt)
        {
            foreach (var path in paths)
                if (!path.IsVisible(pt))
                    return false;
            return true;
        }
    }
}
