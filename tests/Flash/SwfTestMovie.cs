using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// Writes small SWF movies byte by byte for the tests: a header, tags and the records inside
	/// them, as the SWF file format lays them out.
	/// </summary>
	internal sealed class SwfTestMovie
	{
		readonly MemoryStream _body = new MemoryStream();
		readonly byte _version;
		readonly int _frameCount;

		public SwfTestMovie(byte version = 6, int frameCount = 1)
		{
			_version = version;
			_frameCount = frameCount;
		}

		/// <summary>
		/// Most-significant-bit-first bit writer, as SWF RECT, MATRIX and shape records need.
		/// </summary>
		internal sealed class Bits
		{
			readonly List<byte> _bytes = new List<byte>();
			int _bit;

			public Bits Put(long value, int count)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					if (_bit == 0)
						_bytes.Add(0);
					if (((value >> i) & 1) != 0)
						_bytes[_bytes.Count - 1] |= (byte)(0x80 >> _bit);
					_bit = (_bit + 1) & 7;
				}
				return this;
			}

			public byte[] ToArray() { return _bytes.ToArray(); }
		}

		public static int BitCount(int v)
		{
			int n = 1;
			while (v < -(1 << (n - 1)) || v >= (1 << (n - 1)))
				n++;
			return n;
		}

		public static byte[] Rect(int xMin, int xMax, int yMin, int yMax)
		{
			int n = Math.Max(Math.Max(BitCount(xMin), BitCount(xMax)), Math.Max(BitCount(yMin), BitCount(yMax)));
			return new Bits().Put(n, 5).Put(xMin, n).Put(xMax, n).Put(yMin, n).Put(yMax, n).ToArray();
		}

		/// <summary>
		/// A MATRIX with translation only.
		/// </summary>
		public static byte[] Translate(int x, int y)
		{
			var bits = new Bits().Put(0, 1).Put(0, 1);
			if (x == 0 && y == 0)
				return bits.Put(0, 5).ToArray();
			int n = Math.Max(BitCount(x), BitCount(y));
			return bits.Put(n, 5).Put(x, n).Put(y, n).ToArray();
		}

		/// <summary>
		/// Shape records of a filled w x h rectangle at (x, y) in fill style 1 (fill bits 1, line
		/// bits 0), ending with the end-of-shape record.
		/// </summary>
		public static byte[] RectangleRecords(int x, int y, int w, int h, bool fillStyle1)
		{
			int n = Math.Max(BitCount(x), BitCount(y));
			var bits = new Bits();
			// Style change: no new styles, no line style, fill style 1 or 0, move to.
			bits.Put(0, 1).Put(0, 1).Put(0, 1).Put(fillStyle1 ? 1 : 0, 1).Put(fillStyle1 ? 0 : 1, 1).Put(1, 1);
			bits.Put(n, 5).Put(x, n).Put(y, n).Put(1, 1);
			Line(bits, w, true);
			Line(bits, h, false);
			Line(bits, -w, true);
			Line(bits, -h, false);
			return bits.Put(0, 6).ToArray();
		}

		static void Line(Bits bits, int delta, bool horizontal)
		{
			int n = Math.Max(2, BitCount(delta));
			// Edge, straight, bit count - 2, not general, vertical flag, delta.
			bits.Put(1, 1).Put(1, 1).Put(n - 2, 4).Put(0, 1).Put(horizontal ? 0 : 1, 1).Put(delta, n);
		}

		public SwfTestMovie Tag(int code, params byte[][] parts)
		{
			byte[] tag = TagBytes(code, parts);
			_body.Write(tag, 0, tag.Length);
			return this;
		}

		/// <summary>
		/// A tag: its code and length in a 16-bit header (with a 32-bit length when it is 63 or
		/// more), then its body.
		/// </summary>
		public static byte[] TagBytes(int code, params byte[][] parts)
		{
			int length = 0;
			foreach (byte[] part in parts)
				length += part.Length;
			var s = new MemoryStream();
			var w = new BinaryWriter(s);
			if (length < 0x3F)
				w.Write((ushort)((code << 6) | length));
			else
			{
				w.Write((ushort)((code << 6) | 0x3F));
				w.Write(length);
			}
			foreach (byte[] part in parts)
				w.Write(part);
			return s.ToArray();
		}

		public static byte[] U16(int v) { return BitConverter.GetBytes((ushort)v); }

		public static byte[] Str(string s) { return Encoding.UTF8.GetBytes(s + "\0"); }

		public static byte[] B(params int[] values)
		{
			var bytes = new byte[values.Length];
			for (int i = 0; i < values.Length; i++)
				bytes[i] = (byte)values[i];
			return bytes;
		}

		/// <summary>
		/// A DoAction tag from action records followed by the End action.
		/// </summary>
		public SwfTestMovie DoAction(params byte[][] actions)
		{
			var list = new List<byte[]>(actions) { B(0) };
			return Tag(12, list.ToArray());
		}

		/// <summary>
		/// An action record with a length (codes 0x80 and up).
		/// </summary>
		public static byte[] Action(int code, params byte[][] parts)
		{
			var s = new MemoryStream();
			int length = 0;
			foreach (byte[] part in parts)
				length += part.Length;
			s.WriteByte((byte)code);
			s.Write(U16(length), 0, 2);
			foreach (byte[] part in parts)
				s.Write(part, 0, part.Length);
			return s.ToArray();
		}

		public static byte[] PushString(string s) { return Action(0x96, B(0), Str(s)); }

		public static byte[] PushInt(int v) { return Action(0x96, B(7), BitConverter.GetBytes(v)); }

		/// <summary>
		/// The movie: "FWS" (or "CWS" with the body after the first 8 bytes zlib-compressed), the
		/// version, the file length, a 550 x 400 stage, 12 frames per second and the frame count,
		/// then the tags and the End tag.
		/// </summary>
		public byte[] ToArray(bool compressed = false)
		{
			var rest = new MemoryStream();
			byte[] rect = Rect(0, 11000, 0, 8000);
			rest.Write(rect, 0, rect.Length);
			rest.Write(U16(12 << 8), 0, 2);
			rest.Write(U16(_frameCount), 0, 2);
			byte[] body = _body.ToArray();
			rest.Write(body, 0, body.Length);
			rest.Write(U16(0), 0, 2);
			byte[] data = rest.ToArray();

			var movie = new MemoryStream();
			movie.Write(Encoding.ASCII.GetBytes(compressed ? "CWS" : "FWS"), 0, 3);
			movie.WriteByte(_version);
			movie.Write(BitConverter.GetBytes((uint)(8 + data.Length)), 0, 4);
			if (compressed)
			{
				using (var z = new ZLibStream(movie, CompressionLevel.Optimal, true))
					z.Write(data, 0, data.Length);
			}
			else
				movie.Write(data, 0, data.Length);
			return movie.ToArray();
		}
	}
}
