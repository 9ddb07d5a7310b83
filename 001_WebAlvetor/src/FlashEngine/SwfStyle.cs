/*
 * Generic style holding two fill styles and one line style. Both type parameters are reference
 * types, so in a default instance all three fields are null.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    struct SwfStyle<FillStyleT, LineStyleT>
        where FillStyleT : class
        where LineStyleT : class
    {
        public FillStyleT FillStyle0;
        public FillStyleT FillStyle1;
        public LineStyleT LineStyle;
    }
}
