/*
 * Main menu entries, from Compose through Logout and Exit.
 */
namespace messenger_6.Common
{
    public enum Menu
    {
        Compose,
        Faxes,
        Contacts,
        AddressBook,
        Settings,
        Logout,
        Exit
    }
}
