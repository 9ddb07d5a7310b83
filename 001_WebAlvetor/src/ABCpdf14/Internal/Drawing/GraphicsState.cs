/*
 * Stores graphics settings: transform, clip object, page unit and scale, and rendering modes; the
 * constructor calls Transform.Init and defaults the unit to Display and the scale to 1.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    internal sealed class GraphicsState
    {
        public MatrixV Transform;
        public RegionObj Clip;
        public GraphicsUnitT PageUnit;
        public double PageScale;
        public InterpolationModeT Interpolation;
        public SmoothingModeT Smoothing;
        public TextRenderingHintT TextRendering;
        public GraphicsState()
        {
            Transform.Init();
            PageUnit = GraphicsUnitT.Display;
            PageScale = 1f;
        }

        public ref RegionV ClipV
        {
            // Reads through Clip, so Clip must be set before this is used.
            get { return ref Clip.Ref.V; }
        }

        public void DecMemberRef()
        {
            // Releases the clip's count only when a clip is held.
            if (Clip != null)
            {
                Clip.DecRef();
            }
        }
    }
}
