/*
 * Shared contact columns to sort by; FaxNumber is first and the default.
 */
namespace messenger_6.Common
{
    public enum SharedContactSortBy
    {
        FaxNumber, 
        FirstName,
        LastName,
        VoiceNumber,
        Address1,
        Address2,
        Address3,
        Company,
        GroupName
    }
}
