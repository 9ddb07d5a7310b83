/*
 * Two one-bit choices for a monotone array check: direction at 0x1 and strictness at 0x2, each
 * defaulting to zero.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

[Flags]
internal enum MonotoneConstraintFlags {
    Increasing = 0,
    Decreasing = 0x1,
    MonotoneMask = 0x1,

    Loose = 0,
    Strict = 0x2,
    EqualityMask = 0x2
}
