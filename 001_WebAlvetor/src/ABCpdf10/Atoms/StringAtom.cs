using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// An atom representing a textual value.
    /// </summary>
    [Category("Component")]
    [Description("An atom representing a textual value.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom>
    {

        #region Constructors

        /// <summary>
        /// Wraps an existing native string atom.
        /// </summary>
        internal StringAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create a string atom.
        /// </summary>
        [Category("Settings")]
        [Description("Create a string atom.")]
        public StringAtom()
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
        }

        /// <summary>
        /// Create a string atom from a string.
        /// </summary>
        [Category("Settings")]
        [Description("Create a string atom from a string.")]
        public StringAtom(string value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
            // Stored through the text property. Text reads back through the same property.
            mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Create a string atom from an array of bytes.
        /// </summary>
        [Category("Settings")]
        [Description("Create a string atom from an array of bytes.")]
        public StringAtom(byte[] value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
            // A null array leaves the string at its default contents. Otherwise the raw bytes are
            // stored, using the array's full length.
            if (value != null)
            {
                mAtom.set_PropData(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value, value.Length);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The text of the string.
        /// </summary>
        [Category("Settings")]
        [Description("The text of the string.")]
        public string Text
        {
            // Each character of Text corresponds to one stored item. DecodeDoubleByte relies on
            // this to rebuild two-byte codes from pairs of characters.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0)); }
            set { mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Test whether the two StringAtoms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two StringAtoms are the same.")]
        public bool Equals(StringAtom other)
        {
            return (base.Equals(other));
        }

        public int CompareTo(StringAtom other)
        {
            return (base.CompareTo(other));
        }
        #endregion

        #region Encoding

        /// <summary>
        /// Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.
        /// </summary>
        [Category("Settings")]
        [Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
        static public StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder)
        {
            // A null builder is replaced by a new one, so callers can pass null and use the
            // returned builder.
            if (builder == null)
            {
                builder = new StringBuilder();
            }
            return ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
        }

        /// <summary>
        /// Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.
        /// </summary>
        [Category("Settings")]
        [Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
        static public StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }
            // The double-byte form is written as a hex string, unlike Encode, which uses the plain
            // PDF string form.
            return ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
        }

        /// <summary>
        /// Decode a PDF encoded string into a plain string format.
        /// </summary>
        [Category("Settings")]
        [Description("Decode a PDF encoded string into a plain string format.")]
        static public StringBuilder Decode(string text, StringBuilder builder)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }
            // The input is parsed as a full PDF object. Anything that does not parse as a string
            // atom raises a PDFException.
            using (var atom = FromString(text))
            {
                if (!(atom is StringAtom strAtom))
                {
                    throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512967933));
                }
                // Appends the result, so earlier contents of the builder are kept.
                builder.Append(strAtom.Text);
                return builder;
            }
        }

        /// <summary>
        /// Decode a double byte PDF encoded string into a plain string format.
        /// </summary>
        [Category("Settings")]
        [Description("Decode a double byte PDF encoded string into a plain string format.")]
        static public StringBuilder DecodeDoubleByte(string text, StringBuilder builder)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }
            using (var atom = FromString(text))
            {
                if (!(atom is StringAtom strAtom))
                {
                    throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512967933));
                }
                var txt = strAtom.Text;
                // Characters are taken in pairs. With an odd length, the last character is
                // dropped.
                var len = txt.Length / 2;
                for (var n = 0; n < len; n++)
                {
                  // Big-endian pair: the first character is the high byte. For example, 0x30 and
                  // 0x42 combine to 0x3042.
                  var pos = (txt[n*2]<<8)+txt[n*2+1];
                    builder.Append((char)pos);
                }
                return builder;
            }
        }
        #endregion

        #region Time

        /// <summary>
        /// Convert a DateTime into a standard PDF date string.
        /// </summary>
        [Category("Settings")]
        [Description("Convert a DateTime into a standard PDF date string.")]
        static public string DateToString(DateTime dateTime)
        {
            // Formatting is done by the shared utility, so it matches the date format used
            // elsewhere in the toolkit.
            return Utilities.FormatPdfDate(dateTime);
        }

        /// <summary>
        /// Convert a standard PDF date string into a DateTime.
        /// </summary>
        [Category("Settings")]
        [Description("Convert a standard PDF date string into a DateTime.")]
        static public DateTime StringToDate(string dateTime)
        {
            // Parsing is done by the shared utility. The false flag is passed through to it
            // unchanged.
            return Utilities.ParsePdfDate(dateTime, false);
        }
        #endregion
    }
}
