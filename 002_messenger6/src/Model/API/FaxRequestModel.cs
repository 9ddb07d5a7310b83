/*
 * Outgoing fax request fields: recipient name and company, subject, resolution and client tracking
 * values. Every property is a nullable string, so any field may be left unset.
 */
using System.Text.Json.Serialization;

namespace messenger_6.Model.API
{
    public class FaxRequestModel : ISendFaxRequestModel
    {
        public string? apiClientIpAddress { get; set; }
        public string? resolution { get; set; }
        public string? toName { get; set; }
        public string? toCompany { get; set; }
        public string? subject { get; set; }

        /// <summary>
        /// Client tracking values; ClientTracking in the send-fax body holds the same six under
        /// snake_case names.
        /// </summary>
        public string? billingCode { get; set; }
        public string? clientCode { get; set; }
        public string? clientId { get; set; }
        public string? clientMatter { get; set; }
        public string? clientName { get; set; }  
        public string? clientReferenceId { get; set; }


   
    }
}
