/*
 * Holds a rectangle as two raw corner points and answers geometric questions about it. The stored
 * x1, y1, x2, y2 need not be ordered. Left, Right, Top and Bottom take the minimum or maximum on
 * each read, so the other members work with normalized sides while ToString shows the raw order.
 * Union and Intersect rewrite the points in place. Overlap and Separation build on Intersect, Area
 * and the side getters to compare two rectangles.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations;

[System.Diagnostics.DebuggerDisplayAttribute( "{x1}, {y1}, {x2}, {y2}" )]
internal 
struct 
XRectStruct
{
	/// <summary>
	/// Corner coordinates in stored order; x1 may exceed x2 and y1 may exceed y2.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double x1;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double y1;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double x2;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double y2;

	public 
	XRectStruct
	( 
		XRectStruct copy
	)
	{
		this.x1 = copy.x1;
		this.x2 = copy.x2;
		this.y1 = copy.y1;
		this.y2 = copy.y2;
	}

	public
	XRectStruct
	(
		XRect copy
	)
	{
		// y1 takes Top and y2 takes Bottom here, while SetSides stores the bottom value in y1, so
		// the raw order depends on which path set the rectangle.
		this.x1 = copy.Left;
		this.x2 = copy.Right;
		this.y1 = copy.Top;
		this.y2 = copy.Bottom;
	}

	public
	double
	Left
	{
		get
		{
			return Math.Min( this.x1, this.x2 );
		}
	}

	public
	double
	Right
	{
		get
		{
			return Math.Max( this.x1, this.x2 );
		}
	}

	public
	double
	Top
	{
		get
		{
			return Math.Max( this.y1, this.y2 );
		}
	}

	public
	double
	Bottom
	{
		get
		{
			return Math.Min( this.y1, this.y2 );
		}
	}

	public
	double 
	Width
	{
		get 
		{ 
			return this.Right - this.Left;
		}
	}

	public 
	double 
	Height
	{
		get 
		{ 
			return this.Top - this.Bottom;
		}
	}

	public 
	string
	ToString
	(
		string format
	)
	{
		StringBuilder strbuilder = new StringBuilder();
		// Writes the raw stored values in x1, y1, x2, y2 order, not the normalized sides.
		strbuilder.Append( this.x1.ToString( format ) );
		strbuilder.Append( am.bkj( 1512983197 ) );
		strbuilder.Append( this.y1.ToString( format ) );
		strbuilder.Append( am.bkj( 1512983197 ) );
		strbuilder.Append( this.x2.ToString( format ) );
		strbuilder.Append( am.bkj( 1512983197 ) );
		strbuilder.Append( this.y2.ToString( format ) );
		return strbuilder.ToString();
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Set the sides of the rectangle." )]
	public 
	void
	SetSides
	(
		double x1,
		double y1,
		double x2,
		double y2
	)
	{
		this.x1 = x1;
		this.x2 = x2;

		this.y1 = y1;
		this.y2 = y2;
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Determine if this rectangle intersects with another." )]
	public 
	bool 
	IntersectsWith
	( 
		XRectStruct rect
	)
	{
		// Edges that only touch count as intersecting because the tests are strict. Example: a
		// Right of 10 against another rectangle's Left of 10 gives true.
		return !( this.Left > rect.Right ) && 
			   !( this.Right < rect.Left ) && 
			   !( this.Top < rect.Bottom ) && 
			   !( this.Bottom > rect.Top );
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored." )]
	public 
	void
	Union
	(
		XRectStruct rect
	)
	{
		this.Union( rect, true );
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles." )]
	public 
	void
	Union
	(
		XRectStruct rect,
		bool ignoreNoArea
	)
	{
		// With ignoreNoArea set, an empty argument leaves this unchanged and an empty this is
		// replaced by the argument. Without it, an empty rectangle still widens the result: a
		// zero-area point at the origin pulls the union out to 0,0.
		if( ignoreNoArea )
		{
			if( !rect.HasArea )
			{
				return;
			}
			if( !this.HasArea )
			{
				this = rect;
				return;
			}
		}
		double top = Math.Max( this.Top, rect.Top );
		double bottom = Math.Min( this.Bottom, rect.Bottom );
		double left = Math.Min( this.Left, rect.Left );
		double right = Math.Max( this.Right, rect.Right );
		// Stores normalized corners, so after a union x1 <= x2 and y1 <= y2.
		this.SetSides( left, bottom, right, top );
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose." )]
	public 
	void
	Intersect
	(
		XRectStruct rect
	)
	{
		double rectLeft = rect.Left;
		double rectBottom = rect.Bottom;
		double rectRight = rect.Right;
		double rectTop = rect.Top;
		double left = this.Left;
		double right = this.Right;
		double bottom = this.Bottom;
		double top = this.Top;
		// Each side is clamped to the other rectangle. Example: this x from 0 to 10 and rect x
		// from 5 to 20 give x1 = 5 and x2 = 10.
		this.x1 = Math.Max( left, Math.Min( rectLeft, rectRight ) );
		this.x2 = Math.Min( right, Math.Max( rectLeft, rectRight ) );
		this.y1 = Math.Max( bottom, Math.Min( rectBottom, rectTop ) );
		this.y2 = Math.Min( top, Math.Max( rectBottom, rectTop ) );
		// Disjoint inputs collapse to zero width or height instead of inverting. Example: this x
		// from 0 to 3 against 5 to 8 gives x1 = 5 and x2 = 3, then x1 becomes 3.
		if( this.x1 > this.x2 )
		{
			this.x1 = this.x2;
		}
		if( this.y1 > this.y2 )
		{
			this.y1 = this.y2;
		}
	}

	public
	double
	Overlap
	(
		XRectStruct rect
	)
	{
		double area = this.Area;
		// Returns the share of this rectangle's area that rect covers, from 0 to 1; a near-zero
		// area returns 0 instead of dividing. Example: a 10 by 10 rectangle half covered gives 50
		// / 100 = 0.5.
		if( area < 1.401298464324817E-45 )
		{
			return 0.0;
		}
		// Works on a copy so that Intersect leaves this rectangle unchanged.
		XRectStruct xrectStruct = new XRectStruct( this );
		xrectStruct.Intersect( rect );
		return xrectStruct.Area / area;
	}

	public 
	static 
	double 
	Separation
	( 
		bool vertical,  
		XRectStruct r1, 
		XRectStruct r2
	)
	{
		// Returns the positive gap along one axis, or 0 when the rectangles overlap or touch on
		// that axis. Example: vertical, with r1 from 0 to 10 and r2 from 15 to 30, gives 15 - 10 =
		// 5.
		if( vertical )
		{
			if( r1.Top < r2.Bottom || r1.Bottom > r2.Top )
			{
				if( r1.Bottom <= r2.Top )
				{
					return r2.Bottom - r1.Top;
				}
				return r1.Bottom - r2.Top;
			}
		}
		// A vertical call that found overlap fails this test and falls through to return 0.
		if( !vertical )
		{
			if( r1.Left > r2.Right || r1.Right < r2.Left )
			{
				if( r2.Left <= r1.Right )
				{
					return r1.Left - r2.Right;
				}
				return r2.Left - r1.Right;
			}
		}
		return 0.0;
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Determine if the rectangle encloses any area." )]
	public 
	bool
	HasArea
	{
		get
		{
			// Both dimensions must exceed a tiny threshold, so a line or a point has no area.
			return Math.Abs( this.Width ) > 1.401298464324817E-45 && Math.Abs( this.Height ) > 1.401298464324817E-45;
		}
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Determine the area of the rectangle." )]
	public 
	double
	Area
	{
		get
		{
			return Math.Abs( this.Width ) * Math.Abs( this.Height );
		}
	}
}
