/*
 * Supported languages; English is first and therefore the default value.
 */
namespace messenger_6.Common
{
    public enum Language
    {
        English,
        French,
        Spanish
    }
}
