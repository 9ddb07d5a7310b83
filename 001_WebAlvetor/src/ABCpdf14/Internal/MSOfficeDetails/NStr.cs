namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// Stand-in for the Office importer's hidden string table, which is not part of the source: each entry
	/// holds its own name as a placeholder, never the text.
	/// </summary>
	internal static class NStr
	{
		public const string dfC = "dfC";
		public const string dfD = "dfD";
		public const string dfE = "dfE";
		public const string dfF = "dfF";
		public const string dfG = "dfG";
		public const string dfH = "dfH";
		public const string dfI = "dfI";
		public const string dfJ = "dfJ";
		public const string dfK = "dfK";
		public const string dfL = "dfL";
		public const string dfM = "dfM";
		public const string dfN = "dfN";
		public const string dfO = "dfO";
		public const string dfP = "dfP";
		public const string dfQ = "dfQ";
		public const string dfR = "dfR";
		public const string dfS = "dfS";
		public const string dfT = "dfT";
		public const string dfU = "dfU";
		public const string dfV = "dfV";
		public const string dfW = "dfW";
		public const string dfk = "dfk";
		public const string dfn = "dfn";
		public const string dfo = "dfo";
		public const string dfq = "dfq";
		public const string dfs = "dfs";
		public const string dfv = "dfv";
		public const string dfw = "dfw";
		public const string dfx = "dfx";
		public const string dfy = "dfy";
		public const string dfz = "dfz";
	}
}
