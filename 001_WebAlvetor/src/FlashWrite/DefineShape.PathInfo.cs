using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
	internal sealed partial class DefineShape
	{
		private partial struct PathInfo
		{
			/// <summary>
			/// Writes the style change record that starts this path: a move to its start point
			/// when the pen is elsewhere, and each style index that differs from the previous
			/// path's. Nothing is written when nothing changes (six zero bits would end the shape).
			/// The styles of prev and the pen position cur are updated; the bit count is returned.
			/// </summary>
			public int WriteStyleChangeTo(SwfWriter writer, ref ShapeTransform transform, int fillBitCount, int lineBitCount, ref PathInfo prev, ref PointI cur)
			{
				int x = StaticMath.ClampToInt31(Math.Round(transform.TransformX(startPoint.X)));
				int y = StaticMath.ClampToInt31(Math.Round(transform.TransformY(startPoint.Y)));
				bool move = x != cur.X || y != cur.Y;
				bool fill0 = fillStyle0 != prev.fillStyle0;
				bool fill1 = fillStyle1 != prev.fillStyle1;
				bool line = lineStyle != prev.lineStyle;
				if (!(move || fill0 || fill1 || line))
				{
					return 0;
				}
				// TypeFlag 0 and StateNewStyles 0, then StateLineStyle, StateFillStyle1,
				// StateFillStyle0 and StateMoveTo.
				writer.WriteBits((line ? 8 : 0) | (fill1 ? 4 : 0) | (fill0 ? 2 : 0) | (move ? 1 : 0), 6);
				int bitCount = 6;
				if (move)
				{
					int moveBitCount = Math.Max(SwfWriter.GetBitCount(x), SwfWriter.GetBitCount(y));
					writer.WriteBits(moveBitCount, 5);
					writer.WriteBits(x, moveBitCount);
					writer.WriteBits(y, moveBitCount);
					bitCount += 5 + 2 * moveBitCount;
					cur = new PointI(x, y);
				}
				if (fill0)
				{
					writer.WriteBits(fillStyle0, fillBitCount);
					bitCount += fillBitCount;
				}
				if (fill1)
				{
					writer.WriteBits(fillStyle1, fillBitCount);
					bitCount += fillBitCount;
				}
				if (line)
				{
					writer.WriteBits(lineStyle, lineBitCount);
					bitCount += lineBitCount;
				}
				prev.fillStyle0 = fillStyle0;
				prev.fillStyle1 = fillStyle1;
				prev.lineStyle = lineStyle;
				return bitCount;
			}
		}
	}
}
