/*
 * Explicit values 0 to 4 follow declaration order; first_name is the default.
 */
namespace messenger_6.Common
{
    public enum contactSortBy
    {
        first_name = 0,
        last_name = 1,
        email = 2,
        fax =3,
        company = 4
    }
}
