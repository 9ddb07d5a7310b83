using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Indicates the method of data compression, used when loading and saving PDF streams.
/// </summary>
[Category("Settings")]
[Description("CompressionType Enumeration.")]
public enum CompressionType {
    /// <summary>
    /// Uncompressed.
    /// </summary>
    [Category("Settings")]
    [Description("Not compressed.")]
    None = 0,
    /// <summary>
    /// Compressition type unknown.
    /// </summary>
    [Category("Settings")]
    [Description("Compressed in an undefined or complex way.")]
    Unknown = 1,
    /// <summary>
    /// Flate (zip) stream.
    /// </summary>
    [Category("Settings")]
    [Description("Flate compressed.")]
    Flate = 2,
    /// <summary>
    /// LZW stream.
    /// </summary>
    [Category("Settings")]
    [Description("LZW compressed.")]
    Lzw = 3,
    /// <summary>
    /// CCITT stream.
    /// </summary>
    [Category("Settings")]
    [Description("CCITT compressed.")]
    Ccitt = 4,
    /// <summary>
    /// JPEG stream.
    /// </summary>
    [Category("Settings")]
    [Description("JPEG compressed.")]
    Jpeg = 5,
    /// <summary>
    /// JPEG 2000 stream.
    /// </summary>
    [Category("Settings")]
    [Description("JPEG 2000 compressed.")]
    Jpx = 6,
    /// <summary>
    /// Ascii hex stream.
    /// </summary>
    [Category("Settings")]
    [Description("ASCII Hex encoded.")]
    AsciiHex = 7,
    /// <summary>
    /// ASCII85 (base85 (S)).
    /// </summary>
    [Category("Settings")]
    [Description("ASCII 85 encoded.")]
    Ascii85 = 8,
    /// <summary>
    /// Run length stream.
    /// </summary>
    [Category("Settings")]
    [Description("Run length compressed.")]
    RunLength = 9,
    /// <summary>
    /// JBIG2 stream.
    /// </summary>
    [Category("Settings")]
    [Description("JBIG2 compressed.")]
    Jbig2 = 10,
    /// <summary>
    /// Security.
    /// </summary>
    [Category("Settings")]
    [Description("Security handler encrypted.")]
    Crypt = 11,
};
