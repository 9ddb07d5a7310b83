/*
 * Reads big-endian data. BinaryReader reads little-endian, so the 16- and 32-bit reads swap bytes,
 * and 64-bit reads throw. It adds readers for four-character codes, length-prefixed strings,
 * zero-terminated strings and padded byte arrays, all decoded as ASCII.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class MacBinaryReader : BinaryReader
	{
		public MacBinaryReader(Stream input)
			: base(input)
		{
		}

		public override Int16 ReadInt16()
		{
			return (Int16)SwapUInt16(base.ReadUInt16());
		}

		public override UInt16 ReadUInt16()
		{
			return (UInt16)SwapUInt16(base.ReadUInt16());
		}

		public override Int32 ReadInt32()
		{
			return (Int32)SwapUInt32(base.ReadUInt32());
		}

		public override UInt32 ReadUInt32()
		{
			return (UInt32)SwapUInt32(base.ReadUInt32());
		}

		public override Int64 ReadInt64()
		{
			throw new NotSupportedException();
		}

		public override UInt64 ReadUInt64()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Read a four-character code.
		/// </summary>
		public String Read4CC()
		{
			Byte[] data = this.ReadBytes(4);
			return Encoding.ASCII.GetString(data);
		}

		/// <summary>
		/// Read a length-prefixed string which is padded to align on a word boundary.
		/// </summary>
		public String ReadPString()
		{
			// The length byte plus the data are padded to an even total. Length 4 reads 5 bytes
			// and then skips 1 pad byte, while length 3 reads 4 bytes and skips nothing.
			Byte length = this.ReadByte();
			Byte[] data = this.ReadBytes(length);
			if ((length + 1) % 2 == 1)
				this.ReadByte();
			return Encoding.ASCII.GetString(data);
		}

		/// <summary>
		/// Reads bytes up to a zero byte. The terminator is consumed but not included, and reaching
		/// the end of the stream first throws from ReadByte.
		/// </summary>
		public String ReadCString()
		{
			List<Byte> data = new List<Byte>();
			while (true)
			{
				Byte value = this.ReadByte();
				if (value == 0)
					break;
				data.Add(value);
			}
			return Encoding.ASCII.GetString(data.ToArray());
		}

		/// <summary>
		/// Read an array of bytes which is padded to align on a word boundary.
		/// </summary>
		public Byte[] ReadBytesPadded(int count)
		{
			Byte[] data = ReadBytes(count);
			// An odd count skips one pad byte, so 5 bytes consume 6.
			if (count % 2 == 1)
				this.ReadByte();
			return data;
		}

		#region Byte swapping helpers
		/// <summary>
		/// Swaps the two bytes: 0x1234 becomes 0x3412.
		/// </summary>
		internal static UInt16 SwapUInt16(UInt16 v)
		{
			return (UInt16)(((v & 0xff00U) >> 8) | ((v & 0x00ffU) << 8));
		}

		internal static UInt32 SwapUInt32(UInt32 v)
		{
			return (v & 0xff000000U) >> 24 | (v & 0x00ff0000U) >> 8 | (v & 0x0000ff00U) << 8 | (v & 0x000000ffU) << 24;
		}
		#endregion Byte swapping helpers
	}
}
