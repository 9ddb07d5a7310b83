/*
 * Fax quality choice; FINE is first, so it is the default value.
 */
namespace messenger_6.Common
{
    public enum FaxQuality
    {
        FINE,
        STANDARD
    }

}
