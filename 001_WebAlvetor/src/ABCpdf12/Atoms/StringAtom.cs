using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;
using System.Text;

namespace WebAlvetor.ABCpdf12.Atoms
{
/// <summary>
/// An atom representing a textual value.
/// </summary>
[Category("Component")]
[Description("An atom representing a textual value.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom>
{
  internal StringAtom(NAtom inAtom) : base(inAtom)
  {
  }
  #region Public Constructors

  /// <summary>
  /// Create a string atom.
  /// </summary>
  [Category("Settings")]
  [Description("Create a string atom.")]
  public StringAtom()
  {
    this.mAtom = NAtom.NewFromType(AtomType.String);
  }

  /// <summary>
  /// Create a string atom from a string.
  /// </summary>
  [Category("Settings")]
  [Description("Create a string atom from a string.")]
  public StringAtom(string value)
  {
    this.mAtom = NAtom.NewFromType(AtomType.String);
    this.mAtom.set_PropString(AtomMethod.Text, 0, value);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Create a string atom from an array of bytes.
  /// </summary>
  [Category("Settings")]
  [Description("Create a string atom from an array of bytes.")]
  public StringAtom(byte[] value)
  {
    this.mAtom = NAtom.NewFromType(AtomType.String);
    // A null array yields an empty string atom instead of throwing, matching the parameterless
    // constructor.
    if(value == null) 
    {
      return;
    }
    this.mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
    GC.KeepAlive(this);
  }
  #endregion Public Constructors

  #region Public Properties 
  /// <summary>
  /// The text of the string.
  /// </summary>
  [Category("Settings")]
  [Description("The text of the string.")]
  public string Text
  {
    get
    {
      // KeepAlive holds this wrapper until the native string has been read.
      return XUtils.KeepAlive(this, this.mAtom.get_PropString(AtomMethod.Text,0));
    }
    set
    {
      this.mAtom.set_PropString(AtomMethod.Text, 0, value);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The raw un-encoded bytes of the string.
  /// </summary>
  [Category("Settings")]
  [Description("The raw un-encoded bytes of the string.")]
  public byte[] Data
  {
    get
    {
      return XUtils.KeepAlive(this, ObjectUtils.GetPropData(this.mAtom, AtomMethod.Text, 0, 0, 0));
    }
    set
    {
      // A null value throws on the Length access before reaching the native atom.
      this.mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
      GC.KeepAlive(this);
    }
  }
  #endregion Public Properties

  #region Public Methods
  /// <summary>
  /// Test whether the two StringAtoms are the same.
  /// </summary>
  [Category("Settings")]
  [Description("Test whether the two StringAtoms are the same.")]
  public bool Equals(StringAtom other)
  {
    return base.Equals(other);
  }
  public int CompareTo(StringAtom other)
  {
    return base.CompareTo(other);
  }

  /// <summary>
  /// Encode a string into a PDF string format for use in a content stream using
  /// a normal or simple font. Typically you will obtain an appropriate encoding
  /// from a FontObject.
  /// </summary>
  [Category("Settings")]
  [Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
  public static StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder)
  {
    // A caller may pass null to get a fresh builder; otherwise output is appended to the given
    // one, which is also returned.
    if (builder == null) 
    {
      builder = new StringBuilder();
    }
    return ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
  }
  
  /// <summary>
  /// Encode a string into a PDF string format for use in a content stream using
  /// a Composite font with a double byte CMap.
  /// </summary>
  [Category("Settings")]
  [Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
  public static StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder)
  {
    if (builder == null) 
    {
      builder = new StringBuilder();
    }
    return ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
  }
  
  /// <summary>
  /// Decode a PDF encoded string into a plain string format.
  /// </summary>
  [Category("Settings")]
  [Description("Decode a PDF encoded string into a plain string format.")]
  public static StringBuilder Decode(string text, StringBuilder builder)
  {
    if (builder == null) 
    {
      builder = new StringBuilder();
    }
    // The text must parse as a complete PDF atom; the temporary atom is disposed after its text is
    // copied out.
    using(Atom atom = Atom.FromString(text))
    {
      StringAtom stringAtom = atom as StringAtom; 
      // Any parsed value that is not a string atom, such as a number or name, is rejected with an
      // exception.
      if(stringAtom == null) 
      {
        throw(PDFException.Create(WebAlvetor.ABCpdf14.Internal.am.bkj(1512967933)));
      }
      builder.Append(stringAtom.Text);
      return builder;
    }
  }

  /// <summary>
  /// Decode a double byte PDF encoded string into a plain string format.
  /// </summary>
  [Category("Settings")]
  [Description("Decode a double byte PDF encoded string into a plain string format.")]
  public static StringBuilder DecodeDoubleByte(string text, StringBuilder builder)
  {
    if (builder == null) 
    {
      builder = new StringBuilder();
    }
    using(Atom atom = Atom.FromString(text)) 
    {
      StringAtom stringAtom = atom as StringAtom;
      if(!(atom is StringAtom))
      {
        throw(PDFException.Create(WebAlvetor.ABCpdf14.Internal.am.bkj(1512967933)));
      }
      string stringValue = stringAtom.Text;
      // Each output character takes two input characters, high byte first; an odd trailing
      // character is dropped. For example the pair 0x00,0x41 gives 0*256+65 = 'A'.
      int length = stringValue.Length / 2;
      for (int pos =  0; pos < length; pos++)
      {
        // Each character is taken as one byte, so only values up to 255 produce the intended code
        // unit.
        int i0 = stringValue[pos * 2 + 0];
        int i1 = stringValue[pos * 2 + 1];
        int charValue = i0 * 256 + i1;
        builder.Append((char)charValue);
      }
      return builder;
    }
  }

  /// <summary>
  /// The string representation of the Atom as it would appear in a PDF.
  /// </summary>
  [Category("Settings")]
  [Description("The string representation of the Atom as it would appear in a PDF.")]
  public override string ToString(string format)
  {
    // A null format keeps all flags at zero and uses the native default rendering.
    int stringFlags = 0;
    if (format != null) 
    {
      // Lower-casing makes the option tokens case-insensitive.
      format = format.ToLowerInvariant();
      int encodingFlags = 0;
      // Both encoding tokens together combine into 3, the union of the single-token values 1 and
      // 2.
      if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1512983359)) && format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1513027117))) 
      {
        encodingFlags = 3;
      } else if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1513027117))) 
      {
        encodingFlags = 1;
      } else if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1512983359))) 
      {
        encodingFlags = 2;
      }
      int spaceFlags = 0;
      if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1513027109))) 
      {
        spaceFlags = 1;
      } else if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1513027122))) 
      {
        spaceFlags = 2;
      }
      int bracketFlags = 0;
      if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1513027083))) 
      {
        bracketFlags = 1;
      } else if (format.Contains(WebAlvetor.ABCpdf14.Internal.am.bkj(1513027072))) 
      {
        bracketFlags = 2;
      }
      // The three option groups are packed into separate bytes: encoding in bits 0-7, spacing in
      // bits 8-15, brackets in bits 16-23. For example encoding 1, spacing 2 and brackets 1 give 1
      // | 0x200 | 0x10000 = 0x10201.
      stringFlags = encodingFlags | (spaceFlags << 8) | (bracketFlags << 16);
    }
    return XUtils.KeepAlive(this, this.mAtom.get_PropString(AtomMethod._ToString, stringFlags));
  }

  /// <summary>
  /// Convert a DateTime into a standard PDF date string.
  /// </summary>
  [Category("Settings")]
  [Description("Convert a DateTime into a standard PDF date string.")]
  public static string DateToString(DateTime dateTime)
  {
    return Utilities.FormatPdfDate(dateTime);
  }

  /// <summary>
  /// Convert a standard PDF date string into a DateTime.
  /// </summary>
  [Category("Settings")]
  [Description("Convert a standard PDF date string into a DateTime.")]
  public static DateTime StringToDate(string dateTime)
  {
    // The false argument is passed through to the shared date parser unchanged.
    return Utilities.ParsePdfDate(dateTime, false);
  }
  #endregion Public Methods
}
}
