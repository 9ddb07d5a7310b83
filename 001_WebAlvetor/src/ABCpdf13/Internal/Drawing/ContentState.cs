/*
 * Holds one graphics-state snapshot: matrix, clip, fill and stroke operator strings, alphas,
 * stroke style and text state; a new state starts with both colors from ColorV(1, 0) and both
 * alphas at 1.
 */
namespace WebAlvetor.ABCpdf13.Internal.Drawing {
        internal sealed class ContentState {
                public MatrixV Matrix;
                public RegionObj Clip;
                public string Fill;
                public string Stroke;
                public double FillAlpha;
                public double StrokeAlpha;
                public StrokeStyleV StrokeStyle;
                public TextStateV TextState;
                public ContentState() {
                        Matrix.Init();
                        Fill = Content.GetStrokeOrFillColor(new ColorV(1, 0), false);
                        Stroke = Content.GetStrokeOrFillColor(new ColorV(1, 0), true);
                        FillAlpha = 1;
                        StrokeAlpha = 1;
                        StrokeStyle.Init();
                        TextState.Init();
                }
                public ref RegionV ClipV { get { return ref Clip.Ref.V; } }
                /// <summary>
                /// MemberwiseClone is shallow, so a clone shares the same Clip; IncMemberRef counts
                /// that extra holder and DecMemberRef releases it, both skipping a null Clip.
                /// </summary>
                public ContentState Clone() { return (ContentState)this.MemberwiseClone(); }
                public void IncMemberRef() { if (Clip != null) Clip.IncRef(); }
                public void DecMemberRef() { if (Clip != null) Clip.DecRef(); }
        }
}
