/*
 * Writes big-endian binary on top of BinaryWriter, which emits little-endian. Every 16- and 32-bit
 * integer write byte-swaps its value before passing it on, and 64-bit writes throw. Helpers add
 * four-character codes, length-prefixed and zero-terminated ASCII strings, and byte runs padded to
 * an even length.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal
{
	sealed class MacBinaryWriter : BinaryWriter
	{
		public MacBinaryWriter(Stream aStrm) : base(aStrm) {}

		// For Macintosh
		public override void Write(short aValue)
		{
			base.Write((short) SwapUInt16((ushort) aValue));
		}
		public override void Write(ushort aValue)
		{
			base.Write(SwapUInt16(aValue));
		}
		public override void Write(int aValue)
		{
			base.Write((int) SwapUInt32((uint) aValue));
		}
		public override void Write(uint aValue)
		{
			base.Write(SwapUInt32(aValue));
		}
		public override void Write(long aValue)
		{
			throw new NotSupportedException();
		}
		public override void Write(ulong aValue)
		{
			throw new NotSupportedException();
		}

		public void Write4CC(string aValue)
		{
			byte[] Buf = Encoding.ASCII.GetBytes(aValue);
			// Only the first four bytes are written, so the string must encode to at least four
			// ASCII bytes.
			Write(Buf, 0, 4);
		}
		public void WritePString(string aValue)
		{
			byte Len = (byte) Math.Min(aValue.Length, 255);
			byte[] Buf = Encoding.ASCII.GetBytes(aValue);
			Write(Len);
			Write(Buf, 0, Len);
			// Pads the length byte plus text to an even total: "ab" gives 3 bytes and gets a
			// trailing zero, while "abc" gives 4 and does not.
			if ((Len + 1 /* For Length Byte */) % 2 == 1)
				Write((byte) 0);
		}
		public void WriteCString(string aValue)
		{
			byte[] Buf = Encoding.ASCII.GetBytes(aValue);
			Write(Buf, 0, Buf.Length);
			Write((byte) 0);
		}
		public void WriteBytesPadded(byte[] aValue)
		{
			Write(aValue, 0, aValue.Length);
			if (aValue.Length % 2 == 1)
				Write((byte) 0);
		}

		internal static UInt16 SwapUInt16(UInt16 x)
		{ 
			// Exchanges the two bytes, e.g. 0x1234 becomes 0x3412.
			return (UInt16) (((x & 0xFF00) >> 8) | ((x & 0x00FF) << 8));
		}
		internal static UInt32 SwapUInt32(UInt32 x)
		{ 
			return ((x & 0xFF000000) >> 24)
				| ((x & 0x00FF0000) >> 8)
				| ((x & 0x0000FF00) << 8)
				| ((x & 0x000000FF) << 24);
		}
	}
}
