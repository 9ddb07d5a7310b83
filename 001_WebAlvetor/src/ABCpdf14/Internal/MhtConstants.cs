/*
 * Gathers, as compile-time constants, the MIME header names, header values, parameter names,
 * delimiters and file extensions that the MHT code reads and writes, so that every use spells them
 * the same way.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>MIME (RFC 2045, 2047, 2557) header names, values and file names used by the MHT classes.</summary>
	internal static class MhtConstants
	{
		public const string HEADER_CONTENT_TYPE = "Content-Type";
		public const string HEADER_CONTENT_LOCATION = "Content-Location";
		public const string HEADER_CONTENT_DESCRIPTION = "Content-Description";
		public const string HEADER_MIME_VERSION = "MIME-Version";
		public const string HEADER_REPLY_TO = "Reply-To";
		public const string HEADER_CONTENT_TRANSFER_ENCODING = "Content-Transfer-Encoding";
		public const string HEADER_CONTENT_ENCODING = "Content-Encoding";
		public const string HEADER_CONTENT_ID = "Content-ID";
		public const string HEADER_X_EXECUTABLE = "X-Executable";
		/// <summary>
		/// This holds the name parameter inside a header value, not a header of its own; PRM_NAME
		/// below adds the equals sign for matching the parameter together with its value.
		/// </summary>
		public const string HEADER_CONTENT_NAME = "name";
		public const string HEADER_BOUNDARY = "boundary";
		public const string HEADER_CONTENT_TRANSFER_ENCODING_VAL_BASE64 = "base64";
		public const string HEADER_CONTENT_TRANSFER_ENCODING_VAL_QUOTED_PRINTABLE = "quoted-printable";
		public const string HEADER_CONTENT_TYPE_VAL_HTML = "text/html";
		public const string HEADER_CONTENT_TYPE_VAL_MULTIPART = "multipart/related";
		/// <summary>
		/// The trailing slash lets this serve as a prefix for any text media type, such as
		/// text/html.
		/// </summary>
		public const string CONTENT_TYPE_TEXT = "text/";
		public const string PRM_NAME = "name=";
		public const string FILE_DELIMITER = "\"";
		public const string DIR_DELIMITER = "'";
		public const string FILE_EXT_HTM = ".htm";
		public const string FILE_EXT_MHT = ".mht";
		/// <summary>
		/// The value is ".mhtml".
		/// </summary>
		public const string FILE_EXT_MHTX = ".mhtml";
		/// <summary>
		/// Opens an RFC 2047 encoded word in a header value.
		/// </summary>
		public const string TOKEN = "=?";
	}
}
