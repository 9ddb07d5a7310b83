/*
 * Contact data shapes. ContactRequestModel carries a contact's editable fields and implements
 * IEditContactRequestModel. Result carries one contact's id, names and fax number together with a
 * per-contact result string.
 */
using messenger_6.Common;
using messenger_6.ViewModel;

namespace messenger_6.Model
{
    /// <summary>
    /// The lower snake_case property names are kept as written, so default JSON serialization emits
    /// them under exactly these names.
    /// </summary>
    public class ContactRequestModel : IEditContactRequestModel                  
    {
        public string contact_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set;}
        public string fax_number { get; set; }
     
        public string title { get; set; }
        public string company { get; set; }
        public string phone_number { get; set; }
        public string location { get; set; }
        public string email_address { get; set; }

    }

    //--------- Response Models ---------//

    public class Result
        {
            public string contact_id { get; set; }
            public string first_name { get; set; }
            public string last_name { get; set; }
            public string fax_number { get; set; }
            public string result { get; set; }
    }
 
}
