/*
 * Exposes the numeric precision settings used when writing PDF numbers, each forwarded to the
 * shared PDFLimitsV instance. The static constructor initialises that instance before any property
 * can read it.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf11.Atoms
{
    internal static class PDFLimits
    {
        static PDFLimits()
        {
            PDFLimitsV.InitInstance();
        }

        public static int FloatDigits { get { return PDFLimitsV.Instance.FloatDigits; } }
        public static double Epsilon { get { return PDFLimitsV.Instance.Epsilon; } }

        /// <summary>
        /// Used by NumAtom.Encode as the width of the bands that snap values to "0" or "1".
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static double HalfEpsilon { get { return PDFLimitsV.Instance.HalfEpsilon; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static double OneMinusHalfEpsilon { get { return PDFLimitsV.Instance.OneMinusHalfEpsilon; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static double OnePlusHalfEpsilon { get { return PDFLimitsV.Instance.OnePlusHalfEpsilon; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string FloatFormat { get { return PDFLimitsV.Instance.FloatFormat; } }
    }
}
