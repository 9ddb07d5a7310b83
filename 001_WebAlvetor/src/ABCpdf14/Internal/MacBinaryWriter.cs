/*
 * Writes binary data big-endian. 16- and 32-bit integers are byte-swapped before BinaryWriter,
 * which emits little-endian, writes them, so the most significant byte lands first. 64-bit writes
 * throw NotSupportedException. The helpers write ASCII four-character codes, zero-terminated
 * strings, and length-prefixed strings and byte runs padded to an even length.
 */
using System.Text;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class MacBinaryWriter : BinaryWriter
    {
        public MacBinaryWriter(Stream input)
            : base(input)
        {

        }

        public override void Write(short v)
        {
            // Casting through ushort keeps the bits, so -2 (0xFFFE) is written as the bytes FF FE.
            base.Write((short)SwapUInt16((ushort)v));
        }

        public override void Write(ushort v)
        {
            base.Write(SwapUInt16(v));
        }

        public override void Write(int v)
        {
            base.Write((int)SwapUInt32((uint)v));
        }

        public override void Write(uint v)
        {
            base.Write(SwapUInt32(v));
        }

        public override void Write(long v)
        {
            throw new System.NotSupportedException();
        }

        public override void Write(ulong v)
        {
            throw new System.NotSupportedException();
        }

        public void Write4CC(string code)
        {
            byte[] targetPtr = Encoding.ASCII.GetBytes(code);
            // Only the first four ASCII bytes are written, so code must have at least four
            // characters.
            Write(targetPtr, 0, 4);
        }

        public void WritePString(string val)
        {
            byte len = (byte)System.Math.Min(val.Length, 255);
            byte[] sPtr = Encoding.ASCII.GetBytes(val);
            Write(len);
            Write(sPtr, 0, len);
            // Pads so that the length byte plus the text is even: "ab" gives 02 61 62 00, while
            // "abc" gives 03 61 62 63 with no pad.
            if ((len + 1) % 2 == 1)
                Write((byte)0);
        }

        public void WriteCString(string val)
        {
            byte[] strPtr = Encoding.ASCII.GetBytes(val);
            Write(strPtr, 0, strPtr.Length);
            Write((byte)0);
        }

        public void WriteBytesPadded(byte[] data)
        {
            Write(data, 0, data.Length);
            if (data.Length % 2 == 1)
                Write((byte)0);
        }

        internal static ushort SwapUInt16(ushort v)
        {
            return (ushort)(((v & 0xff00) >> 8) | ((v & 0xff) << 8));
        }

        internal static uint SwapUInt32(uint v)
        {
            return ((v & 0xff000000) >> 24) | ((v & 0xff0000) >> 8) | ((v & 0xff00) << 8 ) | ((v & 0xff) << 24 );
        }
    }
}
