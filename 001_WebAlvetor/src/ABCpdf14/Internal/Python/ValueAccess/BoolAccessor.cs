using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes bool as the single byte BinaryWriter writes, 0 or 1.
    /// </summary>
    internal sealed class BoolAccessor : ValueAccessor<bool> {
        private static BoolAccessor _Instance;

        private BoolAccessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static BoolAccessor Instance => _Instance ?? (_Instance = new BoolAccessor());

        public override void SerializeValue(BinaryWriter writer, bool v) {
            writer.Write(v);
        }

        /// <summary>
        /// Unboxing throws unless obj is a boxed bool; an int 1 is not accepted.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((bool)obj);
        }

        public override bool DeserializeValue(BinaryReader reader) {
            return reader.ReadBoolean();
        }

        /// <summary>
        /// ReadBoolean treats any nonzero byte as true.
        /// </summary>
        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadBoolean();
        }
    }
}
