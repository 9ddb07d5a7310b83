/*
 * Wraps one NFont in a value type with a constructor and a public field.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    [StructLayout(LayoutKind.Auto)]
    internal struct FontCore
    {
        public FontCore(NFont font)
        {
            Font = font;
        }

        public NFont Font;
    }
}
