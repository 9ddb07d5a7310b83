/*
 * Stores a vector outline as two parallel lists, Types and Points, where each subpath begins with
 * a Start entry and continues with Line entries or Bezier triples, and Closed or Marker bit flags
 * sit on individual points. Builder calls such as MoveTo, LineTo, BezierTo and the Add* shapes
 * append to the tail, while the static generic helpers emit through IGraphicsPath so the same arc,
 * spline and ellipse code can fill either this path or another target. AddTo replays the lists
 * into any IGraphicsPath, optionally through a matrix, and Widen, Flatten and Reverse rewrite the
 * lists in place. Private counters record a leading range of points whose subpaths count as closed
 * without carrying the flag yet; GetPathTypes, SanitizeTo, AddTo and IsVisible honour that range,
 * and GetPathTypes and Reverse write the flags into Types.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

/// <summary>
/// The int context parameter of IGraphicsPath is ignored by the explicit members below, which let
/// the static generic helpers write into a GraphicsPathV the same way they write into other
/// targets.
/// </summary>
internal class GraphicsPathV : IGraphicsPath<int>
{
	// = Construction ===========================================================
	public GraphicsPathV()
	{
		// Init must run before use, because it creates the lists that every other member reads.
		Init(FillModeT.Alternate);
	}
 	public GraphicsPathV(GraphicsPathV copy)
	{
		// Init(ref) copies both lists through GetRange, so later appends to either path stay out
		// of the other, and it carries over the cached bounds and all range counters.
		Init(ref copy);
	}

	// = Object =================================================================
	public override bool Equals(object obj)
	{
		// Only FillMode and the two lists take part; the cached bounds and the range counters are
		// ignored.
		var v = obj as GraphicsPathV;
		if (v == null) return false;
		if (!FillMode.Equals(v.FillMode)) return false;
		if (!EqualityUtils.ListsEqual(Types, v.Types)) return false;
		if (!EqualityUtils.ListsEqual(Points, v.Points)) return false;
		return true;
	}
	public override int GetHashCode()
	{
		// Hashes the same three parts that Equals compares, so equal paths hash alike.
		int hashCode = 0;
		NumAlgorithm.CombineHash(ref hashCode, FillMode.GetHashCode());
		NumAlgorithm.CombineHash(ref hashCode, Types);
		NumAlgorithm.CombineHash(ref hashCode, Points);
		return hashCode;
	}

	// = Public Fields ==========================================================
	public FillModeT FillMode;
	/// <summary>
	/// One entry per point: the low three bits give the kind, and Marker or Closed may be OR-ed on
	/// top. After StartSubpath it can hold one trailing Start with no point yet, which MoveTo then
	/// supplies.
	/// </summary>
	public List<PointType> Types;
	public List<PointV> Points;

	// = Private Fields =========================================================
	private RectV _bounds;
	/// <summary>
	/// Number of leading points that Bounds treats as already folded into _bounds; an untransformed
	/// scan resumes here.
	/// </summary>
	private int _boundsEnd;
	/// <summary>
	/// End of the prefix whose implied Closed flags have already been written into Types by
	/// GetPathTypes or Reverse.
	/// </summary>
	private int _sanEnd;
	/// <summary>
	/// Points before this index belong to subpaths that count as closed even without a Closed flag;
	/// CloseAllSubpaths moves it up to the current point count.
	/// </summary>
	private int _sanClosedEnd;
	/// <summary>
	/// Half-open index range that may carry Marker flags: SetMarkers grows it, ClearMarkers strips
	/// it, Flatten remaps it and Reverse empties it.
	/// </summary>
	private int _markersStart;
	private int _markersEnd;

	// = Public Properties ======================================================
	public bool IsEmpty { get { return Points.Count < 2; } }
	public int PointCount { get { return Points.Count; } }

	// = Public =================================================================
	public void Init(FillModeT fillMode = FillModeT.Alternate)
	{
		FillMode = fillMode;
		Types = new List<PointType>();
		Points = new List<PointV>();
	}
	/// <summary>
	/// Builds one open polyline: the first point becomes Start and every later one a Line. pts must
	/// hold at least one point; FillMode and the private counters keep their previous values.
	/// </summary>
	public void Init<PointT>(AccessiblePoint<PointT> pts)
	{
		Types = new List<PointType>(pts.Count);
		Points = new List<PointV>(pts.Count);
		Types.Add(PointType.Start);
		Points.Add(pts[0]);
		for (var i = 1; i < pts.Count; i++) {
			Types.Add(PointType.Line);
			Points.Add(pts[i]);
		}
	}
	/// <summary>
	/// Validates a byte type array before adopting it; a pts count that differs from types throws.
	/// A subpath's first byte is always stored as Start; Line bytes keep their kind, Marker and
	/// Closed bits; a Bezier must span three Bezier bytes and only the third one's flags survive. A
	/// malformed Bezier, or a subpath start in the last position, clears every type gathered so
	/// far. Example: bytes 0,1,129,0,3,3,3 give Start, Line, Line|Closed, Start, Bezier, Bezier,
	/// Bezier.
	/// </summary>
	public void Init<PointT>(AccessiblePoint<PointT> pts, IList<byte> types, FillModeT fillMode = FillModeT.Alternate)
	{
		if (pts.Count != types.Count) throw new ArgumentException();
		Types = new List<PointType>(types.Count);
		var numPoints = types.Count;
		if (numPoints > 0) {
			var valid = true;
			for (var i = 0; valid && i < types.Count;) {
				// The ++i steps past the subpath's first byte, whose value is never inspected; the
				// Start added next stands for it.
				if (++i >= types.Count) {
					Types.Clear();
					break;
				}
				Types.Add(PointType.Start);
				PointType pointType;
				var inSubpath = true;
				// Ends on a Closed flag, the end of input, or a kind that is neither Line nor
				// Bezier; in that last case i is not advanced, so that byte becomes the next
				// subpath's first byte.
				do {
					pointType = (PointType)types[i];
					switch (pointType & PointType.TypeMask) {
						case PointType.Line:
							// Any bits other than the kind, Marker and Closed are masked out.
							Types.Add(pointType & (PointType.TypeMask | PointType.Marker | PointType.Closed));
							++i;
							break;
						case PointType.Bezier:
							// Fewer than three bytes left for the curve, so the whole result is
							// dropped.
							if (i + 3 > types.Count) {
								Types.Clear();
								valid = inSubpath = false;
								break;
							}
							Types.Add(PointType.Bezier);
							pointType = (PointType)types[++i];
							if ((pointType & PointType.TypeMask) == PointType.Bezier) {
								Types.Add(PointType.Bezier);
								pointType = (PointType)types[++i];
							}
							// A second byte that was not Bezier also fails this test, so anything
							// short of three Bezier bytes rejects the path.
							if ((pointType & PointType.TypeMask) != PointType.Bezier) {
								Types.Clear();
								valid = inSubpath = false;
								break;
							}
							Types.Add(pointType & (PointType.TypeMask | PointType.Marker | PointType.Closed));
							++i;
							break;
						default:
							inSubpath = false;
							break;
					}
				} while (inSubpath && i < types.Count && (pointType & PointType.Closed) == 0);
			}
		}
		// Only as many leading points as surviving types are copied, so both lists end the same
		// length.
		Points = new List<PointV>(Types.Count);
		for (var i = 0; i < Types.Count; i++) Points.Add(pts[i]);
		FillMode = fillMode;
	}
	/// <summary>
	/// Full copy including the bounds cache and every range counter, so the copy behaves like the
	/// source on its next call.
	/// </summary>
	public void Init([In] ref GraphicsPathV v)
	{
		FillMode = v.FillMode;
		_bounds = v._bounds;
		Types = v.Types.GetRange(0, v.Types.Count);
		Points = v.Points.GetRange(0, v.Points.Count);
		_boundsEnd = v._boundsEnd;
		_sanEnd = v._sanEnd;
		_sanClosedEnd = v._sanClosedEnd;
		_markersStart = v._markersStart;
		_markersEnd = v._markersEnd;
	}
	/// <summary>
	/// Keeps the list objects but empties them; every counter returns to zero so no stale range
	/// points past the new end.
	/// </summary>
	public void Reset()
	{
		FillMode = FillModeT.Alternate;
		_bounds = new RectV();
		Types.Clear();
		Points.Clear();
		_boundsEnd = 0;
		_sanEnd = 0;
		_sanClosedEnd = 0;
		_markersStart = 0;
		_markersEnd = 0;
	}
	/// <summary>
	/// Concatenates raw entries. The appended Start entries keep its subpaths apart, and the range
	/// counters and bounds cache are left as they are.
	/// </summary>
	public void Append(GraphicsPathV toAppend)
	{
		Types.AddRange(toAppend.Types);
		Points.AddRange(toAppend.Points);
	}
	public PointV GetLastPoint()
	{
		// An empty path yields the default PointV, so shape helpers that start from the last point
		// then begin at the origin.
		return Points.Count <= 0 ? new PointV() : Points[Points.Count - 1];
	}
	/// <summary>
	/// An empty path reports Start.
	/// </summary>
	public PointType GetLastType()
	{
		return Types.Count <= 0 ? PointType.Start : Types[Types.Count - 1];
	}

	/// <summary>
	/// Untransformed bounds, computed through the stored result described in Bounds.
	/// </summary>
	public RectV GetBounds()
	{
		MatrixV matrix = new MatrixV();
		return Bounds(ref matrix, false);
	}
	public RectV GetBounds([In] ref MatrixV matrix)
	{
		// An identity matrix takes the same route as GetBounds(); any other matrix forces a fresh
		// scan from index 0 that is not stored.
		return Bounds(ref matrix, !matrix.IsIdentity);
	}
	private RectV Bounds([In] ref MatrixV matrix, bool transforms)
	{
		// Without a transform, a stored result that covers every point is returned as is.
		if (!transforms && _boundsEnd >= Points.Count) return _bounds;
		RectV bounds;
		int index;
		// An untransformed scan continues from _bounds at _boundsEnd and writes its result back; a
		// transformed scan starts empty at 0 because the stored box is in untransformed
		// coordinates.
		if (!transforms) {
			bounds = _bounds;
			index = _boundsEnd;
		}
		else {
			bounds = new RectV();
			index = 0;
		}
		GetBounds(Types, Points, ref bounds, index, ref matrix, transforms);
		if (!transforms) {
			_bounds = bounds;
			_boundsEnd = index;
		}
		return bounds;
	}
	/// <summary>
	/// Grows bounds over ptList from index on. A point only counts once a drawn segment touches it,
	/// so a Start with nothing after it never enlarges the box. Each curve contributes the box
	/// Bezier.GetBounds gives for the whole segment, start point included.
	/// </summary>
	internal static void GetBounds(List<PointType> typeList, List<PointV> ptList, ref RectV bounds, int index, [In] ref MatrixV matrix, bool transforms)
	{
		PointType pointType;
		// 0 means nothing seen yet, 1 means the previous point is pending and not yet in bounds, 2
		// means lastPt holds the last included point, already transformed.
		var lastType = 0;
		var lastPt = new PointV();
		while (index < ptList.Count) {
			pointType = typeList[index];
			switch (pointType & PointType.TypeMask) {
				case PointType.Line: {
						// The segment's start point was pending, so it is added first with its own
						// index, letting index 0 reset the box.
						if (lastType == 1) {
							lastPt = ptList[index - 1];
							if (transforms) matrix.TransformPoint(lastPt, out lastPt);
							Union(ref bounds, index - 1, lastPt);
						}
						lastPt = ptList[index];
						if (transforms) matrix.TransformPoint(lastPt, out lastPt);
						Union(ref bounds, index, lastPt);
						lastType = 2;
						++index;
					}
					break;
				case PointType.Bezier: {
						if (index + 3 <= ptList.Count) {
							// When the start was already included, lastPt is reused because it is
							// already transformed; otherwise the raw previous point is used and
							// transformed below.
							var defn = new Bezier(lastType == 2 ? lastPt : ptList[index - 1], ptList[index], ptList[index + 1], ptList[index + 2]);
							if (transforms) {
								if (lastType != 2) defn.TransformStart(ref matrix);
								defn.TransformCtrl0(ref matrix);
								defn.TransformCtrl1(ref matrix);
								defn.TransformEnd(ref matrix);
							}
							var bezierBounds = defn.GetBounds();
							// A curve starting at point 0 replaces the box instead of widening it,
							// the same first-point rule Union applies.
							if (index - 1 <= 0) bounds = bezierBounds;
							else bounds.Union(bezierBounds);
							lastPt = defn.End;
							lastType = 2;
							index += 3;
						}
						else {
							// Too few points remain for a curve, so the point is treated like a
							// pending Start.
							lastType = 1;
							++index;
						}
					}
					break;
				// Start and any other kind only mark the point as pending.
				default:
					lastType = 1;
					++index;
					break;
			}
		}
	}
	/// <summary>
	/// Index 0 sets the box to the point instead of including it, so a default RectV does not drag
	/// the origin in. Example: (5,5) at index 0 then (10,2) gives X from 5 to 10 and Y from 2 to 5.
	/// </summary>
	private static void Union(ref RectV bounds, int index, PointV pt)
	{
		if (index <= 0) bounds.Set(pt);
		else bounds.Include(pt);
	}

	/// <summary>
	/// Returns one byte per point. Between _sanEnd and _sanClosedEnd it ORs Closed onto the last
	/// point of each subpath, meaning any point followed by a Start plus the last point of the
	/// range, in both Types and the result, then moves _sanEnd up so that stretch is processed only
	/// once.
	/// </summary>
	public byte[] GetPathTypes()
	{
		var rslt = new byte[Points.Count];
		var i = 0;
		// The barrier after reading _sanEnd and the one before storing it keep the flag writes in
		// Types ordered with the counter that announces them.
		var typesEnd = _sanEnd; Thread.MemoryBarrier();
		for (; i < typesEnd; i++) {
			rslt[i] = (byte)Types[i];
		}
		if (i < _sanClosedEnd) {
			var lastType = Types[i];
			while (++i < _sanClosedEnd) {
				var nextType = Types[i];
				// A following Start entry ends the previous subpath, which gets Closed unless it
				// already has it.
				if ((nextType & PointType.TypeMask) == 0 && (lastType & PointType.Closed) == 0) {
					Types[i - 1] = lastType |= PointType.Closed;
				}
				rslt[i - 1] = (byte)lastType;
				lastType = nextType;
			}
			// The last point before _sanClosedEnd closes its subpath too, since nothing after it
			// is read here.
			if ((lastType & PointType.Closed) == 0) {
				Types[i - 1] = lastType |= PointType.Closed;
			}
			rslt[i - 1] = (byte)lastType;
			Thread.MemoryBarrier();
			_sanEnd = _sanClosedEnd;
		}
		// Points after the implied-closed range are copied unchanged; a trailing Start with no
		// point is skipped because the loop stops at Points.Count.
		while (i < Points.Count) {
			rslt[i] = (byte)Types[i++];
		}
		return rslt;
	}
	/// <summary>
	/// Type of the following point; past the end it reports Start, so the last point always looks
	/// like the end of a subpath.
	/// </summary>
	private PointType NextType(int index)
	{
		return index + 1 >= Points.Count ? PointType.Start : Types[index + 1];
	}
	/// <summary>
	/// True when the point at index ends a subpath that falls inside the implied-closed range.
	/// </summary>
	private bool NextType(int index, out PointType nextType)
	{
		nextType = NextType(index);
		return index < _sanClosedEnd && (nextType & PointType.TypeMask) == 0;
	}
	/// <summary>
	/// Replays the lists into another path, transforming each point by matrix when given. lastType
	/// holds the type of point i and is refreshed from nextType after each pass. Closed ends become
	/// ClosedLineTo or ClosedBezierTo only when closed is true; otherwise they are written as plain
	/// LineTo or BezierTo calls. Lone Start points are skipped, and incomplete Bezier runs fall to
	/// the default case one point at a time.
	/// </summary>
	public void AddTo<ContextT,PathT>(ref ContextT context, ref PathT path, bool closed = false, MatrixV? matrix = null) where PathT:IGraphicsPath<ContextT>
	{
		PointType nextType;
		BezierToPoints bz;
		var lastType = Types.Count > 0 ? Types[0] : PointType.Start;
		for (var i = 0; i < Points.Count; ) {
			switch (lastType & (PointType.TypeMask | PointType.Closed)) {
			case PointType.Start:
			case PointType.Closed: {
					if (NextType(i, out nextType)) lastType |= PointType.Closed;
					// A Start followed by another Start or by nothing draws nothing, so no
					// dangling move reaches the target.
					if ((nextType & PointType.TypeMask) == 0) {
						++i;
						break;
					}
					var pt = Points[i];
					if (matrix != null) matrix.Value.TransformPoint(pt, out pt);
					path.MoveTo(ref context, pt);
					++i;
					break;
				}
			case PointType.Line:
				// A Line that ends a subpath inside the implied-closed range is emitted as a
				// closed one.
				if (NextType(i, out nextType)) goto case PointType.Line | PointType.Closed;
				{
					var pt = Points[i];
					if (matrix != null) matrix.Value.TransformPoint(pt, out pt);
					path.LineTo(ref context, pt);
				}
				++i;
				break;
			case PointType.Line | PointType.Closed: {
					nextType = NextType(i);
					var pt = Points[i];
					if (matrix != null) matrix.Value.TransformPoint(pt, out pt);
					// The close is only written when this point really ends its subpath; a Closed
					// flag in mid-subpath is drawn as an ordinary line.
					if (closed && (nextType & PointType.TypeMask) == 0) path.ClosedLineTo(ref context, pt);
					else path.LineTo(ref context, pt);
				}
				++i;
				break;
			case PointType.Bezier:
				// A curve counts as closed when its end point ends a subpath inside the
				// implied-closed range or when Closed sits on its third point, where
				// ClosedBezierTo and Init place it.
				if (NextType(i + 2, out nextType) || (NextType(i+1) & PointType.Closed)!=0) goto case PointType.Bezier | PointType.Closed;
				// Fewer than three points left, so the default case skips one point.
				if (i + 3 > Points.Count) goto default;
				bz.CtrlPt0 = Points[i];
				bz.CtrlPt1 = Points[i + 1];
				bz.Pt = Points[i + 2];
				if (matrix != null) {
					matrix.Value.TransformPoint(bz.CtrlPt0, out bz.CtrlPt0);
					matrix.Value.TransformPoint(bz.CtrlPt1, out bz.CtrlPt1);
					matrix.Value.TransformPoint(bz.Pt, out bz.Pt);
				}
				path.BezierTo(ref context, ref bz);
				i += 3;
				break;
			// Reached with Closed on the first point of the triple or by the jump from the Bezier
			// case; nextType is read after the end point.
			case PointType.Bezier | PointType.Closed:
				if (i + 3 > Points.Count) goto default;
				bz.CtrlPt0 = Points[i];
				bz.CtrlPt1 = Points[i + 1];
				bz.Pt = Points[i + 2];
				nextType = NextType(i + 2);
				if (matrix != null) {
					matrix.Value.TransformPoint(bz.CtrlPt0, out bz.CtrlPt0);
					matrix.Value.TransformPoint(bz.CtrlPt1, out bz.CtrlPt1);
					matrix.Value.TransformPoint(bz.Pt, out bz.Pt);
				}
				if (closed && (nextType & PointType.TypeMask) == 0) path.ClosedBezierTo(ref context, ref bz);
				else path.BezierTo(ref context, ref bz);
				i += 3;
				break;
			default:
				nextType = NextType(i);
				++i;
				break;
			}
			lastType = nextType;
		}
	}
	/// <summary>
	/// Copies the path into new lists with the implied-closed range written as Closed flags, Marker
	/// bits removed and points transformed unless matrix is identity; Types itself is untouched.
	/// Types must not be empty because Types[0] is read first. As shown, it returns true and leaves
	/// removed false in every case.
	/// </summary>
	internal bool SanitizeTo([In] ref MatrixV matrix, out List<PointType> typeList, out List<PointV> ptList, out bool removed)
	{
		removed = false;
		typeList = new List<PointType>(Types.Count);
		ptList = new List<PointV>(Points.Count);
		var needsMatrix = !matrix.IsIdentity;
		var lastType = Types[0];
		for (var i = 0; i < Points.Count; ++i) {
			var nextType = i + 1 < Points.Count ? Types[i + 1] : PointType.Start;
			// Same rule as NextType(int, out): inside _sanClosedEnd, a point followed by a Start
			// or by nothing gets Closed.
			if (i < _sanClosedEnd && (nextType & PointType.TypeMask) == 0) lastType |= PointType.Closed;
			typeList.Add(lastType & ~PointType.Marker);
			if (needsMatrix) {
				var pt = Points[i];
				matrix.TransformPoint(pt, out pt);
				ptList.Add(pt);
			}
			else {
				ptList.Add(Points[i]);
			}
			lastType = nextType;
		}
		return true;
	}

	/// <summary>
	/// Reverses the drawing direction of every subpath. Types from index 1 on are reversed while
	/// Points are reversed whole, which shifts each type onto the point that now ends its segment.
	/// Example: A Start, B Line, C D E Bezier becomes E Start, D C B Bezier, A Line, a curve from E
	/// with controls D and C ending at B, then a line to A. Phase 3 then moves each subpath's
	/// Closed flag from its new first segment back to its last point and strips Marker flags.
	/// </summary>
	public void Reverse()
	{
		if (Points.Count <= 0) return;

		///////////////
		// PHASE 1 //
		///////////////
		// close outstanding open shape(s) before re-ordering
		if (_sanClosedEnd > 0 && (_sanClosedEnd < Points.Count || _sanEnd > 0)) {
			// Phase 1 writes the implied Closed flags of the not yet processed part of the range
			// into Types, as GetPathTypes does. It is skipped when the range covers the whole path
			// and none of it is written yet, since the range then still covers everything after
			// reversal.
			if (_sanEnd < _sanClosedEnd) {
				var i = _sanEnd;
				var lastType = Types[i];
				for (; ++i < _sanClosedEnd;) {
					var nextType = Types[i];
					if ((nextType & PointType.TypeMask) == 0 && (lastType & PointType.Closed) == 0) {
						Types[i - 1] = lastType | PointType.Closed;
					}
					lastType = nextType;
				}
				if ((lastType & PointType.Closed) == 0) {
					Types[i - 1] = lastType | PointType.Closed;
				}
			}
			// A range that stops short of the end would name the wrong indices once the order
			// flips, so it is dropped; its flags are already in Types.
			if (_sanClosedEnd < Points.Count) _sanClosedEnd = 0;
			_sanEnd = _sanClosedEnd;
		}

		///////////////
		// PHASE 2 //
		///////////////
		Types.Reverse(1, Points.Count - 1);

		///////////////
		// PHASE 3 //
		///////////////
		for (var i = 1; i < Points.Count;) {
			// Phase 3 starts at the first segment entry after each Start. After the swap that
			// entry carries the old last point's flags, so Closed is cleared here, remembered in
			// firstType, and set again on the subpath's new last point below.
			var firstType = Types[i];
			switch (firstType) {
				case PointType.Line:
					++i;
					break;
				case PointType.Line | PointType.Marker:
					Types[i] = firstType & ~PointType.Marker;
					++i;
					break;
				case PointType.Line | PointType.Closed:
					// A single Line followed by a Start is both first and last segment, so its
					// Closed flag stays put.
					if ((NextType(i) & PointType.TypeMask) == 0) {
						++i;
						continue;
					}
					Types[i] = firstType & ~PointType.Closed;
					++i;
					break;
				case PointType.Line | PointType.Marker | PointType.Closed:
					// The same single-segment case, with only Marker removed.
					if ((NextType(i) & PointType.TypeMask) == 0) {
						Types[i] = firstType & ~PointType.Marker;
						++i;
						continue;
					}
					Types[i] = firstType & ~(PointType.Marker | PointType.Closed);
					++i;
					break;
				case PointType.Bezier:
					i += 3;
					break;
				case PointType.Bezier | PointType.Marker:
					Types[i] = firstType & ~PointType.Marker;
					i += 3;
					break;
				case PointType.Bezier | PointType.Closed:
					Types[i] = firstType & ~PointType.Closed;
					i += 3;
					break;
				case PointType.Bezier | PointType.Marker | PointType.Closed:
					Types[i] = firstType & ~(PointType.Marker | PointType.Closed);
					i += 3;
					break;
				default:
					++i;
					continue;
			}
			var inSubpath = true;
			// Walks to the next Start, removing Marker and Closed from every remaining segment.
			while (inSubpath && i < Points.Count) {
				var type = Types[i];
				switch (type) {
					case PointType.Line:
						++i;
						break;
					case PointType.Line | PointType.Marker:
						Types[i] = type & ~PointType.Marker;
						++i;
						break;
					case PointType.Bezier:
						i += 3;
						break;
					case PointType.Bezier | PointType.Marker:
						Types[i] = type & ~PointType.Marker;
						i += 3;
						break;
					case PointType.Line | PointType.Closed:
					case PointType.Line | PointType.Marker | PointType.Closed:
						Types[i] = type & ~(PointType.Marker | PointType.Closed);
						++i;
						break;
					case PointType.Bezier | PointType.Closed:
					case PointType.Bezier | PointType.Marker | PointType.Closed:
						Types[i] = type & ~(PointType.Marker | PointType.Closed);
						i += 3;
						break;
					default:
						inSubpath = false;
						break;
				}
			}
			// Types[i-1] is the subpath's last entry because the walk stopped on the next Start or
			// past the end; the following ++i steps over that Start.
			if ((firstType & PointType.Closed) != 0) Types[i-1] |= PointType.Closed;
			++i;
		}

		///////////////
		// FINISH //
		///////////////
		_markersStart = _markersEnd = 0;
		Points.Reverse();
		// A box covering every point is unchanged by reordering, so only a partial scan position
		// is reset.
		if (_boundsEnd < Points.Count) _boundsEnd = 0;
	}
	/// <summary>
	/// Flags the current last point. An empty range restarts at that point; otherwise the range
	/// stretches to cover it.
	/// </summary>
	public void SetMarkers()
	{
		if (Points.Count > 0) {
			var last = Points.Count - 1;
			Types[last] |= PointType.Marker;
			if (_markersStart >= _markersEnd) _markersStart = last;
			_markersEnd = Points.Count;
		}
	}
	/// <summary>
	/// Clears Marker only inside the recorded range, then leaves the range empty at its end.
	/// </summary>
	public void ClearMarkers()
	{
		for (int i = _markersStart; i < _markersEnd; ++i) {
			var type = Types[i];
			if ((type & PointType.Marker) != 0) Types[i] = type & ~PointType.Marker;
		}
		_markersStart = _markersEnd;
	}
	public void Transform([In] ref MatrixV matrix)
	{
		Transform(ref matrix, 0);
	}
	/// <summary>
	/// Moves points from start on in place; types and counters are untouched.
	/// </summary>
	public void Transform([In] ref MatrixV matrix, int start)
	{
		for (var i = start; i < Points.Count; ++i) {
			var pt = Points[i];
			matrix.TransformPoint(pt, out pt);
			Points[i] = pt;
		}
	}
	/// <summary>
	/// Closes the current subpath with a flag and places every existing point in the implied-closed
	/// range, so earlier open subpaths are closed lazily instead of flagged one by one.
	/// </summary>
	public void CloseAllSubpaths()
	{
		if (Points.Count > _sanClosedEnd) {
			CloseSubpath();
			_sanClosedEnd = Points.Count;
		}
	}
	/// <summary>
	/// Adds Closed to the last point only when it lies past the implied-closed range and ends a
	/// Line or Bezier; a Start or an already closed point is left alone.
	/// </summary>
	public void CloseSubpath()
	{
		if (Points.Count > _sanClosedEnd) {
			var i = Points.Count - 1;
			var type = Types[i];
			if ((type & PointType.TypeMask) != 0 && (type & PointType.Closed) == 0) {
				Types[i] = type | PointType.Closed;
			}
		}
	}
	/// <summary>
	/// After an open segment, adds a Start entry with no point, which the next MoveTo fills in;
	/// nothing is added after a Start, after a closed segment, or inside the implied-closed range.
	/// </summary>
	public void StartSubpath()
	{
		if (Types.Count > _sanClosedEnd) {
			var i = Types.Count - 1;
			var type = Types[i];
			if ((type & PointType.TypeMask) != 0 && (type & PointType.Closed) == 0) {
				Types.Add(PointType.Start);
			}
		}
	}
	/// <summary>
	/// Consecutive moves collapse: when the last entry is a Start, its point is replaced, or
	/// supplied if StartSubpath queued it without one. Example: MoveTo(a) then MoveTo(b) leaves a
	/// single Start at b.
	/// </summary>
	public void MoveTo(PointV pt)
	{
		if (Types.Count > 0) {
			var i = Types.Count - 1;
			if ((Types[i] & PointType.TypeMask) == 0) {
				if (i >= Points.Count) Points.Add(pt);
				else Points[i] = pt;
				return;
			}
		}
		Types.Add(PointType.Start);
		Points.Add(pt);
	}
	/// <summary>
	/// Joins pt to the current figure. An empty path, one whose types all lie in the implied-closed
	/// range, or one whose last point is Closed starts a new subpath at pt. Otherwise a trailing
	/// Start is moved to pt, and a Line to pt is added unless the last point already equals it, so
	/// an arc beginning where the path ends adds no zero-length line.
	/// </summary>
	public void ContinueAt(PointV pt)
	{
		var i = Types.Count - 1;
		if (Types.Count <= _sanClosedEnd || (Types[i] & PointType.Closed) != 0) {
			Types.Add(PointType.Start);
			Points.Add(pt);
		}
		else {
			if ((Types[i] & PointType.TypeMask) == 0) {
				if (i >= Points.Count) Points.Add(pt);
				else Points[i] = pt;
			}
			if (!Points[Points.Count - 1].DoubleEquals(pt)) {
				Types.Add(PointType.Line);
				Points.Add(pt);
			}
		}
	}
	public void LineTo(PointV pt)
	{
		Types.Add(PointType.Line);
		Points.Add(pt);
	}
	/// <summary>
	/// Converts a quadratic curve to a cubic: each cubic control point comes from
	/// Bezier.GetCtrlFromQBezier with one end point and ctrlPt. The start is the current last
	/// point, which is the origin on an empty path.
	/// </summary>
	public void QBezierTo(PointV ctrlPt, PointV pt)
	{
		Types.Add(PointType.Bezier);
		Types.Add(PointType.Bezier);
		Types.Add(PointType.Bezier);
		Points.Add(Bezier.GetCtrlFromQBezier(GetLastPoint(), ctrlPt));
		Points.Add(Bezier.GetCtrlFromQBezier(pt, ctrlPt));
		Points.Add(pt);
	}
	/// <summary>
	/// Appends three Bezier entries with no flags; the curve starts at the current last point.
	/// </summary>
	public void BezierTo(PointV ctrlPt0, PointV ctrlPt1, PointV pt)
	{
		Types.Add(PointType.Bezier);
		Types.Add(PointType.Bezier);
		Types.Add(PointType.Bezier);
		Points.Add(ctrlPt0);
		Points.Add(ctrlPt1);
		Points.Add(pt);
	}
	public void ClosedLineTo(PointV pt)
	{
		Types.Add(PointType.Line | PointType.Closed);
		Points.Add(pt);
	}
	/// <summary>
	/// Large-arc and positive-sweep choices for ArcTo, which together pick one of the arcs joining
	/// two points with the given radii.
	/// </summary>
	[Flags]
	public enum ArcFlags
	{
		None = 0,
		ArcLarge = 1,
		SweepPositive = 2
	}
	/// <summary>
	/// The explicit interface members ignore the context and forward to the public builders,
	/// reporting success each time.
	/// </summary>
	void IGraphicsPath<int>.MoveTo(ref int _, PointV b)
	{
		MoveTo(b);
	}
	void IGraphicsPath<int>.ContinueAt(ref int _, PointV b)
	{
		ContinueAt(b);
	}
	bool IGraphicsPath<int>.LineTo(ref int _, PointV b)
	{
		LineTo(b);
		return true;
	}
	bool IGraphicsPath<int>.ClosedLineTo(ref int _, PointV b)
	{
		ClosedLineTo(b);
		return true;
	}
	bool IGraphicsPath<int>.BezierTo(ref int _, [In] ref BezierToPoints b)
	{
		BezierTo(b.CtrlPt0, b.CtrlPt1, b.Pt);
		return true;
	}
	/// <summary>
	/// Closed goes on the third entry, where AddTo and Init look for it.
	/// </summary>
	bool IGraphicsPath<int>.ClosedBezierTo(ref int _, [In] ref BezierToPoints b)
	{
		Types.Add(PointType.Bezier);
		Types.Add(PointType.Bezier);
		Types.Add(PointType.Bezier | PointType.Closed);
		Points.Add(b.CtrlPt0);
		Points.Add(b.CtrlPt1);
		Points.Add(b.Pt);
		return true;
	}	
	/// <summary>
	/// Adds an elliptical arc from the last point to pt given radii, a rotation in radians and
	/// ArcFlags, by finding the ellipse centre and both angles and then handing off to
	/// AddArcAsBeziers.
	/// </summary>
	public void ArcTo(double rx, double ry, double rotateAngle, ArcFlags flags, PointV pt)
	{
		var last = GetLastPoint();
		// Coinciding end points give no arc, so a zero-length curve is added instead.
		if (ExMath.DoubleIsZero(last.X-pt.X) && ExMath.DoubleIsZero(last.Y - pt.Y)) {
			BezierTo(last, pt, pt);
			return;
		}
		// Radii are used as magnitudes.
		if (rx<0) rx=-rx;
		if (ry<0) ry=-ry;
		double s=1, t=0;
		var x0=last;
		var x1=pt;
		// Both points are rotated into the ellipse's own frame; a circle or a zero angle needs no
		// rotation, and s=1, t=0 then leave every later rotation a no-op.
		if (!ExMath.DoubleIsZero(rotateAngle) && !ExMath.DoubleIsZero(rx-ry)) {
			s=Math.Cos(rotateAngle);
			t=Math.Sin(rotateAngle);
			x0.X=s*last.X+t*last.Y;
			x0.Y=s*last.Y-t*last.X;
			x1.X=s*pt.X+t*pt.Y;
			x1.Y=s*pt.Y-t*pt.X;
		}
		// d and e are the chord measured in radius units, so f is its squared length on a unit
		// circle.
		double d=(x1.X-x0.X)/rx;
		double e=(x1.Y-x0.Y)/ry;
		double f=d*d+e*e;
		// A chord longer than the diameter (f above 4) cannot fit, so both radii grow until it
		// does and the centre falls on the chord's midpoint. Example: rx=ry=1 from (0,0) to (4,0)
		// gives f=16, scale 2, radii 2 and centre (2,0).
		if (f > 4) {
			f=Math.Sqrt(f)/2;
			rx*=f;
			ry*=f;
			f=0;
		}
		else {
			// f now scales the perpendicular offset of the centre from the chord midpoint, and its
			// sign picks the side from the flags. Example: rx=ry=1 from (0,0) to (1,0) with no
			// flags gives f=-0.866 and centre (0.5,-0.866), one unit from both ends.
			f=Math.Sqrt(1/f-0.25);
			if (((flags & ArcFlags.ArcLarge) != 0) == ((flags & ArcFlags.SweepPositive)!=0)) f=-f;
		}
		var ctr=new PointV((x0.X+x1.X)/2-f*e*rx,(x0.Y+x1.Y)/2+f*d*ry);
		// Angles are taken on the unit circle by dividing by the radii, the parametric form
		// AddArcAsBeziers expects.
		double arcStartAngle=Math.Atan2((x0.Y-ctr.Y)/ry,(x0.X-ctr.X)/rx);
		double arcEndAngle=Math.Atan2((x1.Y-ctr.Y)/ry,(x1.X-ctr.X)/rx);
		// The centre is rotated back to page coordinates; the angles stay in the ellipse frame.
		ctr=new PointV(s*ctr.X-t*ctr.Y,t*ctr.X+s*ctr.Y);
		// When the sweep flag disagrees with the order of the two angles, the angle with the
		// larger magnitude moves by a full turn so the arc runs the requested way.
		if (((flags & ArcFlags.SweepPositive)!=0) != (arcStartAngle <= arcEndAngle)) {
			if (Math.Abs(arcStartAngle) <= Math.Abs(arcEndAngle)) {
				if (arcStartAngle <= arcEndAngle)
					arcEndAngle -= Math.PI * 2;
				else
					arcEndAngle += Math.PI * 2;
			}
			else {
				if (arcStartAngle <= arcEndAngle)
					arcStartAngle += Math.PI * 2;
				else
					arcStartAngle -= Math.PI * 2;
			}
		}
		int context = 0;
		// The original end points are passed so the arc starts and ends exactly on them despite
		// rounding.
		AddArcAsBeziers(ref context, this, false, ctr, rx, ry, arcStartAngle, arcEndAngle, last, pt, s, t);
	}
	/// <summary>
	/// Splits the sweep into equal pieces of at most a quarter turn and emits one cubic per piece.
	/// Angles are parametric: a point is ctr plus (rx cos a, ry sin a), rotated by cos and sin.
	/// start and end are used as given for the outer end points, and closed chooses ClosedBezierTo
	/// for the last piece.
	/// </summary>
	private static void AddArcAsBeziers<ContextT, PathT>(ref ContextT context, PathT path, bool closed, PointV ctr, double rx, double ry, double arcStartAngle, double arcEndAngle, PointV start, PointV end, double cos, double sin) where PathT : IGraphicsPath<ContextT>
	{
		var numBeziers = 0;
		if (ExMath.DoubleIsPositive(arcEndAngle - arcStartAngle)) {
			// Example: a sweep of pi gives ceil(2) = 2 pieces; a sweep of 0.1 gives 1.
			numBeziers = (int)Math.Ceiling((arcEndAngle - arcStartAngle) * 2 / Math.PI);
		}
		else if (ExMath.DoubleIsPositive(arcStartAngle - arcEndAngle)) {
			numBeziers = (int)Math.Ceiling((arcStartAngle - arcEndAngle) * 2 / Math.PI);
		}
		// A zero sweep emits a single straight curve from start to end.
		if (numBeziers <= 0) {
			var startEndBz = new BezierToPoints {
				CtrlPt0 = start,
				CtrlPt1 = end,
				Pt = end
			};
			path.BezierTo(ref context, ref startEndBz);
			return;
		}
		var arcSeg = (arcEndAngle - arcStartAngle) / numBeziers;
		// Control-arm length per unit radius for one piece: a quarter turn gives
		// 4(1-0.7071)/(3*0.7071), about 0.5523. A negative arcSeg makes k negative, which flips
		// the tangents for a sweep in the negative direction.
		var k = 4 * (1 - Math.Cos(arcSeg / 2)) / (3 * Math.Sin(arcSeg / 2));
		// Rotation is applied only when identity is true, which happens when cos is not 1 or sin
		// is not 0.
		var identity = cos != 1 || (sin != 0);
		// The first control point is start plus k times the tangent at the start angle, whose
		// direction is (-rx sin a, ry cos a).
		var x = rx * k * -Math.Sin(arcStartAngle);
		var y = ry * k * Math.Cos(arcStartAngle);
		var bz = new BezierToPoints {
			CtrlPt0 = new PointV {
				X = start.X + (!identity ? x : cos * x - sin * y),
				Y = start.Y + (!identity ? y : cos * y + sin * x)
			}
		};
		// Each interior join point on the ellipse gets an incoming control behind it and an
		// outgoing control ahead of it along the same tangent, so neighbouring pieces meet
		// smoothly.
		for (var i = 1; i < numBeziers; ++i) {
			var cosAngle = Math.Cos(arcStartAngle + i * arcSeg);
			var sinAngle = Math.Sin(arcStartAngle + i * arcSeg);
			x = rx * cosAngle;
			y = ry * sinAngle;
			bz.Pt.X = ctr.X + ( !identity ? x : cos * x - sin * y );
			bz.Pt.Y = ctr.Y + ( !identity ? y : cos * y + sin * x );
			x = rx * k * sinAngle;
			y = ry * k * -cosAngle;
			var pt = bz.Pt;
			bz.CtrlPt1.X = pt.X + (!identity ? x : cos * x - sin * y);
			bz.CtrlPt1.Y = pt.Y + (!identity ? y : cos * y + sin * x);
			path.BezierTo(ref context, ref bz);
			// The outgoing control for the next piece mirrors the incoming one through pt.
			bz.CtrlPt0.X = pt.X - (!identity ? x : cos * x - sin * y);
			bz.CtrlPt0.Y = pt.Y - (!identity ? y : cos * y + sin * x);
		}
		// The last piece ends exactly on end, with its control set back from it along the end
		// tangent.
		bz.Pt = end;
		x = rx * k * Math.Sin(arcEndAngle);
		y = ry * k * -Math.Cos(arcEndAngle);
		bz.CtrlPt1.X = end.X + (!identity ? x : cos * x - sin * y);
		bz.CtrlPt1.Y = end.Y + (!identity ? y : cos * y + sin * x);
		if (closed) path.ClosedBezierTo(ref context, ref bz);
		else path.BezierTo(ref context, ref bz);
	}

	/// <summary>
	/// Continues from the current last point through count points of pts starting at index, with
	/// tension scaling the tangents.
	/// </summary>
	public void SplineTo<PointT>(AccessiblePoint<PointT> pts, int index, int count, double tension)
	{
		var context = 0;
		SplineTo(ref context, this, GetLastPoint(), pts, index, count, tension);
	}

	/// <summary>
	/// Draws a smooth curve through the points, one cubic per gap. An inner point's tangent is
	/// tension times the difference of its neighbours divided by 6, applied forwards and backwards;
	/// the two ends use a third of the step to the adjacent point. Example with tension 1 from
	/// (0,0) through (3,0) and (6,3): the first curve is (1,0), (2,-0.5) to (3,0), the second
	/// (4,0.5), (5,2) to (6,3). A count of zero or less emits nothing and returns false.
	/// </summary>
	internal static bool SplineTo<ContextT,PathT,PointT>(ref ContextT context, PathT path, PointV start, AccessiblePoint<PointT> pts, int index, int count, double tension) where PathT:IGraphicsPath<ContextT>
	{
		if (count <= 0) return false;
		PointV next=pts[index];
		var bz = new BezierToPoints();
		bz.CtrlPt0.X=start.X+tension*(next.X-start.X)/3;
		bz.CtrlPt0.Y=start.Y+tension*(next.Y-start.Y)/3;
		for (var i=index+1;i<index+count;i++) {
			double xdir=start.X;
			double ydir=start.Y;
			// start moves on to the point just reached; xdir and ydir held its predecessor for the
			// tangent.
			bz.Pt=start=next;
			next=pts[i];
			xdir=tension*(next.X-xdir)/6;
			ydir=tension*(next.Y-ydir)/6;
			bz.CtrlPt1.X=start.X-xdir;
			bz.CtrlPt1.Y=start.Y-ydir;
			path.BezierTo(ref context, ref bz);
			bz.CtrlPt0.X=start.X+xdir;
			bz.CtrlPt0.Y=start.Y+ydir;
		}
		bz.CtrlPt1.X=next.X+tension*(start.X-next.X)/3;
		bz.CtrlPt1.Y=next.Y+tension*(start.Y-next.Y)/3;
		bz.Pt=next;
		path.BezierTo(ref context, ref bz);
		return true;
	}
	public void AddClosedSpline<PointT>(AccessiblePoint<PointT> pts, double tension)
	{
		var context = 0;
		AddClosedSpline(ref context, this, true, pts, tension);
	}
	/// <summary>
	/// Closed loop through every point: the first point's tangent uses the last and second points,
	/// and the loop wraps to pts[0] so the seam gets the same tangent on both sides. Three points
	/// give three curves; with fewer than three nothing is drawn and false is returned.
	/// </summary>
	internal static bool AddClosedSpline<ContextT,PathT,PointT>(ref ContextT context, PathT path, bool closed, AccessiblePoint<PointT> pts, double tension) where PathT:IGraphicsPath<ContextT>
	{
		if (pts.Count <= 2) return false;
		PointV start = pts[0];
		PointV last = pts[pts.Count-1];
		PointV next = pts[1];
		path.MoveTo(ref context, start);
		double startXDir=tension*(next.X-last.X)/6;
		double startYDir=tension*(next.Y-last.Y)/6;
		var bz = new BezierToPoints();
		bz.CtrlPt0.X=start.X+startXDir;
		bz.CtrlPt0.Y=start.Y+startYDir;
		for (var i=2;i<=pts.Count;i++) {
			double xdir=start.X;
			double ydir=start.Y;
			bz.Pt=start=next;
			// The last loop pass wraps round to the first point.
			next = i >= pts.Count ? pts[0] : pts[i];
			xdir=tension*(next.X-xdir)/6;
			ydir=tension*(next.Y-ydir)/6;
			bz.CtrlPt1.X=start.X-xdir;
			bz.CtrlPt1.Y=start.Y-ydir;
			path.BezierTo(ref context, ref bz);
			bz.CtrlPt0.X=start.X+xdir;
			bz.CtrlPt0.Y=start.Y+ydir;
		}
		// Mirrors the first control point through pts[0], closing the loop without a kink.
		bz.CtrlPt1.X=next.X-startXDir;
		bz.CtrlPt1.Y=next.Y-startYDir;
		bz.Pt=next;
		if (closed) path.ClosedBezierTo(ref context, ref bz);
		else path.BezierTo(ref context, ref bz);
		return true;
	}
	/// <summary>
	/// Traces the corners at (X,Y), then +Width, then +Height, then back to X; the edge back to the
	/// first corner comes from the Closed flag rather than a fifth point. An empty rect adds
	/// nothing, and MoveTo may reuse a trailing Start.
	/// </summary>
	public void AddRect(in RectV rect)
	{
		if (rect.IsEmpty) return;
		var ctr=new PointV(rect.X,rect.Y);
		MoveTo(ctr);
		ctr.X+=rect.Width;
		LineTo(ctr);
		ctr.Y+=rect.Height;
		LineTo(ctr);
		ctr.X = rect.X;
		ClosedLineTo(ctr);
	}
	/// <summary>
	/// Same outline for integer rectangles; a zero or negative side adds nothing.
	/// </summary>
	public void AddRect(RectVInt rect)
	{
		if (rect.Width <= 0 || rect.Height <= 0) return;
		var ctr = new PointV { X = rect.X, Y = rect.Y };
		MoveTo(ctr);
		ctr.X+=rect.Width;
		LineTo(ctr);
		ctr.Y+=rect.Height;
		LineTo(ctr);
		ctr.X = rect.X;
		ClosedLineTo(ctr);
	}

	public void AddEllipse(in RectV rect)
	{
		var context = 0;
		AddEllipse(ref context, this, true, in rect);
	}
	/// <summary>
	/// Four quarter curves starting at the middle of the right edge and passing the Y+Height, left
	/// and Y edges in turn, each control point set off from its end point by a fixed fraction of
	/// the width or height. An empty rect draws nothing and returns false.
	/// </summary>
	internal static bool AddEllipse<ContextT,PathT>(ref ContextT context, PathT path, bool closed, in RectV rect) where PathT:IGraphicsPath<ContextT>
	{
		if (rect.IsEmpty) return false;
		var right = rect.X + rect.Width;
		var top = rect.Y + rect.Height / 2;
		path.MoveTo(ref context, new PointV(right, top));
		var bottom = rect.Y + rect.Height;
		var center = rect.X + rect.Width / 2;
		var widthIn = 0.2761423749154 * rect.Width;
		var heightIn = 0.2761423749154 * rect.Height;
		BezierToPoints bz;
		bz.CtrlPt0 = new PointV(right, top + heightIn);
		bz.CtrlPt1 = new PointV(center + widthIn, bottom);
		bz.Pt = new PointV(center, bottom);
		path.BezierTo(ref context, ref bz);
		bz.CtrlPt0 = new PointV(center - widthIn, bottom);
		bz.CtrlPt1 = new PointV(rect.X, top + heightIn);
		bz.Pt = new PointV(rect.X, top);
		path.BezierTo(ref context, ref bz);
		bz.CtrlPt0 = new PointV(rect.X, top - heightIn);
		bz.CtrlPt1 = new PointV(center - widthIn, rect.Y);
		bz.Pt = new PointV(center, rect.Y);
		path.BezierTo(ref context, ref bz);
		bz.CtrlPt0 = new PointV(center + widthIn, rect.Y);
		bz.CtrlPt1 = new PointV(right, top - heightIn);
		bz.Pt = new PointV(right, top);
		if (closed) path.ClosedBezierTo(ref context, ref bz);
		else path.BezierTo(ref context, ref bz);
		return true;
	}
	/// <summary>
	/// Starts on the right edge below the corner at Y and runs corners and edges around to a
	/// ClosedLineTo back on the start point. Corner sizes are clamped to half the width and height
	/// so the two corners on one edge cannot overlap.
	/// </summary>
	internal static bool AddRoundRect<ContextT,PathT>(ref ContextT context, ref PathT path, in RectV rect, ref SizeV radii) where PathT:IGraphicsPath<ContextT>
	{
		var width = Math.Min(radii.Width, rect.Width / 2);
		var height = Math.Min(radii.Height, rect.Height / 2);
		var left = rect.X;
		var top = rect.Y;
		var hscale = rect.Width;
		var vscale = rect.Height;
		path.MoveTo(ref context, new PointV(left + hscale, top + height));
		BezierToPoints bz;
		bz.CtrlPt0 = new PointV(left + hscale, top + height * 0.44799999999999995);
		bz.CtrlPt1 = new PointV(left + hscale - width * 0.44799999999999995, top);
		bz.Pt = new PointV(left + hscale - width, top);
		path.BezierTo(ref context, ref bz);
		var pt = new PointV(left + width, top);
		path.LineTo(ref context, pt);
		bz.CtrlPt0 = new PointV(left + width * 0.44799999999999995, top);
		bz.CtrlPt1 = new PointV(left, top + height * 0.44799999999999995);
		bz.Pt = new PointV(left, top + height);
		path.BezierTo(ref context, ref bz);
		pt = new PointV(left, top + vscale - height);
		path.LineTo(ref context, pt);
		bz.CtrlPt0 = new PointV(left, top + vscale - height * 0.44799999999999995);
		bz.CtrlPt1 = new PointV(left + width * 0.552, top + vscale);
		bz.Pt = new PointV(left + width, top + vscale);
		path.BezierTo(ref context, ref bz);
		pt = new PointV(left + hscale - width, top + vscale);
		path.LineTo(ref context, pt);
		bz.CtrlPt0 = new PointV(left + hscale - width * 0.44799999999999995, top + vscale);
		bz.CtrlPt1 = new PointV(left + hscale, top + vscale - height * 0.552);
		bz.Pt = new PointV(left + hscale, top + vscale - height);
		path.BezierTo(ref context, ref bz);
		pt = new PointV(left + hscale, top + height);
		path.ClosedLineTo(ref context, pt);
		return true;
	}
	public void AddArc(in RectV rect, double startAngle, double sweepAngle)
	{
		var context = 0;
		AddArc(ref context, this, in rect, startAngle, sweepAngle);
	}
	/// <summary>
	/// Arc of the ellipse inscribed in rect, angles in radians; it joins the current figure through
	/// ContinueAt, so a line links the current end point to the arc start when they differ.
	/// </summary>
	internal static bool AddArc<ContextT, PathT>(ref ContextT context, PathT path, in RectV rect, double startAngle, double sweepAngle) where PathT:IGraphicsPath<ContextT>
	{
		if (rect.IsEmpty) return false;
		var rx = rect.Width / 2;
		var ry = rect.Height / 2;
		var ctr = new PointV(rect.X + rx, rect.Y + ry);
		// Whole turns in the sweep are kept so they can be restored after Atan2 folds the angles;
		// sweepAngle then becomes the end angle.
		var startTurns = Math.Floor(sweepAngle / (Math.PI * 2));
		sweepAngle += startAngle;
		if (!ExMath.DoubleIsZero(rx - ry)) {
			// For a non-circular ellipse the angle of a ray from the centre becomes the parametric
			// angle of the point where that ray meets the ellipse, through tan t = (rx/ry) tan a.
			startAngle = Math.Atan2(rx * Math.Sin(startAngle), ry * Math.Cos(startAngle));
			sweepAngle = Math.Atan2(rx * Math.Sin(sweepAngle), ry * Math.Cos(sweepAngle));
			var extraTurns = Math.Floor((sweepAngle - startAngle) / (Math.PI * 2));
			// Atan2 returns values in (-pi, pi], so the turn count of end minus start is compared
			// with the original and corrected by whole turns.
			if (extraTurns != startTurns) sweepAngle += (startTurns - extraTurns) * (Math.PI * 2);
		}
		var start = new PointV(ctr.X + rx * Math.Cos(startAngle), ctr.Y + ry * Math.Sin(startAngle));
		path.ContinueAt(ref context, start);
		AddArcAsBeziers(ref context, path, false, ctr, rx,ry, startAngle, sweepAngle, start, new PointV(ctr.X + rx * Math.Cos(sweepAngle), ctr.Y + ry * Math.Sin(sweepAngle)), 1, 0);
		return true;
	}

	public void AddPie(in RectV rect, double startAngle, double sweepAngle)
	{
		var context = 0;
		AddPie(ref context, this, true, in rect, startAngle, sweepAngle);
	}
	/// <summary>
	/// Pie slice: a move to the centre, a line out to the arc start, then the arc; when closed, the
	/// last curve carries Closed, which implies the edge back to the centre. Angles are converted
	/// as in AddArc.
	/// </summary>
	internal static bool AddPie<ContextT,PathT>(ref ContextT context, PathT path, bool closed, in RectV rect, double startAngle, double sweepAngle) where PathT:IGraphicsPath<ContextT>
	{
		if (rect.IsEmpty) return false;
		var rx=rect.Width/2;
		var ry=rect.Height/2;
		var ctr=new PointV(rect.X+rx,rect.Y+ry);
		var startTurns=Math.Floor(sweepAngle/(Math.PI*2));
		sweepAngle+=startAngle;
		if (!ExMath.DoubleIsZero(rx-ry)) {
			startAngle = Math.Atan2(rx * Math.Sin(startAngle), ry * Math.Cos(startAngle));
			sweepAngle = Math.Atan2(rx * Math.Sin(sweepAngle), ry * Math.Cos(sweepAngle));
			var extraTurns=Math.Floor((sweepAngle-startAngle)/(Math.PI*2));
			if (extraTurns!=startTurns) sweepAngle+=(startTurns-extraTurns)*(Math.PI*2);
		}
		path.MoveTo(ref context, ctr);
		var start=new PointV(ctr.X+rx*Math.Cos(startAngle),ctr.Y+ry*Math.Sin(startAngle));
		path.LineTo(ref context, start);
		AddArcAsBeziers(ref context, path, closed, ctr, rx,ry, startAngle, sweepAngle, start, new PointV(ctr.X + rx * Math.Cos(sweepAngle), ctr.Y + ry * Math.Sin(sweepAngle)), 1, 0);
		return true;
	}
	/// <summary>
	/// Replays path onto this one with closed set, so Closed flags on lines and curves survive,
	/// transforming by matrix when it has a value.
	/// </summary>
	public void AddPath(GraphicsPathV path, MatrixV? matrix)
	{
		var context = 0;
		var target = this;
		path.AddTo(ref context, ref target, true, matrix);
	}
	/// <summary>
	/// The bounding-box check rejects outside points before the per-subpath crossing count.
	/// </summary>
	public bool IsVisible(PointV pt)
	{
		return GetBounds().Contains(pt) && IsVisible(pt, FillMode, Types, Points, _sanClosedEnd);
	}
	public static class PointInPolygon
	{
		/// <summary>
		/// Counts signed crossings of a ray running in the +X direction from point across the
		/// outline, taking curves as short chords.
		/// </summary>
		public static bool IsInside(PointV point, List<PointV> vertices, List<PointType> types, bool isWinding)
		{
			return IsInside(point, vertices, types, 0, vertices.Count, isWinding);
		}
		/// <summary>
		/// Works on vertices start to start+length-1; indices wrap with modulo, so the last vertex
		/// links back to the first and the closing edge is counted. A length under 2 or null
		/// vertices give false; bad types or ranges throw.
		/// </summary>
		public static bool IsInside(PointV point, List<PointV> vertices, List<PointType> types, int start, int length, bool isWinding)
		{
			if (vertices == null || length < 2) return false;
			if (types == null || types.Count != vertices.Count || start < 0 || start + length > vertices.Count) throw new ArgumentException();
			var crossings = 0;
			for (var i = 0; i < length; i++) {
				PointType kind;
				PointType kind2;
				// A Closed vertex ends the outline, so its edge to the next vertex, the wrap back
				// to the first, is taken as a straight line.
				if ((types[i % length + start] & PointType.Closed) != 0) {
					kind = PointType.Line;
					kind2 = PointType.Line;
				}
				else {
					kind = types[i % length + start] & PointType.TypeMask;
					kind2 = types[(i + 1) % length + start] & PointType.TypeMask;
					// A following Start means the edge back to the first vertex, counted as a
					// line.
					if (kind2 == PointType.Start) kind2 = PointType.Line;
					if (kind == PointType.Start) kind = kind2;
				}
				if (kind2 == PointType.Line) {
					var pt = vertices[i % length + start];
					var pt2 = vertices[(i + 1) % length + start];
					crossings += GetCrossingsOfSegment(point, pt, pt2);
				}
				else if (kind2 == PointType.Bezier) {
					// A curve uses this vertex as its start and the next three as controls and
					// end; skipping two plus the loop's step lands on the end point, which starts
					// the next edge.
					var start2 = vertices[i % length + start];
					var ctr = vertices[(i + 1) % length + start];
					var ctr2 = vertices[(i + 2) % length + start];
					var end = vertices[(i + 3) % length + start];
					crossings += GetCrossingsOfSegment(point, start2, ctr, ctr2, end);
					i += 2;
				}
			}
			// Even-odd needs an odd count and nonzero winding any nonzero count. Example: a ring
			// traced twice the same way gives 2, inside under winding but outside under even-odd.
			return crossings != 0 && ((crossings & 1) != 0 || isWinding);
		}
		/// <summary>
		/// Crossing of the ray from p towards +X with one straight edge: +1 upward, -1 downward, 0
		/// when it misses.
		/// </summary>
		private static int GetCrossingsOfSegment(PointV p, PointV p0, PointV p1)
		{
			// Shifting so p is the origin turns the ray into the positive X axis.
			p0 -= p;
			p1 -= p;
			// Both ends strictly on the same side of the axis means no crossing.
			if (p0.Y * p1.Y > 0) {
				return 0;
			}
			// Near-horizontal edges are ignored to avoid dividing by almost zero.
			if (Math.Abs(p0.Y - p1.Y) < 9.999999960041972E-13) {
				return 0;
			}
			// X where the edge meets the axis. Example: p at (0,0) and an edge from (1,-1) to
			// (1,1) gives (1*1-1*(-1))/2 = 1, to the right, counted +1.
			var val = (p0.X * p1.Y - p1.X * p0.Y) / (p1.Y - p0.Y);
			if (val > 0) {
				// The half-open test (below zero versus at or above) counts a vertex lying exactly
				// on the ray for only one of the two edges that share it.
				if (p0.Y < 0 && p1.Y >= 0) {
					return 1;
				}
				if (p0.Y >= 0 && p1.Y < 0) {
					return -1;
				}
			}
			return 0;
		}
		/// <summary>
		/// Curves with flatness under 0.25 count as their chord; others are split with
		/// Bezier.Split(0.25) and each piece counts as a chord.
		/// </summary>
		private static int GetCrossingsOfSegment(PointV p, PointV p0, PointV p1, PointV p2, PointV p3)
		{
			var crossings = 0;
			var bezier = new Bezier(p0, p1, p2, p3);
			if (bezier.Flatness >= 0.25) {
				var list = bezier.Split(0.25);
				for (var i = 0; i < list.Count; i++) {
					crossings += GetCrossingsOfSegment(p, list[i].Start, list[i].End);
				}
			}
			else {
				crossings += GetCrossingsOfSegment(p, bezier.Start, bezier.End);
			}
			return crossings;
		}
	}
	/// <summary>
	/// Tests each subpath that ends in a Closed flag or ends before closedEnd. An unterminated tail makes the result false.
	/// </summary>
	public static bool IsVisible(PointV pt, FillModeT fillMode, List<PointType> typeList, List<PointV> ptList, int closedEnd)
	{
		if (typeList.Count != ptList.Count) throw new ArgumentException();
		for (var i = 0; i < typeList.Count;) {
			// j walks to the subpath's last point: one with Closed, or inside closedEnd one
			// followed by a Start or by nothing. The subpath i..j inclusive, its Start included,
			// then goes to IsInside.
			var j = i;
			while (j < typeList.Count && (typeList[j] & PointType.Closed) == 0 && !(j < closedEnd && (j + 1 >= typeList.Count || (typeList[j + 1] & PointType.TypeMask) == 0))) ++j;
			if (j >= typeList.Count) return false;
			if (PointInPolygon.IsInside(pt, ptList, typeList, i, j - i + 1, fillMode == FillModeT.Winding)) return true;
			i = j + 1;
		}
		return false;
	}
	/// <summary>
	/// Turns the stroke this pen would draw into a filled outline, replacing this path's lists and
	/// switching it to Winding. Mixed, unsupported or custom caps first route the path through a
	/// LineCapAdorner, which draws it back into this path. Each segment then gets a perpendicular
	/// offset of half the width; one side is walked forwards and the other backwards, pieces are
	/// joined in the pen's join style, and cap paths are added last.
	/// </summary>
	public void Widen(PenV pen)
	{
		LineCapAdorner lineCapAdorner = null;
		var lineWidth = pen.Width;
		var hasStartCap = StrokeStyleV.ToPdfLineCap(pen.StartCap, out var startCap);
		var hasEndCap = StrokeStyleV.ToPdfLineCap(pen.EndCap, out var endCap);
		if (!hasStartCap || !hasEndCap || startCap != endCap || pen.CustomStartCap != null || pen.CustomEndCap != null) {
			var customLineCapV = pen.CustomStartCap;
			var customLineCapV2 = pen.CustomEndCap;
			const double scale = 1;
			// A cap becomes a custom cap when it has no PdfLineCap form or that form is not the
			// default value.
			if (customLineCapV == null && (startCap != default(PdfLineCap) || !hasStartCap)) {
				customLineCapV = CustomLineCapV.FromType(pen.StartCap, scale);
			}
			if (customLineCapV2 == null && (endCap != default(PdfLineCap) || !hasEndCap)) {
				customLineCapV2 = CustomLineCapV.FromType(pen.EndCap, scale);
			}
			lineCapAdorner = new LineCapAdorner(null, customLineCapV, customLineCapV2, lineWidth, string.Empty, 1);
			var context = 0;
			// The path is replayed into the adorner, then emptied by Init() and drawn back by the
			// adorner before widening.
			AddTo(ref context, ref lineCapAdorner.Path, true, null);
			if (customLineCapV != null && customLineCapV.StrokePath != null) customLineCapV.StrokePath = new GraphicsPathV(customLineCapV.StrokePath);
			if (customLineCapV2 != null && customLineCapV2.StrokePath != null) customLineCapV2.StrokePath = new GraphicsPathV(customLineCapV2.StrokePath);
			lineCapAdorner.Flush();
			Init();
			lineCapAdorner.Draw(this);
		}
		// arcInds holds, per subpath, its first index in types and in topPts. topPts holds segment
		// end points on the centre line, two per line and four per curve, and bottomPts holds the
		// matching half-width offset for each.
		var arcInds=new List<Tuple<int,int>>();
		var topPts=new List<PointV>();
		var bottomPts = new List<PointV>();
		var types = new List<PointType>();
		for (var i = 0; i < Types.Count; ++i) {
			var isClosed = (Types[i] & PointType.Closed) != 0;
			var kind = Types[i] & PointType.TypeMask;
			var pt = i > 0 ? Points[i - 1] : new PointV();
			switch (kind) {
				case PointType.Start:
					arcInds.Add(new Tuple<int,int>(types.Count, topPts.Count));
					types.Add(kind);
					break;
				case PointType.Line: {
						// Perpendicular offset of half the width: dx is w/2 sin(alpha) and dy is
						// -w/2 cos(alpha). Example: a segment along +X with width 2 gives offset
						// (0,-1).
						var alpha = Math.Atan2(Points[i].Y - pt.Y, Points[i].X - pt.X);
						var dx = lineWidth * Math.Cos(Math.PI / 2 - alpha) * 0.5;
						var dy = -lineWidth * Math.Sin(Math.PI / 2 - alpha) * 0.5;
						var offset = new PointV(dx, dy);
						bottomPts.Add(offset);
						bottomPts.Add(offset);
						topPts.Add(pt);
						topPts.Add(Points[i]);
						types.Add(kind);
					}
					break;
				case PointType.Bezier: {
						// A curve is offset by its two control-arm chords, start to first control
						// and second control to end, each with its own normal.
						var alpha = Math.Atan2(Points[i].Y-pt.Y,Points[i].X-pt.X);
						var dx=lineWidth*Math.Cos(Math.PI/2-alpha)*0.5;
						var dy=-lineWidth*Math.Sin(Math.PI/2-alpha)*0.5;
						var offset = new PointV(dx, dy);
						bottomPts.Add(offset);
						bottomPts.Add(offset);
						topPts.Add(pt);
						topPts.Add(Points[i]);
						alpha=Math.Atan2(Points[i+2].Y-Points[i+1].Y,Points[i+2].X-Points[i+1].X);
						dx=lineWidth*Math.Cos(Math.PI/2-alpha)*0.5;
						dy=-lineWidth*Math.Sin(Math.PI/2-alpha)*0.5;
						offset = new PointV(dx, dy);
						bottomPts.Add(offset);
						bottomPts.Add(offset);
						topPts.Add(Points[i+1]);
						topPts.Add(Points[i+2]);
						types.Add(kind);
						i += 2;
						break;
					}
			}
			// A closed subpath with at least two segments gets a closing line when its ends
			// differ, then a Closed entry that the second pass uses to join back to the start.
			if (isClosed && types.Count - arcInds[arcInds.Count-1].Item1 > 2) {
				var startPt = topPts[arcInds[arcInds.Count-1].Item2];
				pt = topPts[topPts.Count-1];
				if (!startPt.DoubleEquals(pt))
				{
					var alpha = Math.Atan2(startPt.Y - pt.Y, startPt.X - pt.X);
					var addZ = lineWidth * Math.Cos(Math.PI / 2 - alpha) * 0.5;
					var subZ = -lineWidth * Math.Sin(Math.PI / 2 - alpha) * 0.5;
					var offset = new PointV(addZ, subZ);
					bottomPts.Add(offset);
					bottomPts.Add(offset);
					topPts.Add(pt);
					topPts.Add(startPt);
					types.Add(PointType.Line);
				}
				types.Add(PointType.Closed);
			}
		}
		// Second pass builds the outline: each subpath is traced forwards on the +offset side and
		// then backwards on the -offset side, with arcVtxInd stepping through topPts and bottomPts
		// in step with types.
		var path = new GraphicsPathV();
		for (var i = 0; i < arcInds.Count; ++i) {
			var arcVtxInd = arcInds[i].Item2;
			var start0=arcInds[i].Item1;
			// Entries of this subpath run from start0 to end0 inclusive; the last subpath runs to
			// the end of types.
			var end0 = i != arcInds.Count - 1 ? (arcInds[i + 1].Item1 - 1) : types.Count - 1;
			var startTop = new PointV();
			var startOffset = new PointV();
			var next = new PointV();
			for (var j=start0;j<=end0;++j) {
				switch (types[j]) {
					case PointType.Line: {
							// Joins from the current end to this segment's offset start around the
							// centre-line vertex, then draws the offset edge, skipping a line that
							// would repeat the last point.
							path.Widen(topPts[arcVtxInd] + bottomPts[arcVtxInd], topPts[arcVtxInd], pen.LineJoin, pen.MiterLimit);
							++arcVtxInd;
							next = topPts[arcVtxInd] + bottomPts[arcVtxInd];
							if (path.GetLastType() != PointType.Line || path.GetLastPoint() != next) path.LineTo(next);
							++arcVtxInd;
							break;
						}
					case PointType.Bezier:
						path.Widen(topPts[arcVtxInd] + bottomPts[arcVtxInd], topPts[arcVtxInd], pen.LineJoin, pen.MiterLimit);
						++arcVtxInd;
						// The curve's two controls and end are offset by the normals recorded for
						// their chords.
						path.BezierTo(topPts[arcVtxInd] + bottomPts[arcVtxInd], topPts[arcVtxInd + 1] + bottomPts[arcVtxInd + 1], topPts[arcVtxInd + 2] + bottomPts[arcVtxInd + 2]);
						arcVtxInd += 3;
						break;
					// Records the subpath's starting centre point and offset for the closing join
					// and the second ring.
					case PointType.Start:
						startTop=topPts[arcVtxInd];
						startOffset=bottomPts[arcVtxInd];
						path.StartSubpath();
						path.MoveTo(topPts[arcVtxInd]+bottomPts[arcVtxInd]);
						break;
					// Closed subpath: joins the last segment back to the offset start.
					case PointType.Closed:
						path.Widen(startTop + startOffset, arcVtxInd <= 0 ? new PointV() : topPts[arcVtxInd - 1], pen.LineJoin, pen.MiterLimit);
						break;
				}
			}
			// arcVtxInd now names the last recorded vertex, where the backward walk begins.
			--arcVtxInd;
			var endTop=arcVtxInd<=0 ? new PointV() : topPts[arcVtxInd];
			var endOffset=arcVtxInd<=0 ? new PointV() : bottomPts[arcVtxInd];
			// Backward walk along the -offset side, consuming the vertices in reverse order.
			for (var j = end0; j >= start0; --j) {
				switch (types[j]) {
					case PointType.Line: {
						path.Widen(topPts[arcVtxInd] - bottomPts[arcVtxInd], topPts[arcVtxInd], pen.LineJoin, pen.MiterLimit);
						--arcVtxInd;
						next = topPts[arcVtxInd] - bottomPts[arcVtxInd];
						if (path.GetLastType() != PointType.Line || path.GetLastPoint() != next) path.LineTo(topPts[arcVtxInd] - bottomPts[arcVtxInd]);
						--arcVtxInd;
						break;
					}
					case PointType.Bezier: {
						path.Widen(topPts[arcVtxInd] - bottomPts[arcVtxInd], topPts[arcVtxInd], pen.LineJoin, pen.MiterLimit);
						--arcVtxInd;
						path.BezierTo(topPts[arcVtxInd] - bottomPts[arcVtxInd], topPts[arcVtxInd - 1] - bottomPts[arcVtxInd - 1], topPts[arcVtxInd - 2] - bottomPts[arcVtxInd - 2]);
						arcVtxInd -= 3;
						break;
					}
					// At the Start of an open subpath the walk turns back to the +offset side at
					// the first vertex and closes, giving one outline around the whole stroke.
					case PointType.Start: {
						path.Widen(topPts[arcVtxInd + 1] + bottomPts[arcVtxInd + 1], topPts[arcVtxInd + 1], pen.LineJoin, pen.MiterLimit);
						path.CloseSubpath();
						break;
					}
					// Reached first in the backward walk of a closed subpath: closes the +offset
					// ring, then starts a separate -offset ring at the subpath start and joins it
					// to the last vertex, so a closed stroke becomes two rings.
					case PointType.Closed:
						path.CloseSubpath();
						path.MoveTo(startTop - startOffset);
						path.Widen(endTop - endOffset, topPts[arcVtxInd], pen.LineJoin, pen.MiterLimit);
						break;
				}
			}
		}
		// Cap stroke paths are widened with a unit pen using the same join, then each cap's fill
		// and stroke outlines are added through its placement matrix.
		if (lineCapAdorner != null) {
			var hasStart = lineCapAdorner.StartCap != null  && lineCapAdorner.StartCap.StrokePath != null;
			var hasEnd = lineCapAdorner.EndCap != null && lineCapAdorner.EndCap.StrokePath != null;
			if (hasStart||hasEnd) {
				var capPen = new PenV();
				capPen.Init(1d);
				capPen.LineJoin = pen.LineJoin;
				capPen.MiterLimit = pen.MiterLimit;
				if (hasStart) lineCapAdorner.StartCap.StrokePath.Widen(capPen);
				if (hasEnd) lineCapAdorner.EndCap.StrokePath.Widen(capPen);
			}
			foreach (LineCapAdorner.LineCap cap in lineCapAdorner.Caps) {
				if (cap.Cap.FillPath != null) path.AddPath(cap.Cap.FillPath, cap.Matrix);
				if (cap.Cap.StrokePath != null) path.AddPath(cap.Cap.StrokePath, cap.Matrix);
			}
		}
		{
			// Winding fill keeps overlapping pieces of the outline filled. The new lists replace
			// the old ones and the bounds scan restarts from 0.
			FillMode = FillModeT.Winding;
			Points = path.Points;
			Types = path.Types;
			_boundsEnd = 0;
		}
	}
	/// <summary>
	/// Adds the join at centre-line vertex pt from the current end point to pen_, the next offset
	/// point. Nothing is added when they already coincide, and a join style not listed adds
	/// nothing, leaving the following line to connect.
	/// </summary>
	private void Widen(PointV pen_, PointV pt, LineJoinT lineJoin, double miterLimit)
	{
		var lastPt = GetLastPoint();
		if (lastPt == pen_) return;
		switch (lineJoin) {
			// Miter: adds the intersection of the two lines as the tip when their MiterRatio is
			// within miterLimit, otherwise only the bevel line follows.
			case LineJoinT.Miter:
			case LineJoinT.MiterClipped: {
					var l1 = Line.FromTangent(pt, lastPt);
					var l2 = Line.FromTangent(pt, pen_);
					if (Line.MiterRatio(l1, l2) <= miterLimit) {
						var intersection = Line.Intersection(l1, l2);
						if (intersection != null) LineTo(intersection.Value);
					}
					LineTo(pen_);
					break;
				}
			// Round: arc of the circle about pt through pen_, from the angle of the current end to
			// that of pen_, swept in the positive direction.
			case LineJoinT.Round: {
					var line1 = new Line(pt, lastPt);
					var line2 = new Line(pt, pen_);
					var startAngle = ExMath.NormalizeRadiansPositive(line1.Angle);
					var endAngle = ExMath.NormalizeRadiansPositive(line2.Angle);
					// Raising the end by a full turn keeps the sweep between 0 and 2 pi.
					if (endAngle < startAngle) endAngle += 2 * System.Math.PI;
					double arc0 = startAngle;
					var arc = endAngle - arc0;
					double widthHeight = PointV.Distance(pt, pen_);
					var bounds = new RectV(pt.X - widthHeight, pt.Y - widthHeight, widthHeight * 2, widthHeight * 2);
					AddArc(in bounds, arc0, arc);
					break;
				}
			case LineJoinT.Bevel:
				LineTo(pen_);
				break;
		}
	}

	/// <summary>
	/// Replaces each Bezier triple, using the point before it as the curve start, with split
	/// pieces: end points as Line entries when lines is true, otherwise smaller Bezier triples.
	/// Curves flatter than the threshold stay one piece, and a Bezier at index 0 or with fewer than
	/// three points is copied as is. Closed on any of the three entries moves to the last emitted
	/// entry; Marker on curve entries is dropped.
	/// </summary>
	public void Flatten(double flatness, bool lines)
	{
		var types = new List<PointType>();
		var pts = new List<PointV>();
		// newIndex maps each old index where a step begins, plus one past the end, to its new
		// index so the range counters can follow. Example: a Start plus one curve split into two
		// lines gives newIndex[0]=0, newIndex[1]=1, newIndex[4]=3.
		var newIndex = new int[Points.Count + 1];
		int j;
		for (int i = 0; i < Points.Count;) {
			newIndex[i] = types.Count;
			if ((Types[i] & PointType.TypeMask) == PointType.Bezier && i != 0 && i + 3 <= Points.Count) {
				var flag = ( ( Types[i] & PointType.Closed ) != 0 || ( Types[i + 1] & PointType.Closed ) != 0 || ( Types[i + 2] & PointType.Closed ) != 0 );
				var defn = new Bezier(Points[i - 1], Points[i], Points[i + 1], Points[i + 2]);
				var splitDefns = defn.Flatness >= flatness ? defn.Split(flatness) : new List<Bezier> { defn };
				for (j = 0; j < splitDefns.Count; j++) {
					if (lines) {
						types.Add(PointType.Line);
						pts.Add(splitDefns[j].End);
					}
					else {
						types.Add(PointType.Bezier);
						types.Add(PointType.Bezier);
						types.Add(PointType.Bezier);
						pts.Add(splitDefns[j].Ctrl0);
						pts.Add(splitDefns[j].Ctrl1);
						pts.Add(splitDefns[j].End);
					}
				}
				if (flag) types[types.Count-1] |= PointType.Closed;
				i += 3;
			}
			else {
				types.Add(Types[i]);
				pts.Add(Points[i]);
				++i;
			}
		}
		newIndex[Points.Count] = types.Count;
		Types = types;
		Points = pts;
		// The Min sends an index beyond the old point count to the last slot.
		_sanEnd = newIndex[Math.Min(_sanEnd, newIndex.Length - 1)];
		_sanClosedEnd = newIndex[Math.Min(_sanClosedEnd, newIndex.Length - 1)];
		_markersStart = newIndex[Math.Min(_markersStart, newIndex.Length - 1)];
		_markersEnd = newIndex[Math.Min(_markersEnd, newIndex.Length - 1)];
	}
	/// <summary>
	/// Numbering matches PathPointType in System.Drawing.Drawing2D. Bezier (3) shares bit 0 with
	/// Line (1), so kinds are compared after masking with TypeMask, and a masked value of 0 means
	/// Start.
	/// </summary>
	[Flags]
	public enum PointType : byte
	{
		Start=0,
		Line=1,
		Bezier=3,
		TypeMask=7,
		Marker=32,//2^5
		Closed=128,//2^7
	}
}
