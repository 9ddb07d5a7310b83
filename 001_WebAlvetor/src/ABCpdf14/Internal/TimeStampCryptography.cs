using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Xml.XPath;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;

namespace WebAlvetor.ABCpdf14.Internal
{
  /// <summary>
  /// A helper class to generate timestamps for signatures using a time stamping server (such as <see href="https://timestamp.globalsign.com/?signature=sha2">GlobalSign</see>)
  /// </summary>
  internal sealed class TimeStampCryptography
  {
    readonly Uri _tsaServerUrl;
    readonly Func<byte[], int, byte[]> _customTimestamper;
    readonly SigningDelegateArgumentType _timestampCallbackArgs;
    public System.Security.Cryptography.Oid HashAlgorithm;

    private TimeStampCryptography() { }
    public TimeStampCryptography(Uri tsaServerUrl, System.Security.Cryptography.Oid hashAlgorithm)
    {
      _tsaServerUrl = tsaServerUrl;
      this.HashAlgorithm = hashAlgorithm;
    }
    public TimeStampCryptography(Func<byte[], int, byte[]> customTsa, SigningDelegateArgumentType args, System.Security.Cryptography.Oid hashAlgorithm)
    {
      _customTimestamper = customTsa;
      _timestampCallbackArgs = args;
      this.HashAlgorithm = hashAlgorithm;
    }

    /// <summary>
    /// Applies a timestamp to an already computed CMS signature
    /// </summary>
    /// <param name="cmsSignature">A PKCS#7/CMS signature</param>
    /// <returns></returns>
    public byte[] TimeStampCmsSignature(byte[] cmsSignature)
    {
      string hashAlgorithmOID = this.HashAlgorithm.Value;
      var signedData = new CmsSignedData(cmsSignature);
      var signerInfoStore = signedData.GetSignerInfos();
      var signersArray = new SignerInformation[signerInfoStore.Count];
      System.Security.Cryptography.HashAlgorithm hashProvider = null;
      try
      {
        byte[] timestampDer = null;

        // For each signer in the CMS signature, apply a timestamp 
        int signerIndex = 0;
        // One token is fetched for each signer, over that signer's own signature hash.
        foreach (SignerInformation signer in signerInfoStore.GetSigners())
        {
          if (timestampDer == null)
          {
            // Generate the timestamp from the result of a hash of the signature
            byte[] signature = signer.GetSignature();
            if (hashProvider == null)
              hashProvider = CryptographicMessageSigner.GetHashAlgorithm(new System.Security.Cryptography.Oid(hashAlgorithmOID));
            byte[] signatureHash = hashProvider.ComputeHash(signature);
            // The token covers the hash of the signature value, not of the signed content, as a
            // signature timestamp attribute requires.
            timestampDer = GetTimeStampToken(signatureHash, hashAlgorithmOID).GetEncoded();
          }

          // Put the token in an attribute of its own
          var asn1Stream = new Asn1InputStream(timestampDer);
          var asn7Set = new DerSet(asn1Stream.ReadObject());
          var timestampAttribute = new Org.BouncyCastle.Asn1.Cms.Attribute(Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers.IdAASignatureTimeStampToken, asn7Set);
          var vector = new Asn1EncodableVector();
          vector.Add(timestampAttribute);
          // Any unsigned attributes the signer already had are replaced by the table holding only
          // the timestamp.
          signersArray[signerIndex] = SignerInformation.ReplaceUnsignedAttributes(signer, new Org.BouncyCastle.Asn1.Cms.AttributeTable(vector));

          signerIndex++;
          timestampDer = null;
        }
      }
      finally
      {
        // The hash provider is disposed even when the TSA request throws.
        if (hashProvider != null)
          hashProvider.Dispose();
      }

      // Create a new collection of target signersArray.
      var updatedSigners = new SignerInformationStore(signersArray);

      // Update CMS to reflect the new signature collection.
      return CmsSignedData.ReplaceSigners(signedData, updatedSigners).GetEncoded();
    }

    /// <summary>
    /// Requests a timestamp token for an already computed digest.
    /// </summary>
    /// <param name="digest">A raw hash of data to be timestamped.</param>
    /// <returns>The encoded timestamp token.</returns>
    public byte[] TimeStampDigest(byte[] digest)
    {
      if (digest == null)
        throw new NullReferenceException();

      TimeStampToken token = GetTimeStampToken(digest, this.HashAlgorithm.Value);
      if (token == null)
        throw new Exception($"Unable to obtain a timestamp for a digest of {digest.Length} bytes.");
      return token.GetEncoded();
    }

