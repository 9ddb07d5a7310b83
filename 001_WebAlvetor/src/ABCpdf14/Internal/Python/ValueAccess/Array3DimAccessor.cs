using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Array bridge for rectangular three-dimensional arrays of T.
    /// </summary>
    internal sealed class Array3DimAccessor<T> : SerObj.IMethodAccessor where T : struct, IConvertible {
        public void SerializeArray(BinaryWriter writer, Array v) {
            // Only a true T[,,] passes this cast.
            SerObj.SerializeArray3Dim<T>(writer, (T[,,])v);
        }

        public Array DeserializeArray(BinaryReader reader) {
            // The result is a T[,,] boxed as Array.
            return SerObj.DeserializeArray3Dim<T>(reader);
        }
    }
}
