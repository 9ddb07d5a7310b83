using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes byte as one raw byte.
    /// </summary>
    internal sealed class ByteAccessor : ValueAccessor<byte> {
        private static ByteAccessor _Instance;

        private ByteAccessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static ByteAccessor Instance => _Instance ?? (_Instance = new ByteAccessor());

        public override void SerializeValue(BinaryWriter writer, byte v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed byte exactly; a boxed int holding 5 fails the unbox.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((byte)obj);
        }

        public override byte DeserializeValue(BinaryReader reader) {
            return reader.ReadByte();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadByte();
        }
    }
}
