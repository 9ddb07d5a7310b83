/*
 * Light or dark colour theme; Light is the default value.
 */
namespace messenger_6.Common
{
    #region Enumerators
    public enum Theme
    {
        Light,
        Dark
    }
    #endregion Enumerators
}
