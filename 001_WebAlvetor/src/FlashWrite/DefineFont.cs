/*
 * Writes a font definition tag in stages. StartWriteTo writes the header fields and reserves a
 * zero-filled shape offset table. Each glyph is then written either by WriteSpaceGlyphBitsTo, or
 * by StartWriteGlyphBitsTo followed by any WriteMoveBitsTo and WriteEdgeBitsTo calls and
 * EndWriteGlyphBitsTo. EndWriteTo then seeks back to fill in the offsets and tag length, and
 * appends the code table. WriteInfo, passed by reference, carries positions, glyph sizes, the bit
 * count and the pen position between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{

internal sealed class DefineFont
{
	/// <summary>
	/// Glyph sizes are stored in ShapeSizeTable at GlyphIndex. The table holds GlyphCount entries,
	/// so no more glyphs than that fit, and any slot not written stays 0.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct WriteInfo
	{
		public ushort CharacterId;
		public long TagLengthPosition;
		public uint TagLength;
		public uint ShapeOffsetTableOffset;
		public uint ShapeOffset0;
		public uint[] ShapeSizeTable;
		public int GlyphIndex;
		public int GlyphBitCount;
		public RefRectD GlyphBounds;
		public PointD PreviousPointD;
		public PointI PreviousPoint;
	}

	public DefineFont()
	{
	}

	public bool Bold
	{
		get { return _bold; }
		set { _bold = value; }
	}
	public bool Italic
	{
		get { return _italic; }
		set { _italic = value; }
	}
	public string Name
	{
		get { return _name; }
		set { _name = value; }
	}
	public bool WideCodePoint
	{
		get { return _wideCodePoint;}
		set { _wideCodePoint = value; }
	}
	public bool WideShapeOffset
	{
		get { return _wideShapeOffset; }
		set { _wideShapeOffset = value; }
	}
	public ushort GlyphCount
	{
		get { return _glyphCount; }
		set { _glyphCount = value; }
	}

	private bool _bold;
	private bool _italic;
	private string _name;
	private bool _wideCodePoint;
	private bool _wideShapeOffset;
	private ushort _glyphCount;

	public void StartWriteTo(SwfWriter writer, ushort characterId, out WriteInfo outInfo)
	{
		writer.WriteTagHeader(63u, SwfTagType.DefineFont3);
		outInfo = default(WriteInfo);
		outInfo.CharacterId = characterId;
		outInfo.TagLengthPosition = writer.Position;
		// 11 counts the bytes from the length field to the offset table: 4 for the length, 2 for
		// the id, 1 for the flags, 1 zero byte, 1 for the name length and 2 for the glyph count.
		// The name bytes are added below.
		outInfo.ShapeOffsetTableOffset = 11u;
		outInfo.ShapeSizeTable = new uint[(int)_glyphCount];
		writer.WriteUInt32(0u);
		writer.WriteUInt16(characterId);
		SwfDefineFontFlags swfDefineFontFlags = default(SwfDefineFontFlags);
		if (_bold)
			swfDefineFontFlags.Bold = true;
		if (_italic)
			swfDefineFontFlags.Italic = true;
		if (_wideCodePoint)
			swfDefineFontFlags.WideCode = true;
		if (_wideShapeOffset)
			swfDefineFontFlags.WideOffset = true;
		writer.WriteByte(swfDefineFontFlags.RawByte);
		writer.WriteByte(0);
		if (_name == null)
		{
			writer.WriteByte(0);
		}
		else
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_name);
			if (bytes.Length == 0)
			{
				writer.WriteByte(0);
			}
			else
			{
				// The UTF-8 name is cut to 255 bytes so its length fits in the single length byte.
				int nameLength = Math.Min(byte.MaxValue, bytes.Length);
				outInfo.ShapeOffsetTableOffset += (uint)nameLength;
				writer.WriteByte((byte)nameLength);
				writer.Flush();
				writer.Stream.Write(bytes, 0, nameLength);
			}
		}
		writer.WriteUInt16(_glyphCount);
		// The table has one entry per glyph plus an end entry, so 10 narrow glyphs take 2 × 11 =
		// 22 bytes. ShapeOffset0 equals the table size because the first shape follows the table.
		// TagLength counts the bytes after the length field; for a name of 5 bytes it is 16 + 22 -
		// 4 = 34.
		uint offsetTableSize = (uint)(_wideShapeOffset ? (4 * (_glyphCount + 1)) : (2 * (_glyphCount + 1)));
		outInfo.ShapeOffset0 = offsetTableSize;
		outInfo.TagLength = outInfo.ShapeOffsetTableOffset + offsetTableSize - 4;
		writer.Flush();
		// The reserved table is written as zeros in blocks of at most 4096 bytes, and EndWriteTo
		// overwrites it.
		byte[] zeros = new byte[(int)Math.Min(4096u, offsetTableSize)];
		for (; offsetTableSize > 4096; offsetTableSize -= 4096)
		{
			writer.Stream.Write(zeros, 0, 4096);
		}
		if (offsetTableSize > 0)
			writer.Stream.Write(zeros, 0, (int)offsetTableSize);
	}

	public FontId EndWriteTo(SwfWriter writer, ref WriteInfo info, char[] codeTable)
	{
		writer.Flush();
		long position = writer.Stream.Position;
		// Writes running offsets, each being the previous offset plus that glyph's size, ending
		// with the offset just past the last glyph. Narrow offsets keep only their low 16 bits.
		writer.Stream.Position = info.TagLengthPosition + info.ShapeOffsetTableOffset;
		uint offset = info.ShapeOffset0;
		if (_wideShapeOffset)
		{
			for (int i = 0; i < (int)_glyphCount; i++)
			{
				writer.WriteUInt32(offset);
				offset += info.ShapeSizeTable[i];
			}
			writer.WriteUInt32(offset);
		}
		else
		{
			for (int j = 0; j < (int)_glyphCount; j++)
			{
				writer.WriteUInt16((ushort)offset);
				offset += info.ShapeSizeTable[j];
			}
			writer.WriteUInt16((ushort)offset);
		}
		writer.Flush();
		writer.Stream.Position = info.TagLengthPosition;
		// Adds the code table, which is written after this: 2 bytes per glyph when wide, 1 byte
		// otherwise.
		uint tagLength = info.TagLength + (uint)(_wideCodePoint ? (2 * (int)_glyphCount) : ((int)_glyphCount));
		writer.WriteUInt32(tagLength);
		writer.Flush();
		writer.Stream.Position = position;
		if (_wideCodePoint)
		{
			for (int k = 0; k < (int)_glyphCount; k++)
			{
				writer.WriteUInt16(codeTable[k]);
			}
		}
		else
		{
			for (int l = 0; l < (int)_glyphCount; l++)
			{
				writer.WriteByte((byte)codeTable[l]);
			}
		}
		return new FontId(info.CharacterId, info.TagLengthPosition - 2, (uint)(6 + (int)tagLength));
	}

	public void WriteSpaceGlyphBitsTo(SwfWriter writer, ref WriteInfo info)
	{
		writer.WriteByte(16);
		SwfShapeRecordFlags flags = default(SwfShapeRecordFlags);
		flags.HasFillStyle0 = true;
		// A space glyph is a fixed three bytes: one byte, then a 16-bit value built from the
		// flags. The pen resets to the origin and the bounds are cleared.
		writer.WriteUInt16((ushort)((int)flags.RawByte << 2 | 2));
		info.GlyphBitCount = 0;
		info.PreviousPoint.X = 0;
		info.PreviousPoint.Y = 0;
		info.PreviousPointD.X = 0.0;
		info.PreviousPointD.Y = 0.0;
		info.ShapeSizeTable[info.GlyphIndex] = 3u;
		info.TagLength += 3u;
		info.GlyphIndex++;
		info.GlyphBounds = null;
	}

	public void StartWriteGlyphBitsTo(SwfWriter writer, ref WriteInfo info, PointD point)
	{
		writer.WriteByte(16);
		SwfShapeRecordFlags flags = default(SwfShapeRecordFlags);
		if (point.X != 0.0 || point.Y != 0.0)
		{
			flags.HasMoveTo = true;
		}
		flags.HasFillStyle0 = true;
		writer.WriteBits(flags.RawByte, 6);
		// 15 counts the bits already committed to this glyph: the 8-bit leading byte, the 6 flag
		// bits and the single bit written at the end of this method.
		info.GlyphBitCount = 15;
		if (!flags.HasMoveTo)
		{
			info.PreviousPoint.X = 0;
			info.PreviousPoint.Y = 0;
		}
		else
		{
			// Coordinates are scaled by 20480 and clamped to Int32. The write may adjust x and y,
			// and the adjusted values become the previous point used by later moves and edges.
			int x = StaticMath.ClampToInt32(20480.0 * point.X);
			int y = StaticMath.ClampToInt32(20480.0 * point.Y);
			info.GlyphBitCount += writer.Write31BitsMaxCounted(ref x, ref y);
			info.PreviousPoint.X = x;
			info.PreviousPoint.Y = y;
		}
		info.PreviousPointD = point;
		info.GlyphBounds = new RefRectD(point.X, point.Y, 0.0, 0.0);
		writer.WriteBits(1, 1);
	}

	public void WriteMoveBitsTo(SwfWriter writer, ref WriteInfo info, PointD point)
	{
		int x = StaticMath.ClampToInt32(20480.0 * point.X);
		int y = StaticMath.ClampToInt32(20480.0 * point.Y);
		// A move to the same clamped integer point writes nothing, but PreviousPointD is still
		// updated.
		if (StaticMath.ClampToInt31(x) != info.PreviousPoint.X || StaticMath.ClampToInt31(y) != info.PreviousPoint.Y)
		{
			SwfShapeRecordFlags flags = default(SwfShapeRecordFlags);
			flags.HasMoveTo = true;
			writer.WriteBits(flags.RawByte, 6);
			info.GlyphBitCount += 6 + writer.Write31BitsMaxCounted(ref x, ref y);
			info.PreviousPoint.X = x;
			info.PreviousPoint.Y = y;
		}
		info.PreviousPointD = point;
	}

	public void WriteEdgeBitsTo(SwfWriter writer, ref WriteInfo info, Edge edge)
	{
		ShapeTransform flashStandardTransform = new ShapeTransform(20480.0, 0.0, 0.0);
		// Requires StartWriteGlyphBitsTo first, since that creates GlyphBounds. The edge updates
		// PreviousPoint by reference. Its bounds use the old PreviousPointD as the start point,
		// which then moves to the edge's end.
		info.GlyphBitCount += edge.WriteBitsTo(writer, ref flashStandardTransform, ref info.PreviousPoint);
		info.GlyphBounds.Union(edge.GetBounds(info.PreviousPointD));
		info.PreviousPointD = edge.EndPoint;
	}

	public void EndWriteGlyphBitsTo(SwfWriter writer, ref WriteInfo info, out RefRectD outBounds)
	{
		writer.WriteBits(0, 6);
		writer.Align();
		// Rounds up to whole bytes: the 6 end bits plus 7 give +13. A glyph of only its 15
		// starting bits is (15 + 13) / 8 = 3 bytes.
		uint glyphSize = info.ShapeSizeTable[info.GlyphIndex] = (uint)(info.GlyphBitCount + 13) / 8u;
		info.TagLength += glyphSize;
		info.GlyphBitCount = 0;
		info.GlyphIndex++;
		outBounds = info.GlyphBounds;
		info.GlyphBounds = null;
	}
}

}
