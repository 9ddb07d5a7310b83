using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes float as 4 little-endian IEEE 754 bytes.
    /// </summary>
    internal sealed class SingleAccessor : ValueAccessor<float> {
        private static SingleAccessor _Instance;

        private SingleAccessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static SingleAccessor Instance => _Instance ?? (_Instance = new SingleAccessor());

        public override void SerializeValue(BinaryWriter writer, float v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed float; a boxed double fails the unbox.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((float)obj);
        }

        public override float DeserializeValue(BinaryReader reader) {
            return reader.ReadSingle();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadSingle();
        }
    }
}
