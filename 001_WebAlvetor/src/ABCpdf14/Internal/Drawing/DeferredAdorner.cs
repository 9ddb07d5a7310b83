/*
 * Records drawing commands into an in-memory GraphicsPathV instead of sending them straight to the
 * Content. Flush replays the recording onto the Content given at construction and then clears it.
 * Draw(GraphicsPathV) appends the recording to another path without clearing it. Replay walks the
 * path item by item, turning start points, lines and Béziers back into MoveTo, LineTo and BezierTo
 * calls. It emits ClosePath after each segment that closes its subpath.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    internal class DeferredAdorner : PathAdorner
    {
        public DeferredAdorner(Content content) : base(content)
        {
        }

        public override void MoveTo(double x, double y)
        {
            Path.MoveTo(new(x, y));
        }

        public override void LineTo(double x, double y)
        {
            Path.LineTo(new(x, y));
        }

        public override void BezierTo(double ctrl0x, double ctrl0y, double ctrl1x, double ctrl1y, double x, double y)
        {
            Path.BezierTo(new(ctrl0x, ctrl0y), new(ctrl1x, ctrl1y), new(x, y));
        }

        public override void BezierToUsingCurrent(double ctrl1x, double ctrl1y, double x, double y)
        {
            // The first control point is the current point, so the curve's first handle sits where
            // the curve starts.
            Path.BezierTo(Path.GetLastPoint(), new(ctrl1x, ctrl1y), new(x, y));
        }

        public override void Rect(double x, double y, double w, double h)
        {
            Path.AddRect(new RectV(x, y, w, h));
        }

        public override void ClosePath()
        {
            Path.CloseSubpath();
        }

        public override void Flush()
        {
            // With no Content nothing is drawn and Path is not reset, so the recorded commands
            // stay in Path.
            if (Content == null)
                return;
            Draw(Content);
            // Resetting after replay keeps a later Flush from drawing the same segments again.
            Path.Reset();
        }

        public void Draw(Content content)
        {
            // The loop below is a do/while that reads the first item before any MoveNext, so an
            // empty path has to be rejected here.
            if (Path.IsEmpty)
                return;
            GraphicsPathItem pathItem = new GraphicsPathItem(Path);
            do
            {
                switch (pathItem.Type)
                {
                    case GraphicsPathV.PointType.Start:
                        {
                            var pt = pathItem.Pt2;
                            content.MoveTo(pt.X, pt.Y);
                            break;
                        }
                    case GraphicsPathV.PointType.Line:
                        {
                            var pt = pathItem.Pt2;
                            content.LineTo(pt.X, pt.Y);
                            // Closure is kept as a flag on the segment that ends a subpath, so the
                            // close command follows that segment's LineTo.
                            if (pathItem.IsClosed)
                                content.ClosePath();
                            break;
                        }
                    case GraphicsPathV.PointType.Bezier:
                        {
                            var pt0 = pathItem.Ctl0;
                            var pt1 = pathItem.Ctl1;
                            var pt2 = pathItem.Pt2;
                            content.BezierTo(pt0.X, pt0.Y, pt1.X, pt1.Y, pt2.X, pt2.Y);
                            if (pathItem.IsClosed)
                                content.ClosePath();
                            break;                            
                        }
                }
            }
            while (pathItem.MoveNext());
        }

        public void Draw(GraphicsPathV graphics)
        {
            // Unlike Flush, this leaves Path intact.
            graphics.Append(Path);
        }

        //=========================================================================================================
        //	Fields/Properties
        //=========================================================================================================

        public GraphicsPathV Path = new();
    }
}
