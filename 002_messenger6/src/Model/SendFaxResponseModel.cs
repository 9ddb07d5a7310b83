using System.Collections.Generic;

namespace messenger_6.Model
{
    /// <summary>
    /// The FedRAMP web API's answer to a submitted fax.
    /// </summary>
    public class SendFaxResponseModel
    {
        public string fax_id { get; set; }
        public string fax_number { get; set; }
        public string status { get; set; }
        public List<Error> errors { get; set; }
    }
}
