/*
 * Carries the outcome of one page load: its HTTP status code, a results value, and string fields
 * that start empty rather than null.
 */
using System.Drawing.Imaging;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	sealed class WebPageResponse
	{
		public int HTTPStatusCode;
		public FireShieldProcess.Results Results;
		public string PDFPath = string.Empty;
		public string ScriptReturnValue = string.Empty;
		public string ActualURL = string.Empty;
		public string CEFLogFilePath = string.Empty;
	}
}
