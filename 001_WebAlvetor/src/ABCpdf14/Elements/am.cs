using System;

namespace WebAlvetor.ABCpdf14 {
	/// <summary>
	/// Stand-in for the library's hidden string table. The code reads its own text through these
	/// keys; the table itself is not part of the source, so each lookup returns a placeholder made
	/// from the key, never the text.
	/// </summary>
	internal static class am {
		internal static string bkj(int key) {
			return key.ToString();
		}

		internal static string bkj(uint key) {
			return key.ToString();
		}

		internal static string bkk(int key) {
			return key.ToString();
		}

		internal static string _(string key) {
			return key;
		}

		internal static string GetString(string key, params object[] args) {
			return args.Length == 0 ? key : key + " " + String.Join(" ", args);
		}
	}
}
