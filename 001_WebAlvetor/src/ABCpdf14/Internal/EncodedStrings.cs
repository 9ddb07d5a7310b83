using System.Globalization;

namespace WebAlvetor.ABCpdf14 {

	/// <summary>
	/// Lookup of the library's hidden strings by key. The hidden table is not part of this code base,
	/// so each lookup returns a placeholder: the key itself, never the text.
	/// </summary>
	internal static class EncodedStrings {

		public static string Get(int key) {
			return key.ToString(CultureInfo.InvariantCulture);
		}

	}

	/// <summary>
	/// The same hidden-string lookup under the name the element classes use; returns the key itself.
	/// </summary>
	internal static class StringTable {

		public static string Get(int key) {
			return EncodedStrings.Get(key);
		}

		public static string Decode(int key) {
			return EncodedStrings.Get(key);
		}

	}

	/// <summary>
	/// The render messages' hidden strings, looked up by number; each gives the number itself.
	/// </summary>
	internal static class Raw {

		internal static class Messages {

			public static string GetString(int key) {
				return EncodedStrings.Get(key);
			}

		}

	}

	/// <summary>
	/// The same hidden-string lookup through the shared Instance the image code uses; returns the key itself.
	/// </summary>
	internal sealed class Localization {

		public static readonly Localization Instance = new Localization();

		public string GetString(int key) {
			return EncodedStrings.Get(key);
		}

	}

	/// <summary>
	/// The same hidden-string lookup under the name the HTML options use; returns the key itself.
	/// </summary>
	internal static class AM {

		public static string A(int key) {
			return EncodedStrings.Get(key);
		}

	}

	/// <summary>
	/// The same hidden-string lookup under the name the native document wrapper uses; returns the key itself.
	/// </summary>
	internal static class EncodedText {

		public static string Get(int key) {
			return EncodedStrings.Get(key);
		}

	}

	/// <summary>
	/// Hidden strings read by the engine start-up code; each returns its own name as placeholder.
	/// </summary>
	internal static class XInput {

		public const string string_src_28 = "string_src_28";
		public const string string_src_54 = "string_src_54";
		public const string string_src_57 = "string_src_57";
		public const string string_src_358 = "string_src_358";
		public const string string_src_505 = "string_src_505";
		public const string string_src_730 = "string_src_730";

	}

}
