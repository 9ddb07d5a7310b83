using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.ObjectUtils;
using static WebAlvetor.ABCpdf14.Internal.XUtils;

namespace WebAlvetor.ABCpdf9.Atoms;

/// <summary>
/// An atom representing a textual value.
/// </summary>
[Category("Component")]
[Description("An atom representing a textual value.")]
[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom>
{
    internal StringAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
    {
        // nothing to do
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
    public StringAtom(string? value)
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
        // Text is stored through the Text property as a string; the byte constructor stores raw
        // data into the same slot.
        mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value!);
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Create a string atom from an array of bytes.
    /// </summary>
    [Category("Settings")]
    [Description("Create a string atom from an array of bytes.")]
    public StringAtom(byte[]? value)
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
        // A null array leaves the atom empty, as the parameterless constructor does.
        if (value == null)
        {
            return;
        }

        // Bytes go in as raw data with an explicit length, so no text conversion applies on the
        // way in.
        mAtom.set_PropData(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value, value.Length);
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The text of the string.
    /// </summary>
    [Category("Settings")]
    [Description("The text of the string.")]
    public string? Text
    {
        get
        {
            // Returns the stored text as a .NET string; byte data set earlier is read back through
            // this same slot.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0))!;
        }
        set
        {
            mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, 0, value!);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Test whether the two StringAtoms are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two StringAtoms are the same.")]
    public bool Equals(StringAtom? other)
    {
        return base.Equals(other);
    }

    /// <summary>
    /// Test the ordering of two atoms.
    /// </summary>
    public int CompareTo(StringAtom? other)
    {
        return base.CompareTo(other);
    }
    /// <summary>
    /// Encode a string into a PDF string format for use in a content stream
    /// using a normal or simple font. Typically you will obtain an appropriate
    /// encoding from a FontObject.
    /// </summary>
    /// <param name="encoding">
    /// A dictionary of chars used to defined the encoding.
    /// </param>
    /// <param name="builder">
    /// An optional StringBuilder to write any output to. If the builder is
    /// null, a new one will be created. In both cases the final builder is
    /// returned.
    /// </param>
    [Category("Settings")]
    [Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
    public static StringBuilder Encode(string? text, IDictionary<char, char>? encoding, StringBuilder? builder)
    {
        // A caller-supplied builder is appended to, not cleared, so several strings can be encoded
        // into one buffer.
        if (builder == null)
        {
            builder = new StringBuilder();
        }

        // Writes a literal PDF string, for fonts with single-byte codes.
        return EncodeIntoPdfString(text, encoding, builder);
    }

    /// <summary>
    /// Encode a string into a PDF string format for use in a content stream
    /// using a Composite font with a double byte CMap.
    /// </summary>
    /// <param name="encoding">
    /// A dictionary of chars used to defined the encoding.
    /// </param>
    /// <param name="builder">
    /// An optional StringBuilder to write any output to. If the builder is
    /// null, a new one will be created. In both cases the final builder is
    /// returned.
    /// </param>
    [Category("Settings")]
    [Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
    public static StringBuilder EncodeDoubleByte(string? text, IDictionary<char, char>? encoding, StringBuilder? builder)
    {
        if (builder == null)
        {
            builder = new StringBuilder();
        }

        // Writes a hex PDF string, used for composite fonts where each glyph takes two bytes.
        return EncodeIntoPdfHexString(text, encoding, builder);
    }

    internal static StringBuilder Decode(string? text, StringBuilder? builder)
    {
        if (builder == null)
        {
            builder = new StringBuilder();
        }

        // The input must parse as one PDF atom; the using block releases the parsed atom after its
        // text is copied out.
        using (var atom = Atom.FromString(text))
        {
            // Any other atom kind, such as a number or name, is rejected with an exception.
            if (atom is not StringAtom stringAtom)
            {
                throw PDFException.Create(am.bkj(1512967933));
            }

            // Appends to the builder, keeping any text already in it.
            builder.Append(stringAtom.Text);
            return builder;
        }
    }

    internal static StringBuilder DecodeDoubleByte(string? text, StringBuilder? builder)
    {
        if (builder == null)
        {
            builder = new StringBuilder();
        }

        using (var atom = Atom.FromString(text))
        {
            if (atom is not StringAtom stringAtom)
            {
                throw PDFException.Create(am.bkj(1512967933));
            }

            // The decoded text holds one byte per char, so two chars form each two-byte code.
            var txt = stringAtom.Text!;
            // Integer division drops a trailing odd byte; for example 5 chars give 2 codes and the
            // last char is ignored.
            var len = txt.Length / 2;
            for (var i = 0; i < len; i++)
            {
                // High byte first: chars 0x12 and 0x34 combine to 0x12 * 256 + 0x34 = 0x1234.
                var ge = txt[i * 2] * 256 + txt[i * 2 + 1];
                builder.Append((char)ge);
            }

            return builder;
        }
    }
}
