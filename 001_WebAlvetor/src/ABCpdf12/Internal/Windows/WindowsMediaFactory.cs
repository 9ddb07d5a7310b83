/*
 * Adapts WPF geometry types (PathGeometry, PathFigure and the seven PathSegment kinds) to the
 * IMediaFactory interface, so generic path code written against PointD, SizeD, RectD and the Media
 * enums can build, query, copy, intersect and print WPF paths. Members convert between the
 * library's value types and the WPF ones wherever they differ, and otherwise forward straight to
 * the WPF object. The three AppendAbbreviated overloads form a chain: the geometry writes an
 * optional fill-rule token and calls the figure overload for each figure, which writes a move to
 * the start point and calls the segment overload for each segment.
 */
using System.Text;
using System.Windows;
using System.Windows.Media;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Common;
using WebAlvetor.FlashEngine.MetaFile;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.Windows {
	/// <summary>
	/// The struct declares no fields, so every copy of it, including the one handed to each
	/// ConvertList built below, converts values in exactly the same way.
	/// </summary>
	struct WindowsMediaFactory : IMediaFactory<PathGeometry, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, WindowsMediaFactory>>, IConvertFactory<PointD, Point> {

		// Point, Size, Rect, FillRule and SweepDirection

		public static Point ToPoint ( PointD a ) => new Point ( a.X, a.Y );
		public static PointD FromPoint ( Point a ) => new PointD ( a.X, a.Y );

		public static Size ToSize ( SizeD a ) => new Size ( a.Width, a.Height );
		public static SizeD FromSize ( Size a ) => new SizeD ( a.Width, a.Height );

		public static Rect ToRect ( in RectD a ) => new Rect ( a.X, a.Y, a.Width, a.Height );
		public static RectD FromRect ( in Rect a ) => new RectD ( a.X, a.Y, a.Width, a.Height );

		/// <summary>
		/// Both casts rely on MediaFillRule sharing its underlying numeric values with WPF
		/// FillRule; no value is checked or remapped.
		/// </summary>
		public static FillRule ToFillRule ( MediaFillRule a ) => (FillRule)a;
		public static MediaFillRule FromFillRule ( FillRule a ) => (MediaFillRule)a;

		/// <summary>
		/// Only the To direction exists here; GetSweepDirection further down casts the WPF value
		/// back directly.
		/// </summary>
		public static SweepDirection ToSweepDirection ( MediaSweepDirection a ) => (SweepDirection)a;

		// PathGeometry - use PathGeometry for path primitives, not Geometry, GeometryGroup, CombinedGeometry or StreamGeometry

		public PathGeometry NewPath () => new PathGeometry ();

		/// <summary>
		/// The rectangle is wrapped in a RectangleGeometry and then flattened, turning it into a
		/// PathGeometry with ordinary figures, the only geometry kind the rest of this factory
		/// reads and writes.
		/// </summary>
		public PathGeometry PathFromRect ( RectD a ) {
			PathGeometry path = ((Geometry)new RectangleGeometry ( ToRect ( a ) )).GetFlattenedPathGeometry ();
			return path;
		}

		public bool HasValue ( PathGeometry? a ) => a != null;

		/// <summary>
		/// The value goes through FromFillRule, so it depends on the same matching enum values as
		/// the cast above.
		/// </summary>
		public MediaFillRule GetFillRule ( PathGeometry a ) => FromFillRule ( a.FillRule );
		public void SetFillRule ( PathGeometry a, MediaFillRule b ) => a.FillRule = ToFillRule ( b );

		/// <summary>
		/// For a path with no figures WPF reports Rect.Empty, whose X and Y are positive infinity
		/// and whose size is negative infinity, and those values pass into the RectD unchanged.
		/// </summary>
		public RectD GetBounds ( PathGeometry a ) => FromRect ( ((Geometry)a).Bounds );
		/// <summary>
		/// Curves are approximated with WPF's default flattening tolerance, so the area of a curved
		/// path is an estimate.
		/// </summary>
		public double GetArea ( PathGeometry a ) => ((Geometry)a).GetArea ();

		public PathGeometry Clone ( PathGeometry a ) => a.Clone ();
		/// <summary>
		/// Clone on a non-null geometry always returns a copy, so this never yields null despite
		/// its nullable return type.
		/// </summary>
		public PathGeometry ? CloneAlloc ( PathGeometry a ) => a.Clone ();

		/// <summary>
		/// This replaces the figure at an existing index and does not append, so i must lie in the
		/// range 0 to Count minus 1.
		/// </summary>
		public void SetAlloc ( PathFigureCollection a, int i, PathFigure b ) => a [i] = b;

		/// <summary>
		/// Writes the geometry as path markup, appending to b and always returning null. "F1" is
		/// emitted only for the Nonzero fill rule; with EvenOdd nothing is written. Prefix c is
		/// used once, before the first token, so later figures get no separator. For example, a
		/// Nonzero path with one closed triangle yields c + "F1" + "M x,y L ... Z" with no space
		/// after "F1".
		/// </summary>
		public string ? AppendAbbreviated ( PathGeometry a, StringBuilder b, string c ) {
			// The starting length lets the figure loop tell whether this call has written anything
			// yet, whatever b already held.
			int n = b.Length;
			if ( a.FillRule == FillRule.Nonzero ) {
				b.Append ( c );
				b.Append ( "F1" );
				}
			PathFigureCollection x;
			// If Figures is null, the only possible output is the fill-rule token, and only under
			// Nonzero.
			if ( (x = a.Figures) != null ) {
				// Comparing against n rather than testing i == 0 matters under EvenOdd, where
				// nothing precedes the first figure, so that figure must carry c itself.
				for ( int i = 0; i < x.Count; i++ )
					AppendAbbreviated ( x [i], b, b.Length > n ? "" : c );
				}
			// The result reaches the caller only through b; the return value carries nothing.
			return null;
		}

		// PathFigureCollection

		public bool HasFigures ( PathGeometry a ) => a.Figures != null;

		public PathFigureCollection ? GetFigures ( PathGeometry a ) => a.Figures;
		/// <summary>
		/// MakeFigures creates nothing: it returns the same Figures collection that GetFigures
		/// does.
		/// </summary>
		public PathFigureCollection MakeFigures ( PathGeometry a ) => a.Figures;

		public bool HasValue ( PathFigureCollection ? a ) => a != null;

		/// <summary>
		/// Geometry.Combine builds a new PathGeometry and leaves both inputs unchanged; the null
		/// argument means no transform is applied to the result.
		/// </summary>
		public PathGeometry IntersectPaths ( PathGeometry a, PathGeometry b ) {
			PathGeometry path = Geometry.Combine ( (Geometry)a, (Geometry)b, GeometryCombineMode.Intersect, null );
			return path;
		}

		// PathFigure

		public PathFigure NewFigure () => new PathFigure ();

		public bool HasValue ( PathFigure? a ) => a != null;

		public PointD GetStartPoint ( PathFigure a ) => FromPoint ( a.StartPoint );
		public void SetStartPoint ( PathFigure a, PointD b ) => a.StartPoint = ToPoint ( b );

		public bool GetIsClosed ( PathFigure a ) => a.IsClosed;
		public void SetIsClosed ( PathFigure a, bool b ) => a.IsClosed = b;

		public bool GetIsFilled ( PathFigure a ) => a.IsFilled;
		public void SetIsFilled ( PathFigure a, bool b ) => a.IsFilled = b;

		public PathFigure Clone ( PathFigure a ) => a.Clone ();
		public PathFigure? CloneAlloc ( PathFigure a ) => a.Clone ();

		public void SetAlloc ( PathSegmentCollection a, int i, PathSegment b ) => a [i] = b;

		/// <summary>
		/// A figure always writes c, "M " and its start point, even when it has no segments, so an
		/// empty figure still produces a move.
		/// </summary>
		public string ? AppendAbbreviated ( PathFigure a, StringBuilder b, string c ) {
			b.Append ( c );
			b.Append ( "M " );
			b.Append ( TextUtils.MakeString ( FromPoint ( a.StartPoint ) ) );
			PathSegmentCollection x;
			// If Segments is null, the figure writes only its move and, when closed, " Z".
			if ( (x = a.Segments) != null ) {
				for ( int i = 0; i < x.Count; i++ )
					AppendAbbreviated ( x [i], b, "" );
				}
			if ( a.IsClosed ) b.Append ( " Z" );
			return null;
		}

		// PathSegmentCollection

		public bool HasSegments ( PathFigure a ) => a.Segments != null;

		/// <summary>
		/// The collection argument is not used; the segments come from the figure alone, and
		/// MakeSegments below behaves the same.
		/// </summary>
		public PathSegmentCollection ? GetSegments ( PathFigureCollection a, PathFigure b ) => b.Segments;
		public PathSegmentCollection MakeSegments ( PathFigureCollection a, PathFigure b ) => b.Segments;

		public bool HasValue ( PathSegmentCollection? a ) => a != null;

		// PathSegment

		public PathSegment ToSegment ( LineSegment a ) => a;
		/// <summary>
		/// Each ToSegment overload is an implicit upcast that returns the same object, not a copy.
		/// </summary>
		public PathSegment ToSegment ( PolyLineSegment a ) => a;
		public PathSegment ToSegment ( BezierSegment a ) => a;
		public PathSegment ToSegment ( PolyBezierSegment a ) => a;
		public PathSegment ToSegment ( QuadraticBezierSegment a ) => a;
		public PathSegment ToSegment ( PolyQuadraticBezierSegment a ) => a;
		public PathSegment ToSegment ( ArcSegment a ) => a;

		/// <summary>
		/// Each test uses an "as" cast; when it fails, b is set to null and false is returned, so
		/// callers can try the kinds one after another.
		/// </summary>
		public bool IsLineSegment ( PathSegment a, out LineSegment? b ) => (b=a as LineSegment ) != null;
		public bool IsPolyLineSegment ( PathSegment a, out PolyLineSegment? b ) => (b=a as PolyLineSegment ) != null;
		public bool IsBezierSegment ( PathSegment a, out BezierSegment? b ) => (b=a as BezierSegment ) != null;
		public bool IsPolyBezierSegment ( PathSegment a, out PolyBezierSegment? b ) => (b=a as PolyBezierSegment ) != null;
		public bool IsQuadraticBezierSegment ( PathSegment a, out QuadraticBezierSegment? b ) => (b=a as QuadraticBezierSegment ) != null;
		public bool IsPolyQuadraticBezierSegment ( PathSegment a, out PolyQuadraticBezierSegment? b ) => (b=a as PolyQuadraticBezierSegment ) != null;
		public bool IsArcSegment ( PathSegment a, out ArcSegment? b ) => (b=a as ArcSegment ) != null;

		// LineSegment

		public LineSegment NewLineSegment ( PointD a, bool b ) => new LineSegment ( ToPoint ( a ), b );

		// PolyLineSegment

		public PolyLineSegment NewPolyLineSegment () => new PolyLineSegment ();

		// BezierSegment

		public BezierSegment NewBezierSegment ( PointD a, PointD b, PointD c, bool d ) => new BezierSegment ( ToPoint ( a ), ToPoint ( b ), ToPoint ( c ), d );

		// PolyBezierSegment

		public PolyBezierSegment NewPolyBezierSegment () => new PolyBezierSegment ();

		// QuadraticBezierSegment

		public QuadraticBezierSegment NewQuadraticBezierSegment ( PointD a, PointD b, bool c ) => new QuadraticBezierSegment ( ToPoint ( a ), ToPoint ( b ), c );

		// PolyQuadraticBezierSegment

		public PolyQuadraticBezierSegment NewPolyQuadraticBezierSegment () => new PolyQuadraticBezierSegment ();

		// ArcSegment

		public ArcSegment NewArcSegment ( PointD a, SizeD b, double c, bool d, MediaSweepDirection e, bool f ) => new ArcSegment ( ToPoint ( a ), ToSize ( b ), c, d, ToSweepDirection ( e ), f );

		// PathSegment and immutable clones

		public PathSegment Clone ( PathSegment a ) => a.Clone ();

		/// <summary>
		/// Each typed Clone returns a new modifiable copy of the segment, so changing the copy
		/// never alters the segment held by a figure.
		/// </summary>
		public LineSegment Clone ( LineSegment a ) => a.Clone ();
		public PolyLineSegment Clone ( PolyLineSegment a ) => a.Clone ();
		public BezierSegment Clone ( BezierSegment a ) => a.Clone ();
		public PolyBezierSegment Clone ( PolyBezierSegment a ) => a.Clone ();
		public QuadraticBezierSegment Clone ( QuadraticBezierSegment a ) => a.Clone ();
		public PolyQuadraticBezierSegment Clone ( PolyQuadraticBezierSegment a ) => a.Clone ();
		public ArcSegment Clone ( ArcSegment a ) => a.Clone ();
		/// <summary>
		/// As with the geometry and figure overloads, CloneAlloc here is the same call as Clone and
		/// yields a copy for any non-null segment.
		/// </summary>
		public PolyLineSegment? CloneAlloc ( PolyLineSegment a ) => a.Clone ();
		public PolyBezierSegment? CloneAlloc ( PolyBezierSegment a ) => a.Clone ();
		public PolyQuadraticBezierSegment? CloneAlloc ( PolyQuadraticBezierSegment a ) => a.Clone ();

		/// <summary>
		/// This assigns through the ConvertList indexer at an existing index b; the PointD goes in
		/// as given and no point is appended.
		/// </summary>
		public void SetAlloc ( ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> a, int b, PointD c ) => a [b] = c;

		public bool GetIsStroked ( PathSegment a ) => a.IsStroked;

		/// <summary>
		/// IsStroked is stored per segment, so clearing it hides that one segment's outline without
		/// changing the figure's other segments.
		/// </summary>
		public void SetIsStroked ( PathSegment a, bool b ) => a.IsStroked = b;

		/// <summary>
		/// The segment kinds are tested in a fixed order and only the first match writes anything;
		/// a segment of any other type adds nothing to b.
		/// </summary>
		public string ? AppendAbbreviated ( PathSegment a, StringBuilder b, string c ) {
			LineSegment x;
			if ( (x = a as LineSegment) != null ) {
				b.Append ( c );
				b.Append ( "L " );
				b.Append ( TextUtils.MakeString ( FromPoint ( x.Point ) ) );
				}
			else {
				PolyLineSegment d;
				if ( (d = a as PolyLineSegment) != null ) {
					PointCollection points;
					// A PolyLineSegment with no points writes nothing, not even the prefix c.
					if ( (points = d.Points) != null && points.Count > 0 ) {
						b.Append ( c );
						b.Append ( "L " );
						b.Append ( TextUtils.MakeString ( FromPoint ( points [0] ) ) );
						// Points after the first are separated by a single space with no repeated
						// "L", since path markup reads extra coordinate pairs after a command as
						// more of the same command.
						for ( int i = 1; i < points.Count; i++ ) {
							b.Append ( " " );
							b.Append ( TextUtils.MakeString ( FromPoint ( points [i] ) ) );
							}
						}
					}
				else {
					BezierSegment y;
					if ( (y = a as BezierSegment) != null ) {
						b.Append ( c );
						b.Append ( "C " );
						b.Append ( TextUtils.MakeString ( FromPoint ( y.Point1 ) ) );
						b.Append ( ' ' );
						b.Append ( TextUtils.MakeString ( FromPoint ( y.Point2 ) ) );
						b.Append ( ' ' );
						b.Append ( TextUtils.MakeString ( FromPoint ( y.Point3 ) ) );
						}
					else {
						PolyBezierSegment e;
						if ( (e = a as PolyBezierSegment) != null ) {
							PointCollection points;
							// Only whole groups of three points are written. With 7 points, points
							// 0 to 2 go out after "C", the loop writes 3 to 5 as a second "C", and
							// i = 6 fails 6 + 3 <= 7, so point 6 is not written.
							if ( (points = e.Points) != null && points.Count >= 3 ) {
								b.Append ( c );
								b.Append ( "C " );
								b.Append ( TextUtils.MakeString ( FromPoint ( points [0] ) ) );
								b.Append ( ' ' );
								b.Append ( TextUtils.MakeString ( FromPoint ( points [1] ) ) );
								b.Append ( ' ' );
								b.Append ( TextUtils.MakeString ( FromPoint ( points [2] ) ) );
								// Unlike the polyline case, each later group gets its own " C "
								// token.
								for ( int i = 3; i + 3 <= points.Count; i += 3 ) {
									b.Append ( " C " );
									b.Append ( TextUtils.MakeString ( FromPoint ( points [i] ) ) );
									b.Append ( ' ' );
									b.Append ( TextUtils.MakeString ( FromPoint ( points [i + 1] ) ) );
									b.Append ( ' ' );
									b.Append ( TextUtils.MakeString ( FromPoint ( points [i + 2] ) ) );
									}
								}
							}
						else {
							QuadraticBezierSegment z;
							if ( (z = a as QuadraticBezierSegment) != null ) {
								b.Append ( c );
								b.Append ( "Q " );
								b.Append ( TextUtils.MakeString ( FromPoint ( z.Point1 ) ) );
								b.Append ( ' ' );
								b.Append ( TextUtils.MakeString ( FromPoint ( z.Point2 ) ) );
								}
							else {
								PolyQuadraticBezierSegment f;
								if ( (f = a as PolyQuadraticBezierSegment) != null ) {
									PointCollection points;
									// Pairs are written the same way. With 5 points, pairs 0-1 and
									// 2-3 go out; at i = 4 the test 4 + 2 <= 5 fails, so point 4
									// is not written.
									if ( (points = f.Points) != null && points.Count >= 2 ) {
										b.Append ( c );
										b.Append ( "Q " );
										b.Append ( TextUtils.MakeString ( FromPoint ( points [0] ) ) );
										b.Append ( ' ' );
										b.Append ( TextUtils.MakeString ( FromPoint ( points [1] ) ) );
										for ( int i = 2; i + 2 <= points.Count; i += 2 ) {
											// After the first pair, each pair is written with its
											// own "Q", so both the control point and the end point
											// are kept as they are.
											b.Append ( " Q " );
											b.Append ( TextUtils.MakeString ( FromPoint ( points [i] ) ) );
											b.Append ( ' ' );
											b.Append ( TextUtils.MakeString ( FromPoint ( points [i + 1] ) ) );
											}
										}
									}
								else {
									ArcSegment g;
									// The arc is written as size, rotation angle, large-arc flag,
									// sweep flag and end point, the argument order of the markup
									// "A" command.
									if ( (g = a as ArcSegment) != null ) {
										b.Append ( c );
										b.Append ( "A " );
										b.Append ( TextUtils.MakeString ( FromSize ( g.Size ) ) );
										b.Append ( ' ' );
										b.Append ( TextUtils.MakeString ( g.RotationAngle ) );
										b.Append ( ' ' );
										b.Append ( g.IsLargeArc ? '1' : '0' );
										b.Append ( ' ' );
										// The sweep flag is 1 only for Clockwise and 0 for any
										// other direction.
										b.Append ( g.SweepDirection == SweepDirection.Clockwise ? '1' : '0' );
										b.Append ( ' ' );
										b.Append ( TextUtils.MakeString ( FromPoint ( g.Point ) ) );
										}
									}
								}
							}
						}
					}
				}
			// Like the other overloads, this returns null and leaves its output in b.
			return null;
		}

		// LineSegment

		public PointD GetPoint ( LineSegment a ) => FromPoint ( a.Point );
		public void SetPoint ( LineSegment a, PointD b ) => a.Point = ToPoint ( b );

		// PolyLineSegment

		public ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> GetPoints ( PathSegmentCollection a, PolyLineSegment b ) => new ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> ( this, b.Points );
		public ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> MakePoints ( PathSegmentCollection a, PolyLineSegment b ) => new ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> ( this, b.Points );

		// BezierSegment

		public PointD GetPoint1 ( BezierSegment a ) => FromPoint ( a.Point1 );
		public void SetPoint1 ( BezierSegment a, PointD b ) => a.Point1 = ToPoint ( b );
		public PointD GetPoint2 ( BezierSegment a ) => FromPoint ( a.Point2 );
		public void SetPoint2 ( BezierSegment a, PointD b ) => a.Point2 = ToPoint ( b );
		public PointD GetPoint3 ( BezierSegment a ) => FromPoint ( a.Point3 );
		public void SetPoint3 ( BezierSegment a, PointD b ) => a.Point3 = ToPoint ( b );

		// PolyBezierSegment

		public ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> GetPoints ( PathSegmentCollection a, PolyBezierSegment b ) => new ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> ( this, b.Points );
		public ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> MakePoints ( PathSegmentCollection a, PolyBezierSegment b ) => new ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> ( this, b.Points );

		// QuadraticBezierSegment

		public PointD GetPoint1 ( QuadraticBezierSegment a ) => FromPoint ( a.Point1 );
		public void SetPoint1 ( QuadraticBezierSegment a, PointD b ) => a.Point1 = ToPoint ( b );
		public PointD GetPoint2 ( QuadraticBezierSegment a ) => FromPoint ( a.Point2 );
		public void SetPoint2 ( QuadraticBezierSegment a, PointD b ) => a.Point2 = ToPoint ( b );

		// PolyQuadraticBezierSegment

		public ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> GetPoints ( PathSegmentCollection a, PolyQuadraticBezierSegment b ) => new ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> ( this, b.Points );
		public ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> MakePoints ( PathSegmentCollection a, PolyQuadraticBezierSegment b ) => new ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> ( this, b.Points );

		// ConvertList<PointD, Point, PointCollection, WindowsMediaFactory>

		public bool HasValue ( ConvertList<PointD, Point, PointCollection, WindowsMediaFactory> a ) => a.List != null;

		// ArcSegment

		public PointD GetPoint ( ArcSegment a ) => FromPoint ( a.Point );
		public void SetPoint ( ArcSegment a, PointD b ) => a.Point = ToPoint ( b );
		public SizeD GetSize ( ArcSegment a ) => FromSize ( a.Size );
		public void SetSize ( ArcSegment a, SizeD b ) => a.Size = ToSize ( b );
		public double GetRotationAngle ( ArcSegment a ) => a.RotationAngle;
		public void SetRotationAngle ( ArcSegment a, double b ) => a.RotationAngle = b;
		public bool GetIsLargeArc ( ArcSegment a ) => a.IsLargeArc;
		public void SetIsLargeArc ( ArcSegment a, bool b ) => a.IsLargeArc = b;
		/// <summary>
		/// Both directions are plain casts and rely on MediaSweepDirection matching the numeric
		/// values of WPF SweepDirection.
		/// </summary>
		public MediaSweepDirection GetSweepDirection ( ArcSegment a ) => (MediaSweepDirection)a.SweepDirection;
		public void SetSweepDirection ( ArcSegment a, MediaSweepDirection b ) => a.SweepDirection = (SweepDirection)b;

		// IConvertFactory<PointD, Point>

		PointD IConvertFactory<PointD, Point>.FromStored ( Point a ) => FromPoint ( a );

		Point IConvertFactory<PointD, Point>.ToStored ( PointD a ) => ToPoint ( a );

		}

	}
