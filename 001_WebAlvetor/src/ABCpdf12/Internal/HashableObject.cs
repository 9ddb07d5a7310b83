/*
 * Base for objects that carry a string key, either an id written as text or a hex string of the
 * MD5 digest of some text or bytes.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal {
    internal abstract class HashableObject {
        private string mHash;
        protected HashableObject() {
        }
        /// <summary>
        /// Both CreateHash overloads write the field directly, so they skip the comma check in the
        /// Hash setter.
        /// </summary>
        protected void CreateHash(uint aId) {
            mHash = TextUtils.MakeString(aId);
        }
        protected void CreateHash() {
            mHash = MakeHash(ToString());
        }
        protected static string MakeHash(string aText) {
            // Text is turned into ASCII bytes before hashing, so non-ASCII characters become '?',
            // and "abé" and "abè" hash alike.
            return MakeStringHex(HashUtils.HashMD5(Encoding.ASCII.GetBytes(aText)));
        }
        protected static string MakeHash(byte[] aData) {
            return MakeStringHex(HashUtils.HashMD5(aData));
        }
        static string MakeStringHex(byte[] aData) {
            StringBuilder sb = new StringBuilder(aData.Length * 2);
            foreach (byte c in aData) {
                sb.Append(TextUtils.MakeStringHex(c));
            }
            return sb.ToString();
        }
        public virtual string Hash {
            get => mHash;
            // A value containing a comma throws ArgumentException and leaves the previous hash in
            // place.
            protected set {
                if (value.Contains(",")) {
                    throw new ArgumentException("Hash must not contain a comma character");
                }
                mHash = value;
            }
        }
    }
}
