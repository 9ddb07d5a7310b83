/*
 * Holds dotted object identifier strings as named constants and turns an Oid into a display name,
 * falling back from the friendly name to the dotted value and then to a fixed string.
 */
using System;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ABCOID
	{
		public const string ID_RSA = "1.2.840.113549.1.1.1";
		public const string ID_RSASSAPSS = "1.2.840.113549.1.1.10";
		public const string ID_PKCS7_DATA = "1.2.840.113549.1.7.1";
		public const string ID_PKCS7_SIGNED_DATA = "1.2.840.113549.1.7.2";
		public const string ID_MD5 = "1.2.840.113549.2.5";
		public const string ID_MD2 = "1.2.840.113549.2.2";
		public const string ID_SHA1 = "1.3.14.3.2.26";
		public const string ID_DSA = "1.2.840.10040.4.1";
		public const string ID_SHA256 = "2.16.840.1.101.3.4.2.1";
		public const string ID_SHA384 = "2.16.840.1.101.3.4.2.2";
		public const string ID_SHA512 = "2.16.840.1.101.3.4.2.3";
		public const string ID_SHA256RSA = "1.2.840.113549.1.1.11";
		public const string ID_SHA384RSA = "1.2.840.113549.1.1.12";
		public const string ID_SHA512RSA = "1.2.840.113549.1.1.13";
		public const string ID_ELLIPTIC_CURVE = "1.2.840.10045.2.1";
		public const string ID_CONTENT_TYPE = "1.2.840.113549.1.9.3";
		public const string ID_MESSAGE_DIGEST = "1.2.840.113549.1.9.4";
		public const string ID_SIGNING_TIME = "1.2.840.113549.1.9.5";
		public const string ID_ADOBEATTRIBUTE = "1.2.840.113583.1.1.8";
		public const string ID_CT_TSTINFO = "1.2.840.113549.1.9.16.1.4";
		public const string ID_ESS_CERTIFICATE = "1.2.840.113549.1.9.16.2.12";
		public const string ID_ESS_CERTIFICATE_V2 = "1.2.840.113549.1.9.16.2.47";
		public const string ID_AA_TIMESTAMPTOKEN = "1.2.840.113549.1.9.16.2.14";
		public const string ID_MD2RSA = "1.2.840.113549.1.1.2";
		public const string ID_MD5RSA = "1.2.840.113549.1.1.4";
		public const string ID_SHA1RSA = "1.2.840.113549.1.1.5";

		/// <summary>
		/// Tries each source in turn: a null oid gives one fixed string, otherwise FriendlyName is
		/// used, then Value if that is null or whitespace, then a second fixed string. Any
		/// exception is swallowed and ret is returned as it stood at that moment, so a failure
		/// while reading FriendlyName yields an empty string.
		/// </summary>
		public static string GetOidName(Oid oid)
		{
			var ret = String.Empty;

			try {
				if (oid == null)
					return am.bkj(1512991438);
				ret = oid.FriendlyName;
				if (String.IsNullOrWhiteSpace(ret))
					ret = oid.Value;
				if (String.IsNullOrWhiteSpace(ret))
					ret = am.bkj(1512969958);
			} catch { }
			return ret;
		}
	}
}
