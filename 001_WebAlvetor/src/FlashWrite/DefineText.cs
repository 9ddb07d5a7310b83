/*
 * Collects glyph runs for a static SWF text tag and writes them as DefineText, or as DefineText2
 * when any color is translucent. AddGlyph queues font character codes. EndText resolves them
 * through the font's glyph map, drops entries without a drawable index while still advancing the
 * pen, grows the bounds, and opens or extends a TextRec. Each TextRec marks the end of its glyphs
 * with an exclusive _EndGlyph index into m_Glyphs. WriteTo scales coordinates by a shared power of
 * two to fit the record fields and puts the inverse scale and the first origin in the tag matrix.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
	internal sealed class DefineText
	{
		/// <summary>
		/// Maps m_Matrix plus a ShapeTransform to a tag matrix; WriteTo calls it without a null
		/// check once any text exists.
		/// </summary>
		private ToSwfMatrixDelegate m_ToSwfMatrix;
		private RefRectD m_Bounds;
		private MatrixD m_Matrix;
		/// <summary>
		/// Transform for glyph bounds: m_Matrix when no delegate is set, otherwise the delegate's
		/// result, with an identity result stored as null so bounds skip the transform.
		/// </summary>
		private MatrixD m_Matrix2;
		private List<CharRec> m_Glyphs;
		private List<TextRec> m_Texts;

		public DefineText()
		{
			m_Glyphs = new List<CharRec>();
			m_Texts = new List<TextRec>();
		}
		public ToSwfMatrixDelegate ToSwfMatrix
		{
			get { return m_ToSwfMatrix; }
			set
			{
				if(value == m_ToSwfMatrix) return;
				m_ToSwfMatrix = value;
				if(m_ToSwfMatrix == null) {
					m_Matrix2 = m_Matrix;
				} else {
					ShapeTransform e = new ShapeTransform(1.0, 0.0, 0.0);
					m_Matrix2 = m_ToSwfMatrix(m_Matrix, ref e);
					if(m_Matrix2.IsIdentity) m_Matrix2 = null;
				}
			}
		}
		public bool IsEmpty
		{ get { return m_Glyphs.Count <= 0 && !(m_Texts.Count > 0); } }
		public RefRectD Bounds
		{ get { return m_Bounds; } }
		public MatrixD Matrix
		{
			get { return m_Matrix; }
			set
			{
				if((object)value == (object)m_Matrix) return;
				m_Matrix = value;
				if(m_ToSwfMatrix == null) {
					m_Matrix2 = m_Matrix;
				} else {
					ShapeTransform e = new ShapeTransform(1.0, 0.0, 0.0);
					m_Matrix2 = m_ToSwfMatrix(m_Matrix, ref e);
					if(m_Matrix2.IsIdentity) m_Matrix2 = null;
				}
			}
		}

		public int TextCount
		{ get { return m_Texts.Count; } }
		public int CurrentGlyphCount
		{ get { return m_Texts.Count <= 0 ? m_Glyphs.Count : m_Glyphs.Count - m_Texts[m_Texts.Count - 1]._EndGlyph; } }
		public PointD StartPoint
		{ get { return m_Texts.Count <= 0 ? new PointD() : m_Texts[0].Point; } }
		public double CurrentEndY
		{ get { return m_Texts.Count <= 0 ? 0.0 : m_Texts[m_Texts.Count - 1].Point.Y; } }
		public double CurrentEndX
		{ get { return m_Texts.Count <= 0 ? 0.0 : m_Texts[m_Texts.Count - 1].EndX; } }

		/// <summary>
		/// With keepsDelegate, m_Matrix2 is rebuilt from the delegate's result for a null matrix.
		/// </summary>
		public void Clear(bool keepsDelegate)
		{
			if(!keepsDelegate) m_ToSwfMatrix = null;
			m_Bounds = null;
			m_Matrix = null;
			if(m_ToSwfMatrix == null)
				m_Matrix2 = null;
			else {
				ShapeTransform p = new ShapeTransform(1.0, 0.0, 0.0);
				m_Matrix2 = m_ToSwfMatrix(null, ref p);
				if(m_Matrix2.IsIdentity) m_Matrix2 = null;
			}
			m_Glyphs.Clear();
			m_Texts.Clear();
		}
		/// <summary>
		/// X is not compared: EndText joins a run at another X to the last record by widening the
		/// previous glyph's advance.
		/// </summary>
		public bool NeedsRecord(Argb color, SwfFont font, double fontHeight, double y)
		{
			if(m_Texts.Count <= 0) return true;
			TextRec textRec = m_Texts[m_Texts.Count - 1];
			return textRec._Font.Id != font.Id.Id
				|| textRec.Color != color
				|| textRec.FontHeight != fontHeight
				|| textRec.Point.Y != y;
		}
		public void AddGlyph(uint fontCh)
		{
			m_Glyphs.Add(new CharRec(fontCh, default(double)));
		}
		/// <summary>
		/// Resolves the glyphs queued since the last EndText for a run at point and returns the pen
		/// X after them in outX. Each advance is fontHeight/1000 * AdvanceWidth + charSpacing, plus
		/// wordSpacing for spaces; for example, height 12, width 500 and spacing 1 give an advance
		/// of 7.
		/// </summary>
		public void EndText(Argb color, SwfFont font, double fontHeight, double charSpacing, double wordSpacing, PointD point, out double outX)
		{
			outX = point.X;
			double scale = fontHeight / 1000.0;
			int start = m_Texts.Count <= 0 ? 0 : m_Texts[m_Texts.Count - 1]._EndGlyph;
			int count = m_Glyphs.Count;
			int index = start;
			SwfGlyph swfGlyph;
			// Glyphs whose Index is 65535 or more are not kept; only their advance counts. If no
			// queued glyph is drawable, all of them are removed and no record changes.
			while(true) {
				if(index >= count) {
					m_Glyphs.RemoveRange(start, index - start);
					return;
				}
				CharRec charRec = m_Glyphs[index];
				swfGlyph = font.GlyphMap[charRec._FontCh];
				if(swfGlyph.Index < 65535) break;
				outX += scale * swfGlyph.AdvanceWidth + charSpacing;
				if(swfGlyph.IsSpace) outX += wordSpacing;
				index++;
			}
			// Glyph bounds are multiplied by fontHeight, not fontHeight/1000, placed at the pen X
			// and baseline, and passed through m_Matrix2 when it is set.
			if(swfGlyph.Bounds != null) {
				double x = outX + fontHeight * swfGlyph.Bounds.X;
				double y = point.Y + fontHeight * swfGlyph.Bounds.Y;
				double width = fontHeight * swfGlyph.Bounds.Width;
				double height = fontHeight * swfGlyph.Bounds.Height;
				if(m_Matrix2 != null) m_Matrix2.GetRectBounds(x, y, width, height, out x, out y, out width, out height);
				if(m_Bounds == null) {
					m_Bounds = new RefRectD(x, y, width, height);
				} else {
					m_Bounds.Union(x, y, width, height);
				}
			}
			// Overwrites the queued entry, so _FontCh now holds the glyph index.
			CharRec rec = m_Glyphs[index];
			rec._FontCh = swfGlyph.Index;
			rec._Advance = scale * swfGlyph.AdvanceWidth + charSpacing;
			if(swfGlyph.IsSpace) rec._Advance += wordSpacing;
			m_Glyphs[index] = rec;
			double endX = outX + rec._Advance;
			// Removes skipped glyphs so the kept ones stay contiguous; count and index shift with
			// the shortened list.
			if(start < index) {
				m_Glyphs.RemoveRange(start, index - start);
				count -= index - start;
				index = start;
			}
			// Same scan for the rest of the run: skipped glyphs add only to endX and are removed
			// after each kept glyph or at the end.
			while(true) {
				start = ++index;
				while(index < count) {
					rec = m_Glyphs[index];
					swfGlyph = font.GlyphMap[rec._FontCh];
					if(swfGlyph.Index < 65535) break;
					endX += scale * swfGlyph.AdvanceWidth + charSpacing;
					if(swfGlyph.IsSpace) endX += wordSpacing;
					index++;
				}
				if(index >= count) break;
				if(swfGlyph.Bounds != null) {
					double x = endX + fontHeight * swfGlyph.Bounds.X;
					double y = point.Y + fontHeight * swfGlyph.Bounds.Y;
					double width = fontHeight * swfGlyph.Bounds.Width;
					double height = fontHeight * swfGlyph.Bounds.Height;
					if(m_Matrix2 != null) m_Matrix2.GetRectBounds(x, y, width, height, out x, out y, out width, out height);
					if(m_Bounds == null) {
						m_Bounds = new RefRectD(x, y, width, height);
					} else {
						m_Bounds.Union(x, y, width, height);
					}
				}
				rec._FontCh = swfGlyph.Index;
				rec._Advance = scale * swfGlyph.AdvanceWidth + charSpacing;
				if(swfGlyph.IsSpace) rec._Advance += wordSpacing;
				m_Glyphs[index] = rec;
				endX += rec._Advance;
				if(start < index) {
					m_Glyphs.RemoveRange(start, index - start);
					count -= index - start;
					index = start;
				}
			}
			if(start < index) {
				m_Glyphs.RemoveRange(start, index - start);
				count -= index - start;
			}
			// A new record starts at outX, the X of the first kept glyph. Otherwise the last
			// record's final glyph absorbs the gap in its advance; for example, EndX 100 and outX
			// 112 add 12, so no X field is needed.
			if(NeedsRecord(color, font, fontHeight, point.Y)) {
				point.X = outX;
				m_Texts.Add(new TextRec(font.Id, color, point, endX, fontHeight, count));
			} else {
				TextRec textRec = m_Texts[m_Texts.Count - 1];
				rec = m_Glyphs[textRec._EndGlyph - 1];
				rec._Advance += outX - textRec.EndX;
				m_Glyphs[textRec._EndGlyph - 1] = rec;
				textRec.EndX = endX;
				textRec._EndGlyph = count;
				m_Texts[m_Texts.Count - 1] = textRec;
			}
			outX = endX;
		}

		public VisualId WriteTo(SwfWriter writer, ushort characterId)
		{
			uint length;
			// Empty tag: a zero rect, an identity matrix, zero bit widths and the end byte. The 5
			// is the character id plus those three bytes, and the returned range counts a 2-byte
			// header.
			if(m_Texts.Count <= 0) {
				SwfMatrix matrix = default(SwfMatrix); matrix.SetIdentity();
				length = 5 + SwfWriter.GetRectByteCount(0, 0, 0, 0) + SwfWriter.GetMatrixByteCount(ref matrix);
				writer.WriteTagHeader(length, SwfTagType.DefineText);
				writer.WriteUInt16(characterId);
				writer.WriteRect(0, 0, 0, 0);
				writer.WriteMatrix(ref matrix);
				writer.WriteByte(0);
				writer.WriteByte(0);
				writer.WriteByte(0);
				return new VisualId(characterId, writer.Position - (2 + length), 2 + length);
			}
			double originX = 0;
			double originY = 0;
			int lastDefTextRec = 1;
			uint maxCharIndex = 0;
			double maxAdvance = 0;
			double minAdvance = 0;
			double maxDelta = 0;
			double minDelta = 0;
			double maxFontHeight = 0;
			int glyphEndIndex = 0;
			int count = m_Texts.Count;
			// First pass: chooses DefineText2 if any alpha is below 255, takes the first point as
			// the origin, and gathers the ranges of point offsets, font heights, glyph indices and
			// advances.
			for(int i = 0; i < count; i++) {
				TextRec current = m_Texts[i];
				if(lastDefTextRec <= 1 && current.Color.A < 255) lastDefTextRec = 2;
				if(i > 0) {
					StaticMath.GetMaxForBitCount(ref maxDelta, ref minDelta, current.Point.X - originX);
					StaticMath.GetMaxForBitCount(ref maxDelta, ref minDelta, current.Point.Y - originY);
				} else {
					originX = current.Point.X;
					originY = current.Point.Y;
				}
				if(current.FontHeight > maxFontHeight) maxFontHeight = current.FontHeight;
				for(; glyphEndIndex < current._EndGlyph; glyphEndIndex++) {
					CharRec charRec = m_Glyphs[glyphEndIndex];
					if(charRec._FontCh > maxCharIndex) maxCharIndex = charRec._FontCh;
					StaticMath.GetMaxForBitCount(ref maxAdvance, ref minAdvance, charRec._Advance);
				}
			}
			int glyphIndexBitCount = SwfWriter.GetBitCountUnsigned(maxCharIndex);
			double advanceBitCount = StaticMath.GetBitCount(maxAdvance, minAdvance);
			double deltaBitCount = StaticMath.GetBitCount(maxDelta, minDelta);
			double fontHeightBitCount = StaticMath.GetBitCountUnsigned(maxFontHeight);
			// Power-of-two scale that fits offsets and heights into 16 bits and advances into 32,
			// at most 128x. For example, offsets needing 20 bits give shift 4 and recMult 1/16.
			double shift = Math.Max(-7.0, Math.Max(advanceBitCount - 32.0, Math.Max(deltaBitCount, fontHeightBitCount) - 16.0));
			double recMult = Math.Pow(0.5, shift);
			// Length 63 selects the long header; the 32-bit length written next is a placeholder
			// patched at the end.
			writer.WriteTagHeader(63, lastDefTextRec < 2 ? SwfTagType.DefineText : SwfTagType.DefineText2);
			long dataStart = writer.Position;
			writer.WriteUInt32(0);
			writer.WriteUInt16(characterId);
			// The tag matrix undoes the scale and origin that the records apply through the
			// transform built below.
			ShapeTransform shapeTransform = new ShapeTransform(1.0 / recMult, originX, originY);
			SwfMatrix matrix2 = new SwfMatrix(m_ToSwfMatrix(m_Matrix, ref shapeTransform));
			// The 5 counts the character id, both bit-width bytes and the end byte.
			length = 5 + writer.WriteClampedRect(m_Bounds ?? new RefRectD()) + writer.WriteMatrix(ref matrix2);
			writer.WriteByte((byte)glyphIndexBitCount);
			byte advanceBits = StaticMath.ClampToByte(advanceBitCount - shift);
			if(advanceBits <= 0) advanceBits = 1;
			writer.WriteByte(advanceBits);
			shapeTransform = new ShapeTransform(recMult, -originX, -originY);
			int lastX = 0;
			short lastY = 0;
			Argb lastColor = default(Argb);
			ushort lastFontId = 0;
			ushort lastFontHeight = 0;
			int glyphStartRec = 0;
			for(int i = 0; i < count; i++) {
				TextRec textRec = m_Texts[i];
				SwfTextRecordFlags flags = default(SwfTextRecordFlags);
				flags.IsRecord = true;
				ushort fontHeight = StaticMath.ClampToUInt16(recMult * textRec.FontHeight);
				if(i <= 0 || fontHeight != lastFontHeight || textRec._Font.Id != lastFontId) {
					lastFontHeight = fontHeight;
					lastFontId = textRec._Font.Id;
					flags.HasFont = true;
				}
				if(i <= 0 || textRec.Color != lastColor) {
					lastColor = textRec.Color;
					flags.HasColor = true;
				}
				// lastX follows the pen through the written advances, so X is emitted only when a
				// record does not start where the previous glyphs ended.
				int x = StaticMath.ClampToInt32(shapeTransform.TransformX(textRec.Point.X));
				if(x != lastX) {
					lastX = x;
					flags.HasX = true;
				}
				short y = StaticMath.ClampToInt16(shapeTransform.TransformY(textRec.Point.Y));
				if(y != lastY) {
					lastY = y;
					flags.HasY = true;
				}
				writer.WriteByte(flags.RawByte);
				// Counts the flags byte and the glyph-count byte written after the style fields.
				length += 2;
				if(flags.HasFont) {
					writer.WriteUInt16(lastFontId);
					length += 2;
				}
				if(flags.HasColor) {
					if(lastDefTextRec < 2) {
						writer.WriteRgb(lastColor);
						length += 3;
					} else {
						writer.WriteRgba(lastColor);
						length += 4;
					}
				}
				if(flags.HasX) {
					writer.WriteInt16(StaticMath.ClampToInt16((float)lastX));
					length += 2;
				}
				if(flags.HasY) {
					writer.WriteInt16(lastY);
					length += 2;
				}
				if(flags.HasFont) {
					writer.WriteUInt16(lastFontHeight);
					length += 2;
				}
				writer.WriteByte((byte)(textRec._EndGlyph - glyphStartRec >= 0xff ? 0xff : textRec._EndGlyph - glyphStartRec));
				int totalBitCount = glyphIndexBitCount + advanceBits;
				int byteCount = 0;
				byte byteElements = 0xff;
				// Glyphs are written as bit fields of index and signed advance. After 255 glyphs
				// the bits are aligned and a record with flags 0x80 (no style changes) continues
				// the run. byteCount counts bits: three 18-bit glyphs take 54 bits, padded to 7
				// bytes.
				for(; glyphStartRec < textRec._EndGlyph; glyphStartRec++) {
					if(byteElements <= 0) {
						byteElements = 0xff;
						writer.Align();
						length += 2 + (uint)(byteCount + 7) / 8;
						byteCount = 0;
						writer.WriteByte(0x80);
						writer.WriteByte((byte)(textRec._EndGlyph - glyphStartRec >= 0xff ? 0xff : textRec._EndGlyph - glyphStartRec));
					}
					CharRec charRec = m_Glyphs[glyphStartRec];
					writer.WriteBits((int)charRec._FontCh, glyphIndexBitCount);
					int advance = StaticMath.ClampToInt(recMult * charRec._Advance, advanceBits);
					writer.WriteBits(advance, advanceBits);
					lastX += advance;
					byteCount += totalBitCount;
					byteElements--;
				}
				writer.Align();
				length += (uint)(byteCount + 7) / 8;
			}
			// Patches in the real body length; the returned range adds the 2-byte code and the
			// 4-byte length.
			writer.WriteByte(0);
			writer.WriteUInt32At(dataStart, length);
			return new VisualId(characterId, dataStart - 2, 6 + length);
		}

		/// <summary>
		/// _FontCh holds a font character code until EndText, then a glyph index; _Advance is in
		/// text units.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct CharRec
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public uint _FontCh;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _Advance;

			public CharRec(uint fontCh, double advance)
			{
				_FontCh = fontCh;
				_Advance = advance;
			}
		}

		/// <summary>
		/// A record's glyphs run from the previous _EndGlyph (or 0) up to, but not including, its
		/// own. Point.X is its first kept glyph, and EndX is the pen after its last.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct TextRec
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public FontId _Font;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Argb Color;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PointD Point;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double EndX;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double FontHeight;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int _EndGlyph;

			public TextRec(FontId font, Argb color, PointD point, double endX, double fontHeight, int endGlyph)
			{
				_Font = font;
				Color = color;
				Point = point;
				EndX = endX;
				FontHeight = fontHeight;
				_EndGlyph = endGlyph;
			}
		}
	}
}
