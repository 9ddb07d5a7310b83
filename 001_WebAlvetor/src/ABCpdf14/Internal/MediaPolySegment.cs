/*
 * Base for segments holding a list of points; EndPoint gives the last listed point, or null when
 * the list is null or empty.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal abstract class MediaPolySegment : MediaSegment
    {
        public IList<PointD> Points;

        public MediaPolySegment() { }

        public MediaPolySegment(IList<PointD> pts, bool isStroked)
        {
            Points = pts;
            IsStroked = isStroked;
        }

        public override PointD? EndPoint
        {
            get
            {
                // For the curve subclasses this is the final listed point, whether or not it
                // completes a curve.
                if (Points != null && Points.Count > 0)
                {
                    return Points[Points.Count - 1];
                }
                return null;
            }
        }
    }
}
