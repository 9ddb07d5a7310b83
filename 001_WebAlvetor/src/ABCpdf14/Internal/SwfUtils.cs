/*
 * Converts PDF pages into an SWF movie, and SWF movies into PDF content, with helpers for SWF
 * scale factors and for loading .NET values into a running SWF machine. SaveAsSwf drives an
 * SwfExporter through four stages: preprocessing, per-page export, header writing and body output.
 * Along the way it calls ComputeMaxMetricsScale once to size the frame and RemoveObjectRange after
 * each frame. GetContentStream unpacks a packed set of integer, double, string and pointer
 * arguments into an SwfImportOperation and reports the ID of the object it produced.
 * ApplyFlashVars converts every value through the recursive ConvertValue, sharing one identity map
 * so repeated or self-referring collections become one script object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
using WebAlvetor.FlashWrite;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal static partial class SwfUtils
    {
        /// <summary>
        /// Resets header to defaults except the raw frame rate, then sets the frame bounds and the
        /// x and y factors that map scaled page units to output units. If both DPIs are 0, the
        /// bounds are the scaled maximum page size and both factors are 1. If only one is 0, it
        /// borrows the other. For example, dpiX 144 with Scale 2 gives 5 * 144 / 36 = 20, so a
        /// scaled width of 1000 becomes 20000.
        /// </summary>
        private static void ComputeMaxMetricsScale(SwfExporter.PageMetrics pageMetrics, MSaveTemplateData templateData,
            ref SwfHeader header, out double scaleX, out double scaleY)
        {
            // Saved across the reset because SaveAsSwf uses a non-zero raw frame rate to mark that
            // this method has already run.
            ushort frameRateMarker = header.FrameRate.RawUInt16;
            header = default(SwfHeader);
            header.FrameRate.RawUInt16 = frameRateMarker;
            double dpiX = 0d;
            double dpiY = 0d;
            if (templateData != null)
            {
                dpiX = templateData.MeasureDpiX;
                dpiY = templateData.MeasureDpiY;
                // The negated comparison also catches NaN, which compares false with everything,
                // so NaN, zero, negative and infinite DPIs all become 0 (unset).
                if (!(dpiX > double.Epsilon) || double.IsPositiveInfinity(dpiX))
                {
                    dpiX = 0d;
                }
                if (!(dpiY > double.Epsilon) || double.IsPositiveInfinity(dpiY))
                {
                    dpiY = 0d;
                }
            }

            int width = pageMetrics.GetScaledInt(pageMetrics.MaxWidth);
            int height = pageMetrics.GetScaledInt(pageMetrics.MaxHeight);
            if (!(dpiX > 0d) && !(dpiY > 0d))
            {
                header.FrameBounds.Width = width;
                header.FrameBounds.Height = height;
                scaleX = 1d;
                scaleY = 1d;
                return;
            }

            if (!(dpiX > 0d))
            {
                dpiX = dpiY;
            }
            if (!(dpiY > 0d))
            {
                dpiY = dpiX;
            }

            // A zero Scale makes this quotient infinite or NaN; that case falls back to a factor
            // of 1 and the unscaled width.
            scaleX = 5d * dpiX / (double)(18 * pageMetrics.Scale);
            double sw;
            if (double.IsInfinity(scaleX) || double.IsNaN(scaleX))
            {
                scaleX = 1d;
                header.FrameBounds.Width = width;
            }
            else
            {
                sw = Math.Round(scaleX * width);
                // If the rounded width does not fit in an int, the bound is clamped and the factor
                // is reduced so that factor times width is exactly int.MaxValue. For example,
                // width 300000000 with factor 20 gives about 7.16.
                if (sw <= 2147483647d)
                {
                    header.FrameBounds.Width = (int)sw;
                }
                else
                {
                    header.FrameBounds.Width = int.MaxValue;
                    scaleX = 2147483647d / width;
                }
            }

            // Height follows the same rules independently, so the two factors differ whenever the
            // DPIs differ or only one side is clamped.
            scaleY = 5d * dpiY / (double)(18 * pageMetrics.Scale);
            if (double.IsInfinity(scaleY) || double.IsNaN(scaleY))
            {
                scaleY = 1d;
                header.FrameBounds.Height = height;
                return;
            }

            double sh = Math.Round(scaleY * height);
            if (sh <= 2147483647d)
            {
                header.FrameBounds.Height = (int)sh;
                return;
            }

            header.FrameBounds.Height = int.MaxValue;
            scaleY = 2147483647d / height;
        }

        /// <summary>
        /// Writes one remove tag per queued entry, last entry first (three entries are written as
        /// indices 2, 1, 0), then empties the list so the next frame starts with nothing queued. A
        /// null or empty list writes nothing.
        /// </summary>
        private static void RemoveObjectRange(SwfExporter exporter, System.Collections.Generic.List<RemoveObjectTag.Data> removeData)
        {
            if (removeData != null && removeData.Count > 0)
            {
                RemoveObjectTag tag = new RemoveObjectTag();
                int i = removeData.Count;
                do
                {
                    i--;
                    tag.RemoveData = removeData[i];
                    exporter.WriteControlTag(tag, null);
                } while (i > 0);
                removeData.Clear();
            }
        }

        /// <summary>
        /// Writes the document as SWF to stream, reporting problems through outErr (null on
        /// success) and disposing the exporter and template streams on every exit path. There are
        /// three modes. A template file path reads that file's header and body and appends the new
        /// frames to it. A string starting with a fixed 22-character prefix builds a multi-page
        /// movie without a file. Null exports only the current page. If there is no current page,
        /// it fails at once.
        /// </summary>
        public static void SaveAsSwf(Doc doc, Stream stream, string swfTemplate, MSaveTemplateData templateData,
            out string outErr)
        {
            int page = doc.Page;
            Page page2 = (page == 0) ? null : (doc.ObjectSoup[page] as Page);
            if (page2 == null)
            {
                outErr = am.bkj(1512593452);
                return;
            }

            SwfExporter exporter = null;
            Stream cgsStream = null;
            Stream templateFileStream = null;
            try
            {
                // Raw frame rate written to the header when no template file is used: 64 unless a
                // prefix-mode option overrides it.
                ushort num = 64;
                // Prefix mode needs the first 22 characters to match a fixed string; anything
                // after them must start with a NUL and holds NUL-separated options.
                bool flag3 = (!string.IsNullOrEmpty(swfTemplate) && swfTemplate.Length >= 22
                    && string.CompareOrdinal(swfTemplate, 0, am.bkj(1512593460), 0, 22) == 0);
                if (flag3 && swfTemplate.Length > 22)
                {
                    ushort value;
                    if (swfTemplate[22] != '\0')
                    {
                        // Extra text not introduced by a NUL means the whole string is treated as
                        // a template file path instead.
                        flag3 = false;
                    }
                    else
                    {
                        int num2 = 23;
                        do
                        {
                            // An option consisting of a fixed 9-character key followed by ':' sets
                            // the frame rate from the text up to the next NUL or the end, if that
                            // text parses as an unsigned 16-bit number. A value of 30 gives 30,
                            // while -1 or 70000 fails to parse and leaves the default. Other
                            // options are skipped to their terminating NUL.
                            if (swfTemplate.Length > num2 + 9
                                && string.CompareOrdinal(swfTemplate, num2, am.bkj(1512593425), 0, 9) == 0
                                && swfTemplate[num2 + 9] == ':')
                            {
                                int value2 = num2 + 9 + 1;
                                num2 = swfTemplate.IndexOf('\0', value2);
                                if (ushort.TryParse((num2 < 0) ? swfTemplate.Substring(value2) : swfTemplate.Substring(value2, num2 - value2),
                                    System.Globalization.NumberStyles.AllowLeadingSign,
                                    System.Globalization.NumberFormatInfo.InvariantInfo, out value))
                                {
                                    num = value;
                                }
                            }
                            else
                            {
                                num2 = swfTemplate.IndexOf('\0', num2);
                            }
                            // Steps past the NUL just found; when no further NUL exists the index
                            // moves to the end and the loop stops.
                            if (num2 < 0)
                            {
                                num2 = swfTemplate.Length;
                            }
                            else
                            {
                                num2++;
                            }
                        }
                        while (num2 < swfTemplate.Length);
                    }
                }

                SwfHeaderReader reader = null;
                if (swfTemplate != null && !flag3)
                {
                    // File mode: the template header must read without error before anything is
                    // exported. Its stream stays open so the body can be copied after the new
                    // header.
                    templateFileStream = new FileStream(swfTemplate, FileMode.Open, FileAccess.Read);
                    reader = new SwfHeaderReader();
                    outErr = reader.Read(templateFileStream);
                    if (outErr != null)
                    {
                        return;
                    }
                }

                exporter = new SwfExporter(page2);
                if (templateData != null)
                {
                    exporter.ImageDisplaySmoothing = templateData.ImageDisplaySmoothing;
                    exporter.JpegQuality = templateData.JpegQuality;
                    exporter.ReencodeJpeg = templateData.ReencodeJpeg;
                }

                double num3 = 1d;
                double num4 = 1d;
                List<RemoveObjectTag.Data> removeLists = null;
                SwfHeader swfHeader = default(SwfHeader);
                SwfExporter.SpriteInfo spriteInfo = new SwfExporter.SpriteInfo();
                SwfExporter.PageMetrics metrics = new SwfExporter.PageMetrics();
                if (reader != null)
                {
                    swfHeader = reader.Header;
                    // New characters are numbered from above the template's highest character ID
                    // plus a margin of 3.
                    exporter.CharacterId = (ushort)(reader.MaxCharacterId + 3);
                }

                if (reader != null || flag3)
                {
                    // Multi-page path: the first pass preprocesses every page and the second
                    // exports each page as one frame. Decompressed streams from the first pass are
                    // disposed in the finally, even after an early return.
                    SwfExporter.PageStream[] pageStreams = new SwfExporter.PageStream[doc.PageCount];
                    int i = 0;
                    try
                    {
                        for (i = 1; i <= pageStreams.Length; i++)
                        {
                            page2 = doc.ObjectSoup[doc.GetPageByNumber(i)] as Page;
                            if (page2 == null)
                            {
                                outErr = string.Format(am.bkj(1512593889), i);
                                return;
                            }
                            outErr = exporter.PreProcess(page2, out pageStreams[i - 1].Stream, out pageStreams[i - 1].Decompressed);
                            if (outErr != null)
                            {
                                return;
                            }
                            pageStreams[i - 1].Page = page2;
                            // Without a template the metrics grow across all pages so one frame
                            // size fits the largest page. Each page keeps a copy of the metrics as
                            // accumulated up to that page, restored when it is exported.
                            if (reader == null)
                            {
                                metrics.IncludeSize(page2, null);
                                pageStreams[i - 1].CopyMetrics(metrics);
                            }
                        }
                        if (reader == null)
                        {
                            removeLists = new List<RemoveObjectTag.Data>();
                            metrics.UpdateScale();
                        }

                        for (i = 1; i <= pageStreams.Length; i++)
                        {
                            // A page's sprite is written only when the next page starts; the last
                            // page's sprite is written after the loop, together with the
                            // single-page path.
                            if (i > 1)
                            {
                                exporter.ExportRootSprite(spriteInfo, false, removeLists);
                                spriteInfo.Clear();
                            }
                            if (reader == null)
                            {
                                pageStreams[i - 1].CopyMetricsTo(metrics);
                            }
                            else
                            {
                                // With a template, each page is sized on its own rather than
                                // against the largest page.
                                metrics.ClearMaxSize();
                                metrics.IncludeSize(pageStreams[i - 1].Page, null);
                                metrics.UpdateScale();
                            }
                            outErr = exporter.Export(pageStreams[i - 1].Page, pageStreams[i - 1].Stream, metrics, spriteInfo,
                                (reader != null) ? (swfHeader.FrameCount + i) : 0);
                            if (outErr != null)
                            {
                                return;
                            }
                            if (reader == null)
                            {
                                // A raw frame rate of 0 means the frame size is not yet computed.
                                // Setting it to 1 first makes only the first page compute it, and
                                // ComputeMaxMetricsScale keeps that 1. The real rate replaces it
                                // after the loop.
                                if (swfHeader.FrameRate.RawUInt16 == 0)
                                {
                                    swfHeader.FrameRate.RawUInt16 = 1;
                                    ComputeMaxMetricsScale(metrics, templateData, ref swfHeader, out num3, out num4);
                                }
                                spriteInfo = exporter.Export(spriteInfo, num3, num4, true);
                                RemoveObjectRange(exporter, removeLists);
                            }
                        }
                        // Keeps doc from being collected before this point while pages and streams
                        // taken from it are in use.
                        GC.KeepAlive(doc);
                    }
                    finally
                    {
                        // Disposed from the last page backwards. Entries never reached, or with no
                        // decompressed stream, hold null and are skipped.
                        int num5 = pageStreams.Length;
                        while (num5 > 0)
                        {
                            num5--;
                            if (pageStreams[num5].Decompressed != null)
                            {
                                pageStreams[num5].Decompressed.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // Single-page path: only the current page, sized together with doc.Rect, is
                    // preprocessed, exported and scaled once.
                    IDisposable disposable = null;
                    try
                    {
                        ContentStream stream4;
                        outErr = exporter.PreProcess(page2, out stream4, out disposable);
                        if (outErr == null)
                        {
                            metrics.IncludeSize(page2, doc.Rect);
                            metrics.UpdateScale();
                            outErr = exporter.Export(page2, stream4, metrics, spriteInfo, 0);
                        }
                        if (outErr == null)
                        {
                            ComputeMaxMetricsScale(metrics, templateData, ref swfHeader, out num3, out num4);
                            spriteInfo = exporter.Export(spriteInfo, num3, num4, true);
                        }
                        GC.KeepAlive(doc);
                    }
                    finally
                    {
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }

                    if (outErr != null)
                    {
                        return;
                    }
                }

                // Without a template, a movie with no frames gets a stop action first on the root
                // sprite, and the parsed frame rate is stored. Compression is chosen only when it
                // saves more than 64 bytes: a 10000-byte body compressing to 9950 bytes stays
                // uncompressed, while 9900 bytes compresses. With a template, the template
                // header's flag is kept.
                if (reader == null)
                {
                    if (exporter.FrameCount <= 0)
                    {
                        spriteInfo.Sprite.FrameDoAction.Insert(0, exporter.StopAction);
                    }
                    swfHeader.FrameRate.RawUInt16 = num;
                    swfHeader.Compressed = exporter.CompressedByteCount + 64L < exporter.Position;
                }

                // The last sprite, its queued removals and the end tag complete the new content
                // before anything is written to stream.
                exporter.ExportRootSprite(spriteInfo, false, removeLists);
                RemoveObjectRange(exporter, removeLists);
                exporter.WriteControlTag(EndTag.Instance, null);

                long num6 = 0L;
                bool needsShowFrame = false;
                if (reader != null)
                {
                    // A template body that cannot be reached raises an exception rather than
                    // setting outErr.
                    cgsStream = reader.GetBodyStream(templateFileStream);
                    if (cgsStream == null)
                    {
                        throw PDFException.Create(am.bkj(1512593868));
                    }
                    num6 = reader.BodyLength;
                    needsShowFrame = reader.NeedsEndingShowFrame;
                }

                // The declared length counts the template body plus 2 bytes for the extra
                // ShowFrame tag when one must be appended after it.
                outErr = exporter.WriteUncompressedHeaderTo(stream, ref swfHeader, needsShowFrame ? (num6 + 2L) : num6);
                if (outErr != null)
                {
                    return;
                }

                int num7 = (int)num6;
                // Running Adler-32 checksum of the uncompressed bytes that go through the deflate
                // stream; Adler-32 starts at 1.
                uint num8 = 1u;
                Stream outStream = null;
                byte[] buffer;
                if (!swfHeader.Compressed)
                {
                    buffer = new byte[Math.Min(8192, num7)];
                    outStream = stream;
                }
                else
                {
                    // The compressed buffer needs at least 4 bytes for the trailing checksum. Two
                    // fixed leading bytes are written uncompressed before the deflate stream
                    // starts.
                    buffer = new byte[(num7 <= 4) ? 4 : Math.Min(8192, num7)];
                    buffer[0] = 88;
                    buffer[1] = 133;
                    stream.Write(buffer, 0, 2);
                    outStream = ZlibCompressStream.NewSwfDeflateStream(stream, true);
                }

                SwfWriter writer;
                try
                {
                    writer = new SwfWriter(outStream);
                    if (!swfHeader.Compressed)
                    {
                        exporter.WriteCompressableHeaderTo(writer, ref swfHeader);
                    }
                    else
                    {
                        exporter.WriteCompressableHeaderTo(writer, ref swfHeader, ref num8);
                    }
                    if (reader != null)
                    {
                        if (num7 > 0)
                        {
                            // Flushing first puts the writer's buffered header bytes ahead of the
                            // body bytes written straight to outStream.
                            writer.Flush();
                            // The body is copied in chunks of at most 8192 bytes, with the last
                            // chunk cut to what remains: 20000 bytes go as 8192, 8192 and 3616.
                            int num9 = Math.Min(8192, num7);
                            int num10 = 0;
                            while (num10 < num7)
                            {
                                if (num9 > num7 - num10)
                                {
                                    num9 = num7 - num10;
                                }
                                // A short read means the template body is shorter than its
                                // declared length, which is raised as an exception.
                                if (cgsStream.Read(buffer, 0, num9) != num9)
                                {
                                    throw PDFException.Create(am.bkj(1512593844));
                                }
                                outStream.Write(buffer, 0, num9);
                                if (swfHeader.Compressed)
                                {
                                    num8 = Adler32.Add(num8, buffer, 0, num9);
                                }
                                num10 += num9;
                            }
                        }
                        if (cgsStream != templateFileStream)
                        {
                            cgsStream.Dispose();
                        }
                        templateFileStream.Dispose();
                        if (needsShowFrame)
                        {
                            if (!swfHeader.Compressed)
                            {
                                ShowFrameTag.Instance.WriteTo(writer, null);
                            }
                            else
                            {
                                // The checksum is updated from the writer after the ShowFrame tag,
                                // so those 2 bytes are included in it.
                                writer.Flush();
                                ShowFrameTag.Instance.WriteTo(writer, null);
                                num8 = writer.AddBufferedAdler(num8);
                            }
                        }
                    }
                    if (!swfHeader.Compressed)
                    {
                        exporter.WriteContentTo(writer);
                    }
                    else
                    {
                        exporter.WriteContentTo(writer, ref num8);
                    }
                    writer.Flush();
                }
                finally
                {
                    // Only the wrapping deflate stream is disposed. The checksum is then written
                    // to the caller's stream, which must still be open.
                    if (outStream != stream)
                    {
                        outStream.Dispose();
                    }
                }
                if (swfHeader.Compressed)
                {
                    // The checksum is appended most significant byte first, so 0x0A0B0C0D is
                    // written as 0A 0B 0C 0D.
                    buffer[0] = (byte)(num8 >> 24);
                    buffer[1] = (byte)(num8 >> 16);
                    buffer[2] = (byte)(num8 >> 8);
                    buffer[3] = (byte)num8;
                    stream.Write(buffer, 0, 4);
                }
            }
            finally
            {
                if (exporter != null)
                {
                    exporter.Dispose();
                }
                if (cgsStream != null && cgsStream != templateFileStream)
                {
                    cgsStream.Dispose();
                }
                if (templateFileStream != null)
                {
                    templateFileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Imports an SWF movie, from memory when ptrList[0] is set and otherwise from the file
        /// named by stringList[0]. Returns the resulting object's ID as invariant text, or null
        /// with outErr set on bad arguments or a load failure. int32List layout: [0] duration mode,
        /// [1] byte count at the pointer, [2] and [3] low and high halves of a 64-bit frame count,
        /// [4] flags, [5] timeout in ms, [6] ARGB colour, [7] scale mode, [8] object type.
        /// </summary>
        public static string GetContentStream(Doc doc, int pageId, StreamObject streamObj, IndirectObject dictObj,
            XRect rect, XTransform transform, int[] int32List, double[] doubleList, string[] stringList,
            IntPtr[] ptrList, out string outErr)
        {
            ImportContext returnData = new ImportContext();
            returnData.durationArgs = doubleList;
            // Requires at least 9 integers, 1 double, 1 string and 1 pointer, plus either a
            // non-zero pointer or a non-empty file name.
            if (doc == null || int32List == null || int32List.Length < 9 || returnData.durationArgs == null
                || returnData.durationArgs.Length < 1 || stringList == null || stringList.Length < 1
                || ptrList == null || ptrList.Length < 1
                || (ptrList[0] == IntPtr.Zero && string.IsNullOrEmpty(stringList[0])))
            {
                outErr = am.bkj(1512593791);
                return null;
            }

            // Modes 0 and 2 join the two halves; the uint cast stops sign extension, so [2] = -1
            // and [3] = 0 give 4294967295. Mode 0 and mode 1 (the whole part of durationArgs[0])
            // raise anything below 1 to 1. Mode 2 keeps the value as given, mode 3 uses 0, and any
            // other mode fails.
            returnData.durationMode = int32List[0];
            switch (returnData.durationMode)
            {
                case 0:
                    returnData.maxFrames = Math.Max(1L, (uint)int32List[2] | ((long)int32List[3] << 32));
                    break;
                case 1:
                    returnData.maxFrames = Math.Max(1L, (long)returnData.durationArgs[0]);
                    break;
                case 2:
                    returnData.maxFrames = (uint)int32List[2] | (long)((long)int32List[3] << 32);
                    break;
                case 3:
                    returnData.maxFrames = 0L;
                    break;
                default:
                    outErr = am.bkj(1512593791);
                    return null;
            }

            SwfMovie swfMovie;
            if (ptrList[0] == IntPtr.Zero)
            {
                swfMovie = SwfMovie.FromFile(stringList[0], out outErr);
            }
            else
            {
                // The pointer stream is limited to the byte count in [1] and disposed once the
                // movie is parsed, whether or not parsing succeeds.
                Stream stream = SafeUtils.NewReadPtrStream(ptrList[0], (uint)int32List[1]);
                try
                {
                    swfMovie = SwfMovie.FromStream(stream, stringList[0], out outErr);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            if (outErr != null)
            {
                return null;
            }

            // output is cleared here and read after Import; the two event subscriptions below
            // route the operation's object events to returnData.
            returnData.output = null;
            using (SwfImportOperation operation = new SwfImportOperation())
            {
                operation.ProcessingObject += new ProcessingObjectEventHandler(returnData.onProcess);
                operation.ProcessedObject += new ProcessedObjectEventHandler(returnData.onProcess);
                // Flag bits in [4]: 1 timeout, 2 background colour, 4 region rect, 8 rect as
                // bounding box. Multiplying [5] by 10000 turns milliseconds into ticks, so 1500
                // gives 15000000 ticks, or 1.5 seconds.
                if ((int32List[4] & 1) != 0)
                {
                    operation.Timeout = new TimeSpan?(TimeSpan.FromTicks((long)int32List[5] * 10000L));
                }
                if ((int32List[4] & 2) != 0)
                {
                    operation._defaultBackgroundColor = new Argb?(Argb.FromArgb(int32List[6]));
                }
                if ((int32List[4] & 4) != 0)
                {
                    operation._regionRect = rect;
                }
                // -1 clears the scale mode; values outside -1 to 3 leave the operation's setting
                // unchanged.
                switch (int32List[7])
                {
                    case -1:
                        operation.ContentScaleMode = default(ContentScaleMode?);
                        break;
                    case 0:
                        operation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.ShowAll);
                        break;
                    case 1:
                        operation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.NoBorder);
                        break;
                    case 2:
                        operation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.ExactFit);
                        break;
                    case 3:
                        operation.ContentScaleMode = new ContentScaleMode?(ContentScaleMode.NoScale);
                        break;
                }
                operation.Doc = doc;
                SwfImportOptions options = SwfImportOptions.DoNotCompressFormXObject;
                if ((int32List[4] & 8) != 0)
                {
                    options |= SwfImportOptions.UseRectAsBBox;
                }
                // A rect also sets the stage at 20 units per rect unit, so a 200 by 100 rect gives
                // a 4000 by 2000 stage.
                if (rect != null)
                {
                    SwfParameters parameters = new SwfParameters();
                    parameters.StageWidth = new double?(rect.Width * 20.0);
                    parameters.StageHeight = new double?(rect.Height * 20.0);
                    operation.Parameters = parameters;
                }
                operation.Import(swfMovie, pageId, (ObjectType)int32List[8], streamObj, dictObj, rect, transform,
                    options);
            }

            // Returns null also when the import recorded no output object, in which case outErr is
            // left as the load step set it.
            if (returnData.output != null)
            {
                return returnData.output.ID.ToString(NumberFormatInfo.InvariantInfo);
            }
            return null;
        }

        /// <summary>
        /// Accepts v only if it rounds (to nearest, ties to even) into 1 to int.MaxValue. The
        /// result is v itself, unrounded, unless it rounds onto a bound. So 5.3 gives 5.3 and 0.7
        /// gives 1, while 0.5 rounds to 0 and is rejected. Null, NaN and 3e9 are also rejected with
        /// 0.
        /// </summary>
        public static bool TryGetWithinPositiveInt32(double? v, out double outV)
        {
            if (v == null)
            {
                outV = 0d;
                return false;
            }
            double num = Math.Round(v.Value);
            if (!(num >= 1d) || !(num <= 2147483647d))
            {
                outV = 0d;
                return false;
            }
            outV = (num <= 1d) ? 1d : ((num >= 2147483647d) ? 2147483647d : v.Value);
            return true;
        }

        /// <summary>
        /// Converts every pair before running anything, so a null key or an unsupported value
        /// throws before any script runs. Then it runs data.onRun in the machine's context with the
        /// sprite's scope chain. One reference-keyed map is shared by all values, so the same
        /// collection passed twice becomes a single script object.
        /// </summary>
        public static void ApplyFlashVars(SwfMachine machine, System.Collections.Generic.IEnumerable<KeyValuePair<string, object>> flashVars)
        {
            FlashVarsContext data = new FlashVarsContext();
            data.kvData = new KeyValueList<string, SwfData>();
            data.context = machine.Context;
            KeyValueList<object, SwfData.Object> keyValueList = new KeyValueList<object, SwfData.Object>();
            keyValueList.KeyComparer = new ReferenceEquality<object>();
            foreach (KeyValuePair<string, object> variable in flashVars)
            {
                if (variable.Key == null)
                {
                    throw new ArgumentNullException(am.bkj(1512966343));
                }
                data.kvData.Add(variable.Key, ConvertValue(variable.Value, data.context, keyValueList));
            }
            data.context.Run(new SwfEnvironment(machine.Sprite), data.context.ScopeChain.NewSpriteScopeChain(machine.Sprite.ActionObject),
                null, 0u, 0u, new SwfContext.RunMethod(data.onRun));
        }

        /// <summary>
        /// Maps a .NET value to SwfData by its type code. Booleans, chars and strings map directly.
        /// Integer types become Int32 when they fit and Double otherwise: UInt32 3000000000 becomes
        /// a Double. Single and Double keep their kind. Decimals become Int32 only when whole and
        /// in range: 5m gives 5, while 5.5m gives a Double. Null throws ArgumentNullException and
        /// unsupported types throw ArgumentException.
        /// </summary>
        private static SwfData ConvertValue(object var, SwfContext context, KeyValueList<object, SwfData.Object> map)
        {
            if (var == null)
            {
                throw new ArgumentNullException(am.bkj(1512593702), am.bkj(1512593725));
            }
            switch (Type.GetTypeCode(var.GetType()))
            {
                case TypeCode.Boolean:
                    return SwfData.Boolean.From((bool)var);
                case TypeCode.Char:
                    return new SwfData.String(var.ToString());
                case TypeCode.SByte:
                    return new SwfData.Int32((int)(sbyte)var);
                case TypeCode.Byte:
                    return new SwfData.Int32((int)(byte)var);
                case TypeCode.Int16:
                    return new SwfData.Int32((int)(short)var);
                case TypeCode.UInt16:
                    return new SwfData.Int32((int)(ushort)var);
                case TypeCode.Int32:
                    return new SwfData.Int32((int)var);
                case TypeCode.UInt32:
                    {
                        uint num = (uint)var;
                        if (num <= 2147483647u)
                        {
                            return new SwfData.Int32((int)num);
                        }
                        return new SwfData.Double((double)num);
                    }
                case TypeCode.Int64:
                    {
                        long num = (long)var;
                        if (num >= -2147483648L && num <= 2147483647L)
                        {
                            return new SwfData.Int32((int)num);
                        }
                        return new SwfData.Double((double)num);
                    }
                case TypeCode.UInt64:
                    {
                        ulong num = (ulong)var;
                        if (num <= 2147483647UL)
                        {
                            return new SwfData.Int32((int)num);
                        }
                        return new SwfData.Double((double)num);
                    }
                case TypeCode.Single:
                    return new SwfData.Single((float)var);
                case TypeCode.Double:
                    return new SwfData.Double((double)var);
                case TypeCode.Decimal:
                    {
                        decimal num = (decimal)var;
                        if (num >= new decimal(-2147483648) && num <= new decimal(2147483647) && num == decimal.Truncate(num))
                        {
                            return new SwfData.Int32(decimal.ToInt32(num));
                        }
                        return new SwfData.Double((double)num);
                    }
                case TypeCode.String:
                    return new SwfData.String(var.ToString());
                case TypeCode.Object:
                    {
                        // An SwfActionValue can only supply undefined or null here; any other type
                        // code is rejected.
                        if (var is WebAlvetor.ABCpdf14.Operations.SwfActionValue)
                        {
                            WebAlvetor.ABCpdf14.Operations.SwfActionValue value = (WebAlvetor.ABCpdf14.Operations.SwfActionValue)var;
                            switch (value.TypeCode)
                            {
                                case WebAlvetor.ABCpdf14.Operations.SwfActionDataTypeCode.Undefined:
                                    return SwfData.Undefined.Instance;
                                case WebAlvetor.ABCpdf14.Operations.SwfActionDataTypeCode.Null:
                                    return SwfData.Null.Instance;
                                default:
                                    throw new ArgumentException(am.bkj(1512595180));
                            }
                        }

                        if (var is System.Collections.Generic.IEnumerable<KeyValuePair<string, object>>)
                        {
                            System.Collections.Generic.IEnumerable<KeyValuePair<string, object>> pairs =
                                (System.Collections.Generic.IEnumerable<KeyValuePair<string, object>>)var;
                            // The collection is registered before its members are converted, so a
                            // collection that contains itself resolves to the object being built
                            // instead of recursing without end. Because the map compares by
                            // reference, equal but distinct collections still become separate
                            // objects.
                            int index = map.IndexOfKey(pairs);
                            if (index >= 0)
                            {
                                return map[index].Value;
                            }
                            SwfData.Object obj = new SwfData.Object(context.GlobalObject);
                            map.Add(pairs, obj);
                            foreach (KeyValuePair<string, object> pair in pairs)
                            {
                                if (pair.Key == null)
                                {
                                    throw new ArgumentNullException(am.bkj(1512966343));
                                }
                                obj.Put(context, pair.Key, ConvertValue(pair.Value, context, map));
                            }
                            return obj;
                        }

                        // Sequences become arrays keyed "0", "1", "2" and so on in invariant
                        // digits, with Length set to the number of items.
                        if (var is System.Collections.Generic.IEnumerable<object>)
                        {
                            System.Collections.Generic.IEnumerable<object> items =
                                (System.Collections.Generic.IEnumerable<object>)var;
                            int index = map.IndexOfKey(items);
                            if (index >= 0)
                            {
                                return map[index].Value;
                            }
                            SwfData.Array array = new SwfData.Array(context.GlobalObject);
                            map.Add(items, array);
                            NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
                            int i = 0;
                            foreach (object item in items)
                            {
                                array.SetProperty(i.ToString(invariantInfo), ConvertValue(item, context, map));
                                i++;
                            }
                            array.Length = (uint)i;
                            return array;
                        }
                        break;
                    }
            }
            throw new ArgumentException(am.bkj(1512595180));
        }

        /// <summary>
        /// Picks factors that bring each side up to at least 576 units: a side below 576 gets
        /// ceil(576 / side), capped at int.MaxValue, and any other side gets 1. Returns false when
        /// neither side needs scaling. Factors within 20 times of each other both take the larger
        /// one: 100 by 300 gives 6 and 2, then 6 and 6. In contrast, 10 by 500 gives 58 and 2 and
        /// stays unequal.
        /// </summary>
        public static bool GetScale(double width, double height, out double outScaleX, out double outScaleY)
        {
            outScaleX = (width < 576.0 && width > double.Epsilon) ? Math.Min(2147483647d, Math.Ceiling(576.0 / width - double.Epsilon)) : 1d;
            outScaleY = (height < 576.0 && height > double.Epsilon) ? Math.Min(2147483647d, Math.Ceiling(576.0 / height - double.Epsilon)) : 1d;
            if (outScaleX <= 1.0000005 && outScaleY <= 1.0000005)
            {
                return false;
            }
            if (outScaleX <= 20.0 * outScaleY && outScaleY <= 20.0 * outScaleX)
            {
                if (outScaleX <= outScaleY)
                {
                    outScaleX = outScaleY;
                }
                else
                {
                    outScaleY = outScaleX;
                }
            }
            return true;
        }

        private sealed partial class ImportContext
        {
            /// <summary>
            /// Per-import state for the event handlers: the decoded duration mode and frame limit,
            /// the raw double arguments, and output, which GetContentStream reads after Import.
            /// </summary>
            public int durationMode;
            public long maxFrames;
            public double[] durationArgs;
            public IndirectObject output;

            public ImportContext()
            {
            }
        }

        private sealed partial class FlashVarsContext
        {
            /// <summary>
            /// Converted flash vars for onRun, together with the machine context they were
            /// converted against.
            /// </summary>
            public KeyValueList<string, SwfData> kvData;
            public SwfContext context;

            public FlashVarsContext()
            {
            }
        }
    }
}
