using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// CompressionType used in stream data.
	/// </summary>
	[DescriptionAttribute("CompressionType Enumeration.")]
	[CategoryAttribute("Settings")]
	public enum CompressionType
	{
		/// <summary>
		/// Not compressed.
		/// </summary>
		[DescriptionAttribute("Not compressed.")]
		[CategoryAttribute("Settings")]
		None = 0,
		/// <summary>
		/// Compressed in an undefined or complex way.
		/// </summary>
		[DescriptionAttribute("Compressed in an undefined or complex way.")]
		[CategoryAttribute("Settings")]
		Unknown = 1,
		/// <summary>
		/// Flate compressed.
		/// </summary>
		[DescriptionAttribute("Flate compressed.")]
		[CategoryAttribute("Settings")]
		Flate = 2,
		/// <summary>
		/// LZW compressed.
		/// </summary>
		[DescriptionAttribute("LZW compressed.")]
		[CategoryAttribute("Settings")]
		Lzw = 3,
		/// <summary>
		/// CCITT compressed.
		/// </summary>
		[DescriptionAttribute("CCITT compressed.")]
		[CategoryAttribute("Settings")]
		Ccitt = 4,
		/// <summary>
		/// JPEG compressed.
		/// </summary>
		[DescriptionAttribute("JPEG compressed.")]
		[CategoryAttribute("Settings")]
		Jpeg = 5,
		/// <summary>
		/// JPEG 2000 compressed.
		/// </summary>
		[DescriptionAttribute("JPEG 2000 compressed.")]
		[CategoryAttribute("Settings")]
		Jpx = 6,
		/// <summary>
		/// ASCII Hex encoded.
		/// </summary>
		[DescriptionAttribute("ASCII Hex encoded.")]
		[CategoryAttribute("Settings")]
		AsciiHex = 7,
		/// <summary>
		/// ASCII 85 encoded.
		/// </summary>
		[DescriptionAttribute("ASCII 85 encoded.")]
		[CategoryAttribute("Settings")]
		Ascii85 = 8,
		/// <summary>
		/// Run length compressed.
		/// </summary>
		[DescriptionAttribute("Run length compressed.")]
		[CategoryAttribute("Settings")]
		RunLength = 9,
		/// <summary>
		/// JBIG2 compressed.
		/// </summary>
		[DescriptionAttribute("JBIG2 compressed.")]
		[CategoryAttribute("Settings")]
		Jbig2 = 10,
		/// <summary>
		/// Security handler encrypted.
		/// </summary>
		[DescriptionAttribute("Security handler encrypted.")]
		[CategoryAttribute("Settings")]
		Crypt = 11
	}
}
