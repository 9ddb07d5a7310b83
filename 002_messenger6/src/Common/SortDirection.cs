/*
 * Ascending or descending order; ASC is the default value.
 */
namespace messenger_6.Common
{
    public enum SortDirection
    {
        ASC,
        DESC
    }
}
