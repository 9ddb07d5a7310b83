using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes short as 2 little-endian bytes.
    /// </summary>
    internal sealed class Int16Accessor : ValueAccessor<short> {
        private static Int16Accessor _Instance;

        private Int16Accessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static Int16Accessor Instance => _Instance ?? (_Instance = new Int16Accessor());

        public override void SerializeValue(BinaryWriter writer, short v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed short exactly.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((short)obj);
        }

        public override short DeserializeValue(BinaryReader reader) {
            return reader.ReadInt16();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadInt16();
        }
    }
}
