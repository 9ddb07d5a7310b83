using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes uint as 4 little-endian bytes.
    /// </summary>
    internal sealed class UInt32Accessor : ValueAccessor<uint> {
        private static UInt32Accessor _Instance;

        private UInt32Accessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static UInt32Accessor Instance => _Instance ?? (_Instance = new UInt32Accessor());

        public override void SerializeValue(BinaryWriter writer, uint v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed uint exactly.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((uint)obj);
        }

        public override uint DeserializeValue(BinaryReader reader) {
            return reader.ReadUInt32();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadUInt32();
        }
    }
}
