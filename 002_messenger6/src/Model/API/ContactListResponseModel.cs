/*
 * Shape of a paged contact-list reply. ContactList is nullable on the wrapper, so readers must
 * check it first; paging values such as totalRecords, pageSize and the start indices arrive as
 * strings and need parsing before any arithmetic.
 */
namespace messenger_6.Model.API;

public class ContactListResponseModel
{
    public ContactList? ContactList { get; set; }
}

public class ContactList
{
    public string object_type { get; set; }
    public string totalRecords { get; set; }
    public string pageSize { get; set; }
    public string pageStartIndex { get; set; }
    public string nextPageStartIndex { get; set; }
    public string sort { get; set; }
    public string sortDirection { get; set; }
    public List<ContactResponseModel> contacts { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
}