    /// <summary>
    /// Validates a timestamp and returns the time at which the timestamp was generated.
    /// </summary>
    /// <param name="dotNetCms">A PKCS#7/CMS .NET signature object that contains timestamping data.</param>
    /// <returns></returns>
    public static DateTime ValidateTimestampData(SignedCms dotNetCms)
    {
      return ValidateTimestampData(new CmsSignedData(new Asn1InputStream(dotNetCms.Encode())));
    }

    /// <summary>
    /// Validates a timestamp and returns the time at which the timestamp was generated.
    /// </summary>
    /// <param name="tsData">A PKCS#7/CMS signature containing a timestamp token.</param>
    /// <returns></returns>
    public static DateTime ValidateTimestampData(byte[] tsData)
    {
      return ValidateTimestampData(new CmsSignedData(tsData));
    }

    static DateTime ValidateTimestampData(CmsSignedData signedData)
    {
      DateTime result = DateTime.MinValue;
      try
      {
        var tst = new TimeStampToken(signedData);
        // A token whose signer serial matches no embedded certificate, or that fails validation
        // with every match, yields DateTime.MinValue. Any parse error gives the same result.
        var certificates = tst.GetCertificates().EnumerateMatches(null);
        bool valid = false;
        foreach (X509Certificate cert in certificates)
        {
          if (cert.SerialNumber.Equals(tst.SignerID.SerialNumber))
          {
            try
            {
              tst.Validate(cert);
              valid = true;
              break;
            }
            catch
            {
              // Allow execution to continue to search for more matching certificates
            }
          }
        }

        if (valid)
        {
          // TSA GenTime is UTC, so the kind is set explicitly for callers that compare or convert
          // it.
          result = DateTime.SpecifyKind(tst.TimeStampInfo.GenTime, DateTimeKind.Utc);
          return result;
        }
      }
      catch
      {
        // Ignore (probably no valid timestamp match on cert ID)
      }

      return result;
    }

    /// <summary>
    /// Gets the list of TSA certificates that can be used to verify any digital timestamps, or an empty list
    /// if no TSA certificates could be found (e.g. because a custom TSA is being used).
    /// </summary>
    /// <returns></returns>
    public List<X509Certificate> GetTSACertificates()
    {
        // This undertaking forces a roundtrip to the TSA which we don't actually want to do, but we don't
        // have any other way of getting the TSA cert chain as we can't access the ASN data of the certificate being sent
        // with our timestamp requests. We'll take the hit of the roundtrip this one time to get the cert chain.
        var rng = new Random();
        // Random bytes make each request a fresh digest, and only the certificates in the reply
        // are used.
        byte[] data = new byte[32];
        rng.NextBytes(data);
        
        TimeStampToken ts;
        using (SHA256 mda = SHA256.Create())
        {
          byte[] hashedData = mda.ComputeHash(data);
          ts = GetTimeStampToken(hashedData, TspAlgorithms.Sha256);
        }
        List<X509Certificate> tsaCerts = new List<X509Certificate>();
        var store = ts.GetCertificates();
        foreach (X509Certificate cert in store.EnumerateMatches(null))
        {
            tsaCerts.Add(cert);
        }
        return tsaCerts;
    }

