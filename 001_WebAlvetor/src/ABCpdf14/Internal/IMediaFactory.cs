/*
 * Declares a generic factory through which geometry code can build, inspect and copy vector paths
 * without depending on one concrete path representation. A path holds a figure list, each figure
 * holds a segment list, and the polyline, poly-Bezier and poly-quadratic segments each hold a
 * point list. The list type parameters are constrained to IList of the matching element, so
 * callers can count and index them directly. Reading goes top down: figures of a path, then
 * segments of each figure, then the concrete kind of each segment through the Is… tests.
 */
namespace WebAlvetor.ABCpdf14.Internal {

	using System.Collections.Generic;
	using System.Text;
	using WebAlvetor.FlashEngine;

	/// <summary>
	/// Each of the seven segment kinds has its own type parameter. ToSegment turns it into the
	/// shared SegmentT, and the matching Is… method turns it back.
	/// </summary>
	interface IMediaFactory<
		PathT,FigureT,
		SegmentT,
		LineSegmentT,
		PolyLineSegmentT,
		BezierSegmentT,
		PolyBezierSegmentT,
		QuadraticBezierSegmentT,
		PolyQuadraticBezierSegmentT,
		ArcSegmentT,
		FigureListT,
		SegmentListT,
		PointListT
	> where
		FigureListT: IList<FigureT>
	where
		SegmentListT: IList<SegmentT>
	where
		PointListT: IList<PointD>
	{

		PathT NewPath();
		PathT PathFromRect( RectD rect );
		/// <summary>
		/// HasValue is overloaded once per handle type (path, figure list, figure, segment list,
		/// point list), so the static type of the argument picks the overload.
		/// </summary>
		bool HasValue( PathT path );
		MediaFillRule GetFillRule( PathT path );
		void SetFillRule( PathT path,MediaFillRule value );
		RectD GetBounds( PathT path );
		double GetArea( PathT path );
		PathT Clone( PathT path ); // empty owned by caller - CLONES
		PathT CloneAlloc( PathT path ); // owned by figure - CLONES
		/// <summary>
		/// SetAlloc stores an element into a list at a given index. It is the counterpart of
		/// CloneAlloc, whose results are marked as owned by the container rather than by the
		/// caller.
		/// </summary>
		void SetAlloc( FigureListT figures,int index,FigureT figure );
		/// <summary>
		/// Fills target and also returns a string. The same pathGeometry argument is threaded
		/// through the path, figure and segment overloads.
		/// </summary>
		string AppendAbbreviated( PathT path,StringBuilder target,string pathGeometry );

		bool HasFigures( PathT path );
		FigureListT GetFigures( PathT path );
		/// <summary>
		/// Only the Make… variant is marked as auto-allocating, so a read-only walk should use
		/// GetFigures and test the result with HasValue.
		/// </summary>
		FigureListT MakeFigures( PathT path ); // owned by caller - AUTO ALLOCATES
		bool HasValue( FigureListT figures );
		PathT IntersectPaths( PathT path0,PathT path1 );		

		FigureT NewFigure();
		bool HasValue( FigureT figure );
		PointD GetStartPoint( FigureT figure );
		void SetStartPoint( FigureT figure,PointD point );
		bool GetIsClosed( FigureT figure );
		void SetIsClosed( FigureT figure,bool value );
		bool GetIsFilled( FigureT figure );
		void SetIsFilled( FigureT figure,bool value );
		FigureT Clone( FigureT figureSrc ); // empty owned by caller - CLONES
		FigureT CloneAlloc( FigureT figureSrc ); // owned by figures - CLONES
		void SetAlloc( SegmentListT segments,int index,SegmentT segment );
		string AppendAbbreviated( FigureT figure,StringBuilder target,string pathGeometry );

		bool HasSegments( FigureT figure ); // segments == null || segments.Count == 0
		/// <summary>
		/// Takes the owning figure list as well as the figure. GetPoints and MakePoints likewise
		/// take the owning segment list.
		/// </summary>
		SegmentListT GetSegments( FigureListT figures,FigureT figure );
		SegmentListT MakeSegments( FigureListT figures,FigureT figure ); // owned by caller - AUTO ALLOCATES
		bool HasValue( SegmentListT segments );

		SegmentT ToSegment( LineSegmentT segment );
		SegmentT ToSegment( PolyLineSegmentT segment );
		SegmentT ToSegment( BezierSegmentT segment );
		SegmentT ToSegment( PolyBezierSegmentT segment );
		SegmentT ToSegment( QuadraticBezierSegmentT segment );
		SegmentT ToSegment( PolyQuadraticBezierSegmentT segment );
		SegmentT ToSegment( ArcSegmentT segment );

		/// <summary>
		/// Each test pairs a bool result with an out value of the specific kind, reversing
		/// ToSegment.
		/// </summary>
		bool IsLineSegment( SegmentT segment,out LineSegmentT value );
		bool IsPolyLineSegment( SegmentT segment,out PolyLineSegmentT value );
		bool IsBezierSegment( SegmentT segment,out BezierSegmentT value );
		bool IsPolyBezierSegment( SegmentT segment,out PolyBezierSegmentT value );
		bool IsQuadraticBezierSegment( SegmentT segment,out QuadraticBezierSegmentT value );
		bool IsPolyQuadraticBezierSegment( SegmentT segment,out PolyQuadraticBezierSegmentT value );
		bool IsArcSegment( SegmentT segment,out ArcSegmentT value );

		/// <summary>
		/// Single segments receive their geometry and stroke flag at creation. Poly segments take
		/// no arguments; their points are added later through MakePoints and SetAlloc.
		/// </summary>
		LineSegmentT NewLineSegment( PointD point,bool isStroked );
		PolyLineSegmentT NewPolyLineSegment();
		BezierSegmentT NewBezierSegment( PointD	point1,PointD point2,PointD	point3,bool	isStroked );
		PolyBezierSegmentT NewPolyBezierSegment();
		QuadraticBezierSegmentT	NewQuadraticBezierSegment( PointD point1,PointD	point2,bool	isStroked );
		PolyQuadraticBezierSegmentT	NewPolyQuadraticBezierSegment();
		ArcSegmentT	NewArcSegment( PointD point,SizeD size,double rotationAngle,bool isLargeArc,MediaSweepDirection sweepDirection,bool isStroked );
		SegmentT Clone( SegmentT single );
		LineSegmentT Clone( LineSegmentT single );
		PolyLineSegmentT Clone( PolyLineSegmentT single );
		BezierSegmentT Clone( BezierSegmentT single );
		PolyBezierSegmentT Clone( PolyBezierSegmentT single );
		QuadraticBezierSegmentT Clone( QuadraticBezierSegmentT single );
		PolyQuadraticBezierSegmentT Clone( PolyQuadraticBezierSegmentT single );
		ArcSegmentT Clone( ArcSegmentT single );
		/// <summary>
		/// CloneAlloc exists only for the three poly kinds, which are the ones holding point lists.
		/// </summary>
		PolyLineSegmentT CloneAlloc( PolyLineSegmentT single );
		PolyBezierSegmentT CloneAlloc( PolyBezierSegmentT single );
		PolyQuadraticBezierSegmentT CloneAlloc( PolyQuadraticBezierSegmentT single );
		void SetAlloc( PointListT points,int index,PointD point );
		/// <summary>
		/// The stroke flag is read and written on the shared SegmentT, so no kind test is needed.
		/// </summary>
		bool GetIsStroked( SegmentT segment );
		void SetIsStroked( SegmentT segment,bool isStroked );
		string AppendAbbreviated( SegmentT segment,StringBuilder target,string pathGeometry );

		PointD GetPoint( LineSegmentT single );
		void SetPoint( LineSegmentT target,PointD single );
		PointListT GetPoints( SegmentListT segments,PolyLineSegmentT single );
		PointListT MakePoints( SegmentListT segments,PolyLineSegmentT single ); // owned by caller - AUTO ALLOCATES

		PointD GetPoint1( BezierSegmentT single );
		void SetPoint1( BezierSegmentT target,PointD single );
		PointD GetPoint2( BezierSegmentT single );
		void SetPoint2( BezierSegmentT target,PointD single );
		PointD GetPoint3( BezierSegmentT single );
		void SetPoint3( BezierSegmentT target,PointD single );
		PointListT GetPoints( SegmentListT segments,PolyBezierSegmentT single );
		PointListT MakePoints( SegmentListT segments,PolyBezierSegmentT single ); // owned by caller - AUTO ALLOCATES

		PointD GetPoint1( QuadraticBezierSegmentT single );
		void SetPoint1( QuadraticBezierSegmentT target,PointD single );
		PointD GetPoint2( QuadraticBezierSegmentT single );
		void SetPoint2( QuadraticBezierSegmentT target,PointD single );
		PointListT GetPoints( SegmentListT segments,PolyQuadraticBezierSegmentT single );
		PointListT MakePoints( SegmentListT segments,PolyQuadraticBezierSegmentT single ); // owned by caller - AUTO ALLOCATES
		bool HasValue( PointListT points );

		/// <summary>
		/// The arc accessors mirror the NewArcSegment parameters one for one.
		/// </summary>
		PointD GetPoint( ArcSegmentT single );
		void SetPoint( ArcSegmentT target,PointD single );
		SizeD GetSize( ArcSegmentT single );
		void SetSize( ArcSegmentT target,SizeD single );
		double GetRotationAngle( ArcSegmentT single );
		void SetRotationAngle( ArcSegmentT target,double single );
		bool GetIsLargeArc( ArcSegmentT single );
		void SetIsLargeArc( ArcSegmentT target,bool single );
		MediaSweepDirection GetSweepDirection( ArcSegmentT single );
		void SetSweepDirection( ArcSegmentT target,MediaSweepDirection single );

	} 

}
