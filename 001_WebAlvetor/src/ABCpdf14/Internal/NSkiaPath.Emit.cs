using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal {

/// <summary>
/// Path operations of the native Skia part of the engine.
/// </summary>
[SecuritySafeCritical]
internal static class NSkia
{
	/// <summary>
	/// The path operations, in the engine's (Skia's SkPathOp) order.
	/// </summary>
	public enum PathOp
	{
		Difference,
		Intersect,
		Union,
		Xor,
		ReverseDifference
	}

	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NSkia_PathOperate(IntPtr in_instance, IntPtr in_path0, IntPtr in_path1, PathOp in_op);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NSkia_PathOperate", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NSkia_64_PathOperate(IntPtr in_instance, IntPtr in_path0, IntPtr in_path1, PathOp in_op);
	}

	/// <summary>
	/// A new path made by op from the two; a null path when either is null or the engine makes
	/// none.
	/// </summary>
	public static NSkiaPath PathOperate(NSkiaPath path0, NSkiaPath path1, PathOp op)
	{
		if (path0.IsNull || path1.IsNull) return default;
		IntPtr p = Product.Uses32Bit ? NativeMethods.NSkia_PathOperate(ManagedInvoke.Data, path0.P, path1.P, op) : NativeMethods.NSkia_64_PathOperate(ManagedInvoke.Data, path0.P, path1.P, op);
		return p == IntPtr.Zero ? default : new NSkiaPath(p);
	}
}

internal partial struct NSkiaPath
{
	/// <summary>
	/// The path verbs, in Skia's order; the points of an element travel in the context array
	/// (x, y pairs: one for Move and Line, two for Quad and Conic, three for Cubic).
	/// </summary>
	private enum Verb
	{
		Move,
		Line,
		Quad,
		Conic,
		Cubic,
		Close
	}

	[StructLayout(LayoutKind.Sequential)]
	private struct Element
	{
		public Verb Verb;
		public double Weight;
	}

	public static NSkiaPath FromMediaPath(MediaPath path)
	{
		var source = new MediaPathSource(path);
		IntPtr p = Product.Uses32Bit ? NativeMethods.NSkia_SkPathFromMediaPath(ManagedInvoke.Data, source.Emit, source.Ctx) : NativeMethods.NSkia_64_SkPathFromMediaPath(ManagedInvoke.Data, source.Emit, source.Ctx);
		GC.KeepAlive(source);
		return p == IntPtr.Zero ? default : new NSkiaPath(p);
	}

	/// <summary>
	/// Appends the figures of this path to path; with leaveOpen, figures are not closed.
	/// </summary>
	public bool AppendToMediaPath(MediaPath path, bool leaveOpen)
	{
		var sink = new MediaPathSink(path) { LeaveOpen = leaveOpen };
		bool done = Product.Uses32Bit ? NativeMethods.NSkia_AppendSkPathToMediaPath(ManagedInvoke.Data, mPath, sink.Emit, sink.Ctx) : NativeMethods.NSkia_64_AppendSkPathToMediaPath(ManagedInvoke.Data, mPath, sink.Emit, sink.Ctx);
		GC.KeepAlive(sink);
		return done;
	}

	/// <summary>
	/// Hands the engine one element of the path at a time (index i); false once all are given.
	/// Arcs and quadratic runs are given as Béziers.
	/// </summary>
	private sealed partial class MediaPathSource : MediaSegment.ISegmentSink
	{
		private List<KeyValuePair<Verb, PointD[]>> mElements;

		private bool EmitNext(ref Element element, int i, IntPtr ctx)
		{
			if (mElements == null)
			{
				mElements = new List<KeyValuePair<Verb, PointD[]>>();
				foreach (MediaFigure figure in mPath.Figures ?? (IList<MediaFigure>)Array.Empty<MediaFigure>())
				{
					mFigure = figure;
					mElements.Add(new KeyValuePair<Verb, PointD[]>(Verb.Move, new[] { figure.StartPoint }));
					PointD pt = figure.StartPoint;
					foreach (MediaSegment segment in figure.Segments ?? (IList<MediaSegment>)Array.Empty<MediaSegment>())
					{
						AddSegment(segment, pt);
						pt = segment.EndPoint ?? pt;
					}
					if (figure.IsClosed) mElements.Add(new KeyValuePair<Verb, PointD[]>(Verb.Close, new PointD[0]));
				}
			}
			if (i >= mElements.Count)
			{
				Done = true;
				return false;
			}
			element.Verb = mElements[i].Key;
			element.Weight = 1;
			PointD[] points = mElements[i].Value;
			for (int n = 0; n < points.Length; n++)
			{
				Ctx[n * 2] = points[n].X;
				Ctx[n * 2 + 1] = points[n].Y;
			}
			if (ctx != IntPtr.Zero) Marshal.Copy(Ctx, 0, ctx, Ctx.Length);
			return true;
		}

