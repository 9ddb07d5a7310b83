using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace WebAlvetor.ABCpdf11 {

	[Category( "Component" )]
	[Description( "XRect class." )]
	[DebuggerDisplay( @"\{ Left = {Left} Bottom = {Bottom} Width = {Width} Height = {Height} \}" )]
	public class XRect : IDisposable, IEquatable< XRect >, IComparable< XRect > {

		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Corner Enumeration." )]
		public enum Corner {
			///<summary>Bottom Left Corner.</summary>
			[Category( "Settings" )]
			[Description( "Bottom Left Corner." )]
			BottomLeft = 0,
			///<summary>Top Left Corner.</summary>
			[Category( "Settings" )]
			[Description( "Top Left Corner." )]
			TopLeft = 1,
			///<summary>Bottom Right Corner.</summary>
			[Category( "Settings" )]
			[Description( "Bottom Right Corner." )]
			BottomRight = 2,
			///<summary>Top Right Corner.</summary>
			[Category( "Settings" )]
			[Description( "Top Right Corner." )]
			TopRight = 3
		};

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal NRect mRect;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private object mOwner;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XRect mContainer;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private DocToXRectSynchonizer mSync;

		internal XRect( NRect rect, XRect inContainer, object inOwner ) {
			mRect = rect;
			mOwner = inOwner;
			// A null container makes the rectangle its own container, so Rectangle converts
			// against its own height.
			mContainer = inContainer == null ? this : inContainer;
			mSync = null;
		}

		/// <summary>
		/// Builds a private container holding only a height, used to flip the Y axis when
		/// converting to System.Drawing coordinates.
		/// </summary>
		internal XRect( NRect rect, int inContainerHeight, object inOwner ) {
			mRect = rect;
			mOwner = inOwner;
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
			mSync = null;
		}

		/// <summary>
		/// A rectangle built with a synchronizer pushes every edit through SyncDoc so the linked
		/// document position stays in step.
		/// </summary>
		internal XRect( DocToXRectSynchonizer sync ) {
			mRect = NRect.New();
			// NRect.New can fail to allocate the native rectangle; a null handle is refused here
			// rather than left to fail on first use.
			if ( mRect.IsNull )
				throw WebAlvetor.ABCpdf14.PDFException.Create( am.bkj( 1512996410 ) );
			mOwner = null;
			mContainer = null;
			mSync = sync;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category( "Settings" )]
		[Description( "XRect constructor." )]
		public XRect() {
			mRect = NRect.New();
			if ( mRect.IsNull )
				throw WebAlvetor.ABCpdf14.PDFException.Create( am.bkj( 1512996410 ) );
			mOwner = null;
			mContainer = null;
			mSync = null;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category( "Settings" )]
		[Description( "XRect constructor." )]
		public XRect( string value ) {
			mRect = NRect.New();
			if ( mRect.IsNull )
				throw WebAlvetor.ABCpdf14.PDFException.Create( am.bkj( 1512996410 ) );
			mOwner = null;
			mContainer = null;
			mRect.String = value;
			mSync = null;
			// Keeps this object alive until the native string assignment returns, so the finalizer
			// cannot free mRect mid-call.
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Rejects infinity and NaN before they reach the native rectangle; the message names the
		/// offending property.
		/// </summary>
		private static void CheckFinite( double a, string b ) {
			if ( double.IsInfinity( a ) || double.IsNaN( a ) )
				throw WebAlvetor.ABCpdf14.PDFException.Create( a.ToString() + am.bkj( 1512996383 ) + b + am.bkj( 1512971238 ), new NotFiniteNumberException( a ) );
		}

		/// <summary>
		/// Create an XRect from the coordinates of two diagonally opposite corners.
		/// </summary>
		/// <param name="xMin">Left coordinate.</param>
		/// <param name="yMin">Bottom coordinate.</param>
		/// <param name="xMax">Right coordinate.</param>
		/// <param name="yMax">Top coordinate.</param>
		[Category( "Settings" )]
		[Description( "Create an XRect from the coordinates of two diagonally opposite corners." )]
		public static XRect FromSides( double xMin, double yMin, double xMax, double yMax ) {
			XRect rect = new XRect();
			rect.SetSides( xMin, yMin, xMax, yMax );
			return rect;
		}

		/// <summary>
		/// Create an XRect from a bottom left corner, a width and a height.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create an XRect from a bottom left corner, a width and a height." )]
		public static XRect FromLbwh( double left, double bottom, double width, double height ) {
			XRect rect = new XRect();
			rect.SetRect( left, bottom, width, height );
			return rect;
		}

		/// <summary>
		/// Create an XRect from a top left corner, a width and a height.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create an XRect from a top left corner, a width and a height." )]
		public static XRect FromLtwh( double left, double top, double width, double height ) {
			XRect rect = new XRect();
			// Pinning the top left makes SetRect treat the second argument as the top edge rather
			// than the bottom.
			rect.Pin = Corner.TopLeft;
			rect.SetRect( left, top, width, height );
			return rect;
		}

		/// <summary>
		/// Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied 
		/// then the return value is null.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null." )]
		public static XRect FromPoints( XPoint[] points ) {
			if ( points == null || points.Length == 0 )
				return null;
			// Minimums start at double.MaxValue and maximums at double.MinValue so the first point
			// always replaces them. With (1,5) and (3,2) the sides become 1,2,3,5.
			double x0 = double.MaxValue;
			double x1 = double.MaxValue;
			double x2 = double.MinValue;
			double x3 = double.MinValue;
			for ( int i = 0; i < points.Length; i++ ) {
				x0 = Math.Min( points[i].X, x0 );
				x2 = Math.Max( points[i].X, x2 );
				x1 = Math.Min( points[i].Y, x1 );
				x3 = Math.Max( points[i].Y, x3 );
			}
			XRect result = new XRect();
			result.SetSides( x0, x1, x2, x3 );
			return result;
		}

		/// <summary>
		/// Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - 
		/// lower left x and y coordinates followed by upper right x and y. However this is a convention and any two 
		/// diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms 
		/// then the return value will be null.  
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms then the return value will be null." )]
		public static XRect FromAtom( IndirectObject io, ArrayAtom array ) {
			if ( array == null )
				return null;
			if ( array.Count != 4 )
				return null;
			// Each entry goes through io.Resolve because an entry may be an indirect reference
			// rather than a number.
			NumAtom x0 = io.Resolve( array[0] ) as NumAtom;
			if ( x0 == null )
				return null;
			NumAtom x1 = io.Resolve( array[1] ) as NumAtom;
			if ( x1 == null )
				return null;
			NumAtom x2 = io.Resolve( array[2] ) as NumAtom;
			if ( x2 == null )
				return null;
			NumAtom x3 = io.Resolve( array[3] ) as NumAtom;
			if ( x3 == null )
				return null;
			return FromSides( x0.Real, x1.Real, x2.Real, x3.Real );
		}

		/// <summary>
		/// Create  an XRect from a list of four doubles. Such arrays typically contain 
		/// lower left x and y coordinates followed by upper right x and y. However this is a convention and any two 
		/// diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will 
		/// be null.  
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create  an XRect from a list of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null." )]
		public static XRect FromNums( IList< double > list ) {
			if ( list == null )
				return null;
			if ( list.Count != 4 )
				return null;
			return FromSides( list[0], list[1], list[2], list[3] );
		}

		/// <summary>
		/// Create  an XRect from an array of four doubles. Such arrays typically contain
		/// lower left x and y coordinates followed by upper right x and y. However this is a convention and any two 
		/// diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will 
		/// be null.  
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create  an XRect from an array of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null." )]
		public static XRect FromNums( double[] array ) {
			if ( array == null )
				return null;
			if ( array.Length != 4 )
				return null;
			return FromSides( array[0], array[1], array[2], array[3] );
		}

		/// <summary>
		/// Creates a deep copy of the current XRect.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Creates a deep copy of the current XRect." )]
		public XRect Clone() {
			// The clone has no owner, so disposing it deletes its own native copy and never the
			// source's.
			return new XRect( XUtils.KeepAlive( this, mRect.Clone() ), null, null );
		}

		/// <summary>
		/// XRect destructor.
		/// </summary>
		[Category( "Settings" )]
		[Description( "XRect destructor." )]
		~XRect() {
			Dispose( false );
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Dispose of the XRect." )]
		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Dispose of the XRect." )]
		protected virtual void Dispose( bool disposing ) {
			// Native memory is freed only when no owner is set; an owned rectangle shares storage
			// that the owner releases. The handle is reset either way so a second dispose does
			// nothing.
			if ( !mRect.IsNull ) {
				if ( mOwner == null )
					mRect.Delete();
				mRect = new NRect();
			}
			mOwner = null;
			GC.KeepAlive( this );
		}

		internal void SetContext( UnitType units, bool topDown, XRect container, bool updateCoordinates, Doc doc ) {
			// Null container and null document position are passed as IntPtr.Zero; both objects
			// are kept alive until the native call has read their handles.
			mRect.SetContext( units.ToString(), topDown, container != null ? container.mRect.P : IntPtr.Zero, updateCoordinates, doc.Pos != null ? doc.Pos.mPoint.P : IntPtr.Zero );
			GC.KeepAlive( container );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "A string representation of the rectangle." )]
		public override string ToString() {
			return String;
		}

		internal DirectRect DirectRect { get { return new DirectRect( this, mRect ); } }

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "A string representation of the rectangle." )]
		public virtual string String {
			get {
				return XUtils.KeepAlive( this, mRect.String );
			}
			set {
				mRect.String = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The offset of the top edge from the bottom left." )]
		public virtual double Top {
			get {
				return XUtils.KeepAlive( this, mRect.Top );
			}
			set {
				CheckFinite( value, am.bkj( 1512996854 ) );
				mRect.Top = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The offset of the left edge from the bottom left." )]
		public virtual double Left {
			get {
				return XUtils.KeepAlive( this, mRect.Left );
			}
			set {
				CheckFinite( value, am.bkj( 1512996812 ) );
				mRect.Left = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The offset of the bottom edge from the bottom left." )]
		public virtual double Bottom {
			get {
				return XUtils.KeepAlive( this, mRect.Bottom );
			}
			set {
				CheckFinite( value, am.bkj( 1512996827 ) );
				mRect.Bottom = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The offset of the right edge from the bottom left." )]
		public virtual double Right {
			get {
				return XUtils.KeepAlive( this, mRect.Right );
			}
			set {
				CheckFinite( value, am.bkj( 1512996820 ) );
				mRect.Right = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The width of the rectangle." )]
		public virtual double Width {
			get {
				return XUtils.KeepAlive( this, mRect.Width );
			}
			set {
				// Width and Height skip the finiteness check that the edge setters apply.
				mRect.Width = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The height of the rectangle." )]
		public virtual double Height {
			get {
				return XUtils.KeepAlive( this, mRect.Height );
			}
			set {
				mRect.Height = value;
				SyncDoc();
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Translate the rectangle up and right." )]
		public virtual void Move( double x, double y ) {
			mRect.Move( x, y );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Scale the rectangle preserving position." )]
		public virtual void Magnify( double x, double y ) {
			mRect.Magnify( x, y );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Move the rectangle preserving width and height." )]
		public virtual void Position( double x, double y ) {
			mRect.Position( x, y );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Move the specified corner of the rectangle to a position, preserving width and height.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Move the specified corner of the rectangle to a position, preserving width and height." )]
		public virtual void Position( double x, double y, Corner pin ) {
			// The pin is switched only for this call and restored afterwards, so the caller's pin
			// setting is left unchanged.
			Corner original = Pin;
			if ( pin != original )
				Pin = pin;
			mRect.Position( x, y );
			if ( pin != original )
				Pin = original;
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Inset the rectangle horizontally and vertically." )]
		public virtual void Inset( double x, double y ) {
			mRect.Inset( x, y );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Get the four corners of the rectangle from the bottom left going clockwise.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Get the four corners of the rectangle from the bottom left going clockwise." )]
		public virtual XPoint[] GetCorners() {
			double l = Left;
			double b = Bottom;
			double r = Right;
			double t = Top;
			return new XPoint[] { new XPoint( l, b ), new XPoint( l, t ), new XPoint( r, t ), new XPoint( r, b ) };
		}

		/// <summary>
		/// The rectangle as a System.Drawing Rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The rectangle as a System.Drawing Rectangle." )]
		public virtual Rectangle Rectangle {
			get {
				// System.Drawing measures Y downward, so the top is converted as containerHeight -
				// Top. With a container height of 792 and Top 700, Y is 92.
				double h = mContainer != null ? mContainer.Height : Height;
				return new Rectangle( Convert.ToInt32( Left ), Convert.ToInt32( h - Top ), Convert.ToInt32( Width ), Convert.ToInt32( Height ) );
			}
			set {
				// With no container the incoming rectangle's own height is the flip reference.
				double h = mContainer != null ? mContainer.Height : value.Height;
				SetSides( value.Left, h - value.Bottom, value.Right, h - value.Top );
				SyncDoc();
			}
		}

		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The corner of the rectangle to pin." )]
		public virtual Corner Pin {
			get {
				return ( Corner )XUtils.KeepAlive( this, mRect.Pin );
			}
			set {
				// Changing the pin moves no edges, so no document sync is needed.
				mRect.Pin = ( int )value;
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Resize the rectangle preserving position." )]
		public virtual void Resize( double w, double h ) {
			mRect.Resize( w, h );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Resize the rectangle preserving the position of the specified corner.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Resize the rectangle preserving the position of the specified corner." )]
		public virtual void Resize( double w, double h, Corner pin ) {
			// Same temporary pin swap as Position: the given corner stays fixed during the resize,
			// then the old pin returns.
			Corner original = Pin;
			if ( pin != original )
				Pin = pin;
			mRect.Resize( w, h );
			if ( pin != original )
				Pin = original;
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Set the position and size of the rectangle." )]
		public virtual void SetRect( double x, double y, double w, double h ) {
			mRect.ResizeAndPosition( x, y, w, h );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Set the position and size of the rectangle." )]
		public virtual void SetRect( XRect rect ) {
			DirectRect.SetRect( rect.DirectRect );
			SyncDoc();
		}

		/// <summary>
		/// Set the sides of the rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Set the sides of the rectangle." )]
		public virtual void SetSides( double x1, double y1, double x2, double y2 ) {
			mRect.SetSides( x1, y1, x2, y2 );
			SyncDoc();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Intersect this rectangle with another rectangle. 
		/// </summary>
		[Category( "Settings" )]
		[Description( "Intersect this rectangle with another rectangle." )]
		public virtual void Intersect( XRect rect ) {
			if ( rect == null )
				return;
			NRect.Intersect( mRect, rect.mRect );
			SyncDoc();
			GC.KeepAlive( this );
			GC.KeepAlive( rect );
		}

		/// <summary>
		/// Determine if this rectangle intersects with another.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if this rectangle intersects with another." )]
		public bool IntersectsWith( XRect rect ) {
			if ( rect == null )
				return false;
			return !(
				( Left > rect.Right ) ||
				( Right < rect.Left ) ||
				( Top < rect.Bottom ) ||
				( Bottom > rect.Top )
				);
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses 
		/// both rectangles. Rectangles with no area are ignored.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored." )]
		public virtual void Union( XRect rect ) {
			Union( rect, true );
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles." )]
		public virtual void Union( XRect rect, bool ignoreNoArea ) {
			if ( rect != null ) {
				if ( ignoreNoArea ) {
					// An empty argument leaves this rectangle unchanged; an empty receiver just
					// takes the argument's bounds.
					if ( !rect.HasArea )
						return;
					if ( !HasArea ) {
						SetRect( rect );
						return;
					}
				}
				// Variables l and t hold the top and left values; the SetSides call puts them in
				// the right order.
				double l = Math.Max( Top, rect.Top );
				double b = Math.Min( Bottom, rect.Bottom );
				double t = Math.Min( Left, rect.Left );
				double r = Math.Max( Right, rect.Right );
				SetSides( t, b, r, l );
				SyncDoc();
			}
			GC.KeepAlive( this );
			GC.KeepAlive( rect );
		}

		/// <summary>
		/// Determine if the rectangle encloses any area.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if the rectangle encloses any area." )]
		public virtual bool HasArea { get { return Math.Abs( Width ) > 1.40129846432481707E-45 && Math.Abs( Height ) > 1.40129846432481707E-45; } }

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if the rectangle contains a point." )]
		public bool Contains( XPoint point ) {
			if ( point == null )
				return false;
			return Contains( point.X, point.Y );
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if the rectangle contains a point." )]
		public bool Contains( PointF point ) {
			return Contains( point.X, point.Y );
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if the rectangle contains a point." )]
		public bool Contains( Point point ) {
			return Contains( ( double )point.X, ( double )point.Y );
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if the rectangle contains a point." )]
		public bool Contains( float x, float y ) {
			return Contains( ( double )x, ( double )y );
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if the rectangle contains a point." )]
		public bool Contains( double x, double y ) {
			// Edges are inclusive, so a point lying on a border counts as contained.
			return x >= Left && x <= Right && y >= Bottom && y <= Top;
		}

		/// <summary>
		/// Determine if this rectangle fully contains another rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determine if this rectangle fully contains another rectangle." )]
		public bool Contains( XRect rect ) {
			if ( rect == null )
				return false;
			return ( rect.Left >= Left && rect.Right <= Right && rect.Bottom >= Bottom && rect.Top <= Top );
		}

		/// <summary>
		/// Test whether the two rects are the same.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Test whether the two rects are the same." )]
		public bool Equals( XRect other ) {
			bool result = other != null && mRect.ValueEquals( other.mRect );
			GC.KeepAlive( this );
			GC.KeepAlive( other );
			return result;
		}

		/// <summary>
		/// Test whether the two rects are the same.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Test whether the two rects are the same." )]
		public override bool Equals( object obj ) {
			return Equals( obj as XRect );
		}

		/// <summary>
		/// Determines if two rects are effectively the same.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determines if two rects are effectively the same." )]
		public virtual bool Equals( XRect other, double epsilon ) {
			// Does not check other for null, unlike Equals(XRect).
			return ( Math.Abs( Top - other.Top ) <= epsilon ) &&
				( Math.Abs( Left - other.Left ) <= epsilon ) &&
				( Math.Abs( Bottom - other.Bottom ) <= epsilon ) &&
				( Math.Abs( Right - other.Right ) <= epsilon );
		}

		/// <summary>
		/// A hash code for the XRect.
		/// </summary>
		[Category( "Settings" )]
		[Description( "A hash code for the XRect." )]
		public override int GetHashCode() {
			return ( XUtils.KeepAlive( this, mRect.GetValueHash() ) );
		}

		public int CompareTo( XRect other ) {
			int result = other == null ? 1 : mRect.Compare( other.mRect );
			GC.KeepAlive( this );
			GC.KeepAlive( other );
			return result;
		}

		/// <summary>
		/// Pulls the document position into this rectangle; returns null when no synchronizer is
		/// attached.
		/// </summary>
		internal XRect UpdateXRectFromDoc() {
			if ( mSync == null )
				return null;
			return mSync.UpdateXRectFromDoc( this );
		}

		private XRect SyncDoc() {
			if ( mSync == null )
				return null;
			return mSync.UpdateDocFromXRect( this );
		}

		/// <summary>
		/// Copies the given rectangle into this one before forwarding, so the document receives the
		/// new values.
		/// </summary>
		internal XRect UpdateDocFromXRect( XRect rect ) {
			if ( rect != null )
				DirectRect.SetRect( rect.DirectRect );
			if ( mSync == null )
				return null;
			return mSync.UpdateDocFromXRect( rect );
		}

		/// <summary>
		/// Fit the rectangle as content inside another rectangle.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Fit the rectangle as content inside another rectangle." )]
		public virtual void FitIn( XRect rect, ContentAlign align, ContentScaleMode scaleMode ) {
			DirectRect.FitIn( rect.DirectRect, ( WebAlvetor.ABCpdf14.ContentAlign )align, ( WebAlvetor.ABCpdf14.ContentScaleMode )scaleMode );
			SyncDoc();
		}

		/// <summary>
		/// Returns false if any point lies inside the rectangle shrunk by precision, or if a
		/// polygon edge crosses a rectangle edge other than at an endpoint. Corners are taken
		/// before the inset, so edges are tested against the original bounds. The inset changes the
		/// rect passed in.
		/// </summary>
		internal static bool IsRectEnclosed( XRect rect, XPoint[] points, double precision ) {
			int i;
			XPoint[] corners = rect.GetCorners();
			rect.Inset( precision, precision );
			for ( int c = 0; c < points.Length; c++ ) {
				if ( rect.Contains( points[c] ) )
					return ( false );
			}
			for ( i = 0; i < points.Length; i++ ) {
				// Index 0 pairs with the last point, closing the polygon; the corners loop closes
				// the rectangle the same way.
				XPoint p1 = i == 0 ? points[points.Length - 1] : points[i - 1];
				XPoint p2 = points[i];
				for ( int e = 0; e < corners.Length; e++ ) {
					XPoint q1 = e == 0 ? corners[corners.Length - 1] : corners[e - 1];
					XPoint q2 = corners[e];
					XPoint t = FindIntersection( p1, p2, q1, q2, precision );
					if ( t != null && !t.Equals( p1, precision ) && !t.Equals( p2, precision ) && !t.Equals( q1, precision ) && !t.Equals( q2, precision ) )
						return ( false );
				}
			}
			return ( true );
		}

		/// <summary>
		/// Each segment is written as b*x + a*y = c and solved with Cramer's rule. For (0,0)-(2,2)
		/// against (0,2)-(2,0) the result is (1,1).
		/// </summary>
		internal static XPoint FindIntersection( XPoint s0, XPoint e0, XPoint s1, XPoint e1, double precision ) {
			double a0 = s0.X - e0.X;
			double b0 = e0.Y - s0.Y;
			double c0 = b0 * s0.X + a0 * s0.Y;
			double a1 = s1.X - e1.X;
			double b1 = e1.Y - s1.Y;
			double c1 = b1 * s1.X + a1 * s1.Y;

			double det = b0 * a1 - b1 * a0;
			// A determinant near zero means the lines are parallel or collinear; null is returned
			// with no intersection.
			if ( Math.Abs( det ) < precision )
				return ( null );

			double x = ( a1 * c0 - a0 * c1 ) / det;
			// The point must fall inside both segments' overlapping X range, widened by precision;
			// Y is tested the same way below.
			double x0 = Math.Max( Math.Min( s0.X, e0.X ), Math.Min( s1.X, e1.X ) );
			double x1 = Math.Min( Math.Max( s0.X, e0.X ), Math.Max( s1.X, e1.X ) );
			if ( x + precision < x0 || x - precision > x1 )
				return ( null );

			double y = ( b0 * c1 - b1 * c0 ) / det;
			double y0 = Math.Max( Math.Min( s0.Y, e0.Y ), Math.Min( s1.Y, e1.Y ) );
			double y1 = Math.Min( Math.Max( s0.Y, e0.Y ), Math.Max( s1.Y, e1.Y ) );
			if ( y + precision < y0 || y - precision > y1 )
				return ( null );

			return ( new XPoint( x, y ) );
		}
	}
}