    /// <summary>
    /// Requests a timestamp from the configured TSA or the custom timestamp callback.
    /// </summary>
    /// <param name="digest">A raw hash of data to be timestamped.</param>
    /// <returns></returns>
    TimeStampToken GetTimeStampToken(byte[] digest, string hashAlgorithmOID)
    {
      byte[] requestData = null;
      TimeStampRequest request = null;
      // In digest mode the callback gets the raw digest, no request is built, and request stays
      // null.
      if ((_timestampCallbackArgs & SigningDelegateArgumentType.CallbackWantsTimeStampDigest) == SigningDelegateArgumentType.CallbackWantsTimeStampDigest)
      {
        // If the callback function is only interested in the digest rather than the full request, we generate the request data with the digest as the data.
        requestData = digest;
      }
      else
      {
        var request_gen = new TimeStampRequestGenerator();
        // Asking for the certificate makes the TSA include its certificates, which
        // GetTSACertificates relies on.
        request_gen.SetCertReq(true); // True if we want a SigningCertificate inserted into the attribute list.
        // The nonce ties the response to this request when the response is checked.
        var rnd = BigInteger.ProbablePrime(64, new Random());
        request = request_gen.Generate(hashAlgorithmOID, digest, rnd);
        requestData = request.GetEncoded();
      }

      byte[] responseData = null;
      if (_tsaServerUrl != null)
      {
        var webReq = CreateRequest(_tsaServerUrl);
        webReq.Method = "POST";
        webReq.ContentType = "application/timestamp-query";
        webReq.ContentLength = requestData.Length;
        if (webReq is HttpWebRequest hwr)
          hwr.UserAgent = "ABCpdf/14.0";
        using (var outStream = webReq.GetRequestStream())
          outStream.Write(requestData, 0, requestData.Length);

        using (var httpResp = webReq.GetResponse())
        using (var responseStream = httpResp.GetResponseStream())
        using (var ms = new MemoryStream())
        {
          responseStream?.CopyTo(ms);
          responseData = ms.ToArray();
        }
      }
      else if (_customTimestamper != null)
        responseData = _customTimestamper(requestData, 2);

      if (responseData == null || responseData.Length == 0)
        throw new Exception("No response from TSA");

      TimeStampToken tsToken = null;
      // A callback that returns a bare token skips the response check, which also avoids
      // validating against a null request in digest mode.
      if ((_timestampCallbackArgs & SigningDelegateArgumentType.CallbackProvidesTimeStampToken) == SigningDelegateArgumentType.CallbackProvidesTimeStampToken)
      {
        tsToken = new TimeStampToken(new CmsSignedData(responseData));
      }
      else
      {
        // The token is wrapped in a TimeStampResponse, which gives access to the response properties
        // and allows the response to be validated against the request.
        var response = new TimeStampResponse(responseData);
        // This throws when the status, the digest or the nonce does not match the request.
        response.Validate(request);
        tsToken = response.TimeStampToken;
      }

      return tsToken;
    }

    static WebRequest CreateRequest(Uri address)
    {
      string userInfo = address.UserInfo;
      if (string.IsNullOrEmpty(userInfo))
        return WebRequest.Create(address);

      // Simple derivations of WebRequest, such as for local files, don't support credentials, 
      // so we have to remove the credentials for them.


      int colonIndex = userInfo.IndexOf(':');
      // Credentials without a colon can't be split into a user name and a password.
      if (colonIndex < 0)
        throw PDFException.Create("Bad authentication in timestamp server URL\r\n");

      string url = address.AbsoluteUri;
      int removeIndex = url.IndexOf(userInfo);
      WebRequest result = WebRequest.Create(url.Remove(removeIndex, userInfo.Length + 1));
      result.Credentials = new NetworkCredential(userInfo.Substring(0, colonIndex), userInfo.Substring(colonIndex + 1));
      result.PreAuthenticate = true;
      return result;
    }
  }

  /// <summary>
  /// Builds the CMap used to support copy/paste of embedded glyphs with no real ToUnicode mapping.
  /// </summary>
  internal sealed class ToUnicodeBuilder
  {
    sealed class Span
    {
      public char Start, End;
      public int n;
      private Span() { }
      public Span(char start, char end) : this(start, end, 1) { }
      public Span(char start, char end, int spanN) { Start = start; End = end; n = spanN; }
    }

    public ToUnicodeBuilder() { }

