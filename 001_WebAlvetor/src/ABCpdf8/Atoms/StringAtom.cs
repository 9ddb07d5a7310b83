/*
 * Wraps a native string atom whose content can be set from a .NET string or from raw bytes and
 * read back as a string. Both paths write the same Text property: strings go through
 * set_PropString, while bytes go through set_PropData with the array's full length.
 */
namespace WebAlvetor.ABCpdf8.Atoms
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf8.Objects;

    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("An atom representing a textual value.")]

    public sealed class StringAtom : Atom
    {
        internal StringAtom(NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create a string atom.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a string atom.")]
        public StringAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.String);
        }

        /// <summary>
        /// Create a string atom from a string.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a string atom from a string.")]
        public StringAtom(string value)
        {
            mAtom = NAtom.NewFromType(AtomType.String);
            mAtom.set_PropString(AtomMethod.Text, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Create a string atom from an array of bytes.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a string atom from an array of bytes.")]
        public StringAtom(byte[] value)
        {
            mAtom = NAtom.NewFromType(AtomType.String);
            // A null array returns before any data is written, leaving the atom as NewFromType
            // made it, the same state the parameterless constructor produces. This also skips the
            // GC.KeepAlive call below.
            if (value == null) return;
            // value.Length is passed so the whole array is stored; for example, a 5-byte array
            // writes all 5 bytes.
            mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The text of the string.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The text of the string.")]
        public string Text
        {
            get
            {
                // There is no byte getter, so content set from bytes is also read back through
                // get_PropString.
                return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Text, 0));
            }
            set
            {
                mAtom.set_PropString(AtomMethod.Text, 0, value);
                GC.KeepAlive(this);
            }
        }
    }
}
