/*
 * Bits that modify a signal: Global scope at 0x1 and negation at 0x2.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

[Flags]
enum SignalFlags {
    None = 0,

    //Scope
    Global = 0x1,

    //Not Signal
    Not = 0x2
}