    public static StringBuilder MakeToUnicode(string chars, IDictionary<char, char> toChar, IDictionary<char, string> toString, bool isSimpleFont)
    {
      // Build a sorted, unique list of chars used in the string
      var used = new List<char>(new HashSet<char>(chars));
      // An empty input still gets one code, '\0', so used[0] and used[^1] below always exist for
      // the codespacerange.
      if (used.Count == 0) used.Add('\0'); else used.Sort();

      var excludeLambda = new List<char>(); StringBuilder result;

      // Build spans of consecutive codes mapping to consecutive Unicode values.
      // Codes with explicit string mappings and spans of a single code are written
      // individually in the bfchar section.
      int i, ii, len; Span nextSpan, prevSpan, newSpan1, newSpan2;

      List<Span> spans = new List<Span>();
      foreach (var oneChar in used)
      {
        // Simple fonts only use single byte codes
        if (isSimpleFont && oneChar > 255) break;

        // Codes with explicit string mappings are written individually
        if (toString.ContainsKey(oneChar))
        {
          excludeLambda.Add(oneChar);
          continue;
        }

        toChar.TryGetValue(oneChar, out var toCharX);

        // Work out what char to use for the span for Start and End
        var fromChar = oneChar;
        prevSpan = spans.Count > 0 ? spans[spans.Count - 1] : null;

        // Extend the previous span where both the code and the mapped char follow on from it.
        // Otherwise a previous single-code span is moved to the individual list and reused.
        if
          (
            prevSpan != null &&
            prevSpan.Start + prevSpan.n == fromChar &&
            prevSpan.End + prevSpan.n == toCharX
          )
        {
          prevSpan.n++; // just increment length of span  
        }
        else if (prevSpan != null && prevSpan.n == 1)
        {
          excludeLambda.Add(prevSpan.Start);
          spans[spans.Count - 1].Start = fromChar;
          spans[spans.Count - 1].End = toCharX;
        }
        else spans.Add(new Span(fromChar, toCharX));
      }

      // A trailing span of a single code is written individually
      prevSpan = spans.Count > 0 ? spans[spans.Count - 1] : null;

      if (prevSpan != null && prevSpan.n == 1)
      {
        excludeLambda.Add(prevSpan.Start);
        spans.RemoveAt(spans.Count - 1);
      }

      // Deal with spans crossing 256 boundary (which bfrange can't handle)
      for (i = 0; i < spans.Count; i++)
      {
        nextSpan = spans[i];
        char startBlock = nextSpan.Start;
        int endBlock = nextSpan.Start + nextSpan.n - 1;
        // endBlock is an int, not a char, so a span running past 0xFFFF is still seen as crossing
        // a block. For example Start 0x01FE with n 4 ends at 0x0201, which lies in another high
        // byte, so the span gets split.
        if (startBlock >> 8 == endBlock >> 8) continue; // endBlock is the last code in the span

        // Split the span at the block boundary
        len = 255 - (nextSpan.Start & 255) + 1;
        newSpan1 = new Span(nextSpan.Start, nextSpan.End, len);
        newSpan2 = new Span(unchecked((char)(nextSpan.Start + len)), unchecked((char)(nextSpan.End + len)), nextSpan.n - len);
        if (newSpan1.n == 1) excludeLambda.Add(newSpan1.Start);
        if (newSpan2.n == 1) excludeLambda.Add(newSpan2.Start);
        // Decrementing i makes the loop look again at the same slot, so a second part that still
        // crosses a further boundary gets split on the next pass.
        if (newSpan1.n == 1 && newSpan2.n == 1) spans.RemoveAt(i--);
        else if (newSpan1.n == 1 || newSpan2.n == 1) spans[i--] = newSpan1.n != 1 ? newSpan1 : newSpan2;
        else
        {
          // Both parts stay as ranges in code order, so the spans list stays sorted for output.
          spans[i] = newSpan1;
          spans.Insert(i + 1, newSpan2);
        }
      }
      // The bfchar entries are sorted because they were gathered out of order from the string map,
      // the span merging and the boundary splits.
      excludeLambda.Sort();

      // Build output
      result = new StringBuilder("/CIDInit /ProcSet findresource begin");
      result.AppendLine();
      result.AppendLine("12 dict begin");
      result.AppendLine("begincmap");
      result.AppendLine("/CIDSystemInfo");
      result.AppendLine("<< /Registry (Adobe) /Ordering (UCS)");
      result.AppendLine("/Supplement 0 >> def");
      result.AppendLine("/CMapName /Adobe-Identity-UCS def");
      result.AppendLine("/CMapType 2 def");
      result.AppendLine("1 begincodespacerange");
      // The codespace runs from the lowest to the highest used code as four hex digits, or over
      // all single-byte codes for simple fonts.
      WriteUTF16hex(result, isSimpleFont ? 0 : (int)used[0], isSimpleFont);
      result.Append(' ');
      WriteUTF16hex(result, isSimpleFont ? 255 : (int)used[used.Count - 1], isSimpleFont);
      result.AppendLine();
      result.AppendLine("endcodespacerange");
      for (i = 0; i < spans.Count; i += ii)
      {
        // Each beginbfrange block holds at most 100 entries. For example 250 spans are written as
        // blocks of 100, 100 and 50.
        ii = Math.Min(spans.Count - i, 100);
        result.Append(ii.ToString());
        result.AppendLine(" beginbfrange");
        for (int j = 0; j < ii; j++)
        {
          var span = spans[i + j];
          WriteUTF16hex(result, (int)span.Start, isSimpleFont);
          result.Append(' ');
          WriteUTF16hex(result, span.Start + span.n - 1, isSimpleFont);
          result.Append(' ');
          char tochar0 = ' ';
          // When a code has no toChar entry, TryGetValue sets it to '\0', not to the ' ' it
          // started as.
          toChar.TryGetValue(span.Start, out tochar0);
          WriteUTF16hex(result, (int)tochar0, false);
          result.AppendLine();
        }
        result.AppendLine("endbfrange");
      }
      result.Append(excludeLambda.Count.ToString());
      result.AppendLine(" beginbfchar");
      foreach (char oneChar in excludeLambda)
      {
        WriteUTF16hex(result, (int)oneChar, isSimpleFont);
        result.Append(' ');
        string tmp = null;
        if (toString.TryGetValue(oneChar, out tmp))
          WriteUTF16hex(result, tmp);
        else
        {
          char tochar1 = ' ';
          toChar.TryGetValue(oneChar, out tochar1);
          WriteUTF16hex(result, (int)tochar1, false);
        }
        result.AppendLine();
      }
      result.AppendLine("endbfchar");
      result.AppendLine("endcmap");
      result.AppendLine("CMapName currentdict /CMap defineresource pop");
      result.AppendLine("end");
      result.AppendLine("end");
      return result;
    }

