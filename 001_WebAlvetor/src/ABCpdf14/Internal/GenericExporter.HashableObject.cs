/*
 * Base for objects identified by a string hash. The hash is either the string form of a numeric id
 * or an MD5 digest written as hex, taken from ASCII text or from raw bytes. The protected setter
 * rejects carriage returns.
 */
using System.Text;
using System;
using System.Security.Cryptography;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal abstract class HashableObject
	{

		private string mHash;

		protected HashableObject()
		{
		}

		public virtual string Hash
		{
			get
			{
				return mHash;
			}
			protected set
			{
				if (value.Contains("\r"))
				{
					throw new ArgumentException("Hash must not contain a carriage return");
				}
				mHash = value;
			}
		}

		protected void CreateHash(uint id)
		{
			mHash = TextUtils.MakeString(id);
		}

		/// <summary>
		/// Hashes ToString(), so a subclass using this must make ToString describe its content.
		/// </summary>
		protected void CreateHash()
		{
			mHash = MakeHash(ToString());
		}

		/// <summary>
		/// Encoding.ASCII turns every non-ASCII character into "?", so strings that differ only in
		/// such characters hash the same.
		/// </summary>
		protected static string MakeHash(string identifier)
		{
			return HexStringFromBytes(HashUtils.HashMD5(
				Encoding.ASCII.GetBytes(identifier)
				));
		}

		protected static string MakeHash(byte[] data)
		{
			return HexStringFromBytes(HashUtils.HashMD5(data));
		}

		/// <summary>
		/// Reserves two characters per byte, e.g. 32 for a 16-byte MD5 digest.
		/// </summary>
		private static string HexStringFromBytes(byte[] bytes)
		{
			var sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				sb.Append(TextUtils.MakeStringHex(b));
			}
			return sb.ToString();
		}
	}
}
