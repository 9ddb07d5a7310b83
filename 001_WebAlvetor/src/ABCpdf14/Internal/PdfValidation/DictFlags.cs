/*
 * Bits describing a dictionary definition: undefined, stream kind, indirect, or custom-validated.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

[Flags]
enum DictFlags {
    None = 0,
    NotDefined = 0x1,
    IsStream = 0x2,
    IsContentStream = 0x4,
    /// <summary>
    /// StreamMask is 0x6, so testing against it matches either stream bit.
    /// </summary>
    StreamMask = IsStream + IsContentStream,
    Indirect = 0x8,
    CustomValidate = 0x10
}