		private void AddSegment(MediaSegment segment, PointD pt)
		{
			switch (segment)
			{
			case MediaLineSegment line: LineTo(line.Point); break;
			case MediaBezierSegment bezier: BezierTo(bezier.Point1, bezier.Point2, bezier.Point3); break;
			case MediaQuadraticBezierSegment quad: mElements.Add(new KeyValuePair<Verb, PointD[]>(Verb.Quad, new[] { quad.Point1, quad.Point2 })); break;
			case MediaArcSegment arc: arc.ToBezier(pt, this); break;
			case MediaPolyLineSegment poly: foreach (PointD p in poly.Points) LineTo(p); break;
			case MediaPolyBezierSegment poly:
				for (int n = 0; n + 2 < poly.Points.Count; n += 3) BezierTo(poly.Points[n], poly.Points[n + 1], poly.Points[n + 2]);
				break;
			case MediaPolyQuadraticBezierSegment poly:
				for (int n = 0; n + 1 < poly.Points.Count; n += 2) mElements.Add(new KeyValuePair<Verb, PointD[]>(Verb.Quad, new[] { poly.Points[n], poly.Points[n + 1] }));
				break;
			}
		}

		public bool LineTo(PointD pt)
		{
			mElements.Add(new KeyValuePair<Verb, PointD[]>(Verb.Line, new[] { pt }));
			return true;
		}

		public bool BezierTo(PointD pt1, PointD pt2, PointD pt3)
		{
			mElements.Add(new KeyValuePair<Verb, PointD[]>(Verb.Cubic, new[] { pt1, pt2, pt3 }));
			return true;
		}
	}

	/// <summary>
	/// Takes the elements the engine hands back (index i) into the path: a Move starts a figure,
	/// a conic is handed back to the engine to come again as quadratics.
	/// </summary>
	private sealed partial class MediaPathSink
	{
		public bool LeaveOpen;

		private bool AddElement(ref Element element, int i, IntPtr ctx)
		{
			if (ctx != IntPtr.Zero) Marshal.Copy(ctx, Ctx, 0, Ctx.Length);
			mElementIndex = i;
			if (element.Verb == Verb.Conic)
			{
				return Product.Uses32Bit ? NativeMethods.NSkia_AppendConicAsQuadsToMediaPath(ManagedInvoke.Data, Emit, Ctx) : NativeMethods.NSkia_64_AppendConicAsQuadsToMediaPath(ManagedInvoke.Data, Emit, Ctx);
			}
			PointD p0 = new PointD(Ctx[0], Ctx[1]), p1 = new PointD(Ctx[2], Ctx[3]), p2 = new PointD(Ctx[4], Ctx[5]);
			if (element.Verb == Verb.Move || mFigure == null)
			{
				mFigure = new MediaFigure(p0, new List<MediaSegment>(), false);
				if (mPath.Figures == null) mPath.Figures = new List<MediaFigure>();
				mPath.Figures.Add(mFigure);
				mFigureIndex = mPath.Figures.Count - 1;
				mSegmentIndex = 0;
				if (element.Verb == Verb.Move) return true;
			}
			switch (element.Verb)
			{
			case Verb.Line: mFigure.Segments.Add(new MediaLineSegment(p0, true)); break;
			case Verb.Quad: mFigure.Segments.Add(new MediaQuadraticBezierSegment(p0, p1, true)); break;
			case Verb.Cubic: mFigure.Segments.Add(new MediaBezierSegment(p0, p1, p2, true)); break;
			case Verb.Close:
				if (!LeaveOpen) mFigure.IsClosed = true;
				return true;
			}
			mSegmentIndex++;
			return true;
		}
	}
}

}
