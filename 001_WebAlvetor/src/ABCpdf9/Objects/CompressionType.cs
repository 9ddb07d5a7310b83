using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// Represents PDF filter types.
	/// </summary>
	[Category("Settings"), 
	Description("CompressionType Enumeration.")]
	public enum CompressionType
	{
		/// <summary>
		/// The data is uncompressed.
		/// </summary>
		[Category("Settings"), 
		Description("Not compressed.")]
		None,

		/// <summary>
		/// The data uses a type of compression that ABCpdf has not recognized
		/// </summary>
		[Category("Settings"), 
		Description("Compressed in an undefined or complex way.")]
		Unknown,

		/// <summary>
		/// Data is Flate (Zip) compressed
		/// </summary>
		[Category("Settings"), 
		Description("Flate compressed.")]
		Flate,

		/// <summary>
		/// Data is LZW compressed
		/// </summary>
		[Category("Settings"), 
		Description("LZW compressed.")]
		Lzw,

		/// <summary>
		/// Data is CCITT compressed
		/// </summary>
		[Category("Settings"), 
		Description("CCITT compressed.")]
		Ccitt,

		/// <summary>
		/// Data is JPEG compressed
		/// </summary>
		[Category("Settings"), 
		Description("JPEG compressed.")]
		Jpeg,

		/// <summary>
		/// Data is JPEG 2000 compressed
		/// </summary>
		[Category("Settings"), 
		Description("JPEG 2000 compressed.")]
		Jpx,

		/// <summary>
		/// Data is Ascii Hex encoded
		/// </summary>
		[Category("Settings"), 
		Description("ASCII Hex encoded.")]
		AsciiHex,

		/// <summary>
		/// Data is Ascii 85 encoded
		/// </summary>
		[Category("Settings"), 
		Description("ASCII 85 encoded.")]
		Ascii85,

		/// <summary>
		/// Data is run length compressed
		/// </summary>
		[Category("Settings"), 
		Description("Run length compressed.")]
		RunLength,

		/// <summary>
		/// Data is JBIG2 compressed
		/// </summary>
		[Category("Settings"), 
		Description("JBIG2 compressed.")]
		Jbig2,

		/// <summary>
		/// Data is encryption handler encrypted
		/// </summary>
		[Category("Settings"), 
		Description("Security handler encrypted.")]
		Crypt

	}
}
