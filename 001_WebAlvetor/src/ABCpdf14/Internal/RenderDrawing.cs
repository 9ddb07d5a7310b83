/*
 * Turns a drawing with logical bounds into a raster image through a subclass's protected Render,
 * which every public Render shortcut calls with either a fixed 96 dpi or zero width and height.
 * The drawing keeps its bounds, a requested pixel size, a placement matrix, a separate clip
 * matrix, a Y-flip switch and image input flags. The clipped variant adds a clip geometry of the
 * generic path type, taken from a style or a graphics-stack snapshot, and its Render returns a
 * clipped image. ApplyMatrices transforms and simplifies a clip, builds a device transform that
 * removes the offset, flips Y and scales to whole pixels, and hands the pixel size back through
 * ref parameters.
 */
using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal abstract class RenderDrawingClipped<PathT> : RenderDrawing
	{
		public PathT Clip
		{
			get
			{
				return _clip;
			}
			set
			{
				_clip = value;
			}
		}
		/// <summary>
		/// Passes zero width and height with the caller's dpi and false for
		/// usesTransformedResolution, so the subclass decides the pixel size.
		/// </summary>
		public RenderImageClipped<PathT> Render( ProxyObjects.ProxyOptions options, double dpi )
		{
			return this.Render( options, 0, 0, dpi, false );
		}
		/// <summary>
		/// The clip is replaced only when the style carries one; a style without a clip leaves any
		/// earlier clip in place.
		/// </summary>
		public void SetStyle<ProxyFactoryT>( Style<ProxyFactoryT, PathT> style )
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
		{
			if ( style.Clip != null )
			{
				_clip = style.Clip.Geometry;
			}
		}
		/// <summary>
		/// Same rule as the Style overload, here for a graphics-stack snapshot.
		/// </summary>
		public void SetStyle<ProxyFactoryT>( GraphicsStack<ProxyFactoryT, PathT>.Snapshot style )
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
		{
			if ( style.Clip != null )
			{
				_clip = style.Clip.Geometry;
			}
		}
		protected RenderDrawingClipped( RectD bounds, int width, int height ) : base( bounds, width, height ) { }
		protected PathT _clip;
		/// <summary>
		/// Overrides the base abstract Render with a narrower return type, so callers holding the
		/// clipped type get a RenderImageClipped back.
		/// </summary>
		protected override abstract RenderImageClipped<PathT> Render( ProxyObjects.ProxyOptions options, int width, int height, double dpi, bool usesTransformedResolution );
	}
	internal abstract class RenderDrawing : IDisposable
	{
		/// <summary>
		/// Flags only accumulate here: the bit is ORed in and is what the Transparent property
		/// reads.
		/// </summary>
		public void MakeTransparent()
		{
			_flags |= MediaImageInputFlags.Transparent;
		}
		public RenderImage Render( ProxyObjects.ProxyOptions options, int width, int height )
		{
			return this.Render( options, width, height, 96, false );
		}
		public RenderImage Render( ProxyObjects.ProxyOptions options, bool usesTransformedResolution )
		{
			return this.Render( options, 0, 0, 96, usesTransformedResolution );
		}
		/// <summary>
		/// Logical bounds before _matrix is applied; the Width and Height properties report these,
		/// not the pixel size.
		/// </summary>
		protected RectD _bounds;
		protected int _width;
		protected int _height;
		/// <summary>
		/// ApplyMatrices applies this to the clip geometry first, separately from _matrix.
		/// </summary>
		protected MatrixD _clipMatrix;
		/// <summary>
		/// Null means no placement transform; ApplyMatrices clones this before any change, so the
		/// stored matrix is never modified there.
		/// </summary>
		protected MatrixD _matrix;
		protected MediaImageInputFlags _flags;
		public abstract void Dispose();
		public abstract PointD Offset { get; }
		public double Width
		{
			get
			{
				return _bounds.Width;
			}
		}
		public double Height
		{
			get
			{
				return _bounds.Height;
			}
		}
		public MatrixD ClipMatrix
		{
			get
			{
				return _clipMatrix;
			}
			set
			{
				_clipMatrix = value;
			}
		}
		public MatrixD Matrix
		{
			get
			{
				return _matrix;
			}
			set
			{
				_matrix = value;
			}
		}
		public bool Transparent
		{
			get
			{
				return ( _flags & MediaImageInputFlags.Transparent ) != 0;
			}
		}
		public bool Lossless
		{
			get
			{
				return ( _flags & MediaImageInputFlags.Lossless ) != 0;
			}
		}
		protected bool _flipY;
		public bool FlipY
		{
			get
			{
				return _flipY;
			}
			set
			{
				_flipY = value;
			}
		}
		protected RenderDrawing( RectD bounds, int width, int height )
		{
			_bounds = bounds;
			_width = width;
			_height = height;
		}
		protected abstract RenderImage Render( ProxyObjects.ProxyOptions options, int width, int height, double dpi, bool usesTransformedResolution );
		/// <summary>
		/// Returns null when no clip remains and the matrix is absent or keeps a plain axis-aligned
		/// layout; pixelWidth and pixelHeight are then left as passed. Otherwise it returns a
		/// transform from drawing space to a pixel grid whose origin is at the transformed bounds.
		/// The clip comes back through ref in that same pixel space, or as default when it was
		/// empty or covered everything.
		/// </summary>
		protected WebAlvetor.FlashEngine.MatrixD ApplyMatrices<ProxyFactoryT, PathT>( bool usesTransformedResolution, ref int pixelWidth, ref int pixelHeight, ref PathT clip )
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
		{
			MatrixD vTransform;
			ProxyFactoryT proxyFactory = new ProxyFactoryT();
			bool isEmptyClip = !proxyFactory.HasValue( clip );
			RectD vClippedBounds = default;
			if ( _matrix == null )
			{
				vClippedBounds = _bounds;
			}
			else
			{
				// Axis-aligned bounds of _bounds after _matrix, written straight into the fields
				// of the struct.
				_matrix.GetRectBounds( _bounds, out vClippedBounds.X, out vClippedBounds.Y, out vClippedBounds.Width, out vClippedBounds.Height );
			}
			if ( !isEmptyClip )
			{
				// The clip is transformed by _clipMatrix and forced to the nonzero fill rule
				// before it is tested against the transformed bounds.
				clip = proxyFactory.TransformedGeometry( clip, _clipMatrix );
				proxyFactory.SetFillRule( clip, MediaFillRule.Nonzero );
				MediaIntersectionDetail clipIntersectionDetail = proxyFactory.FillContainsWithDetail( clip, vClippedBounds );
				if ( clipIntersectionDetail == MediaIntersectionDetail.Empty || clipIntersectionDetail == MediaIntersectionDetail.FullyContains )
				{
					// empty => Rasterizer doesn't support an empty clip
					// full => remove the redundant clip
					clip = default(PathT);
					// From here on the method acts as if no clip was given, and the caller gets
					// default back through the ref parameter.
					isEmptyClip = true;
				}
			}
			vTransform = null;
			if ( !isEmptyClip || ( _matrix != null && ( _matrix.Matrix01 != 0 || _matrix.Matrix10 != 0
			|| ( usesTransformedResolution ? _matrix.Matrix00 != 1 || _matrix.Matrix11 != ( _flipY ? -1 : 1 ) : !( _matrix.Matrix00 > 0 ) || !( _flipY ? _matrix.Matrix11 < 0 : _matrix.Matrix11 > 0 ) ) ) ) )
			{
				// CLIPPING OFFSET ZERO
				MatrixD vClipTransform = null;
				// The block is reached when a clip remains, or the matrix has rotation or skew
				// terms. With usesTransformedResolution it is also reached when the scale is not
				// exactly 1 with the sign _flipY calls for; without it, when Matrix00 is not
				// positive or the sign of Matrix11 disagrees with _flipY. A null matrix starts as
				// identity.
				vTransform = _matrix ?? new MatrixD();
				// remove offset translate
				if ( vClippedBounds.X != 0 || vClippedBounds.Y != 0 )
				{
					// Clone on the first write so _matrix stays untouched; the same check guards
					// each later change.
					if ( ReferenceEquals( vTransform, _matrix ) )
					{
						vTransform = vTransform.Clone();
					}
					// Shifts the drawing so its transformed bounds start at the origin, e.g.
					// bounds at (10, 20) move to (0, 0).
					vTransform.PostTranslate( -vClippedBounds.X, -vClippedBounds.Y );
					if ( !isEmptyClip )
					{
						// The clip already carries _clipMatrix, so it gets its own offset matrix.
						// With _flipY this maps y to Y + Height - y; for Y = 20 and Height = 100,
						// y = 20 goes to 100 and y = 120 goes to 0.
						vClipTransform = new MatrixD( 1, 0, 0, _flipY ? -1 : 1, -vClippedBounds.X, _flipY ? vClippedBounds.Y + vClippedBounds.Height : -vClippedBounds.Y );
					}
					// Later steps work with origin-based bounds.
					vClippedBounds.X = 0;
					vClippedBounds.Y = 0;
				}
				// FLIP Y
				if ( _flipY )
				{
					if ( ReferenceEquals( vTransform, _matrix ) )
					{
						vTransform = vTransform.Clone();
					}
					// Mirrors vertically and then shifts back by the height, so y from 0 to Height
					// maps to Height down to 0.
					vTransform.PostScale( 1, -1 );
					vTransform.PostTranslate( 0, vClippedBounds.Height );
				}
				// RESOLUTION
				double nWidth = vClippedBounds.Width;
				double nHeight = vClippedBounds.Height;
				if ( !usesTransformedResolution )
				{
					const double epsilon = 2.220446049250313e-16;
					// Squared lengths of the matrix rows (Matrix00, Matrix01) and (Matrix10,
					// Matrix11). Epsilon is the double machine epsilon, so a row whose squared
					// length is at most its square counts as zero.
					double euclideanSquaredX = vTransform.Matrix00 * vTransform.Matrix00 + vTransform.Matrix01 * vTransform.Matrix01;
					double euclideanSquaredY = vTransform.Matrix10 * vTransform.Matrix10 + vTransform.Matrix11 * vTransform.Matrix11;
					// scale factor for resolution
					if ( euclideanSquaredX > epsilon * epsilon || euclideanSquaredY > epsilon * epsilon )
					{
						// When only one row is non-zero, a row length below 1 enlarges the
						// matching dimension, e.g. a length of 0.5 doubles nWidth; lengths of 1 or
						// more leave it as it is.
						if ( !( euclideanSquaredY > epsilon * epsilon ) )
						{
							double vSqrtX = Math.Sqrt( euclideanSquaredX );
							if ( vSqrtX < 1 )
							{
								nWidth /= vSqrtX;
							}
						}
						else if ( !( euclideanSquaredX > epsilon * epsilon ) )
						{
							double vSqrtY = Math.Sqrt( euclideanSquaredY );
							if ( vSqrtY < 1 )
							{
								nHeight /= vSqrtY;
							}
						}
						else
						{
							// When both rows are non-zero, each dimension is rescaled by a blend
							// of 1/row-length weighted by the absolute entries of its own row. For
							// a scale of 0.5 in x and 2 in y, nWidth becomes nWidth * (0.5 / 0.5)
							// / 0.5, twice as wide, and nHeight becomes nHeight * (2 / 2) / 2,
							// half as high. A source 100 wide, shown 50 wide, therefore rasterizes
							// at 100 pixels.
							double vSqrtX = Math.Sqrt( euclideanSquaredX );
							double vSqrtY = Math.Sqrt( euclideanSquaredY );
							double vQuotientX = Math.Abs( vTransform.Matrix00 );
							double vRemainderX = Math.Abs( vTransform.Matrix01 );
							if ( vQuotientX > epsilon || vRemainderX > epsilon )
							{
								nWidth = nWidth * ( vQuotientX / vSqrtX + vRemainderX / vSqrtY ) / ( vQuotientX + vRemainderX );
							}
							vQuotientX = Math.Abs( vTransform.Matrix10 );
							vRemainderX = Math.Abs( vTransform.Matrix11 );
							if ( vQuotientX > epsilon || vRemainderX > epsilon )
							{
								nHeight = nHeight * ( vQuotientX / vSqrtX + vRemainderX / vSqrtY ) / ( vQuotientX + vRemainderX );
							}
						}
					}
				}
				// round dimensions
				pixelWidth = !( nWidth >= 1.5 ) ? 1 : ( nWidth >= int.MaxValue ? int.MaxValue : (int)Math.Round( nWidth ) );
				// As with the width above, sizes under 1.5 become 1 so there is always at least
				// one pixel; larger sizes round to nearest and cap at int.MaxValue, e.g. 1.49
				// gives 1 and 99.6 gives 100.
				pixelHeight = !( nHeight >= 1.5 ) ? 1 : ( nHeight >= int.MaxValue ? int.MaxValue : (int)Math.Round( nHeight ) );
				// SCALE
				if ( pixelWidth != vClippedBounds.Width || pixelHeight != vClippedBounds.Height)
				{
					// Maps the origin-based bounds onto the rounded pixel grid, e.g. width 99.6
					// rounded to 100 gives a factor of about 1.004. The clip gets the same
					// factors, composed after its offset matrix when one exists.
					double vFactorX = pixelWidth / vClippedBounds.Width;
					double vFactorY = pixelHeight / vClippedBounds.Height;
					if ( ReferenceEquals( vTransform, _matrix ) )
					{
						vTransform = vTransform.Clone();
					}
					vTransform.PostScale( vFactorX, vFactorY );
					if ( !isEmptyClip )
					{
						if ( vClipTransform == null )
						{
							vClipTransform = new MatrixD( vFactorX, 0, 0, vFactorY,  0, 0);
						}
						else
						{
							vClipTransform.PostScale( vFactorX, vFactorY );
						}
					}
				}
				// apply clip
				if ( vClipTransform != null )
				{
					// The clip already has _clipMatrix applied; this adds only the offset, the
					// flip and the scaling.
					clip = proxyFactory.TransformedGeometry( clip, vClipTransform );
				}
			}
			return vTransform;
		}
	}
}
