using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes sbyte as one byte in two's complement, so -1 is written as 0xFF.
    /// </summary>
    internal sealed class SByteAccessor : ValueAccessor<sbyte> {
        private static SByteAccessor _Instance;

        private SByteAccessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static SByteAccessor Instance => _Instance ?? (_Instance = new SByteAccessor());

        public override void SerializeValue(BinaryWriter writer, sbyte v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed sbyte exactly.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((sbyte)obj);
        }

        public override sbyte DeserializeValue(BinaryReader reader) {
            return reader.ReadSByte();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadSByte();
        }
    }
}
