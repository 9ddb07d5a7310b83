using WebAlvetor.ABCpdf14.Internal.Render;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// The PDF names (keys and values of content stream dictionaries, graphics states and inline
    /// images) that the PDF/A content stream validator reads, each the name itself.
    /// </summary>
    abstract partial class PdfValidator
    {
        public const string NAME_BM = PdfKnownNames.BM;
        public const string NAME_CA = PdfKnownNames.CA;
        public const string NAME_ca = PdfKnownNames.ca;
        public const string NAME_CMYK = "CMYK";
        public const string NAME_CS = "CS";
        public const string NAME_ColorSpace = "ColorSpace";
        public const string NAME_DeviceCMYK = PdfKnownNames.DeviceCMYK;
        public const string NAME_DeviceGray = PdfKnownNames.DeviceGray;
        public const string NAME_DeviceRGB = PdfKnownNames.DeviceRGB;
        public const string NAME_G = "G";
        public const string NAME_None = PdfKnownNames.None;
        public const string NAME_RGB = "RGB";
        public const string NAME_Resources = "Resources";
        public const string NAME_SMask = PdfKnownNames.SMask;
    }
}
