/*
 * Exports `Doc` pages to an SWF movie, imports SWF movies into a document, and provides helpers
 * for Flash variables and scaling. `SaveAsSwf` picks one of three modes: the current page alone,
 * every page appended after an existing movie's frames, or every page rewritten. It drives
 * `SwfExporter` through `PreProcess`, `Export` and `ExportRootSprite`, then writes the header, any
 * copied body, the new content and, when compressed, a checksum trailer. `GetContentStream`
 * unpacks packed argument arrays into a `SwfImportOperation`. `ApplyFlashVars` converts .NET
 * values with `ToSwfData` and passes them to a running `SwfContext`, with `ReferenceEquality`
 * keeping each shared collection mapped to one SWF object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
using WebAlvetor.FlashWrite;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal static partial class SwfUtils
	{
		/// <summary>
		/// Resets the header but keeps its raw frame-rate value, then sets the frame bounds from
		/// the page metrics and returns the factors that exported content is scaled by. A template
		/// DPI that is not finite and above epsilon counts as unset, and an unset axis borrows the
		/// other axis's DPI. With both unset, the unscaled size is used and both factors are 1. The
		/// factor is 5*dpi/(18*Scale): dpi 72 with Scale 20 gives 360/360 = 1, and dpi 144 gives 2.
		/// </summary>
		private static void SetFrameBounds(SwfExporter.PageMetrics pageMetrics, MSaveTemplateData templateData, ref SwfHeader swfHeader, out double scaleX, out double scaleY)
		{
			// The raw value is saved because default(SwfHeader) clears it, and the multi-page
			// caller relies on it staying nonzero after this call.
			ushort frameRateMarker = swfHeader.FrameRate.RawUInt16;
			swfHeader = default(SwfHeader);
			swfHeader.FrameRate.RawUInt16 = frameRateMarker;
			double dpiX = 0.0;
			double dpiY = 0.0;
			if (templateData != null)
			{
				dpiX = templateData.MeasureDpiX;
				dpiY = templateData.MeasureDpiY;
				if (!(dpiX > double.Epsilon) || double.IsPositiveInfinity(dpiX))
				{
					dpiX = 0.0;
				}
				if (!(dpiY > double.Epsilon) || double.IsPositiveInfinity(dpiY))
				{
					dpiY = 0.0;
				}
			}
			int width = pageMetrics.GetScaledInt(pageMetrics.MaxWidth);
			int height = pageMetrics.GetScaledInt(pageMetrics.MaxHeight);
			if (dpiX <= 0.0 && dpiY <= 0.0)
			{
				swfHeader.FrameBounds.Width = width;
				swfHeader.FrameBounds.Height = height;
				scaleX = 1.0;
				scaleY = 1.0;
				return;
			}
			if (dpiX <= 0.0)
			{
				dpiX = dpiY;
			}
			if (dpiY <= 0.0)
			{
				dpiY = dpiX;
			}
			scaleX = 5.0 * dpiX / (double)(18.0 * pageMetrics.Scale);
			// A zero Scale makes the factor infinite or NaN; that axis then falls back to the
			// unscaled size with factor 1.
			if (double.IsInfinity(scaleX) || double.IsNaN(scaleX))
			{
				scaleX = 1.0;
				swfHeader.FrameBounds.Width = width;
			}
			else
			{
				double scaledWidth = Math.Round(scaleX * (double)width);
				if (scaledWidth <= 2147483647.0)
				{
					swfHeader.FrameBounds.Width = (int)scaledWidth;
				}
				else
				{
					swfHeader.FrameBounds.Width = int.MaxValue;
					// When the bound is clamped to int.MaxValue, the factor is reduced so content
					// scales to the clamped bound rather than the requested one.
					scaleX = 2147483647.0 / (double)width;
				}
			}
			scaleY = 5.0 * dpiY / (double)(18.0 * pageMetrics.Scale);
			if (double.IsInfinity(scaleY) || double.IsNaN(scaleY))
			{
				scaleY = 1.0;
				swfHeader.FrameBounds.Height = height;
				return;
			}
			double scaledHeight = Math.Round(scaleY * (double)height);
			if (scaledHeight <= 2147483647.0)
			{
				swfHeader.FrameBounds.Height = (int)scaledHeight;
				return;
			}
			swfHeader.FrameBounds.Height = int.MaxValue;
			scaleY = 2147483647.0 / (double)height;
		}

		/// <summary>
		/// Writes one RemoveObject tag per queued entry, last entry first, reusing a single tag
		/// object and swapping only its data. The list is then emptied so no entry is written
		/// twice; a null or empty list writes nothing.
		/// </summary>
		private static void WriteRemoveTags(SwfExporter swfExporter, List<RemoveObjectTag.Data> list)
		{
			if (list != null && list.Count > 0)
			{
				RemoveObjectTag removeObjectTag = new RemoveObjectTag();
				int index = list.Count;
				do
				{
					index--;
					removeObjectTag.RemoveData = list[index];
					swfExporter.WriteControlTag(removeObjectTag, null);
				}
				while (index > 0);
				list.Clear();
			}
		}

		/// <summary>
		/// Saves the current page, or all pages, as SWF to stream; error is null on success,
		/// otherwise a message. A null existingSwfHeaderPath exports only the current page within
		/// doc.Rect. A path to an SWF file appends every page as new frames after that movie's
		/// body. A string starting with the rewriting marker exports every page without reading any
		/// file. The finally disposes the exporter and any opened file and body streams on every
		/// exit.
		/// </summary>
		public static void SaveAsSwf(Doc doc, System.IO.Stream stream, string existingSwfHeaderPath, MSaveTemplateData templateData, out string error)
		{
			SwfExporter swfExporter = null;
			System.IO.Stream bodyStream = null;
			System.IO.FileStream fileStream = null;
			try
			{
				int page = doc.Page;
				// Page 0 means no page is selected, which fails with "No page set.".
				Page currentPage = ((page == 0) ? null : doc.ObjectSoup[page] as Page);
				if (currentPage == null)
				{
					error = "No page set.";
				}
				else
				{
					// Raw frame rate for a new movie unless an abcfps field overrides it; when
					// appending, the header comes from the existing file instead.
					ushort frameRate = 64;
					// Only the first 22 characters of the marker are compared. A longer string
					// must have '\0' at index 22, otherwise it is treated as a file path.
					bool rewriting = existingSwfHeaderPath != null && existingSwfHeaderPath.Length >= 22 && string.CompareOrdinal(existingSwfHeaderPath, 0, "ABCpdffrombuilder.rewritingswf", 0, 22) == 0;
					if (rewriting && existingSwfHeaderPath.Length > 22)
					{
						if (existingSwfHeaderPath[22] != '\0')
						{
							rewriting = false;
						}
						else
						{
							// Fields after the marker are separated by '\0'. A field "abcfps:N"
							// sets the frame rate to N, parsed as an invariant ushort, and an
							// unparsable N keeps the earlier rate. For example, the prefix
							// followed by "\0abcfps:12" yields 12. Each pass moves position just
							// past the next '\0', or to the end when none remains.
							int position = 23;
							do
							{
								if (existingSwfHeaderPath.Length > position + 6 && string.CompareOrdinal(existingSwfHeaderPath, position, "abcfps:", 0, 7) == 0 && existingSwfHeaderPath[position + 6] == ':')
								{
									int valueStart = position + 6 + 1;
									position = existingSwfHeaderPath.IndexOf('\0', valueStart);
									if (ushort.TryParse((position >= 0) ? existingSwfHeaderPath.Substring(valueStart, position - valueStart) : existingSwfHeaderPath.Substring(valueStart), System.Globalization.NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out ushort value))
									{
										frameRate = value;
									}
								}
								else
								{
									position = existingSwfHeaderPath.IndexOf('\0', position);
								}
								if (position < 0)
								{
									position = existingSwfHeaderPath.Length;
								}
								else
								{
									position++;
								}
							}
							while (position < existingSwfHeaderPath.Length);
						}
					}
					SwfHeaderReader swfHeaderReader = null;
					if (existingSwfHeaderPath != null && !rewriting)
					{
						// In append mode the existing header is read first, and a read error
						// returns before anything is exported.
						fileStream = new System.IO.FileStream(existingSwfHeaderPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
						swfHeaderReader = new SwfHeaderReader();
						error = swfHeaderReader.Read(fileStream);
						if (error != null)
						{
							return;
						}
					}
					swfExporter = new SwfExporter(currentPage);
					if (templateData != null)
					{
						swfExporter.ImageDisplaySmoothing = templateData.ImageDisplaySmoothing;
						swfExporter.JpegQuality = templateData.JpegQuality;
						swfExporter.ReencodeJpeg = templateData.ReencodeJpeg;
					}
					double scaleX = 1.0;
					double scaleY = 1.0;
					List<RemoveObjectTag.Data> removeList = null;
					SwfHeader swfHeader = default(SwfHeader);
					SwfExporter.SpriteInfo spriteInfo = new SwfExporter.SpriteInfo();
					SwfExporter.PageMetrics pageMetrics = new SwfExporter.PageMetrics();
					if (swfHeaderReader != null)
					{
						swfHeader = swfHeaderReader.Header;
						// New character ids start above the highest id the existing movie uses.
						swfExporter.CharacterId = (ushort)(swfHeaderReader.MaxCharacterId + 3);
					}
					if (swfHeaderReader != null || rewriting)
					{
						// Every page is pre-processed before any page is exported, so all streams
						// exist at once. The finally releases their raw data even after an early
						// return.
						SwfExporter.PageStream[] pageStreams = new SwfExporter.PageStream[doc.PageCount];
						try
						{
							for (int i = 1; i <= pageStreams.Length; i++)
							{
								currentPage = doc.GetPageByNumber(i);
								if (currentPage == null)
								{
									error = string.Format("Page not found. Number: {0}.", i);
									return;
								}
								error = swfExporter.PreProcess(currentPage, out pageStreams[i - 1].Stream);
								if (error != null)
								{
									return;
								}
								pageStreams[i - 1].Page = currentPage;
								// When rewriting, metrics accumulate over all pages seen so far,
								// and a snapshot is stored with each page. That snapshot is
								// restored before the page is exported.
								if (swfHeaderReader == null)
								{
									pageMetrics.IncludeSize(currentPage, null);
									pageStreams[i - 1].CopyMetrics(pageMetrics);
								}
							}
							if (swfHeaderReader == null)
							{
								removeList = new List<RemoveObjectTag.Data>();
								pageMetrics.UpdateScale();
							}
							for (int j = 1; j <= pageStreams.Length; j++)
							{
								// The previous page's root sprite is emitted before the next page
								// is exported; the last page's sprite is emitted after the loop.
								if (j > 1)
								{
									swfExporter.ExportRootSprite(spriteInfo, false, removeList);
									spriteInfo.Clear();
								}
								if (swfHeaderReader == null)
								{
									pageStreams[j - 1].CopyMetricsTo(pageMetrics);
								}
								else
								{
									// When appending, each page is measured on its own, and its
									// frame number follows the existing frame count: with 10
									// existing frames, page 1 exports as frame 11.
									pageMetrics.ClearMaxSize();
									pageMetrics.IncludeSize(pageStreams[j - 1].Page, null);
									pageMetrics.UpdateScale();
								}
								error = swfExporter.Export(pageStreams[j - 1], pageMetrics, spriteInfo, (swfHeaderReader != null) ? (swfHeader.FrameCount + j) : 0);
								if (error != null)
								{
									return;
								}
								if (swfHeaderReader == null)
								{
									// A zero raw frame rate marks that bounds are not yet set, so
									// SetFrameBounds runs only once, for the first page. Setting 1
									// first gives SetFrameBounds a nonzero value to keep; the real
									// rate is stored after the loop.
									if (swfHeader.FrameRate.RawUInt16 == 0)
									{
										swfHeader.FrameRate.RawUInt16 = 1;
										SetFrameBounds(pageMetrics, templateData, ref swfHeader, out scaleX, out scaleY);
									}
									spriteInfo = swfExporter.Export(spriteInfo, scaleX, scaleY, true);
									WriteRemoveTags(swfExporter, removeList);
								}
							}
							// Keeps doc reachable until every page has been exported.
							GC.KeepAlive(doc);
						}
						finally
						{
							int index = pageStreams.Length;
							while (index > 0)
							{
								index--;
								if (pageStreams[index].Stream != null)
								{
									pageStreams[index].Stream.ClearStreamRawData();
								}
							}
						}
					}
					else
					{
						// Single-page mode measures the page within doc.Rect. The stream's raw
						// data is released whether or not export failed, before any error is
						// returned.
						Render.ContentStream contentStream = null;
						error = swfExporter.PreProcess(currentPage, out contentStream);
						if (error == null)
						{
							pageMetrics.IncludeSize(currentPage, doc.Rect);
							pageMetrics.UpdateScale();
							error = swfExporter.Export(currentPage, contentStream, pageMetrics, spriteInfo, 0);
						}
						if (error == null)
						{
							SetFrameBounds(pageMetrics, templateData, ref swfHeader, out scaleX, out scaleY);
							spriteInfo = swfExporter.Export(spriteInfo, scaleX, scaleY, true);
						}
						GC.KeepAlive(doc);
						if (contentStream != null)
						{
							contentStream.ClearStreamRawData();
						}
						if (error != null)
						{
							return;
						}
					}
					if (swfHeaderReader == null)
					{
						// A movie with no frames gets the stop action placed first in its frame
						// actions.
						if (swfExporter.FrameCount <= 0)
						{
							spriteInfo.Sprite.FrameDoAction.Insert(0, swfExporter.StopAction);
						}
						swfHeader.FrameRate.RawUInt16 = frameRate;
						// Compression is chosen only when the compressed byte count plus 64 is
						// below the current position. An appended movie keeps the flag from its
						// existing header.
						swfHeader.Compressed = swfExporter.CompressedByteCount + 64L < swfExporter.Position;
					}
					// The final root sprite, any queued removals and the End tag complete the new
					// content before anything is written to stream.
					swfExporter.ExportRootSprite(spriteInfo, false, removeList);
					WriteRemoveTags(swfExporter, removeList);
					swfExporter.WriteControlTag(EndTag.Instance, null);
					long bodyLength = 0L;
					bool needsShowFrame = false;
					if (swfHeaderReader != null)
					{
						bodyStream = swfHeaderReader.GetBodyStream(fileStream);
						if (bodyStream == null)
						{
							throw PDFException.Create("Body stream missing.");
						}
						bodyLength = swfHeaderReader.BodyLength;
						needsShowFrame = swfHeaderReader.NeedsEndingShowFrame;
					}
					// The length counts the copied body, plus 2 bytes when a closing ShowFrame tag
					// must be added.
					error = swfExporter.WriteUncompressedHeaderTo(stream, ref swfHeader, needsShowFrame ? (bodyLength + 2L) : bodyLength);
					if (error != null)
					{
						return;
					}
					// bodyLength is 0 unless appending, so bodySize is 0 in the other modes.
					int bodySize = (int)bodyLength;
					uint adler = 1u;
					System.IO.Stream output = null;
					byte[] buffer;
					if (!swfHeader.Compressed)
					{
						// With nothing to copy, this buffer is empty; it is only used to copy the
						// body.
						buffer = new byte[Math.Min(8192, bodySize)];
						output = stream;
					}
					else
					{
						// The compressed buffer is at least 4 bytes because it is reused for the
						// two leading bytes and the four-byte checksum trailer.
						buffer = new byte[((bodySize > 4) ? Math.Min(8192, bodySize) : 4)];
						buffer[0] = 88;
						buffer[1] = 133;
						// These two fixed bytes go to stream directly, ahead of the deflate
						// output.
						stream.Write(buffer, 0, 2);
						output = ZlibCompressStream.NewSwfDeflateStream(stream, true);
					}
					try
					{
						SwfWriter swfWriter = new SwfWriter(output);
						if (!swfHeader.Compressed)
						{
							swfExporter.WriteCompressableHeaderTo(swfWriter, ref swfHeader);
						}
						else
						{
							// In compressed mode every uncompressed byte must be folded into adler
							// in write order, so each write below also updates it.
							swfExporter.WriteCompressableHeaderTo(swfWriter, ref swfHeader, ref adler);
						}
						if (swfHeaderReader != null)
						{
							if (bodySize > 0)
							{
								// Flushing pushes the writer's buffered header bytes to output
								// before body bytes are written to output directly, which
								// preserves their order.
								swfWriter.Flush();
								int chunk = Math.Min(8192, bodySize);
								int copied = 0;
								while (copied < bodySize)
								{
									if (chunk > bodySize - copied)
									{
										chunk = bodySize - copied;
									}
									// A short read throws rather than writing a truncated body.
									if (bodyStream.Read(buffer, 0, chunk) != chunk)
									{
										throw PDFException.Create("Unexpected SWF body size.");
									}
									output.Write(buffer, 0, chunk);
									if (swfHeader.Compressed)
									{
										adler = Adler32.Add(adler, buffer, 0, chunk);
									}
									copied += chunk;
								}
							}
							// The body stream can be the file stream itself, so it is disposed
							// separately only when it differs.
							if (bodyStream != fileStream)
							{
								bodyStream.Dispose();
							}
							fileStream.Dispose();
							if (needsShowFrame)
							{
								if (!swfHeader.Compressed)
								{
									ShowFrameTag.Instance.WriteTo(swfWriter, null);
								}
								else
								{
									// Flushing first leaves only the ShowFrame bytes buffered, so
									// AddBufferedAdler adds exactly those bytes.
									swfWriter.Flush();
									ShowFrameTag.Instance.WriteTo(swfWriter, null);
									adler = swfWriter.AddBufferedAdler(adler);
								}
							}
						}
						if (!swfHeader.Compressed)
						{
							swfExporter.WriteContentTo(swfWriter);
						}
						else
						{
							swfExporter.WriteContentTo(swfWriter, ref adler);
						}
						swfWriter.Flush();
					}
					finally
					{
						// Only the deflate stream is disposed here, never the caller's stream.
						// This finishes the compressed data before the trailer is written.
						if (output != stream)
						{
							output.Dispose();
						}
					}
					if (swfHeader.Compressed)
					{
						// The checksum is written as four big-endian bytes after all compressed
						// data.
						buffer[0] = (byte)(adler >> 24);
						buffer[1] = (byte)(adler >> 16);
						buffer[2] = (byte)(adler >> 8);
						buffer[3] = (byte)adler;
						stream.Write(buffer, 0, 4);
					}
				}
			}
			finally
			{
				if (swfExporter != null)
				{
					swfExporter.Dispose();
				}
				if (bodyStream != null && bodyStream != fileStream)
				{
					bodyStream.Dispose();
				}
				if (fileStream != null)
				{
					fileStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Imports an SWF movie into doc through SwfImportOperation and returns the resulting
		/// object's ID as an invariant string, or null. The movie comes from file name strings[0]
		/// when ptrs[0] is zero, otherwise from details[1] bytes at ptrs[0]. details holds: [0]
		/// format, [2] and [3] the low and high halves of a length, [4] flag bits, [5] timeout in
		/// milliseconds, [6] ARGB background, [7] scale mode, [8] object type. The flags enable
		/// timeout (1), background (2), region rect (4) and UseRectAsBBox (8).
		/// </summary>
		public static string GetContentStream(Doc doc, int objectId, StreamObject stream, IndirectObject iobj, XRect rect, XTransform transform, int[] details, double[] numbers, string[] strings, IntPtr[] ptrs, out string error)
		{
			ImportState state = new ImportState();
			state.Numbers = numbers;
			// Missing or too-short arrays, or having neither a pointer nor a file name, fail with
			// "Invalid argument.".
			if (doc == null || details == null || details.Length < 9 || numbers == null || numbers.Length < 1 || strings == null || strings.Length < 1 || ptrs == null || ptrs.Length < 1 || (ptrs[0] == IntPtr.Zero && string.IsNullOrEmpty(strings[0])))
			{
				error = "Invalid argument.";
				return null;
			}
			state.Format = details[0];
			// Format 0 joins details[2] and details[3] into a 64-bit length of at least 1; for
			// example 5 and 1 give 4294967301. Format 1 truncates numbers[0] to at least 1, format
			// 2 uses the joined value as is, format 3 uses 0, and any other format fails.
			switch (state.Format)
			{
			case 0:
				state.Length = Math.Max(1L, (uint)details[2] | ((long)details[3] << 32));
				break;
			case 1:
				state.Length = Math.Max(1L, (long)numbers[0]);
				break;
			case 2:
				state.Length = (uint)details[2] | ((long)details[3] << 32);
				break;
			case 3:
				state.Length = 0L;
				break;
			default:
				error = "Invalid argument.";
				return null;
			}
			SwfMovie swfMovie;
			if (ptrs[0] == IntPtr.Zero)
			{
				swfMovie = SwfMovie.FromFile(strings[0], out error);
			}
			else
			{
				// The memory is wrapped in a stream that is disposed once the movie has been
				// loaded.
				System.IO.Stream stream2 = SafeUtils.NewReadPtrStream(ptrs[0], (uint)details[1]);
				try
				{
					swfMovie = SwfMovie.FromStream(stream2, strings[0], out error);
				}
				finally
				{
					if (stream2 != null)
					{
						((IDisposable)stream2).Dispose();
					}
				}
			}
			if (error != null)
			{
				return null;
			}
			state.Result = null;
			SwfImportOperation swfImportOperation = new SwfImportOperation();
			try
			{
				swfImportOperation.ProcessingObject += new ProcessingObjectEventHandler(state.HandleObject);
				swfImportOperation.ProcessedObject += new ProcessedObjectEventHandler(state.HandleObject);
				if ((details[4] & 1) != 0)
				{
					// Milliseconds times 10000 converts to ticks.
					swfImportOperation.Timeout = new TimeSpan?(TimeSpan.FromTicks((long)details[5] * 10000L));
				}
				if ((details[4] & 2) != 0)
				{
					swfImportOperation._defaultBackgroundColor = new Argb?(Argb.FromArgb(details[6]));
				}
				if ((details[4] & 4) != 0)
				{
					swfImportOperation._regionRect = rect;
				}
				// A value of -1 clears the scale mode; values outside -1..3 leave the operation's
				// own setting.
				int scaleMode = details[7];
				switch (scaleMode)
				{
				case -1:
					swfImportOperation.ContentScaleMode = null;
					break;
				case 0:
					swfImportOperation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.ShowAll);
					break;
				case 1:
					swfImportOperation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.NoBorder);
					break;
				case 2:
					swfImportOperation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.ExactFit);
					break;
				case 3:
					swfImportOperation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.NoScale);
					break;
				}
				swfImportOperation.Doc = doc;
				SwfImportOptions swfImportOptions = SwfImportOptions.DoNotCompressFormXObject;
				if ((details[4] & 8) != 0)
				{
					swfImportOptions |= SwfImportOptions.UseRectAsBBox;
				}
				if (rect != null)
				{
					SwfParameters swfParameters = new SwfParameters();
					// Stage width and height are the rect size times 20, the twips per point used
					// by SWF.
					swfParameters.StageWidth = new double?(rect.Width * 20.0);
					swfParameters.StageHeight = new double?(rect.Height * 20.0);
					swfImportOperation.Parameters = swfParameters;
				}
				swfImportOperation.Import(swfMovie, objectId, (ObjectType)details[8], stream, iobj, rect, transform, swfImportOptions);
			}
			finally
			{
				((IDisposable)swfImportOperation).Dispose();
			}
			// Result is reset before the import, and only the HandleObject handlers are given
			// state, so null here means no object was recorded.
			if (state.Result != null)
			{
				return state.Result.ID.ToString(NumberFormatInfo.InvariantInfo);
			}
			return null;
		}

		/// <summary>
		/// Rounds value and succeeds only when the rounded number lies in 1..int.MaxValue. The
		/// result is the unrounded value except at the ends, where it is pinned. For example, 0.6
		/// rounds to 1 and gives 1.0, and 3.4 gives 3.4. Values 0.4 and 0.5 round to 0 and fail,
		/// because Math.Round rounds halves to even. Null fails with a result of 0.
		/// </summary>
		public static bool TryGetWithinPositiveInt32(double? value, out double result)
		{
			if (value == null)
			{
				result = 0.0;
				return false;
			}
			double rounded = Math.Round(value.Value);
			if (rounded >= 1.0 && rounded <= 2147483647.0)
			{
				result = ((rounded <= 1.0) ? 1.0 : ((rounded >= 2147483647.0) ? 2147483647.0 : value.Value));
				return true;
			}
			result = 0.0;
			return false;
		}

		/// <summary>
		/// Converts each pair with ToSwfData, then runs the context on the sprite's scope chain
		/// with SetVariables as the callback, which reaches the converted values through state. A
		/// null key throws. One objectStates table serves all values, so a collection instance used
		/// by several variables becomes a single SWF object.
		/// </summary>
		public static void ApplyFlashVars(SwfMachine swfMachine, IEnumerable<KeyValuePair<string, object>> vars)
		{
			FlashVarsState state = new FlashVarsState();
			state.Variables = new KeyValueList<string, SwfData>();
			state.Context = swfMachine.Context;
			KeyValueList<object, SwfData.Object> objectStates = new KeyValueList<object, SwfData.Object>();
			objectStates.KeyComparer = new ReferenceEquality();
			foreach (KeyValuePair<string, object> item in vars)
			{
				if (item.Key == null)
				{
					throw new ArgumentNullException("Key may not be null.");
				}
				state.Variables.Add(item.Key, ToSwfData(item.Value, state.Context, objectStates));
			}
			state.Context.Run(new SwfEnvironment(swfMachine.Sprite), state.Context.ScopeChain.NewSpriteScopeChain(swfMachine.Sprite.ActionObject), (List<SwfAction>)null, 0u, 0u, new SwfContext.RunMethod(state.SetVariables));
		}

		/// <summary>
		/// Maps a .NET value to SWF data by its TypeCode. Integers that fit Int32 become Int32 and
		/// larger ones become Double, so uint 3000000000 becomes Double. A decimal becomes Int32
		/// only when whole and in range: 2.0m gives Int32 2, while 2.5m gives Double. A char
		/// becomes a one-character string. Among SwfActionValues only Undefined and Null convert,
		/// and any other value, including null, throws.
		/// </summary>
		private static SwfData ToSwfData(object value, SwfContext context, KeyValueList<object, SwfData.Object> objectStates)
		{
			if (value == null)
			{
				throw new ArgumentNullException("Value may not be null.", "value");
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Boolean:
				return SwfData.Boolean.From((bool)value);
			case TypeCode.Char:
				return new SwfData.String(value.ToString());
			case TypeCode.SByte:
				return new SwfData.Int32((int)(sbyte)value);
			case TypeCode.Byte:
				return new SwfData.Int32((int)(byte)value);
			case TypeCode.Int16:
				return new SwfData.Int32((int)(short)value);
			case TypeCode.UInt16:
				return new SwfData.Int32((int)(ushort)value);
			case TypeCode.Int32:
				return new SwfData.Int32((int)value);
			case TypeCode.UInt32:
			{
				uint uintValue = (uint)value;
				if (uintValue <= int.MaxValue)
				{
					return new SwfData.Int32((int)uintValue);
				}
				return new SwfData.Double((double)uintValue);
			}
			case TypeCode.Int64:
			{
				long longValue = (long)value;
				if (longValue >= int.MinValue && longValue <= int.MaxValue)
				{
					return new SwfData.Int32((int)longValue);
				}
				return new SwfData.Double((double)longValue);
			}
			case TypeCode.UInt64:
			{
				ulong ulongValue = (ulong)value;
				if (ulongValue <= int.MaxValue)
				{
					return new SwfData.Int32((int)ulongValue);
				}
				return new SwfData.Double((double)ulongValue);
			}
			case TypeCode.Single:
				return new SwfData.Single((float)value);
			case TypeCode.Double:
				return new SwfData.Double((double)value);
			case TypeCode.Decimal:
			{
				decimal decimalValue = (decimal)value;
				if (decimalValue >= int.MinValue && decimalValue <= int.MaxValue && decimalValue == decimal.Truncate(decimalValue))
				{
					return new SwfData.Int32(decimal.ToInt32(decimalValue));
				}
				return new SwfData.Double((double)decimalValue);
			}
			case TypeCode.String:
				return new SwfData.String(value.ToString());
			case TypeCode.Object:
			{
				SwfActionValue swfActionValue = value as SwfActionValue;
				if (swfActionValue != null)
				{
					switch (swfActionValue.TypeCode)
					{
					case SwfActionDataTypeCode.Undefined:
						return SwfData.Undefined.Instance;
					case SwfActionDataTypeCode.Null:
						return SwfData.Null.Instance;
					}
					break;
				}
				IEnumerable<KeyValuePair<string, object>> enumerable = value as IEnumerable<KeyValuePair<string, object>>;
				// Key-value enumerables are checked first, so a type implementing both interfaces
				// becomes an object. Each collection is registered before it is filled, so one
				// that contains itself, or appears twice, returns the same instance and the
				// recursion ends.
				if (enumerable != null)
				{
					int index = objectStates.IndexOfKey(enumerable);
					if (index >= 0)
					{
						return objectStates[index].Value;
					}
					SwfData.Object @object = new SwfData.Object(context.GlobalObject);
					objectStates.Add(enumerable, @object);
					foreach (KeyValuePair<string, object> item in enumerable)
					{
						if (item.Key == null)
						{
							throw new ArgumentNullException("Key may not be null.");
						}
						@object.Put(context, item.Key, ToSwfData(item.Value, context, objectStates));
					}
					return @object;
				}
				IEnumerable<object> enumerable2 = value as IEnumerable<object>;
				if (enumerable2 != null)
				{
					int index = objectStates.IndexOfKey(enumerable2);
					if (index >= 0)
					{
						return objectStates[index].Value;
					}
					SwfData.Array array = new SwfData.Array(context.GlobalObject);
					objectStates.Add(enumerable2, array);
					NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
					int count = 0;
					foreach (object item2 in enumerable2)
					{
						// Items become the properties "0", "1", and so on, in invariant format,
						// and Length is set to their count.
						array.SetProperty(count.ToString(invariantInfo), ToSwfData(item2, context, objectStates));
						count++;
					}
					array.Length = (uint)count;
					return array;
				}
				break;
			}
			}
			throw new ArgumentException("Value must be null, a boolean, a number, a string, or an enumerable of type IEnumerable<KeyValuePair<string, object>> or IEnumerable<object>.");
		}

		/// <summary>
		/// For a dimension above epsilon and below 576, the scale is the smallest integer that
		/// lifts it to at least 576, capped at int.MaxValue; otherwise the scale is 1. Returns
		/// false when neither axis needs enlarging. Factors within a ratio of 20 are both set to
		/// the larger one. For example, width 100 and height 300 give 6 and 2, so both become 6.
		/// Width 10 and height 400 give 58 and 2, which stay apart.
		/// </summary>
		public static bool GetScale(double width, double height, out double scaleX, out double scaleY)
		{
			scaleX = ((width < 576.0 && width > double.Epsilon) ? Math.Min(2147483647.0, Math.Ceiling(576.0 / width - double.Epsilon)) : 1.0);
			scaleY = ((height < 576.0 && height > double.Epsilon) ? Math.Min(2147483647.0, Math.Ceiling(576.0 / height - double.Epsilon)) : 1.0);
			if (scaleX <= 1.0000005 && scaleY <= 1.0000005)
			{
				return false;
			}
			if (scaleX <= 20.0 * scaleY && scaleY <= 20.0 * scaleX)
			{
				if (scaleX <= scaleY)
				{
					scaleX = scaleY;
				}
				else
				{
					scaleY = scaleX;
				}
			}
			return true;
		}

		private sealed partial class ImportState
		{
			public int Format;

			/// <summary>
			/// Chosen by format in GetContentStream.
			/// </summary>
			public long Length;

			public double[] Numbers;

			public IndirectObject Result;
		}

		private sealed partial class FlashVarsState
		{
			public KeyValueList<string, SwfData> Variables;

			public SwfContext Context;
		}

		/// <summary>
		/// Compares by reference, so two distinct collections with equal contents still convert to
		/// separate SWF objects.
		/// </summary>
		public sealed class ReferenceEquality : IEqualityComparer<object>
		{
			public bool Equals(object x, object y)
			{
				return x == y;
			}

			public int GetHashCode(object obj)
			{
				return obj.GetHashCode();
			}
		}
	}
}
