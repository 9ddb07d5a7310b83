/*
 * Represents one edge of a shape outline, either a straight line or a quadratic curve, by its end
 * point and, for curves, one control point. The start is the current pen position, which the
 * caller supplies. An edge can report its bounds and the bit width of its coordinate differences,
 * or encode itself as an SWF edge record through SwfWriter. WriteBitsTo writes deltas in rounded,
 * transformed units and advances the pen by exactly what it wrote, so edges must be written in
 * path order against one shared point.
 */
using System;
using WebAlvetor.FlashEngine;


namespace WebAlvetor.FlashWrite
{
    internal sealed class Edge {

		public Edge() {
			mIsCurveToMove = true;
		}

		// ------

		public bool Straight {
			// True means a straight edge: only the end point is used, and bounds, bit counting and
			// writing all ignore the control point.
			get { return mIsCurveToMove; }
			set { mIsCurveToMove = value; }
		}
		public double EndX {
			get { return mEndX; }
			set { mEndX = value; }
		}
		public double EndY {
			get { return mEndY; }
			set { mEndY = value; }
		}
		public double ControlX {
			get { return mControlX; }
			set { mControlX = value; }
		}
		public double ControlY {
			get { return mControlY; }
			set { mControlY = value; }
		}

		public PointD EndPoint {
			get { return new PointD(mEndX, mEndY); }
			set {
				mEndX = value.X;
				mEndY = value.Y;
			}
		}

		// ------

		public static void FromCubicBezier(double start, double control0, double control1, double end, out double outControl0, out double outControl1, out double outControl2, out double outControl3) {
			// Works on one axis, so call it once for X and once for Y. c0, c10 and c1 are
			// midpoints of the control polygon, and c00 and c01 are the second-level midpoints of
			// a split at t = 0.5; the four outputs are weighted blends of these. Example: start 0,
			// controls 0 and 8, end 8 give c00 = 2, c01 = 6 and outputs 0, 2.5, 5.5, 8.
			double c10 = (control0 + control1) / 2.0;
			double c0 = (start + control0) / 2.0;
			double c00 = (c0 + c10) / 2.0;

			outControl0 = (start + c0 * 3.0) / 4.0;

			double c1 = (end + control1) / 2.0;
			double c01 = (c1 + c10) / 2.0;

			outControl3 = (end + c1 * 3.0) / 4.0;

			outControl1 = (c00 * 7.0 + c01) / 8.0;
			outControl2 = (c01 * 7.0 + c00) / 8.0;
		}

		// ------

		public double GetCoordinateDifferenceBitCount(PointD point, double translateX, double translateY) {
			// Starts from the translated start coordinates, then folds in every difference the
			// record would encode: end minus start for a line, or control minus start and end
			// minus control for a curve. StaticMath turns the running pair into a bit count.
			double max = point.X + translateX, max2 = Math.Abs(max);

			StaticMath.GetMaxForBitCount(ref max, ref max2, point.Y + translateY);

			if (mIsCurveToMove)
			{
				StaticMath.GetMaxForBitCount(ref max, ref max2, mEndX - point.X);
				StaticMath.GetMaxForBitCount(ref max, ref max2, mEndY - point.Y);
			}
			else
			{
				StaticMath.GetMaxForBitCount(ref max, ref max2, mControlX - point.X);
				StaticMath.GetMaxForBitCount(ref max, ref max2, mControlY - point.Y);
				StaticMath.GetMaxForBitCount(ref max, ref max2, mEndX - mControlX);
				StaticMath.GetMaxForBitCount(ref max, ref max2, mEndY - mControlY);
			}

			return StaticMath.GetBitCount(max, max2);
		}

		public RefRectD GetBounds(PointD point) {
			if (mIsCurveToMove)
			{
				// For a line, the box spans the two end points and has non-negative width and
				// height whichever way the edge runs.
				RefRectD r = new RefRectD();

				if (point.X <= mEndX)
				{
					r.X = point.X;
					r.Width = mEndX - point.X;
				}
				else
				{
					r.X = mEndX;
					r.Width = point.X - mEndX;
				}

				if (point.Y <= mEndY)
				{
					r.Y = point.Y;
					r.Height = mEndY - point.Y;
				}
				else
				{
					r.Y = mEndY;
					r.Height = point.Y - mEndY;
				}

				return r;
			}
			else
			{
				// For a curve, the quadratic is raised to a cubic, with each inner control two
				// thirds of the way from an end to the quadratic control. Example: start 0,
				// control 3, end 6 on one axis give cubic controls 2 and 4.
				return RefRectD.GetBezierBounds(
					// start
					point.X,
					point.Y,
					// control
					(point.X + mControlX * 2.0) / 3.0,
					(point.Y + mControlY * 2.0) / 3.0,
					// control
					(mEndX + mControlX * 2.0) / 3.0,
					(mEndY + mControlY * 2.0) / 3.0,
					// end
					mEndX,
					mEndY
					);
			}
		}
		
		// ------

