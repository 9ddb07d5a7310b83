/*
 * Verifies installed files before use. CheckFileChecksum compares a file's length and MD5 with
 * expected values and returns a message instead of throwing. CheckFile throws a PDFException when
 * a file is missing, has the wrong version, or fails the length and signing checks; its signature
 * check runs only after the version check has passed.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class FileChecker
	{
		/// <summary>
		/// Returns null on a match, otherwise a message. checksum holds one char per hash byte,
		/// compared by casting each char to byte. A length mismatch with len &gt;= 0 skips hashing
		/// and reports the file as incorrect. Only a FileNotFoundException naming this file yields
		/// the not-found message.
		/// </summary>
		public static string CheckFileChecksum(string path, string checksum, int len = -1)
		{
			try
			{
				byte[] hash;
				using (FileStream fs = File.OpenRead(path))
				{
					hash = len >= 0 && fs.Length != len ? null
						: HashUtils.HashMD5(fs);
				}
				if (hash != null && hash.Length == checksum.Length)
				{
					int i;
					for (i = 0; i < hash.Length; i++)
					{
						if (hash[i] != (byte)checksum[i])
						{
							break;
						}
					}
					if (i >= hash.Length)
					{
						return null;
					}
				}
			}
			catch (Exception ex)
			{
				FileNotFoundException e = ex as FileNotFoundException;
				if (e != null && e.FileName != null)
				{
					string fileName = Path.GetFileName(path);
					if (e.FileName.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
					{
						return "The file '" + fileName + "' has not been found in the folder '" + Path.GetDirectoryName(path) + "'.";
					}
				}
			}
			return "The file '" + Path.GetFileName(path) + "' is incorrect in the folder '" + Path.GetDirectoryName(path) + "'.";
		}

		/// <summary>
		/// Version parts that are all zero skip the version check, and a null attribute skips the
		/// signature check. An exception returned by DoCheckFileSignature is thrown unchanged,
		/// while one thrown during either check is wrapped in a PDFException whose message includes
		/// its text.
		/// </summary>
		public static void CheckFile(string path, int verMajor, int verMinor, int verBuild, int verRev, string attribute, int len = -1)
		{
			if (!File.Exists(path))
			{
				throw PDFException.Create("The file '" + Path.GetFileName(path) + "' has not been found in the folder '" + Path.GetDirectoryName(path) + "'.");
			}
			bool noSecEx = false;
			Exception secEx = null;
			string errMsg = null;

			try
			{
				if (verMajor != 0 || verMinor != 0 || verBuild != 0 || verRev != 0)
				{
					errMsg = DoCheckFileVersion(path, verMajor, verMinor, verBuild, verRev);
				}
				if (errMsg == null && attribute != null)
				{
					secEx = DoCheckFileSignature(path, attribute, len);
				}
			}
			catch (Exception e)
			{
				secEx = e;
				noSecEx = true;
			}
			if (secEx != null && !noSecEx)
			{
				throw secEx;
			}
			if (errMsg != null || secEx != null)
			{
				errMsg = "The file '" + Path.GetFileName(path) + "' (in the folder '" + Path.GetDirectoryName(path) + "') is not installed correctly."
					+ (errMsg != null ? " " + errMsg
					: secEx != null ? " " + secEx.Message
					: String.Empty);
				throw secEx != null ? PDFException.Create(errMsg, secEx) : PDFException.Create(errMsg);
			}
		}

		static private string DoCheckFileVersion(string path, int major, int minor, int build, int rev)
		{
			int fileMajor = 0, fileMinor = 0, fileBuild = 0, fileRev = 0;
			if (!NSettings.GetFileVersion(path, ref fileMajor, ref fileMinor, ref fileBuild, ref fileRev)
				|| (fileMajor == 0 && fileMinor == 0 && fileBuild == 0 && fileRev == 0)
			)
			{
				return "The version number cannot be found";
			}
			bool fullVersion = (major != 0 || minor != 0 || build != 0);
			if (fullVersion ? major != fileMajor || minor != fileMinor || build != fileBuild || rev != fileRev
				: (((fileMajor * 10 + fileMinor) * 10 + fileBuild) * 10 + fileRev) != rev
			)
			{
				System.Globalization.NumberFormatInfo nfi = System.Globalization.NumberFormatInfo.InvariantInfo;
				return string.Format(nfi, "The version number {0}.{1}.{2}.{3} does not match {4}{5}{6}{7}{8}.",
					fileMajor, fileMinor, fileBuild, fileRev, fullVersion ? "the expected number " : string.Empty,
					fullVersion ? major.ToString(nfi) : string.Empty,
					fullVersion ? minor.ToString(nfi) : string.Empty,
					fullVersion ? build.ToString(nfi) : string.Empty,
					rev);
			}
			return null;
		}

		/// <summary>
		/// After opening the file and reading one byte, returns (rather than throws) an exception
		/// on a length mismatch. It then throws SecurityException if NSettings.FileSignatureOK
		/// fails or the signer's subject does not contain attribute, ignoring case.
		/// </summary>
		static private Exception DoCheckFileSignature(string path, string attribute, int len)
		{
			using (Stream s = File.OpenRead(path))
			{
				s.ReadByte();
				if (len >= 0 && s.Length != len)
				{
					return PDFException.Create("The file " + Path.GetFileName(path)
						+ " in the folder '" + Path.GetDirectoryName(path) + "' not genuine.");
				}
			}
			string msgErr = string.Empty;
			if (!NSettings.FileSignatureOK(path, ref msgErr))
			{
				throw new SecurityException(msgErr);
			}
			X509Certificate cert = X509Certificate.CreateFromSignedFile(path);
			if (cert == null || cert.Subject == null)
			{
				throw new SecurityException("No signature found.");
			}
			if (cert.Subject.IndexOf(attribute, 0, StringComparison.InvariantCultureIgnoreCase) < 0)
			{
				throw new SecurityException("Contact Support as this does not appear to be a genuine file.");
			}
			return null;
		}
	}
}
