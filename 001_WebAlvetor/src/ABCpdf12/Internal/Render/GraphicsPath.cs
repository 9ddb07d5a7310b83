/*
 * Records a vector path as an ordered list of constructs: Start and Rectangle begin a subpath at
 * their X and Y, while Line and Curve are edges that run from the previous construct's end point
 * to their own. MoveTo, AddLine, AddCurve, AddRectangle and Close append to the list, and the
 * latest Start or Rectangle is kept as the current subpath so that Close knows where to return.
 * The reading methods walk the list in order and carry the previous end point along as the current
 * point. GetBounds measures the extent, optionally through a matrix; IsContainedIn tests that
 * extent against a clip rectangle; ToRect recognises paths that trace an axis-aligned rectangle.
 * Clone and Equals take a start point for paths whose first construct is an edge, so a copy can be
 * anchored at an explicit Start and later compared with its source.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Render;

internal sealed class GraphicsPath
{
    /// <summary>
    /// Constructs in drawing order; each edge starts at the end point of the entry before it.
    /// </summary>
    private List<IConstruct> constructs;
    /// <summary>
    /// Latest Start or Rectangle, the point Close returns to; null until MoveTo or AddRectangle is
    /// called, and again after Clear.
    /// </summary>
    private Subpath currentSubpath;
    public GraphicsPath()
    {
        constructs = new List<IConstruct>();
    }
    public int Count { get { return constructs.Count; } }
    /// <summary>
    /// The end point of this construct is the path's current point.
    /// </summary>
    public IConstruct End { get { return constructs.Count > 0 ? constructs[constructs.Count - 1] : null; } }
    public IConstruct this[int index] { get { return constructs[index]; } }
    public void Clear()
    {
        // Clear.
        constructs.Clear();
        currentSubpath = null;
    }
    /// <summary>
    /// Copies every construct. When the first construct is an edge with no subpath before it, a
    /// Start at start is put in front so the copy stands on its own; for example [Line(5,0),
    /// Line(5,5)] with start (0,0) becomes [Start(0,0), Line(5,0), Line(5,5)].
    /// </summary>
    public GraphicsPath Clone(PointD start)
    {
        // Create new builder.
        GraphicsPath path = new GraphicsPath();
        if (constructs.Count <= 0)
        {
            // Nothing.
            return path;
        }
        // Optimize count.
        IConstruct construct = constructs[0];
        // Capacity is set up front so the list grows only once; one extra slot is needed when a
        // Start is prepended.
        if (construct is Subpath)
        {
            if (path.constructs.Capacity < constructs.Count)
            {
                path.constructs.Capacity = constructs.Count;
            }
        }
        else
        {
            if (path.constructs.Capacity < constructs.Count + 1)
            {
                path.constructs.Capacity = constructs.Count + 1;
            }
            path.constructs.Add(new Start(start.X, start.Y));
        }
        // Iterate.
        for (int i = 0; i < constructs.Count; i++)
        {
            construct = constructs[i];
            // This is a reference comparison, since IConstruct has no operator overload, so only
            // the very object that is this path's currentSubpath is matched; its copy becomes the
            // copy's currentSubpath, so Close on the copy returns to the copy's own object.
            if (construct != currentSubpath)
            {
                path.constructs.Add(construct.Clone());
            }
            else
            {
                path.constructs.Add(path.currentSubpath = ((Subpath)construct).Clone());
            }
        }
        return path;
    }
    /// <summary>
    /// Mirrors Clone(start): when other begins with an edge, this path must begin with a Start at
    /// exactly start, and the rest is compared one to one with other, offset by that leading entry.
    /// So a path made by Clone(start) compares equal to its source when the same start is given.
    /// </summary>
    public bool Equals(GraphicsPath other, PointD start)
    {
        // Check.
        int i = 0;
        if (other.constructs.Count > 0 && !(other.constructs[0] is Subpath))
        {
            if (constructs.Count <= 0)
            {
                // No start point.
                return false;
            }
            Start startPoint = constructs[0] as Start;
            if (startPoint == null || startPoint.X != start.X || startPoint.Y != start.Y)
            {
                // Wrong start point.
                return false;
            }
            // Good.
            i = 1;
        }
        // With the offset i at 0 or 1, the lengths must differ by exactly i; this also keeps j in
        // range in the loop below.
        if (constructs.Count != other.constructs.Count + i)
        {
            // Different lengths.
            return false;
        }
        int j = 0;
        while (i < constructs.Count)
        {
            // Equality means same type and exactly equal coordinates; an Edge never equals a
            // Subpath, because each override casts with as and returns false on null.
            if (!constructs[i].Equals(other.constructs[j]))
            {
                // Not equal.
                return false;
            }
            ++i;
            j++;
        }
        return true;
    }
    /// <summary>
    /// Tests whether the path's bounds, mapped into the clip's coordinate space, lie inside
    /// clipRect. clipInverse is a cache held by the caller: it is filled with the inverse of
    /// clipTransform the first time it is needed and reused on later calls.
    /// </summary>
    public bool IsContainedIn(MatrixD pathTransform, MatrixD clipTransform, ref MatrixD clipInverse, RefRectD clipRect)
    {
        if (constructs.Count <= 0)
        {
            // No path.
            return false;
        }
        // Equal transforms mean path and clip already share coordinates, so the bounds are taken
        // untransformed.
        if (pathTransform.Equals(clipTransform))
        {
            pathTransform = null;
        }
        else
        {
            if (clipInverse == null)
            {
                clipInverse = clipTransform.Clone();
                clipInverse.Invert();
            }
            // Combines the inverted clip transform with the path transform so that path points
            // land in clip space.
            pathTransform = new MatrixD(clipInverse, pathTransform);
        }
        // Path contents.
        RefRectD bounds = GetBounds(pathTransform, default);
        // Bounds start from the default point, so a leading edge with no Start is measured from
        // the origin. A path of only Start constructs has no bounds and counts as contained. The
        // tolerances are the smallest positive double either way, so edges that touch the clip
        // exactly pass, but rounding error does not.
        return (bounds == null || (bounds.X - clipRect.X >= -5e-324 && bounds.Y - clipRect.Y >= -5e-324 && bounds.X + bounds.Width - (clipRect.X + clipRect.Width) <= double.Epsilon && bounds.Y + bounds.Height - (clipRect.Y + clipRect.Height) <= double.Epsilon));
    }
    /// <summary>
    /// Returns the axis-aligned rectangle the path traces, or null for any other shape. The
    /// accepted shapes are a single Rectangle; three lines from start with an implied closing side;
    /// a Start plus three lines; four lines whose last returns to start; and a Start plus four
    /// lines whose last returns to the Start point.
    /// </summary>
    public RefRectD ToRect(PointD start)
    {
        if (constructs.Count <= 0)
        {
            // Nothing.
            return null;
        }
        if (constructs.Count == 1)
        {
            // Maybe.
            Rectangle rect = constructs[0] as Rectangle;
            // Normalised, so a negative width or height becomes positive.
            return rect == null ? null : GetPositiveRect(rect.X, rect.Y, rect.Width, rect.Height);
        }
        // Check path.
        int first = 0;
        // Four or five constructs may hold a leading Start and an explicit closing line; five with
        // no Start is one edge too many.
        if (constructs.Count == 4 || constructs.Count == 5)
        {
            Start startPoint = constructs[0] as Start;
            if (startPoint != null)
            {
                // Initial point is set, so must end there.
                start.X = startPoint.X;
                start.Y = startPoint.Y;
                first = 1;
            }
            else if (constructs.Count >= 5)
            {
                // No return to start.
                return null;
            }
            // Only when four edges are present is there a closing line to check; with a Start plus
            // three lines, the fourth side is implied.
            if (constructs.Count - first >= 4)
            {
                Line closing = constructs[first + 3] as Line;
                if (closing == null || closing.EndX != start.X || closing.EndY != start.Y)
                {
                    // Not a return to the start.
                    return null;
                }
            }
        }
        else if (constructs.Count != 3)
        {
            // Count wrong.
            return null;
        }
        // Corner test, traced for start (0,0) and lines to (10,0), (10,5), (0,5): the first edge
        // keeps Y, so sameY holds; the third end has X 0 as required, so oppositeY is 5 and
        // oppositeX stays 10; the second edge must then end at (10,5), and the result is
        // (0,0,10,5).
        Line line = constructs[first] as Line;
        if (line == null)
        {
            // Not a line.
            return null;
        }
        double oppositeX = line.EndX;
        double oppositeY = line.EndY;
        bool sameX = StaticMath.DoubleIsZero(oppositeX - start.X);
        bool sameY = StaticMath.DoubleIsZero(oppositeY - start.Y);
        // The first edge must be vertical or horizontal; when it has zero length, both flags are
        // set.
        if (!sameX && !sameY)
        {
            // Not a rect.
            return null;
        }
        line = constructs[first + 2] as Line;
        if (line == null)
        {
            // Not a line.
            return null;
        }
        // A vertical first edge means the third corner must be level with start, and its X gives
        // the far side, unless the first edge had no length.
        if (sameX)
        {
            if (!StaticMath.DoubleIsZero(line.EndY - start.Y))
            {
                // Not a rect.
                return null;
            }
            oppositeX = sameY ? start.X : line.EndX;
        }
        // A horizontal first edge means the third corner must share start's X, and its Y gives the
        // far side.
        if (sameY)
        {
            if (!StaticMath.DoubleIsZero(line.EndX - start.X))
            {
                // Not a rect.
                return null;
            }
            oppositeY = sameX ? start.Y : line.EndY;
        }
        line = constructs[first + 1] as Line;
        if (line == null)
        {
            // Not a line.
            return null;
        }
        // The second edge must end at the corner diagonally opposite start.
        if (!StaticMath.DoubleIsZero(oppositeX - line.EndX) || !StaticMath.DoubleIsZero(oppositeY - line.EndY))
        {
            // Not a rect.
            return null;
        }
        // Make rect.
        return GetPositiveRect(start.X, start.Y, oppositeX - start.X, oppositeY - start.Y);
    }
    /// <summary>
    /// Builds a rect with non-negative size by moving the origin back for a negative extent; for
    /// example (10, 5, -4, -2) gives X 6, Y 3, width 4 and height 2.
    /// </summary>
    public static RefRectD GetPositiveRect(double x, double y, double width, double height)
    {
        // Create.
        RefRectD rect = new RefRectD();
        if (width < 0d)
        {
            // Flip.
            rect.X = x + width;
            rect.Width = -width;
        }
        else
        {
            // None.
            rect.X = x;
            rect.Width = width;
        }
        if (height < 0d)
        {
            // Flip.
            rect.Y = y + height;
            rect.Height = -height;
        }
        else
        {
            // None.
            rect.Y = y;
            rect.Height = height;
        }
        return rect;
    }
    /// <summary>
    /// Unions the extents of all constructs, walking from current, the point before the first
    /// construct; each construct's end then becomes current for the next one. With a transform,
    /// each piece is bounded through the matrix; without one, coordinates are used as they are.
    /// Start constructs only move current and add nothing, so a path of only Starts returns null.
    /// </summary>
    public RefRectD GetBounds(MatrixD transform, PointD current)
    {
        if (constructs.Count <= 0)
        {
            // Nothing.
            return null;
        }
        // Find extent.
        RefRectD bounds = null;
        for (int i = 0; i < constructs.Count; i++)
        {
            // Get construct.
            IConstruct construct = constructs[i];
            switch (construct.ConstructType)
            {
                case ConstructType.Line:
                    {
                        // Line.
                        if (transform == null)
                        {
                            // We need to union with start point, too.
                            if (bounds == null)
                            {
                                // Start.
                                bounds = new RefRectD(current.X, current.Y, 0.0, 0.0);
                            }
                            else
                            {
                                // Union.
                                bounds.Union(current.X, current.Y);
                            }
                            bounds.Union(construct.EndX, construct.EndY);
                        }
                        else
                        {
                            // Transformed, which will get all we need.
                            transform.GetLineBounds(current.X, current.Y, construct.EndX, construct.EndY, out double x, out double y, out double width, out double height);
                            if (bounds == null)
                            {
                                bounds = new RefRectD(x, y, width, height);
                            }
                            else
                            {
                                bounds.Union(x, y, width, height);
                            }
                        }
                        break;
                    }
                case ConstructType.Curve:
                    {
                        // Curve.
                        Curve curve = (Curve)construct;
                        double x;
                        double y;
                        double width;
                        double height;
                        // Without a matrix, the X and Y ranges of the Bezier from current through
                        // both controls to the end are found separately and give origin and
                        // extent.
                        if (transform == null)
                        {
                            // Simple.
                            RefRectD.GetBezierBounds(current.X, curve.ControlX0, curve.ControlX1, curve.EndX, out x, out width);
                            RefRectD.GetBezierBounds(current.Y, curve.ControlY0, curve.ControlY1, curve.EndY, out y, out height);
                        }
                        else
                        {
                            // Transformed.
                            transform.GetBezierBounds(current.X, current.Y, curve.ControlX0, curve.ControlY0, curve.ControlX1, curve.ControlY1, curve.EndX, curve.EndY, out x, out y, out width, out height);
                        }
                        // New.
                        if (bounds == null)
                        {
                            bounds = new RefRectD(x, y, width, height);
                        }
                        else
                        {
                            bounds.Union(x, y, width, height);
                        }
                        break;
                    }
                case ConstructType.Rectangle:
                    {
                        // Rectangle.
                        Rectangle rect = (Rectangle)construct;
                        if (transform == null)
                        {
                            // Simple
                            if (bounds == null)
                            {
                                // A Rectangle uses its own origin and size, not current; after it,
                                // current becomes the rectangle's X and Y.
                                bounds = new RefRectD(rect.X, rect.Y, rect.Width, rect.Height);
                            }
                            else
                            {
                                bounds.Union(rect.X, rect.Y, rect.Width, rect.Height);
                            }
                        }
                        else
                        {
                            // Transformed.
                            transform.GetRectBounds(rect.X, rect.Y, rect.Width, rect.Height, out double x, out double y, out double width, out double height);
                            if (bounds == null)
                            {
                                bounds = new RefRectD(x, y, width, height);
                            }
                            else
                            {
                                bounds.Union(x, y, width, height);
                            }
                        }
                        break;
                    }
            }
            // Next.
            current.X = construct.EndX;
            current.Y = construct.EndY;
        }
        return bounds;
    }
    /// <summary>
    /// A Rectangle is a whole subpath and becomes the point Close returns to.
    /// </summary>
    public void AddRectangle(double x, double y, double width, double height)
    {
        // Add rect.
        constructs.Add(currentSubpath = new Rectangle(x, y, width, height));
    }
    /// <summary>
    /// Adds a straight edge back to the current subpath's point unless the last construct already
    /// ends there, compared exactly. It does nothing before MoveTo or AddRectangle has been called.
    /// </summary>
    public void Close()
    {
        // Close path.
        if (currentSubpath == null)
        {
            // Nothing.
            return;
        }
        IConstruct last = constructs[constructs.Count - 1];
        if (last.EndX == currentSubpath.X && last.EndY == currentSubpath.Y)
        {
            // Already closed.
            return;
        }
        constructs.Add(new Line(currentSubpath.X, currentSubpath.Y));
    }
    /// <summary>
    /// Consecutive moves collapse: a trailing Start is moved in place rather than a new one being
    /// added, so only the last move of a run remains. currentSubpath is set only when a new Start
    /// is added; a trailing Start that MoveTo added is already currentSubpath.
    /// </summary>
    public void MoveTo(double x, double y)
    {
        // Add start.
        Start start;
        if (constructs.Count > 0 && ((start = constructs[constructs.Count - 1] as Start) != null))
        {
            start.X = x;
            start.Y = y;
        }
        else
        {
            constructs.Add(currentSubpath = new Start(x, y));
        }
    }
    public void AddLine(double x, double y)
    {
        // An edge needs a current point, so on an empty path the call is ignored.
        if (constructs.Count <= 0)
        {
            // Nothing.
            return;
        }
        constructs.Add(new Line(x, y));
    }
    public void AddCurve(double controlX0, double controlY0, double controlX1, double controlY1, double x, double y)
    {
        if (constructs.Count <= 0)
        {
            // Nothing.
            return;
        }
        constructs.Add(new Curve(controlX0, controlY0, controlX1, controlY1, x, y));
    }
    /// <summary>
    /// Curve with one control point given. For Control.Start the given point is the first control
    /// and the second control coincides with the end point; otherwise the first control is the
    /// current point, the end of the last construct, and the given point is the second control.
    /// </summary>
    public void AddCurve(Control control, double controlX, double controlY, double x, double y)
    {
        if (constructs.Count <= 0)
        {
            // Nothing.
            return;
        }
        Curve curve;
        if (control == Control.Start)
        {
            curve = new Curve(controlX, controlY, x, y, x, y);
        }
        else
        {
            IConstruct last = constructs[constructs.Count - 1];
            curve = new Curve(last.EndX, last.EndY, controlX, controlY, x, y);
        }
        constructs.Add(curve);
    }
    /// <summary>
    /// Kind tag that GetBounds switches on to pick the bounding method; Start has no case there.
    /// </summary>
    public enum ConstructType
    {
        // Constants
        Start,
        Line,
        Curve,
        Rectangle
    }
    /// <summary>
    /// Selects which control point of AddCurve's one-control form is the one given.
    /// </summary>
    public enum Control
    {
        // Constants
        Start,
        End
    }
    /// <summary>
    /// A path entry; EndX and EndY are where the current point stands after it.
    /// </summary>
    public interface IConstruct
    {
        // Properties
        // methods
        double EndX { get; }
        double EndY { get; }
        ConstructType ConstructType { get; }
        IConstruct Clone();
        bool Equals(IConstruct other);
    }
    /// <summary>
    /// Cubic Bezier edge that runs from the current point through two control points to its end.
    /// </summary>
    public sealed class Curve : Edge
    {
        public double ControlX0;
        public double ControlY0;
        public double ControlX1;
        public double ControlY1;
        public Curve()
        {
        }
        public Curve(double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY) : base(endX, endY)
        {
            ControlX0 = controlX0;
            ControlY0 = controlY0;
            ControlX1 = controlX1;
            ControlY1 = controlY1;
        }
        public override ConstructType ConstructType { get { return ConstructType.Curve; } }
        public override Edge Clone()
        {
            return new Curve(ControlX0, ControlY0, ControlX1, ControlY1, EndX, EndY);
        }
        public override bool Equals(Edge other)
        {
            Curve curve = other as Curve;
            return curve != null && EndX == curve.EndX && EndY == curve.EndY && ControlX0 == curve.ControlX0 && ControlY0 == curve.ControlY0 && ControlX1 == curve.ControlX1 && ControlY1 == curve.ControlY1;
        }
    }
    /// <summary>
    /// Entry that continues from the current point, so only its end is stored. The explicit
    /// IConstruct members forward to the typed Clone and Equals.
    /// </summary>
    public abstract class Edge : IConstruct
    {
        public double EndX;
        public double EndY;
        // Properties
        public abstract ConstructType ConstructType { get; }
        // Methods
        public abstract Edge Clone();
        public abstract bool Equals(Edge other);
        public Edge()
        {
        }
        public Edge(double endX, double endY)
        {
            EndX = endX;
            EndY = endY;
        }
        double IConstruct.EndX { get { return EndX; } }
        double IConstruct.EndY { get { return EndY; } }
        IConstruct IConstruct.Clone()
        {
            return Clone();
        }
        bool IConstruct.Equals(IConstruct other)
        {
            // A Subpath argument casts to null, which every Equals override treats as unequal.
            return Equals(other as Edge);
        }
    }
    /// <summary>
    /// Straight edge from the current point to its end.
    /// </summary>
    public sealed class Line : Edge
    {
        public Line()
        {
        }
        public Line(double endX, double endY) : base(endX, endY)
        {
        }
        public override ConstructType ConstructType { get { return ConstructType.Line; } }
        public override Edge Clone() { return new Line(EndX, EndY); }
        public override bool Equals(Edge other)
        {
            Line line = other as Line;
            return line != null && EndX == line.EndX && EndY == line.EndY;
        }
    }
    /// <summary>
    /// Axis-aligned rectangle subpath; X and Y are its origin and also where the current point
    /// stands afterwards.
    /// </summary>
    public sealed class Rectangle : Subpath
    {
        public double Width;
        public double Height;
        public Rectangle()
        {
        }
        public Rectangle(double x, double y, double width, double height) : base(x, y)
        {
            Width = width;
            Height = height;
        }
        public override ConstructType ConstructType { get { return ConstructType.Rectangle; } }
        public override Subpath Clone()
        {
            return new Rectangle(X, Y, Width, Height);
        }
        public override bool Equals(Subpath other)
        {
            Rectangle rect = other as Rectangle;
            return rect != null && X == rect.X && Y == rect.Y && Width == rect.Width && Height == rect.Height;
        }
    }
    /// <summary>
    /// Sets a new current point and opens a subpath there without drawing anything.
    /// </summary>
    public sealed class Start : Subpath
    {
        public Start()
        {
        }
        public Start(double x, double y) : base(x, y)
        {
        }
        public override ConstructType ConstructType { get { return ConstructType.Start; } }
        public override Subpath Clone()
        {
            return new Start(X, Y);
        }
        public override bool Equals(Subpath other)
        {
            Start start = other as Start;
            return start != null && X == start.X && Y == start.Y;
        }
    }
    /// <summary>
    /// Entry that begins a subpath at X and Y; its end is that same point, which is also where
    /// Close returns.
    /// </summary>
    public abstract class Subpath : IConstruct
    {
        public double X;
        public double Y;
        // Properties
        public double EndX { get { return X; } }
        public double EndY { get { return Y; } }
        public abstract ConstructType ConstructType { get; }
        // Methods
        public abstract Subpath Clone();
        public abstract bool Equals(Subpath other);
        public Subpath()
        {
        }
        public Subpath(double x, double y)
        {
            X = x;
            Y = y;
        }
        IConstruct IConstruct.Clone()
        {
            return Clone();
        }
        bool IConstruct.Equals(IConstruct other)
        {
            return Equals(other as Subpath);
        }
    }
}
