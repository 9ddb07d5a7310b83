/*
 * Carries text spacing, horizontal scaling, leading, font size and render mode as one mutable
 * struct; Init sets HorzScale to InitHorzScale (100) and leaves every other field at zero.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System.Runtime.InteropServices;
    using WebAlvetor.FlashEngine;

    //--------------------------------
    // TextStateV value

    [StructLayout(LayoutKind.Auto)]
    internal struct TextStateV
    {
        public const double InitHorzScale = 100;

        public void Init()
        {
            HorzScale = InitHorzScale;
        }

        //--------------------------------
        // members

        public double CharSpacing;
        public double WordSpacing;
        public double HorzScale;
        public double Leading;
        public double FontSize;
        public int RenderMode;
    }
}