    #region Private functions

    // Writes a code as hex: two digits for simple fonts, otherwise four.
    private static void WriteUTF16hex(StringBuilder s, int c, bool isSimpleFont)
    {
      s.Append('<');
      if (isSimpleFont) s.Append(c.ToString("X2"));
      else s.Append(c.ToString("X4"));
      s.Append('>');
    }

    // Writes a string as UTF-16 hex, four digits per char.
    private static void WriteUTF16hex(StringBuilder s, string c)
    {
      s.Append('<');
      foreach (char y in c) s.Append(((int)y).ToString("X4"));
      s.Append('>');
    }

    #endregion
  }

  #region Type wrapper list

  internal sealed class TypeWrapperList<T, BaseT> : IList<T> where T : class where BaseT : class
  {
    public interface ITypeAccessor
    {
      T Create(BaseT b);
      BaseT GetBase(T v);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IList<BaseT> m_baseList;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ITypeAccessor m_accessor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<T> m_list;

    public TypeWrapperList(IList<BaseT> baseList, ITypeAccessor accessor) { m_baseList = baseList; m_accessor = accessor; }

    public T this[int index]
    {
      get
      {
        // A slot is wrapped from the base list only when it has no cached wrapper yet and the base
        // item is not null. A null base item gives a null result.
        if (!((m_list != null && index < m_list.Count) && m_list[index] != null) && m_baseList[index] is BaseT v)
        {
          // The wrapper cache is built on first use, and its length may stay shorter than the base
          // list. Indices past its end count as not yet wrapped.
          if (m_list == null) m_list = new List<T>(m_baseList.Count);
          if (index < m_list.Count)
            m_list[index] = m_accessor.Create(v);
          else
          {
            // Nulls are padded up to index, so the wrapper added next lands exactly at index.
            FillOutTo(index, index + 1);
            m_list.Add(m_accessor.Create(v));
          }
        }
        return m_list != null && index < m_list.Count ? m_list[index] : null;
      }
      set
      {
        if (value == null)
        {
          // A null is written only to the base list. The cache keeps null at that slot so a later
          // read can't return a stale wrapper.
          m_baseList[index] = null;
          if (m_list != null && index < m_list.Count)
            m_list[index] = value;
          return;
        }

        {
          if (m_list == null) m_list = new List<T>(m_baseList.Count);
          if (index >= m_list.Count)
            FillOutTo(index + 1, index + 1);
          // The base list is written before the cache, so if GetBase throws, the cache is left as
          // it was.
          m_baseList[index] = m_accessor.GetBase(value);
          m_list[index] = value;
        }
      }
    }
    private void FillOutTo(int index,
                                          int filledLength)
    {
      // Only null is used as a filler, so we don't need to copy
      // values over.
      if (m_list.Capacity + 16 < filledLength)
        m_list.Capacity = filledLength * 3 / 2;

      while (index > m_list.Count)
        m_list.Add(null);
    }

