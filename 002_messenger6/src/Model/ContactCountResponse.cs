/*
 * Holds the contact count for one address book, with an error flag and a list of errors.
 */
using messenger_6.Common;
using System.Collections.Generic;

namespace messenger_6.Model
{
    public class ContactCountResponse
    {
        public string addressbook_id { get; set; }
        public int contacts_count { get; set; }
        public bool error_flag { get; set; }
        public List<Error> errors;

    }
}
