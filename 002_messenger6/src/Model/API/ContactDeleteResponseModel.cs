/*
 * Shape of the delete-contact reply: the body carries only the removed contact's id, code and
 * message.
 */
namespace messenger_6.Model.API;

public class ContactDeleteResponseModel
{
    public ContactDelete contactDelete { get; set; }
}

public class ContactDelete
{
    public string object_type { get; set; }
    public string contactId { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
}
