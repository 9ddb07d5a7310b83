/*
 * Attachment file kinds; Word is the default value, Unknown the last.
 */
namespace messenger_6.Common
{
    public enum AttachmentType
    {
        Word,
        Excel,
        Powerpoint,
        HTML,
        PS,
        Image,
        Text,
        Unknown
    }
}
