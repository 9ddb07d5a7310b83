using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Write-only bridge for one-dimensional arrays of ISer structs.
    /// </summary>
    internal sealed class ArrayISer1DimAccessor<T> : SerObj.IMethodAccessor where T : struct, ISer {
        public void SerializeArray(BinaryWriter writer, Array v) {
            SerObj.SerializeArrayISer1Dim<T>(writer, (T[])v);
        }

        public Array DeserializeArray(BinaryReader reader) {
            // Arrays of ISer elements are write-only, so reading always throws.
            throw new NotSupportedException();
        }
    }
}
