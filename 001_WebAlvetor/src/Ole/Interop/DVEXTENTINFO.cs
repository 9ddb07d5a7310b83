/*
 * Managed mirror of the native extent info: a byte size, an extent mode and a proposed SIZE.
 */
using System;

namespace WebAlvetor.Ole.Interop
{
    internal struct DVEXTENTINFO
    {
        public UInt32 cb;
        public UInt32 dwExtentMode;
        public SIZE sizelProposed;
    };
}
