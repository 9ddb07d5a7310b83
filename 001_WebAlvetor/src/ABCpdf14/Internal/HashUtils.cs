/*
 * String and MD5 helpers for object hashes. Hash strings are space-separated components, built by
 * MakeHash and read back by GetHashComponent, and the MD5 overloads digest a stream or a byte
 * array.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
  using System.IO;
  using global::Org.BouncyCastle.Crypto.Digests;
  using System;

  /// <summary>
  /// A static class for Exporter helpers.
  /// </summary>
  internal static class HashUtils
  {
    /// <summary>
    /// Appends the current object's hash as a new component: "a", hash "b" and info "c" give "a
    /// b:c", or "a b" without info.
    /// </summary>
    public static string MakeHash(string objHash, HashableObject current, string objInfo)
    {
      if (objInfo == null)
        return objHash + ' ' + current.Hash;
      else
        return string.Format("{0} {1}:{2}", objHash, current.Hash, objInfo);
    }

    /// <summary>
    /// Returns the zero-based component at index only if the string has at least minCount
    /// components, otherwise null. For "a b c", index 1 gives "b", index 0 with minCount 3 gives
    /// "a", and minCount 4 gives null.
    /// </summary>
    public static string GetHashComponent(string hash, int index, int minCount)
    {
      int start = -1;
      int end = -1;
      int i = 0;
      while (true)
      {
        int j = hash.IndexOf(' ', i);
        if (j < 0)
        {
          if (minCount <= 1 && index <= 0)
          {
            if (start >= 0)
              return hash.Substring(start, end - start);
            return hash.Substring(i);
          }
          return null;
        }

        if (index <= 0)
        {
          if (start < 0)
          {
            start = i;
            end = j;
          }
          if (minCount <= 1)
            return hash.Substring(start, end - start);
        }
        else
          index--;
        if (minCount > 0)
          minCount--;
        i = j + 1;
      }
    }

    /// <summary>
    /// Reads from the stream's current position to its end in 1024-byte blocks; the final update
    /// passes zero bytes and adds nothing.
    /// </summary>
    public static byte[] HashMD5(Stream stream)
    {
      byte[] buffer = new byte[1024];
      MD5Digest hash = new MD5Digest();
      int read;
      do
      {
        read = stream.Read(buffer, 0, buffer.Length);
        hash.BlockUpdate(buffer, 0, read);
      }
      while (read > 0);
      byte[] result = new byte[hash.GetDigestSize()];
      hash.DoFinal(result, 0);
      return result;
    }

    public static byte[] HashMD5(byte[] data)
    {
      MD5Digest hash = new MD5Digest();
      hash.BlockUpdate(data, 0, data.Length);
      byte[] result = new byte[hash.GetDigestSize()];
      hash.DoFinal(result, 0);
      return result;
    }

  }
}
