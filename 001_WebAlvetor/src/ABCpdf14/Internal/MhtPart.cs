/*
 * Holds one MIME part of an archive: its header list and its body decoded into bytes. The
 * constructor parses the headers, or borrows the deconstructor's for a single-part file. It then
 * either hands a nested multipart body back to MhtDeconstructor.ParseParts or decodes the body by
 * its transfer encoding. The header properties read and write that list, NormalizeContentLocation
 * rewrites the location and picks its extension from the body's leading bytes, and IsText and
 * IsUTF8TextWithBOM guide how MhtDeconstructor rewrites and saves the part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
  internal sealed class MhtPart
  {
    #region constructors

    public MhtPart(string partBody, MhtDeconstructor agent) : this(partBody, agent, true)
    {
    }

    /// <summary>
    /// An empty partBody leaves Body empty and Headers unset; a nested multipart part keeps an
    /// empty Body, because its inner parts go to the agent's queue.
    /// </summary>
    public MhtPart(string partBody, MhtDeconstructor agent, bool isMultipart)
    {


      if (partBody != string.Empty)
      {
        using (var reader = new StringReader(partBody))
        {
          if (isMultipart)
          { // MHT have common headers
            Headers = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
            MhtParseHelper.ParseHeaders(reader, Headers);
          }
          else
          {
            Headers = agent.Headers;
          }

          // Splits parameters such as the boundary out of the content type before the multipart
          // test reads it.
          MhtParseHelper.ParseContentType(Headers, ContentType);


          if (ContentType.IndexOf("ultipart", StringComparison.OrdinalIgnoreCase) != -1)
          {
            agent.ParseParts(reader, Boundary);
          }
          else
          {
            ParseText(reader);
          }
        }
      }
    }
    #endregion
    #region fields

    public SortedList<string, string> Headers;
    /// <summary>
    /// Starts empty so that the signature checks and PartEncoding can run before any body is
    /// decoded.
    /// </summary>
    public byte[] Body = new byte[0];

    /// <summary>
    /// The location as it was read, before NormalizeContentLocation; empty when there was none.
    /// </summary>
    public string ContentLocationOrigin = string.Empty;
    string _localFileName;

    #endregion

    #region properties

    /// <summary>
    /// Tries the encoding named by the HEADER_CONTENT_ENCODING header; when that header is absent
    /// or cannot be resolved, UTF-8 is used if Body starts with a BOM, and code page 1252
    /// otherwise. In ParseText's plain branch Body is still empty, so without the header 1252 is
    /// chosen there.
    /// </summary>
    public Encoding PartEncoding
    {
      get
      {
        string contentType;
        if (Headers.TryGetValue(MhtConstants.HEADER_CONTENT_ENCODING, out contentType))
        {
          try
          {
            var encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(contentType) ?? Encoding.GetEncoding(contentType);
            if (encoding == null)
            {
              return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(MhtDeconstructor.MhtEncoding.CodePage);
            }
            return encoding;
          }
          catch
          {
          }
        }

        return IsUTF8TextWithBOM() ?
            Encoding.UTF8 : MhtDeconstructor.MhtEncoding;
      }
    }

    /// <summary>
    /// Reduces any value containing the quoted-printable or base64 name to the bare constant, so
    /// ParseText can compare with ==; other values pass through unchanged, and a missing header
    /// gives empty.
    /// </summary>
    public string ContentTransferEncoding
    {
      get
      {
        string value;
        if (Headers.TryGetValue(MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING, out value))
        {
          if (value.IndexOf(MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_QUOTED_PRINTABLE, StringComparison.OrdinalIgnoreCase) != -1)
          {
            return MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_QUOTED_PRINTABLE;
          }
          if (value.IndexOf(MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_BASE64, StringComparison.OrdinalIgnoreCase) != -1)
          {
            return MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_BASE64;
          }

          return value;
        }

        return string.Empty;
      }
    }

    public string ContentType
    {
      get
      {
        string value;
        if (!Headers.TryGetValue(MhtConstants.HEADER_CONTENT_TYPE, out value))
        {
          return string.Empty;
        }
        return value;
      }
    }

    public string Boundary
    {
      get
      {
        string value;
        if (!Headers.TryGetValue(MhtConstants.HEADER_BOUNDARY, out value))
        {
          return string.Empty;
        }
        return value;
      }
    }

    public string ContentLocation
    {
      get
      {
        string value;
        if (!Headers.TryGetValue(MhtConstants.HEADER_CONTENT_LOCATION, out value))
        {
          return string.Empty;
        }
        return value;
      }
      // Null or empty removes the header instead of storing an empty value; the same rule holds
      // for ContentID and Name.
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          Headers.Remove(MhtConstants.HEADER_CONTENT_LOCATION);
        }
        else
        {
          Headers[MhtConstants.HEADER_CONTENT_LOCATION] = value;
        }
      }
    }

    public string ContentID
    {
      get
      {
        string value;
        if (!Headers.TryGetValue(MhtConstants.HEADER_CONTENT_ID, out value))
        {
          return string.Empty;
        }
        return value;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          Headers.Remove(MhtConstants.HEADER_CONTENT_ID);
        }
        else
        {
          Headers[MhtConstants.HEADER_CONTENT_ID] = value;
        }
      }
    }

    public string Name
    {
      get
      {
        string value;
        if (!Headers.TryGetValue(MhtConstants.HEADER_CONTENT_NAME, out value))
        {
          return string.Empty;
        }
        return value;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          Headers.Remove(MhtConstants.HEADER_CONTENT_NAME);
        }
        else
        {
          Headers[MhtConstants.HEADER_CONTENT_NAME] = value;
        }
      }
    }

    public string LocalFileName
    {
      get { return _localFileName; }
      set { _localFileName = value; }
    }

    #endregion properties
    #region private methods

    bool HasUtf8FileMark()
    {

      return (Body.Length > 2 &&
          System.Text.Encoding.ASCII.GetString(Body, 0, 3) == "\xEF\xBB\xBF");
    }
    /// <summary>
    /// Requires the marker bytes at both ends, so a truncated file is not taken for this format.
    /// </summary>
    bool IsJPEG()
    {
      return Body.Length > 1
        && Body[0] == 0xFF && Body[1] == 0xD8
        && Body[Body.Length - 2] == 0xFF && Body[Body.Length - 1] == 0xD9;

    }
    bool IsTIFF()
    {
      return Body.Length > 1
        && (Body[0] == 0x49 && Body[1] == 0x49 || Body[0] == 0x4D && Body[1] == 0x4D);

    }
    bool IsPNG()
    {
      return Body.Length > 7
          && Body[0] == 0x89
          && Body[1] == 0x50
          && Body[2] == 0x4E
          && Body[3] == 0x47
          && Body[4] == 0x0D
          && Body[5] == 0x0A
          && Body[6] == 0x1A
          && Body[7] == 0x0A;

    }
    bool IsBMP()
    {
      return Body.Length > 1 && (Body[0] == 0x42 && Body[1] == 0x4D);
    }

    /// <summary>
    /// True when the content type contains the text constant, or when the extension is one of three
    /// html-like constants and the content type is exactly the html value.
    /// </summary>
    public bool IsText()
    {
      string ext = Path.GetExtension(LocalFileName);

      if (ContentType.IndexOf(MhtConstants.CONTENT_TYPE_TEXT, StringComparison.OrdinalIgnoreCase) != -1 ||
        ((String.Compare(ext, MhtConstants.FILE_EXT_HTM, StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(ext, MhtConstants.FILE_EXT_MHTX, StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(ext, MhtConstants.FILE_EXT_MHT, StringComparison.OrdinalIgnoreCase) == 0) &&
                String.Compare(ContentType, MhtConstants.HEADER_CONTENT_TYPE_VAL_HTML, StringComparison.OrdinalIgnoreCase) == 0))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Checks for the three-byte UTF-8 byte order mark, which SaveOutputFile leaves out of text
    /// files.
    /// </summary>
    public bool IsUTF8TextWithBOM()
    {
      if (Body.Length >= 3 &&
          Body[0] == 0xEF &&
          Body[1] == 0xBB &&
          Body[2] == 0xBF)
      {
        return true;
      }

      return false;
    }
    /// <summary>
    /// Everything left in the reader is the body. Base64 input is trimmed first, and a malformed
    /// string throws FormatException, which ParseParts catches.
    /// </summary>
    void ParseText(TextReader reader)
    {
      if (ContentTransferEncoding == MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_QUOTED_PRINTABLE)
      {
        Body = QuotedPrintable.Decode(reader.ReadToEnd());
      }
      else if (ContentTransferEncoding == MhtConstants.HEADER_CONTENT_TRANSFER_ENCODING_VAL_BASE64)
      {
        var base64 = reader.ReadToEnd().Trim();
        Body = Convert.FromBase64String(base64);

      }
      else
      {
        Body = PartEncoding.GetBytes(reader.ReadToEnd());
      }
    }

    /// <summary>
    /// Sanitizes the location, then for image or octet-stream parts sets the extension from the
    /// body's signature, testing png, tif, jpg, htm (UTF-8 mark) and bmp in that order and stopping
    /// at the first match. A JPEG already named .jpg or .jpeg keeps its extension.
    /// </summary>
    public void NormalizeContentLocation()
    {
      if (ContentLocation != string.Empty)
      {
        ContentLocation = FixLocation(ContentLocation);
      }

      if (ContentType.IndexOf("image", StringComparison.OrdinalIgnoreCase) != -1 ||
          ContentType.IndexOf("octet-stream", StringComparison.OrdinalIgnoreCase) != -1)
      {
        if (IsPNG())
        {
          ContentLocation = Path.ChangeExtension(ContentLocation, ".png");
        }
        else if (IsTIFF())
        {
          ContentLocation = Path.ChangeExtension(ContentLocation, ".tif");
        }
        else if (IsJPEG())
        {
          string ext = Path.GetExtension(ContentLocation);
          if (String.Compare(ext, ".jpeg", StringComparison.OrdinalIgnoreCase) != 0 &&
              String.Compare(ext, ".jpg", StringComparison.OrdinalIgnoreCase) != 0)
          {
            ContentLocation = Path.ChangeExtension(ContentLocation, ".jpg");
          }
        }
        else if (HasUtf8FileMark())
        {
          ContentLocation = Path.ChangeExtension(ContentLocation, ".htm");
        }
        else if (IsBMP())
        {
          ContentLocation = Path.ChangeExtension(ContentLocation, ".bmp");
        }
      }
    }

    /// <summary>
    /// With no '?', only invalid path characters become '_'. Otherwise the query is dropped and
    /// "mhtsub" plus a new GUID is put in its place, before the extension if there is one, so
    /// locations that differ only in their query still get different names. The result therefore
    /// differs on every call.
    /// </summary>
    static string FixLocation(string loc)
    {
      const string DEF_NAME = "mhtsub";

      char[] invalidChars = Path.GetInvalidPathChars();

      int i = loc.IndexOf('?');

      if (i < 0)
      {
        loc = Utilities.Replace(loc, invalidChars, '_');
        return loc;
      }

      // Steps back over characters that Utilities.IsTrimmed accepts, so those characters before
      // '?' stay out of both the name and the extension.
      while (i > 0 && Utilities.IsTrimmed(loc[i - 1]))
      {
        i--;
      }

      int j = i <= 0 ? -1 : loc.LastIndexOf('.', i - 1);
      // A dot before the last slash belongs to a folder rather than the file, so it is not taken
      // as an extension.
      if (j >= 0 && j < loc.LastIndexOfAny(new[] { '/', '\\' }, i - 1))
      {
        j = -1;
      }

      if (j < 0)
      {
        loc = Utilities.ReplaceSubstring(loc, 0, i, invalidChars, '_') + DEF_NAME + Guid.NewGuid().ToString();
      }
      else
      {
        loc = Utilities.ReplaceSubstring(loc, 0, j, invalidChars, '_') + DEF_NAME
            + Guid.NewGuid().ToString()
            + Utilities.ReplaceSubstring(loc, j, i - j, invalidChars, '_');
      }
      return loc;
    }
    #endregion
  }


}
