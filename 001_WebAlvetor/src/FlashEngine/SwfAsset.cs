/*
 * Pairs a ushort character id with a name, using auto field layout.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    struct SwfAsset
    {
        public ushort CharacterId;
        public string Name;
    }
}
