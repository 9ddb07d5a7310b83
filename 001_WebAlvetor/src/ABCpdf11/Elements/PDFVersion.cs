/*
 * Flag bits for PDF versions and feature levels, one bit each, so a set of them fits in one int.
 */
using System;

namespace WebAlvetor.ABCpdf11.Elements
{
    [Flags()]
    public enum PDFVersion
    {
        None = 0,
        /// <summary>
        /// Each value doubles the previous one, so PDF14|PDF17 is 16 + 128 = 144.
        /// </summary>
        PDF10 = 1,
        PDF11 = 2,
        PDF12 = 4,
        PDF13 = 8,
        PDF14 = 16,
        PDF15 = 32,
        PDF16 = 64,
        PDF17 = 128,
        PDF17Obsolescent = 256,
        AdobeUndocumented = 512,
        PDF17Extension3 = 1024,
        PDF17Extension5 = 2048,
        PDF20 = 4096,
        PDF20Deprecated = 8192,
    }
}
