/*
 * Static helpers that sit between managed code and the native PDF object layer. They build cached
 * character-encoding tables from native font data, encode text as PDF literal or hex strings, and
 * copy content streams to bytes. They also move property data to and from native buffers, convert
 * images to GDI+ bitmaps, and parse the text replies of native method calls. Three lock-guarded
 * dictionaries cache the encoding tables, and GetEncoding can fill or reuse the to-Unicode entry
 * that a later call with toUnicode set returns. The reply parsers return null on success, return
 * the reply itself when it lacks the "&R&" prefix, and return a fixed error string when a field is
 * malformed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal static class ObjectUtils
	{
		/// <summary>
		/// Colour space definitions in PDF object syntax. GetBitmap uses the DeviceGray and
		/// DeviceRGB names to force masks to gray and other images to RGB.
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
		/// Tests for the PDF subset-font prefix of exactly six uppercase ASCII letters followed by
		/// '+'. For example, "ABCDEF+Arial" passes, while "ABCdEF+Arial" and "ABCDE+Arial" fail.
		/// </summary>
		public static bool FontNameIsSubset(string name)
		{
			if (name == null || name.Length < 7 || name[6] != '+')
			{
				return false;
			}
			for (int i = 0; i < 6; i++)
			{
				if (name[i] < 'A' || name[i] > 'Z')
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Keyed by an optional "toU+" prefix, a horizontal or vertical marker, and the encoding
		/// name. All access happens under a lock on this dictionary, so callers on any thread share
		/// one table per key.
		/// </summary>
		private static Dictionary<string, IDictionary<char, char>> encodingCache = new Dictionary<string, IDictionary<char, char>>();
		public static IDictionary<char, char> GetEncoding(string encoding, bool vertical, bool toUnicode)
		{
			IDictionary<char, char> dictionary;
			string str;
			int num;
			string key;
			int num2;
			IDictionary<char, char> dictionary2;
			char char2;
			LanguageType langType = LanguageType.Latin;
			// If the parse fails, TryParse overwrites langType with the enum's default value, so
			// the Latin initialiser does not survive a failed parse.
			Enum.TryParse<LanguageType>(encoding, out langType);
			key = (toUnicode ? "toU+" : string.Empty) + (vertical ? "+allV2+" : "+allH2+") + encoding;
			lock (encodingCache)
			{
				if (!encodingCache.TryGetValue(key, out dictionary))
				{
					IntPtr data = IntPtr.Zero;
					// The native call fills data with a 16-bit array indexed by character code and
					// returns its element count. A count of zero or less means no mapping is
					// available.
					num2 = (toUnicode ? NFont.GetToUnicodeEncoding(encoding, vertical, ref data) : NFont.GetToCIDEncoding(encoding, vertical, ref data));
					str = null;
					dictionary2 = null;
					// When no to-CID table exists, the map is built by inverting the to-Unicode
					// table instead. str equals the key that GetEncoding(encoding, vertical, true)
					// would use, so that cached table is shared rather than rebuilt.
					if (num2 <= 0 && !toUnicode)
					{
						str = "toU+" + key;
						if (!encodingCache.TryGetValue(str, out dictionary2))
						{
							num2 = NFont.GetToUnicodeEncoding(encoding, vertical, ref data);
						}
					}
					dictionary = new SortedDictionary<char, char>();
					int num3 = Marshal.SizeOf(typeof(short));
					int item = 0;
					// Each array index becomes a key and each nonzero 16-bit value its mapped
					// char; zero entries are treated as unmapped and skipped. With a count of 3
					// and values {0, 0x41, 0x42}, the result is {1→'A', 2→'B'}.
					for (num = 0; num < num2; num++)
					{
						char2 = (char)SafeUtils.Marshal_ReadInt16(data, item);
						if (char2 != '\0')
						{
							dictionary.Add((char)num, char2);
						}
						item += num3;
					}
					// In the fallback case, the table just read is the to-Unicode table. It is
					// cached under str and swapped out so that dictionary can become its inverse.
					if (str != null)
					{
						if (dictionary2 == null)
						{
							dictionary2 = dictionary;
							encodingCache[str] = dictionary;
							dictionary = new SortedDictionary<char, char>();
						}
						// Inverts Unicode→code. A SortedDictionary enumerates in ascending key
						// order, so when two codes share one Unicode value, the lowest code wins.
						foreach (KeyValuePair<char, char> item2 in dictionary2)
						{
							if (!dictionary.ContainsKey(item2.Value))
							{
								dictionary[item2.Value] = item2.Key;
							}
						}
						if (langType == LanguageType.Latin)
						{
							dictionary['•'] = '\u0095';
						}
					}
					encodingCache[key] = dictionary;
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Maps character codes to chars, keyed by a vertical or horizontal marker and the encoding
		/// name. It is guarded by its own lock.
		/// </summary>
		private static Dictionary<string, IDictionary<int, char>> ucs4EncodingCache = new Dictionary<string, IDictionary<int, char>>();
		public static IDictionary<int, char> GetUcs4Encoding(string encoding, bool vertical)
		{
			IDictionary<int, char> dictionary;
			int num3;
			string key;
			int num2;
			char char2;
			LanguageType langType = LanguageType.Latin;
			Enum.TryParse<LanguageType>(encoding, out langType);
			key = (vertical ? "+allV2+" : "+allH2+") + encoding;
			lock (ucs4EncodingCache)
			{
				if (!ucs4EncodingCache.TryGetValue(key, out dictionary))
				{
					IntPtr data = IntPtr.Zero;
					num2 = NFont.GetToCIDEncoding(encoding, vertical, ref data);
					dictionary = new SortedDictionary<int, char>();
					// Without a native to-CID table, the result is the inverse of
					// GetToUcs4Encoding, which maps Unicode code points back to codes. This lock
					// is held while that method takes its own lock on a different cache.
					if (num2 <= 0)
					{
						foreach (KeyValuePair<char, int> item in GetToUcs4Encoding(encoding, vertical))
						{
							if (!dictionary.ContainsKey(item.Value))
							{
								dictionary[item.Value] = item.Key;
							}
						}
						if (langType == LanguageType.Latin)
						{
							dictionary['•'] = '\u0095';
						}
					}
					else
					{
						int num4 = Marshal.SizeOf(typeof(short));
						int item2 = 0;
						// Same layout as in GetEncoding: the index is the code and nonzero 16-bit
						// values are the mapped chars.
						for (num3 = 0; num3 != num2; num3++)
						{
							char2 = (char)SafeUtils.Marshal_ReadInt16(data, item2);
							if (char2 != '\0')
							{
								dictionary.Add(num3, char2);
							}
							item2 += num4;
						}
					}
					ucs4EncodingCache[key] = dictionary;
				}
			}
			return dictionary;
		}

		private static Dictionary<string, IDictionary<char, int>> toUcs4EncodingCache = new Dictionary<string, IDictionary<char, int>>();
		/// <summary>
		/// Returns the native to-Unicode table as char→int, cached per vertical flag and encoding
		/// name. Values never exceed 0xFFFF because each one comes from a 16-bit entry.
		/// </summary>
		public static IDictionary<char, int> GetToUcs4Encoding(string encoding, bool vertical)
		{
			int num;
			IDictionary<char, int> dictionary;
			string key = (vertical ? "+allV2+" : "+allH2+") + encoding;
			lock (toUcs4EncodingCache)
			{
				if (!toUcs4EncodingCache.TryGetValue(key, out dictionary))
				{
					ushort num2;
					IntPtr data = IntPtr.Zero;
					int num3 = NFont.GetToUnicodeEncoding(encoding, vertical, ref data);
					dictionary = new SortedDictionary<char, int>();
					int num5 = Marshal.SizeOf(typeof(short));
					int item = 0;
					for (num = 0; num < num3; num++)
					{
						// Reading through ushort keeps values at 0x8000 and above positive when
						// widened to int. For example, 0xFFFD read as a short is -3 but is stored
						// as 65533.
						num2 = (ushort)SafeUtils.Marshal_ReadInt16(data, item);
						if (num2 != 0)
						{
							dictionary.Add((char)num, (int)num2);
						}
						item += num5;
					}
					toUcs4EncodingCache[key] = dictionary;
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Appends one char as it must appear inside a PDF literal string. Standard control escapes
		/// use a backslash letter, delimiters and backslash are backslash-prefixed, and printable
		/// chars pass through unchanged.
		/// </summary>
		private static void AppendEscapedChar(char val, char q, StringBuilder sb)
		{
			switch (val)
			{
				case '\n':
					sb.Append("\\n");
					return;
				case '\r':
					sb.Append("\\r");
					return;
				case '\t':
					sb.Append("\\t");
					return;
				case '\b':
					sb.Append("\\b");
					return;
				case '\f':
					sb.Append("\\f");
					return;
				case '(':
				case ')':
				case '\\':
					sb.Append('\\');
					sb.Append(val);
					return;
			}

			//printable ASCII
			if ((val >= 32 && val <= 126) || (val >= 161 && val != 173))
			{
				sb.Append(val);
				return;
			}

			// Writes a three-digit octal escape, left-padded with zeros. For example, char 7
			// becomes "\007" and char 173 becomes "\255".
			string s = Convert.ToString(val, 8);
			if (s.Length > 3)
			{
				sb.Append(q);
			}
			else
			{
				sb.Append('\\');
				if (s.Length < 3)
				{
					sb.Append('0', 3 - s.Length);
				}
				sb.Append(s);
			}

		}

		/// <summary>
		/// Wraps text in parentheses after mapping each char through encoding. Chars with no
		/// mapping become '?', and a null encoding leaves the text unmapped.
		/// </summary>
		public static StringBuilder EncodeIntoPdfString(string text, IDictionary<char, char> encoding, StringBuilder sb)
		{
			char val;
			sb.Append('(');
			for (int i = 0; i < text.Length; i++)
			{
				val = text[i];
				if (encoding != null && !encoding.TryGetValue(val, out val))
				{
					val = '?';
				}
				AppendEscapedChar(val, '?', sb);
			}
			sb.Append(')');
			return sb;
		}

		/// <summary>
		/// Works on Unicode code points rather than UTF-16 units, so a surrogate pair is looked up
		/// once as its combined value. With a null encoding, U+1F600 becomes '?' because it does
		/// not fit in one char. The position advances by two after a pair.
		/// </summary>
		public static StringBuilder EncodeIntoPdfString(string text, IDictionary<int, char> encoding, StringBuilder sb)
		{
			char val;
			sb.Append('(');
			var pos = 0;
			while (pos < text.Length)
			{
				var surr = ((pos + 1 < text.Length) && (char.IsSurrogatePair(text, pos)));
				int code = surr ? char.ConvertToUtf32(text, pos) : text[pos];
				if (encoding == null)
				{
					val = (char)((code < 0 || code > 0xffff) ? '?' : (ushort)code);
				}
				else if (!encoding.TryGetValue(code, out val))
				{
					val = '?';
				}
				AppendEscapedChar(val, '?', sb);
				pos += surr ? 2 : 1;
			}
			sb.Append(')');
			return sb;
		}
		/// <summary>
		/// Hex form of the same mapping. Each mapped char is written as four lowercase hex digits,
		/// so 'A' becomes "0041" and "Hi" becomes "&lt;00480069&gt;".
		/// </summary>
		public static StringBuilder EncodeIntoPdfHexString(string text, IDictionary<char, char> encoding, StringBuilder sb)
		{
			char val;
			sb.Append('<');
			for (int i = 0; i < text.Length; i++)
			{
				val = text[i];
				if (encoding != null && !encoding.TryGetValue(val, out val))
				{
					val = '?';
				}
				sb.Append(((int)val).ToString("x4", CultureInfo.InvariantCulture));
			}
			sb.Append('>');
			return sb;
		}

		/// <summary>
		/// Writes length chars from content, starting at offset, into dstBytes at dstOffset. Each
		/// char is narrowed by a byte cast, so only its low 8 bits are kept in the default
		/// unchecked context. For example, 0xE9 stays 0xE9 and 0x20AC becomes 0xAC.
		/// </summary>
		public static void CopyContentStreamToBytes(string content, int offset, byte[] dstBytes, int dstOffset, int length)
		{
			for (int i = offset + length; offset < i; offset++)
			{
				dstBytes[dstOffset] = (byte)content[offset];
				dstOffset++;
			}
		}

		/// <summary>
		/// One byte per char using the same narrowing cast, so content is expected to hold only
		/// codes 0 to 255 if it is to round-trip.
		/// </summary>
		public static byte[] ContentStreamToBytes(string content)
		{
			byte[] channelData = new byte[content.Length];
			for (int i = 0; i < channelData.Length; i++)
			{
				channelData[i] = (byte)content[i];
			}
			return channelData;
		}
		public static byte[] ContentStreamToBytes(StringBuilder content)
		{
			byte[] channelData = new byte[content.Length];
			for (int i = 0; i < channelData.Length; i++)
			{
				channelData[i] = (byte)content[i];
			}
			return channelData;
		}

		/// <summary>
		/// Sends length bytes of val, starting at offset, to the native property. offset must be
		/// non-negative and offset+length must fit in val. A null val is only accepted with length
		/// 0, and an empty range clears the property.
		/// </summary>
		public static void SetPropData(NIndirectObject item, int meth, int which, byte[] val, int offset, int length)
		{
			if (offset < 0)
			{
				throw new ArgumentOutOfRangeException("offset", (object)offset, MiscResources.Invalid + MiscResources.RangeZeroOrPositive);
			}
			if (length < 0 || offset + length > (val == null ? 0 : val.Length))
			{
				throw new ArgumentException(MiscResources.OffsetLength, "length");
			}

			if (val == null || length <= 0 || offset >= val.Length)
			{
				item.set_PropData(meth, which, IntPtr.Zero, 0);
				return;
			}

			// Pins the array so the native side can read it through the pointer. The pin is
			// released in finally, so the pointer is valid only for the duration of set_PropData.
			GCHandle handle = new GCHandle();
			try
			{
				handle = SafeUtils.GCHandle_Alloc(val, GCHandleType.Pinned);
				IntPtr pinned = SafeUtils.GCHandle_AddrOfPinnedObject(ref handle);
				item.set_PropData(meth, which, StaticMath.Offset(pinned, offset), Math.Min(length, val.Length - offset));
			}
			finally
			{
				if (handle.IsAllocated) SafeUtils.GCHandle_Free(ref handle);
			}
		}
		/// <summary>
		/// A null pointer or a non-positive length is normalised to (Zero, 0), which clears the
		/// property.
		/// </summary>
		public static void SetPropData(NIndirectObject item, int meth, int which, IntPtr val, int length)
		{
			if (val == IntPtr.Zero || length <= 0)
			{
				length = 0;
				val = IntPtr.Zero;
			}
			item.set_PropData(meth, which, val, length);
		}

		/// <summary>
		/// Reads a native property into val at offset. When val is supplied with a non-positive
		/// length, it is returned untouched without any native call. Validation only applies when
		/// val is supplied. When val is null, a new array of offset plus the data size is
		/// allocated, with its first offset bytes left zero.
		/// </summary>
		public static byte[] GetPropData(NIndirectObject item, int meth, int which, byte[] val, int offset, int? length)
		{
			if (val != null)
			{
				if (length != null && length <= 0)
				{
					return val;
				}
				if (offset < 0)
				{
					throw new ArgumentOutOfRangeException("offset", (object)offset, MiscResources.Invalid + MiscResources.RangeZeroOrPositive);
				}
				if (length != null && offset + length > val.Length)
				{
					throw new ArgumentException(MiscResources.OffsetLength, "length");
				}
			}
			IntPtr data = IntPtr.Zero;
			int bytes = 0;
			item.get_PropData(meth, which, out data, out bytes);

			try
			{
				if (bytes < 0)
				{
					bytes = 0;
				}
				// No data: when val is null, it becomes an empty array. Otherwise the requested
				// range is zeroed so stale bytes do not look like a result.
				if (bytes <= 0 || data == IntPtr.Zero)
				{
					if (val == null)
					{
						val = new byte[bytes];
					}
					else if (length != null)
					{
						Array.Clear(val, offset, (int)length);
					}
					return val;
				}
				// Caps the copy at length and zeroes any requested bytes beyond the native data.
				// For example, with native data of 3 bytes, offset 2, and length 5, three bytes
				// are copied to indexes 2 to 4 and indexes 5 and 6 are cleared.
				if (length != null && bytes > length)
				{
					bytes = (int)length;
				}
				if (val == null)
				{
					val = new byte[offset + bytes];
				}
				else if (length != null && length > bytes)
				{
					Array.Clear(val, offset + bytes, (int)length - bytes);
				}
				SafeUtils.Marshal_Copy(data, val, offset, bytes);
				return val;
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception real)
			{
				throw PDFException.Transcode(real);
			}
			finally
			{
				NIndirectObject.FreeData(data);
			}
		}
		/// <summary>
		/// Returns the native data with offset bytes dropped from the front and remainder bytes
		/// dropped from the end. For example, 10 bytes with offset 2 and remainder 3 give the 5
		/// bytes at indexes 2 to 6. A negative native size returns null. If the size does not
		/// exceed offset plus remainder, the result is an empty array.
		/// </summary>
		public static byte[] GetPropData(NAtom atom, int meth, int which, int offset, int remainder)
		{
			if (offset < 0 || remainder < 0)
			{
				throw PDFException.Create("Negative offset or length passed to programmer.");
			}
			int size = offset + remainder;
			IntPtr data = IntPtr.Zero;
			int bytes = 0;
			atom.get_PropData(meth, which, out data, out bytes);
			if (bytes < 0)
			{
				return null;
			}
			try
			{
				if (bytes <= size || data == IntPtr.Zero)
				{
					return new byte[0];
				}
				else
				{
					var result = new byte[bytes - size];
					SafeUtils.Marshal_Copy(StaticMath.Offset(data, offset), result, 0, (int)(bytes - size));
					return result;
				}

			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception real)
			{
				throw PDFException.Transcode(real);
			}
			finally
			{
				NAtom.FreeData(data);
			}
		}

		/// <summary>
		/// Converts the image to the colour space curSpace by invoking a native selector. It does
		/// nothing when the image already uses that space and throws for image masks. curSpace is
		/// added to soup first, presumably so that its ID can be resolved.
		/// </summary>
		public static void Recolor(NPixMap item, NSoup soup, NDoc doc, NIndirectObject curSpace, int comps)
		{
			NIndirectObject nis = new NIndirectObject();
			try
			{
				nis = XUtils.GetObject(soup, item.ColorSpaceID, false, null);
				if (NIndirectObject.NativeSame(curSpace, nis))
				{
					return;
				}
				if (item.ImageMask)
				{
					throw PDFException.Create("Cannot recolor image mask.");
				}
				if (!soup.Contains(curSpace))
				{
					soup.Add(curSpace);
				}
			}
			finally
			{
				// The looked-up colour space object is a temporary handle and is deleted whether
				// or not the method returns early.
				if (!nis.IsNull)
				{
					nis.Delete();
				}
			}


			IFormatProvider prov = NumberFormatInfo.InvariantInfo;
			// The selector text uses invariant formatting. For example, space ID 12 with comps -1
			// gives "/Recolor12&&-1".
			string src = "/Recolor" + curSpace.ID.ToString(prov) + "&&" + comps.ToString(prov);
			item.InvokeSelector(doc, src);
		}

		/// <summary>
		/// Produces a GDI+ bitmap from a PDF image. All conversion happens on a clone registered in
		/// soup, so the source image is not changed. Gray images map to indexed formats with grey
		/// palettes, and every other colour space is resampled to 8 bits and recoloured to
		/// DeviceRGB. The clone is removed from soup and deleted before the bitmap is built.
		/// </summary>
		public static Bitmap GetBitmap(NPixMap image, NSoup soup, NDoc doc)
		{
			PixelFormat pfix;
			byte[] data;
			int col, j, i, w, h, c, k;
			Bitmap b;
			BitmapData lck;
			ColorPalette pal;
			int bitsPerComponent;
			NIndirectObject nis = new NIndirectObject();
			NPixMap scratch = new NPixMap();
			try
			{
				if (!image.ImageMask)
				{
					scratch = image.Clone();
					soup.Add(scratch.Obj);
				}
				else
				{
					// Masks must have one component so that they can be shown as a gray image.
					if (image.Components != 1)
					{
						throw PDFException.Create("Expected single component for mask.");
					}
					scratch = image.Clone();
					soup.Add(scratch.Obj);

					NIndirectObject tmp = new NIndirectObject();
					try
					{
						doc.SetInfo(scratch.ID, "Subtype", string.Empty); //hack to strip any alpha info we might have put in at some point...
						tmp = XUtils.GetObject(soup, scratch.ColorSpaceID, false, null);
						nis = NIndirectObject.NewFromString(ObjectUtils.DeviceGrayCS);
						if (!NIndirectObject.NativeSame(nis, tmp))
						{
							soup.Add(nis);
							scratch.SetColorSpaceID(nis.ID);
						}
					}
					finally
					{
						if (!tmp.IsNull) { tmp.Delete(); }
						// nis is reset after deletion so the outer finally does not delete the
						// same object again.
						if (!nis.IsNull) { nis.Delete(); nis = new NIndirectObject(); }
					}
				}
				scratch.Realize(doc);
				NStreamObject str = scratch.StreamObj;
				// Decompression is needed because the pixel bytes are copied raw into the bitmap.
				if (!str.Decompress())
				{
					throw new ArgumentException("Unrecoverable error with decompression.");
				}
				WebAlvetor.ABCpdf12.Objects.ColorSpaceType csType = (WebAlvetor.ABCpdf12.Objects.ColorSpaceType)scratch.ColorSpaceType;
				if (csType == WebAlvetor.ABCpdf12.Objects.ColorSpaceType.DeviceGray || csType == WebAlvetor.ABCpdf12.Objects.ColorSpaceType.CalGray)
				{
					bitsPerComponent = scratch.BitsPerComponent;
					// GDI+ has no 2-bit or 16-bit gray format, so 2 bits are resampled up to 4,
					// and any depth other than 1, 4, or 8 is resampled to 8.
					switch (bitsPerComponent)
					{
						case 1:
							pfix = PixelFormat.Format1bppIndexed;
							break;

						case 2:
							scratch.Resample(doc, 4);
							pfix = PixelFormat.Format4bppIndexed;
							break;

						case 4:
							pfix = PixelFormat.Format4bppIndexed;
							break;

						case 8:
							pfix = PixelFormat.Format8bppIndexed;
							break;

						default:
							scratch.Resample(doc, 8);
							pfix = PixelFormat.Format8bppIndexed;
							break;
					}
					data = str.GetData();
				}
				else
				{
					scratch.Resample(doc, 8);
					nis = NIndirectObject.NewFromString(ObjectUtils.DeviceRGBCS);
					Recolor(scratch, soup, doc, nis, -1);
					data = str.GetData();
					// GDI+ 24bpp stores pixels as blue, green, red, so red and blue are swapped in
					// each 3-byte pixel. The bound k stops before any incomplete trailing pixel.
					for (i = 0, k = data.Length - 3; i <= k; i += 3)
					{
						//Manually switch from RGB to BGR
						byte swap = data[i];
						data[i] = data[i + 2];
						data[i + 2] = swap;
					}
					pfix = PixelFormat.Format24bppRgb;
				}
				// Dimensions and depth are read after resampling and recolouring, so they describe
				// the converted data.
				w = scratch.Width;
				h = scratch.Height;
				c = scratch.Components;
				bitsPerComponent = scratch.BitsPerComponent;
			}
			finally
			{
				if (!nis.IsNull)
				{
					nis.Delete();
				}
				if (!scratch.IsNull)
				{
					//Remove the Soup entry
					if (soup.Contains(scratch.Obj))
					{
						soup.Remove(scratch.ID);
					}
					scratch.Delete();
				}
			}


			b = null;
			lck = null;
			try
			{
				b = new Bitmap(w, h, pfix);
				if ((pfix & PixelFormat.Indexed) != 0)
				{
					pal = b.Palette;
					switch (pfix)
					{
						case PixelFormat.Format1bppIndexed:
							pal.Entries[0] = Color.Black;
							pal.Entries[1] = Color.White;
							break;

						case PixelFormat.Format4bppIndexed:
							// 4-bit gray ramp: entry j is j*16, so the levels run 0, 16, … 240.
							for (j = 0; j < 16; j++)
							{
								pal.Entries[j] = Color.FromArgb(j * 16, j * 16, j * 16);
							}
							break;

						case PixelFormat.Format8bppIndexed:
							for (j = 0; j < 256; j++)
							{
								pal.Entries[j] = Color.FromArgb(j, j, j);
							}
							break;
					}
					b.Palette = pal;
				}
				Rectangle rect = new Rectangle(0, 0, w, h);
				lck = b.LockBits(rect, ImageLockMode.WriteOnly, pfix);
				int start = 0;
				long lnPtr = lck.Scan0.ToInt64();

				// col is the source row size, rounded up to whole bytes, while stride is the
				// bitmap's padded row size. For example, width 5 with 3 components at 8 bits gives
				// col = 15, and GDI+ pads stride to a multiple of 4 (here 16). So the source
				// advances by col and the destination by stride.
				col = (w * c * bitsPerComponent + 7) / 8;

				int stride = lck.Stride;
				for (j = 0; j < h; j++)
				{
					SafeUtils.Marshal_Copy(data, start, new IntPtr(lnPtr), col);
					start += col;
					lnPtr += stride;
				}
			}
			finally
			{
				if (lck != null)
				{
					b.UnlockBits(lck);
				}
			}
			return b;
		}

		/// <summary>
		/// Passes straight through to the page's own content enumeration.
		/// </summary>
		public static string EnumerateContent(NIndirectObject page, IExporter exporter, NRender context, int multiple)
		{
			return page.EnumeratePageContent(exporter, context, multiple);
		}

		/// <summary>
		/// Asks the native side to render a pattern to 8-bit RGB and parses its reply into the out
		/// values. Returns null on success or an error message. Object arguments are passed as
		/// address strings joined by "&amp;&amp;".
		/// </summary>
		public static string RenderPatternRGB8(NIndirectObject item, int thread, NAtom matrix, int patternType, NAtom shading, double[] RGBA, NIndirectObject colorSpace,
			NAtom matteColor, double subSample, double resolution, NRect clipBox, out int width, out int height, out bool overflow, out nint data, out nint danglingCopy, out int bitsPerChannel, out bool invert)
		{
			string src, res;
			GCHandle handle = new GCHandle();

			try
			{
				//If RGBA is null it won't exist below
				if (RGBA != null && RGBA.Length > 0)
				{
					handle = SafeUtils.GCHandle_Alloc(RGBA, GCHandleType.Pinned);
				}
				// Invariant formatting keeps subSample and resolution in '.'-decimal form whatever
				// the current culture is.
				src = string.Format(CultureInfo.InvariantCulture, "{0}&&{1}&&{2}&&{3}&&{4}&&{5}&&{6}&&{7}&&{8}&&{9}",
						matrix.AddressString, patternType, shading.AddressString, Utilities.GetAddressString(handle.IsAllocated ? SafeUtils.GCHandle_AddrOfPinnedObject(ref handle) : IntPtr.Zero), RGBA == null ? 0 : RGBA.Length, colorSpace.AddressString,
						matteColor.AddressString, subSample, resolution, clipBox.AddressString);
				res = item.InvokeMethod(ObjectMethod.RenderPatternRGB8, 0, thread, src);
			}
			finally
			{
				// The pin is released once InvokeMethod returns, so the RGBA address is valid only
				// for that call.
				if (handle.IsAllocated)
				{
					SafeUtils.GCHandle_Free(ref handle);
				}
			}

			return ParseRenderResult(res, "Unexpected result rendering pattern.", out width, out height, out overflow, out data, out danglingCopy, out bitsPerChannel, out invert);
		}

		/// <summary>
		/// Same scheme as RenderPatternRGB8 but for a shading, with no colour array to pin.
		/// </summary>
		public static string RenderShadingRGB8(NIndirectObject item, int thread, NAtom matrix, int shadingType, NIndirectObject colorSpace, NAtom matteColor, double subSample, double resolution, NRect clipBox, out int width, out int height, out bool overflow, out nint data, out nint danglingCopy, out int bitsPerChannel, out bool invert)
		{
			string src = string.Format(CultureInfo.InvariantCulture, "{0}&&{1}&&{2}&&{3}&&{4}&&{5}&&{6}",
					matrix.AddressString, shadingType, colorSpace.AddressString, matteColor.AddressString, subSample, resolution, clipBox.AddressString);
			string res = item.InvokeMethod(ObjectMethod.RenderShadingRGB8, 0, thread, src);

			return ParseRenderResult(res, "Unexpected result rendering shade.", out width, out height, out overflow, out data, out danglingCopy, out bitsPerChannel, out invert);
		}

		/// <summary>
		/// Parses "&amp;R&amp;", then an overflow flag char and an invert flag char, which must
		/// each be '0' or '1'. The text after the flags up to the first space is skipped. Then come
		/// space-separated fields: width, height, data address, danglingCopy address, and
		/// bitsPerChannel. For example, a reply starting "&amp;R&amp;10" sets overflow and leaves
		/// invert false.
		/// </summary>
		private static string ParseRenderResult(string res, string err, out int width, out int height, out bool overflow, out nint data, out nint danglingCopy, out int bitsPerChannel, out bool invert)
		{
			// Outputs are reset first, so callers see zeros and null pointers whenever an error
			// string is returned.
			width = 0;
			height = 0;
			overflow = false;
			invert = false;
			data = IntPtr.Zero;
			danglingCopy = IntPtr.Zero;
			bitsPerChannel = 0;

			if (res == null)
			{
				return err;
			}
			// A reply without the prefix is taken to be the native error message and is returned
			// unchanged.
			if (!res.StartsWith("&R&", StringComparison.Ordinal))
			{
				return res;
			}
			// Seven chars guarantee that both flag positions can be indexed.
			if (res.Length < 7)
			{
				return err;
			}

			int i = 3, q;

			if (res[i] == '1')
			{
				overflow = true;
			}
			else if (res[i] != '0')
			{
				return err;
			}
			i++;
			if (res[i] == '1')
			{
				invert = true;
			}
			else if (res[i] != '0')
			{
				return err;
			}

			q = res.IndexOf(' ', ++i);
			if (q < i || q + 1 == res.Length)
			{
				return err;
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.TryParseInt32(res.Substring(i, q - i), out width))
			{
				return err;
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.TryParseInt32(res.Substring(i, q - i), out height))
			{
				return err;
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.ParseAddress(res, i, q - i, out data))
			{
				return err;
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.ParseAddress(res, i, q - i, out danglingCopy))
			{
				return err;
			}
			i = q + 1;

			// The last field runs to the next space, or to the end of the reply if there is none.
			q = res.IndexOf(' ', i);
			if (q <= i)
			{
				q = res.Length;
			}
			if (!Utilities.TryParseInt32(res.Substring(i, q - i), out bitsPerChannel))
			{
				return err;
			}

			return null;
		}

		/// <summary>
		/// Starts a native stream read using a buffer address and byte count. The validator's
		/// delegate, if any, is passed as a function pointer. This overload reports success only
		/// when the reply parses and its byte count is zero. Otherwise it returns the parse error,
		/// or errString when a nonzero count was reported.
		/// </summary>
		public static string ReadFromStream(PdfValidator validator, string errString, NIndirectObject item, int thread, int meth, IntPtr handle, uint bytes, ref uint bytesPerRead, out nint data)
		{
			ManagedResourceManager.InvokeDelegate asyncReadDelegate = (validator == null ? null : validator.InvokeDelegate);
			string args = string.Format("{0}&&{1}&&{2}&&{3}", Utilities.GetFuncPtrString(asyncReadDelegate), Utilities.GetAddressString(handle), bytes, bytesPerRead);
			string res = item.InvokeMethod(meth, 0, thread, args);
			// Keeps the delegate reachable until the native call has returned, so the function
			// pointer handed over stays valid throughout the call.
			GC.KeepAlive(asyncReadDelegate);

			int len;
			string ret = ParseReadResult(res, errString, ref bytesPerRead, out data, out len);
			return len == 0 ? ret : errString;
		}

		/// <summary>
		/// Variant that passes an array of handles. The array is pinned for the call, and its
		/// address and element count go in the arguments. The parsed byte count is returned through
		/// bytes.
		/// </summary>
		public static string ReadFromStream(PdfValidator validator, string errString, NIndirectObject item, int thread, int meth, IntPtr[] handleData, ref uint bytesPerRead, out nint data, out int bytes)
		{
			ManagedResourceManager.InvokeDelegate asyncReadDelegate = (validator == null ? null : validator.InvokeDelegate);
			string res;
			GCHandle handle = new GCHandle();
			try
			{
				handle = SafeUtils.GCHandle_Alloc(handleData, GCHandleType.Pinned);
				string args = string.Format("{0}&&{1}&&{2}&&{3}", Utilities.GetFuncPtrString(asyncReadDelegate), Utilities.GetAddressString(SafeUtils.GCHandle_AddrOfPinnedObject(ref handle)), handleData.Length, bytesPerRead);
				res = item.InvokeMethod(meth, 0, thread, args);
				GC.KeepAlive(asyncReadDelegate);
			}
			finally
			{
				if (handle.IsAllocated)
				{
					SafeUtils.GCHandle_Free(ref handle);
				}
			}

			return ParseReadResult(res, errString, ref bytesPerRead, out data, out bytes);
		}

		/// <summary>
		/// Parses "&amp;R&amp;" followed by a data address, a byte count, and bytesPerRead,
		/// separated by spaces. bytesPerRead is left unchanged if parsing fails before the last
		/// field.
		/// </summary>
		private static string ParseReadResult(string res, string err, ref uint bytesPerRead, out nint data, out int bytes)
		{
			data = IntPtr.Zero;
			bytes = 0;

			if (res == null)
			{
				return err;
			}
			if (!res.StartsWith("&R&", StringComparison.Ordinal))
			{
				return res;
			}

			int i = 3, q;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.ParseAddress(res, i, q - i, out data))
			{
				return err;
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.TryParseInt32(res.Substring(i, q - i), out bytes))
			{
				return err;
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i)
			{
				q = res.Length;
			}
			if (!Utilities.TryParseUInt32(res.Substring(i, q - i), out bytesPerRead))
			{
				return err;
			}

			return null;
		}

		/// <summary>
		/// Requests 8-bit RGB pixels for item through the colour space object space. When a
		/// background is given, its R, G, and B values are appended to the arguments. The reply
		/// carries four flag chars (overflow, premult, hasMatte, invert), followed by the same
		/// space-separated fields that ParseRenderResult reads.
		/// </summary>
		public static string GetRGB8(NIndirectObject item, NColorPipeMap map, NIndirectObject space, int thread, int channel, Argb? background, out int width, out int height, out bool overflow, out bool premult, out nint data, out nint danglingCopy, out int bitsPerChannel, out bool hasMatte, out bool invert)
		{
			string src = background == null ? string.Format(CultureInfo.InvariantCulture, "{0}&&{1}&&{2}", item.AddressString, map.AddressString, channel) : string.Format(CultureInfo.InvariantCulture, "{0}&&{1}&&{2}&&{3}&&{4}&&{5}", item.AddressString, map.AddressString, channel, background.Value.R, background.Value.G, background.Value.B);
			string res = space.InvokeMethod(ObjectMethod.GetRgb8, 0, thread, src);
			// Outputs are reset after the call but before any return, so an error leaves them all
			// at zero or false.
			width = 0;
			height = 0;
			overflow = false;
			premult = false;
			data = IntPtr.Zero;
			danglingCopy = IntPtr.Zero;
			bitsPerChannel = 0;
			hasMatte = false;
			invert = false;

			if (res == null)
			{
				return "Unexpected response to getting RGB.";
			}
			if (!res.StartsWith("&R&", StringComparison.Ordinal))
			{
				return res;
			}

			// Nine chars cover the prefix and the four flag positions read below.
			if (res.Length < 9)
			{
				return "Unexpected response to getting RGB.";
			}
			int i = 3, q;

			if (res[i] == '1')
			{
				overflow = true;
			}
			else if (res[i] != '0')
			{
				return "Unexpected response to getting RGB.";
			}
			i++;
			if (res[i] == '1')
			{
				premult = true;
			}
			else if (res[i] != '0')
			{
				return "Unexpected response to getting RGB.";
			}
			i++;
			if (res[i] == '1')
			{
				hasMatte = true;
			}
			else if (res[i] != '0')
			{
				return "Unexpected response to getting RGB.";
			}
			i++;
			if (res[i] == '1')
			{
				invert = true;
			}
			else if (res[i] != '0')
			{
				return "Unexpected response to getting RGB.";
			}

			q = res.IndexOf(' ', ++i);
			if (q < i || q + 1 == res.Length)
			{
				return "Unexpected response to getting RGB.";
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q < i || q + 1 == res.Length || !Utilities.TryParseInt32(res.Substring(i, q - i), out width))
			{
				return "Unexpected response to getting RGB.";
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q < i || q + 1 == res.Length || !Utilities.TryParseInt32(res.Substring(i, q - i), out height))
			{
				return "Unexpected response to getting RGB.";
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.ParseAddress(res, i, q - i, out data))
			{
				return "Unexpected response to getting RGB.";
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i || q + 1 == res.Length || !Utilities.ParseAddress(res, i, q - i, out danglingCopy))
			{
				return "Unexpected response to getting RGB.";
			}
			i = q + 1;

			q = res.IndexOf(' ', i);
			if (q <= i)
			{
				q = res.Length;
			}
			if (!Utilities.TryParseInt32(res.Substring(i, q - i), out bitsPerChannel))
			{
				return "Unexpected response to getting RGB.";
			}

			return null;
		}

		/// <summary>
		/// Stores a rectangle as left, bottom, right, top in invariant format. For example, left
		/// 10, bottom 20, width 100, and height 50 give "10 20 110 70".
		/// </summary>
		public static void SetRect(NIndirectObject item, double left, double bottom, double width, double height)
		{
			item.set_PropString(ObjectMethod.Rect, 0, string.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3}", left, bottom, left + width, bottom + height));
		}
	}
}
