/*
 * Reads Macintosh-style binary data: integers are big-endian and some fields are padded to even
 * lengths. The 16- and 32-bit reads byte-swap the little-endian values that BinaryReader produces,
 * and 64-bit reads throw NotSupportedException. Extra methods read four-character codes,
 * length-prefixed and zero-terminated ASCII strings, and padded byte blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal sealed class MacBinaryReader : BinaryReader
    {
        public MacBinaryReader(Stream input) : base(input) { }

        public override Int16 ReadInt16()
        {
            // Calls base.ReadUInt16 rather than this class's override, so the value is swapped
            // exactly once.
            return (Int16)SwapUInt16(base.ReadUInt16());
        }

        public override UInt16 ReadUInt16()
        {
            return SwapUInt16(base.ReadUInt16());
        }

        public override Int32 ReadInt32()
        {
            return (Int32)SwapUInt32(base.ReadUInt32());
        }

        public override UInt32 ReadUInt32()
        {
            return SwapUInt32(base.ReadUInt32());
        }

        public override Int64 ReadInt64()
        {
            throw new NotSupportedException();
        }

        public override UInt64 ReadUInt64()
        {
            throw new NotSupportedException();
        }

        public string Read4CC()
        {
            byte[] bytes = base.ReadBytes(4);
            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        public string ReadPString()
        {
            // The length byte allows strings of at most 255 bytes.
            byte len = base.ReadByte();
            byte[] bytes = base.ReadBytes(len);
            // Keeps the length byte plus text at an even size: a length of 4 uses 5 bytes, so one
            // pad byte follows; a length of 3 uses 4 bytes and needs none.
            if ((len + 1) % 2 == 1) base.ReadByte();
            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        public string ReadCString()
        {
            List<byte> bytes = new List<byte>();

            // The zero terminator is consumed but left out of the string; running out of data
            // before a zero makes ReadByte throw EndOfStreamException.
            while (true)
            {
                byte c = base.ReadByte();
                if (c == 0) break;
                bytes.Add(c);
            }

            return System.Text.Encoding.ASCII.GetString(bytes.ToArray());
        }

        public byte[] ReadBytesPadded(int count)
        {
            byte[] bytes = base.ReadBytes(count);
            // An odd count is followed by one pad byte, so 5 bytes consume 6 from the stream.
            if (count % 2 == 1) base.ReadByte();
            return bytes;
        }

        internal static UInt16 SwapUInt16(UInt16 x)
        {
            // Example: 0x1234 becomes 0x3412.
            return (UInt16)(((x & 0xff00) >> 8) |
                           ((x & 0x00ff) << 8));
        }

        internal static UInt32 SwapUInt32(UInt32 x)
        {
            // Example: 0x11223344 becomes 0x44332211.
            return ((x & 0xff000000) >> 24) |
                   ((x & 0x00ff0000) >> 8) |
                   ((x & 0x0000ff00) << 8) |
                   ((x & 0x000000ff) << 24);
        }

    }
}
