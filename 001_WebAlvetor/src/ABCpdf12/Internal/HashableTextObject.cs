/*
 * Holds a cloned text object with an id, keyed by the id alone rather than by the text's content.
 */
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class HashableTextObject : HashableObject {
        readonly uint mId;
        readonly TextObject mText;
        public HashableTextObject(TextObject aText, uint aId) {
            mId = aId;
            mText = (TextObject)aText.Clone();
            CreateHash(mId);
        }
        /// <summary>
        /// Returns the id-based key, so the base's no-argument CreateHash would hash that key
        /// string.
        /// </summary>
        public override string ToString() {
            return Hash;
        }
        public uint Id => mId;
        public TextObject Text => mText;
    }
}
