using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes ushort as 2 little-endian bytes.
    /// </summary>
    internal sealed class UInt16Accessor : ValueAccessor<ushort> {
        private static UInt16Accessor _Instance;

        private UInt16Accessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static UInt16Accessor Instance => _Instance ?? (_Instance = new UInt16Accessor());

        public override void SerializeValue(BinaryWriter writer, ushort v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed ushort exactly.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((ushort)obj);
        }

        public override ushort DeserializeValue(BinaryReader reader) {
            return reader.ReadUInt16();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadUInt16();
        }
    }
}
