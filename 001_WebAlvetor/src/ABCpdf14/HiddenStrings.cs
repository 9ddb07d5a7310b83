namespace WebAlvetor.ABCpdf14 {
	// The library reads some of its own text through these classes. The text itself is not part of
	// the code base, so each member returns a placeholder that is not the text: its own key or name.

	/// <summary>
	/// Placeholders for the texts the image, palette and HTML option classes read.
	/// </summary>
	internal static class AmStr {
		internal const string One = "One", Two = "Two", Three = "Three", Four = "Four", FourVertical = "FourVertical";
		internal const string Nine = "Nine", Ten = "Ten", Eleven = "Eleven", Twelve = "Twelve", Thirteen = "Thirteen", Fourteen = "Fourteen";
		internal const string ExZero = "ExZero", ExTwo = "ExTwo", ExThree = "ExThree", ExFour = "ExFour";
	}

	/// <summary>
	/// Placeholder for the texts read by number.
	/// </summary>
	internal static class StringResources {
		internal static string GetString(int key) { return key.ToString(); }
	}

	/// <summary>
	/// Placeholder for the settings texts read by key.
	/// </summary>
	internal static class ASettings {
		internal static string GetPref(string key) { return key; }
	}

	/// <summary>
	/// Placeholders for the messages of XReadOptions.
	/// </summary>
	internal static class DocRes {
		internal static class ReadOptions {
			internal const string ImageCouldNotBeLoaded = "ImageCouldNotBeLoaded";
			internal const string InappropriateOperationForModule = "InappropriateOperationForModule";
			internal const string MSOfficeNotInstalled = "MSOfficeNotInstalled";
			internal const string OpenOfficeNotInstalled = "OpenOfficeNotInstalled";
			internal const string PdfStreamSizeExceedsMaximum = "PdfStreamSizeExceedsMaximum";
			internal const string UnknownImportModule = "UnknownImportModule";
			internal const string WordGlueNotInstalled = "WordGlueNotInstalled";
		}
	}

	/// <summary>
	/// Placeholders for the messages of XTransform and XTuple.
	/// </summary>
	internal static class ExceptionResource {
		internal const string M0_TRANSFORMSERVICE_FROMSTRING = "M0_TRANSFORMSERVICE_FROMSTRING";
		internal const string G0_ARGUMENT_TUPLE_MUST_BE_TYPE_OF_ARG1 = "G0_ARGUMENT_TUPLE_MUST_BE_TYPE_OF_ARG1";
	}
}
