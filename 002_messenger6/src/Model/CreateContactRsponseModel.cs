/*
 * The reply to a bulk contact creation: the address book id, summary counts, a list of per-contact
 * Result entries and an error list.
 */
using messenger_6.Common;
using System.Collections.Generic;

namespace messenger_6.Model
{
    //---------- Response Model -------//
    public class CreateContactRsponseModel : IAddContactResponseModel
    {
        public string addressbook_id { get; set; }
        public ResultsSummary results_summary { get; set; }
        public List<Result> results { get; set; }
        public List<Error> errors;

    }
 

}
