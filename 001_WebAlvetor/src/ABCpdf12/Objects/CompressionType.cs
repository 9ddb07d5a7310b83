/*
 * Names how data is compressed or encoded; members take no explicit values past None, so they run
 * up by one from None at 0 to Crypt at 11.
 */
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12.Objects
{
  [
  Category("Settings"),
  Description("CompressionType Enumeration.")
  ]
  public enum CompressionType {
    [
    Category("Settings"),
    Description("Not compressed.")
    ]
    None = 0,

    /// <summary>
    /// Unknown is 1, apart from None, so data that is compressed in a way none of the named members
    /// covers is not mistaken for uncompressed data.
    /// </summary>
    [
    Category("Settings"),
    Description("Compressed in an undefined or complex way.")
    ]
    Unknown,

    [
    Category("Settings"),
    Description("Flate compressed.")
    ]
    Flate,

    [
    Category("Settings"),
    Description("LZW compressed.")
    ]
    Lzw,

    [
    Category("Settings"),
    Description("CCITT compressed.")
    ]
    Ccitt,

    [
    Category("Settings"),
    Description("JPEG compressed.")
    ]
    Jpeg,

    [
    Category("Settings"),
    Description("JPEG 2000 compressed.")
    ]
    Jpx,

    /// <summary>
    /// AsciiHex and Ascii85 are text encodings rather than compressions, yet share this one
    /// enumeration.
    /// </summary>
    [
    Category("Settings"),
    Description("ASCII Hex encoded.")
    ]
    AsciiHex,

    [
    Category("Settings"),
    Description("ASCII 85 encoded.")
    ]
    Ascii85,

    [
    Category("Settings"),
    Description("Run length compressed.")
    ]
    RunLength,

    [
    Category("Settings"),
    Description("JBIG2 compressed.")
    ]
    Jbig2,

    [
    Category("Settings"),
    Description("Security handler encrypted.")
    ]
    Crypt,
  }
}
