using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Array bridge for one-dimensional arrays of T. It forwards to SerObj, which does the element
    /// encoding.
    /// </summary>
    internal sealed class Array1DimAccessor<T> : SerObj.IMethodAccessor where T : struct, IConvertible {
        public void SerializeArray(BinaryWriter writer, Array v) {
            // The cast throws InvalidCastException if v is not exactly a T[], for example a jagged
            // or multi-dimensional array.
            SerObj.SerializeArray1Dim<T>(writer, (T[])v);
        }

        public Array DeserializeArray(BinaryReader reader) {
            // Reading gives back a T[] typed as Array, so the caller must cast to use it.
            return SerObj.DeserializeArray1Dim<T>(reader);
        }
    }
}
