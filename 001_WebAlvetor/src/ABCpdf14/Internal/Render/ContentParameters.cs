/*
 * Bit set of content stream parts; All = 0xFF sets all eight bits, from Path through
 * MarkedContent.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Render;

[Flags]
internal enum ContentParameters {
    None = 0,
    Path = 0x1,
    FormXObject = 0x2,
    Image = 0x4,
    InlineImage = 0x08,
    InlineImageDictOnly = 0x10,
    Text = 0x20,
    Compatibility = 0x40,
    MarkedContent = 0x80,
    All = 0xFF
}
