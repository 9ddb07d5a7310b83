using System;
using System.Runtime.InteropServices;
namespace WebAlvetor.ABCpdf14.Internal
{
    [StructLayout(LayoutKind.Auto)]
    internal struct NAtomData
    {
        public ByteSpan Data;
        public NAtomData(IntPtr ptr, int len)
        {
            Data = new ByteSpan(ptr, len);
        }

        public byte[] ToBytes() => Data.ToBytes();

        /// <summary>
        /// Gives the bytes back to the engine; the span is empty afterwards.
        /// </summary>
        public void Free()
        {
            if (Data.Ptr != IntPtr.Zero) NAtom.FreeData(Data.Ptr);
            Data = default(ByteSpan);
        }
    }
}
