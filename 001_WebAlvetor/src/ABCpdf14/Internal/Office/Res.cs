namespace WebAlvetor.ABCpdf14.Localize {
	/// <summary>
	/// Stand-in for the localized message table, which is not part of the source: each message is its own key.
	/// </summary>
	internal static class Res {
		public const string InvalidPage = "InvalidPage";
		public const string PdfResourceLimit = "PdfResourceLimit";
		public const string PdfLocalTransparencyStructureTooMany = "PdfLocalTransparencyStructureTooMany";
		public const string VerifyParentInlined = "VerifyParentInlined";
		public const string PdfAUnknownColorSpaceResource = "PdfAUnknownColorSpaceResource";
		public const string PdfExtGStateNotFoundInResources = "PdfExtGStateNotFoundInResources";
		public const string TooFarInFile = "TooFarInFile";
	}
}
