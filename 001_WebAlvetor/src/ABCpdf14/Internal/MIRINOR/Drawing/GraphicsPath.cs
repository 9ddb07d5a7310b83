/*
 * Records figures as two parallel lists, one of points and one of GDI+-style type bytes, and
 * answers hit tests by flattening them. When a new segment starts at the figure's last point,
 * AddLine and AddBezier reuse that point, so the segments chain into one figure. StartFigure and
 * CloseFigure make the next segment open a new figure with a type 0 point. Flatten turns the
 * records into polygons, cutting each Bezier into 16 lines, and IsVisible runs one even-odd
 * crossing test over all of them together.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    /// <summary>
    /// A path of figures in the manner of System.Drawing.Drawing2D.GraphicsPath, held in doubles.
    /// Point types follow GDI+: 0 start, 1 line, 3 Bezier, with 128 marking the point that closes
    /// a figure.
    /// </summary>
    internal sealed class GraphicsPath
    {
        private readonly List<PointV> points = new List<PointV>();
        /// <summary>
        /// Kept the same length as points; entry i describes point i.
        /// </summary>
        private readonly List<byte> types = new List<byte>();
        private bool startFigure = true;

        public int PointCount { get { return points.Count; } }
        public PointV[] PathPoints { get { return points.ToArray(); } }
        public byte[] PathTypes { get { return types.ToArray(); } }

        public void StartFigure()
        {
            startFigure = true;
        }

        public void CloseFigure()
        {
            if (types.Count > 0)
                types[types.Count - 1] |= 128;
            startFigure = true;
        }

        private void AddStart(PointV pt)
        {
            // A segment joins the figure's last point; a new figure or a gap begins with a start point.
            if (startFigure || points.Count == 0 || points[points.Count - 1] != pt)
            {
                points.Add(pt);
                // A count of 1 here means this is the path's first point. Example: AddLine(a,b)
                // then AddLine(c,d) with c not equal to b and no StartFigure gives c type 1, a
                // line from b to c inside the same figure.
                types.Add(startFigure || points.Count == 1 ? (byte)0 : (byte)1);
            }
            startFigure = false;
        }

        public void AddLine(PointV pt1, PointV pt2)
        {
            AddStart(pt1);
            points.Add(pt2);
            types.Add(1);
        }

        public void AddBezier(PointV pt1, PointV pt2, PointV pt3, PointV pt4)
        {
            AddStart(pt1);
            points.Add(pt2); types.Add(3);
            points.Add(pt3); types.Add(3);
            points.Add(pt4); types.Add(3);
        }

        /// <summary>
        /// Figures as closed polygons, Bezier segments flattened into lines.
        /// </summary>
        internal List<List<PointV>> Flatten()
        {
            var figures = new List<List<PointV>>();
            List<PointV> figure = null;
            for (int i = 0; i < points.Count; i++)
            {
                // The mask drops the 128 close flag, so a closed point still reads as 0, 1 or 3.
                int type = types[i] & 7;
                if (type == 0 || figure == null)
                {
                    figure = new List<PointV>();
                    figures.Add(figure);
                    figure.Add(points[i]);
                }
                else if (type == 3 && i + 2 < points.Count)
                {
                    // i - 1 exists because a figure is already open, so p0 is the segment's start
                    // point.
                    PointV p0 = points[i - 1], p1 = points[i], p2 = points[i + 1], p3 = points[i + 2];
                    const int steps = 16;
                    for (int s = 1; s <= steps; s++)
                    {
                        double t = (double)s / steps, u = 1 - t;
                        // This is the cubic Bernstein form. s starts at 1 so p0, already in the
                        // figure, is not added twice, and s = 16 gives t = 1, landing exactly on
                        // p3.
                        figure.Add(u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3);
                    }
                    i += 2;
                }
                else
                    figure.Add(points[i]);
            }
            return figures;
        }

        /// <summary>
        /// Alternate (even-odd) fill, the GDI+ default.
        /// </summary>
        public bool IsVisible(PointV pt)
        {
            bool inside = false;
            foreach (var figure in Flatten())
            {
                // j trails i, starting at the last point, so the edge from last to first closes
                // every polygon, marked closed or not.
                for (int i = 0, j = figure.Count - 1; i < figure.Count; j = i++)
                {
                    PointV a = figure[i], b = figure[j];
                    // The edge counts when one end is above pt.Y and the other is not, and pt lies
                    // left of the crossing; that straddle check also keeps b.Y - a.Y from being
                    // zero. Example: edge (0,0)-(0,10) and pt (-1,5) give a crossing at x 0, so
                    // inside flips.
                    if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
                        inside = !inside;
                }
            }
            // Because inside is never reset between figures, a point covered by two overlapping
            // figures comes out false.
            return inside;
        }
    }
}
