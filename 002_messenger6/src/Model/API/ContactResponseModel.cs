using CommunityToolkit.Mvvm.ComponentModel;

namespace messenger_6.Model.API;

/// <summary>
/// One contact of the fax service's address book, as its contact queries return it. IsSelected
/// is the tick of the address book list.
/// </summary>
public class ContactResponseModel : ObservableObject
{
    private bool isSelected;

    public string object_type { get; set; }
    public string contactId { get; set; }
    public string firstName { get; set; }
    public string lastName { get; set; }
    public string company { get; set; }
    public string fax { get; set; }
    public string countryCode { get; set; }
    public string email { get; set; }

    public bool IsSelected
    {
        get { return isSelected; }
        set { SetProperty(ref isSelected, value); }
    }
}
