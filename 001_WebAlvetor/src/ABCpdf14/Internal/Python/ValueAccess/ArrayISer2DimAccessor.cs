using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Write-only bridge for two-dimensional arrays of ISer structs.
    /// </summary>
    internal sealed class ArrayISer2DimAccessor<T> : SerObj.IMethodAccessor where T : struct, ISer {
        public void SerializeArray(BinaryWriter writer, Array v) {
            SerObj.SerializeArrayISer2Dim<T>(writer, (T[,])v);
        }

        public Array DeserializeArray(BinaryReader reader) {
            // Reading is never supported for this element kind.
            throw new NotSupportedException();
        }
    }
}
