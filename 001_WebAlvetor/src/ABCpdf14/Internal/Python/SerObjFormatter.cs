using System.IO;
namespace WebAlvetor.ABCpdf14.Internal.Python {
    internal abstract class SerObjFormatter {
        public abstract void SerializeSerObj(BinaryWriter writer);
    }
}
