using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using WebAlvetor.FlashEngine;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The SWF encodings that reading a movie rests on: bit fields, fixed-point numbers and zlib
	/// data.
	/// </summary>
	public class SwfEncodingTests
	{
		[Fact]
		public void BitFieldsReadMostSignificantBitFirstAndSignExtend()
		{
			// A RECT of 15-bit fields: 0, 11000, 0, 8000 (a 550 x 400 pixel stage in twips).
			byte[] rect = SwfTestMovie.Rect(0, 11000, 0, 8000);
			Assert.Equal(15, BitStream.BitsToByte(rect[0], 5));
			Assert.Equal(0, BitStream.BitsToInt32(rect, 5, 15));
			Assert.Equal(11000, BitStream.BitsToInt32(rect, 20, 15));
			Assert.Equal(8000, BitStream.BitsToInt32(rect, 50, 15));

			// 0b110 is -2 as a signed 3-bit field and 6 as an unsigned one.
			byte[] bits = { 0xC0 };
			Assert.Equal(-2, BitStream.BitsToInt32(bits, 0, 3));
			Assert.Equal(6u, BitStream.BitsToUInt32(bits, 0, 3));
			Assert.True(BitStream.BitToBool(bits, 1));
			Assert.False(BitStream.BitToBool(bits, 2));

			// Multi-byte integers are little-endian.
			Assert.Equal(0x1234, BitStream.ToUInt16(new byte[] { 0x34, 0x12 }, 0));
			Assert.Equal(-2, BitStream.ToInt16(new byte[] { 0xFE, 0xFF }, 0));
		}

		[Fact]
		public void FixedPointValuesDecodeAndSaturate()
		{
			Fixed16 half = default;
			half.RawInt16 = 0x0180;
			Assert.Equal(1.5f, half.Float);
			half.RawInt16 = -0x0080;
			Assert.Equal(-0.5f, half.Float);

			Fixed32 scale = default;
			scale.RawInt32 = 0x00018000;
			Assert.Equal(1.5, scale.Float);
			Assert.Equal(int.MaxValue, Fixed32.NewFromFloat(40000.0).RawInt32);
			Assert.Equal(int.MinValue, Fixed32.NewFromInt(-40000).RawInt32);

			Assert.Equal((ushort)0x100, UFixed16.NewFromFloat(1.0).RawUInt16);
			Assert.Equal((ushort)65535, UFixed16.NewFromUInt(300).RawUInt16);
		}

		[Fact]
		public void ZlibDataInflatesAndRejectsBadHeaders()
		{
			byte[] text = Encoding.ASCII.GetBytes("compressed movie data, compressed movie data");
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(text, 0, text.Length);

			int length = text.Length;
			byte[] unpacked = new ZlibData(packed.ToArray()).Decompress(ref length);
			Assert.Equal(text.Length, length);
			Assert.Equal(text, unpacked);

			byte[] bad = packed.ToArray();
			bad[1] ^= 1; // the header is no longer a multiple of 31
			int badLength = text.Length;
			Assert.Throws<InvalidDataException>(() => new ZlibData(bad).Decompress(ref badLength));
		}

		[Fact]
		public void ZlibDataInflatesDataLongerThanOneRead()
		{
			// Bitmap data that does not compress well spans many inflate reads.
			byte[] pixels = new byte[200000];
			new Random(7).NextBytes(pixels);
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(pixels, 0, pixels.Length);

			int length = pixels.Length;
			byte[] unpacked = new ZlibData(packed.ToArray()).Decompress(ref length);
			Assert.Equal(pixels.Length, length);
			Assert.Equal(pixels, unpacked);
		}
	}
}
