/*
 * ContactResponseModel holds one page of an address book's contacts, with the page number, page
 * size and error details. ParsedContactsResponse holds contacts already converted to
 * ContactViewModel items, along with an error flag and an error list.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Collections.Generic;

namespace messenger_6.Model
{
    public class ContactResponseModel : IEditContactResponseModel
    {
        public string addressbook_id { get; set; }
        /// <summary>
        /// Listed contacts reuse the ContactRequestModel shape, so one type serves both sending and
        /// receiving contact fields.
        /// </summary>
        public List<ContactRequestModel> contacts { get; set; }
        public int page_number { get; set; }
        public int page_size { get; set; }
        public bool error_flag { get; set; }
        public string error_message { get; set; }
        public List<Error> errors;
    }
    public class ParsedContactsResponse
    {
        public List<ContactViewModel> contacts { get; set; }
        public bool error_flag { get; set; }
        public List<Error> errors;
    }
    
}
