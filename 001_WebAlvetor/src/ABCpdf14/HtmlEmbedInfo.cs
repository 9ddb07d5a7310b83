using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The information for an object embedded in HTML.
	/// </summary>
	[Category("Settings")]
	[Description("The information for an object embedded in HTML.")]
	public sealed class HtmlEmbedInfo {
		/// <summary>
		/// Url, BaseUrl and EmbedType stay at their defaults (null, null and the enum's zero value)
		/// until SetUrls and SetEmbedType are called.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private string m_url;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private string m_baseUrl;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private HtmlEmbedType m_embedType;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private bool m_parameterNamesAreCaseSensitive;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private HtmlParameterDictionary m_parameters;

		/// <summary>
		/// The parameter dictionary is kept by reference rather than copied, so changes to it show
		/// through Parameters.
		/// </summary>
		internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict) {
			this.m_parameterNamesAreCaseSensitive = paramCaseSensitive;
			this.m_parameters = paramDict;
		}

		/// <summary>
		/// Both URLs are set together so the base URL always matches the URL it resolves against.
		/// </summary>
		internal void SetUrls(string url, string baseUrl) {
			this.m_url = url;
			this.m_baseUrl = baseUrl;
		}
		internal void SetEmbedType(HtmlEmbedType embedType) {
			this.m_embedType = embedType;
		}

		/// <summary>
		/// The URL of the embedded object.
		/// </summary>
		[Category("Settings")]
		[Description("The URL of the embedded object.")]
		public string Url {
			get { return this.m_url; }
		}
		/// <summary>
		/// The base URL for resolving relative URLs.
		/// </summary>
		[Category("Settings")]
		[Description("The base URL for resolving relative URLs.")]
		public string BaseUrl {
			get { return this.m_baseUrl; }
		}
		/// <summary>
		/// The content type of the embedded object.
		/// </summary>
		[Category("Settings")]
		[Description("The content type of the embedded object.")]
		public HtmlEmbedType EmbedType {
			get { return this.m_embedType; }
		}
		/// <summary>
		/// Indicates whether parameter names are case-sensitive.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether parameter names are case-sensitive.")]
		public bool ParameterNamesAreCaseSensitive {
			// Tells callers how to compare names in Parameters; this class applies no comparison
			// itself.
			get { return this.m_parameterNamesAreCaseSensitive; }
		}
		/// <summary>
		/// The parameters for the embedded object.
		/// </summary>
		[Category("Settings")]
		[Description("The parameters for the embedded object.")]
		public HtmlParameterDictionary Parameters {
			get { return this.m_parameters; }
		}
	}
}
