/*
 * Extends the renderer's graphics state with what SWF output needs for each state: a clip count,
 * the place tag of the active soft mask and its transparency flag, and one color-conversion cache
 * each for stroke and fill. GetStrokeSwfColor and GetFillSwfColor turn the current color and
 * combined alpha into an Argb, returning false with black when the color cannot be expressed.
 * Non-RGB colors go through a color pipe from the page, which stays in the cache until the color
 * space, luminosity mode or rendering intent changes. A repeat of the last input color reuses the
 * last result.
 */
using GraphicsState = WebAlvetor.ABCpdf14.Internal.Render.GraphicsState;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;


namespace WebAlvetor.FlashWrite
{
    internal sealed partial class GraphicsStateForSwf : GraphicsState
    {

        public GraphicsStateForSwf() : base()
        {
        }

        public GraphicsStateForSwf(GraphicsStateForSwf v) : base(v)
        {
            // The caches are copied with the rest of the state, so a cloned state keeps reusing
            // the same pipe and last color.
            v.mStroke.CopyTo(out mStroke);
            v.mFill.CopyTo(out mFill);

            mClipCount = v.mClipCount;
            mSoftMaskPlaceTag = v.mSoftMaskPlaceTag;
            mSoftMaskIsTransparent = v.mSoftMaskIsTransparent;
        }

        // ------

        public static Argb OpaqueColor
        {
            get { return Argb.Black; }
        }

        public static Argb GetAlphaColor(byte alpha)
        {
            // Puts alpha in the top byte with zero RGB. Example: 0x80 gives 0x80000000.
            return Argb.FromArgb(alpha << 0x18);
        }

        // ------

        public override GraphicsState Clone()
        {
            return new GraphicsStateForSwf(this);
        }

        public GraphicsStateForSwf CloneNew()
        {
            // Starts from a default graphics state and empty caches, keeping only the clip count.
            GraphicsStateForSwf newClone = new GraphicsStateForSwf();
            newClone.mClipCount = this.mClipCount;
            return newClone;
        }

        // ------

        public int ClipCount
        {
            get { return mClipCount; }
            set { mClipCount = value; }
        }

        public PlaceObjectTag SoftMaskPlaceTag
        {
            get { return mSoftMaskPlaceTag; }
            set { mSoftMaskPlaceTag = value; }
        }

        public bool SoftMaskIsTransparent
        {
            get { return mSoftMaskIsTransparent; }
            set { mSoftMaskIsTransparent = value; }
        }

        // ------

        public bool GetStrokeSwfColor(ref ColorData data, out Argb outV)
        {
            // mStroke is passed by ref because SwfColorData is a struct; passed by value, the
            // cache updates would be lost.
            return GetSwfColor(ref data, this.CombinedStrokeAlpha, this.StrokeColorSpace, this.StrokeColor, ref mStroke, out outV);
        }

        public bool GetFillSwfColor(ref ColorData data, out Argb outV)
        {
            return GetSwfColor(ref data, this.CombinedFillAlpha, this.FillColorSpace, this.FillColor, ref mFill, out outV);
        }

