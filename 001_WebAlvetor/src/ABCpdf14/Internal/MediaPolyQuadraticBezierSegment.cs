/*
 * Stores a run of quadratic Bézier curves as a flat point list, two points per curve (a control,
 * then an end), each starting at the previous curve's end. UnionBounds threads that current point
 * through the list, and text output writes one "q" group per curve.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class MediaPolyQuadraticBezierSegment : MediaPolySegment
    {
        public MediaPolyQuadraticBezierSegment() { }

        public MediaPolyQuadraticBezierSegment(IList<PointD> pts, bool isStroked) : base(pts, isStroked) { }

        public MediaPolyQuadraticBezierSegment CloneWith(IList<PointD> pts)
        {
            return new MediaPolyQuadraticBezierSegment(pts, IsStroked);
        }

        public MediaPolyQuadraticBezierSegment CloneSegment()
        {
            // Arrays are copied into a new array and other lists into a new List, so the clone's
            // list can change without touching this one.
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

            return new MediaPolyQuadraticBezierSegment(copy, IsStroked);
        }

        public override MediaSegment Clone()
        {
            return CloneSegment();
        }

        public override void AppendAbbreviated(StringBuilder builder, string prefix)
        {
            if (Points != null && Points.Count >= 2)
            {
                builder.Append(prefix);
                builder.Append("q ");
                builder.Append(TextUtils.MakeString(Points[0]));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(Points[1]));
                // Each further full pair adds " q " and two points; with 5 points, pairs 0-1 and
                // 2-3 are written and point 4 is dropped.
                for (int i = 2; i + 2 <= Points.Count; i += 2)
                {
                    builder.Append(" q ");
                    builder.Append(TextUtils.MakeString(Points[i]));
                    builder.Append(' ');
                    builder.Append(TextUtils.MakeString(Points[i + 1]));
                }
            }
        }

        public override PointD UnionBounds(ref RectD rect, PointD pt)
        {
            if (Points != null)
            {
                var i = 0;
                for (; i + 2 <= Points.Count; i += 2)
                {
                    var pt2 = Points[i + 1];
                    // The rectangle grows by what GetLocalExtremas returns for start, control and
                    // end; an odd trailing point is skipped.
                    rect.Union(MediaQuadraticBezierSegment.GetLocalExtremas(pt, Points[i], pt2));
                    pt = pt2;
                }
                // i is now even, so Points[i - 1] is the last full curve's end; with fewer than
                // two points pt comes back unchanged.
                return i > 0 ? Points[i - 1] : pt;
            }
            else
            {
                return pt;
            }
        }
    }
}
