/*
 * Groups the cover-page macro values (recipient name and company, sender name, fax subject and
 * message) under a single macros object.
 */
namespace messenger_6.Model
{
    public class CoverpageRequestModel
    {
        public Macros macros { get; set; }
    }
    public class Macros
    {
        public string recipient_name { get; set; }
        public string recipient_company { get; set; }
        public string sender_name { get; set; }
        public string fax_subject { get; set; }
        public string message { get; set; }
    }
}
