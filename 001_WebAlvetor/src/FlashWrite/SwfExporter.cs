/*
 * Converts PDF page content into SWF tags. The base ContentProcessor walks a page's content stream
 * and calls back into ProcessOperator, SetSoftMask, DoFormXObject and the state save and restore
 * overrides. These turn paths, text, clips and masks into DefineShape, DefineText and DefineSprite
 * tags written to an in-memory SwfWriter. Drawing is batched: edges gather in pendingShape and
 * glyphs in pendingText until a change of transform, alpha, clip or mask makes PlaceShape or
 * PlaceText write the tag and add a PlaceObject to the current sprite. Clips stack in pathClips
 * and become clipping tags in PlaceClip, and soft masks send content into a separate spriteInfo
 * that FlushClip places under rootInfo. PreProcess prepares a page's content stream for Export,
 * and the header and content writers then emit the file header and the buffered tags.
 */
using GraphicsState = WebAlvetor.ABCpdf14.Internal.Render.GraphicsState;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.Render;

using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
    //--------------------------------------------------------------------------
    #region Local Class SwfExporter

    internal sealed partial class SwfExporter : ContentProcessor
    {
        //--------------------------------------------------------------------------
        #region Local Class PageMetrics

        /// <summary>
        /// Provides metric information about a page and flash settings.
        /// </summary>
        public sealed class PageMetrics
        {
            /// <summary>Pixels per point.</summary>
            public int Scale;
            /// <summary>The maximum page width.</summary>
            public double MaxWidth;
            /// <summary>The maximum page height.</summary>
            public double MaxHeight;
            /// <summary>The original crop width of the current page.</summary>
            public double Width;
            /// <summary>The original crop height of the current page.</summary>
            public double Height;
            /// <summary>The original crop left edge of the current page.</summary>
            public double Left;
            /// <summary>The original crop top edge of the current page.</summary>
            public double Top;
            /// <summary>The rotation of the current page.</summary>
            public int Rotation;

            public PageMetrics()
            {
            }

            /// <summary>
            /// Picks Scale, the pixels per point used for every coordinate of the page, from the
            /// largest size gathered by IncludeSize. A side of 576 points or more caps the scale so
            /// that side spans 73728 units (73728 / 576 = 128). A small side alone can raise the
            /// scale only up to 512.
            /// </summary>
            public void UpdateScale()
            {
                // Both sides are at least 576 points, so the scale is 128: a 612 by 792 stage
                // becomes 78336 by 101376 units.
                if (MaxWidth >= 576.0 && MaxHeight >= 576.0)
                {
                    Scale = 128;
                }
                else if (MaxWidth >= 576.0)
                {
                    // Only the width is large, so the height sets the scale, capped at 512.
                    // MaxHeight 100 gives 512, and MaxHeight 300 gives (int)(73728 / 300) = 245.
                    // At exactly 144 both branches give 512.
                    Scale = (MaxHeight <= 144.0) ? 512 : (int)(73728.0 / MaxHeight);
                }
                else if (MaxHeight >= 576.0)
                {
                    // Mirror of the case above with width and height exchanged.
                    Scale = (MaxWidth <= 144.0) ? 512 : (int)(73728.0 / MaxWidth);
                }
                else if (MaxWidth > 1.0 || MaxHeight > 1.0)
                {
                    // Both sides are under 576 but one exceeds a point, so the larger side spans
                    // 73728 units: 200 by 300 gives (int)245.76 = 245.
                    Scale = (int)(73728.0 / Math.Max(MaxWidth, MaxHeight));
                }
                else
                {
                    // Sizes of at most one point, including the zeroes left by ClearMaxSize, would
                    // divide by a tiny or zero value, so the full 73728 is used.
                    Scale = 73728;
                }
            }

            /// <summary>
            /// Resets the running maximum before a new group of pages is measured with IncludeSize.
            /// </summary>
            public void ClearMaxSize()
            {
                MaxWidth = 0.0;
                MaxHeight = 0.0;
            }

            /// <summary>
            /// Stores one page's box and rotation as the current page and grows MaxWidth and
            /// MaxHeight to fit it as displayed. Pages of mixed size and rotation therefore share
            /// one stage size.
            /// </summary>
            public void IncludeSize(Page page, XRect rect)
            {
                // An explicit rect wins, then the crop box, and if that is null the media box.
                DirectRect r = (rect ?? page.CropBox ?? page.MediaBox).DirectRect;

                Width = r.Width;
                Height = r.Height;
                Left = r.Left;
                Top = r.Top;
                // The remainder keeps the sign, so -90 stays -90 here and becomes 270 after the
                // correction below; later code matches only 90, 180 and 270.
                Rotation = page.Rotation % 360;

                if (Rotation < 0)
                {
                    Rotation += 360;
                }

                double testWidth, testHeight;

                // A quarter turn swaps the sides seen on screen, so a 612 by 792 page rotated by
                // 90 counts as 792 wide and 612 high.
                switch (Rotation)
                {
                    case 90:
                    case 270:
                        testWidth = Height;
                        testHeight = Width;
                        break;
                    default:
                        testWidth = Width;
                        testHeight = Height;
                        break;
                }

                if (MaxWidth < testWidth)
                {
                    MaxWidth = testWidth;
                }

                if (MaxHeight < testHeight)
                {
                    MaxHeight = testHeight;
                }
            }

            /// <summary>
            /// Converts points to whole scaled units, rounding up. The tiny subtraction stops a
            /// product that lands just above an integer through rounding error from growing by one.
            /// At scale 128, 612 points gives 78336.
            /// </summary>
            public int GetScaledInt(double v)
            {
                return (int)Math.Ceiling(((double)Scale) * v - 2.220446049250313e-16);
            }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Class PageStream

        [StructLayout(LayoutKind.Auto)]
        public struct PageStream
        {
            /// <summary>
            /// Keeps a page with its parsed content stream and the IDisposable returned by
            /// PreProcess that backs it, plus a copy of the page's own metrics.
            /// </summary>
            public Page Page;
            public ContentStream Stream;
            public IDisposable Decompressed;

            public double Width;
            public double Height;
            public double Left;
            public double Top;
            public int Rotation;

            /// <summary>
            /// Saves only the current-page fields; MaxWidth, MaxHeight and Scale belong to the
            /// whole group and stay in PageMetrics.
            /// </summary>
            public void CopyMetrics(PageMetrics pageM)
            {
                Width = pageM.Width;
                Height = pageM.Height;
                Left = pageM.Left;
                Top = pageM.Top;
                Rotation = pageM.Rotation;
            }

            /// <summary>
            /// Puts the saved page fields back into the shared PageMetrics before this page is
            /// exported, leaving the group maximums and scale as they are.
            /// </summary>
            public void CopyMetricsTo(PageMetrics pageM)
            {
                pageM.Width = Width;
                pageM.Height = Height;
                pageM.Left = Left;
                pageM.Top = Top;
                pageM.Rotation = Rotation;
            }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Class SpriteInfo

        public sealed class SpriteInfo
        {
            /// <summary>
            /// Sprite under construction: place tags are appended to Sprite and counted in Depth,
            /// so each new tag takes the next display depth.
            /// </summary>
            public readonly DefineSprite Sprite;
            /// <summary>
            /// Number of place tags since the last Clear. WriteTo passes it to the sprite writer,
            /// and FlushClip clamps clip depths to it.
            /// </summary>
            public ushort Depth;

            public SpriteInfo()
            {
                Sprite = new DefineSprite();
            }

            /// <summary>
            /// Empties the sprite so the same instance can gather content again after it has been
            /// written, as PlaceVisual and FlushDynamicDelayed do.
            /// </summary>
            public void Clear()
            {
                Sprite.Clear();
                Depth = 0;
            }

            public void AddPlaceTag(PlaceObjectTag tag)
            {
                Sprite.AddTag(tag);
                ++Depth;
            }

            /// <summary>
            /// Writes the gathered tags as a sprite definition with the given id. Callers follow it
            /// with WriteDefineSprite, which may swap the id for an identical earlier sprite.
            /// </summary>
            public VisualId WriteTo(SwfWriter writer, ushort characterId)
            {
                return Sprite.WriteTo(writer, characterId, Depth);
            }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Struct ActionCache

        [StructLayout(LayoutKind.Auto)]
        internal struct ActionCache
        {
            /// <summary>
            /// Action objects created once and added by reference wherever frame actions need a
            /// stop, pop, variable read, call or array step.
            /// </summary>
            public readonly SwfStopAction StopAction;
            public readonly SwfPopAction PopAction;
            public readonly SwfGetVariableAction GetVarAction;
            public readonly SwfCallFunctionAction CallFuncAction;
            public readonly SwfInitArrayAction InitArrayAction;
            public readonly SwfGetMemberAction GetMemberAction;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private SwfSetMemberAction setMemberAction;
            public readonly SwfCallMethodAction CallMethodAction;

            /// <summary>
            /// The bool argument is not read. Calling this constructor is what creates the action
            /// instances, since default(ActionCache) leaves every field null.
            /// </summary>
            public ActionCache(bool dummy)
            {
                StopAction = new SwfStopAction();
                PopAction = new SwfPopAction();
                GetVarAction = new SwfGetVariableAction();
                CallFuncAction = new SwfCallFunctionAction();
                InitArrayAction = new SwfInitArrayAction();
                GetMemberAction = new SwfGetMemberAction();
                setMemberAction = null;
                CallMethodAction = new SwfCallMethodAction();
            }

            /// <summary>
            /// Created on first use. Because ActionCache is a struct, the new instance stays only
            /// in the copy the getter runs on, which is why the exporter hands its actions field
            /// over by ref, as in SetMask and CallFunction.
            /// </summary>
            public SwfSetMemberAction SetMemberAction
            {
                get
                {
                    if (setMemberAction == null)
                    {
                        setMemberAction = new SwfSetMemberAction();
                    }
                    return setMemberAction;
                }
            }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Class BaseConverter

        private abstract partial class BaseConverter
        {
            /// <summary>
            /// Page scale in pixels per point and the scaled crop origin, set once per page in
            /// Export.
            /// </summary>
            protected int scale;
            protected double offsetX;
            protected double offsetY;

            /// <summary>
            /// The abstract members map PDF user-space values to SWF units. Export builds a
            /// DefaultConverter for shape geometry and a RoundingConverter for text matrices and
            /// text positions, both with the same scale and offsets.
            /// </summary>
            public abstract void FlashSnap(MatrixD matrix);
            public abstract MatrixD FlashSnap(MatrixD matrix, ref ShapeTransform transform);
            public abstract PointD FlashSnap(double x, double y);
            public abstract double FlashSnapX(double x);
            public abstract double FlashSnapY(double y);
            public abstract double FlashX(double x);
            public abstract double FlashY(double y);

            protected BaseConverter(int scale, double offsetX, double offsetY)
            {
                this.scale = scale;
                this.offsetX = offsetX;
                this.offsetY = offsetY;
            }
        }

        private sealed partial class RoundingConverter : BaseConverter
        {
            public RoundingConverter(int scale, double offsetX, double offsetY)
                : base(scale, offsetX, offsetY)
            {
            }
        }

        private sealed partial class DefaultConverter : BaseConverter
        {
            public DefaultConverter(int scale, double offsetX, double offsetY)
                : base(scale, offsetX, offsetY)
            {
            }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Class PathClip

        private sealed class PathClip
        {
            /// <summary>
            /// Transform in effect when the clip was recorded. AppendPathClip passes it to
            /// IsContainedIn when testing whether an older clip makes a new one redundant.
            /// </summary>
            public MatrixD GlobalTransform;
            /// <summary>
            /// Path-space transform used when PlaceClip turns the path into a filled mask shape.
            /// </summary>
            public MatrixD Transform;
            /// <summary>
            /// Clip outline. Text clips from FlushTextClip leave it null and arrive with MaskTagId
            /// already set instead.
            /// </summary>
            public GraphicsPath Path;
            /// <summary>
            /// Id of the written mask shape or text sprite. An Id of zero or less means PlaceClip
            /// still has to build a shape from Path.
            /// </summary>
            public VisualId MaskTagId;
            public SwfMatrix MaskShapeMatrix;
            /// <summary>
            /// Set once PlaceClip has handled the clip. Non-null marks it as placed, even when it
            /// is an empty tag that was never added to a sprite.
            /// </summary>
            public PlaceObjectTag MaskTag;
            /// <summary>
            /// Sprite that received the mask tag. FlushClip lowers the tag's ClipDepth to this
            /// sprite's Depth when the clip ends.
            /// </summary>
            public SpriteInfo MaskSprite;

            public PathClip()
            {
            }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Struct BitmapKey

        [StructLayout(LayoutKind.Auto)]
        private struct BitmapKey
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public nint Handle;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public BitmapVariant Variant;

            public BitmapKey(nint handle)
            {
                Handle = handle;
                Variant = default(BitmapVariant);
            }

            public sealed class KeyComparer : IComparer<BitmapKey>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public readonly IntPtrComparer HandleComparer;

                public KeyComparer(IntPtrComparer handleComparer)
                {
                    HandleComparer = handleComparer;
                }

                /// <summary>
                /// Orders keys by handle, then bounds (a null bound sorts before any rectangle),
                /// then X, Y, Width and Height, then ScaleX and ScaleY. One handle can therefore be
                /// stored once per distinct variant.
                /// </summary>
                public int Compare(BitmapKey x, BitmapKey y)
                {
                    int result = HandleComparer.Compare(x.Handle, y.Handle);
                    if (result != 0)
                    {
                        return result;
                    }

                    RefRectD boundsX = x.Variant.Bounds;
                    RefRectD boundsY = y.Variant.Bounds;
                    if (boundsX == null)
                    {
                        return (boundsY != null) ? -1 : 0;
                    }

                    if (boundsY == null)
                    {
                        return 1;
                    }

                    // Comparer<double>.Default puts NaN below every number, so the order stays
                    // total even with NaN fields.
                    Comparer<double> comparer = Comparer<double>.Default;
                    // The same RefRectD instance is equal to itself, so the field checks are
                    // skipped and the scales decide.
                    if (!ReferenceEquals(boundsX, boundsY))
                    {
                        result = comparer.Compare(boundsX.X, boundsY.X);
                        if (result != 0)
                        {
                            return result;
                        }

                        result = comparer.Compare(boundsX.Y, boundsY.Y);
                        if (result != 0)
                        {
                            return result;
                        }

                        result = comparer.Compare(boundsX.Width, boundsY.Width);
                        if (result != 0)
                        {
                            return result;
                        }

                        result = comparer.Compare(boundsX.Height, boundsY.Height);
                        if (result != 0)
                        {
                            return result;
                        }
                    }

                    result = comparer.Compare(x.Variant.ScaleX, y.Variant.ScaleX);
                    if (result != 0)
                    {
                        return result;
                    }

                    return comparer.Compare(x.Variant.ScaleY, y.Variant.ScaleY);
                }
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct BitmapVariant
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double ScaleX;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double ScaleY;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public RefRectD Bounds;

            public BitmapVariant(double scaleX, double scaleY, RefRectD bounds)
            {
                ScaleX = scaleX;
                ScaleY = scaleY;
                Bounds = bounds;
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct BitmapInfo
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ushort Width;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ushort Height;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool Rgb;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DefineBitsId BitsId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double X;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double Y;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double ScaleX;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double ScaleY;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double SourceWidth;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double SourceHeight;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public List<BitmapVariant> Variants;
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Local Struct GetPathAlgorithmData

        [StructLayout(LayoutKind.Auto)]
        private struct GetPathAlgorithmData
        {
            /// <summary>
            /// Colour, or a bitmap rendered by RenderPattern, for the stroke. When Bitmap is zero,
            /// StrokeGetPath first looks for a matching solid line style.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public PaintData StrokePaint;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public PaintData FillPaint;
            /// <summary>
            /// Style ids in Shape for the current run of edges. Zero means none has been picked
            /// yet, so ApplyMove asks for one.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int LineStyleId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int FillStyleId;
            /// <summary>
            /// Start of the current subpath in PDF space. AddMove closes fills back to this point.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public PointD LastDownPoint;
            /// <summary>
            /// Transform the shape's edges were built under. ApplyMove places the shape when the
            /// transform changes.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public MatrixD Matrix;
            /// <summary>
            /// Alpha the shape was started with. ApplyMove compares it with the alpha requested for
            /// new edges.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double Alpha;
            /// <summary>
            /// Shape receiving edges: pendingShape for normal drawing, or a separate shape for
            /// clips and image masks.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DefineShape Shape;

            /// <summary>
            /// Starts with no styles, shape or matrix. Callers must set Matrix and Shape before
            /// ApplyPath, because ApplyMove reads data.Matrix.IsIdentity and data.Shape.
            /// </summary>
            public GetPathAlgorithmData(double alpha)
            {
                StrokePaint = default(PaintData);
                FillPaint = default(PaintData);
                LineStyleId = 0;
                FillStyleId = 0;
                LastDownPoint = default(PointD);
                Matrix = null;
                Alpha = alpha;
                Shape = null;
            }

            /// <summary>
            /// Fill or stroke paint: a solid Color, or a bitmap from RenderPattern with its pixel
            /// size, stride, alpha plane, placement X and Y and scale in points per pixel.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            public struct PaintData
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public Argb Color;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public double X;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public double Y;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public double ScaleX;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public double ScaleY;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public int PixelWidth;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public int PixelHeight;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsOpaque;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public nint Bitmap;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public nint AlphaBitmap;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public int Stride;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool HasAlpha;
            }
        }

        /// <summary>
        /// Style callback given to ApplyPath. It adds or finds a fill style in data.Shape, stores
        /// the id in data and returns it, as SolidGetPath does.
        /// </summary>
        private delegate Int32 GetPathAlgorithm(ref GetPathAlgorithmData data);

        #endregion

        //--------------------------------------------------------------------------
        #region Local Classes for masks and forms

        private sealed partial class FormObjectInfo : FormXObjectUserData
        {
            /// <summary>
            /// Content of a form used as an Alpha or Luminosity soft mask, filled by DoFormXObject.
            /// CheckSoftMaskPlace writes it as a sprite on first use, then drops it in favour of
            /// the stored sprite id.
            /// </summary>
            public SpriteInfo MaskInfo;
            /// <summary>
            /// Stored form result, copied from the form caches when the form had already been
            /// rendered.
            /// </summary>
            public SimpleForm Simple;

            public FormObjectInfo()
            {
            }
        }

        /// <summary>
        /// Image mask used as a soft mask. MaskId is the bitmap definition; SetSoftMask builds a
        /// one-shape sprite over it and keeps it in CachedSprite until CheckSoftMaskPlace writes it
        /// and keeps SpriteId instead.
        /// </summary>
        private sealed class MaskClip
        {
            /// <summary>
            /// Bitmap size in pixels. SetSoftMask fills the rectangle 0..MaskWidth by 0..MaskHeight
            /// with it.
            /// </summary>
            public ushort MaskWidth;
            public ushort MaskHeight;
            /// <summary>
            /// Picks smoothed bitmap filling when ImageDisplaySmoothing is neither Alias nor
            /// AntiAlias.
            /// </summary>
            public bool Rgb;
            public DefineBitsId MaskId;
            public SpriteInfo CachedSprite;
            public VisualId SpriteId;

            public MaskClip()
            {
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct ImageMaskPair
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool HasMask;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool HasSoftMask;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public MaskClip Mask;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public MaskClip SoftMask;
        }

        /// <summary>
        /// Result of rendering a form once, kept by object ID. SpriteId zero means nothing was
        /// placed from it. The flags record transparency and DCT-encoded images met inside, so
        /// later uses can set the outer flags without rendering again.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct SimpleForm
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool HasTransparency;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool HasDCTDecode;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public VisualId SpriteId;
        }

        #endregion

        //--------------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SwfGlyphProcessor gp;

        /// <summary>
        /// Native colour pipeline used by GetStrokeSwfColor and GetFillSwfColor. It is created in
        /// the constructor and deleted in Dispose.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NColorPipeMap pipe;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, ImageMaskPair> imageMasks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, ImageMaskPair> luminosityImageMasks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, MaskClip> maskClips;
        /// <summary>
        /// Bitmap definitions keyed by native handle and variant, ordered by BitmapKey.KeyComparer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<BitmapKey, BitmapInfo> bitmaps;
        /// <summary>
        /// Forms already rendered, by object ID. Forms rendered as Luminosity masks use the
        /// separate cache below, because luminosityMask changes colour conversion and pattern
        /// rendering.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, SimpleForm> simpleFormXObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, SimpleForm> simpleLuminosityXObjects;
        /// <summary>
        /// Soft-mask results by unwrapped atom handle. A null value records that the mask could not
        /// become a sprite, so SetSoftMask falls back to the root sprite without trying again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<nint, FormObjectInfo> formInfos;

        /// <summary>
        /// In-memory output of every tag for this exporter; WriteContentTo copies it into the final
        /// writer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SwfWriter writer;
        /// <summary>
        /// Sum of CompressedByteCount over definitions kept after duplicate removal; rolled-back
        /// duplicates are not counted.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int64 compressedByteCount;

        /// <summary>
        /// Definitions already written, bucketed by tag length so a new tag is compared byte for
        /// byte only with earlier tags of the same length.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<uint, List<DefineBitsId>> defineBitsToWrite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<uint, List<VisualId>> defineSpritesToWrite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<uint, List<VisualId>> defineShapesToWrite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<uint, List<VisualId>> defineTextsToWrite;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RasterSmoothing displaySmoothing;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 jpegQuality;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean reencodeJpeg;

        /// <summary>
        /// Last character id handed out. Writers pre-increment it, and the duplicate check
        /// decrements it again when it discards a tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private UInt16 characterId;
        /// <summary>
        /// Frames added by ExportRootSprite; added to the header frame count.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 frameCount;

        /// <summary>
        /// Scale of the current page, copied from PageMetrics.Scale in Export.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 pixelsPerPoint;
        /// <summary>
        /// Page size in scaled units, rounded up by GetScaledInt.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 pageWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 pageHeight;

        /// <summary>
        /// Converter for shape coordinates and matrices of the current page, replaced in Export.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BaseConverter baseConverter;
        /// <summary>
        /// Converter for text matrices and text positions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BaseConverter clipConverter;

        /// <summary>
        /// SWF position of the PDF origin, set in Export and used by AppendPathClip as the starting
        /// point of clip paths.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PointD queuedLastDownPoint;
        /// <summary>
        /// Pairs of snapped points (subpath end, subpath start) for fill-and-stroke subpaths whose
        /// closing fill edge is deferred. AddLastShapePoint adds each pair with line style zero, so
        /// the stroke does not draw that edge.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PointD> pendingShapePoints;
        /// <summary>
        /// Fill style the deferred closing edges belong to.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 pendingShapeStyleId;

        /// <summary>
        /// Scratch buffer of 32 doubles handed to colour conversion.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] tempFloats;

        /// <summary>
        /// Stack of active clips. GraphicsStateForSwf.ClipCount records its height at each save, so
        /// a restore can drop the entries added since.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PathClip> pathClips;

        /// <summary>
        /// Records whether transparency was met. DoFormXObject saves and clears it around a form,
        /// stores the form's own value, then merges it into the outer value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean encounteredTransparency;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean encounteredDCTDecodeFilter;
        /// <summary>
        /// True while a form is rendered as a Luminosity soft mask. It selects the luminosity form
        /// cache and is passed to colour conversion and pattern rendering.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean luminosityMask;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Page page;
        /// <summary>
        /// Sprite receiving new content: rootInfo normally, and a separate sprite while a
        /// transparent soft mask is active.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpriteInfo spriteInfo;
        /// <summary>
        /// Top sprite of the page, or of the form being rendered. DoFormXObject swaps it out and
        /// restores it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpriteInfo rootInfo;
        /// <summary>
        /// Counter for generated mask names, reset for each form.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 placeMaskId;
        /// <summary>
        /// Shape edges gather here until PlaceShape. pendingShapeMatrix and pendingShapeAlpha hold
        /// the transform and alpha of its contents.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DefineShape pendingShape;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixD pendingShapeMatrix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Double pendingShapeAlpha;
        /// <summary>
        /// When set, PlaceShape places the shape with bitmap caching forced on.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean pendingShapeForClip;
        /// <summary>
        /// Text gathered until PlaceText. pendingTextIsClip marks that it also belongs to a text
        /// clip.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DefineText pendingText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean pendingTextIsClip;
        /// <summary>
        /// Makes the next FlushTextClip do nothing once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean skipTextClip;
        /// <summary>
        /// Clip-only text, and the ids of written clip texts waiting for FlushTextClip to combine
        /// them into one clip.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DefineText pendingClipText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<VisualId> pendingClipTextIds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ActionCache actions;

        #region Properties

        /// <summary>
        /// Bytes written so far to the internal buffer.
        /// </summary>
        public Int64 Position
        {
            get
            {
                return writer.Position;
            }
        }

        /// <summary>
        /// Compressed size of the unique definitions written so far.
        /// </summary>
        public Int64 CompressedByteCount
        {
            get
            {
                return compressedByteCount;
            }
        }

        public RasterSmoothing ImageDisplaySmoothing
        {
            get
            {
                return displaySmoothing;
            }
            set
            {
                displaySmoothing = value;
            }
        }

        public Int32 JpegQuality
        {
            get
            {
                return jpegQuality;
            }
            set
            {
                jpegQuality = value;
            }
        }

        public Boolean ReencodeJpeg
        {
            get
            {
                return reencodeJpeg;
            }
            set
            {
                reencodeJpeg = value;
            }
        }

        public UInt16 CharacterId
        {
            get
            {
                return characterId;
            }
            set
            {
                characterId = value;
            }
        }

        public Page Page
        {
            get
            {
                return page;
            }
        }

        public Int32 FrameCount
        {
            get
            {
                return frameCount;
            }
        }

        public SwfStopAction StopAction
        {
            get
            {
                return actions.StopAction;
            }
        }

        #endregion

        /// <summary>
        /// The cast holds because the base processor is constructed with a GraphicsStateForSwf, and
        /// Export resets it with a new one.
        /// </summary>
        private GraphicsStateForSwf CurrentGraphicsState()
        {
            return (GraphicsStateForSwf)GraphicsState;
        }

        private GraphicsStateForSwf GetPreviousGraphicsState()
        {
            return (GraphicsStateForSwf)PreviousGraphicsState;
        }

        private GraphicsStateForSwf ContentGraphicsState()
        {
            return (GraphicsStateForSwf)ContentStartGraphicsState;
        }

        /// <summary>
        /// Converts the current stroke colour to ARGB using the page, the colour pipeline, the
        /// luminosity mode and the scratch buffer. The Boolean from the state is returned through
        /// XUtils.KeepAlive together with this exporter.
        /// </summary>
        private Boolean GetStrokeSwfColor(out Argb argb)
        {
            GraphicsStateForSwf.ColorData pipeData = new GraphicsStateForSwf.ColorData(page, pipe, luminosityMask, tempFloats);
            return XUtils.KeepAlive(this, CurrentGraphicsState().GetStrokeSwfColor(ref pipeData, out argb));
        }

        private Boolean GetFillSwfColor(out Argb argb)
        {
            GraphicsStateForSwf.ColorData pipeData = new GraphicsStateForSwf.ColorData(page, pipe, luminosityMask, tempFloats);
            return XUtils.KeepAlive(this, CurrentGraphicsState().GetFillSwfColor(ref pipeData, out argb));
        }

        /// <summary>
        /// jpegQuality stays at -1 unless JpegQuality has been set.
        /// </summary>
        private DefineBits CreateDefineBits()
        {
            return new DefineBits() { JpegQuality = jpegQuality };
        }

        /// <summary>
        /// Chooses which operators and graphics-state fields the base processor reports, then
        /// creates the caches and an in-memory SwfWriter. The root sprite starts as the current
        /// sprite. Throws when the colour pipeline cannot be created.
        /// </summary>
        public SwfExporter(Page page)
            : base(new GraphicsStateForSwf())
        {
            ContentParameters = ContentParameters.Path |
                                ContentParameters.FormXObject |
                                ContentParameters.Image |
                                ContentParameters.InlineImage |
                                ContentParameters.Text;

            GSParameters = GSParameters.Transform |
                           GSParameters.Line |
                           GSParameters.Dash |
                           GSParameters.RenderingIntent |
                           GSParameters.Font |
                           GSParameters.TextTransform |
                           GSParameters.BlendMode |
                           GSParameters.Transparency;

            this.Resources = new PageResourceResolver(page);
            this.page = page;

            gp = new SwfGlyphProcessor(page);

            pipe = NColorPipeMap.New();
            if (pipe.IsNull)
            {
                throw PDFException.Create(am.bkj(1512701064) /* "Failed to create a color pipeline" */);
            }

            imageMasks = new SortedDictionary<int, ImageMaskPair>();
            luminosityImageMasks = new SortedDictionary<int, ImageMaskPair>();
            maskClips = new SortedDictionary<int, MaskClip>();
            // One comparer instance orders both dictionaries keyed by native handles.
            var idComparer = IntPtrComparer.NewInstance();
            bitmaps = new SortedDictionary<BitmapKey, BitmapInfo>(new BitmapKey.KeyComparer(idComparer));
            simpleFormXObjects = new SortedDictionary<int, SimpleForm>();
            simpleLuminosityXObjects = new SortedDictionary<int, SimpleForm>();
            formInfos = new SortedDictionary<nint, FormObjectInfo>(idComparer);

            writer = new SwfWriter(new MemoryStream());

            jpegQuality = -1;
            pendingShapePoints = new List<PointD>();
            tempFloats = new double[32];
            pathClips = new List<PathClip>();

            spriteInfo = rootInfo = new SpriteInfo();
            pendingShape = new DefineShape();
            pendingText = new DefineText();
            pendingClipText = new DefineText();
            pendingClipTextIds = new List<VisualId>();
            actions = new ActionCache(false);
        }

        /// <summary>
        /// The glyph processor is disposed only on an explicit dispose. The native pipe is deleted
        /// on either path and replaced with a null handle, so a second call skips it.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && gp != null)
            {
                gp.Dispose();
            }

            if (!pipe.IsNull)
            {
                pipe.Delete();
                pipe = new NColorPipeMap();
            }

            base.Dispose(disposing);
        }

        protected override Page GetPage()
        {
            return page;
        }

        public void Flush()
        {
            writer.Flush();
        }

        /// <summary>
        /// Writes visualInfo as a sprite with a new id and lets WriteDefineSprite swap in an
        /// identical earlier sprite. It then empties visualInfo for reuse and places the result in
        /// parentInfo at its next depth, with matrix m and no colour change.
        /// </summary>
        private PlaceObjectTag PlaceVisual(SpriteInfo parentInfo, SpriteInfo visualInfo, ref SwfMatrix m)
        {
            VisualId id = visualInfo.WriteTo(writer, ++characterId);

            WriteDefineSprite(ref defineSpritesToWrite, ref id);
            visualInfo.Clear();

            PlaceObjectTag tag = new PlaceObjectTag();
            tag.CharacterId = id;
            tag.Matrix = m;
            tag.SetColorTransformToIdentity();
            parentInfo.AddPlaceTag(tag);

            return tag;
        }

        /// <summary>
        /// Establishes a clipping environment if necessary.
        /// </summary>
        public void PlaceClip()
        {
            PlaceClip(true);
        }

        /// <summary>
        /// Turns clips that are not yet placed into clipping tags in the current sprite. With
        /// placeLastClip false, the top clip is left out. Clips at or below the count saved at
        /// content start belong to an outer state and are not placed here.
        /// </summary>
        public void PlaceClip(Boolean placeLastClip)
        {
            PathClip p;
            Int32 i, n;
            DefineShape solid;
            Int32 clipCount = ContentGraphicsState().ClipCount;

            if (placeLastClip)
            {
                n = pathClips.Count;
            }
            else
            {
                n = pathClips.Count - 1;
            }

            // Nothing to place when no candidate is above the saved count, or the top candidate
            // already has a tag; the soft mask is still placed.
            if (n <= clipCount || pathClips[n - 1].MaskTag != null)
            {
                CheckSoftMaskPlace();
                return;
            }

            // Walks down to the first unplaced clip after the last placed one, but not below
            // clipCount. With clipCount 1 and four clips where clip 1 is placed, i goes 3, 2, 1,
            // finds clip 1's tag and stops at 2, so clips 2 and 3 are placed.
            i = n;
            do
            {
                --i;
                if (pathClips[i].MaskTag != null)
                {
                    ++i;
                    break;
                }
            }
            while (i > clipCount);

            PointD lastDownPoint;
            MatrixD matrix;
            Double alpha;
            GetPathAlgorithm getPath;

            lastDownPoint = new PointD();
            solid = null;
            getPath = null;

            for (; i < n; ++i)
            {
                p = pathClips[i];
                // Path clips need a filled shape built from the path, with ClipGetPath as the
                // style callback. Text clips already have MaskTagId and skip this. One DefineShape
                // is reused and cleared between clips.
                if (p.MaskTagId.Id <= 0)
                {
                    if (solid == null)
                    {
                        solid = new DefineShape();
                        getPath = ClipGetPath;
                    }
                    else
                    {
                        solid.Clear();
                    }

                    GetPathAlgorithmData data = new GetPathAlgorithmData(1.0);

                    matrix = p.Transform;
                    data.Matrix = matrix;
                    data.Shape = solid;
                    alpha = 1.0;
                    // Alpha is fixed at one because only the clip's outline matters.
                    ApplyPath(PaintType.Fill, p.Path, ref lastDownPoint, false, ref data, ref matrix, ref alpha, getPath);

                    if (!solid.IsEmpty)
                    {
                        p.MaskTagId = AutoFlushTag(solid, matrix, out p.MaskShapeMatrix);
                    }
                }

                // An empty path gives no shape. An empty PlaceObjectTag still marks the clip as
                // handled so it is not retried, though it joins no sprite.
                if (p.MaskTagId.Id <= 0)
                {
                    p.MaskTag = new PlaceObjectTag();
                }
                else
                {
                    // ClipDepth 65535 makes the clip cover everything placed above it. FlushClip
                    // later lowers it to the sprite's depth when the clip scope ends.
                    p.MaskTag = PlaceTag(p.MaskTagId, 1.0, false, true, ref p.MaskShapeMatrix);
                    p.MaskTag.ClipDepth = 65535;
                    p.MaskSprite = spriteInfo;
                }
            }

            CheckSoftMaskPlace();
        }

        /// <summary>
        /// Ends the current masked sprite. When content is going to a separate sprite, it writes
        /// pending shape and text and places that sprite under rootInfo with an identity matrix. It
        /// does nothing when spriteInfo is the root or the sprite is empty.
        /// </summary>
        private void FlushClip()
        {
            PlaceObjectTag tag;
            GraphicsStateForSwf g;

            if (rootInfo == spriteInfo)
            {
                return;
            }

            PlaceShape();
            PlaceText();

            if (spriteInfo.Sprite.Count <= 0)
            {
                return;
            }

            CheckSoftMaskPlace();
            SwfMatrix m = new SwfMatrix();
            m.SetIdentity();
            tag = PlaceVisual(rootInfo, spriteInfo, ref m);

            g = CurrentGraphicsState();

            // With a transparent, named soft mask, the mask tag stops clipping (ClipDepth 0). The
            // content sprite instead gets a generated name and bitmap caching, and a frame action
            // on the root links it to the mask's name.
            if (g.SoftMaskIsTransparent && g.SoftMaskPlaceTag != null && g.SoftMaskPlaceTag.Name != null)
            {
                g.SoftMaskPlaceTag.ClipDepth = 0;
                tag.CacheAsBitmap = true;
                tag.Name = (am.bkj(1512701027) /* "_mask" */) + (++placeMaskId).ToString();
                rootInfo.Sprite.FrameDoAction.SetMask(ref actions, tag.Name, g.SoftMaskPlaceTag.Name);
            }
        }

        /// <summary>
        /// Places the current soft mask on the root sprite once per graphics state; a non-null
        /// SoftMaskPlaceTag means it is already placed.
        /// </summary>
        private void CheckSoftMaskPlace()
        {
            GraphicsStateForSwf g;

            g = CurrentGraphicsState();

            if (g.SoftMaskPlaceTag != null)
            {
                return;
            }

            FormObjectInfo info;
            MaskClip mc;
            VisualId maskId;
            MatrixD matrix;
            Boolean transparent;

            if (g.SoftMask is DictAtom a)
            {
                if (!formInfos.TryGetValue(a.UnwrappedAtom, out info) || info == null)
                {
                    return;
                }

                // A form mask is usable only if it has gathered content or a sprite already
                // written.
                if (info.MaskInfo == null && info.GetSpriteId().Id <= 0)
                {
                    return;
                }

                if (info.GetSpriteId().Id > 0)
                {
                    maskId = info.GetSpriteId();
                }
                else
                {
                    // On first use the gathered mask content is written as a sprite and only the
                    // id is kept, so later states with the same mask reuse one definition.
                    maskId = info.MaskInfo.WriteTo(writer, ++characterId);
                    WriteDefineSprite(ref defineSpritesToWrite, ref maskId);
                    info.SetSpriteId(maskId);
                    info.MaskInfo = null;
                }

                matrix = info.Matrix;
                transparent = info.GetHasTransparency();
            }
            else
            {
                // Otherwise the mask may be an image MaskClip, handled the same way through
                // CachedSprite and SpriteId. Such masks count as transparent and have no matrix of
                // their own.
                mc = g.SoftMask as MaskClip;
                if (mc == null || (mc.CachedSprite == null && mc.SpriteId.Id <= 0))
                {
                    return;
                }

                if (mc.SpriteId.Id > 0)
                {
                    maskId = mc.SpriteId;
                }
                else
                {
                    maskId = mc.CachedSprite.WriteTo(writer, ++characterId);
                    WriteDefineSprite(ref defineSpritesToWrite, ref maskId);
                    mc.SpriteId = maskId;
                    mc.CachedSprite = null;
                }

                matrix = null;
                transparent = true;
            }

            if (g.SoftMaskTransform != null)
            {
                // The state's soft-mask transform comes first, combined with the form's own Matrix
                // when there is one.
                matrix = (matrix == null) ? g.SoftMaskTransform : new MatrixD(g.SoftMaskTransform, matrix);
            }

            SwfMatrix m;
            baseConverter.TransformMatrix(matrix, out m);
            // Added to rootInfo, not spriteInfo, so the mask sits beside the content sprite that
            // FlushClip places later.
            g.SoftMaskPlaceTag = PlaceTag(maskId, 1.0, transparent, false, ref m);
            g.SoftMaskIsTransparent = transparent;
            // Covers everything above it until ForceRestoreState or SetSoftMask lowers it to the
            // root's depth. A transparent mask also gets a generated name for the SetMask action
            // in FlushClip.
            g.SoftMaskPlaceTag.ClipDepth = 65535;

            if (g.SoftMaskIsTransparent)
            {
                g.SoftMaskPlaceTag.Name = (am.bkj(1512701027) /* "_mask" */) + (++placeMaskId).ToString();
            }
        }

        public void PlaceShape()
        {
            SwfMatrix m;
            PlaceShape(true, out m);
        }

        /// <summary>
        /// Writes pendingShape and places it in the current sprite, returning its id and placement
        /// matrix. Pending clips are placed first so their tags sit below the shape, and deferred
        /// closing edges are added before writing. An empty shape returns a default id and leaves
        /// clip state untouched.
        /// </summary>
        private VisualId PlaceShape(Boolean forClip, out SwfMatrix outMatrix)
        {
            if (pendingShape.IsEmpty)
            {
                outMatrix = new SwfMatrix();
                return new VisualId();
            }

            PlaceClip(forClip);
            AddLastShapePoint();
            VisualId id = AutoFlushTag(pendingShape, pendingShapeMatrix, out outMatrix);
            if (pendingShapeForClip)
            {
                PlaceTag(id, pendingShapeAlpha, true, true, ref outMatrix);
            }
            else
            {
                PlaceTag(id, pendingShapeAlpha, ref outMatrix);
            }

            pendingShape.Clear();
            pendingShapeForClip = false;
            return id;
        }

        /// <summary>
        /// Writes a shape with the next id, lets WriteDefineSprite drop it if an identical shape
        /// exists, and combines the PDF matrix with the shape's own ShapeTransform into the
        /// placement matrix.
        /// </summary>
        private VisualId AutoFlushTag(DefineShape shape, MatrixD matrix, out SwfMatrix outMatrix)
        {
            VisualId id = shape.WriteTo(writer, ++characterId, out ShapeTransform t);
            WriteDefineSprite(ref defineShapesToWrite, ref id);

            baseConverter.TransformShape(matrix, ref t, out outMatrix);

            return id;
        }

        /// <summary>
        /// Takes bitmap caching from the state's transparency flag and adds the tag to the content
        /// sprite.
        /// </summary>
        private PlaceObjectTag PlaceTag(VisualId id, Double alpha, ref SwfMatrix m)
        {
            return PlaceTag(id, alpha, CurrentGraphicsState().SoftMaskIsTransparent, true, ref m);
        }

        /// <summary>
        /// An alpha below one becomes a colour transform that scales alpha only. With forContent
        /// false the tag goes to the root sprite, where soft-mask tags live.
        /// </summary>
        private PlaceObjectTag PlaceTag(VisualId id, Double alpha, Boolean cacheAsBitmap, Boolean forContent, ref SwfMatrix m)
        {
            PlaceObjectTag tag = new PlaceObjectTag();
            tag.CacheAsBitmap = cacheAsBitmap;
            tag.CharacterId = id;
            tag.Matrix = m;
            if (alpha < 1.0)
            {
                tag.SetColorTransform(1.0, 1.0, 1.0, alpha, 0, 0, 0, 0);
            }
            else
            {
                tag.SetColorTransformToIdentity();
            }

            if (forContent)
            {
                spriteInfo.AddPlaceTag(tag);
            }
            else
            {
                rootInfo.AddPlaceTag(tag);
            }

            return tag;
        }

        /// <summary>
        /// Adds the deferred closing edge of each fill-and-stroke subpath: an edge to the start
        /// point, then EndPath with line style zero, so the edge is filled but not stroked. An odd
        /// trailing point is skipped, and the list is cleared.
        /// </summary>
        private void AddLastShapePoint()
        {
            if (pendingShapePoints.Count <= 0)
            {
                return;
            }

            for (Int32 i = 0; i + 1 < pendingShapePoints.Count; i += 2)
            {
                pendingShape.AddEdge().EndPoint = pendingShapePoints[i + 1];
                pendingShape.EndPath(pendingShapeStyleId, 0, 0, pendingShapePoints[i]);
            }

            pendingShapePoints.Clear();
            pendingShapeStyleId = 0;
        }

        public void PlaceText()
        {
            // Output any pending text.

            if (pendingText.IsEmpty)
            {
                pendingTextIsClip = false;
                return;
            }

            // Clips are placed first so they sit below the text.
            PlaceClip();

            DefineText clippedText = pendingText;
            VisualId id = clippedText.WriteTo(writer, ++characterId);
            WriteDefineSprite(ref defineTextsToWrite, ref id);

            SwfMatrix m = new SwfMatrix();
            m.SetIdentity();
            // Placed with an identity matrix, because the text's own matrix, snapped by the
            // rounding converter, already carries its position.
            PlaceTag(id, 1.0, ref m);

            // Text drawn while clip mode is on is also recorded as a clip id for FlushTextClip.
            if (pendingTextIsClip)
            {
                pendingTextIsClip = false;
                pendingClipTextIds.Add(id);
            }

            pendingText.Clear(true);
        }

        /// <summary>
        /// Writes clip-only text as a definition without placing it; its id waits in
        /// pendingClipTextIds for FlushTextClip.
        /// </summary>
        public void AddClipText()
        {
            // Packages text as a clip

            if (pendingClipText.IsEmpty)
            {
                return;
            }

            DefineText clippedText = pendingClipText;
            VisualId id = clippedText.WriteTo(writer, ++characterId);
            WriteDefineSprite(ref defineTextsToWrite, ref id);

            pendingClipTextIds.Add(id);

            pendingClipText.Clear(true);
        }

        /// <summary>
        /// Deduplicates a bitmap definition that was just written. It is compared with earlier
        /// definitions of the same length; on a match the writer moves back over it, the id counter
        /// is wound back and id becomes the earlier one. This needs the tag to be the last bytes
        /// written and to hold the last id. Only new definitions add to compressedByteCount.
        /// </summary>
        private void WriteDefineBits(ref SortedDictionary<UInt32, List<DefineBitsId>> tagsToWrite, ref DefineBitsId id)
        {
            List<DefineBitsId> list;

            if (tagsToWrite == null || !tagsToWrite.TryGetValue(id.TagLength, out list))
            {
                list = new List<DefineBitsId>();
                list.Add(id);
                if (tagsToWrite == null)
                {
                    tagsToWrite = new SortedDictionary<UInt32, List<DefineBitsId>>();
                }

                tagsToWrite[id.TagLength] = list;
                compressedByteCount += id.CompressedByteCount;
            }
            else
            {
                Int32 count = list.Count;

                // Searches the bucket newest first.
                while (count > 0)
                {
                    --count;
                    if (writer.DefineTagsEqual(id, list[count]))
                    {
                        writer.SeekBack(id.TagLength);
                        --characterId;
                        id = list[count];
                        return;
                    }
                }

                list.Add(id);
                compressedByteCount += id.CompressedByteCount;
            }
        }

        /// <summary>
        /// Same deduplication for sprites, shapes and texts, with one bucket dictionary per kind so
        /// only like tags are compared.
        /// </summary>
        private void WriteDefineSprite(ref SortedDictionary<UInt32, List<VisualId>> tagsToWrite, ref VisualId id)
        {
            List<VisualId> list;

            if (tagsToWrite == null || !tagsToWrite.TryGetValue(id.TagLength, out list))
            {
                list = new List<VisualId>();
                list.Add(id);
                if (tagsToWrite == null)
                {
                    tagsToWrite = new SortedDictionary<uint, List<VisualId>>();
                }

                tagsToWrite[id.TagLength] = list;
                compressedByteCount += id.CompressedByteCount;
            }
            else
            {
                Int32 count = list.Count;

                while (count > 0)
                {
                    --count;
                    if (writer.DefineTagsEqual(id, list[count]))
                    {
                        writer.SeekBack(id.TagLength);
                        --characterId;
                        id = list[count];
                        return;
                    }
                }

                compressedByteCount += id.CompressedByteCount;
                list.Add(id);
            }
        }

        /// <summary>
        /// Writes the 8-byte signature, version and total file length to stream. It returns an
        /// error string when the frames would exceed 65535 or the length would exceed 32 bits, and
        /// null on success.
        /// </summary>
        public String WriteUncompressedHeaderTo(Stream stream, ref SwfHeader header, Int64 bodyLength)
        {
            if (header.FrameCount + frameCount > 65535)
            {
                return am.bkj(1512701046) /* "too many frames" */;
            }

            // 12 bytes cover signature, version, length, frame rate and frame count, plus the
            // encoded frame rectangle, the caller's body length and this exporter's buffered tags.
            Int64 byteCount = 12 + SwfWriter.GetRectByteCount(ref header.FrameBounds) + bodyLength + writer.Position;

            if (byteCount > 4294967295L)
            {
                return am.bkj(1512700960) /* "page too large" */;
            }

            // 'C' marks a compressed body and 'F' an uncompressed one. The version is at least 8
            // and the length is little-endian: 70000 bytes gives 0x70, 0x11, 0x01, 0x00.
            Byte[] byteCountBytes =
            {
            header.Compressed ? (Byte)'C' : (Byte)'F',
            (Byte)'W',
            (Byte)'S',
            Math.Max((Byte)8, header.Version),
            (Byte)byteCount,
            (Byte)(byteCount >> 8),
            (Byte)(byteCount >> 16),
            (Byte)(byteCount >> 24),
            };

            stream.Write(byteCountBytes, 0, 8);
            return null;
        }

        /// <summary>
        /// Writes the header fields that fall in the compressible part: frame rectangle, frame
        /// rate, and the header frame count plus frames added here, cut to 16 bits.
        /// </summary>
        public void WriteCompressableHeaderTo(SwfWriter writer, ref SwfHeader header)
        {
            writer.WriteRect(ref header.FrameBounds);
            writer.WriteUInt16(header.FrameRate.RawUInt16);
            writer.WriteUInt16((UInt16)(header.FrameCount + frameCount));
        }

        /// <summary>
        /// Flushes first, so the running Adler-32 is extended over just the header bytes buffered
        /// here.
        /// </summary>
        public void WriteCompressableHeaderTo(SwfWriter writer, ref SwfHeader header, ref UInt32 adler)
        {
            writer.Flush();
            WriteCompressableHeaderTo(writer, ref header);
            adler = writer.AddBufferedAdler(adler);
        }

        /// <summary>
        /// Copies the buffered tags into another writer. GetBuffer exposes the whole backing array,
        /// so only bytes up to Position are copied, and the target is flushed first so its own
        /// buffered bytes come before these.
        /// </summary>
        public void WriteContentTo(SwfWriter writer)
        {
            this.writer.Flush();

            MemoryStream inStream = (MemoryStream)this.writer.Stream;
            Byte[] buffer = inStream.GetBuffer();
            if (buffer == null)
            {
                return;
            }

            writer.Flush();
            writer.Stream.Write(buffer, 0, (Int32)inStream.Position);
        }

        /// <summary>
        /// Same copy, also extending the running Adler-32 over exactly the bytes copied.
        /// </summary>
        public void WriteContentTo(SwfWriter writer, ref UInt32 adler)
        {
            this.writer.Flush();

            MemoryStream inStream = (MemoryStream)this.writer.Stream;
            Byte[] buffer = inStream.GetBuffer();
            if (buffer == null)
            {
                return;
            }

            writer.Flush();

            Int32 inCount = (Int32)inStream.Position;

            writer.Stream.Write(buffer, 0, inCount);
            adler = Adler32.Add(adler, buffer, 0, inCount);
        }

        public UInt32 WriteControlTag(ControlTag tag, DisplayInfo info)
        {
            return tag.WriteTo(writer, info);
        }

        /// <summary>
        /// Writes a finished root sprite's control tags straight into this exporter's buffer and
        /// adds its frames to frameCount.
        /// </summary>
        public void ExportRootSprite(SpriteInfo info, Boolean writeEndTag, List<RemoveObjectTag.Data> outRemoveData)
        {
            Int32 frameCount = info.Sprite.FrameCount;
            info.Sprite.WriteControlTagsTo(this.writer, frameCount, writeEndTag, info.Depth, outRemoveData);
            this.frameCount += frameCount;
        }

        /// <summary>
        /// Opens the page's content as one stream, several streams joined in order, or none. It
        /// returns an error string only when the page object is not a dictionary; missing content
        /// returns null with outStream null. Found content runs through the glyph processor and is
        /// rewound for Export, and outDecompressed owns the data behind outStream.
        /// </summary>
        public String PreProcess(Page page, out ContentStream outStream, out IDisposable outDecompressed)
        {
            outStream = null;
            outDecompressed = null;

            if (!(page.Atom is DictAtom pageDict))
            {
                return (am.bkj(1512700929) /* "preprocess page dict" */);
            }

            IndirectObject irefObj;
            Atom contents = pageDict[am.bkj(1512994790) /* "Contents" */];

            ObjectSoup refList = page.mObjects;
            irefObj = refList.ResolveObject(ref contents, out _);

            if (contents is ArrayAtom array)
            {
                if (array.Count <= 0)
                {
                    return null;
                }
                else if (array.Count <= 1)
                {
                    irefObj = refList.ResolveObject(array[0]);
                    if (irefObj == null)
                    {
                        return null;
                    }

                    DecompressedStream data = irefObj.GetStreamRawData(true);
                    if (data == null)
                    {
                        return null;
                    }
                    outDecompressed = data;
                    outStream = new UnmanagedContentStream(irefObj, data.Data, data.Size);
                }
                else
                {
                    IndirectObject[] streams = new IndirectObject[array.Count];

                    for (Int32 i = 0; i < streams.Length; ++i)
                    {
                        irefObj = refList.ResolveObject(array[i]);
                        // An unresolvable entry starts a compacting copy that moves later
                        // resolvable entries down from position i. With five entries where 1 and 3
                        // fail, the result is streams 0, 2 and 4 in order.
                        if (irefObj == null)
                        {
                            Int32 j = i;
                            while (++i < streams.Length)
                            {
                                irefObj = refList.ResolveObject(array[i]);
                                if (irefObj != null)
                                {
                                    streams[j++] = irefObj;
                                }
                            }

                            // Nothing resolved, so there is no content to export.
                            if (j <= 0)
                            {
                                return null;
                            }
                            else
                            {
                                IndirectObject[] temp = streams;
                                streams = new IndirectObject[j];
                                Array.Copy(temp, streams, j);
                            }

                            break;
                        }
                        streams[i] = irefObj;
                    }

                    UnmanagedConcatenatedStream cStream = new UnmanagedConcatenatedStream(streams);
                    outDecompressed = cStream;
                    outStream = cStream;
                }
            }
            else
            {
                if (irefObj != null)
                {
                    DecompressedStream data = irefObj.GetStreamRawData(false);
                    if (data != null)
                    {
                        outDecompressed = data;
                        outStream = new UnmanagedContentStream(irefObj, data.Data, data.Size);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }

            gp.Process(page, outStream);
            outStream.SeekToBegin();
            return null;
        }

        /// <summary>
        /// Processes one page into outInfo. It sets the page scale, the matrix that rotates or
        /// centres the page in the shared stage, and the converters, then runs the content stream.
        /// It either places the page sprite in outInfo or, with dynamicFrameNumber above zero,
        /// exports it for loading by frame actions. Per-page state is reset at the end so the next
        /// page starts clean.
        /// </summary>
        public String Export(Page page, ContentStream stream, PageMetrics pageM, SpriteInfo outInfo, Int32 dynamicFrameNumber)
        {
            Resources = new PageResourceResolver(page);
            this.page = page;
            this.pixelsPerPoint = pageM.Scale;

            MatrixD rotMatrix = null;

            // The matrices rotate the page and centre it in MaxWidth by MaxHeight, in scaled
            // units. At scale 128, a 612 by 792 page rotated 90 on a 792 by 612 stage gets
            // translation ((792 + 0) * 128, 0) = (101376, 0).
            switch (pageM.Rotation)
            {
                case 90:
                    rotMatrix = new MatrixD(0, 1, -1, 0, ((pageM.MaxWidth + ((pageM.MaxWidth - pageM.Height) / 2.0)) * this.pixelsPerPoint), ((pageM.MaxHeight - pageM.Width) * this.pixelsPerPoint / 2.0));
                    break;
                case 270:
                    rotMatrix = new MatrixD(0, -1, 1, 0, ((pageM.MaxWidth - pageM.Height) * this.pixelsPerPoint / 2.0), ((pageM.MaxHeight + ((pageM.MaxHeight - pageM.Width) / 2.0)) * this.pixelsPerPoint));
                    break;
                case 180:
                    rotMatrix = new MatrixD(-1, 0, 0, -1, ((pageM.MaxWidth + ((pageM.MaxWidth - pageM.Width) / 2.0)) * this.pixelsPerPoint), ((pageM.MaxHeight + ((pageM.MaxHeight - pageM.Height) / 2.0)) * this.pixelsPerPoint));
                    break;
                default:
                    // An unrotated page smaller than the stage is only centred: 500 by 700 on 612
                    // by 792 at scale 128 shifts by (7168, 5888). An exact fit keeps the matrix
                    // null.
                    if (pageM.Width != pageM.MaxWidth || pageM.Height != pageM.MaxHeight)
                    {
                        rotMatrix = new MatrixD(1, 0, 0, 1, ((pageM.MaxWidth - pageM.Width) * this.pixelsPerPoint / 2.0), ((pageM.MaxHeight - pageM.Height) * this.pixelsPerPoint / 2.0));
                    }
                    break;
            }

            pageWidth = pageM.GetScaledInt(pageM.Width);
            pageHeight = pageM.GetScaledInt(pageM.Height);

            // Crop origin in scaled units, given to both converters as their offset.
            Double px = this.pixelsPerPoint * pageM.Left;
            Double py = this.pixelsPerPoint * pageM.Top;

            baseConverter = new DefaultConverter(this.pixelsPerPoint, px, py);
            // Clip paths start from the converted PDF origin.
            queuedLastDownPoint.X = baseConverter.FlashX(0);
            queuedLastDownPoint.Y = baseConverter.FlashY(0);
            clipConverter = new RoundingConverter(this.pixelsPerPoint, px, py);
            // Both text collectors snap their matrices with the rounding converter.
            pendingClipText.ToSwfMatrix = pendingText.ToSwfMatrix = new ToSwfMatrixDelegate(clipConverter.FlashSnap);

            if (stream != null)
            {
                Process(stream);
            }

            if (dynamicFrameNumber <= 0)
            {
                FlushDelayed(outInfo, rotMatrix);
            }
            else
            {
                FlushDynamicDelayed(outInfo, rotMatrix, this.pixelsPerPoint, pageM.Width, pageM.Height, dynamicFrameNumber);
            }

            // Resets per-page state for the next page; the text objects are cleared with false
            // here, while PlaceText passes true.
            pendingText.Clear(false);
            pendingTextIsClip = false;
            skipTextClip = false;

            pendingClipText.Clear(false);
            pendingClipTextIds.Clear();

            ResetGraphicsState(new GraphicsStateForSwf());
            pendingShapePoints.Clear();
            pendingShapeStyleId = 0;
            encounteredTransparency = false;
            encounteredDCTDecodeFilter = false;
            luminosityMask = false;
            return null;
        }

        /// <summary>
        /// Closes the page: ends open content, clears the soft mask, writes pending shape and text,
        /// places any masked sprite and drops every clip. It then places the root sprite in
        /// parentInfo with the rotation or centring matrix, or identity when that is null.
        /// </summary>
        private void FlushDelayed(SpriteInfo parentInfo, MatrixD rotMatrix)
        {
            CloseContent();
            SetSoftMask(null, null);
            PlaceShape();
            PlaceText();
            FlushClip();
            // true starts at index zero, so clips of every state are dropped, not just those above
            // the saved count.
            FlushClip(true);

            SwfMatrix m = new SwfMatrix();

            if (rotMatrix == null)
            {
                m.SetIdentity();
            }
            else
            {
                m.FromMatrixD(rotMatrix);
            }

            PlaceVisual(parentInfo, rootInfo, ref m);
            spriteInfo = rootInfo;
        }

        /// <summary>
        /// Same closing steps, but the page sprite is exported under a generated key and loaded by
        /// frame actions added to parentInfo.
        /// </summary>
        private void FlushDynamicDelayed(SpriteInfo parentInfo, MatrixD rotMatrix, Int32 pixelsPerPoint, Double width, Double height, Int32 dynamicFrameNumber)
        {
            CloseContent();
            SetSoftMask(null, null);
            PlaceShape();
            PlaceText();
            FlushClip();
            FlushClip(true);

            Int32 argCount = 5;
            DoAction action = parentInfo.Sprite.FrameDoAction;

            // Actions the page gathered, such as SetMask links, move into an anonymous function
            // defined in the parent's actions. ActionCount gives how many of the following actions
            // form its body. That function is passed as one more argument, so argCount becomes 6.
            if (rootInfo.Sprite.FrameHasDoAction)
            {
                DoAction savedAction = rootInfo.Sprite.FrameDoAction;

                if (savedAction.Count > 0)
                {
                    SwfDefineFunction2Action func = new SwfDefineFunction2Action();
                    func.RegisterCount = 4;
                    func.ActionFlags.SuppressArguments = true;
                    func.ActionFlags.SuppressSuper = true;
                    func.ActionCount = StaticMath.ClampToUInt16(savedAction.Count);

                    action.Add(func);
                    action.AddRange(savedAction);

                    savedAction.Clear();
                    argCount += 1;
                }
            }

            VisualId id = rootInfo.WriteTo(writer, ++characterId);
            WriteDefineSprite(ref defineSpritesToWrite, ref id);
            rootInfo.Clear();

            // Values are pushed in reverse of argument order: frame number, height, width, six
            // matrix values, the count 6 with InitArray to build an array, then the key. The
            // called function therefore receives key, matrix array, width, height and frame
            // number.
            action.Push(dynamicFrameNumber);
            const Double widthMultiplier = 20.0 / 15.0;
            action.Push(widthMultiplier * height);
            action.Push(widthMultiplier * width);

            // Scale from page units back to stage units; at 128 pixels per point it is 20 * (20 /
            // 15) / 128 ≈ 0.2083.
            Double scale = 20.0 * widthMultiplier / pixelsPerPoint;

            // Without rotation the array is [scale, 0, 0, scale, 0, 0]; otherwise the rotation
            // matrix is scaled and its translation divided by 20.
            if (rotMatrix == null)
            {
                action.Push(0);
                action.Push(0);
                action.Push(scale);
                action.Push(0);
                action.Push(0);
                action.Push(scale);
            }
            else
            {
                MatrixD tempMatrix = rotMatrix.Clone();
                tempMatrix.PostScale(scale, scale);
                action.Push(tempMatrix.Matrix21 / 20.0);
                action.Push(tempMatrix.Matrix20 / 20.0);
                action.Push(tempMatrix.Matrix11);
                action.Push(tempMatrix.Matrix10);
                action.Push(tempMatrix.Matrix01);
                action.Push(tempMatrix.Matrix00);
            }

            action.Push(6);
            action.Add(actions.InitArrayAction);

            ExportAssets export = parentInfo.Sprite.FrameExportAssets;
            // The key is built from the sprite id, so each exported page gets its own name.
            String key = (am.bkj(1512701416) /* "_sw" */) + id.Id.ToString();
            export.Add(id, key);
            action.Push(key);

            action.Push(argCount);

            // Calls the named function with argCount arguments and pops its return value.
            action.CallFunction(ref actions, am.bkj(1512701439) /* "_load" */);
            action.Pop(ref actions);

            spriteInfo = rootInfo;
        }

        /// <summary>
        /// Wraps info in nested sprites until the requested scale is reached. Each wrapper scales
        /// by the remainder, or by 256 or 1/256 when the remainder is outside 1/512 to 512. scaleX
        /// 1000 with scaleY 1 gives a 256 by 1 wrapper and then a 3.90625 by 1 wrapper. With
        /// insertStopAction each wrapper's frame starts with a stop, and a scale of exactly one on
        /// both axes returns info unchanged.
        /// </summary>
        public SpriteInfo Export(SpriteInfo info, Double scaleX, Double scaleY, Boolean insertStopAction)
        {
            while (scaleX != 1.0 || scaleY != 1.0)
            {
                VisualId id = info.WriteTo(writer, ++characterId);
                WriteDefineSprite(ref defineSpritesToWrite, ref id);

                PlaceObjectTag tag = new PlaceObjectTag();
                tag.CharacterId = id;

                Double converterScaleX = (scaleX > 512.0) ? 256.0 : ((scaleX < (1.0 / 512.0)) ? (1.0 / 256.0) : scaleX);
                Double converterScaleY = (scaleY > 512.0) ? 256.0 : ((scaleY < (1.0 / 512.0)) ? (1.0 / 256.0) : scaleY);

                tag.SetMatrix(converterScaleX, converterScaleY, 0, 0);
                tag.SetColorTransformToIdentity();

                info = new SpriteInfo();

                info.AddPlaceTag(tag);
                if (insertStopAction)
                {
                    info.Sprite.FrameDoAction.Insert(0, actions.StopAction);
                }
                scaleX /= converterScaleX;
                scaleY /= converterScaleY;
            }

            return info;
        }

        /// <summary>
        /// Maps painting operators to ApplyPath with the matching paint type, clip operators to
        /// AppendPathClip, shading to Shade and end-of-text to FlushTextClip. It reports any error
        /// against the operator, then lets the base class apply the operator.
        /// </summary>
        protected override Boolean ProcessOperator(ContentStream stream, ref OperatorParams p)
        {
            String error = null;

            switch (p.Operator)
            {
                case ContentOperator.ClipNonZero:
                case ContentOperator.ClipOdd:
                    // Clip operators only record the current path; it becomes a clip tag when
                    // later content is placed.
                    AppendPathClip();
                    break;
                case ContentOperator.Stroke:
                    error = ApplyPath(PaintType.Stroke);
                    break;
                case ContentOperator.StrokeClosed:
                    // Closing the path before painting makes the stroke include the closing
                    // segment.
                    Path.Close();
                    error = ApplyPath(PaintType.Stroke);
                    break;
                case ContentOperator.FillNonZero:
                case ContentOperator.FillOdd:
                    error = ApplyPath(PaintType.Fill);
                    break;
                case ContentOperator.FillNonZeroStroke:
                case ContentOperator.FillOddStroke:
                    error = ApplyPath(PaintType.FillStroke);
                    break;
                case ContentOperator.FillNonZeroStrokeClosed:
                case ContentOperator.FillOddStrokeClosed:
                    Path.Close();
                    error = ApplyPath(PaintType.FillStroke);
                    break;
                case ContentOperator.PaintShading:
                    error = Shade(stream);
                    break;
                case ContentOperator.EndText:
                    FlushTextClip();
                    break;
            }

            if (error != null)
            {
                AddError(stream, error, p.Operator, p.OperatorString);
            }

            return base.ProcessOperator(stream, ref p);
        }

        /// <summary>
        /// Stores the clip count at the save, so FlushClip(false) after the restore removes exactly
        /// the clips added inside.
        /// </summary>
        protected override String SaveState(Boolean contentSwitch, GraphicsState state)
        {
            String s = base.SaveState(contentSwitch, state);
            CurrentGraphicsState().ClipCount = pathClips.Count;
            return s;
        }

        /// <summary>
        /// Before the base restore, drops clips added since the save. If the soft mask differs from
        /// the outer state's, it writes pending content, places the masked sprite and lowers an
        /// opaque mask's ClipDepth to the root's depth, so the mask ends at the content placed so
        /// far. A content switch does the same for an unchanged mask; otherwise a mask placed
        /// inside the state passes to the outer state.
        /// </summary>
        protected override void ForceRestoreState(Boolean contentSwitch)
        {
            FlushClip(false);

            GraphicsStateForSwf cs, ps;
            PlaceObjectTag tag;
            cs = CurrentGraphicsState();
            ps = GetPreviousGraphicsState();

            if (ps == null || !SoftMasksEqual(cs.SoftMask, cs.SoftMaskTransform, ps.SoftMask, ps.SoftMaskTransform))
            {
                PlaceShape();
                PlaceText();
                FlushClip();

                tag = cs.SoftMaskPlaceTag;
                if (tag != null && !cs.SoftMaskIsTransparent)
                {
                    tag.ClipDepth = rootInfo.Depth;
                }
            }
            else if (contentSwitch)
            {
                FlushClip();
                tag = cs.SoftMaskPlaceTag;
                if (tag != null && !cs.SoftMaskIsTransparent)
                {
                    tag.ClipDepth = rootInfo.Depth;
                }
            }
            else if (ps.SoftMaskPlaceTag == null)
            {
                ps.SoftMaskPlaceTag = cs.SoftMaskPlaceTag;
                ps.SoftMaskIsTransparent = cs.SoftMaskIsTransparent;
            }

            base.ForceRestoreState(contentSwitch);

            if (ps == null || ps.SoftMaskPlaceTag == null)
            {
                spriteInfo = rootInfo;
            }
            else
            {
                if (spriteInfo == rootInfo)
                {
                    // Keeps the outer mask's content apart from the root.
                    spriteInfo = new SpriteInfo();
                }
            }
        }

        /// <summary>
        /// Renders a form XObject once per object ID and mask mode; a repeated form places a tag
        /// for its stored sprite. A new form is rendered into a fresh root sprite with the state
        /// alphas at one, so its alpha is applied once, on the place tag. The result goes to a
        /// soft-mask FormObjectInfo or is written and placed. Transparency and DCT flags from
        /// inside are stored with the form and merged into the outer flags.
        /// </summary>
        private protected override String DoFormXObject(StreamObject obj, GraphicsState graphicsState, FormXObjectUserData userData, RefRectD bbox, MatrixD contentTransform, DecompressedStream decompressedStream)
        {
            GraphicsState g;
            FormObjectInfo info = userData as FormObjectInfo;
            SimpleForm simple;
            // Luminosity-mask renderings are cached apart from normal content.
            SortedDictionary<int, SimpleForm> formXObjects = luminosityMask ? simpleLuminosityXObjects : simpleFormXObjects;
            SwfMatrix m;

            if (formXObjects.TryGetValue(obj.ID, out simple))
            {
                // A stored form that produced no sprite places nothing.
                if (simple.SpriteId.Id <= 0)
                {
                    return null;
                }

                // A soft mask being built just takes the stored result.
                if (info != null)
                {
                    info.Simple = simple;
                    return null;
                }

                PlaceShape();
                PlaceText();
                PlaceClip();
                baseConverter.TransformMatrix(contentTransform, out m);
                PlaceTag(simple.SpriteId, GraphicsState.CombinedFillAlpha, ref m);
                if (simple.HasTransparency)
                {
                    encounteredTransparency = true;
                }

                if (simple.HasDCTDecode)
                {
                    encounteredDCTDecodeFilter = true;
                }

                return null;
            }

            PlaceShape();
            PlaceText();

            Boolean savedEncounteredTransparency = encounteredTransparency;
            encounteredTransparency = false;

            Boolean savedEncounteredDCTDecodeFilter = encounteredDCTDecodeFilter;
            encounteredDCTDecodeFilter = false;

            var savedRootInfo = rootInfo;
            var savedSpriteInfo = spriteInfo;
            var newSpriteInfo = new SpriteInfo();
            rootInfo = spriteInfo = newSpriteInfo;

            Int32 savedPlaceMaskId = placeMaskId;
            placeMaskId = 0;

            baseConverter.TransformMatrix(contentTransform, out m);

            g = graphicsState ?? GraphicsState;

            var gStrokeAlpha = g.StrokeAlpha;
            var gFillAlpha = g.FillAlpha;
            var gPendingAlpha = g.PendingAlpha;
            // Alphas are set to one while the form runs, so its content is not faded again by the
            // alpha on its place tag.
            g.PendingAlpha = 1.0;
            g.FillAlpha = 1.0;
            g.StrokeAlpha = 1.0;

            String e = base.DoFormXObject(obj, graphicsState, userData, bbox, contentTransform, decompressedStream);

            g.PendingAlpha = gPendingAlpha;
            g.FillAlpha = gFillAlpha;
            g.StrokeAlpha = gStrokeAlpha;

            placeMaskId = savedPlaceMaskId;
            spriteInfo = savedSpriteInfo;
            rootInfo = savedRootInfo;
            // Starts an empty record, stored even when the form drew nothing, so later uses skip
            // it.
            simple = default;

            if (newSpriteInfo.Sprite.Count > 0)
            {
                simple.HasTransparency = encounteredTransparency;
                simple.HasDCTDecode = encounteredDCTDecodeFilter;

                if (info != null)
                {
                    info.MaskInfo = newSpriteInfo;
                    info.SetHasTransparency(encounteredTransparency);
                    info.SetHasDCTDecode(encounteredDCTDecodeFilter);
                }
                else
                {
                    // Outer clips are placed first so they apply to the form's sprite.
                    PlaceClip();
                    VisualId id = newSpriteInfo.WriteTo(writer, ++characterId);
                    WriteDefineSprite(ref defineSpritesToWrite, ref id);
                    simple.SpriteId = id;
                    PlaceTag(simple.SpriteId, g.CombinedFillAlpha, ref m);

                    if (encounteredTransparency)
                    {
                        savedEncounteredTransparency = true;
                    }

                    if (encounteredDCTDecodeFilter)
                    {
                        savedEncounteredDCTDecodeFilter = true;
                    }
                }
            }

            encounteredTransparency = savedEncounteredTransparency;
            encounteredDCTDecodeFilter = savedEncounteredDCTDecodeFilter;
            formXObjects[obj.ID] = simple;
            return e;
        }

        /// <summary>
        /// Runs a form's content with no soft mask of its own and with its bounding box added as a
        /// rectangular clip. It then writes pending content and places any masked sprite.
        /// </summary>
        protected override String ProcessFormXObject(StreamObject obj, FormXObjectUserData userData, RefRectD bbox, MatrixD contentTransform, ContentStream stream)
        {
            GraphicsStateForSwf g = CurrentGraphicsState();
            g.SetSoftMask(null, null);
            g.SoftMaskPlaceTag = null;
            g.SoftMaskIsTransparent = false;

            PathClip p = new PathClip();
            p.GlobalTransform = g.GlobalTransform;
            // The rectangle is in form space, so the clip's path transform is identity.
            p.Transform = new MatrixD();
            p.Path = new GraphicsPath();
            p.Path.AddRectangle(bbox.X, bbox.Y, bbox.Width, bbox.Height);
            pathClips.Add(p);

            String error = base.ProcessFormXObject(obj, userData, bbox, contentTransform, stream);
            PlaceShape();
            PlaceText();
            FlushClip();
            return error;
        }

        /// <summary>
        /// Positions new glyphs in the existing text tag when it can. If text has glyphs under the
        /// same linear matrix, the new origin is expressed relative to the text matrix and snapped.
        /// The point is kept when it stays within Int32 range of the record's end without a new
        /// record, or within Int16 range of the record start with one; flashMove is then the x
        /// offset. Otherwise the text is written, takes matrix and restarts at the snapped base
        /// point with flashMove zero.
        /// </summary>
        private PointD DrawText(DefineText text,
                                MatrixD matrix,
                                Argb argb,
                                SwfFont font,
                                Double textSize,
                                PointD basePoint,
                                out Double flashMove)
        {
            // Pending shapes are written first so the text is layered above them.
            PlaceShape();

            PointD offset = new PointD();

            if (!text.IsEmpty)
            {
                if (text.Matrix == null ? matrix.MultiplierIsIdentity : text.Matrix.MultiplierEquals(matrix))
                {
                    if (text.Matrix == null)
                    {
                        // No text matrix yet and no rotation or scale, so the offset is just the
                        // translation.
                        offset = new PointD(matrix.Matrix20, matrix.Matrix21);
                    }
                    else if (matrix.MultiplierIsIdentity)
                    {
                        // Same identity linear part, so the offset is the difference of the
                        // translations.
                        offset = new PointD(matrix.Matrix20 - text.Matrix.Matrix20, matrix.Matrix21 - text.Matrix.Matrix21);
                    }
                    else if (StaticMath.DoubleIsZero(matrix.Matrix20 - text.Matrix.Matrix20) && StaticMath.DoubleIsZero(matrix.Matrix21 - text.Matrix.Matrix21))
                    {
                        offset = new PointD();
                    }
                    else
                    {
                        // General case: the new translation is mapped through the inverse of the
                        // text matrix.
                        MatrixD textMatrix;
                        textMatrix = text.Matrix.Clone();
                        textMatrix.Invert();
                        textMatrix.TransformPoint(matrix.Matrix20, matrix.Matrix21, out offset.X, out offset.Y);
                    }

                    PointD flashPoint = clipConverter.FlashSnap(basePoint.X + offset.X, basePoint.Y + offset.Y);

                    if (!text.NeedsRecord(argb, font, textSize, flashPoint.Y))
                    {
                        if (Math.Abs(flashPoint.X - text.CurrentEndX) <= Int32.MaxValue)
                        {
                            flashMove = offset.X;
                            return flashPoint;
                        }
                    }
                    else
                    {
                        PointD textStart = text.StartPoint;
                        if (Math.Abs(flashPoint.X - textStart.X) <= Int16.MaxValue && Math.Abs(flashPoint.Y - textStart.Y) <= Int16.MaxValue)
                        {
                            flashMove = offset.X;
                            return flashPoint;
                        }
                    }
                }

                // Writes whichever text collector this is before starting anew.
                if (text == pendingText)
                {
                    PlaceText();
                }
                else
                {
                    AddClipText();
                }
            }

            text.Matrix = matrix;
            flashMove = 0;
            return clipConverter.FlashSnap(basePoint.X, basePoint.Y);
        }

        /// <summary>
        /// Compares two soft masks and their transforms. Two nulls match, and a dictionary mask
        /// matches a natively equal dictionary. Two different MaskClip objects never match, nor
        /// does a dictionary with a non-dictionary. When the masks match, the transforms must be
        /// the same object or equal.
        /// </summary>
        private static Boolean SoftMasksEqual(Object maskX, MatrixD transformX, Object maskY, MatrixD transformY)
        {
            if (maskX == maskY)
            {
                if (maskX == null)
                {
                    return true;
                }
            }
            else
            {
                DictAtom ax = maskX as DictAtom;
                DictAtom ay = maskY as DictAtom;
                if (ax != null)
                {
                    if (!Atom.NativeSame(ax, ay))
                    {
                        return false;
                    }
                }
                else
                {
                    if (ay != null)
                    {
                        return false;
                    }

                    MaskClip mx = maskX as MaskClip;
                    MaskClip my = maskY as MaskClip;
                    if (mx == null)
                    {
                        return my == null;
                    }

                    if (my == null)
                    {
                        return false;
                    }

                    return false;
                }
            }
            return ReferenceEquals(transformX, transformY) || (transformX != null && transformY != null && transformX.Equals(transformY));
        }

        /// <summary>
        /// Switches the soft mask; an unchanged mask goes straight to the base. Otherwise pending
        /// content and the masked sprite are written, any mask placed for this state is ended, and
        /// the new mask is prepared. An Alpha or Luminosity form is rendered into a FormObjectInfo
        /// cached in formInfos, and an image MaskClip gets a one-shape sprite over its bitmap.
        /// Transparent masks send content to a separate sprite, and unusable ones send it to the
        /// root.
        /// </summary>
        protected override String SetSoftMask(Object mask, MatrixD transform)
        {
            FormObjectInfo info;
            MaskClip mc;
            GraphicsStateForSwf g;
            StreamObject maskStream;
            nint key;
            Boolean transparent;

            g = CurrentGraphicsState();
            if (SoftMasksEqual(mask, transform, g.SoftMask, g.SoftMaskTransform))
            {
                return base.SetSoftMask(mask, transform);
            }
            PlaceShape();
            PlaceText();
            FlushClip();

            if (g.SoftMaskPlaceTag != null)
            {
                // An opaque mask clips only the content already placed on the root.
                if (!g.SoftMaskIsTransparent)
                {
                    g.SoftMaskPlaceTag.ClipDepth = rootInfo.Depth;
                }

                g.SoftMaskPlaceTag = null;
                g.SoftMaskIsTransparent = false;
            }

            if (mask is DictAtom a)
            {
                key = a.UnwrappedAtom;
                // A known mask reuses its cached result; a null entry means unusable.
                if (formInfos.TryGetValue(key, out info))
                {
                    if (info == null)
                    {
                        spriteInfo = rootInfo;
                    }
                    else if (info.GetHasTransparency() && spriteInfo == rootInfo)
                    {
                        spriteInfo = new SpriteInfo();
                    }

                    return base.SetSoftMask(mask, transform);
                }

                ResourceResolver resolver = Resources;

                maskStream = resolver.ResolveObject(a[am.bkj(1512973970) /* "G" */]) as StreamObject;

                // The mask's group must be a form XObject, otherwise the mask is cached as
                // unusable.
                if (!IsFormXObject(maskStream))
                {
                    formInfos[key] = null;
                    spriteInfo = rootInfo;
                    return base.SetSoftMask(mask, transform);
                }

                if (!(resolver.ResolveAtom(a[am.bkj(1512988249) /* "S" */]) is NameAtom nAtom))
                {
                    formInfos[key] = null;
                    spriteInfo = rootInfo;
                    return base.SetSoftMask(mask, transform);
                }

                String nameText = nAtom.Text;

                if (nameText == (am.bkj(1513018163) /* "Alpha" */))
                {
                    info = new FormObjectInfo();
                    // Alpha mask: the form is rendered unless normal content already rendered it.
                    // A cached result with content still needs the form's Matrix for placement.
                    if (!simpleFormXObjects.TryGetValue(maskStream.ID, out info.Simple))
                    {
                        Boolean savedLuminosityMask = luminosityMask;
                        luminosityMask = false;
                        // Rendered with a fresh copy of the state and luminosity off, then the
                        // outer mode is restored.
                        DoFormXObject(maskStream, CurrentGraphicsState().CloneNew(), info);
                        luminosityMask = savedLuminosityMask;
                    }
                    else if (info.GetSpriteId().Id > 0 || info.MaskInfo != null)
                    {
                        if (maskStream.Atom is DictAtom sDict)
                        {
                            info.Matrix = ArrayAtomToMatrix(sDict[am.bkj(1512977176) /* "Matrix" */]);
                        }
                    }
                }
                else if (nameText == (am.bkj(1512994597) /* "Luminosity" */))
                {
                    info = new FormObjectInfo();
                    Boolean processed = false;
                    // Luminosity mask: it is rendered in luminosity mode unless already cached for
                    // that mode, or a normal rendering exists that contains DCT-encoded images.
                    // processed limits the Matrix lookup to reused results.
                    if (!simpleLuminosityXObjects.TryGetValue(maskStream.ID, out info.Simple))
                    {
                        if (!simpleFormXObjects.TryGetValue(maskStream.ID, out info.Simple) || !info.GetHasDCTDecode())
                        {
                            Boolean savedLuminosityMask = luminosityMask;
                            luminosityMask = true;
                            DoFormXObject(maskStream, CurrentGraphicsState().CloneNew(), info);
                            luminosityMask = savedLuminosityMask;
                            processed = true;
                        }
                    }
                    if (!processed && (info.GetSpriteId().Id > 0 || info.MaskInfo != null))
                    {
                        if (maskStream.Atom is DictAtom sDict)
                        {
                            info.Matrix = ArrayAtomToMatrix(sDict[am.bkj(1512977176) /* "Matrix" */]);
                        }
                    }
                }
                else
                {
                    formInfos[key] = null;
                    spriteInfo = rootInfo;
                    return base.SetSoftMask(mask, transform);
                }

                // Cached as unusable when rendering produced neither content nor a sprite id.
                formInfos[key] = (info.MaskInfo != null || info.GetSpriteId().Id > 0) ? info : null;
                transparent = info.GetHasTransparency();
            }
            else
            {
                mc = mask as MaskClip;
                // An image mask needs a written bitmap definition.
                if (mc == null || mc.MaskId.Id <= 0)
                {
                    spriteInfo = rootInfo;
                    return base.SetSoftMask(mask, transform);
                }

                // The bitmap fills a rectangle in pixel units; the fill matrix maps y to
                // MaskHeight - y, flipping the image vertically.
                GraphicsPath.Rectangle r = new GraphicsPath.Rectangle(0, 0, mc.MaskWidth, mc.MaskHeight);
                GetPathAlgorithmData data = new GetPathAlgorithmData(1.0);
                data.Matrix = new MatrixD();
                data.Shape = new DefineShape();

                FillStyle style = data.Shape.AddFillStyle(out data.FillStyleId);

                // Smoothing follows the display setting, and by default RGB masks are smoothed
                // while others are not.
                switch (displaySmoothing)
                {
                    case RasterSmoothing.Alias:
                        style.StyleType = SwfFillStyleType.AliasedBitmap;
                        break;
                    case RasterSmoothing.AntiAlias:
                        style.StyleType = SwfFillStyleType.AntiAliasedBitmap;
                        break;
                    default:
                        style.StyleType = mc.Rgb ? SwfFillStyleType.AntiAliasedBitmap : SwfFillStyleType.AliasedBitmap;
                        break;
                }
                style.DefineBitsId = mc.MaskId;
                style.Matrix = new MatrixD(1, 0, 0, -1, 0, mc.MaskHeight);

                baseConverter.FlashSnap(style.Matrix);

                AddRectangleEdge(ref data, PaintType.Fill, r);

                PlaceObjectTag tag = new PlaceObjectTag();
                tag.CacheAsBitmap = true;
                SwfMatrix m;
                // The one-shape sprite is kept on the MaskClip and written only when
                // CheckSoftMaskPlace first needs it.
                tag.CharacterId = AutoFlushTag(data.Shape, null, out m);
                tag.Matrix = m;
                tag.SetColorTransformToIdentity();

                mc.CachedSprite = new SpriteInfo();
                mc.CachedSprite.AddPlaceTag(tag);

                transparent = true;
            }

            // Opaque masks clip the root directly. Transparent ones need the content in a separate
            // sprite that FlushClip later names and links.
            if (!transparent)
            {
                spriteInfo = rootInfo;
            }
            else if (spriteInfo == rootInfo)
            {
                spriteInfo = new SpriteInfo();
            }

            return base.SetSoftMask(mask, transform);
        }

        /// <summary>
        /// Records the current path as a clip. A path that reduces to a rectangle is dropped when
        /// an existing clip's IsContainedIn check against it succeeds; otherwise the rectangle is
        /// stored. Pending shape and text are written first so the new clip does not apply to them.
        /// </summary>
        private void AppendPathClip()
        {
            PathClip p;
            GraphicsPath path = Path;

            if (path.Count <= 0)
            {
                return;
            }

            RefRectD refRect;
            MatrixD oldStackMatrix, newMatrix;
            Int32 i;
            PointD lastDownPoint;
            Boolean inverted;

            oldStackMatrix = GraphicsState.GetGlobalTransform(out inverted);
            newMatrix = GraphicsState.Transform;
            lastDownPoint = queuedLastDownPoint;

            // When the path does not begin with a subpath, its starting point is moved from the
            // pending shape's transform into the current one.
            if (!(path[0] is GraphicsPath.Subpath))
            {
                SetLastTransform(newMatrix, pendingShapeMatrix, ref lastDownPoint);
            }

            refRect = path.ToRect(lastDownPoint);

            if (refRect != null)
            {
                MatrixD prev = null;
                for (i = pathClips.Count; i > 0; /* nothing */)
                {
                    p = pathClips[--i];

                    if (p.Path != null && p.Path.IsContainedIn(p.GlobalTransform, oldStackMatrix, ref prev, refRect))
                    {
                        return;
                    }
                }
            }

            PlaceShape();
            PlaceText();
            p = new PathClip();

            p.Transform = newMatrix.Clone();
            // When the transform is flagged inverted, a separate copy is stored, reusing the clone
            // above when both are the same object.
            p.GlobalTransform = !inverted ? oldStackMatrix : ReferenceEquals(oldStackMatrix, newMatrix) ? p.Transform : oldStackMatrix.Clone();
            if (refRect == null)
            {
                p.Path = path.Clone(lastDownPoint);
            }
            else
            {
                path = new GraphicsPath();
                path.AddRectangle(refRect.X, refRect.Y, refRect.Width, refRect.Height);
                p.Path = path;
            }
            pathClips.Add(p);
        }

        /// <summary>
        /// At end of text, turns the block's clip-mode text into one clip entry from its written
        /// text ids. A single id is used directly, and several are placed with identity matrices in
        /// a new sprite. Without clip mode the clip text is discarded.
        /// </summary>
        private void FlushTextClip()
        {
            if (skipTextClip)
            {
                skipTextClip = false;
                return;
            }

            if ((GraphicsState.TextRender & TextRenderingMode.Clip) == 0)
            {
                pendingTextIsClip = false;
                pendingClipText.Clear(true);
                pendingClipTextIds.Clear();
                return;
            }

            AddClipText();
            if (pendingTextIsClip)
            {
                PlaceText();
            }

            if (pendingClipTextIds.Count <= 0)
            {
                return;
            }

            PathClip p = new PathClip();
            p.GlobalTransform = GraphicsState.GlobalTransform;
            p.Transform = new MatrixD();

            if (pendingClipTextIds.Count == 1)
            {
                p.MaskTagId = pendingClipTextIds[0];
            }
            else
            {
                SpriteInfo info = new SpriteInfo();

                for (Int32 i = 0; i < pendingClipTextIds.Count; ++i)
                {
                    PlaceObjectTag tag = new PlaceObjectTag();
                    tag.CharacterId = pendingClipTextIds[i];
                    tag.SetMatrixToIdentity();
                    tag.SetColorTransformToIdentity();
                    info.AddPlaceTag(tag);
                }

                p.MaskTagId = info.WriteTo(writer, ++characterId);
                WriteDefineSprite(ref defineSpritesToWrite, ref p.MaskTagId);
            }

            // With MaskTagId set, PlaceClip skips shape building and only places the tag.
            p.MaskShapeMatrix.SetIdentity();
            pathClips.Add(p);
            pendingClipTextIds.Clear();
        }

        /// <summary>
        /// Ends clips above the saved count, or all of them. Each placed clip tag whose ClipDepth
        /// exceeds its sprite's depth is first lowered to that depth, at least 1, so it masks only
        /// what was placed while the clip was active. A tag left at 65535 in a sprite at depth 7
        /// ends at 7.
        /// </summary>
        private void FlushClip(Boolean cleanForStateRevert)
        {
            // cleanForStateRevert true removes every clip.
            Int32 fromIndex = cleanForStateRevert ? 0 : CurrentGraphicsState().ClipCount;

            if (fromIndex >= pathClips.Count)
            {
                return;
            }

            PlaceShape();
            PlaceText();

            for (Int32 i = fromIndex; i < pathClips.Count; ++i)
            {
                PathClip p = pathClips[i];
                if (p.MaskTag != null && p.MaskSprite != null && p.MaskTag.ClipDepth > p.MaskSprite.Depth)
                {
                    p.MaskTag.ClipDepth = Math.Max((UInt16)1, p.MaskSprite.Depth);
                }
            }

            pathClips.RemoveRange(fromIndex, pathClips.Count - fromIndex);
        }

        /// <summary>
        /// When stroke and fill alpha differ, fill-and-stroke splits into two passes, stroke first,
        /// since one shape carries one alpha. Both error messages are joined.
        /// </summary>
        private String ApplyPath(PaintType paintType)
        {
            GraphicsState graphicsState = GraphicsState;

            if (graphicsState.StrokeAlpha == graphicsState.FillAlpha)
            {
                return ApplyPath(paintType, graphicsState.CombinedFillAlpha);
            }
            else
            {
                String strokeMessage = null, fillMessage;

                if ((paintType & PaintType.Stroke) != 0)
                {
                    strokeMessage = ApplyPath(PaintType.Stroke, graphicsState.CombinedStrokeAlpha);
                }

                if ((paintType & PaintType.Fill) != 0)
                {
                    fillMessage = ApplyPath(PaintType.Fill, graphicsState.CombinedFillAlpha);

                    if (fillMessage != null)
                    {
                        if (strokeMessage == null)
                        {
                            strokeMessage = fillMessage;
                        }
                        else
                        {
                            strokeMessage = strokeMessage + (am.bkj(1512982615) /* " & " */) + fillMessage;
                        }
                    }
                }

                return strokeMessage;
            }
        }

        /// <summary>
        /// Renders the current stroke or fill pattern into an RGB bitmap covering the path bounds
        /// and fills paint with it. It returns null without a bitmap when the path has no bounds,
        /// or has no area and no stroke.
        /// </summary>
        private String RenderPattern(Boolean stroke, PointD point, ref GetPathAlgorithmData.PaintData paint)
        {
            RefRectD bounds;
            GraphicsState graphicsState = GraphicsState;
            Int32 flags;
            Double delta;
            MatrixD matrix = graphicsState.Transform;

            bounds = Path.GetBounds(matrix, point);
            if (bounds == null)
            {
                return null;
            }

            Double extra;
            Double lineWidth = stroke ? graphicsState.LineWidth : 0.0;
            if (lineWidth > 0)
            {
                // Strokes widen the bounds by the line width, or by width times miter limit for
                // miter joins with a limit above one. Under a transform, each axis grows by the
                // larger matrix factor of that axis.
                extra = (graphicsState.LineJoin != MediaLineJoin.Miter || !(graphicsState.MiterLimit > 1.0)) ? lineWidth : lineWidth * graphicsState.MiterLimit;
                if (matrix == null)
                {
                    bounds.Width += extra;
                    bounds.Height += extra;
                    delta = extra / 2.0;
                    bounds.X -= delta;
                    bounds.Y -= delta;
                }
                else
                {
                    delta = extra * Math.Max(Math.Abs(matrix.Matrix00), Math.Abs(matrix.Matrix10));
                    bounds.Width += delta;
                    bounds.X -= delta / 2.0;
                    delta = extra * Math.Max(Math.Abs(matrix.Matrix01), Math.Abs(matrix.Matrix11));
                    bounds.Height += delta;
                    bounds.Y -= delta / 2.0;
                }
            }
            else if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return null;
            }

            // Bits passed to the renderer: 1 fill overprint, 2 stroke overprint, 4 luminosity mask
            // mode.
            flags = 0;
            if (graphicsState.FillOverprint)
            {
                flags |= 1;
            }

            if (graphicsState.StrokeOverprint)
            {
                flags |= 2;
            }

            if (luminosityMask)
            {
                flags |= 4;
            }

            // Width is rounded up to a whole pixel at 96 per 72 points and kept centred. 100
            // points is 133.33 pixels, rounded to 134, which is 100.5 points, so X moves left by
            // 0.25.
            Double width = Math.Ceiling(bounds.Width * 96.0 / 72.0 - 2.220446049250313e-16) * 72.0 / 96.0;
            if (width > bounds.Width)
            {
                bounds.X += (bounds.Width - width) / 2.0;
                bounds.Width = width;
            }

            Double height = Math.Ceiling(bounds.Height * 96.0 / 72.0 - 2.220446049250313e-16) * 72.0 / 96.0;
            if (height > bounds.Height)
            {
                bounds.Y += (bounds.Height - height) / 2.0;
                bounds.Height = height;
            }

            XRect rect = new XRect();
            rect.SetRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);

            String error;
            if (stroke)
            {
                error = page.RenderPatternRGB8(flags, null, graphicsState.RenderingIntent, graphicsState.StrokeColorSpace, graphicsState.StrokeColor, graphicsState.StrokePattern.Object, graphicsState.StrokePattern.Atom, 96.0, 96.0, rect, out paint.PixelWidth, out paint.PixelHeight, out paint.IsOpaque, out paint.Bitmap, out paint.AlphaBitmap, out paint.Stride, out paint.HasAlpha);
            }
            else
            {
                error = page.RenderPatternRGB8(flags, null, graphicsState.RenderingIntent, graphicsState.FillColorSpace, graphicsState.FillColor, graphicsState.FillPattern.Object, graphicsState.FillPattern.Atom, 96.0, 96.0, rect, out paint.PixelWidth, out paint.PixelHeight, out paint.IsOpaque, out paint.Bitmap, out paint.AlphaBitmap, out paint.Stride, out paint.HasAlpha);
            }

            if (error != null)
            {
                return error;
            }

            // 0.75 points per pixel, which is 72 / 96. Y is set so the bitmap's top edge meets the
            // top of the bounds.
            paint.ScaleX = 0.75;
            paint.ScaleY = 0.75;
            paint.X = bounds.X;
            paint.Y = bounds.Y + bounds.Height - paint.ScaleY * paint.PixelHeight;
            return null;
        }

        /// <summary>
        /// Picks the line style for the current stroke. A solid colour reuses a matching existing
        /// style. Otherwise a new style gets the snapped width, the paint, the state's join and
        /// both caps, plus the miter limit for miter joins.
        /// </summary>
        private Int32 StrokeGetPath(ref GetPathAlgorithmData data)
        {
            GraphicsState graphicsState = GraphicsState;
            LineStyle s;

            Double flashWidth = baseConverter.FlashSnapDistance(graphicsState.LineWidth);
            if (data.StrokePaint.Bitmap == IntPtr.Zero)
            {
                data.LineStyleId = data.Shape.FindSolidLineStyle(flashWidth, data.StrokePaint.Color, graphicsState.LineJoin, graphicsState.LineCap, graphicsState.LineCap);
            }

            if (data.LineStyleId <= 0)
            {
                s = data.Shape.AddLineStyle(out data.LineStyleId);

                s.Width = flashWidth;
                FillToShape(data.Matrix, ref data.StrokePaint, s.FillStyle);

                SwfStrokeFlags f = s.StrokeFlags;

                f.Join = graphicsState.LineJoin;
                if (f.JoinEquals(MediaLineJoin.Miter))
                {
                    s.MiterLimit = UFixed16.NewFromFloat(graphicsState.MiterLimit);
                }

                f.StartCap = graphicsState.LineCap;
                f.EndCap = graphicsState.LineCap;
                s.StrokeFlags = f;
            }

            return data.LineStyleId;
        }

        /// <summary>
        /// Always adds a new fill style for the fill paint.
        /// </summary>
        private Int32 SolidGetPath(ref GetPathAlgorithmData data)
        {
            FillStyle fs = data.Shape.AddFillStyle(out data.FillStyleId);
            FillToShape(data.Matrix, ref data.FillPaint, fs);
            return data.FillStyleId;
        }

        /// <summary>
        /// Converts a path into edges of data.Shape. The first drawing element calls ApplyMove to
        /// settle shape, transform, alpha and styles, and each Start ends the previous subpath with
        /// AddMove. Pure strokes with a dash pattern split lines into dashes, curves become
        /// quadratic edges and rectangles four edges. lastPoint tracks each element's end, and the
        /// final AddMove closes the last subpath.
        /// </summary>
        private void ApplyPath(PaintType paintType, GraphicsPath path, ref PointD lastPoint, Boolean newPending, ref GetPathAlgorithmData data, ref MatrixD matrix, ref Double alpha, GetPathAlgorithm getPath)
        {
            GraphicsPath.IConstruct c;
            Double dashPosition, dashTotalWidth, dashStartRemain, dashStartFull;
            Double[] dashPattern;
            Boolean moveOnly = false;
            Boolean forceStrokeMove = false;
            Edge e;
            Double dv;
            Double runCheck;
            Int64 dashCount;
            Int32 j;
            Int32 dashIndex;
            GraphicsState graphicsState = null;

            dashPattern = null;
            dashTotalWidth = 0;
            dashStartRemain = 0;

            for (Int32 i = 0; i < path.Count; ++i)
            {
                c = path[i];

                switch (c.ConstructType)
                {
                    case GraphicsPath.ConstructType.Start:
                        newPending = true;
                        forceStrokeMove = false;
                        AddMove(ref data, paintType);
                        data.LastDownPoint.X = c.EndX;
                        data.LastDownPoint.Y = c.EndY;
                        break;

                    case GraphicsPath.ConstructType.Line:
                        if (!moveOnly)
                        {
                            // moveOnly turns true once ApplyMove has run, so it runs once per
                            // path.
                            moveOnly = true;
                            ApplyMove(ref data, paintType, ref lastPoint, !newPending, ref matrix, ref alpha, getPath);
                        }
                        else if (forceStrokeMove)
                        {
                            forceStrokeMove = false;
                            AddMove(ref data, paintType);
                            data.LastDownPoint.X = lastPoint.X;
                            data.LastDownPoint.Y = lastPoint.Y;
                        }

                        // Dash settings are read once per path.
                        if (graphicsState == null)
                        {
                            graphicsState = GraphicsState;

                            // Only apply the dash pattern to a stroke.
                            if ((paintType & PaintType.FillStroke) == PaintType.Stroke)
                            {
                                dashPattern = graphicsState.DashPattern;
                                if (dashPattern != null)
                                {
                                    // The total counts only non-negative entries, and the phase is
                                    // reduced into 0..total. Pattern [3, 2] with DashStart 7 gives
                                    // total 5 and phase 2; DashStart -1 gives phase 4.
                                    for (j = 0; j < dashPattern.Length; ++j)
                                    {
                                        if (dashPattern[j] >= 0)
                                        {
                                            dashTotalWidth += dashPattern[j];
                                        }
                                    }

                                    if (dashTotalWidth > 0)
                                    {
                                        dashStartRemain = (graphicsState.DashStart % dashTotalWidth);
                                        if (dashStartRemain < 0)
                                        {
                                            dashStartRemain += dashTotalWidth;
                                        }
                                    }
                                }
                            }
                        }

                        if (!(dashTotalWidth > 0))
                        {
                            e = data.Shape.AddEdge();
                            e.EndX = baseConverter.FlashSnapX(c.EndX);
                            e.EndY = baseConverter.FlashSnapY(c.EndY);
                        }
                        else
                        {
                            // Unit direction (ax, ay) and length le of the segment. The dash
                            // pattern restarts with the same phase on every segment.
                            Double xm = c.EndX - lastPoint.X;
                            Double xm2 = xm * xm;
                            Double ym2 = c.EndY - lastPoint.Y;
                            ym2 *= ym2;
                            Double rl = xm2 + ym2;
                            Double le = Math.Sqrt(rl);

                            Double ax = Math.Sqrt(xm2 / rl);
                            if (c.EndX < lastPoint.X)
                            {
                                ax = -ax;
                            }

                            Double ay = Math.Sqrt(ym2 / rl);
                            if (c.EndY < lastPoint.Y)
                            {
                                ay = -ay;
                            }

                            dashPosition = 0;
                            dashStartFull = 0;
                            Double dashOffset = dashStartRemain;
                            runCheck = 0;
                            Boolean dashOn = false;
                            dashIndex = 0;
                            dashCount = 0;

                            // Walks the pattern: runCheck is the current run's length, dashOn
                            // flips for each non-negative entry, and runs wholly inside the phase
                            // are skipped. An off run advances the position and stops at the
                            // segment end. An on run adds a move to the dash start and an edge to
                            // its end, cut at the segment end. Pattern [3, 2], phase 0, length 10
                            // gives dashes 0..3 and 5..8, then the gap reaches 10 and
                            // forceStrokeMove is set.
                            for (/* */; /* */; /* */)
                            {
                                if (dashPattern[dashIndex] >= 0)
                                {
                                    runCheck += dashPattern[dashIndex];
                                    dashOn = !dashOn;
                                }

                                if (++dashIndex >= dashPattern.Length)
                                {
                                    dashIndex = 0;
                                }

                                if (dashOffset >= runCheck)
                                {
                                    continue;
                                }

                                if (!dashOn)
                                {
                                    dashPosition += (runCheck - dashOffset);
                                    // Passing a full pattern length folds the position back and
                                    // counts whole patterns in dashStartFull.
                                    if (dashPosition >= dashTotalWidth)
                                    {
                                        dashPosition -= dashTotalWidth;
                                        ++dashCount;
                                        dashStartFull = dashTotalWidth * dashCount;
                                    }

                                    if (dashPosition + dashStartFull >= le)
                                    {
                                        // End of line segment is in a space.
                                        forceStrokeMove = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    dv = dashPosition + dashStartFull;
                                    if (dv > 0)
                                    {
                                        AddMove(ref data, paintType);
                                        data.LastDownPoint.X = lastPoint.X + (ax * dv);
                                        data.LastDownPoint.Y = lastPoint.Y + (ay * dv);
                                    }

                                    dashPosition += (runCheck - dashOffset);
                                    if (dashPosition >= dashTotalWidth)
                                    {
                                        dashPosition -= dashTotalWidth;
                                        ++dashCount;
                                        dashStartFull = dashTotalWidth * dashCount;
                                    }

                                    dv = dashPosition + dashStartFull;
                                    e = data.Shape.AddEdge();

                                    if (dv >= le)
                                    {
                                        e.EndX = baseConverter.FlashSnapX(c.EndX);
                                        e.EndY = baseConverter.FlashSnapY(c.EndY);
                                        break;
                                    }

                                    e.EndX = baseConverter.FlashSnapX(lastPoint.X + (ax * dv));
                                    e.EndY = baseConverter.FlashSnapY(lastPoint.Y + (ay * dv));
                                }

                                // Only the first run is shortened by the phase.
                                dashOffset = runCheck = 0;
                            }
                        }

                        break;

                    case GraphicsPath.ConstructType.Curve:
                        if (!moveOnly)
                        {
                            moveOnly = true;
                            ApplyMove(ref data, paintType, ref lastPoint, !newPending, ref matrix, ref alpha, getPath);
                        }
                        else if (forceStrokeMove)
                        {
                            forceStrokeMove = false;
                            AddMove(ref data, paintType);
                            data.LastDownPoint.X = lastPoint.X;
                            data.LastDownPoint.Y = lastPoint.Y;
                        }

                        AddCubicBezierEdge(lastPoint, (GraphicsPath.Curve)c, data.Shape);
                        break;

                    // Rectangles skip the transform check in ApplyMove and clear any pending gap
                    // move.
                    case GraphicsPath.ConstructType.Rectangle:
                        if (!moveOnly)
                        {
                            moveOnly = true;
                            ApplyMove(ref data, paintType, ref lastPoint, false, ref matrix, ref alpha, getPath);
                        }
                        forceStrokeMove = false;
                        AddRectangleEdge(ref data, paintType, (GraphicsPath.Rectangle)c);
                        break;
                }

                lastPoint.X = c.EndX;
                lastPoint.Y = c.EndY;
            }

            AddMove(ref data, paintType);
        }

        /// <summary>
        /// Prepares data for new edges. When drawing into pendingShape, pending text is written
        /// first so layers keep their order. If the shape has edges and its alpha or transform
        /// differs, pendingShape is placed and styles reset; for an unchanged filled shape,
        /// deferred closing edges of another style are added first. Then matrix and alpha follow
        /// data, and missing stroke or fill styles are created.
        /// </summary>
        private void ApplyMove(ref GetPathAlgorithmData data, PaintType paintType, ref PointD lastPoint, Boolean checkTransform, ref MatrixD matrix, ref Double alpha, GetPathAlgorithm getPath)
        {
            if (data.Shape == pendingShape)
            {
                PlaceText();
            }

            // With checkTransform, lastPoint moves into the new transform's space, and beenThere
            // reports that the transform changed.
            Boolean beenThere = checkTransform && SetLastTransform(data.Matrix, matrix, ref lastPoint);

            if (!data.Shape.IsEmpty)
            {
                if ((data.Alpha != alpha && data.Shape == pendingShape) || (checkTransform ? beenThere : (matrix == null ? !data.Matrix.IsIdentity : !matrix.Equals(data.Matrix))))
                {
                    if (data.Shape == pendingShape)
                    {
                        PlaceShape();
                    }

                    data.LineStyleId = 0;
                    data.FillStyleId = 0;
                    data.LastDownPoint = lastPoint;
                }
                else if ((paintType & PaintType.Fill) != 0 && data.Shape == pendingShape)
                {
                    if (pendingShapeStyleId != (data.FillStyleId != 0 ? data.FillStyleId : getPath(ref data)))
                    {
                        AddLastShapePoint();
                    }
                }
            }

            // An identity transform is kept as null; otherwise the caller's matrix becomes a copy
            // of data.Matrix.
            if (data.Matrix.IsIdentity)
            {
                matrix = null;
            }
            else if (matrix == null)
            {
                matrix = data.Matrix.Clone();
            }
            else if (!ReferenceEquals(data.Matrix, matrix))
            {
                data.Matrix.CopyTo(matrix);
            }

            alpha = data.Alpha;

            if ((paintType & PaintType.Stroke) != 0 && data.LineStyleId == 0)
            {
                StrokeGetPath(ref data);
            }

            if ((paintType & PaintType.Fill) != 0 && data.FillStyleId == 0)
            {
                getPath(ref data);
            }
        }

        /// <summary>
        /// Maps point from the old matrix's space into the new one: through the old matrix (skipped
        /// when null, meaning identity), then through the new matrix's inverse. Returns false,
        /// leaving point unchanged, when the matrices are the same.
        /// </summary>
        private Boolean SetLastTransform(MatrixD newMatrix, MatrixD oldMatrix, ref PointD point)
        {
            if (ReferenceEquals(oldMatrix, newMatrix) || (oldMatrix == null ? newMatrix.IsIdentity : oldMatrix.Equals(newMatrix)))
            {
                return false;
            }

            if (oldMatrix != null)
            {
                oldMatrix.TransformPoint(point.X, point.Y, out point.X, out point.Y);
            }

            MatrixD invertedMatrix = newMatrix.Clone();
            invertedMatrix.Invert();
            invertedMatrix.TransformPoint(point.X, point.Y, out point.X, out point.Y);

            return true;
        }

        /// <summary>
        /// Ends the current subpath if it has edges. For fills, a subpath that is not back at its
        /// start is closed, directly for pure fills or by a deferred edge in pendingShapePoints for
        /// fill-and-stroke. Points are compared after snapping.
        /// </summary>
        private void AddMove(ref GetPathAlgorithmData data, PaintType paintType)
        {
            if (data.Shape.CurrentEdgeCount <= 0)
            {
                return;
            }

            PointD flashLastDownPoint = baseConverter.FlashSnap(data.LastDownPoint.X, data.LastDownPoint.Y);

            if ((paintType & PaintType.Fill) != 0)
            {
                PointD flashCurrentEndPoint = data.Shape.CurrentEndPoint;
                if (!StaticMath.DoubleIsZero(flashCurrentEndPoint.X - flashLastDownPoint.X) || !StaticMath.DoubleIsZero(flashCurrentEndPoint.Y - flashLastDownPoint.Y))
                {
                    if ((paintType & PaintType.Stroke) != 0)
                    {
                        pendingShapePoints.Add(flashCurrentEndPoint);
                        pendingShapePoints.Add(flashLastDownPoint);
                        pendingShapeStyleId = data.FillStyleId;
                    }
                    else
                    {
                        data.Shape.AddEdge().EndPoint = flashLastDownPoint;
                    }
                }
            }

            data.Shape.EndPath(data.FillStyleId, 0, data.LineStyleId, flashLastDownPoint);
        }

        /// <summary>
        /// Draws a rectangle as its own closed subpath. The previous subpath is ended, four snapped
        /// edges run from the first corner back round to it, and the subpath is closed.
        /// </summary>
        private void AddRectangleEdge(ref GetPathAlgorithmData data, PaintType paintType, GraphicsPath.Rectangle rectangle)
        {
            AddMove(ref data, paintType);

            data.LastDownPoint.X = rectangle.X;
            data.LastDownPoint.Y = rectangle.Y;

            Double edgeLeft = baseConverter.FlashSnapX(rectangle.X);
            Double edgeRight = baseConverter.FlashSnapX(rectangle.X + rectangle.Width);
            Double edgeTop = baseConverter.FlashSnapY(rectangle.Y);
            Double edgeBottom = baseConverter.FlashSnapY(rectangle.Y + rectangle.Height);

            Edge top = data.Shape.AddEdge();
            top.EndX = edgeRight;
            top.EndY = edgeTop;
            Edge right = data.Shape.AddEdge();
            right.EndX = edgeRight;
            right.EndY = edgeBottom;
            Edge bottom = data.Shape.AddEdge();
            bottom.EndX = edgeLeft;
            bottom.EndY = edgeBottom;
            Edge left = data.Shape.AddEdge();
            left.EndX = edgeLeft;
            left.EndY = edgeTop;

            AddMove(ref data, paintType);
        }

        /// <summary>
        /// Adds a cubic Bézier as quadratic edges. A cubic whose controls sit on its end points
        /// becomes one quadratic with control (3(c0 + c1) - (p0 + p3)) / 4, the midpoint: p0 0 and
        /// p3 10 give 5. A cubic that is a raised quadratic, where (3c0 - p0) / 2 and (3c1 - p3) /
        /// 2 agree within tolerance, also becomes one edge with their mean as control. Anything
        /// else becomes four quadratic edges.
        /// </summary>
        private void AddCubicBezierEdge(PointD start, GraphicsPath.Curve curve, DefineShape pendingShape)
        {
            Double mid1X, mid1Y, mid2X, mid2Y, mid3X, mid3Y, mid4X, mid4Y;

            if (StaticMath.DoubleIsZero(curve.ControlX0 - start.X))
            {
                if (StaticMath.DoubleIsZero(curve.ControlX1 - curve.EndX) && StaticMath.DoubleIsZero(curve.ControlY0 - start.Y) && StaticMath.DoubleIsZero(curve.ControlY1 - curve.EndY))
                {
                    Edge andyMan = pendingShape.AddEdge();
                    andyMan.Straight = false;
                    andyMan.ControlX = baseConverter.FlashSnapX((3 * (curve.ControlX0 + curve.ControlX1) - (start.X + curve.EndX)) / 4.0);
                    andyMan.ControlY = baseConverter.FlashSnapY((3 * (curve.ControlY0 + curve.ControlY1) - (start.Y + curve.EndY)) / 4.0);
                    andyMan.EndX = baseConverter.FlashSnapX(curve.EndX);
                    andyMan.EndY = baseConverter.FlashSnapY(curve.EndY);
                    return;
                }
            }
            else if (!StaticMath.DoubleIsZero(curve.ControlX1 - curve.EndX) && !StaticMath.DoubleIsZero(curve.ControlY0 - start.Y) && !StaticMath.DoubleIsZero(curve.ControlY1 - curve.EndY))
            {
                // The tolerance scales the agreement test by the distance of those points from the
                // curve ends.
                Double threshold = 2.220446049250313e-16 / Epsilon;
                Double mX0, mX1, mY0, mY1;
                mX0 = (3 * curve.ControlX0 - start.X) / 2.0;
                mX1 = (3 * curve.ControlX1 - curve.EndX) / 2.0;
                if (StaticMath.DoubleIsZeroRelativeToOne(((mX0 - mX1) / Math.Min(Math.Abs(mX0 - start.X), Math.Abs(mX1 - curve.EndX))) * threshold))
                {
                    mY0 = (3 * curve.ControlY0 - start.Y) / 2.0;
                    mY1 = (3 * curve.ControlY1 - curve.EndY) / 2.0;

                    if (StaticMath.DoubleIsZeroRelativeToOne(((mY0 - mY1) / Math.Min(Math.Abs(mY0 - start.Y), Math.Abs(mY1 - curve.EndY))) * threshold))
                    {
                        Edge andyMan = pendingShape.AddEdge();
                        andyMan.Straight = false;
                        andyMan.ControlX = baseConverter.FlashSnapX((mX0 + mX1) / 2.0);
                        andyMan.ControlY = baseConverter.FlashSnapY((mY0 + mY1) / 2.0);
                        andyMan.EndX = baseConverter.FlashSnapX(curve.EndX);
                        andyMan.EndY = baseConverter.FlashSnapY(curve.EndY);
                        return;
                    }
                }
            }

            // FromCubicBezier returns four controls per axis. Each quadratic ends halfway between
            // its control and the next, and the last ends at the curve end.
            Edge.FromCubicBezier(start.X, curve.ControlX0, curve.ControlX1, curve.EndX, out mid2X, out mid1X, out mid3X, out mid4X);
            Edge.FromCubicBezier(start.Y, curve.ControlY0, curve.ControlY1, curve.EndY, out mid2Y, out mid1Y, out mid3Y, out mid4Y);

            Edge e0, e1, e2, e3;
            e0 = pendingShape.AddEdge();
            e0.Straight = false;
            e0.ControlX = baseConverter.FlashSnapX(mid2X);
            e0.ControlY = baseConverter.FlashSnapY(mid2Y);
            e0.EndX = baseConverter.FlashSnapX((mid2X + mid1X) / 2.0);
            e0.EndY = baseConverter.FlashSnapY((mid2Y + mid1Y) / 2.0);

            e1 = pendingShape.AddEdge();
            e1.Straight = false;
            e1.ControlX = baseConverter.FlashSnapX(mid1X);
            e1.ControlY = baseConverter.FlashSnapY(mid1Y);
            e1.EndX = baseConverter.FlashSnapX((mid1X + mid3X) / 2.0);
            e1.EndY = baseConverter.FlashSnapY((mid1Y + mid3Y) / 2.0);

            e2 = pendingShape.AddEdge();
            e2.Straight = false;
            e2.ControlX = baseConverter.FlashSnapX(mid3X);
            e2.ControlY = baseConverter.FlashSnapY(mid3Y);
            e2.EndX = baseConverter.FlashSnapX((mid3X + mid4X) / 2.0);
            e2.EndY = baseConverter.FlashSnapY((mid3Y + mid4Y) / 2.0);

            e3 = pendingShape.AddEdge();
            e3.Straight = false;
            e3.ControlX = baseConverter.FlashSnapX(mid4X);
            e3.ControlY = baseConverter.FlashSnapY(mid4Y);
            e3.EndX = baseConverter.FlashSnapX(curve.EndX);
            e3.EndY = baseConverter.FlashSnapY(curve.EndY);
        }
    }

    #endregion
}
