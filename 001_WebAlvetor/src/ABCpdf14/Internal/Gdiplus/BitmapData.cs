/*
 * Holds the managed copy of a locked bitmap region: its size, pixel format, row stride, first-row
 * pointer and the native lock object. Bitmap.UnlockBits calls Reset to release and clear the
 * native part; if that never happens, the finalizer deletes it instead.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gdiplus
{
    using System;
    using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
    using WebAlvetor.ABCpdf14.Internal;

    internal sealed class BitmapData
    {
        internal struct Struct
        {
            public int Width;
            public int Height;
            public PixelFormat PixelFormat;
            public int Stride;
            public IntPtr Scan0;
            public NGdiplusBitmapData NData;
        }

        /// <summary>
        /// Copies every field, including the native lock handle, out of the struct returned by the
        /// native LockBits.
        /// </summary>
        public BitmapData(in BitmapData.Struct structure)
        {
            Width = structure.Width;
            Height = structure.Height;
            PixelFormat = structure.PixelFormat;
            Stride = structure.Stride;
            Scan0 = structure.Scan0;
            NData = structure.NData;
        }

        internal void Reset()
        {
            Width = 0;
            Height = 0;
            PixelFormat = PixelFormat.Undefined;
            Stride = 0;
            Scan0 = IntPtr.Zero;
            // NData is reset right after DecRef so that the finalizer finds no handle left to
            // delete.
            ManagedInvoke.DecRef(NData.P);
            NData = default(NGdiplusBitmapData);
        }

        ~BitmapData()
        {
            if (!NData.IsNull)
            {
                NData.Delete();
                NData = default(NGdiplusBitmapData);
            }

            GC.SuppressFinalize(this);
        }

        public int Width;
        public int Height;
        public PixelFormat PixelFormat;
        public int Stride;
        public IntPtr Scan0;
        internal NGdiplusBitmapData NData;
    }
}
