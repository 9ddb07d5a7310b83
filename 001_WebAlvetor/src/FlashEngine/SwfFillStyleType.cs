/*
 * Byte fill style codes: zero for solid, 0x10 to 0x13 for gradients, 0x40 to 0x43 for bitmaps, and
 * 0xFF for Default.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfFillStyleType : byte
    {
        Solid = 0x00,
        LinearGradient = 0x10,
        RadialGradient = 0x12,
        FocalGradient = 0x13,
        AntiAliasedBitmapTile = 0x40,
        AntiAliasedBitmap = 0x41,
        AliasedBitmapTile = 0x42,
        AliasedBitmap = 0x43,
        Default = 0xFF
    }
}
