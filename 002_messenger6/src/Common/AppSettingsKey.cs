/*
 * Keys for app settings; Brand is the only key defined.
 */
namespace messenger_6.Common
{
    public enum AppSettingsKey
    {
        Brand
    }
}
