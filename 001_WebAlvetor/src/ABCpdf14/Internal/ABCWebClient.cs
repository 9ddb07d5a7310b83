/*
 * Fetches a page from a local file or over HTTP, picks a text encoding for it and writes its bytes
 * to the caller's stream through binary filters. The two overrides carry cookies between calls:
 * each response's cookies are held in myCookies and moved into one shared container by the next
 * request, so an instance keeps a cookie session. The encoding comes from a response header if
 * possible, then from a byte order mark, then from trial decoding.
 */
using System;
using System.Net;
using System.Net.Cache;
using System.IO;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Internal.BinaryFilter;

namespace WebAlvetor.ABCpdf14.Internal
{
  internal sealed class ABCWebClient : WebClient
  {
    private CookieContainer myCookieContainer = null;
    private CookieCollection myCookies = null;
    private WebResponse myWebResponse;
    private NHtmlOptions myOptions;
    private bool myHasUserAgent;

    /// <summary>
    /// UseNoCache selects BypassCache, and Proxy is set to null so no proxy is used. Credentials
    /// are set only when both the logon name and the password are non-empty.
    /// </summary>
    public ABCWebClient(NHtmlOptions options, string userAgentString, string additionalHeaders)
    {
      myOptions = options;
      if (myOptions.UseNoCache)
        CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
      else
        CachePolicy = new RequestCachePolicy(RequestCacheLevel.Default);
      Proxy = null;
      if (userAgentString != null)
        Headers.Add(HttpRequestHeader.UserAgent, userAgentString);
      var logonName = myOptions.LogonName;
      if (!String.IsNullOrEmpty(logonName)) {
        var logonPassword = myOptions.LogonPassword;
        if (!String.IsNullOrEmpty(logonPassword))
          Credentials = new NetworkCredential(logonName, logonPassword);
      }
      myHasUserAgent = true;
      // Extra headers are split on a fixed separator with empty pieces dropped, and each piece
      // must be in the name:value form that Headers.Add(string) accepts. A piece starting with a
      // fixed prefix clears myHasUserAgent.
      if (!String.IsNullOrEmpty(additionalHeaders)) {
        var headers = additionalHeaders.Split(new[] { am.bkj(1512982615) }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var header in headers) {
          Headers.Add(header);
          if (myHasUserAgent && header.StartsWith(am.bkj(1513041811), StringComparison.OrdinalIgnoreCase))
            myHasUserAgent = false;
        }
      }
    }

    public WebResponse Response {
      get { return myWebResponse; }
    }

    public Uri ResponseUri {
      get { return myWebResponse.ResponseUri; }
    }

    /// <summary>
    /// The container is created on an HTTP request only if myHasUserAgent is set or cookies are
    /// pending. Pending cookies from the last response are moved into it and cleared, and the same
    /// container is attached to every later request.
    /// </summary>
    protected override WebRequest GetWebRequest(Uri address)
    {
      var request = base.GetWebRequest(address);
      if (request is HttpWebRequest httpRequest) {
        if (myCookieContainer == null) {
          if (myHasUserAgent || myCookies != null)
            myCookieContainer = new CookieContainer();
        }
        if (myCookies != null) {
          myCookieContainer.Add(myCookies);
          myCookies = null;
        }
        if (myCookieContainer != null)
          httpRequest.CookieContainer = myCookieContainer;
      }
      return request;
    }

    /// <summary>
    /// Keeps the response for Response and ResponseUri, which are only meaningful after a download;
    /// this response's cookies become the pending set for the next request.
    /// </summary>
    protected override WebResponse GetWebResponse(WebRequest request)
    {
      myWebResponse = base.GetWebResponse(request);
      if (myWebResponse is HttpWebResponse httpResponse) {
        if (myCookies != null) {
          if (myCookieContainer == null)
            myCookieContainer = new CookieContainer();
          myCookieContainer.Add(myCookies);
        }
        myCookies = httpResponse.Cookies;
      }
      return myWebResponse;
    }

    /// <summary>
    /// True when the string holds anything besides whole CR LF pairs: null, an empty string and
    /// "\r\n\r\n" give false, and any odd length such as "\r\n\r" gives true at once.
    /// </summary>
    public static bool HasHeaders(string additionalHeaders)
    {
      if (additionalHeaders == null)
        return false;
      if (additionalHeaders.Length % 2 != 0)
        return true;
      for (int i = 0; i < additionalHeaders.Length; i += 2) {
        if (additionalHeaders[i] != '\r' || additionalHeaders[i + 1] != '\n')
          return true;
      }
      return false;
    }

    /// <summary>
    /// Reads a response header by a fixed name, removes a fixed substring and splits on '='. Only
    /// exactly two non-empty parts are accepted, so a value with a second '=' gives null, and so
    /// does a name that Encoding.GetEncoding does not know.
    /// </summary>
    private Encoding GetEncoding()
    {
      var contentType = ResponseHeaders.Get(am.bkj(1513041773));
      if (String.IsNullOrEmpty(contentType))
        return null;
      var parts = contentType.Replace(am.bkj(1512986946), String.Empty).Split(new [] { '=' }, StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length != 2)
        return null;
      try {
        return Encoding.GetEncoding(parts[1]);
      }
      catch (ArgumentException) {
        return null;
      }
    }

    static private bool AsStringContainsCharset(byte[] bytes, Encoding encoding)
    {
      return bytes.Length != 0 && !(FilterUtils.Take(bytes, 1024, encoding).IndexOf(am.bkj(1513041776), StringComparison.OrdinalIgnoreCase) < 0);
    }

