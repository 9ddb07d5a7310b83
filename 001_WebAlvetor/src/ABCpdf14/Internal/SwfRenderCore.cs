/*
 * Renders the current frame of a Flash movie, driven by a SwfMachine, into PDF content. A caller
 * first moves the machine forward with AdvanceMachine and then calls Render. Render builds a
 * matrix that fits the stage into the target rectangle, picks or creates the PDF object to write
 * into, and hooks resource-lookup delegates and image events into the renderer. It then draws the
 * sprite and commits the content text, resources and bounding box. When a page is involved, it
 * also appends the result to the page's Contents. The operation supplies scale mode, alignment,
 * timeout and region overrides and receives a callback for each image and image mask.
 * SwfPreRenderData carries an optional extra scale and translation that Render applies in NoScale
 * mode and to the operation's region.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Optionally (re)parsed core rendering data used by
    /// <see cref="SwfRenderCore{ProcessingInfoT,OperationT}.Render(Doc, SwfPdfRenderer, RefRectD, RefRectD, int, ObjectType, StreamObject, IndirectObject, XRect, XTransform, SwfImportOptions, ref SwfPreRenderData)"/>.
    /// </summary>
    internal struct SwfPreRenderData
    {
        public bool HasTransform => _hasTransform;
        public double ScaleX => _scaleX;
        public double ScaleY => _scaleY;
        public double TranslateX => _translateX;
        public double TranslateY => _translateY;

        /// <summary>
        /// This is the only path that sets HasTransform. A default value has HasTransform false and
        /// all four numbers zero, and Render then applies no extra transform.
        /// </summary>
        public static SwfPreRenderData CreateTransform(double scaleX, double scaleY, double translateX, double translateY)
        {
            var data = new SwfPreRenderData();
            data._hasTransform = true;
            data._scaleX = scaleX;
            data._scaleY = scaleY;
            data._translateX = translateX;
            data._translateY = translateY;
            return data;
        }

        private bool _hasTransform;
        private double _scaleX, _scaleY, _translateX, _translateY;
    }

    /// <summary>
    /// Core code for rendering a Flash movie into a PDF stream object.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct SwfRenderCore<ProcessingInfoT, OperationT> where ProcessingInfoT : struct, IProcessingInfo where OperationT : struct, IOperation<ProcessingInfoT>
    {
        /// <summary>
        /// Stored in an event Tag when no processing info was produced. This lets the
        /// ProcessedObject handler skip OnProcessedObject for objects that never reached
        /// OnProcessingObject.
        /// </summary>
        private enum SkipSelect
        {
            Skip
        }

        private OperationT mOperation;
        private SwfMovie mmSwfMovie;
        private SwfMachine mmSwfMachine;
        /// <summary>
        /// Passed to the operation's NewProcessingInfo as the template for each image's info. It
        /// can be replaced through InfoTemplate before Render is called.
        /// </summary>
        private ProcessingInfoT mInfoTemplate;


        public SwfRenderCore(OperationT operation, SwfMovie movie)
        {
            this.mOperation = operation;
            this.mmSwfMovie = movie;
            this.mmSwfMachine = new SwfMachine(this.mmSwfMovie);
            this.mInfoTemplate = new ProcessingInfoT();
        }

        public SwfMovie Movie
        {
            get
            {
                return this.mmSwfMovie;
            }
        }

        public SwfMachine Machine
        {
            get
            {
                return this.mmSwfMachine;
            }
        }

        public ProcessingInfoT InfoTemplate
        {
            get
            {
                return this.mInfoTemplate;
            }
            set
            {
                this.mInfoTemplate = value;
            }
        }

        public Nullable<Argb> BackgroundColor
        {
            get
            {
                return this.mmSwfMachine.Sprite.DisplayList.BackgroundColor;
            }
        }

        /// <summary>
        /// Runs the machine forward to a target elapsed frame count. It returns false without work
        /// when the target is zero or less, or already behind the machine. A target equal to the
        /// current count returns true and advances nothing.
        /// </summary>
        public bool AdvanceMachine(long elapsedFrameCount)
        {
            // Nothing to do
            if (elapsedFrameCount <= 0 || elapsedFrameCount < this.mmSwfMachine.ElapsedFrameCount)
            {
                return false;
            }

            // Set anew on every call, either as an absolute deadline (now plus the operation's
            // TimeoutValue) or as null, so a deadline from an earlier call does not carry over.
            this.mmSwfMachine.Timeout = this.mOperation.HasTimeout ? (Nullable<DateTime>)(DateTime.Now + this.mOperation.TimeoutValue) : (Nullable<DateTime>)null;

            // Advance normally
            while (this.mmSwfMachine.ElapsedFrameCount < elapsedFrameCount)
            {
                this.mmSwfMachine.Advance();
            }

            return true;
        }

        /// <summary>
        /// Scales x and y independently so the source fills the destination, with y negated to flip
        /// the vertical direction. For example, dest Left 0, Top 100, 200 by 100 and src 0,0, 400
        /// by 200 give sx 0.5, sy -0.5, Matrix20 0 and Matrix21 100, so source y 200 lands on 0.
        /// </summary>
        private static void ExactFit(DirectRect dest, RefRectD src, MatrixD matrix)
        {
            double sx = dest.Width / src.Width;
            double sy = -dest.Height / src.Height;
            matrix.Matrix00 = sx;
            matrix.Matrix11 = sy;
            matrix.Matrix20 = dest.Left - src.X * sx;
            matrix.Matrix21 = dest.Top - src.Y * sy;
        }

        /// <summary>
        /// A scale of NegativeInfinity means fit the whole stage, using the smaller uniform factor
        /// (ShowAll). PositiveInfinity means fill the destination, using the larger factor
        /// (NoBorder). Any finite scale is used directly as sx with -scale as sy. The axis whose
        /// factor is chosen gets its translation pinned to the destination edge, and the other axis
        /// is positioned by the alignment switches below.
        /// </summary>
        private static void AdjustMatrix(SwfData.StageAlign alignment, double scale, DirectRect dest, RefRectD src, MatrixD matrix)
        {
            double sx = scale;
            double sy = -scale;
            bool hasX = false;
            bool hasY = false;
            if (double.IsInfinity(scale))
            {
                sx = dest.Width / src.Width;
                sy = -dest.Height / src.Height;
                // For PositiveInfinity this takes sx when abs(sx) > abs(sy). For NegativeInfinity
                // it takes sx when abs(sx) <= abs(sy). Example for ShowAll: dest 200 by 100 and
                // src 400 by 100 give sx 0.5 and sy -1, so sx wins and sy becomes -0.5.
                if (double.IsPositiveInfinity(scale) == (Math.Abs(sx) > Math.Abs(sy)))
                {
                    matrix.Matrix20 = dest.Left - src.X * sx;
                    // Copies the chosen magnitude to the other axis while keeping the sign
                    // relationship the two axes had, so the vertical flip survives.
                    sy = sx >= 0 == sy >= 0 ? sx : -sx;
                    hasX = true;
                }
                else
                {
                    matrix.Matrix21 = dest.Top - src.Y * sy;
                    sx = sx >= 0 == sy >= 0 ? sy : -sy;
                    hasY = true;
                }
            }
            matrix.Matrix00 = sx;
            matrix.Matrix11 = sy;

            // Align correctly
            if (!hasX) switch (alignment & SwfData.StageAlign.HorizontalMask)
            {
                default:
                    matrix.Matrix20 = dest.Left + dest.Width / 2 - (src.X + src.Width / 2) * sx;
                    break;
                case SwfData.StageAlign.Left:
                    matrix.Matrix20 = dest.Left - src.X * sx;
                    break;
                case SwfData.StageAlign.Right:
                    matrix.Matrix20 = dest.Right - (src.X + src.Width) * sx;
                    break;
            }
            // Continuing the ShowAll example with dest Bottom 0, Height 100 and src Y 0, Height
            // 100, centring gives Matrix21 = 50 - 50 * -0.5 = 75. Stage y 0 then maps to 75 and y
            // 100 to 25.
            if (!hasY) switch (alignment & SwfData.StageAlign.VerticalMask)
            {
                default:
                    matrix.Matrix21 = dest.Bottom + dest.Height / 2 - (src.Y + src.Height / 2) * sy;
                    break;
                case SwfData.StageAlign.Top:
                    matrix.Matrix21 = dest.Top - src.Y * sy;
                    break;
                case SwfData.StageAlign.Bottom:
                    matrix.Matrix21 = dest.Bottom - (src.Y + src.Height) * sy;
                    break;
            }
        }

        // Raises OnProcessingObject and OnProcessedObject for images and image masks
        // for which the operation supplies processing info.
        public IndirectObject Render(Doc doc, SwfPdfRenderer renderer,
            RefRectD backgroundRegion,
            RefRectD clipRegion,
            int pageId,
            ObjectType streamTypeCode,
            StreamObject streamObj,
            IndirectObject dictObj,
            XRect rect,
            XTransform transform,
            SwfImportOptions options,
            ref SwfPreRenderData data)
        {
            // Check input
            var state = this;
            // state, declared just above, is a copy of this struct because anonymous methods in a
            // struct cannot capture this; the event handlers below reach the operation and
            // template through it. A dictObj whose atom is not a dictionary, or a missing rect,
            // ends the call with null before anything is touched.
            if ((object)dictObj != null && !(dictObj.Atom is DictAtom)) return null;
            if (rect == null) return null;

            // No graphics to render !
            RefRectD frameRegion = this.mmSwfMachine.StageBounds;
            // The negated test also rejects NaN sizes, since every comparison with NaN is false.
            if (!(frameRegion.Width > 0 && frameRegion.Height > 0)) return null;

            // Fit stage into rect
            DirectRect destRect = rect.DirectRect;
            MatrixD stageMatrix = new MatrixD();
            // The operation's content scale mode and alignment, when present, override the values
            // the movie's machine reports.
            SwfData.ScaleMode scaleMode = this.mOperation.HasContentScaleMode ? this.mOperation.ContentScaleModeValue : this.mmSwfMachine.ScaleMode;
            SwfData.StageAlign alignment = this.mOperation.HasContentAlign ? this.mOperation.ContentAlignValue : this.mmSwfMachine.StageAlign;
            switch (scaleMode)
            {
                case SwfData.ScaleMode.ShowAll:
                    AdjustMatrix(alignment, double.NegativeInfinity, destRect, frameRegion, stageMatrix);
                    break;
                case SwfData.ScaleMode.NoBorder:
                    AdjustMatrix(alignment, double.PositiveInfinity, destRect, frameRegion, stageMatrix);
                    break;
                case SwfData.ScaleMode.ExactFit:
                    ExactFit(destRect, frameRegion, stageMatrix);
                    break;
                case SwfData.ScaleMode.NoScale:
                    AdjustMatrix(alignment, 0.05, destRect, frameRegion, stageMatrix);
                    // The pre-render translation and scale are applied only in NoScale mode.
                    if (data.HasTransform)
                    {
                        stageMatrix.Translate(data.TranslateX, data.TranslateY);
                        stageMatrix.Scale(data.ScaleX, data.ScaleY);
                    }
                    break;
                default:
                    // An unlisted mode from the machine falls back to ShowAll fitting. One forced
                    // by the operation falls back to ExactFit.
                    if (!this.mOperation.HasContentScaleMode)
                    {
                        AdjustMatrix(alignment, double.NegativeInfinity, destRect, frameRegion, stageMatrix);
                        break;
                    }
                    ExactFit(destRect, frameRegion, stageMatrix);
                    break;
            }
            // A zero factor on either axis, for example from a destination width of 0 in ExactFit,
            // leaves nothing to draw.
            if (StaticMath.DoubleIsZero(stageMatrix.Matrix00) || StaticMath.DoubleIsZero(stageMatrix.Matrix11)) return null;

            // Prepare graphics
            var resources = renderer.Graphics;
            resources.ClearContent();
            // Matched by the Restore after rendering.
            resources.Save();
            if (transform != null)
            {
                // The six elements are read as an affine matrix in order. Identity and barely
                // invertible transforms are skipped, but a failed concatenation of an accepted one
                // aborts.
                double[] elements = transform.Elements;
                var transformMatrix = new MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                if (!transformMatrix.IsIdentity && transformMatrix.IsVeryInvertible && !resources.TryConcatenateMatrix(transformMatrix)) return null;
            }
            // Concatenated after the caller's transform, so the stage fit is applied inside it.
            if (!resources.TryConcatenateMatrix(stageMatrix)) return null;
            resources.SetExternalMatrix();

            // Get page
            Page page = null;
            // pageId 0 adds a new page. -1 uses the current page, adding one and making it current
            // when the document has none. Any larger ID is looked up directly. Values below -1
            // skip page handling and keep dictObj and streamObj as passed.
            if (pageId >= -1)
            {
                if (pageId == 0)
                {
                    // New page
                    pageId = doc.AddPage();
                    page = doc.ObjectSoup[pageId] as Page;
                }
                else if (pageId == -1)
                {
                    // Current page
                    pageId = doc.Page;
                    if (pageId == 0) doc.Page = pageId = doc.AddPage();
                    page = doc.ObjectSoup[pageId] as Page;
                }
                else
                {
                    // Passed page
                    page = doc.ObjectSoup[pageId] as Page;
                }

                // Not a page ?
                if (page == null) return null;

                // Do not use Dict
                if (streamTypeCode != ObjectType.FormXObject)
                {
                    dictObj = page;
                    streamObj = null;
                }
            }

            // Create object to draw with
            StreamObject generatedStreamObj = null;
            // With no target dictionary, a new stream of the requested type is created (type 0
            // means Graphic), added to the document and made the dictionary owner. streamObj is
            // nulled so this generated object receives the content.
            if (dictObj == null)
            {
                NIndirectObject generated = NIndirectObject.NewFromTypeCode(streamTypeCode == 0 ? ObjectType.Graphic : streamTypeCode);
                generatedStreamObj = generated.IsNull ? null : IndirectObjectFactory.Create(generated, null) as StreamObject;
                if (generatedStreamObj == null) return null;
                streamObj = null;
                doc.ObjectSoup.Add(generatedStreamObj);
                dictObj = generatedStreamObj;
            }

            // Resolve dictionary type, check for *concrete* DictAtom
            DictAtom dict = (DictAtom)dictObj.Atom;
            // Filled lazily by the lookup delegates and reused when resources are committed. Null
            // means not resolved yet, or the target has no Resources dictionary.
            DictAtom dictResources = null;

            // Reset
            state.mInfoTemplate = this.mInfoTemplate;
            state.mOperation = this.mOperation;

            // Clear
            renderer.ClearObjectEvents();

            renderer.DefaultBackgroundColor = state.mOperation.DefaultBackgroundColor;

            RefRectD regionChangeBackground;
            // The operation's region is in destination units, so it is mapped back into stage
            // space through the inverted stage matrix. With pre-render data it is first translated
            // and scaled the same way NoScale does. Example: stage matrix x' = 0.5x, y' = -0.5y +
            // 100 turns point (0,100) into (0,0) and size (200,100) into (400,-200).
            if (state.mOperation.GetRegion(out double bgX, out double bgY, out double bgWidth, out double bgHeight))
            {
                // In matrix space, relatively
                var matrix = stageMatrix.Clone();

                matrix.Invert();
                regionChangeBackground = new RefRectD();
                if (!data.HasTransform)
                {
                    matrix.TransformPoint(bgX, bgY, out regionChangeBackground.X, out regionChangeBackground.Y);
                    matrix.TransformVector(bgWidth, bgHeight, out regionChangeBackground.Width, out regionChangeBackground.Height);
                }
                else
                {
                    matrix.TransformPoint(data.ScaleX * (bgX + data.TranslateX), data.ScaleY * (bgY + data.TranslateY), out regionChangeBackground.X, out regionChangeBackground.Y);
                    matrix.TransformVector(data.ScaleX * bgWidth, data.ScaleY * bgHeight, out regionChangeBackground.Width, out regionChangeBackground.Height);
                }
                // The stage matrix flips y, so the mapped height comes out negative and is
                // negated. The same rectangle then serves as both background and clip.
                regionChangeBackground.Height = -regionChangeBackground.Height;
                renderer.BackgroundRegion = regionChangeBackground;
                renderer.ClipRegion = regionChangeBackground;
            }
            else
            {
                // A missing region, or one with zero or negative size, is passed on as no region.
                if (backgroundRegion == null || backgroundRegion.Width <= 0 || backgroundRegion.Height <= 0)
                {
                    renderer.BackgroundRegion = null;
                }
                else
                {
                    renderer.BackgroundRegion = backgroundRegion;
                }

                if (clipRegion == null || clipRegion.Width <= 0 || clipRegion.Height <= 0)
                {
                    renderer.ClipRegion = null;
                }
                else
                {
                    renderer.ClipRegion = clipRegion;
                }
            }

            // Render
            var renderResources = resources.ResourceDictionary;
            // Answers whether the target's existing Resources sub-dictionary of the given kind
            // already holds a name. It resolves Resources once and caches it in dictResources,
            // which the later commit also reads.
            var renderResourcesContains = (PdfResourceDictionary.HasKeyMethod)((containerType, resourceName) =>
            {
                if ((object)dictResources == null)
                {
                    dictResources = dictObj.Resolve(dict["Resources"]) as DictAtom;
                    if ((object)dictResources == null) return false;
                }
                var container = dictObj.Resolve(dictResources[containerType]) as DictAtom;
                return container != null && container.Contains(resourceName);
            });
            // Looks through the target's resource container of the given kind for an entry whose
            // reference resolves to the same object. A match is the same instance or the same ID
            // and generation. It returns that entry's key, or null when nothing matches or the
            // dictionaries are missing.
            var renderResourcesFindReference = (PdfResourceDictionary.FindReferenceMethod)((containerType, r) =>
            {
                IndirectObject t;
                if (dictResources == null)
                {
                    dictResources = dictObj.Resolve(dict["Resources"]) as DictAtom;
                    if (dictResources == null) return null;
                }
                var container = dictObj.Resolve(dictResources[containerType]) as DictAtom;
                if (container == null) return null;
                RefAtom refAtom;
                foreach (var kv in container)
                {
                    if ((refAtom = kv.Value as RefAtom) != null)
                    {
                        t = dictObj.ResolveObj(refAtom);
                        if ((object)t == (object)r || (t != null && t.ID == r.ID && t.Gen == r.Gen))
                        {
                            return kv.Key;
                        }
                    }
                }
                return default(string);
            });
            // The finally block detaches the handlers and both delegates even when rendering
            // throws, so none stay attached after this call.
            try
            {
                renderResources.HasKey = renderResourcesContains;
                renderResources.FindReference = renderResourcesFindReference;
                renderer.ProcessingObject += delegate (object sender, SwfPdfRenderer.ProcessingObjectEventArgs ev)
                {
                    // Sources other than images and image masks keep this default. Whenever the
                    // result has IsNull set, the object is tagged Skip and the operation is not
                    // consulted.
                    var msInfo = new ProcessingInfoT();
                    switch (ev.SourceType)
                    {
                        case SwfPdfRenderer.ProcessingSourceType.Image:
                            msInfo = state.mOperation.NewProcessingInfo(ProcessingSourceType.Image, state.mInfoTemplate);
                            msInfo.SetWidth(ev.Width);
                            msInfo.SetHeight(ev.Height);
                            break;
                        case SwfPdfRenderer.ProcessingSourceType.ImageMask:
                            msInfo = state.mOperation.NewProcessingInfo(ProcessingSourceType.ImageMask, state.mInfoTemplate);
                            msInfo.SetWidth(ev.Width);
                            msInfo.SetHeight(ev.Height);
                            break;
                    }
                    if (msInfo.IsNull)
                    {
                        ev.Tag = SkipSelect.Skip;
                        return;
                    }

                    // Position and background are cleared before the info is handed to the
                    // operation.
                    msInfo.SetX((double?)null);
                    msInfo.SetY((double?)null);
                    msInfo.SetBackgroundColor(null);

                    // User select, used to gie implementations a chance to reroute or cancel
                    ev.Tag = state.mOperation.OnProcessingObject(null, msInfo);
                };
                renderer.ProcessedObject += delegate (object sender, SwfPdfRenderer.ProcessedObjectEventArgs ev)
                {
                    if (ev.Tag is SkipSelect) return;
                    // The second argument reports success as whether the renderer produced an
                    // object.
                    state.mOperation.OnProcessedObject(ev.Object, ev.Object != null, ev.Tag);
                };
                renderer.Render(this.mmSwfMachine.Sprite);
            }
            finally
            {
                renderer.ClearObjectEvents();
                renderResources.HasKey = default(PdfResourceDictionary.HasKeyMethod);
                renderResources.FindReference = default(PdfResourceDictionary.FindReferenceMethod);
            }

            resources.Restore();

            // Commit string
            string contentString = resources.ContentStream.ToString();
            // When nothing was drawn, streamObj is returned as it stands. That is null whenever
            // the content was meant for the page or for a generated object.
            if (string.IsNullOrEmpty(contentString)) return streamObj;

            // Commit dictionary
            if (renderResources.Count > 0)
            {
                if ((object)dictResources == null)
                {
                    dictResources = dictObj.Resolve(dict["Resources"]) as DictAtom;
                }
                if (dictResources == null) dict["Resources"] = renderResources.ToAtom();
                else renderResources.FillAtom(dictObj, dictResources);
            }
            // Bounds of the drawn content, used for the bounding box unless UseRectAsBBox is set.
            RefRectD region = resources.Bounds;

            if (streamObj == null)
            {
                // Reached on the page path, where streamObj was nulled but no object was generated
                // yet, so a Graphic stream is made here.
                if (generatedStreamObj == null)
                {
                    NIndirectObject generated = NIndirectObject.NewFromTypeCode(ObjectType.Graphic);
                    generatedStreamObj = generated.IsNull ? null : IndirectObjectFactory.Create(generated, null) as StreamObject;
                    if (generatedStreamObj == null) return null;
                    doc.ObjectSoup.Add(generatedStreamObj);
                }

                // Store page as stream
                streamObj = generatedStreamObj;

                // Set page region
                if ((options & SwfImportOptions.UseRectAsBBox) != 0 || region != null)
                {
                    if (generatedStreamObj is GraphicLayer layer)
                    {
                        if ((options & SwfImportOptions.UseRectAsBBox) != 0)
                        {
                            layer.SetRect(destRect.Left, destRect.Bottom, destRect.Width, destRect.Height);
                        }
                        else
                        {
                            layer.SetRect(region.X, region.Y, region.Width, region.Height);
                        }
                    }
                    else if (streamTypeCode == ObjectType.FormXObject)
                    {
                        // Generic
                        if (generatedStreamObj.Atom is DictAtom generic)
                        {
                            // BBox
                            var bbox = new ArrayAtom();
                            if ((options & SwfImportOptions.UseRectAsBBox) != 0)
                            {
                                bbox.Add(destRect.Left);
                                bbox.Add(destRect.Bottom);
                                bbox.Add(destRect.Right);
                                bbox.Add(destRect.Top);
                            }
                            else
                            {
                                bbox.Add(region.X);
                                bbox.Add(region.Y);
                                bbox.Add(region.X + region.Width);
                                bbox.Add(region.Y + region.Height);
                            }
                            generic["BBox"] = bbox;
                        }
                    }
                    // else do not set
                }

                // Stream object
                generatedStreamObj.SetText(contentString);
            }
            else
            {
                // Adding to existing content
                string orgText = streamObj.GetText();
                if (string.IsNullOrEmpty(orgText)) streamObj.SetText(contentString);
                else
                {
                    char c = orgText[orgText.Length - 1];
                    if (c != '\n' && c != '\r')
                    {
                        char[] s = new char[orgText.Length + 2 + contentString.Length];
                        orgText.CopyTo(0, s, 0, orgText.Length);
                        s[orgText.Length] = '\r';
                        s[orgText.Length + 1] = '\n';
                        contentString.CopyTo(0, s, orgText.Length + 2, contentString.Length);
                        streamObj.SetText(new string(s));
                    }
                    else streamObj.SetText(orgText + contentString);
                }

                // Set page region
                if ((options & SwfImportOptions.UseRectAsBBox) != 0 || region != null)
                {
                    // Only an existing FormXObject gets its BBox rewritten. Other stream types
                    // keep their own.
                    if (streamObj.mIndirectObject.TypeEx.Type == ObjectType.FormXObject && (object)streamObj.Atom is DictAtom genericObject)
                    {
                        var bbox = new ArrayAtom();
                        if ((options & SwfImportOptions.UseRectAsBBox) != 0)
                        {
                            bbox.Add(destRect.Left);
                            bbox.Add(destRect.Bottom);
                            bbox.Add(destRect.Right);
                            bbox.Add(destRect.Top);
                        }
                        else
                        {
                            // Adjust Bounds from existing BBox ?
                            var existingBbox = streamObj.Resolve(genericObject["BBox"]) as ArrayAtom;
                            // The existing BBox is read as x1, y1, x2, y2, with MaxValue as the
                            // default for missing entries. Only when all four are present is it
                            // merged. Example: existing [0 0 100 50] with region (80,10,40,20)
                            // unions to (0,0,120,50), written back as [0 0 120 50].
                            if (existingBbox != null)
                            {
                                double existingX = existingBbox[0, double.MaxValue];
                                double existingY = existingBbox[1, double.MaxValue];
                                double existingWidth = existingBbox[2, double.MaxValue];
                                double existingHeight = existingBbox[3, double.MaxValue];
                                if (existingX < double.MaxValue && existingY < double.MaxValue && existingWidth < double.MaxValue && existingHeight < double.MaxValue)
                                {
                                    // The union works on a new RefRectD built from region, not on
                                    // the one taken from resources.Bounds.
                                    region = new RefRectD(region);
                                    region.Union(existingX, existingY, existingWidth - existingX, existingHeight - existingY);
                                }
                            }

                            bbox = new ArrayAtom();
                            bbox.Add(region.X);
                            bbox.Add(region.Y);
                            bbox.Add(region.X + region.Width);
                            bbox.Add(region.Y + region.Height);
                        }
                        genericObject["BBox"] = bbox;
                    }
                }
                GC.KeepAlive(streamObj);
            }

            // Compress ?
            if ((options & SwfImportOptions.DoNotCompressFormXObject) == 0)
            {
                if (streamObj.mIndirectObject.TypeEx.Type == ObjectType.FormXObject)
                {
                    streamObj.Compress();
                }
                GC.KeepAlive(streamObj);
            }

            // Wrap and attach to page ?
            if (page != null)
            {
                RefAtom refAtom;
                // A non-form stream is referenced from the page directly. A FormXObject gets a new
                // Graphic stream that paints it with Do.
                if (streamObj.mIndirectObject.TypeEx.Type != ObjectType.FormXObject)
                {
                    refAtom = new RefAtom(streamObj);
                }
                else
                {
                    NIndirectObject generated = NIndirectObject.NewFromTypeCode(ObjectType.Graphic);
                    generatedStreamObj = generated.IsNull ? null : IndirectObjectFactory.Create(generated, null) as StreamObject;
                    if (generatedStreamObj == null) return null;
                    doc.ObjectSoup.Add(generatedStreamObj);

                    // The resource dictionary is emptied and the captured dictObj, dict and
                    // dictResources are pointed at the page. The lookup delegates capture these
                    // variables, so their searches now run against the page's Resources.
                    renderResources.Clear();

                    dictObj = page;
                    dict = (DictAtom)dictObj.Atom;
                    dictResources = null;
                    PdfName name;
                    try
                    {
                        renderResources.HasKey = renderResourcesContains;
                        renderResources.FindReference = renderResourcesFindReference;
                        // Registers the form as an XObject in the page's resources and returns its
                        // name, which the wrapper paints below.
                        name = renderResources.AddXObject(streamObj);
                    }
                    finally
                    {
                        renderResources.HasKey = default(PdfResourceDictionary.HasKeyMethod);
                        renderResources.FindReference = default(PdfResourceDictionary.FindReferenceMethod);
                    }
                    if (dictResources == null) dict["Resources"] = renderResources.ToAtom();
                    else renderResources.FillAtom(dictObj, dictResources);

                    // Stream object
                    generatedStreamObj.SetText(name + " Do\n");

                    // Set box ?
                    if (generatedStreamObj is GraphicLayer layer)
                    {
                        if ((options & SwfImportOptions.UseRectAsBBox) != 0)
                        {
                            layer.SetRect(destRect.Left, destRect.Bottom, destRect.Width, destRect.Height);
                        }
                        else if (region != null)
                        {
                            layer.SetRect(region.X, region.Y, region.Width, region.Height);
                        }
                    }

                    // Wrap in FormXObject
                    refAtom = new RefAtom(generatedStreamObj);
                }
                GC.KeepAlive(streamObj);

                // Attach to page
                ArrayAtom arrayContents = null;
                // If Contents does not resolve to an object, an inline array is extended in place,
                // or a new array holding the reference is stored. If it does resolve, an indirect
                // array is cloned and extended, leaving the original object untouched. Any other
                // value is kept as the first element of a new array, followed by the new
                // reference.
                var atomContents = dict["Contents"];
                var objedctContents = page.ResolveObj(atomContents);
                if (objedctContents == null)
                {
                    arrayContents = atomContents as ArrayAtom;
                    if (arrayContents != null)
                    {
                        arrayContents.Add(refAtom);
                    }
                    else
                    {
                        arrayContents = new ArrayAtom();
                        arrayContents.Add(refAtom);
                        dict.Add("Contents", arrayContents);
                    }
                }
                else
                {
                    // Check array, or pursue inline content
                    arrayContents = objedctContents.Atom as ArrayAtom;
                    if (arrayContents != null) arrayContents = (ArrayAtom)arrayContents.Clone();
                    else
                    {
                        arrayContents = new ArrayAtom();

                        // Pursue and/or include existing content, non-array cases
                        arrayContents.Add(atomContents);
                    }
                    arrayContents.Add(refAtom);
                    dict.Add("Contents", arrayContents);
                }
            }

            // Clear
            resources.ClearContent();

            // Return object written to
            return streamObj;
        }
    }
}
