/*
 * Splits a MIME web archive into a lead HTML file and a folder of resource files on disk.
 * Deconstruct checks the paths, then Parse fills Headers and the _parts queue, with ParseParts and
 * the MhtPart constructor recursing into nested multipart bodies. SetFileNames then gives each
 * part a unique LocalFileName, recorded in _keys. Each part is written out after GetChangedContent
 * rewrites its cid: and location references to point at those files. HtmPath and DirPath record
 * what was written, so DeleteOutput can remove it.
 */
using System;
using WebAlvetor.ABCpdf14.Html;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf14.Internal
{
  internal sealed partial class MhtDeconstructor
  {
    #region Constructors

    public MhtDeconstructor()
    {
    }

    #endregion
    #region Fileds

    /// <summary>
    /// Set by Deconstruct: HtmPath to the lead HTML file and DirPath to the resource folder;
    /// DeleteOutput removes both.
    /// </summary>
    public string HtmPath = string.Empty;
    public string DirPath = string.Empty;

    /// <summary>
    /// Holds the top-level headers plus the parameters ParseContentType splits out of the content
    /// type, keyed without regard to case; a single-part input shares this very list with its only
    /// part.
    /// </summary>
    public SortedList<string, string> Headers = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Parts in the order each one was completed; the first text/html part becomes the lead page.
    /// </summary>
    Queue<MhtPart> _parts = new Queue<MhtPart>();
    /// <summary>
    /// Local file names already handed out, mapped to their part, so SetFileNames can add a counter
    /// when two names clash.
    /// </summary>
    Dictionary<string, MhtPart> _keys = new Dictionary<string, MhtPart>();
    #endregion
    #region Properties

    /// <summary>
    /// Output stems replaced by the output name; for example, an html part whose path ends in
    /// mht.htm is written as name.htm in the same folder.
    /// </summary>
    static readonly string[] _oldHtmNames = new[] {
        "mht", "mhtml", "mime"
    };

    public static Encoding MhtEncoding
    {
      get
      {
        // Builds a code page 1252 encoding from CodePagesEncodingProvider on each read; it is used
        // to read the archive and as the fallback part encoding.
        return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252);
      }
    }

    #endregion Properties
    #region Private Methods

    /// <summary>
    /// Empty when absent; after ParseContentType it normally holds just the media type, such as
    /// multipart/related, without parameters.
    /// </summary>
    string CurrentType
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
    string CurrentBoundary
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

    #region MHT Parsing methods

    /// <summary>
    /// Clears Headers and _parts, so each call describes only the given file; the headers are read
    /// first because the content type decides whether the rest is split at boundaries or kept as
    /// one part.
    /// </summary>
    void Parse(string path)
    {
      Headers.Clear();
      _parts.Clear();

      using (var reader = new StreamReader(path, MhtEncoding))
      {
        MhtParseHelper.ParseHeaders(reader, this.Headers);

        // Moves parameters such as the boundary out of the content type into Headers, where
        // CurrentBoundary looks for them.
        MhtParseHelper.ParseContentType(Headers, CurrentType);

        if (CurrentType.IndexOf(MhtConstants.HEADER_CONTENT_TYPE_VAL_MULTIPART, StringComparison.OrdinalIgnoreCase) != -1)
        {
          ParseParts(reader, CurrentBoundary);
        }
        else
        { // for htm file only.
          // Passing isMultipart false makes the part reuse this.Headers instead of reading a
          // header block of its own.
          MhtPart part = new MhtPart(reader.ReadToEnd(), this, false);
          if (part.ContentLocation != string.Empty)
          {
            part.ContentLocationOrigin = part.ContentLocation; // normalizations changes content location
            part.NormalizeContentLocation();
          }
          _parts.Enqueue(part);
        }
      }
    }

    /// <summary>
    /// Splits the remaining lines at each line starting with "--" plus the boundary; lines before
    /// the first boundary are skipped, and text after the last one never becomes a part. MhtPart
    /// calls this again for a nested multipart body, which queues the inner parts on this same
    /// _parts queue, so they come before the part that contains them.
    /// </summary>
    public void ParseParts(TextReader reader, string boundary)
    {
      StringBuilder bodyBuffer = null;

      string line = null;
      while ((line = reader.ReadLine()) != null)
      {
        // StartsWith also matches the closing boundary with its trailing "--", which simply ends
        // the current part.
        if (line.StartsWith("--" + boundary, StringComparison.Ordinal))
        {
          if (bodyBuffer != null)
          {
            // some agents send encoded boundary at body end
            try
            {
              // A part whose headers or body fail to decode, for instance because of bad base64,
              // throws here and is dropped by the catch; parsing then goes on with the next part.
              MhtPart part = new MhtPart(bodyBuffer.ToString(), this);

              // ContentLocationOrigin keeps the raw location because GetChangedContent searches
              // the page text for it after normalization has rewritten ContentLocation.
              if (part.ContentLocation != string.Empty || part.ContentID != string.Empty)
              {
                part.ContentLocationOrigin = part.ContentLocation; // normalization changes content location
                part.NormalizeContentLocation();
              }

              _parts.Enqueue(part);
            }
            catch (Exception)
            {
            }
          }
          // Each boundary starts a fresh buffer, and lines are joined with "\n" alone.
          bodyBuffer = new StringBuilder();
        }
        else if (bodyBuffer != null)
        {
          bodyBuffer.Append(line).Append("\n");
        }
      }
    }

    #endregion MHT Parsing methods
    #region Deconstructing

    /// <summary>
    /// Writes the lead page into the output folder as name.htm and other parts under name_files,
    /// where name is the output path's file name without its extension. basetag adds a BASE element
    /// to html parts that have an absolute location, and convertcsslink lets links to .css files be
    /// rewritten too. Bad arguments throw before anything is read.
    /// </summary>
    public void Deconstruct(string inputPath, string outputPath, bool basetag, bool convertcsslink)
    {
      try
      {
        if (inputPath == null || inputPath == string.Empty)
        { // check exist input file
          throw new ArgumentException("No input file.");
        }

        if (!System.IO.File.Exists(inputPath))
        {
          throw new ArgumentException("File: " + inputPath, @"inputPath");
        }

        if (inputPath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
        {
          throw new ArgumentException("File: " + inputPath, @"inputPath");
        }

        if (outputPath == null)
        {
          throw new ArgumentNullException("outputPath");
        }

        if (outputPath.Length == 0)
        {
          throw new ArgumentException("Specified directory: () not found", @"outputPath");
        }

        if (outputPath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
        {
          throw new ArgumentException("Directory path contains illegal path chars: " + outputPath, @"outputPath");
        }

        var dir = string.Empty;
        var subDir = string.Empty;
        var name = Path.GetFileNameWithoutExtension(outputPath);

        // parse of main part and members of collection 
        Parse(inputPath);
        if (_parts.Count == 0)
        {
          throw new InvalidDataException(string.Format("No parts in file {0}", inputPath));
        }

        // An output path with an extension names a file, so its folder is used; without one, the
        // path is taken as the folder itself. For example, C:\out\page.htm gives folder C:\out and
        // name page, while C:\out gives folder C:\out and name out.
        if (Path.HasExtension(outputPath))
        {
          dir = Path.GetDirectoryName(outputPath);
        }
        else
        {
          dir = outputPath;
        }
        // The output folder is never created here, so it must already exist.
        if (!Directory.Exists(dir))
        {
          throw new DirectoryNotFoundException(string.Format("Directory {0} doesn't exist", dir));
        }

        // set files paths
        string subDirName = name + "_files";
        subDir = Path.Combine(dir, subDirName);
        DirPath = subDir;

        // Every name must be set before any content is rewritten, since GetChangedContent links to
        // each part's LocalFileName.
        SetFileNames();

        // Stays true until the first text/html part is handled, so that part and any text part
        // queued before it get absolute file links.
        bool isLeadMember = true;
        foreach (var part in _parts)
        {
          if (part == null || part.LocalFileName == null)
          {
            continue;
          }

          // Only text/html parts can become the lead page or receive a BASE element.
          bool isMhtMainPart = String.Compare(part.ContentType, "text/html", StringComparison.OrdinalIgnoreCase) == 0;

          // constructing path of new file
          if (!isMhtMainPart)
          {
            outputPath = Path.Combine(subDir, part.LocalFileName);
          }
          else
          {
            if (isLeadMember)
            {
              outputPath = Path.Combine(dir, name + _newExtension);
              HtmPath = outputPath;
            }
            else
            {
              outputPath = Path.Combine(subDir, part.LocalFileName);
            }
            foreach (string ext in _oldHtmNames)
            {
              if (String.Compare(Path.GetFileNameWithoutExtension(outputPath), ext, StringComparison.OrdinalIgnoreCase) == 0)
              {
                outputPath = Path.Combine(Path.GetDirectoryName(outputPath), name + _newExtension);
                break;
              }
            }

            // A ':' after the first character marks a location with a scheme; new Uri throws for a
            // location that still is not absolute, and the exception propagates out of
            // Deconstruct.
            if (basetag && part.ContentLocation.IndexOf(':') > 0)
            {
              Uri baseUri = new Uri(part.ContentLocation);
              var bodyStr = part.PartEncoding.GetString(part.Body);
              bodyStr = ChangeBaseTag(bodyStr, baseUri.GetLeftPart(UriPartial.Authority));
              part.Body = part.PartEncoding.GetBytes(bodyStr);
            }
          }

          // Text parts are decoded with their own encoding, rewritten and encoded back, while
          // binary parts are written unchanged.
          if (part.IsText())
          {
            // isLeadMember decides whether links become absolute file URIs, for the lead page in
            // the output folder, or bare names, for files that share the subfolder.
            var changedContent = GetChangedContent(part, subDir, convertcsslink, isLeadMember);
            part.Body = part.PartEncoding.GetBytes(changedContent);
          }

          if (isMhtMainPart)
          {
            isLeadMember = false;
          }

          SaveOutputFile(outputPath, part);
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Returns the part's text with references to the queued parts replaced by links to their local
    /// files. When changeCssLinks is true it builds absolute file: links and also matches url(...)
    /// references relative to this part; when it is false it swaps each original location or cid:
    /// reference for the encoded bare file name.
    /// </summary>
    string GetChangedContent(MhtPart part, string longFilesPath, bool convertcsslink, bool changeCssLinks)
    {
      string newBody;
      string urlPrefix = null;
      var body = part.PartEncoding.GetString(part.Body);

      var newLinks = new List<string>();
      string partFullLocation = null;
      foreach (MhtPart p in _parts)
      {
        if (p == null)
        {
          continue;
        }

        // change references to relative path on disk
        if (!Path.HasExtension(p.LocalFileName) || p.LocalFileName.IndexOf(".css", StringComparison.OrdinalIgnoreCase) == -1 || convertcsslink)
        {
          if (p.LocalFileName == string.Empty)
          {
            continue;
          }

          string newLink = HttpUtils.UrlPathEncode(p.LocalFileName);

          // add "file:///"
          if (changeCssLinks)
          {
            if (partFullLocation == null)
            {
              partFullLocation = new Uri(longFilesPath).ToString();
            }

            newLink = partFullLocation + Path.DirectorySeparatorChar + newLink;
          }

          // applying algorithms of "unique" HTML encode function
          newLink = HttpUtils.HtmlEncode(newLink, false);

          // Every link built is kept for the AddTagMatch step that is applied to CSS bodies.
          newLinks.Add(newLink);
          // overwrite location in content
          if (p.ContentID != string.Empty)
          {

            // The cid: reference is matched in HTML-encoded form, the same form newLink is in.
            body = body.Replace(HttpUtils.HtmlEncode("cid:" + MhtParseHelper.DecodeContentID(p.ContentID), false),
                  newLink);
          }
          else if (p.ContentLocationOrigin != string.Empty)
          {
            if (!changeCssLinks)
            {
              body = body.Replace(HttpUtils.HtmlEncode(p.ContentLocationOrigin, false), newLink);
            }
            else
            {
              if (urlPrefix == null)
              {
                string lastSegment = Path.GetFileName(FixLocation(part.ContentLocationOrigin));
                urlPrefix = lastSegment == string.Empty ? string.Empty : part.ContentLocationOrigin.Substring(0, part.ContentLocationOrigin.Length - lastSegment.Length);
              }

              string partContentLocationOrigin = p.ContentLocationOrigin;

              if (urlPrefix != string.Empty && p.ContentLocationOrigin.StartsWith(urlPrefix, StringComparison.Ordinal))
              {
                partContentLocationOrigin = p.ContentLocationOrigin.Substring(urlPrefix.Length);
              }

              if (partContentLocationOrigin == p.ContentLocationOrigin)
              {
                // With no prefix to strip, the full original location is replaced as plain text.
                body = body.Replace(HttpUtils.HtmlEncode(p.ContentLocationOrigin, false), newLink);
              }
              else
              {
                // This pattern matches either a url(...) holding the location relative to the
                // page or the full original location; the url( opener and its closing are kept.
                body = Regex.Replace(body,
                          "(url\\([\"']?)" + Regex.Escape(HttpUtils.HtmlEncode(partContentLocationOrigin, false)) + "([\"']?\\))|" + Regex.Escape(HttpUtils.HtmlEncode(p.ContentLocationOrigin, false)),
                          "${1}" + newLink.Replace("&amp;", "&") + "${2}",
                          RegexOptions.CultureInvariant);
              }
            }
          }
        }
      }

      // Carriage returns are replaced by MhtConstants.FILE_DELIMITER after all links are
      // rewritten.
      newBody = body.Replace("\r", MhtConstants.FILE_DELIMITER);

      // Only when this part's own file name contains .css are HtmlRegex.Tags matches passed
      // through AddTagMatch.Expand, together with this part's location and the collected links.
      if (part.LocalFileName.IndexOf(".css", StringComparison.OrdinalIgnoreCase) != -1)
      {
        MatchEvaluator matchAction = new AddTagMatch(part.ContentLocation, newLinks).Expand;
        return HtmlRegex.Tags.Replace(newBody, matchAction);
      }
      else
      {
        return newBody;
      }
    }

    /// <summary>
    /// Inserts a block holding a BASE element with the given address after every literal
    /// &lt;head&gt; tag, in any case and without attributes; a page without such a tag comes back
    /// unchanged.
    /// </summary>
    string ChangeBaseTag(string s, string baseaddress)
    {
      var headPart = "<p>";

      var strBuilder = new StringBuilder();
      strBuilder.Append(Environment.NewLine).Append(headPart).Append(Environment.NewLine);
      strBuilder.Append("<BASE href=\"").Append(baseaddress).Append("\">").Append(Environment.NewLine);
      strBuilder.Append(headPart).Append(Environment.NewLine);
      return Regex.Replace(s, "<head>", "<head>" + strBuilder.ToString(),
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }


    /// <summary>
    /// Writes the part's bytes to outputPath, creating its folder if needed and overwriting any
    /// existing file; an empty path writes nothing.
    /// </summary>
    void SaveOutputFile(string outputPath, MhtPart part)
    {
      if (outputPath == string.Empty)
      {
        return;
      }

      FileStream fstream = null;
      BinaryWriter writer = null;

      try
      {
        // create file
        string destinationDir = Path.GetDirectoryName(outputPath);
        if (!Directory.Exists(destinationDir))
        {
          Directory.CreateDirectory(destinationDir);
        }

        fstream = new FileStream(outputPath, FileMode.Create,
                FileAccess.Write);
        // BinaryWriter.Write(byte[]) writes raw bytes, so the encoding passed here does not change
        // what is written.
        writer = new BinaryWriter(fstream, part.PartEncoding);
        // write file
        if (part.IsText() && part.IsUTF8TextWithBOM())
        {
          writer.Write(part.Body, 3, part.Body.Length - 3); // skip BOM
        }
        else
        {
          writer.Write(part.Body);
        }
      }
      finally
      {
        if (writer != null)
        {
          writer.Close();
        }

        if (fstream != null)
        {
          fstream.Close();
        }
      }
    }


    sealed partial class AddTagMatch
    {
      /// <summary>
      /// The CSS part's location as an absolute URI, or an empty relative URI when it cannot be
      /// parsed; Expand uses it together with _newLinks.
      /// </summary>
      Uri _locationUri;
      List<string> _newLinks;

      public AddTagMatch(string location, List<string> newLinks)
      {
        try
        {
          _locationUri = new Uri(location);
          _newLinks = newLinks;
        }
        catch (UriFormatException)
        {
          // A location that is not an absolute URI, such as an empty or relative one, falls back
          // to an empty relative URI; the new links are still kept.
          _locationUri = new Uri(string.Empty, UriKind.Relative);
          _newLinks = newLinks;
        }

      }

    }
    #endregion Deconstructing
    #region File management
    /// <summary>
    /// Codes matched by PathExpr become "_", and a query is joined to the path with "_" and cleaned
    /// with FileNameExpr; for example, a/b.php?x=3D1 gives a/b.php_x_1.
    /// </summary>
    private string FixLocation(string loc)
    {
      int modi = loc.IndexOf('?');
      if (modi < 0)
      {
        // Each code is matched only with its "=", so "a=3Fb" becomes "a_b" and a plain "a3Fb"
        // stays as it is.
        return MhtParseHelper.PathExpr.Replace(loc, "_");
      }
      else
      {
        return MhtParseHelper.PathExpr.Replace(loc.Substring(0, modi), "_") +
            '_' +
            MhtParseHelper.FileNameExpr.Replace(loc.Substring(modi + 1), "_");
      }
    }


    /// <summary>
    /// Cleans a candidate file name: a lone trailing '?' is cut off, names over 100 characters lose
    /// their middle, and FileNameExpr codes become "_".
    /// </summary>
    private string FixFileName(string filename)
    {
      // remove url modifications
      string s = filename.Trim();
      int modi = s.IndexOf('?');
      if (modi > 0)
      {
        if (modi == s.Length - 1)
        {
          s = filename.Substring(0, modi).TrimEnd();
        }
        else
        {
          int i = s.LastIndexOf('.', modi - 1);
          if (i >= 0)
          {
            s = s + s.Substring(i, modi - i).TrimEnd();
          }
        }
      }

      const int maximumNameLength = 100;
      // Keeps the first 50 and the last 50 characters; a 130-character name loses characters 50 to
      // 79 and ends up 100 long.
      if (s.Length > maximumNameLength)
      {
        s = s.Remove(maximumNameLength / 2, s.Length - maximumNameLength);
      }
      //clear dir marks
      return MhtParseHelper.FileNameExpr.Replace(s, "_");

    }

    /// <summary>
    /// Removes HtmPath and the whole DirPath folder, ignoring each failure; with the empty defaults
    /// there is nothing to delete.
    /// </summary>
    public void DeleteOutput()
    {
      try
      {
        if (File.Exists(HtmPath))
        {
          File.Delete(HtmPath);
        }
      }
      catch
      {
      }
      try
      {
        if (Directory.Exists(DirPath))
        {
          Directory.Delete(DirPath, true);
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Names come, in order, from the content name header for parts with a Content-ID, then from
    /// the last segment of the location, and finally default to mhtmain.htm.
    /// </summary>
    void SetFileNames()
    {
      foreach (var part in _parts)
      {
        if (part == null)
        {
          continue;
        }

        var fn = string.Empty;
        // try to set part ContentID like file name
        if (part.ContentID != string.Empty)
        {
          fn = LeafName(FixFileName(MhtParseHelper.DecodeName(part.Name)));
        }

        if (fn == string.Empty)
        {
          if (part.ContentLocation != string.Empty)
          {
            // try to set part ContentLocation like file name
            string lastSegment = Path.GetFileName(FixLocation(part.ContentLocation));
            fn = LeafName(FixFileName(lastSegment));
          }

          if (fn == string.Empty)
          {
            fn = "mhtmain" + _newExtension;
          }
        }

        // Any extension containing htm, such as .html or .shtml, is changed to .htm.
        if (Path.GetExtension(fn).IndexOf("htm", StringComparison.OrdinalIgnoreCase) != -1)
        {
          fn = Path.ChangeExtension(fn, _newExtension);
        }

        string candidate = fn;
        int i = 1;
        // A clashing name gets a counter before its extension, so a.png is followed by a1.png and
        // then a2.png; _keys compares with the default case-sensitive comparer.
        while (_keys.ContainsKey(candidate))
        {
          candidate = Path.GetFileNameWithoutExtension(fn) + i.ToString() +
              Path.GetExtension(fn);
          i++;
        }
        _keys.Add(candidate, part);
        part.LocalFileName = candidate;
      }
    }

    /// <summary>
    /// Both kinds of slash become the platform separator, so only the last segment is kept; "." and
    /// ".." give an empty name, so the caller falls back to the next name source.
    /// </summary>
    private static string LeafName(string fn)
    {
      string leaf = Path.GetFileName(fn.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
      if (leaf == "." || leaf == "..")
      {
        return string.Empty;
      }
      return leaf;
    }
    #endregion Private Methods

    const string _newExtension = ".htm";
    #endregion Private Methods
  }
}
