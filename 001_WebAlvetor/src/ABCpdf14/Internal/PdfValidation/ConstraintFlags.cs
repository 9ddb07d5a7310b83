/*
 * Flags that set how a validation constraint treats an item, with one bit for when a signal holds
 * and one for when it does not.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

[Flags]
internal enum ConstraintFlags : int {
    None = 0,
    IgnoredIfNotSignaled = 0x01,
    IgnoredIfSignaled = 0x02,

    OptionalIfNotSignaled = 0x04,
    OptionalIfSignaled = 0x08,

    RequiredIfNotSignaled = 0x10,
    RequiredIfSignaled = 0x20,

    DisallowedIfNotSignaled = 0x40,
    DisallowedIfSignaled = 0x80,

    UniqueIndirectObjIfNotSignaled = 0x100,
    UniqueIndirectObjIfSignaled = 0x200,

    /// <summary>
    /// SignalMask 0x3FF covers the ten conditional bits, 0x1 through 0x200, while
    /// ForwardSignalReference 0x400 lies outside it.
    /// </summary>
    SignalMask = 0x3FF,
    /// <summary>
    /// BanFlags 0xC3 is the two Ignored bits (0x1, 0x2) plus the two Disallowed bits (0x40, 0x80).
    /// </summary>
    BanFlags = 0xC3,
    ForwardSignalReference = 0x400
}
