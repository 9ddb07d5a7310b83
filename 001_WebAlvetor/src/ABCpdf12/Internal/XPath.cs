/*
 * Normalizes paths to full form, falling back to the input when Path.GetFullPath raises
 * SecurityException or PathTooLongException; other exceptions propagate.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;

namespace WebAlvetor.ABCpdf12.Internal {
	static class XPath {
		public static string GetFullPath(string path) {
			try {
				return Path.GetFullPath(path);
			} catch(SecurityException) {
			} catch(PathTooLongException) {
			}
			return path;
		}

		public static void DemandRead(ref string path) {
			path = GetFullPath(path);
		}

		public static void DemandWrite(ref string path) {
			path = GetFullPath(path);
		}

		/// <summary>
		/// Returns true when the last ':' or '\' is a ':' past index 2, as in "a.pdf:x", and then
		/// normalizes only the part before it. "C:\a.pdf" gives false.
		/// </summary>
		public static bool IsSpecial(ref string path) {
			int test = path.LastIndexOfAny(new char[] { ':', '\\' });
			if(test <= 2 || path[test] != ':') {
				path = GetFullPath(path);
				return false;
			}
			string cpy = GetFullPath(path.Substring(0, test));
			if(String.CompareOrdinal(cpy, 0, path, 0, test) != 0)
				path = cpy + path.Substring(test);
			return true;
		}
	} // XPath
} // WebAlvetor.ABCpdf12.Internal
