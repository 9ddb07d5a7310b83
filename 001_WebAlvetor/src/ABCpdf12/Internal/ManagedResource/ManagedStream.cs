/*
 * Lets native callers drive a .NET Stream through raw memory pointers. Invoke turns its two
 * type-descriptor pointer/count pairs into MarshalType arrays and passes itself to StreamResource.
 * The read and write commands there call back into Read and Write here. Read and Write share one
 * 8192-byte buffer, allocated on first use.
 */
using System;
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
    /// <summary>
    /// For passing a .NET Stream as a WAL donor
    /// </summary>
    internal sealed class ManagedStream
    {
        Stream fgc;
        byte[] fgd;

        public ManagedStream(Stream a)
        {
            fgc = a;
        }

        public Stream Stream { get { return fgc; } }

        public int Invoke(ResourceType a, ResourceCommand b, nint c, nint d, int e, nint f, nint g, int h)
        {
            MarshalType[] i = ManagedResourceManager.ToMarshalType(d, e);
            MarshalType[] j = ManagedResourceManager.ToMarshalType(g, h);
            return StreamResource.Invoke(this, c, i, f, j);
        }

        /// <summary>
        /// Copies up to b bytes from the stream to native memory at a, one buffer-sized chunk at a
        /// time, and returns the count copied. The loop stops after any chunk shorter than the
        /// buffer. For b = 20000 it reads 8192, 8192 and 3616 bytes and returns 20000. A short read
        /// from the stream ends it early.
        /// </summary>
        public long Read(nint a, long b)
        {
            if (b <= 0L) return 0L;
            if (null == fgd) fgd = new byte[8192];
            long c = 0L;
            int d;
            do
            {
                d = (int)(b - c >= (long)(uint)fgd.Length ? fgd.Length : b - c);
                d = fgc.Read(fgd, 0, d);
                if (d > 0) SafeUtils.Marshal_Copy(fgd, 0, c <= 0L ? a : WebAlvetor.FlashEngine.StaticMath.Offset(a, c), d);
                c += (uint)d;
            }
            while (d >= fgd.Length && c < b);
            return c;
        }

        /// <summary>
        /// Writes b bytes from native memory at a to the stream, staging each chunk in the buffer.
        /// For b = 10000 the chunks are 8192 and 1808 bytes; zero or negative b writes nothing.
        /// </summary>
        public void Write(nint a, long b)
        {
            if (b <= 0L) return;
            if (null == fgd) fgd = new byte[8192];
            long c = 0L;
            do
            {
                int d = b - c >= fgd.Length ? fgd.Length : (int)(b - c);
                SafeUtils.Marshal_Copy(c <= 0L ? a : WebAlvetor.FlashEngine.StaticMath.Offset(a, c), fgd, 0, d);
                fgc.Write(fgd, 0, d);
                c += d;
            }
            while (c < b);
        }
    }
}
