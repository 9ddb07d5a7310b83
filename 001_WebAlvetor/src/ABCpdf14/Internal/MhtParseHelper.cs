/*
 * Provides the header and token decoding shared by the MHT reader. ParseHeaders reads one header
 * block into a case-insensitive list, keeping only the keys in _headKeys and decoding each value
 * through Decode. ParseContentType then splits the content type's parameters into the same list.
 * DecodeName and DecodeContentID prepare header values that MhtDeconstructor uses for file names
 * and for cid: matching, and PathExpr and FileNameExpr mark the codes it replaces with "_".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf14.Internal
{
  internal static class MhtParseHelper
  {
    #region public fields

    /// <summary>
    /// Only these headers are kept; any other header line, along with its continuations, is
    /// skipped.
    /// </summary>
    static readonly string[] _headKeys = new[] {
            MhtConstants.HEADER_CONTENT_TYPE,
            MhtConstants.HEADER_CONTENT_LOCATION,
            MhtConstants.HEADER_CONTENT_DESCRIPTION,
            MhtConstants.HEADER_MIME_VERSION,
            MhtConstants.HEADER_REPLY_TO,
            MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING,
            MhtConstants.HEADER_CONTENT_ENCODING,
            MhtConstants.HEADER_CONTENT_ID,
            MhtConstants.HEADER_X_EXECUTABLE,
            MhtConstants.HEADER_CONTENT_NAME,
        };

    /// <summary>
    /// regular expression for body content path
    /// </summary>
    public static readonly Regex PathExpr = new Regex("=(2F)|=(3F)|=(3A)|=(3D)|=(3B)|=(2B)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);


    /// <summary>
    /// regular expression for body content file name
    /// </summary>
    public static readonly Regex FileNameExpr = new Regex("=(2F)|=(3F)|=(3A)|=(3D)|=(3B)|=(2B)|=(2E)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    #endregion public fields

    /// <summary>
    /// Reads lines up to the first empty line or the end of input. A line counts as a header when
    /// it starts with a known key, in any case, directly followed by ':', and the stored key is the
    /// canonical one from _headKeys. A value is added only when the next known header or the end
    /// arrives, so folded lines can be appended first. A repeated key makes SortedList.Add throw,
    /// and a block with no known header throws what PDFException.Create returns.
    /// </summary>
    public static void ParseHeaders(TextReader reader, SortedList<string, string> headers)
    {
      string line = null;
      int i;
      string prevValue = string.Empty;
      string lastKey = null;

      bool correctFlg = false;
      while (!string.IsNullOrEmpty(line = reader.ReadLine()))
      {
        for (i = 0; i < _headKeys.Length; i++)
        {
          if (line.Length > _headKeys[i].Length &&
              line[_headKeys[i].Length] == ':' &&
              line.StartsWith(_headKeys[i], StringComparison.OrdinalIgnoreCase))
          {
            if (lastKey != null)
            {
              headers.Add(lastKey, Decode(prevValue.TrimEnd()));
            }

            lastKey = _headKeys[i];
            prevValue = line.Substring(lastKey.Length + 1).TrimStart();
            correctFlg = true;
            break;
          }
        }

        // Indented lines continue the last known header with their first character dropped; any
        // other unknown line ends the run, so later indented lines are ignored until a known
        // header appears again.
        if (i >= _headKeys.Length && correctFlg)
        {
          if (line[0] != ' ' && line[0] != '\t')
          {
            //error
            correctFlg = false;
          }
          else
          {
            prevValue = prevValue != string.Empty ?
                prevValue + (line.Substring(1)) :
                line.TrimStart();
          }
        }
      }
      if (lastKey == null)
      {
        throw PDFException.Create("Invalid headers format");
      }

      headers.Add(lastKey, Decode(prevValue));
    }

    /// <summary>
    /// Splits on ';' and then splits each piece at its first '='. For multipart/related;
    /// boundary="X", the bare piece becomes the content type value and boundary is added as X with
    /// its quotes trimmed. Keys that are already present are left alone, so existing headers win.
    /// </summary>
    public static void ParseContentType(SortedList<string, string> headers, string contentType)
    {
      string[] pairs = contentType.Split(';');
      foreach (string pair in pairs)
      {
        string[] pair2 = pair.Split(new char[] { '=' }, 2);
        string key = pair2[0].Trim();
        if (key.Length > 0 && !headers.ContainsKey(key))
        {
          if (pair2.Length > 1)
          {
            headers.Add(key, pair2[1].Trim().Trim('"'));
          }
          else
          {
            headers[MhtConstants.HEADER_CONTENT_TYPE] = key;
          }
        }
      }
    }

    public static string DecodeName(string name)
    {
      return HttpUtils.UrlDecode(name.Trim()
          .Replace(MhtConstants.PRM_NAME, string.Empty)
          .Replace(MhtConstants.FILE_DELIMITER, string.Empty).Replace(MhtConstants.DIR_DELIMITER, string.Empty));
    }
    public static string EncodeName(string name)
    {
      return HttpUtils.UrlEncode(name);
    }

    /// <summary>
    /// Strips one leading '&lt;' and one trailing '&gt;', so &lt;img1@host&gt; becomes img1@host,
    /// the bare id that follows cid: in page text.
    /// </summary>
    public static string DecodeContentID(string contentID)
    {
      var contentId = contentID.Trim();
      if (contentId.StartsWith("<", StringComparison.Ordinal))
      {
        contentId = contentId.Remove(0, 1);
      }

      if (contentId.EndsWith(">", StringComparison.Ordinal))
      {
        contentId = contentId.Remove(contentId.Length - 1, 1);
      }

      return contentId;
    }

    /// <summary>
    /// Decodes the first encoded-word token in a header value and drops any text before it. After
    /// the two characters at the token start, the '?'-separated fields are the charset, the
    /// encoding type and the content. With fewer than three fields, or a type that matches neither
    /// the quoted-printable nor the base64 constant, the value comes back unchanged, while an
    /// unknown charset throws.
    /// </summary>
    public static string Decode(string data)
    {
      int start = data.IndexOf(MhtConstants.TOKEN, StringComparison.Ordinal);

      if (start != -1)
      {
        var parts = data.Substring(start + 2).Split('?');

        // token structure according to RFC 2047
        if (parts.Length > 2)
        {
          //charset
          string code = parts[0];
          // encoding: quoted-prinatble or base64
          string type = parts[1];
          string content = parts[2];

          try
          {
            var encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(code) ?? Encoding.GetEncoding(code);

            if (string.Compare(type, MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_QUOTED_PRINTABLE, StringComparison.OrdinalIgnoreCase) == 0)
            {
              return encoding.GetString(QuotedPrintable.Decode(content));
            }

            if (string.Compare(type, MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_BASE64, StringComparison.OrdinalIgnoreCase) == 0)
            {
              return encoding.GetString(Convert.FromBase64String(content));


            }
          }
          catch (Exception)
          {
            throw;
          }
        }
      }

      return data;

    }
  }
}
