namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The hash a compiled string switch uses to pick its case (32-bit FNV-1a over the UTF-16 code units).
	/// </summary>
	internal static class StringHash
	{
		public static uint ComputeStringHash(string s)
		{
			uint hash = 2166136261;
			if (s != null)
				foreach (char c in s)
					hash = (c ^ hash) * 16777619;
			return hash;
		}
	}

	/// <summary>
	/// Where Office and its save-as-PDF/XPS add-in are found: the registry keys and value name, and the add-in
	/// file names.
	/// </summary>
	internal static class Generated
	{
		public const string AppPathLocation = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";
		public const string OfficeLocation = @"SOFTWARE\Microsoft\Office";
		public const string PathValueName = "Path";
		public const string PDFAddInFileName = "EXP_PDF.DLL";
		public const string XPSAddInFileName = "EXP_XPS.DLL";
	}
}
