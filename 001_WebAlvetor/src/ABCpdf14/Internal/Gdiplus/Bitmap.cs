/*
 * Wraps a native GDI+ bitmap handle in a small disposable class that throws PDFException whenever
 * the native layer reports an error string. Callers lock pixels with LockBits, hand the returned
 * BitmapData back to UnlockBits, and can save the image to a file or a stream with a chosen
 * encoder. Calls that use the handle are followed by GC.KeepAlive(this), so the finalizer, which
 * calls Dispose, cannot run while a native call is still using the handle.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gdiplus
{
    using System;
    using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
    using System.Diagnostics;
    using System.IO;
    using WebAlvetor.ABCpdf14.Internal;

    internal sealed class Bitmap : IDisposable
    {
        public Bitmap(int width, int height, PixelFormat format)
        {
            String errV;
            this.pNGdiplusBitmap_ = NGdiplusBitmap.New(width, height, format, out errV);

            if (errV != null)
            {
                throw PDFException.Create(errV);
            }
        }

        ~Bitmap()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The handle is reset to its default after Delete, and SuppressFinalize stops the
            // finalizer from running after an explicit Dispose.
            if (!pNGdiplusBitmap_.IsNull)
            {
                pNGdiplusBitmap_.Delete();
                pNGdiplusBitmap_ = default(NGdiplusBitmap);
            }

            GC.SuppressFinalize(this);
        }

        public BitmapData LockBits(Rectangle rect, ImageLockMode flags, PixelFormat format)
        {
            String errV = null;
            BitmapData.Struct data = pNGdiplusBitmap_.LockBits(ref rect, flags, format, out errV);
            GC.KeepAlive(this);

            if (errV != null)
            {
                throw PDFException.Create(errV);
            }

            // The returned object carries the native lock data until it is passed back to
            // UnlockBits.
            return new BitmapData(in data);
        }

        public void UnlockBits(BitmapData bitmapData)
        {
            if (!bitmapData.NData.IsNull)
            {
                pNGdiplusBitmap_.UnlockBits(bitmapData.NData);
                GC.KeepAlive(this);
                // Reset releases the native reference and clears the fields; suppressing the
                // finalizer then keeps BitmapData's own Delete path from running afterwards.
                bitmapData.Reset();
                GC.SuppressFinalize(bitmapData);
            }
        }

        public void Save(String filename, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
            // Without parameters, the Null struct is passed; its Quality lies outside every value
            // that ToStruct can produce.
            EncoderParameters.Struct encoderParams_ = encoderParams != null ? encoderParams.ToStruct() : EncoderParameters.Null;
            String errV;
            pNGdiplusBitmap_.SaveFile(filename, encoder.P, ref encoderParams_, out errV);
            GC.KeepAlive(this);

            if (errV != null)
            {
                throw PDFException.Create(errV);
            }
        }

        public void Save(Stream stream, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
            EncoderParameters.Struct encoderParams_ = encoderParams != null ? encoderParams.ToStruct() : EncoderParameters.Null;
            NGdiplusBitmap.WriteStreamBufferContext context = new NGdiplusBitmap.WriteStreamBufferContext();
            String errV;

            using (var streamWrite_ = new StreamWrite(stream))
            {
                // The native encoder writes through the StreamWrite callback; Flush runs only
                // after a successful save, while the using block disposes the wrapper on both
                // paths.
                pNGdiplusBitmap_.SaveStream(streamWrite_.Write, ref context, encoder.P, ref encoderParams_, out errV);
                GC.KeepAlive(this);

                if (errV != null)
                {
                    throw PDFException.Create(errV);
                }

                streamWrite_.Flush();
            }
        }

        public void Save(String filename, ImageFormat format)
        {
            // Uses the pooled encoder for the format, with no encoder parameters.
            Save(filename, ImageCodecInfo.GetImageEncoder(format), null);
        }

        public void Save(Stream stream, ImageFormat format)
        {
            Save(stream, ImageCodecInfo.GetImageEncoder(format), null);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NGdiplusBitmap pNGdiplusBitmap_;
    }
}
