namespace WebAlvetor.ABCpdf14.Internal.Gdiplus
{
    using System;
    using System.Threading;

    /// <summary>
    /// Encoders are cached per format and shared, and the pointer is never released.
    /// </summary>
    internal sealed class ImageCodecInfo
    {
        internal readonly IntPtr P;

        private ImageCodecInfo(IntPtr p)
        {
            this.P = p;
        }

        //--------------------------------
        // object pool

        public static ImageCodecInfo GetImageEncoder(ImageFormat format)
        {
            // Every ImageFormat value must fall below the pool size of 15, or indexing throws.
            ImageCodecInfo result = pool[(int)format];

            if (result == null)
            {
                // no codec attached, let's make one
                ImageFormat format_ = format;
                // The native lookup may change format_ to an equivalent format whose encoder is
                // then shared.
                IntPtr codec = NGdiplusBitmap.ImageCodecInfo_GetImageEncoder(ref format_);

                // the following tests for codec equivalence and returns existing codec
                // i.e. keep overall store as small as possible.
                if (format_ == format || (result = pool[(int)format_]) == null)
                {
                    // Reuses the encoder already cached for the equivalent format when one exists.
                    result = new ImageCodecInfo(codec);
                }

                // make sure codec is fully initialized before making it visible
                Thread.MemoryBarrier();

                // attach codec
                pool[(int)format_] = result;
            }
            return result;
        }

        /// <summary>
        /// Without a lock, two threads may create duplicate entries; the barrier only makes sure
        /// each entry is published fully built.
        /// </summary>
        private static readonly ImageCodecInfo[] pool = new ImageCodecInfo[15];
    }
}
