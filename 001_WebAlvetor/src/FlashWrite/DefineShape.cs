/*
 * Builds SWF shape and sprite definitions in memory and encodes them as tags. DefineShape collects
 * fill styles, line styles and edges, and each EndPath call closes the edges added since the
 * previous path into a styled path while growing the shape's bounds. Its WriteTo picks
 * DefineShape2, 3 or 4 from the styles, re-centers and scales coordinates to fit bit limits, and
 * returns the transform that undoes this. DefineSprite splits control tags into frames at
 * ShowFrame markers, keeps optional ExportAssets and DoAction per frame, and writes them as a
 * DefineSprite tag or as a bare tag stream. Both WriteTo methods write a placeholder length and
 * patch it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.FlashWrite
{
	internal sealed partial class DefineShape
	{
		/// <summary>
		/// Union of every path's box, widened by half the stroke width for stroked paths; null
		/// until the first non-empty path.
		/// </summary>
		private RefRectD bounds;
		/// <summary>
		/// Union of filled paths' boxes without stroke widening; only DefineShape4 writes it.
		/// </summary>
		private RefRectD fillBounds;
		private bool hasStroke;
		private List<FillStyle> fillStyles;
		private List<LineStyle> lineStyles;
		/// <summary>
		/// Edges for all paths in order; edges after the last path's edgeEnd belong to the path
		/// still being built.
		/// </summary>
		private List<Edge> edges;
		/// <summary>
		/// Each entry ends its edge run at edgeEnd (exclusive) and starts where the previous entry
		/// ended.
		/// </summary>
		private List<PathInfo> paths;
		public DefineShape()
		{
			fillStyles = new List<FillStyle>();
			lineStyles = new List<LineStyle>();
			edges = new List<Edge>();
			paths = new List<PathInfo>();
		}
		/// <summary>
		/// True only when no edges have been added and no path has been closed.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return edges.Count <= 0 && !(paths.Count > 0);
			}
		}
		public RefRectD Bounds
		{
			get
			{
				return bounds;
			}
		}
		public int PathCount
		{
			get
			{
				return paths.Count;
			}
		}
		/// <summary>
		/// Counts the edges added since the last EndPath, e.g. 10 edges with the last path ending
		/// at 7 gives 3.
		/// </summary>
		public int CurrentEdgeCount
		{
			get
			{
				if (paths.Count > 0)
				{
					return edges.Count - paths[paths.Count - 1].edgeEnd;
				}
				return edges.Count;
			}
		}
		/// <summary>
		/// End point of the last closed path's final edge, or the default point before any path is
		/// closed.
		/// </summary>
		public PointD CurrentStartPoint
		{
			get
			{
				if (paths.Count > 0)
				{
					return edges[paths[paths.Count - 1].edgeEnd - 1].EndPoint;
				}
				return default(PointD);
			}
		}
		public PointD CurrentEndPoint
		{
			get
			{
				if (edges.Count > 0)
				{
					return edges[edges.Count - 1].EndPoint;
				}
				return default(PointD);
			}
		}
		/// <summary>
		/// Returns a 1-based style index for the first matching style type 0 entry, or 0 when none
		/// matches, so 0 can mean no fill.
		/// </summary>
		public int FindSolidFillStyle(Argb color)
		{
			int result;
			for (int i = 0; i < fillStyles.Count; i++)
			{
				FillStyle fillStyle = fillStyles[i];
				if (fillStyle.StyleType == 0 && fillStyle.Color == color)
				{
					result = i + 1;
					return result;
				}
			}
			result = 0;
			return result;
		}
		/// <summary>
		/// Same 1-based convention as FindSolidFillStyle; a style matches only if its width, color,
		/// join and both caps are all equal.
		/// </summary>
		public int FindSolidLineStyle(double width, Argb color, ABCpdf14.Internal.MediaLineJoin join, ABCpdf14.Internal.MediaLineCap startCap, ABCpdf14.Internal.MediaLineCap endCap)
		{
			int result;
			for (int i = 0; i < lineStyles.Count; i++)
			{
				LineStyle lineStyle = lineStyles[i];
				if (lineStyle.Width == width && lineStyle.FillStyle.StyleType == 0 && lineStyle.FillStyle.Color == color && lineStyle.StrokeFlags.JoinEquals(join) && lineStyle.StrokeFlags.StartCapEquals(startCap) && lineStyle.StrokeFlags.EndCapEquals(endCap))
				{
					result = i + 1;
					return result;
				}
			}
			result = 0;
			return result;
		}
		/// <summary>
		/// Resets everything so the instance can be reused for another shape.
		/// </summary>
		public void Clear()
		{
			bounds = null;
			fillBounds = null;
			hasStroke = false;
			fillStyles.Clear();
			lineStyles.Clear();
			edges.Clear();
			paths.Clear();
		}
		/// <summary>
		/// outI receives the count after adding, which is the new style's 1-based index for
		/// EndPath.
		/// </summary>
		public FillStyle AddFillStyle(out int outI)
		{
			FillStyle item = new FillStyle();
			fillStyles.Add(item);
			outI = fillStyles.Count;
			return item;
		}
		public LineStyle AddLineStyle(out int outI)
		{
			LineStyle item = new LineStyle();
			lineStyles.Add(item);
			outI = lineStyles.Count;
			return item;
		}
		public Edge AddEdge()
		{
			Edge item = new Edge();
			edges.Add(item);
			return item;
		}
		/// <summary>
		/// A stroke-only path: fill style 0 on both sides means no fill.
		/// </summary>
		public void StrokePath(int lineStyle, PointD startPoint)
		{
			EndPath(0, 0, lineStyle, startPoint);
		}
		/// <summary>
		/// Closes the edges added since the previous path into a path with the given 1-based style
		/// indices, then merges its box into fillBounds and bounds.
		/// </summary>
		public void EndPath(int fillStyle0, int fillStyle1, int lineStyle, PointD startPoint)
		{
			int edgeIndex = (paths.Count <= 0) ? 0 : paths[paths.Count - 1].edgeEnd;
			int count = edges.Count;
			// Nothing happens with no new edges, so no empty path is ever recorded.
			if (edgeIndex >= count)
			{
				return;
			}
			paths.Add(new PathInfo(fillStyle0, fillStyle1, lineStyle, count, startPoint));
			// Each edge's box is taken from its own start, which is startPoint for the first edge
			// and the previous edge's end for the others.
			Edge edge = edges[edgeIndex];
			RefRectD pathBounds = edge.GetBounds(startPoint);
			while (++edgeIndex < count)
			{
				PointD endPoint = edge.EndPoint;
				edge = edges[edgeIndex];
				pathBounds.Union(edge.GetBounds(endPoint));
			}
			// Set when fillBounds was just made the same object as pathBounds, so later changes to
			// pathBounds must copy it first.
			bool sharedWithFillBounds = false;
			if (fillStyle0 > 0 || fillStyle1 > 0)
			{
				if (fillBounds != null)
				{
					fillBounds.Union(pathBounds);
				}
				else
				{
					fillBounds = pathBounds;
					sharedWithFillBounds = true;
				}
			}
			if (lineStyle > 0)
			{
				hasStroke = true;
				double width = lineStyles[lineStyle - 1].Width;
				if (width > 0.0)
				{
					// Copy before widening so the stroke margin does not leak into fillBounds.
					if (sharedWithFillBounds)
					{
						pathBounds = new RefRectD(pathBounds);
						sharedWithFillBounds = false;
					}
					// Widens by half the stroke width on each side; a width of 10 moves X back by
					// 5 and adds 10 to Width.
					pathBounds.X -= width / 2.0;
					pathBounds.Width += width;
					pathBounds.Y -= width / 2.0;
					pathBounds.Height += width;
				}
			}
			if (bounds != null)
			{
				bounds.Union(pathBounds);
			}
			else
			{
				// A copy keeps bounds and fillBounds from being the same object, which a later
				// Union would change in both.
				bounds = (sharedWithFillBounds ? new RefRectD(pathBounds) : pathBounds);
			}
		}
		/// <summary>
		/// Returns the largest bit count any edge needs for its coordinate differences, tracing
		/// each path from its start point; edges not yet closed into a path are skipped.
		/// </summary>
		private double GetMaxCoordinateBitCount(double offsetX, double offsetY)
		{
			double result = 0.0;
			int edgeIndex = 0;
			for (int i = 0; i < paths.Count; i++)
			{
				PathInfo path = paths[i];
				if (edgeIndex < path.edgeEnd)
				{
					double bits;
					Edge edge = edges[edgeIndex];
					if ((bits = edge.GetCoordinateDifferenceBitCount(path.startPoint, offsetX, offsetY)) > result)
					{
						result = bits;
					}
					while (++edgeIndex < path.edgeEnd)
					{
						PointD endPoint = edge.EndPoint;
						edge = edges[edgeIndex];
						if ((bits = edge.GetCoordinateDifferenceBitCount(endPoint, offsetX, offsetY)) > result)
						{
							result = bits;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns where the tag was written, and in outTransform the scale and center that map the
		/// stored coordinates back to the caller's units.
		/// </summary>
		public VisualId WriteTo(SwfWriter writer, ushort characterId, out ShapeTransform outTransform)
		{
			// With no paths, or with a style count that a 16-bit count cannot hold, writes an
			// empty shape instead.
			if (paths.Count <= 0 || fillStyles.Count >= 65536 || lineStyles.Count >= 65536)
			{
				// Two bytes of character id, the rect, then four zero bytes: fill count, line
				// count, bit-count byte and end record.
				uint emptyLength = 6u + SwfWriter.GetRectByteCount(0, 0, 0, 0);
				writer.WriteTagHeader(emptyLength, SwfTagType.DefineShape2);
				writer.WriteUInt16(characterId);
				writer.WriteRect(0, 0, 0, 0);
				writer.WriteByte(0);
				writer.WriteByte(0);
				writer.WriteByte(0);
				writer.WriteByte(0);
				outTransform = new ShapeTransform(1.0, 0.0, 0.0);
				// The short header is 2 bytes, so the tag starts 2 + emptyLength bytes before the
				// current position.
				return new VisualId(characterId, writer.Position - (2u + emptyLength), 2u + emptyLength);
			}
			// The version is the highest ShapeVersion among the styles, at least 2; reaching 4
			// stops the search early.
			int shapeVersion = 2;
			for (int i = 0; i < lineStyles.Count; i++)
			{
				int lineVersion = lineStyles[i].ShapeVersion;
				if (lineVersion >= 4)
				{
					shapeVersion = 4;
					break;
				}
				if (lineVersion >= 3)
				{
					shapeVersion = 3;
				}
			}
			if (shapeVersion < 4)
			{
				for (int i = 0; i < fillStyles.Count; i++)
				{
					int fillVersion = fillStyles[i].ShapeVersion;
					if (fillVersion >= 4)
					{
						shapeVersion = 4;
						break;
					}
					if (fillVersion >= 3)
					{
						shapeVersion = 3;
					}
				}
			}
			double centerX;
			double centerY;
			double scale;
			double edgeBits;
			double boundsBits;
			RefRectD centeredBounds;
			if (bounds == null)
			{
				centerX = 0.0;
				centerY = 0.0;
				centeredBounds = null;
				edgeBits = GetMaxCoordinateBitCount(0.0 - centerX, 0.0 - centerY);
				scale = ((edgeBits <= 17.0) ? 1.0 : Math.Pow(2.0, edgeBits - 17.0));
				boundsBits = 0.0;
			}
			else
			{
				centerX = bounds.X + bounds.Width / 2.0;
				centerY = bounds.Y + bounds.Height / 2.0;
				centeredBounds = new RefRectD(bounds);
				centeredBounds.X -= centerX;
				centeredBounds.Y -= centerY;
				edgeBits = GetMaxCoordinateBitCount(0.0 - centerX, 0.0 - centerY);
				boundsBits = centeredBounds.CoordinateBitCount;
				// Edge deltas are held to 17 bits and bounds to 31; if edges need 20 bits, the
				// exponent is 3 and scale is 8.
				double exponent = Math.Max(edgeBits - 17.0, boundsBits - 31.0);
				if (exponent <= 0.0)
				{
					scale = 1.0;
					centerX = Math.Truncate(centerX);
					centerY = Math.Truncate(centerY);
				}
				else
				{
					scale = Math.Pow(2.0, exponent);
					// Moves the center to a multiple of the scale so the re-centered bounds stay
					// aligned to it.
					centerX -= centerX % scale;
					centerY -= centerY % scale;
				}
				// Moving the center can change the bounds' bit count and so the exponent; this
				// loop repeats until either stays the same, stopping after the third pass at the
				// latest.
				int attempt = 0;
				while (true)
				{
					centeredBounds.X = bounds.X - centerX;
					centeredBounds.Y = bounds.Y - centerY;
					double newBoundsBits = centeredBounds.CoordinateBitCount;
					if (newBoundsBits == boundsBits)
					{
						break;
					}
					boundsBits = newBoundsBits;
					double newExponent = Math.Max(edgeBits - 17.0, boundsBits - 31.0);
					if (newExponent == exponent)
					{
						break;
					}
					if ((exponent = newExponent) <= 0.0)
					{
						scale = 1.0;
						if (attempt >= 2)
						{
							break;
						}
						centerX = Math.Truncate(bounds.X + bounds.Width / 2.0);
						centerY = Math.Truncate(bounds.Y + bounds.Height / 2.0);
					}
					else
					{
						scale = Math.Pow(2.0, exponent);
						if (attempt >= 2)
						{
							break;
						}
						centerX -= (bounds.X + bounds.Width / 2.0) % scale;
						centerY -= (bounds.Y + bounds.Height / 2.0) % scale;
					}
					attempt++;
				}
			}
			// Small shapes with spare bits are scaled up for precision: a 100-unit side gives 10 -
			// 7 = 3, so with room in both limits scale becomes 0.125 and coordinates are stored 8
			// times larger.
			if (scale <= 1.0 && centeredBounds != null && edgeBits < 17.0)
			{
				double minSize;
				if ((minSize = Math.Min(Math.Abs(centeredBounds.Width), Math.Abs(centeredBounds.Height))) <= 512.0 && minSize > 0.0)
				{
					double extraBits = Math.Min(31.0 - boundsBits, Math.Min(17.0 - edgeBits, 10.0 - Math.Ceiling(Math.Log(minSize, 2.0))));
					if (extraBits > 0.0)
					{
						scale = Math.Pow(0.5, extraBits);
					}
				}
			}
			// outTransform is given to the caller; shapeTransform, built from the reciprocal scale
			// and negated center, is what every write below applies.
			outTransform = new ShapeTransform(scale, centerX, centerY);
			ShapeTransform shapeTransform = new ShapeTransform(1.0 / scale, 0.0 - centerX, 0.0 - centerY);
			// 63 selects the long header form; the 32-bit length written next is a placeholder
			// patched at the end.
			writer.WriteTagHeader(63u, shapeVersion < 3 ? SwfTagType.DefineShape2 : (shapeVersion < 4) ? SwfTagType.DefineShape3 : SwfTagType.DefineShape4);
			long position = writer.Position;
			writer.WriteUInt32(0u);
			writer.WriteUInt16(characterId);
			// 5 counts the 2-byte character id, the fill and line count bytes, and the bit-count
			// byte.
			uint length = 5u + writer.WriteClampedRect(bounds ?? new RefRectD(), ref shapeTransform);
			// DefineShape4 also stores the fill bounds and a flags byte; without fills it writes a
			// zero-size rect at the bounds origin.
			if (shapeVersion >= 4)
			{
				if (fillBounds != null)
				{
					length += writer.WriteClampedRect(fillBounds, ref shapeTransform);
				}
				else if (bounds != null)
				{
					int x = StaticMath.ClampToInt32(shapeTransform.TransformX(bounds.X));
					int y = StaticMath.ClampToInt32(shapeTransform.TransformY(bounds.Y));
					length += writer.WriteRect(x, y, x, y);
				}
				else
				{
					length += writer.WriteRect(0, 0, 0, 0);
				}
				length++;
				writer.WriteByte((byte)((hasStroke) ? 1 : 0));
			}
			// Counts of 255 or more use an escape byte of 255 followed by a 16-bit count.
			if (fillStyles.Count < 255)
			{
				writer.WriteByte((byte)fillStyles.Count);
			}
			else
			{
				writer.WriteByte(255);
				writer.WriteUInt16((ushort)fillStyles.Count);
				length += 2u;
			}
			for (int i = 0; i < fillStyles.Count; i++)
			{
				length += fillStyles[i].WriteTo(writer, shapeVersion, ref shapeTransform);
			}
			if (lineStyles.Count < 255)
			{
				writer.WriteByte((byte)lineStyles.Count);
			}
			else
			{
				writer.WriteByte(255);
				writer.WriteUInt16((ushort)lineStyles.Count);
				length += 2u;
			}
			for (int i = 0; i < lineStyles.Count; i++)
			{
				length += lineStyles[i].WriteTo(writer, shapeVersion, ref shapeTransform);
			}
			// Style indices in the records use as many bits as the style count needs, packed into
			// one byte as fill bits high and line bits low.
			int fillBitCount = (fillStyles.Count <= 0) ? 0 : SwfWriter.GetBitCountUnsigned((uint)fillStyles.Count);
			int lineBitCount = (lineStyles.Count <= 0) ? 0 : SwfWriter.GetBitCountUnsigned((uint)lineStyles.Count);
			writer.WriteByte((byte)((fillBitCount << 4) | lineBitCount));
			// prev holds the previous path's style state, and its edgeEnd serves as the cursor
			// into edges while each path's edges are written.
			PathInfo prev = default(PathInfo);
			PointI cur = default(PointI);
			int bitCount = 0;
			for (int k = 0; k < paths.Count; k++)
			{
				PathInfo path = paths[k];
				bitCount += path.WriteStyleChangeTo(writer, ref shapeTransform, fillBitCount, lineBitCount, ref prev, ref cur);
				while (prev.edgeEnd < path.edgeEnd)
				{
					bitCount += edges[prev.edgeEnd].WriteBitsTo(writer, ref shapeTransform, ref cur);
					prev.edgeEnd++;
				}
			}
			// Six zero bits form the end-of-shape record; the bits are then padded to a byte
			// boundary.
			writer.WriteBits(0, 6);
			writer.Align();
			// Adds the record bits plus 6 end bits, rounded up to whole bytes: (bitCount + 6 + 7)
			// / 8.
			length += (uint)(bitCount + 13) / 8u;
			writer.WriteUInt32At(position, length);
			// The tag starts at the 2-byte header before the length field, and its size is 6
			// header bytes plus the body.
			return new VisualId(characterId, position - 2, 6u + length);
		}
		/// <summary>
		/// Returns the bytes written: 3 for RGB below version 3, 4 for RGBA otherwise.
		/// </summary>
		public static uint WriteColorTo(SwfWriter writer, int shapeVersion, Argb v)
		{
			uint result;
			if (shapeVersion < 3)
			{
				writer.WriteRgb(v);
				result = 3u;
				return result;
			}
			writer.WriteRgba(v);
			result = 4u;
			return result;
		}
		[StructLayout(LayoutKind.Auto)]
		private partial struct PathInfo
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int fillStyle0;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int fillStyle1;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int lineStyle;
			/// <summary>
			/// Exclusive end index into the edges list; the path's first edge is the previous
			/// path's edgeEnd.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int edgeEnd;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PointD startPoint;
			public PathInfo(int fillStyle0, int fillStyle1, int lineStyle, int edgeEnd, PointD startPoint)
			{
				this.fillStyle0 = fillStyle0;
				this.fillStyle1 = fillStyle1;
				this.lineStyle = lineStyle;
				this.edgeEnd = edgeEnd;
				this.startPoint = startPoint;
			}
		}
	}
	internal sealed class DefineSprite
	{
		private List<ControlTag> tags;
		/// <summary>
		/// Tag count at each ShowFrame, so frame j holds the tags from frameEnds[j - 1] up to
		/// frameEnds[j].
		/// </summary>
		private List<int> frameEnds;
		/// <summary>
		/// Indexed by frame; null marks a frame without extras, and it never holds more than
		/// frameEnds.Count + 1 entries.
		/// </summary>
		private List<FrameExtras> frameExtras;
		public DefineSprite()
		{
			tags = new List<ControlTag>();
			frameEnds = new List<int>();
			frameExtras = new List<FrameExtras>();
		}
		public int Count
		{
			get
			{
				return tags.Count;
			}
		}
		/// <summary>
		/// Tags after the last ShowFrame form one more frame; a sprite with no ShowFrame still
		/// counts as one frame.
		/// </summary>
		public int FrameCount
		{
			get
			{
				if (frameEnds.Count > 0)
				{
					if (frameEnds[frameEnds.Count - 1] < tags.Count)
					{
						return frameEnds.Count + 1;
					}
					return frameEnds.Count;
				}
				return 1;
			}
		}
		/// <summary>
		/// True once the unfinished current frame has an extras entry, created through
		/// FrameDoAction or FrameExportAssets.
		/// </summary>
		public bool FrameHasDoAction
		{
			get
			{
				return frameExtras.Count > frameEnds.Count && frameExtras[frameExtras.Count - 1] != null;
			}
		}
		public DoAction FrameDoAction
		{
			get
			{
				FrameExtras extras = GetCurrentFrameExtras();
				if (extras.doAction == null)
				{
					extras.doAction = new DoAction();
				}
				return extras.doAction;
			}
		}
		public ExportAssets FrameExportAssets
		{
			get
			{
				FrameExtras extras = GetCurrentFrameExtras();
				if (extras.exportAssets == null)
				{
					extras.exportAssets = new ExportAssets();
				}
				return extras.exportAssets;
			}
		}
		/// <summary>
		/// The current frame is index frameEnds.Count; skipped frames are padded with nulls, e.g.
		/// with 3 frame ends and 1 entry, two nulls are added and then the new entry at index 3.
		/// </summary>
		private FrameExtras GetCurrentFrameExtras()
		{
			if (frameExtras.Count > frameEnds.Count)
			{
				return frameExtras[frameExtras.Count - 1];
			}
			int needed = frameEnds.Count + 1;
			if (frameExtras.Count < needed)
			{
				frameExtras.Capacity = needed;
			}
			for (needed -= frameExtras.Count; --needed > 0; )
			{
				frameExtras.Add(null);
			}
			FrameExtras extras = new FrameExtras();
			frameExtras.Add(extras);
			return extras;
		}
		public void Clear()
		{
			tags.Clear();
			frameEnds.Clear();
			frameExtras.Clear();
		}
		/// <summary>
		/// The shared ShowFrame instance is matched by reference and never stored; it only records
		/// a frame boundary.
		/// </summary>
		public void AddTag(ControlTag tag)
		{
			if ((object)tag == ShowFrameTag.Instance)
			{
				frameEnds.Add(tags.Count);
				return;
			}
			tags.Add(tag);
		}
		public VisualId WriteTo(SwfWriter writer, ushort characterId, ushort maxDepth)
		{
			writer.WriteTagHeader(63u, SwfTagType.DefineSprite);
			long position = writer.Position;
			writer.WriteUInt32(0u);
			writer.WriteUInt16(characterId);
			int frameCount = FrameCount;
			writer.WriteUInt16((ushort)frameCount);
			// 4 counts the character id and the frame count; the result is patched over the
			// placeholder length.
			uint length = (uint)(4u + WriteControlTagsTo(writer, frameCount, true, maxDepth, null));
			writer.WriteUInt32At(position, length);
			return new VisualId(characterId, position - 2, 6u + length);
		}
		public uint WriteControlTagsTo(SwfWriter writer)
		{
			return WriteControlTagsTo(writer, FrameCount, true, 0, null);
		}
		/// <summary>
		/// Writes up to frameCount frames; if frameCount exceeds the number of ShowFrames, all
		/// remaining tags become one final frame. Returns the bytes written.
		/// </summary>
		public uint WriteControlTagsTo(SwfWriter writer, int frameCount, bool writeEndTag, ushort maxDepth, List<RemoveObjectTag.Data> outRemoveData)
		{
			int fullFrames = Math.Min(frameCount, frameEnds.Count);
			// With no maxDepth given, derives one from the tags to be written: the highest
			// explicit depth, or the number of tags without a depth if larger, and at least 1.
			if (maxDepth <= 0)
			{
				maxDepth = 1;
				ushort undepthCount = 0;
				ushort depth = 0;
				for (int i = 0; i < ((frameCount > fullFrames) ? tags.Count : frameEnds[fullFrames - 1]); i++)
				{
					if (tags[i].OccupiesDepth(ref depth))
					{
						if (depth <= 0)
						{
							undepthCount++;
						}
						else if (depth > maxDepth)
						{
							maxDepth = depth;
						}
					}
				}
				if (undepthCount > maxDepth)
				{
					maxDepth = undepthCount;
				}
			}
			uint length = 0u;
			DisplayInfo displayInfo = new DisplayInfo(maxDepth, outRemoveData);
			int tagIndex = 0;
			// Each frame writes its tags, then ExportAssets, then DoAction, and ends with
			// ShowFrame.
			for (int j = 0; j < fullFrames; j++)
			{
				int frameEnd = frameEnds[j];
				while (tagIndex < frameEnd)
				{
					length += tags[tagIndex++].WriteTo(writer, displayInfo);
				}
				if (frameExtras.Count > j && frameExtras[j] != null)
				{
					FrameExtras extras = frameExtras[j];
					if (extras.exportAssets != null)
					{
						length += extras.exportAssets.WriteTo(writer, displayInfo);
					}
					if (extras.doAction != null)
					{
						length += extras.doAction.WriteTo(writer, displayInfo);
					}
				}
				length += ShowFrameTag.Instance.WriteTo(writer, displayInfo);
			}
			// Trailing tags after the last ShowFrame are closed with their own ShowFrame, using
			// the extras at index fullFrames.
			if (frameCount > fullFrames)
			{
				while (tagIndex < tags.Count)
				{
					length += tags[tagIndex++].WriteTo(writer, displayInfo);
				}
				if (frameExtras.Count > fullFrames)
				{
					FrameExtras lastExtras = frameExtras[fullFrames];
					if (lastExtras.exportAssets != null)
					{
						length += lastExtras.exportAssets.WriteTo(writer, displayInfo);
					}
					if (lastExtras.doAction != null)
					{
						length += lastExtras.doAction.WriteTo(writer, displayInfo);
					}
				}
				length += ShowFrameTag.Instance.WriteTo(writer, displayInfo);
			}
			// The End tag is added when writeEndTag is true, and its bytes count toward the
			// result.
			return (!writeEndTag) ? length : (length + EndTag.Instance.WriteTo(writer, displayInfo));
		}
		private sealed class FrameExtras
		{
			public ExportAssets exportAssets;
			public DoAction doAction;
		}
	}
}
