namespace WebAlvetor.ABCpdf14.Internal.Gdiplus
{
    /// <summary>
    /// The image formats that have a built-in GDI+ encoder. The value indexes the encoder pool in
    /// ImageCodecInfo, so every value stays below its size of 15.
    /// </summary>
    internal enum ImageFormat
    {
        Bmp,
        Jpeg,
        Gif,
        Tiff,
        Png,
    }
}
