/*
 * Brand identifiers; ToString on a member yields its lowercase name.
 */
namespace messenger_6.Common
{
    public enum Brand
    {
        zenberex,
        ecfax,
         faxbox,
        ralbevo
    }

}
