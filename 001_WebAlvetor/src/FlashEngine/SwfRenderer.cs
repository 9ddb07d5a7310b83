/*
 * Walks a display list and hands each placement to DrawCharacter, switching the per-movie draw
 * caches while another movie's list is rendered and restoring them afterwards. Helpers merge a
 * renderer-wide color transform with per-object ones. For shapes, RegionList turns each filled
 * side of a path into an entry with its fill style and sorts the entries by style. It then chains
 * paths whose end and start points meet into closed FillRegion outlines. DrawItemList interleaves
 * those regions with one DrawPath per path in the paths' own order, pulling regions from
 * RegionList lazily. FillRegion and MemoryFillRegion replay outlines as figure, line and Bezier
 * calls on an IFigureBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	#region Base Class

	abstract partial class SwfRenderer
	{
		/// <summary>
		/// Renderer-wide transform; TransformColor applies it after the per-object transform, so it
		/// is the outer one of the two.
		/// </summary>
		protected ISwfColorTransform _colorTransform;
		protected Argb? _defaultBackgroundColor;
		/// <summary>
		/// Per-movie caches keyed by movie; RenderList looks up the entry for the movie it is
		/// rendering and points _drawCache or _morphDrawCache at it.
		/// </summary>
		protected KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> _drawCacheList;
		protected KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> _morphDrawCacheList;
		protected SwfMovie _movie;
		/// <summary>
		/// Cache of the movie currently being rendered, or null when the list holds no entry for
		/// it; RenderList swaps it together with _movie and restores both on exit.
		/// </summary>
		protected SortedDictionary<ushort, List<DrawItem>> _drawCache;
		protected SortedDictionary<ushort, List<DrawItem>> _morphDrawCache;

		public SwfRenderer()
		{
			_drawCacheList = new KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>>();
			_morphDrawCacheList = new KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>>();
		}

		public Argb? DefaultBackgroundColor
		{
			get
			{
				return _defaultBackgroundColor;
			}
			set
			{
				_defaultBackgroundColor = value;
			}
		}

		public abstract void Render(SwfMovie movie, SwfDisplayList list);

		public void Render(SwfDisplayContainerObject obj)
		{
			Render(obj.Movie, obj.DisplayList);
		}
		protected void RenderList(SwfDisplayContainerObject obj)
		{
			RenderList(obj.Movie, obj.DisplayList);
		}
		/// <summary>
		/// Tags are drawn in display-list order. The movie and both caches are swapped only when
		/// the list belongs to a movie other than _movie. The finally block puts the saved values
		/// back even on an exception, so a nested call for another movie leaves the caller's caches
		/// in place.
		/// </summary>
		protected virtual void RenderList(SwfMovie movie, SwfDisplayList list)
		{
			int movieIndex;
			SwfDisplayList.PlaceMultiObjectTag pmo;
			int i;

			SwfMovie movieSave = _movie;
			SwfPlaceObjectBaseTag placeObject;
			List<SwfPlaceObjectTag> placeObjectList;
			SortedDictionary<ushort, List<DrawItem>> drawCacheSave = _drawCache;
			SortedDictionary<ushort, List<DrawItem>> morphDrawCacheSave = _morphDrawCache;

			try
			{
				if (movie != movieSave)
				{
					_movie = movie;
					movieIndex = _drawCacheList.IndexOfKey(movie);
					// A negative index means the movie is unknown; the cache becomes null rather
					// than keeping the previous movie's.
					_drawCache = (movieIndex < 0) ? null : _drawCacheList.GetValue(movieIndex);
					movieIndex = _morphDrawCacheList.IndexOfKey(movie);
					_morphDrawCache = (movieIndex < 0) ? null : _morphDrawCacheList.GetValue(movieIndex);
				}

				foreach (ISwfDisplayTag tag in list.DisplayTags)
				{
					placeObject = tag as SwfPlaceObjectBaseTag;
					if (placeObject != null)
					{
						DrawCharacter(placeObject);
					}
					else
					{
						pmo = tag as SwfDisplayList.PlaceMultiObjectTag;
						if (pmo != null)
						{
							placeObjectList = pmo.PlaceObjectList;
							// Placements inside a multi-object tag are drawn from the last list
							// entry to the first, then TopPlaceObject2 after all of them; for a
							// list [a, b, c] the calls go c, b, a, then the top tag.
							i = placeObjectList.Count;
							while (i > 0)
							{
								i--;
								DrawCharacter(placeObjectList[i]);
							}
							if (pmo.TopPlaceObject2 != null)
							{
								DrawCharacter(pmo.TopPlaceObject2);
							}
						}
					}
				}
			}
			finally
			{
				// Same test as on entry, so the restore only runs when the swap above happened.
				if (movie != movieSave)
				{
					_movie = movieSave;
					_drawCache = drawCacheSave;
					_morphDrawCache = morphDrawCacheSave;
				}
			}
		}
		protected virtual void DrawCharacter(SwfPlaceObjectBaseTag tag)
		{
		}

		/// <summary>
		/// byteCount goes in as the expected length and comes back as the length Decompress
		/// reports. On a mismatch the caller's ZlibData reference is set to null and null is
		/// returned; an expected 400 bytes that decompresses to 399 discards the data. On success
		/// the bytes are stored on the ZlibData and the compressed copy is dropped.
		/// </summary>
		protected byte[] DecompressAndDiscardCompressed(ref ZlibData zlibData, int length)
		{
			int byteCount = length;
			byte[] bytes = zlibData.Decompress(ref byteCount);

			if (byteCount != length)
			{
				zlibData = null;
				return null;
			}
			zlibData.DecompressedData = bytes;
			zlibData.CompressedData = null;
			return bytes;
		}

		/// <summary>
		/// The per-object transform runs first and _colorTransform is applied to its result; a null
		/// transform is skipped, and with both null the color comes back unchanged.
		/// </summary>
		protected Argb TransformColor(ISwfColorTransform colorTransform, Argb color)
		{
			if (_colorTransform == null && colorTransform == null)
			{
				return color;
			}
			if (_colorTransform == null)
			{
				return colorTransform.Transform(color);
			}
			if (colorTransform == null)
			{
				return _colorTransform.Transform(color);
			}
			return _colorTransform.Transform(colorTransform.Transform(color));
		}
		/// <summary>
		/// Never returns null: both transforms present are combined, a single one is wrapped, and
		/// with none a default ColorMatrixD is built.
		/// </summary>
		protected ColorMatrixD GetEffectiveColorTransform(ISwfColorTransform colorTransform)
		{
			if (_colorTransform != null && colorTransform != null)
			{
				ColorTransformD combined = ColorTransformD.Combine(_colorTransform, colorTransform);
				// Combine's result is reused directly when it already is a ColorMatrixD; otherwise
				// it is wrapped in a new one.
				return combined as ColorMatrixD ?? new ColorMatrixD(combined);
			}
			else if (_colorTransform != null)
			{
				return new ColorMatrixD(_colorTransform);
			}
			else if (colorTransform != null)
			{
				return new ColorMatrixD(colorTransform);
			}
			else
			{
				return new ColorMatrixD();
			}
		}
		/// <summary>
		/// Unlike GetEffectiveColorTransform, returns null both when no transform exists and when
		/// the effective one is an identity, so a null result means no color change.
		/// </summary>
		protected ISwfColorTransform GetNullableEffectiveColorTransform(ISwfColorTransform colorTransform)
		{
			if (_colorTransform != null && colorTransform != null)
			{
				colorTransform = ColorTransformD.Combine(_colorTransform, colorTransform);
			}
			else if (_colorTransform != null)
			{
				colorTransform = _colorTransform;
			}
			else if (colorTransform == null)
			{
				return null;
			}
			return (!colorTransform.IsIdentity) ? colorTransform : null;
		}

		#region Method Types

		/// <summary>
		/// Backward means a path is walked from its EndPoint to its StartPoint, as DirectedPath's
		/// point properties show.
		/// </summary>
		public enum PathDirection : byte
		{
			Forward,
			Backward,
		}
		/// <summary>
		/// Chooses the directions in RegionList.PrepareRegions: under Positive the FillStyle1 side
		/// runs Forward and the FillStyle0 side Backward; Negative swaps both.
		/// </summary>
		public enum RegionOrientation : byte
		{
			Positive,
			Negative,
		}

		/// <summary>
		/// A path paired with its traversal direction; StartPoint and EndPoint swap when Direction
		/// is Backward, and Reverse returns a flipped copy sharing the same path.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>
			where FillStyleT : class
			where LineStyleT : class
			where EdgeT : class
			where PointT : struct
		{
#pragma warning disable SA1401
			public PathDirection Direction;
			public ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> Path;
#pragma warning restore SA1401
			public DirectedPath(
				PathDirection dir,
				ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> path)
			{
				Direction = dir;
				Path = path;
			}
			public PointT StartPoint
			{
				get
				{
					return (Direction == PathDirection.Forward) ? Path.StartPoint : Path.EndPoint;
				}
			}
			public PointT EndPoint
			{
				get
				{
					return (Direction == PathDirection.Forward) ? Path.EndPoint : Path.StartPoint;
				}
			}

			/// <summary>
			/// True when exactly one of the two fill styles is set, so the path bounds a fill on
			/// one side only; RegionList flips only such paths, in its second pass.
			/// </summary>
			public bool Reversible
			{
				get
				{
					return (Path.Style.FillStyle0 != null) != (Path.Style.FillStyle1 != null);
				}
			}
			public DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT> Reverse()
			{
				return new DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>((Direction == PathDirection.Forward) ? PathDirection.Backward : PathDirection.Forward, Path);
			}
		}

		#endregion

		#region DrawCache and DrawItem Classes

		/// <summary>
		/// Common base of DrawPath, MemoryFillRegion and FillRegion; it carries no data.
		/// </summary>
		public abstract class DrawItem
		{
			protected DrawItem()
			{
			}
		}

		#region IFillRegion, IFigureBuilder

		public interface IFillRegion<PointT, PointFT>
			where PointT : struct
			where PointFT : struct
		{
			ISwfMorphFillStyle Style { get; }
			void BuildFigures(IFigureBuilder<PointT, PointFT> figureBuilder);
		}

		/// <summary>
		/// StartFigure begins a new figure at a point; AddLine and AddBezier receive their start
		/// point explicitly, which in each replay here is the end point of the previous call.
		/// </summary>
		public interface IFigureBuilder<PointT, PointFT>
			where PointT : struct
			where PointFT : struct
		{
			void StartFigure(PointT endPoint);
			void AddLine(PointT startPoint, PointT endPoint);
			void AddBezier(PointT startPoint, PointFT controlPoint, PointT endPoint);
		}

		#endregion

		#region DrawPath

		/// <summary>
		/// Wraps one path as a draw item; DrawItemList yields one for every path, filled or not.
		/// </summary>
		public sealed class DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT> : DrawItem
			where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
			where FillStyleT : class, ISwfMorphFillStyle
			where LineStyleT : class
			where EdgeT : class, ISwfMorphEdge<PointT>
			where PointT : struct
		{
			private PathT _path;
			public DrawPath(PathT path)
			{
				_path = path;
			}
			public PathT Path
			{
				get
				{
					return _path;
				}
			}
		}

		#endregion

		#region MemoryFillRegion

		/// <summary>
		/// Records figure-builder calls into a list and replays them through BuildFigures, acting
		/// as both a builder and a fill region.
		/// </summary>
		public sealed class MemoryFillRegion<PointT, PointFT> : DrawItem, IFigureBuilder<PointT, PointFT>, IFillRegion<PointT, PointFT>
			where PointT : struct
			where PointFT : struct
		{
			private abstract class RegionEdge
			{
				public PointT EndPoint;
			}
			private sealed class RegionStart : RegionEdge
			{
			}
			private sealed class RegionLine : RegionEdge
			{
			}
			private sealed class RegionCurve : RegionEdge
			{
				public PointFT ControlPoint;
			}

			private ISwfMorphFillStyle _style;
			private List<RegionEdge> _edgeList;

			public MemoryFillRegion(ISwfMorphFillStyle style)
			{
				_style = style;
				_edgeList = new List<RegionEdge>();
			}

			public ISwfMorphFillStyle Style
			{
				get
				{
					return _style;
				}
			}

			public void StartFigure(PointT endPoint)
			{
				RegionStart edge = new RegionStart();
				edge.EndPoint = endPoint;
				_edgeList.Add(edge);
			}
			/// <summary>
			/// The start point is not stored: on replay it is taken from the end point of the
			/// preceding recorded entry.
			/// </summary>
			public void AddLine(PointT startPoint, PointT endPoint)
			{
				RegionLine edge = new RegionLine();
				edge.EndPoint = endPoint;
				_edgeList.Add(edge);
			}
			public void AddBezier(PointT startPoint, PointFT controlPoint, PointT endPoint)
			{
				RegionCurve edge = new RegionCurve();
				edge.EndPoint = endPoint;
				edge.ControlPoint = controlPoint;
				_edgeList.Add(edge);
			}
			/// <summary>
			/// Trims spare list capacity once recording is done; further Add calls still work.
			/// </summary>
			public void Close()
			{
				_edgeList.TrimExcess();
			}

			/// <summary>
			/// Precondition: the first recorded entry must come from StartFigure, or the cast
			/// throws InvalidCastException. Later StartFigure entries begin new figures, and
			/// endPoint holds the previous entry's end, which becomes the next line or curve's
			/// start.
			/// </summary>
			public void BuildFigures(IFigureBuilder<PointT, PointFT> figureBuilder)
			{
				if (_edgeList.Count > 0)
				{
					PointT endPoint = ((RegionStart)_edgeList[0]).EndPoint;
					figureBuilder.StartFigure(endPoint);
					for (int i = 1; i < _edgeList.Count; i++)
					{
						RegionEdge edge = _edgeList[i];
						RegionCurve curve = edge as RegionCurve;
						if (curve != null)
						{
							figureBuilder.AddBezier(endPoint, curve.ControlPoint, curve.EndPoint);
						}
						else if (edge is RegionLine)
						{
							figureBuilder.AddLine(endPoint, edge.EndPoint);
						}
						else
						{
							figureBuilder.StartFigure(edge.EndPoint);
						}
						endPoint = edge.EndPoint;
					}
				}
			}
		}

		#endregion

		#region FillRegion

		/// <summary>
		/// Fill region made of directed paths that share one fill style, listed in the order
		/// RegionList chained them.
		/// </summary>
		public sealed class FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> : DrawItem, IFillRegion<PointT, PointFT>
			where FillStyleT : class, ISwfMorphFillStyle
			where LineStyleT : class
			where EdgeT : class, ISwfMorphEdge<PointT>
			where PointT : struct
			where PointFT : struct
		{
			private FillStyleT _style;
			private List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> _pathList;

			public FillRegion(FillStyleT style)
			{
				_style = style;
				_pathList = new List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>>();
			}

			public FillStyleT Style
			{
				get
				{
					return _style;
				}
			}
			/// <summary>
			/// Explicit interface member exposing the typed style through IFillRegion.
			/// </summary>
			ISwfMorphFillStyle IFillRegion<PointT, PointFT>.Style
			{
				get
				{
					return _style;
				}
			}
			public List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> Paths
			{
				get
				{
					return _pathList;
				}
			}

			public void BuildFigures(IFigureBuilder<PointT, PointFT> figureBuilder)
			{
				BuildFigures(_pathList, figureBuilder);
			}
			/// <summary>
			/// Consecutive paths whose endpoints meet are joined into one figure; a gap starts a
			/// new figure. A missing equality comparer for PointT throws NotSupportedException
			/// before anything is built, and an empty list emits nothing.
			/// </summary>
			public static void BuildFigures(List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> pathList, IFigureBuilder<PointT, PointFT> figureBuilder)
			{
				IEqualityComparer<PointT> comparer = StaticEqualityComparer<PointT>.Default;
				if (comparer == null)
				{
					throw new NotSupportedException(Strings.CultureSensitiveComparison);
				}
				// Placeholder only; figureIsStarting forces a StartFigure for the first path, so
				// this value is never compared.
				PointT endPoint = new PointT();
				bool figureIsStarting = true;
				foreach (DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT> directedPath in pathList)
				{
					ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> path = directedPath.Path;
					if (directedPath.Direction == PathDirection.Forward)
					{
						if (figureIsStarting)
						{
							figureIsStarting = false;
							figureBuilder.StartFigure(path.StartPoint);
						}
						else if (!comparer.Equals(path.StartPoint, endPoint))
						{
							figureBuilder.StartFigure(path.StartPoint);
						}
						endPoint = path.StartPoint;
						foreach (EdgeT edge in path.Edges)
						{
							if (edge.Straight)
							{
								figureBuilder.AddLine(endPoint, edge.EndPoint);
							}
							else
							{
								// An edge that is not Straight must implement ISwfMorphCurve, or
								// the cast throws; GetControlPoint is given the curve's start
								// point.
								ISwfMorphCurve<PointT, PointFT> curve = (ISwfMorphCurve<PointT, PointFT>)edge;
								figureBuilder.AddBezier(endPoint, curve.GetControlPoint(endPoint), curve.EndPoint);
							}
							endPoint = edge.EndPoint;
						}
					}
					else
					{
						if (figureIsStarting)
						{
							figureIsStarting = false;
							figureBuilder.StartFigure(path.EndPoint);
						}
						else if (!comparer.Equals(path.EndPoint, endPoint))
						{
							figureBuilder.StartFigure(path.EndPoint);
						}
						// Edges store only end points, so walking backward each segment runs from
						// one edge's end to the previous edge's end, and the first edge ends at
						// the path's StartPoint. With start P0 and edges ending at P1, P2, P3 the
						// calls are P3 to P2, P2 to P1, then P1 to P0. GetControlPoint gets the
						// curve's start in forward order.
						EdgeT prev = null;
						int i = path.Edges.Count;
						while (i > 0)
						{
							EdgeT edge = path.Edges[--i];
							if (prev != null)
							{
								if (prev.Straight)
								{
									figureBuilder.AddLine(prev.EndPoint, edge.EndPoint);
								}
								else
								{
									ISwfMorphCurve<PointT, PointFT> curve = (ISwfMorphCurve<PointT, PointFT>)prev;
									figureBuilder.AddBezier(curve.EndPoint, curve.GetControlPoint(edge.EndPoint), edge.EndPoint);
								}
							}
							prev = edge;
						}
						// The reversed path ends at its StartPoint, which the next path's start is
						// compared against.
						endPoint = path.StartPoint;
						if (prev != null)
						{
							if (prev.Straight)
							{
								figureBuilder.AddLine(prev.EndPoint, endPoint);
							}
							else
							{
								ISwfMorphCurve<PointT, PointFT> curve = (ISwfMorphCurve<PointT, PointFT>)prev;
								figureBuilder.AddBezier(curve.EndPoint, curve.GetControlPoint(endPoint), endPoint);
							}
						}
					}
				}
			}
		}

		#endregion

		#region DrawItemList

		/// <summary>
		/// Yields items in path order; a fill region comes just before the DrawPath of the earliest
		/// path in the list that belongs to it.
		/// </summary>
		public sealed class DrawItemList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT> : IEnumerable<DrawItem>
			where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
			where FillStyleT : class, ISwfMorphFillStyle
			where LineStyleT : class
			where EdgeT : class, ISwfMorphEdge<PointT>
			where PointT : struct
			where PointFT : struct
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private RegionList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT> _regionList;

			public DrawItemList(List<PathT> pathList, RegionOrientation orientation)
			{
				_regionList = new RegionList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(pathList, orientation);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			public IEnumerator<DrawItem> GetEnumerator()
			{
				List<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>> currentRegionList = null;
				foreach (PathT path in _regionList.Paths)
				{
					// Unfilled paths belong to no region, so they only get the DrawPath below.
					if (path.Style.FillStyle0 != null || path.Style.FillStyle1 != null)
					{
						// The first filled path triggers a full enumeration of RegionList: regions
						// containing it are yielded at once and the rest are held in
						// currentRegionList.
						if (currentRegionList == null)
						{
							currentRegionList = new List<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>>();
							using (IEnumerator<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>> regionEnumerator = _regionList.GetEnumerator())
							{
								while (regionEnumerator.MoveNext())
								{
									FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> region = regionEnumerator.Current;
									bool found = false;
									using (List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>>.Enumerator directedPathEnumerator = region.Paths.GetEnumerator())
									{
										while (directedPathEnumerator.MoveNext())
										{
											// Reference comparison: a region matches when it holds
											// this very path object, in either direction.
											if (directedPathEnumerator.Current.Path == path)
											{
												found = true;
												break;
											}
										}
									}
									if (found)
									{
										yield return region;
									}
									else
									{
										currentRegionList.Add(region);
									}
								}
							}
						}
						else
						{
							// Later filled paths yield and remove each held region containing
							// them; i advances only when nothing was removed, since RemoveAt
							// shifts the next region into slot i.
							for (int i = 0; i < currentRegionList.Count; )
							{
								FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> region = currentRegionList[i];
								bool found = false;
								using (List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>>.Enumerator directedPathEnumerator = region.Paths.GetEnumerator())
								{
									while (directedPathEnumerator.MoveNext())
									{
										if (directedPathEnumerator.Current.Path == path)
										{
											found = true;
											break;
										}
									}
								}
								if (found)
								{
									yield return region;
									currentRegionList.RemoveAt(i);
								}
								else
								{
									i++;
								}
							}
						}
					}
					// Every path, filled or not, yields a DrawPath after any regions it opened.
					yield return new DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>(path);
				}
			}
		}
		#endregion

		#region RegionList

		public sealed class RegionList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT> : IEnumerable<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>>
			where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
			where FillStyleT : class, ISwfMorphFillStyle
			where LineStyleT : class
			where EdgeT : class, ISwfMorphEdge<PointT>
			where PointT : struct
			where PointFT : struct
		{
			/// <summary>
			/// One side of a path: its fill style, the style's first-seen index used for sorting,
			/// and the direction that side is traversed in.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			struct RegionPath
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public FillStyleT Style;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int StyleIndex;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT> Path;
				public RegionPath(FillStyleT style, int styleIndex, PathDirection dir, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT> path)
				{
					Style = style;
					StyleIndex = styleIndex;
					Path.Direction = dir;
					Path.Path = path;
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<PathT> _paths;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<RegionPath> _regionPathList;

			public RegionList(List<PathT> pathList, RegionOrientation orientation)
			{
				_paths = pathList;
				PrepareRegions(orientation);
			}
			public List<PathT> Paths
			{
				get
				{
					return _paths;
				}
			}

			/// <summary>
			/// A path with both fill styles contributes two entries, one per side, traversed in
			/// opposite directions.
			/// </summary>
			private void PrepareRegions(RegionOrientation orientation)
			{
				// Capacity is twice the path count capped at 1024, but never below the path count;
				// with 600 paths that is max(600, min(1024, 1200)) = 1024.
				_regionPathList = new List<RegionPath>(Math.Max(_paths.Count, Math.Min(1024, 2 * _paths.Count)));
				var styleList = new List<FillStyleT>(Math.Min(256, 2 * _paths.Count));
				foreach (PathT path in _paths)
				{
					int styleIndex;
					if (path.Style.FillStyle0 != null)
					{
						// LastIndexOf uses the style's Equals, so equal styles share one index;
						// indexes follow first appearance, 0, 1, 2 and so on.
						styleIndex = styleList.LastIndexOf(path.Style.FillStyle0);
						if (styleIndex < 0)
						{
							styleIndex = styleList.Count;
							styleList.Add(path.Style.FillStyle0);
						}
						_regionPathList.Add(new RegionPath(path.Style.FillStyle0, styleIndex, (orientation == RegionOrientation.Positive) ? PathDirection.Backward : PathDirection.Forward, path));
					}
					if (path.Style.FillStyle1 != null)
					{
						styleIndex = styleList.LastIndexOf(path.Style.FillStyle1);
						if (styleIndex < 0)
						{
							styleIndex = styleList.Count;
							styleList.Add(path.Style.FillStyle1);
						}
						_regionPathList.Add(new RegionPath(path.Style.FillStyle1, styleIndex, (orientation == RegionOrientation.Positive) ? PathDirection.Forward : PathDirection.Backward, path));
					}
				}
				// Sorting only by style index groups entries of one style together, the first-seen
				// style's group first.
				_regionPathList.Sort((a, b) =>
				{
					if (a.StyleIndex != b.StyleIndex)
					{
						return (a.StyleIndex < b.StyleIndex) ? -1 : 1;
					}
					return 0;
				});
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			/// <summary>
			/// Builds regions lazily. From a starting entry it appends paths, scanning forward for
			/// the next unused same-style entry whose start meets the chain's current end. When the
			/// chain returns to its first point it is closed, and the next unused same-style entry
			/// starts another loop. Paths of a chain that never closes are dropped and their used
			/// bits cleared.
			/// </summary>
			public IEnumerator<FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>> GetEnumerator()
			{
				if (_regionPathList.Count > 0)
				{
					IEqualityComparer<PointT> comparer = StaticEqualityComparer<PointT>.Default;
					if (comparer == null)
					{
						throw new NotSupportedException(Strings.CultureSensitiveComparison);
					}
					// used marks entries already placed; connected marks entries of the current
					// unclosed chain so they can be unmarked if it never closes.
					var used = new BitArray(_regionPathList.Count);
					var connected = new BitArray(_regionPathList.Count);
					// Packs two counters: the low part counts reversible entries, stopping at 2,
					// and 32768 is added the first time a scan runs out. After that the low part
					// stops growing, so 32770 means two reversible entries were met before the
					// first run-out.
					int maxConnectionDifference = 0;
					int pass = 0;
					int maxPass = 2;
					bool nextPass;
					do
					{
						nextPass = false;
						int start = 0;
						RegionPath regionPath = _regionPathList[start];
						if (maxConnectionDifference < 2 && regionPath.Path.Reversible)
						{
							maxConnectionDifference++;
						}
						bool nextRegion;
						do
						{
							nextRegion = false;
							FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> region = new FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(regionPath.Style);
							List<DirectedPath<FillStyleT, LineStyleT, EdgeT, PointT>> regionPathList = region.Paths;
							// split holds a same-style unused entry skipped because its start did
							// not match; end holds the first unused entry of another style. Both
							// stay -1 until found.
							int split = -1, end = -1;
							int count = regionPathList.Count;
							PointT firstPoint = regionPath.Path.StartPoint;
							bool regionComplete = false;
							while (!regionComplete)
							{
								int firstStart = start;
								regionPathList.Add(regionPath.Path);
								used[start] = true;
								connected[start] = true;
								PointT endPoint = regionPath.Path.EndPoint;
								// The chain has returned to its first point, so its paths form a
								// closed outline; count = -1 marks this.
								if (count >= 0 && comparer.Equals(endPoint, firstPoint))
								{
									count = -1;
								}
								for (; ; )
								{
									// The scan ran out at the list's end or came back to where it
									// began. Without a skipped candidate the region is complete;
									// otherwise scanning resumes at split, stored as -2 - split so
									// a second run-out ends the region. For split 5 the stored
									// value is -7.
									if (++start >= _regionPathList.Count || start == firstStart)
									{
										if (maxConnectionDifference < 32768)
										{
											maxConnectionDifference += 32768;
										}
										if (split < 0)
										{
											regionComplete = true;
											break;
										}
										start = split;
										split = -2 - split;
									}
									if (!used[start])
									{
										regionPath = _regionPathList[start];
										if (maxConnectionDifference < 2 && regionPath.Path.Reversible)
										{
											maxConnectionDifference++;
										}
										if (regionPath.Style == region.Style)
										{
											// After a closed loop any same-style entry is accepted
											// to start the next loop; otherwise only one whose
											// start meets the current end.
											if (count < 0 || comparer.Equals(endPoint, regionPath.Path.StartPoint))
											{
												break;
											}
											else if (pass == 1 && regionPath.Path.Direction == _regionPathList[start].Path.Direction && regionPath.Path.Reversible && comparer.Equals(endPoint, regionPath.Path.EndPoint))
											{
												regionPath.Path = regionPath.Path.Reverse();
												break;
											}
											else if (split == -1)
											{
												split = start;
											}
										}
										else if (end < 0)
										{
											end = start;
										}
									}
								}
								if (!regionComplete)
								{
									// Just after a closed loop: confirm its paths by saving the
									// count, and start a new tentative chain from the accepted
									// entry.
									if (count < 0)
									{
										count = regionPathList.Count;
										firstPoint = regionPath.Path.StartPoint;
										connected.SetAll(false);
									}
									// Decode a split that was jumped to; it is cleared once that
									// very entry was taken and kept as a candidate otherwise.
									if (split < -1)
									{
										split = -2 - split;
										if (split == start)
										{
											split = -1;
										}
									}
								}
							}
							// The last chain never closed: its paths are cut off at count, and XOR
							// with connected clears their used bits so a later region or pass can
							// take them. A region whose first chain never closed ends up empty.
							if (count >= 0)
							{
								regionPathList.RemoveRange(count, regionPathList.Count - count);
								used.Xor(connected);
								connected.SetAll(false);
								count = -1;
							}
							// Only non-empty regions are yielded, and the first yield rules out a
							// second pass.
							if (regionPathList.Count > 0)
							{
								yield return region;
								maxPass = 1;
							}
							// Continue with the other-style entry seen during the scan; without
							// one this pass ends.
							if (end >= 0)
							{
								start = end;
								regionPath = _regionPathList[start];
								connected.SetAll(false);
								nextRegion = true;
							}
						}
						while (nextRegion);
						// A second pass, with used cleared, runs only when the 32770 condition
						// holds and the first pass yielded no region, since any yield sets maxPass
						// to 1.
						if (maxConnectionDifference >= 32770)
						{
							if (++pass < maxPass)
							{
								used.SetAll(false);
								nextPass = true;
							}
						}
					}
					while (nextPass);
				}
			}
		}

		#endregion

		#endregion
	}

	#endregion
}