    #region IList<T> Members

    public void Add(T item)
    {
      if (item == null) m_baseList.Add(null);
      else
      {
        if (m_list == null) m_list = new List<T>(m_baseList.Count);
        // The cache is padded to the base length so the new wrapper sits at the same index as its
        // base item.
        if (m_baseList.Count > m_list.Count)
          FillOutTo(m_baseList.Count, m_baseList.Count + 1);
        m_baseList.Add(m_accessor.GetBase(item));
        m_list.Add(item);
      }
    }

    public void Clear()
    {
      m_baseList.Clear();
      if (m_list != null) m_list.Clear();
    }

    public bool Contains(T item)
    {
      // Non-null items are found only among wrappers already cached. An item that was never read
      // through the indexer or added is not found.
      return item == null ? m_baseList.Contains(null) : m_list != null && m_list.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      if (array == null)
        throw new ArgumentNullException("array");
      if (arrayIndex < 0 || m_baseList != null && array.Length - arrayIndex < m_baseList.Count)
        throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "The destination array is too small.");

      for (int i = 0; i < m_baseList.Count; ++i)
        array[arrayIndex + i] = this[i];
    }

    public int IndexOf(T item)
    {
      return item == null ? m_baseList.IndexOf(null) : m_list != null ? m_list.IndexOf(item) : -1;
    }

    public void Insert(int index, T item)
    {
      if (item == null)
      {
        m_baseList.Insert(index, null);
        // The cache is shifted only when index falls inside it, so cached entries stay aligned
        // with the base list.
        if (m_list != null && index < m_list.Count) m_list.Insert(index, item);
      }
      else
      {
        if (m_list == null)
          m_list = new List<T>(m_baseList.Count);

        // The cache must reach index before the insert, or List.Insert would throw.
        if (index > m_list.Count)
          FillOutTo(index, index + 1);

        m_baseList.Insert(index, m_accessor.GetBase(item));
        m_list.Insert(index, item);
      }
    }

    public bool IsReadOnly => m_baseList.IsReadOnly;

    public bool Remove(T item)
    {
      int index = IndexOf(item);
      if (index < 0)
        return false;

      RemoveAt(index);
      return true;
    }

    public void RemoveAt(int index)
    {
      m_baseList.RemoveAt(index);
      // An index past the cache end has no cached entry, so only the base list changes there.
      if (m_list != null && index < m_list.Count)
        m_list.RemoveAt(index);
    }

    #endregion

    #region ICollection<T> Members

    public int Count => m_baseList.Count;

    #endregion

    #region IEnumerable<T> Members

    System.Collections.IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public IEnumerator<T> GetEnumerator()
    {
      return new Enumerator(this);
    }

    sealed class Enumerator : IEnumerator<T>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      TypeWrapperList<T, BaseT> m_list;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      int m_index;

      public Enumerator(TypeWrapperList<T, BaseT> list)
      {
        m_list = list;
        m_index = -1;
      }

      /// <summary>
      /// Current goes through the indexer, so walking the list wraps and caches every item.
      /// </summary>
      public T Current => m_list[m_index];

      object System.Collections.IEnumerator.Current => Current;

      public void Dispose()
      {
        // Do nothing!
      }

      public bool MoveNext()
      {
        // Once Count is reached, the index stops moving, so repeated MoveNext calls keep returning
        // false.
        if (m_index >= m_list.Count) return false;
        if (++m_index == m_list.Count) return false;
        return true;
      }

      public void Reset() => m_index = -1;
    }

