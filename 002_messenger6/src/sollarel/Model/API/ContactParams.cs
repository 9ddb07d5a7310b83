using messenger_6.Model;

namespace sollarel.Model.API
{
    /// <summary>
    /// The ContactParams input of the fax service's contactAdd mutation.
    /// </summary>
    public class ContactRequestModel : IContactRequestModel
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string countryCode { get; set; }
        public string fax { get; set; }
    }

    /// <summary>
    /// The ContactParams input of the fax service's contactUpdate mutation.
    /// </summary>
    public class ContactParams : IEditContactRequestModel
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string countryCode { get; set; }
        public string fax { get; set; }
    }
}