		public int WriteBitsTo(SwfWriter writer, ref ShapeTransform transform, ref PointI point) {
			// Returns the number of bits written. Coordinates are transformed and rounded before
			// the pen is subtracted, so rounding does not drift from one edge to the next.
			if (mIsCurveToMove)
			{
				int dx, dy, bitCount, split, largest;

				dx = StaticMath.ClampToInt32(Math.Round(transform.TransformX(mEndX)) - point.X);
				dy = StaticMath.ClampToInt32(Math.Round(transform.TransformY(mEndY)) - point.Y);

				// A zero-length line writes nothing and leaves the pen unchanged.
				if (dx == 0 && dy == 0)
				{
					return 0;
				}

				// The record's 4-bit size field caps each delta at 17 signed bits, so differences
				// under 65536 in magnitude go out as a single record.
				if (Math.Abs(dx) < 65536 && Math.Abs(dy) < 65536)
				{
					return WriteBitsToUnsplit(writer, ref point, dx, dy);
				}
				else
				{
					bitCount = 0;

					largest = Math.Abs(dx) >= Math.Abs(dy) ? dx : dy;

					// Starts from an estimated piece count and grows it until one piece of the
					// larger delta fits in 17 bits. Example: 200000 starts at 3 pieces and tries
					// 66667, then tries 50000 with 4 pieces.
					split = Math.Abs(largest) / 65535;

					while (true)
					{
						bitCount = SwfWriter.GetBitCount((largest + (split - 1)) / split);

						if (bitCount <= 17)
						{
							break;
						}

						++split;
					}

					bitCount = 0;

					int lastEndX = 0, lastEndY = 0;

					for (int i = 0; i < split; ++i)
					{
						// Each piece end is taken from the full delta, so the pieces sum exactly
						// to dx and dy. The long arithmetic keeps dx * (i + 1) from overflowing.
						int endX = (int) ((long) dx * (long) (i + 1) / (long) split);
						int endY = (int) ((long) dy * (long) (i + 1) / (long) split);

						bitCount += WriteBitsToUnsplit(writer, ref point, endX - lastEndX, endY - lastEndY);

						lastEndX = endX;
						lastEndY = endY;
					}

					return bitCount;
				}
			}
			else
			{
				int dx, dy, controlDX, controlDY, bitCount;

				// The control offset is relative to the pen and the end offset is relative to the
				// control, so the pen lands on the rounded end point.
				controlDX = StaticMath.ClampToInt32(Math.Round(transform.TransformX(mControlX)) - point.X);
				controlDY = StaticMath.ClampToInt32(Math.Round(transform.TransformY(mControlY)) - point.Y);
				dx = StaticMath.ClampToInt32(Math.Round(transform.TransformX(mEndX)) - point.X - controlDX);
				dy = StaticMath.ClampToInt32(Math.Round(transform.TransformY(mEndY)) - point.Y - controlDY);

				bitCount = Math.Max(2, Math.Max(SwfWriter.GetBitCount(controlDX), Math.Max(SwfWriter.GetBitCount(controlDY), Math.Max(SwfWriter.GetBitCount(dx), SwfWriter.GetBitCount(dy)))));

				// The size field holds at most 17 - 2, so the header and the returned bit total
				// use the clamped width.
				int bitCountPack = Math.Min(17, bitCount);

				// The six header bits are the edge flag set, the straight flag clear, and the
				// 4-bit size minus 2.
				writer.WriteBits(32 | (bitCountPack - 2), 6);
				writer.Write17BitsMax(ref controlDX, ref controlDY, ref dx, ref dy, bitCount);

				point.X += controlDX + dx;
				point.Y += controlDY + dy;

				return 6 + 4 * bitCountPack;
			}
		}

		private int WriteBitsToUnsplit(SwfWriter writer, ref PointI point, int dx, int dy) {
			// A horizontal line has 8 header bits (edge, straight, size, general-line flag clear,
			// vertical flag clear) followed by one delta.
			if (dy == 0)
			{
				int bitCount = Math.Max(2, SwfWriter.GetBitCount(dx));

				writer.WriteBits(192 | ((bitCount - 2) << 2), 8);
				writer.Write17BitsMax(ref dx, bitCount);

				point.X += dx;

				return 8 + bitCount;
			}
			else if (dx == 0)
			{
				int bitCount = Math.Max(2, SwfWriter.GetBitCount(dy));

				// A vertical line uses the same header with the low vertical flag set.
				writer.WriteBits(193 | ((bitCount - 2) << 2), 8);
				writer.Write17BitsMax(ref dy, bitCount);

				point.Y += dy;

				return 8 + bitCount;
			}
			else
			{
				// A sloped line has 7 header bits with the general-line flag set, then both deltas
				// at a common width of at least 2 bits.
				int bitCount = Math.Max(2, Math.Max(SwfWriter.GetBitCount(dx), SwfWriter.GetBitCount(dy)));

				writer.WriteBits(97 | ((bitCount - 2) << 1), 7);
				writer.Write17BitsMax(ref dx, ref dy, bitCount);

				point.X += dx;
				point.Y += dy;

				return 7 + 2 * bitCount;
			}
		}


		// ------

		private bool mIsCurveToMove;
		private double mEndX;
		private double mEndY;
		private double mControlX;
		private double mControlY;
	}
}
