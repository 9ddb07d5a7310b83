/*
 * Renders the current frame of a SWF movie into PDF content. A SwfMachine is stepped to a chosen
 * frame with AdvanceMachine, because Render draws whatever frame the machine holds at that moment.
 * Render builds a stage-to-rectangle matrix from the scale mode and alignment, drives a
 * SwfPdfRenderer into a PdfGraphics content stream, and stores that stream in a new or existing
 * graphic or form object. It can also attach the result to a page's Contents. During rendering a
 * per-call RenderContext is plugged into the resource dictionary and renderer events, so names and
 * references can be checked against the target's existing Resources and each image can be reported
 * to the operation.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.SwfData;
using WebAlvetor.FlashEngine.MachineAction;
using WebAlvetor.ABCpdf12.Operations;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal
{
    [StructLayout(LayoutKind.Auto)]
    internal partial struct SwfRenderCore<ProcessingInfoT, OperationT>
        where ProcessingInfoT : struct, IProcessingInfo
        where OperationT : struct, IOperation<ProcessingInfoT>
    {
        /// <summary>
        /// Held as a struct value; Render hands a copy to each RenderContext, so the operation
        /// supplies the timeout, scale mode, alignment, region and image hooks for every call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private OperationT mOperation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private SwfMovie mMovie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private SwfMachine mMachine;
        /// <summary>
        /// Passed to the operation's NewProcessingInfo for each image or image mask met while
        /// rendering.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ProcessingInfoT mInfoTemplate;

        /// <summary>
        /// Each instance starts a fresh SwfMachine over the movie, so frame progress is not shared
        /// with other render cores over the same movie.
        /// </summary>
        public SwfRenderCore(OperationT operation, SwfMovie swfmov)
        {
            mOperation = operation;

            mMovie = swfmov;
            mMachine = new SwfMachine(mMovie);
            mInfoTemplate = new ProcessingInfoT();
        }

        public SwfMovie Movie
        {
            get { return mMovie; }
        }

        public SwfMachine Machine
        {
            get { return mMachine; }
        }

        public ProcessingInfoT InfoTemplate
        {
            get { return mInfoTemplate; }
            set { mInfoTemplate = value; }
        }

        /// <summary>
        /// Read from the machine's current display list, so the value follows the frame reached by
        /// AdvanceMachine and may be null.
        /// </summary>
        public Argb? BackgroundColor
        {
            get { return mMachine.Sprite.DisplayList.BackgroundColor; }
        }

        /// <summary>
        /// Moves forward one frame at a time until ElapsedFrameCount reaches targetFrame. It
        /// returns false without advancing for targets below 1 or behind the current frame, because
        /// the machine cannot rewind. An equal target returns true at once. With 3 frames elapsed
        /// and target 5, Advance runs twice. The deadline is reset from the current time on every
        /// call.
        /// </summary>
        public bool AdvanceMachine(long targetFrame)
        {
            if (targetFrame < 1 || targetFrame < mMachine.ElapsedFrameCount) return false;
            mMachine.Timeout = mOperation.HasTimeout ? (DateTime.Now + mOperation.TimeoutValue) as DateTime? : null;
            while (mMachine.ElapsedFrameCount < targetFrame) mMachine.Advance();
            return true;
        }
        /// <summary>
        /// Fills scale and translation so the src rectangle lands in dest, with y negated to flip
        /// the stage's downward y axis. A finite scale is applied uniformly. Negative infinity
        /// picks the smaller fit ratio, so the whole stage shows. Positive infinity picks the
        /// larger ratio, so dest is filled and the rest is cropped.
        /// </summary>
        private static void ApplyAlign(StageAlign align, double scale, DirectRect dest, RefRectD src, MatrixD matrix)
        {
            double scaleX, scaleY;
            bool fixedX = false;
            bool fixedY = false;
            scaleX = scale;
            scaleY = -scale;
            // Worked case: dest 200x100 and stage 400x400 give scaleX 0.5 and scaleY -0.25. For
            // negative infinity the test is false, so the else branch runs and both axes use 0.25,
            // with scaleX set to +0.25 and scaleY kept at -0.25.
            if (double.IsInfinity(scale))
            {
                scaleX = dest.Width / src.Width; scaleY = -dest.Height / src.Height;
                if (double.IsPositiveInfinity(scale) == Math.Abs(scaleX) > Math.Abs(scaleY))
                {
                    matrix.Matrix20 = dest.Left - src.X * scaleX;
                    // Copies the chosen ratio to the other axis while keeping that axis's own
                    // sign, so the y flip survives.
                    scaleY = (scaleX >= 0.0) == (scaleY >= 0.0) ? scaleX : -scaleX;
                    // The axis whose ratio was chosen is pinned to dest's edge, so alignment below
                    // only positions the other axis.
                    fixedX = true;
                }
                else
                {
                    matrix.Matrix21 = dest.Top - src.Y * scaleY;
                    scaleX = (scaleX >= 0.0) == (scaleY >= 0.0) ? scaleY : -scaleY;
                    fixedY = true;
                }
            }
            matrix.Matrix00 = scaleX;
            matrix.Matrix11 = scaleY;
            if (!fixedX)
            {
                switch (align & StageAlign.HorizontalMask)
                {
                    // Each translation is solved so the named src edge maps onto the matching dest
                    // edge; for example, src.X * scaleX + Matrix20 equals dest.Left.
                    case StageAlign.Left: matrix.Matrix20 = dest.Left - src.X * scaleX; break;
                    case StageAlign.Right: matrix.Matrix20 = dest.Right - (src.X + src.Width) * scaleX; break;
                    // Any horizontal value other than Left or Right centres src's midpoint on
                    // dest's midpoint.
                    default: matrix.Matrix20 = dest.Left + dest.Width / 2 - (src.X + src.Width / 2) * scaleX; break;
                }
            }
            if (!fixedY)
            {
                switch (align & StageAlign.VerticalMask)
                {
                    case StageAlign.Top: matrix.Matrix21 = dest.Top - src.Y * scaleY; break;
                    case StageAlign.Bottom: matrix.Matrix21 = dest.Bottom - (src.Y + src.Height) * scaleY; break;
                    default: matrix.Matrix21 = dest.Bottom + dest.Height / 2 - (src.Y + src.Height / 2) * scaleY; break;
                }
            }
        }

        /// <summary>
        /// Returns the object holding the drawn content, or null when the target is not a
        /// dictionary, xRect is null, the stage is empty, the matrix is degenerate, a matrix cannot
        /// be concatenated, the page is missing or object creation fails. When nothing is drawn,
        /// the passed formXObject comes back unchanged, possibly null.
        /// </summary>
        public IndirectObject? Render(Doc doc, SwfPdfRenderer renderer, RefRectD? backgroundRegion, RefRectD? clipRegion, int zeroBasedPageIndex,
            ObjectType objectType, StreamObject? formXObject, IndirectObject? xForms, XRect xRect, XTransform? xTransform, SwfImportOptions importOptions, ref SwfPreRenderData preRender)
        {
            var context = new RenderContext();

            context.target = xForms;
            // A supplied xForms target must carry a dictionary, since resources and Contents are
            // written into it.
            if (context.target != null && (!(context.target.Atom is DictAtom))) return null;

            if (xRect == null) return null;

            RefRectD stageBounds = mMachine.StageBounds;
            // Written as a negated test so that NaN sizes are rejected as well as zero or negative
            // ones.
            if (!(stageBounds.Width > 0 && stageBounds.Height > 0)) return null;

            ArrayAtom? bbox;

            // An explicit scale mode on the operation overrides the one stored in the movie.
            var swfOpts = mOperation.HasContentScaleMode ? mOperation.ContentScaleModeValue : mMachine.ScaleMode;

            DirectRect xRectDirect = xRect.DirectRect;

            MatrixD matrix = new MatrixD();
            switch (swfOpts)
            {
                case ScaleMode.ShowAll:
                    {
                        StageAlign align = mOperation.HasContentAlign ? mOperation.ContentAlignValue : mMachine.StageAlign;
                        // ShowAll fits the whole stage inside xRect, leaving empty bands on one
                        // axis.
                        ApplyAlign(align, double.NegativeInfinity, xRectDirect, stageBounds, matrix);
                        break;
                    }
                case ScaleMode.NoBorder:
                    {
                        StageAlign align = mOperation.HasContentAlign ? mOperation.ContentAlignValue : mMachine.StageAlign;
                        // NoBorder fills xRect completely and crops the stage on one axis.
                        ApplyAlign(align, double.PositiveInfinity, xRectDirect, stageBounds, matrix);
                        break;
                    }
                case ScaleMode.ExactFit:
                    {
                        // ExactFit scales each axis on its own, so aspect ratio is not kept; y is
                        // negated to flip the axis.
                        double scaleX = xRectDirect.Width / stageBounds.Width;
                        double scaleY = -xRectDirect.Height / stageBounds.Height;
                        matrix.Matrix00 = scaleX;
                        matrix.Matrix11 = scaleY;
                        matrix.Matrix20 = xRectDirect.Left - stageBounds.X * scaleX;
                        matrix.Matrix21 = xRectDirect.Top - stageBounds.Y * scaleY;
                        break;
                    }
                case ScaleMode.NoScale:
                    {
                        StageAlign align = mOperation.HasContentAlign ? mOperation.ContentAlignValue : mMachine.StageAlign;
                        // NoScale applies a fixed finite scale through ApplyAlign. Any pre-render
                        // translate and scale are then applied on top of the aligned matrix.
                        ApplyAlign(align, 0.05, xRectDirect, stageBounds, matrix);
                        if (preRender.HasTransform)
                        {
                            matrix.Translate(preRender.TranslateX, preRender.TranslateY);
                            matrix.Scale(preRender.ScaleX, preRender.ScaleY);
                        }
                        break;
                    }
                default:
                    {
                        // An unknown mode from the movie falls back to ShowAll. An unknown mode
                        // given by the operation falls back to ExactFit.
                        if (!mOperation.HasContentScaleMode) goto case ScaleMode.ShowAll;
                        goto case ScaleMode.ExactFit;
                    }
            }
            // A zero scale (for example ExactFit into a zero-width rectangle) cannot be inverted
            // for the region mapping below, so nothing is rendered.
            if (StaticMath.DoubleIsZero(matrix.Matrix00) || StaticMath.DoubleIsZero(matrix.Matrix11)) return null;

            PdfGraphics gfx = renderer.Graphics;
            // The graphics object is shared through the renderer, so it is emptied and its state
            // saved; the matching Restore follows rendering.
            gfx.ClearContent();
            gfx.Save();

            if (xTransform != null)
            {
                double[] elements = xTransform.Elements;
                MatrixD t = new MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                // The caller's transform is applied first, and only when it is neither identity
                // nor near-singular; a non-invertible transform is silently ignored, but a failed
                // concatenation aborts.
                if (!t.IsIdentity && t.IsVeryInvertible && (!gfx.TryConcatenateMatrix(t))) return null;
            }

            if (!gfx.TryConcatenateMatrix(matrix)) return null;
            gfx.SetExternalMatrix();

            StreamObject? g = null;
            Page? page = null;

            // Page handling runs only for indices of -1 or more. Zero adds a new page. -1 uses the
            // current page, adding one when the document has none. Any other value is used
            // directly as an ObjectSoup index.
            if (zeroBasedPageIndex >= -1)
            {
                if (zeroBasedPageIndex == 0) { zeroBasedPageIndex = doc.AddPage(); page = doc.ObjectSoup[zeroBasedPageIndex] as Page; }
                else if (zeroBasedPageIndex == -1) { zeroBasedPageIndex = doc.Page; if (zeroBasedPageIndex == 0) { doc.Page = zeroBasedPageIndex = doc.AddPage(); } page = doc.ObjectSoup[zeroBasedPageIndex] as Page; }
                else { page = doc.ObjectSoup[zeroBasedPageIndex] as Page; }
                if (page == null) return null;

                // For anything other than a form XObject, the page itself becomes the target, so
                // resources go into the page and any passed form is dropped.
                if (objectType != ObjectType.FormXObject) { context.target = page; formXObject = null; }
            }

            // No page and no xForms: a new object of the requested type is created, with Null
            // meaning Graphic, added to the document and used as the target.
            if (context.target == null)
            {
                NIndirectObject xob = NIndirectObject.NewFromTypeCode((objectType == ObjectType.Null) ? ObjectType.Graphic : objectType);
                g = (xob.IsNull) ? null : IndirectObjectFactory.Create(xob, null) as StreamObject;
                if (g == null) return null;

                formXObject = null;
                doc.ObjectSoup.Add(g);
                context.target = g;
            }

            // Resources is left unresolved here and looked up lazily by the context's delegates on
            // first use.
            context.targetDict = (DictAtom)context.target.Atom;
            context.resources = null;

            context.operation = mOperation;
            context.infoTemplate = mInfoTemplate;

            // Removes handlers left from a previous call before this call subscribes its own.
            renderer.ClearObjectEvents();
            renderer.DefaultBackgroundColor = mOperation.DefaultBackgroundColor;

            double preL, preB, preW, preH;

            // An operation region is given in output coordinates. It is mapped back into stage
            // coordinates through the inverted matrix, after the pre-render transform when one
            // exists, and is then used for both background and clip.
            if (mOperation.GetRegion(out preL, out preB, out preW, out preH))
            {
                MatrixD invertedTransform = matrix.Clone(); invertedTransform.Invert();

                RefRectD region = new RefRectD();
                if (!preRender.HasTransform)
                {
                    invertedTransform.TransformPoint(preL, preB, out region.X, out region.Y);
                    invertedTransform.TransformVector(preW, preH, out region.Width, out region.Height);
                }
                else
                {
                    invertedTransform.TransformPoint(preRender.ScaleX * (preL + preRender.TranslateX), preRender.ScaleY * (preB + preRender.TranslateY), out region.X, out region.Y);
                    invertedTransform.TransformVector(preRender.ScaleX * preW, preRender.ScaleY * preH, out region.Width, out region.Height);
                }
                // The matrix flips y, so the mapped height comes out negative and is negated back.
                region.Height = -region.Height;

                renderer.BackgroundRegion = region;
                renderer.ClipRegion = region;
            }
            else
            {
                // Regions with non-positive width or height are treated as absent.
                if (backgroundRegion == null || backgroundRegion.Width <= 0 || backgroundRegion.Height <= 0) renderer.BackgroundRegion = null;
                else renderer.BackgroundRegion = backgroundRegion;

                if (clipRegion == null || clipRegion.Width <= 0 || clipRegion.Height <= 0) renderer.ClipRegion = null;
                else renderer.ClipRegion = clipRegion;
            }

            // The delegates are created once so the same instances can be reattached when the page
            // resources are written later.
            var rd = gfx.ResourceDictionary;
            var hasMethod = new PdfResourceDictionary.HasKeyMethod(context.HasKey);
            var findMethod = new PdfResourceDictionary.FindReferenceMethod(context.FindReference);

            // The finally block detaches the handlers and delegates even if rendering throws,
            // since the renderer and the resource dictionary outlive this call.
            try
            {
                rd.HasKey = hasMethod;
                rd.FindReference = findMethod;

                renderer.ProcessingObject += new SwfPdfRenderer.ProcessingObjectEventHandler(context.OnProcessingObject);
                renderer.ProcessedObject += new SwfPdfRenderer.ProcessedObjectEventHandler(context.OnProcessedObject);

                renderer.Render(mMachine.Sprite);
            }
            finally
            {
                renderer.ClearObjectEvents();

                rd.HasKey = null;
                rd.FindReference = null;
            }

            gfx.Restore();
            string newContent = gfx.ContentStream.ToString();
            // Empty output leaves the target untouched.
            if (string.IsNullOrEmpty(newContent)) return formXObject;

            // Resources used by the drawing are merged into the target's existing Resources
            // dictionary, or set as a new one when there is none.
            if (rd.Count > 0)
            {
                if (context.resources == null) context.resources = context.target.Resolve(context.targetDict[ModelStrings.RKEY_RESOURCES]) as DictAtom;
                if (context.resources == null) context.targetDict[ModelStrings.RKEY_RESOURCES] = rd.ToAtom();
                else rd.FillAtom(context.target, context.resources);
            }

            // Bounds of what was drawn; may be null, in which case no bounding box is set unless
            // UseRectAsBBox asks for xRect.
            RefRectD? bounds = gfx.Bounds;

            // With no form to append to, the content goes into g, which is created here when the
            // target was a page or xForms.
            if (formXObject == null)
            {
                if (g == null)
                {
                    NIndirectObject xob = NIndirectObject.NewFromTypeCode(ObjectType.Graphic);
                    g = (xob.IsNull) ? null : IndirectObjectFactory.Create(xob, null) as StreamObject;
                    if (g == null) return null;
                    doc.ObjectSoup.Add(g);
                }
                formXObject = g;

                // UseRectAsBBox takes xRect as the box; otherwise the drawn bounds are used. A
                // GraphicLayer takes it through SetRect, and a form XObject takes it as a BBox
                // array of left, bottom, right, top.
                if ((importOptions & SwfImportOptions.UseRectAsBBox) != 0 || bounds != null)
                {
                    if (g is GraphicLayer gl)
                    {
                        if ((importOptions & SwfImportOptions.UseRectAsBBox) != 0) gl.SetRect(xRectDirect.Left, xRectDirect.Bottom, xRectDirect.Width, xRectDirect.Height);
                        else gl.SetRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                    }
                    else if (objectType == ObjectType.FormXObject)
                    {
                        if (g.Atom is DictAtom dict)
                        {
                            var array = new ArrayAtom();
                            if ((importOptions & SwfImportOptions.UseRectAsBBox) != 0)
                            {
                                array.Add(xRectDirect.Left); array.Add(xRectDirect.Bottom); array.Add(xRectDirect.Right); array.Add(xRectDirect.Top);
                            }
                            else
                            {
                                array.Add(bounds.X); array.Add(bounds.Y); array.Add(bounds.X + bounds.Width); array.Add(bounds.Y + bounds.Height);
                            }
                            dict[ModelStrings.KEY_BBOX] = array;
                        }
                    }
                }

                g.SetText(newContent);
            }
            else
            {
                string content = formXObject.GetText();
                if (string.IsNullOrEmpty(content)) formXObject.SetText(newContent);
                else
                {
                    // A CRLF separator is inserted unless the existing content already ends in a
                    // line break, so the last old operator and the first new one do not run
                    // together; "q" plus "Q" becomes "q\r\nQ".
                    char last = content[content.Length - 1];
                    if (last == '\n' || last == '\r') formXObject.SetText(content + newContent);
                    else
                    {
                        char[] both = new char[content.Length + 2 + newContent.Length];
                        content.CopyTo(0, both, 0, content.Length);
                        both[content.Length] = '\r'; both[content.Length + 1] = '\n';
                        newContent.CopyTo(0, both, content.Length + 2, newContent.Length);
                        formXObject.SetText(new string(both));
                    }
                }

                if ((importOptions & SwfImportOptions.UseRectAsBBox) != 0 || bounds != null)
                {
                    if (formXObject.mIndirectObject.Type == ObjectType.FormXObject)
                    {
                        if (formXObject.Atom is DictAtom dict)
                        {
                            if ((importOptions & SwfImportOptions.UseRectAsBBox) != 0)
                            {
                                bbox = new ArrayAtom();
                                bbox.Add(xRectDirect.Left); bbox.Add(xRectDirect.Bottom); bbox.Add(xRectDirect.Right); bbox.Add(xRectDirect.Top);
                            }
                            else
                            {
                                // Without UseRectAsBBox, bounds is non-null here because the
                                // enclosing test passed. An existing BBox is unioned into it so
                                // earlier content stays inside the box.
                                bbox = formXObject.Resolve(dict[ModelStrings.KEY_BBOX]) as ArrayAtom;
                                if (bbox != null)
                                {
                                    // Missing or non-numeric entries read as double.MaxValue, and
                                    // the union is skipped unless all four are real numbers.
                                    double left = bbox[0, double.MaxValue];
                                    double bottom = bbox[1, double.MaxValue];
                                    double right = bbox[2, double.MaxValue];
                                    double top = bbox[3, double.MaxValue];
                                    if (left < double.MaxValue && bottom < double.MaxValue && right < double.MaxValue && top < double.MaxValue)
                                    {
                                        // Copied first so the union does not change the graphics
                                        // object's own Bounds.
                                        bounds = new RefRectD(bounds);
                                        bounds.Union(left, bottom, right - left, top - bottom);
                                    }
                                }
                                bbox = new ArrayAtom();
                                bbox.Add(bounds.X); bbox.Add(bounds.Y); bbox.Add(bounds.X + bounds.Width); bbox.Add(bounds.Y + bounds.Height);
                            }
                            dict[ModelStrings.KEY_BBOX] = bbox;
                        }
                    }
                }
                GC.KeepAlive(formXObject);
            }

            // Only form XObjects are compressed, and only when DoNotCompressFormXObject is not
            // set.
            if ((importOptions & SwfImportOptions.DoNotCompressFormXObject) == 0)
            {
                if (formXObject.mIndirectObject.Type == ObjectType.FormXObject) formXObject.Compress();
                GC.KeepAlive(formXObject);
            }

            if (page != null)
            {
                RefAtom? ra;
                // A non-form result is a page content stream already and is referenced directly.
                if (formXObject.mIndirectObject.Type != ObjectType.FormXObject)
                {
                    ra = new RefAtom(formXObject);
                }
                else
                {
                    // A form XObject cannot sit in Contents, so a new graphic stream is made that
                    // paints the form by name with the Do operator.
                    NIndirectObject xob = NIndirectObject.NewFromTypeCode(ObjectType.Graphic);
                    g = (xob.IsNull) ? null : IndirectObjectFactory.Create(xob, null) as StreamObject;
                    if (g == null) return null;
                    doc.ObjectSoup.Add(g);

                    // The dictionary is emptied so only the new XObject entry is written, and the
                    // context is retargeted so that name and reference lookups consult the page's
                    // Resources.
                    rd.Clear();
                    context.target = page;
                    context.targetDict = (DictAtom)context.target.Atom;
                    context.resources = null;

                    PdfName name;
                    try
                    {
                        rd.HasKey = hasMethod;
                        rd.FindReference = findMethod;

                        name = rd.AddXObject(formXObject);
                    }
                    finally
                    {
                        rd.HasKey = null;
                        rd.FindReference = null;
                    }

                    if (context.resources == null) context.targetDict[ModelStrings.RKEY_RESOURCES] = rd.ToAtom();
                    else rd.FillAtom(context.target, context.resources);

                    g.SetText(name.ToString() + " Do");

                    if (g is GraphicLayer gl)
                    {
                        if ((importOptions & SwfImportOptions.UseRectAsBBox) != 0) gl.SetRect(xRectDirect.Left, xRectDirect.Bottom, xRectDirect.Width, xRectDirect.Height);
                        else if (bounds != null) gl.SetRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                    }
                    ra = new RefAtom(g);
                }
                GC.KeepAlive(formXObject);

                ArrayAtom? array = null;
                // Contents may be missing, a direct array, or a reference. A direct array is
                // appended to, and a missing entry gets a new one-item array. A referenced array
                // is cloned before appending, and a referenced single stream is wrapped with the
                // new stream in a new array.
                Atom atom = context.targetDict[ModelStrings.RKEY_CONTENTS];
                IndirectObject? xobj = page.ResolveObj(atom);
                if (xobj == null)
                {
                    array = atom as ArrayAtom;
                    if (array != null) array.Add(ra);
                    else
                    {
                        array = new ArrayAtom();
                        array.Add(ra);
                        context.targetDict.Add(ModelStrings.RKEY_CONTENTS, array);
                    }
                }
                else
                {
                    array = xobj.Atom as ArrayAtom;
                    if (array != null) array = (ArrayAtom)array.Clone();
                    else
                    {
                        array = new ArrayAtom();
                        array.Add(atom);
                    }
                    array.Add(ra);
                    context.targetDict.Add(ModelStrings.RKEY_CONTENTS, array);
                }
            }

            // Leaves the shared graphics object empty for the next call.
            gfx.ClearContent();
            return formXObject;
        }

        /// <summary>
        /// Per-call state reached by the resource dictionary and renderer through delegates. It
        /// lazily caches the target's Resources dictionary, which Render resets whenever the target
        /// changes.
        /// </summary>
        private sealed class RenderContext
        {
            public DictAtom? resources;

            public IndirectObject? target;
            public DictAtom targetDict;

            public OperationT operation;
            public ProcessingInfoT infoTemplate;

            /// <summary>
            /// Resolves Resources once, then the category sub-dictionary such as XObject or Font; a
            /// missing level means the key is not present.
            /// </summary>
            internal bool HasKey(string category, string key)
            {
                if (resources == null) { resources = target.Resolve(targetDict[ModelStrings.RKEY_RESOURCES]) as DictAtom; if (resources == null) return false; }
                DictAtom? resource = target.Resolve(resources[category]) as DictAtom;
                if (resource == null) return false;
                return resource.Contains(key);
            }

            /// <summary>
            /// Scans the category for a reference that resolves to the same object, by identity or
            /// by matching ID and generation, and returns its key so an existing name is reused;
            /// null means none was found.
            /// </summary>
            internal string? FindReference(string category, IndirectObject? obj)
            {
                if (resources == null) { resources = target.Resolve(targetDict[ModelStrings.RKEY_RESOURCES]) as DictAtom; if (resources == null) return null; }
                IndirectObject? c;
                DictAtom? resource = target.Resolve(resources[category]) as DictAtom;
                if (resource == null) return null;

                RefAtom? ra;
                foreach (var kvp in resource)
                {
                    ra = kvp.Value as RefAtom;
                    if (ra != null)
                    {
                        c = target.ResolveObj(ra);
                        if (object.ReferenceEquals(c, obj) || (c != null && c.ID == obj.ID && c.Gen == obj.Gen)) return kvp.Key;
                    }
                }
                return null;
            }

            /// <summary>
            /// Images and image masks get processing info from the operation, built from the
            /// template and the pixel size. Other source types keep the default value. Position and
            /// background are cleared before the operation's hook runs, and its returned tag is
            /// carried to the processed event.
            /// </summary>
            internal void OnProcessingObject(object sender, SwfPdfRenderer.ProcessingObjectEventArgs e)
            {
                var pii = new ProcessingInfoT();
                switch (e.SourceType)
                {
                    case SwfPdfRenderer.ProcessingSourceType.Image:
                        pii = operation.NewProcessingInfo(ProcessingSourceType.Image, infoTemplate);
                        pii.SetWidth(e.Width); pii.SetHeight(e.Height);
                        break;
                    case SwfPdfRenderer.ProcessingSourceType.ImageMask:
                        pii = operation.NewProcessingInfo(ProcessingSourceType.ImageMask, infoTemplate);
                        pii.SetWidth(e.Width); pii.SetHeight(e.Height);
                        break;
                }
                // A null info tags the object with SkipTag, so the matching processed event is not
                // forwarded.
                if (pii.IsNull) { e.Tag = default(SkipTag); return; }
                pii.SetX(null); pii.SetY(null);
                pii.SetBackgroundColor(null);
                e.Tag = operation.OnProcessingObject(null, pii);
            }

            /// <summary>
            /// Reports completion to the operation with the same tag, treating a non-null result
            /// object as success.
            /// </summary>
            internal void OnProcessedObject(object sender, SwfPdfRenderer.ProcessedObjectEventArgs e)
            {
                if (e.Tag is SkipTag) return;
                operation.OnProcessedObject(e.Object, (e.Object != null), e.Tag);
            }
        }
    }
}
