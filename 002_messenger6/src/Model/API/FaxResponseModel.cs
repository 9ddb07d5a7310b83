/*
 * Response shapes for preparing a fax send and describing a fax. FaxResponseModel wraps a
 * FaxCreate under faxPrepareSend, which inherits the base status fields and adds the fax record
 * and an s3Url string. Fax is the per-fax record reused by the list, single and update replies.
 */
namespace messenger_6.Model.API
{
    public class FaxResponseModel:ISendFaxResponseModel
    {
        public FaxCreate faxPrepareSend { get; set; }
    }

    public class Fax
    {
        public string? faxId { get; set; }

        public string? serviceKey { get; set; }

        public string? recipientName { get; set; }

        public string? originatingFaxMachine { get; set; }

        public string? destinationFaxNumber { get; set; }

        public int pages { get; set; }

        public string[]? tags { get; set; }

        public OutboundData? outboundData { get; set; }

        public bool isRead { get; set; }

        public string? folderId { get; set; }

        public string? folderName { get; set; }

        public string? imageUrl { get; set; }

        public string transmissionStatus { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, so readers get "" when the reply omits it.
        /// </summary>
        public string completedTimestamp { get; set; } = string.Empty;

    }

    public class OutboundData
    {
        public string? subject { get; set; }
    }
    
    public class FaxCreate:BaseResponseModel
    {
        public Fax? fax { get; set; }
        public string? s3Url { get; set; }
    }
}
