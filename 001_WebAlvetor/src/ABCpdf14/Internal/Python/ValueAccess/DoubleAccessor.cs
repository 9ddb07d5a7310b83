using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes double as 8 little-endian IEEE 754 bytes. NaN and infinities pass through unchanged.
    /// </summary>
    internal sealed class DoubleAccessor : ValueAccessor<double> {
        private static DoubleAccessor _Instance;

        private DoubleAccessor() {
        }

        /// <summary>
        /// Created lazily on first use; there is no locking around creation.
        /// </summary>
        public static DoubleAccessor Instance => _Instance ?? (_Instance = new DoubleAccessor());

        public override void SerializeValue(BinaryWriter writer, double v) {
            writer.Write(v);
        }

        /// <summary>
        /// obj must be a boxed double; a boxed float or int fails the unbox.
        /// </summary>
        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            writer.Write((double)obj);
        }

        public override double DeserializeValue(BinaryReader reader) {
            return reader.ReadDouble();
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            return reader.ReadDouble();
        }
    }
}