        private bool GetSwfColor(ref ColorData data, double alpha, Atom colorSpace, double[] color, ref SwfColorData swf, out Argb outV)
        {
            // Pattern colors, a missing color space and an empty component array have no single
            // color.
            if (colorSpace == null || colorSpace == GraphicsState.PatternColorSpace || color != null && color.Length == 0)
            {
                outV = Argb.Black;

                return false;
            }

            // Device RGB is scaled directly and bypasses any pipe. A null color here means black
            // at the current alpha.
            if (colorSpace == GraphicsState.DefaultDeviceRgb)
            {
                if (color == null)
                {
                    outV = Argb.FromArgb(StaticMath.ClampToByte(255.0 * alpha), Argb.Black);

                    return true;
                }

                if (color.Length < 0x3)
                {
                    outV = Argb.Black;

                    return false;
                }

                outV = Argb.FromArgb(StaticMath.ClampToByte(255.0 * alpha), StaticMath.ClampToByte(255 * color[0]), StaticMath.ClampToByte(255 * color[1]), StaticMath.ClampToByte(255 * color[2]));

                return true;
            }

            if (color == null)
            {
                // Without components, only device gray and CMYK are accepted, and they give black
                // at the current alpha.
                if (colorSpace == GraphicsState.DefaultDeviceGray || colorSpace == GraphicsState.DefaultDeviceCmyk)
                {
                    outV = Argb.FromArgb(StaticMath.ClampToByte(255.0 * alpha), Argb.Black);
                }
                else
                {
                    outV = Argb.Black;

                    return false;
                }

                return true;
            }

            // The pipe is rebuilt when any part of its key changes. Its parameters carry only the
            // rendering intent, and its output space is gray when luminosity becomes alpha and RGB
            // otherwise. Clearing mLastColor prevents a stale match.
            if (swf.mPipe.IsNull || colorSpace != swf.mColorSpace || data.LuminosityAsAlpha != swf.mLuminosityAsAlpha || this.RenderingIntent != swf.mIntent)
            {
                string parameters = RecolorOperation.EncodePipeParameters(null, null, null, null, (int) this.RenderingIntent, 0);

                NColorPipe pipe = data.Page.GetColorPipe(data.PipeMap, parameters, colorSpace, data.LuminosityAsAlpha ? GraphicsState.DefaultDeviceGray : GraphicsState.DefaultDeviceRgb);

                if (pipe.IsNull)
                {
                    outV = Argb.Black;

                    return false;
                }

                swf.mPipe = pipe;
                swf.mIntent = this.RenderingIntent;
                swf.mColorSpace = colorSpace;
                swf.mLuminosityAsAlpha = data.LuminosityAsAlpha;
                swf.mLastColor = null;
            }
            else if (swf.mLastColor != null && swf.mLastColor.Length == color.Length)
            {
                // When the key is unchanged and every component equals the last input, the stored
                // result is reused and only the current alpha is applied.
                int i = 0;

                for (; i < color.Length; ++i)
                {
                    if (color[i] != swf.mLastColor[i])
                    {
                        break;
                    }
                }

                if (i >= color.Length)
                {
                    if (!swf.mLastIsDefined)
                    {
                        outV = Argb.Black;

                        return false;
                    }

                    outV = data.LuminosityAsAlpha ? GetAlphaColor(StaticMath.ClampToByte(255.0 * alpha * swf.mLastAlpha)) : Argb.FromArgb(StaticMath.ClampToByte(255.0 * alpha), swf.mLastArgb);

                    return true;
                }
            }

            double[] tempColor = data.TempColor;

            int length = swf.mPipe.ConvertColor(color, tempColor);

            // Luminosity output needs one component and RGB output needs three.
            if (length < (data.LuminosityAsAlpha ? 1 : 3))
            {
                outV = Argb.Black;

                return false;
            }

            if (swf.mLastColor == null || swf.mLastColor.Length != color.Length)
            {
                swf.mLastColor = new double[color.Length];
            }

            // Stores the input color, which is what the cache compare on the next call checks
            // against.
            Array.Copy(color, swf.mLastColor, color.Length);

            swf.mLastIsDefined = true;

            if (data.LuminosityAsAlpha)
            {
                // Example: gray 0.8 at alpha 0.5 gives 255 * 0.5 * 0.8 = 102 as the alpha byte.
                swf.mLastAlpha = StaticMath.ClampWithinNonNegativeUnit(tempColor[0]);

                outV = GetAlphaColor(StaticMath.ClampToByte(255.0 * alpha * swf.mLastAlpha));
            }
            else
            {
                // Stored as opaque so that the current alpha can be applied fresh each time the
                // result is reused.
                swf.mLastArgb = Argb.FromArgb(0xFF, StaticMath.ClampToByte(255.0 * tempColor[0]), StaticMath.ClampToByte(255.0 * tempColor[1]), StaticMath.ClampToByte(255.0 * tempColor[2]));

                outV = Argb.FromArgb(StaticMath.ClampToByte(255.0 * alpha), swf.mLastArgb);
            }

            return true;
        }

        // ------

        private SwfColorData mStroke;
        private SwfColorData mFill;
        private int mClipCount;
        private PlaceObjectTag mSoftMaskPlaceTag;
        private bool mSoftMaskIsTransparent;

        // ------

        [StructLayout(LayoutKind.Auto)]
        private partial struct SwfColorData
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public NColorPipe mPipe;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public RenderingIntent mIntent;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Atom mColorSpace;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool mLuminosityAsAlpha;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double[] mLastColor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool mLastIsDefined;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Argb mLastArgb;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double mLastAlpha;
        }

        // ------

        [StructLayout(LayoutKind.Auto)]
        public struct ColorData
        {
            /// <summary>
            /// Per-call context: the page that supplies pipes, the map they are looked up in,
            /// whether the result is an alpha mask, and a scratch buffer that ConvertColor writes
            /// into.
            /// </summary>
            public ColorData(Page page, NColorPipeMap pipeMap, bool luminosityAsAlpha, double[] tempColor)
            {
                Page = page;
                PipeMap = pipeMap;
                LuminosityAsAlpha = luminosityAsAlpha;
                TempColor = tempColor;
            }

            // --

            public Page Page;
            public NColorPipeMap PipeMap;
            public bool LuminosityAsAlpha;
            public double[] TempColor;
        }

        // ------
    }
}
