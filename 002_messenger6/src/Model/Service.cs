/*
 * Slim fax service record: key, raw fax number and its formatted form.
 */
namespace messenger_6.Model
{
    public class Service       
    {
        public string? Key { get; set; }
        public string? FaxNumber { get; set; }
        public string? FormattedFaxNumber { get; set; }
    }
}
