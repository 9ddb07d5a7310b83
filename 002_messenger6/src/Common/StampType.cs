/*
 * Stamp sources; Generated is first and the default value.
 */
namespace messenger_6.Common
{
    public enum StampType
    {
        Generated,
        Image,
        Custom,
        CoverpageField,
        Text,
        Default
    }
}
