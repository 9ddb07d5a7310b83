/*
 * Holds one fax's data for display. IsRead is the only property that goes through SetProperty, and
 * TagString joins Tags into one line of text.
 */
using messenger_6.ViewModel.Common;

namespace messenger_6.ViewModel
{
    public class FaxDocumentViewModel : BaseViewModel
    {
        private bool isRead;
        public string FaxId { get; set; }
        public string RecipientName { get; set; }
        public string FolderName { get; set; }
        public string OriginatingFaxNumber { get; set; }
        public string TransmissionStatus { get; set; }
        public string Subject { get; set; }
        public string ServiceKey { get; set; }
        public string[] Tags { get; set; }
        public string TagString
        {
            get
            {
                // Null Tags give an empty string. For example, { "a", "b" } becomes "a, b".
                if (Tags != null)
                {
                    return string.Join(", ", Tags);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Uses SetProperty with the private backing field, unlike the auto-properties around it.
        /// </summary>
        public bool IsRead
        {
            get
            {
                return isRead;
            }
            set
            {
                SetProperty(ref isRead, value);
            }
        }
        public int PageCount { get; set; }
        public string Date { get; set; }
    }
}
