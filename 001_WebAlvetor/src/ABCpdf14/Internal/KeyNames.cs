namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// PDF dictionary keys and structure types, each spelled as its name, without the slash.
	/// </summary>
	internal static class KeyNames
	{
		public const string AP = "AP";
		public const string AcroForm = "AcroForm";
		public const string Annots = "Annots";
		public const string BS = "BS";
		public const string Border = "Border";
		public const string CL = "CL";
		public const string DA = "DA";
		public const string DR = "DR";
		public const string DS = "DS";
		public const string Dest = "Dest";
		public const string Document = "Document";
		public const string InkList = "InkList";
		public const string MCR = "MCR";
		public const string MK = "MK";
		public const string Page = "Page";
		public const string Parent = "Parent";
		public const string ParentTree = "ParentTree";
		public const string Part = "Part";
		public const string QuadPoints = "QuadPoints";
		public const string RoleMap = "RoleMap";
		public const string Root = "Root";
		public const string StructElem = "StructElem";
		public const string Tf = "Tf";
		public const string Vertices = "Vertices";
		public const string W = "W";
	}

	/// <summary>
	/// The messages of the document-import code. Their texts are not part of this code base, so
	/// each message is its own name.
	/// </summary>
	internal static class LocalizableResources
	{
		public const string DocHasNoSuchPage = "DocHasNoSuchPage";
		public const string FailedToFindStructure = "FailedToFindStructure";
		public const string FailedToSetAlpha = "FailedToSetAlpha";
		public const string UnexpectedRecursionStructure = "UnexpectedRecursionStructure";
	}
}
