/*
 * Describes one object embedded in HTML as a read-only record for public callers. Everything is
 * filled in through internal members: the constructor fixes the parameter dictionary and whether
 * parameter names are case-sensitive. SetUrls and SetEmbedType add the remaining values
 * afterwards. Until those setters run, Url and BaseUrl are null and EmbedType holds the enum's
 * default value.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10
{
	[Category("Settings")]
	[Description("The information for an object embedded in HTML.")]
	public sealed class HtmlEmbedInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string url;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string baseUrl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlEmbedType embedType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool paramNamesCaseSensitive;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlParameterDictionary parameters;

		[Category("Settings")]
		[Description("The URL of the embedded object.")]
		public string Url => url;

		[Category("Settings")]
		[Description("The base URL for resolving relative URLs.")]
		public string BaseUrl => baseUrl;

		[Category("Settings")]
		[Description("The content type of the embedded object.")]
		public HtmlEmbedType EmbedType => embedType;

		[Category("Settings")]
		[Description("Indicates whether parameter names are case-sensitive.")]
		public bool ParameterNamesAreCaseSensitive => paramNamesCaseSensitive;

		[Category("Settings")]
		[Description("The parameters for the embedded object.")]
		public HtmlParameterDictionary Parameters => parameters;

		/// <summary>
		/// The dictionary reference is stored as passed, not copied, so later changes to it show
		/// through Parameters.
		/// </summary>
		internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
		{
			paramNamesCaseSensitive = paramCaseSensitive;
			parameters = paramDict;
		}

		/// <summary>
		/// Both URLs are replaced together. Passing null for either one clears it.
		/// </summary>
		internal void SetUrls(string url, string baseUrl)
		{
			this.url = url;
			this.baseUrl = baseUrl;
		}

		/// <summary>
		/// Can be called more than once; the last call sets the type.
		/// </summary>
		internal void SetEmbedType(HtmlEmbedType embedType)
		{
			this.embedType = embedType;
		}
	}
}
