using WebAlvetor.ABCpdf12.Internal.FireShield;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
	sealed class WebPageResponse
	{
		public string PDFPath = string.Empty;
		public string ScriptReturnValue = string.Empty;
		/// <summary>
		/// 0 means no status was reported.
		/// </summary>
		public int HTTPStatusCode = 0; // We want to keep things compatible with the previous ABCpdf, so we return 0 by default.
		public string ActualURL = string.Empty;
		public string CEFLogFilePath = string.Empty;
		public string CEFLogSeverity = string.Empty; 
		public FireShieldProcess.Results Results;
	}
}
