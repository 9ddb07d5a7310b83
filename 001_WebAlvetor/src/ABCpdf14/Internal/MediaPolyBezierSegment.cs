/*
 * Stores a run of cubic Bézier curves as a flat point list, three points per curve (two controls,
 * then an end), each curve starting where the previous one ended. Cloning copies or reuses the
 * list, AppendAbbreviated writes the curves as text, and UnionBounds grows a rectangle while
 * threading the current point along.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class MediaPolyBezierSegment : MediaPolySegment
    {
        public MediaPolyBezierSegment() { }

        public MediaPolyBezierSegment(IList<PointD> pts, bool isStroked) : base(pts, isStroked) { }

        public MediaPolyBezierSegment CloneWith(IList<PointD> pts)
        {
            return new MediaPolyBezierSegment(pts, IsStroked);
        }

        public MediaPolyBezierSegment CloneSegment()
        {
            // Arrays are copied into a new array and any other list into a new List, so changing
            // the clone's list leaves this one's untouched.
            IList<PointD> copy;
            if (Points == null)
            {
                copy = null;
            }
            else if (Points is PointD[] array)
            {
                copy = new PointD[array.Length];
                Array.Copy(array, (Array)copy, array.Length);
            }
            else
            {
                copy = new List<PointD>(Points);
            }

            return new MediaPolyBezierSegment(copy, IsStroked);
        }

        public override MediaSegment Clone()
        {
            return CloneSegment();
        }

        public override void AppendAbbreviated(StringBuilder builder, string prefix)
        {
            // Fewer than three points cannot make one curve, so nothing is written, not even the
            // prefix.
            if (Points != null && Points.Count >= 3)
            {
                builder.Append(prefix);
                builder.Append("c ");
                builder.Append(TextUtils.MakeString(Points[0]));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(Points[1]));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(Points[2]));
                // Each further full triple adds " c " and three points; with 7 points, points 3 to
                // 5 are written and point 6 is dropped.
                for (int i = 3; i + 3 <= Points.Count; i += 3)
                {
                    builder.Append(" c ");
                    builder.Append(TextUtils.MakeString(Points[i]));
                    builder.Append(' ');
                    builder.Append(TextUtils.MakeString(Points[i + 1]));
                    builder.Append(' ');
                    builder.Append(TextUtils.MakeString(Points[i + 2]));
                }
            }
        }

        public override PointD UnionBounds(ref RectD rect, PointD pt)
        {
            if (Points != null)
            {
                var i = 0;
                // Each curve is measured from pt, the previous curve's end; leftover points short
                // of a full triple are skipped.
                for (; i + 3 <= Points.Count; i += 3)
                {
                    var pt2 = Points[i + 2];
                    rect.Union(MediaBezierSegment.GetLocalExtremas(pt, Points[i], Points[i + 1], pt2));
                    pt = pt2;
                }
                // i is now a multiple of three, so Points[i - 1] is the last full curve's end;
                // with fewer than three points pt comes back unchanged.
                return i > 0 ? Points[i - 1] : pt;
            }
            else
            {
                return pt;
            }
        }
    }
}
