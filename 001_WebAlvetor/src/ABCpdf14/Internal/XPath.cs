/*
 * Turns paths into absolute ones, returning the input unchanged when Path.GetFullPath throws a
 * security or too-long error. Any other exception propagates to the caller.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	using System;
	using System.IO;
	using System.Security;
	
	#region XPath
	static class XPath {
		public static string GetFullPath(string path) {
			try {
				return Path.GetFullPath(path);
			}
			catch (System.Security.SecurityException) {
			}
			catch (PathTooLongException) {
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
		/// A final ':' after the third character marks a suffix. Only the part before it is made
		/// absolute, so "a.pdf:x" becomes the full path of "a.pdf" followed by ":x".
		/// </summary>
		public static bool IsSpecial(ref string path) {
			int loc = path.LastIndexOfAny(new char[] { ':', '\\' });
			if (loc <= 2 || path[loc] != ':') {
				path = GetFullPath(path);
				return false;
			}
			string root = GetFullPath(path.Substring(0, loc));
			if (string.CompareOrdinal(root, 0, path, 0, loc) != 0) {
				path = root + path.Substring(loc);
			}
			return true;
		}
	}
	#endregion // XPath
}
