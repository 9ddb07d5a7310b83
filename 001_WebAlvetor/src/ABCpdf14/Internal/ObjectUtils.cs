/*
 * Provides static helpers that sit between managed callers and the native PDF engine wrappers
 * (NFont, NAtom, NIndirectObject, NDoc, NPixMap). It reads character-code tables out of native
 * memory into sorted dictionaries and caches them in three static dictionaries, each guarded by a
 * lock on itself. It turns text into PDF literal or hex strings through those tables, copies
 * property bytes across pinned buffers, and passes atom lists and operator searches to native code
 * through callbacks that read and write raw data blocks. It also converts pixmaps into
 * System.Drawing bitmaps, calls native selectors and parses their '#'-prefixed replies, where a
 * null result means success and any other string is the error, and computes text-markup quad
 * points. LanguageInfo keeps a per-language copy of the GetEncoding tables.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Imaging = System.Drawing.Imaging;

namespace WebAlvetor.ABCpdf14.Internal
{
   internal static class ObjectUtils
   {
      /// <summary>
      /// What the engine answers for an item that is not a string: no string at all.
      /// </summary>
      internal static readonly string kNoString = null;

      /// <summary>
      /// Cache for GetEncoding, keyed by an optional "T" prefix (to-Unicode direction), then
      /// "Vertical" or "Horizontal", then the language name. The table that GetEncoding reads for
      /// its fallback is also stored here under a "T" key.
      /// </summary>
      private static Dictionary<string, IDictionary<char, char>> _encoding = new Dictionary<string, IDictionary<char, char>>();
      /// <summary>
      /// Cache for GetUcs4Encoding, keyed by orientation plus language, with int keys so that code
      /// points above 0xFFFF can be looked up.
      /// </summary>
      private static Dictionary<string, IDictionary<int, char>> _encodingUcs4 = new Dictionary<string, IDictionary<int, char>>();
      /// <summary>
      /// Cache for GetToUcs4Encoding, keyed like _encodingUcs4. It maps table indexes to widened
      /// 16-bit values.
      /// </summary>
      private static Dictionary<string, IDictionary<char, int>> _encodingToUcs4 = new Dictionary<string, IDictionary<char, int>>();

      #region Static
      /// <summary>
      /// The engine returns the literal text "&lt;null&gt;" for a missing value. The comparison is
      /// ordinal, and s must not be null because Equals is called on it.
      /// </summary>
      public static bool NullIsReturned(string s)
      {
         return s.Equals("<null>", StringComparison.Ordinal);
      }

      /// <summary>
      /// Turns the engine's "&lt;null&gt;" marker into a real null and returns every other string
      /// unchanged.
      /// </summary>
      public static string GetNullableString(string s)
      {
         return s.Equals("<null>", StringComparison.Ordinal) ? null : s;
      }

      /// <summary>
      /// Returns true only for a six-letter A–Z tag followed by '+', the PDF subset-name form.
      /// "ABCDEF+Name" passes. "abcdef+Name" fails on the lowercase letters, "ABCDEF" fails because
      /// it has fewer than seven characters, and null fails.
      /// </summary>
      public static bool FontNameIsSubset(string name)
      {
         if (name == null || name.Length < 7 || name[6] != '+')
            return false;

         for (int i = 0; i < 6; ++i)
            if (name[i] < 'A' || name[i] > 'Z')
               return false;

         return true;
      }

      /// <summary>
      /// Color space definitions written in PDF object syntax. The bracketed array forms carry
      /// their own parameters, so each string is a complete color space that can be parsed into an
      /// object, as GetBitmap does with "/DeviceGray" and "/DeviceRGB".
      /// </summary>
      public const string DeviceGrayCS = "/DeviceGray";
      public const string DeviceRGBCS = "/DeviceRGB";
      public const string DeviceCMYKCS = "/DeviceCMYK";
      public const string CalGrayCS = "[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]";
      public const string CalRGBCS = "[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]";
      public const string ICCBasedCS = "[/ICCBased null]";
      public const string LabCS = "[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]";
      public const string IndexedCS = "[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]";
      public const string PatternCS = "[/Pattern /DeviceRGB]";
      public const string SeparationCS = "[/Separation /None /DeviceCMYK null]";
      public const string DeviceNCS = "[/DeviceN [/None] /DeviceCMYK null]";

      /// <summary>
      /// Returns a cached code-to-code table for a language, orientation and direction. On a cache
      /// miss it reads len 16-bit entries from native memory and maps index i to entry i, skipping
      /// zero entries. When no to-CID table exists, it builds one by inverting the to-Unicode
      /// table. The lock covers both the lookup and the insert, so concurrent callers for the same
      /// key build the table only once.
      /// </summary>
      public static IDictionary<char, char> GetEncoding(string language, bool vertical, bool toUnicode)
      {
         IDictionary<char, char> retVal;

         LanguageType langType = LanguageType.Latin;
         // The parsed language type is used only to decide whether the Latin bullet entry is added
         // below.
         Enum.TryParse(language, out langType);

         // For example, toUnicode=true, vertical=false and "Latin" give the key
         // "THorizontalLatin". With toUnicode=false the key is "HorizontalLatin".
         string key = (toUnicode ? "T" : String.Empty) + (vertical ? "Vertical" : "Horizontal") + language;
         lock (_encoding)
         {
            if (_encoding.TryGetValue(key, out retVal) == false)
            {
               int i;

               IntPtr ptr = IntPtr.Zero;
               // len is a count of 16-bit entries at ptr, not a byte count. A value of zero or
               // less means the engine has no such table.
               int len = toUnicode ? NFont.GetToUnicodeEncoding(language, vertical, ref ptr) : NFont.GetToCIDEncoding(language, vertical, ref ptr);

               string swapKey = null;
               IDictionary<char, char> swapValue = null;
               // The fallback applies only to the to-CID direction. swapKey names the to-Unicode
               // table under the same orientation and language.
               if (len <= 0 && toUnicode == false)
               {
                  swapKey = "T" + key;
                  // If the to-Unicode table is already cached, len stays at zero or less, the read
                  // loop below does nothing and the cached table is inverted instead.
                  if (_encoding.TryGetValue(swapKey, out swapValue) == false)
                     len = NFont.GetToUnicodeEncoding(language, vertical, ref ptr);
               }

               retVal = new SortedDictionary<char, char>();
               int char_sz = Marshal.SizeOf(typeof(short));

               int current = 0;
               for (i = 0; i < len; i++)
               {
                  char ch = (char)SafeUtils.Marshal_ReadInt16(ptr, current);
                  // A zero entry means the code is unmapped. For example, an entry of 0x0041 at
                  // index 65 adds 'A' → 'A', while a zero at index 1 adds nothing.
                  if (ch != 0)
                     retVal.Add((char)i, ch);

                  current += char_sz;
               }

               if (swapKey != null)
               {
                  if (swapValue == null)
                  {
                     // The table just read is really the to-Unicode table. It is cached under
                     // swapKey so that a later toUnicode call finds it, and retVal is replaced
                     // with an empty dictionary that will hold the inverse.
                     swapValue = retVal;
                     _encoding[swapKey] = retVal;

                     retVal = new SortedDictionary<char, char>();
                  }

                  // Inverts value→key. SortedDictionary enumerates in ascending key order, so when
                  // two codes share a value the lower code wins. For example, if 0x20 and 0xA0
                  // both map to ' ', then ' ' maps back to 0x20.
                  foreach (KeyValuePair<char, char> kvp in swapValue)
                     if (!retVal.ContainsKey(kvp.Value))
                        retVal[kvp.Value] = kvp.Key;

                  // Latin inverse tables also map U+2022 (bullet) to byte 0x95, overwriting any
                  // entry the inversion made for it.
                  if (langType == LanguageType.Latin)
                     retVal['•'] = '\x95';
               }

               // The result is cached even when it is empty, so a language with no tables is not
               // queried again.
               _encoding[key] = retVal;
            }
         }

         return retVal;
      }

      /// <summary>
      /// Like GetEncoding for the to-CID direction, but with int keys so that supplementary code
      /// points can be mapped. When the engine has no to-CID table, it inverts GetToUcs4Encoding.
      /// That call takes the _encodingToUcs4 lock while _encodingUcs4 is held, so the locks are
      /// always taken in that order.
      /// </summary>
      public static IDictionary<int, char> GetUcs4Encoding(string language, bool vertical)
      {
         IDictionary<int, char> retVal;

         LanguageType langType = LanguageType.Latin;
         Enum.TryParse(language, out langType);

         string key = (vertical ? "Vertical" : "Horizontal") + language;
         lock (_encodingUcs4)
         {
            if (_encodingUcs4.TryGetValue(key, out retVal) == false)
            {
               IntPtr ptr = IntPtr.Zero;

               int len = NFont.GetToCIDEncoding(language, vertical, ref ptr);

               retVal = new SortedDictionary<int, char>();

               if (len <= 0)
               {
                  // The lowest code wins for duplicate values, as in GetEncoding, because the
                  // source dictionary is sorted.
                  foreach (KeyValuePair<char, int> kvp in GetToUcs4Encoding(language, vertical))
                     if (!retVal.ContainsKey(kvp.Value))
                        retVal[kvp.Value] = kvp.Key;

                  // Adds the same Latin bullet mapping as GetEncoding, keyed by the code point
                  // 0x2022.
                  if (langType == LanguageType.Latin)
                     retVal[0x2022] = '\x95';
               }
               else
               {
                  int char_sz = Marshal.SizeOf(typeof(short));

                  int current = 0;
                  // Each non-zero 16-bit entry i becomes key i. Zero entries are unmapped.
                  for (int i = 0; i < len; i++)
                  {
                     char ch = (char)SafeUtils.Marshal_ReadInt16(ptr, current);
                     if (ch != 0)
                        retVal.Add(i, ch);

                     current += char_sz;
                  }
               }

               _encodingUcs4[key] = retVal;
            }
         }

         return retVal;
      }

      /// <summary>
      /// Reads the engine's to-Unicode table into a code→int map, keyed by table index. Values are
      /// widened rather than kept as char so that the inverse in GetUcs4Encoding can use them as
      /// int keys.
      /// </summary>
      public static IDictionary<char, int> GetToUcs4Encoding(string language, bool vertical)
      {
         IDictionary<char, int> retVal;

         string key = (vertical ? "Vertical" : "Horizontal") + language;
         lock (_encodingToUcs4)
         {
            if (_encodingToUcs4.TryGetValue(key, out retVal) == false)
            {
               int i, ch;
               IntPtr ptr = IntPtr.Zero;

               int len = NFont.GetToUnicodeEncoding(language, vertical, ref ptr);

               retVal = new SortedDictionary<char, int>();

               int char_sz = Marshal.SizeOf(typeof(short));

               int current = 0;
               for (i = 0; i < len; i++)
               {
                  // Casting through ushort keeps values from 0x8000 to 0xFFFF positive. For
                  // example, 0xFFFD is read as the short -3 and becomes 65533, not -3.
                  ch = (ushort)SafeUtils.Marshal_ReadInt16(ptr, current);
                  if (ch != 0)
                     retVal.Add((char)i, ch);

                  current += char_sz;
               }

               _encodingToUcs4[key] = retVal;
            }
         }

         return retVal;
      }
      #endregion

      #region EncodeIntoPdfString
      /// <summary>
      /// Appends one character using the PDF literal-string escapes. Control characters with a
      /// named escape use it, and '(', ')' and '\' get a backslash. Anything else outside the
      /// ranges written as-is becomes a three-digit octal escape, and characters whose octal form
      /// is longer than three digits (above 0x1FF) become fallback.
      /// </summary>
      private static void EncodeIntoPdfString_HandleChar(char ch, char fallback, StringBuilder builder)
      {
         switch (ch)
         {
            case '\n':
               builder.Append(@"\n");
               return;
            case '\r':
               builder.Append(@"\r");
               return;
            case '\t':
               builder.Append(@"\t");
               return;
            case '\b':
               builder.Append(@"\b");
               return;
            case '\f':
               builder.Append(@"\f");
               return;
            case '(':
            case ')':
            case '\\':
               builder.Append('\\');
               builder.Append(ch);
               return;
            default:
               // Printable ASCII and 0xA1 to 0xFF are written as-is, apart from the soft hyphen
               // 0xAD.
               if ((ch >= ' ' && ch <= '~') || (ch >= '\xA1' && ch <= '\xFF' && ch != '\xAD'))
               {
                  builder.Append(ch);
                  return;
               }

               // For example, 0x07 gives "7", which is padded to "\007". 0xAD gives "255", written
               // as "\255". 0x2022 gives "20042", which is too long, so fallback is written.
               string octal_rep = Convert.ToString((int)ch, 8);
               if (octal_rep.Length > 3)
               {
                  builder.Append(fallback);
                  return;
               }

               builder.Append('\\');
               if (octal_rep.Length < 3)
                  builder.Append('0', 3 - octal_rep.Length);
               builder.Append(octal_rep);

               return;
         }
      }

      /// <summary>
      /// Writes text as a parenthesised PDF literal string, mapping each UTF-16 unit through
      /// encoding first. With a null encoding the characters pass straight through. Characters
      /// missing from the table become '?'. The same builder is returned so that calls can be
      /// chained.
      /// </summary>
      public static StringBuilder EncodeIntoPdfString(string text, IDictionary<char, char> encoding, StringBuilder builder)
      {
         builder.Append('(');

         for (int i = 0; i < text.Length; i++)
         {
            char ch = text[i];
            // TryGetValue overwrites ch with '\0' on a miss, which is why '?' has to be assigned
            // explicitly.
            if (encoding != null && !encoding.TryGetValue(ch, out ch))
               ch = '?';

            EncodeIntoPdfString_HandleChar(ch, '?', builder);
         }

         builder.Append(')');

         return builder;
      }

      /// <summary>
      /// Like the char overload, but a valid surrogate pair is combined into one code point before
      /// lookup. A lone surrogate is looked up as its own 16-bit value. Without an encoding, any
      /// code point above 0xFFFF becomes '?'. For example, U+1F600 (two UTF-16 units) produces a
      /// single '?', not two.
      /// </summary>
      public static StringBuilder EncodeIntoPdfString(string text, IDictionary<int, char> encoding, StringBuilder builder)
      {
         builder.Append('(');

         for (int i = 0; i < text.Length; )
         {
            // The i + 1 < Length test keeps IsSurrogatePair from reading past the end when the
            // last unit is a high surrogate.
            bool _32bit = (i + 1 < text.Length && char.IsSurrogatePair(text, i));
            int code = _32bit ? char.ConvertToUtf32(text, i) : text[i];

            char ch;
            if (encoding == null)
            {
               int v;
               if (code < 0 || code > 65535)
                  v = '?';
               else
                  v = (ushort)code;
               ch = (char)v;
            }
            else if (!encoding.TryGetValue(code, out ch))
               ch = '?';

            EncodeIntoPdfString_HandleChar(ch, '?', builder);
            // Advances past both units of a pair so that the low surrogate is not encoded a second
            // time.
            i += _32bit ? 2 : 1;
         }

         builder.Append(')');

         return builder;
      }
      #endregion

      #region EncodeIntoPdfHexString
      /// <summary>
      /// Writes text as a PDF hex string, with each mapped character as four uppercase hex digits.
      /// For example, 'A' gives "0041", so "AB" becomes "&lt;00410042&gt;". A null encoding passes
      /// characters unchanged, and unmapped ones become '?' (003F).
      /// </summary>
      public static StringBuilder EncodeIntoPdfHexString(string text, IDictionary<char, char> encoding, StringBuilder builder)
      {
         builder.Append('<');

         for (int i = 0; i < text.Length; i++)
         {
            char ch = text[i];
            if (encoding != null && !encoding.TryGetValue(ch, out ch))
               ch = '?';

            builder.Append(((int)ch).ToString("X4"));
         }

         builder.Append('>');

         return builder;
      }

      /// <summary>
      /// Hex variant with int keys. Unlike the other overloads it looks up every code point in
      /// encoding, so encoding must not be null. Unmapped code points are written as 003F.
      /// </summary>
      public static StringBuilder EncodeIntoPdfHexString(string text, IDictionary<int, char> encoding, StringBuilder builder)
      {
         builder.Append('<');

         for (int i = 0; i < text.Length; )
         {
            // A valid surrogate pair is read as one code point, as in EncodeIntoPdfString.
            bool _32bit = (i + 1 < text.Length && char.IsSurrogatePair(text, i));
            int code = _32bit ? char.ConvertToUtf32(text, i) : text[i];

            if (!encoding.TryGetValue(code, out char ch))
               ch = '?';

            builder.Append(((int)ch).ToString("X4"));
            i += _32bit ? 2 : 1;
         }

         builder.Append('>');

         return builder;
      }
      #endregion

      #region CopyContentStreamToBytes
      /// <summary>
      /// Copies count characters of s, starting at streamIndex, into data starting at index. Only
      /// the low byte of each character is kept, because content strings carry one byte per char.
      /// For example, U+00E9 becomes 0xE9. The only range checks are the array and string indexers,
      /// which throw.
      /// </summary>
      public static void CopyContentStreamToBytes(string s, int streamIndex, byte[] data, int index, int count)
      {
         int limit = streamIndex + count;
         while (streamIndex < limit)
         {
            data[index] = (byte)s[streamIndex];
            index++;
            streamIndex++;
         }
      }

      /// <summary>
      /// Converts a whole one-byte-per-char string to bytes, truncating each character to its low 8
      /// bits.
      /// </summary>
      public static byte[] ContentStreamToBytes(string s)
      {
         byte[] retVal = new byte[s.Length];
         for (int i = 0; i < retVal.Length; i++)
            retVal[i] = (byte)s[i];

         return retVal;
      }

      /// <summary>
      /// Same conversion as the string overload, reading directly from the builder without building
      /// an intermediate string.
      /// </summary>
      public static byte[] ContentStreamToBytes(StringBuilder builder)
      {
         byte[] retVal = new byte[builder.Length];
         for (int i = 0; i < retVal.Length; i++)
            retVal[i] = (byte)builder[i];

         return retVal;
      }
      #endregion

      #region GetSet...PropData
      /// <summary>
      /// Sends count bytes from data[index] to a native property. A null or empty range clears the
      /// property by passing a zero pointer and length. For example, index 2 and count 3 on a
      /// 5-byte array pass a pointer to data[2] with length 3.
      /// </summary>
      public static void SetPropData(NIndirectObject obj, int type, int typeIndex, byte[] data, int index, int count)
      {
         if (index < 0)
            throw new ArgumentOutOfRangeException("index", index, "Non-negative number required.");
         // A null array counts as length 0, so null is accepted only with count 0. Any positive
         // count with null data throws here.
         if (count < 0 || index + count > (data == null ? 0 : data.Length))
            throw new ArgumentException("Invalid offset length", "count");

         if (data == null || count <= 0 || index >= data.Length)
         {
            obj.set_PropData(type, typeIndex, IntPtr.Zero, 0);
            return;
         }

         GCHandle pinHandle = new GCHandle();
         try
         {
            // Pinning keeps the GC from moving the array while native code holds its address. The
            // pin is released in finally, so the engine must not keep the pointer after
            // set_PropData returns.
            pinHandle = SafeUtils.GCHandle_Alloc(data, GCHandleType.Pinned);
            IntPtr ptr = SafeUtils.GCHandle_AddrOfPinnedObject(ref pinHandle);
            obj.set_PropData(type, typeIndex, IntPtr.Add(ptr, index), Math.Min(count, data.Length - index));
         }
         finally
         {
            if (pinHandle.IsAllocated)
               SafeUtils.GCHandle_Free(ref pinHandle);
         }
      }

      /// <summary>
      /// Pointer overload. A zero pointer or a non-positive count is normalised to (Zero, 0), so
      /// native code never receives a non-zero pointer with a zero length.
      /// </summary>
      public static void SetPropData(NIndirectObject obj, int type, int typeIndex, IntPtr data, int count)
      {
         if (data == IntPtr.Zero || count <= 0)
         {
            count = 0;
            data = IntPtr.Zero;
         }
         obj.set_PropData(type, typeIndex, data, count);
      }

      /// <summary>
      /// Reads a native property into outData at index. With a null outData, a new array of index +
      /// len bytes is returned, with the first index bytes left zero. With a count, at most count
      /// bytes are copied, and the part of [index, index+count) that is not filled is zeroed. With
      /// no count and a supplied array, the whole value is copied and must fit.
      /// </summary>
      public static byte[] GetPropData(NIndirectObject obj, int type, int typeIndex, byte[] outData, int index, int? count = null)
      {
         if (outData != null)
         {
            // A supplied array with count zero or less is returned untouched, without querying the
            // engine.
            if (count != null && count <= 0)
               return outData;
            if (index < 0)
               throw new ArgumentOutOfRangeException("index", index, "Non-negative number required.");
            if (count != null && (index + count > outData.Length))
               throw new ArgumentException("Invalid offset length", "count");
         }

         IntPtr ptr = IntPtr.Zero;
         int len = 0;
         obj.get_PropData(type, typeIndex, out ptr, out len);

         try
         {
            if (len < 0)
               len = 0;

            if (len <= 0 || ptr == IntPtr.Zero)
            {
               if (outData == null)
                  outData = new byte[len];
               else if (count != null)
                  Array.Clear(outData, index, (int)count);
            }
            else
            {
               // For example, len 10, count 4, index 2 copies 4 bytes into positions 2 to 5. If
               // len is 3 and count is 4, 3 bytes are copied and position 5 is cleared.
               if (count != null && len > count)
                  len = (int)count;

               if (outData == null)
                  outData = new byte[index + len];
               else if (count != null && count > len)
                  Array.Clear(outData, index + len, (int)count - len);

               SafeUtils.Marshal_Copy(ptr, outData, index, len);
            }

            return outData;
         }
         catch (PDFException)
         {
            throw;
         }
         catch (Exception e)
         {
            throw PDFException.Transcode(e, true);
         }
         finally
         {
            // The native buffer is freed on every path once the copy has finished or failed.
            NIndirectObject.FreeData(ptr);
         }
      }

      //trims bytes at start and end
      public static byte[] GetPropData(NAtom obj, int type, int index, int trimStartBytes, int trimEndBytes)
      {
         // Returns the property bytes with trimStartBytes removed from the front and trimEndBytes
         // from the back. For example, len 10 with trims 1 and 2 returns 7 bytes taken from offset
         // 1. It returns null when the engine reports a negative length, and an empty array when
         // the data is no longer than the total trim.
         if (trimStartBytes < 0 || trimEndBytes < 0)
           throw PDFException.Create("Trim values must be non-negative");

         int trimBytes = trimStartBytes + trimEndBytes;
         IntPtr ptr = IntPtr.Zero;
         int len = 0;
         obj.get_PropData(type, index, out ptr, out len);

         if (len < 0)
            return null;

         try
         {
            if (len <= trimBytes || ptr == IntPtr.Zero)
               return new byte[0];
            else
            {
               byte[] retVal = new byte[len - trimBytes];
               SafeUtils.Marshal_Copy(WebAlvetor.FlashEngine.StaticMath.Offset(ptr, trimStartBytes), retVal, 0, len - trimBytes);
               return retVal;
            }
         }
         catch (PDFException)
         {
            throw;
         }
         catch (Exception e)
         {
            throw PDFException.Transcode(e, true);
         }
         finally
         {
            NAtom.FreeData(ptr);
         }
      }
      #endregion

      #region GetListData helpers
      //allows the method to work for plain lists or ArrayAtom based lists

      public static NAtomData GetAtomListData<AtomT, ArrayAtomT>(IArrayAtomList<AtomT, ArrayAtomT> list, NAtom item, out int index, int itemsPerLine, bool isContentStream, bool inBrackets)
        where AtomT : INPtrCapsule<NAtom>
        where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT>
      {
         // Passes the list's read-side array atom, seen as a plain IList, to the overload below,
         // which then recognises it as ArrayAtomT and takes the direct native path.
         return GetAtomListData<AtomT, ArrayAtomT>((IList<AtomT>)list.ArrayAtomForRead, item, out index, itemsPerLine, isContentStream, inBrackets);
      }

      /// <summary>
      /// Serialises list items into native atom data. flags carries bit 2 for content-stream output
      /// and bit 4 for bracketed output. item.P is passed as the initial outList, and if native
      /// code leaves it unchanged, the returned NAtomData has a zero pointer. index stays -1 unless
      /// the native call sets it.
      /// </summary>
      public static NAtomData GetAtomListData<AtomT, ArrayAtomT>(IList<AtomT> list, NAtom item, out int index, int itemsPerLine, bool isContentStream, bool inBrackets)
        where AtomT : INPtrCapsule<NAtom>
        where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT>
      {
         IntPtr outList = item.P;
         int outCount = 0;
         index = -1;

         // Byte offsets into the native callback block are built from these sizes, so the layout
         // follows the process bitness.
         int ptrs = Marshal.SizeOf(typeof(IntPtr));
         int ints = Marshal.SizeOf(typeof(int));

         int flags = (isContentStream ? 2 : 0) | (inBrackets ? 4 : 0);

         IArrayAtomList<AtomT, ArrayAtomT> array_atom_list = list as IArrayAtomList<AtomT, ArrayAtomT>;
         if (array_atom_list != null || list is ArrayAtomT)
         {
            // Array atoms already hold their items natively, so the engine reads them directly
            // without a callback.
            ArrayAtomT array_atom = array_atom_list != null ? array_atom_list.ArrayAtomForRead : (ArrayAtomT)list;

            array_atom.NPtr.GetArrayData(flags, 0, list.Count, itemsPerLine, ref outList, ref outCount, ref index);
            // Keeps the wrapper reachable until the native call has finished, so that it cannot be
            // collected while its pointer is in use.
            GC.KeepAlive(array_atom);
         }
         else
         {
            // Plain lists are supplied on demand. The engine calls this delegate with a block that
            // holds an output array pointer at offset ptrs, a start index at 2*ptrs and a count at
            // 2*ptrs+ints. For example, on 64-bit these offsets are 8, 16 and 20.
            NAtom.GetListData(list.Count, delegate(GFunc cb, IntPtr data)
            {
               if (data == IntPtr.Zero || cb.IsNull)
                  return;

               IntPtr outList, p1; int inIndex, inCount;

               outList = SafeUtils.Marshal_ReadIntPtr(data, ptrs);
               inIndex = SafeUtils.Marshal_ReadInt32(data, ptrs * 2);
               inCount = SafeUtils.Marshal_ReadInt32(data, ptrs * 2 + ints);

               // Bad requests are dropped silently: a null output array, a start outside the list,
               // or a count that is not positive.
               if (outList == IntPtr.Zero || inIndex < 0 || inIndex >= list.Count || inCount <= 0)
                  return;

               int i = 0;
               p1 = outList;
               // Writes each requested item's native pointer. For example, a request for 5 items
               // from index 8 on a 10-item list writes 2 pointers.
               while (i < inCount && inIndex + i < list.Count)
               {
                  SafeUtils.Marshal_WriteIntPtr(p1, 0, list[inIndex + i].NPtr.P);
                  i++;
                  p1 = IntPtr.Add(p1, ptrs);
               }

               // Clears the output-array slot and, if fewer items were written than requested,
               // stores the real count (2 in the example) before forwarding the block to the
               // engine's callback.
               SafeUtils.Marshal_WriteIntPtr(data, ptrs, IntPtr.Zero);
               if (i != inCount)
                  SafeUtils.Marshal_WriteInt32(data, ptrs * 2 + ints, i);

               NDoc.GenericCallback(cb, data);
            }, IntPtr.Zero, flags, itemsPerLine, ref outList, ref outCount, ref index);

            GC.KeepAlive(list);
         }

         return new NAtomData(outList == item.P ? IntPtr.Zero : outList, outCount);
      }
      #endregion

      #region FindOpAtoms
      /// <summary>
      /// Asks the engine for operator counts and parses the reply, which has the form
      /// count,op,count,op. For example, "3,Tj,1,cm" gives (Tj,3) and (cm,1). matches is sent
      /// joined with ", ", or as null to request all operators. An empty reply gives an empty list,
      /// and a final segment with no comma throws IndexOutOfRangeException.
      /// </summary>
      public static IList<Tuple<string, int>> FindOpAtoms(NAtom arr, IEnumerable<string> matches = null)
      {
         string s = arr.get_NamedString(AtomMethod.OpAtoms, (matches as string[]) is string[] array ? String.Join(", ", array)
                                               : matches == null ? null : String.Join(", ", matches));
         List<Tuple<string, int>> list = new List<Tuple<string, int>>();

         int i, next;
         for (i = 0; i < s.Length; i = next)
         {
            int q = s.IndexOf(',', i);
            if (q < 0)
               throw new IndexOutOfRangeException();

            int e = s.IndexOf(',', q + 1);
            if (e < 0)
               e = s.Length;
            int atom_count;
            Utilities.TryParseInt32(s.AsSpan(i, q - i), out atom_count);
            list.Add(new Tuple<string, int>(s.Substring(q + 1, e - (q + 1)), atom_count));
            // Steps past the comma that ends the operator name. At the end of the string, next
            // equals Length and the loop stops.
            next = (e < s.Length ? e + 1 : e); //skip comma
         }

         return list;
      }

      /// <summary>
      /// Same parsing as FindOpAtoms, but it builds WTuple entries and has no default for matches.
      /// </summary>
      public static IList<WTuple<string, int>> FindOpAtomsW(NAtom arr, IEnumerable<string> matches)
      {
         string s = arr.get_NamedString(AtomMethod.OpAtoms, (matches as string[]) is string[] array ? String.Join(", ", array)
                                               : matches == null ? null : String.Join(", ", matches));
         List<WTuple<string, int>> list = new List<WTuple<string, int>>();

         int i, next;
         for (i = 0; i < s.Length; i = next)
         {
            int q = s.IndexOf(',', i);
            if (q < 0)
               throw new IndexOutOfRangeException();

            int e = s.IndexOf(',', q + 1);
            if (e < 0)
               e = s.Length;
            Utilities.TryParseInt32(s.AsSpan(i, q - i), out int atom_count);
            string op_str = s.Substring(q + 1, e - (q + 1));
            list.Add(new WTuple<string, int>(op_str, atom_count));
            next = (e < s.Length ? e + 1 : e); //skip comma
         }

         return list;
      }

      public static IList<WTuple<string, int>> FindOpAtomsW<AtomT, ArrayAtomT>(IArrayAtomList<AtomT, ArrayAtomT> list, IEnumerable<string> matches)
          where AtomT : INPtrCapsule<NAtom>
          where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT>
      {
         // Unwraps to the read-side array atom so that the generic overload takes the direct array
         // path.
         return FindOpAtomsW<AtomT, ArrayAtomT>((IList<AtomT>)list.ArrayAtomForRead, matches);
      }

      /// <summary>
      /// Searches the items for operators through a native callback and collects (name, count)
      /// pairs. Array atoms are searched natively in place. Plain lists must also supply item
      /// pointers on request, using the same scheme as GetAtomListData. The callback appends to
      /// retVal, and the list is returned after the native call returns.
      /// </summary>
      public static IList<WTuple<string, int>> FindOpAtomsW<AtomT, ArrayAtomT>(IList<AtomT> list, IEnumerable<string> matches)
          where AtomT : INPtrCapsule<NAtom>
          where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT>
      {
         string matchString = (matches as string[]) is string[] array ? String.Join(", ", array)
                  : matches == null ? null : String.Join(", ", matches);

         List<WTuple<string, int>> retVal = new List<WTuple<string, int>>();

         int ptrs = Marshal.SizeOf(typeof(IntPtr));
         int ints = Marshal.SizeOf(typeof(Int32));

         IArrayAtomList<AtomT, ArrayAtomT> array_atom_list = list as IArrayAtomList<AtomT, ArrayAtomT>;
         bool arrayAtomList = (array_atom_list != null || list is ArrayAtomT);

         // Block layout: a match-array pointer at ptrs and a match count at 2*ptrs. For plain
         // lists there is also an output array at 2*ptrs+ints, a start index at 3*ptrs+ints and a
         // count at 3*ptrs+2*ints. On 64-bit these offsets are 8, 16, 20, 28 and 32.
         OperationCallbackDelegate cb = delegate (GFunc cb2, IntPtr data)
         {
            // For array atoms the forwarding callback is not needed, so a null cb2 is accepted and
            // only the matches are read.
            if (data == IntPtr.Zero || (!arrayAtomList && cb2.IsNull))
               return;

            int outCount, inIndex, inCount;
            int outMatchCount = SafeUtils.Marshal_ReadInt32(data, ptrs * 2);
            if (outMatchCount > 0)
            {
               IntPtr matchPtr = SafeUtils.Marshal_ReadIntPtr(data, ptrs);
               if (matchPtr == IntPtr.Zero)
                  outMatchCount = 0;

               outCount = 0;

               int pos = 0;
               // Each match is two pointer-sized slots: a UTF-8 name pointer, then the count
               // stored as a pointer-sized integer, so each step moves pos by 2*ptrs. A null match
               // array reads nothing.
               while (outCount < outMatchCount)
               {
                  IntPtr ptr = SafeUtils.Marshal_ReadIntPtr(matchPtr, pos);

                  retVal.Add(new WTuple<string, int>(Utilities.PtrToStringUTF8(ptr), SafeUtils.Marshal_ReadIntPtr(matchPtr, pos + ptrs).ToInt32()));
                  outCount++;
                  pos += ptrs * 2;
               }
            }

            if (!arrayAtomList)
            {
               int outCount2 = SafeUtils.Marshal_ReadInt32(data, ptrs * 3 + ints * 2);
               if (outCount2 > 0)
               {
                  IntPtr outList = SafeUtils.Marshal_ReadIntPtr(data, ptrs * 2 + ints), outPtr;

                  inIndex = SafeUtils.Marshal_ReadInt32(data, ptrs * 3 + ints);
                  inCount = outCount2;
                  outCount = outCount2;

                  // Item requests outside the list, or with no output array, end the callback
                  // without forwarding.
                  if (outList == IntPtr.Zero || inIndex < 0 || inIndex >= list.Count)
                     return;

                  int i = 0;
                  outPtr = outList;
                  while (i < inCount && inIndex + i < list.Count)
                  {
                     SafeUtils.Marshal_WriteIntPtr(outPtr, 0, list[inIndex + i].NPtr.P);

                     i++;
                     outPtr = IntPtr.Add(outPtr, ptrs);
                  }

                  SafeUtils.Marshal_WriteIntPtr(data, ptrs * 2, IntPtr.Zero);
                  // If the list ran out before the requested count, the real number written is
                  // stored back before the engine's callback runs.
                  if (i != outCount2)
                     SafeUtils.Marshal_WriteInt32(data, ptrs * 3 + ints * 2, i);

                  NDoc.GenericCallback(cb2, data);
               }
            }
         };

         if (arrayAtomList)
         {
            ArrayAtomT array_atom = array_atom_list != null ? array_atom_list.ArrayAtomForRead : (ArrayAtomT)list;

            array_atom.NPtr.FindArrayOpAtoms(0, list.Count, cb, IntPtr.Zero, matchString);

            GC.KeepAlive(array_atom);
         }
         else
         {
            NAtom.FindListOpAtoms(list.Count, cb, IntPtr.Zero, matchString);

            GC.KeepAlive(list);
         }

         return retVal;
      }
      #endregion

      #region Recolor
      /// <summary>
      /// Converts a pixmap to another color space. It returns without doing anything when the
      /// current space is natively the same object, refuses image masks, and adds newSpace to the
      /// soup if it is missing. It then sends a selector such as "r12,1,1" (space ID 12, intent 1,
      /// preserveK) built with invariant formatting.
      /// </summary>
      public static void Recolor(NPixMap pixmap, NSoup soup, NDoc doc, NIndirectObject newSpace, int intent, bool preserveK = false)
      {
         NIndirectObject old = default(NIndirectObject);
         try
         {
            old = XUtils.GetObject(soup, pixmap.ColorSpaceID, false, null);

            if (NIndirectObject.NativeSame(newSpace, old))
               return;

            if (pixmap.ImageMask)
               throw PDFException.Create("Colorspace of image mask cannot be changed");

            if (!soup.Contains(newSpace))
               soup.Add(newSpace);
         }
         finally
         {
            // The looked-up wrapper for the old space is deleted even on the early return, because
            // return inside try still runs finally.
            if (!old.IsNull)
               old.Delete();
         }

         var ci = NumberFormatInfo.InvariantInfo;
         string selString = "r" + newSpace.ID.ToString(ci) + ","
                  + intent.ToString(ci) + "," + (preserveK ? "1" : "0");

         pixmap.InvokeSelector(doc, selString);
      }
      #endregion

      #region Font
      /// <summary>
      /// A composite font is one whose Subtype is Type0, as defined in PDF.
      /// </summary>
      public static bool FontObjIsComposite(NIndirectObject obj)
      {
         return obj.GetInfo("Subtype", null) == "Type0";
      }

      /// <summary>
      /// Returns the DescendantID when it is present and non-zero, otherwise the font's own ID.
      /// Simple fonts therefore act as their own descendant.
      /// </summary>
      public static int GetFontObjDescendent(NIndirectObject obj)
      {
         int id;
         Utilities.TryParseInt32(obj.GetInfo("DescendantID", null), out id);

         return id != 0 ? id : obj.ID;
      }

      /// <summary>
      /// Reads Flags from the descendant, or from the font itself, given the fallback above. The
      /// default flags are returned only when that ID is 0.
      /// </summary>
      public static ABCpdf14.Objects.FontObject.FontFlags GetFontObjFlags(NDoc doc, NIndirectObject obj)
      {
         int id = GetFontObjDescendent(obj);
         return id != 0 ? (ABCpdf14.Objects.FontObject.FontFlags)doc.GetInfoInt(id, "Flags", null) : default(ABCpdf14.Objects.FontObject.FontFlags);
      }

      /// <summary>
      /// Only composite fonts can be vertical. An Encoding name ending in "Horizontal" or
      /// "Vertical" decides the result. Otherwise WMode 1 means vertical, and any other or
      /// unparsable value means horizontal.
      /// </summary>
      public static bool FontObjIsVertical(NIndirectObject obj)
      {
         if (!FontObjIsComposite(obj))
            return false;

         string enc = obj.GetInfo("Encoding", null);
         if (enc.Length > 0)
         {
            if (enc.EndsWith("Horizontal", StringComparison.InvariantCulture))
               return false;
            else if (enc.EndsWith("Vertical", StringComparison.InvariantCulture))
               return true;
         }

         int wm;
         Utilities.TryParseInt32(obj.GetInfo("WMode", null), out wm);
         return wm == 1;
      }

      public static int GetFontObjEmbeddedFont(NDoc doc, NIndirectObject obj)
      {
         int offset = GetFontObjDescendent(obj);
         // fileId here is the ID of the descendant's font descriptor. The embedded stream is then
         // looked up under FontFile, FontFile2 and FontFile3 in that order.
         int fileId = offset == 0 ? 0 : doc.GetInfoInt(offset, "FontDescriptorID", null);

         // A zero return means that there is no descendant descriptor or that none of the three
         // font-file entries is present.
         if (fileId == 0)
            return 0;

         int embedId = 0;
         if (embedId == 0)
            embedId = doc.GetInfoInt(fileId, "FontFile", null);

         if (embedId == 0)
            embedId = doc.GetInfoInt(fileId, "FontFile2", null);

         if (embedId == 0)
            embedId = doc.GetInfoInt(fileId, "FontFile3", null);

         return embedId;
      }
      #endregion

      #region GetBitmap
      /// <summary>
      /// Renders a pixmap into a new Bitmap without changing the original: a clone is added to the
      /// soup, converted, read and then removed. Grays keep 1, 4 or 8 bits per pixel and are shown
      /// through a gray palette. Any other color space is resampled to 8 bits, recolored to
      /// DeviceRGB and reordered to BGR. The caller owns the returned bitmap.
      /// </summary>
      public static System.Drawing.Bitmap GetBitmap(NPixMap pixmap, NSoup soup, NDoc doc)
      {
         NPixMap image = default(NPixMap);
         NIndirectObject grayCS = default(NIndirectObject);
         try
         {
            if (!pixmap.ImageMask)
            {
               image = pixmap.Clone();
               soup.Add(image.Obj);
            }
            else
            {
               // Image masks are turned into ordinary one-channel gray images: Decode is cleared,
               // ImageMask is set to 0 and the color space becomes DeviceGray. A 1-bit mask can
               // then map to 1bpp indexed.
               if (pixmap.Components != 1)
                  throw PDFException.Create("Image masks must be single channel");

               image = pixmap.Clone();
               soup.Add(image.Obj);

               NIndirectObject old = default(NIndirectObject);
               try
               {
                  doc.SetInfo(image.ID, "Decode", String.Empty);
                  doc.SetInfo(image.ID, "ImageMask", "0");

                  old = XUtils.GetObject(soup, image.ColorSpaceID, false, null);
                  grayCS = NIndirectObject.NewFromString("/DeviceGray");
                  if (!NIndirectObject.NativeSame(grayCS, old))
                  {
                     soup.Add(grayCS);
                     image.SetColorSpaceID(grayCS.ID);
                  }
               }
               finally
               {
                  if (!old.IsNull)
                     old.Delete();

                  // The gray space wrapper is released here, so the variable can be reused for the
                  // RGB space in the color branch and still be freed once in the outer finally.
                  if (!grayCS.IsNull)
                  {
                     grayCS.Delete();
                     grayCS = default(NIndirectObject);
                  }
               }
            }

            image.Realize(doc);

            NStreamObject move = image.StreamObj;
            // The stream must be decompressed in place so that GetData returns raw samples that
            // can be copied row by row.
            if (!move.Decompress())
               throw new ArgumentException("Unsupported Image Type");

            Imaging.PixelFormat pf;
            byte[] retData;

            Objects.ColorSpaceType cs = (Objects.ColorSpaceType)image.ColorSpaceType;
            if (cs == Objects.ColorSpaceType.DeviceGray || cs == Objects.ColorSpaceType.CalGray)
            {
               switch (image.BitsPerComponent)
               {
                  case 1: pf = Imaging.PixelFormat.Format1bppIndexed; break;
                  // GDI+ has no 2bpp format, so 2-bit gray is resampled to 4 bits. Depths other
                  // than 1, 2, 4 and 8 are resampled to 8.
                  case 2: image.Resample(doc, 4); pf = Imaging.PixelFormat.Format4bppIndexed; break;
                  case 4: pf = Imaging.PixelFormat.Format4bppIndexed; break;
                  case 8: pf = Imaging.PixelFormat.Format8bppIndexed; break;
                  default: image.Resample(doc, 8); pf = Imaging.PixelFormat.Format8bppIndexed; break;
               }

               retData = move.GetData();
            }
            else
            {
               // Intent -1 is passed to Recolor, so the selector reads, for example, "r12,-1,0".
               image.Resample(doc, 8);

               grayCS = NIndirectObject.NewFromString("/DeviceRGB");
               Recolor(image, soup, doc, grayCS, -1);

               retData = move.GetData();

               // Format24bppRgb stores pixels in B,G,R byte order, so the first and third bytes of
               // each triple are swapped. The bound Length-3 processes only complete triples.
               for (int i = 0, l = retData.Length - 3; i <= l; i += 3)
               {
                  byte tmp = retData[i];
                  retData[i] = retData[i + 2];
                  retData[i + 2] = tmp;
               }

               pf = Imaging.PixelFormat.Format24bppRgb;
            }

            int width = image.Width, height = image.Height;
            // Width, components and bit depth are read after resampling and recoloring, so they
            // describe the converted data. For example, RGB gives 3 components at 8 bits.
            int comps = image.Components, bitDepth = image.BitsPerComponent;

            System.Drawing.Bitmap retVal = null;
            Imaging.BitmapData bmpData = null;
            try
            {
               retVal = new System.Drawing.Bitmap(width, height, pf);
               // Indexed formats get gray ramps: 1bpp maps 0 to black and 1 to white, 4bpp uses
               // levels i*16 (0 to 240), and 8bpp uses i for i.
               if ((pf & Imaging.PixelFormat.Indexed) != 0)
               {
                  var palette = retVal.Palette;
                  switch (pf)
                  {
                     case Imaging.PixelFormat.Format1bppIndexed:
                        palette.Entries[0] = System.Drawing.Color.Black;
                        palette.Entries[1] = System.Drawing.Color.White;
                        break;
                     case Imaging.PixelFormat.Format4bppIndexed:
                        for (int i = 0; i < 0x10; ++i)
                           palette.Entries[i] = System.Drawing.Color.FromArgb(i * 0x10, i * 0x10, i * 0x10);
                        break;
                     case Imaging.PixelFormat.Format8bppIndexed:
                        for (int i = 0; i < 0x100; ++i)
                           palette.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
                        break;
                  }

                  // Bitmap.Palette returns a copy, so the edited palette has to be assigned back
                  // before it takes effect.
                  retVal.Palette = palette;
               }

               System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, width, height);
               bmpData = retVal.LockBits(rect, Imaging.ImageLockMode.WriteOnly, pf);
               int index = 0;
               long scan0 = bmpData.Scan0.ToInt64();
               // Source rows are packed to whole bytes, while GDI+ rows are padded to the stride.
               // For example, width 10 at 1 bit gives (10+7)/8 = 2 bytes into a 4-byte stride, and
               // RGB width 10 gives 30 bytes into a 32-byte stride.
               int copyWidth = (width * comps * bitDepth + 0x7) / 0x8;
               int stride = bmpData.Stride;
               for (int i = 0; i < height; ++i)
               {
                  SafeUtils.Marshal_Copy(retData, index, new IntPtr(scan0), copyWidth);
                  index += copyWidth;
                  scan0 += stride;
               }
            }
            finally
            {
               // UnlockBits runs even if a copy fails, so the bitmap is never left locked.
               if (bmpData != null)
                  retVal.UnlockBits(bmpData);
            }

            return retVal;
         }
         finally
         {
            if (!grayCS.IsNull)
               grayCS.Delete();

            if (!image.IsNull)
            {
               // The clone was added to the soup only for the conversion. It is removed before
               // deletion so the soup keeps no entry for a deleted object.
               if (soup.Contains(image.Obj))
                  soup.Remove(image.ID);

               image.Delete();
            }
         }
      }
      #endregion

      #region RenderPattern...
      /// <summary>
      /// Renders a pattern to 8-bit RGB by sending an "&amp;"-prefixed selector of native addresses
      /// and invariant-formatted numbers. The color values are pinned and passed as an address plus
      /// a count. A null or empty color array sends a zero address and count 0. The pin is freed
      /// after the call, so the address is valid only during it.
      /// </summary>
      public static string RenderPatternRGB8(NIndirectObject page, int flags, NAtom resourceDict, int intent,
         NAtom colorSpace, double[] color, NIndirectObject patternObj, NAtom patternAtom, double dpiX, double dpiY, NRect rect,
           out int outWidth, out int outHeight, out bool outHasAlpha,
           out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable)
      {
         GCHandle pinHandle = new GCHandle();
         try
         {
            if (color != null && color.Length > 0)
               pinHandle = SafeUtils.GCHandle_Alloc(color, GCHandleType.Pinned);

            string selString = String.Format(NumberFormatInfo.InvariantInfo, "&{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
               resourceDict.AddressString, intent, colorSpace.AddressString,
               Utilities.GetAddressString(!pinHandle.IsAllocated ? IntPtr.Zero : SafeUtils.GCHandle_AddrOfPinnedObject(ref pinHandle)),
               color == null ? 0 : color.Length,
               patternObj.AddressString, patternAtom.AddressString, dpiX, dpiY, rect.AddressString);

            return ResolveRGB8Result(page.InvokeMethod(ObjectMethod.RenderPatternRGB8, 0, flags, selString), "RenderPatternRGB8", out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
         }
         finally
         {
            if (pinHandle.IsAllocated)
               SafeUtils.GCHandle_Free(ref pinHandle);
         }
      }

      /// <summary>
      /// Same as RenderPatternRGB8 for a shading, with no color operand, and the reply is parsed by
      /// the same routine.
      /// </summary>
      public static string RenderShadingRGB8(NIndirectObject page, int flags, NAtom resourceDict, int intent,
         NIndirectObject shadingObj, NAtom shadingAtom, double dpiX, double dpiY, NRect rect,
         out int outWidth, out int outHeight, out bool outHasAlpha,
         out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable)
      {
         string selString = String.Format(NumberFormatInfo.InvariantInfo, "&{0},{1},{2},{3},{4},{5},{6}",
            resourceDict.AddressString, intent, shadingObj.AddressString, shadingAtom.AddressString, dpiX, dpiY, rect.AddressString);

         return ResolveRGB8Result(page.InvokeMethod(ObjectMethod.RenderShadingRGB8, 0, flags, selString), "RenderShadingRGB8", out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
      }

      /// <summary>
      /// Parses a render reply. Null yields wrongMethod and a reply without '#' is returned as the
      /// error. Characters 3 and 4 are the alpha and delete-table flags ('0' or '1'). A token up to
      /// the next space is skipped, then width, height, data address, table address and table
      /// maximum follow, separated by spaces. For example, "#xy10 640 480 A T 255" gives alpha
      /// true, width 640, height 480 and table maximum 255. Null means success.
      /// </summary>
      private static string ResolveRGB8Result(string s, string wrongMethod,
         out int outWidth, out int outHeight, out bool outHasAlpha,
         out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable)
      {
         // Outputs are zeroed first. Fields parsed before a later failure keep their parsed
         // values.
         outWidth = 0;
         outHeight = 0;
         outHasAlpha = false;
         outData = IntPtr.Zero;
         outTable = IntPtr.Zero;
         outTableMax = 0;
         outDeleteTable = false;

         if (s == null)
            return wrongMethod;
         if (!s.StartsWith("#", StringComparison.Ordinal))
            return s;

         // Seven characters is the minimum length that can hold the '#', the two following
         // characters, both flags and a separator.
         if (s.Length < 7)
            return wrongMethod;

         int i = 3, p;
         if (s[i] == '1')
            outHasAlpha = true;
         else if (s[i] != '0')
            return wrongMethod;

         i++;
         if (s[i] == '1')
            outDeleteTable = true;
         else if (s[i] != '0')
            return wrongMethod;

         p = s.IndexOf(' ', i += 1);
         if (p < i || p + 1 >= s.Length)
            return wrongMethod;
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.TryParseInt32(s.Substring(i, p - i), out outWidth))
            return wrongMethod;
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.TryParseInt32(s.Substring(i, p - i), out outHeight))
            return wrongMethod;
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.ParseAddress(s, i, p - i, out outData))
            return wrongMethod;
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.ParseAddress(s, i, p - i, out outTable))
            return wrongMethod;
         i = p + 1;

         // The last field runs to the next space or to the end of the string.
         p = s.IndexOf(' ', i);
         if (p <= i)
             p = s.Length;
         if (!Utilities.TryParseInt32(s.Substring(i, p - i), out outTableMax))
            return wrongMethod;

         return null;
      }

      /// <summary>
      /// Adds an image and then, if a mask is given and the add succeeded, attaches it. An add
      /// error returns 0. A mask error is reported in outErr, but the image ID is still returned.
      /// </summary>
      public static int AddImage(NDoc doc, NImage image, bool transparent, bool noCompress, bool pixmapOnly, NImage? mask, bool invert, out string outErr)
      {
         outErr = null;
         int retVal = AddImage(doc, image, transparent, noCompress, pixmapOnly, out outErr);
         if (outErr != null)
            return 0;

         if (retVal != 0 && mask.HasValue)
            SetMask(doc, retVal, mask.Value, invert, out outErr);

         return retVal;
      }

      public static int AddImage(NDoc doc, NImage image, bool transparent, bool noCompress, bool pixmapOnly, out string outErr)
      {
         outErr = null;
         return doc.AddImageObj(image, transparent, noCompress, pixmapOnly, out outErr);
      }

      /// <summary>
      /// Adds the mask as an uncompressed pixmap-only image, then opens the document through
      /// ReincarnatedDoc to get managed objects. The mask becomes 8-bit grayscale with JPEG
      /// compression at quality 75, and Decode [1 0] inverts it when asked. The image's pixmap, or
      /// the pixmap inside an image layer, then gets a Mask entry pointing at it. Any exception
      /// becomes outErr with a result of 0. On success the mask ID is returned.
      /// </summary>
      public static int SetMask(NDoc doc, int imageId, NImage mask, bool invert, out string outErr)
      {
         outErr = null;
         try
         {
            using (ReincarnatedDoc recast = new ReincarnatedDoc())
            {
               int maskId = doc.AddImageObj(mask, false, true, true, out outErr);
               // Here an empty message also counts as success, unlike the null check in AddImage.
               if (!String.IsNullOrEmpty(outErr))
                  return 0;

               recast.Reincarnate(doc, null);
               Objects.PixMap maskPM = (Objects.PixMap)recast.ObjectSoup[maskId];
               maskPM.ToGrayscale();
               if (maskPM.BitsPerComponent != 8)
                  maskPM.Resample(8);

               if (maskPM.Compression != Objects.CompressionType.Jpeg)
                  maskPM.CompressJpeg(75);

               if (invert)
                  doc.SetInfo(maskPM.ID, "Decode", "[1 0]");

               Objects.IndirectObject io = recast.ObjectSoup[imageId];
               Objects.ImageLayer layer = io as Objects.ImageLayer;
               Objects.PixMap pm = layer != null ? layer.PixMap : io as Objects.PixMap;
               if (pm == null)
                  throw new Exception("Couldn't set mask");

               recast.SetInfo(pm.ID, "Mask", maskPM.ID);

               return maskPM.ID;
            }
         }
         catch (Exception e)
         {
            outErr = e.Message;
         }

         return 0;
      }
      #endregion

      #region Read...(FromStream)
      /// <summary>
      /// Asks the engine to read the next item from a buffer of length bytes starting at pos. The
      /// selector is callback,address,length,pos. pos is advanced from the reply. When the reply
      /// carries a non-zero object index, this overload returns incorrectValue in place of the
      /// parsed result.
      /// </summary>
      public static string ReadFromStream(PdfValidator validator, string incorrectValue, NIndirectObject page,
         int method, int flags, IntPtr data, uint length, ref uint pos,
         out IntPtr outV)
      {
         ManagedResource.ManagedResourceManager.InvokeDelegate invokeCB = validator == null ? null : validator.InvokeDelegate;
         string selString = String.Format("{0},{1},{2},{3}", 
            Utilities.GetFuncPtrString(invokeCB), Utilities.GetAddressString(data), length, pos);

         string s = page.InvokeMethod(method, 0, flags, selString);
         // Keeps the validator delegate alive until the native call returns, because only its
         // function pointer was passed.
         GC.KeepAlive(invokeCB);
         int _outV;
         string retVal = ResolveResult(s, incorrectValue, ref pos, out outV, out _outV);

         if (_outV == 0)
            return retVal;

         return incorrectValue;
      }

      /// <summary>
      /// Object-list variant. The array of native pointers is pinned and passed as address plus
      /// element count, and outObjIndex reports which entry the read reached. The pin is released
      /// before the reply is parsed, so the engine must not keep the address.
      /// </summary>
      public static string ReadFromStream(PdfValidator validator, string incorrectValue, NIndirectObject page,
         int method, int flags, IntPtr[] objList, ref uint pos,
         out IntPtr outV, out int outObjIndex)
      {
         ManagedResource.ManagedResourceManager.InvokeDelegate invokeCB = validator == null ? null : validator.InvokeDelegate;

         string s;

         GCHandle pinHandle = new GCHandle();
         try
         {
            pinHandle = SafeUtils.GCHandle_Alloc(objList, GCHandleType.Pinned);

            string selString = String.Format("{0},{1},{2},{3}", 
               Utilities.GetFuncPtrString(invokeCB), Utilities.GetAddressString(SafeUtils.GCHandle_AddrOfPinnedObject(ref pinHandle)), objList.Length, pos);

            s = page.InvokeMethod(method, 0, flags, selString);
            GC.KeepAlive(invokeCB);
         }
         finally
         {
            if (pinHandle.IsAllocated)
               SafeUtils.GCHandle_Free(ref pinHandle);
         }

         return ResolveResult(s, incorrectValue, ref pos, out outV, out outObjIndex);
      }

      /// <summary>
      /// Parses a read reply. Null yields incorrectValue and a reply without '#' is returned as the
      /// error. From index 3 come the value address, the object index and the new position,
      /// separated by spaces. For example, "#xyA 2 128" gives address A, index 2 and pos 128. Null
      /// means success.
      /// </summary>
      private static string ResolveResult(string s, string incorrectValue, ref uint pos,
         out IntPtr outV, out int outObjIndex)
      {
         outV = IntPtr.Zero;
         outObjIndex = 0;

         if (s == null)
            return incorrectValue;
         if (!s.StartsWith("#", StringComparison.Ordinal))
            return s;

         int i, p;
         i = 3;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.ParseAddress(s, i, p - i, out outV))
            return incorrectValue;

         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.TryParseInt32(s.Substring(i, p - i), out outObjIndex))
            return incorrectValue;

         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i)
            p = s.Length;
         if (!Utilities.TryParseUInt32(s.Substring(i, p - i), out pos))
            return incorrectValue;

         return null;
      }
      #endregion

      #region GetRGB8
      /// <summary>
      /// Asks the engine to convert a pixmap to 8-bit RGB, optionally against a fill color, whose
      /// R, G and B are appended to the selector. The reply carries four flags at characters 3 to 6
      /// (mask, alpha, delete data, delete table) followed by the same fields as the render
      /// replies. For example, "#xy1010 640 480 A T 255" means mask, no alpha, delete data and keep
      /// the table. Malformed replies return "GetRGBD".
      /// </summary>
      public static string GetRGB8(NIndirectObject page, NColorPipeMap pipeMap, NIndirectObject pixmap, int flags, int intent, WebAlvetor.FlashEngine.Argb? fillColor,
         out int outWidth, out int outHeight, out bool outIsMask, out bool outHasAlpha, out IntPtr outData,
         out IntPtr outTable, out int outTableMax, out bool outDeleteData, out bool outDeleteTable)
      {
         string selString;

         if (fillColor != null)
            selString = String.Format(NumberFormatInfo.InvariantInfo, "&{0},{1},{2},{3},{4},{5}",
               page.AddressString, pipeMap.AddressString, intent, fillColor.Value.R, fillColor.Value.G, fillColor.Value.B);
         else
            selString = String.Format(NumberFormatInfo.InvariantInfo, "&{0},{1},{2}",
              page.AddressString, pipeMap.AddressString, intent);

         string s = pixmap.InvokeMethod(ObjectMethod.GetRgb8, 0, flags, selString);

         outWidth = 0;
         outHeight = 0;
         outIsMask = false;
         outHasAlpha = false;
         outData = IntPtr.Zero;
         outTable = IntPtr.Zero;
         outTableMax = 0;
         outDeleteData = false;
         outDeleteTable = false;

         if (s == null)
            return "GetRGBD";
         if (!s.StartsWith("#", StringComparison.Ordinal))
            return s;

         // Nine characters is the minimum that can hold the '#', the two following characters,
         // four flags and a separator.
         if (s.Length < 9)
            return "GetRGBD";

         int i = 3, p;
         if (s[i] == '1')
            outIsMask = true;
         else if (s[i] != '0')
            return "GetRGBD";

         i++;
         if (s[i] == '1')
            outHasAlpha = true;
         else if (s[i] != '0')
            return "GetRGBD";

         i++;
         if (s[i] == '1')
            outDeleteData = true;
         else if (s[i] != '0')
            return "GetRGBD";

         i++;
         if (s[i] == '1')
            outDeleteTable = true;
         else if (s[i] != '0')
            return "GetRGBD";

         p = s.IndexOf(' ', i += 1);
         if (p < i || p + 1 >= s.Length)
            return "GetRGBD";
         i = p + 1;


         p = s.IndexOf(' ', i);
         if (p < i || p + 1 >= s.Length || !Utilities.TryParseInt32(s.Substring(i, p - i), out outWidth))
            return "GetRGBD";
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p < i || p + 1 >= s.Length || !Utilities.TryParseInt32(s.Substring(i, p - i), out outHeight))
            return "GetRGBD";
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.ParseAddress(s, i, p - i, out outData))
            return "GetRGBD";
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i || p + 1 >= s.Length || !Utilities.ParseAddress(s, i, p - i, out outTable))
            return "GetRGBD";
         i = p + 1;

         p = s.IndexOf(' ', i);
         if (p <= i)
            p = s.Length;
         if (!Utilities.TryParseInt32(s.Substring(i, p - i), out outTableMax))
            return "GetRGBD";

         return null;
      }
      #endregion

      #region SetRect
      public static void SetRect(NIndirectObject layer, double x, double y, double w, double h)
      {
         // Converts origin plus size into the PDF "left bottom right top" form with invariant
         // formatting. For example, x=10, y=20, w=100, h=50 gives "10 20 110 70".
         layer.set_PropString(ObjectMethod.Rect, 0, String.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3}", x, y, x + w, y + h));
      }
      #endregion

      #region ToQuadPoints
      /// <summary>
      /// Returns eight numbers, the corner pairs in the order top-left, top-right, bottom-left,
      /// bottom-right. The rectangle is changed only when the Rect flag is set, and the page
      /// rotation is kept only when NoRotate is also set; otherwise it is treated as 0. Rotation
      /// rewrites the ref arguments in place. The Adobe flag adds per-markup offsets to the
      /// returned points.
      /// </summary>
      public static double[] ToQuadPoints(ref double left, ref double bottom, ref double right, ref double top, int pageRotate, TextMarkupTypeT markupType, TextMarkupAdjustT adjust)
      {
         if ((adjust & TextMarkupAdjustT.Rect) != 0)
         {
            if ((adjust & TextMarkupAdjustT.NoRotate) == 0)
               pageRotate = 0;

            double adj1, adj2;
            // C# remainder keeps the sign, so -90 and 270 share a case and 450 acts as 90. Angles
            // that are not multiples of 90 fall to the default case.
            switch (pageRotate % 360)
            {
               case 90:
               case -270:
                  {
                     // For example, left=0, bottom=0, right=100, top=20 gives tmp1=20 and
                     // tmp2=100, then right=20, top=0, bottom=-100. With Adobe Highlight,
                     // adj1=23.57 and adj2=29.82.
                     double tmp1 = top - bottom, tmp2 = right - left;
                     right = left + tmp1;
                     top = bottom;
                     bottom = bottom - tmp2;

                     if ((adjust & TextMarkupAdjustT.Adobe) != 0)
                     {
                        switch (markupType)
                        {
                           case TextMarkupTypeT.Highlight:
                              adj1 = tmp2 * 2357 / 10000;
                              adj2 = tmp2 * 2982 / 10000;
                              break;
                           case TextMarkupTypeT.Underline:
                           case TextMarkupTypeT.StrikeOut:
                              adj1 = tmp2 * 2357 / 10000;
                              adj2 = tmp2 * 3607 / 10000;
                              break;
                           case TextMarkupTypeT.Squiggly:
                              adj1 = tmp2 * 2357 / 10000;
                              adj2 = tmp2 * 2482 / 10000 + 1;
                              break;
                           default:
                              adj1 = 0;
                              adj2 = 0;
                              break;
                        }
                        return new double[]
                     {
                        left + adj1,  top - adj2,
                        right + adj1, top - adj2,
                        left + adj1,  bottom - adj2,
                        right + adj1, bottom - adj2
                     };
                     }
                  }
                  break;
               case -90:
               case 270:
                  {
                     // For example, left=0, bottom=0, right=100, top=20 becomes left=100,
                     // right=120, bottom=-80, with top still 20. Here the offsets are added rather
                     // than subtracted.
                     double tmp1 = top - bottom, tmp2 = right - left;
                     left = right;
                     right = right + tmp1;
                     bottom = top - tmp2;

                     if ((adjust & TextMarkupAdjustT.Adobe) != 0)
                     {
                        switch (markupType)
                        {
                           case TextMarkupTypeT.Highlight:
                              adj1 = tmp2 * 2982 / 10000;
                              adj2 = tmp2 * 2357 / 10000;
                              break;
                           case TextMarkupTypeT.Underline:
                           case TextMarkupTypeT.StrikeOut:
                              adj1 = tmp2 * 3607 / 10000;
                              adj2 = tmp2 * 2357 / 10000;
                              break;
                           case TextMarkupTypeT.Squiggly:
                              adj1 = tmp2 * 2357 / 10000 + 1;
                              adj2 = tmp2 * 2482 / 10000;
                              break;
                           default:
                              adj1 = 0;
                              adj2 = 0;
                              break;
                        }
                        return new double[]
                     {
                        left + adj1,  top + adj2,
                        right + adj1, top + adj2,
                        left + adj1,  bottom + adj2,
                        right + adj1, bottom + adj2
                     };
                     }
                  }
                  break;
               case 180:
               case -180:
                  {
                     // For example, left=0, bottom=0, right=100, top=20 becomes left=100,
                     // right=200, top=0, bottom=-20. Adobe Highlight then gives adj1=10.678 and
                     // adj2=1.25.
                     double tmp1 = right - left, tmp2 = top - bottom;
                     left = right;
                     right = right + tmp1;
                     top = bottom;
                     bottom = bottom - tmp2;

                     if ((adjust & TextMarkupAdjustT.Adobe) != 0)
                     {
                        switch (markupType)
                        {
                           case TextMarkupTypeT.Highlight:
                              adj1 = tmp2 * 5339 / 10000;
                              adj2 = tmp2 / 16;
                              break;
                           case TextMarkupTypeT.Underline:
                           case TextMarkupTypeT.StrikeOut:
                              adj1 = tmp2 * 5964 / 10000;
                              adj2 = tmp2 / 8;
                              break;
                           case TextMarkupTypeT.Squiggly:
                              adj1 = tmp2 * 4839 / 10000 + 1;
                              adj2 = 1;
                              break;
                           default:
                              adj1 = 0;
                              adj2 = 0;
                              break;
                        }
                        return new double[]
                     {
                        left + adj1,  top - adj2,
                        right + adj1, top - adj2,
                        left + adj1,  bottom - adj2,
                        right + adj1, bottom - adj2
                     };
                     }
                  }
                  break;
               default:
                  // Unrotated Squiggly shifts left by one eightieth of the height. For example, a
                  // height of 20 gives a shift of 0.25.
                  if ((adjust & TextMarkupAdjustT.Adobe) != 0 && markupType == TextMarkupTypeT.Squiggly)
                  {
                     adj1 = (top - bottom) / 80;
                     return new double[]
                     {
                        left - adj1,  top,
                        right - adj1, top,
                        left - adj1,  bottom,
                        right - adj1, bottom
                     };
                  }
                  break;
            }
         }

         // Reached when no Adobe offset applies. It returns the corners of the rectangle as it
         // stands, including any rotation remapping done above.
         return new double[]
         {
            left,  top,
            right, top,
            left,  bottom,
            right, bottom
         };
      }
      #endregion

      #region LanguageInfo
      /// <summary>
      /// Caches, per language, the four GetEncoding tables and, for each table, the first run of
      /// codes that map to themselves.
      /// </summary>
      public sealed class LanguageInfo
      {
         private static readonly List<LanguageInfo> _languages;
         private LanguageType _language;

         static LanguageInfo()
         {
            // One instance per enum value, in Enum.GetValues order (ascending value).
            // GetLanguageInfo indexes this list by the numeric value, so the values must run 0, 1,
            // 2, … with no gaps.
            _languages = new List<LanguageInfo>();
            foreach (object value in Enum.GetValues(typeof(LanguageType)))
            {
               LanguageInfo info = new LanguageInfo();
               info._language = (LanguageType)value;
               _languages.Add(info);
            }
         }

         /// <summary>
         /// Slot = vertical*2 + toUnicode: 0 is horizontal to-CID, 1 is horizontal to-Unicode, 2 is
         /// vertical to-CID and 3 is vertical to-Unicode.
         /// </summary>
         private IDictionary<char, char>[] _encodings = new IDictionary<char, char>[4];
         /// <summary>
         /// Range is a struct, so a slot with no identity run stays at Start=0, End=0.
         /// </summary>
         private Range[] _identities = new Range[4];

         public LanguageInfo()
         {
         }

         public static LanguageInfo GetLanguageInfo(LanguageType language)
         {
            return _languages[(int)language];
         }

         /// <summary>
         /// Fetches the table once per slot from the shared cache, then scans codes 0 to Count for
         /// the first run where code == value. For example, if 0x20 to 0x7E map to themselves and
         /// 0x7F does not, the range is 0x20 to 0x7E. The scan stops at the end of the first run.
         /// </summary>
         public IDictionary<char, char> GetEncoding(bool vertical, bool toUnicode)
         {
            int slot = (vertical ? 1 : 0) * 2 + (toUnicode ? 1 : 0);
            if (_encodings[slot] == null)
            {
               _encodings[slot] = ObjectUtils.GetEncoding(_language.ToString(), vertical, toUnicode);

               bool inRange = false;
               for (int i = 0; i < _encodings[slot].Count + 1; i++)
               {
                  char ch;
                  bool identity = _encodings[slot].TryGetValue((char)i, out ch) && i == ch;
                  if (identity && !inRange)
                  {
                     _identities[slot].Start = i;
                     _identities[slot].End = i;
                     inRange = true;
                  }
                  else if (!identity && inRange)
                  {
                     _identities[slot].End = i - 1;
                     break;
                  }
               }
            }

            return _encodings[slot];
         }

         /// <summary>
         /// Computes the encoding first if needed, because the identity range is filled in only as
         /// a side effect of GetEncoding.
         /// </summary>
         public Range GetIdentity(bool vertical, bool toUnicode)
         {
            int slot = (vertical ? 1 : 0) * 2 + (toUnicode ? 1 : 0);
            if (_encodings[slot] == null)
               GetEncoding(vertical, toUnicode);

            return _identities[slot];
         }

         /// <summary>
         /// An inclusive range of codes: both Start and End belong to the run.
         /// </summary>
         public struct Range
         {
            public int Start;
            public int End;
         }
      }
      #endregion
   }
}
