using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes int as 4 little-endian bytes.
    /// </summary>
    internal sealed class Int32Accessor : ValueAccessor<int> {
        private static Int32Accessor _Instance;

        private Int32Accessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static Int32Accessor Instance => _Instance ?? (_Instance = new Int32Accessor());

        public override void SerializeValue(BinaryWriter writer, int v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed int; a boxed enum or long fails the unbox.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((int)obj);
        }

        public override int DeserializeValue(BinaryReader reader) {
            return reader.ReadInt32();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadInt32();
        }
    }
}
