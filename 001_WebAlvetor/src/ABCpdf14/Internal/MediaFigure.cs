using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class MediaFigure
	{
		public MediaFigure()
		{
		}

		public MediaFigure(bool closed)
		{
			IsClosed = closed;
		}

		public MediaFigure(PointD start, IList<MediaSegment> segments, bool closed)
		{
			StartPoint = start;
			Segments = segments;
			IsClosed = closed;
		}

		/// <summary>
		/// This is the last segment end point that has a value; segments reporting none are
		/// skipped. With no segments, or none reporting an end, it falls back to StartPoint.
		/// </summary>
		public PointD EndPoint
		{
			get
			{
				if (Segments != null)
				{
					var c = Segments.Count;
					while (c > 0)
					{
						c--;
						var endPoint = Segments[c].EndPoint;
						if (endPoint.HasValue)
							return endPoint.Value;
					}
				}
				return StartPoint;
			}
		}

		/// <summary>
		/// Gets the figure rectangle if the figure consists only of lines.
		/// </summary>
		/// <param name="rect"> The rectangle spanned by the figure points. </param>
		/// <returns>Whether the figure has buildable rect.</returns>
		public bool TryGetRect(ref RectD rect)
		{
			var quads = 0;
			var a = StartPoint;
			MediaLineSegment l;
			MediaPolyLineSegment lines;

			var minQuad = int.MaxValue;
			var xLimits = new MediaFigureLimits(a.X);
			var yLimits = new MediaFigureLimits(a.Y);
			if (Segments != null)
			{
				for (var i = 0; i < Segments.Count; i++)
				{
					if ((l = Segments[i] as MediaLineSegment) != null)
					{
						if (!MediaFigureLimits.Set(ref xLimits, ref yLimits, ref quads, a, l.Point))
							return false;
						// The minimum quadrant count is captured once, while minQuad is still
						// unset, and after that only quads keeps accumulating.
						if (minQuad >= int.MaxValue - 2)
							MediaFigureLimits.Set(ref minQuad, quads, a, l.Point);
						a = l.Point;
					}
					else if ((lines = Segments[i] as MediaPolyLineSegment) != null && lines.Points != null)
					{
						for (var j = 0; j < lines.Points.Count; j++)
						{
							if (!MediaFigureLimits.Set(ref xLimits, ref yLimits, ref quads, a, lines.Points[j]))
								return false;
							if (minQuad >= int.MaxValue - 2)
								MediaFigureLimits.Set(ref minQuad, quads, a, lines.Points[j]);
							a = lines.Points[j];
						}
					}
					else
					{
						return false;
					}
				}
			}
			// Net quadrant turns counted from minQuad must reach at least 2 in magnitude. After
			// reducing modulo 4, the figure passes if the count is 0 or ±3, or if the last point
			// shares an X or Y with the start.
			quads -= minQuad;
			var isRect = minQuad < int.MaxValue - 2 && (quads >= 2 || quads <= -2)
				&& ((quads = quads % 4) == 0 || quads == 3 || quads == -3 || a.X.Equals(StartPoint.X) || a.Y.Equals(StartPoint.Y));
			// A figure that fails the turn test is still accepted when all its points share one X
			// or one Y, which makes a zero-width or zero-height rect.
			if (!isRect && !yLimits.Min.Equals(yLimits.Max) && !xLimits.Min.Equals(xLimits.Max))
				return false;
			rect.X = xLimits.Min;
			rect.Y = yLimits.Min;
			rect.Width = xLimits.Max - xLimits.Min;
			rect.Height = yLimits.Max - yLimits.Min;
			return true;
		}

		public MediaFigure CloneWith(IList<MediaSegment> segments)
		{
			return new MediaFigure(StartPoint, segments, IsClosed) { IsFilled = IsFilled };
		}

		/// <summary>
		/// Shallow copy: the segment list is duplicated but the segments in it are shared with the
		/// original, and the array or list kind is kept.
		/// </summary>
		public MediaFigure Clone()
		{
			IList<MediaSegment> fs;
			if (Segments == null)
				fs = null;
			else if (Segments is MediaSegment[] ss)
			{
				var fg = new MediaSegment[ss.Length];
				Array.Copy(ss, fg, ss.Length);
				fs = fg;
			}
			else
			{
				fs = new List<MediaSegment>(Segments);
			}
			return new MediaFigure(StartPoint, fs, IsClosed) { IsFilled = IsFilled };
		}

		public void AppendAbbreviated(StringBuilder builder, string prefix)
		{
			builder.Append(prefix);
			builder.Append("s(");
			builder.Append(TextUtils.MakeString(StartPoint));
			if (Segments != null)
				for (var i = 0; i < Segments.Count; i++)
					Segments[i].AppendAbbreviated(builder, ",");
			// The closing parenthesis is written only for closed figures, so open figures show as
			// unterminated.
			if (IsClosed)
				builder.Append(")");
		}

		/// <summary>
		/// Each segment receives the previous end point and returns its own, so segments can use
		/// the current pen position.
		/// </summary>
		public void UnionBounds(ref RectD rect)
		{
			rect.Union(StartPoint);
			if (Segments != null)
			{
				var pt = StartPoint;
				for (var i = 0; i < Segments.Count; i++)
					pt = Segments[i].UnionBounds(ref rect, pt);
			}
		}

		public IList<MediaSegment> Segments;

		public PointD StartPoint;

		public bool IsClosed;

		/// <summary>
		/// New figures are filled unless this is set to false.
		/// </summary>
		public bool IsFilled = true;

		private partial struct MediaFigureLimits
		{
			public MediaFigureLimits(double a)
			{
				flag1 = false;
				flag2 = false;
				Max = Min = a;
			}

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public double Min;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public double Max;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private bool flag1, flag2;

			/// <summary>
			/// Takes the step from a to b into the limits. A diagonal step, or a step straight back,
			/// means no rectangle (false). Each turn between axis directions adds one quadrant to
			/// quads, left +1 and right -1; x.flag1 tells that a direction was seen, and y.flag1 and
			/// y.flag2 hold it (0 +X, 1 +Y, 2 -X, 3 -Y).
			/// </summary>
			public static bool Set(ref MediaFigureLimits x, ref MediaFigureLimits y, ref int quads, PointD a, PointD b)
			{
				bool dx = !a.X.Equals(b.X), dy = !a.Y.Equals(b.Y);
				if (dx && dy) return false;
				x.Min = Math.Min(x.Min, b.X); x.Max = Math.Max(x.Max, b.X);
				y.Min = Math.Min(y.Min, b.Y); y.Max = Math.Max(y.Max, b.Y);
				if (!dx && !dy) return true;
				int d = dx ? (b.X > a.X ? 0 : 2) : (b.Y > a.Y ? 1 : 3);
				if (x.flag1)
				{
					int turn = (d - ((y.flag1 ? 1 : 0) | (y.flag2 ? 2 : 0)) + 4) % 4;
					if (turn == 2) return false;
					quads += turn == 1 ? 1 : turn == 3 ? -1 : 0;
				}
				x.flag1 = true;
				y.flag1 = (d & 1) != 0;
				y.flag2 = (d & 2) != 0;
				return true;
			}

			/// <summary>
			/// Takes the quadrant count at the first step that moves, from which the turns of the
			/// figure are counted.
			/// </summary>
			public static void Set(ref int minQuad, int quads, PointD a, PointD b)
			{
				if (!a.X.Equals(b.X) || !a.Y.Equals(b.Y)) minQuad = quads;
			}
		}
	}
}
