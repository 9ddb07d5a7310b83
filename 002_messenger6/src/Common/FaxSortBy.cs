/*
 * Fields a fax list can be sorted by; DATE is the default.
 */
namespace messenger_6.Common
{
    public enum FaxSortBy
    {
        DATE,
        FROM,
        TO,
        SUBJECT
    }

}
