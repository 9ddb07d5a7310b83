/*
 * How a signature was made: image, drawn or styled text.
 */
namespace messenger_6.Common
{
    public enum SignatureType
    {
        Image,
        Drawn,
        StyledText
    }
}
