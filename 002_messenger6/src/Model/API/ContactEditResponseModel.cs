/*
 * Shape of the edit-contact reply, held under a property named contactUpdate, with the updated
 * contact, code and message.
 */
namespace messenger_6.Model.API;

public class ContactEditResponseModel: IEditContactResponseModel
{
    public ContactEdit contactUpdate { get; set; }
}

public class ContactEdit
{
    public string object_type { get; set; }
    public ContactResponseModel contact { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
}
