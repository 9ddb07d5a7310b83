using System;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// ABCpdf Object Identifier.
	/// </summary>
	internal static class ABCOID
	{
		/// <summary>
		/// RSA - 1.2.840.113549.1.1.1.
		/// </summary>
		public const string ID_RSA = "1.2.840.113549.1.1.1";

		/// <summary>
		/// PKCS Data - 1.2.840.113549.1.7.1.
		/// </summary>
		public const string ID_PKCS7_DATA = "1.2.840.113549.1.7.1";

		/// <summary>
		/// PKCS Signed Data - 1.2.840.113549.1.7.2.
		/// </summary>
		public const string ID_PKCS7_SIGNED_DATA = "1.2.840.113549.1.7.2";

		/// <summary>
		/// MD5 - 1.2.840.113549.2.5.
		/// </summary>
		public const string ID_MD5 = "1.2.840.113549.2.5";

		/// <summary>
		/// MD2 - 1.2.840.113549.2.2.
		/// </summary>
		public const string ID_MD2 = "1.2.840.113549.2.2";

		/// <summary>
		/// SHA1 - 1.3.14.3.2.26.
		/// </summary>
		public const string ID_SHA1 = "1.3.14.3.2.26";

		/// <summary>
		/// DSA - 1.2.840.10040.4.1.
		/// </summary>
		public const string ID_DSA = "1.2.840.10040.4.1";

		/// <summary>
		/// SHA-256 - 2.16.840.1.101.3.4.2.1.
		/// </summary>
		public const string ID_SHA256 = "2.16.840.1.101.3.4.2.1";

		/// <summary>
		/// SHA-384 - 2.16.840.1.101.3.4.2.2.
		/// </summary>
		public const string ID_SHA384 = "2.16.840.1.101.3.4.2.2";

		/// <summary>
		/// SHA-512 - 2.16.840.1.101.3.4.2.3.
		/// </summary>
		public const string ID_SHA512 = "2.16.840.1.101.3.4.2.3";

		/// <summary>
		/// SHA-256/RSA - 1.2.840.113549.1.1.11.
		/// </summary>
		public const string ID_SHA256RSA = "1.2.840.113549.1.1.11";

		/// <summary>
		/// SHA-384/RSA - 1.2.840.113549.1.1.12.
		/// </summary>
		public const string ID_SHA384RSA = "1.2.840.113549.1.1.12";

		/// <summary>
		/// SHA-512/RSA - 1.2.840.113549.1.1.13.
		/// </summary>
		public const string ID_SHA512RSA = "1.2.840.113549.1.1.13";

		/// <summary>
		/// Content Type - 1.2.840.113549.1.9.3.
		/// </summary>
		public const string ID_CONTENT_TYPE = "1.2.840.113549.1.9.3";

		/// <summary>
		/// Message Digest - 1.2.840.113549.1.9.4.
		/// </summary>
		public const string ID_MESSAGE_DIGEST = "1.2.840.113549.1.9.4";

		/// <summary>
		/// Signing Time - 1.2.840.113549.1.9.5.
		/// </summary>
		public const string ID_SIGNING_TIME = "1.2.840.113549.1.9.5";

		/// <summary>
		/// Adobe Attribute - 1.2.840.113583.1.1.8.
		/// </summary>
		public const string ID_ADOBEATTRIBUTE = "1.2.840.113583.1.1.8";

		/// <summary>
		/// RFC 3161 Time Stamping - 1.2.840.113549.1.9.16.1.4.
		/// </summary>
		public const string ID_CT_TSTINFO = "1.2.840.113549.1.9.16.1.4";

		/// <summary>
		/// Signing Certificate - 1.2.840.113549.1.9.16.2.12.
		/// </summary>
		public const string ID_ESS_CERTIFICATE = "1.2.840.113549.1.9.16.2.12";

		/// <summary>
		/// Signing Certificate v2 - 1.2.840.113549.1.9.16.2.47.
		/// </summary>
		public const string ID_ESS_CERTIFICATE_V2 = "1.2.840.113549.1.9.16.2.47";

		/// <summary>
		/// RFC 3161 Timestamp Token - 1.2.840.113549.1.9.16.2.14.
		/// </summary>
		public const string ID_AA_TIMESTAMPTOKEN = "1.2.840.113549.1.9.16.2.14";

		/// <summary>
		/// MD2RSA - 1.2.840.113549.1.1.2.
		/// </summary>
		public const string ID_MD2RSA = "1.2.840.113549.1.1.2";

		/// <summary>
		/// MD5RSA - 1.2.840.113549.1.1.4.
		/// </summary>
		public const string ID_MD5RSA = "1.2.840.113549.1.1.4";

		/// <summary>
		/// SHA1RSA - 1.2.840.113549.1.1.5.
		/// </summary>
		public const string ID_SHA1RSA = "1.2.840.113549.1.1.5";


		/// <summary>
		/// Gets the name associated with the OID.
		/// </summary>
		/// <param name="oid">
		/// An OID.
		/// </param>
		/// <returns>
		/// A string.
		/// </returns>
		public static string GetOidName(System.Security.Cryptography.Oid oid)
		{
			// An empty name is returned if reading the friendly name or value throws, because the
			// catch block swallows every exception.
			string name = string.Empty;

			try
			{
				// A null OID returns a fixed name string rather than throwing.
				if (oid == null)
					return ae.amy(-1438972361);

				// The friendly name is used first, then the dotted value, then a fixed fallback
				// string, so whitespace-only names are skipped.
				name = oid.FriendlyName;
				if (string.IsNullOrWhiteSpace(name))
					name = oid.Value;
				if (string.IsNullOrWhiteSpace(name))
					name = ae.amy(-1438942822);
			}
			catch
			{
			}

			return name;
		}
	}
}
