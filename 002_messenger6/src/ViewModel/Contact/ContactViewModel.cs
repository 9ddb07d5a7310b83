using CommunityToolkit.Mvvm.ComponentModel;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// One contact of the shared (CSV) or FedRAMP address book; the fields follow CSVFileHeaders.
    /// IsSelected is the tick of the address book list.
    /// </summary>
    public class ContactViewModel : ObservableObject
    {
        private bool isSelected;

        public string ContactId { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FaxNumber { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string Company { get; set; }
        public string Location { get; set; }
        public string VoiceNumber { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string GroupName { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }
    }
}
