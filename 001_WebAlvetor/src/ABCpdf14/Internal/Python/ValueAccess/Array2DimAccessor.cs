using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Array bridge for rectangular two-dimensional arrays of T.
    /// </summary>
    internal sealed class Array2DimAccessor<T> : SerObj.IMethodAccessor where T : struct, IConvertible {
        public void SerializeArray(BinaryWriter writer, Array v) {
            // A jagged T[][] fails this cast; only a true T[,] is accepted.
            SerObj.SerializeArray2Dim<T>(writer, (T[,])v);
        }

        public Array DeserializeArray(BinaryReader reader) {
            // The result is a T[,] boxed as Array.
            return SerObj.DeserializeArray2Dim<T>(reader);
        }
    }
}
