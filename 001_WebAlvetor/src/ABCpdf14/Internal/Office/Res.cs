namespace WebAlvetor.ABCpdf14.Localize {
	/// <summary>
	/// Stand-in for the localized message table, which is not part of the source: each message is its own key.
	/// </summary>
	internal static class Res {
		public const string InvalidPage = "InvalidPage";
	}
}
