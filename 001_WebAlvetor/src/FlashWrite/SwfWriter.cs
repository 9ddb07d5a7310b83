/*
 * Serializes values into a byte stream: little-endian integers, colours, UTF-8 strings, tag
 * headers that pack a 10-bit type and a 6-bit length, and most-significant-bit-first bit fields
 * for rectangles, matrices and colour transforms. Byte writes and bit writes share an 80-byte
 * staging buffer. byteCount counts the finished bytes in it, and pendingBits counts the bits
 * already used in the next, partial byte. The buffer goes to the stream when a write would
 * overflow it, on Flush, and before writes that go to the stream directly. Patching by absolute
 * offset, rewinding and tag comparison all work across the boundary between flushed and
 * still-buffered bytes.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.IO;
using System.Text;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.FlashWrite {
	internal sealed class SwfWriter {
		private Stream stream;
		/// <summary>
		/// Bytes 0–79 hold output not yet written to the stream, because ReserveBytes and
		/// ReserveBits keep output below offset 80. Bytes from 80 on are scratch space that
		/// WriteInt16At and WriteInt32At use to write one value straight to the stream.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// Number of complete bytes in buffer; it is also the index of the partially filled byte
		/// whenever pendingBits is non-zero.
		/// </summary>
		private int byteCount;
		/// <summary>
		/// Bits (0–7) already filled, from the high end, in buffer[byteCount]. Byte-level writes
		/// ignore it, so after bit writes Align must come first, or the partial byte is
		/// overwritten.
		/// </summary>
		private int pendingBits;
		public SwfWriter(Stream stream) {
			if (!stream.CanWrite) {
				// Only writability is checked, and the constructor throws before any field is set.
				throw new ArgumentException(am.bkj(1512701284), am.bkj(1512701255));
			}
			this.stream = stream;
			this.buffer = new byte[88];
		}
		/// <summary>
		/// Logical write offset: the stream position plus the complete buffered bytes; bits in a
		/// partial byte are not counted until Align.
		/// </summary>
		public long Position => this.stream.Position + (long)this.byteCount;
		public Stream Stream => this.stream;
		/// <summary>
		/// Compares two tags already written, byte by byte, in the stream's own array, so the
		/// stream must be a MemoryStream or the cast throws. Lengths and header bytes must match.
		/// After that, bytes 2–3 (short header) or bytes 6–7 (long header) are skipped, so tags
		/// that differ only there compare equal.
		/// </summary>
		public bool DefineTagsEqual(CharacterId id0, CharacterId id1) {
			if (id0.TagLength != id1.TagLength) {
				return false;
			}
			MemoryStream memoryStream = (MemoryStream)this.stream;
			// Flush so that both tags lie wholly in the MemoryStream's array and none of their
			// bytes are still in buffer.
			if (this.byteCount > 0) {
				this.FlushBuffer();
			}
			byte[] data = memoryStream.GetBuffer();
			long position0 = id0.TagPosition;
			long position1 = id1.TagPosition;
			if (data[position0] != data[position1] || data[position0 + 1L] != data[position1 + 1L]) {
				return false;
			}
			uint index;
			// The low 6 bits of the first header byte hold the short length. 63 marks the long
			// form, whose 32-bit length follows in bytes 2–5; those bytes must match as well.
			if ((data[position0] & 63) != 63) {
				index = 4u;
			} else {
				if (data[position0 + 2L] != data[position1 + 2L] || data[position0 + 3L] != data[position1 + 3L] || data[position0 + 4L] != data[position1 + 4L] || data[position0 + 5L] != data[position1 + 5L]) {
					return false;
				}
				index = 8u;
			}
			uint tagLength = id0.TagLength;
			while (index < tagLength) {
				if (data[position0 + (long)((ulong)index)] != data[position1 + (long)((ulong)index)]) {
					return false;
				}
				index += 1u;
			}
			return true;
		}
		/// <summary>
		/// Discards the last count bytes of output. If they are all still buffered, only byteCount
		/// drops. Otherwise the buffer is dropped and the stream is rewound by the remainder; for
		/// example, byteCount 3 and count 5 seek back 2 bytes. pendingBits is left unchanged.
		/// </summary>
		public void SeekBack(uint count) {
			if ((ulong)count <= (ulong)((long)this.byteCount)) {
				this.byteCount -= (int)count;
				return;
			}
			this.stream.Seek((long)this.byteCount - (long)((ulong)count), SeekOrigin.Current);
			this.byteCount = 0;
		}
		public void WriteUInt16At(long pos, ushort v) {
			this.WriteInt16At(pos, (short)v);
		}
		/// <summary>
		/// Overwrites two bytes at an absolute offset. If pos is at or past the stream position,
		/// the bytes are still in buffer at offset pos minus position. If pos is before it, they
		/// are written through the scratch area at 80, and the stream position is restored
		/// afterwards.
		/// </summary>
		public void WriteInt16At(long pos, short v) {
			long position = this.stream.Position;
			if (pos >= position) {
				this.PutInt16((int)(pos - position), v);
				return;
			}
			// The value straddles the flushed/buffered boundary, so flush first; both bytes are
			// then in the stream and can be patched there.
			if (pos + 2L > position) {
				this.FlushBuffer();
				position = this.stream.Position;
			}
			this.stream.Position = pos;
			this.PutInt16(80, v);
			this.stream.Write(this.buffer, 80, 2);
			this.stream.Position = position;
		}
		public void WriteUInt32At(long pos, uint v) {
			this.WriteInt32At(pos, (int)v);
		}
		public void WriteInt32At(long pos, int v) {
			long position = this.stream.Position;
			if (pos >= position) {
				this.PutInt32((int)(pos - position), v);
				return;
			}
			if (pos + 4L > position) {
				this.FlushBuffer();
				position = this.stream.Position;
			}
			this.stream.Position = pos;
			this.PutInt32(80, v);
			this.stream.Write(this.buffer, 80, 4);
			this.stream.Position = position;
		}
		/// <summary>
		/// Patches a short-form tag header in place; tagLength must fit in 6 bits, or it spills
		/// into the type bits.
		/// </summary>
		public void WriteTagHeaderAt(long pos, uint tagLength, SwfTagType tagType) {
			this.WriteInt16At(pos, (short)(tagLength | (uint)((ushort)tagType << 6)));
		}
		/// <summary>
		/// Closes a partial byte by counting it as complete. Its unused low bits are already zero,
		/// because PutBits assigns, rather than ORs, the first bits of each new byte.
		/// </summary>
		public void Align() {
			if (this.pendingBits > 0) {
				this.pendingBits = 0;
				this.byteCount++;
			}
		}
		/// <summary>
		/// Pushes buffered bytes to the stream; the stream itself is not flushed here.
		/// </summary>
		public void Flush() {
			this.Align();
			if (this.byteCount > 0) {
				this.FlushBuffer();
			}
		}
		/// <summary>
		/// Folds into a running Adler-32 value only the bytes still in buffer. Bytes already in the
		/// stream and pending bits are not included.
		/// </summary>
		public uint AddBufferedAdler(uint adler) {
			if (this.byteCount > 0) {
				adler = Adler32.Add(adler, this.buffer, 0, this.byteCount);
			}
			return adler;
		}
		public void WriteByte(byte v) {
			this.ReserveBytes(1u);
			this.buffer[this.byteCount] = v;
			this.byteCount++;
		}
		public void WriteUInt16(ushort v) {
			this.WriteInt16((short)v);
		}
		public void WriteInt16(short v) {
			this.ReserveBytes(2u);
			this.PutInt16(this.byteCount, v);
			this.byteCount += 2;
		}
		public void WriteUInt32(uint v) {
			this.WriteInt32((int)v);
		}
		public void WriteInt32(int v) {
			this.ReserveBytes(4u);
			this.PutInt32(this.byteCount, v);
			this.byteCount += 4;
		}
		public void WriteUInt32BigEndian(uint v) {
			this.WriteInt32BitEndian((int)v);
		}
		/// <summary>
		/// Stores the most significant byte first, unlike WriteInt32.
		/// </summary>
		public void WriteInt32BitEndian(int v) {
			this.ReserveBytes(4u);
			this.PutInt32BigEndian(this.byteCount, v);
			this.byteCount += 4;
		}
		public void WriteSingle(float v) {
			this.ReserveBytes(4u);
			// Reinterprets the float's bits as an int, so they are stored little-endian the same
			// way WriteInt32 stores them.
			byte[] bytes = BitConverter.GetBytes(v);
			this.PutInt32(this.byteCount, BitConverter.ToInt32(bytes, 0));
			this.byteCount += 4;
		}
		public void WriteDouble(double v) {
			this.ReserveBytes(8u);
			// PutInt64 stores the high 32 bits first and then the low 32 bits, each half
			// little-endian.
			this.PutInt64(this.byteCount, BitConverter.DoubleToInt64Bits(v));
			this.byteCount += 8;
		}
		/// <summary>
		/// Type goes in the top 10 bits and length in the low 6. For example, type 9 with length 3
		/// gives 0x0243, stored as bytes 43 02. tagLength must fit in 6 bits; 63 is the value
		/// DefineTagsEqual treats as the long-form marker.
		/// </summary>
		public void WriteTagHeader(uint tagLength, SwfTagType tagType) {
			this.WriteInt16((short)(tagLength | (uint)((ushort)tagType << 6)));
		}
		public void WriteRgb(Argb v) {
			this.WriteRgb(v.R, v.G, v.B);
		}
		public void WriteRgb(byte r, byte g, byte b) {
			this.ReserveBytes(3u);
			this.buffer[this.byteCount] = r;
			this.buffer[this.byteCount + 1] = g;
			this.buffer[this.byteCount + 2] = b;
			this.byteCount += 3;
		}
		public void WriteRgba(Argb v) {
			this.WriteRgba(v.R, v.G, v.B, v.A);
		}
		public void WriteRgba(byte r, byte g, byte b, byte a) {
			this.ReserveBytes(4u);
			this.buffer[this.byteCount] = r;
			this.buffer[this.byteCount + 1] = g;
			this.buffer[this.byteCount + 2] = b;
			this.buffer[this.byteCount + 3] = a;
			this.byteCount += 4;
		}
		public static uint GetRectByteCount(ref RectI v) {
			return SwfWriter.GetRectByteCount(v.Left, v.Top, v.Right, v.Bottom);
		}
		/// <summary>
		/// Predicts WriteRect's byte count without writing anything. It counts a 5-bit size plus
		/// four fields of at most 31 bits each, rounded up; the 12 is the 5 size bits plus 7 for
		/// rounding. For (0,0,11000,8000), 11000 needs 15 signed bits, giving (60+12)/8 = 9 bytes.
		/// </summary>
		public static uint GetRectByteCount(int x0, int y0, int x1, int y1) {
			int bits = Math.Max(SwfWriter.GetBitCount(x0), Math.Max(SwfWriter.GetBitCount(y0), Math.Max(SwfWriter.GetBitCount(x1), SwfWriter.GetBitCount(y1))));
			return (uint)(4 * Math.Min(31, bits) + 12) / 8u;
		}
		/// <summary>
		/// Transforms the corners and clamps them to Int32. Which corner becomes left or top is
		/// chosen from the sign of the untransformed Width and Height.
		/// </summary>
		public uint WriteClampedRect(RefRectD v, ref ShapeTransform transform) {
			if (transform.IsIdentity) {
				return this.WriteClampedRect(v);
			}
			int first = StaticMath.ClampToInt32(transform.TransformX(v.X));
			int right = StaticMath.ClampToInt32(transform.TransformX(v.X + v.Width));
			int left;
			int bottom;
			if (v.Width < 0.0) {
				left = right;
				right = first;
			} else {
				left = first;
			}
			first = StaticMath.ClampToInt32(transform.TransformY(v.Y));
			bottom = StaticMath.ClampToInt32(transform.TransformY(v.Y + v.Height));
			int top;
			if (v.Height < 0.0) {
				top = bottom;
				bottom = first;
			} else {
				top = first;
			}
			return this.WriteRect(left, top, right, bottom);
		}
		/// <summary>
		/// Normalizes a negative width or height so that left ≤ right and top ≤ bottom; for
		/// example, X 10 with Width -4 gives left 6 and right 10.
		/// </summary>
		public uint WriteClampedRect(RefRectD v) {
			double left;
			double top;
			double right;
			if (v.Width < 0.0) {
				left = v.X + v.Width;
				right = v.X;
			} else {
				left = v.X;
				right = v.X + v.Width;
			}
			double bottom;
			if (v.Height < 0.0) {
				top = v.Y + v.Height;
				bottom = v.Y;
			} else {
				top = v.Y;
				bottom = v.Y + v.Height;
			}
			return this.WriteClampedRect(left, top, right, bottom);
		}
		public uint WriteClampedRect(double x0, double y0, double x1, double y1) {
			return this.WriteRect(StaticMath.ClampToInt32(x0), StaticMath.ClampToInt32(y0), StaticMath.ClampToInt32(x1), StaticMath.ClampToInt32(y1));
		}
		public uint WriteRect(ref RectI v) {
			return this.WriteRect(v.Left, v.Top, v.Right, v.Bottom);
		}
		/// <summary>
		/// A 5-bit size comes first, then the fields in the order x0, x1, y0, y1. Coordinates whose
		/// GetBitCount exceeds 31 are clamped to 31-bit values. The method ends byte-aligned and
		/// returns the byte count that GetRectByteCount predicts.
		/// </summary>
		public uint WriteRect(int x0, int y0, int x1, int y1) {
			int bits = Math.Max(SwfWriter.GetBitCount(x0), Math.Max(SwfWriter.GetBitCount(y0), Math.Max(SwfWriter.GetBitCount(x1), SwfWriter.GetBitCount(y1))));
			int totalBits = 5 + 4 * Math.Min(31, bits);
			this.ReserveBits(totalBits);
			if (bits <= 31) {
				this.PutBits(bits, 5);
				this.PutBits(x0, bits);
				this.PutBits(x1, bits);
				this.PutBits(y0, bits);
				this.PutBits(y1, bits);
			} else {
				this.PutBits(31, 5);
				this.WriteClamped31(x0);
				this.WriteClamped31(x1);
				this.WriteClamped31(y0);
				this.WriteClamped31(y1);
			}
			this.Align();
			return (uint)(totalBits + 7) / 8u;
		}
		/// <summary>
		/// Must stay in step with the size calculation in WriteMatrix.
		/// </summary>
		public static uint GetMatrixByteCount(ref SwfMatrix v) {
			int translateBits = Math.Max(SwfWriter.GetBitCount(v.TranslateX), SwfWriter.GetBitCount(v.TranslateY));
			int totalBits = 7 + 2 * Math.Min(31, translateBits);
			int rotateBits = Math.Max(v.RotateSkew0.IsZero ? 0 : SwfWriter.GetBitCount(v.RotateSkew0.RawInt32), v.RotateSkew1.IsZero ? 0 : SwfWriter.GetBitCount(v.RotateSkew1.RawInt32));
			if (rotateBits > 0) {
				totalBits += 5 + 2 * Math.Min(31, rotateBits);
			}
			int scaleBits = v.ScaleX.IsOne && v.ScaleY.IsOne ? 0 : Math.Max(SwfWriter.GetBitCount(v.ScaleX.RawInt32), SwfWriter.GetBitCount(v.ScaleY.RawInt32));
			if (scaleBits > 0) {
				totalBits += 5 + 2 * Math.Min(31, scaleBits);
			}
			return (uint)(totalBits + 7) / 8u;
		}
		/// <summary>
		/// Optional scale and rotate/skew groups each carry a presence bit and a 5-bit size; a
		/// mandatory translate group with its own 5-bit size follows. The base 7 bits are two
		/// presence bits plus the translate size. For example, unit scale, no rotation and
		/// translate (100,-50) need 8 bits per value: 7+16 = 23 bits, 3 bytes.
		/// </summary>
		public uint WriteMatrix(ref SwfMatrix v) {
			int translateBits = Math.Max(SwfWriter.GetBitCount(v.TranslateX), SwfWriter.GetBitCount(v.TranslateY));
			int totalBits = 7 + 2 * Math.Min(31, translateBits);
			int rotateBits = Math.Max(v.RotateSkew0.IsZero ? 0 : SwfWriter.GetBitCount(v.RotateSkew0.RawInt32), v.RotateSkew1.IsZero ? 0 : SwfWriter.GetBitCount(v.RotateSkew1.RawInt32));
			if (rotateBits > 0) {
				totalBits += 5 + 2 * Math.Min(31, rotateBits);
			}
			int scaleBits = v.ScaleX.IsOne && v.ScaleY.IsOne ? 0 : Math.Max(SwfWriter.GetBitCount(v.ScaleX.RawInt32), SwfWriter.GetBitCount(v.ScaleY.RawInt32));
			if (scaleBits > 0) {
				totalBits += 5 + 2 * Math.Min(31, scaleBits);
			}
			this.ReserveBits(totalBits);
			// Writing 32 | n in 6 bits emits a set presence bit followed by the 5-bit size; 63 is
			// the same with size 31, used for clamped values.
			if (scaleBits > 0) {
				if (scaleBits <= 31) {
					this.PutBits((int)(32u | (uint)scaleBits), 6);
					this.PutBits(v.ScaleX.RawInt32, scaleBits);
					this.PutBits(v.ScaleY.RawInt32, scaleBits);
				} else {
					this.PutBits(63, 6);
					this.WriteClamped31(v.ScaleX.RawInt32);
					this.WriteClamped31(v.ScaleY.RawInt32);
				}
			}
			if (rotateBits > 0) {
				if (rotateBits <= 31) {
					// With no scale group, the 7-bit write adds a leading zero, which serves as
					// the cleared scale presence bit.
					this.PutBits((int)(32u | (uint)rotateBits), (scaleBits > 0) ? 6 : 7);
					this.PutBits(v.RotateSkew0.RawInt32, rotateBits);
					this.PutBits(v.RotateSkew1.RawInt32, rotateBits);
				} else {
					this.PutBits(63, (scaleBits > 0) ? 6 : 7);
					this.WriteClamped31(v.RotateSkew0.RawInt32);
					this.WriteClamped31(v.RotateSkew1.RawInt32);
				}
			}
			if (translateBits <= 31) {
				// The translate size is widened with leading zeros for the presence bits not yet
				// written: 5 bits if rotate was written, 6 if only scale was, 7 if neither.
				this.PutBits(translateBits, (rotateBits > 0) ? 5 : ((scaleBits > 0) ? 6 : 7));
				this.PutBits(v.TranslateX, translateBits);
				this.PutBits(v.TranslateY, translateBits);
			} else {
				this.PutBits(31, (rotateBits > 0) ? 5 : ((scaleBits > 0) ? 6 : 7));
				this.WriteClamped31(v.TranslateX);
				this.WriteClamped31(v.TranslateY);
			}
			this.Align();
			return (uint)(totalBits + 7) / 8u;
		}
		public static uint GetRgbaTransformByteCount(ref SwfRgbaTransform v) {
			// Must stay in step with the size calculation in WriteRgbaTransform.
			int scaleBits = (v.ScaleRed.IsOne && v.ScaleGreen.IsOne && v.ScaleBlue.IsOne && v.ScaleAlpha.IsOne) ? 0 : Math.Max(SwfWriter.GetBitCount(v.ScaleRed.RawInt16), Math.Max(SwfWriter.GetBitCount(v.ScaleGreen.RawInt16), Math.Max(SwfWriter.GetBitCount(v.ScaleBlue.RawInt16), SwfWriter.GetBitCount(v.ScaleAlpha.RawInt16))));
			int translateBits = (v.TranslateRed == 0 && v.TranslateGreen == 0 && v.TranslateBlue == 0 && v.TranslateAlpha == 0) ? 0 : Math.Max(SwfWriter.GetBitCount(v.TranslateRed), Math.Max(SwfWriter.GetBitCount(v.TranslateGreen), Math.Max(SwfWriter.GetBitCount(v.TranslateBlue), SwfWriter.GetBitCount(v.TranslateAlpha))));
			int bits = Math.Min(15, Math.Max(scaleBits, translateBits));
			int totalBits = 6;
			if (scaleBits > 0) {
				totalBits += 4 * bits;
			}
			if (translateBits > 0) {
				totalBits += 4 * bits;
			}
			return (uint)(totalBits + 7) / 8u;
		}
		/// <summary>
		/// A 6-bit header (add flag, multiply flag, 4-bit size) is followed by four multipliers
		/// and/or four offsets, all using one size capped at 15. For example, unit scales with
		/// offsets (10,0,0,0) give size 5 and header 37: 6+20 = 26 bits, 4 bytes.
		/// </summary>
		public uint WriteRgbaTransform(ref SwfRgbaTransform v) {
			int scaleBits = (v.ScaleRed.IsOne && v.ScaleGreen.IsOne && v.ScaleBlue.IsOne && v.ScaleAlpha.IsOne) ? 0 : Math.Max(SwfWriter.GetBitCount(v.ScaleRed.RawInt16), Math.Max(SwfWriter.GetBitCount(v.ScaleGreen.RawInt16), Math.Max(SwfWriter.GetBitCount(v.ScaleBlue.RawInt16), SwfWriter.GetBitCount(v.ScaleAlpha.RawInt16))));
			int translateBits = (v.TranslateRed == 0 && v.TranslateGreen == 0 && v.TranslateBlue == 0 && v.TranslateAlpha == 0) ? 0 : Math.Max(SwfWriter.GetBitCount(v.TranslateRed), Math.Max(SwfWriter.GetBitCount(v.TranslateGreen), Math.Max(SwfWriter.GetBitCount(v.TranslateBlue), SwfWriter.GetBitCount(v.TranslateAlpha))));
			int bits = Math.Min(15, Math.Max(scaleBits, translateBits));
			int totalBits = 6;
			if (scaleBits > 0) {
				totalBits += 4 * bits;
			}
			if (translateBits > 0) {
				totalBits += 4 * bits;
			}
			this.ReserveBits(totalBits);
			// Flag 32 lands in the header's first bit and 16 in its second, above the 4-bit size.
			int flags = bits;
			if (scaleBits > 0) {
				flags |= 16;
			}
			if (translateBits > 0) {
				flags |= 32;
			}
			this.PutBits(flags, 6);
			if (scaleBits > 0) {
				// bits is the shared capped size, so a group that fits in fewer bits still uses
				// the other group's larger size.
				if (scaleBits <= 15) {
					this.PutBits((int)v.ScaleRed.RawInt16, bits);
					this.PutBits((int)v.ScaleGreen.RawInt16, bits);
					this.PutBits((int)v.ScaleBlue.RawInt16, bits);
					this.PutBits((int)v.ScaleAlpha.RawInt16, bits);
				} else {
					this.WriteClamped15(v.ScaleRed.RawInt16);
					this.WriteClamped15(v.ScaleGreen.RawInt16);
					this.WriteClamped15(v.ScaleBlue.RawInt16);
					this.WriteClamped15(v.ScaleAlpha.RawInt16);
				}
			}
			if (translateBits > 0) {
				if (translateBits <= 15) {
					this.PutBits(v.TranslateRed, bits);
					this.PutBits(v.TranslateGreen, bits);
					this.PutBits(v.TranslateBlue, bits);
					this.PutBits(v.TranslateAlpha, bits);
				} else {
					this.WriteClamped15(v.TranslateRed);
					this.WriteClamped15(v.TranslateGreen);
					this.WriteClamped15(v.TranslateBlue);
					this.WriteClamped15(v.TranslateAlpha);
				}
			}
			this.Align();
			return (uint)(totalBits + 7) / 8u;
		}
		/// <summary>
		/// Flushes first, because the encoded bytes bypass buffer and go straight to the stream;
		/// only the zero terminator is buffered. Returns the UTF-8 length plus one, so "é" gives 3.
		/// </summary>
		public uint WriteString(string v) {
			if (this.byteCount > 0) {
				this.FlushBuffer();
			}
			byte[] bytes = Encoding.UTF8.GetBytes(v);
			this.stream.Write(bytes, 0, bytes.Length);
			this.WriteByte(0);
			return (uint)(bytes.Length + 1);
		}
		public static uint GetStringByteCount(string v) {
			return (uint)(Encoding.UTF8.GetByteCount(v) + 1);
		}
		/// <summary>
		/// Writes a one-byte type tag and then the payload, returning the total bytes written; any
		/// other data type throws before anything is written.
		/// </summary>
		public uint WriteData(SwfFreeData v) {
			switch (v.DataType) {
			case SwfDataType.String:
				this.WriteByte((byte)v.DataType);
				return 1u + this.WriteString(((SwfData.String)v).Value);
			case SwfDataType.Single:
				this.WriteByte((byte)v.DataType);
				this.WriteSingle(((SwfData.Single)v).Value);
				return 5u;
			case SwfDataType.Null:
			case SwfDataType.Undefined:
				this.WriteByte((byte)v.DataType);
				return 1u;
			case SwfDataType.Register:
				this.WriteByte((byte)v.DataType);
				this.WriteByte(((SwfFreeData.Register)v).RegisterIndex);
				return 2u;
			case SwfDataType.Boolean:
				this.WriteByte((byte)v.DataType);
				this.WriteByte(((SwfData.Boolean)v).ToBoolean() ? ((byte)1) : ((byte)0));
				return 2u;
			case SwfDataType.Double:
				this.WriteByte((byte)v.DataType);
				this.WriteDouble(((SwfData.Double)v).Value);
				return 9u;
			case SwfDataType.Int32:
				this.WriteByte((byte)v.DataType);
				this.WriteInt32(((SwfData.Int32)v).Value);
				return 5u;
			default:
				throw new ArgumentException(am.bkj(1512701266), am.bkj(1512701194));
			}
		}
		/// <summary>
		/// Writes a 5-bit size and two signed values without aligning. When a value needs more than
		/// 31 bits, both values are clamped and written back through the refs. Returns bits, not
		/// bytes.
		/// </summary>
		public int Write31BitsMaxCounted(ref int v0, ref int v1) {
			int bits = Math.Max(SwfWriter.GetBitCount(v0), SwfWriter.GetBitCount(v1));
			int totalBits = 5 + 2 * Math.Min(31, bits);
			this.ReserveBits(totalBits);
			if (bits <= 31) {
				this.PutBits(bits, 5);
				this.PutBits(v0, bits);
				this.PutBits(v1, bits);
			} else {
				this.PutBits(31, 5);
				v0 = this.WriteClamped31(v0);
				v1 = this.WriteClamped31(v1);
			}
			return totalBits;
		}
		/// <summary>
		/// Writes the value in bitCount bits. Above 17, the value is instead clamped, written in 17
		/// bits, and passed back through the ref.
		/// </summary>
		public void Write17BitsMax(ref int v, int bitCount) {
			if (bitCount <= 17) {
				this.ReserveBits(bitCount);
				this.PutBits(v, bitCount);
				return;
			}
			this.ReserveBits(17);
			v = this.WriteClamped17(v);
		}
		public void Write17BitsMax(ref int v0, ref int v1, int bitCount) {
			if (bitCount <= 17) {
				this.ReserveBits(2 * bitCount);
				this.PutBits(v0, bitCount);
				this.PutBits(v1, bitCount);
				return;
			}
			this.ReserveBits(34);
			v0 = this.WriteClamped17(v0);
			v1 = this.WriteClamped17(v1);
		}
		public void Write17BitsMax(ref int v0, ref int v1, ref int v2, ref int v3, int bitCount) {
			if (bitCount <= 17) {
				this.ReserveBits(4 * bitCount);
				this.PutBits(v0, bitCount);
				this.PutBits(v1, bitCount);
				this.PutBits(v2, bitCount);
				this.PutBits(v3, bitCount);
				return;
			}
			this.ReserveBits(68);
			v0 = this.WriteClamped17(v0);
			v1 = this.WriteClamped17(v1);
			v2 = this.WriteClamped17(v2);
			v3 = this.WriteClamped17(v3);
		}
		public void WriteBits(int v, int bitCount) {
			this.ReserveBits(bitCount);
			this.PutBits(v, bitCount);
		}
		/// <summary>
		/// Signed field width: one sign bit plus the significant bits of the magnitude. So 0 gives
		/// 1, 11000 gives 15, and any magnitude of 2^30 or more exceeds 31.
		/// </summary>
		public static int GetBitCount(int v) {
			return 1 + SwfWriter.GetSignificantBits((uint)((v < 0) ? (-v) : v));
		}
		/// <summary>
		/// Zero still needs one bit to be written, so the result is 1 instead of 0.
		/// </summary>
		public static int GetBitCountUnsigned(uint v) {
			if (v == 0u) {
				return 1;
			}
			return SwfWriter.GetSignificantBits(v);
		}
		/// <summary>
		/// Finds the position of the highest set bit by narrowing in 16-, 8- and 4-bit steps, then
		/// a small comparison tree. For 11000: ≥256 shifts it to 42 (count 8), ≥16 shifts it to 2
		/// (count 12), and 2 adds 2, giving 14. Zero gives 0.
		/// </summary>
		private static int GetSignificantBits(uint value) {
			int count = 0;
			if (value >= 65536u) {
				value >>= 16;
				count += 16;
			}
			if (value >= 256u) {
				value >>= 8;
				count += 8;
			}
			if (value >= 16u) {
				value >>= 4;
				count += 4;
			}
			if (value < 8u) {
				if (value < 4u) {
					if (value < 2u) {
						if (value < 1u) {
							return count;
						}
						return count + 1;
					} else {
						return count + 2;
					}
				} else {
					return count + 3;
				}
			}
			return count + 4;
		}
		private void FlushBuffer() {
			this.stream.Write(this.buffer, 0, this.byteCount);
			this.byteCount = 0;
		}
		/// <summary>
		/// Flushes when count more bytes would pass offset 80, which keeps offsets 80 and above
		/// free as scratch space.
		/// </summary>
		private void ReserveBytes(uint count) {
			if ((long)this.byteCount + (long)((ulong)count) > 80L) {
				this.FlushBuffer();
			}
		}
		/// <summary>
		/// 640 is the 80-byte limit in bits. On a flush, the partial byte, if any, moves to
		/// buffer[0], so pendingBits stays valid once byteCount is 0.
		/// </summary>
		private void ReserveBits(int count) {
			if (8 * this.byteCount + this.pendingBits + count > 640) {
				this.stream.Write(this.buffer, 0, this.byteCount);
				if (this.pendingBits > 0) {
					this.buffer[0] = this.buffer[this.byteCount];
				}
				this.byteCount = 0;
			}
		}
		/// <summary>
		/// Returns the clamped value so callers can report what was actually stored.
		/// </summary>
		private int WriteClamped31(int value) {
			value = StaticMath.ClampToInt31(value);
			this.PutBits(value, 31);
			return value;
		}
		private int WriteClamped17(int value) {
			value = StaticMath.ClampToInt17(value);
			this.PutBits(value, 17);
			return value;
		}
		private int WriteClamped15(int value) {
			value = StaticMath.ClampToInt15(value);
			this.PutBits(value, 15);
			return value;
		}
		/// <summary>
		/// Appends the low bits of value, most significant first. Either the bits fit with room
		/// left in the current byte, or they finish it exactly, or they fill whole bytes and start
		/// a new partial one. For example, with pendingBits 6 and value 10110 in 5 bits, 10
		/// completes the byte and 110 goes to the top of the next, leaving pendingBits 3.
		/// </summary>
		private void PutBits(int value, int bits) {
			// Masks off sign-extension bits so negative values cannot bleed into neighbouring
			// fields.
			value &= (1 << bits) - 1;
			int free = 8 - this.pendingBits;
			if (bits < free) {
				// A fresh byte is assigned rather than ORed, which clears whatever was left there.
				if (this.pendingBits <= 0) {
					this.buffer[this.byteCount] = (byte)(value << free - bits);
				} else {
					this.buffer[this.byteCount] |= (byte)(value << free - bits);
				}
				this.pendingBits += bits;
				return;
			}
			bits -= free;
			if (bits <= 0) {
				if (this.pendingBits <= 0) {
					this.buffer[this.byteCount] = (byte)value;
				} else {
					this.buffer[this.byteCount] |= (byte)value;
				}
				this.pendingBits = 0;
				this.byteCount++;
				return;
			}
			if (this.pendingBits <= 0) {
				this.buffer[this.byteCount] = (byte)(value >> bits);
			} else {
				this.buffer[this.byteCount] |= (byte)(value >> bits);
			}
			this.pendingBits = 0;
			this.byteCount++;
			while (bits >= 8) {
				bits -= 8;
				this.buffer[this.byteCount] = (byte)(value >> bits);
				this.byteCount++;
			}
			if (bits > 0) {
				// The remaining low bits move to the top of a new partial byte.
				this.buffer[this.byteCount] = (byte)(value << 8 - bits);
				this.pendingBits = bits;
			}
		}
		private void PutInt16(int offset, short value) {
			this.buffer[offset] = (byte)value;
			this.buffer[offset + 1] = (byte)(value >> 8);
		}
		private void PutInt32(int offset, int value) {
			this.buffer[offset] = (byte)value;
			this.buffer[offset + 1] = (byte)(value >> 8);
			this.buffer[offset + 2] = (byte)(value >> 16);
			this.buffer[offset + 3] = (byte)(value >> 24);
		}
		/// <summary>
		/// High half first, then low half, each half little-endian.
		/// </summary>
		private void PutInt64(int offset, long value) {
			this.buffer[offset] = (byte)(value >> 32);
			this.buffer[offset + 1] = (byte)(value >> 40);
			this.buffer[offset + 2] = (byte)(value >> 48);
			this.buffer[offset + 3] = (byte)(value >> 56);
			this.buffer[offset + 4] = (byte)value;
			this.buffer[offset + 5] = (byte)(value >> 8);
			this.buffer[offset + 6] = (byte)(value >> 16);
			this.buffer[offset + 7] = (byte)(value >> 24);
		}
		private void PutInt32BigEndian(int offset, int value) {
			this.buffer[offset] = (byte)(value >> 24);
			this.buffer[offset + 1] = (byte)(value >> 16);
			this.buffer[offset + 2] = (byte)(value >> 8);
			this.buffer[offset + 3] = (byte)value;
		}
	}
}
