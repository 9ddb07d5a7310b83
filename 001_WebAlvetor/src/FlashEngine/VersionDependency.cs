/*
 * Bundles version-dependent settings: exception support, an optional identifier comparer, and the
 * string and double used for undefined.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    struct VersionDependency
    {
        public bool SupportsException;
        public StringComparer? IdentifierComparer;
        public string UndefinedString;
        public double UndefinedDouble;
    }
}
