/*
 * Holds the details of one object embedded in HTML: its URL, its base URL, its content type and
 * its parameter dictionary. Code in the same assembly builds it in steps. The constructor fixes
 * the case-sensitivity flag and the dictionary. SetUrls and SetEmbedType fill in the rest. Callers
 * outside the assembly can only read these values through get-only properties, so nothing outside
 * can change it after it is built.
 */
namespace WebAlvetor.ABCpdf7;

using System.ComponentModel;
using System.Diagnostics;

/// <summary>The information for an object embedded in HTML.</summary>
[Category("Settings")]
[Description("The information for an object embedded in HTML.")]
public sealed class HtmlEmbedInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _url;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _baseUrl;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlEmbedType _embedType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _paramCaseSensitive;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlParameterDictionary _parameters;

    /// <summary>
    /// The URLs and embed type are not set here, so Url and BaseUrl read as null and EmbedType
    /// reads as the enum's zero value until the setters below run.
    /// </summary>
    internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
    {
        _paramCaseSensitive = paramCaseSensitive;
        _parameters = paramDict;
    }

    /// <summary>
    /// Both URLs are replaced together and stored exactly as given. Null or empty strings pass
    /// straight through to Url and BaseUrl.
    /// </summary>
    internal void SetUrls(string url, string baseUrl)
    {
        _url = url;
        _baseUrl = baseUrl;
    }

    /// <summary>
    /// No check is made, so a value that matches no named member is kept and returned as is.
    /// </summary>
    internal void SetEmbedType(HtmlEmbedType embedType)
    {
        _embedType = embedType;
    }

    /// <summary>The URL of the embedded object.</summary>
    [Category("Settings")]
    [Description("The URL of the embedded object.")]
    public string Url
    {
        get
        {
            return _url;
        }
    }

    /// <summary>The base URL for resolving relative URLs.</summary>
    [Category("Settings")]
    [Description("The base URL for resolving relative URLs.")]
    public string BaseUrl
    {
        get
        {
            return _baseUrl;
        }
    }

    /// <summary>The content type of the embedded object.</summary>
    [Category("Settings")]
    [Description("The content type of the embedded object.")]
    public HtmlEmbedType EmbedType
    {
        get
        {
            return _embedType;
        }
    }

    /// <summary>Indicates whether parameter names are case-sensitive.</summary>
    [Category("Settings")]
    [Description("Indicates whether parameter names are case-sensitive.")]
    public bool ParameterNamesAreCaseSensitive
    {
        get
        {
            // This class only reports the flag and never applies it to the dictionary itself.
            return _paramCaseSensitive;
        }
    }

    /// <summary>The parameters for the embedded object.</summary>
    [Category("Settings")]
    [Description("The parameters for the embedded object.")]
    public HtmlParameterDictionary Parameters
    {
        get
        {
            // Returns whatever the constructor received, including null.
            return _parameters;
        }
    }
}
