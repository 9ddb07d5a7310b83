/*
 * Plain header record holding a compression flag, a version byte, the movie length, the frame
 * bounds, a UFixed16 frame rate and the frame count.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    struct SwfHeader
    {
        public bool Compressed;
        public byte Version;
        public uint MovieLength;
        public RectI FrameBounds;
        public UFixed16 FrameRate;
        public ushort FrameCount;
    }
}
