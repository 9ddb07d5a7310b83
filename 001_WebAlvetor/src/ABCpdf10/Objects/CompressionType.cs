using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// CompressionType Enumeration.
	/// </summary>
	[Category("Settings"), Description("CompressionType Enumeration.")]
	public enum CompressionType
	{
		/// <summary>
		/// Not compressed.
		/// </summary>
		[Category("Settings"), Description("Not compressed.")]
		None = 0,
		/// <summary>
		/// Compressed in an undefined or complex way.
		/// </summary>
		[Category("Settings"), Description("Compressed in an undefined or complex way.")]
		Unknown = 1,
        /// <summary>
        /// Flate compressed.
        /// </summary>
		[Category("Settings"), Description("Flate compressed.")]
		Flate = 2,
        /// <summary>
        /// LZW compressed.
        /// </summary>
		[Category("Settings"), Description("LZW compressed.")]
		Lzw = 3,
        /// <summary>
        /// CCITT compressed.
        /// </summary>
		[Category("Settings"), Description("CCITT compressed.")]
		Ccitt = 4,
        /// <summary>
        /// JPEG compressed.
        /// </summary>
		[Category("Settings"), Description("JPEG compressed.")]
		Jpeg = 5,
        /// <summary>
        /// JPEG 2000 compressed.
        /// </summary>
		[Category("Settings"), Description("JPEG 2000 compressed.")]
		Jpx = 6,
        /// <summary>
        /// ASCII Hex encoded.
        /// </summary>
		[Category("Settings"), Description("ASCII Hex encoded.")]
		AsciiHex = 7,
        /// <summary>
        /// ASCII 85 encoded.
        /// </summary>
		[Category("Settings"), Description("ASCII 85 encoded.")]
		Ascii85 = 8,
        /// <summary>
        /// Run length compressed.
        /// </summary>
		[Category("Settings"), Description("Run length compressed.")]
		RunLength = 9,
        /// <summary>
        /// JBIG2 compressed.
        /// </summary>
		[Category("Settings"), Description("JBIG2 compressed.")]
		Jbig2 = 10,
        /// <summary>
        /// Security handler encrypted.
        /// </summary>
		[Category("Settings"), Description("Security handler encrypted.")]
		Crypt = 11
        };
}
