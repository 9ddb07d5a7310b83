using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The information for an object embedded in HTML.
	/// </summary>
	[Category("Settings")]
	[Description("The information for an object embedded in HTML.")]
	public sealed class HtmlEmbedInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mUrl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mBaseUrl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlEmbedType mEmbedType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mParamCaseSensitive;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlParameterDictionary mParameters;
		/// <summary>
		/// The dictionary is stored as given, not copied, so later changes to it show through
		/// Parameters.
		/// </summary>
		internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
		{
			this.mParamCaseSensitive = paramCaseSensitive;
			this.mParameters = paramDict;
		}

		/// <summary>
		/// Both URLs are set together; either may be null until this is called.
		/// </summary>
		internal void SetUrls(string url, string baseUrl)
		{
			this.mUrl = url;
			this.mBaseUrl = baseUrl;
		}

		/// <summary>
		/// Until this is called, EmbedType holds the enum's default value.
		/// </summary>
		internal void SetEmbedType(HtmlEmbedType embedType)
		{
			this.mEmbedType = embedType;
		}

		/// <summary>
		/// The URL of the embedded object.
		/// </summary>
		[Category("Settings")]
		[Description("The URL of the embedded object.")]
		public string Url
		{
			// Null until SetUrls has been called.
			get
			{
				return this.mUrl;
			}
		}

		/// <summary>
		/// The base URL for resolving relative URLs.
		/// </summary>
		[Category("Settings")]
		[Description("The base URL for resolving relative URLs.")]
		public string BaseUrl
		{
			// Null until SetUrls has been called.
			get
			{
				return this.mBaseUrl;
			}
		}

		/// <summary>
		/// The content type of the embedded object.
		/// </summary>
		[Category("Settings")]
		[Description("The content type of the embedded object.")]
		public HtmlEmbedType EmbedType
		{
			get
			{
				return this.mEmbedType;
			}
		}

		/// <summary>
		/// Indicates whether parameter names are case-sensitive.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether parameter names are case-sensitive.")]
		public bool ParameterNamesAreCaseSensitive
		{
			// Fixed at construction; tells callers how names in Parameters are matched.
			get
			{
				return this.mParamCaseSensitive;
			}
		}

		/// <summary>
		/// The parameters for the embedded object.
		/// </summary>
		[Category("Settings")]
		[Description("The parameters for the embedded object.")]
		public HtmlParameterDictionary Parameters
		{
			// The same dictionary instance passed to the constructor.
			get
			{
				return this.mParameters;
			}
		}
	}
}
