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
    }
}
