/*
 * Renders a movie's display list as PDF content through SwfPdfGraphics. Render fills the
 * background, sets the clip region and walks the list. DrawCharacter takes each placed object and
 * sends it to the shape, morph, text, edit text, sprite or button drawer. Each drawer saves the
 * shared fields (_graphics, _maskMode, the clip table and stack, the colour transform) and
 * restores them in a finally block. Placements with a clip depth are drawn in mask mode into a
 * child graphics, then recorded in _clipsByDepth so ApplyClip can clip later depths. Images, tile
 * patterns, gradient shadings and clips are built on demand and cached through the object manager
 * by key, and events are raised after each new image.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine
{

    internal sealed partial class SwfPdfRenderer : SwfRenderer
    {
        /// <summary>
        /// Handlers of ProcessingObject receive an argument they can fill in. The Tag a handler
        /// stores is read back by RaiseProcessingObject and handed on to the matching
        /// ProcessedObject event.
        /// </summary>
        public delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);
        /// <summary>
        /// Kind of image object an event concerns: Image for colour data, ImageMask for the alpha
        /// mask built beside it.
        /// </summary>
        public enum ProcessingSourceType
        {
            Image,
            ImageMask,
        }
        /// <summary>
        /// Carries the pixel size of a new image object to ProcessingObject handlers. Tag is the
        /// only field the renderer reads back after the handlers return.
        /// </summary>
        public sealed class ProcessingObjectEventArgs : EventArgs
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly ProcessingSourceType _sourceType;
            /// <summary>
            /// Set by a handler. RaiseProcessingObject returns it unchanged, or null when no
            /// handler sets it.
            /// </summary>
            public object Tag;
            /// <summary>
            /// Width and Height hold the pixel dimensions passed to RaiseProcessingObject, stored
            /// as doubles.
            /// </summary>
            public double Width;
            public double Height;
            public ProcessingObjectEventArgs(ProcessingSourceType sourceType)
            {
                _sourceType = sourceType;
            }
            public ProcessingSourceType SourceType
            {
                get { return _sourceType; }
            }
        }
        public delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);
        /// <summary>
        /// Passed to ProcessedObject handlers with the finished indirect object (a pixmap or its
        /// mask) and the Tag obtained for it from the ProcessingObject event.
        /// </summary>
        public sealed class ProcessedObjectEventArgs : EventArgs
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly IndirectObject _obj;
            public object Tag;
            public ProcessedObjectEventArgs(IndirectObject obj)
            {
                _obj = obj;
            }
            public IndirectObject Object
            {
                get { return _obj; }
            }
        }

        /// <summary>
        /// Maps a fill style to the colour used to paint it. A null result makes DrawShape skip
        /// that region.
        /// </summary>
        private delegate PdfColor _FillColorDelegate(ISwfFillStyle style);

        /// <summary>
        /// Per-renderer state handed to every path and graphics object. It holds the key comparers
        /// the object manager uses when matching cached images, clips, gradient functions and
        /// patterns, plus one reusable colour for mask drawing.
        /// </summary>
        internal sealed class Cache : PdfGraphicsCache
        {
            
            /// <summary>
            /// Created once in the constructor and never replaced, so every lookup during a render
            /// uses the same comparer instances.
            /// </summary>
            public readonly IComparer<SwfPdfObjectManager.ImageKey> ImageKeyApproximateComparer;
            public readonly IComparer<SwfPdfObjectManager.ClipKey> ClipKeyComparer;
            public readonly IComparer<SwfPdfObjectManager.PatternFunctionKey> PatternFunctionKeyApproximateComparer;
            public readonly IComparer<SwfPdfObjectManager.PatternKey> PatternKeyApproximateComparer;

            /// <summary>
            /// Gray level 1.0. Fills and strokes made while _maskMode is set use it, so shapes
            /// drawn as clip masks or inside blend groups cover their area uniformly instead of
            /// showing their own colours.
            /// </summary>
            public readonly PdfColor OpaqueColor;

            public Cache()
            {
                ImageKeyApproximateComparer = SwfPdfObjectManager.ImageKey.NewApproximateComparer();
                ClipKeyComparer = SwfPdfObjectManager.ClipKey.NewComparer();
                PatternFunctionKeyApproximateComparer = SwfPdfObjectManager.PatternFunctionKey.NewApproximateComparer();
                PatternKeyApproximateComparer = SwfPdfObjectManager.PatternKey.NewApproximateComparer();

                OpaqueColor = new PdfGrayColor(1d);
            }
        }

        private readonly Cache _cache;
        private readonly PdfGraphicsOptions _options;
        /// <summary>
        /// Swapped for a child graphics while a clip mask or blend group is drawn. Every drawing
        /// method keeps the old value at the start and puts it back in its finally block.
        /// </summary>
        private SwfPdfGraphics _graphics;
        /// <summary>
        /// Used only by Render: the region filled with the background colour before the display
        /// list is drawn. A null value skips the fill.
        /// </summary>
        private RefRectD _backgroundRegion;
        private RefRectD _clipRegion;
        /// <summary>
        /// True while drawing content that only shapes a clip or blend group. _FillColor, GetPen
        /// and the text fill delegate then return OpaqueColor.
        /// </summary>
        private bool _maskMode;
        /// <summary>
        /// True when ApplyClip has saved the graphics state to set a clip for the current display
        /// list. RenderList and ApplyClip pair each such Save with one Restore.
        /// </summary>
        private bool _clipSaved;
        /// <summary>
        /// One entry per enclosing container that carried clip intersections, outermost first.
        /// GetClipExtGState walks down this stack by level, so a nested list is also clipped by its
        /// parents' masks.
        /// </summary>
        private List<List<SwfPdfObjectManager.ClipIntersection>> _clipStack;
        /// <summary>
        /// Sorted by depth. Each key is the first depth at which its list of clip intersections
        /// applies, and the list holds until the next key. AddClipRange writes it;
        /// GetClipIntersections reads it and drops keys already passed.
        /// </summary>
        private KeyValueList<int, List<SwfPdfObjectManager.ClipIntersection>> _clipsByDepth;
        /// <summary>
        /// Backing fields of the two events. They can be read without locking because the accessors
        /// only ever replace them whole.
        /// </summary>
        private ProcessingObjectEventHandler _processingObject;
        private ProcessedObjectEventHandler _processedObject;

        public event ProcessingObjectEventHandler ProcessingObject
        {
            // Lock-free add: the combined delegate is stored only if the field still holds the
            // value read. Otherwise another thread changed it, and the loop retries with the new
            // value.
            add
            {
                ProcessingObjectEventHandler oldHandler, newHandler;
                do
                {
                    oldHandler = _processingObject;
                    newHandler = (ProcessingObjectEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref _processingObject, newHandler, oldHandler) != oldHandler);
            }
            // Same retry loop as add, removing the handler instead. Removing a handler that was
            // never added leaves the field's value unchanged.
            remove
            {
                ProcessingObjectEventHandler oldHandler, newHandler;
                do
                {
                    oldHandler = _processingObject;
                    newHandler = (ProcessingObjectEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref _processingObject, newHandler, oldHandler) != oldHandler);
            }
        }
        /// <summary>
        /// Uses the same compare-and-swap pattern as ProcessingObject.
        /// </summary>
        public event ProcessedObjectEventHandler ProcessedObject
        {
            add
            {
                ProcessedObjectEventHandler oldHandler, newHandler;
                do
                {
                    oldHandler = _processedObject;
                    newHandler = (ProcessedObjectEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref _processedObject, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                ProcessedObjectEventHandler oldHandler, newHandler;
                do
                {
                    oldHandler = _processedObject;
                    newHandler = (ProcessedObjectEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref _processedObject, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Shorthand for a renderer that does not compress external content.
        /// </summary>
        public SwfPdfRenderer(Doc doc) : this(doc, false) { }
        public SwfPdfRenderer(Doc doc, bool compressExternalContent)
        {
            _cache = new Cache();
            // The graphics options take a single flag, true when the integer preference read
            // through NSettings is nonzero.
            _options = new PdfGraphicsOptions(NSettings.GetPrefInt(am.bkj(1513038480)) != 0);
            _graphics = new SwfPdfGraphics(_cache, _options, doc, compressExternalContent);
            // Starts empty: the top-level display list has no enclosing container clips.
            _clipStack = new List<List<SwfPdfObjectManager.ClipIntersection>>();
        }

        /// <summary>
        /// Picks the decoder by tag type and forwards needValue, which asks for a resource whose
        /// Value is loaded rather than merely present. Any other tag type yields an empty resource,
        /// which callers treat as no image.
        /// </summary>
        private Resource<Image> GetBitmapImage(SwfDefineBitsBaseTag tag, ISwfColorTransform colorTransform, bool needValue)
        {
            switch (tag.TagType)
            {
                case SwfTagType.DefineBitsJpeg:
                case SwfTagType.DefineBitsJpeg2:
                case SwfTagType.DefineBitsJpeg3:
                case SwfTagType.DefineBitsJpeg4:
                    return GetJpegImage((SwfDefineBitsJpegBaseTag)tag, colorTransform, needValue);
                case SwfTagType.DefineBitsLossLess:
                    return GetLossLessImage((SwfDefineBitsLossLessTag)tag, colorTransform, needValue);
                case SwfTagType.DefineBitsLossLess2:
                    return GetLossLess2Image((SwfDefineBitsLossLess2Tag)tag, colorTransform, needValue);
                default:
                    return Resource<Image>.Empty;
            }
        }

        /// <summary>
        /// Shorthand that raises ProcessingObject for a colour image.
        /// </summary>
        private object RaiseProcessingObject(int width, int height)
        {
            return RaiseProcessingObject(ProcessingSourceType.Image, width, height);
        }

        /// <summary>
        /// Returns null without building arguments when nobody listens. Otherwise every handler
        /// sees the same argument object, so a later handler can overwrite the Tag an earlier one
        /// set; the final Tag is returned.
        /// </summary>
        private object RaiseProcessingObject(ProcessingSourceType sourceType, int width, int height)
        {
            if (_processingObject == null) return null;
            var args = new ProcessingObjectEventArgs(sourceType);
            args.Width = width;
            args.Height = height;
            _processingObject(this, args);
            return args.Tag;
        }

        /// <summary>
        /// Raises ProcessedObject for the colour pixmap and, if present, its mask. The mask's Tag
        /// comes from a separate ProcessingObject event of type ImageMask with the mask's own size,
        /// so handlers see a processing/processed pair for it too.
        /// </summary>
        private void RaiseProcessedObject(object tag, Image image)
        {
            if (_processedObject == null) return;
            ProcessedObjectEventArgs args;
            if (image.PixMap == null)
            {
                args = new ProcessedObjectEventArgs(null);
                args.Tag = tag;
                _processedObject(this, args);
            }
            args = new ProcessedObjectEventArgs(image.PixMap);
            args.Tag = tag;
            _processedObject(this, args);
            if (image.Mask == null) return;
            args = new ProcessedObjectEventArgs(image.Mask);
            args.Tag = RaiseProcessingObject(ProcessingSourceType.ImageMask, image.Mask.Width, image.Mask.Height);
            _processedObject(this, args);
        }

        /// <summary>
        /// Builds a PDF image for a JPEG-family tag after applying the effective colour transform,
        /// or fetches it from the object manager's cache. Indexed bitmaps keep their indices and
        /// get a transformed palette. Other formats become 8-bit RGB, or keep the original JPEG
        /// bytes when passThrough holds. Transparency, from the tag's alpha data or the transform,
        /// goes into a separate 8-bit mask. Any exception yields an empty resource, and the finally
        /// block releases the locked bits, the bitmap and the stream.
        /// </summary>
        private Resource<Image> GetJpegImage(SwfDefineBitsJpegBaseTag tag, ISwfColorTransform colorTransform, bool needValue)
        {
            // A null transform means no colour change is needed. The key then uses a default
            // ColorMatrixD, so the same tag drawn with and without a transform gets separate cache
            // entries.
            ISwfColorTransform transform = GetNullableEffectiveColorTransform(colorTransform);
            SwfPdfObjectManager.ImageKey key;
            // AddImageKey returns false when the key was already known. An image stored under it
            // is reused only if it satisfies the request: a loaded Value when needValue is true,
            // otherwise just a non-empty resource. If not, decoding goes on and the result is
            // added under the same key.
            if (!_graphics.AddImageKey(tag, transform == null ? new ColorMatrixD() : new ColorMatrixD(transform), out key))
            {
                Resource<Image> found = _graphics.GetImage(key, needValue);
                if (needValue ? found.Value != null : !found.IsEmpty) return found;
            }

            Stream stream = null;
            System.Drawing.Bitmap bitmap = null;
            BitmapData bitmapData = null;
            try
            {
                byte[] alpha = null;
                bool isJpeg;
                SwfDefineBitsJpeg2BaseTag tag2 = tag as SwfDefineBitsJpeg2BaseTag;
                // Tags outside the Jpeg2 family must be plain DefineBitsJpeg tags. Their stream is
                // always treated as JPEG and carries no alpha.
                if (tag2 == null)
                {
                    SwfDefineBitsJpegTag tag1 = tag as SwfDefineBitsJpegTag;
                    if (tag1 == null) return Resource<Image>.Empty;
                    stream = tag1.NewStream();
                    if (stream == null) return Resource<Image>.Empty;
                    isJpeg = true;
                    bitmap = new System.Drawing.Bitmap(stream);
                }
                else
                {
                    // NewStream reports through isJpeg whether the data is a JPEG, and alpha data
                    // is looked for only in that case.
                    stream = tag2.NewStream(out isJpeg);
                    if (stream == null) return Resource<Image>.Empty;
                    bitmap = new System.Drawing.Bitmap(stream);
                    SwfDefineBitsJpeg3BaseTag tag3 = isJpeg ? tag2 as SwfDefineBitsJpeg3BaseTag : null;
                    if (tag3 != null)
                    {
                        // Alpha is one byte per pixel, so width*height is the size expected when
                        // decompressing it. A failed decompression abandons the whole image.
                        alpha = tag3.AlphaData.DecompressedData;
                        if (alpha == null)
                        {
                            alpha = DecompressAndDiscardCompressed(ref tag3.AlphaData, bitmap.Width * bitmap.Height);
                            if (alpha == null) return Resource<Image>.Empty;
                        }
                    }
                }

                int width = bitmap.Width;
                int height = bitmap.Height;
                PixelFormat pixelFormat = bitmap.PixelFormat;

                // Without a transform both flags are true. Otherwise they come from the transform:
                // colorIndependent picks between colour per palette entry and colour per pixel,
                // and alphaIndependent picks whether alpha can come from a lookup on source alpha.
                bool colorIndependent, alphaIndependent;
                if (transform == null)
                {
                    colorIndependent = true;
                    alphaIndependent = true;
                }
                else
                {
                    colorIndependent = transform.ColorIsIndependent;
                    alphaIndependent = transform.AlphaIsIndependent;
                }

                // Indexed bitmaps keep their pixel data as palette indices where possible, with
                // the palette rewritten through the transform.
                if (pixelFormat == PixelFormat.Format8bppIndexed)
                {
                    System.Drawing.Color[] palette = bitmap.Palette.Entries;
                    if (palette == null) return Resource<Image>.Empty;
                    int paletteCount = palette.Length;
                    // paletteColors holds the transformed palette as R,G,B triples and exists only
                    // when colour can be computed per entry. paletteAlpha exists only when alpha
                    // is independent and the transform is present and not opaque.
                    byte[] paletteColors = colorIndependent ? new byte[3 * paletteCount] : null;
                    byte[] paletteAlpha = !alphaIndependent || transform == null || transform.IsOpaque ? null : new byte[paletteCount];
                    if (paletteColors != null || paletteAlpha != null)
                    {
                        // n advances by 3 per entry, so entry k's colour lands at bytes 3k to
                        // 3k+2; for k = 2, n = 6.
                        for (int k = 0, n = 0; k < paletteCount; k++, n += 3)
                        {
                            if (transform == null)
                            {
                                paletteColors[n] = palette[k].R;
                                paletteColors[n + 1] = palette[k].G;
                                paletteColors[n + 2] = palette[k].B;
                            }
                            else if (paletteAlpha == null)
                            {
                                Argb color = transform.Transform(ToArgb(palette[k]));
                                paletteColors[n] = color.R;
                                paletteColors[n + 1] = color.G;
                                paletteColors[n + 2] = color.B;
                            }
                            else
                            {
                                // Input alpha k is paired with palette entry k here. The mask
                                // loops later index paletteAlpha by a source alpha value, so it
                                // acts as a table from input alpha to output alpha.
                                Argb color = transform.Transform(Argb.FromArgb(StaticMath.ClampToByte(k), ToArgb(palette[k])));
                                paletteAlpha[k] = color.A;
                                if (paletteColors != null)
                                {
                                    paletteColors[n] = color.R;
                                    paletteColors[n + 1] = color.G;
                                    paletteColors[n + 2] = color.B;
                                }
                            }
                        }
                    }
                    try
                    {
                        // Locking as Format8bppIndexed gives one index byte per pixel. A failure
                        // to lock abandons the image.
                        bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
                    }
                    catch
                    {
                        return Resource<Image>.Empty;
                    }
                    PixMap pixMap = _graphics.GetObjectManager().NewPixMap();
                    // No mask is made when there is no source alpha, alpha is independent, and
                    // either there is no alpha table or the table maps 255 to 255. A palette
                    // shorter than 256 entries also leaves the mask out, since the table then has
                    // no entry 255.
                    PixMap mask = alpha == null && alphaIndependent && (paletteAlpha == null || paletteCount < 256 || paletteAlpha[255] == 255) ? null : _graphics.GetObjectManager().NewPixMap();
                    // The image is registered under its key before its data is written. The
                    // dictionaries filled below belong to the registered objects.
                    Resource<Image> image = _graphics.AddImage(key, new Image(pixMap, mask), needValue);
                    if (needValue ? image.Value == null : image.IsEmpty) return Resource<Image>.Empty;
                    DictAtom pixDict = pixMap.Atom as DictAtom;
                    if (pixDict == null) return Resource<Image>.Empty;
                    DictAtom maskDict = null;
                    if (mask != null)
                    {
                        maskDict = mask.Atom as DictAtom;
                        if (maskDict == null) return Resource<Image>.Empty;
                    }
                    int pixelCount = width * height;
                    IntPtr scan0 = bitmapData.Scan0;
                    int stride = bitmapData.Stride;
                    // A negative stride means rows run toward lower addresses. The pointer is
                    // moved to the lowest-addressed row and the stride made positive, so the copy
                    // loops always step forward through memory.
                    if (stride < 0)
                    {
                        scan0 = IntPtr.Add(scan0, stride * (height - 1));
                        stride = -stride;
                    }
                    // Index data passes through unchanged when colour is per palette entry and the
                    // mask, if any, depends on source alpha alone.
                    if (colorIndependent && (mask == null || alphaIndependent))
                    {
                        byte[] buffer = null;
                        // Rows with no padding are copied in one call.
                        if (stride == width) pixMap.SetData(scan0, width * height);
                        else
                        {
                            // Padded rows are copied in chunks of about 8 KB. For width 100 and
                            // height 500: rows = 81 and blocks are 8100 bytes. Six full blocks
                            // reach row 486, then rows drops to 14, and the next pass ends the
                            // loop with rows = 0. Rows wider than 4096 go one at a time straight
                            // from the locked bits.
                            int rows = width <= 4096 ? Math.Min(8192 / width, height) : 1;
                            int blockSize = width * rows;
                            if (rows != 1) buffer = new byte[blockSize];
                            pixMap.ResetData(pixelCount);
                            IntPtr src = scan0;
                            int row = 0;
                            do
                            {
                                if (rows == 1)
                                {
                                    pixMap.CopyData(row * width, src, blockSize);
                                    src = IntPtr.Add(src, stride);
                                }
                                else
                                {
                                    for (int n = 0; n < blockSize; n += width)
                                    {
                                        SafeUtils.Marshal_Copy(src, buffer, n, width);
                                        src = IntPtr.Add(src, stride);
                                    }
                                    pixMap.CopyData(row * width, buffer, 0, blockSize);
                                }
                                // After each block the row count shrinks to what remains, and the
                                // do-while stops when it reaches 0.
                                row += rows;
                                if (height - row < rows)
                                {
                                    rows = height - row;
                                    blockSize = width * rows;
                                }
                            } while (rows > 0);
                        }
                        // Indexed colour space array: two names from am.bkj, the highest palette
                        // index (paletteCount - 1) and the transformed palette bytes.
                        var colorSpace = new ArrayAtom();
                        colorSpace.Add(new NameAtom(am.bkj(1512979372)));
                        colorSpace.Add(new NameAtom(am.bkj(1512979282)));
                        colorSpace.Add(paletteCount - 1);
                        colorSpace.Add(new StringAtom(paletteColors));
                        pixDict[am.bkj(1512977562)] = colorSpace;
                        // The value 8, the width and the height are stored under keys from am.bkj,
                        // each with the int.MaxValue argument.
                        pixDict[am.bkj(1512974987), int.MaxValue] = 8;
                        pixDict[am.bkj(1512975010), int.MaxValue] = width;
                        pixDict[am.bkj(1512975038), int.MaxValue] = height;
                        if (mask != null)
                        {
                            // Source alpha with no table is copied as the mask unchanged.
                            if (alpha != null && paletteAlpha == null) mask.SetData(alpha, 0, width * height);
                            else
                            {
                                int rows = width <= 4096 ? Math.Min(8192 / width, height) : 1;
                                int blockSize = width * rows;
                                if (buffer == null) buffer = new byte[blockSize];
                                mask.ResetData(pixelCount);
                                // Without source alpha every pixel is opaque at the source, so the
                                // mask is the constant paletteAlpha[255]. The buffer is filled
                                // once and reused for every block.
                                if (alpha == null)
                                {
                                    byte value = paletteAlpha[255];
                                    for (int n = 0; n < blockSize; n++) buffer[n] = value;
                                }
                                long offset = 0;
                                int row = 0;
                                do
                                {
                                    if (alpha != null)
                                    {
                                        // With source alpha, each byte is mapped through
                                        // paletteAlpha. offset walks the packed alpha array, which
                                        // has no row padding.
                                        for (int n = 0; n < blockSize; n += width)
                                        {
                                            for (int x = 0; x < width; x++)
                                                buffer[n + x] = paletteAlpha[alpha[offset + x]];
                                            offset += width;
                                        }
                                    }
                                    mask.CopyData(row * width, buffer, 0, blockSize);
                                    row += rows;
                                    if (height - row < rows)
                                    {
                                        rows = height - row;
                                        blockSize = width * rows;
                                    }
                                } while (rows > 0);
                            }
                        }
                    }
                    else if (colorIndependent)
                    {
                        // Reached when colour is per entry but a mask exists and alpha depends on
                        // colour, so each pixel's alpha needs its palette colour. Unpadded rows
                        // are written to the pixmap at once, and the loop then builds only alpha.
                        if (stride == width) pixMap.SetData(scan0, width * height);
                        int rows = width <= 4096 ? Math.Min(8192 / width, height) : 1;
                        int blockSize = width * rows;
                        int alphaStart;
                        byte[] buffer;
                        // With unpadded rows or one row per block, index bytes never pass through
                        // the buffer, so alpha starts at offset 0. Otherwise the first half of the
                        // buffer holds index rows and the second half holds alpha.
                        if (stride == width || rows == 1)
                        {
                            alphaStart = 0;
                            buffer = new byte[blockSize];
                        }
                        else
                        {
                            alphaStart = blockSize;
                            buffer = new byte[2 * blockSize];
                        }
                        if (stride != width) pixMap.ResetData(pixelCount);
                        IntPtr src = scan0;
                        int row = 0;
                        do
                        {
                            if (stride != width && rows == 1) pixMap.CopyData(row * width, src, blockSize);
                            long alphaIndex = (long)row * width;
                            for (int n = 0; n < blockSize; n += width)
                            {
                                if (stride != width && rows != 1) SafeUtils.Marshal_Copy(src, buffer, n, width);
                                for (int x = 0; x < width; x++)
                                {
                                    // The pixel's palette colour is combined with its source
                                    // alpha, if any, before the transform, and only the resulting
                                    // alpha is kept.
                                    Argb color = ToArgb(palette[SafeUtils.Marshal_ReadByte(src, x)]);
                                    color = transform.Transform(alpha == null ? color : Argb.FromArgb(alpha[alphaIndex + x], color));
                                    buffer[alphaStart + n + x] = color.A;
                                }
                                src = IntPtr.Add(src, stride);
                                alphaIndex += width;
                            }
                            int position = row * width;
                            if (stride != width && rows != 1) pixMap.CopyData(position, buffer, 0, blockSize);
                            mask.CopyData(position, buffer, alphaStart, blockSize);
                            row += rows;
                            if (height - row < rows)
                            {
                                rows = height - row;
                                blockSize = width * rows;
                            }
                        } while (rows > 0);
                        var colorSpace = new ArrayAtom();
                        colorSpace.Add(new NameAtom(am.bkj(1512979372)));
                        colorSpace.Add(new NameAtom(am.bkj(1512979282)));
                        colorSpace.Add(paletteCount - 1);
                        colorSpace.Add(new StringAtom(paletteColors));
                        pixDict[am.bkj(1512977562)] = colorSpace;
                        pixDict[am.bkj(1512974987), int.MaxValue] = 8;
                        pixDict[am.bkj(1512975010), int.MaxValue] = width;
                        pixDict[am.bkj(1512975038), int.MaxValue] = height;
                    }
                    else
                    {
                        // Colour depends on the transform per pixel, so the output is 3 bytes per
                        // pixel RGB. Blocks are sized in pixels and bytes separately, and alpha,
                        // when built, sits after the colour bytes in the same buffer.
                        int rows = width <= 4096 ? Math.Min(8192 / width, height) : 1;
                        int lineBytes = 3 * width;
                        int blockPixels = width * rows;
                        int blockBytes = 3 * blockPixels;
                        int alphaStart = blockBytes;
                        bool maskDone;
                        byte[] buffer;
                        // With source alpha and no alpha table, the source alpha is written as the
                        // mask in one call and the loop then writes colour only.
                        if (stride == width && alpha != null && paletteAlpha == null)
                        {
                            mask.SetData(alpha, 0, width * height);
                            maskDone = true;
                            buffer = new byte[blockBytes];
                        }
                        else if (mask != null)
                        {
                            mask.ResetData(pixelCount);
                            maskDone = false;
                            buffer = new byte[blockBytes + blockPixels];
                        }
                        else
                        {
                            maskDone = true;
                            buffer = new byte[blockBytes];
                        }
                        pixMap.ResetData(3 * pixelCount);
                        IntPtr src = scan0;
                        int row = 0;
                        do
                        {
                            int alphaPos = alphaStart;
                            long alphaIndex = (long)row * width;
                            for (int n = 0; n < blockBytes; n += lineBytes)
                            {
                                for (int x = 0, pos = n; x < width; x++, pos += 3)
                                {
                                    // Each index is looked up in the original palette;
                                    // paletteColors is null on this path.
                                    Argb color = ToArgb(palette[SafeUtils.Marshal_ReadByte(src, x)]);
                                    color = transform.Transform(alpha == null ? color : Argb.FromArgb(alpha[alphaIndex + x], color));
                                    buffer[pos] = color.R;
                                    buffer[pos + 1] = color.G;
                                    buffer[pos + 2] = color.B;
                                    if (!maskDone) buffer[alphaPos + x] = color.A;
                                }
                                src = IntPtr.Add(src, stride);
                                alphaPos += width;
                                alphaIndex += width;
                            }
                            int position = row * width;
                            pixMap.CopyData(3 * position, buffer, 0, blockBytes);
                            if (!maskDone) mask.CopyData(position, buffer, alphaStart, blockPixels);
                            row += rows;
                            if (height - row < rows)
                            {
                                rows = height - row;
                                blockPixels = width * rows;
                                blockBytes = 3 * blockPixels;
                            }
                        } while (rows > 0);
                        // This path marks the pixmap with a single colour space name instead of
                        // the indexed array.
                        pixDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979282));
                        pixDict[am.bkj(1512974987), int.MaxValue] = 8;
                        pixDict[am.bkj(1512975010), int.MaxValue] = width;
                        pixDict[am.bkj(1512975038), int.MaxValue] = height;
                    }
                    if (maskDict != null)
                    {
                        // The mask gets its own colour space name, the value 8, and the same width
                        // and height as the pixmap.
                        maskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                        maskDict[am.bkj(1512974987), int.MaxValue] = 8;
                        maskDict[am.bkj(1512975010), int.MaxValue] = width;
                        maskDict[am.bkj(1512975038), int.MaxValue] = height;
                    }
                    // Events fire only after the data and dictionaries are complete.
                    RaiseProcessedObject(RaiseProcessingObject(width, height), image.Value);
                    return image;
                }

                // No mask is made when there is no source alpha and the transform is absent or
                // opaque.
                bool noMask = alpha == null && (transform == null || transform.IsOpaque);
                // The JPEG bytes are kept as they are only when the data is a JPEG,
                // colorIndependent is set, the decoded format is 24-bit RGB and the stream is a
                // MemoryStream.
                bool passThrough = isJpeg && colorIndependent && pixelFormat == PixelFormat.Format24bppRgb && stream is MemoryStream;
                // Pixel access is needed unless the bytes pass through and no mask is built.
                if (!passThrough || !noMask)
                {
                    try
                    {
                        bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    }
                    catch
                    {
                        return Resource<Image>.Empty;
                    }
                }
                PixMap rgbPixMap = _graphics.GetObjectManager().NewPixMap();
                PixMap rgbMask = noMask ? null : _graphics.GetObjectManager().NewPixMap();
                Resource<Image> rgbImage = _graphics.AddImage(key, new Image(rgbPixMap, rgbMask), needValue);
                if (needValue ? rgbImage.Value == null : rgbImage.IsEmpty) return Resource<Image>.Empty;
                DictAtom rgbDict = rgbPixMap.Atom as DictAtom;
                if (rgbDict == null) return Resource<Image>.Empty;
                DictAtom rgbMaskDict = null;
                if (rgbMask != null)
                {
                    rgbMaskDict = rgbMask.Atom as DictAtom;
                    if (rgbMaskDict == null) return Resource<Image>.Empty;
                }
                // lineSize stays 0 on the pass-through path, where no decoded colour rows are
                // written.
                int lineSize = 0;
                int dataSize = 0;
                if (!passThrough)
                {
                    lineSize = 3 * width;
                    dataSize = lineSize * height;
                }
                IntPtr bits = IntPtr.Zero;
                int bitsStride = 0;
                if (bitmapData != null)
                {
                    bits = bitmapData.Scan0;
                    bitsStride = bitmapData.Stride;
                    if (bitsStride < 0)
                    {
                        bits = IntPtr.Add(bits, bitsStride * (height - 1));
                        bitsStride = -bitsStride;
                    }
                }
                // Colour and mask are built separately when there is no mask or when both colour
                // and alpha are independent.
                if (rgbMask == null || colorIndependent && alphaIndependent)
                {
                    if (passThrough)
                    {
                        // The pixmap's data is the stream's buffer from JpegStreamStartIndex, for
                        // the stream's length. checked makes a length beyond int range throw, and
                        // the catch turns that into an empty result. SetInfo then records an entry
                        // on the pixmap's ID with two strings from am.bkj.
                        rgbPixMap.SetData(((MemoryStream)stream).GetBuffer(), tag.JpegStreamStartIndex, checked((int)stream.Length));
                        _graphics.SetInfo(rgbPixMap.ID, am.bkj(1512666673), am.bkj(1513018725));
                    }
                    else
                    {
                        // Chunks hold about 8 KB of RGB bytes: for width 1000, lineSize = 3000 and
                        // rows = 2 per block.
                        int rows = lineSize <= 4096 ? Math.Min(8192 / lineSize, height) : 1;
                        int blockBytes = lineSize * rows;
                        byte[] buffer = new byte[blockBytes];
                        rgbPixMap.ResetData(dataSize);
                        IntPtr src = bits;
                        int row = 0;
                        do
                        {
                            for (int n = 0; n < blockBytes; n += lineSize)
                            {
                                // Format24bppRgb stores each pixel as blue, green, red in memory,
                                // so bytes s+2, s+1 and s are read as R, G and B.
                                for (int x = 0, s = 0, pos = n; x < width; x++, s += 3, pos += 3)
                                {
                                    if (transform == null)
                                    {
                                        buffer[pos] = SafeUtils.Marshal_ReadByte(src, s + 2);
                                        buffer[pos + 1] = SafeUtils.Marshal_ReadByte(src, s + 1);
                                        buffer[pos + 2] = SafeUtils.Marshal_ReadByte(src, s);
                                    }
                                    else
                                    {
                                        Argb color = transform.Transform(Argb.FromArgb((byte)255, SafeUtils.Marshal_ReadByte(src, s + 2), SafeUtils.Marshal_ReadByte(src, s + 1), SafeUtils.Marshal_ReadByte(src, s)));
                                        buffer[pos] = color.R;
                                        buffer[pos + 1] = color.G;
                                        buffer[pos + 2] = color.B;
                                    }
                                }
                                src = IntPtr.Add(src, bitsStride);
                            }
                            rgbPixMap.CopyData(row * lineSize, buffer, 0, blockBytes);
                            row += rows;
                            if (height - row < rows)
                            {
                                rows = height - row;
                                blockBytes = lineSize * rows;
                            }
                        } while (rows > 0);
                    }
                    if (rgbMask != null)
                    {
                        int pixelCount = width * height;
                        // A null transform here means rgbMask exists only because of source alpha,
                        // so the alpha bytes become the mask unchanged.
                        if (transform == null) rgbMask.SetData(alpha, 0, pixelCount);
                        else
                        {
                            int rows = width <= 4096 ? Math.Min(8192 / width, height) : 1;
                            int blockSize = width * rows;
                            byte[] buffer = new byte[blockSize];
                            rgbMask.ResetData(pixelCount);
                            byte[] alphaMap = null;
                            if (alpha == null)
                            {
                                // Without source alpha, every pixel gets the alpha the transform
                                // gives to fully opaque input.
                                byte value = transform.Transform(Argb.FromArgb((byte)255, (byte)0, (byte)0, (byte)0)).A;
                                for (int n = 0; n < blockSize; n++) buffer[n] = value;
                            }
                            else
                            {
                                // The transform is evaluated once for each of the 256 input
                                // alphas, with black as the colour, and each pixel looks its alpha
                                // up in that table.
                                alphaMap = new byte[256];
                                for (int k = 0; k < 256; k++)
                                    alphaMap[k] = transform.Transform(Argb.FromArgb((byte)k, (byte)0, (byte)0, (byte)0)).A;
                            }
                            long offset = 0;
                            int row = 0;
                            do
                            {
                                if (alpha != null)
                                {
                                    for (int n = 0; n < blockSize; n += width)
                                    {
                                        for (int x = 0; x < width; x++)
                                            buffer[n + x] = alphaMap[alpha[offset + x]];
                                        offset += width;
                                    }
                                }
                                rgbMask.CopyData(row * width, buffer, 0, blockSize);
                                row += rows;
                                if (height - row < rows)
                                {
                                    rows = height - row;
                                    blockSize = width * rows;
                                }
                            } while (rows > 0);
                        }
                    }
                }
                else
                {
                    // Colour and alpha are computed together, one transform call per pixel.
                    // Outside pass-through, each chunk holds lineSize*rows colour bytes followed
                    // by width*rows alpha bytes.
                    int rows = lineSize <= 4096 ? Math.Min(8192 / lineSize, height) : 1;
                    int blockBytes = lineSize * rows;
                    int blockPixels = width * rows;
                    int alphaStart = passThrough ? 0 : blockBytes;
                    byte[] buffer = new byte[alphaStart + blockPixels];
                    if (passThrough)
                    {
                        rgbPixMap.SetData(((MemoryStream)stream).GetBuffer(), tag.JpegStreamStartIndex, checked((int)stream.Length));
                        _graphics.SetInfo(rgbPixMap.ID, am.bkj(1512666673), am.bkj(1513018725));
                    }
                    else rgbPixMap.ResetData(dataSize);
                    rgbMask.ResetData(width * height);
                    IntPtr src = bits;
                    int row = 0;
                    do
                    {
                        int alphaPos = alphaStart;
                        long alphaIndex = (long)row * width;
                        for (int n = 0; n < blockBytes; n += lineSize)
                        {
                            for (int x = 0, s = 0, pos = n; x < width; x++, s += 3, pos += 3)
                            {
                                // A null alpha means every source pixel is opaque, so 255 is
                                // used. This branch is entered only when rgbMask is set and
                                // colour or alpha depends on the other.
                                Argb color = transform.Transform(Argb.FromArgb(alpha == null ? (byte)255 : alpha[alphaIndex + x], SafeUtils.Marshal_ReadByte(src, s + 2), SafeUtils.Marshal_ReadByte(src, s + 1), SafeUtils.Marshal_ReadByte(src, s)));
                                if (!passThrough)
                                {
                                    buffer[pos] = color.R;
                                    buffer[pos + 1] = color.G;
                                    buffer[pos + 2] = color.B;
                                }
                                buffer[alphaPos + x] = color.A;
                            }
                            src = IntPtr.Add(src, bitsStride);
                            alphaPos += width;
                            alphaIndex += width;
                        }
                        if (!passThrough) rgbPixMap.CopyData(row * lineSize, buffer, 0, blockBytes);
                        rgbMask.CopyData(row * width, buffer, alphaStart, blockPixels);
                        row += rows;
                        if (height - row < rows)
                        {
                            rows = height - row;
                            blockBytes = lineSize * rows;
                            blockPixels = width * rows;
                        }
                    } while (rows > 0);
                }
                rgbDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979282));
                rgbDict[am.bkj(1512974987), int.MaxValue] = 8;
                rgbDict[am.bkj(1512975010), int.MaxValue] = width;
                rgbDict[am.bkj(1512975038), int.MaxValue] = height;
                if (rgbMaskDict != null)
                {
                    rgbMaskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                    rgbMaskDict[am.bkj(1512974987), int.MaxValue] = 8;
                    rgbMaskDict[am.bkj(1512975010), int.MaxValue] = width;
                    rgbMaskDict[am.bkj(1512975038), int.MaxValue] = height;
                }
                RaiseProcessedObject(RaiseProcessingObject(width, height), rgbImage.Value);
                return rgbImage;
            }
            catch
            {
                return Resource<Image>.Empty;
            }
            finally
            {
                // Runs on every exit, including the early returns: locked bits are unlocked before
                // the bitmap is disposed, then the stream is disposed.
                if (bitmapData != null) bitmap.UnlockBits(bitmapData);
                if (bitmap != null) bitmap.Dispose();
                if (stream != null) stream.Dispose();
            }
        }

        /// <summary>
        /// Opaque lossless bitmaps: 32-bit pixels are read 4 bytes apart and written as 24-bit RGB,
        /// 16-bit rows are padded to 4 bytes, and indexed data goes to the indexed decoder. Missing
        /// data or a non-positive size yields an empty resource.
        /// </summary>
        private Resource<Image> GetLossLessImage(SwfDefineBitsLossLessTag tag, ISwfColorTransform colorTransform, bool needValue)
        {
            if (tag.Data == null || tag.Width <= 0 || tag.Height <= 0) return Resource<Image>.Empty;
            switch (tag.PixelFormat)
            {
                case SwfDefineBitsLossLessTag.OpaquePixelFormat.Format32bppRgb:
                    return GetDirectLossLessImage(tag, colorTransform, needValue, 4 * tag.Width, PixelFormat.Format24bppRgb);
                case SwfDefineBitsLossLessTag.OpaquePixelFormat.Format16bppRgb555:
                    // Rounds 2*width up to a multiple of 4: width 5 gives 13 - 1 = 12 bytes per
                    // row.
                    int stride = 3 + 2 * tag.Width;
                    return GetDirectLossLessImage(tag, colorTransform, needValue, stride - stride % 4, PixelFormat.Format16bppRgb555);
                case SwfDefineBitsLossLessTag.OpaquePixelFormat.Format8bppIndexed:
                    return GetIndexedLossLessImage(tag, colorTransform, needValue, true);
                default:
                    return Resource<Image>.Empty;
            }
        }

        /// <summary>
        /// Lossless bitmaps with alpha: indexed data goes to the indexed decoder, and 32-bit
        /// premultiplied data goes to the direct decoder with a mask.
        /// </summary>
        private Resource<Image> GetLossLess2Image(SwfDefineBitsLossLess2Tag tag, ISwfColorTransform colorTransform, bool needValue)
        {
            if (tag.Data == null || tag.Width <= 0 || tag.Height <= 0) return Resource<Image>.Empty;
            switch (tag.PixelFormat)
            {
                case SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format8bppIndexed:
                    return GetIndexedLossLessImage(tag, colorTransform, needValue, false);
                case SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format32bppPArgb:
                    return GetDirectLossLessImage(tag, colorTransform, needValue, 4 * tag.Width, PixelFormat.Format32bppPArgb);
                default:
                    return Resource<Image>.Empty;
            }
        }

        /// <summary>
        /// Converts direct-colour lossless data into 8-bit RGB plus, when needed, an 8-bit mask,
        /// writing about 8 KB of colour per block. format selects how each source pixel is read,
        /// and stride gives the source row length in bytes.
        /// </summary>
        private Resource<Image> GetDirectLossLessImage(SwfDefineBitsLossLessBaseTag tag, ISwfColorTransform colorTransform, bool needValue, int stride, PixelFormat format)
        {
            ISwfColorTransform transform = GetNullableEffectiveColorTransform(colorTransform);
            SwfPdfObjectManager.ImageKey key;
            Resource<Image> image;
            if (!_graphics.AddImageKey(tag, transform == null ? new ColorMatrixD() : new ColorMatrixD(transform), out key))
            {
                image = _graphics.GetImage(key, needValue);
                if (needValue ? image.Value != null : !image.IsEmpty) return image;
            }
            // The decompressed data is expected to hold stride bytes for each of the tag's rows.
            int dataSize = stride * tag.Height;
            byte[] data = tag.Data.DecompressedData;
            if (data == null)
            {
                data = DecompressAndDiscardCompressed(ref tag.Data, dataSize);
                if (data == null) return Resource<Image>.Empty;
            }
            PixMap pixMap = _graphics.GetObjectManager().NewPixMap();
            PixMap mask = null;
            // A mask is made for formats carrying alpha, or when the transform is not opaque.
            if ((format & (PixelFormat.Alpha | PixelFormat.PAlpha)) != 0 || transform != null && !transform.IsOpaque)
                mask = _graphics.GetObjectManager().NewPixMap();
            image = _graphics.AddImage(key, new Image(pixMap, mask), needValue);
            if (needValue ? image.Value == null : image.IsEmpty) return Resource<Image>.Empty;
            DictAtom pixDict = pixMap.Atom as DictAtom;
            if (pixDict == null) return Resource<Image>.Empty;
            DictAtom maskDict = null;
            if (mask != null)
            {
                maskDict = mask.Atom as DictAtom;
                if (maskDict == null) return Resource<Image>.Empty;
            }

            int width = tag.Width;
            int height = tag.Height;
            int lineBytes = 3 * width;
            pixMap.ResetData(lineBytes * height);
            int rows = lineBytes <= 4096 ? Math.Min(8192 / lineBytes, height) : 1;
            int blockBytes = lineBytes * rows;
            int alphaStart = blockBytes;
            int blockPixels;
            byte[] buffer;
            long offset = 0;
            int row = 0;
            switch (format)
            {
                // Each pixel takes 4 source bytes; the first is skipped and the next three are R,
                // G and B.
                case PixelFormat.Format24bppRgb:
                    if (mask == null)
                    {
                        blockPixels = 0;
                        buffer = new byte[blockBytes];
                    }
                    else
                    {
                        blockPixels = width * rows;
                        buffer = new byte[blockBytes + blockPixels];
                        mask.ResetData(width * height);
                    }
                    do
                    {
                        int alphaPos = alphaStart;
                        for (int n = 0; n < blockBytes; n += lineBytes)
                        {
                            long s = offset;
                            for (int x = 0, pos = n; x < width; x++, s += 4, pos += 3)
                            {
                                // For this format a mask exists only when the transform is not
                                // opaque, so transform is never null in the else branch.
                                if (mask == null && transform == null)
                                {
                                    buffer[pos] = data[s + 1];
                                    buffer[pos + 1] = data[s + 2];
                                    buffer[pos + 2] = data[s + 3];
                                }
                                else
                                {
                                    Argb color = transform.Transform(Argb.FromArgb((byte)255, data[s + 1], data[s + 2], data[s + 3]));
                                    buffer[pos] = color.R;
                                    buffer[pos + 1] = color.G;
                                    buffer[pos + 2] = color.B;
                                    if (mask != null) buffer[alphaPos + x] = color.A;
                                }
                            }
                            offset += stride;
                            alphaPos += width;
                        }
                        pixMap.CopyData(row * lineBytes, buffer, 0, blockBytes);
                        if (mask != null) mask.CopyData(row * width, buffer, alphaStart, blockPixels);
                        row += rows;
                        if (height - row < rows)
                        {
                            rows = height - row;
                            blockBytes = lineBytes * rows;
                            blockPixels = width * rows;
                        }
                    } while (rows > 0);
                    break;
                case PixelFormat.Format16bppRgb555:
                    if (mask == null)
                    {
                        blockPixels = 0;
                        buffer = new byte[blockBytes];
                    }
                    else
                    {
                        blockPixels = width * rows;
                        buffer = new byte[blockBytes + blockPixels];
                        mask.ResetData(width * height);
                    }
                    do
                    {
                        int alphaPos = alphaStart;
                        for (int n = 0; n < blockBytes; n += lineBytes)
                        {
                            long s = offset;
                            for (int x = 0, pos = n; x < width; x++, s += 2, pos += 3)
                            {
                                // Two bytes are read high byte first. Each 5-bit field is widened
                                // to 8 bits by copying its top 3 bits into the low bits, so full
                                // red 0x7C00 gives 248 | 7 = 255.
                                int value = data[s] << 8 | data[s + 1];
                                byte r = (byte)(value >> 7 & 248 | value >> 12 & 7);
                                byte g = (byte)(value >> 2 & 248 | value >> 7 & 7);
                                byte b = (byte)(value << 3 & 248 | value >> 2 & 7);
                                if (mask == null && transform == null)
                                {
                                    buffer[pos] = r;
                                    buffer[pos + 1] = g;
                                    buffer[pos + 2] = b;
                                }
                                else
                                {
                                    Argb color = transform.Transform(Argb.FromArgb((byte)255, r, g, b));
                                    buffer[pos] = color.R;
                                    buffer[pos + 1] = color.G;
                                    buffer[pos + 2] = color.B;
                                    if (mask != null) buffer[alphaPos + x] = color.A;
                                }
                            }
                            offset += stride;
                            alphaPos += width;
                        }
                        pixMap.CopyData(row * lineBytes, buffer, 0, blockBytes);
                        if (mask != null) mask.CopyData(row * width, buffer, alphaStart, blockPixels);
                        row += rows;
                        if (height - row < rows)
                        {
                            rows = height - row;
                            blockBytes = lineBytes * rows;
                            blockPixels = width * rows;
                        }
                    } while (rows > 0);
                    break;
                case PixelFormat.Format32bppPArgb:
                    blockPixels = width * rows;
                    buffer = new byte[blockBytes + blockPixels];
                    mask.ResetData(width * height);
                    do
                    {
                        int alphaPos = alphaStart;
                        for (int n = 0; n < blockBytes; n += lineBytes)
                        {
                            long s = offset;
                            for (int x = 0, pos = n; x < width; x++, s += 4, pos += 3)
                            {
                                // Premultiplied pixel: byte s is alpha, followed by R, G and B
                                // already scaled by it.
                                byte a = data[s];
                                if (transform == null)
                                {
                                    // At alpha 0 or 255 the colour is copied as stored. Otherwise
                                    // each channel is divided by alpha with rounding: a = 128 and
                                    // c = 64 give (16320 + 64) / 128 = 128. ClampToByte limits
                                    // results above 255.
                                    if (a <= 0 || a >= 255)
                                    {
                                        buffer[pos] = data[s + 1];
                                        buffer[pos + 1] = data[s + 2];
                                        buffer[pos + 2] = data[s + 3];
                                    }
                                    else
                                    {
                                        int half = a / 2;
                                        buffer[pos] = StaticMath.ClampToByte((data[s + 1] * 255 + half) / a);
                                        buffer[pos + 1] = StaticMath.ClampToByte((data[s + 2] * 255 + half) / a);
                                        buffer[pos + 2] = StaticMath.ClampToByte((data[s + 3] * 255 + half) / a);
                                    }
                                    buffer[alphaPos + x] = a;
                                }
                                else
                                {
                                    Argb color;
                                    if (a <= 0 || a >= 255) color = Argb.FromArgb(a, data[s + 1], data[s + 2], data[s + 3]);
                                    else color = Argb.FromArgb(a, StaticMath.ClampToByte(data[s + 1] * 255 / a), StaticMath.ClampToByte(data[s + 2] * 255 / a), StaticMath.ClampToByte(data[s + 3] * 255 / a));
                                    color = transform.Transform(color);
                                    buffer[pos] = color.R;
                                    buffer[pos + 1] = color.G;
                                    buffer[pos + 2] = color.B;
                                    buffer[alphaPos + x] = color.A;
                                }
                            }
                            offset += stride;
                            alphaPos += width;
                        }
                        pixMap.CopyData(row * lineBytes, buffer, 0, blockBytes);
                        mask.CopyData(row * width, buffer, alphaStart, blockPixels);
                        row += rows;
                        if (height - row < rows)
                        {
                            rows = height - row;
                            blockBytes = lineBytes * rows;
                            blockPixels = width * rows;
                        }
                    } while (rows > 0);
                    break;
                default:
                    // Other formats are not handled; the message comes from an am.bkj format
                    // string.
                    throw new NotSupportedException(string.Format(am.bkj(1512687544), format));
            }
            pixDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979282));
            pixDict[am.bkj(1512974987), int.MaxValue] = 8;
            pixDict[am.bkj(1512975010), int.MaxValue] = width;
            pixDict[am.bkj(1512975038), int.MaxValue] = height;
            if (maskDict != null)
            {
                maskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                maskDict[am.bkj(1512974987), int.MaxValue] = 8;
                maskDict[am.bkj(1512975010), int.MaxValue] = width;
                maskDict[am.bkj(1512975038), int.MaxValue] = height;
            }
            RaiseProcessedObject(RaiseProcessingObject(width, height), image.Value);
            return image;
        }

        /// <summary>
        /// Reorders the two flags into GetIndexedLossLessImageCore's parameter order.
        /// </summary>
        private Resource<Image> GetIndexedLossLessImage(SwfDefineBitsLossLessBaseTag tag, ISwfColorTransform colorTransform, bool opaque, bool needValue)
        {
            return GetIndexedLossLessImageCore(tag, colorTransform, needValue, opaque);
        }

        /// <summary>
        /// Indexed lossless data is the palette bytes followed by index rows padded to 4 bytes. The
        /// transformed palette becomes an indexed colour space, and an 8-bit mask is built from
        /// per-entry alpha only if some entry ends below 255.
        /// </summary>
        private Resource<Image> GetIndexedLossLessImageCore(SwfDefineBitsLossLessBaseTag tag, ISwfColorTransform colorTransform, bool needValue, bool opaque)
        {
            ISwfColorTransform transform = GetNullableEffectiveColorTransform(colorTransform);
            SwfPdfObjectManager.ImageKey key;
            Resource<Image> image;
            if (!_graphics.AddImageKey(tag, transform == null ? new ColorMatrixD() : new ColorMatrixD(transform), out key))
            {
                image = _graphics.GetImage(key, needValue);
                if (needValue ? image.Value != null : !image.IsEmpty) return image;
            }
            Argb[] palette = tag.Palette;
            int paletteCount = palette.Length;
            // Opaque palettes store 3 bytes per entry, others 4.
            int paletteBytes = opaque ? 3 * paletteCount : 4 * paletteCount;
            // Rounds the width up to a multiple of 4: width 5 gives 8 - 0 = 8, and width 4 gives 7
            // - 3 = 4.
            int stride = tag.Width + 3 - (tag.Width + 3) % 4;
            int dataSize = tag.Height * stride;
            byte[] colors = new byte[3 * paletteCount];
            // Per-entry alpha is tracked unless the data is opaque and the transform is absent or
            // opaque.
            byte[] alphas = opaque && (transform == null || transform.IsOpaque) ? null : new byte[paletteCount];
            bool hasAlpha = false;
            byte[] data = tag.Data.DecompressedData;
            if (data == null)
            {
                data = DecompressAndDiscardCompressed(ref tag.Data, paletteBytes + dataSize);
                if (data == null) return Resource<Image>.Empty;
                // The palette is refilled from the freshly decompressed bytes. For k = 2, n = 6:
                // opaque entries are read at byte 6, and RGBA entries at byte k + n = 8, four
                // bytes per entry.
                for (int k = 0, n = 0; k < paletteCount; k++, n += 3)
                    palette[k] = opaque ? SwfDefineBitsLossLessTag.ToRgb(data, n) : SwfDefineBitsLossLess2Tag.ToRgba(data, k + n);
            }
            for (int k = 0, n = 0; k < paletteCount; k++, n += 3)
            {
                Argb color = transform == null ? palette[k] : transform.Transform(palette[k]);
                colors[n] = color.R;
                colors[n + 1] = color.G;
                colors[n + 2] = color.B;
                if (alphas != null)
                {
                    alphas[k] = color.A;
                    if (color.A < 255) hasAlpha = true;
                }
            }
            PixMap pixMap = _graphics.GetObjectManager().NewPixMap();
            // A mask exists only if some transformed entry has alpha below 255.
            PixMap mask = hasAlpha ? _graphics.GetObjectManager().NewPixMap() : null;
            image = _graphics.AddImage(key, new Image(pixMap, mask), needValue);
            if (needValue ? image.Value == null : image.IsEmpty) return Resource<Image>.Empty;
            DictAtom pixDict = pixMap.Atom as DictAtom;
            if (pixDict == null) return Resource<Image>.Empty;
            DictAtom maskDict = null;
            if (mask != null)
            {
                maskDict = mask.Atom as DictAtom;
                if (maskDict == null) return Resource<Image>.Empty;
            }
            int width = tag.Width;
            // Unpadded index rows are taken straight from data, starting after the palette.
            if (stride == width) pixMap.SetData(data, paletteBytes, dataSize);
            // The loop runs to strip padding, to build the mask, or both.
            if (stride != width || mask != null)
            {
                int rows = width <= 4096 ? Math.Min(8192 / width, (int)tag.Height) : 1;
                int blockSize = width * rows;
                int pixelCount = width * tag.Height;
                int alphaStart;
                byte[] buffer;
                if (stride == width)
                {
                    alphaStart = 0;
                    buffer = new byte[blockSize];
                }
                else
                {
                    alphaStart = blockSize;
                    buffer = mask == null ? new byte[blockSize] : new byte[2 * blockSize];
                    pixMap.ResetData(pixelCount);
                }
                if (mask != null) mask.ResetData(pixelCount);
                long offset = paletteBytes;
                int row = 0;
                do
                {
                    for (int n = 0; n < blockSize; n += width)
                    {
                        // Padded rows are copied into the buffer's first part without their
                        // padding.
                        if (stride != width) Array.Copy(data, offset, buffer, n, width);
                        if (mask != null)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                byte index = data[offset + x];
                                // Indices beyond the palette get opaque 255.
                                buffer[alphaStart + n + x] = index >= alphas.Length ? (byte)255 : alphas[index];
                            }
                        }
                        offset += stride;
                    }
                    int position = row * width;
                    if (stride != width) pixMap.CopyData(position, buffer, 0, blockSize);
                    if (mask != null) mask.CopyData(position, buffer, alphaStart, blockSize);
                    row += rows;
                    if (tag.Height - row < rows)
                    {
                        rows = tag.Height - row;
                        blockSize = width * rows;
                    }
                } while (rows > 0);
            }
            var colorSpace = new ArrayAtom();
            colorSpace.Add(new NameAtom(am.bkj(1512979372)));
            colorSpace.Add(new NameAtom(am.bkj(1512979282)));
            colorSpace.Add(paletteCount - 1);
            colorSpace.Add(new StringAtom(colors));
            pixDict[am.bkj(1512977562)] = colorSpace;
            pixDict[am.bkj(1512974987), int.MaxValue] = 8;
            pixDict[am.bkj(1512975010), int.MaxValue] = (int)tag.Width;
            pixDict[am.bkj(1512975038), int.MaxValue] = (int)tag.Height;
            if (maskDict != null)
            {
                maskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                maskDict[am.bkj(1512974987), int.MaxValue] = 8;
                maskDict[am.bkj(1512975010), int.MaxValue] = (int)tag.Width;
                maskDict[am.bkj(1512975038), int.MaxValue] = (int)tag.Height;
            }
            RaiseProcessedObject(RaiseProcessingObject((int)tag.Width, (int)tag.Height), image.Value);
            return image;
        }

        /// <summary>
        /// Converts through System.Drawing's packed 32-bit ARGB value.
        /// </summary>
        private static Argb ToArgb(System.Drawing.Color color)
        {
            return Argb.FromArgb(color.ToArgb());
        }

        /// <summary>
        /// Exposes the top-level graphics object, not a child made while drawing a mask.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return _graphics; }
        }
        public RefRectD BackgroundRegion
        {
            get { return _backgroundRegion; }
            set { _backgroundRegion = value; }
        }
        public RefRectD ClipRegion
        {
            get { return _clipRegion; }
            set { _clipRegion = value; }
        }

        /// <summary>
        /// Drops all handlers at once by clearing the fields, without going through the accessors.
        /// </summary>
        public void ClearObjectEvents()
        {
            _processingObject = null;
            _processedObject = null;
        }
        /// <summary>
        /// Forwards the new document to the graphics object.
        /// </summary>
        public void SetDoc(Doc v)
        {
            _graphics.SetDoc(v);
        }

        /// <summary>
        /// If a BackgroundRegion has been set, fills it with the movie background color. Then
        /// sets the ClipRegion before rendering the display list.
        /// </summary>
        public override void Render(SwfMovie movie, SwfDisplayList list)
        {
            // The background color fills the BackgroundRegion before anything else is drawn.
            if (_backgroundRegion != null)
            {
                // The list's background tag colour wins over _defaultBackgroundColor. With
                // neither, nothing is filled.
                if (list.BackgroundTag != null || _defaultBackgroundColor.HasValue)
                {
                    var unclipped = false;
                    try
                    {
                        // FillRectangle sets unclipped when it saved graphics state, and the
                        // finally block restores it so the fill's state does not carry into the
                        // list's drawing.
                        _graphics.FillRectangle(list.BackgroundTag != null ? list.BackgroundTag.Color : _defaultBackgroundColor.Value, _backgroundRegion, ref unclipped);
                    }
                    finally
                    {
                        if (unclipped) _graphics.Restore();
                    }
                }
            }

            // The ClipRegion limits the area that can be drawn on.
            if (_clipRegion != null) _graphics.ClipRectangle(_clipRegion);

            // Runs after the clip is set, so every character is limited to ClipRegion.
            RenderList(movie, list);

            // Keep the external bounds within the ClipRegion.
            if (_clipRegion != null) _graphics.IntersectExternalBounds(_clipRegion);
        }


        /// <summary>
        /// Each display list gets its own depth clip table and save flag, and the parent's are put
        /// back afterwards, so masks inside a sprite do not affect the parent's depths. A Save left
        /// by ApplyClip during the list is undone in the finally block.
        /// </summary>
        protected override void RenderList(SwfMovie movie, SwfDisplayList list)
        {
            bool oldClipped = _clipSaved;
            KeyValueList<int, List<SwfPdfObjectManager.ClipIntersection>> oldClips = _clipsByDepth;
            try
            {
                _clipSaved = false;
                _clipsByDepth = new KeyValueList<int, List<SwfPdfObjectManager.ClipIntersection>>();

                // Dynamic shapes are drawn before the placed characters, with no colour transform
                // and the alternate fill rule.
                List<List<SwfPath>> shapes = list.DynamicShapes;
                if (shapes != null && shapes.Count > 0)
                {
                    var fillColorFunction = new _FillColorDelegate(this._FillColor);
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        DrawPaths(shapes[i], null, true, fillColorFunction);
                    }
                }

                base.RenderList(movie, list);
            }
            finally
            {
                if (_clipSaved) _graphics.Restore();
                _clipSaved = oldClipped;
                _clipsByDepth = oldClips;
            }
        }

        /// <summary>
        /// Registers a mask placed at depth that clips later depths up to clipDepth. A key at
        /// clipDepth + 1 keeps the clips already in force there; the intersection is added to every
        /// list keyed above depth and made to apply from depth. Example on an empty table with
        /// depth 3 and clipDepth 6: key 7 gets an empty list and key 3 gets [clip], so depths 4 to
        /// 6 are clipped and 7 onward are not.
        /// </summary>
        private void AddClipRange(int depth, ISwfMatrix matrix, SwfPdfObjectManager.Clip clip, int clipDepth)
        {
            // A clip depth below the mask's own depth clips nothing.
            if (depth > clipDepth) return;
            IList<List<SwfPdfObjectManager.ClipIntersection>> clips = _clipsByDepth.Values;
            IList<int> depths = _clipsByDepth.Keys;
            int num = _clipsByDepth.BinarySearchForKey(clipDepth + 1);
            if (num < 0)
            {
                // A new key copies the list of the key before it, so depths past clipDepth keep
                // the earlier clips but not this one.
                num = ~num;
                List<SwfPdfObjectManager.ClipIntersection> newList;
                if (num <= 0) newList = new List<SwfPdfObjectManager.ClipIntersection>();
                else
                {
                    List<SwfPdfObjectManager.ClipIntersection> refList = clips[num - 1];
                    newList = new List<SwfPdfObjectManager.ClipIntersection>(refList.Count);
                    newList.AddRange(refList);
                }
                _clipsByDepth.Insert(num, clipDepth + 1, newList);
            }

            // Walks back from the key at clipDepth + 1 over keys above depth, adding the
            // intersection to each list.
            while (num > 0)
            {
                if (depths[--num] <= depth) break;
                clips[num].Add(new SwfPdfObjectManager.ClipIntersection(matrix, clip));
            }

            // With no key at or below depth, a new key at depth starts a list holding just this
            // intersection.
            if (num <= 0 && depths[0] > depth)
            {
                var newList = new List<SwfPdfObjectManager.ClipIntersection>(1);
                newList.Add(new SwfPdfObjectManager.ClipIntersection(matrix, clip));
                _clipsByDepth.Insert(0, depth, newList);
            }
            else
            {
                // Otherwise the key at or below depth takes the intersection, and the keys before
                // it are dropped, as GetClipIntersections also does while depths advance.
                clips[num].Add(new SwfPdfObjectManager.ClipIntersection(matrix, clip));
                _clipsByDepth.RemoveRange(0, num);
            }
        }
        /// <summary>
        /// Makes the graphics state's clip match the table entry for depth. With no clips, a saved
        /// state is restored. Otherwise the combined clip ExtGState is built or reused and set,
        /// saving the state once per list. False means the clip could not be built, and callers
        /// then draw nothing.
        /// </summary>
        private bool ApplyClip(int depth)
        {
            List<SwfPdfObjectManager.ClipIntersection> list = GetClipIntersections(depth);
            if (list == null)
            {
                if (_clipSaved) { _graphics.Restore(); _clipSaved = false; }
                return true;
            }
            // The level is the full clip stack depth, so the result includes every enclosing
            // container's clips.
            IndirectObject clipObject = GetClipExtGState(_clipStack.Count, list);
            if (clipObject == null) return false;
            Resource<IndirectObject> clipExtGState = _graphics.GetExtGState(clipObject);
            if (clipExtGState.IsEmpty) return false;
            // The ExtGState is set only when it differs from the current one, so consecutive
            // depths under the same clip do not set it again.
            if (_graphics.GraphicsState.ClipExtGState.Value != clipExtGState.Value)
            {
                if (!_clipSaved) { _graphics.Save(); _clipSaved = true; }
                _graphics.SetClipExtGState(clipExtGState);
            }
            return true;
        }
        /// <summary>
        /// Builds the ExtGState for a clip list at a nesting level. Scanning from the end, it finds
        /// the latest intersection that already holds a combined ExtGState and only adds the ones
        /// after it. If none holds one, it starts from the enclosing level's state. A Failed entry
        /// makes the result null.
        /// </summary>
        private IndirectObject GetClipExtGState(int level, List<SwfPdfObjectManager.ClipIntersection> intersections)
        {
            IndirectObject value = null;
            int i = intersections.Count;
            while (i > 0)
            {
                i--;
                if (intersections[i].Failed) return null;
                if (intersections[i].IntersectionExtGState != null)
                {
                    value = intersections[i].IntersectionExtGState;
                    // i now indexes the first intersection after the cached one, which still has
                    // to be added.
                    i++;
                    break;
                }
            }
            if (value == null && level > 0)
            {
                value = GetClipExtGState(level - 1, _clipStack[level - 1]);
                if (value == null)
                {
                    // The failure is stored on the last intersection, so later calls stop at once
                    // without recursing.
                    intersections[intersections.Count - 1].Failed = true;
                    return null;
                }
            }
            // With nothing after the cached state, the cached value is the result.
            if (i >= intersections.Count) return value;
            return intersections[intersections.Count - 1].Clip.NewIntersectionExtGState(value, intersections, i);
        }
        /// <summary>
        /// Finds the list for depth: an exact key or the nearest key below it. Returns null if
        /// depth precedes all keys or the list is empty. Keys before the one found are removed.
        /// </summary>
        private List<SwfPdfObjectManager.ClipIntersection> GetClipIntersections(int depth)
        {
            int num = _clipsByDepth.BinarySearchForKey(depth);
            if (num < 0)
            {
                num = ~num - 1;
                if (num < 0) return null;
            }
            List<SwfPdfObjectManager.ClipIntersection> value = _clipsByDepth.GetValue(num);
            if (num > 0) _clipsByDepth.RemoveRange(0, num);
            if (value.Count > 0) return value;
            return null;
        }

        /// <summary>
        /// Draws one placed character. Non-shape characters go to their own drawers, and some
        /// bitmap and video types draw nothing. A shape with a clip depth is a mask: it is drawn in
        /// mask mode into a child graphics, cached as a clip for the shape, and added to the clip
        /// table instead of being shown.
        /// </summary>
        protected override void DrawCharacter(SwfPlaceObjectBaseTag tag)
        {
            if (tag.Character == null) return;
            SwfDefineShapeBaseTag shape = tag.Character as SwfDefineShapeBaseTag;
            if (shape == null)
            {
                switch (tag.Character.TagType)
                {
                    case SwfTagType.DefineText: DrawText(tag); return;
                    case SwfTagType.DefineText2: DrawText(tag); return;
                    case SwfTagType.DefineMorphShape: DrawMorphShape(tag); return;
                    case SwfTagType.DefineMorphShape2: DrawMorphShape(tag); return;
                    case SwfTagType.SpriteNonTag: DrawSprite(tag); return;
                    case SwfTagType.DefineSprite: DrawSprite(tag); return;
                    case SwfTagType.ButtonNonTag: DrawButton(tag); return;
                    case SwfTagType.DefineButton: DrawButton(tag); return;
                    case SwfTagType.DefineButton2: DrawButton(tag); return;
                    case SwfTagType.EditTextNonTag: DrawEditText(tag); return;
                    case SwfTagType.DefineEditText: DrawEditText(tag); return;
                    case SwfTagType.DefineBitsJpeg3: return;
                    case SwfTagType.DefineBitsLossLess2: return;
                    case SwfTagType.DefineVideo: return;
                }
                return;
            }
            bool unclipped = false;
            SwfPdfGraphics oldGraphics = _graphics;
            SwfPlaceObject3Tag tag3 = null;
            bool oldTransparent = _maskMode;
            SwfPdfObjectManager.ClipKey clipKey = new SwfPdfObjectManager.ClipKey();
            SwfPlaceObject2BaseTag tag2 = tag as SwfPlaceObject2BaseTag;
            // A placement is a mask only when it has a clip depth not below its own depth.
            bool clipped = tag2 != null && tag2.PlacementFlags.HasClipDepth && tag2.Depth <= tag2.ClipDepth;
            try
            {
                _graphics.DebugMarkState(_clipSaved);
                if (!clipped)
                {
                    // Normal objects are clipped by the table first. The placement matrix is then
                    // concatenated after a save; a false unclipped means nothing was saved, and
                    // the object is skipped.
                    if (!ApplyClip(tag.Depth)) return;
                    if (tag.Matrix != null && !tag.Matrix.IsIdentity)
                    {
                        _graphics.TrySaveAndConcatenateMatrix(out unclipped, tag.Matrix);
                        if (!unclipped) return;
                    }
                }
                else
                {
                    // A clip already built for this shape is reused with the new placement matrix.
                    // The matrix is not concatenated on this path but goes to AddClipRange.
                    if (!_graphics.AddClipKey(shape, 0, out clipKey))
                    {
                        SwfPdfObjectManager.Clip clip = _graphics.GetClip(clipKey);
                        if (clip != null)
                        {
                            AddClipRange(tag2.Depth, tag.Matrix, clip, tag2.ClipDepth);
                            return;
                        }
                    }
                    // The mask is drawn into a child graphics object. The original stays in
                    // oldGraphics and is restored in finally.
                    _graphics = _graphics.NewChild();
                    _maskMode = true;
                }
                tag3 = tag as SwfPlaceObject3Tag;
                // A blend mode or filters on a PlaceObject3 may start a group. If BeginBlendMode
                // returns true, the group's content is drawn in mask mode.
                if (tag3 != null && BeginBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode)) _maskMode = true;
                _FillColorDelegate fillColorFunction = delegate(ISwfFillStyle fillStyle)
                {
                    return this._FillColor(fillStyle, tag.ColorTransform);
                };
                // Shapes are cached per movie by character id in _drawCacheList and _drawCache.
                DrawShape<SwfPath, SwfFillStyle, SwfLineStyle, SwfPath.Edge, PointI, PointI>(shape.CharacterId, 0, shape.Paths, tag.ColorTransform, true, new PointIPathBuilder(), _drawCacheList, ref _drawCache, fillColorFunction);
                if (!clipped) return;
                var clip2 = new SwfPdfObjectManager.Clip(_graphics);
                // The clip is stored in the parent graphics' cache under clipKey, so later
                // placements of the same shape reuse it.
                oldGraphics.AddClip(clipKey, clip2);
                AddClipRange(tag2.Depth, tag.Matrix, clip2, tag2.ClipDepth);
            }
            finally
            {
                // Teardown runs in reverse order: the blend group is ended (with OpaqueColor in
                // mask mode), the matrix save is restored, then mask mode and graphics are put
                // back.
                if (tag3 != null) EndBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode ? _cache.OpaqueColor : null, unclipped);
                if (unclipped) _graphics.Restore();
                _maskMode = oldTransparent;
                _graphics = oldGraphics;
                // DebugMarkState at entry and DebugCheckState here bracket the method with the
                // same _clipSaved value.
                _graphics.DebugCheckState(_clipSaved);
            }
        }
        /// <summary>
        /// Hidden sprites and sprites used as masks draw nothing.
        /// </summary>
        private void DrawSprite(SwfPlaceObjectBaseTag tag)
        {
            SwfDisplayList.SpriteTag spriteTag = tag.Character as SwfDisplayList.SpriteTag;
            if (spriteTag == null || !spriteTag.Sprite.Property_Visible || spriteTag.Sprite.IsMask) return;
            DrawContainer(tag, spriteTag);
        }
        private void DrawButton(SwfPlaceObjectBaseTag tag)
        {
            SwfDisplayList.ButtonTag buttonTag = tag.Character as SwfDisplayList.ButtonTag;
            if (buttonTag == null || !buttonTag.Button.Property_Visible) return;
            DrawContainer(tag, buttonTag);
        }
        /// <summary>
        /// Draws a sprite's or button's own display list. For a normal placement, the clip, matrix
        /// and colour transform build on the current state, and the container's clip intersections
        /// are pushed onto _clipStack so the nested list is clipped by them too. A mask container
        /// is drawn into a child graphics with an empty clip stack and becomes a clip for later
        /// depths. Every shared field is restored in finally.
        /// </summary>
        private void DrawContainer(SwfPlaceObjectBaseTag tag, SwfDisplayList.DisplayContainerObjectTag container)
        {
            ISwfColorTransform oldColorTransform = _colorTransform;
            SwfPdfGraphics oldGraphics = _graphics;
            SwfPlaceObject3Tag tag3 = null;
            bool oldMaskMode = _maskMode;
            bool unclipped = false, pushed = false;
            List<List<SwfPdfObjectManager.ClipIntersection>> oldClipStack = _clipStack;
            SwfPlaceObject2BaseTag tag2 = tag as SwfPlaceObject2BaseTag;
            bool clipped = tag2 != null && tag2.PlacementFlags.HasClipDepth && tag2.Depth <= tag2.ClipDepth;
            try
            {
                _graphics.DebugMarkState(_clipSaved);
                if (!clipped)
                {
                    if (!ApplyClip(tag.Depth)) return;
                    if (tag.Matrix != null && !tag.Matrix.IsIdentity)
                    {
                        _graphics.TrySaveAndConcatenateMatrix(out unclipped, tag.Matrix);
                        if (!unclipped) return;
                    }
                    if (tag.ColorTransform != null)
                    {
                        // Nested colour transforms are combined with ColorTransformD.Combine, the
                        // parent's transform first.
                        if (_colorTransform == null) _colorTransform = tag.ColorTransform;
                        else _colorTransform = ColorTransformD.Combine(_colorTransform, tag.ColorTransform);
                    }
                    // These intersections are taken from the parent's table here, so the nested
                    // list sees them through _clipStack rather than through its own table.
                    List<SwfPdfObjectManager.ClipIntersection> intersections = GetClipIntersections(tag.Depth);
                    if (intersections != null)
                    {
                        _clipStack.Add(intersections);
                        pushed = true;
                    }
                }
                else
                {
                    _graphics = _graphics.NewChild();
                    _maskMode = true;
                    _clipStack = new List<List<SwfPdfObjectManager.ClipIntersection>>();
                }
                tag3 = tag as SwfPlaceObject3Tag;
                if (tag3 != null && BeginBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode)) _maskMode = true;
                // RenderList sets up a fresh clip table for the nested list.
                RenderList(container.Container);
                if (!clipped) return;
                var clip = new SwfPdfObjectManager.Clip(_graphics);
                // Unlike shapes, container clips are not cached under a key.
                AddClipRange(tag2.Depth, tag.Matrix, clip, tag2.ClipDepth);
            }
            finally
            {
                if (tag3 != null) EndBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode ? _cache.OpaqueColor : null, unclipped);
                // The pushed entry is removed before _clipStack is reset; in the mask case the
                // reset drops the temporary stack.
                if (pushed) _clipStack.RemoveAt(_clipStack.Count - 1);
                _clipStack = oldClipStack;
                if (unclipped) _graphics.Restore();
                _maskMode = oldMaskMode;
                _graphics = oldGraphics;
                _colorTransform = oldColorTransform;
                _graphics.DebugCheckState(_clipSaved);
            }
        }
        /// <summary>
        /// Draws an edit text field. It works out the field's size and position in the current
        /// coordinate space, lays the text out with the field's font and format, then paints
        /// background, border and text with y flipped. Fields too small for their margins, and
        /// fields whose text overflows, draw nothing.
        /// </summary>
        private void DrawEditText(SwfPlaceObjectBaseTag tag)
        {
            SwfDisplayList.EditTextTag editTextTag = tag.Character as SwfDisplayList.EditTextTag;
            if (editTextTag == null) return;
            SwfEditText editText = editTextTag.EditText;
            if (!editText.Property_Visible) return;
            string text = editText.Text;
            // Nothing to draw: no text and neither border nor background.
            if (string.IsNullOrEmpty(text) && !editText.HasBorder && !editText.HasBackground) return;
            bool autoSized = editText.AutoSize != SwfAutoSize.None;

            RefRectD rect = editText.Bounds;
            double x = rect.X, y = rect.Y, width = rect.Width, height = rect.Height;

            // Fixed 40-unit margins in field coordinates. When the text is not drawn as outlines,
            // they are transformed together with the size.
            double horizontalMargin = 40;
            double verticalMargin = 40;

            SwfPdfGraphics oldGraphics = _graphics;
            SwfPlaceObject3Tag tag3 = null;
            bool oldMaskMode = _maskMode;
            bool unclip1 = false, unclip2 = false;

            SwfPlaceObject2BaseTag tag2 = tag as SwfPlaceObject2BaseTag;
            bool clipped = tag2 != null && tag2.PlacementFlags.HasClipDepth && tag2.Depth <= tag2.ClipDepth;

            try
            {
                _graphics.DebugMarkState(_clipSaved);
                MatrixD mtx1 = null, mtx2 = null;
                if (!clipped)
                {
                    if (!ApplyClip(tag.Depth)) return;
                    // For outline text, bounds stay in field space, and a non-identity placement
                    // matrix is kept as mtx2 to be concatenated later.
                    if (editText.UseOutlines)
                    {
                        if (!autoSized)
                        {
                            // A fixed-size field must be wider than both side margins and taller
                            // than one margin: width 100 with margins of 40 passes, width 80 does
                            // not.
                            if (width <= 2d * horizontalMargin ||
                                height <= verticalMargin) return;
                        }
                        if (tag.Matrix != null && !tag.Matrix.IsIdentity)
                        {
                            mtx2 = tag.Matrix as MatrixD;
                            mtx2 = mtx2 != null ? mtx2.Clone() : tag.Matrix.ToMatrixD();
                        }
                    }
                    else
                    {
                        // Device text: mtx2 becomes the inverse of the external matrix times the
                        // current graphics matrix, and mtx1 adds the placement matrix. Size,
                        // margins and font height are mapped through mtx1, so text is laid out at
                        // its final scale.
                        MatrixD mtx = _graphics.ExternalMatrix;
                        if (mtx != null)
                        {
                            if (mtx.IsIdentity) mtx = null;
                            else
                            {
                                // A matrix too close to singular to invert draws nothing.
                                if (!mtx.IsVeryInvertible) return;
                                mtx = mtx.Clone();
                                mtx.Invert();
                            }
                        }
                        mtx2 = _graphics.GraphicsState.Matrix;
                        if (mtx2.IsIdentity) mtx2 = mtx;
                        else if (mtx != null) mtx2 = new MatrixD(mtx, mtx2);
                        else mtx2 = mtx2.Clone();
                        mtx1 = mtx2;
                        if (tag.Matrix != null && !tag.Matrix.IsIdentity)
                        {
                            if (mtx2 != null) mtx1 = new MatrixD(mtx2, tag.Matrix);
                            else
                            {
                                mtx1 = tag.Matrix as MatrixD;
                                if (mtx1 == null) mtx1 = tag.Matrix.ToMatrixD();
                            }
                        }
                        if (mtx1 != null)
                        {
                            if (!mtx1.IsVeryInvertible) return;
                            // The field origin is mapped through mtx2, and the placement's
                            // translation is then added to it.
                            if (mtx2 != null) mtx2.TransformPoint(x, y, out x, out y);
                            if (tag.Matrix != null)
                            {
                                // When the rotation/skew terms outweigh the scale terms, the
                                // translations are applied to the opposite axes with signs taken
                                // from the skew terms. Otherwise they follow the signs of the
                                // scale terms.
                                if (Math.Max(Math.Abs(tag.Matrix.RotateSkew0), Math.Abs(tag.Matrix.RotateSkew1)) >
                                    Math.Max(Math.Abs(tag.Matrix.ScaleX), Math.Abs(tag.Matrix.ScaleY)))
                                {
                                    if (tag.Matrix.RotateSkew0 < 0) x -= tag.Matrix.TranslateY;
                                    else x += tag.Matrix.TranslateY;
                                    if (tag.Matrix.RotateSkew1 < 0) y -= tag.Matrix.TranslateX;
                                    else y += tag.Matrix.TranslateX;
                                }
                                else
                                {
                                    if (tag.Matrix.ScaleX < 0) x -= tag.Matrix.TranslateX;
                                    else x += tag.Matrix.TranslateX;
                                    if (tag.Matrix.ScaleY < 0) y -= tag.Matrix.TranslateY;
                                    else y += tag.Matrix.TranslateY;
                                }
                            }
                            double zX, zY;
                            // Width, height and the margins become the sizes of the transformed
                            // rectangles; the out origins are not used.
                            mtx1.GetRectBounds(0, 0, width, height, out zX, out zY, out width, out height);
                            mtx1.GetRectBounds(0, 0, horizontalMargin, verticalMargin, out zX, out zY, out horizontalMargin, out verticalMargin);
                        }
                        if (!autoSized && (width <= 2d * horizontalMargin ||
                                           height <= verticalMargin)) return;
                    }
                }
                else
                {
                    if (!autoSized)
                    {
                        if (width <= 2d * horizontalMargin ||
                            height <= verticalMargin) return;
                    }
                    _graphics = _graphics.NewChild();
                    _maskMode = true;
                }

                SwfData.TextFormat format = editText.Format;
                double textHeight = 0;
                Resource<FontObject> font = default(Resource<FontObject>);
                XRect textBounds = null;
                string textContentStream = null;
                if (!string.IsNullOrEmpty(text))
                {
                    string fontName = format.FontName;
                    bool bold = format.Bold ?? false;
                    bool italic = format.Italic ?? false;
                    // A missing or non-positive font height defaults to 240.
                    if (format.FontHeight == null) textHeight = 240;
                    else
                    {
                        textHeight = format.FontHeight.Value;
                        if (textHeight <= 0) textHeight = 240;
                    }
                    // HTML text may override the font name, height, bold and italic.
                    if (editText.InHtml) editText.GetHtmlFont(ref fontName, ref textHeight, ref bold, ref italic);
                    if (mtx1 != null)
                    {
                        double scaledWidth;
                        // Only the y component of the transformed vector is kept as the scaled
                        // height.
                        mtx1.TransformVector(textHeight, textHeight, out scaledWidth, out textHeight);
                    }
                    // A zero height leaves font empty, so no text is laid out.
                    if (!StaticMath.DoubleIsZeroRelativeToOne(textHeight))
                    {
                        byte lang;
                        if (editText.Font != null) lang = editText.Font.LanguageCode;
                        else lang = 0xff;
                        font = _graphics.GetFont(fontName, lang, ref bold, ref italic);
                    }
                    if (!font.IsEmpty)
                    {
                        double lineSpacing = 0;
                        var textStyle = new XTextStyle();
                        textStyle.CharUsage = CharUsageType.SymbolUnicode;
                        textStyle.Size = textHeight;
                        if (bold) textStyle.Bold = true;
                        if (italic) textStyle.Italic = true;
                        if (format.Underline != null)
                            textStyle.Underline = (bool)format.Underline;
                        if (format.LeftMargin != null)
                            textStyle.LeftMargin = (double)format.LeftMargin;
                        if (format.Indent != null)
                            textStyle.Indent = (double)format.Indent;
                        if (format.LetterSpacing != null)
                            textStyle.CharSpacing = (double)format.LetterSpacing;
                        if (format.Leading != null)
                            textStyle.LineSpacing = lineSpacing = (double)format.Leading;
                        double ascender;
                        // The ascender comes from font info under an am.bkj key and is rounded to
                        // an int.
                        if (_graphics.GetFontInfoDouble(font.Value, am.bkj(1512979552), out ascender))
                        {
                            textStyle.Ascender = Convert.ToInt32(ascender);
                        }
                        if (editText.EffectiveAlignment != null)
                        {
                            switch ((SwfStringAlignment)editText.EffectiveAlignment)
                            {
                                case SwfStringAlignment.Right:
                                    textStyle.HPos = 1;
                                    break;
                                case SwfStringAlignment.Center:
                                    textStyle.HPos = 0.5;
                                    break;
                                case SwfStringAlignment.Justify:
                                    // Justification applies unless the field is auto-sized without
                                    // word wrap.
                                    if (!autoSized || editText.WordWrap) textStyle.Justification = 1;
                                    break;
                            }
                        }
                        var origin = new XPoint();
                        // Outside HTML, a leading above 0 and at most 40 puts the first baseline
                        // at -verticalMargin. Otherwise the leading is added: leading 60 with
                        // margin 40 gives 20.
                        origin.Y = !editText.InHtml && lineSpacing > 0 && lineSpacing <= 40 ? -verticalMargin : lineSpacing - verticalMargin;
                        var targetRect = new XRect();
                        textBounds = new XRect();
                        double targetWidth;
                        double minHeight;
                        if (!autoSized)
                        {
                            targetWidth = width;
                            minHeight = height;
                        }
                        else
                        {
                            // Auto-sized fields get room of at least 1024 text heights so layout
                            // is not cut off; with word wrap the width stays the field width.
                            targetWidth = editText.WordWrap ? width : Math.Max(width, 1024d * textHeight);
                            minHeight = Math.Max(height, 1024d * textHeight);
                        }
                        string overflow;
                        // Fixed fields, wrapped fields and left-aligned fields with left auto-size
                        // are laid out once from the left margin.
                        if (!autoSized || editText.WordWrap || (textStyle.HPos == 0 && editText.AutoSize == SwfAutoSize.Left))
                        {
                            origin.X = horizontalMargin;
                            targetRect.SetRect(horizontalMargin, -minHeight, targetWidth - 2d * horizontalMargin, minHeight + lineSpacing);
                            textContentStream = font.Value.GetTextContentStream(text, origin, targetRect, textStyle, format.RightMargin == null ? 0 : (double)format.RightMargin, textBounds, out overflow);
                        }
                        else
                        {
                            switch (editText.AutoSize)
                            {
                                case SwfAutoSize.Right:
                                    // Right auto-size ends the box at the field's right edge.
                                    // Unless the text is right-aligned, layout is repeated with a
                                    // width measured from textBounds plus margins, so the text
                                    // ends at the right edge.
                                    origin.X = width - targetWidth + horizontalMargin;
                                    targetRect.SetRect(width - targetWidth + horizontalMargin, -minHeight, targetWidth - 2d * horizontalMargin, minHeight + lineSpacing);
                                    textContentStream = font.Value.GetTextContentStream(text, origin, targetRect, textStyle, format.RightMargin == null ? 0 : (double)format.RightMargin, textBounds, out overflow);
                                    if (overflow != null) return;
                                    if (textStyle.HPos != 1)
                                    {
                                        targetWidth = textBounds.Width + 2d * horizontalMargin;
                                        origin.X = width - targetWidth + horizontalMargin;
                                        targetRect.SetRect(width - targetWidth + horizontalMargin, -minHeight, targetWidth - 2d * horizontalMargin, minHeight + lineSpacing);
                                        textContentStream = font.Value.GetTextContentStream(text, origin, targetRect, textStyle, format.RightMargin == null ? 0 : (double)format.RightMargin, textBounds, out overflow);
                                    }
                                    break;
                                case SwfAutoSize.Center:
                                    // Center auto-size is laid out once to measure, then again
                                    // centred with a width equal to the measured text width plus
                                    // both margins.
                                    origin.X = (width - targetWidth) / 2d + horizontalMargin;
                                    targetRect.SetRect((width - targetWidth) / 2d + horizontalMargin, -minHeight, targetWidth - 2d * horizontalMargin, minHeight + lineSpacing);
                                    textContentStream = font.Value.GetTextContentStream(text, origin, targetRect, textStyle, format.RightMargin == null ? 0 : (double)format.RightMargin, textBounds, out overflow);
                                    if (overflow != null) return;
                                    targetWidth = textBounds.Width + 2d * horizontalMargin;
                                    origin.X = (width - targetWidth) / 2d + horizontalMargin;
                                    targetRect.SetRect((width - targetWidth) / 2d + horizontalMargin, -minHeight, targetWidth - 2d * horizontalMargin, minHeight + lineSpacing);
                                    textContentStream = font.Value.GetTextContentStream(text, origin, targetRect, textStyle, format.RightMargin == null ? 0 : (double)format.RightMargin, textBounds, out overflow);
                                    break;
                                default:
                                    origin.X = horizontalMargin;
                                    targetRect.SetRect(horizontalMargin, -minHeight, targetWidth - 2d * horizontalMargin, minHeight + lineSpacing);
                                    textContentStream = font.Value.GetTextContentStream(text, origin, targetRect, textStyle, format.RightMargin == null ? 0 : (double)format.RightMargin, textBounds, out overflow);
                                    break;
                            }
                        }
                        // Text that does not fit the target rectangle draws nothing at all.
                        if (overflow != null) return;
                    }
                }
                // Nothing visible: no border or background and no text stream.
                if (!(editText.HasBorder || editText.HasBackground) && string.IsNullOrEmpty(textContentStream)) return;
                if (!clipped)
                {
                    // The final matrix flips y and moves to the origin. With mtx2, outline text
                    // post-translates the placement matrix, while device text inverts mtx2,
                    // undoing the current matrix so the sizes computed above apply as they are.
                    if (mtx2 == null) mtx2 = new MatrixD(1, 0, 0, -1, x, y);
                    else
                    {
                        if (editText.UseOutlines) mtx2.PostTranslate(x, y);
                        else
                        {
                            mtx2.Invert();
                            mtx2.Translate(x, y);
                        }
                        mtx2.Scale(1, -1);
                    }
                    _graphics.TrySaveAndConcatenateMatrix(out unclip1, mtx2);
                    if (!unclip1) return;
                }
                else if (!_graphics.TryConcatenateMatrix(new MatrixD(1, 0, 0, -1, x, y))) return;

                tag3 = tag as SwfPlaceObject3Tag;
                if (tag3 != null && BeginBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode)) _maskMode = true;

                if (editText.HasBorder || editText.HasBackground)
                {
                    // Auto-sized fields with laid-out text frame the text bounds plus margins.
                    // Others use the field box, which lies below the origin after the y flip.
                    RefRectD bounds = textBounds != null && autoSized ? new RefRectD(textBounds.Left - horizontalMargin, textBounds.Bottom - verticalMargin, textBounds.Width + 2d * horizontalMargin, textBounds.Height + 2d * verticalMargin) : new RefRectD(0, -height, width, height);
                    if (editText.HasBackground) _graphics.FillRectangle(editText.Background, bounds, ref unclip2);
                    if (editText.HasBorder) _graphics.DrawRectangle(new PdfPen(editText.Border, 0d), bounds, ref unclip2);
                }

                if (string.IsNullOrEmpty(textContentStream)) return;
                double clippingWidth = textBounds.Width, clippingHeight = textBounds.Height;
                // A clip rectangle to the text bounds is used only when both sides are positive.
                var clippingRect = clippingWidth <= 0 || clippingHeight <= 0 ? null : new RefRectD(textBounds.Left, textBounds.Bottom, clippingWidth, clippingHeight);
                // The text colour defaults to black, and the placement's colour transform applies
                // to it.
                _graphics.FillText(TransformColor(tag.ColorTransform, format.Color ?? Argb.Black), font, textHeight, textContentStream, clippingRect, ref unclip2);
                if (!clipped) return;
                AddClipRange(tag2.Depth, tag.Matrix, new SwfPdfObjectManager.Clip(_graphics), tag2.ClipDepth);
            }
            finally
            {
                // unclip2 belongs to fills made inside the blend group, so it is restored before
                // the group ends; unclip1 is restored after.
                if (unclip2) _graphics.Restore();
                if (tag3 != null) EndBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode ? _cache.OpaqueColor : null, unclip1);
                if (unclip1) _graphics.Restore();
                _maskMode = oldMaskMode;
                _graphics = oldGraphics;
                _graphics.DebugCheckState(_clipSaved);
            }
        }
        /// <summary>
        /// Draws static text. Each record may move the pen and change font, height and colour. Each
        /// glyph's outline is drawn through a matrix that scales by the font height and translates
        /// to the pen, then the pen advances. As a mask, the result becomes a cached clip, as with
        /// shapes.
        /// </summary>
        private void DrawText(SwfPlaceObjectBaseTag tag)
        {
            SwfDefineTextBaseTag shape = tag.Character as SwfDefineTextBaseTag;
            if (shape == null) return;
            PdfColor drawColor = null;
            Argb drawColorArgb = new Argb();
            // The colour is created lazily and reused while records keep the same colour. Clearing
            // drawColor forces a new PdfRgbColor on the next fill.
            _FillColorDelegate fillColorFunction = delegate(ISwfFillStyle fillStyle)
            {
                if (_maskMode) return _cache.OpaqueColor;
                return drawColor ?? (drawColor = new PdfRgbColor(TransformColor(tag.ColorTransform, drawColorArgb)));
            };

            SwfDefineFontBaseTag font = null;
            double textHeightMultiplier = 0;
            SwfPdfGraphics oldGraphics = _graphics;
            SwfPlaceObject3Tag tag3 = null;
            bool oldMaskMode = _maskMode;
            bool unclipped1 = false;

            SwfPlaceObject2BaseTag tag2 = tag as SwfPlaceObject2BaseTag;
            bool clipped = tag2 != null && tag2.PlacementFlags.HasClipDepth && tag2.Depth <= tag2.ClipDepth;
            var clipKey = new SwfPdfObjectManager.ClipKey();
            try
            {
                _graphics.DebugMarkState(_clipSaved);
                if (!clipped)
                {
                    if (!ApplyClip(tag.Depth)) return;
                    if (tag.Matrix == null || tag.Matrix.IsIdentity)
                    {
                        if (!shape.Matrix.IsIdentity)
                        {
                            _graphics.TrySaveAndConcatenateMatrix(out unclipped1, shape.Matrix);
                            if (!unclipped1) return;
                        }
                    }
                    else
                    {
                        // Placement and text matrices are combined into one, so only one save is
                        // needed.
                        MatrixD mtx1 = new MatrixD(tag.Matrix, ref shape.Matrix);
                        if (!mtx1.IsIdentity)
                        {
                            _graphics.TrySaveAndConcatenateMatrix(out unclipped1, mtx1);
                            if (!unclipped1) return;
                        }
                    }
                }
                else
                {
                    if (!_graphics.AddClipKey(shape, 0, out clipKey))
                    {
                        SwfPdfObjectManager.Clip clip1 = _graphics.GetClip(clipKey);
                        if (clip1 != null)
                        {
                            AddClipRange(tag2.Depth, tag.Matrix, clip1, tag2.ClipDepth);
                            return;
                        }
                    }
                    _graphics = _graphics.NewChild();
                    _maskMode = true;
                }
                tag3 = tag as SwfPlaceObject3Tag;
                if (tag3 != null && BeginBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode)) _maskMode = true;

                // mtx is the pen matrix: Matrix20 and Matrix21 hold the x and y position, Matrix00
                // and Matrix11 the glyph scale.
                var mtx = new MatrixD();
                foreach (SwfTextRecord record in shape.Records)
                {
                    if (record.RecordFlags.HasY) mtx.Matrix21 = record.Point.Y;
                    if (record.RecordFlags.HasX) mtx.Matrix20 = record.Point.X;
                    if (record.RecordFlags.HasFont)
                    {
                        font = record.Font;
                        if (font != null)
                        {
                            if (font.TagType == SwfTagType.DefineFont ||
                                font.TagType == SwfTagType.DefineFont2)
                            {
                                // DefineFont and DefineFont2 glyphs are scaled by FontHeight/1024,
                                // and glyphs of other font tags by FontHeight/20480. FontHeight
                                // 240 gives 0.234375 for the first kind.
                                textHeightMultiplier = record.FontHeight / 1024d;
                            }
                            else
                            {
                                textHeightMultiplier = record.FontHeight / 20480d;
                            }
                        }
                    }
                    // Without a usable font the glyphs are skipped, but their advances still move
                    // the pen, so later records stay aligned.
                    if (font == null || textHeightMultiplier == 0)
                    {
                        // Only need to update positions of characters that aren't being drawn
                        for (int i = 0; i < record.Glyphs.Length; i++)
                        {
                            mtx.Matrix20 += record.Glyphs[i].Advance;
                        }
                        continue;
                    }
                    mtx.Matrix00 = textHeightMultiplier;
                    mtx.Matrix11 = textHeightMultiplier;
                    if (record.RecordFlags.HasColor)
                    {
                        if (drawColor == null)
                        {
                            drawColorArgb = record.Color;
                        }
                        else if (drawColorArgb != record.Color)
                        {
                            drawColor = null;
                            drawColorArgb = record.Color;
                        }
                    }
                    for (int i = 0; i < record.Glyphs.Length; i++)
                    {
                        uint value = record.Glyphs[i].Index;
                        // Indices outside the font's shape table are not drawn but still advance
                        // the pen. Comparing as ulong covers every uint value.
                        if ((ulong)value < (ulong)font.Shapes.Length)
                        {
                            bool unclipped2 = false;
                            try
                            {
                                // Each glyph gets its own save. A false unclipped skips the glyph,
                                // and its advance still applies.
                                _graphics.TrySaveAndConcatenateMatrix(out unclipped2, mtx);
                                if (!unclipped2) continue;
                                // Glyphs use the winding fill and are not cached.
                                DrawPaths(font.Shapes[(int)value], tag.ColorTransform, false, fillColorFunction);
                            }
                            finally
                            {
                                if (unclipped2) _graphics.Restore();
                            }
                        }
                        mtx.Matrix20 += record.Glyphs[i].Advance;
                    }
                }
                if (!clipped) return;
                var clip2 = new SwfPdfObjectManager.Clip(_graphics);
                oldGraphics.AddClip(clipKey, clip2);
                AddClipRange(tag2.Depth, tag.Matrix, clip2, tag2.ClipDepth);
            }
            finally
            {
                if (tag3 != null) EndBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode ? _cache.OpaqueColor : null, unclipped1);
                if (unclipped1) _graphics.Restore();
                _maskMode = oldMaskMode;
                _graphics = oldGraphics;
                _graphics.DebugCheckState(_clipSaved);
            }
        }

        /// <summary>
        /// Draws a morph shape at the placement's ratio, with the same mask and clip handling as
        /// DrawCharacter.
        /// </summary>
        private void DrawMorphShape(SwfPlaceObjectBaseTag tag)
        {
            SwfDefineMorphShapeBaseTag shape = tag.Character as SwfDefineMorphShapeBaseTag;
            if (shape == null) return;
            bool unclipped = false;
            SwfPdfGraphics oldGraphics = _graphics;
            SwfPlaceObject3Tag tag3 = null;
            bool oldMaskMode = _maskMode;
            SwfPdfObjectManager.ClipKey clipKey = new SwfPdfObjectManager.ClipKey();
            SwfPlaceObject2BaseTag tag2 = tag as SwfPlaceObject2BaseTag;
            bool clipped = tag2 != null && tag2.PlacementFlags.HasClipDepth && tag2.Depth <= tag2.ClipDepth;
            try
            {
                _graphics.DebugMarkState(_clipSaved);
                if (!clipped)
                {
                    if (!ApplyClip(tag.Depth)) return;
                    if (tag.Matrix != null && !tag.Matrix.IsIdentity)
                    {
                        _graphics.TrySaveAndConcatenateMatrix(out unclipped, tag.Matrix);
                        if (!unclipped) return;
                    }
                }
                else
                {
                    if (!_graphics.AddClipKey(shape, 0, out clipKey))
                    {
                        SwfPdfObjectManager.Clip clip1 = _graphics.GetClip(clipKey);
                        if (clip1 != null)
                        {
                            AddClipRange(tag2.Depth, tag.Matrix, clip1, tag2.ClipDepth);
                            return;
                        }
                    }
                    _graphics = _graphics.NewChild();
                    _maskMode = true;
                }
                tag3 = tag as SwfPlaceObject3Tag;
                if (tag3 != null && BeginBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode)) _maskMode = true;
                var ratio = tag.EffectiveRatio;
                _FillColorDelegate fillColorFunction = delegate(ISwfFillStyle fillStyle)
                {
                    return this._FillColor(fillStyle, tag.ColorTransform);
                };
                // Morph shapes have their own cache keyed only by character id. Cached regions
                // keep RatioPoint values, and RatioPointPathBuilder interpolates them at draw
                // time, so one entry serves every ratio.
                DrawShape<SwfMorphPath, SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint, RatioPointD>(shape.CharacterId, ratio, shape.Paths, tag.ColorTransform, true, new RatioPointPathBuilder(ratio), _morphDrawCacheList, ref _morphDrawCache, fillColorFunction);
                if (!clipped) return;
                var clip2 = new SwfPdfObjectManager.Clip(_graphics);
                oldGraphics.AddClip(clipKey, clip2);
                AddClipRange(tag2.Depth, tag.Matrix, clip2, tag2.ClipDepth);
            }
            finally
            {
                if (tag3 != null) EndBlendMode(ref _graphics, tag3.BlendMode, tag3.Filters, _maskMode ? _cache.OpaqueColor : null, unclipped);
                if (unclipped) _graphics.Restore();
                _maskMode = oldMaskMode;
                _graphics = oldGraphics;
                _graphics.DebugCheckState(_clipSaved);
            }
        }

        /// <summary>
        /// Draws a list of paths without caching, with character id 0 and ratio 0.
        /// </summary>
        private void DrawPaths(List<SwfPath> paths, ISwfColorTransform colorTransform, bool alternate, _FillColorDelegate fillColor)
        {
            DrawShape<SwfPath, SwfFillStyle, SwfLineStyle, SwfPath.Edge, PointI, PointI>(0, 0, paths, colorTransform, alternate, new PointIPathBuilder(), null, ref _drawCache, fillColor);
        }
        /// <summary>
        /// Turns shape paths into fill regions and stroked paths and draws them in enumeration
        /// order. Without a cache list the items are streamed. With one, regions are first captured
        /// as MemoryFillRegion and stored per movie and character id, so later placements replay
        /// them. Fills go through fillColor, strokes through StrokePath.
        /// </summary>
        private void DrawShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ushort characterId, ushort ratio, List<PathT> paths, ISwfColorTransform colorTransform, bool alternate, _PathBuilder<PointT, PointFT> builder, KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> cacheList, ref SortedDictionary<ushort, List<DrawItem>> cache, _FillColorDelegate fillColor)
            where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
            where FillStyleT : class, ISwfMorphFillStyle
            where LineStyleT : class, ISwfMorphLineStyle
            where EdgeT : class, ISwfMorphEdge<PointT>
            where PointT : struct
            where PointFT : struct
        {
            IEqualityComparer<PointT> eq = StaticEqualityComparer<PointT>.Default;
            // Closing a stroke compares points, so a point type without a default comparer cannot
            // be drawn.
            if (eq == null) throw new NotSupportedException(am.bkj(1512687504));

            bool unclipped = false;
            // One path object is reused for all items, and the builder writes into it.
            PdfGraphicsPath path = new PdfGraphicsPath(_cache, _options);
            builder.Bind(path);
            try
            {
                _graphics.DebugMarkState(_clipSaved);
                if (cacheList == null)
                {
                    using (var enumerator = new DrawItemList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(paths, RegionOrientation.Positive).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var item = enumerator.Current;
                            var line = item as DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>;
                            if (line != null)
                            {
                                StrokePath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ratio, line.Path, colorTransform, path, ref unclipped, eq);
                                continue;
                            }
                            var region = (FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>)item;
                            var prc = fillColor(region.Style.ToFillStyle(ratio));
                            if (prc == null) continue;
                            path.Clear();
                            region.BuildFigures(builder);
                            // A save left by the previous fill is kept only for a translucent RGB
                            // colour; any other colour restores it first.
                            if (unclipped)
                            {
                                var c2 = prc as PdfRgbColor;
                                if (c2 == null || c2.Color.A >= 255) { _graphics.Restore(); unclipped = false; }
                            }
                            if (alternate) _graphics.FillPathAlternate(prc, path, ref unclipped);
                            else _graphics.FillPathWinding(prc, path, ref unclipped);
                        }
                    }
                    return;
                }
                List<DrawItem> list;
                // On a cache miss the items are captured once and stored.
                if (cache == null || !cache.TryGetValue(characterId, out list))
                {
                    list = new List<DrawItem>();
                    using (var enumerator = new DrawItemList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(paths, RegionOrientation.Positive).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var item = enumerator.Current;
                            var region = item as FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>;
                            if (region == null) list.Add(item);
                            else
                            {
                                MemoryFillRegion<PointT, PointFT> memoryRegion = new MemoryFillRegion<PointT, PointFT>(region.Style);
                                region.BuildFigures(memoryRegion);
                                memoryRegion.Close();
                                list.Add(memoryRegion);
                            }
                        }
                    }
                    list.TrimExcess();
                    if (cache == null)
                    {
                        // The per-movie dictionary is made on first use and registered under
                        // _movie in cacheList.
                        cache = new SortedDictionary<ushort, List<DrawItem>>();
                        cacheList.Add(_movie, cache);
                    }
                    cache.Add(characterId, list);
                }
                foreach (var item in list)
                {
                    var line = item as DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>;
                    if (line != null)
                    {
                        StrokePath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ratio, line.Path, colorTransform, path, ref unclipped, eq);
                        continue;
                    }
                    var region = (MemoryFillRegion<PointT, PointFT>)item;
                    var prc = fillColor(region.Style.ToFillStyle(ratio));
                    if (prc == null) continue;
                    path.Clear();
                    region.BuildFigures(builder);
                    if (unclipped)
                    {
                        var c2 = prc as PdfRgbColor;
                        if (c2 == null || c2.Color.A >= 255) { _graphics.Restore(); unclipped = false; }
                    }
                    if (alternate) _graphics.FillPathAlternate(prc, path, ref unclipped);
                    else _graphics.FillPathWinding(prc, path, ref unclipped);
                }
            }
            finally
            {
                // Undoes any save still pending from the last fill or stroke.
                if (unclipped) _graphics.Restore();
                _graphics.DebugCheckState(_clipSaved);
            }
        }
        /// <summary>
        /// Strokes one SWF path. Edges become PDF lines and cubic Béziers, and the path is closed
        /// when it ends where it started and the style allows closing.
        /// </summary>
        private void StrokePath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ushort ratio, PathT swfPath, ISwfColorTransform colorTransform, PdfGraphicsPath path, ref bool unclipped, IEqualityComparer<PointT> eq)
            where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
            where FillStyleT : class, ISwfMorphFillStyle
            where LineStyleT : class, ISwfMorphLineStyle
            where EdgeT : class, ISwfMorphEdge<PointT>
            where PointT : struct
            where PointFT : struct
        {
            if (swfPath.Style.LineStyle == null) return;
            bool noClose;
            PdfPen stroke = GetPen(swfPath.Style.LineStyle.ToLineStyle(ratio), colorTransform, out noClose);
            if (stroke == null) return;

            PointT previousPoint = swfPath.StartPoint;
            PointD previousPointD = swfPath.GetStartPoint(ratio);

            path.Clear();
            foreach (EdgeT edge in swfPath.Edges)
            {
                PointD endPointD = edge.GetEndPoint(ratio);

                // The move to the start point is added only while the path is empty.
                if (path.ContentStream.OperationCount <= 0) path.Move(previousPointD);

                if (edge.Straight)
                {
                    path.AddLine(endPointD);
                }
                else
                {
                    PointD controlPointD = ((ISwfMorphCurve<PointT, PointFT>)edge).GetControlPoint(ratio, previousPoint);
                    // A quadratic curve becomes a cubic with control points (P0 + 2C)/3 and (P2 +
                    // 2C)/3: P0 = (0,0), C = (30,0) and P2 = (30,30) give (20,0) and (30,20).
                    path.AddBezier(new PointD((previousPointD.X + (controlPointD.X * 2)) / 3, (previousPointD.Y + (controlPointD.Y * 2)) / 3),
                                new PointD((endPointD.X + (controlPointD.X * 2)) / 3, (endPointD.Y + (controlPointD.Y * 2)) / 3),
                                endPointD);
                }

                previousPointD = endPointD;
                previousPoint = edge.EndPoint;
            }

            if (unclipped)
            {
                var stroke2 = stroke.Color as PdfRgbColor;
                if (stroke2 == null || stroke2.Color.A >= 255) { _graphics.Restore(); unclipped = false; }
            }

            // Closing compares points in the path's own point type, not the interpolated doubles.
            if (!noClose && eq.Equals(previousPoint, swfPath.StartPoint)) _graphics.DrawClosedPath(stroke, path, ref unclipped);
            else _graphics.DrawPath(stroke, path, ref unclipped);
        }

        /// <summary>
        /// Maps a fill style to a PDF colour under a colour transform. Mask mode returns
        /// OpaqueColor at once, and unknown style types give null, so they are not drawn.
        /// </summary>
        private PdfColor _FillColor(ISwfFillStyle fillStyle, ISwfColorTransform colorTransform)
        {
            if (_maskMode) return _cache.OpaqueColor;
            switch (fillStyle.StyleType)
            {
                case SwfFillStyleType.Solid:
                    return new PdfRgbColor(TransformColor(colorTransform, ((ISwfSolidFillStyle)fillStyle).Color));
                case SwfFillStyleType.LinearGradient:
                    return GetGradientColor((ISwfGradientFillStyle)(ISwfLinearGradientFillStyle)fillStyle, colorTransform);
                case SwfFillStyleType.RadialGradient:
                    return GetGradientColor((ISwfGradientFillStyle)(ISwfRadialGradientFillStyle)fillStyle, colorTransform);
                case SwfFillStyleType.FocalGradient:
                    return GetGradientColor((ISwfGradientFillStyle)(ISwfFocalGradientFillStyle)fillStyle, colorTransform);
                case SwfFillStyleType.AntiAliasedBitmapTile:
                case SwfFillStyleType.AliasedBitmapTile:
                    return GetTiledImageColor((ISwfBitmapFillStyle)fillStyle, colorTransform);
                case SwfFillStyleType.AntiAliasedBitmap:
                case SwfFillStyleType.AliasedBitmap:
                    return _FillColor((ISwfBitmapFillStyle)fillStyle, colorTransform);
            }
            return null;
        }

        /// <summary>
        /// A non-tiled bitmap fill needs only a non-empty image resource, not its loaded value.
        /// </summary>
        private PdfColor _FillColor(ISwfBitmapFillStyle fillStyle, ISwfColorTransform colorTransform)
        {
            if (fillStyle.Character == null) return null;
            Resource<Image> image = GetBitmapImage(fillStyle.Character, colorTransform, false);
            if (image.IsEmpty) return null;
            return new PdfImageColor(image, fillStyle.Matrix);
        }

        /// <summary>
        /// A tiled bitmap fill becomes a pattern whose matrix joins the current graphics matrix and
        /// the fill's matrix, and that matrix must be invertible. Patterns are cached by style,
        /// matrix and effective colour transform. The image value is required because the tile
        /// stream refers to the pixmap.
        /// </summary>
        private PdfColor GetTiledImageColor(ISwfBitmapFillStyle fillStyle, ISwfColorTransform colorTransform)
        {
            if (fillStyle.Character == null) return null;
            MatrixD mtx;
            if (fillStyle.Matrix == null)
            {
                if (!_graphics.GraphicsState.Matrix.IsVeryInvertible) return null;
                mtx = _graphics.GraphicsState.Matrix.Clone();
            }
            else
            {
                mtx = new MatrixD(_graphics.GraphicsState.Matrix, fillStyle.Matrix);
                if (!mtx.IsVeryInvertible) return null;
            }

            SwfPdfObjectManager.PatternKey key;
            if (!_graphics.AddPatternKey(fillStyle, mtx, GetEffectiveColorTransform(colorTransform), out key))
            {
                PdfPatternColor found = _graphics.GetPattern(key);
                if (found != null) return found;
            }

            Image image = GetBitmapImage(fillStyle.Character, colorTransform, true).Value;
            if (image == null) return null;
            var colorObject = NewTileStream(image.PixMap, mtx);
            if (colorObject == null) return null;
            StreamObject maskObject = null;
            if (image.Mask != null)
            {
                // The mask tile gets the fill's own matrix, not the combined one.
                maskObject = NewTileStream(image.Mask, fillStyle.Matrix);
                if (maskObject == null) return null;
            }

            // The pattern is stored under key, so GetPattern returns it for a matching fill.
            return _graphics.AddPattern(key, new Pattern(colorObject, maskObject));
        }

        /// <summary>
        /// Creates a stream object for one tile. It holds an optional six-number matrix in ScaleX,
        /// RotateSkew0, RotateSkew1, ScaleY, TranslateX, TranslateY order, a resource dictionary
        /// naming the pixmap, a box of 0,0,width,height, and content text from an am.bkj format
        /// string filled with width, -height, height and the resource name.
        /// </summary>
        private StreamObject NewTileStream(PixMap pixMap, ISwfMatrix matrix)
        {
            StreamObject obj = _graphics.NewStreamObject(am.bkj(1512687477));
            if (obj == null) return null;
            var dictAtom = obj.Atom as DictAtom;
            if (dictAtom == null) return null;
            if (matrix != null)
            {
                var arrayAtom0 = new ArrayAtom();
                arrayAtom0.Add(matrix.ScaleX);
                arrayAtom0.Add(matrix.RotateSkew0);
                arrayAtom0.Add(matrix.RotateSkew1);
                arrayAtom0.Add(matrix.ScaleY);
                arrayAtom0.Add(matrix.TranslateX);
                arrayAtom0.Add(matrix.TranslateY);
                dictAtom[am.bkj(1512977176)] = arrayAtom0;
            }

            string resourceName = am.bkj(1512967692);
            int width, height;
            DictAtom resources = new DictAtom();
            // The four procedure set names are added only when the options ask for them.
            if (_options.AddsProcSet)
            {
                var procsetAtom = new ArrayAtom();
                procsetAtom.Add(new NameAtom(am.bkj(1512995568)));
                procsetAtom.Add(new NameAtom(am.bkj(1512823744)));
                procsetAtom.Add(new NameAtom(am.bkj(1512823773)));
                procsetAtom.Add(new NameAtom(am.bkj(1512823726)));
                resources[am.bkj(1513021315)] = procsetAtom;
            }
            var xObjectAtom = new DictAtom();
            // The resource name is a fixed prefix plus the pixmap ID in invariant digits, so each
            // pixmap gets its own name.
            string objectName = resourceName + pixMap.ID.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            xObjectAtom[objectName] = new RefAtom(pixMap);
            resources[am.bkj(1512967730)] = xObjectAtom;
            dictAtom[am.bkj(1512976504)] = resources;

            width = pixMap.Width;
            height = pixMap.Height;
            var bboxAtom = new ArrayAtom();
            bboxAtom.Add(0);
            bboxAtom.Add(0);
            bboxAtom.Add(width);
            bboxAtom.Add(height);
            dictAtom[am.bkj(1512977165)] = bboxAtom;
            dictAtom[am.bkj(1513017081), int.MaxValue] = width;
            dictAtom[am.bkj(1513017077), int.MaxValue] = height;

            obj.SetText(string.Format(am.bkj(1512687385),
                new object[]{
                    PdfNumber.ToString((double)width),
                    PdfNumber.ToString((double)(-height)),
                    PdfNumber.ToString((double)height),
                    objectName}));
            return obj;
        }

        /// <summary>
        /// Builds a shading pattern for a linear, radial or focal gradient, or returns a plain
        /// colour when the gradient collapses to one. Patterns are cached under the same kind of
        /// key as tiles. BuildGradientFunction builds or reuses the shading function, and a second
        /// pattern for alpha is made when some stop is translucent.
        /// </summary>
        private PdfColor GetGradientColor(ISwfGradientFillStyle fillStyle, ISwfColorTransform colorTransform)
        {
            MatrixD mtx;
            if (fillStyle.Matrix == null)
            {
                if (!_graphics.GraphicsState.Matrix.IsVeryInvertible) return null;
                mtx = _graphics.GraphicsState.Matrix.Clone();
            }
            else
            {
                mtx = new MatrixD(_graphics.GraphicsState.Matrix, fillStyle.Matrix);
                if (!mtx.IsVeryInvertible) return null;
            }

            SwfPdfObjectManager.PatternKey key;
            // isNew tells BuildGradientFunction whether a function under the same function key may
            // already exist.
            bool isNew = _graphics.AddPatternKey(fillStyle, mtx, GetEffectiveColorTransform(colorTransform), out key);
            if (!isNew)
            {
                PdfPatternColor found = _graphics.GetPattern(key);
                if (found != null) return found;
            }

            PdfColor output;
            DictAtom shadingDict, shadingMaskDict;
            BuildGradientFunction(fillStyle.Records, colorTransform, isNew, key.FunctionKey, out output, out shadingDict, out shadingMaskDict);
            // A solid colour result is used directly, and no pattern is made.
            if (output != null) return output;
            // Null shading means zero records, or a PDF object that could not be made.
            if (shadingDict == null) return null;

            var patternObject = _graphics.NewObject(am.bkj(1512686844));
            if (patternObject == null) return null;
            var patternDict = patternObject.Atom as DictAtom;
            if (patternDict == null) return null;
            IndirectObject maskPatternObject = null;
            DictAtom maskPatternDict = null;
            if (shadingMaskDict != null)
            {
                maskPatternObject = _graphics.NewObject(am.bkj(1512686844));
                maskPatternDict = maskPatternObject.Atom as DictAtom;
                if (maskPatternDict == null) return null;
            }

            // The pattern's matrix is written only when it is not the identity.
            if (!mtx.IsIdentity)
            {
                var m0 = new ArrayAtom();
                m0.Add(mtx.Matrix00);
                m0.Add(mtx.Matrix01);
                m0.Add(mtx.Matrix10);
                m0.Add(mtx.Matrix11);
                m0.Add(mtx.Matrix20);
                m0.Add(mtx.Matrix21);
                patternDict[am.bkj(1512977176)] = m0;
            }
            if (maskPatternDict != null && fillStyle.Matrix != null)
            {
                var styleMatrix = fillStyle.Matrix;
                var m0 = new ArrayAtom();
                m0.Add(styleMatrix.ScaleX);
                m0.Add(styleMatrix.RotateSkew0);
                m0.Add(styleMatrix.RotateSkew1);
                m0.Add(styleMatrix.ScaleY);
                m0.Add(styleMatrix.TranslateX);
                m0.Add(styleMatrix.TranslateY);
                maskPatternDict[am.bkj(1512977176)] = m0;
            }
            patternDict[am.bkj(1512977515)] = shadingDict;
            if (maskPatternDict != null) maskPatternDict[am.bkj(1512977515)] = shadingMaskDict;

            switch (fillStyle.StyleType)
            {
                case SwfFillStyleType.LinearGradient:
                    // Linear: the value 2 and a four-number array running from -16384 to 16384 on
                    // x. The mask shading gets identical entries.
                    ArrayAtom arrayAtom9 = new ArrayAtom();
                    arrayAtom9.Add(-16384);
                    arrayAtom9.Add(0);
                    arrayAtom9.Add(16384);
                    arrayAtom9.Add(0);
                    shadingDict[am.bkj(1513009554), int.MaxValue] = 2;
                    shadingDict[am.bkj(1513016998)] = arrayAtom9;
                    if (shadingMaskDict != null)
                    {
                        ArrayAtom arrayAtom10 = new ArrayAtom();
                        arrayAtom10.Add(-16384);
                        arrayAtom10.Add(0);
                        arrayAtom10.Add(16384);
                        arrayAtom10.Add(0);
                        shadingMaskDict[am.bkj(1513009554), int.MaxValue] = 2;
                        shadingMaskDict[am.bkj(1513016998)] = arrayAtom10;
                    }
                    break;
                case SwfFillStyleType.RadialGradient:
                    // Radial: the value 3, a six-number array with 16384 as its third entry, and a
                    // second array [1, 0]. Focal gradients also put FocalPoint * 16384 fourth, so
                    // a focal point of 0.5 gives 8192.
                    ArrayAtom arrayAtom11 = new ArrayAtom();
                    arrayAtom11.Add(0);
                    arrayAtom11.Add(0);
                    arrayAtom11.Add(16384);
                    arrayAtom11.Add(0);
                    arrayAtom11.Add(0);
                    arrayAtom11.Add(0);
                    ArrayAtom arrayAtom12 = new ArrayAtom();
                    arrayAtom12.Add(1);
                    arrayAtom12.Add(0);
                    shadingDict[am.bkj(1513009554), int.MaxValue] = 3;
                    shadingDict[am.bkj(1513016998)] = arrayAtom11;
                    shadingDict[am.bkj(1513007200)] = arrayAtom12;
                    if (shadingMaskDict != null)
                    {
                        ArrayAtom arrayAtom13 = new ArrayAtom();
                        arrayAtom13.Add(0);
                        arrayAtom13.Add(0);
                        arrayAtom13.Add(16384);
                        arrayAtom13.Add(0);
                        arrayAtom13.Add(0);
                        arrayAtom13.Add(0);
                        ArrayAtom arrayAtom14 = new ArrayAtom();
                        arrayAtom14.Add(1);
                        arrayAtom14.Add(0);
                        shadingMaskDict[am.bkj(1513009554), int.MaxValue] = 3;
                        shadingMaskDict[am.bkj(1513016998)] = arrayAtom13;
                        shadingMaskDict[am.bkj(1513007200)] = arrayAtom14;
                    }
                    break;
                case SwfFillStyleType.FocalGradient:
                    var focal = (ISwfFocalGradientFillStyle)fillStyle;
                    ArrayAtom arrayAtom15 = new ArrayAtom();
                    arrayAtom15.Add(0);
                    arrayAtom15.Add(0);
                    arrayAtom15.Add(16384);
                    arrayAtom15.Add(focal.FocalPoint * 16384d);
                    arrayAtom15.Add(0);
                    arrayAtom15.Add(0);
                    ArrayAtom arrayAtom16 = new ArrayAtom();
                    arrayAtom16.Add(1);
                    arrayAtom16.Add(0);
                    shadingDict[am.bkj(1513009554), int.MaxValue] = 3;
                    shadingDict[am.bkj(1513016998)] = arrayAtom15;
                    shadingDict[am.bkj(1513007200)] = arrayAtom16;
                    if (shadingMaskDict != null)
                    {
                        ArrayAtom arrayAtom17 = new ArrayAtom();
                        arrayAtom17.Add(0);
                        arrayAtom17.Add(0);
                        arrayAtom17.Add(16384);
                        arrayAtom17.Add(focal.FocalPoint * 16384d);
                        arrayAtom17.Add(0);
                        arrayAtom17.Add(0);
                        ArrayAtom arrayAtom18 = new ArrayAtom();
                        arrayAtom18.Add(1);
                        arrayAtom18.Add(0);
                        shadingMaskDict[am.bkj(1513009554), int.MaxValue] = 3;
                        shadingMaskDict[am.bkj(1513016998)] = arrayAtom17;
                        shadingMaskDict[am.bkj(1513007200)] = arrayAtom18;
                    }
                    break;
                default:
                    // Other style types throw. _FillColor calls this method only for the three
                    // gradient styles.
                    throw new NotSupportedException(string.Format(am.bkj(1512686766), fillStyle.StyleType));
            }

            return _graphics.AddPattern(key, new Pattern(patternObject, maskPatternObject));
        }

        /// <summary>
        /// Produces the shading dictionaries for a gradient's stops. One stop, or first and last at
        /// the same ratio, gives a solid colour. A cached function is reused when the key is not
        /// new. Two stops spanning 0 to 255 use interpolation functions between the end colours;
        /// anything else becomes a stream function whose text is built segment by segment. Alpha
        /// gets a separate function only when some stop is translucent.
        /// </summary>
        private void BuildGradientFunction(IList<SwfGradientRecord> records, ISwfColorTransform colorTransform, bool isNew, SwfPdfObjectManager.PatternFunctionKey functionKey, out PdfColor solidColor, out DictAtom shading, out DictAtom shadingMask)
        {
            solidColor = null;
            shading = null;
            shadingMask = null;

            if (records == null || records.Count <= 0) return;
            if (records.Count <= 1)
            {
                solidColor = new PdfRgbColor(TransformColor(colorTransform, records[0].Color));
                return;
            }

            ArrayAtom arrayAtom0, domainArray, rangeArray, rangeAtom;
            Argb color;
            DictAtom transparentFunctionDict, transparentFunctionMaskDict;

            SwfGradientRecord first = records[0], last = records[records.Count - 1];
            if (first.Ratio == last.Ratio)
            {
                // With the same ratio for first and last stop, the midpoint of their colours is
                // used.
                solidColor = new PdfRgbColor(TransformColor(colorTransform, StaticMath.GetMidColor(first.Color, last.Color)));
                return;
            }

            if (!isNew)
            {
                PatternFunction prior = _graphics.GetPatternFunction(functionKey);
                if (prior != null)
                {
                    arrayAtom0 = new ArrayAtom();
                    arrayAtom0.Add(new BoolAtom(true));
                    arrayAtom0.Add(new BoolAtom(true));

                    transparentFunctionDict = new DictAtom();
                    transparentFunctionDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979282));
                    transparentFunctionDict[am.bkj(1513017025)] = new RefAtom(prior.Function);
                    transparentFunctionDict[am.bkj(1513017011)] = arrayAtom0;
                    if (prior.Mask != null)
                    {
                        arrayAtom0 = new ArrayAtom();
                        arrayAtom0.Add(new BoolAtom(true));
                        arrayAtom0.Add(new BoolAtom(true));

                        transparentFunctionMaskDict = new DictAtom();
                        transparentFunctionMaskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                        transparentFunctionMaskDict[am.bkj(1513017025)] = new RefAtom(prior.Mask);
                        transparentFunctionMaskDict[am.bkj(1513017011)] = arrayAtom0;

                        shadingMask = transparentFunctionMaskDict;
                    }
                    shading = transparentFunctionDict;
                    return;
                }
            }

            IndirectObject transparentFunctionMaskObject;
            // Simple two-stop case: one interpolation function for RGB and, if either end is
            // translucent, another for alpha. Both are stored under functionKey.
            if (records.Count <= 2 && first.Ratio <= 0 && last.Ratio >= 255)
            {
                color = TransformColor(colorTransform, first.Color);
                domainArray = new ArrayAtom();
                domainArray.Add((double)color.R / 255);
                domainArray.Add((double)color.G / 255);
                domainArray.Add((double)color.B / 255);

                Argb lastColor = TransformColor(colorTransform, last.Color);
                rangeArray = new ArrayAtom();
                rangeArray.Add((double)lastColor.R / 255);
                rangeArray.Add((double)lastColor.G / 255);
                rangeArray.Add((double)lastColor.B / 255);

                var transparentFunctionObject = NewInterpolationFunction(domainArray, rangeArray);
                if (transparentFunctionObject == null) return;

                transparentFunctionMaskObject = null;
                if (color.A < 255 || lastColor.A < 255)
                {
                    domainArray = new ArrayAtom();
                    domainArray.Add((double)color.A / 255);
                    rangeArray = new ArrayAtom();
                    rangeArray.Add((double)lastColor.A / 255);
                    transparentFunctionMaskObject = NewInterpolationFunction(domainArray, rangeArray);
                    if (transparentFunctionMaskObject == null) return;
                }
                _graphics.AddPatternFunction(functionKey, new PatternFunction(transparentFunctionObject, transparentFunctionMaskObject));

                arrayAtom0 = new ArrayAtom();
                arrayAtom0.Add(new BoolAtom(true));
                arrayAtom0.Add(new BoolAtom(true));

                transparentFunctionDict = new DictAtom();
                transparentFunctionDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979282));
                transparentFunctionDict[am.bkj(1513017025)] = new RefAtom(transparentFunctionObject);
                transparentFunctionDict[am.bkj(1513017011)] = arrayAtom0;
                if (transparentFunctionMaskObject != null)
                {
                    arrayAtom0 = new ArrayAtom();
                    arrayAtom0.Add(new BoolAtom(true));
                    arrayAtom0.Add(new BoolAtom(true));

                    transparentFunctionMaskDict = new DictAtom();
                    transparentFunctionMaskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                    transparentFunctionMaskDict[am.bkj(1513017025)] = new RefAtom(transparentFunctionMaskObject);
                    transparentFunctionMaskDict[am.bkj(1513017011)] = arrayAtom0;

                    shadingMask = transparentFunctionMaskDict;
                }
                shading = transparentFunctionDict;
                return;
            }

            // Stream function: text is built for colour (regularText) and alpha (transparentText)
            // in parallel, from am.bkj format strings.
            StreamObject transparentFunctionDataObject = _graphics.NewStreamObject(am.bkj(1512686747));
            if (transparentFunctionDataObject == null) return;

            DictAtom transparentFunctionDataDict = transparentFunctionDataObject.Atom as DictAtom;
            if (transparentFunctionDataDict == null) return;

            var regularText = new StringBuilder();
            var transparentText = new StringBuilder();

            // The last stop is written first. Ratios are scaled from 0..255 to 0..1, so ratio 128
            // gives about 0.502.
            string rRatio = PdfNumber.ToString(last.Ratio / 255d);
            color = TransformColor(colorTransform, last.Color);
            regularText.AppendFormat(am.bkj(1512686710), rRatio,
                                     PdfNumber.ToString((double)color.R / 255),
                                     PdfNumber.ToString((double)color.G / 255),
                                     PdfNumber.ToString((double)color.B / 255));
            transparentText.AppendFormat(am.bkj(1512686625), rRatio, PdfNumber.ToString((double)color.A / 255));

            double cRatio = first.Ratio;
            string fRatio = PdfNumber.ToString(cRatio / 255);
            color = TransformColor(colorTransform, first.Color);
            string fR = PdfNumber.ToString((double)color.R / 255);
            string fG = PdfNumber.ToString((double)color.G / 255);
            string fB = PdfNumber.ToString((double)color.B / 255);
            string fA = PdfNumber.ToString((double)color.A / 255);
            bool hasTransparency = color.A < 255;

            regularText.AppendFormat(am.bkj(1512686616), fRatio, fR, fG, fB);
            transparentText.AppendFormat(am.bkj(1512687092), fRatio, fA);

            // validRecords counts the segments written with the nesting format. The final segment
            // is written plainly and not counted.
            int validRecords = 0;
            int i = 1;
            while (true)
            {
                double value = records[i].Ratio;
                // Stops at or within rounding of the current ratio are skipped, and the colour
                // just before the next greater ratio becomes the segment's start. With no greater
                // ratio the loop ends.
                if (value <= cRatio || StaticMath.DoubleIsZeroRelativeTo255(value - cRatio))
                {
                    bool found = false;
                    while (++i < records.Count)
                    {
                        value = records[i].Ratio;
                        if (value > cRatio && !StaticMath.DoubleIsZeroRelativeTo255(value - cRatio))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found) break;
                    color = TransformColor(colorTransform, records[i - 1].Color);
                    fR = PdfNumber.ToString((double)color.R / 255);
                    fG = PdfNumber.ToString((double)color.G / 255);
                    fB = PdfNumber.ToString((double)color.B / 255);
                    fA = PdfNumber.ToString((double)color.A / 255);
                    if (!hasTransparency) hasTransparency = color.A < 255;
                }
                string vRatio = PdfNumber.ToString(value / 255);
                color = TransformColor(colorTransform, records[i].Color);
                string cR = PdfNumber.ToString((double)color.R / 255);
                string cG = PdfNumber.ToString((double)color.G / 255);
                string cB = PdfNumber.ToString((double)color.B / 255);
                string cA = PdfNumber.ToString((double)color.A / 255);
                if (!hasTransparency) hasTransparency = color.A < 255;

                // Example with ratios 0, 128 and 255: the first pass writes segment 0..128 with
                // the format and counts it; the second reaches i = 3 and writes 128..255 plainly;
                // one closing string is then appended.
                if (++i >= records.Count)
                {
                    regularText.Append(fR).Append(' ').Append(cR).Append(' ').Append(fG).Append(' ').Append(cG).Append(' ').Append(fB).Append(' ').Append(cB).Append(' ').Append(fRatio).Append(' ').Append(vRatio);
                    transparentText.AppendFormat(fA, new object[] { }).Append(' ').Append(cA).Append(' ').Append(fRatio).Append(' ').Append(vRatio);
                    break;
                }
                regularText.AppendFormat(am.bkj(1512687016), vRatio, fR, cR, fG, cG, fB, cB, fRatio, vRatio);
                transparentText.AppendFormat(am.bkj(1512686996), vRatio, fA, cA, fRatio, vRatio);

                ++validRecords;
                cRatio = value;
                fRatio = vRatio;
                fR = cR;
                fG = cG;
                fB = cB;
                fA = cA;
            }
            for (i = 0; i < validRecords; i++)
            {
                // One closing string per counted segment. After every fourth segment except the
                // last, a different am.bkj string is used.
                regularText.Append(i + 1 != validRecords && ((i + 1) % 4) == 0 ? am.bkj(1512686928) : am.bkj(1512686912));
                if (hasTransparency) transparentText.Append(i + 1 != validRecords && ((i + 1) % 4) == 0 ? am.bkj(1512686928) : am.bkj(1512686912));
            }
            regularText.Append(am.bkj(1512686886));

            transparentFunctionDataObject.SetText(regularText.ToString());
            bool compress = _graphics.CompressExternalContent;
            // The function stream is compressed only when the graphics object is set to compress
            // external content.
            if (compress) transparentFunctionDataObject.Compress();

            arrayAtom0 = new ArrayAtom();
            arrayAtom0.Add(0);
            arrayAtom0.Add(1);
            rangeAtom = new ArrayAtom();
            rangeAtom.Add(0);
            rangeAtom.Add(1);
            rangeAtom.Add(0);
            rangeAtom.Add(1);
            rangeAtom.Add(0);
            rangeAtom.Add(1);
            // Domain [0, 1] with three [0, 1] ranges for colour; the alpha stream gets a single
            // range.
            transparentFunctionDataDict[am.bkj(1513007200)] = arrayAtom0;
            transparentFunctionDataDict[am.bkj(1513007229)] = rangeAtom;

            StreamObject transparentFunctionMaskDataObject = null;
            // The alpha function exists only when some stop visited had alpha below 255.
            if (hasTransparency)
            {
                transparentFunctionMaskDataObject = _graphics.NewStreamObject(am.bkj(1512686747));
                if (transparentFunctionMaskDataObject == null) return;

                DictAtom transparentFunctionMaskDataDict = transparentFunctionMaskDataObject.Atom as DictAtom;
                if (transparentFunctionMaskDataDict == null) return;
                
                transparentText.Append(am.bkj(1512700539));
                transparentFunctionMaskDataObject.SetText(transparentText.ToString());
                if (compress) transparentFunctionMaskDataObject.Compress();

                arrayAtom0 = new ArrayAtom();
                arrayAtom0.Add(0);
                arrayAtom0.Add(1);
                rangeAtom = new ArrayAtom();
                rangeAtom.Add(0);
                rangeAtom.Add(1);
                transparentFunctionMaskDataDict[am.bkj(1513007200)] = arrayAtom0;
                transparentFunctionMaskDataDict[am.bkj(1513007229)] = rangeAtom;
            }

            // Stored under functionKey, so GetPatternFunction can reuse it for an identical
            // gradient.
            _graphics.AddPatternFunction(functionKey, new PatternFunction(transparentFunctionDataObject, transparentFunctionMaskDataObject));

            arrayAtom0 = new ArrayAtom();
            arrayAtom0.Add(new BoolAtom(true));
            arrayAtom0.Add(new BoolAtom(true));

            transparentFunctionDict = new DictAtom();
            transparentFunctionDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979282));
            transparentFunctionDict[am.bkj(1513017025)] = new RefAtom(transparentFunctionDataObject);
            transparentFunctionDict[am.bkj(1513017011)] = arrayAtom0;
            if (transparentFunctionMaskDataObject != null)
            {
                arrayAtom0 = new ArrayAtom();
                arrayAtom0.Add(new BoolAtom(true));
                arrayAtom0.Add(new BoolAtom(true));

                transparentFunctionMaskDict = new DictAtom();
                transparentFunctionMaskDict[am.bkj(1512977562)] = new NameAtom(am.bkj(1512979277));
                transparentFunctionMaskDict[am.bkj(1513017025)] = new RefAtom(transparentFunctionMaskDataObject);
                transparentFunctionMaskDict[am.bkj(1513017011)] = arrayAtom0;

                shadingMask = transparentFunctionMaskDict;
            }
            shading = transparentFunctionDict;
        }

        /// <summary>
        /// Makes a function object over input 0..1 with end values c0 and c1 and the value 1 under
        /// a fourth key. Returns null if the object cannot be made.
        /// </summary>
        private IndirectObject NewInterpolationFunction(ArrayAtom c0, ArrayAtom c1)
        {
            var obj = _graphics.NewObject(am.bkj(1512700876));
            if (obj == null) return null;
            var dictAtom = obj.Atom as DictAtom;
            if (dictAtom == null) return null;

            var arrayAtom0 = new ArrayAtom();
            arrayAtom0.Add(0);
            arrayAtom0.Add(1);
            dictAtom[am.bkj(1513007200)] = arrayAtom0;
            dictAtom[am.bkj(1513017040)] = c0;
            dictAtom[am.bkj(1513017001)] = c1;
            dictAtom[am.bkj(1512993842), int.MaxValue] = 1;
            return obj;
        }

        /// <summary>
        /// Builds a pen. Simple line styles get round joins and caps. Stroke styles take their
        /// paint from their fill style, plus their miter limit and join, and one cap for both ends,
        /// since the pen has a single cap. noClose comes only from the stroke flags.
        /// </summary>
        private PdfPen GetPen(ISwfLineStyle lineStyle, ISwfColorTransform colorTransform, out bool noClose)
        {
            var simpleStyle = lineStyle as ISwfSimpleLineStyle;
            if (simpleStyle != null)
            {
                PdfColor color = _maskMode ? _cache.OpaqueColor : new PdfRgbColor(TransformColor(colorTransform, simpleStyle.Color));
                var pen2 = new PdfPen(color, simpleStyle.Width);
                pen2.LineJoin = MediaLineJoin.Round;
                pen2.LineCap = MediaLineCap.Round;
                noClose = false;
                return pen2;
            }
            var strokeStyle = lineStyle as ISwfStrokeStyle;
            if (strokeStyle != null)
            {
                var strokePaint = _FillColor(strokeStyle.FillStyle, colorTransform);
                if (strokePaint == null)
                {
                    noClose = false;
                    return null;
                }
                var pen = new PdfPen(strokePaint, strokeStyle.Width);
                pen.MiterLimit = strokeStyle.MiterLimit;
                pen.LineJoin = strokeStyle.StrokeFlags.Join;
                // Cap choice: a flat start with a flat or round end gives flat; a square start
                // gives flat with a flat end and square with a square end; every other pairing
                // gives round.
                switch (strokeStyle.StrokeFlags.StartCap)
                {
                    case MediaLineCap.Flat:
                        switch (strokeStyle.StrokeFlags.EndCap)
                        {
                            case MediaLineCap.Flat:
                            case MediaLineCap.Round:
                                pen.LineCap = MediaLineCap.Flat;
                                break;
                            default:
                                pen.LineCap = MediaLineCap.Round;
                                break;
                        }
                        break;
                    case MediaLineCap.Square:
                        switch (strokeStyle.StrokeFlags.EndCap)
                        {
                            case MediaLineCap.Flat:
                                pen.LineCap = MediaLineCap.Flat;
                                break;
                            case MediaLineCap.Square:
                                pen.LineCap = MediaLineCap.Square;
                                break;
                            default:
                                pen.LineCap = MediaLineCap.Round;
                                break;
                        }
                        break;
                    default:
                        pen.LineCap = MediaLineCap.Round;
                        break;
                }
                noClose = strokeStyle.StrokeFlags.NoClose;
                return pen;
            }
            noClose = false;
            return null;
        }

        /// <summary>
        /// Fill colour with no colour transform, used for dynamic shapes.
        /// </summary>
        private PdfColor _FillColor(ISwfFillStyle fillStyle)
        {
            if (_maskMode) return _cache.OpaqueColor;
            return this._FillColor(fillStyle, null);
        }

        /// <summary>
        /// Emits morph figures: each point is interpolated at the ratio between its start and end
        /// shapes before it reaches the path.
        /// </summary>
        private sealed class RatioPointPathBuilder : _PathBuilder<RatioPoint, RatioPointD>
        {
            private readonly ushort _ratio;
            public RatioPointPathBuilder(ushort ratio)
            {
                _ratio = ratio;
            }

            public override void StartFigure(RatioPoint point)
            {
                _path.Move(
                    RatioMath.Interpolate(_ratio, point.Value0.X, point.Value1.X),
                    RatioMath.Interpolate(_ratio, point.Value0.Y, point.Value1.Y));
            }
            /// <summary>
            /// point0 is already the path's current point, so only the end point is emitted.
            /// </summary>
            public override void AddLine(RatioPoint point0, RatioPoint point1)
            {
                _path.AddLine(
                    RatioMath.Interpolate(_ratio, point1.Value0.X, point1.Value1.X),
                    RatioMath.Interpolate(_ratio, point1.Value0.Y, point1.Value1.Y));
            }
            public override void AddBezier(RatioPoint point0, RatioPointD point1, RatioPoint point2)
            {
                double p0x = RatioMath.Interpolate(_ratio, point0.Value0.X, point0.Value1.X);
                double p0y = RatioMath.Interpolate(_ratio, point0.Value0.Y, point0.Value1.Y);
                double p1x = RatioMath.Interpolate(_ratio, point1.Value0.X, point1.Value1.X);
                double p1y = RatioMath.Interpolate(_ratio, point1.Value0.Y, point1.Value1.Y);
                double p2x = RatioMath.Interpolate(_ratio, point2.Value0.X, point2.Value1.X);
                double p2y = RatioMath.Interpolate(_ratio, point2.Value0.Y, point2.Value1.Y);
                // Quadratic to cubic conversion, as in StrokePath.
                _path.AddBezier((p0x + p1x * 2d) / 3, (p0y + p1y * 2d) / 3, (p2x + p1x * 2d) / 3, (p2y + p1y * 2d) / 3, p2x, p2y);
            }
        }
        /// <summary>
        /// Emits static-shape figures, passing integer points straight to the path.
        /// </summary>
        private sealed class PointIPathBuilder : _PathBuilder<PointI, PointI>
        {
            public override void StartFigure(PointI point)
            {
                _path.Move(point);
            }
            public override void AddLine(PointI point0, PointI point1)
            {
                _path.AddLine(point1);
            }
            public override void AddBezier(PointI point0, PointI point1, PointI point2)
            {
                _path.AddBezier((point0.X + point1.X * 2d) / 3, (point0.Y + point1.Y * 2d) / 3, (point2.X + point1.X * 2d) / 3, (point2.Y + point1.Y * 2d) / 3, point2.X, point2.Y);
            }
        }
        /// <summary>
        /// Base for figure builders. DrawShape binds the shared path with Bind before any region
        /// builds figures into it.
        /// </summary>
        private abstract class _PathBuilder<T0, T1> : SwfRenderer.IFigureBuilder<T0, T1> where T0 : struct where T1 : struct
        {
            protected PdfGraphicsPath _path;
            protected _PathBuilder()
            {
            }
            public PdfGraphicsPath GetPath()
            {
                return _path;
            }
            public void Bind(PdfGraphicsPath path)
            {
                _path = path;
            }
            public abstract void StartFigure(T0 p0);
            public abstract void AddLine(T0 p0, T0 p1);
            public abstract void AddBezier(T0 p0, T1 p1, T0 p2);
        }
    }
}
