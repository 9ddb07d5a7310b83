using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes char through the writer's text encoding, so one char can take more than one byte.
    /// </summary>
    internal sealed class CharAccessor : ValueAccessor<char> {
        private static CharAccessor _Instance;

        private CharAccessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static CharAccessor Instance => _Instance ?? (_Instance = new CharAccessor());

        public override void SerializeValue(BinaryWriter writer, char v) {
            writer.Write(v);
        }

        /// <summary>
        /// Writing a lone surrogate char can throw, because it cannot be encoded by itself.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((char)obj);
        }

        /// <summary>
        /// The reader must use the same encoding as the writer, or chars decode wrongly.
        /// </summary>
        public override char DeserializeValue(BinaryReader reader) {
            return reader.ReadChar();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadChar();
        }
    }
}
