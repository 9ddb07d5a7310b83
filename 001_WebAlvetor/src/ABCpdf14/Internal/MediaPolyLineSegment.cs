/*
 * Stores a run of straight lines as a point list, each point ending one line that starts at the
 * previous point. Cloning, text output and bounds follow the other poly segments, with one point
 * per step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class MediaPolyLineSegment : MediaPolySegment
    {
        public MediaPolyLineSegment() { }

        public MediaPolyLineSegment(IList<PointD> pts, bool isStroked) : base(pts, isStroked) { }

        public MediaPolyLineSegment CloneWith(IList<PointD> pts)
        {
            return new MediaPolyLineSegment(pts, IsStroked);
        }

        public MediaPolyLineSegment CloneSegment()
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

            return new MediaPolyLineSegment(copy, IsStroked);
        }

        public override MediaSegment Clone()
        {
            return CloneSegment();
        }

        public override void AppendAbbreviated(StringBuilder builder, string prefix)
        {
            // Writes "l p0", then " l pi" for each later point; a null or empty list writes
            // nothing, not even the prefix.
            if (Points != null && Points.Count > 0)
            {
                builder.Append(prefix);
                builder.Append("l ");
                builder.Append(TextUtils.MakeString(Points[0]));
                for (var i = 1; i < Points.Count; ++i)
                {
                    builder.Append(" l ");
                    builder.Append(TextUtils.MakeString(Points[i]));
                }
            }
        }

        public override PointD UnionBounds(ref RectD rect, PointD pt)
        {
            if (Points != null)
            {
                var i = 0;
                // Only the listed points are added; the incoming start point pt is not unioned
                // here.
                for (; i < Points.Count; ++i)
                {
                    rect.Union(Points[i]);
                }
                // Returns the last point, or pt unchanged when the list is empty.
                return i > 0 ? Points[i - 1] : pt;
            }
            else
            {
                return pt;
            }
        }
    }
}
