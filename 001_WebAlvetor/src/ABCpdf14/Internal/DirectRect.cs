/*
 * Gives a value-type view of a native rectangle. Each read, write or geometry operation goes to
 * NRect.D and then keeps the owning object reachable with GC.KeepAlive, so the owner is not
 * collected before the native call ends. The stored sides may be in either order, and GetRect
 * normalizes them into a corner and a size. FitIn resizes and places this rectangle inside another
 * according to a scale mode and an alignment, with y growing upward so that Top is the larger
 * coordinate.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout( LayoutKind.Auto )]
	struct DirectRect
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		object owner;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		NRect.D native;

		public DirectRect( object rect, NRect n )
		{
			this.owner = rect;
			this.native = new NRect.D( n );
		}

		public override string ToString()
		{
			return this.String;
		}

		public string String
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.String );
			}
			set
			{
				this.native.String = value;
				GC.KeepAlive( this.owner );
			}
		}

		public double Top
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.Top );
			}
			set
			{
				this.native.Top = value;
				GC.KeepAlive( this.owner );
			}
		}

		public double Left
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.Left );
			}
			set
			{
				this.native.Left = value;
				GC.KeepAlive( this.owner );
			}
		}

		public double Bottom
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.Bottom );
			}
			set
			{
				this.native.Bottom = value;
				GC.KeepAlive( this.owner );
			}
		}

		public double Right
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.Right );
			}
			set
			{
				this.native.Right = value;
				GC.KeepAlive( this.owner );
			}
		}

		public double Width
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.Width );
			}
			set
			{
				this.native.Width = value;
				GC.KeepAlive( this.owner );
			}
		}

		public double Height
		{
			get
			{
				return XUtils.KeepAlive( this.owner, this.native.Height );
			}
			set
			{
				this.native.Height = value;
				GC.KeepAlive( this.owner );
			}
		}

		public SizeD GetSize()
		{
			double x = 0d;
			double y = 0d;
			SizeD size = default( SizeD );

			// The x and y results are thrown away, so only the normalized width and height are
			// kept.
			this.GetRect( ref x, ref y, ref size.Width, ref size.Height );

			return size;
		}

		public RectV GetRectV()
		{
			RectV r = default( RectV );
			this.GetRect( ref r.X, ref r.Y, ref r.Width, ref r.Height );
			return r;
		}

		public void Move( double x, double y )
		{
			this.native.Move( x, y );
			GC.KeepAlive( this.owner );
		}

		public void Magnify( double x, double y )
		{
			this.native.Magnify( x, y );
			GC.KeepAlive( this.owner );
		}

		public void Position( double x, double y )
		{
			this.native.Position( x, y );
			GC.KeepAlive( this.owner );
		}

		public void Inset( double x, double y )
		{
			this.native.Inset( x, y );
			GC.KeepAlive( this.owner );
		}

		public void Resize( double w, double h )
		{
			this.native.Resize( w, h );
			GC.KeepAlive( this.owner );
		}

		/// <summary>
		/// Example: stored sides (10, 20, 4, 5) normalize to 4..10 and 5..20, which gives x 4, y 5,
		/// w 6 and h 15.
		/// </summary>
		public void GetRect( ref double x, ref double y, ref double w, ref double h )
		{
			this.GetSidesNormalized( ref x, ref y, ref w, ref h );
			w -= x;
			h -= y;
		}

		public void SetRect( double x, double y, double w, double h )
		{
			// Width and height are added to the corner, so a negative size gives reversed sides
			// instead of being rejected.
			this.native.SetSides( x, y, x + w, y + h );
			GC.KeepAlive( this.owner );
		}

		public void SetRect( DirectRect rect )
		{
			double x1 = 0d, y1 = 0d, x2 = 0d, y2 = 0d;

			// The sides are copied as stored, without normalizing.
			rect.native.GetSides( ref x1, ref y1, ref x2, ref y2 );
			GC.KeepAlive( rect.owner );

			this.native.SetSides( x1, y1, x2, y2 );
			GC.KeepAlive( this.owner );
		}

		public void GetSides( ref double x1, ref double y1, ref double x2, ref double y2 )
		{
			this.native.GetSides( ref x1, ref y1, ref x2, ref y2 );
			GC.KeepAlive( this.owner );
		}

		public void GetSidesNormalized( ref double x1, ref double y1, ref double x2, ref double y2 )
		{
			double value;

			this.native.GetSides( ref x1, ref y1, ref x2, ref y2 );
			GC.KeepAlive( this.owner );

			// Swapping makes x1 <= x2 and y1 <= y2, whatever order the native sides were set in.
			if ( x1 > x2 )
			{
				value = x1;
				x1 = x2;
				x2 = value;
			}

			if ( y1 > y2 )
			{
				value = y1;
				y1 = y2;
				y2 = value;
			}
		}

		public void SetSides( double x1, double y1, double x2, double y2 )
		{
			this.native.SetSides( x1, y1, x2, y2 );
			GC.KeepAlive( this.owner );
		}

		public void Intersect( DirectRect rect )
		{
			NRect.D.Intersect( this.native, rect.native );
			GC.KeepAlive( this.owner );
			GC.KeepAlive( rect );
		}

		/// <summary>
		/// The first branches compute a new width w and height h. The result is then placed from
		/// rect's lower-left corner and written only if the size or position changed.
		/// </summary>
		public void FitIn( DirectRect rect, ContentAlign align, ContentScaleMode scaleMode )
		{
			double w, h;
			double x, y;
			double sw, sh, dw, dh;

			// ShowAll scales by the smaller of the two ratios so the whole rectangle fits. For
			// example, fitting 200x100 into 100x100 gives fw 0.5 and fh 1, so w is 100 and h is
			// 50, and centered alignment then raises y by 25.
			if ( scaleMode == ContentScaleMode.ShowAll )
			{
				sw = rect.Width;
				sh = rect.Height;
				dw = this.Width;
				dh = this.Height;

				// On an axis where both sizes are at most double.Epsilon, no ratio is formed: the
				// smaller size is kept, and the other axis takes rect's size.
				if ( dw <= double.Epsilon && sw <= double.Epsilon && dh <= double.Epsilon && sh <= double.Epsilon )
				{
					w = Math.Min( dw, sw );
					h = Math.Min( dh, sh );
				}
				else
				if ( dw <= double.Epsilon && sw <= double.Epsilon )
				{
					w = Math.Min( dw, sw );
					h = sh;
				}
				else
				if ( dh <= double.Epsilon && sh <= double.Epsilon )
				{
					h = Math.Min( dh, sh );
					w = sw;
				}
				else
				{
					double fw = sw / dw;
					double fh = sh / dh;

					// A 0/0 ratio or a NaN side gives NaN, so rect's size is used where it is a
					// number and this rectangle's size otherwise.
					if ( double.IsNaN( fw ) || double.IsNaN( fh ) )
					{
						w = double.IsNaN( sw ) ? dw : sw;
						h = double.IsNaN( sh ) ? dh : sh;
					}
					else
					if ( double.IsInfinity( fw ) && double.IsInfinity( fh ) )
					{
						// Both ratios are infinite, as when this rectangle has zero width and
						// height, so it takes rect's size.
						w = sw;
						h = sh;
					}
					else
					if ( fw <= fh )
					{
						w = sw;
						h = dh * fw;
					}
					else
					{
						h = sh;
						w = dw * fh;
					}
				}
			}
			else
			if ( scaleMode == ContentScaleMode.NoBorder )
			{
				// NoBorder mirrors ShowAll but uses the larger ratio and Math.Max, so rect is
				// fully covered and the excess overflows. For example, 200x100 into 100x100 gives
				// w 200 and h 100, and centered alignment shifts x by -50.
				sw = rect.Width;
				sh = rect.Height;
				dw = this.Width;
				dh = this.Height;

				if ( dw <= double.Epsilon && sw <= double.Epsilon && dh <= double.Epsilon && sh <= double.Epsilon )
				{
					w = Math.Max( dw, sw );
					h = Math.Max( dh, sh );
				}
				else
				if ( dw <= double.Epsilon && sw <= double.Epsilon )
				{
					w = Math.Max( dw, sw );
					h = sh;
				}
				else
				if ( dh <= double.Epsilon && sh <= double.Epsilon )
				{
					h = Math.Max( dh, sh );
					w = sw;
				}
				else
				{
					double fw = sw / dw;
					double fh = sh / dh;

					if ( double.IsNaN( fw ) || double.IsNaN( fh ) )
					{
						w = double.IsNaN( sw ) ? dw : sw;
						h = double.IsNaN( sh ) ? dh : sh;
					}
					else
					if ( double.IsInfinity( fw ) && double.IsInfinity( fh ) )
					{
						w = sw;
						h = sh;
					}
					else
					if ( fw >= fh )
					{
						w = sw;
						h = dh * fw;
					}
					else
					{
						h = sh;
						w = dw * fh;
					}
				}
			}
			else
			if ( scaleMode == ContentScaleMode.ExactFit )
			{
				// ExactFit copies rect's sides as stored, ignoring both alignment and aspect
				// ratio.
				this.SetRect( rect );
				return;
			}
			else
			if ( scaleMode == ContentScaleMode.NoScale )
			{
				// NoScale keeps the current size and only moves the rectangle. With exactly one of
				// Left or Right set, that edge is matched; otherwise the rectangle is centered.
				// Top and Bottom work the same way vertically.
				ContentAlign alignH = ( align & ( ContentAlign.Left | ContentAlign.Right ) );
				ContentAlign alignV = ( align & ( ContentAlign.Top | ContentAlign.Bottom ) );
				double x2, y2;
				bool change;

				switch ( alignH )
				{
					case ContentAlign.Left:
						x2 = 0d;
						x = rect.Left;
						// change records whether the aligned edge differs, and centering always
						// counts as a change.
						change = x != this.Left;
						break;
					case ContentAlign.Right:
						x = 0d;
						x2 = rect.Right;
						change = x2 != this.Right;
						break;
					default:
					{
						w = this.Width;
						x = ( rect.Left + rect.Right - w ) / 2d;
						x2 = x + w;
						change = true;
						break;
					}
				}

				switch ( alignV )
				{
					case ContentAlign.Top:
						y = 0d;
						y2 = rect.Top;
						if ( !change )
							change = y2 != this.Top;
						break;
					case ContentAlign.Bottom:
						y2 = 0d;
						y = rect.Bottom;
						if ( !change )
							change = y != this.Bottom;
						break;
					default:
					{
						h = this.Height;
						y = ( rect.Bottom + rect.Top - h ) / 2d;
						y2 = y + h;
						change = true;
						break;
					}
				}

				if ( change )
				{
					switch ( alignH )
					{
						case ContentAlign.Left:
							// The free edge is rebuilt from the anchored edge and the current
							// size.
							x2 = x + this.Width;
							break;
						case ContentAlign.Right:
							x = x2 - this.Width;
							break;
					}

					switch ( alignV )
					{
						case ContentAlign.Top:
							y = y2 - this.Height;
							break;
						case ContentAlign.Bottom:
							y2 = y + this.Height;
							break;
					}

					this.SetSides( x, y, x2, y2 );
				}

				return;
			}
			else
				throw PDFException.Create( am.bkj( 1512867927 ) );

			// Right alignment shifts by the whole slack sw - w, and any alignment other than Left
			// shifts by half of it.
			x = rect.Left;
			{
				ContentAlign alignH = ( align & ( ContentAlign.Left | ContentAlign.Right ) );

				if ( alignH == ContentAlign.Right )
				{
					if ( w != sw )
						x += sw - w;
				}
				else
				if ( alignH != ContentAlign.Left )
				{
					if ( w != sw )
						x += ( sw - w ) / 2d;
				}
			}

			// Top alignment shifts up by the whole slack because y grows upward, Bottom keeps
			// rect.Bottom, and anything else centers.
			y = rect.Bottom;
			{
				ContentAlign alignV = ( align & ( ContentAlign.Top | ContentAlign.Bottom ) );

				switch ( alignV )
				{
					case ContentAlign.Top:
					{
						if ( h != sh )
							y += sh - h;
						break;
					}
					case ContentAlign.Bottom:
						break;
					default:
					{
						if ( h != sh )
							y += ( sh - h ) / 2d;
						break;
					}
				}
			}

			if ( w != dw || h != dh || x != this.Left || y != this.Bottom )
				this.SetRect( x, y, w, h );
		}
	}
}
