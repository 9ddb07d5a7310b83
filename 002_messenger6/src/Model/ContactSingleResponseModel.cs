/*
 * Carries a single contact's fields and an error flag, and implements IContactResponseModel.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Windows.Controls;

namespace messenger_6.Model
{
    public class ContactSingleResponseModel : IContactResponseModel
    {
       public string contact_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string fax_number { get; set; }
  
        public string title { get; set; }
        public string company { get; set; }
        public string phone_number { get; set; }
        public string location { get; set; }
        public string email_address { get; set; }
        /// <summary>
        /// This is the only member not shared with ContactRequestModel; the contact fields above
        /// match it name for name.
        /// </summary>
        public bool error_flag { get; set; }
    }
}
