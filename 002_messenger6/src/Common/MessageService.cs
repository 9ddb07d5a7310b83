/*
 * Exposes a single fixed brand string through a read-only static property.
 */
namespace messenger_6.Common
{
    public class MessageService
    {
        public static string Brand { get; } = "ralbevo";
    }
}
