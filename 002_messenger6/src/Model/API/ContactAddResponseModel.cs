/*
 * Shape of the add-contact reply: the wrapper holds a ContactAdd with the created contact, code
 * and message.
 */
namespace messenger_6.Model.API;

public class ContactAddResponseModel: IAddContactResponseModel
{
    public ContactAdd contactAdd { get; set; }
}

public class ContactAdd
{
    public string object_type { get; set; }
    public ContactResponseModel contact { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
}
