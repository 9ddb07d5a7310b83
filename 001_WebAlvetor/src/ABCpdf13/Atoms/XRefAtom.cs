using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Atoms
{
    /// <summary>
    /// An atom which references an <see cref="IndirectObject"/>.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("An atom which references an IndirectObject.")]
    [System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
    public sealed class RefAtom : Atom, IEquatable<RefAtom>, IComparable<RefAtom>
    {
        /// <summary>
        /// Internal constructor used by <see cref="ObjectUtils"/>. <see cref="RefAtom"/>s will only appear provided by Get methods in a Atom hierarchy.
        /// </summary>
        /// <param name="inAtom">The native representation.</param>
        internal RefAtom(NAtom inAtom) : base(inAtom) { }

        /// <summary>
        /// Create a reference atom
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Create a reference atom.")]
        public RefAtom()
        {
            // The native Ref atom is created before any property is set, since all accessors read
            // and write through mAtom.
            mAtom = NAtom.NewFromType(AtomType.Ref);
        }

        /// <summary>
        /// Create a reference atom pointing to an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="value">The indirect object being referred to.</param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Create a reference atom pointing to a IndirectObject.")]
        public RefAtom(IndirectObject value)
        {
            mAtom = NAtom.NewFromType(AtomType.Ref);
            // A null object leaves the reference with whatever ID and generation a new Ref atom
            // holds by default. Assign, by contrast, dereferences its argument without a check.
            if (value != null)
            {
                mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
                mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
            }
            // The native setters work through mAtom alone, so this keeps the managed wrapper
            // reachable until they finish, in case a finalizer would otherwise release the native
            // atom mid-call.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get or set the ID of the referenced <see cref="IndirectObject"/>.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The ID of the referenced IndirectObject.")]
        public int ID
        {
            // KeepAlive returns the native result while holding this wrapper alive until the read
            // completes. The same pattern is used by every accessor here.
            get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefID, 0)); }
            set { mAtom.set_PropInt32(AtomMethod.RefID, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Get or set the generation of the referenced <see cref="IndirectObject"/>.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The generation of the referenced IndirectObject.")]
        public int Gen
        {
            get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefGen, 0)); }
            set { mAtom.set_PropInt32(AtomMethod.RefGen, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Set the indirect object that this reference should point to.
        /// </summary>
        /// <param name="value">The indirect object being referred to.</param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the IndirectObject that the reference should point to.")]
        public void Assign(IndirectObject value)
        {
            // ID and generation are written as two separate calls, so an exception between them
            // would leave the reference half updated.
            mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
            mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Obtain the referenced indirect object from an <see cref="ObjectSoup"/>.
        /// </summary>
        /// <param name="objects">The object soup to look in.</param>
        /// <returns>The indirect object or null if not found.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Get the IndirectObject that the reference is pointing to.")]
        public IndirectObject Resolve(ObjectSoup objects)
        {
            if (objects == null) return null;
            // A null soup yields null rather than throwing, which matches the not-found result.
            return objects.ResolveObject((Atom)this);
        }

        /// <summary>
        /// Test whether two <see cref="RefAtom"/>s are the same.
        /// </summary>
        /// <param name="other">The other <see cref="RefAtom"/> to test.</param>
        /// <returns><see langword="true"/> if the atoms are the same; otherwise <see langword="false"/>.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two RefAtoms are the same.")]
        public bool Equals(RefAtom other)
        {
            // Equality is delegated to the Atom base, so a RefAtom compares by whatever the base
            // defines, not by the ID and Gen properties.
            return base.Equals((Atom)other);
        }

        /// <summary>
        /// Compare two <see cref="RefAtom"/>s lexicographically.
        /// </summary>
        /// <param name="other">The other <see cref="RefAtom"/> to compare.</param>
        /// <returns>-1 if this precedes value, 0 if they're the same, 1 if this succeeds it.</returns>
        public int CompareTo(RefAtom other)
        {
            // The ordering is the base Atom ordering. No separate rule on ID or Gen is applied
            // here.
            return base.CompareTo(other);
        }
    }

    /// <summary>
    /// An atom representing a textual value.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("An atom representing a textual value.")]
    [System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
    public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom>
    {
        /// <summary>
        /// Internal constructor used by <see cref="ObjectUtils"/>. <see cref="StringAtom"/>s will only appear provided by Get methods in a Atom hierarchy.
        /// </summary>
        /// <param name="inAtom">The native representation.</param>
        internal StringAtom(NAtom inAtom) : base(inAtom) { }

        /// <summary>
        /// Create a string atom.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Create a string atom.")]
        public StringAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.String);
        }

        /// <summary>
        /// Create a string atom from a text string.
        /// </summary>
        /// <param name="value">The text of the string.</param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Create a string atom from a string.")]
        public StringAtom(string value)
        {
            // A null value is passed straight to the native setter.
            mAtom = NAtom.NewFromType(AtomType.String);
            mAtom.set_PropString(AtomMethod.Text, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Create a string atom from a binary string.
        /// </summary>
        /// <param name="value">The raw bytes of the string.</param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Create a string atom from an array of bytes.")]
        public StringAtom(byte[] value)
        {
            mAtom = NAtom.NewFromType(AtomType.String);
            // A null array returns early and leaves an empty string atom, while the Data setter
            // dereferences its value without a check.
            if (value == null) return;
            mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get or set the natural textual value of the string
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The text of the string.")]
        public string Text
        {
            get { return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Text, 0)); }
            set { mAtom.set_PropString(AtomMethod.Text, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Get or set an unencoded byte representation of the string.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The raw un-encoded bytes of the string.")]
        public byte[] Data
        {
            // Reads the stored bytes unencoded, unlike Text, which gives the natural text form of
            // the same property.
            get { return XUtils.KeepAlive(this, ObjectUtils.GetPropData(mAtom, AtomMethod.Text, 0, 0, 0)); }
            // The length is taken from the whole array, so the entire buffer is always stored.
            set { mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Test whether two <see cref="StringAtom"/>s are the same.
        /// </summary>
        /// <param name="other">The other <see cref="StringAtom"/> to test.</param>
        /// <returns><see langword="true"/> if the atoms are the same; otherwise <see langword="false"/>.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two StringAtoms are the same.")]
        public bool Equals(StringAtom other)
        {
            return base.Equals((Atom)other);
        }

        /// <summary>
        /// Compare two <see cref="StringAtom"/>s lexicographically.
        /// </summary>
        /// <param name="other">The other <see cref="StringAtom"/> to compare.</param>
        /// <returns>-1 if this precedes value, 0 if they're the same, 1 if this succeeds it.</returns>
        public int CompareTo(StringAtom other)
        {
            return base.CompareTo(other);
        }

        /// <summary>
        /// Try to encode a string into a PDF string for use in a content stream for one of the simpler font objects.
        /// </summary>
        /// <param name="text">The text to be encoded.</param>
        /// <param name="encoding">The encoding of the font being used.</param>
        /// <param name="builder">An existing builder to be used or null to create a new one.</param>
        /// <returns>The text encoded into PDF format.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
        public static StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder)
        {
            // A null builder is replaced here, so the return value, not the argument, must be used
            // by callers that pass null.
            if (builder == null)
            {
                builder = new StringBuilder();
            }

            // The builder is passed through and returned, so callers can chain several encodes
            // into one buffer.
            return ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
        }

        /// <summary>
        /// Try to encode a string into a PDF string for use in a content stream for a double byte character string typically used in <see cref="Objects.FontType.Type0"/> fonts that aren't embedded.
        /// </summary>
        /// <param name="text">The text to be encoded.</param>
        /// <param name="encoding">The encoding of the font being used.</param>
        /// <param name="builder">An existing builder to be used or null to create a new one.</param>
        /// <returns>The text encoded into PDF format.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
        public static StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }

            // A hex string is produced here so that two-byte codes are written out as hex digits
            // for composite fonts.
            return ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
        }

        /// <summary>
        /// Attempt to decode the string. Only strings resulting from <see cref="Encode(string, IDictionary&lt;char,char&gt;, StringBuilder)"/> can be decoded.
        /// </summary>
        /// <param name="text">The string to decode.</param>
        /// <param name="builder">A string builder to use or <see langword="null"/> to create a new one.</param>
        /// <returns>The builder with the decoded string appended. Throws if the string could not be decoded.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Decode a PDF encoded string into a plain string format.")]
        public static StringBuilder Decode(string text, StringBuilder builder)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }

            // The text is parsed as a complete PDF atom, such as a literal or hex string, and only
            // a string atom is accepted. Any other atom type throws. The parsed atom is disposed
            // after its text has been copied into the builder.
            using (Atom atom = Atom.FromString(text))
            {
                StringAtom sa = atom as StringAtom;
                if (sa == null) throw PDFException.Create("The supplied string can't be decoded.");
                builder.Append(sa.Text);
                return builder;
            }
        }

        /// <summary>
        /// Attempt to decode the string as double byte character. Only strings resulting from <see cref="EncodeDoubleByte(string, IDictionary&lt;char,char&gt;, StringBuilder)"/> can be decoded.
        /// </summary>
        /// <param name="text">The string to decode.</param>
        /// <param name="builder">A string builder to use or <see langword="null"/> to create a new one.</param>
        /// <returns>The builder with the decoded string appended. Throws if the string could not be decoded.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Decode a double byte PDF encoded string into a plain string format.")]
        public static StringBuilder DecodeDoubleByte(string text, StringBuilder builder)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }

            using (Atom atom = Atom.FromString(text))
            {
                // Parsing, type checking and disposal follow the same rules as Decode. Only the
                // handling of the decoded text differs.
                StringAtom sa = atom as StringAtom;
                if (sa == null) throw PDFException.Create("The supplied string can't be decoded.");
                string data = sa.Text;
                // Integer division drops a trailing odd character, so a 3-character string yields
                // one code and the last character is ignored. Empty text appends nothing.
                int length = data.Length / 2;
                for (int i = 0; i < length; i++)
                {
                    int gid = data[i * 2] * 256 + data[i * 2 + 1];
                    builder.Append((char)gid);
                }
                return builder;
            }
        }

        /// <summary>
        /// Get the atom as a textual string.
        /// </summary>
        /// <param name="format">a <see cref="string"/> that defines how the atom will be output.</param>
        /// <returns>the string version of the atom.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The string representation of the Atom as it would appear in a PDF.")]
        public override string ToString(string format)
        {
            int formatId = 0;
            if (format != null)
            {
                // Matching is case-insensitive and by substring, so any separators or word order
                // are accepted.
                format = format.ToLowerInvariant();
                int basicFormat = 0;
                // "raw" and "pdf" together must be tested first, or the single-word branches below
                // would claim the string and 3 could never be chosen.
                if (format.Contains("raw") && format.Contains("pdf")) basicFormat = 3;
                else if (format.Contains("raw")) basicFormat = 1;
                else if (format.Contains("pdf")) basicFormat = 2;

                int encoding = 0;
                // When both "ascii" and "unicode" appear, "ascii" wins. The same applies to
                // "iso8859-1" over "latin1" below.
                if (format.Contains("ascii")) encoding = 1;
                else if (format.Contains("unicode")) encoding = 2;

                int literal = 0;
                if (format.Contains("iso8859-1")) literal = 1;
                else if (format.Contains("latin1")) literal = 2;

                // Packs three selectors into one id: the basic format in bits 0-7, the encoding in
                // bits 8-15 and the literal choice in bits 16-23. For example "raw pdf unicode
                // latin1" gives 3 | 2<<8 | 2<<16 = 0x20203. A null format leaves the id at 0.
                formatId = basicFormat |
                    encoding << 8 |
                    literal << 16;
            }

            return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, formatId));
        }

        /// <summary>
        /// Convert a <see cref="DateTime"/> into a standard PDF date string.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to convert.</param>
        /// <returns>The formatted <see cref="string"/> version of the <see cref="DateTime"/> or <see langword="null"/> if the value is inappropriate.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Convert a DateTime into a standard PDF date string.")]
        public static string DateToString(DateTime dateTime)
        {
            // Per the summary, the result is null when the date cannot be expressed.
            return Utilities.FormatPdfDate(dateTime);
        }

        /// <summary>
        /// Convert a standard PDF date string into a <see cref="DateTime"/>.
        /// </summary>
        /// <param name="dateTime">A <see cref="string"/> containing a standard PDF date or a date in another common format.</param>
        /// <returns>The parsed <see cref="DateTime"/>.</returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Convert a standard PDF date string into a DateTime.")]
        public static DateTime StringToDate(string dateTime)
        {
            // The false flag is passed as-is to the parser. The parser also takes dates in other
            // common formats.
            return Utilities.ParsePdfDate(dateTime, false);
        }
    }
}