    public void DownloadHtmlToFile(string url, FileStream file, IEnumerable<IBinaryFilter> additionalFilters)
    {
      var writer = new BinaryWriter(file);
      var uri = new Uri(url);
      byte[] bytes;
      Encoding encoding;
      if (uri.IsFile) {
        bytes = File.ReadAllBytes(uri.LocalPath);
        encoding = GetEncoding(bytes);
      }
      else {
        bytes = DownloadDataByMethod(url);
        encoding = GetEncoding() ?? GetEncoding(bytes);
        writer.Write(encoding.GetPreamble());
      }
      var filters = new List<IBinaryFilter>();
      // If the fixed marker is not found at the start of the decoded text, WriteWithFilters gets
      // an empty list. ResponseUri gives the base after any redirects.
      if (AsStringContainsCharset(bytes, encoding)) {
        IBinaryFilter baseHref = new BaseHrefFilter(uri.IsFile ? uri.AbsoluteUri : ResponseUri.AbsoluteUri);
        filters.Add(baseHref);
        if (additionalFilters != null)
          filters.AddRange(additionalFilters);
      }
      Writer.WriteWithFilters(writer, bytes, filters, encoding);
      // The writer is flushed but not disposed, so the caller's FileStream stays open.
      writer.Flush();
    }

    /// <summary>
    /// Returns false for an encoding with no preamble or for an array shorter than the preamble;
    /// the UTF-8 mark EF BB BF needs at least three bytes.
    /// </summary>
    static private bool ArrayStartsWith(byte[] bytes, Encoding encoding)
    {
      byte[] preamble = encoding.GetPreamble();
      if (preamble.Length == 0 || bytes.Length < preamble.Length)
        return false;
      for (int i = 0; i < preamble.Length; ++i) {
        if (bytes[i] != preamble[i])
          return false;
      }
      return true;
    }

    /// <summary>
    /// Byte order marks are checked by their leading byte; under 0xFF, UTF-32 LE (FF FE 00 00) is
    /// tried before UTF-16 LE (FF FE) because the shorter mark is a prefix of the longer. Without a
    /// match, the start of the input is decoded as UTF-8, UTF-16 LE, UTF-16 BE, UTF-32 LE and
    /// UTF-32 BE in turn, and the first that shows the fixed marker wins, with UTF-8 as the
    /// fallback.
    /// </summary>
    static private Encoding GetEncoding(byte[] bytes)
    {
      UTF32Encoding utf32be = null;
      if (bytes.Length != 0) {
        switch (bytes[0]) {
          // 239 - UTF, uses a BOM enconding sequence that starts with 239
          case 0xef: {
            if (ArrayStartsWith(bytes, Encoding.UTF8))
              return Encoding.UTF8;
          }
          break;
          // 255 - Unicode, uses a BOM enconding sequence that starts with 255
          case 0xff: {
            if (ArrayStartsWith(bytes, Encoding.UTF32))
              return Encoding.UTF32;
            if (ArrayStartsWith(bytes, Encoding.Unicode))
              return Encoding.Unicode;
          }
          break;
          // 254 - BigEndianUnicode, uses a BOM enconding sequence that starts with 254
          case 0xfe: {
            if (ArrayStartsWith(bytes, Encoding.BigEndianUnicode))
              return Encoding.BigEndianUnicode;
          }
          break;
          // 0 - test UTF-32 BE
          case 0x00: {
            utf32be = new UTF32Encoding(bigEndian: true, byteOrderMark: true);
            if (ArrayStartsWith(bytes, utf32be))
              return utf32be;
          }
          break;
        }
      }
      if (FilterUtils.Take(bytes, 1024, Encoding.UTF8).IndexOf(am.bkj(1513041776), StringComparison.OrdinalIgnoreCase) >= 0)
        return Encoding.UTF8;
      if (FilterUtils.Take(bytes, 1024, Encoding.Unicode).IndexOf(am.bkj(1513041776), StringComparison.OrdinalIgnoreCase) >= 0)
        return Encoding.Unicode;
      if (FilterUtils.Take(bytes, 1024, Encoding.BigEndianUnicode).IndexOf(am.bkj(1513041776), StringComparison.OrdinalIgnoreCase) >= 0)
        return Encoding.BigEndianUnicode;
      if (FilterUtils.Take(bytes, 1024, Encoding.UTF32).IndexOf(am.bkj(1513041776), StringComparison.OrdinalIgnoreCase) >= 0)
        return Encoding.UTF32;
      if (utf32be == null)
        utf32be = new UTF32Encoding(bigEndian: true, byteOrderMark: true);
      if (FilterUtils.Take(bytes, 1024, utf32be).IndexOf(am.bkj(1513041776), StringComparison.OrdinalIgnoreCase) >= 0)
        return utf32be;
      return Encoding.UTF8;
    }

    /// <summary>
    /// POST sends the URL's query, UTF-8 encoded, as the body to the URL with its query removed,
    /// under a fixed content type. Any RequestMethod other than Get or Post throws.
    /// </summary>
    private byte[] DownloadDataByMethod(string url)
    {
      switch ((UrlRequestMethodType) myOptions.RequestMethod) {
        case UrlRequestMethodType.Get:
          return DownloadData(url);
        case UrlRequestMethodType.Post:
          Headers[HttpRequestHeader.ContentType] = am.bkj(1513041740);
          return UploadData(UrlParser.RemoveQueryParams(url), Encoding.UTF8.GetBytes(UrlParser.GetQueryParams(url)));
        default:
          throw PDFException.Create(am.bkj(1513041700));
      }
    }
  }
}
