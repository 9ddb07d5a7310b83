/*
 * Options for a number check: integer only, and a strict lower or upper bound.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

[Flags]
internal enum NumberFlags {
    None = 0,
    IsInteger = 0x01,
    StrictLowerLimit = 0x02,
    StrictUpperLimit = 0x04
}
