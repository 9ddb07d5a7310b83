using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.FlashEngine;
using WebAlvetor.TaskGarden;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.SVG;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class XUtils
	{
		public const string	FieldUniquenessToken = "_page";
		public const int	DocumentTypeTestLength = 100000;
		public const string	DefaultRect = "Letter";
		public const string	MSXpsDocWriter = "Microsoft XPS Document Writer";
		public const string	LoadColorBooks = "LoadColorBooks";
		public const string LibicuStatus = "LibicuStatus";
		public const string ConfigFile = "ConfigFile";
		public static readonly KeyValuePair<string, LanguageType>[]	LanguageAliases =
			new KeyValuePair<string, LanguageType>[]
			{
				new KeyValuePair<string, LanguageType>("Japanese", LanguageType.Japanese),
				new KeyValuePair<string, LanguageType>("ChineseSimplifiedPRC", LanguageType.ChineseS),
				new KeyValuePair<string, LanguageType>("ChineseSimplified", LanguageType.ChineseS),
				new KeyValuePair<string, LanguageType>("ChineseS", LanguageType.ChineseS),
				new KeyValuePair<string, LanguageType>("ChineseTraditionalHongKong", LanguageType.ChineseT),
				new KeyValuePair<string, LanguageType>("ChineseTraditional", LanguageType.ChineseT),
				new KeyValuePair<string, LanguageType>("Korean", LanguageType.Korean),
			};

		private const int ResourceKeyDropKeep = 0;
		private const int ResourceKeyDelete = 3;
		private const int ResourceKeyNewManaged = 4;

		[Flags]
		private enum PageContentFlags
		{
			None = 0,
			TransferPageData = 1,
		}

		/// <summary>
		/// Ensure an object is not collected until after v has been evaluated.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static T KeepAlive<T>(object obj, T v) { GC.KeepAlive(obj); return v; }

		/// <summary>
		/// Set initial values that will match the default capabilities of ABCpdf v9
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="textStyle"></param>
		public static void SetV9InitialInfo(NDoc doc, NTextStyle textStyle)
		{
			doc.SetInfoBool(0, "CompressWithZlib", false);
			doc.SetInfoBool(0, "AutoFlatten", true);
			textStyle.Kerning = 0;
		}


		/// <summary>
		/// Make a doc conform to PDF/X or PDF/A
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="conformer"></param>
		public static void MakeConformant(NDoc doc, ManagedResourceManager.InvokeDelegate conformer)
		{
			string	outErr = null;
			try { doc.MakeConformant(conformer, out outErr); }
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
			if (outErr != null) throw PDFException.Create(outErr);
		}

		[SecuritySafeCritical]
		public static void SaveToStream(NDoc doc, ManagedResourceManager.InvokeDelegate conformer, Stream stream)
		{
			string outErr = null;

			// If we're offered a FileStream at position 0, save directly through its handle
			if (stream.GetType() == typeof(FileStream) && stream.CanWrite && stream.CanSeek && stream.Position == 0)
			{
				var safeHandle = FileUtils.GetSafeFileHandleNoThrow((FileStream)stream);

				if (safeHandle != null && !safeHandle.IsInvalid)
				{
					long finalPos = doc.Save(safeHandle, conformer, out outErr);
					if (outErr != null) throw PDFException.Create(outErr);
					stream.Position = finalPos;
					return;
				}
			}

			NMem self = default;
			long outLen = 0;
			try
			{
				// Fallback path: the native writer produces a memory block, which is copied into
				// the stream and then always freed.
				doc.GetData(conformer, null, out self, out outLen, out outErr);
				if (outErr != null) throw PDFException.Create(outErr);
				if (!self.IsNull)
					FileUtils.WriteDataToStream(stream, self.P, outLen);
			}
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
			finally { self.Delete(); }
		}

		public static void SaveWithExporter(Doc theDoc, NDoc doc, NSaveOptions saveOptions, string path, out string outErr)
		{
			FileStream fi = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
			try { SaveWithExporter(theDoc, doc, saveOptions, fi, path, out outErr, null); }
			finally { fi.Dispose(); }
		}

		public static void SaveWithExporter(Doc theDoc, NDoc doc, NSaveOptions saveOptions, IExporter exporter, string path, out string outErr)
		{
			FileStream fi = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
			try { SaveWithExporter(theDoc, doc, saveOptions, fi, path, out outErr, exporter); }
			finally { fi.Dispose(); }
		}

		// stream, if present, must have ReadWrite access
		public static void SaveWithExporter(Doc theDoc, NDoc doc, NSaveOptions saveOptions, Stream stream, string type, out string outErr, IExporter userExporter = null)
		{
			IExporter	exporter = userExporter;
			ReincarnatedDoc	rdoc = null;
			NRect		mediaBox = default;
			NRender		render = default;

			try
			{
				// Set up the reincarnator if theDoc is null
				// This stops the client from having to clone the Doc before saving
				if (theDoc == null && !doc.IsNull)
				{
					rdoc = new ReincarnatedDoc();
					rdoc.Reincarnate(doc, null);
					rdoc.SaveOptions.mOptions = saveOptions;
					theDoc = rdoc;
				}

				// Create the renderer
				render = doc.CreatePageRender(out outErr);
				if (outErr != null) return;
				if (render.IsNull) { outErr = "Exception in ABCpdf.Inner.CreatePageRender()"; return; }

				// Create the exporter and start the doc
				if (exporter == null)
					exporter = ExporterFactory.MakeExporter(type, saveOptions);

				// Collect if requested
				bool doGC = doc.GetInfoInt(0, "CollectBetweenPages") == 0;
				// CollectBetweenPages equal to zero turns on collection here, and before each page
				// below.
				if (doGC)
				{
					GC.Collect(); GC.WaitForPendingFinalizers();
				}

				// Create the message callback delegate
				ManagedDelegate messageCallback = new MessageDispatcher(exporter).Callback;

				// renderOpts must be set, including TextLayout and the crop box, before pages are
				// enumerated, because each page render reads them.
				var renderOpts = render.Options; // CAUTION! Thats a getter - don't dispose - its referenced on doc's dtor
				exporter.StartDoc(theDoc, stream);
				if ((exporter.RenderingFlags & ExporterFlags.RequiresPageLayout) != 0)
					renderOpts.TextLayout = true;
				PageContentFlags contentFlags = PageContentFlags.None;
				if ((exporter.RenderingFlags & ExporterFlags.TransferPageData) != 0)
					contentFlags |= PageContentFlags.TransferPageData;

				// Walk the page list
				var soup = doc.get_Soup(); // CAUTION! Thats a getter - don't dispose - its referenced on doc's dtor
				mediaBox = NRect.New();
				for (int pageNum = 1, pageCount = doc.PageCount; pageNum <= pageCount; pageNum++)
				{
					NIndirectObject page = default;
					try
					{
						// Pages that do not resolve, are not Page objects or have no MediaBox are
						// skipped without error.
						page = GetObject(soup, doc.GetPageByNumber(pageNum), false, null);
						if (!page.IsNull && page.TypeEx.Type == ObjectType.Page && page.get_MediaBox(mediaBox))
						{
							renderOpts.SetCropBox(mediaBox);
							if (doGC) GC.Collect();
							// The first error from a page stops the export; EndDoc is then not
							// called, but the finally block still disposes the exporter.
							outErr = page.EnumeratePageContent(messageCallback, IntPtr.Zero, render, (int)contentFlags);
							if (outErr != null) return;
						}
					}
					finally
					{
						if (!page.IsNull) page.Delete();
					}
				}
				exporter.EndDoc();
			}
			catch (Exception exc) { outErr = exc.Message; }
			finally
			{
				if (!render.IsNull) render.Delete();
				if (exporter != null) exporter.Dispose();
				if (!mediaBox.IsNull) mediaBox.Delete();
				if (rdoc != null) rdoc.Dispose();
			}
		}

		public static void UpdateAllFonts<XFontT, XFontFactoryT>(ReaderWriterLock syncLock, ref int epoch, ref XFontT[] fonts)
			where XFontT : class, INPtrCapsule<NFont> where XFontFactoryT : INPtrCapsuleFactory<XFontT, NFont>, new()
		{
			NFontStore.Access	access = default;
			int					start = 0;
			int					currentEpoch = 0;
			int					count = NFont.GetCount(access, ref start, ref currentEpoch);
			// Double-checked update: the epoch is read under the caller's reader lock, and then
			// read again after upgrading, because another thread may have refreshed fonts while
			// this thread waited for the writer lock.
			if (currentEpoch != epoch)
			{
				// The caller must already hold a reader lock on syncLock, because the upgrade and
				// downgrade here rely on it.
				LockCookie cookie = syncLock.UpgradeToWriterLock(-1);
				try
				{
					count = NFont.GetCount(access, ref start, ref currentEpoch);
					if (currentEpoch != epoch)
					{
						fonts = NFont.GetFont<XFontT, XFontFactoryT>(access, new XFontFactoryT(), fonts, count);
						// The barrier makes sure the new fonts array is published before the epoch
						// that says it is current.
						Thread.MemoryBarrier();
						epoch = currentEpoch;
					}
				}
				finally
				{
					syncLock.DowngradeFromWriterLock(ref cookie);
				}
			}
		}

		public static void RenderSave(NDoc doc, string path, bool adjustOpts = false)
		{
			XPath.DemandWrite(ref path);
			string		outErr = null;
			doc.RenderSave(path, adjustOpts, doc.SaveAppend ? XUtils.RenderPreparer.PrepareAlwaysMethod : null, out outErr);
			if (outErr != null) throw PDFException.Create(outErr);
		}

		/// <summary>
		/// Renders into memory in the format the name's extension gives and hands the engine's
		/// buffer back once copied.
		/// </summary>
		public static byte[] RenderGetData(NDoc doc, string name, bool adjustOpts = false)
		{
			IntPtr data, handle;
			int length;
			string outErr;
			doc.RenderGetData(name, adjustOpts, null, 0, out data, out length, out handle, out outErr);
			if (outErr != null) throw PDFException.Create(outErr);
			byte[] result = new byte[data == IntPtr.Zero ? 0 : length];
			if (result.Length > 0) System.Runtime.InteropServices.Marshal.Copy(data, result, 0, result.Length);
			if (handle != IntPtr.Zero || data != IntPtr.Zero) NDoc.RenderFreeData(handle != IntPtr.Zero ? handle : data);
			return result;
		}

		/// <summary>
		/// Renders in the format the path's extension gives and writes the result to the stream.
		/// </summary>
		public static void RenderSave(NDoc doc, string path, Stream stream, bool adjustOpts)
		{
			byte[] data = RenderGetData(doc, path, adjustOpts);
			stream.Write(data, 0, data.Length);
		}

		internal static void RenderUpdatePalette(System.Drawing.Bitmap bitmap)
		{
			if (bitmap.PixelFormat == PixelFormat.Format8bppIndexed)
			{
				ColorPalette	palette = bitmap.Palette;
				int				rangeMax = palette.Entries.Length;
				// The palette runs inverted: entry 0 is the lightest and the last entry the
				// darkest. For 256 entries, entry 0 gives 255 and entry 255 gives 0.
				int				max = rangeMax - 1;
				for (int i = 0; i < rangeMax; ++i)
				{
					int val = ((max - i) * 255) / (rangeMax - 1);
					palette.Entries[i] = System.Drawing.Color.FromArgb(val, val, val);
				}
				bitmap.Palette = palette;
			}
		}

		/// <summary>
		/// Save out the rendered page
		/// </summary>
		/// <param name="doc">The owning document</param>
		/// <returns></returns>
		/// <exception cref="SystemException"></exception>
		public static System.Drawing.Bitmap RenderGetBitmap(NDoc doc)
		{
			// Validation
			string		outErr = null;
			int			width, height;
			PixelFormat	pixelFormat = PixelFormat.Format8bppIndexed;
			NRenderOpts	opts = doc.RenderOpts;
			double		dpiX = opts.DotsPerInchX;
			double		dpiY = opts.DotsPerInchY;
			NRect.D		rect = new(doc.Rect);
			// Points are converted to pixels at 72 points per inch and rounded. For example, a
			// 612pt width at 150 dpi gives 1275 pixels.
			width = (int)((rect.Width * dpiX) / 72.0 + .5);
			height = (int)((rect.Height * dpiY) / 72.0 + .5);
			// Pages rotated by 90 or 270 degrees, with auto-rotate on, need the bitmap's width and
			// height swapped.
			if (Math.Abs(doc.GetInfoInt(doc.Page, Token.RotatePage) % 180) == 90 && opts.AutoRotate)
			{
				int tmp = width; width = height; height = tmp;
			}

			System.Drawing.Bitmap bitmap = null;
			string	orgColorSpace = opts.ColorSpaceString;
			int	orgBpc = opts.BitsPerChannel;
			try
			{
				BitmapData data = null;
				try
				{
					// Convert to DeviceRGB and Bpc 8
					// unless plausibly DeviceGray and Bpc 1;
					if (orgBpc != 1 || String.Compare(orgColorSpace, XRendering.ColorSpaceType.Gray.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
					{
						opts.ColorSpaceString = XRendering.ColorSpaceType.Rgb.ToString();
						opts.BitsPerChannel = 8;
						pixelFormat = opts.SaveAlpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
					}

					opts.ApplyMetadata();

					bitmap = new System.Drawing.Bitmap(width, height, pixelFormat);
					data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, pixelFormat);
					doc.RenderGetBitmap((int)data.PixelFormat, data.Width, data.Height, data.Stride, data.Scan0, out outErr);
				}
				finally
				{
					if (data != null)
						bitmap.UnlockBits(data);
					if (pixelFormat != PixelFormat.Format8bppIndexed)
					{
						opts.ColorSpaceString = orgColorSpace;
						opts.BitsPerChannel = orgBpc;
					}
				}
				if (outErr == null)
				{
					// Do grayscale, if necessary
					RenderUpdatePalette(bitmap);
				}
			}
			catch (Exception exc)
			{
				if (bitmap != null) bitmap.Dispose();
				if (exc is PDFException) throw;
				throw PDFException.Transcode(exc, true);
			}
			if (outErr != null)
			{
				bitmap.Dispose();
				throw PDFException.Create(outErr);
			}
			bitmap.SetResolution((float)dpiX, (float)dpiY);
			return bitmap;
		}

		public static bool IsPdf(string path)
		{
			const int PdfTestLength = 44;
			
			// Check the start of the first 44 bytes
			byte[] data = FileUtils.ReadPartialDataFromFile(path, PdfTestLength);
			// At least 5 bytes are needed before signatures are tried. Recognised non-PDF
			// signatures return false at once, without falling back to the file extension.
			if (data != null && data.Length > 4)
			{
				if (StartsWithPdf(data))
					return true;
				else if (StartsWithEps(data) ||
						 StartsWithRtf(data) ||
						 StartsWithJpeg(data) ||
						 StartsWithPsd(data) ||
						 StartsWithTiff(data) ||
						 StartsWithWebP(data) ||
						 StartsWithJpeg2000(data) ||
						 StartsWithPng(data) ||
						 StartsWithGif(data) ||
						 StartsWithBmp(data) ||
						 StartsWithEMF(data) ||
						 StartsWithWMF(data) ||
						 Utilities.StartsWith(data, "<?xml"))
					return false;
			}

			// If no signature was recognised, go off on file extension
			string s = Utilities.FindFileExtension(path);
			if (String.Compare(s, "pdf", StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(s, "ai", StringComparison.OrdinalIgnoreCase) == 0 ||
					String.Compare(s, "ps", StringComparison.OrdinalIgnoreCase) == 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Tests for a PDF or FDF signature at the start of the data.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static bool StartsWithPdf(byte[] data)
		{
			return Utilities.StartsWith(data, "%PDF-") || Utilities.StartsWith(data, "%FDF-");
		}

		public static bool StartsWithEps(byte[] data)
		{
			return Utilities.StartsWith(data, "%!PS-Adobe") || (data[0] == 0xC5 && data[1] == 0xD0 && data[2] == 0xD3 && data[3] == 0xC6);
		}

		public static bool StartsWithRtf(byte[] data)
		{
			return Utilities.StartsWith(data, "{\\rtf");
		}

		public static bool StartsWithJfif(byte[] data)
		{
			return Utilities.StartsWith(data, "\xFF\xD8") &&
					Utilities.IndexOf(data, "JFIF\x0\x1", 0, data.Length < 20 ? data.Length : 20) == 6;
		}

		public static bool StartsWithExif(byte[] data)
		{
			return Utilities.StartsWith(data, "\xFF\xD8") &&
					Utilities.IndexOf(data, "Exif\x0\x0", 0, data.Length < 20 ? data.Length : 20) == 6;
		}

		public static bool StartsWithPhotoshopJpeg(byte[] data)
		{
			return Utilities.StartsWith(data, "\xFF\xD8") &&
					Utilities.IndexOf(data, "Photo", 0, data.Length < 20 ? data.Length : 20) == 6;
		}

		public static bool StartsWithJpeg(byte[] data)
		{
			return Utilities.StartsWith(data, "\xFF\xD8");
		}

		public static bool StartsWithBmp(byte[] data)
		{
			if (data.Length < 20) return false;
			if (!(Utilities.StartsWith(data, "BM") ||
					Utilities.StartsWith(data, "BA") ||
					Utilities.StartsWith(data, "CI") ||
					Utilities.StartsWith(data, "CP") ||
					Utilities.StartsWith(data, "IC") ||
					Utilities.StartsWith(data, "PT")))
				return false;
			// Offset 14 holds the DIB header size. Only the known header sizes are accepted, which
			// weeds out text that merely starts with "BM" and similar pairs.
			int bitmapInfoHeaderSize = BitConverter.ToInt32(data, 14);
			switch (bitmapInfoHeaderSize)
			{
				case 12: case 64:
				case 16: case 40: case 52: case 56:	case 108: case 124:
					return true;
				default: return false;
			}
		}

		public static bool ContainsPdf(byte[] data)
		{
			return ((Utilities.IndexOf(data, "%PDF-") >= 0 || Utilities.IndexOf(data, "%FDF-") >= 0) &&
					Utilities.IndexOf(data, @"/Type") >= 0 && Utilities.IndexOf(data, "endstream") >= 0);
		}

		public static bool ContainsEps(byte[] data)
		{
			return Utilities.IndexOf(data, "%!PS-Adobe") >= 0 &&
					Utilities.IndexOf(data, "Illustrator") >= 0 &&
					Utilities.IndexOf(data, "EPSF-") >= 0;
		}

		public static bool StartsWithPsd(byte[] data)
		{
			return Utilities.IndexOf(data, "8BPS", 0, data.Length < 20 ? data.Length : 20) == 0;
		}

		public static bool StartsWithPng(byte[] data)
		{
			return Utilities.IndexOf(data, "\x89PNG\xD\xA\x1A\xA", 0, data.Length < 20 ? data.Length : 20) == 0;
		}

		public static bool StartsWithJpeg2000(byte[] data)
		{
			if (data.Length < 20) return false;
			return (Utilities.StartsWith(data, "\xFF\x4F\xFF\x51") ||
					Utilities.StartsWith(data, "\x0\x0\x0\xCJP  \xD\xA\x87\xA") ||
					Utilities.StartsWith(data, "\x0\x0\x0\xCjP  \xD\xA\x87\xA"));
		}

		public static bool StartsWithGif(byte[] data)
		{
			int count = data.Length < 10 ? data.Length : 10;
			return (Utilities.IndexOf(data, "GIF87a", 0, count) == 0 || 
					Utilities.IndexOf(data, "GIF89a", 0, count) == 0);
		}

		public static bool StartsWithTiff(byte[] data)
		{
			bool le = data.Length > 4 && data[0] == 0x49 && data[1] == 0x49;
			bool be = data.Length > 4 && data[0] == 0x4D && data[1] == 0x4D;
			if (!le && !be) return false;
			// The high byte of the version must be zero and the low byte 42, for classic TIFF, or
			// 43, for BigTIFF. Which byte is which depends on the byte order marker.
			if (data[le ? 3 : 2] != 0) return false;
			byte l1 = data[le ? 2 : 3];
			return l1 == 42 || l1 == 43;
		}

		public static bool StartsWithWebP(byte[] data)
		{
			if (data.Length < 20) return false;
			if(Utilities.IndexOf(data, "RIFF", 0, 4) != 0) return false;
			if (Utilities.IndexOf(data, "WEBP", 8, 4) != 8) return false;
			return true;
		}

		public static bool StartsWithEMF(byte[] data)
		{
			if (data.Length < 44) return false;
			return Utilities.IndexOf(data, "\x1\0\0\0", 40, 4) == 40;
		}

		public static bool StartsWithWMF(byte[] data)
		{
			if (data.Length < 4) return false;
			if (Utilities.IndexOf(data, "\xD7\xCD\xC6\x9A", 0, 4) == 0) return true;
			if (Utilities.IndexOf(data, "\x1\0\x9\0", 0, 4) == 0) return true;
			if (Utilities.IndexOf(data, "\x1\0\x1\0", 0, 4) == 0) return true;
			return false;
		}

		public static bool StartsWithSvg(byte[] data)
		{
			// The whole buffer is decoded as ASCII, so a long input costs a full string copy. An
			// XML declaration and a DOCTYPE are skipped, in that order only.
			string s = System.Text.Encoding.ASCII.GetString(data).Trim().ToLowerInvariant();
			if (s.StartsWith("<?xml"))
			{
				int gap = s.IndexOf(">");
				if (gap > 0) s = s.Substring(gap + 1).TrimStart();
			}
			if (s.StartsWith("<!doctype"))
			{
				int gap = s.IndexOf(">");
				if (gap > 0) s = s.Substring(gap + 1).TrimStart();
			}
			return s.StartsWith("<svg");
		}

		public static bool ContainsRtf(byte[] data)
		{
			return Utilities.IndexOf(data, "{\\rtf") >= 0 &&
					Utilities.IndexOf(data, "}") >= 0;
		}

		public static bool LanguageNameToType(string name, ref LanguageType outV)
		{
			return Utilities.TryParseEnum(name, LanguageAliases, ref outV);
		}

		public static IEnumerable<LanguageType> StringToLanguages(string s)
		{
			LanguageType	v = LanguageType.Latin;
			int				begin = 0;
			int				gap;

			while (begin < s.Length)
			{
				gap = s.IndexOf(',', begin);
				// Unknown names in the comma list are skipped without error. Entries are not
				// trimmed, so a space after a comma makes the name unknown.
				if ((LanguageNameToType(gap >= 0 ? s.Substring(begin, gap - begin) : s.Substring(begin), ref v)))
					yield return v;
				if (gap < 0) break;
				begin = gap + 1;
			}
		}

		public static string ToXColorString(Argb? color)
		{
			if (color == null) return null;
			XColor	c = new XColor();
			c.SetRgb((int)color.Value.R, (int)color.Value.G, (int)color.Value.B, (int)color.Value.A);
			string	str = c.String;
			c.Dispose();
			return str;
		}

		public static System.Drawing.PointF ToGdiplusPointF(PointD pt, double scale)
		{
			return new System.Drawing.PointF((float)(pt.X * scale), (float)(pt.Y * scale));
		}

		public static XFontT FindFontByStyle<XFontT>(IEnumerable<XFontT> fonts, int weight, int weightTolerance, bool italic)
			where XFontT : class, INPtrCapsule<NFont>
		{
			// No values or no underlying store
			if (fonts == null) return null;

			// Some useful stats
			int weightFloor = weight;
			int weightCeiling = weight;
			// The tolerance bounds saturate instead of wrapping. A tolerance of zero or less means
			// only the exact weight matches.
			if (weightTolerance > 0)
			{
				weightCeiling = weight + weightTolerance;
				if (weightCeiling < weight) weightCeiling = int.MaxValue;
				weightFloor = weight - weightTolerance;
				if (weightFloor > weight) weightFloor = int.MinValue;
			}

			// The winner so far
			XFontT	winner = null;
			int		winnerWeightDist = 0;
			NFont	winnerNFont = default;
			bool?	winnerExotic = null;
			string	winnerName = null;

			// Loop through all fonts, looking for the best match
			foreach (var rule in fonts)
			{
				if (rule == null) continue;		// can happen if AddFont is used without an initial scan
				XFontT match = rule;

				// Constant time tests
				NFont	nFont = match.NPtr;
				int		matchWeight = nFont.Weight;
				if (matchWeight <= weightCeiling && matchWeight >= weightFloor &&
					nFont.Italic == italic)
				{
					int matchDist = Math.Abs(matchWeight - weight);

					// First match is the winner so far
					if (winner == null)
					{
						winner = match;
						winnerNFont = nFont;
						winnerWeightDist = matchDist;
						continue;
					}

					// Is match exotic
					bool matchExotic = nFont.IsExotic;

					// Is winner exotic
					if (winnerExotic == null) winnerExotic = winnerNFont.IsExotic;

					// Standard beats exotic
					if (!matchExotic && winnerExotic == true)
					{
						winner = match;
						winnerNFont = nFont;
						winnerWeightDist = matchDist;
						winnerExotic = matchExotic;
						winnerName = null;
						continue;
					}

					// Only look at relative weight at this point is exoticism is the same
					if (matchExotic != winnerExotic) continue;

					// See if we're closer in weight
					if (matchDist > winnerWeightDist) continue;

					// Get name
					string matchName = null;
					if (matchDist == winnerWeightDist)
					{
						// Prefer the shorter name for same weight
						matchName = nFont.Name;
						if (matchName.Length >= (winnerName ?? (winnerName = winnerNFont.Name)).Length) continue;
					}

					// We have a new winner!
					winner = match;
					winnerNFont = nFont;
					winnerWeightDist = matchDist;
					winnerExotic = matchExotic;
					winnerName = matchName;
				}
			}

			// Return the winner, or a default
			return winner;
		}

		public static NMem GetData(NDoc doc, ManagedResourceManager.InvokeDelegate conformer, int[] remapIdList, out long outLen)
		{
			// We could have used the NDocSaveOptions approach, but may as well go low - low so we don't have
			// to spin up two native resources, and we can get rid of the array without the manager.
			string	outErr = null;
			try
			{
				NMem data;
				doc.GetData(conformer, remapIdList, out data, out outLen, out outErr);
				if (outErr == null) return data;
			}
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
			throw PDFException.Create(outErr);
		}

		public static byte[] GetData(NDoc doc, ManagedResourceManager.InvokeDelegate conformer)
		{
			// We could have used the NDocSaveOptions approach, but may as well go low - low so we don't have
			// to spin up two native resources, and we can get rid of the array without the manager.
			long		outLen = 0;
			string		outErr = null;
			NMem		data = default;
			try
			{
				doc.GetData(conformer, null, out data, out outLen, out outErr);
				if (outErr != null) throw PDFException.Create(outErr);
				if (Utilities.ExceedsClrLimit(outLen)) throw PDFException.Create("BeyondClrArrayLimit");
				int len = outLen <= 0 ? 0 : (int)outLen;
				byte[] outData = new byte[len];
				if (!data.IsNull)
				{
					SafeUtils.Marshal_Copy(data.P, outData, 0, len);
				}
				return outData;
			}
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
			finally { data.Delete(); }
		}

		public static byte[] ConvertTextToData(NDoc doc, int id, int remapId, string s, bool hex, bool noBreak, bool noRandom)
		{
			int outLen = 0;
			string outErr = null;
			byte[] outV;
			NMem outBytes;
			doc.ConvertTextToData(id, remapId, s, s.Length, hex, noBreak, noRandom, out outBytes, out outLen, out outErr);
			if (outErr != null) throw PDFException.Create(outErr);
			// Results of 10 bytes or fewer are returned as an empty array.
			if (outLen <= 10) outLen = 0;
			try
			{
				outV = new byte[outLen];
				if (!outBytes.IsNull) SafeUtils.Marshal_Copy(outBytes.P, outV, 0, outLen);
				return outV;
			}
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
			finally { outBytes.Delete(); }
		}

		public static byte[] ConvertTextToData(NDoc doc, int id, int remapId, byte[] s, bool hex, bool noBreak, bool noRandom) // raw bytes version
		{
			int outLen = 0;
			string outErr = null;
			byte[] outV;
			NMem outBytes;
			doc.ConvertATextToData(id, remapId, s, s.Length, hex, noBreak, noRandom, out outBytes, out outLen, out outErr);
			if (outErr != null) throw PDFException.Create(outErr);
			if (outLen <= 10) outLen = 0;
			try
			{
				outV = new byte[outLen];
				if (!outBytes.IsNull) SafeUtils.Marshal_Copy(outBytes.P, outV, 0, outLen);
				return outV;
			}
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
			finally { outBytes.Delete(); }
		}

		static public void ReadSVGDoc(Doc doc, string path, string defaultRect, bool shrinkToFit, string defaultFont, double? defaultDpi)
		{
			try
			{
				SVGDoc		svgDoc = new SVGDoc(path);
				svgDoc.SVGOptions.DrawInvisible = doc.GetInfoInt(0, "SVGDrawInvisible") != 0;

				// If 'defaultRect' has been set, then it always beats the values in the file, and 'widthpx/heightpx'
				if (defaultRect != null)
					svgDoc.SVGOptions.DefaultDocumentRect.String = defaultRect;
				svgDoc.SVGOptions.ShrinkToFit = shrinkToFit;
				if (defaultFont != null)
					svgDoc.SVGOptions.DefaultFont = defaultFont;
				if (defaultDpi != null)
					svgDoc.SVGOptions.DefaultDpi = (double)defaultDpi;
				svgDoc.ToPDF(doc);
			}
			catch (PDFException) { throw; }
			catch (Exception exc) { throw PDFException.Transcode(exc, true); }
		}

		static public string ReadPDFDoc(NDoc doc, byte[] data, string password, bool extraCheck)
		{
			return ReadPDFDoc(doc, data, password, extraCheck, 0);
		}
		static public string ReadPDFDoc(NDoc doc, MemStream stream, bool adopt, string password, bool extraCheck)
		{
			return ReadPDFDoc(doc, stream, adopt, password, extraCheck, 0);
		}

		static public string ReadPDFDoc(NDoc doc, byte[] data, string password, bool extraCheck, int skipRevisions)
		{
			string outErr = null;
			int options = (extraCheck ? 1 : 0);
			// The native revision parameter is skipRevisions plus one, as SkipRevsToStart gives;
			// -1 as the length means the whole array.
			doc.ReadData(data, -1, password, options, SkipRevsToStart(skipRevisions), null, out outErr);
			return outErr;
		}

		static public string ReadPDFDoc(NDoc doc, MemStream stream, bool adopt, string password, bool extraCheck, int skipRevisions)
		{
			string outErr = null;
			int options = (extraCheck ? 1 : 0);
			// Option bits: 1 turns on the extra check and 2 lets the native side take ownership of
			// the stream buffer.
			if (adopt) options += 2;
			IntPtr ptr = stream.P;
			try
			{
				doc.ReadDataAdopt(ref ptr, stream.Position, stream.Length, password, options, SkipRevsToStart(skipRevisions), null, out outErr);
				GC.KeepAlive(stream);
			}
			finally { stream.P = ptr; }
			return outErr;
		}

		static public int SkipRevsToStart(int skipRevisions)
		{
			return skipRevisions + 1;
		}

		static public int AddPoly(NDoc doc, string points, bool filled)
		{
			double[] outPoints = points == null ? null : Utilities.StringParamToDoubleArray(points);
			return doc.AddPolyDoubleArray(outPoints, 0, outPoints == null ? 0 : outPoints.Length, filled);
		}

		static public void RemapPages(NDoc doc, string pages)
		{
			int[] outPages = pages == null ? null : Utilities.StringParamToIntArray(pages);
			doc.RemapPagesIntArray(outPages, 0, outPages == null ? 0 : outPages.Length, false);
		}

		static public void SetTransparencyGroupToDeviceRGB(NDoc doc, int id)
		{
			if (doc.GetInfo(id, "Type") == "Group")
			{
				// If we have an ICCBased colorspace, see if its of N == 3. If it is not, adopt its Alt or simply component
				// count, if absent.
				int colorspaceID = doc.GetInfoInt(id, "CS");
				// A CS value of 0 means the colorspace is an inline name, not an indirect object,
				// so its component count is set directly on the group.
				if (colorspaceID == 0) // Simple name
				{
					doc.SetInfo(id, "CS/ICCBased/N", "3");
				}
				else
				{
					string s = doc.GetInfo(colorspaceID, "CS/ICCBased/N");
					if (s != "3")
					{
						s = doc.GetInfo(colorspaceID, "CS/ICCBased/Alternate");
						doc.SetInfo(id, "CS/Array[1]/Length", s);
						doc.SetInfo(id, "CS/ICCBased/N", "3");
					}
				}
			}
			else
			{
				doc.SetInfo(id, "Subtype", "");
				doc.SetInfo(id, "CS", "DeviceRGB");
				doc.SetInfo(id, "Type", "Group");
				doc.SetInfo(id, "CS/ICCBased/N", "3");
			}
		}

		static public void SetFormDateTimeFormat(NDoc doc, IFormatProvider provider)
		{
			// The value is held by a KeepAlive, which we can't reference, but we can issue a delete.
			// It'd be neater if we could call the constructor with null to manage deletion of a previous
			// item.
			string	outErr = null;
			if (provider == null)
			{
				// Clearing the provider frees the managed resource held under the native key and
				// then drops the key, in that order, so the native side never points at a freed
				// resource.
				string ptrStr = doc.InvokeMethod(XMethod.ManageResourceKeyPtr, 0, ResourceKeyDelete, null, out outErr);
				if (outErr != null) throw PDFException.Create(outErr);
				IntPtr ptr;
				if (!Utilities.ParseAddress(ptrStr, 0, ptrStr.Length, out ptr)) throw PDFException.Create("HandleAddressResult");
				ManagedResourceManager.Instance.InvokeDelete(WebAlvetor.ABCpdf14.Internal.ManagedResource.ResourceType.FormatProvider, ptr);
				ptrStr = doc.InvokeMethod(XMethod.ManageResourceKeyPtr, 0, ResourceKeyDropKeep, null, out outErr);
				if (outErr != null) throw PDFException.Create(outErr);
			}
			else
			{
				string ptrStr = doc.InvokeMethod(XMethod.ManageResourceKeyPtr, 0, ResourceKeyNewManaged, null, out outErr);
				if (outErr != null) throw PDFException.Create(outErr);
				IntPtr ptr;
				if (!Utilities.ParseAddress(ptrStr, 0, ptrStr.Length, out ptr)) throw PDFException.Create("HandleAddressResult");
				ManagedResourceManager.Instance.SetResource(WebAlvetor.ABCpdf14.Internal.ManagedResource.ResourceType.FormatProvider, ptr, provider);
			}
		}

		static public void PrintToXps(NDoc doc, int timeout, string inputFile, string outputFile, string printerName, string password, bool enableMacros)
		{
			string outErr = null;
			PrintToXps(doc, 0, timeout, inputFile, outputFile, printerName, string.Empty, password, string.Empty, -1, enableMacros, out outErr);
			if (outErr != null) throw PDFException.Create(outErr);
		}

		static public string PrintToXps(NDoc doc, int flags, int timeout, string inputFile, string outputFile, string printerName, string application, string password, string appPtr, int docNum, bool enableMacros, out string outErr)
		{
			// '|' separates the fields sent to the native print call, so paths, the printer name
			// and the application cannot contain it. The password is the only field that is
			// escaped, by doubling '|'.
			if (inputFile.IndexOf('|') >= 0 || outputFile.IndexOf('|') >= 0) throw PDFException.Create("PathCannotHaveFieldSeparator");
			if (printerName.IndexOf('|') >= 0) throw PDFException.Create("PrinterNameCannotHaveFieldSeparator");
			if (application.IndexOf('|') >= 0) throw PDFException.Create("PrinterAppCannotHaveFieldSeparator");
			StringBuilder sb = new StringBuilder();
			sb.Append(timeout.ToString(NumberFormatInfo.InvariantInfo));
			sb.Append('|').Append(inputFile);
			sb.Append('|').Append(outputFile);
			sb.Append('|').Append(printerName);
			sb.Append('|').Append(application);
			sb.Append('|');
			if (!string.IsNullOrEmpty(password)) sb.Append(password.Replace("|", "||").Replace("<", "[-L-LESS_THAN-]"));
			sb.Append('|').Append(appPtr);
			sb.Append('|');
			sb.Append(docNum.ToString(NumberFormatInfo.InvariantInfo));
			sb.Append(enableMacros ? ":enable_macros" : ":disable_macros");
			return doc.InvokeMethod(XMethod.PrintToXps, 0, flags, sb.ToString(), out outErr);
		}

		static public void CloseXpsPrintApp(string app)
		{
			string outErr = null;
			NDoc.InvokeStaticMethod(XMethod.CloseXpsApp, 0, 0, app, out outErr);
			if (outErr != null) throw PDFException.Create(outErr);
		}

		/// <summary>
		/// Get an indirect object from a soup. An indirect object is considered a delicate object
		/// that may or may not be legitimate, so callers may choose to have an exception thrown
		/// in lieu of passing back a null object
		/// </summary>
		/// <param name="soup">Underlying soup</param>
		/// <param name="index">Index</param>
		static public NIndirectObject GetObject(NSoup soup, int index, bool throwException, ManagedResourceManager.InvokeDelegate validator)
		{
			if (index < 0)
			{
				if (throwException) throw new ArgumentOutOfRangeException("(arg_zero)");
				return new NIndirectObject();
			}
			NIndirectObject obj = soup[index, validator];
			if (obj.IsMinusOne)
			{
				if (throwException) throw new ArgumentOutOfRangeException("(arg_obj)");
				return new NIndirectObject();
			}
			return obj;
		}

		public interface ObjMap<ObjT, SoupT> where ObjT : class
		{
			Dictionary<int, ObjT> Objs { get; }
			ObjT CreateObj(NIndirectObject p, SoupT soup);
			NIndirectObject GetN(ObjT obj);
			ObjectType GetCreationType(ObjT obj);
		}

		/// <summary>
		/// Get an indirect object from a soup, reusing the cached wrapper if it still refers to the same native object
		/// </summary>
		/// <param name="soup">Underlying soup</param>
		/// <param name="index">Index</param>
		static public ObjT GetObject<ObjMapT, ObjT, SoupT>(ObjMap<ObjT, SoupT> mapType, ObjMapT objs, SoupT soupObj, NSoup soup, int index, bool throwException, ManagedResourceManager.InvokeDelegate validator)
			where ObjMapT : ObjMap<ObjT, SoupT> where ObjT : class where SoupT : class
		{
			// Get the current object
			ObjT oldObj = null;
			objs.Objs.TryGetValue(index, out ObjT tmpObj);
			oldObj = tmpObj;
			NIndirectObject oldN = new NIndirectObject();
			if (oldObj != null)
			{
				// The cached wrapper is reused only if its native object is still at the same
				// index, refers to the same native object and was created with the same type.
				// Otherwise a new wrapper replaces it in the map.
				oldN = objs.GetN(oldObj);
				if (oldN.IsNull || oldN.ID != index)
				{
					objs.Objs.Remove(index);
					oldObj = null;
				}
			}

			// Get a new object
			NIndirectObject newN = GetObject(soup, index, throwException, validator);
			// soupObj owns the native soup; keeping it alive until after the lookup stops its
			// finalizer from freeing the soup mid-call.
			GC.KeepAlive(soupObj);

			// Return the old object, if its the same, otherwise replace it
			if (oldObj != null && !newN.IsNull && NIndirectObject.NativeSame(oldN, newN) && newN.TypeEx.Type == objs.GetCreationType(oldObj))
			{
				// The duplicate native handle is released because the cached wrapper already holds
				// one.
				newN.Delete();
				return oldObj;
			}
			GC.KeepAlive(oldObj);

			// A null result is still stored, so a missing index maps to null until the next
			// lookup.
			ObjT newObj = newN.IsNull ? null : objs.CreateObj(newN, soupObj);
			oldObj = newObj;
			objs.Objs[index] = oldObj;
			return oldObj;
		}

		/// <summary>
		/// Is index a stream object
		/// </summary>
		/// <param name="soup"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		static public bool IsStreamObj(NSoup soup, int index)
		{
			if (index <= 0) return false;
			NIndirectObject obj = soup[index, null];
			if (obj.IsMinusOne || obj.IsNull) return false;
			bool v = obj.TypeEx.IsStreamObj;
			obj.Delete();
			return v;
		}

		/// <summary>
		/// Get an indirect object of one of the given types from a soup
		/// </summary>
		/// <param name="soup">Underlying soup</param>
		/// <param name="index">Index</param>
		static public NIndirectObject GetObjectOfType(NSoup soup, int index, bool throwException, bool streamOnly, ObjectType[] types, int typeCount)
		{
			if (index < 0)
			{
				if (throwException) throw new ArgumentOutOfRangeException("(arg_zero)");
				return new NIndirectObject();
			}

			var res = soup.GetOfType(index, streamOnly, types, typeCount);
			if (res.IsMinusOne)
			{
				if (throwException) throw new ArgumentOutOfRangeException("(arg_obj)");
				return new NIndirectObject();
			}
			return res;
		}

		/// <summary>
		/// Get the trailer from a soup, or a null object if there is none
		/// </summary>
		/// <param name="soup">Underlying object manager</param>
		/// <returns></returns>
		static public NIndirectObject GetTrailer(NSoup soup, ManagedResourceManager.InvokeDelegate validator)
		{
			NIndirectObject obj = soup[-1, validator];
			return obj.IsMinusOne ? new NIndirectObject() : obj;
		}

		static public ObjT GetTrailer<ObjMapT, ObjT, SoupT>(ObjMap<ObjT, SoupT> mapType, ObjMapT objs, SoupT soupObj, NSoup soup, ManagedResourceManager.InvokeDelegate validator)
			where ObjMapT : ObjMap<ObjT, SoupT> where ObjT : class where SoupT : class
		{
			// Get the current object
			ObjT oldObj = null;
			objs.Objs.TryGetValue(-1, out ObjT tmpObj);
			oldObj = tmpObj;
			NIndirectObject oldN = new NIndirectObject();
			if (oldObj != null)
			{
				oldN = objs.GetN(oldObj);
				if (oldN.IsNull)
				{
					objs.Objs.Remove(-1);
					oldObj = null;
				}
			}

			// Get a new object
			NIndirectObject newN = GetTrailer(soup, validator);
			GC.KeepAlive(soupObj);

			// Return the old object, if its the same, otherwise replace it
			if (oldObj != null && !newN.IsNull && NIndirectObject.NativeSame(oldN, newN) && newN.TypeEx.Type == objs.GetCreationType(oldObj))
			{
				newN.Delete();
				return oldObj;
			}
			GC.KeepAlive(oldObj);

			ObjT newObj = newN.IsNull ? null : objs.CreateObj(newN, soupObj);
			oldObj = newObj;
			objs.Objs[-1] = oldObj;
			return oldObj;
		}

		/// <summary>
		/// Resolve a ref atom to an underlying native object, or return a null object if the atom is not a ref
		/// </summary>
		/// <param name="soup">Native object source</param>
		/// <param name="atom">Ref or other atom</param>
		/// <param name="outRefAtom">The last atom to be a ref, or default if none - you probably will need to Delete() it</param>
		/// <returns></returns>
		public static NIndirectObject ResolveObject(NSoup soup, ref NAtom atom, out NAtom outRefAtom)
		{
			NAtom refAtom = new NAtom();
			NIndirectObject indObj = new NIndirectObject();
			if (atom.Type == AtomType.Ref)
			{
				bool failed = false, freeRef = false;
				try
				{
					// Following a ref chain stops after 20 hops. A longer chain, which may be
					// circular, or a dangling ref, returns a null object.
					const int maxEscapes = 19;
					for (int escapes = 0; ; ++escapes)
					{
						int index = atom.get_PropInt32(AtomMethod.RefID, 0);
						if (!indObj.IsNull)
						{
							indObj.Delete();
							indObj = new NIndirectObject();
						}
						indObj = GetObject(soup, index, false, null);
						if (freeRef && !refAtom.IsNull)
							refAtom.Delete();
						refAtom = atom;
						atom = new NAtom();
						// The caller's own atom, the first refAtom, is never freed here. Only
						// intermediate ref atoms created during the walk are freed.
						if (escapes > 0)
							freeRef = true;
						if (!indObj.IsNull)
							atom = indObj.get_Atom();
						if (!atom.IsNull && atom.Type != AtomType.Ref)
							break;
						if (atom.IsNull || escapes >= maxEscapes)
						{
							failed = true;
							atom = new NAtom();
							outRefAtom = new NAtom();
							return new NIndirectObject();
						}
					}
				}
				catch
				{
					failed = true;
					throw;
				}
				finally
				{
					if (failed)
					{
						if (freeRef && !refAtom.IsNull)
							refAtom.Delete();
						if (!indObj.IsNull) indObj.Delete();
					}
				}
			}
			outRefAtom = refAtom;
			return indObj;
		}

		static public IntPtr GetUnderlyingStreamData(NDoc doc, long offset, int length)
		{
			// A null pointer means the request is out of range or no underlying data exists;
			// callers must check for it.
			if (offset < 0 || length < 0) return IntPtr.Zero;
			IntPtr ptr = IntPtr.Zero;
			ulong ulen = 0;
			doc.GetUnderlyingStreamData(out ptr, out ulen);
			if (ptr == IntPtr.Zero) return IntPtr.Zero;
			// Don't remove unsigned: we don't want to exceed ulong ranges on the add
			if ((ulong)(offset + length) > ulen) return IntPtr.Zero;
			return StaticMath.Offset(ptr, offset);
		}

		static public Exception NewInvalidHtmlEngineException()
		{
			return PDFException.Create("InvalidHtmlEngine");
		}

		static public string GetTaskCollectiveExceptionMessage(string messagePrefix, string processTerminationMessage, CollectiveException exc, out Exception outExc)
		{
			StringBuilder sb = new StringBuilder(messagePrefix);
			var	messages = new Dictionary<string, bool>();
			outExc = exc;
			foreach (Exception e in exc.Exceptions)
			{
				outExc = e;
				string	message = (processTerminationMessage != null && e is RemoteProcessTerminatedException) ? (e.Message + processTerminationMessage) : e.Message;
				int count = messages.Count;
				// The same message is appended only once. outExc ends up as the last exception,
				// whether or not its message was new.
				messages[message] = true;
				if (messages.Count > count)
				{
					if (count > 0) sb.Append("; ");
					sb.Append(message);
				}
			}
			return sb.ToString();
		}

		static public string GetTaskExceptionMessage(string messagePrefix, string genericMessage, Exception exc, out Exception outExc)
		{
			// At the moment we throw InnerException, whereas other languages and Mono
			// impose a TargetInvocationException upon us and prevent transparent proxy behaviour
			if (exc is TargetInvocationException && exc.InnerException != null)
			{
				// Direct invocation into an assembly can also take this path, which may not be ideal. DLLpdf and ActiveX both do.
				outExc = exc.InnerException;
				return messagePrefix + exc.InnerException.Message;
			}
			outExc = exc;
			return genericMessage == null ? (messagePrefix + exc.Message) : (messagePrefix + genericMessage + exc.Message);
		}

		public static int LinkDestinations(NDoc doc, IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages)
		{
			StringBuilder	sb = new StringBuilder();
			bool			addSep = false;
			foreach (int li in linkIDs)
			{
				if (addSep) sb.Append(' ');
				sb.Append(li.ToString(NumberFormatInfo.InvariantInfo));
				addSep = true;
			}
			// If the same sequence is passed for both links and destinations, the destination list
			// is left out and the native side is expected to reuse the link IDs.
			if (!ReferenceEquals(destIDs, linkIDs))
			{
				addSep = false;
				sb.Append(';');
				foreach (int di in destIDs)
				{
					if (addSep) sb.Append(' ');
					sb.Append(di.ToString(NumberFormatInfo.InvariantInfo));
					addSep = true;
				}
			}
			string	mesg = null;
			string	result = doc.InvokeMethod(XMethod.LinkDests, 0, linkPages ? 1 : 0, sb.ToString(), out mesg);
			if (mesg != null) throw PDFException.Create(mesg);
			// A result that does not parse gives a count of 0.
			int	linkCount; Utilities.TryParseInt32(result, out linkCount);
			return linkCount;
		}

		public struct MeasureTextParams
		{
			public double FontSize, CharSpacing, WordSpacing;
			public bool Italic, Bold;
			public double Outline;

			public MeasureTextParams(NTextStyle style, object owner)
			{
				FontSize = style.Size;
				CharSpacing = style.CharSpacing;
				WordSpacing = style.WordSpacing;
				Italic = style.Italic;
				Bold = style.Bold;
				Outline = style.Outline;
				GC.KeepAlive(owner);
			}

			public MeasureTextParams(double fontSize, double charSpacing, double wordSpacing, bool italic, bool bold, double outline)
			{
				FontSize = fontSize;
				CharSpacing = charSpacing;
				WordSpacing = wordSpacing;
				Italic = italic;
				Bold = bold;
				Outline = outline;
			}
		}

		public static double MeasureText<MetricsT, RuneT, RunePairT>(NIndirectObject font,
			ref MetricsT metrics, string text, in MeasureTextParams parms, IMeasureTextStyleParams styleParams,
			int defaultSize1000ths, string valsName, out int lines,
			IList<double> outVals) where MetricsT : IFontMetricsSource<RuneT, RunePairT>
		{
			// Cannot use the shortcut option for vertical fonts
			bool haveStyleParams = styleParams != null;
			// Directional text, non-normal character usage and vertical fonts go to the native
			// measurer, because the managed loop below only sums horizontal advances.
			if (haveStyleParams &&
				(styleParams.Direction != XTextStyle.DirectionType.Default ||
					styleParams.CharUsage != CharUsageType.Default ||
					ObjectUtils.FontObjIsVertical(font)))
			{
				NDoc.MeasureTextParams	ntextStyle = new()
				{
					Html = false,
					FontSize = parms.FontSize,
					CharSpacing = parms.CharSpacing,
					WordSpacing = parms.WordSpacing,
					Bold = parms.Bold,
					Italic = parms.Italic,
					Outline = parms.Outline,
					PreserveSpace = styleParams.PreserveSpace,
					Kerning = (int)styleParams.Kerning,
					CharUsage = (int)styleParams.CharUsage,
					Direction = (int)styleParams.Direction,
					Shaping = 0,
				};
				return NDoc.MeasureText(font, text, ref ntextStyle, valsName, out lines, outVals);
			}

			// Cache
			IRuneConvert<RuneT>	runeToIdFunc = metrics.RuneConvert;
			IDictionary<RuneT, int> dict = metrics.Widths;
			// Kerning pairs are fetched only when style params ask for kerning. Without style
			// params, kerning is never applied.
			IDictionary<RunePairT, int> kernDict = !(haveStyleParams && styleParams.Kerning != XTextStyle.KerningType.None) ? null : metrics.Kernings;
			bool preserveSpace = !haveStyleParams || styleParams.PreserveSpace;
			bool? fontObjIsComposite = null;

			// Loop, with line support if enabled
			if (haveStyleParams) defaultSize1000ths = int.MinValue;
			lines = 1;
			int pos = 0;
			double[] outValsNative = outVals as double[];
			double ret = 0;  // the longest line in this text
			double lineTotal = 0; // the length of the current line
			double spaceAct = 0; // pending width of whitespace not yet followed by a visible character
			int act = 0;
			int space = 0;
			int spaces = 0;
			int oSpaces = 0;
			int trailingSpaces = 0;
			int lineStart = 0;
			// 65533 is U+FFFD, the replacement character, used here as "no previous character": it
			// disables kerning against the prior rune and marks the start of a line.
			int lastChar = 65533;
			var lastRune = runeToIdFunc.ToRune(lastChar);
			bool wasSpace = false;
			for (int i = 0; i < text.Length; ++i)
			{
				bool missingCharHasSurrogate = false;
				char c = text[i];

				//CR or LF
				if (haveStyleParams && (c == '\r' || c == '\n'))
				{
					++lines;
					// The line length passed on excludes trailing spaces, so character spacing is
					// counted only between the characters that are measured. If the line holds
					// only whitespace, MeasureTextLine is skipped.
					if (lineStart < i - trailingSpaces)
						lineTotal += MeasureTextLine<MetricsT, RuneT, RunePairT>(ref fontObjIsComposite, font, i - trailingSpaces - lineStart, in parms, act, spaces);
					if (ret < lineTotal) ret = lineTotal; // This this the dominant line in the entire text (a candidate)
					if (outVals != null)
					{
						if (outValsNative != null)
						{
							if (pos >= outValsNative.Length)
								throw new ArgumentOutOfRangeException(valsName ?? "outValsDouble", "(arg_len)");
							outValsNative[pos++] = lineTotal;
						}
						else outVals.Add(lineTotal);
					}
					lineTotal = 0; // The current line started
					spaceAct = 0;
					act = 0;
					space = 0;
					spaces = 0;
					oSpaces = 0;
					trailingSpaces = 0;
					// A CR followed by LF counts as one line break, not two.
					if (c == '\r' && (i + 1) < text.Length && text[i + 1] == '\n') // Swallow the LF when CRLF
						i++;
					lineStart = i + 1;
					if (lastChar != 65533)
					{
						lastChar = 65533;
						lastRune = runeToIdFunc.ToRune(lastChar);
					}
					wasSpace = false;

					continue;
				}

				int chr; // 32bit encoding of the character in the string
				if ((i + 1) < text.Length && char.IsSurrogatePair(c, text[i + 1]))
					chr = char.ConvertToUtf32(c, text[++i]);
				else if (char.IsSurrogate(c))
				{
					// A lone surrogate cannot be mapped to a rune, so it is measured as a missing
					// glyph even when U+FFFD has a width in the font.
					chr = 65533;	// Need to flag bad character as missing
					missingCharHasSurrogate = true;
				}
				else chr = (int)c;

				RuneT	rune = chr == lastChar ? lastRune : runeToIdFunc.ToRune(chr);

				if (missingCharHasSurrogate || !dict.TryGetValue(rune, out int value))
				{
					if (defaultSize1000ths < 0)
					{
						if (haveStyleParams && defaultSize1000ths == int.MinValue)
							defaultSize1000ths = metrics.DefaultWidth;
						if (defaultSize1000ths < 0)
						{
							// Without style params, a negative defaultSize1000ths means no
							// fallback width was supplied, so a missing glyph is an error. With
							// style params, the error is raised only if the font itself has no
							// usable default width.
							if (!haveStyleParams || defaultSize1000ths == int.MinValue)
							{
								throw new ArgumentException(
									"GlyphNotEmbedded (0x" + chr.ToString(chr <= 0xFF ? "X2" : "X4") + " at " + i.ToString() +
									(haveStyleParams ? ")" : " looking for non-ASCII)"), "text");
							}
						}
					}
					value = defaultSize1000ths;
				}
				bool isSpace = false;
				// Trailing whitespace is held back until a visible character follows it
				if (preserveSpace)
				{
					act += value;
				}
				else if (char.IsWhiteSpace(c))
				{
					space += value;
					// Whitespace widths pile up in thousandths of an em; once the sum reaches 2^24
					// either way it is converted to points and moved into spaceAct so the int
					// cannot overflow. For example, 0x1000000 / 1000.0 * 12pt is about 201327
					// points.
					if (space >= 0x1000000 || space <= -0x1000000)
					{
						spaceAct += space / 1000.0 * parms.FontSize;
						space = 0;
					}
					trailingSpaces++;
					isSpace = true;
				}
				else
				{
					// A visible character commits the held-back whitespace: the pending point
					// width, the pending thousandths in space, and the counted spaces all become
					// part of the line. Trailing whitespace that no visible character follows is
					// never added.
					lineTotal += spaceAct;
					spaceAct = 0;
					act += space + value;
					space = 0;
					spaces += oSpaces;
					oSpaces = 0;
					trailingSpaces = 0;
				}
				// Do not add in kerning on the first char, since it does not logically take
				// any role in the positioning of the cell the rune represents.
				// Some exotic fonts instruct the initial character to 'kern'
				// across a space from previous fragment, which is just silly
				if (kernDict != null && lastChar != 65533 && chr != 65533 && !wasSpace && !isSpace &&
					kernDict.TryGetValue(metrics.ToRunePair(lastRune, rune), out int val))
					act += val;
				// The same 2^24 spill guard for visible glyph widths; act is folded into lineTotal
				// in points, so lineTotal plus the final act still gives the whole line.
				if (act >= 0x1000000 || act <= -0x1000000)
				{
					lineTotal += act / 1000.0 * parms.FontSize;
					act = 0;
				}
				
				// Count spaces for word spacing
				if (c == ' ')
				{
					if (preserveSpace)
						++spaces;
					else ++oSpaces;
				}

				lastChar = chr;
				lastRune = rune;
				wasSpace = isSpace;
			}
			// The last line is measured only if text remains after the final break. A text ending
			// in a newline still reports an extra zero-width line to outVals.
			if (lineStart < text.Length)
				lineTotal += MeasureTextLine<MetricsT, RuneT, RunePairT>(ref fontObjIsComposite, font, text.Length - trailingSpaces - lineStart, in parms, act, spaces);
			if (outVals != null)
			{
				if (outValsNative != null)
				{
					if (pos >= outValsNative.Length)
						throw new ArgumentOutOfRangeException(valsName ?? "outValsDouble", "(arg_len)");
					outValsNative[pos++] = lineTotal;
				}
				else outVals.Add(lineTotal);
			}
			if (ret < lineTotal) ret = lineTotal; // This this the dominant line in the entire text (a candidate)
			return ret;
		}

		// Returns the width in points of a run of len characters measured at textWidth1000 thousandths of an em,
		// with character spacing, word spacing and style adjustments applied.
		internal static double MeasureTextLine<MetricsT, RuneT, RunePairT>(ref bool? fontObjIsComposite, NIndirectObject font, int len,
			in MeasureTextParams parms, int textWidth1000, int numSpaces) where MetricsT : IFontMetricsSource<RuneT, RunePairT>
		{
			if (parms.FontSize > 0)
			{
				double adj;
				if (parms.CharSpacing != 0)
				{
					// 0.5 rounds to the nearest unit
					adj = parms.CharSpacing * (1000d / parms.FontSize) + (parms.CharSpacing >= 0 ? 0.5 : -0.5);
					// Character spacing applies len-1 times, once between each pair of characters.
					// For example, CharSpacing 1pt at FontSize 10 gives adj 100.5, truncated to
					// 100 thousandths per gap.
					textWidth1000 += (len - 1) * (adj < int.MinValue ? int.MinValue : adj > int.MaxValue ? int.MaxValue : (int)adj);
				}
				// Word spacing is skipped for composite fonts. The composite test is run at most
				// once per MeasureText call through the shared nullable cache.
				if (parms.WordSpacing != 0 &&
					!(fontObjIsComposite ?? (fontObjIsComposite = ObjectUtils.FontObjIsComposite(font)).Value))
				{
					adj = parms.WordSpacing * (1000d / parms.FontSize) + (parms.WordSpacing >= 0 ? 0.5 : -0.5);
					textWidth1000 += numSpaces * (adj < int.MinValue ? int.MinValue : adj > int.MaxValue ? int.MaxValue : (int)adj);
				}
			}
			double measure = textWidth1000 / 1000d * parms.FontSize;
			// A fixed allowance is added for synthetic styles: italic adds a quarter em and bold
			// adds 3% of an em. At 12pt that is 3pt for italic and 0.36pt for bold.
			if (parms.Italic) measure += parms.FontSize * .25;
			if (parms.Bold) measure += parms.FontSize * 3 / 100;
			measure += parms.Outline;
			return measure;
		}

		internal static WebAlvetor.ABCpdf14.Objects.PixMap TryGetPageAsPixMap(WebAlvetor.ABCpdf14.Objects.IndirectObject host, XRect box, bool allowFlipsAndRotations)
		{
			XTransform tm = new XTransform();
			List<IndirectObject> chain = new List<IndirectObject>();
			chain.Add(host);
			IndirectObject form;
			WebAlvetor.ABCpdf14.Operations.Resorcerer res = new WebAlvetor.ABCpdf14.Operations.Resorcerer();
			while ((form = TryGetPageAsPixMapStep(chain, res, box, tm, allowFlipsAndRotations)) != null)
			{
				if (!(form is PixMap))
				{
					for (int i = 0; i < chain.Count; i++)
						if (chain[i].ID == form.ID) return null;  // circular reference
					chain.Insert(0, form);
				}
				else return (PixMap)form;
			}
			return null;
		}

		private static IndirectObject TryGetPageAsPixMapStep(List<WebAlvetor.ABCpdf14.Objects.IndirectObject> chain, WebAlvetor.ABCpdf14.Operations.Resorcerer res, XRect box, XTransform tm, bool allowFlipsAndRotations)
		{
			// Get the holder
			WebAlvetor.ABCpdf14.Objects.IndirectObject obj = chain[0];

			// Get the content stream, which is held as a Page or a FormXObject
			WebAlvetor.ABCpdf14.Objects.Page p = obj as WebAlvetor.ABCpdf14.Objects.Page;
			WebAlvetor.ABCpdf14.Objects.FormXObject f = obj as WebAlvetor.ABCpdf14.Objects.FormXObject;
			byte[] data = null;

			// Get the page content
			if (p != null)
			{
				StreamObject[] layers = p.GetLayers();
				int srcCount = 0;
				for (int i = 0; i < layers.Length; i++)
				{
					// This adds the layer count for each layer, so the limit of 100 is reached
					// once the count squared exceeds 100, that is with more than 10 layers.
					srcCount += layers.Length;
					if (srcCount > 100) return null;
				}
				data = p.GetContentData();
			}

			// Get the form content, failing if it cannot be decompressed
			if (f != null)
			{
				// Only small forms, of 100 bytes or fewer, are looked into; a simple wrapper draws
				// a single XObject.
				if (f.Length > 100) return null;
				if (!f.Decompress()) throw new Exception("Cant decompress a FormXObject");
				data = f.GetData();
			}

			// Get the transform
			int saves = 0;
			string resrcType = null;
			XTransform formTm = null;
			Stack<XTransform> tmStack = new Stack<XTransform>();
			tmStack.Push(new XTransform(tm.ToString()));

			// Enumerate operations
			ArrayAtom content = ArrayAtom.FromContentStream(data);
			foreach (var op in OpAtom.Find(content))
			{
				string opName = op.Item1;
				if (opName == am.bkj(1512966180) || opName == am.bkj(1512966205))
					continue;
				// Only q, Q, cm and Do are allowed. Any other operator means the page draws more
				// than a single image, so the search fails.
				switch (opName)
				{
				case "q":
					tmStack.Push(new XTransform(tmStack.Peek().Elements));
					continue;
				case "Q":
					{
						tmStack.Pop();
						// An unbalanced Q would empty the stack, including the base transform.
						if (tmStack.Count == 0) return null; // paranoiac consistency check
					}
					continue;
				case "cm":
					{
						Atom[] p1 = OpAtom.GetParameters(content, op.Item2);
						XTransform addTm = new XTransform(((WebAlvetor.ABCpdf14.Atoms.NumAtom)p1[0]).Real, ((WebAlvetor.ABCpdf14.Atoms.NumAtom)p1[1]).Real, ((WebAlvetor.ABCpdf14.Atoms.NumAtom)p1[2]).Real, ((WebAlvetor.ABCpdf14.Atoms.NumAtom)p1[3]).Real, ((WebAlvetor.ABCpdf14.Atoms.NumAtom)p1[4]).Real, ((WebAlvetor.ABCpdf14.Atoms.NumAtom)p1[5]).Real);
						tmStack.Peek().PostMultiply(addTm);
					}
					continue;
				case "Do":
					++saves;
					if (!(OpAtom.GetParameter(content, op.Item2) is NameAtom nameAtom)) return null;
					resrcType = nameAtom.Text;
					formTm = new XTransform(tmStack.Peek().String);
					continue;
				default: return null;
				}
			}

			// We must have found an XObject draw
			if (resrcType == null || formTm == null) return null;
			tm.String = formTm.String;
			// Get the resource and signal a win if its a match
			AtomAndObject fetched = res.GetResource(chain, WebAlvetor.ABCpdf14.Operations.ResourceType.XObject, resrcType);
			WebAlvetor.ABCpdf14.Objects.IndirectObject final = fetched == null ? null : fetched.Object;
			if (final is WebAlvetor.ABCpdf14.Objects.PixMap image)
			{
				// With more than one draw, the image must not be masked
				if (saves > 1)
				{
					if (image.SMask != null || image.Mask != null || image.Matte != null)
						return null;
				}
				// Get the transformed page corners
				XPoint[] pts = formTm.TransformPoints(new XPoint[] { new XPoint(0, 0), new XPoint(1, 0), new XPoint(1, 1) });
				double x0 = Math.Min(Math.Min(pts[0].X, pts[1].X), pts[2].X);
				double x1 = Math.Max(Math.Max(pts[0].X, pts[1].X), pts[2].X);
				double y0 = Math.Min(Math.Min(pts[0].Y, pts[1].Y), pts[2].Y);
				double y1 = Math.Max(Math.Max(pts[0].Y, pts[1].Y), pts[2].Y);

				// Only axis aligned placements: no scaling across corners, skewing or arbitrary rotation.
				for (int i = 0; i < pts.Length; ++i)
				{
					if (pts[i].X != x0 && pts[i].X != x1) return null; // no unlocated corners
					if (pts[i].Y != y0 && pts[i].Y != y1) return null;
				}
				// Without flips or rotations we must have a left bottom origin
				if (!allowFlipsAndRotations)
				{
					if (pts[0].X > pts[1].X) return null;
					if (pts[1].Y > pts[2].Y) return null;
				}

				// We must have matching box dimension
				if (!box.Rectangle.Equals(XRect.FromLbwh(x0, y0, x1 - x0, y1 - y0).Rectangle))
					return null;

				// Winner!
				return image;
			}
			else if (final is Objects.FormXObject form)
			{
				XPoint[] pts = form.BBox.GetCorners();
				var innerTm = form.Matrix;
				if (innerTm != null)
					pts = innerTm.TransformPoints(pts);
				pts = formTm.TransformPoints(pts);
				// A nested form counts only if its transformed bounding box encloses the target
				// box within PDFLimits.Epsilon.
				if (XRect.IsRectEnclosed(box, pts, PDFLimits.Epsilon))
					return form;
			}
			return null;
		}

		public sealed class RenderPreparer
		{
			public bool Prepared;
			private Stream mSourceStream;
			private string mPath;
			public RenderPreparer(Stream sourceStream, string tempPath)
			{
				mSourceStream = sourceStream;
				mPath = tempPath;
			}

			public ManagedDelegate PrepareMethod
			{
				get { return new ManagedDelegate(this.Prepare); }
			}

			public void Prepare(IntPtr data, IntPtr parameters)
			{
				if (parameters == IntPtr.Zero) return;
				// A non-zero data value is not a write request and is ignored. Writing 1 through
				// parameters signals to the native side that preparation is done.
				if (data.ToInt32() != 0) return; // not a write request
				// An empty source stream is not copied, and Prepared stays false.
				if (mSourceStream.Length <= 0) return;
				using (FileStream fs = new FileStream(mPath, FileMode.Create, FileAccess.Write))
				{
					mSourceStream.Position = 0;
					FileUtils.StreamToStream(mSourceStream, fs);
				}
				SafeUtils.Marshal_WriteInt32(parameters, 1);
				Prepared = true;
			}

			static public ManagedDelegate PrepareAlwaysMethod
			{
				get { return PrepareAlways; }
			}
			static public void PrepareAlways(IntPtr data, IntPtr parameters)
			{
				if (parameters == IntPtr.Zero) return;
				if (data.ToInt32() != 0) return; // not a write request
				SafeUtils.Marshal_WriteInt32(parameters, 1);
			}
		}

		public interface IFontMetricsSource<RuneT, RunePairT>
		{
			IRuneConvert<RuneT> RuneConvert { get; }
			IDictionary<RuneT, int> Widths { get;}
			IDictionary<RunePairT, int> Kernings { get; }
			int DefaultWidth { get; }
			RunePairT ToRunePair(RuneT v0, RuneT v1);
		}

		public interface IMeasureTextStyleParams
		{
			bool PreserveSpace { get; }
			XTextStyle.KerningType Kerning { get; }
			CharUsageType CharUsage { get; }
			XTextStyle.DirectionType Direction { get; }
		}
	}
}
