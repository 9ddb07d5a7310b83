namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// The tag codes of the SWF file format (10 bits in the record header). The NonTag members
    /// lie above that range: they name display objects that are built at run time, not read.
    /// </summary>
    internal enum SwfTagType : ushort
    {
        End = 0,
        ShowFrame = 1,
        DefineShape = 2,
        PlaceObject = 4,
        RemoveObject = 5,
        DefineBitsJpeg = 6,
        DefineButton = 7,
        JpegTables = 8,
        SetBackgroundColor = 9,
        DefineFont = 10,
        DefineText = 11,
        DoAction = 12,
        DefineFontInfo = 13,
        DefineBitsLossLess = 20,
        DefineBitsJpeg2 = 21,
        DefineShape2 = 22,
        DefineButtonColorTransform = 23,
        PlaceObject2 = 26,
        RemoveObject2 = 28,
        DefineShape3 = 32,
        DefineText2 = 33,
        DefineButton2 = 34,
        DefineBitsJpeg3 = 35,
        DefineBitsLossLess2 = 36,
        DefineEditText = 37,
        DefineSprite = 39,
        FrameLabel = 43,
        DefineMorphShape = 46,
        DefineFont2 = 48,
        ExportAssets = 56,
        DoInitAction = 59,
        DefineVideo = 60,
        DefineFontInfo2 = 62,
        PlaceObject3 = 70,
        DefineFont3 = 75,
        DefineShape4 = 83,
        DefineMorphShape2 = 84,
        DefineBitsJpeg4 = 90,
        SpriteNonTag = 0x400,
        ButtonNonTag = 0x401,
        EditTextNonTag = 0x402,
        PlaceMultiObjectNonTag = 0x403
    }
}
