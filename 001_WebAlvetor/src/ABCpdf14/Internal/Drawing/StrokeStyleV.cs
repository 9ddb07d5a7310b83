/*
 * Holds the stroke settings for a drawn path as one mutable value and translates the drawing
 * engine's cap and join enums into PDF cap and join values. Init gives a fresh value a width of 1
 * and a miter limit of 10 and leaves every other field zeroed. Each static converter always
 * assigns its output, falling back to Butt or Miter for values it does not list.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System.Runtime.InteropServices;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.FlashEngine;

    //--------------------------------
    // StrokeStyleV value

    [StructLayout(LayoutKind.Auto)]
    internal struct StrokeStyleV
    {
        /// <summary>
        /// A default-constructed struct has Width 0 and MiterLimit 0, so call this before use
        /// whenever those two values matter.
        /// </summary>
        public void Init()
        {
            Width = 1;
            MiterLimit = 10;
        }

        //--------------------------------
        // convert enums to pdf

        public static bool ToPdfLineCap(LineCapT v, out PdfLineCap outV)
        {
            switch (v)
            {
                case LineCapT.Flat:
                case LineCapT.NoAnchor: outV = PdfLineCap.Butt; return true;
                case LineCapT.Square: outV = PdfLineCap.Square; return true;
                case LineCapT.Round: outV = PdfLineCap.Round; return true;
            }

            // Cap values not listed above give Butt and report false.
            outV = PdfLineCap.Butt; return false;
        }

        public static bool ToPdfLineCap(DashCapT v, out PdfLineCap outV)
        {
            switch (v)
            {
                case DashCapT.Flat: outV = PdfLineCap.Butt; return true;
                case DashCapT.Round: outV = PdfLineCap.Round; return true;
            }

            // Dash caps other than Flat and Round give Butt and report false.
            outV = PdfLineCap.Butt; return false;
        }

        public static bool ToPdfLineJoin(LineJoinT v, out PdfLineJoin outV)
        {
            switch (v)
            {
                case LineJoinT.Miter:
                case LineJoinT.MiterClipped: outV = PdfLineJoin.Miter; return true;
                case LineJoinT.Bevel: outV = PdfLineJoin.Bevel; return true;
                case LineJoinT.Round: outV = PdfLineJoin.Round; return true;
            }

            // Join values not listed above also give Miter, and this path reports true as well.
            outV = PdfLineJoin.Miter; return true;
        }

        //--------------------------------
        // members

        public double Width;
        public PdfLineCap LineCap;
        public PdfLineJoin LineJoin;
        public double MiterLimit;
        public double[] DashArr;
        public double DashPhase;
    }
}
