namespace WebAlvetor.ABCpdf8;

using System.ComponentModel;
using System.Diagnostics;

/// <summary>
/// The information for an object embedded in HTML.
/// </summary>
[Category("Settings")]
[Description("The information for an object embedded in HTML.")]
public sealed class HtmlEmbedInfo
{
// *************************************************************************
// Private data
// *************************************************************************
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string url;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string baseUrl;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HtmlEmbedType embedType;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool paramCaseSensitive;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HtmlParameterDictionary paramDict;

// *************************************************************************
// Constructors
// *************************************************************************
	internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
	{
		// The flag is fixed at construction and no member changes it, so it always describes how
		// names in the dictionary passed here are matched.
		this.paramCaseSensitive = paramCaseSensitive;
		// The dictionary is stored as given, not copied, so the Parameters property exposes this
		// same instance and changes to it are seen by every holder.
		this.paramDict = paramDict;
	}

// *************************************************************************
// Internal methods
// *************************************************************************
	internal void SetUrls(string url, string baseUrl)
	{
		// Both URLs are set together and stay null until this is called; the public getters can
		// return null before then.
		this.url = url;
		this.baseUrl = baseUrl;
	}

	/// <summary>
	/// Until this is called, EmbedType holds the enum's default value, the one numbered zero.
	/// </summary>
	internal void SetEmbedType(HtmlEmbedType embedType)
	{
		this.embedType = embedType;
	}

// *************************************************************************
// Public properties
// *************************************************************************
	/// <summary>
	/// The URL of the embedded object.
	/// </summary>
	[Category("Settings")]
	[Description("The URL of the embedded object.")]
	public string Url
	{
		get
		{
			return this.url;
		}
	}

	/// <summary>
	/// The base URL for resolving relative URLs.
	/// </summary>
	[Category("Settings")]
	[Description("The base URL for resolving relative URLs.")]
	public string BaseUrl
	{
		get
		{
			return this.baseUrl;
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
			return this.embedType;
		}
	}

	/// <summary>
	/// Indicates whether parameter names are case-sensitive.
	/// </summary>
	[Category("Settings")]
	[Description("Indicates whether parameter names are case-sensitive.")]
	public bool ParameterNamesAreCaseSensitive
	{
		get
		{
			return this.paramCaseSensitive;
		}
	}

	/// <summary>
	/// The parameters for the embedded object.
	/// </summary>
	[Category("Settings")]
	[Description("The parameters for the embedded object.")]
	public HtmlParameterDictionary Parameters
	{
		get
		{
			return this.paramDict;
		}
	}
}
