namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// The filter ids of the SWF file format (PlaceObject3 filter lists).
    /// </summary>
    internal enum SwfFilterType : byte
    {
        DropShadow = 0,
        Blur = 1,
        Glow = 2,
        Bevel = 3,
        GradientGlow = 4,
        Convolution = 5,
        ColorMatrix = 6,
        GradientBevel = 7
    }
}
