/*
 * Holds the outcome of reading an image: the XImage, the read module and file extension actually
 * used, and horizontal and vertical resolution. The holder owns the image, since disposing the
 * result disposes it and clears the reference.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13
{
    internal sealed class XReadResult : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XImage image;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReadModuleType actualReadModule;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string actualFileExtension;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double hRes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double vRes;

        /// <summary>
        /// Either resolution falls back to 96 when the caller passes none.
        /// </summary>
        public XReadResult(double hRes = 96d, double vRes = 96d)
        {
            HRes = hRes;
            VRes = vRes;
        }

        public XImage Image
        {
            get => image;
            set => image = value;
        }

        public ReadModuleType ActualReadModule
        {
            get => actualReadModule;
            set => actualReadModule = value;
        }

        public string ActualFileExtension
        {
            get => actualFileExtension;
            set => actualFileExtension = value;
        }

        public double HRes
        {
            get => hRes;
            set => hRes = value;
        }

        public double VRes
        {
            get => vRes;
            set => vRes = value;
        }

        public void Dispose()
        {
            if (Image is not null)
            {
                Image.Dispose();
                // Clearing the reference makes a repeated Dispose call do nothing.
                Image = null;
            }
        }

        internal void DisposeImage(bool delayLoad)
        {
            // When delayLoad is true the image is kept alive and still reachable through Image, so
            // only a later Dispose releases it.
            if (Image is not null && !delayLoad)
            {
                Image.Dispose();
                Image = null;
            }
        }
    }
}
