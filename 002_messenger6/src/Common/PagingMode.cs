/*
 * Explicit values 1 and 2 leave the default value 0 matching no member.
 */
namespace messenger_6.Common
{
    public enum PagingMode
    {
        Next = 1,
        Previous = 2
    }
}
