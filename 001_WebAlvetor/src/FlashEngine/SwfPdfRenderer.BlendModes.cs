using WebAlvetor.ABCpdf14.Internal.Render;

namespace WebAlvetor.FlashEngine
{
    internal sealed partial class SwfPdfRenderer
    {
        /// <summary>
        /// The PDF blend mode of a SWF blend mode, or null for the modes that draw normally here
        /// (normal, layer) and those that PDF has no mode for (add, subtract, invert, alpha,
        /// erase).
        /// </summary>
        private static BlendMode? ToPdfBlendMode(SwfBlendMode blendMode)
        {
            switch (blendMode)
            {
                case SwfBlendMode.Multiply: return BlendMode.Multiply;
                case SwfBlendMode.Screen: return BlendMode.Screen;
                case SwfBlendMode.Lighten: return BlendMode.Lighten;
                case SwfBlendMode.Darken: return BlendMode.Darken;
                case SwfBlendMode.Difference: return BlendMode.Difference;
                case SwfBlendMode.Overlay: return BlendMode.Overlay;
                case SwfBlendMode.HardLight: return BlendMode.HardLight;
                default: return null;
            }
        }

        /// <summary>
        /// Starts drawing a placed object with its blend mode: the state is saved and the mode
        /// set, except in mask mode, where only coverage counts. Filters have no PDF form and are
        /// not drawn. Returns whether mask mode starts, which blending never asks for.
        /// </summary>
        private static bool BeginBlendMode(ref SwfPdfGraphics graphics, SwfBlendMode blendMode, ISwfFilter[] filters, bool maskMode)
        {
            BlendMode? mode = ToPdfBlendMode(blendMode);
            if (!maskMode && mode != null)
            {
                graphics.Save();
                graphics.SetBlendMode(mode.Value);
            }
            return false;
        }

        /// <summary>
        /// Ends what the call above started: the state saved for the blend mode is restored. The
        /// opaque colour is given in mask mode, where nothing was saved.
        /// </summary>
        private static void EndBlendMode(ref SwfPdfGraphics graphics, SwfBlendMode blendMode, ISwfFilter[] filters, PdfColor opaqueColor, bool unclipped)
        {
            if (opaqueColor == null && ToPdfBlendMode(blendMode) != null)
            {
                graphics.Restore();
            }
        }
    }
}
