using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	/// <summary>
	/// This value type describes a region. Regions may be infinite, and so they
	/// cannot be described by a simple rectangle. Regions may be represented as
	/// a union of simple polygons.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct RegionV
	{
		/// <summary>
		/// The transform applied all paths in this region.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private MatrixV matrix;
		/// <summary>
		/// Indicates emptyness (infinite when false).
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool hasValue;
		/// <summary>
		/// The extent of all paths in their encoded state, that is to say, prior to any
		/// transform.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private RectV bounds;
		/// <summary>
		/// All paths encoded raw, that is to say, without a transform adjustment.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<PathUnion>? unions;


		#region Nested Types
		/// <summary>
		/// Holds per-instance transform caches. Transform and InvTransform are a matrix and its
		/// inverse, so the inverse is recomputed only when the region's matrix changes.
		/// BoundsTransform is the matrix under which the absolute bounds of a path-based region
		/// were last computed.
		/// </summary>
		[StructLayout( LayoutKind.Auto )]
		public struct Cache
		{
			public MatrixV
				Transform,
				InvTransform,
				BoundsTransform;
			
			
			public void Init()
			{
				this.Transform.Init();
				this.InvTransform.Init();
				this.BoundsTransform.Init();
			}
			
			
			/// <summary>
			/// Records that bounds are already up to date for the current matrix, but only for a
			/// finite, non-empty region. Empty and infinite regions have no bounds to track.
			/// </summary>
			public void SetAsComplete( ref RegionV region )
			{
				if( region.hasValue && !region.bounds.IsEmpty )
				{
					this.BoundsTransform = region.matrix;
				}
			}
		}
		
		/// <summary>
		/// Defers copying the shared unions list until the first real change. It then points the
		/// caller's union at the fresh copy, so edits never reach a list another RegionV still
		/// holds.
		/// </summary>
		[StructLayout( LayoutKind.Auto )]
		internal struct CopyOnce
		{
			public ICopiesOnChange? Copies;
			public int UnionIndex;
			
			
			/// <summary>
			/// Copies at most once. Copies is cleared after the first copy, so later calls do
			/// nothing.
			/// </summary>
			public void OnChange( ref RegionV region )
			{
				if( Copies != null )
				{
					region.unions = region.CopyUnions( 0 );
					Copies.OnCopy();
					Copies = null;
				}
			}
			
			
			/// <summary>
			/// After the copy, union is reloaded from the copied list at UnionIndex. This keeps the
			/// caller editing the new PathUnion instead of the shared original. UnionIndex must be
			/// set to the index of that union before the call.
			/// </summary>
			public void OnChange( ref RegionV region, ref PathUnion union )
			{
				if( Copies != null )
				{
					region.unions = region.CopyUnions( 0 );
					Copies.OnCopy();
					Copies = null;
					union = region.unions[UnionIndex];
				}
			}
		}
		
		
		/// <summary>
		/// This is a union of paths, and bounds is the union of their untransformed bounds. It
		/// implements both copier interfaces, so it can be passed to FromUnion or Union as the path
		/// transformer for either matrix kind.
		/// </summary>
		public sealed class PathUnion : IPathCopier<MatrixV>, IPathCopier<RightAngleMatrixV>
		{
			private RectV bounds;
			private List<PathV> paths;
			
			
			#region Construction
			/// <summary>
			/// Leaves bounds unset. FromUnion fills bounds from its first copied path.
			/// </summary>
			private PathUnion()
			{
				this.paths = new List<PathV>();
			}
			
			/// <summary>
			/// Constructs a new <see cref="PathUnion"/>.
			/// </summary>
			/// <param name="path">The initial <see cref="PathV"/>.</param>
			public PathUnion( ref PathV path )
			{
				this.bounds = path.GetBounds();
				this.paths = new List<PathV>();
				this.paths.Add( path );
			}
			
			/// <summary>
			/// Constructs a new <see cref="PathUnion"/>.
			/// </summary>
			/// <param name="rect">The initial bounds.</param>
			public PathUnion( in RectV rect )
			{
				this.bounds = rect;
				this.paths = new List<PathV>();
				this.paths.Add( new PathV( in rect ) );
			}
			
			/// <summary>
			/// Constructs a new <see cref="PathUnion"/>.
			/// </summary>
			/// <param name="union">Another <see cref="PathUnion"/> to scratch.</param>
			public PathUnion( PathUnion union )
			{
				this.bounds = union.bounds;
				this.paths = new List<PathV>( union.paths.Count );
				for( int ii = 0; ii < union.paths.Count; ii++ )
				{
					this.paths.Add( union.paths[ii] );
				}
			}
			
			/// <summary>
			/// Transforms every path of union through copyPath and builds a new union. The bounds
			/// are the union of the transformed path bounds. The first path sets the bounds instead
			/// of joining them, so a default empty rectangle never widens the result.
			/// </summary>
			public static PathUnion FromUnion<MatrixT>( PathUnion union, ref MatrixT matrix, IPathCopier<MatrixT> copyPath )
			where MatrixT : struct, IMatrixV
			{
				PathUnion dest = new PathUnion();
				dest.paths = new List<PathV>( union.paths.Count );
				for( int ii = 0; ii < union.paths.Count; ii++ )
				{
					PathV path = union.paths[ii];
					path = copyPath.Copy( ref path, ref matrix );
					if( ii <= 0 )
					{
						dest.bounds = path.GetBounds();
					}
					else
					{
						RectV bounds = path.GetBounds();
						dest.bounds.Union( in bounds );
					}
					
					dest.paths.Add( path );
				}
				return dest;
			}
			#endregion
			
			
			#region Operations
			/// <summary>
			/// Gets the paths that together form this <see cref="PathUnion"/>.
			/// </summary>
			/// <value>A list of <see cref="PathV"/> items paths that form this
			/// <see cref="PathUnion"/>.</value>
			public IList<PathV> Paths
			{
				get { return this.paths; }
			}
			
			/// <summary>
			/// Gets the bounds of this <see cref="PathUnion"/>, providing they don't need to consider their
			/// <see cref="MatrixV"/>.
			/// </summary>
			/// <returns>A <see cref="RectV"/> containing the bounds of this <see cref="PathUnion"/>.</returns>
			public RectV GetBounds()
			{
				return this.bounds;
			}
			
			/// <summary>
			/// Gets the absolute bounds of this <see cref="PathUnion"/>, allowing you to
			/// request if the <see cref="MatrixV"/> should be consulted.
			/// </summary>
			/// <param name="matrix">The <see cref="RegionV"/>'s transform.</param>
			/// <param name="transforms">Whether the <paramref name="matrix"/> should be consulted.</param>
			/// <returns>A <see cref="RectV"/> containing the bounds of this <see cref="PathUnion"/>.</returns>
			public RectV GetBounds( ref MatrixV matrix, bool transforms )
			{
				if( !transforms ) return this.bounds;
				RectV bounds = this.paths[0].GetBounds( ref matrix, transforms );
				for( int ii = 1; ii < this.paths.Count; ii++ )
				{
					RectV unionBounds = this.paths[ii].GetBounds( ref matrix, transforms );
					bounds.Union( in unionBounds );
				}
				return bounds;
			}
			
			/// <summary>
			/// Compares bounds, path count and each path in order. The same paths in a different
			/// order count as unequal.
			/// </summary>
			public bool ValueEquals( PathUnion v )
			{
				if( this == v ) return true;
				if( this.bounds.ValueEquals( in v.bounds ) == false || this.paths.Count != v.paths.Count )
				{
					return false;
				}
				int ii = this.paths.Count;
				while( ii > 0 )
				{
					ii--;
					PathV pathU = this.paths[ii];
					PathV pathV = v.paths[ii];
					if( pathU.ValueEquals( ref pathV ) == false )
					{
						return false;
					}
				}
				return true;
			}
			
			/// <summary>
			/// Rejects by the overall bounds first, so paths are tested only for points inside
			/// them.
			/// </summary>
			public bool IsVisible( PointV pt )
			{
				if( this.bounds.Contains( pt ) == false ) return false;
				int ii = this.paths.Count;
				while( ii > 0 )
				{
					ii--;
					if( this.paths[ii].IsVisible( pt ) ) return true;
				}
				return false;
			}
			
			/// <summary>
			/// This test is conservative. It checks only path bounds, so a rectangle that touches a
			/// path's box but misses its shape still counts as visible.
			/// </summary>
			public bool IsVisible( in RectV rect )
			{
				if( this.bounds.IntersectsWith( in rect ) == false ) return false;
				int ii = this.paths.Count;
				while( ii > 0 )
				{
					ii--;
					if( this.paths[ii].GetBounds().IntersectsWith( in rect ) ) return true;
				}
				return false;
			}
			
			/// <summary>
			/// Replaces the whole union with one path. Index 0 is kept and the rest removed, which
			/// requires at least one existing path.
			/// </summary>
			public void Set( ref PathV path )
			{
				this.bounds = path.GetBounds();
				this.paths.RemoveRange( 1, this.paths.Count - 1 );
				this.paths[0] = path;
			}
			
			public void Set( in RectV rect )
			{
				PathV path = new PathV( in rect );
				Set( ref path );
			}
			
			public void Add( ref PathV path )
			{
				this.paths.Add( path );
				RectV bounds = path.GetBounds();
				this.bounds.Union( in bounds );
			}
			
			public void Add( in RectV rect )
			{
				PathV path = new PathV( in rect );
				Add( ref path );
			}
			
			/// <summary>
			/// Clips this union to rect. When applies is true and every remaining path is a
			/// rectangle, each path is cut to rect and empty results are dropped. The method then
			/// returns true, meaning rect is already part of this union. If a non-rectangular path
			/// meets rect, applies becomes false and the caller must add rect as a separate union.
			/// </summary>
			public bool Intersect( in RectV rect, bool applies, ref CopyOnce copy, ref RegionV region )
			{
				PathUnion union = this;
				int ii;
				// With more than one path, or when rect cannot be applied, paths that miss rect
				// are removed. This is because the intersection discards them anyway.
				if( applies == false || union.paths.Count > 1 )
				{
					ii = union.paths.Count;
					while( ii > 0 )
					{
						ii--;
						PathV path = union.paths[ii];
						RectV pathBounds = path.GetBounds();
						if( pathBounds.IntersectsWith( in rect ) == false )
						{
							// Copy before the first removal, so a shared list is never edited.
							copy.OnChange( ref region, ref union );
							union.paths.RemoveAt( ii );
						}
						else if( path.IsRect == false )
						{
							applies = false;
						}
					}
				}
				if( applies )
				{
					ii = union.paths.Count;
					while( ii > 0 )
					{
						ii--;
						PathV path = union.paths[ii];
						RectV pathBounds = path.GetBounds();
						if( pathBounds.Intersect( in rect ) )
						{
							if( path.IsRect )
							{
								copy.OnChange( ref region, ref union );
								if( pathBounds.IsEmpty )
								{
									union.paths.RemoveAt( ii );
								}
								else
								{
									union.paths[ii] = new PathV( in pathBounds );
								}
							}
							else
							{
								applies = false;
							}
						}
					}
					// Shrink the cached bounds only when rect was actually applied. Otherwise the
					// bounds still cover the unclipped paths.
					if( applies ) union.bounds.Intersect( in rect );
				}
				return applies;
			}
			
			/// <summary>
			/// Adds rect to this union while dropping or absorbing existing paths. The scan runs
			/// from the end. If a rectangular path already contains rect, nothing changes. index is
			/// a position the caller tracks, and it is moved down whenever a path before it is
			/// removed, so it keeps pointing at the same entry.
			/// </summary>
			public int Union( in RectV rect, int index = 0 )
			{
				RectV rawRect = rect;
				int ii, oldEnd = this.paths.Count;
				ii = this.paths.Count;
				while( ii > 0 )
				{
					ii--;
					PathV path = this.paths[ii];
					RectV pathBounds = path.GetBounds();
					// A rectangular path that already holds rect makes the union unchanged.
					if( path.IsRect && pathBounds.Contains( in rect ) ) return index;
					if( oldEnd == ii + 1 ) oldEnd = ii;
					RectV oldRawRect = rawRect;
					// TrueUnion grows rawRect and classifies the result. A result of 0 removes the
					// existing path. A result of 1 against a rectangular path restarts the scan
					// from oldEnd with the grown rectangle.
					int unionType = rawRect.TrueUnion( in pathBounds );
					if( unionType == 0 )
					{
						this.paths.RemoveAt( ii );
						oldEnd--;
						if( ii < index ) index--;
					}
					else
					{
						if( unionType == 1 && path.IsRect )
						{
							ii = oldEnd;
							continue;
						}
						if( oldEnd <= ii ) oldEnd = ii + 1;
					}
					// A non-rectangular path must not widen the rectangle being merged, so the
					// value before TrueUnion is restored.
					if( path.IsRect == false ) rawRect = oldRawRect;
				}
				this.paths.Add( new PathV( in rawRect ) );
				this.bounds.Union( in rawRect );
				return index;
			}
			
			/// <summary>
			/// Returns true when some rectangular path already contains rect, so adding a path with
			/// those bounds would change nothing.
			/// </summary>
			private bool AllowsUnion( in RectV rect )
			{
				int ii = this.paths.Count;
				while( ii > 0 )
				{
					ii--;
					PathV path = this.paths[ii];
					if( path.IsRect )
					{
						if( path.GetBounds().Contains( in rect ) ) return true;
					}
				}
				return false;
			}
			
			/// <summary>
			/// Returns without copying when the path is already covered, so a shared list is only
			/// duplicated for a real change.
			/// </summary>
			public void Union( ref PathV path, ref CopyOnce copy, ref RegionV region )
			{
				RectV bounds = path.GetBounds();
				if( AllowsUnion( in bounds ) ) return;
				
				PathUnion union = this;
				copy.OnChange( ref region, ref union );
				union.paths.Add( path );
				union.bounds.Union( in bounds );
			}
			
			/// <summary>
			/// Merges all paths of union into this one, with no transform. Rectangles go through
			/// Union(rect) so they can absorb each other. A non-rectangular path is skipped only
			/// when it is the first one and equals the current last path, which avoids a duplicate
			/// of the same clip. Afterwards, newly added non-rectangular paths that a rectangular
			/// path covers are removed again.
			/// </summary>
			public void Union( PathUnion union )
			{
				int ii, unionsStart, oldEnd;
				bool unionedPath = false, addedFirstPath = false;
				oldEnd = this.paths.Count;
				for( ii = 0; ii < union.paths.Count; ii++ )
				{
					PathV path = union.paths[ii];
					if( path.IsRect )
					{
						RectV rect = path.GetBounds();
						// oldEnd is passed as index so it stays the boundary between old paths and
						// newly added ones, even when Union removes entries.
						oldEnd = Union( in rect, oldEnd );
					}
					else
					{
						if( addedFirstPath || this.paths[this.paths.Count - 1].ValueEquals( ref path ) == false )
						{
							this.paths.Add( path );
							RectV bounds = path.GetBounds();
							this.bounds.Union( in bounds );
							unionedPath = true;
						}
						addedFirstPath = true;
					}
				}
				if( unionedPath )
				{
					unionsStart = this.paths.Count;
					while( unionsStart > oldEnd )
					{
						unionsStart--;
						PathV pathV = this.paths[unionsStart];
						if( pathV.IsRect == false )
						{
							RectV bounds = pathV.GetBounds();
							if( AllowsUnion( in bounds ) )
							{
								this.paths.RemoveAt( unionsStart );
							}
						}
					}
				}
			}
			
			/// <summary>
			/// Same as Union(PathUnion), with each source path transformed by matrix first.
			/// Rectangles stay rectangles only under a right-angle matrix. Any other matrix turns
			/// them into general paths through copyPath.
			/// </summary>
			public void Union<MatrixT>( PathUnion union, ref MatrixT matrix, IPathCopier<MatrixT> copyPath )
			where MatrixT : struct, IMatrixV
			{
				int ii, unionsStart, oldEnd;
				bool unionedPath = false, addedFirstPath = false;
				oldEnd = this.paths.Count;
				for( ii = 0; ii < union.paths.Count; ii++ )
				{
					PathV path = union.paths[ii];
					if( matrix.TypeIsRightAngle && path.IsRect )
					{
						RectV rect = matrix.TransformRect( path.GetBounds() );
						oldEnd = Union( in rect, oldEnd );
					}
					else
					{
						path = copyPath.Copy( ref path, ref matrix );
						if( addedFirstPath || paths[paths.Count - 1].ValueEquals( ref path ) == false )
						{
							this.paths.Add( path );
							RectV bounds = path.GetBounds();
							this.bounds.Union( in bounds );
							unionedPath = true;
						}
						addedFirstPath = true;
					}
				}
				if( unionedPath )
				{
					unionsStart = this.paths.Count;
					while( unionsStart > oldEnd )
					{
						unionsStart--;
						PathV pathV = paths[unionsStart];
						if( pathV.IsRect == false )
						{
							RectV bounds = pathV.GetBounds();
							if( AllowsUnion( in bounds ) )
							{
								paths.RemoveAt( unionsStart );
							}
						}
					}
				}
			}
			
			/// <summary>
			/// Uses PathV.FromPath, which shares the source point lists when the matrix is the
			/// identity.
			/// </summary>
			PathV IPathCopier<MatrixV>.Copy( ref PathV a, ref MatrixV b )
			{
				return PathV.FromPath( ref a, ref b );
			}
			
			/// <summary>
			/// Uses the right-angle form of PathV.FromPath, which always copies the point lists.
			/// </summary>
			PathV IPathCopier<RightAngleMatrixV>.Copy( ref PathV a, ref RightAngleMatrixV b )
			{
				return PathV.FromPath( ref a, ref b );
			}
			#endregion
		}
		
		
		public interface ICopiesOnChange
		{
			void OnCopy();
		}


		public interface IPathCopier<MatrixT>
		where MatrixT : struct, IMatrixV
		{
			PathV Copy( ref PathV v, ref MatrixT matrix );
		}

		/// <summary>
		/// A single path in region space. When pointTypes is null the path is just the rectangle
		/// rect. Otherwise rect holds the bounds of points.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct PathV
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private RectV rect;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private List<GraphicsPathV.PointType>? pointTypes;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private List<PointV>? points;
			public FillModeT FillMode;
			
			
			#region Construction
			/// <summary>
			/// Initializes a new instance of the <see cref="PathV"/> structure that represents a path.
			/// </summary>
			/// <param name="path">The <see cref="GraphicsPathV"/> to draw.</param>
			/// <param name="matrix">The <see cref="MatrixV"/> applied to the <paramref name="path"/>.</param>
			/// <param name="empty">Returns if <paramref name="path"/> was empty and the resulting <see cref="PathV"/> struct
			/// should be ignored.</param>
			public PathV( ref GraphicsPathV path, ref MatrixV matrix, out bool empty )
			{
				this.FillMode = path.FillMode;
				bool isRect;
				if( path.SanitizeTo( ref matrix, out this.pointTypes, out this.points, out isRect ) == false )
				{
					this.rect = new RectV();
					empty = true;
				}
				else 
				{
					// Rectangular paths take their bounds from the sanitized points, because
					// path.GetBounds would give bounds before the matrix was applied. For example,
					// a 10 by 5 box scaled by 2 gives 20 by 10 from the points.
					if( isRect )
					{
						this.rect = new RectV();
						MatrixV empty0 = new MatrixV();
						GraphicsPathV.GetBounds( pointTypes!, points!, ref this.rect, 0, ref empty0, false );
					}
					else
					{
						this.rect = new RectV();
						MatrixV empty0 = new MatrixV();
						GraphicsPathV.GetBounds( pointTypes!, points!, ref this.rect, 0, ref empty0, false );
					}
					empty = false;
				}
			}
			
			/// <summary>
			/// Initializes a new instance of the <see cref="PathV"/> structure that represents a
			/// rectangle.
			/// </summary>
			/// <param name="rect">The <see cref="RectV"/> path.</param>
			public PathV( in RectV rect )
			{
				this.FillMode = FillModeT.Alternate;
				this.rect = rect;
				this.pointTypes = null;
				this.points = null;
			}
			
			/// <summary>
			/// Initializes a new instance of the <see cref="PathV"/> structure that represents a
			/// transformed rectangle.
			/// </summary>
			/// <param name="rect">The rectangle to transform.</param>
			/// <param name="matrix">The transform to apply to the rectangle.</param>
			public PathV( in RectV rect, ref MatrixV matrix )
			{
				this.FillMode = FillModeT.Winding;
				this.rect = new RectV();
				matrix.TransformPoint( rect.X, rect.Y, out this.rect.X, out this.rect.Y );
				this.pointTypes = new List<GraphicsPathV.PointType>( 4 );
				this.pointTypes.Add( (GraphicsPathV.PointType)GraphicsPathV.PointType.Start );
				this.pointTypes.Add( (GraphicsPathV.PointType)GraphicsPathV.PointType.Line );
				this.pointTypes.Add( (GraphicsPathV.PointType)GraphicsPathV.PointType.Line );
				this.pointTypes.Add( (GraphicsPathV.PointType)(GraphicsPathV.PointType.Line | GraphicsPathV.PointType.Closed) );
				
				this.points = new List<PointV>( 4 );
				this.points.Add( new PointV( this.rect.X, this.rect.Y ) );
				PointV pt = new PointV();
				matrix.TransformPoint( rect.X + rect.Width, rect.Y, out pt.X, out pt.Y );
				this.rect.Include( pt );
				this.points.Add( pt );
				matrix.TransformPoint( rect.X + rect.Width, rect.Y + rect.Height, out pt.X, out pt.Y );
				this.rect.Include( pt );
				this.points.Add( pt );
				matrix.TransformPoint( rect.X, rect.Y + rect.Height, out pt.X, out pt.Y );
				this.rect.Include( pt );
				this.points.Add( pt );
			}

			/// <summary>
			/// Transforms v by a general matrix. A rectangle becomes a four-point polygon, because
			/// a general matrix may rotate or skew it. Under the identity matrix the point and type
			/// lists are shared with v rather than copied.
			/// </summary>
			public static PathV FromPath( ref PathV v, ref MatrixV matrix )
			{
				if( v.pointTypes == null ) return new PathV( in v.rect, ref matrix );

				PathV path;
				int ii;
				PointV pt;

				bool isIdentity = matrix.IsIdentity;
				RectV bounds = isIdentity ? v.rect : new RectV();
				path = new PathV( in bounds );
				path.FillMode = v.FillMode;
				path.pointTypes = v.pointTypes;
				if( v.points != null )
				{
					if( isIdentity )
					{
						path.points = v.points;
					}
					else
					{
						path.points = new List<PointV>( v.points.Count );
						for( ii = 0; ii < v.points.Count; ii++ )
						{
							pt = v.points[ii];
							matrix.TransformPoint( pt, out pt );
							// The first point resets the bounds and later points extend them, so
							// the empty starting rect is never included.
							if( ii <= 0 ) path.rect.Set( pt ); else path.rect.Include( pt );
							path.points.Add( pt );
						}
					}
				}
				
				return path;
			}
			
			/// <summary>
			/// Transforms v by a right-angle matrix. Rectangles stay rectangles, and their bounds
			/// map exactly. Point and type lists are always copied, so the result never shares
			/// lists with v.
			/// </summary>
			public static PathV FromPath( ref PathV v, ref RightAngleMatrixV matrix )
			{
				PathV path;
				int ii;
				PointV pt;

				RectV bounds = matrix.TransformRectExact( v.rect );
				path = new PathV( in bounds );
				path.FillMode = v.FillMode;

				if( v.pointTypes != null )
				{
					path.pointTypes = v.pointTypes.GetRange( 0, v.pointTypes.Count );
				}

				if( v.points != null )
				{
					if( matrix.IsIdentity )
					{
						path.points = v.points.GetRange( 0, v.points.Count );
					}
					else
					{
						path.points = new List<PointV>( v.points.Count );
						for( ii = 0; ii < v.points.Count; ii++ )
						{
							pt = v.points[ii];
							matrix.TransformPoint( pt, out pt );
							path.points.Add( pt );
						}
					}
				}

				return path;
			}
			#endregion
			
			
			#region Properties
			/// <summary>
			/// Gets a value indicating if the <see cref="PathV"/> is represented as a simple rectangle.
			/// </summary>
			/// <value><c>true</c> if <see cref="PathV"/> is a simple rectangle without any
			/// additional path data; otherwise <c>false</c>.</value>
			public bool IsRect
			{
				get { return pointTypes == null; }
			}
			
			/// <summary>
			/// Gets the <see cref="GraphicsPathV.PointType"/> codes defining the end points
			/// in time with the <see cref="Points"/>.
			/// </summary>
			/// <value>A list of the <see cref="GraphicsPathV.PointType"/> codes defining the end points
			/// in time with the <see cref="Points"/>.</value>
			public IList<GraphicsPathV.PointType>? PathTypes
			{
				get { return this.pointTypes; }
			}
			
			/// <summary>
			/// Gets an enumerable collection of <see cref="PointV"/> items defining the points
			/// along the graphics path.
			/// </summary>
			/// <value>An enumerable collection of <see cref="PointV"/> items defining the points
			/// along the graphics path.</value>
			public IList<PointV>? Points
			{
				get { return this.points; }
			}

			/// <summary>
			/// Gets the bounds of this <see cref="PathV"/>, providing they don't need to consider their
			/// <see cref="MatrixV"/>.
			/// </summary>
			/// <returns>A <see cref="RectV"/> containing the bounds of this <see cref="PathV"/>.</returns>
			public RectV GetBounds()
			{
				return rect;
			}

			/// <summary>
			/// Gets the absolute bounds of this <see cref="PathV"/>, allowing you to
			/// request if the <see cref="MatrixV"/> should be consulted.
			/// </summary>
			/// <param name="matrix">The <see cref="RegionV"/>'s transform.</param>
			/// <param name="transforms">Whether the <paramref name="matrix"/> should be consulted.</param>
			/// <returns>A <see cref="RectV"/> containing the bounds of this <see cref="PathV"/>.</returns>
			public RectV GetBounds( ref MatrixV matrix, bool transforms )
			{
				if( transforms == false ) return this.rect;
				if( this.pointTypes == null )
				{
					return matrix.TransformRect( this.rect );
				}
				else
				{
					RectV result = new RectV();
					GraphicsPathV.GetBounds( this.pointTypes!, this.points!, ref result, 0, ref matrix, transforms );
					return result;
				}
			}
			#endregion
			
			
			#region Operations
			/// <summary>
			/// The ternary is false only when both paths are rectangles, or both have the same
			/// number of point types. Point comparison runs only when pointTypes exist, and that
			/// assumes points has a matching length.
			/// </summary>
			public bool ValueEquals( ref PathV v )
			{
				if( this.rect.ValueEquals( in v.rect ) == false || ( this.pointTypes == null || v.pointTypes == null ? this.pointTypes != null || v.pointTypes != null : this.pointTypes.Count != v.pointTypes.Count ) || this.FillMode != v.FillMode )
				{
					return false;
				}
				if( this.pointTypes != null )
				{
					int ii = points!.Count;
					while( ii > 0 )
					{
						ii--;
						PointV ptA = points![ii];
						PointV ptB = v.points![ii];
						if( ptA.X != ptB.X || ptA.Y != ptB.Y )
						{
							return false;
						}
						if( pointTypes![ii] != v.pointTypes![ii] )
						{
							return false;
						}
					}
				}
				return true;
			}

			/// <summary>
			/// The bounds check comes first and is cheap. The full path hit test runs only for
			/// non-rectangular paths.
			/// </summary>
			public bool IsVisible( PointV pt )
			{
				return rect.Contains( pt ) && ( pointTypes == null || GraphicsPathV.IsVisible( pt, FillMode, pointTypes!, points!, 0 ) );
			}
			#endregion
			
		}
		#endregion


		#region Construction
		/// <summary>
		/// Makes a new infinite <see cref="RectV"/>.
		/// </summary>
		/// <returns>A new infinite <see cref="RectV"/> instance.</returns>
		public static RectV NewInfiniteRect()
		{
			return new RectV(
				-4194304.0, -4194304.0,
				8388608.0, 8388608.0 );
		}
		
		/// <summary>
		/// Initializes this <see cref="RegionV"/> to be infinite.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		public void Init( ref Cache cache )
		{
			cache.Init();
			this.matrix.Init();
		}
		
		/// <summary>
		/// Initializes this <see cref="RegionV"/> to a rectangle.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="rect">The initial rectangle.</param>
		public void Init( ref Cache cache, in RectV rect )
		{
			cache.Init();
			this.matrix.Init();
			this.hasValue = true;
			RectV empty = rect;
			if( empty.IsEmpty == false )
			{
				this.bounds = rect;
			}
		}
		
		/// <summary>
		/// Initializes this <see cref="RegionV"/> to a path.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="path">The initial path.</param>
		public void Init( ref Cache cache, ref GraphicsPathV path )
		{
			cache.Init();
			this.matrix.Init();
			this.hasValue = true;
			bool empty;
			// Bounds are taken even when the path is empty. With no union added, the region is
			// then just that (empty) rectangle.
			PathV v = new PathV( ref path, ref this.matrix, out empty );
			this.bounds = v.GetBounds();
			if( empty == false )
			{
				this.unions = new List<PathUnion>();
				this.unions.Add( new PathUnion( ref v ) );
			}
		}
		
		/// <summary>
		/// Sets this <see cref="RegionV"/> value.
		/// </summary>
		/// <param name="cache">The allocated cache state.</param>
		/// <param name="v">A <see cref="RegionV"/> to copy.</param>
		/// <param name="vCache">The <see cref="RegionV"/>'s cache state.</param>
		public void Set( ref Cache cache, ref RegionV v, ref Cache vCache )
		{
			cache = vCache;
			
			// handle empty and infinite
			this.matrix = v.matrix;
			this.hasValue = v.hasValue;
			this.bounds = v.bounds;
			this.unions = v.unions;
		}
		
		/// <summary>
		/// Sets this <see cref="RegionV"/>'s value to a rectangle.
		/// </summary>
		/// <param name="cache">The allocated cache state.</param>
		/// <param name="rect">A <see cref="RectV"/> to scratch as a <see cref="RegionV"/>.</param>
		/// <param name="matrix">The maxtrix to apply to the rectangle.</param>
		/// <param name="copiesOnChange">A copy on change notifier callback.</param>
		public void Set( ref Cache cache, in RectV rect, ref MatrixV matrix, ICopiesOnChange? copiesOnChange )
		{
			this.hasValue = true;
			RectV empty = rect;
			if( empty.IsEmpty )
			{
				this.matrix.SetToIdentity();
				this.bounds = new RectV();
			}
			else
			{
				this.matrix = matrix;
				this.bounds = rect;
			}
			// The region is now a bare rectangle, so bounds are current for this matrix.
			cache.BoundsTransform = this.matrix;
			
			if( unions != null )
			{
				if( copiesOnChange != null )
				{
					this.unions = null;
					copiesOnChange.OnCopy();
					copiesOnChange = null;
				}
				else
				{
					this.unions.Clear();
				}
			}
		}
		
		/// <summary>
		/// Sets this <see cref="RegionV"/>'s value to a path.
		/// </summary>
		/// <param name="cache">The allocated cache state.</param>
		/// <param name="path">A <see cref="GraphicsPathV"/> to scratch as a
		/// <see cref="RegionV"/>.</param>
		/// <param name="matrix">The maxtrix to apply to the rectangle.</param>
		/// <param name="copiesOnChange">A copy on change notifier callback.</param>
		public void Set( ref Cache cache, ref GraphicsPathV path, ref MatrixV matrix, ICopiesOnChange? copiesOnChange )
		{
			MatrixV identity = MatrixV.Identity;
			bool empty;
			PathV pathV = new PathV( ref path, ref identity, out empty );
			if( empty )
			{
				MakeEmpty( copiesOnChange );
				return;
			}
			this.matrix = matrix;
			this.hasValue = true;
			this.bounds = pathV.GetBounds( ref this.matrix, this.matrix.IsIdentity == false );
			cache.BoundsTransform = this.matrix;
			
			// A new list is made when none exists or when the current one may be shared. Otherwise
			// the existing list is reused.
			if( unions == null || copiesOnChange != null )
			{
				this.unions = new List<PathUnion>();
				if( copiesOnChange != null )
				{
					copiesOnChange.OnCopy();
				}
			}
			else
			{
				unions.Clear();
			}
			unions.Add( new PathUnion( ref pathV ) );
		}
		
		/// <summary>
		/// Sets this <see cref="RegionV"/>'s value.
		/// </summary>
		/// <param name="cache">The allocated cache state.</param>
		/// <param name="v">A <see cref="RegionV"/> to copy.</param>
		/// <param name="copiesOnChange">A copy on change notifier callback.</param>
		public bool SetComplete( ref Cache cache, ref RegionV v, ICopiesOnChange? copiesOnChange )
		{
			// handle empty and infinite
			this.matrix = v.matrix;
			this.hasValue = v.hasValue;
			this.bounds = v.bounds;
			
			cache.BoundsTransform = this.matrix;
			if( ReferenceEquals( this.unions, v.unions ) ) return false;
			
			this.unions = v.unions;
			if( copiesOnChange != null )
			{
				copiesOnChange.OnCopy();
				copiesOnChange = null;
			}
			return this.unions != null;
		}

		/// <summary>
		/// Gets a value indicating if this <see cref="RegionV"/> contains its visibility
		/// as reference to an external resource, which means that the instance is mutable.
		/// </summary>
		/// <value><c>true</c> if the <see cref="RegionV"/> contains reference types, otherwise <c>false</c>.</value>
		public bool ContainsRef
		{
			get { return this.unions != null; }
		}
		
		/// <summary>
		/// Gets the paths that together form this <see cref="RegionV"/>.
		/// </summary>
		/// <value>A list of <see cref="PathV"/> items paths that form
		/// this <see cref="RegionV"/>.</value>
		public IList<PathUnion>? Unions
		{
			get { return this.unions; }
		}
		#endregion
		
		
		#region Construction
		/// <summary>
		/// Gets a value indicating if this <see cref="RegionV"/> is empty.
		/// </summary>
		/// <returns><c>true</c> if this <see cref="RegionV"/> is empty; otherwise, <c>false</c>.</returns>
		public bool IsEmpty()
		{
			return this.hasValue && this.bounds.IsEmpty;
		}
		
		/// <summary>
		/// Gets a value indicating if this <see cref="RegionV"/> is infinite.
		/// </summary>
		/// <returns><c>true</c> if this <see cref="RegionV"/> is not limited; otherwise, <c>false</c>.</returns>
		public bool IsInfinite()
		{
			return !this.hasValue;
		}
		
		/// <summary>
		/// Makes this <see cref="RegionV"/> empty.
		/// </summary>
		/// <param name="copiesOnChange">A copy on change notifier callback.</param>
		public void MakeEmpty( ICopiesOnChange? copiesOnChange )
		{
			this.matrix.SetToIdentity();
			this.hasValue = true;
			this.bounds = new RectV();
			if( unions != null )
			{
				if( copiesOnChange != null )
				{
					this.unions = null;
					copiesOnChange.OnCopy();
					copiesOnChange = null;
				}
				else
				{
					this.unions.Clear();
				}
			}
		}

		/// <summary>
		/// Makes this <see cref="RegionV"/> infinite.
		/// </summary>
		/// <param name="copiesOnChange">A copy on change notifier callback.</param>
		public void MakeInfinite( ICopiesOnChange? copiesOnChange )
		{
			this.hasValue = false;
			if( this.unions != null )
			{
				if( copiesOnChange != null )
				{
					this.unions = null;
					copiesOnChange.OnCopy();
					copiesOnChange = null;
				}
				else
				{
					this.unions.Clear();
				}
			}
		}
		#endregion
		
		
		#region Transform
		/// <summary>
		/// Assuming this <see cref="RegionV"/> is represented as paths, causes
		/// this instance to recompute its bounds from the paths where the
		/// cached bounds transform no longer matches.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		public void Complete( ref Cache cache )
		{
			if( ListUtil.IsNullOrEmpty( this.unions ) == false && hasValue && this.bounds.IsEmpty == false && this.matrix.ValueEquals( ref cache.BoundsTransform ) == false )
			{
				this.bounds = CalculateBounds( ref this.matrix, this.matrix.IsIdentity == false );
				cache.BoundsTransform = this.matrix;
			}
		}
		
		/// <summary>
		/// Gets the absolute bounds of this <see cref="RegionV"/> without recomputing them from its paths.
		/// </summary>
		/// <returns>A <see cref="RectV"/> containing the absolute bounds of this instance.</returns>
		public RectV GetCompleteBounds()
		{
			if( !this.hasValue ) return NewInfiniteRect();
			if( this.bounds.IsEmpty ) return this.bounds;
			if( !this.bounds.IsEmpty && ListUtil.IsNullOrEmpty( this.unions ) )
			{
				return this.matrix.TransformRect( this.bounds );
			}
			return this.bounds;
		}

		/// <summary>
		/// Gets the stored raw bounds of this <see cref="RegionV"/>, regardless of its <see cref="MatrixV"/>.
		/// </summary>
		/// <returns>A <see cref="RectV"/> containing the raw bounds of this instance.</returns>
		public RectV GetCompleteRawBounds()
		{
			if( this.hasValue )
			{
				return this.bounds;
			}
			return NewInfiniteRect();
		}
		
		/// <summary>
		/// Gets the absolute bounds of this <see cref="RegionV"/>, where this instance can always compute bounds.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <returns>A <see cref="RectV"/> containing the absolute bounds of this instance.</returns>
		public RectV GetBounds( ref Cache cache )
		{
			if( !this.hasValue ) return NewInfiniteRect();
			if( this.bounds.IsEmpty ) return this.bounds;
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				return this.matrix.TransformRect( this.bounds );
			}
			// Stale cached bounds are rebuilt from the paths under the current matrix and stored.
			// This means this getter can change the instance.
			if( matrix.ValueEquals( ref cache.BoundsTransform ) == false )
			{
				this.bounds = CalculateBounds( ref this.matrix, this.matrix.IsIdentity == false );
				cache.BoundsTransform = this.matrix;
			}
			return bounds;
		}
		
		/// <summary>
		/// Gets the absolute bounds of this <see cref="RegionV"/>, allowing you to
		/// request that the specified <see cref="MatrixV"/> should be applied instead,
		/// allowing you to acquire a bound to a potentially different coordinate space.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="matrix">A <see cref="MatrixV"/> to use instead of the <see cref="RegionV"/>'s
		/// internal representation.</param>
		/// <returns>A <see cref="RectV"/> containing the absolute bounds of this instance.</returns>
		public RectV GetBounds( ref Cache cache, ref MatrixV matrix )
		{
			if( !this.hasValue ) return NewInfiniteRect();
			if( this.bounds.IsEmpty ) return this.bounds;
			if( matrix.IsIdentity )
			{
				return GetBounds( ref cache );
			}
			if( this.matrix.IsIdentity )
			{
				if( ListUtil.IsNullOrEmpty( this.unions ) )
				{
					return matrix.TransformRect( this.bounds );
				}
				return CalculateBounds( ref matrix, true );
			}
			MatrixV combined = matrix;
			combined.Multiply( ref this.matrix );
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				return combined.TransformRect( this.bounds );
			}
			return CalculateBounds( ref combined, combined.IsIdentity == false );
		}
		
		/// <summary>
		/// The region is the intersection of its unions, so its bounds are the intersection of
		/// their bounds. This requires at least one union.
		/// </summary>
		private RectV CalculateBounds( ref MatrixV matrix, bool transforms )
		{
			RectV result = unions![0].GetBounds( ref matrix, transforms );
			for( int ii = 1; ii < unions.Count; ii++ )
			{
				RectV bounds = unions[ii].GetBounds( ref matrix, transforms );
				result.Intersect( in bounds );
			}
			return result;
		}

		/// <summary>
		/// Returns the <see cref="RegionV"/> transform.
		/// </summary>
		/// <param name="outV">Returns the <see cref="MatrixV"/> applied to the internal paths.</param>
		public void GetTransform( out MatrixV outV )
		{
			outV = this.matrix;
		}

		/// <summary>
		/// Returns whether or not this <see cref="RegionV"/>'s <see cref="MatrixV"/> value-matches
		/// the specified <see cref="RegionV"/>.
		/// </summary>
		/// <param name="v">A <see cref="RegionV"/> to compare transforms with.</param>
		/// <returns><c>true</c> if the transforms match; otherwise, <c>false</c>.</returns>
		public bool TransformEquals( ref RegionV v )
		{
			return this.matrix.ValueEquals( ref v.matrix );
		}
		
		/// <summary>
		/// Returns whether or not this <see cref="RegionV"/>'s <see cref="MatrixV"/> value-matches
		/// a given <see cref="MatrixV"/>.
		/// </summary>
		/// <param name="matrix">A <see cref="MatrixV"/> to compare transform with.</param>
		/// <returns><c>true</c> if the <see cref="MatrixV"/> match; otherwise, <c>false</c>.</returns>
		public bool TransformEquals( ref MatrixV matrix )
		{
			return this.matrix.ValueEquals( ref matrix );
		}
		#endregion
		
		
		#region Visibility
		/// <summary>
		/// Computes whether or not unions in a given <see cref="RegionV"/> carry over to this instance, returning
		/// a value to indicate if the new unions extend those of this instance, are identical, or
		/// are not compatible for combination.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="v">A <see cref="RegionV"/> to inspect for unions that differ from this instance.</param>
		/// <returns>A intersection type code.</returns>
		public int TryGetDeltaForIntersection( ref Cache cache, ref RegionV v, out RegionV outV )
		{
			outV = new RegionV();
			
			if( v.hasValue == false )
			{
				if( this.hasValue == false ) return 1;
				return 2;
			}
			
			bool completeBoundsContained = false;
			if( this.hasValue && this.matrix.ValueEquals( ref v.matrix ) )
			{
				RectV rect = v.GetCompleteBounds();
				RectV bounds = GetBounds( ref cache );
				completeBoundsContained = rect.Contains( in bounds );
			}
			if( completeBoundsContained == false ) return 0;
			
			if( ListUtil.IsNullOrEmpty( v.unions ) )
			{
				if( ListUtil.IsNullOrEmpty( this.unions ) == false || !this.bounds.ValueEquals( in v.bounds ) )
				{
					return 2;
				}
				return 1;
			}
			
			List<PathUnion>? deltas = null;
			int ii, jj;
			if( ReferenceEquals( this.unions, v.unions ) == false )
			{
				// This region must hold every union of v, so having fewer unions means no delta
				// can exist.
				if( this.unions == null || this.unions.Count < v.unions!.Count ) return 0;
				
				// a union that's extant in `this` but not in `v` must be a delta
				jj = 0;
				for( ii = 0; ii < this.unions.Count; ii++ )
				{
					PathUnion union = this.unions[ii];
					if( jj >= v.unions.Count || v.unions[jj].ValueEquals( union ) == false )
					{
						// Gives up when too few unions remain in this region to match the rest of
						// v in order.
						if( this.unions.Count - (ii + 1) < v.unions.Count - jj ) return 0;
						if( deltas == null ) deltas = new List<PathUnion>( this.unions.Count - v.unions.Count );
						deltas.Add( union );
					}
					else jj++;
				}
			}
			// Identical lists, or an in-order match with no extras, need no delta.
			if( deltas == null )
			{
				return 1;
			}
			// outV keeps this region's matrix and bounds, but its unions hold only the deltas.
			Cache outCache = new Cache();
			outV.Init( ref outCache );
			outV.matrix = this.matrix;
			outV.hasValue = this.hasValue;
			outV.bounds = this.bounds;
			outV.unions = deltas;
			return 3;
		}
		
		/// <summary>
		/// Returns whether or not a point will become visible when this <see cref="RegionV"/> is rasterized.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="pt">A <see cref="PointV"/> to inspect.</param>
		/// <returns><c>true</c> if the point will become visible; otherwise, <c>false</c>.</returns>
		public bool IsVisible( ref Cache cache, PointV pt )
		{
			if( !this.hasValue ) return true;
			if( this.bounds.IsEmpty ) return false;
			
			// A rectangle region is tested in its own space by mapping pt through the cached
			// inverse.
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				if( this.matrix.ValueEquals( ref cache.Transform ) == false )
				{
					cache.InvTransform = this.matrix;
					cache.InvTransform.Invert();
					cache.Transform = this.matrix;
				}
				cache.InvTransform.TransformPoint( pt, out pt );
				return this.bounds.Contains( pt );
			}

			// Rejects quickly by the absolute bounds. This call may also refresh those bounds.
			if( GetBounds( ref cache ).Contains( pt ) == false ) return false;
			
			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}
			cache.InvTransform.TransformPoint( pt, out pt );
			// A point is visible only when every union contains it, because the region is their
			// intersection.
			for( int ii = unions!.Count; ii > 0; )
			{
				ii--;
				if( unions[ii].IsVisible( pt ) == false ) return false;
			}
			return true;
		}

		/// <summary>
		/// Returns whether or not a rectangle will become visible when this <see cref="RegionV"/> is rasterized.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="rect">A <see cref="RectV"/> to inspect.</param>
		/// <returns><c>true</c> if any part of the rectangle will become visible; otherwise,  <c>false</c>.</returns>
		public bool IsVisible( ref Cache cache, RectV rect )
		{
			if( !this.hasValue ) return true;
			if( this.bounds.IsEmpty ) return false;
			
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				if( this.matrix.ValueEquals( ref cache.Transform ) == false )
				{
					cache.InvTransform = this.matrix;
					cache.InvTransform.Invert();
					cache.Transform = this.matrix;
				}
				rect = cache.InvTransform.TransformRect( rect );
				return this.bounds.IntersectsWith( in rect );
			}

			if( GetBounds( ref cache ).IntersectsWith( in rect ) == false )
			{
				return false;
			}
			
			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}
			rect = cache.InvTransform.TransformRect( rect );
			for( int ii = unions!.Count; ii > 0; )
			{
				ii--;
				if( unions![ii].IsVisible( in rect ) == false ) return false;
			}
			return true;
		}

		/// <summary>
		/// Performs a delta transform of the visibility <see cref="MatrixV"/> of this <see cref="RegionV"/>.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="dx">A delta horizontal position to offset the region by.</param>
		/// <param name="dy">A delta vertical position to offset the region by.</param>
		public void Translate( ref Cache cache, double dx, double dy )
		{
			if( !this.hasValue || this.bounds.IsEmpty || ExMath.DoubleIsZero( dx ) && ExMath.DoubleIsZero( dy ) )
			{
				return;
			}
			
			if( ListUtil.IsNullOrEmpty( this.unions ) == false && this.matrix.ValueEquals( ref cache.BoundsTransform ) )
			{
				this.bounds.X += dx;
				this.bounds.Y += dy;
				this.matrix.PostTranslate( dx, dy );
				cache.BoundsTransform = this.matrix;
			}
			else
			{
				this.matrix.PostTranslate( dx, dy );
			}
		}
		
		/// <summary>
		/// Performs a delta transform of the visibility <see cref="MatrixV"/> of this <see cref="RegionV"/>.
		/// </summary>
		/// <param name="cache">An allocated cache state.</param>
		/// <param name="matrix">The <see cref="MatrixV"/> to apply to the existing transform.</param>
		public void Transform( ref Cache cache, ref MatrixV matrix )
		{
			if( matrix.IsIdentity )
			{
				return;
			}

			if( !this.hasValue || this.bounds.IsEmpty )
			{
				if( !matrix.IsInvertible ) throw new ArgumentException();
				return;
			}

			MatrixV matrix0 = this.matrix;
			matrix0.PostMultiply( ref matrix );
			if( !matrix0.IsInvertible ) throw new ArgumentException();

			// When matrix is a right angle, the cached bounds are mapped exactly and stay valid.
			// Otherwise they are left stale, to be rebuilt on the next GetBounds.
			if( ListUtil.IsNullOrEmpty( this.unions ) == false && this.matrix.ValueEquals( ref cache.BoundsTransform ) )
			{
				RightAngleMatrixV rightAngle = new RightAngleMatrixV();
				if( rightAngle.TryInit( ref matrix ) )
				{
					this.bounds = rightAngle.TransformRectExact( this.bounds );
					cache.BoundsTransform = matrix0;
				}
			}
			
			this.matrix = matrix0;
		}
		#endregion
		
		
		#region Optimization
		/// <summary>
		/// Makes a shallow copy of each union. resize only reserves extra capacity for unions the
		/// caller is about to append.
		/// </summary>
		private List<PathUnion> CopyUnions( int resize )
		{
			List<PathUnion> list = new List<PathUnion>( this.unions!.Count + resize );
			for( int ii = 0; ii < this.unions.Count; ii++ )
			{
				list.Add( new PathUnion( this.unions[ii] ) );
			}
			return list;
		}
		#endregion
		
		
		#region Intersect
		public void Intersect( ref Cache cache, in RectV rect, ICopiesOnChange? copiesOnChange )
		{
			// Intersecting an infinite region with rect gives exactly rect, in identity space.
			if( !this.hasValue )
			{
				hasValue = true;
				matrix.SetToIdentity();
				bounds = rect;
				return;
			}
			if( this.bounds.IsEmpty ) return;
			
			RectV empty = rect;
			if( empty.IsEmpty )
			{
				MakeEmpty( copiesOnChange );
				return;
			}

			Intersect( ref cache, rect, ref copiesOnChange, false );
		}
		
		/// <summary>
		/// rect is in absolute space unless rawIntersect is true, in which case it is already in
		/// the region's untransformed space. A right-angle matrix lets the rectangle be mapped
		/// exactly into that space, so the region can stay a plain rectangle.
		/// </summary>
		private void Intersect( ref Cache cache, RectV rect, ref ICopiesOnChange? copiesOnChange, bool rawIntersect )
		{
			RectV rawRect;
			RightAngleMatrixV rightAngle;
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				if( rawIntersect || this.matrix.IsIdentity )
				{
					this.bounds.Intersect( in rect );
					return;
				}
				
				rightAngle = new RightAngleMatrixV();
				if( rightAngle.TryInit( ref matrix ) )
				{
					rect = rightAngle.InverseTransformRectExact( rect );
					this.bounds.Intersect( in rect );
					return;
				}
				
				// A general matrix cannot keep a rotated rectangle as a rectangle. The old
				// rectangle becomes its own union, and bounds switch to absolute space under
				// BoundsTransform.
				rawRect = this.bounds;
				this.bounds = this.matrix.TransformRect( this.bounds );
				this.bounds.Intersect( in rect );
				if( this.bounds.IsEmpty )
				{
					this.matrix.SetToIdentity();
					return;
				}
				if( this.unions == null || copiesOnChange != null )
				{
					this.unions = new List<PathUnion>();
					if( copiesOnChange != null )
					{
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
				}
				this.unions.Add( new PathUnion( in rawRect ) );
				cache.BoundsTransform = this.matrix;
			}
			else
			{
				rawRect = rawIntersect == false ? rect : this.matrix.TransformRect( rect );
				// Called for its side effect of bringing bounds up to date before they are shrunk.
				this.GetBounds( ref cache );
				this.bounds.Intersect( in rawRect );
				if( this.bounds.IsEmpty )
				{
					this.matrix.SetToIdentity();
					if( copiesOnChange != null )
					{
						this.unions = null;
						copiesOnChange.OnCopy();
						copiesOnChange = null;
						return;
					}
					this.unions!.Clear();
					return;
				}
				if( rawIntersect == false )
				{
					rightAngle = new RightAngleMatrixV();
					if( rightAngle.TryInit( ref matrix ) )
					{
						rect = rightAngle.InverseTransformRectExact( rect );
						rawIntersect = true;
					}
				}
				if( rawIntersect )
				{
					this.Intersect( in rect, true, ref copiesOnChange );
					return;
				}
			}
			
			// A general transform adds rect as a polygon union in path space. Before that, the
			// other unions are pruned by the bounds of that polygon.
			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}
			PathV transformedPath = new PathV( in rect, ref cache.InvTransform );
			IList<PathV> underPaths = unions![unions.Count - 1].Paths;
			// Skips the rect when the newest path is already this same shape, so repeated clips do
			// not pile up.
			if( underPaths[underPaths.Count - 1].ValueEquals( ref transformedPath ) == false )
			{
				if( copiesOnChange != null )
				{
					this.unions = CopyUnions( 0 );
					copiesOnChange.OnCopy();
					copiesOnChange = null;
				}
				
				rect = cache.InvTransform.TransformRect( rect );
				Intersect( in rect, false, ref copiesOnChange );
				this.unions.Add( new PathUnion( ref transformedPath ) );
			}
		}

		/// <summary>
		/// Intersection with an infinite region starts from identity, so the path is taken as
		/// given.
		/// </summary>
		public void Intersect( ref Cache cache, ref GraphicsPathV path, ICopiesOnChange? copiesOnChange )
		{
			if( !this.hasValue )
			{
				this.matrix.SetToIdentity();
			}
			else if( this.bounds.IsEmpty )
			{
				return;
			}
			
			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}
			bool empty;
			PathV pathV = new PathV( ref path, ref cache.InvTransform, out empty );
			if( empty )
			{
				MakeEmpty( copiesOnChange );
				return;
			}
			RectV pathBounds = pathV.GetBounds();
			
			// For an infinite region, the path becomes the whole region. The list is made empty
			// here, and the path is added below as its only union.
			if( this.hasValue == false )
			{
				this.hasValue = true;
				this.bounds = pathBounds;
				if( this.unions == null || copiesOnChange != null )
				{
					this.unions = new List<PathUnion>();
					if( copiesOnChange != null )
					{
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
				}
				cache.BoundsTransform = this.matrix;
			}
			else
			{
				RectV oldBounds = this.bounds;
				// A rectangle region moves its bounds to absolute space first, because bounds then
				// start to mean path-based bounds.
				if( this.unions == null || this.unions.Count <= 0 )
				{
					this.bounds = this.matrix.TransformRect( this.bounds );
				}
				else
				{
					this.GetBounds( ref cache );
				}
				this.bounds.Intersect( in pathBounds );
				if( this.bounds.IsEmpty )
				{
					this.matrix.SetToIdentity();
					if( copiesOnChange != null )
					{
						this.unions = null;
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
					else if( this.unions != null )
					{
						this.unions.Clear();
					}
					return;
				}
				if( this.unions == null || this.unions.Count <= 0 )
				{
					if( this.unions == null || copiesOnChange != null )
					{
						this.unions = new List<PathUnion>();
						if( copiesOnChange != null )
						{
							copiesOnChange.OnCopy();
							copiesOnChange = null;
						}
					}
					// The former rectangle is kept as its own union in untransformed space, so the
					// new path can be intersected with it.
					this.unions.Add( new PathUnion( in oldBounds ) );
				}
				cache.BoundsTransform = this.matrix;
			}
			
			if( this.unions.Count == 0 )
			{
				this.unions.Add( new PathUnion( ref pathV ) );
			}
			else
			{
				IList<PathV> underPaths = unions[unions.Count - 1].Paths;
				if( underPaths[underPaths.Count - 1].ValueEquals( ref pathV ) == false )
				{
					if( copiesOnChange != null )
					{
						unions = CopyUnions( 0 );
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
					// Prunes the existing unions against the path's bounds before the path is
					// added as a new union.
					Intersect( in pathBounds, false, ref copiesOnChange );
					unions.Add( new PathUnion( ref pathV ) );
				}
			}
		}

		/// <summary>
		/// Always returns false, except where SetComplete reports that the unions of region are now
		/// shared.
		/// </summary>
		public bool Intersect( ref Cache cache, ref RegionV region, ICopiesOnChange? copiesOnChange )
		{
			if( region.hasValue == false ) return false;
			if( !this.hasValue ) return SetComplete( ref cache, ref region, copiesOnChange );
			if( this.bounds.IsEmpty ) return false;
			
			if( region.bounds.IsEmpty )
			{
				MakeEmpty( copiesOnChange );
				return false;
			}
			
			RectV transformed;
			MatrixV reconciledMatrix;
			RightAngleMatrixV rightAngle;
			// When region is a plain rectangle, a rectangle intersection is used wherever the two
			// matrices differ only by a right angle. Otherwise the rectangle becomes a polygon
			// under reconciledMatrix, the matrix from region space to this region's space.
			if( ListUtil.IsNullOrEmpty( region.unions ) )
			{
				// fast intersection when both regions share a transform
				if( this.matrix.ValueEquals( ref region.matrix ) )
				{
					Intersect( ref cache, region.bounds, ref copiesOnChange, true );
					return false;
				}
				
				rightAngle = new RightAngleMatrixV();
				
				// known transforms that can be inverted
				if( this.matrix.IsIdentity )
				{
					if( rightAngle.TryInit( ref region.matrix ) )
					{
						this.Intersect( ref cache, rightAngle.TransformRectExact( region.bounds ), ref copiesOnChange, true );
						return false;
					}
					reconciledMatrix = region.matrix;
				}
				else if( region.matrix.IsIdentity )
				{
					if( rightAngle.TryInit( ref this.matrix ) )
					{
						this.Intersect( ref cache, rightAngle.InverseTransformRectExact( region.bounds ), ref copiesOnChange, true );
						return false;
					}
					if( this.matrix.ValueEquals( ref cache.Transform ) == false )
					{
						cache.InvTransform = this.matrix;
						cache.InvTransform.Invert();
						cache.Transform = this.matrix;
					}
					reconciledMatrix = cache.InvTransform;
				}
				else
				{
					if( this.matrix.ValueEquals( ref cache.Transform ) == false )
					{
						cache.InvTransform = this.matrix;
						cache.InvTransform.Invert();
						cache.Transform = this.matrix;
					}
					reconciledMatrix = cache.InvTransform;
					reconciledMatrix.Multiply( ref region.matrix );
					
					// unknown transforms that can be inverted
					if( rightAngle.TryInit( ref reconciledMatrix ) )
					{
						this.Intersect( ref cache, rightAngle.TransformRectExact( region.bounds ), ref copiesOnChange, true );
						return false;
					}
				}
				transformed = reconciledMatrix.TransformRect( region.bounds );
				if( ListUtil.IsNullOrEmpty( this.unions ) )
				{
					RectV oldBounds = this.bounds;
					this.bounds = this.matrix.TransformRect( this.bounds );
					this.bounds.Intersect( in transformed );
					if( this.bounds.IsEmpty )
					{
						this.matrix.SetToIdentity();
						return false;
					}
					if( this.unions == null || copiesOnChange != null )
					{
						this.unions = new List<PathUnion>();
						if( copiesOnChange != null )
						{
							copiesOnChange.OnCopy();
							copiesOnChange = null;
						}
					}
					this.unions.Add( new PathUnion( in oldBounds ) );
					cache.BoundsTransform = this.matrix;
				}
				else
				{
					this.GetBounds( ref cache );
					// If the bounds did not change, region does not clip anything beyond what this
					// region already shows, so no union is added.
					if( this.bounds.Intersect( in transformed ) == false )
					{
						return false;
					}
					if( this.bounds.IsEmpty )
					{
						this.matrix.SetToIdentity();
						if( copiesOnChange != null )
						{
							this.unions = null;
							copiesOnChange.OnCopy();
						}
						else
						{
							this.unions!.Clear();
						}
						return false;
					}
					if( copiesOnChange != null )
					{
						this.unions = CopyUnions( 0 );
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
				}
				
				PathV pathV = new PathV( in region.bounds, ref reconciledMatrix );
				this.Intersect( in transformed, false, ref copiesOnChange );
				this.unions!.Add( new PathUnion( ref pathV ) );
				return false;
			}
			
			// When region is path-based, its unions are appended here, each mapped into this
			// region's space.
			List<PathUnion> regionUnions = region.unions!;
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				RectV oldBounds = this.bounds;
				this.bounds = this.matrix.TransformRect( this.bounds );
				this.bounds.Intersect( in region.bounds );
				if( this.bounds.IsEmpty )
				{
					this.matrix.SetToIdentity();
					return false;
				}
				if( this.unions == null || copiesOnChange != null )
				{
					this.unions = new List<PathUnion>( 1 + regionUnions.Count );
					if( copiesOnChange != null )
					{
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
				}
				else if( this.unions.Capacity < this.unions.Count + regionUnions.Count )
				{
					this.unions.Capacity = this.unions.Count + regionUnions.Count;
				}
				this.unions.Add( new PathUnion( in oldBounds ) );
				cache.BoundsTransform = this.matrix;
			}
			else
			{
				this.GetBounds( ref cache );
				this.bounds.Intersect( in region.bounds );
				if( this.bounds.IsEmpty )
				{
					this.matrix.SetToIdentity();
					if( copiesOnChange != null )
					{
						this.unions = null;
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
					else
					{
						this.unions!.Clear();
					}
					return false;
				}
				// Intersecting with itself, under the same list and matrix, changes nothing.
				if( ReferenceEquals( this.unions, region.unions ) && this.matrix.ValueEquals( ref region.matrix ) )
				{
					return false;
				}
				if( copiesOnChange != null )
				{
					this.unions = CopyUnions( regionUnions.Count );
					copiesOnChange.OnCopy();
					copiesOnChange = null;
				}
				else if( this.unions!.Capacity < this.unions.Count + regionUnions.Count )
				{
					this.unions.Capacity = this.unions.Count + regionUnions.Count;
				}
			}
			
			if( this.matrix.ValueEquals( ref region.matrix ) )
			{
				for( int ii = 0; ii < regionUnions.Count; ii++ )
				{
					this.unions.Add( new PathUnion( regionUnions[ii] ) );
				}
			}
			else
			{
				bool rightAngleOnly = false;
				rightAngle = new RightAngleMatrixV();
				if( this.matrix.IsIdentity )
				{
					reconciledMatrix = region.matrix;
					rightAngleOnly = rightAngle.TryInit( ref region.matrix );
				}
				else if( region.matrix.IsIdentity )
				{
					rightAngleOnly = rightAngle.TryInit( ref this.matrix );
					if( rightAngleOnly )
					{
						reconciledMatrix = this.matrix;
						// Inverting the right-angle form gives the mapping from region space to
						// this region's space, without building a general inverse.
						rightAngle.Invert();
					}
					else
					{
						if( this.matrix.ValueEquals( ref cache.Transform ) == false )
						{
							cache.InvTransform = this.matrix;
							cache.InvTransform.Invert();
							cache.Transform = this.matrix;
						}
						reconciledMatrix = cache.InvTransform;
					}
				}
				else
				{
					if( this.matrix.ValueEquals( ref cache.Transform ) == false )
					{
						cache.InvTransform = this.matrix;
						cache.InvTransform.Invert();
						cache.Transform = this.matrix;
					}
					reconciledMatrix = cache.InvTransform;
					reconciledMatrix.Multiply( ref region.matrix );
					rightAngleOnly = rightAngle.TryInit( ref reconciledMatrix );
				}
				
				if( rightAngleOnly )
				{
					for( int ii = 0; ii < regionUnions.Count; ii++ )
					{
						PathUnion valueUnion = regionUnions[ii];
						// valueUnion serves as its own copier, because PathUnion implements
						// IPathCopier.
						this.unions.Add( PathUnion.FromUnion<RightAngleMatrixV>( valueUnion, ref rightAngle, valueUnion ) );
					}
				}
				else
				{
					for( int ii = 0; ii < regionUnions.Count; ii++ )
					{
						PathUnion valueUnion = regionUnions[ii];
						this.unions.Add( PathUnion.FromUnion<MatrixV>( valueUnion, ref reconciledMatrix, valueUnion ) );
					}
				}
			}
			
			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}
			// Finally, every union is pruned against region's bounds mapped into path space.
			transformed = cache.InvTransform.TransformRect( region.bounds );
			this.Intersect( in transformed, false, ref copiesOnChange );
			return false;
		}
		
		/// <summary>
		/// Walks the unions from last to first and clips each one to rect. Only the last union may
		/// take rect directly through applies. If it refuses, rect is added as a new union instead.
		/// Runs of neighbouring unions that are each a single rectangle are merged into one by
		/// intersecting them.
		/// </summary>
		private void Intersect( in RectV rect, bool applies, ref ICopiesOnChange? copiesOnChange )
		{
			int ii;
			bool addedFirstPath = false;
			bool intersected = false;
			PathUnion union;
			RectV outerBounds = new RectV();
			CopyOnce copy = new CopyOnce();
			copy.Copies = copiesOnChange;
			
			ii = this.unions!.Count;
			while( ii > 0 )
			{
				ii--;
				copy.UnionIndex = ii;
				union = this.unions[ii];
				if( union.Intersect( in rect, applies, ref copy, ref this ) )
				{
					intersected = true;
				}
				else if( applies )
				{
					copy.OnChange( ref this );
					this.unions.Add( new PathUnion( in rect ) );
				}
				applies = false;
				// The list may have been replaced by CopyOnce, so union is read again from the
				// current list.
				if( copiesOnChange != null && copy.Copies == null )
				{
					union = this.unions[ii];
				}
				
				IList<PathV> paths = union.Paths;
				bool singleRect = false;
				if( paths.Count == 1 )
				{
					PathV pathV = paths[0];
					if( pathV.IsRect )
					{
						if( addedFirstPath )
						{
							RectV pathBounds = pathV.GetBounds();
							outerBounds.Intersect( in pathBounds );
							copy.OnChange( ref this, ref union );
							union.Set( in outerBounds );
							// The union at ii+1 was the previous single rectangle, now folded into
							// this one.
							this.unions.RemoveAt( ii + 1 );
						}
						else
						{
							outerBounds = pathV.GetBounds();
						}
						singleRect = true;
					}
				}
				addedFirstPath = singleRect;
				copiesOnChange = copy.Copies;
			}
			// When all unions have collapsed into one rectangle, the region drops its unions.
			// outerBounds becomes its plain bounds.
			if( intersected && this.unions.Count == 1 && addedFirstPath )
			{
				this.bounds = outerBounds;
				if( copiesOnChange != null )
				{
					this.unions = null;
					copiesOnChange.OnCopy();
					copiesOnChange = null;
					return;
				}
				this.unions.Clear();
			}
		}
		#endregion
		
		
		#region Union
		/// <summary>
		/// A union with an infinite region stays infinite. An empty region simply becomes rect.
		/// </summary>
		public void Union( ref Cache cache, in RectV rect, ICopiesOnChange? copiesOnChange )
		{
			// ignore unions with values that are infinite
			if( !this.hasValue )
			{
				return;
			}
			RectV empty = rect;
			if( empty.IsEmpty ) return;
			
			if( this.bounds.IsEmpty )
			{
				this.matrix.SetToIdentity();
				this.bounds = rect;
				return;
			}
			
			Union( ref cache, in rect, ref copiesOnChange, false );
		}
		
		private void Union( ref Cache cache, in RectV rect, ref ICopiesOnChange? copiesOnChange, bool rawUnion )
		{
			RectV rawRect;
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				if( rawUnion || this.matrix.IsIdentity )
				{
					// TrueUnion results below 2 need no path list, and the region either keeps or
					// grows its rectangle. For 2 and above, the old rectangle is kept as a union,
					// and the new bounds cover both in absolute space.
					if( this.bounds.TrueUnion( in rect ) < 2 )
					{
						return;
					}
					rawRect = this.bounds;
					this.bounds.Union( in rect );
					this.bounds = this.matrix.TransformRect( this.bounds );
				}
				else
				{
					RightAngleMatrixV rightAngle = new RightAngleMatrixV();
					if( rightAngle.TryInit( ref matrix ) )
					{
						rawRect = rightAngle.InverseTransformRectExact( rect );
						if( this.bounds.TrueUnion( in rawRect ) < 2 )
						{
							return;
						}
					}
					else
					{
						if( this.matrix.ValueEquals( ref cache.Transform ) == false )
						{
							cache.InvTransform = this.matrix;
							cache.InvTransform.Invert();
							cache.Transform = this.matrix;
						}
						rawRect = cache.InvTransform.TransformRect( rect );
						if( bounds.Contains( in rawRect ) ) return;
					}
					
					rawRect = this.bounds;
					this.bounds = this.matrix.TransformRect( this.bounds );
					this.bounds.Union( in rect );
					// When the union equals rect in absolute space, rect covered the old region
					// entirely. The region then becomes rect under identity.
					if( this.bounds.ValueEquals( in rect ) )
					{
						this.matrix.SetToIdentity();
						return;
					}
				}
				if( this.unions == null || copiesOnChange != null )
				{
					this.unions = new List<PathUnion>();
					if( copiesOnChange != null )
					{
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
				}
				unions.Add( new PathUnion( in rawRect ) );
				cache.BoundsTransform = this.matrix;
			}
			else
			{
				rawRect = rect;
				bool applyRaw = rawUnion;
				if( applyRaw == false )
				{
					RightAngleMatrixV rightAngle = new RightAngleMatrixV();
					if( rightAngle.TryInit( ref matrix ) )
					{
						rawRect = rightAngle.InverseTransformRectExact( rect );
						applyRaw = true;
					}
				}
				
				this.GetBounds( ref cache );
				if( applyRaw )
				{
					RectV oldBounds;
					
					// apply the `bounds` transform without affecting the underlying `paths`
					if( this.matrix.IsIdentity )
					{
						oldBounds = this.bounds;
					}
					else
					{
						if( this.matrix.ValueEquals( ref cache.Transform ) == false )
						{
							cache.InvTransform = this.matrix;
							cache.InvTransform.Invert();
							cache.Transform = this.matrix;
						}
						oldBounds = cache.InvTransform.TransformRect( this.bounds );
					}
					
					// A rect in path space that covers the region's current extent replaces the
					// whole region with a single rectangle.
					if( rawRect.Contains( in oldBounds ) )
					{
						this.bounds = rawRect;
						if( copiesOnChange != null )
						{
							this.unions = null;
							copiesOnChange.OnCopy();
							copiesOnChange = null;
						}
						else
						{
							this.unions!.Clear();
						}
						return;
					}
					
					if( rawUnion )
					{
						rawRect = this.matrix.TransformRect( rect );
						this.bounds.Union( in rawRect );
					}
					else
					{
						this.bounds.Union( in rect );
					}
					
					if( copiesOnChange != null )
					{
						this.unions = CopyUnions( 0 );
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
					bool addedFirstPath = false;
					RectV outerBounds = new RectV();
					
					int jj;
					PathUnion union;
					
					jj = unions!.Count;
					// rect is added to every union, which is valid because rect ∪ (A ∩ B) equals
					// (rect ∪ A) ∩ (rect ∪ B). Neighbouring single-rectangle unions are then
					// merged by intersection, in the same way as in Intersect.
					while( jj > 0 )
					{
						jj--;
						union = unions[jj];
						
						union.Union( rawUnion ? rect : rawRect, 0 );
						
						IList<PathV> paths = union.Paths;
						if( paths.Count == 1 )
						{
							PathV pathV = paths[0];
							if( pathV.IsRect )
							{
								if( addedFirstPath )
								{
									RectV pathBounds = pathV.GetBounds();
									outerBounds.Intersect( in pathBounds );
									union.Set( in outerBounds );
									this.unions.RemoveAt( jj + 1 );
								}
								else
								{
									outerBounds = pathV.GetBounds();
								}
								addedFirstPath = true;
								continue;
							}
						}
						
						addedFirstPath = false;
					}
					if( addedFirstPath && unions.Count == 1 )
					{
						this.bounds = outerBounds;
						if( copiesOnChange != null )
						{
							this.unions = null;
							copiesOnChange.OnCopy();
							copiesOnChange = null;
						}
						else
						{
							this.unions.Clear();
						}
					}
					return;
				}
				this.bounds.Union( in rect );
			}
			
			// complicated paths need regular union logic
			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}

			// For a general transform, rect is added to each union as a polygon in path space. The
			// same distribution rule applies.
			PathV pathUnion = new PathV( in rect, ref cache.InvTransform );
			CopyOnce copy = new CopyOnce();
			copy.Copies = copiesOnChange;
			
			int iii;
			iii = unions!.Count;
			while( iii > 0 )
			{
				iii--;
				copy.UnionIndex = iii;
				
				PathUnion union = unions[iii];
				IList<PathV> underPaths = union.Paths;
				PathV underPath = underPaths[underPaths.Count - 1];
				if( underPath.ValueEquals( ref pathUnion ) == false )
				{
					union.Union( ref pathUnion, ref copy, ref this );
				}
			}
			copiesOnChange = copy.Copies;
		}

		public void Union( ref Cache cache, ref GraphicsPathV path, ICopiesOnChange? copiesOnChange )
		{
			if( !this.hasValue )
			{
				return;
			}

			if( this.matrix.ValueEquals( ref cache.Transform ) == false )
			{
				cache.InvTransform = this.matrix;
				cache.InvTransform.Invert();
				cache.Transform = this.matrix;
			}
			bool empty;
			PathV pathV = new PathV( ref path, ref cache.InvTransform, out empty );
			if( empty ) return;
			RectV pathBounds = pathV.GetBounds();
			
			// A rectangle region becomes one union that holds both its rectangle and the path,
			// unless the rectangle already contains the path.
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				if( this.bounds.Contains( in pathBounds ) )
				{
					return;
				}

				PathUnion union = new PathUnion( in this.bounds );
				union.Add( ref pathV );
				this.bounds = union.GetBounds();
				if( this.unions == null || copiesOnChange != null )
				{
					this.unions = new List<PathUnion>();
					if( copiesOnChange != null )
					{
						copiesOnChange.OnCopy();
					}
				}
				this.unions.Add( union );
			}
			else
			{
				GetBounds( ref cache );
				this.bounds.Union( in pathBounds );
				
				CopyOnce copy = new CopyOnce();
				copy.Copies = copiesOnChange;
				
				// The path is added to every union, by distribution over the intersection. A union
				// whose newest path is this same shape is skipped.
				for( int ii = this.unions!.Count; ii > 0; )
				{
					ii--;
					PathUnion union = this.unions[ii];
					copy.UnionIndex = ii;
					IList<PathV> underPaths = union.Paths;
					PathV underPath = underPaths[underPaths.Count - 1];
					if( underPath.ValueEquals( ref pathV ) == false )
					{
						union.Union( ref pathV, ref copy, ref this );
					}
				}
			}
		}
		
		/// <summary>
		/// Returns false, except where SetComplete reports that the unions of region are now
		/// shared. A union with an infinite region makes this region infinite.
		/// </summary>
		public bool Union( ref Cache cache, ref RegionV region, ICopiesOnChange? copiesOnChange )
		{
			if( !this.hasValue ) return false;
			if( !region.hasValue )
			{
				MakeInfinite( copiesOnChange );
				return false;
			}
			if( region.bounds.IsEmpty ) return false;
			if( this.bounds.IsEmpty )
			{
				return this.SetComplete( ref cache, ref region, copiesOnChange );
			}
			
			if( ListUtil.IsNullOrEmpty( region.unions ) )
			{
				RightAngleMatrixV rightAngle0 = new RightAngleMatrixV();
				RectV rawRect;
				MatrixV reconciledMatrix;
				
				// fast unions when both regions share a transform
				if( this.matrix.ValueEquals( ref region.matrix ) )
				{
					Union( ref cache, in region.bounds, ref copiesOnChange, true );
					return false;
				}

				// known transforms that can be inverted
				if( this.matrix.IsIdentity )
				{
					if( rightAngle0.TryInit( ref region.matrix ) )
					{
						rawRect = rightAngle0.TransformRectExact( region.bounds );
						this.Union( ref cache, in rawRect, ref copiesOnChange, true );
						return false;
					}
					reconciledMatrix = region.matrix;
				}
				else if( region.matrix.IsIdentity )
				{
					if( rightAngle0.TryInit( ref this.matrix ) )
					{
						rawRect = rightAngle0.InverseTransformRectExact( region.bounds );
						this.Union( ref cache, in rawRect, ref copiesOnChange, true );
						return false;
					}
					if( this.matrix.ValueEquals( ref cache.Transform ) == false )
					{
						cache.InvTransform = this.matrix;
						cache.InvTransform.Invert();
						cache.Transform = this.matrix;
					}
					reconciledMatrix = cache.InvTransform;
				}
				else
				{
					if( this.matrix.ValueEquals( ref cache.Transform ) == false )
					{
						cache.InvTransform = this.matrix;
						cache.InvTransform.Invert();
						cache.Transform = this.matrix;
					}
					reconciledMatrix = cache.InvTransform;
					reconciledMatrix.Multiply( ref region.matrix );
					
					// unknown transforms that can be inverted
					if( rightAngle0.TryInit( ref reconciledMatrix ) )
					{
						rawRect = rightAngle0.TransformRectExact( region.bounds );
						this.Union( ref cache, in rawRect, ref copiesOnChange, true );
						return false;
					}
				}

				// When region's rectangle covers this region, the union is simply region, so its
				// state is taken over through SetComplete.
				if( ListUtil.IsNullOrEmpty( this.unions ) )
				{
					rawRect = reconciledMatrix.InverseTransformRect( this.bounds );
					if( region.bounds.Contains( in rawRect ) )
					{
						return this.SetComplete( ref cache, ref region, copiesOnChange );
					}
					
					rawRect = reconciledMatrix.TransformRect( region.bounds );
					
					RectV oldBounds = this.bounds;
					this.bounds = this.matrix.TransformRect( this.bounds );
					if( this.unions == null || copiesOnChange != null )
					{
						this.unions = new List<PathUnion>();
						if( copiesOnChange != null )
						{
							copiesOnChange.OnCopy();
							copiesOnChange = null;
						}
					}
					unions.Add( new PathUnion( in oldBounds ) );
					cache.BoundsTransform = this.matrix;
				}
				else
				{
					this.GetBounds( ref cache );
					
					rawRect = region.matrix.InverseTransformRect( this.bounds );
					if( region.bounds.Contains( in rawRect ) )
					{
						return this.SetComplete( ref cache, ref region, copiesOnChange );
					}
					rawRect = reconciledMatrix.TransformRect( region.bounds );
				}
				this.bounds.Union( in rawRect );
				
				PathV pathV = new PathV( in region.bounds, ref reconciledMatrix );
				CopyOnce copy = new CopyOnce();
				copy.Copies = copiesOnChange;

				for( int ii = this.unions!.Count; ii > 0; )
				{
					ii--;
					PathUnion union = this.unions[ii];
					
					copy.UnionIndex = ii;
					IList<PathV> oldPaths = union.Paths;
					PathV oldPath = oldPaths[oldPaths.Count - 1];
					if( oldPath.ValueEquals( ref pathV ) == false )
					{
						union.Union( ref pathV, ref copy, ref this );
					}
				}
				return false;
			}

			List<PathUnion> regionUnions = region.unions!;
			PathUnion[] oldUnions;
			if( ListUtil.IsNullOrEmpty( this.unions ) )
			{
				if( this.matrix.ValueEquals( ref cache.Transform ) == false )
				{
					cache.InvTransform = this.matrix;
					cache.InvTransform.Invert();
					cache.Transform = this.matrix;
				}
				RectV rawRect;
				rawRect = cache.InvTransform.TransformRect( region.bounds );
				if( this.bounds.Contains( in rawRect ) )
				{
					return false;
				}
				if( this.unions == null || copiesOnChange != null )
				{
					this.unions = new List<PathUnion>( regionUnions.Count );
					if( copiesOnChange != null )
					{
						copiesOnChange.OnCopy();
						copiesOnChange = null;
					}
				}
				else if( this.unions.Capacity < regionUnions.Count )
				{
					this.unions.Capacity = regionUnions.Count;
				}
				oldUnions = new PathUnion[]{ new PathUnion( in this.bounds ) };
			}
			else
			{
				if( ReferenceEquals( this.unions, region.unions ) && this.matrix.ValueEquals( ref region.matrix ) )
				{
					return false;
				}
				oldUnions = copiesOnChange != null ? CopyUnions( 0 ).ToArray() : this.unions!.ToArray();
				// The result has one union for each pair of an old union and a region union,
				// because (A1 ∩ A2) ∪ (B1 ∩ B2) is the intersection of every Ai ∪ Bj. A single old
				// union needs room only for region's count.
				int oldUnionsLength = oldUnions.Length <= 1 ? regionUnions.Count : oldUnions.Length + regionUnions.Count;
			
				if( copiesOnChange != null )
				{
					this.unions = new List<PathUnion>( oldUnionsLength );
					copiesOnChange.OnCopy();
					copiesOnChange = null;
				}
				else
				{
					this.unions.Clear();
					if( this.unions.Capacity < oldUnionsLength )
					{
						this.unions.Capacity = oldUnionsLength;
					}
				}
			}
			this.bounds.Union( in region.bounds );
			
			RightAngleMatrixV rightAngleMatrix = new RightAngleMatrixV();
			MatrixV combined;
			int combinedMatrixType;
			if( this.matrix.ValueEquals( ref region.matrix ) )
			{
				combined = new MatrixV();
				combinedMatrixType = 0;
			}
			else
			{
				if( this.matrix.ValueEquals( ref cache.Transform ) == false )
				{
					cache.InvTransform = this.matrix;
					cache.InvTransform.Invert();
					cache.Transform = this.matrix;
				}
				combined = cache.InvTransform;
				combined.Multiply( ref region.matrix );
				// combinedMatrixType selects the path mapping. 0 means the matrices are equal and
				// no mapping is needed. 1 means a right-angle mapping that keeps rectangles. 2
				// means a general mapping.
				combinedMatrixType = rightAngleMatrix.TryInit( ref combined ) ? 1 : 2;
			}
			
			PathUnion? outerUnion = null;
			RectV outerBounds = new RectV();
			for( int ii0 = 0; ii0 < regionUnions.Count; ii0++ )
			{
				PathUnion valueUnion = regionUnions[ii0];
				
				for( int ii = 0; ii < oldUnions.Length; ii++ )
				{
					PathUnion oldUnion = oldUnions[ii];
					// Each old union is changed in place by Union. A fresh copy is left in the
					// array for the next region union. The last pass needs no copy.
					if( ii0 + 1 < regionUnions.Count ) oldUnions[ii] = new PathUnion( oldUnion );
					switch( combinedMatrixType )
					{
						case 0:
							oldUnion.Union( valueUnion );
							break;
						case 1:
							oldUnion.Union<RightAngleMatrixV>( valueUnion, ref rightAngleMatrix, valueUnion );
							break;
						default:
							oldUnion.Union<MatrixV>( valueUnion, ref combined, valueUnion );
							break;
					}
					
					IList<PathV> paths = oldUnion.Paths;
					if( paths.Count == 1 )
					{
						PathV pathV = paths[0];
						if( pathV.IsRect )
						{
							// Neighbouring single-rectangle results are merged into the first of
							// them by intersection, instead of being added separately.
							if( outerUnion != null )
							{
								RectV pathBounds = pathV.GetBounds();
								outerBounds.Intersect( in pathBounds );
								outerUnion.Set( in outerBounds );
							}
							else
							{
								this.unions.Add( oldUnion );
								outerBounds = pathV.GetBounds();
							}
							outerUnion = oldUnion;
							continue;
						}
					}
					this.unions.Add( oldUnion );
					outerUnion = null;
				}
			}
			// A single rectangle left as the only union is turned back into plain bounds.
			if( this.unions.Count == 1 )
			{
				if( outerUnion != null )
				{
					this.bounds = outerBounds;
					if( copiesOnChange != null )
					{
						this.unions = null;
						copiesOnChange.OnCopy();
					}
					else
					{
						this.unions.Clear();
					}
				}
			}
			return false;
		}
		#endregion
	}
}