    #endregion
  }

  #endregion

  #region CFF glyph processing classes

  internal sealed class Type2Glyph
  {
    public bool IsCompositeCharacter;
    public int CompositeCharacterPartA;
    public int CompositeCharacterPartB;

    public enum OpType { None, Integer, Operator };
    public enum OpCommand { hstem = 1, vstem = 3, hstemhm = 12, endchar = 14, vstemhm = 17, hintmask = 19, cntrmask = 20 };

    public Type2Glyph() { }

    public void Read(Stream stream)
    {
      Op op;
      int hstem = 0, vstem = 0;

      var stack = new Stack<Op>();
      while ((op = ReadOp(stream)) != null)
      {
        if (op.OpType == OpType.Operator)
        {
          // Stem hints count two stack values each, and the hint totals decide how many mask bytes
          // follow hintmask and cntrmask.
          if (op.Command == OpCommand.hstem || op.Command == OpCommand.hstemhm)
            hstem = stack.Count / 2;
          if (op.Command == OpCommand.vstem || op.Command == OpCommand.vstemhm)
            vstem = stack.Count / 2;

          if (op.Command == OpCommand.hintmask || op.Command == OpCommand.cntrmask)
          {
            // Values left before hintmask are implicit vertical stems.
            if (op.Command == OpCommand.hintmask)
              vstem += stack.Count / 2;
            // Each mask holds one bit per hint, rounded up to whole bytes. For example 9 hints
            // take (9 + 7) / 8 = 2 bytes.
            int v = (hstem + vstem + 7) / 8;
            for (int i = 0; i < v; ++i)
              stream.ReadByte();
          }

          if (op.Command == OpCommand.endchar)
          {
            // A composite endchar carries at least four arguments. The last two pushed are popped,
            // the top one first as part A.
            if (stack.Count < 4) break; // Not a composite character
            CompositeCharacterPartA = stack.Pop().Integer;
            CompositeCharacterPartB = stack.Pop().Integer;
            IsCompositeCharacter = true;
            break;
          }
          // The stack is cleared after every other operator, so endchar only sees its own
          // arguments.
          stack.Clear();
        }
        stack.Push(op);
      }
    }

    private static Op ReadOp(Stream stream)
    {
      int b0 = stream.ReadByte();
      if (b0 < 0) return null;

      var result = new Op();
      if (b0 >= 0 && b0 <= 11) return result.SetOperator(b0);
      if (b0 == 12)
      {
        // A two-byte escape operator is stored as the second byte times 256 plus 12.
        int b1 = b0 == 12 ? stream.ReadByte() : 0;
        return result.SetOperator(b1 << 8 | b0);
      }
      if (b0 >= 13 && b0 <= 27) return result.SetOperator(b0);
      if (b0 >= 29 && b0 <= 31) return result.SetOperator(b0);
      // For example byte 139 encodes 0, 32 encodes -107 and 246 encodes 107.
      if (b0 >= 32 && b0 <= 246) return result.SetInt(b0 - 139);
      // A byte read here that hits end of stream is -1, and that value goes into the result
      // unchecked.
      int b1_ = stream.ReadByte();
      if (b0 >= 247 && b0 <= 250)
      {
        // For example bytes 247 0 encode 108, and 250 255 encode 1131.
        result.SetInt(((b0 - 247) * 256) + b1_ + 108);
        return result;
      }
      if (b0 >= 251 && b0 <= 254)
      {
        result.SetInt((-((b0 - 251) * 256)) - b1_ - 108);
        return result;
      }
      int b2 = stream.ReadByte();
      if (b0 == 28)
      {
        // Sign extension comes from the sbyte cast, giving a 16-bit signed value. For example 28
        // 0xFF 0xFF gives -1.
        result.SetInt((sbyte)b1_ << 8 | b2);
        return result;
      }
      int b3 = stream.ReadByte();
      int b4 = stream.ReadByte();
      if (b0 == 255)
      {
        result.SetInt((sbyte)b1_ << 24 | b2 << 16 | b3 << 8 | b4);
        return result;
      }
      return result;
    }

    [DebuggerDisplay(@"\{ OpType = {OpType} Integer = {Integer} Command = {Command} \}")]
    public sealed class Op
    {
      public int Integer;
      public OpType OpType;

      public Op() { }

      public Op SetInt(int value) { Integer = value; OpType = OpType.Integer; return this; }
      public Op SetOperator(int value) { Integer = value; OpType = OpType.Operator; return this; }
      public OpCommand Command { get => (OpCommand)Integer; }
    }
  }

  #endregion

  #region Light Weight 3D

  internal sealed class TriangleSet : GeometryBase
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public TriangleSet() : base() => GeometryType = Exporters.PathObject.GeometryType.Triangles;

    /// <summary>
    /// Calculate normals from triangle vertices, and add them to the solid
    /// Preconditions:
    /// All geometry triangles and indices are defined.
    /// No normals are present.
    /// </summary>
    /// <param name="normAttr">The normals attributes (per mesh, per triangle, per vertex)</param>
    public override void GenerateNormals(NormalAttributes normAttr)
    {
      // An empty mesh, or an index count that is not a multiple of three, is left unchanged.
      if (Vertices.Count == 0 || Indices.Count == 0 || (Indices.Count % 3) != 0) { return; } // No triangles
      if (Normals.Count > 0) { return; } // No need to override existing normals

      if (normAttr == NormalAttributes.PerMesh)
      {
        // A per-mesh normal comes from the first triangle only, so it holds only for flat meshes.
        var normal = CalculateNormal(Vertices[Indices[0]], Vertices[Indices[1]], Vertices[Indices[2]]);
        AddUniformNormal(normal);
        return;
      }

      // Vertices that no triangle uses keep the default vector.
      var vertNormals = new Vector3D[Vertices.Count];
      for (int i = 0; i < Indices.Count; i += 3)
      {
        var normal = CalculateNormal(Vertices[Indices[i]], Vertices[Indices[i + 1]], Vertices[Indices[i + 2]]);
        // A vertex shared by several triangles keeps the normal of the last triangle that used it,
        // with no averaging.
        vertNormals[Indices[i]] = vertNormals[Indices[i + 1]] = vertNormals[Indices[i + 2]] = normal;
      }
      AddNormals(vertNormals, normAttr);
    }

    /// <summary>
    /// Calculate normals and tanget directions from the 3D positions and texture coordinates
    /// which have been added to the solid.
    /// Presumption: All positions, texcoords, and triangles have been added to the Solid
    /// No normals or tangent directions have been added
    /// </summary>
    /// <param name="normAttr">The granularity of normals (per mesh, per triangle, or per vertex)</param>
    public override void GenerateNormalsAndTangents(NormalAttributes normAttr, bool simpleTangents)
    {
      if (Vertices.Count == 0 || Indices.Count == 0 || (Indices.Count % 3) != 0) { return; } // No triangles
      if (Normals.Count > 0 || Tangents.Count > 0 || Bitangents.Count > 0) { return; } // No need to override existing normals or tangents

      if (normAttr == NormalAttributes.PerMesh)
      {
        CalculateNormalAndTangent(Vertices[Indices[0]], Vertices[Indices[1]], Vertices[Indices[2]], out var normal, out var tanA, out var tanB, simpleTangents);
        AddUniformNormal(normal);
        AddUniformTangents(tanA, tanB);
        return;
      }

      var vertNormals = new Vector3D[Vertices.Count];
      var tanAs = new Vector3D[Vertices.Count];
      var tanBs = new Vector3D[Vertices.Count];
      for (int i = 0; i < Indices.Count; i += 3)
      {
        CalculateNormalAndTangent(Vertices[Indices[i]], Vertices[Indices[i + 1]], Vertices[Indices[i + 2]], out var normal, out var tanA, out var tanB, simpleTangents);
        vertNormals[Indices[i]] = vertNormals[Indices[i + 1]] = vertNormals[Indices[i + 2]] = normal;
        tanAs[Indices[i]] = tanAs[Indices[i + 1]] = tanAs[Indices[i + 2]] = tanA;
        tanBs[Indices[i]] = tanBs[Indices[i + 1]] = tanBs[Indices[i + 2]] = tanB;
      }
      AddNormals(vertNormals, normAttr);
      AddTangents(tanAs, tanBs);
    }

    private Vector3D CalculateNormal(Vector3D pt0, Vector3D pt1, Vector3D pt2)
    {
      var vec0 = Vector3D.Subtract(in pt1, in pt0);
      var vec1 = Vector3D.Subtract(in pt2, in pt0);
      var cross = Vector3D.Cross(in vec0, in vec1);
      // A degenerate triangle gives a zero cross product, and its normalized result depends on
      // Vector3D.Normalize.
      cross.Normalize();
      return cross;
    }

    private void CalculateNormalAndTangent(Vector3D pt0, Vector3D pt1, Vector3D pt2, out Vector3D normal, out Vector3D tanA, out Vector3D tanB, bool simpleTangents)
    {
      normal = CalculateNormal(pt0, pt1, pt2);
      if (simpleTangents)
      {
        // Simple tangents use a fixed X axis whatever the triangle orientation.
        tanA = new Vector3D(1, 0, 0);
      }
      else // non-standard "hyper tangents"
      {
        tanA = Vector3D.Subtract(in pt1, in pt0);
        tanA.Normalize();
      }
      // The second tangent is perpendicular to the normal, but the first is perpendicular only
      // when the mesh lies in that plane.
      tanB = Vector3D.Cross(in normal, in tanA);
      tanB.Normalize();
    }
  }

  #endregion
}
