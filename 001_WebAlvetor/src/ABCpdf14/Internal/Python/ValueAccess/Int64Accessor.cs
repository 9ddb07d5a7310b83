using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes long as 8 little-endian bytes.
    /// </summary>
    internal sealed class Int64Accessor : ValueAccessor<long> {
        private static Int64Accessor _Instance;

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static Int64Accessor Instance => _Instance ?? (_Instance = new Int64Accessor());

        public override void SerializeValue(BinaryWriter writer, long v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed long exactly.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((long)obj);
        }

        public override long DeserializeValue(BinaryReader reader) {
            return reader.ReadInt64();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadInt64();
        }
    }
}
