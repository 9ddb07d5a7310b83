/*
 * Shapes the send-fax request. SendFaxRequestModel holds the destinations, fax options and
 * documents. FaxOptions nests CoverPageOptions, which pairs an include flag with Custom_variables
 * for the subject and message.
 */
using messenger_6.Common;
using messenger_6.ViewModel;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace messenger_6.Model
{
    public class SendFaxRequestModel : ISendFaxRequestModel
    {
        public List<Destination> destinations { get; set; } 
        public FaxOptions fax_options { get; set; }
        public List<Document> documents { get; set; }
    }

    public class CoverPageOptions
    {
        public Custom_variables custom_variables { get; set; }
        public bool include_cover_page { get; set; }
    }

    public class Custom_variables
    {
        /// <summary>
        /// A null subject or message is left out of the JSON entirely rather than written as null.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string subject { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string message { get; set; }
    }

    public class Destination
    {
        /// <summary>
        /// A null recipient name or company is omitted from the output, while fax_number carries no
        /// such attribute and is always written.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string to_name { get; set; } 

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string to_company { get; set; }

        public string fax_number { get; set; }

    }

    public class Document
    {
        public string FilePath { get; set; }
        public string document_type { get; set; } 

        public string document_content { get; set; }
       
    }

    public class FaxOptions
    {
        public CoverPageOptions cover_page_options { get; set; }
    }
}
