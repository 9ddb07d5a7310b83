using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// A run of bytes in native memory, given by pointer and length. It does not own the memory.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ByteSpan
    {
        public readonly IntPtr Ptr;
        public readonly int Len;

        public ByteSpan(IntPtr ptr, int len)
        {
            Ptr = ptr;
            Len = len;
        }

        /// <summary>
        /// Copies the bytes into a new array; a null pointer gives an empty one.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] bytes = new byte[Ptr == IntPtr.Zero ? 0 : Len];
            if (bytes.Length > 0)
                Marshal.Copy(Ptr, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
