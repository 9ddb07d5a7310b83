using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes ulong as 8 little-endian bytes.
    /// </summary>
    internal sealed class UInt64Accessor : ValueAccessor<ulong> {
        private static UInt64Accessor _Instance;

        private UInt64Accessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static UInt64Accessor Instance => _Instance ?? (_Instance = new UInt64Accessor());

        public override void SerializeValue(BinaryWriter writer, ulong v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed ulong exactly.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((ulong)obj);
        }

        public override ulong DeserializeValue(BinaryReader reader) {
            return reader.ReadUInt64();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadUInt64();
        }
    }
}
