/*
 * Object tree for a send-fax request body: service key, originator, recipients, document
 * filenames, cover page text, data sovereignty settings, resolution and tracking values.
 * Snake_case member names such as fax_resolution and cover_page are emitted as written when
 * serialized by property name.
 */
using System.Collections.Generic;

namespace messenger_6.Model.API
{
    public class SendFaxJsonModel
    {
        public string? serviceKey { get; set; }
        public Originator? originator { get; set; }
        public List<Recipient>? recipients { get; set; }
        public List<Document>? documents { get; set; }
        public CoverPage? cover_page { get; set; }
        /// <summary>
        /// Holds the same three fields as the DataSovereignty block of the user profile.
        /// </summary>
        public DsData? ds_data { get; set; }
        public string? fax_resolution { get; set; }
        public ClientTracking? client_tracking { get; set; }
        public Internal_tracking? internal_Tracking { get; set; }

    }

    public class CoverPage
    {
        public string? subject { get; set; }
        public string? message { get; set; }
        public string? from { get; set; }
    }

    public class Document
    {
        public string? filename { get; set; }
    }

    public class Originator
    {
        public string? email_address { get; set; }
    }

    /// <summary>
    /// One entry per destination; fax_number is a string, so any number formatting is kept as
    /// given.
    /// </summary>
    public class Recipient
    {
        public string? fax_number { get; set; }
        public string? name { get; set; }
        public string? company { get; set; }
    }

    public class DsData
    {
        public bool isDS { get; set; }
        public string? sovereignRegion { get; set; }
        public string? proxyUrl { get; set; }
    }

    public class Internal_tracking
    {
        public string? message_source { get; set; }
    }

    public class ClientTracking
    {
        public string? reference_id { get; set; }
        public string? client_code { get; set; }
        public string? client_name { get; set; }
        public string? client_matter { get; set; }
        public string? client_id { get; set; }
        public string? billing_code { get; set; }
    }
}
